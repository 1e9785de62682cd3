using System;
using UnityEngine;

public static class Gesture2D {

	public static event Action<Touch> onTouchDownE;
	public static event Action<Touch> onTouchHoldE;
	public static event Action<Touch> onTouchUpE;
}
