using System;
using UnityEngine;

/// <summary>
/// Reports the screen's touches each frame: down when a touch begins, hold while it stays or moves,
/// up when it ends or is cancelled. One instance in the scene does the reading; listeners use the
/// static events.
/// </summary>
public class Gesture2D : MonoBehaviour {

	public static event Action<Touch> onTouchDownE;
	public static event Action<Touch> onTouchHoldE;
	public static event Action<Touch> onTouchUpE;

	void Update () {
		foreach (Touch touch in Input.touches) {
			Action<Touch> handler;
			if (touch.phase == TouchPhase.Began) handler = onTouchDownE;
			else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) handler = onTouchHoldE;
			else handler = onTouchUpE;
			if (handler != null) handler(touch);
		}
	}
}
