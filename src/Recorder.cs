using System;
using UnityEngine;

/// <summary>
/// What a run's recorders share: recording on and off, and a replay clock that loops over one
/// length of the run and can be paused.
/// </summary>
public abstract class Recorder : MonoBehaviour {

	protected bool recording;
	bool _replaying;
	bool _paused;
	float _replayTime;

	/// <summary>The length of one loop of the replay.</summary>
	protected abstract float replayLength { get; }

	/// <summary>Shows the replay at this time of its loop.</summary>
	protected abstract void ReplayAt (float time);

	public virtual void StartRecording () {
		StopReplay();
		recording = true;
	}

	public virtual void StopRecording () {
		recording = false;
	}

	public virtual void PlayReplay () {
		_replayTime = 0f;
		_replaying = true;
		_paused = false;
		ReplayAt(0f);
	}

	public void StopReplay () {
		_replaying = false;
		_paused = false;
	}

	public void PauseReplay () {
		_paused = true;
	}

	public void UnPauseReplay () {
		_paused = false;
	}

	void Update () {
		if (!_replaying || _paused) return;
		_replayTime += Time.deltaTime;
		if (replayLength > 0f && _replayTime >= replayLength) _replayTime = Mathf.Repeat(_replayTime, replayLength);
		ReplayAt(_replayTime);
	}

	/// <summary>One curve per value of a sample, keyed at each sample's time.</summary>
	protected static AnimationCurve[] BuildCurves (int samples, int values, Func<int, float> timeOf, Func<int, float[]> valuesOf) {
		AnimationCurve[] curves = new AnimationCurve[values];
		for (int k = 0; k < values; k++) curves[k] = new AnimationCurve();
		for (int i = 0; i < samples; i++) {
			float[] sample = valuesOf(i);
			for (int k = 0; k < values; k++) curves[k].AddKey(timeOf(i), sample[k]);
		}
		return curves;
	}

	protected static float[] Evaluate (AnimationCurve[] curves, float time) {
		float[] values = new float[curves.Length];
		for (int k = 0; k < curves.Length; k++) values[k] = curves[k].Evaluate(time);
		return values;
	}
}
