using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records one transform of a run (positions, rotations, times) and replays it.
/// </summary>
public class ObjectRecorder : MonoBehaviour {

	public Run parentRun;
	public Transform recordedObject;
	public Transform replayObjectDummy;
	public float minCrumbInterval;
	public float impulseNodeThresshhold;
	public float runTimeLength;
	public int crumbsCount;
	public List<Vector3> positions = new List<Vector3>();
	public List<Quaternion> rotations = new List<Quaternion>();
	public List<float> times = new List<float>();

	public void PlayReplay () {
		throw new NotImplementedException();
	}

	public void StopReplay () {
		throw new NotImplementedException();
	}

	public void PauseReplay () {
		throw new NotImplementedException();
	}

	public void UnPauseReplay () {
		throw new NotImplementedException();
	}

	public void StartRecording () {
		throw new NotImplementedException();
	}

	public void StopRecording () {
		throw new NotImplementedException();
	}

	public void StoreCrumbAtTime (float time) {
		throw new NotImplementedException();
	}

	public void BuildAnimationCurves () {
		throw new NotImplementedException();
	}
}
