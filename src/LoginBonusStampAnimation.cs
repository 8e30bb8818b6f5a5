using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// A "cleared" stamp: Setup(true) stamps it down (from large and clear to its size and opaque), Setup(false)
/// shows it already stamped.
/// </summary>
public class LoginBonusStampAnimation : MonoBehaviour
{
	const float StampDuration = 0.2f;
	const float StartScale = 2.0f;

	public void Setup(bool isAnimation)
	{
		var widget = GetComponent<UIWidget>();
		HOTween.Kill(transform);
		if (!isAnimation)
		{
			transform.localScale = Vector3.one;
			if (widget != null) { widget.alpha = 1f; }
			return;
		}
		transform.localScale = Vector3.one * StartScale;
		if (widget != null)
		{
			widget.alpha = 0f;
			HOTween.To(widget, StampDuration, new TweenParms().Prop("alpha", 1f).Ease(EaseType.Linear));
		}
		HOTween.To(transform, StampDuration, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInQuad));
	}
}
