using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Records a run's events and tricks, replays its tricks and judges a copy of the run.
/// </summary>
public class PlayerEventRecorder : Recorder {

	public List<Trick> trickList = new List<Trick>();
	public string[] trickNameArray = new string[0];
	public bool noRemainingActions;

	List<RunEvent> _runEventList = new List<RunEvent>();
	float _recordStartTime;
	int _nextEventToCopy;
	int _nextTrickToReplay;
	float _lastReplayTime;

	/// <summary>Setting the events refreshes the tricks taken from them.</summary>
	public List<RunEvent> runEventList {
		get { return _runEventList; }
		set {
			_runEventList = value;
			RefreshTrickList();
		}
	}

	public List<Vector3> GetJumpList () {
		return _runEventList.Where(e => e.isJump).Select(e => e.actionPos.V3).ToList();
	}

	public void RefreshTrickList () {
		trickList = _runEventList.OfType<Trick>().ToList();
		trickNameArray = trickList.Select(t => t.trickName).ToArray();
	}

	public override void StartRecording () {
		base.StartRecording();
		runEventList = new List<RunEvent>();
		_recordStartTime = Time.time;
		EventManager.onRunActionE += RecordRunEvent;
	}

	public override void StopRecording () {
		base.StopRecording();
		EventManager.onRunActionE -= RecordRunEvent;
		RefreshTrickList();
	}

	void OnDisable () {
		EventManager.onRunActionE -= RecordRunEvent;
	}

	/// <summary>
	/// Each event is stamped with the time since recording began, the clock the run's crumbs are on.
	/// </summary>
	void RecordRunEvent (RunEvent runEvent) {
		runEvent._actionTime = Time.time - _recordStartTime;
		_runEventList.Add(runEvent);
	}

	public void ResetActionsLeftToCopy () {
		_nextEventToCopy = 0;
		noRemainingActions = _runEventList.Count == 0;
	}

	/// <summary>
	/// The next recorded event judges the incoming one (its TestEvent); a match moves on to the
	/// event after it. Once every event is matched, anything more passes.
	/// </summary>
	public bool TestRunEventAgainstNextEventInList (RunEvent incomingEvent) {
		if (noRemainingActions) return true;
		if (!_runEventList[_nextEventToCopy].TestEvent(incomingEvent)) return false;
		_nextEventToCopy++;
		noRemainingActions = _nextEventToCopy >= _runEventList.Count;
		return true;
	}

	protected override float replayLength { get { return run.runTimeLength; } }

	Run run {
		get {
			Transform t = transform;
			while (t.GetComponent<Run>() == null && t.parent != null) t = t.parent;
			return t.GetComponent<Run>();
		}
	}

	public override void PlayReplay () {
		_nextTrickToReplay = 0;
		_lastReplayTime = 0f;
		base.PlayReplay();
	}

	/// <summary>The run browser's trick list ticks the tricks off as the replay does them.</summary>
	public void PlayRunBrowserReplay () {
		TrickListManager.Instance.OnReplayStart();
		PlayReplay();
	}

	public void StopRunBrowserReplay () {
		TrickListManager.Instance.OnReplayStop();
		StopReplay();
	}

	/// <summary>
	/// Raises each trick once its time is reached. When the loop starts again, the tricks left are
	/// raised and the trick list is set again for the next loop.
	/// </summary>
	protected override void ReplayAt (float time) {
		if (time < _lastReplayTime) {
			RaiseReplayTricksUpTo(float.MaxValue);
			_nextTrickToReplay = 0;
			UIManager.Instance.SetRunBackward(trickList);
		}
		RaiseReplayTricksUpTo(time);
		_lastReplayTime = time;
	}

	void RaiseReplayTricksUpTo (float time) {
		while (_nextTrickToReplay < trickList.Count && trickList[_nextTrickToReplay].actionTime <= time) {
			EventManager.OnReplayTrickAction(trickList[_nextTrickToReplay++]);
		}
	}
}
