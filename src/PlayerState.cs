using UnityEngine;

/// <summary>
/// The skater's current state, told of the board's collisions: it sets the controller's ground,
/// grind and stack flags and raises the events their changes carry.
/// </summary>
public class PlayerState {

	PlayerController _controller;

	public PlayerState (PlayerController controller) {
		_controller = controller;
	}

	public void OnStack () {
		_controller.IsStacked = true;
		EventManager.OnStack();
	}

	/// <summary>
	/// Touching the ground after air (or a grind) is a landing, stamped with the board's position
	/// and the time; a stacked skater's board hitting the ground lands nothing.
	/// </summary>
	public void OnGroundCollisionEnter () {
		bool landing = !_controller.isGrounded && !_controller.IsStacked;
		_controller.isGrounded = true;
		if (landing) {
			EventManager.OnRunAction(new RunEvent(RunEvent.PlayerAction.land, _controller.boardTransform.position, Time.time));
		}
	}

	public void OnGroundCollisionExit () {
		_controller.isGrounded = false;
	}

	public void OnGrindCollisionEnter (Collision col) {
		_controller.isGrinding = true;
	}

	public void OnGrindCollisionExit () {
		_controller.isGrinding = false;
	}
}
