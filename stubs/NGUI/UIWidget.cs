// Stand-in for NGUI's UIWidget: a rectangle with colour, alpha, depth, size and pivot; it keeps what the code
// sets and reads back, and its corners follow its transform. Draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	public delegate void OnDimensionsChanged();
	public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, List<Vector3> verts, List<Vector2> uvs, List<Color> cols);

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;

	public OnDimensionsChanged onChange;
	public OnPostFillCallback onPostFill;
	public bool autoResizeBoxCollider;
	public bool hideIfOffScreen;
	public AspectRatioSource keepAspectRatio;
	public float aspectRatio = 1f;
	public UIPanel panel;
	public UIDrawCall drawCall;

	public Color color
	{
		get { return mColor; }
		set { if (mColor != value) { mColor = value; MarkAsChanged(); } }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { if (mColor.a != value) { mColor.a = value; MarkAsChanged(); } }
	}

	public override float CalculateFinalAlpha(int frameID)
	{
		var p = panel != null ? (UIRect)panel : parent;
		return p != null ? alpha * p.CalculateFinalAlpha(frameID) : alpha;
	}

	public bool isVisible { get { return enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f; } }
	public bool hasVertices { get { return isVisible; } }

	public Pivot rawPivot { get { return mPivot; } set { mPivot = value; } }
	/// <summary>
	/// Only stores the pivot, just as rawPivot does. NGUI's UIWidget.pivot also moves the transform
	/// so the widget keeps its place on screen.
	/// </summary>
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(pivot); } }

	public int depth
	{
		get { return mDepth; }
		set { if (mDepth != value) { mDepth = value; if (panel != null) panel.SetDirty(); } }
	}

	public int raycastDepth { get { return panel != null ? panel.depth * 1000 + mDepth : mDepth; } }

	public virtual int minWidth { get { return 2; } }
	public virtual int minHeight { get { return 2; } }

	public int width
	{
		get { return mWidth; }
		set { SetDimensions(Mathf.Max(value, minWidth), mHeight); }
	}

	public int height
	{
		get { return mHeight; }
		set { SetDimensions(mWidth, Mathf.Max(value, minHeight)); }
	}

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	public void SetDimensions(int w, int h)
	{
		if (mWidth == w && mHeight == h) return;
		mWidth = w; mHeight = h;
		if (autoResizeBoxCollider) ResizeCollider();
		MarkAsChanged();
		if (onChange != null) onChange();
	}

	public virtual Vector4 drawingDimensions
	{
		get
		{
			var offset = pivotOffset;
			float x0 = -offset.x * mWidth, y0 = -offset.y * mHeight;
			return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
		}
	}

	public virtual Vector4 border { get { return Vector4.zero; } set { } }

	public override Vector3[] localCorners
	{
		get
		{
			var d = drawingDimensions;
			return new[] { new Vector3(d.x, d.y), new Vector3(d.x, d.w), new Vector3(d.z, d.w), new Vector3(d.z, d.y) };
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

	public Vector3 localCenter { get { var c = localCorners; return Vector3.Lerp(c[0], c[2], 0.5f); } }
	public Vector3 worldCenter { get { return transform.TransformPoint(localCenter); } }

	public virtual Texture mainTexture { get { return material != null ? material.mainTexture : null; } set { } }
	public virtual Material material { get; set; }
	public virtual Shader shader { get { return material != null ? material.shader : null; } set { } }

	/// <summary>
	/// Empty here, so nothing is rebuilt. NGUI's UIWidget marks the widget so that its panel
	/// rebuilds its geometry.
	/// </summary>
	public virtual void MarkAsChanged() { }
	public void SetDirty() { MarkAsChanged(); }
	/// <summary>
	/// Does nothing here. NGUI's UIWidget rounds the local position to whole numbers and resets the
	/// scale to plus or minus one.
	/// </summary>
	public virtual void MakePixelPerfect() { }
	public void ParentHasChanged() { panel = null; CreatePanel(); }

	public UIPanel CreatePanel()
	{
		if (panel == null) panel = UIPanel.Find(transform);
		return panel;
	}

	public void ResizeCollider()
	{
		var box = GetComponent<BoxCollider>();
		if (box == null) return;
		var d = drawingDimensions;
		box.center = new Vector3((d.x + d.z) * 0.5f, (d.y + d.w) * 0.5f);
		box.size = new Vector3(d.z - d.x, d.w - d.y);
	}

	/// <summary>
	/// Only combines the two flags. NGUI's UIWidget stores them and returns whether the widget's
	/// visibility changed.
	/// </summary>
	public bool UpdateVisibility(bool visibleByAlpha, bool visibleByPanel) { return visibleByAlpha && visibleByPanel; }

	protected virtual void Awake() { CreatePanel(); }
	protected virtual void Start() { OnStart(); }

	/// <summary>For widgets that extend this one: runs once, at Start.</summary>
	protected virtual void OnStart() { }

	/// <summary>For widgets that extend this one: fills their geometry (there is none to draw here).</summary>
	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }
	protected virtual void OnEnable() { if (CreatePanel() != null) panel.AddWidget(this); }
	protected virtual void OnDisable() { if (panel != null) panel.RemoveWidget(this); }
	protected virtual void OnDestroy() { if (panel != null) panel.RemoveWidget(this); }

	public static int FullCompareFunc(UIWidget left, UIWidget right)
	{
		int byPanel = UIPanel.CompareFunc(left.panel, right.panel);
		return byPanel == 0 ? PanelCompareFunc(left, right) : byPanel;
	}

	public static int PanelCompareFunc(UIWidget left, UIWidget right) { return left.mDepth.CompareTo(right.mDepth); }
}
