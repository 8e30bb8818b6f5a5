// Stand-in for NGUI's UICenterOnChild: springs its scroll view so that the given child (or the child nearest
// to the panel's centre) lies at the centre of the panel.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public float springStrength = 8f;
	/// <summary>
	/// Never read in this stub. In NGUI, a drag past this threshold makes Recenter move to the next
	/// or previous child.
	/// </summary>
	public float nextPageThreshold;
	public SpringPanel.OnFinished onFinished;
	public OnCenterCallback onCenter;

	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	protected virtual void Start() { Recenter(); }

	public void Recenter()
	{
		var sv = GetComponentInParent<UIScrollView>();
		if (sv == null || sv.panel == null) return;
		var center = Center(sv.panel);
		Transform closest = null;
		float min = float.MaxValue;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeInHierarchy) continue;
			float d = (t.position - center).sqrMagnitude;
			if (d < min) { min = d; closest = t; }
		}
		CenterOn(closest, sv);
	}

	public void CenterOn(Transform target) { CenterOn(target, GetComponentInParent<UIScrollView>()); }

	static Vector3 Center(UIPanel panel)
	{
		var c = panel.worldCorners;
		return (c[2] + c[0]) * 0.5f;
	}

	void CenterOn(Transform target, UIScrollView sv)
	{
		if (sv == null || sv.panel == null || target == null) return;
		var panelTrans = sv.panel.transform;
		var offset = panelTrans.InverseTransformPoint(target.position) - panelTrans.InverseTransformPoint(Center(sv.panel));
		if (!sv.canMoveHorizontally) offset.x = 0f;
		if (!sv.canMoveVertically) offset.y = 0f;
		offset.z = 0f;
		mCenteredObject = target.gameObject;
		SpringPanel.Begin(sv.panel.gameObject, panelTrans.localPosition - offset, springStrength).onFinished = onFinished;
		if (onCenter != null) onCenter(mCenteredObject);
	}
}
