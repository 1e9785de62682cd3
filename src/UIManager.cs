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
	public LeaderBoardManager leaderBoardManager;
	public GameObject activityView;

	/// <summary>
	/// The gameplay display's labels, then the run browser's.
	/// </summary>
	public UILabel counterLabel;
	public UILabel mainLabel;
	public UILabel cleannessLabel;
	public UILabel runBrowserCounterLabel;
	public UILabel runBrowserMainLabel;
	public UILabel runBrowserCleannessLabel;
	/// <summary>
	/// Seconds an expiring item stays on, in real time.
	/// </summary>
	public float displayItemLifetime = 3f;

	class DisplayItem {
		public string counter = string.Empty;
		public string mainLabel = string.Empty;
		public string cleanness = string.Empty;
		public bool expires;
		public bool returnToPrevAfterExpire;
		public float expiresAt;
	}

	DisplayItem _displayItem = new DisplayItem();
	DisplayItem _previousDisplayItem = new DisplayItem();
	DisplayItem _runBrowserDisplayItem = new DisplayItem();

	private static UIManager _instance = null;
	public static UIManager Instance { get { return _instance; } }

	void Awake () {
		if (_instance == null) _instance = this;
	}

	/// <summary>
	/// Shows or hides the activity view.
	/// </summary>
	public bool setActivityView {
		set { activityView.SetActive(value); }
	}

	/// <summary>
	/// The trick list ticks the run's tricks off as they are done, with the count of those left.
	/// </summary>
	public void SetRunBackward (List<Trick> trickList) {
		TrickListManager.Instance.SetRunBackward(trickList, true);
	}

	/// <summary>The high-score table goes to the leaderboard.</summary>
	public void RefreshHighScores (Dictionary<string, object> dict) {
		leaderBoardManager.RefreshHighScores(dict);
	}

	/// <summary>
	/// A lasting item that is replaced becomes the previous item, the one an expiring item can return to.
	/// </summary>
	public void NewDisplayItem (string counter, string mainLabel, string cleanness, bool expires, bool returnToPrevAfterExpire) {
		if (!_displayItem.expires) _previousDisplayItem = _displayItem;
		_displayItem = ShowItem(new DisplayItem { counter = counter, mainLabel = mainLabel, cleanness = cleanness, expires = expires, returnToPrevAfterExpire = returnToPrevAfterExpire }, counterLabel, this.mainLabel, cleannessLabel);
	}

	public void SetPreviousDisplayItem (string counter, string mainLabel, string cleanness, bool expires, bool returnToPrevAfterExpire) {
		_previousDisplayItem = new DisplayItem { counter = counter, mainLabel = mainLabel, cleanness = cleanness, expires = expires, returnToPrevAfterExpire = returnToPrevAfterExpire };
	}

	public void NewRunBrowserDisplayItem (string counter, string mainLabel, string cleanness, bool expires) {
		_runBrowserDisplayItem = ShowItem(new DisplayItem { counter = counter, mainLabel = mainLabel, cleanness = cleanness, expires = expires }, runBrowserCounterLabel, runBrowserMainLabel, runBrowserCleannessLabel);
	}

	/// <summary>
	/// Shows the previous item again; it is used up, so it shows once.
	/// </summary>
	public void PreviousDisplayItem () {
		DisplayItem previous = _previousDisplayItem;
		_previousDisplayItem = new DisplayItem();
		_displayItem = ShowItem(previous, counterLabel, mainLabel, cleannessLabel);
	}

	public void ClearDisplay () {
		_displayItem = ShowItem(new DisplayItem(), counterLabel, mainLabel, cleannessLabel);
	}

	public void ClearRunBrowserDisplay () {
		_runBrowserDisplayItem = ShowItem(new DisplayItem(), runBrowserCounterLabel, runBrowserMainLabel, runBrowserCleannessLabel);
	}

	DisplayItem ShowItem (DisplayItem item, UILabel counter, UILabel main, UILabel cleanness) {
		item.expiresAt = Time.realtimeSinceStartup + displayItemLifetime;
		counter.text = item.counter;
		main.text = item.mainLabel;
		cleanness.text = item.cleanness;
		return item;
	}

	/// <summary>
	/// An expired item clears its display, or gives the gameplay display back to the previous item.
	/// </summary>
	void Update () {
		if (_displayItem.expires && Time.realtimeSinceStartup >= _displayItem.expiresAt) {
			if (_displayItem.returnToPrevAfterExpire) PreviousDisplayItem();
			else ClearDisplay();
		}
		if (_runBrowserDisplayItem.expires && Time.realtimeSinceStartup >= _runBrowserDisplayItem.expiresAt) {
			ClearRunBrowserDisplay();
		}
	}
}
