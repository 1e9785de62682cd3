using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records a run's events and tricks, replays its tricks and judges a copy of the run.
/// </summary>
public class PlayerEventRecorder : MonoBehaviour {

	public List<RunEvent> runEventList = new List<RunEvent>();
	public List<Trick> trickList = new List<Trick>();
	public string[] trickNameArray = new string[0];
	public bool noRemainingActions;

	public List<Vector3> GetJumpList () {
		throw new NotImplementedException();
	}

	public bool TestRunEventAgainstNextEventInList (RunEvent incomingEvent) {
		throw new NotImplementedException();
	}

	public void ResetActionsLeftToCopy () {
		throw new NotImplementedException();
	}

	public void RefreshTrickList () {
		throw new NotImplementedException();
	}

	public void PlayReplay () {
		throw new NotImplementedException();
	}

	public void PlayRunBrowserReplay () {
		throw new NotImplementedException();
	}

	public void StopRunBrowserReplay () {
		throw new NotImplementedException();
	}

	public void PauseReplay () {
		throw new NotImplementedException();
	}

	public void UnPauseReplay () {
		throw new NotImplementedException();
	}

	public void StopReplay () {
		throw new NotImplementedException();
	}

	public void StartRecording () {
		throw new NotImplementedException();
	}

	public void StopRecording () {
		throw new NotImplementedException();
	}
}
