/*
 * Each physics step, shows this panel fully when its x plus the drag panel's x is within 75 of
 * center, and sets alpha to 0 otherwise.
 */
using UnityEngine;

public class IsShowInCenter : UIBase
{
	//スクリプトのあるTransform
	public Transform ParentDragPanel = null;
	private Transform _transform = null;
	private UIPanel thisPanel = null;

	protected override void Awake()
	{
		_transform = this.transform;
		thisPanel = _transform.GetComponent<UIPanel>();
	}

	protected override void FixedUpdate()
	{
		//中心から半分の距離以上
		if (ParentDragPanel)
		{
			float distance = Mathf.Abs( ParentDragPanel.localPosition.x + this.transform.localPosition.x );
			if (distance < 75f)
			{
				thisPanel.alpha = 1;
			}
			else
			{
				thisPanel.alpha = 0;
			}
		}
	}
}
