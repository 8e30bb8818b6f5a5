/*
 * Runs a two-layer background burst each time the object is enabled: both layers start hidden at
 * zero scale, then each grows to 100 times its size over 0.2 seconds and later fades out.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class StopTheTimeBG : MonoBehaviour
{
	#region Fields

	[SerializeField]
	private ColorObject bg01;

	[SerializeField]
	private ColorObject bg02;

	#endregion

	#region Unity Methods

	private void OnEnable()
	{
		AnimationPlay();
	}

	#endregion

	#region Public Methods

	private void AnimationPlay()
	{
		bg01.gameObject.SetActive(false);
		bg01.gameObject.transform.localScale = Vector3.zero;
		bg01.alpha = 1;
		bg02.gameObject.SetActive(false);
		bg02.gameObject.transform.localScale = Vector3.zero;
		bg02.alpha = 1;

		StartCoroutine(coRouteAnimation());
	}

	#endregion

	#region Private Methods

	private IEnumerator coRouteAnimation()
	{
		yield return null;
		float animationDuration = 0.2f;
		bg01.gameObject.SetActive(true);
		HOTween.To(bg01.gameObject.transform, animationDuration, new TweenParms().
			Prop("localScale", Vector3.one * 100).
			Ease(EaseType.EaseOutCubic));
		// Waits 0.1 seconds, so bg02 starts while bg01 is halfway through its growth.
		yield return new WaitForSeconds(animationDuration - 0.1f);

		bg02.gameObject.SetActive(true);
		HOTween.To(bg02.gameObject.transform, animationDuration, new TweenParms().
			Prop("localScale", Vector3.one * 100).
			Ease(EaseType.EaseOutCubic));
		yield return new WaitForSeconds(animationDuration - 0.1f);

		bg01.ChangeAlpha(0, 0.1f);
		// bg01 starts fading at about 0.2 seconds and bg02 5.2 seconds later, near 5.4 seconds
		// after the first frame.
		yield return new WaitForSeconds(2f + 3f + 0.2f);

		bg02.ChangeAlpha(0, 0.5f);
	}

	#endregion
}
