// Stand-in for NGUI's UIScrollBar: a slider whose thumb takes a part (barSize) of the bar.
using UnityEngine;

public class UIScrollBar : UISlider
{
	[SerializeField] protected float mSize = 1f;

	public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
	public float scrollValue { get { return value; } set { this.value = value; } }
}
