using UnityEngine;

/// <summary>
/// A touch as Gesture3D reports it.
/// </summary>
public class Touch3D {

	public Touch touch;
}
