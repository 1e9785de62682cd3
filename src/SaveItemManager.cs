using System;
using UnityEngine;

/// <summary>
/// Keeps the player's progress in step with the cloud.
/// </summary>
public class SaveItemManager : MonoBehaviour {

	private static SaveItemManager _instance = null;
	public static SaveItemManager Instance { get { return _instance; } }

	void Awake () {
		if (_instance == null) _instance = this;
	}

	public void PlayerProgressDataSanityCheck () {
		throw new NotImplementedException();
	}

	public void MigratePlayerStoredInCloud (Action<bool> callback) {
		throw new NotImplementedException();
	}
}
