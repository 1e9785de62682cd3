/*
 * Stays across scene loads, receives launch results through OnSuccess and OnError, logs each, and
 * relays it to the matching static delegate if one is set.
 */
using UnityEngine;

public class AppLauncherEvent : MonoBehaviour {

	public static System.Action<string>onSuccess;
	public static System.Action<string>onError;

	void Start ()
	{
		DontDestroyOnLoad (this);
		DontDestroyOnLoad (gameObject);
	}

	void OnSuccess(string message)
	{
		Debug.Log ("OnSuccess"+message+":AppLaunchEvent");
		if (onSuccess != null)
			onSuccess (message);
	}

	void OnError(string message)
	{
		Debug.Log ("OnError"+message+":AppLaunchEvent");
		if (onError != null)
			onError (message);
	}
}
