using System;
using UnityEngine;

/// <summary>
/// The scene's housekeeping: the time scale and the fade out that ends the loading.
/// </summary>
public class HouseKeeping : MonoBehaviour {

	private static HouseKeeping _instance = null;
	public static HouseKeeping Instance { get { return _instance; } }

	void Awake () {
		if (_instance == null) _instance = this;
	}

	public void TimeScaleNormal () {
		Time.timeScale = 1f;
	}

	public void OnCloudComplete () {
		Debug.Log("Cloud services complete");
	}

	/// <summary>The loading screen fades out: the level has loaded.</summary>
	public void DoFadeOut () {
		LoadingScreenManager.Instance.isLoadingNewLevel = false;
	}
}
