/*
 * Fades a tk2d sprite by changing only the alpha of its colour. Each OnUpdate call lerps from
 * 'from' to 'to' by factor; with from 0, to 1 and factor 0.5, the alpha becomes 0.5.
 */
using UnityEngine;

/// <summary>
/// Tween the object's alpha.
/// </summary>

[RequireComponent(typeof(tk2dBaseSprite))]
public class tk2dTweenAlpha : UITweener
{
	private tk2dBaseSprite _sprite;

	public float from = 0f;
    public float to = 1f;

    private tk2dBaseSprite Sprite { get { if (_sprite == null) _sprite = GetComponent<tk2dBaseSprite>(); return _sprite; } }

	private float alpha
	{        
		get{ return Sprite.color.a; }
        set { Sprite.color = new Color(Sprite.color.r, Sprite.color.g, Sprite.color.b, value); }
	}

	protected override void OnUpdate (float factor, bool isFinished)
	{
        alpha = Mathf.Lerp(from, to, factor);
	}

	/// <summary>
	/// Tween the value.
	/// </summary>

	static public tk2dTweenAlpha Begin (GameObject go, float duration, float alpha)
	{
		// 'from' is read from the sprite's current alpha, so the fade starts where the sprite is
		// now.
		tk2dTweenAlpha comp = UITweener.Begin<tk2dTweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		return comp;
	}
}
