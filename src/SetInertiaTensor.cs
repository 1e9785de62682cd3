/*
 * On Awake, removes the rigidbody's angular velocity cap and sets a fixed, equal inertia tensor,
 * overwriting any inspector value, then logs the result.
 */
using UnityEngine;

public class SetInertiaTensor : MonoBehaviour {
	public Vector3 inertiaTensor;
	void Awake () {
		rigidbody.maxAngularVelocity = float.PositiveInfinity;
		inertiaTensor = new Vector3(.000416666f, .000416666f, .000416666f);
		rigidbody.inertiaTensor = inertiaTensor;
		Debug.Log (rigidbody.inertiaTensor.x+" "+rigidbody.inertiaTensor.y+" "+rigidbody.inertiaTensor.z);
	}
}
