using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records the touches of a run; its replay shows nothing, since nothing reads replayed touches.
/// </summary>
public class TouchRecorder : Recorder {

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

	protected override float replayLength { get { return 0f; } }

	public override void StartRecording () {
		base.StartRecording();
		touchesCrumbs = new List<TouchesCrumb>();
		crumbsCount = 0;
	}

	/// <summary>
	/// A touch that is not down is stored at zero. The run counts the crumbs.
	/// </summary>
	public void StoreCrumbAtTime (float time) {
		if (!recording) return;
		Touch[] touches = Input.touches;
		touchesCrumbs.Add(new TouchesCrumb(time,
			touches.Length > 0 ? touches[0].position : Vector2.zero,
			touches.Length > 1 ? touches[1].position : Vector2.zero,
			(byte)Mathf.Min(touches.Length, byte.MaxValue)));
	}

	/// <summary>
	/// Run calls this once a run is loaded; no replay reads touch curves, so none are built.
	/// </summary>
	public void BuildAnimationCurves () {
	}

	protected override void ReplayAt (float time) {
	}
}
