using HutongGames.PlayMaker;
using UnityEngine;

/// <summary>Scene pieces for the tests of the trick display, the FSM actions and the widgets.</summary>
public abstract class UiTest : EngineTest
{
	protected static T Child<T>(Component parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	/// <summary>An FSM that starts in "Listen" with the actions and goes to "Done" on "Go".</summary>
	protected static PlayMakerFSM Listening(params FsmStateAction[] actions)
	{
		PlayMakerFSM fsm = Make<PlayMakerFSM>();
		fsm.Fsm.AddState("Listen", actions);
		fsm.Fsm.AddState("Done");
		fsm.Fsm.AddTransition("Listen", "Go", "Done");
		return fsm;
	}

	protected static UIManager MakeUIManager()
	{
		UIManager ui = Make<UIManager>();
		ui.counterLabel = Child<UILabel>(ui, "Counter");
		ui.mainLabel = Child<UILabel>(ui, "Main");
		ui.cleannessLabel = Child<UILabel>(ui, "Cleanness");
		ui.runBrowserCounterLabel = Child<UILabel>(ui, "RbCounter");
		ui.runBrowserMainLabel = Child<UILabel>(ui, "RbMain");
		ui.runBrowserCleannessLabel = Child<UILabel>(ui, "RbCleanness");
		return ui;
	}

	protected static string Shown(UIManager ui) => ui.counterLabel.text + "|" + ui.mainLabel.text + "|" + ui.cleannessLabel.text;

	protected static string RunBrowserShown(UIManager ui) => ui.runBrowserCounterLabel.text + "|" + ui.runBrowserMainLabel.text + "|" + ui.runBrowserCleannessLabel.text;
}
