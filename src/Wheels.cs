using UnityEngine;

/// <summary>
/// The board's wheels, with the material of the surface they roll on.
/// </summary>
public class Wheels : MonoBehaviour {

	public PhysicMaterial currentPhysicMaterial;

	void OnCollisionEnter (Collision col) {
		currentPhysicMaterial = col.collider.sharedMaterial;
	}
}
