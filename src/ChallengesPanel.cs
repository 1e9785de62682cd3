using System;
using UnityEngine;

/// <summary>
/// A challenge's panel; it tells when the challenge is completed.
/// </summary>
public class ChallengesPanel : MonoBehaviour {

	public event Action<bool> challengeEventE;
	private bool _isCompleted;

	/// <summary>
	/// Completing the challenge raises challengeEventE, once, when it first becomes true.
	/// </summary>
	public bool isCompleted {
		get {
			return _isCompleted;
		}
		set {
			bool wasCompleted = _isCompleted;
			_isCompleted = value;
			if(value && !wasCompleted && challengeEventE != null) {
				challengeEventE(true);
			}
		}
	}
}
