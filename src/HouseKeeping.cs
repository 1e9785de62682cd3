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
		throw new NotImplementedException();
	}

	public void DoFadeOut () {
		throw new NotImplementedException();
	}
}
