using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Fenretec's Actions")]
public class TrickSymbolShow : FsmStateAction
{
	[Tooltip("Triggering trick ID")]
	public string trickId;

	public override void OnEnter()
	{
		// Shows the symbol for the given trick ID, without the text display.
		TrickListManager.Instance.DoTrickEvent(trickId, false);
		Finish();
	}
}
