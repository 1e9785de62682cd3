using System;
using UnityEngine;

/// <summary>
/// Reports touches down and up as Touch3D, from the scene's Gesture2D while enabled.
/// </summary>
public class Gesture3D : MonoBehaviour {

	public static event Action<Touch3D> onTouchDownE;
	public static event Action<Touch3D> onTouchUpE;

	void OnEnable () {
		Gesture2D.onTouchDownE += OnTouchDown;
		Gesture2D.onTouchUpE += OnTouchUp;
	}

	void OnDisable () {
		Gesture2D.onTouchDownE -= OnTouchDown;
		Gesture2D.onTouchUpE -= OnTouchUp;
	}

	void OnTouchDown (Touch touch) {
		if (onTouchDownE != null) onTouchDownE(new Touch3D { touch = touch });
	}

	void OnTouchUp (Touch touch) {
		if (onTouchUpE != null) onTouchUpE(new Touch3D { touch = touch });
	}
}
