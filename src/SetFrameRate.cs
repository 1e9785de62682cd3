/*
 * Sets the app's target frame rate to rate, default 60, at Start.
 */
using UnityEngine;

public class SetFrameRate : MonoBehaviour
{
	public int rate = 60;
	
	void Start ()
	{
		Application.targetFrameRate = rate;
	}
}
