/*
 * Each physics step, compounds invert degrees about x and spin degrees about y into a stored
 * orientation and applies it to the board. It then turns the board about its forward axis by an
 * angle that grows by flip per second.
 */
using UnityEngine;

public class RotationTest : MonoBehaviour {
	public Transform board;
	public float spin;
	public float invert;
	public float flip;
	float bufferedFlip;
	Quaternion bufferedRot = Quaternion.identity;
	void Start () {
		if (board == null)
		{
			board = transform;
		}
	}
	
	void FixedUpdate () {
		Quaternion spinInvertRot = Quaternion.Euler(invert, spin, 0);
		bufferedRot = bufferedRot * spinInvertRot;
		board.rotation = bufferedRot;
		bufferedFlip += flip * Time.deltaTime;
		board.RotateAround(board.forward, bufferedFlip );
	}
}
