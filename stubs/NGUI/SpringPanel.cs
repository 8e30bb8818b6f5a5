// Stand-in for NGUI's SpringPanel: springs a scroll view's content to a position over the frames (its clip
// offset following), then runs onFinished.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public static SpringPanel current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	protected virtual void Update()
	{
		float delta = Time.unscaledDeltaTime;
		var before = transform.localPosition;
		var after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * delta));
		// The stop distance is a fixed 0.01 squared, where NGUI's SpringPanel sets it from the
		// distance left when the spring starts.
		if ((after - target).sqrMagnitude < 0.01f) { after = target; enabled = false; }
		Move(after - before);
		if (enabled) return;
		if (onFinished != null)
		{
			current = this;
			onFinished();
			current = null;
		}
	}

	void Move(Vector3 offset)
	{
		transform.localPosition = transform.localPosition + offset;
		var panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset = panel.clipOffset - new Vector2(offset.x, offset.y);
		var sv = GetComponent<UIScrollView>();
		if (sv != null) sv.UpdateScrollbars(false);
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		var sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
