using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrickDisplayTests : UiTest
{
	readonly UIManager ui;
	readonly TrickListManager list;

	/// <summary>A gameplay trick list of seven icons, initialized as its FSM does, in forward mode.</summary>
	public TrickDisplayTests()
	{
		Make<DHTools>();
		Make<RunManager>();
		PlayerManager.tutorialComplete = 0;
		ui = MakeUIManager();
		GameObject icon = Host.Prefab("Icon");
		icon.AddComponent<PlayMakerFSM>();
		TrickSymbol symbol = icon.AddComponent<TrickSymbol>();
		symbol.sprite = Child<UISprite>(symbol, "Sprite");
		symbol.bodyRotSprite = Child<UISprite>(symbol, "BodyRot");
		GameObject go = new GameObject("TrickList");
		go.AddComponent<PlayMakerFSM>();
		list = go.AddComponent<TrickListManager>();
		list.trickIconFSMPrefab = icon;
		list.trickLabelFSM = Make<PlayMakerFSM>("Label");
		list.slotPosArray = Enumerable.Range(0, 7).Select(i => new GameObject("Slot" + i).transform).ToArray();
		list.atlas = Make<UIAtlas>();
		list.Initialize();
		Host.Tick(2);
	}

	int SlotsToMove(int icon) => list.trickIconFSM[icon].FsmVariables.GetFsmInt("SlotsToMove").Value;

	[Fact]
	public void TrickList()
	{
		PlayerController pc = Make<PlayerController>();
		pc.boardTransform = new GameObject("Board").transform;
		BoardCollision board = FitBoard(pc).GetComponent<BoardCollision>();
		Host.Tick();
		void TreFlip()
		{
			Contact(pc, "OnCollisionExit", 9);
			Launch(pc, new Vector3(0, 1080, 1080));
			Host.Tick(20);
			Contact(pc, "OnCollisionEnter", 9);
		}
		void NoseGrind()
		{
			board.GrindingNoseAxle = true;
			Contact(pc, "OnCollisionEnter", 16);
			Contact(pc, "OnCollisionExit", 16);
			Host.Tick(10);
		}

		list.SetPanelActive(true);
		TreFlip();
		Assert.Equal("1|360 SHUVIT KICKFLIP|", Shown(ui));
		NoseGrind();
		Assert.Equal("2|NOSEGRIND|", Shown(ui));
		Assert.Equal("000-Shuv-Grind", list.trickIconScripts[0].sprite.spriteName);
		Assert.True(list.trickIconScripts[0].sprite.enabled);
		Assert.Equal(2, list.trickIconFSM[0].Fsm.sentEvents.Count(e => e == "MoveForwardSlot"));
		Assert.Equal(2, SlotsToMove(6));
		list.DoTrickEvent("990000", true);
		Assert.Equal("Error: can't send this type of trick event to trick display", Host.Log().Last());
		EventManager.OnTrickAction(new ManualTrick("071"));
		Assert.Equal("3|NOSE MANUAL|", Shown(ui));
		Assert.Equal("000-Shuv-Manual-T", list.trickIconScripts[0].sprite.spriteName);
		Assert.False(list.trickIconScripts[0].bodyRotSprite.enabled);

		ui.SetRunBackward(new List<Trick> { new GrindTrick("041"), new AerialTrick("030001040000"), new ManualTrick("070") });
		Assert.Equal("3|NOSEGRIND|", Shown(ui));
		Assert.Equal("000-Shuv-Grind", list.trickIconScripts[0].sprite.spriteName);
		Assert.False(list.trickIconScripts[0].bodyRotSprite.enabled);
		Assert.Equal("empty", list.trickIconScripts[3].sprite.spriteName);
		TreFlip();
		Assert.Equal("3|NOSEGRIND|", Shown(ui));
		NoseGrind();
		Assert.Equal("2|360 SHUVIT KICKFLIP|", Shown(ui));
		Assert.Equal(-1, SlotsToMove(0));

		ui.SetRunBackward(new List<Trick> { new ManualTrick("070") });
		Assert.Equal("1|MANUAL|", Shown(ui));
		Assert.False(list.trickIconScripts[0].bodyRotSprite.enabled);

		// An icon destroyed: emptying the list makes the icons again and shrinks them.
		Object.Destroy(list.trickIconFSM[3].gameObject);
		Host.Tick();
		list.EmptyTrickList();
		Assert.Contains("ShrinkSymbol", list.trickIconFSM[3].Fsm.sentEvents);
	}

	[Fact]
	public void ForwardTricksWaitWhileTheLabelIsBusyAndShowOneAMove()
	{
		list.SetPanelActive(true);
		list.trickLabelFSM.FsmVariables.GetFsmBool("isBusy").Value = true;
		EventManager.OnTrickAction(new GrindTrick("045"));
		EventManager.OnTrickAction(new ManualTrick("070"));
		Assert.Equal("||", Shown(ui));
		list.trickLabelFSM.FsmVariables.GetFsmBool("isBusy").Value = false;
		list.TryDoNextMove();
		Assert.Equal("1|BOARDSLIDE|", Shown(ui));
		Assert.Equal(1, SlotsToMove(3));
		list.TryDoNextMove();
		Assert.Equal("2|MANUAL|", Shown(ui));
		Assert.Equal(2, SlotsToMove(3));
	}

	[Fact]
	public void OutsideRecordingAndTheTutorialTricksShowWithoutCountOrIcons()
	{
		PlayerManager.tutorialComplete = 1;
		list.SetPanelActive(true);
		EventManager.OnTrickAction(new GrindTrick("045"));
		Assert.Equal("|BOARDSLIDE|", Shown(ui));
		Assert.Equal(0, SlotsToMove(0));
	}

	[Fact]
	public void RunBrowserListTicksOffOneTrickPerReplayTrick()
	{
		list.trickListType = TrickListManager.TrickListType.runBrowser;
		list.SetRunBackward(new List<Trick> { new AerialTrick("030000000000"), new ManualTrick("070") }, false);
		Assert.Equal("|OLLIE|", RunBrowserShown(ui));
		list.OnReplayStart();
		EventManager.OnReplayTrickAction(new ManualTrick("070"));
		Assert.Equal("1|MANUAL|", RunBrowserShown(ui));
		EventManager.OnReplayTrickAction(new ManualTrick("070"));
		Assert.Equal("||", RunBrowserShown(ui));
		Assert.False(list.trickIconScripts[6].sprite.enabled);
		Assert.Equal("||", Shown(ui));
	}

	[Fact]
	public void ExpiredItemsThatDoNotReturnClearTheirDisplay()
	{
		ui.NewDisplayItem("", "THE BERRICS", "", true, false);
		ui.NewRunBrowserDisplayItem("", "SAVED", "", true);
		Host.Tick(170);
		Assert.Equal("|THE BERRICS|", Shown(ui));
		Host.Tick(20);
		Assert.Equal("||", Shown(ui));
		Assert.Equal("||", RunBrowserShown(ui));
	}

	[Fact]
	public void FsmDisplayActions()
	{
		Host.levels = new[] { "Berrics_Final" };
		UISprite badge = Make<UISprite>();
		TweenAlpha fade = badge.gameObject.AddComponent<TweenAlpha>();
		fade.enabled = false;
		fade.from = 0;
		PlayMakerFSM fsm = Make<PlayMakerFSM>();
		fsm.Fsm.AddState("Level", new ShowLevelName());
		fsm.Fsm.AddState("Intro", new TrickDisplayAction { text = "OLLIE THE GAP" }, new SetNGUIWidgetColor { widget = badge, newColor = Color.red }, new SetTweenAlpha { tweener = fade, theValue = 0.25f });
		fsm.Fsm.AddState("Praise", new TrickDisplayAction { text = "Result_1stPlace_ShortFilterMothod", localize = true, expires = true, returnToPrevAfterExpire = true }, new TrickSymbolShow { trickId = "045" });
		fsm.Fsm.AddState("Retry", new TrickDisplayAction { text = "TRY AGAIN", nowOrPrevious = TrickDisplayAction.NowOrPrevious.previous, actionFiresOn = TrickDisplayAction.ActionFiresOn.exit });
		fsm.Fsm.AddState("Back", new TrickDisplayShowPrevious());
		fsm.Fsm.AddTransition("Level", "intro", "Intro");
		fsm.Fsm.AddTransition("Intro", "landed", "Praise");
		fsm.Fsm.AddTransition("Praise", "fell", "Retry");
		fsm.Fsm.AddTransition("Retry", "back", "Back");
		Host.Tick();
		Assert.Equal("|THE BERRICS, CALIFORNIA|", Shown(ui));
		fsm.SendEvent("intro");
		Assert.Equal("|OLLIE THE GAP|", Shown(ui));
		Assert.Equal(new Color(1, 0, 0, 0.25f), badge.color);
		Assert.Equal(0.25f, fade.tweenFactor);
		fsm.SendEvent("landed");
		Assert.Equal("|st|", Shown(ui));
		Assert.Contains("OnTrick", list.GetComponent<PlayMakerFSM>().Fsm.sentEvents);
		Assert.Equal(1, SlotsToMove(0));
		Host.Tick(190);
		Assert.Equal("|OLLIE THE GAP|", Shown(ui));
		fsm.SendEvent("fell");
		fsm.SendEvent("back");
		Assert.Equal("|TRY AGAIN|", Shown(ui));

		Assert.Equal(1, Make<TestPlayMakerScriptAction>().DoAction("called from an FSM"));
		Assert.Equal("called from an FSM", Host.Log().Last());
		Host.levels = new string[0];
	}

	[Fact]
	public void UnknownLevelsAndTheRunBrowsersPreviousItemOnlyLog()
	{
		Host.levels = new[] { "Skatepark_Test" };
		Listening(new ShowLevelName(), new TrickDisplayAction { text = "X", whichDisplay = TrickDisplayAction.WhichDisplay.runBrowser, nowOrPrevious = TrickDisplayAction.NowOrPrevious.previous });
		Host.Tick();
		Assert.Equal(new[] { "level name not found", "Error: NO FUNCTION!" }, Host.Log().TakeLast(2));
		Assert.Equal("||", Shown(ui));
		Assert.Equal("||", RunBrowserShown(ui));
		Host.levels = new string[0];
	}

	[Fact]
	public void FindRailPutsTheEnvironmentsRailInTheFsm()
	{
		RailPointer environment = Make<RailPointer>("Environment");
		environment.tag = "Environment";
		FindRail finder = Make<PlayMakerFSM>().gameObject.AddComponent<FindRail>();
		finder.FindTheRail();
		Assert.Null(finder.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmGameObject("theRail").Value);
		environment.theRail = new GameObject("Rail");
		finder.FindTheRail();
		Assert.Same(environment.theRail, finder.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmGameObject("theRail").Value);
	}
}
