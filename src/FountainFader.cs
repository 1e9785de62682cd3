using UnityEngine;

/// <summary>
/// Only holds the player's transform; a replay swaps in its dummy, then puts the player back.
/// </summary>
public class FountainFader : MonoBehaviour {

	public Transform playerTransform;
}
