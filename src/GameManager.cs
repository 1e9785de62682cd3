using UnityEngine;

/// <summary>
/// The game's flow: pass-and-play and online set and copy runs, and the way into the run browser.
/// A set run is recorded and kept, and a copy run copies the run set last. A pass-and-play result
/// goes to the pass-and-play menu; an online run is submitted with its match.
/// </summary>
public class GameManager : MonoBehaviour {

	public UIM41Manager uiM41Manager;

	private Run _setRun;
	private Match _match;

	private static GameManager _instance = null;
	public static GameManager Instance { get { return _instance; } }

	void Awake () {
		if (_instance == null) _instance = this;
	}

	public void StartPassNPlayGame () {
		uiM41Manager.StartMatch();
	}

	public void PassNPlayBeginSetRun () {
		BeginSetRun(null);
	}

	public void PassNPlayBeginCopyRun () {
		BeginCopyRun(null);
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
		BeginSetRun(match);
	}

	public void MultiplayerBeginCopyRun (Match match) {
		BeginCopyRun(match);
	}

	/// <summary>
	/// The new run records from its Start until a landing ends it; the run set before is dropped.
	/// </summary>
	void BeginSetRun (Match match) {
		_match = match;
		if (_setRun != null) FenreNor.DestroyGameObjectWithMeshes(_setRun.gameObject);
		_setRun = RunManager.Instance.parseErrorSlayer.CreateEmptyRun("Set_Run");
		_setRun.recordOnStart = true;
		_setRun.onRunCompleteE = OnSetRunComplete;
		RunManager.Instance.isRecording = true;
	}

	void OnSetRunComplete (bool didSucceed) {
		_setRun.onRunCompleteE = null;
		_setRun.StopRecording();
		RunManager.Instance.isRecording = false;
		RunFinished(didSucceed);
	}

	void BeginCopyRun (Match match) {
		if (_setRun == null) {
			Debug.LogError("No run has been set to copy!");
			return;
		}
		_match = match;
		_setRun.onRunCompleteE = OnCopyRunComplete;
		_setRun.StartCopyingRun();
	}

	/// <summary>
	/// A copy can report twice for one event; only the first report counts.
	/// </summary>
	void OnCopyRunComplete (bool didSucceed) {
		_setRun.onRunCompleteE = null;
		_setRun.StopCopyingRun();
		if (didSucceed) EventManager.OnRunCopied();
		RunFinished(didSucceed);
	}

	/// <summary>
	/// An online run has no save slot.
	/// </summary>
	void RunFinished (bool didSucceed) {
		if (_match == null) {
			if (didSucceed) uiM41Manager.PlayerSucceedRun();
			else uiM41Manager.PlayerFailRun();
		} else {
			CloudManager.Instance.submitRun(_setRun.SerializeRunData(), didSucceed, _setRun.stance, (int)GameMode.RECORDED_LINE, _setRun.noOfTricks, -1, _match);
		}
	}
}
