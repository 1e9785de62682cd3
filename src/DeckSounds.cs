using System;
using UnityEngine;

/// <summary>
/// The skateboard's sounds.
/// </summary>
public class DeckSounds : MonoBehaviour {

	private static DeckSounds _instance = null;
	public static DeckSounds Instance { get { return _instance; } }

	void Awake () {
		if (_instance == null) _instance = this;
	}

	public void DoBoardImpactGround (float strength) {
		throw new NotImplementedException();
	}

	public void DoWheelImpactGround (float strength) {
		throw new NotImplementedException();
	}

	public void StopBearingSounds () {
		throw new NotImplementedException();
	}

	public void SetGrindingVolFromBoardSpeed () {
		throw new NotImplementedException();
	}

	public void StopGrind (float fade) {
		throw new NotImplementedException();
	}
}
