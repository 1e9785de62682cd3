using UnityEngine;

/// <summary>
/// The skateboard's root, linking its jump system and wheels.
/// </summary>
public class BoardScript : MonoBehaviour {

	public JumpSystem jumpSystem;
	public Wheels wheels;
}
