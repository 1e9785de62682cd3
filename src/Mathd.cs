using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Math helpers, and XML-friendly wrappers for the engine's vector types.
/// </summary>
public class Mathd {

	[Serializable]
	public struct Vector3Serializable {
		public float x;
		public float y;
		public float z;

		[XmlIgnore]
		public Vector3 V3 {
			get { return new Vector3(x, y, z); }
			set { x = value.x; y = value.y; z = value.z; }
		}
	}

	/// <summary>
	/// Holds a Quaternion despite its name.
	/// </summary>
	[Serializable]
	public struct Vector4Serializable {
		public float x;
		public float y;
		public float z;
		public float w;

		[XmlIgnore]
		public Quaternion V4 {
			get { return new Quaternion(x, y, z, w); }
			set { x = value.x; y = value.y; z = value.z; w = value.w; }
		}
	}

	/// <summary>
	/// q and -q are the same rotation; each one is flipped where needed so that it lies on the same
	/// side as the one before it, and a curve through the list takes the short way.
	/// </summary>
	public static List<Quaternion> EnsureQuaternionListContinuity (List<Quaternion> quats) {
		List<Quaternion> result = new List<Quaternion>(quats);
		for (int i = 1; i < result.Count; i++) {
			Quaternion a = result[i - 1];
			Quaternion b = result[i];
			if (a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0) {
				result[i] = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			}
		}
		return result;
	}

	public static string IntAsTwoDigitString (int i) {
		return i.ToString("00");
	}

	public static string IntAsThreeDigitString (int i) {
		return i.ToString("000");
	}

	public static string IntAsFourDigitString (int i) {
		return i.ToString("0000");
	}

	/// <summary>
	/// The index of the list's point nearest to point; the first of equals wins, and -1 for an empty list.
	/// </summary>
	public static int ClosestVector3PlaceFromList (Vector3 point, List<Vector3> list) {
		int closest = -1;
		float closestDistance = float.MaxValue;
		for (int i = 0; i < list.Count; i++) {
			float distance = Vector3.Distance(point, list[i]);
			if (distance < closestDistance) {
				closestDistance = distance;
				closest = i;
			}
		}
		return closest;
	}

	public static bool IsInfinityOrNaN (float f) {
		return float.IsInfinity(f) || float.IsNaN(f);
	}

	/// <summary>
	/// The signed shortest turn in degrees from angle a to angle b, in (-180, 180].
	/// </summary>
	public static float AngleBetween (float a, float b) {
		float d = (b - a) % 360f;
		if (d > 180f) d -= 360f;
		if (d <= -180f) d += 360f;
		return d;
	}

	/// <summary>
	/// A rect given in fractions of the screen, in pixels.
	/// </summary>
	public static Rect NormalizedRect (Rect r) {
		return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
	}
}
