using UnityEngine;

/// <summary>
/// The spline that FenretecSplineNodes are placed on; the nodes' poses are relative to its transform.
/// </summary>
public class FenretecSpline : MonoBehaviour {
}
