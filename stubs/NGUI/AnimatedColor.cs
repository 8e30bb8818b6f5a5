// Stand-in for NGUI's AnimatedColor: hands its colour (set by an animation) on to the widget every frame.
using UnityEngine;

public class AnimatedColor : MonoBehaviour
{
	public Color color = Color.white;

	UIWidget mWidget;

	protected virtual void OnEnable() { mWidget = GetComponent<UIWidget>(); LateUpdate(); }

	protected virtual void LateUpdate() { if (mWidget != null) mWidget.color = color; }
}
