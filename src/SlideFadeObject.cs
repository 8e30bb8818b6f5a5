using System;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// A part of a scene (usually a panel) that slides aside and fades while pages change. The page tweens its
/// localPosition and panelAlpha; a scene that starts or is removed while a slide runs slides its own parts
/// the same way, and onCompleteOnce runs once those slides out have ended.
/// </summary>
public class SlideFadeObject : MonoBehaviour
{
	public enum SlideDirection { Left, Right }

	const float SlideDistance = 80.0f;
	const float SlideDuration = 0.2f;

	public static SlideDirection slideDirection = SlideDirection.Left;
	public static Action onCompleteOnce;

	static readonly List<SlideFadeObject> liveObjects = new List<SlideFadeObject>();
	static int slidingOutCount;

	/// <summary>Whether any slide-fade object is moving now.</summary>
	public static bool isSliding
	{
		get { return liveObjects.Exists(obj => obj != null && HOTween.IsTweening(obj)); }
	}

	static Vector3 direction { get { return slideDirection == SlideDirection.Left ? Vector3.left : Vector3.right; } }

	public Vector3 localPosition
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	public float panelAlpha
	{
		get { var panel = GetComponent<UIPanel>(); return panel != null ? panel.alpha : 1f; }
		set { var panel = GetComponent<UIPanel>(); if (panel != null) panel.alpha = value; }
	}

	void OnEnable() { liveObjects.Add(this); }
	void OnDisable() { liveObjects.Remove(this); }

	public void SlideIn()
	{
		localPosition = direction * SlideDistance;
		panelAlpha = 0.5f;
		HOTween.To(this, SlideDuration, new TweenParms().Prop("localPosition", Vector3.zero).Prop("panelAlpha", 1f));
	}

	public void SlideOut()
	{
		slidingOutCount++;
		HOTween.To(this, SlideDuration, new TweenParms()
			.Prop("localPosition", direction * SlideDistance)
			.Prop("panelAlpha", 0f)
			.OnComplete(() =>
			{
				if (--slidingOutCount > 0) { return; }
				var onComplete = onCompleteOnce;
				onCompleteOnce = null;
				onComplete.Call();
			}));
	}
}
