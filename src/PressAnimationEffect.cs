using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Shrinks a button a little while it is pressed and brings it back on release; CancelEffect puts it back
/// at once (when a drag takes over the press).
/// </summary>
public class PressAnimationEffect : MonoBehaviour
{
	const float PressedScale = 0.9f;
	const float Duration = 0.1f;

	private Vector3 originalScale = Vector3.one;

	void Awake()
	{
		originalScale = transform.localScale;
	}

	void OnPress(bool isPressed)
	{
		HOTween.Kill(transform);
		HOTween.To(transform, Duration, new TweenParms().Prop("localScale", isPressed ? originalScale * PressedScale : originalScale));
	}

	public void CancelEffect()
	{
		HOTween.Kill(transform);
		transform.localScale = originalScale;
	}
}
