/*
 * Pools sprite animators cloned from a prefab: PlayAnimation reuses an idle animator or
 * instantiates a new one, parents it to the given transform, starts its clip and records it as
 * used. A coroutine started in Start scans the used list every 0.1 seconds, dropping entries that
 * have become null and moving those no longer playing to the unused list, deactivated and parented
 * back under this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExplosionAnimationHolder : MonoBehaviour {
	public GameObject animationObj;
	private Transform explosionParent;
	public enum animationType {foregroundNotifier};
	private List<tk2dSpriteAnimator> usedAnimations = new List<tk2dSpriteAnimator>();
	private List<tk2dSpriteAnimator> unusedAnimations = new List<tk2dSpriteAnimator>();
	void Start () {
		StartCoroutine(ObserverAnimations());
		explosionParent = transform;
	}
	
	public tk2dSpriteAnimator PlayAnimation(animationType aType, Transform locationTransform) {
		tk2dSpriteAnimator retVal;
		// An empty pool creates a new clone; otherwise the last idle entry is taken, so removing
		// it shifts nothing.
		if (unusedAnimations.Count==0) {
			//no unused, create a new one
			GameObject newAnimationObj = (GameObject)Instantiate(animationObj);
			newAnimationObj.transform.parent=transform;
			retVal = newAnimationObj.GetComponent<tk2dSpriteAnimator>();
			newAnimationObj.transform.localScale = Vector3.one;
			
		} else {
			int index = unusedAnimations.Count-1;
			retVal = unusedAnimations[index];
			retVal.enabled = true;
			unusedAnimations.RemoveAt(index);
		}
		tk2dSprite retSprite = retVal.GetComponent<tk2dSprite>();
		Transform retTransform =  retVal.transform;
		string animation = string.Empty;
		switch (aType) {
			case animationType.foregroundNotifier: 
				retTransform.parent = locationTransform;
				retTransform.localPosition = new Vector3(0,0,0);
				retTransform.localScale = new Vector3(1,1,1);
				animation = "numberNotification";
				retSprite.scale = new Vector3(2.25f, 2.25f, 1);
				break;
		}
		// Resetting first makes a reused animator start its clip from the first frame, not where
		// it last stopped.
		retVal.StopAndResetFrame();
		retVal.Play(animation);
		retVal.gameObject.SetActive(true);
		usedAnimations.Add(retVal);
		return retVal;
	}
	
	//clean up the used and unused animation lists	
	IEnumerator ObserverAnimations() {
		while (true) {
			for (int i = 0; i<usedAnimations.Count; i++) {
				tk2dSpriteAnimator sa = usedAnimations[i];
				if (sa == null) {
					//destroyed with the transform it was attached to
					usedAnimations.RemoveAt(i);
					// Stepping back one index is needed because RemoveAt shifts the next entry
					// into slot i, which would otherwise be skipped.
					i--;
					continue;
				}
				if (!sa.Playing) {
					unusedAnimations.Add(sa);
					usedAnimations.RemoveAt(i);
					sa.gameObject.SetActive(false);
					sa.transform.parent = explosionParent;
					i--;
				}
			}
			yield return new WaitForSeconds(.1f);
		}
	}
}
