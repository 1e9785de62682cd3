// Stand-in for the third-party spline asset: a piecewise-linear path through its nodes' transforms,
// with parameters running from 0 to 1 along its length.
using System.Collections.Generic;
using UnityEngine;

public class SplineNode : MonoBehaviour
{
}

public class SplineSegment
{
	public SplineNode StartNode { get; internal set; }
}

public class SplineMesh : MonoBehaviour
{
	public int segmentCount;

	public void UpdateMesh()
	{
	}
}

public class Spline : MonoBehaviour
{
	public List<SplineNode> splineNodesArray = new List<SplineNode>();

	public GameObject AddSplineNode()
	{
		GameObject go = new GameObject("Node");
		go.transform.parent = transform;
		splineNodesArray.Add(go.AddComponent<SplineNode>());
		return go;
	}

	/// <summary>The path always follows the nodes' current positions, so there is nothing to rebuild.</summary>
	public void UpdateSpline()
	{
	}

	Vector3 Node(int i)
	{
		return splineNodesArray[i].transform.position;
	}

	public float Length
	{
		get
		{
			float length = 0;
			for (int i = 1; i < splineNodesArray.Count; i++) length += Vector3.Distance(Node(i - 1), Node(i));
			return length;
		}
	}

	/// <summary>The segment index and the distance into it at param.</summary>
	int Locate(float param, out float into)
	{
		float distance = Mathf.Clamp(param, 0, 1) * Length;
		for (int i = 1; i < splineNodesArray.Count; i++)
		{
			float segment = Vector3.Distance(Node(i - 1), Node(i));
			if (distance <= segment || i == splineNodesArray.Count - 1)
			{
				into = Mathf.Min(distance, segment);
				return i - 1;
			}
			distance -= segment;
		}
		into = 0;
		return 0;
	}

	public Vector3 GetPositionOnSpline(float param)
	{
		if (splineNodesArray.Count < 2) return splineNodesArray.Count == 1 ? Node(0) : transform.position;
		float into;
		int i = Locate(param, out into);
		return Node(i) + (Node(i + 1) - Node(i)).normalized * into;
	}

	public Vector3 GetTangentToSpline(float param)
	{
		if (splineNodesArray.Count < 2) return Vector3.forward;
		float into;
		int i = Locate(param, out into);
		return (Node(i + 1) - Node(i)).normalized;
	}

	public float ConvertDistanceToNormalizedParameter(float distance)
	{
		float length = Length;
		return length > 0 ? Mathf.Clamp(distance / length, 0, 1) : 0;
	}

	public SplineSegment GetSplineSegment(float param)
	{
		float into;
		return new SplineSegment { StartNode = splineNodesArray.Count > 0 ? splineNodesArray[Locate(param, out into)] : null };
	}

	/// <summary>
	/// Samples the path from start to end every step, then narrows around the nearest sample once
	/// per iteration.
	/// </summary>
	public float GetClosestPointParam(Vector3 point, int iterations, float start = 0f, float end = 1f, float step = 0.01f)
	{
		float best = start;
		for (int i = 0; i <= iterations; i++)
		{
			float bestDistance = float.MaxValue;
			for (float p = start; p <= end + step * 0.5f; p += step)
			{
				float d = Vector3.Distance(point, GetPositionOnSpline(p));
				if (d < bestDistance)
				{
					bestDistance = d;
					best = Mathf.Clamp(p, 0, 1);
				}
			}
			start = best - step;
			end = best + step;
			step /= 10;
		}
		return best;
	}
}
