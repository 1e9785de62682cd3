/*
 * Fires onActionEvent when EventManager reports a shove-it spin of the configured amount. OnEnter
 * subscribes to only the 180 or the 360 event, while OnExit unsubscribes from both, because
 * removing a handler that was never added does nothing in C#.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Fenretec's Actions")]
public class ShuvitSpinEventTrigger : FsmStateAction
{
	[Tooltip("The event to send. NOTE: Events must be marked Global to send between FSMs.")]
	public FsmEvent onActionEvent;
	[Tooltip("Shove-it polarity")]
	public RotDirection rotDirection;
	public enum RotDirection {frontSide,backSide}
	[Tooltip("Shove-it rot amount")]
	public RotAmount rotAmount;
	public enum RotAmount {Rot180,Rot360}

	void OnRunEvent(bool unused)
	{
		Fsm.Event(onActionEvent);
	}

	public override void OnEnter()
	{
		if (rotAmount == RotAmount.Rot180) {
			EventManager.onShuvitSpinE += OnRunEvent;
		}
		if (rotAmount == RotAmount.Rot360) {
			EventManager.onShuvit360SpinE += OnRunEvent;
		}
	}

	public override void OnExit()
	{
		EventManager.onShuvitSpinE -= OnRunEvent;
		EventManager.onShuvit360SpinE -= OnRunEvent;
	}
}
