using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Fenretec's Actions")]
public class TrickSymbolShow : FsmStateAction
{
	[Tooltip("Triggering trick ID")]
	public string trickId;

	public override void OnEnter()
	{
		// Shows the symbol for the given trick ID; the false passed here is the second argument of
		// DoTrickEvent.
		TrickListManager.Instance.DoTrickEvent(trickId, false);
		Finish();
	}
}
