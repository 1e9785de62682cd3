using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records the touches of a run and replays them, looping.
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
	/// <summary>The touches the replay is at.</summary>
	public TouchesCrumb replayTouches;

	AnimationCurve[] _curves = new AnimationCurve[0]; // touch 1 x, y, touch 2 x, y

	protected override float replayLength { get { return crumbsCount > 0 ? touchesCrumbs[crumbsCount - 1].theTime : 0f; } }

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

	public void BuildAnimationCurves () {
		_curves = BuildCurves(crumbsCount, 4, i => touchesCrumbs[i].theTime, i => new float[] {
			touchesCrumbs[i].touch1pos.x, touchesCrumbs[i].touch1pos.y, touchesCrumbs[i].touch2pos.x, touchesCrumbs[i].touch2pos.y });
	}

	public override void PlayReplay () {
		BuildAnimationCurves();
		base.PlayReplay();
	}

	/// <summary>
	/// Positions follow the curves; the count of touches down is the last crumb's at that time.
	/// </summary>
	protected override void ReplayAt (float time) {
		if (crumbsCount == 0) return;
		int last = 0;
		while (last + 1 < crumbsCount && touchesCrumbs[last + 1].theTime <= time) last++;
		float[] v = Evaluate(_curves, time);
		replayTouches = new TouchesCrumb(time, new Vector2(v[0], v[1]), new Vector2(v[2], v[3]), touchesCrumbs[last].touchesDown);
	}
}
