// Stand-in for NGUI's UIProgressBar: a value from 0 to 1 (or in steps) shown by the fill of its foreground
// widget (or its size against the background); setting it runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

	public static UIProgressBar current;

	public Transform thumb;
	public int numberOfSteps;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected UIWidget mBG;
	[SerializeField] protected UIWidget mFG;
	[SerializeField] protected float mValue = 1f;
	[SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;

	public UIWidget foregroundWidget { get { return mFG; } set { mFG = value; } }
	public UIWidget backgroundWidget { get { return mBG; } set { mBG = value; } }
	public FillDirection fillDirection { get { return mFill; } set { mFill = value; } }

	public float value
	{
		get { return numberOfSteps > 1 ? Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : mValue; }
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			if (before == this.value) return;
			ForceUpdate();
			if (current == null)
			{
				current = this;
				try { EventDelegate.Execute(onChange); }
				finally { current = null; }
			}
		}
	}

	public float alpha
	{
		get { return mFG != null ? mFG.alpha : mBG != null ? mBG.alpha : 1f; }
		set
		{
			if (mFG != null) mFG.alpha = value;
			if (mBG != null) mBG.alpha = value;
		}
	}

	/// <summary>Shows the value: a filled sprite's fill amount, else the foreground's width or height.</summary>
	public virtual void ForceUpdate()
	{
		if (mFG == null) return;
		var sprite = mFG as UIBasicSprite;
		if (sprite != null && sprite.type == UIBasicSprite.Type.Filled) { sprite.fillAmount = value; return; }
		if (mBG == null || mBG == mFG) return;
		bool horizontal = mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft;
		var full = mBG.localSize;
		if (horizontal) mFG.width = Mathf.RoundToInt(full.x * value);
		else mFG.height = Mathf.RoundToInt(full.y * value);
	}
}
