// Stand-in for the community ScreenWipe camera-wipe script: nothing is drawn. A cross fade waits
// its time on the simulated clock, then leaves the target camera on and the other off: cam2 when
// fading forwards, cam1 when fading backwards.
using System.Collections;
using UnityEngine;

public class ScreenWipe : MonoBehaviour
{
	public static ScreenWipe use;
	public bool fadeForwards = true;

	void Awake()
	{
		use = this;
	}

	public IEnumerator CrossFadePro(Camera cam1, Camera cam2, float time)
	{
		bool forwards = fadeForwards;
		float end = Time.time + time;
		while (Time.time < end) yield return null;
		cam1.enabled = !forwards;
		cam2.enabled = forwards;
	}
}
