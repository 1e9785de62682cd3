// Stand-in for NGUI 3's panels and layout: UIGrid and UITable lay their active children out, sorted
// by name; panels keep their clip rectangles.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 baseClipRegion = new Vector4(0, 0, 300, 200);

	public float width { get { return baseClipRegion.z; } }
	public Vector4 clipRange { get { return baseClipRegion; } }

	/// <summary>x and y are the clip region's centre, as QualityManager passes them (it keeps baseClipRegion.x).</summary>
	public void SetRect(float x, float y, float width, float height)
	{
		baseClipRegion = new Vector4(x, y, width, height);
	}
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition()
	{
		transform.localPosition = Vector3.zero;
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

static class NGUILayout
{
	public static List<Transform> SortedChildren(Transform parent)
	{
		return parent.children.Where(t => t.gameObject.activeSelf).OrderBy(t => t.name, System.StringComparer.Ordinal).ToList();
	}
}

/// <summary>Lays the children out in rows of maxPerLine (0: one row), cellWidth by cellHeight apart.</summary>
public class UIGrid : MonoBehaviour
{
	public int maxPerLine;
	public float cellWidth = 200;
	public float cellHeight = 200;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform t in NGUILayout.SortedChildren(transform))
		{
			int x = maxPerLine > 0 ? i % maxPerLine : i;
			int y = maxPerLine > 0 ? i / maxPerLine : 0;
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
			i++;
		}
	}
}

/// <summary>Stacks the children top to bottom, each as tall as its widget, when repositionNow is set.</summary>
public class UITable : MonoBehaviour
{
	public bool repositionNow;

	void LateUpdate()
	{
		if (!repositionNow) return;
		repositionNow = false;
		float y = 0;
		foreach (Transform t in NGUILayout.SortedChildren(transform))
		{
			t.localPosition = new Vector3(0, y, t.localPosition.z);
			UIWidget w = t.GetComponentInChildren<UIWidget>();
			y -= w != null ? w.height : 0;
		}
	}
}
