/*
 * Sets an NGUI widget's color once when the state is entered, then finishes at once so the state
 * can move on.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Fenretec's Actions")]
public class SetNGUIWidgetColor : FsmStateAction
{
	[Tooltip("The widget who's color to set")]
	public UIWidget widget;
	[Tooltip("The new color to set")]
	public Color newColor;

	public override void OnEnter()
	{
		widget.color = newColor;
		Finish();
	}
}
