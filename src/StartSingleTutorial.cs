/*
 * Starts one tutorial by simulating a click on its skills panel, then forwards that panel's
 * completion event to this FSM as onActionEvent.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Fenretec's Actions")]
public class StartSingleTutorial : FsmStateAction
{
	[Tooltip("The Tutorial to do.")]
	public SkillsPanel tutorial;
	[Tooltip("The event to send. NOTE: Events must be marked Global to send between FSMs.")]
	public FsmEvent onActionEvent;
	[Tooltip("The FSM to send callback to on completion.")]
	public PlayMakerFSM callbackFsm;

	public override void OnEnter()
	{
		// Subscribing before the click means a completion raised during OnPanelClick is still
		// caught.
		tutorial.onSkillCompletedE += OnSkillCompleted;
		tutorial.OnPanelClick();
	}

	public override void OnExit()
	{
		tutorial.onSkillCompletedE -= OnSkillCompleted;
	}

	void OnSkillCompleted(bool unused)
	{
		Fsm.Event(onActionEvent);
	}
}
