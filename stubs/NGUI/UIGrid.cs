// Stand-in for NGUI's UIGrid: puts its children on a grid of cells of cellWidth x cellHeight, maxPerLine to
// a line, in child order (or sorted), then runs onReposition.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public delegate void OnReposition();

	public enum Arrangement { Horizontal, Vertical, CellSnap }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>
	/// animateSmoothly and keepWithinPanel are never read here, so children jump straight to their
	/// cells and the grid is not kept inside the panel. NGUI springs the children into place and
	/// constrains the grid.
	/// </summary>
	public bool animateSmoothly;
	public bool hideInactive;
	public bool keepWithinPanel;
	public OnReposition onReposition;
	public Comparison<Transform> onCustomSort;

	protected bool mReposition;

	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	/// <summary>The children that take a cell, in the grid's order.</summary>
	public List<Transform> GetChildList()
	{
		var list = new List<Transform>();
		foreach (Transform t in transform)
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		if (sorting == Sorting.Alphabetic) Sort(list, (a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == Sorting.Horizontal) Sort(list, (a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == Sorting.Vertical) Sort(list, (a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		else if (sorting == Sorting.Custom && onCustomSort != null) Sort(list, onCustomSort);
		return list;
	}

	static void Sort(List<Transform> list, Comparison<Transform> comparison)
	{
		var order = new List<Transform>(list);
		list.Sort((a, b) => { int c = comparison(a, b); return c != 0 ? c : order.IndexOf(a).CompareTo(order.IndexOf(b)); });
	}

	public Transform GetChild(int index)
	{
		var list = GetChildList();
		return index < list.Count ? list[index] : null;
	}

	protected virtual void Start() { Reposition(); }

	protected virtual void Update() { if (mReposition) Reposition(); }

	public virtual void Reposition()
	{
		mReposition = false;
		var list = GetChildList();
		int x = 0, y = 0, maxX = 0, maxY = 0;
		foreach (var t in list)
		{
			// CellSnap is laid out here the same as Horizontal, while NGUI snaps each child to its
			// nearest cell.
			var pos = arrangement == Arrangement.Vertical
				? new Vector3(cellWidth * y, -cellHeight * x, t.localPosition.z)
				: new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
			t.localPosition = pos;
			maxX = Mathf.Max(maxX, x);
			maxY = Mathf.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		if (pivot != UIWidget.Pivot.TopLeft && list.Count > 0)
		{
			var po = NGUIMath.GetPivotOffset(pivot);
			float w = (arrangement == Arrangement.Vertical ? maxY : maxX) * cellWidth;
			float h = (arrangement == Arrangement.Vertical ? maxX : maxY) * cellHeight;
			float fx = Mathf.Lerp(0f, w, po.x), fy = Mathf.Lerp(-h, 0f, po.y);
			foreach (var t in list) t.localPosition = t.localPosition - new Vector3(fx, fy, 0f);
		}
		if (onReposition != null) onReposition();
	}
}
