/*
 * Lets FSMs run a ScreenWipe cross-fade between two cameras. FadeIn and FadeOut start coroutines
 * that set the wipe direction and run CrossFadePro from camera2 to camera1 over the reference
 * tweener's duration. The inProgress flag makes a request that arrives during a running fade
 * return without fading.
 */
using UnityEngine;
using System.Collections;

/*
 * Helper class to allow FSMs to use the ScreenWipe between cameras
 */
public class CameraFader : MonoBehaviour {
	
	public ScreenWipe screenWipe;
	
	public Camera camera1;
	public Camera camera2;
	
	public UITweener tweenerTimeReference;
	
	#region Flags
	
	bool inProgress = false;
	bool swap = false;
	
	#endregion
	
	
	#region Lifecycle
	
	void OnEnable(){
		// Clears a flag that a fade may have left true if it never reached its final line.
		inProgress = false;
	}
	
	void OnDisable(){
		screenWipe.enabled = false;
	}
	
	#endregion
	
	
	#region Public Interface
	
	public void FadeIn(){
		StartCoroutine("DoFadeIn");
	}
	
	public void FadeOut(){
		StartCoroutine("DoFadeOut");
	}
	
	#endregion
	
	
	#region Private Methods
		
	IEnumerator DoFadeIn(){
		screenWipe.enabled = true;
		// The wipe is enabled even when the request is dropped because a fade is already running.
		if(inProgress)
			yield break;
		
		inProgress = true;
		// Both directions pass the cameras in the same order; only fadeForwards differs.
		ScreenWipe.use.fadeForwards = true;
		yield return StartCoroutine(ScreenWipe.use.CrossFadePro(camera2, camera1, tweenerTimeReference.duration));
		inProgress = false;
	}
	
	IEnumerator DoFadeOut(){
		screenWipe.enabled = true;
		if(inProgress)
			yield break;
		
		inProgress = true;
		ScreenWipe.use.fadeForwards = false;
		yield return StartCoroutine(ScreenWipe.use.CrossFadePro(camera2, camera1, tweenerTimeReference.duration));
		inProgress = false;
	}
	
	#endregion
}
