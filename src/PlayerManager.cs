using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's profile and progress, and the start of the cloud services.
/// </summary>
public class PlayerManager : MonoBehaviour {

	public static event Action<bool> CloudServicesInitializationEvent;

	public static string lastPlayedLevel;
	public static string userAlias;
	public static string shoeSelection;
	public static string boardSelection;
	public static float eloRank;
	public static int stars;
	public static int stance;
	public static int tutorialComplete;

	private static PlayerManager _instance = null;
	public static PlayerManager Instance { get { return _instance; } }

	void Awake () {
		if (_instance == null) _instance = this;
	}

	public void InitUserAndCloudServices () {
		throw new NotImplementedException();
	}

	public static Dictionary<string, int> DictStringIntFromParseObject (Dictionary<string, object> inputObj) {
		throw new NotImplementedException();
	}

	public static bool IsGearPurchased (string gearPath) {
		throw new NotImplementedException();
	}

	public static bool IsChallengeCompleted (string challenge) {
		throw new NotImplementedException();
	}

	public static int GetFaveRunsStored (string levelName) {
		throw new NotImplementedException();
	}

	public static int GetPublicRunsCompleted (string levelName) {
		throw new NotImplementedException();
	}
}
