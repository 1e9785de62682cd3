/*
 * Shows a text item on the gameplay or run-browser display through UIManager, either as the
 * current item or, on gameplay, stored as the previous one. The text can first be run through the
 * I2 localization lookup. actionFiresOn picks whether DoDisplay runs on entering or on leaving the
 * state, and both paths call Finish.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using I2.Loc;

[ActionCategory("Fenretec's Actions")]
public class TrickDisplayAction : FsmStateAction
{
	[Tooltip("The text to display.")]
	public string text;
	public bool localize;
	[Tooltip("Does label dissapear after 3 sec?")]
	public bool expires;
	[Tooltip("If it expires, does it return to the last displayed item? (clears if false)")]
	public bool returnToPrevAfterExpire;
	public NowOrPrevious nowOrPrevious;
	[Tooltip("Should this be shown on display now, or stored as the previous trick?")]
	public enum NowOrPrevious { now, previous}
	public WhichDisplay whichDisplay;
	[Tooltip("Which display panel to show on?")]
	public enum WhichDisplay { gamePlay, runBrowser}
	[Tooltip("When should the action fire?")]
	public ActionFiresOn actionFiresOn;
	public enum ActionFiresOn {enter, exit}

	public override void OnEnter()
	{
		if (actionFiresOn == ActionFiresOn.enter) {
			DoDisplay ();
		}
		Finish();
	}

	public override void OnExit()
	{
		if (actionFiresOn == ActionFiresOn.exit) {
			DoDisplay ();
		}
		Finish();
	}

	private void DoDisplay()
	{

		if (whichDisplay == WhichDisplay.gamePlay) {
			if (nowOrPrevious == NowOrPrevious.now) {
				// With localize set, text is looked up as a term key and the translated string is
				// shown in its place.
				UIManager.Instance.NewDisplayItem (string.Empty, localize ? LocalizationManager.GetTermTranslation (text, false) : text, string.Empty, expires, returnToPrevAfterExpire);
			} else {
				UIManager.Instance.SetPreviousDisplayItem (string.Empty, localize ? LocalizationManager.GetTermTranslation (text, false) : text, string.Empty, expires, returnToPrevAfterExpire);
			}
		} else {
			if (nowOrPrevious == NowOrPrevious.now) {
				// This call takes no return-to-previous flag, so returnToPrevAfterExpire has no
				// effect on the run-browser display.
				UIManager.Instance.NewRunBrowserDisplayItem (string.Empty, localize ? LocalizationManager.GetTermTranslation (text, false) : text, string.Empty, expires);
			} else {
				Debug.LogError ("NO FUNCTION!");
			}
		}


	}
}
