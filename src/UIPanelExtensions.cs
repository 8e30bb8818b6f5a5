/*
 * Sets an NGUI panel's render queue and depth from fixed bases plus the given offset, so negative
 * values lower both.
 */
using UnityEngine;

public static class UIPanelExtensions 
{
	// 常に「リング」より前にしたいものがあれば
	// _panel.SetOnRingPriority(-1);のように
	// 最前面からの優先度指定ができるように。
	public static void SetOnRingPriority(this UIPanel _panel, int _depth)
	{
		_panel.startingRenderQueue = 3100 + _depth;
		_panel.depth = 100 + _depth;
	}
}
