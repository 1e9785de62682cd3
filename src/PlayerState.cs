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
	/// and the time; a stacked skater's board hitting the ground lands nothing. A board that turned
	/// past a right angle in the air lands its aerial trick first, and the board goes back to the
	/// engine's physics.
	/// </summary>
	public void OnGroundCollisionEnter () {
		bool landing = !_controller.isGrounded && !_controller.IsStacked;
		_controller.isGrounded = true;
		if (landing) {
			BoardPhysics board = _controller.boardTransform.GetComponent<BoardPhysics>();
			if (board.AnyAngularDeltaPastRightAngle()) {
				float flip, spin, invert;
				board.GetAngularDeltaCounterValues(out flip, out spin, out invert);
				RaiseTrick(new AerialTrick {
					flips = Mathf.RoundToInt(Mathf.Abs(flip) / 360),
					spins = Mathf.RoundToInt(Mathf.Abs(spin) / 90),
					inverts = Mathf.RoundToInt(Mathf.Abs(invert) / 90) });
			}
			EventManager.OnRunAction(new RunEvent(RunEvent.PlayerAction.land, _controller.boardTransform.position, Time.time));
			_controller.SetOnGround();
		}
	}

	/// <summary>Leaving the ground, unless stacked, is a jump from the board's position.</summary>
	public void OnGroundCollisionExit () {
		_controller.isGrounded = false;
		if (!_controller.IsStacked) {
			EventManager.OnRunAction(new RunEvent(RunEvent.PlayerAction.jump, _controller.boardTransform.position, Time.time));
		}
	}

	/// <summary>Meeting a rail while not already grinding is a grind on the part of the board that touches it.</summary>
	public void OnGrindCollisionEnter (Collision col) {
		if (!_controller.isGrinding) {
			RaiseTrick(new GrindTrick { grindPoint = _controller.boardTransform.GetComponent<BoardCollision>().CurrentGrindPoint() });
		}
		_controller.isGrinding = true;
	}

	public void OnGrindCollisionExit () {
		_controller.isGrinding = false;
	}

	/// <summary>A trick done now, where the board is and in the current stance, for the run and the trick display.</summary>
	void RaiseTrick (Trick trick) {
		trick.actionPos.V3 = _controller.boardTransform.position;
		trick._actionTime = Time.time;
		trick._playerStance = _controller.stance;
		EventManager.OnRunAction(trick);
		EventManager.OnTrickAction(trick);
	}
}
