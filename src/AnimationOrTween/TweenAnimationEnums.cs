using UnityEngine;

#region Animations

namespace AnimationOrTween
{
	/// <summary>
	/// Direction to animate the trigger by.
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		Toggle  =  0,
		Forward =  1,
	}

	/// <summary>
	/// When to disable object(s) when animations finish.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Never disable the object. You have to do it manually in the OnFinished notification.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// Disable after the active animation has finished playing in reverse.
		/// </summary>

		DisableAfterReverse = -1,

		/// <summary>
		/// Disable after the active animation has finished playing forward.
		/// </summary>

		DisableAfterForward = 1,
	}

	/// <summary>
	/// What to do before playing the animation.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Do nothing.
		/// </summary>

		DoNothing = 0,

		/// <summary>
		/// Enable the object(s).
		/// </summary>

		EnableThenPlay = 1,
	}

	/// <summary>
	/// Type of trigger determines when an animation is activated.
	/// </summary>

	public enum Trigger
	{
		OnClick,	// Animation will play when OnClick() event is received.
		OnHover,	// Animation will play when OnHover() event is received.
		OnPress,	// Animation will play when OnPress() event is received.
		OnHoverTrue,	// Animation will play when OnHover(true) event is received.
		OnHoverFalse,	// Animation will play when OnHover(false) event is received.
		OnPressTrue,	// Animation will play when OnPress(true) event is received.
		OnPressFalse,	// Animation will play when OnPress(false) event is received.
		OnActivate,	// Animation will play when OnActivate(true/false) event is received.
		OnActivateTrue,	// Animation will play when OnActivate(true) event is received.
		OnActivateFalse,	// Animation will play when OnActivate(false) event is received.
		OnDoubleClick,	// Animation will play when OnDoubleClick() event is received.
		OnSelect,	// Animation will play when OnSelect(true/false) event is received.
		OnSelectTrue,	// Animation will play when OnSelect(true) event is received.
		OnSelectFalse,	// Animation will play when OnSelect(false) event is received.
	}
}
#endregion
