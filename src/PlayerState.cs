using System;
using UnityEngine;

/// <summary>
/// The skater's current state, told of the board's collisions.
/// </summary>
public class PlayerState {

	public void OnStack () {
		throw new NotImplementedException();
	}

	public void OnGroundCollisionEnter () {
		throw new NotImplementedException();
	}

	public void OnGroundCollisionExit () {
		throw new NotImplementedException();
	}

	public void OnGrindCollisionEnter (Collision col) {
		throw new NotImplementedException();
	}

	public void OnGrindCollisionExit () {
		throw new NotImplementedException();
	}
}
