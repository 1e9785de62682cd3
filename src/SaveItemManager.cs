using System;
using System.Collections;
using System.Threading.Tasks;
using Parse;
using UnityEngine;

/// <summary>
/// Keeps the player's progress in step with the cloud.
/// </summary>
public class SaveItemManager : MonoBehaviour {

	/// <summary>The levels, gear and challenges whose progress is kept by name.</summary>
	public string[] levelNames = new string[0];
	public string[] gearPaths = new string[0];
	public string[] challenges = new string[0];

	private static SaveItemManager _instance = null;
	public static SaveItemManager Instance { get { return _instance; } }

	void Awake () {
		if (_instance == null) _instance = this;
	}

	/// <summary>
	/// Puts values that no play can give back in range before they go to the cloud: stars below
	/// zero, and a stance or tutorial flag that is neither 0 nor 1, start again from 0.
	/// </summary>
	public void PlayerProgressDataSanityCheck () {
		if (PlayerManager.stars < 0) PlayerManager.stars = 0;
		if (PlayerManager.stance != 0 && PlayerManager.stance != 1) PlayerManager.stance = 0;
		if (PlayerManager.tutorialComplete != 0 && PlayerManager.tutorialComplete != 1) PlayerManager.tutorialComplete = 0;
	}

	/// <summary>
	/// Merges the progress kept on the device into the signed-in user, saves the user, and calls back
	/// with whether that worked.
	/// </summary>
	public void MigratePlayerStoredInCloud (Action<bool> callback) {
		StartCoroutine(MigratePlayerStoredInCloudCo(callback));
	}

	IEnumerator MigratePlayerStoredInCloudCo (Action<bool> callback) {
		ParseUser user = ParseUser.CurrentUser;
		if (user == null) {
			callback(false);
			yield break;
		}
		StanceSaveItem.Migrate(user);
		EloRankSaveItem.Migrate(user);
		StarsSaveItem.Migrate(user);
		TutorialCompleteSaveItem.Migrate(user);
		ShoeSelectionSaveItem.Migrate(user);
		BoardSelectionSaveItem.Migrate(user);
		LastPlayedLevelSaveItem.Migrate(user);
		foreach (string gearPath in gearPaths) GearPurchaseListSaveItem.Migrate(gearPath, user);
		foreach (string challenge in challenges) ChallengeListSaveItem.Migrate(challenge, user);
		foreach (string levelName in levelNames) {
			FaveRunsStoredSaveItem.Migrate(levelName, user);
			PublicRunCompleteSaveItem.Migrate(levelName, user);
		}

		Task saveTask = user.SaveAsync();
		while (!saveTask.IsCompleted) {
			yield return null;
		}
		callback(!saveTask.IsFaulted);
	}
}
