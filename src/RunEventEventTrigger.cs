/*
 * While the state is active, sends onActionEvent whenever a run event carries the player action
 * chosen in thisAction. It subscribes on enter and unsubscribes on exit.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Fenretec's Actions")]
public class RunEventEventTrigger : FsmStateAction
{
	[Tooltip("The triggering player action")]
	public RunEvent.PlayerAction thisAction;
	[Tooltip("The event to send. NOTE: Events must be marked Global to send between FSMs.")]
	public FsmEvent onActionEvent;

	void OnRunEvent(RunEvent thisEvent)
	{
		// Run events with any other player action are ignored.
		if (thisEvent._playerAction == thisAction) 
		{
			Fsm.Event(onActionEvent);
		}
	}

	public override void OnEnter()
	{
		EventManager.onRunActionE += OnRunEvent;
	}

	public override void OnExit()
	{
		EventManager.onRunActionE -= OnRunEvent;
	}
}
