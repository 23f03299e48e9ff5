namespace AnimationOrTween
{
	/// <summary>
	/// Tween Enums.
	/// </summary>

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse
	}

	public enum Direction
	{
		/// <summary>
		/// The values are signs: -1 plays backwards, 1 forwards, and 0 flips the current direction.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	public enum EnableCondition
	{
		/// <summary>
		/// Decides what a tween trigger does when its target object is disabled.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}

	public enum DisableCondition
	{
		DisableAfterReverse=-1,		// Disable if the tween is played in reverse
		DoNotDisable=0,				// Do not disable the target game object
		DisableAfterForward=1,		// Disable if the tween is played forward
	}
}
