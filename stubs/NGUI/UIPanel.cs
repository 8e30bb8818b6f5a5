// Stand-in for NGUI's UIPanel: groups the widgets under it. Keeps alpha (applied to its widgets' final
// alpha), depth, clipping and clip region, render queue and sorting order; draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	public enum RenderQueue { Automatic, StartAt, Explicit }

	public delegate void OnGeometryUpdated();
	public delegate void OnClippingMoved(UIPanel panel);

	public static List<UIPanel> list = new List<UIPanel>();

	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] int mSortingOrder;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public OnGeometryUpdated onGeometryUpdated;
	public OnClippingMoved onClipMove;
	public bool showInPanelTool = true;
	public bool generateNormals;
	public bool widgetsAreStatic;
	public bool cullWhileDragging = true;
	public bool alwaysOnScreen;
	public bool anchorOffset;
	public bool softBorderPadding = true;
	public RenderQueue renderQueue = RenderQueue.Automatic;
	public int startingRenderQueue = 3000;
	public List<UIWidget> widgets = new List<UIWidget>();
	public List<UIDrawCall> drawCalls = new List<UIDrawCall>();

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth { get { return mDepth; } set { if (mDepth != value) { mDepth = value; list.Sort(CompareFunc); } } }
	public int sortingOrder { get { return mSortingOrder; } set { mSortingOrder = value; } }
	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
	public bool hasClipping { get { return mClipping == UIDrawCall.Clipping.SoftClip || mClipping == UIDrawCall.Clipping.TextureMask; } }
	public bool hasCumulativeClipping { get { return hasClipping; } }
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { if (mClipOffset != value) { mClipOffset = value; if (onClipMove != null) onClipMove(this); } }
	}
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
	public Vector4 clipRange { get { return baseClipRegion; } set { baseClipRegion = value; } }
	public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping == UIDrawCall.Clipping.None) { var size = GetViewSize(); return new Vector4(0f, 0f, size.x, size.y); }
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}
	public float width { get { return GetViewSize().x; } }
	public float height { get { return GetViewSize().y; } }

	public Vector2 GetViewSize()
	{
		if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
		var r = root;
		float h = r != null ? r.activeHeight : Screen.height;
		return new Vector2(h * Screen.width / Screen.height, h);
	}

	public override Vector3[] localCorners
	{
		get
		{
			var cr = finalClipRegion;
			float x0 = cr.x - 0.5f * cr.z, y0 = cr.y - 0.5f * cr.w, x1 = x0 + cr.z, y1 = y0 + cr.w;
			return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			var c = localCorners;
			for (int i = 0; i < 4; i++) c[i] = transform.TransformPoint(c[i]);
			return c;
		}
	}

	/// <summary>Whether the widget's centre lies in the panel's clip region (always, without clipping).</summary>
	public bool IsVisible(UIWidget w)
	{
		if (!hasClipping) return true;
		return IsVisible(w.worldCenter);
	}

	public bool IsVisible(Vector3 worldPos)
	{
		if (!hasClipping) return true;
		var c = worldCorners;
		return worldPos.x >= c[0].x && worldPos.x <= c[2].x && worldPos.y >= c[0].y && worldPos.y <= c[2].y;
	}

	/// <summary>Sets the clip region from its bottom-left corner and size.</summary>
	public void SetRect(float x, float y, float width, float height)
	{
		mClipRange = new Vector4(x + width * 0.5f, y + height * 0.5f, width, height);
	}

	/// <summary>
	/// These three are empty here. NGUI's panel marks its draw calls as changed and rebuilds them.
	/// </summary>
	public void SetDirty() { }
	public void Refresh() { }
	public void RebuildAllDrawCalls() { }
	public void SortWidgets() { widgets.Sort(UIWidget.PanelCompareFunc); }
	public void AddWidget(UIWidget w) { if (!widgets.Contains(w)) widgets.Add(w); }
	public void RemoveWidget(UIWidget w) { widgets.Remove(w); }
	/// <summary>
	/// Always zero here, while NGUI returns the offset needed to bring the given bounds inside the
	/// clip region.
	/// </summary>
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max) { return Vector3.zero; }

	/// <summary>
	/// Here the target is never moved and the result is always false. NGUI shifts the target inside
	/// the panel's bounds and reports whether it moved.
	/// </summary>
	public bool ConstrainTargetToBounds(Transform target, bool immediate) { return false; }

	/// <summary>The panel that the transform belongs to: the nearest one up its parents.</summary>
	public static UIPanel Find(Transform trans)
	{
		return trans != null ? trans.GetComponentInParent<UIPanel>() : null;
	}

	public static int CompareFunc(UIPanel a, UIPanel b)
	{
		if (a == b) return 0;
		if (a == null) return -1;
		if (b == null) return 1;
		return a.mDepth.CompareTo(b.mDepth);
	}

	protected virtual void OnEnable() { if (!list.Contains(this)) { list.Add(this); list.Sort(CompareFunc); } }
	protected virtual void OnDisable() { list.Remove(this); }
	protected virtual void OnDestroy() { list.Remove(this); }
}
