/*
 * Watches trick actions from EventManager while the state is active and branches on each one. A
 * trick whose trickId matches sends onSuccessEvent, and any other trick sends onFailEvent. The
 * match is an exact, case-sensitive string comparison.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Fenretec's Actions")]
public class TrickEventTrigger : FsmStateAction
{
	[Tooltip("The event to send. NOTE: Events must be marked Global to send between FSMs.")]
	public FsmEvent onSuccessEvent;
	[Tooltip("The event to send. NOTE: Events must be marked Global to send between FSMs.")]
	public FsmEvent onFailEvent;
	[Tooltip("Triggering trick ID")]
	public string trickId;

	void OnRunEvent(Trick newTrick)
	{
		if (newTrick.trickId == trickId) {
			Fsm.Event (onSuccessEvent);
		} else {
			Fsm.Event (onFailEvent);
		}

	}

	public override void OnEnter()
	{
		EventManager.onTrickActionE += OnRunEvent;
	}

	public override void OnExit()
	{
		EventManager.onTrickActionE -= OnRunEvent;
	}
}
