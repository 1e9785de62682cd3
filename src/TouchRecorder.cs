using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records the touches of a run and replays them.
/// </summary>
public class TouchRecorder : MonoBehaviour {

	/// <summary>
	/// One sample: its time, the first two touches' positions and how many touches were down.
	/// </summary>
	public class TouchesCrumb {
		public float theTime;
		public Vector2 touch1pos;
		public Vector2 touch2pos;
		public byte touchesDown;

		public TouchesCrumb (float theTime, Vector2 touch1pos, Vector2 touch2pos, byte touchesDown) {
			this.theTime = theTime;
			this.touch1pos = touch1pos;
			this.touch2pos = touch2pos;
			this.touchesDown = touchesDown;
		}
	}

	public int crumbsCount;
	public float minCrumbInterval;
	public List<TouchesCrumb> touchesCrumbs = new List<TouchesCrumb>();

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
