/*
 * Turns this object to the device gyroscope attitude every frame and logs the resulting Euler
 * angles.
 */
using UnityEngine;

public class PanoramaCameraSpinner : MonoBehaviour {
	
	void Update () {
		transform.rotation = Input.gyro.attitude;
    	Debug.Log(transform.eulerAngles);
	}
}
