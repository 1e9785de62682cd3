using System;

public static class Gesture3D {

	public static event Action<Touch3D> onTouchDownE;
	public static event Action<Touch3D> onTouchUpE;
}
