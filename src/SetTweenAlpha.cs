/*
 * Snaps a TweenAlpha to a given value on entry by setting both its tween factor and its current
 * alpha, then finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Fenretec's Actions")]
public class SetTweenAlpha: FsmStateAction
{
	[Tooltip("The tweener to affect")]
	public TweenAlpha tweener;
	[Tooltip("The value to set")]
	public float theValue;

	public override void OnEnter()
	{
		tweener.tweenFactor = theValue;
		tweener.alpha = theValue;
		Finish();
	}

}
