/*
 * Turns Gesture2D touch callbacks into one FSM event, chosen by touchPhase as down, up, hold, or a
 * drag past a threshold. All three handlers are attached on entry and detached on exit, and each
 * one checks touchPhase itself. The hold handler records where the touch was first held, and drag
 * distance is measured from there; touch-up and exit reset that state so the next touch starts
 * fresh.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Fenretec's Actions")]
public class TouchEventFenretec : FsmStateAction
{
	[Tooltip("Where to send the event.")]
	public FsmEventTarget eventTarget;
	public TouchPhase2 touchPhase;
	[Tooltip("Touch Phase to listen for")]
	public enum TouchPhase2 {none,touchDown,touchUp,touchHold,touchDrag};
	[Tooltip("The event to send. NOTE: Events must be marked Global to send between FSMs.")]
	public FsmEvent onActionEvent;
	[Tooltip("Threshold of touch delta before declared drag.")]
	[UIHint(UIHint.Variable)]
	public FsmFloat dragThreshold;
	[Tooltip("When true, runs on every frame")]
	public bool everyFrame;

	Vector2 _touchDownPos = Vector2.zero;
	Vector2 _deltaSinceDown = Vector2.zero;
	bool touchHeldRegistered;

	void OnTouchDown(Touch touch)
	{
		if (touchPhase == TouchPhase2.touchDown) {
			Fsm.Event(onActionEvent);
		}
	}

	void OnTouchHold (Touch touch) 
	{
		// Only the first hold callback of a touch sets the origin for the drag check.
		if (!touchHeldRegistered) {
			_touchDownPos = touch.position;
			touchHeldRegistered = true;
		}

		if (touchPhase == TouchPhase2.touchHold) {
			Fsm.Event(onActionEvent);
		}
		if (touchPhase == TouchPhase2.touchDrag) {
			
			_deltaSinceDown = touch.position-_touchDownPos;
			// Each axis is tested on its own. With a threshold of 10, a move of (8, -12) counts as
			// a drag because the absolute value 12 is greater than 10.
			if (Mathf.Abs(_deltaSinceDown.x) > dragThreshold.Value || Mathf.Abs(_deltaSinceDown.y) > dragThreshold.Value) {
				Fsm.Event(onActionEvent);
			}
		}
	}

	void OnTouchUp(Touch touch)
	{
		touchHeldRegistered = false;
		if (touchPhase == TouchPhase2.touchUp) {
			Fsm.Event(onActionEvent);
		}
	}



	public override void OnEnter()
	{
		Gesture2D.onTouchDownE += OnTouchDown;
		Gesture2D.onTouchHoldE += OnTouchHold;
		Gesture2D.onTouchUpE += OnTouchUp;
	}

	public override void OnExit()
	{
		touchHeldRegistered = false;
		Gesture2D.onTouchDownE -= OnTouchDown;
		Gesture2D.onTouchHoldE -= OnTouchHold;
		Gesture2D.onTouchUpE -= OnTouchUp;
	}

	public override string ErrorCheck()
	{
		return null;
	}
}
