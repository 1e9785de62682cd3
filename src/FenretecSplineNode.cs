/*
 * Stores a spline node's pose relative to its owning spline's Unity transform, along with its
 * distance along the spline and its length. The nested transform converts between world and local
 * values on each access, so spline must be assigned before Position or Rotation is used.
 */
using UnityEngine;


public class FenretecSplineNode {

  public string name;

  public class FenretecTransform {
    FenretecSplineNode _outer;
    public Transform parent;
    public Vector3 localPosition;
    public Quaternion localRotation;
    public Vector3 localScale;
    public FenretecTransform(FenretecSplineNode outer) {
      _outer = outer;
    }

    FenretecSpline spline {
      get { return _outer.spline; }
    }

    /// <summary>
    /// Only the spline's position offsets the local value; spline rotation and scale are not
    /// applied to the position.
    /// </summary>
    public Vector3 position {
      get {
        return spline.transform.position + localPosition;
      }
      set {
        localPosition = value - spline.transform.position;
      }
    }

    public Vector3 forward {
      get {
        // Gives the direction in the spline's frame, since only the local rotation is applied.
        return localRotation * Vector3.forward;
      }
    }

    public Quaternion rotation {
      get {
        return spline.transform.rotation * localRotation;
      }
      set {
        // Undoes the spline rotation, so setting and then getting returns the same world rotation.
        localRotation = Quaternion.Inverse(spline.transform.rotation) * value;
      }
    }
  }

  public FenretecTransform transform;

  public FenretecTransform Transform {
    get { return transform; }
  }

  public Vector3 Position {
    get {
      return Transform.position;
    }
    set {
      Transform.position = value;
    }
  }

  public Quaternion Rotation {
    get {
      return Transform.rotation;
    }
    set {
      Transform.rotation = value;
    }
  }

  public FenretecSplineNode() {
    transform = new FenretecTransform(this);
  }

  /// <summary>
  /// Kept in double precision, with the float accessors below for callers that need float.
  /// </summary>
  public double posInSpline;
  public double length;
  public float customValue;

  public float PosInSpline { get { return (float)posInSpline; } }
  public float Length { get { return (float)length; } }

  public FenretecSpline spline;

  public void Reset() {
    posInSpline = 0;
    length = 0;
  }
}
