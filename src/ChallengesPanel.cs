using System;
using UnityEngine;

/// <summary>
/// A challenge's panel; it tells when the challenge is completed.
/// </summary>
public class ChallengesPanel : MonoBehaviour {

	public event Action<bool> challengeEventE;
	public bool isCompleted;
}
