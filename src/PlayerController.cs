using System;
using UnityEngine;

/// <summary>
/// The skater: the transforms the other scripts read, the stance and the state the board's
/// collisions report to.
/// </summary>
public class PlayerController : MonoBehaviour {

	public Transform boardTransform;
	public Transform mainCameraTransform;
	public Transform leftShoeMeshTransform;
	public Transform rightShoeMeshTransform;
	public ResetManager resetManager;
	public BoardScript boardScript;
	public GameObject boardBlobShadow;
	public GameObject leftShoeBlobShadow;
	public GameObject rightShoeBlobShadow;

	public bool isSwitch;
	public bool isGrounded;
	public bool isGrinding;
	public bool noseIsCameraForward;
	public bool leftFootIsForward;
	public bool IsStacked;
	public bool doubleMoveRigid;
	public float bodySpinCatchDamp;

	Stances _stance;
	public Stances stance {
		get { return _stance; }
		set { _stance = value; }
	}

	PlayerState _currentState;
	public PlayerState CurrentState { get { return _currentState; } }

	private static PlayerController _instance = null;
	public static PlayerController Instance { get { return _instance; } }

	void Awake () {
		if (_instance == null) _instance = this;
		_currentState = new PlayerState(this);
	}

	/// <summary>
	/// The board is back on the ground (a stack puts it there too): its physics goes back to the engine's.
	/// </summary>
	public void SetOnGround () {
		isGrounded = true;
		boardTransform.GetComponent<BoardPhysics>().SetOnGround();
	}

	/// <summary>
	/// Puts the board at the crumb, at rest, in the crumb's stance, riding switch and nose first as
	/// the crumb says.
	/// </summary>
	public void SetCharacterTransformsToCrumb (LocationCrumb locationCrumb) {
		stance = locationCrumb.playerStance;
		boardTransform.position = locationCrumb.position;
		boardTransform.rotation = locationCrumb.rotation;
		isSwitch = locationCrumb.isSwitch;
		noseIsCameraForward = locationCrumb.noseForward;
		Rigidbody board = boardTransform.GetComponent<Rigidbody>();
		if (board != null) {
			board.velocity = Vector3.zero;
			board.angularVelocity = Vector3.zero;
		}
	}
}
