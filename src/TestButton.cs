/*
 * Draws a 100 by 100 IMGUI button labelled Test whose press does nothing.
 */
using UnityEngine;

public class TestButton : MonoBehaviour {
	void OnGUI () {
		if (GUI.Button(new Rect(0, 0, 100, 100), "Test")) {
		}
	}
}
