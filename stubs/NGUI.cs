// Stand-in for NGUI, the UI library: widgets, labels, sprites, buttons, cameras, grids, sprite
// animations and tweens, with only the members this project calls. Nothing is drawn.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
	public float fillAmount = 1f;
}

/// <summary>
/// A pressable control: a press calls onClick, which the scene sets to the handler.
/// </summary>
public class UIButton : MonoBehaviour
{
	public string normalSprite;
	public string pressedSprite;
	public Action onClick;
}

public class UICamera : MonoBehaviour
{
}

/// <summary>
/// Lays its active children out in order, in one row or one column, a cell apart.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform) {
			if (!child.gameObject.activeSelf)
				continue;
			child.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(i * cellWidth, 0, child.localPosition.z) : new Vector3(0, -i * cellHeight, child.localPosition.z);
			i++;
		}
	}
}

/// <summary>
/// Plays the sprites named namePrefix and a frame number on the sprite of its object.
/// </summary>
public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix = string.Empty;

	public void Reset()
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null)
			sprite.spriteName = namePrefix + "0";
	}
}

/// <summary>
/// Moves its factor from 0 to 1 over duration while enabled, applies it, then disables itself.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	private float factor;

	private void Update()
	{
		factor = duration > 0f ? Math.Min(1f, factor + Time.deltaTime / duration) : 1f;
		OnUpdate(factor, factor >= 1f);
		if (factor >= 1f)
			enabled = false;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void ResetToBeginning()
	{
		factor = 0f;
		OnUpdate(0f, false);
	}

	public void PlayForward()
	{
		enabled = true;
	}

	/// <summary>
	/// Gets or adds the tween on the object and starts it from the beginning.
	/// </summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.factor = 0f;
		comp.enabled = true;
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		GetComponent<UIWidget>().alpha = Mathf.Lerp(from, to, factor);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		GetComponent<UIWidget>().color = Color.Lerp(from, to, factor);
	}
}
