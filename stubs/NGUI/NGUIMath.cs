// Stand-in for NGUI's NGUIMath: pivot offsets and the bounds of the widgets under a transform.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>Where the pivot lies in its rectangle, from (0,0) bottom left to (1,1) top right.</summary>
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		var v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans, false); }
	public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive) { return CalculateRelativeWidgetBounds(trans, trans, considerInactive); }
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content) { return CalculateRelativeWidgetBounds(relativeTo, content, false); }

	/// <summary>The box around the corners of the (active) widgets under content, in relativeTo's space.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
	{
		if (content == null || relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);
		bool any = false;
		var b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (var w in content.GetComponentsInChildren<UIWidget>(considerInactive))
		{
			if (!considerInactive && !w.enabled) continue;
			foreach (var corner in w.worldCorners)
			{
				var p = relativeTo.InverseTransformPoint(corner);
				if (!any) { b = new Bounds(p, Vector3.zero); any = true; }
				else b.Encapsulate(p);
			}
		}
		return b;
	}

	/// <summary>The box around the corners of the widgets under the transform, in world space.</summary>
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		bool any = false;
		var b = new Bounds(Vector3.zero, Vector3.zero);
		if (trans == null) return b;
		foreach (var w in trans.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			foreach (var corner in w.worldCorners)
			{
				if (!any) { b = new Bounds(corner, Vector3.zero); any = true; }
				else b.Encapsulate(corner);
			}
		}
		return b;
	}
}
