/*
 * Restores the previously stored display item through UIManager, either on entering or on leaving
 * the state as actionFiresOn selects; both overrides finish the action.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using I2.Loc;

[ActionCategory("Fenretec's Actions")]
public class TrickDisplayShowPrevious : FsmStateAction
{
	[Tooltip("When should the action fire?")]
	public ActionFiresOn actionFiresOn;
	public enum ActionFiresOn {enter, exit}

	public override void OnEnter()
	{
		if (actionFiresOn == ActionFiresOn.enter) {
			UIManager.Instance.PreviousDisplayItem ();
		}
		Finish();
	}

	public override void OnExit()
	{
		if (actionFiresOn == ActionFiresOn.exit) {
			UIManager.Instance.PreviousDisplayItem ();
		}

		Finish();
	}
}
