/*
 * Sends onActionEvent on every 3D touch-down that Gesture3D reports while the state is active; the
 * handler is attached on entry and removed on exit.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Fenretec's Actions")]
public class TouchDownEventTrigger : FsmStateAction
{
	[Tooltip("The event to send. NOTE: Events must be marked Global to send between FSMs.")]
	public FsmEvent onActionEvent;

	void OnRunEvent(Touch3D unused)
	{
		Fsm.Event(onActionEvent);
	}

	public override void OnEnter()
	{
		Gesture3D.onTouchDownE += OnRunEvent;
	}

	public override void OnExit()
	{
		Gesture3D.onTouchDownE -= OnRunEvent;
	}
}
