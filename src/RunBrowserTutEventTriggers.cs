/*
 * Bridges one chosen run-browser event from EventManager into this state's FSM. OnEnter subscribes
 * OnRunBrowserEvent to the static event that matches runBrowserUserAction, and OnExit removes it,
 * so the FSM event fires only while the state is active. The two switch statements must stay in
 * step, or a handler stays attached to the static event after exit.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Fenretec's Actions")]
public class RunBrowserTutEventTriggers : FsmStateAction
{
	[Tooltip("The event to send. NOTE: Events must be marked Global to send between FSMs.")]
	public FsmEvent onActionEvent;
	[Tooltip("Touch to listed for")]
	public RunBrowserUserAction runBrowserUserAction;

	/// <summary>
	/// The success flag is ignored, so any notification sends onActionEvent.
	/// </summary>
	void OnRunBrowserEvent(bool didSucceed)
	{
		Fsm.Event(onActionEvent);
	}

	public override void OnEnter()
	{
		switch (runBrowserUserAction) {
			case RunBrowserUserAction.saveButtonPushed:
				EventManager.onSaveButtonPushedE += OnRunBrowserEvent;
				break;
			case RunBrowserUserAction.userRunSlotSelected:
				EventManager.onUserRunSlotSelectedE += OnRunBrowserEvent;
				break;
			case RunBrowserUserAction.confirmSaveRunPushed:
				EventManager.onConfirmSaveRunPushedE += OnRunBrowserEvent;
				break;
		}
	}

	public override void OnExit() 
	{
		switch (runBrowserUserAction) {
			case RunBrowserUserAction.saveButtonPushed:
				EventManager.onSaveButtonPushedE -= OnRunBrowserEvent;
				break;
			case RunBrowserUserAction.userRunSlotSelected:
				EventManager.onUserRunSlotSelectedE -= OnRunBrowserEvent;
				break;
			case RunBrowserUserAction.confirmSaveRunPushed:
				EventManager.onConfirmSaveRunPushedE -= OnRunBrowserEvent;
				break;
		}
	}

	public enum RunBrowserUserAction {
		saveButtonPushed,
		userRunSlotSelected,
		confirmSaveRunPushed
	}
}
