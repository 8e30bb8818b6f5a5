// Stand-in for NGUI's UIRect: the base of widgets and panels (cached transform, alpha, anchors kept as set).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }

		public void Set(float relative, float absolute) { this.relative = relative; this.absolute = Mathf.FloorToInt(absolute + 0.5f); }
		public void Set(Transform target, float relative, float absolute) { this.target = target; Set(relative, absolute); }
	}

	public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);
	public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }
	public Camera anchorCamera { get { return NGUITools.FindCameraForLayer(gameObject.layer); } }
	public bool isAnchored { get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; } }

	/// <summary>Own alpha.</summary>
	public abstract float alpha { get; set; }

	/// <summary>Alpha with the parents' alpha applied.</summary>
	public virtual float finalAlpha { get { return CalculateFinalAlpha(0); } }

	/// <summary>
	/// frameID is ignored, and the product of the alphas is worked out again on every call, while
	/// NGUI's widgets reuse it within a frame.
	/// </summary>
	public virtual float CalculateFinalAlpha(int frameID)
	{
		var parentRect = parent;
		return parentRect != null ? alpha * parentRect.CalculateFinalAlpha(frameID) : alpha;
	}

	public UIRect parent
	{
		get { return transform.parent != null ? transform.parent.GetComponentInParent<UIRect>() : null; }
	}

	public UIRoot root { get { return GetComponentInParent<UIRoot>(); } }

	public abstract Vector3[] localCorners { get; }
	public abstract Vector3[] worldCorners { get; }

	public virtual Vector3[] GetSides(Transform relativeTo)
	{
		var c = worldCorners;
		var sides = new Vector3[4];
		sides[0] = Vector3.Lerp(c[0], c[1], 0.5f);
		sides[1] = Vector3.Lerp(c[1], c[2], 0.5f);
		sides[2] = Vector3.Lerp(c[2], c[3], 0.5f);
		sides[3] = Vector3.Lerp(c[3], c[0], 0.5f);
		if (relativeTo != null) for (int i = 0; i < 4; i++) sides[i] = relativeTo.InverseTransformPoint(sides[i]);
		return sides;
	}

	public virtual void Invalidate(bool includeChildren) { }

	public void SetAnchor(Transform t) { leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t; }
	public void SetAnchor(GameObject go) { SetAnchor(go != null ? go.transform : null); }

	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		SetAnchor(go);
		leftAnchor.Set(0f, left); rightAnchor.Set(1f, right); bottomAnchor.Set(0f, bottom); topAnchor.Set(1f, top);
	}

	/// <summary>
	/// These three are empty here, so anchor targets set below never move or resize the rect. NGUI
	/// places the rect from its anchors.
	/// </summary>
	public void ResetAnchors() { }
	public void ResetAndUpdateAnchors() { }
	public void UpdateAnchors() { }
}
