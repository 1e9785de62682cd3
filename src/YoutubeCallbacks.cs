/*
 * Receives four callbacks that each take an error string and logs each one; only OnFailed includes
 * the string in its log.
 */
using UnityEngine;

public class YoutubeCallbacks : MonoBehaviour {
	
	void OnAuth(string error)
	{
		Debug.Log("CB onAuth");
	}
	
	void OnCompleted(string error)
	{
		Debug.Log("CB completed without errors");
	}
	
	void OnCancelled(string error)
	{
		Debug.Log("CB Cancelled by user ");
	}
	
	void OnFailed(string error)
	{
		Debug.Log("CB Error " + error);
	}
}
