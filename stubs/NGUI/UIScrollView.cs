// Stand-in for NGUI's UIScrollView: moves its content (its transform, with the panel's clip offset going the
// other way) within the panel's clip region; drag amounts (0..1) and scroll bars follow the content's bounds.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum DragEffect { None, Momentum, MomentumAndSpring }
	public enum ShowCondition { Always, OnlyIfNeeded, WhenDragging }

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public bool disableDragIfFits;
	public bool smoothDragStart = true;
	public bool iOSDragEmulation = true;
	public float scrollWheelFactor = 0.25f;
	public float momentumAmount = 35f;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
	public Vector2 customMovement = new Vector2(1f, 0f);
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public OnDragNotification onMomentumMove;
	public OnDragNotification onStoppedMoving;
	public Vector3 currentMomentum = Vector3.zero;

	UIPanel mPanel;
	bool mIgnoreCallbacks;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }
	public bool isDragging { get { return false; } }
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }
	public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); } }
	public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); } }

	public virtual bool shouldMoveHorizontally
	{
		get
		{
			float size = bounds.size.x;
			if (panel != null && panel.clipping == UIDrawCall.Clipping.SoftClip) size += panel.clipSoftness.x * 2f;
			return panel != null && Mathf.RoundToInt(size - panel.width) > 0;
		}
	}

	public virtual bool shouldMoveVertically
	{
		get
		{
			float size = bounds.size.y;
			if (panel != null && panel.clipping == UIDrawCall.Clipping.SoftClip) size += panel.clipSoftness.y * 2f;
			return panel != null && Mathf.RoundToInt(size - panel.height) > 0;
		}
	}

	/// <summary>Moves the content and the clip region together, so that the content shows moved by the given amount.</summary>
	public virtual void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
		if (panel != null) panel.clipOffset = panel.clipOffset - new Vector2(relative.x, relative.y);
		UpdateScrollbars(false);
	}

	public void MoveAbsolute(Vector3 absolute)
	{
		MoveRelative(transform.InverseTransformPoint(absolute) - transform.InverseTransformPoint(Vector3.zero));
	}

	/// <summary>The content's bounds and the part of them that the clip region may show: left, right, bottom, top of its centre.</summary>
	bool Range(out float left, out float right, out float bottom, out float top, out Vector4 clip)
	{
		left = right = bottom = top = 0f;
		clip = Vector4.zero;
		if (panel == null) return false;
		var b = bounds;
		clip = panel.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		left = b.min.x + hx; right = b.max.x - hx;
		bottom = b.min.y + hy; top = b.max.y - hy;
		if (panel.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= panel.clipSoftness.x; right += panel.clipSoftness.x;
			bottom -= panel.clipSoftness.y; top += panel.clipSoftness.y;
		}
		return true;
	}

	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		float left, right, bottom, top;
		Vector4 clip;
		if (!Range(out left, out right, out bottom, out top, out clip)) return;
		float ox = Mathf.Lerp(left, right, x), oy = Mathf.Lerp(top, bottom, y);
		var move = Vector3.zero;
		if (canMoveHorizontally) move.x = clip.x - ox;
		if (canMoveVertically) move.y = clip.y - oy;
		mIgnoreCallbacks = true;
		MoveRelative(move);
		mIgnoreCallbacks = false;
		if (updateScrollbars) UpdateScrollbars(false);
	}

	/// <summary>Shows the content from its start (by the content pivot: top left by default).</summary>
	public virtual void ResetPosition()
	{
		var po = NGUIMath.GetPivotOffset(contentPivot);
		SetDragAmount(po.x, 1f - po.y, true);
	}

	public void InvalidateBounds() { }

	public void UpdateScrollbars() { UpdateScrollbars(true); }

	/// <summary>Sets the scroll bars' values (and bar sizes) from where the content shows.</summary>
	public virtual void UpdateScrollbars(bool recalculateBounds)
	{
		float left, right, bottom, top;
		Vector4 clip;
		if (mIgnoreCallbacks || !Range(out left, out right, out bottom, out top, out clip)) return;
		mIgnoreCallbacks = true;
		if (horizontalScrollBar != null) horizontalScrollBar.value = right > left ? Mathf.Clamp01((clip.x - left) / (right - left)) : 0f;
		if (verticalScrollBar != null) verticalScrollBar.value = top > bottom ? Mathf.Clamp01((top - clip.y) / (top - bottom)) : 0f;
		mIgnoreCallbacks = false;
	}

	/// <summary>Moves the content to where the scroll bars show.</summary>
	public virtual void UpdatePosition()
	{
		if (mIgnoreCallbacks) return;
		float x = horizontalScrollBar != null ? horizontalScrollBar.value : 0f;
		float y = verticalScrollBar != null ? verticalScrollBar.value : 0f;
		SetDragAmount(x, y, false);
	}

	public void OnScrollBar() { UpdatePosition(); }

	public bool RestrictWithinBounds(bool instant) { return false; }

	public void DisableSpring()
	{
		var sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	public void Scroll(float delta) { }

	/// <summary>A press on the view; releasing it pulls the content back inside the panel.</summary>
	public void Press(bool pressed)
	{
		if (!pressed && restrictWithinPanel) RestrictWithinBounds(dragEffect == DragEffect.None);
	}
}
