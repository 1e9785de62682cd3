using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Parse;
using UnityEngine;

/// <summary>
/// The player's profile and progress, kept in PlayerPrefs, and the start of the cloud services.
/// </summary>
public class PlayerManager : MonoBehaviour {

	public static event Action<bool> CloudServicesInitializationEvent;

	public static string lastPlayedLevel { get { return PlayerPrefs.GetString("lastPlayedLevel"); } set { PlayerPrefs.SetString("lastPlayedLevel", value); } }
	public static string userAlias { get { return PlayerPrefs.GetString("userAlias"); } set { PlayerPrefs.SetString("userAlias", value); } }
	public static string shoeSelection { get { return PlayerPrefs.GetString("shoeSelection"); } set { PlayerPrefs.SetString("shoeSelection", value); } }
	public static string boardSelection { get { return PlayerPrefs.GetString("boardSelection"); } set { PlayerPrefs.SetString("boardSelection", value); } }
	public static float eloRank { get { return PlayerPrefs.GetFloat("eloRank"); } set { PlayerPrefs.SetFloat("eloRank", value); } }
	public static int stars { get { return PlayerPrefs.GetInt("stars"); } set { PlayerPrefs.SetInt("stars", value); } }
	public static int stance { get { return PlayerPrefs.GetInt("stance"); } set { PlayerPrefs.SetInt("stance", value); } }
	public static int tutorialComplete { get { return PlayerPrefs.GetInt("tutorialComplete"); } set { PlayerPrefs.SetInt("tutorialComplete", value); } }

	private static PlayerManager _instance = null;
	public static PlayerManager Instance { get { return _instance; } }

	void Awake () {
		if (_instance == null) _instance = this;
	}

	/// <summary>
	/// Signs the player in to Parse under the name and password kept on the device, signing up the
	/// first time, then tells the cloud services whether a user is signed in.
	/// </summary>
	public void InitUserAndCloudServices () {
		StartCoroutine(InitUserAndCloudServicesCo());
	}

	IEnumerator InitUserAndCloudServicesCo () {
		// A Play Games player is known by its id; without one the device makes up a name.
		GPGPlayerInfo player = Prime31.PlayGameServices.isSignedIn() ? Prime31.PlayGameServices.getLocalPlayerInfo() : null;
		if (PlayerPrefs.GetString("userName") == string.Empty) {
			PlayerPrefs.SetString("userName", player != null ? "G:" + player.playerId : Guid.NewGuid().ToString("N"));
			PlayerPrefs.SetString("userPassword", Guid.NewGuid().ToString("N"));
		}
		string userName = PlayerPrefs.GetString("userName");
		string password = PlayerPrefs.GetString("userPassword");

		Task<ParseUser> logInTask = ParseUser.LogInAsync(userName, password);
		while (!logInTask.IsCompleted) {
			yield return null;
		}
		if (logInTask.IsFaulted) {
			ParseUser user = new ParseUser();
			user.Username = userName;
			user.Password = password;
			// The leaderboard reads these from every user.
			user["userAlias"] = userAlias;
			user["eloRank"] = eloRank;
			user["profilePictureURL"] = PlayerPrefs.GetString("playerProfilePicURL");
			user["gcId"] = player != null ? player.playerId : string.Empty;
			Task signUpTask = user.SignUpAsync();
			while (!signUpTask.IsCompleted) {
				yield return null;
			}
			if (signUpTask.IsFaulted) {
				Debug.LogError("Parse sign in failed: " + signUpTask.Exception.InnerException.Message);
			}
		}

		if (CloudServicesInitializationEvent != null) CloudServicesInitializationEvent(ParseUser.CurrentUser != null);
	}

	public static Dictionary<string, int> DictStringIntFromParseObject (Dictionary<string, object> inputObj) {
		return DHTools.DictConvert(inputObj);
	}

	public static bool IsGearPurchased (string gearPath) {
		return PlayerPrefs.GetInt(gearPath) == 1;
	}

	public static bool IsChallengeCompleted (string challenge) {
		return PlayerPrefs.GetInt(challenge) == 1;
	}

	public static int GetFaveRunsStored (string levelName) {
		return PlayerPrefs.GetInt(levelName + "_faveRunsStored");
	}

	public static int GetPublicRunsCompleted (string levelName) {
		return PlayerPrefs.GetInt(levelName + "_publicRunsCompleted");
	}
}
