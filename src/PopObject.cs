using System;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// The body of a window or dialog: PopUp shows it growing from a little smaller and fading in, PopDown
/// shrinks and fades it out and then hides it; each calls back when its animation ends.
/// </summary>
public class PopObject : MonoBehaviour
{
	const float PopDuration = 0.2f;
	const float PopScale = 0.8f;

	/// <summary>The alpha of the panel or widget on this object.</summary>
	public float alpha
	{
		get { var rect = GetComponent<UIRect>(); return rect != null ? rect.alpha : 1f; }
		set { var rect = GetComponent<UIRect>(); if (rect != null) rect.alpha = value; }
	}

	public void PopUp(Action onComplete = null)
	{
		HOTween.Kill(this);
		HOTween.Kill(transform);
		gameObject.SetActive(true);
		transform.localScale = Vector3.one * PopScale;
		alpha = 0f;
		HOTween.To(this, PopDuration, new TweenParms().Prop("alpha", 1f).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		HOTween.To(transform, PopDuration, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack)
			.UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(() => onComplete.Call()));
	}

	public void PopDown(Action onComplete = null)
	{
		HOTween.Kill(this);
		HOTween.Kill(transform);
		HOTween.To(this, PopDuration, new TweenParms().Prop("alpha", 0f).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		HOTween.To(transform, PopDuration, new TweenParms().Prop("localScale", Vector3.one * PopScale).Ease(EaseType.EaseInBack)
			.UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(() =>
			{
				gameObject.SetActive(false);
				onComplete.Call();
			}));
	}
}
