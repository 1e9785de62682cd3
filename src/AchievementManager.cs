/*
 * Unlocks Google Play Games achievements from gameplay events, reached through a static instance
 * set in Awake. OnEnable subscribes each challenge group and several EventManager events, and
 * OnDisable removes the same handlers. Counter-based handlers keep running totals in PlayerPrefs
 * and fire when a total reaches its threshold exactly. Every unlock goes through
 * TriggerAchievement, which maps a display name to a service ID before calling Prime31.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class AchievementManager : MonoBehaviour {

	#region ChallengeBasedPlayGameServices_V3 (Active)

	[System.Serializable]
	public class ChallengeBasedAchievement {

		public string name;
		public ChallengesPanel[] challenges;

		public void Init() {
			foreach(ChallengesPanel c in challenges) {
				c.challengeEventE += CheckForAchievementComplete;
			}
		}

		public void DeInit() {
			foreach(ChallengesPanel c in challenges) {
				c.challengeEventE -= CheckForAchievementComplete;
			}
		}

		/// <summary>
		/// Runs on every event from any panel in the group, so once all panels are complete, each
		/// further event calls TriggerAchievement again.
		/// </summary>
		public void CheckForAchievementComplete(bool unused) {
			if(allCompleted == true) {
				AchievementManager.Instance.TriggerAchievement(name);
			}
		}

		private bool allCompleted {
			get {
				bool allCompleted = true;
				foreach(ChallengesPanel c in challenges) {
					if(c.isCompleted == false) {
						allCompleted = false;
					}
				}
				return allCompleted;
			}
		}

	}

	/// <summary>
	/// Names given here must match keys in achieveDict, or TriggerAchievement logs an error.
	/// </summary>
	public ChallengeBasedAchievement[] challengeBasedAchievements;

	//AchievementName : GooglePlayServicesID
	Dictionary<string, string> achieveDict = new Dictionary<string, string>() {
		{ "Noob", "ACHIEVEMENT_ID_NOOB" },
		{ "Grom", "ACHIEVEMENT_ID_GROM" },
		{ "Big Boss", "ACHIEVEMENT_ID_BIG_BOSS" },
		{ "Flippin' Out", "ACHIEVEMENT_ID_FLIPPIN_OUT" },
		{ "Grind Master", "ACHIEVEMENT_ID_GRIND_MASTER" },
		{ "Get Bucks", "ACHIEVEMENT_ID_GET_BUCKS" },
		{ "Deck Collector", "ACHIEVEMENT_ID_DECK_COLLECTOR"},
		{ "Master of Tres", "ACHIEVEMENT_ID_MASTER_OF_TRES" },
		{ "Copy Cat 200", "ACHIEVEMENT_ID_COPY_CAT_200" },
		{ "Copy Cat 500", "ACHIEVEMENT_ID_COPY_CAT_500" }
	};

	private static AchievementManager _instance = null;

	/// <summary>
	/// Holds whichever instance ran Awake first; it is null until then, so
	/// ChallengeBasedAchievement callbacks need that Awake to have run.
	/// </summary>
	public static AchievementManager Instance {
		get {
			return _instance;
		}
	}

	public void Init() {

		foreach(ChallengeBasedAchievement c in challengeBasedAchievements) {
			c.Init();
		}

		EventManager.onPurchaseBoardE += BoardsUnlockedCheck;
		EventManager.onRunCopiedE += RunsCopied200Check;
		// Both copy handlers listen to the same event, so one copied run advances the 200 and 500
		// counters together.
		EventManager.onRunCopiedE += RunsCopied500Check;
		EventManager.onTrickActionE += TreFlipsCheck;
		EventManager.onStarsEarnedE += StarsEarned100Check;
		
	}

	private void DeInit() {
		
		foreach(ChallengeBasedAchievement c in challengeBasedAchievements) {
			c.DeInit();
		}

		EventManager.onPurchaseBoardE -= BoardsUnlockedCheck;
		EventManager.onRunCopiedE -= RunsCopied200Check;
		EventManager.onRunCopiedE -= RunsCopied500Check;
		EventManager.onTrickActionE -= TreFlipsCheck;
		EventManager.onStarsEarnedE -= StarsEarned100Check;
	}

	private void StarsEarned100Check(int delta) {
		// The event carries only the change, so the old total is rebuilt from it; with 95 stars
		// and a delta of 10, oldStars is 95 and the new total is 105, which crosses 100 and fires.
		int oldStars = PlayerManager.stars - delta;
		if(oldStars < 100 && PlayerManager.stars >= 100) {
			TriggerAchievement("Get Bucks");
		}
	}

	private void TreFlipsCheck(Trick theTrick) {
		// Because of the &&, the counter only advances for this trick ID, and the equality check
		// fires exactly on the 1000th.
		if(theTrick.trickId == "030001040000" && IteratePlayerPref("EventCounter_TreFlips") == 1000) {
			TriggerAchievement("Master of Tres");
		}
	}
		

	private void BoardsUnlockedCheck(bool unused) {
		if(IteratePlayerPref("EventCounter_BoardsUnlocked") == 20) {
			TriggerAchievement("Deck Collector");
		}
	}

	private void RunsCopied200Check(bool unused) {
		if(IteratePlayerPref("EventCounter_RunsCopied200") == 200) {
			TriggerAchievement("Copy Cat 200");
		}
	}

	private void RunsCopied500Check(bool unused) {
		if(IteratePlayerPref("EventCounter_RunsCopied500") == 500) {
			TriggerAchievement("Copy Cat 500");
		}
	}

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so the first call stores and returns 1.
	/// </summary>
	private int IteratePlayerPref(string name) {
		PlayerPrefs.SetInt(name, PlayerPrefs.GetInt(name) + 1);
		return PlayerPrefs.GetInt(name);
	}

	void Awake() {
		
		if(_instance == null) {
			_instance = this;
		}
		
	}

	void OnEnable() {
		Init();
	}

	void OnDisable() {
		DeInit();
	}

	public void TriggerAchievement(string name) {

		if(string.IsNullOrEmpty(name)) {
			Debug.LogError("Null or empty achievement name!");
			return;
		}

		if(achieveDict.ContainsKey(name)) {
			Debug.Log("Firing Achievement:"+name+" with id:"+achieveDict[name]);
			// The second argument is passed through as true to Prime31.
			Prime31.PlayGameServices.unlockAchievement(achieveDict[name], true);
		} else {
			Debug.LogError("Achievement not found!");
		}

	}

	#endregion
}
