using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records one transform of a run (positions, rotations, times) and replays it on
/// replayObjectDummy, looping.
/// </summary>
public class ObjectRecorder : Recorder {

	public Run parentRun;
	public Transform recordedObject;
	public Transform replayObjectDummy;
	public float minCrumbInterval;
	public float impulseNodeThresshhold;
	public int crumbsCount;
	public List<Vector3> positions = new List<Vector3>();
	public List<Quaternion> rotations = new List<Quaternion>();
	public List<float> times = new List<float>();

	AnimationCurve[] _curves = new AnimationCurve[0]; // position x, y, z, then rotation x, y, z, w

	/// <summary>The time of the last crumb, which is one loop of the replay.</summary>
	public float runTimeLength { get { return crumbsCount > 0 ? times[crumbsCount - 1] : 0f; } }

	protected override float replayLength { get { return runTimeLength; } }

	public override void StartRecording () {
		base.StartRecording();
		positions = new List<Vector3>();
		rotations = new List<Quaternion>();
		times = new List<float>();
		crumbsCount = 0;
	}

	/// <summary>
	/// The run counts the crumbs, since it samples all its recorders together.
	/// </summary>
	public void StoreCrumbAtTime (float time) {
		if (!recording) return;
		positions.Add(recordedObject.position);
		rotations.Add(recordedObject.rotation);
		times.Add(time);
	}

	/// <summary>
	/// Curves through the first crumbsCount crumbs; the rotations are made continuous first, so
	/// that their components run the short way between samples.
	/// </summary>
	public void BuildAnimationCurves () {
		List<Quaternion> quats = Mathd.EnsureQuaternionListContinuity(rotations);
		_curves = BuildCurves(crumbsCount, 7, i => times[i], i => new float[] {
			positions[i].x, positions[i].y, positions[i].z, quats[i].x, quats[i].y, quats[i].z, quats[i].w });
	}

	/// <summary>A run that was just recorded (and trimmed) gets its curves here.</summary>
	public override void PlayReplay () {
		BuildAnimationCurves();
		base.PlayReplay();
	}

	protected override void ReplayAt (float time) {
		if (crumbsCount == 0) return;
		float[] v = Evaluate(_curves, time);
		replayObjectDummy.position = new Vector3(v[0], v[1], v[2]);
		float n = Mathf.Sqrt(v[3] * v[3] + v[4] * v[4] + v[5] * v[5] + v[6] * v[6]);
		replayObjectDummy.rotation = new Quaternion(v[3] / n, v[4] / n, v[5] / n, v[6] / n);
	}
}
