using UnityEngine;

/// <summary>
/// The last jump, with the rail it was aimed at.
/// </summary>
public class JumpEvent {

	public FenretecSpline rail;

	public Vector3 splinePointClosestTo (Vector3 point) {
		return rail.ClosestPointTo(point);
	}
}
