using System;
using UnityEngine;

/// <summary>
/// The last jump, with the rail it was aimed at.
/// </summary>
public class JumpEvent {

	public Vector3 splinePointClosestTo (Vector3 point) {
		throw new NotImplementedException();
	}
}
