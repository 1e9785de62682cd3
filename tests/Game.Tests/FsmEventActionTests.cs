using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class FsmEventActionTests : UiTest
{
	static readonly FsmEvent Go = new FsmEvent("Go");

	static int Sent(PlayMakerFSM fsm, string name = "Go") => fsm.Fsm.sentEvents.Count(e => e == name);

	/// <summary>One frame with the touch in that phase.</summary>
	static void Touch(TouchPhase phase, float x, float y)
	{
		Host.SetTouches(new Touch { phase = phase, position = new Vector2(x, y) });
		Host.Tick();
	}

	[Fact]
	public void FsmEventActions()
	{
		Make<Gesture2D>();
		Make<Gesture3D>();
		SkillsPanel skill = Make<SkillsPanel>();
		skill.skillTrickId = "071";
		PlayMakerFSM[] fsms = {
			Listening(new RunEventEventTrigger { thisAction = RunEvent.PlayerAction.land, onActionEvent = Go }),
			Listening(new TrickEventTrigger { trickId = "045", onSuccessEvent = Go, onFailEvent = new FsmEvent("Fail") }),
			Listening(new ShuvitSpinEventTrigger { rotAmount = ShuvitSpinEventTrigger.RotAmount.Rot360, onActionEvent = Go }),
			Listening(new StackEventTrigger { onActionEvent = Go }),
			Listening(new TouchDownEventTrigger { onActionEvent = Go }),
			Listening(new TouchupEventTrigger { onActionEvent = Go }),
			Listening(new TouchEventFenretec { touchPhase = TouchEventFenretec.TouchPhase2.touchDown, onActionEvent = Go }),
			Listening(new RunBrowserTutEventTriggers { runBrowserUserAction = RunBrowserTutEventTriggers.RunBrowserUserAction.confirmSaveRunPushed, onActionEvent = Go }),
			Listening(new StartSingleTutorial { tutorial = skill, onActionEvent = Go })
		};
		Host.Tick();
		EventManager.OnRunAction(new RunEvent(RunEvent.PlayerAction.jump, Vector3.zero, 0));
		EventManager.OnTrickAction(new GrindTrick("041"));
		EventManager.OnShuvitSpin();
		EventManager.OnSaveButtonPushed();
		Touch(TouchPhase.Moved, 5, 5);
		Assert.All(fsms, f => Assert.Equal("Listen", f.Fsm.ActiveStateName));
		Assert.Equal(1, Sent(fsms[1], "Fail"));

		for (int i = 0; i < 2; i++)
		{
			EventManager.OnRunAction(new RunEvent(RunEvent.PlayerAction.land, Vector3.zero, 0));
			EventManager.OnTrickAction(new GrindTrick("045"));
			EventManager.OnTrickAction(new ManualTrick("071"));
			EventManager.OnShuvit360Spin();
			EventManager.OnStack();
			EventManager.OnConfirmSaveRunPushed();
			Touch(TouchPhase.Began, 5, 5);
			Touch(TouchPhase.Ended, 5, 5);
		}
		Assert.All(fsms, f => Assert.Equal("Done", f.Fsm.ActiveStateName));
		Assert.All(fsms, f => Assert.Equal(1, Sent(f)));
		Assert.Equal(1, Sent(fsms[1], "Fail"));
	}

	[Fact]
	public void DragFiresPastTheThresholdOnEitherAxisFromWhereTheHoldBegan()
	{
		Make<Gesture2D>();
		PlayMakerFSM fsm = Make<PlayMakerFSM>();
		fsm.Fsm.AddState("Listen", new TouchEventFenretec { touchPhase = TouchEventFenretec.TouchPhase2.touchDrag, dragThreshold = new FsmFloat { Value = 20 }, onActionEvent = Go });
		Host.Tick();
		Touch(TouchPhase.Began, 0, 0);
		Touch(TouchPhase.Stationary, 100, 100);
		Touch(TouchPhase.Moved, 120, 80);
		Assert.Equal(0, Sent(fsm));
		Touch(TouchPhase.Moved, 125, 105);
		Touch(TouchPhase.Moved, 100, 130);
		Assert.Equal(2, Sent(fsm));
		Touch(TouchPhase.Ended, 100, 130);
		Touch(TouchPhase.Moved, 150, 150);
		Assert.Equal(2, Sent(fsm));
	}
}
