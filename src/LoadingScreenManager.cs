using System;
using UnityEngine;

/// <summary>
/// The loading screen: whether the scene is still initializing or a new level is loading.
/// </summary>
public class LoadingScreenManager : MonoBehaviour {

	public bool sceneIsInitializing;
	public bool isLoadingNewLevel;

	private static LoadingScreenManager _instance = null;
	public static LoadingScreenManager Instance { get { return _instance; } }

	void Awake () {
		if (_instance == null) _instance = this;
	}

	public void OnCloudAdapterInitComplete () {
		throw new NotImplementedException();
	}
}
