/*
 * Each physics step, places, layers, scales and fades this panel by its horizontal distance x from
 * center, which is the drag panel's x plus its own x. A child named "container" slides along a
 * cosine curve, z rises with x, the x/y scale shrinks and the alpha fades, so panels farther from
 * center recede.
 */
using UnityEngine;

public class CurvePanelEffect : UIBase
{
	//スクリプトのあるTransform
	public Transform ParentDragPanel;

	//検知するパネルのtransform
	private Transform _transform;
	private Transform childTransform;
	private UIPanel thisPanel;

	//coffin数値
	private float startY = 390.0f;	
	private float ofy = 417.0f;
	private float dist = 0.007f;	

	protected override void Awake()
	{
		_transform = this.transform;
		// Awake needs a child named "container"; without one, the .transform access on the null
		// result throws.
		childTransform = _transform.FindChild("container").transform;
		thisPanel = _transform.GetComponent<UIPanel>();
	}

	protected override void FixedUpdate()
	{
		if (ParentDragPanel)
		{
			//中心からの距離を元に拡縮させる
			float x = Mathf.Abs( ParentDragPanel.localPosition.x + _transform.localPosition.x );
			
			// At x = 0 the container sits at 390 - 417 = -27; at x = 200, cos(1.4) ≈ 0.17 puts it
			// near 319.
			childTransform.localPosition = new Vector3(
				0, startY - Mathf.Cos(x * dist) * ofy, 0);
			
			//coffin数値に合わせてColliderが中心から外れて被って見える不具合の対応
			Vector3 pos = _transform.localPosition;
			pos.z = -5.0f + (x * 0.001f);
			_transform.localPosition = pos;
			
			Vector3 scale = _transform.localScale;
			float size = 1.0f - (x * 0.0015f);
			if (size < 0.01f) size = 0.01f;
			scale.x = scale.y = size;
			_transform.localScale = scale;
			
			// Alpha stays at 1 up to x = 100, then falls to the 0.25 floor at x = 250.
			float alpha = 1.5f - (x * 0.005f);

			if (alpha > 1) alpha = 1;
			if (alpha < 0.25f) alpha = 0.25f;
			thisPanel.alpha = alpha;
		}
	}
}
