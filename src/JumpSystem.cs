using UnityEngine;

/// <summary>
/// The board's jumps and landings.
/// </summary>
public class JumpSystem : MonoBehaviour {

	public JumpEvent lastJumpEvent;
	public Transform arrowTargetLandingForward;
}
