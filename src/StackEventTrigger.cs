/*
 * While its state is active, sends onActionEvent each time EventManager raises onStackE. It
 * subscribes on entry and unsubscribes on exit, so the static event keeps no stale handler.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Fenretec's Actions")]
public class StackEventTrigger : FsmStateAction
{
	[Tooltip("The event to send. NOTE: Events must be marked Global to send between FSMs.")]
	public FsmEvent onActionEvent;

	void OnRunEvent(bool unused)
	{
		Fsm.Event(onActionEvent);
	}

	public override void OnEnter()
	{
		EventManager.onStackE += OnRunEvent;
	}

	public override void OnExit()
	{
		EventManager.onStackE -= OnRunEvent;
	}
}
