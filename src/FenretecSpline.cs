using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The spline that FenretecSplineNodes are placed on; the nodes' poses are relative to its transform.
/// Its path runs straight from node to node.
/// </summary>
public class FenretecSpline : MonoBehaviour {

	public List<FenretecSplineNode> nodes = new List<FenretecSplineNode>();

	/// <summary>
	/// The point of the path nearest to point: the nearest of each piece's own nearest points. With
	/// no nodes, the spline's position.
	/// </summary>
	public Vector3 ClosestPointTo (Vector3 point) {
		if (nodes.Count == 0) return transform.position;
		Vector3 closest = nodes[0].Position;
		for (int i = 1; i < nodes.Count; i++) {
			Vector3 start = nodes[i - 1].Position;
			Vector3 piece = nodes[i].Position - start;
			float along = piece.sqrMagnitude > 0 ? Mathf.Clamp(Vector3.Dot(point - start, piece) / piece.sqrMagnitude, 0, 1) : 0;
			Vector3 onPiece = start + piece * along;
			if (Vector3.Distance(point, onPiece) < Vector3.Distance(point, closest)) closest = onPiece;
		}
		return closest;
	}
}
