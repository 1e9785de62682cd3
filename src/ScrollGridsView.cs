/*
 * Fills a clipped, scrolling panel with items in blocks, each a copy of the grid prefab holding up
 * to m_iGridItemsCount item copies. Show creates one block, then LateUpdate measures each block
 * against the clip area and asks CreateGrid for any neighbour coming near. CreateGrid places the
 * new block one block length from its neighbour and destroys blocks a fixed number of indices
 * away.
 */
using UnityEngine;

using System.Collections.Generic;

[System.Serializable]
public class ScrollGridsView : MonoBehaviour
{
	[System.Serializable]
	private class GridData
	{
		public UIGrid grid;

		public Vector3 m_vPosition
		{
			get { return grid.gameObject.transform.localPosition; }
			set { grid.gameObject.transform.localPosition = value; }
		}
	}

	public int m_iGridItemsCount = 12;
	public GameObject m_pItemPrefab;
	public GameObject m_pGridPrefab;

	public int m_iGridCreateTreshold = 100;
	public int m_iGridDestroyRange = 2;

	/// <summary>
	/// Live blocks keyed by block index; block k holds items from k*m_iGridItemsCount onwards.
	/// </summary>
	private Dictionary<int, GridData> _grids = new Dictionary<int, GridData>();
	private Vector3 _startingPosition;
	private float _clipRange;
	private UIGrid _grid;
	private UIPanel _panel;
	private Transform _transform;
	private int _gridItemsLen;
	private float _gridLen;
	private bool Horisontal = true;
    protected int _itemsCount;

	private bool firstGridExists;
	private int _firstGridIndx;
	private Vector3 _vGridOffest;

	void Awake()
	{
		_transform = transform;

		UIScrollView scrollView = gameObject.GetComponent<UIScrollView>();
		_panel = gameObject.GetComponent<UIPanel>();

		_startingPosition = transform.localPosition + new Vector3(_panel.clipRange.x, _panel.clipRange.y, 0);
		_clipRange = Horisontal ? _panel.clipRange.z : _panel.clipRange.w;

		_grid = m_pGridPrefab.GetComponent<UIGrid>();
		// Line count per block, rounded up: with 12 items and maxPerLine 5, (12+4)/5 gives 3. A
		// maxPerLine of 0 means no wrapping, so the count is all 12.
		if (_grid.maxPerLine != 0) _gridItemsLen = (m_iGridItemsCount + _grid.maxPerLine - 1) / _grid.maxPerLine;
		else _gridItemsLen = m_iGridItemsCount;

		_gridLen = _gridItemsLen * (Horisontal ? _grid.cellWidth : _grid.cellHeight);
		_vGridOffest = Horisontal ? new Vector3(_gridLen, 0, 0) : new Vector3(0, -_gridLen, 0);
	}

	void LateUpdate()
	{
		if (!Application.isPlaying)
		{
			return;
		}

		// Scroll offset from the starting position. The vertical case is negated to match the
		// block offset, which grows in -y, just as the horizontal one grows in +x.
		float curPos = Horisontal ? _transform.localPosition.x - _startingPosition.x : -(_transform.localPosition.y - _startingPosition.y);

		// Indices are gathered first and created after the loop, because CreateGrid adds to and
		// removes from _grids, and changing a Dictionary during a foreach over its keys throws.
		List<int> createGrids = new List<int>();

		foreach (int index in _grids.Keys)
		{
			// Example: block length 300, first block 0, curPos -250: block 1 spans 50 to 350.
			float start = curPos + (index - _firstGridIndx) * _gridLen;
			float end = start + _gridLen;

			// The block's leading edge is past -threshold, so the previous block is wanted. The
			// same index may be queued twice; CreateGrid's ContainsKey check ignores the repeat.
			if (start > -m_iGridCreateTreshold)
			{
				createGrids.Add(index - 1);
			}

			if (end < m_iGridCreateTreshold + _clipRange)
			{
				createGrids.Add(index + 1);
			}
		}

		foreach (int createGridIndx in createGrids)
		{
			CreateGrid(createGridIndx);
		}
	}


	private void CreateGrid(int indx)
	{
		// Negative indices and grids past the item count are skipped; CreateGridGameObject returns
		// null for those. So is a grid whose neighbours an earlier creation in the same pass has
		// destroyed.
		if (indx >= 0 && !_grids.ContainsKey(indx) && (_grids.ContainsKey(indx - 1) || _grids.ContainsKey(indx + 1)))
		{
			GridData gridData = CreateGridGameObject(indx);
			if (gridData == null)
			{
				return;
			}

			_grids.Add(indx, gridData);

			// One of the neighbours is always there to position from.
			if (_grids.ContainsKey(indx - 1))
			{
				gridData.m_vPosition = _grids[indx - 1].m_vPosition + _vGridOffest;
			}
			else
			{
				gridData.m_vPosition = _grids[indx + 1].m_vPosition - _vGridOffest;
			}

			// With a range of 2, creating block 5 removes blocks 3 and 7 if present.
			DestroyGrid(indx - m_iGridDestroyRange);
			DestroyGrid(indx + m_iGridDestroyRange);
		}
	}

	private void DestroyGrid(int indx)
	{
		if (_grids.ContainsKey(indx))
		{
			_grids[indx].grid.gameObject.SetActiveRecursively(false);
			Destroy(_grids[indx].grid.gameObject);
			_grids.Remove(indx);
		}
	}

	/// <summary>
	/// Seeds display with block 0. Dictionary.Add throws if that index is already present. With 0
	/// items no block is made and LateUpdate has nothing to grow from.
	/// </summary>
	public void Show(int itemsCount)
	{
		_itemsCount = itemsCount;

		GridData gridData = CreateGridGameObject(0);
		if (gridData != null)
		{
			_grids.Add(0, gridData);
		}
	}

	public void Show(int itemsCount, int indexToFocusOn)
	{
        // Block holding the item: with 12 items per block, item 30 gives block 2.
        int gridIndxToFocusOn = indexToFocusOn / m_iGridItemsCount;
		_itemsCount = itemsCount;

		GridData gridData = CreateGridGameObject(gridIndxToFocusOn);
		if (gridData != null)
		{
			_grids.Add(gridIndxToFocusOn, gridData);
		}
	}


	private GridData CreateGridGameObject(int gridIndx)
	{
		// Item range for the block, capped at _itemsCount: with 30 items and 12 per block, block 2
		// gets items 24 to 29 and block 3 returns null.
		int start = gridIndx * m_iGridItemsCount;
		int end = start + m_iGridItemsCount;
		int grindEnd = _itemsCount < end ? _itemsCount : end;

        

		if (start >= grindEnd)
		{
			return null;
		}

		GameObject gridGameObject = UIToolsInstantiate(m_pGridPrefab, gameObject);
		gridGameObject.name = "Grid " + gridIndx.ToString();
		UIGrid grid = gridGameObject.GetComponent<UIGrid>();

		for (int i = start; i < grindEnd; i++)
		{
			UIToolsInstantiate(m_pItemPrefab, gridGameObject);
		}

		GridData result = new GridData();
		result.grid = grid;

		grid.Reposition();

		// The first block created becomes the anchor for LateUpdate's positions; later blocks
		// leave it unchanged.
		if (!firstGridExists)
		{
			firstGridExists = true;
			_firstGridIndx = gridIndx;
		}

		return result;
	}

	/// <summary>
	/// Returns null when prefab is null. The parent is set before localPosition, so the copied
	/// prefab position is taken relative to that parent.
	/// </summary>
	public static GameObject UIToolsInstantiate(GameObject prefab, GameObject parent)
	{
		if (prefab != null)
		{
			GameObject go = Instantiate(prefab) as GameObject;
			if (go != null)
			{
				if (parent != null)
				{
					go.transform.parent = parent.transform;
				}

				go.transform.localPosition = prefab.transform.position;
				go.transform.localScale = Vector3.one;

				return go;
			}
		}
		return null;
	}
	
}
