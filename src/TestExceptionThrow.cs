/*
 * Draws an IMGUI area with one button. Pressing it creates and destroys a camera, logs that
 * camera's aspect, then throws an exception that OnGUI does not catch.
 */
using UnityEngine;

public class TestExceptionThrow : MonoBehaviour
{

	private Vector2 scrollPosition;
	// Set up GUI buttons

	void OnGUI ()
	{
		float buttonHeight = 50f;

		// The area is inset 20 pixels from each screen edge.
		GUILayout.BeginArea (new Rect (20, 20, Screen.width - 40, Screen.height - 40));

		if (GUILayout.Button ("Throw Exception", GUILayout.Height (buttonHeight))) 
		{
			Camera cam = new Camera();
			Destroy(cam);
			Debug.Log(cam.aspect);
			throw new System.Exception ("Unhandled Exception yoyoyo!");
		}

		GUILayout.EndArea ();
	}
}
