using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI's hub: the trick display labels, the run browser and the sub-menus.
/// </summary>
public class UIManager : MonoBehaviour {

	public ItemMenu boardMenuManager;
	public ItemMenu shoeMenuManager;
	public UIM50Manager M50Manager;

	private static UIManager _instance = null;
	public static UIManager Instance { get { return _instance; } }

	void Awake () {
		if (_instance == null) _instance = this;
	}

	public bool setActivityView {
		set { throw new NotImplementedException(); }
	}

	/// <summary>
	/// The trick list ticks the run's tricks off as they are done, with the count of those left.
	/// </summary>
	public void SetRunBackward (List<Trick> trickList) {
		TrickListManager.Instance.SetRunBackward(trickList, true);
	}

	public LeaderBoardManager leaderBoardManager;

	/// <summary>The high-score table goes to the leaderboard.</summary>
	public void RefreshHighScores (Dictionary<string, object> dict) {
		leaderBoardManager.RefreshHighScores(dict);
	}

	public void NewDisplayItem (string counter, string mainLabel, string cleanness, bool expires, bool returnToPrevAfterExpire) {
		throw new NotImplementedException();
	}

	public void SetPreviousDisplayItem (string counter, string mainLabel, string cleanness, bool expires, bool returnToPrevAfterExpire) {
		throw new NotImplementedException();
	}

	public void NewRunBrowserDisplayItem (string counter, string mainLabel, string cleanness, bool expires) {
		throw new NotImplementedException();
	}

	public void PreviousDisplayItem () {
		throw new NotImplementedException();
	}

	public void ClearDisplay () {
		throw new NotImplementedException();
	}

	public void ClearRunBrowserDisplay () {
		throw new NotImplementedException();
	}
}
