using UnityEngine;

/// <summary>
/// Fades the fountain by its distance to a target transform.
/// </summary>
public class FountainFader : MonoBehaviour {

	public Transform playerTransform;
}
