using UnityEngine;

namespace AnimationOrTween
{
	// Direction that the tweens will play
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1, }

	// Most tween functionality can be called from other scripts using this enum as an easy way to specify what the tween should do.
	public enum Trigger
	{
		/// <summary>
		/// Values run implicitly from 0, and Unity serializes enum fields as numbers. Add new
		/// entries only at the end.
		/// </summary>
		OnClick, OnHover, OnPress,
		OnHoverTrue, OnHoverFalse,
		OnPressTrue, OnPressFalse,
		OnActivate, OnActivateTrue, OnActivateFalse,
		OnDoubleClick, OnSelect, OnSelectTrue, OnSelectFalse
	};

	// Conditions under which tweens can be disabled automatically
	public enum DisableCondition
	{
		/// <summary>
		/// The signs match Direction: -1 for reverse and 1 for forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	};

	// Conditions under which tweens can be enabled immediately
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	};
}
