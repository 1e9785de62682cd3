using System;
using UnityEngine;

/// <summary>
/// The game's flow: pass-and-play and online set and copy runs, and the way into the run browser.
/// </summary>
public class GameManager : MonoBehaviour {

	private static GameManager _instance = null;
	public static GameManager Instance { get { return _instance; } }

	void Awake () {
		if (_instance == null) _instance = this;
	}

	public void StartPassNPlayGame () {
		throw new NotImplementedException();
	}

	public void PassNPlayBeginSetRun () {
		throw new NotImplementedException();
	}

	public void PassNPlayBeginCopyRun () {
		throw new NotImplementedException();
	}

	/// <summary>
	/// The run browser shows its replays through the main camera, which a run bar turns off again
	/// when it closes. Not while a run is being recorded.
	/// </summary>
	public void TryEnterRunBrowser () {
		if (RunManager.Instance.isRecording) return;
		PlayerController.Instance.mainCameraTransform.GetComponent<Camera>().enabled = true;
	}

	public void MultiplayerBeginSetRun (Match match) {
		throw new NotImplementedException();
	}

	public void MultiplayerBeginCopyRun (Match match) {
		throw new NotImplementedException();
	}
}
