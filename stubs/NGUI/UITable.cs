// Stand-in for NGUI's UITable: puts its children in columns, each cell as large as the widgets in it (plus
// padding), rows going down (or up), then runs onReposition.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
	public delegate void OnReposition();

	public enum Direction { Down, Up }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	// The scene files set the columns of every table the code lays out by index; a list has one.
	public int columns = 1;
	public Direction direction = Direction.Down;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public UIWidget.Pivot cellAlignment = UIWidget.Pivot.TopLeft;
	public bool hideInactive = true;
	public bool keepWithinPanel;
	public Vector2 padding = Vector2.zero;
	public OnReposition onReposition;
	public Comparison<Transform> onCustomSort;

	protected bool mReposition;

	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	public List<Transform> children { get { return GetChildList(); } }

	public List<Transform> GetChildList()
	{
		var list = new List<Transform>();
		foreach (Transform t in transform)
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		Comparison<Transform> cmp = null;
		if (sorting == Sorting.Alphabetic) cmp = (a, b) => string.CompareOrdinal(a.name, b.name);
		else if (sorting == Sorting.Horizontal) cmp = (a, b) => a.localPosition.x.CompareTo(b.localPosition.x);
		else if (sorting == Sorting.Vertical) cmp = (a, b) => b.localPosition.y.CompareTo(a.localPosition.y);
		else if (sorting == Sorting.Custom) cmp = onCustomSort;
		if (cmp != null)
		{
			var order = new List<Transform>(list);
			list.Sort((a, b) => { int c = cmp(a, b); return c != 0 ? c : order.IndexOf(a).CompareTo(order.IndexOf(b)); });
		}
		return list;
	}

	protected virtual void Start() { Reposition(); }

	protected virtual void LateUpdate() { if (mReposition) Reposition(); }

	/// <summary>
	/// Lays the cells out from the table's origin only and never reads pivot, cellAlignment or
	/// keepWithinPanel. NGUI's UITable shifts the whole table by its pivot, places each widget in
	/// its cell by cellAlignment, and can keep the table inside its panel.
	/// </summary>
	public virtual void Reposition()
	{
		mReposition = false;
		var list = GetChildList();
		var bounds = new Bounds[list.Count];
		int cols = columns > 0 ? columns : Mathf.Max(list.Count, 1);
		int rows = (list.Count + cols - 1) / cols;
		var colWidth = new float[cols];
		var rowHeight = new float[Mathf.Max(rows, 1)];
		for (int i = 0; i < list.Count; i++)
		{
			var b = NGUIMath.CalculateRelativeWidgetBounds(list[i], !hideInactive);
			var scale = list[i].localScale;
			b.min = Vector3.Scale(b.min, scale);
			b.max = Vector3.Scale(b.max, scale);
			bounds[i] = b;
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], b.size.x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], b.size.y);
		}
		float yOffset = 0f;
		for (int row = 0; row < rows; row++)
		{
			float xOffset = 0f;
			for (int col = 0; col < cols && row * cols + col < list.Count; col++)
			{
				int i = row * cols + col;
				var b = bounds[i];
				var t = list[i];
				var pos = t.localPosition;
				pos.x = xOffset + padding.x - b.min.x;
				pos.y = direction == Direction.Down ? -(yOffset + padding.y + b.max.y) : yOffset + padding.y - b.min.y;
				t.localPosition = pos;
				xOffset += colWidth[col] + padding.x * 2f;
			}
			yOffset += rowHeight[row] + padding.y * 2f;
		}
		if (onReposition != null) onReposition();
	}
}
