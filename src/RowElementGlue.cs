/*
 * Pairs a tk2d number sprite with its animator as public fields.
 */
using UnityEngine;

public class RowElementGlue : MonoBehaviour {
	public tk2dSprite numberSprite;
	public tk2dSpriteAnimator numberAnimation;
}
