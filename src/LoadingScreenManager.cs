using System.Collections;
using UnityEngine;

/// <summary>
/// The loading screen: whether the scene is still initializing or a new level is loading. When a
/// level has loaded, it becomes the last played level and the cloud starts behind the screen; the
/// scene has initialized once the cloud adapter has, and HouseKeeping's fade out ends the loading.
/// </summary>
public class LoadingScreenManager : MonoBehaviour {

	public bool sceneIsInitializing;
	public bool isLoadingNewLevel;
	bool cloudStarted;

	private static LoadingScreenManager _instance = null;
	public static LoadingScreenManager Instance { get { return _instance; } }

	void Awake () {
		if (_instance == null) _instance = this;
	}

	void OnLevelWasLoaded (int level) {
		PlayerManager.lastPlayedLevel = Application.loadedLevelName;
		isLoadingNewLevel = true;
		sceneIsInitializing = true;
		StartCoroutine(InitializeCloudAfterSceneStart());
	}

	/// <summary>
	/// The cloud starts once the level's objects have started, so its answers find them; it starts
	/// with the first level only, and a later level goes on from the cloud adapter being ready.
	/// </summary>
	IEnumerator InitializeCloudAfterSceneStart () {
		yield return null;
		if (cloudStarted) OnCloudAdapterInitComplete();
		else CloudManager.Instance.Initialize();
		cloudStarted = true;
	}

	/// <summary>
	/// The level's cloud requests start while the scene still counts as initializing, so the queue
	/// cannot finish before they are made; then the queue goes on.
	/// </summary>
	public void OnCloudAdapterInitComplete () {
		CloudManager.Instance.AfterInit(true);
		sceneIsInitializing = false;
		CloudManager.Instance.TryInitQueue();
	}
}
