/*
 * Plays a two-ring shock wave each time the object is enabled. Both rings are first reset to zero
 * scale and zero alpha. A coroutine then waits one frame, shows the first ring and tweens it to
 * 1.9 scale over 0.4 s. It starts the second ring the same way 0.05 s later with a short alpha
 * fade-in, and 0.1 s after that fades both rings out over 0.5 s.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class DaisetsuzanOtoshiEffect : MonoBehaviour {
	[SerializeField]
	ColorObject ShockWaveFirst;
	[SerializeField]
	ColorObject ShockWaveSecond;

	void OnEnable()
	{
		AnimationPlay();
	}
	void AnimationPlay()
	{
		ShockWaveFirst.gameObject.SetActive(false);
		ShockWaveFirst.gameObject.transform.localScale = Vector3.zero;
		ShockWaveFirst.alpha = 0.0f;

		ShockWaveFirst.gameObject.SetActive(false);
		ShockWaveSecond.gameObject.transform.localScale = Vector3.zero;
		ShockWaveSecond.alpha = 0.0f;

		StartCoroutine(coRouteAnimation());
	}

	IEnumerator coRouteAnimation()
	{
		yield return null;

		//衝撃波演出
		ShockWaveFirst.gameObject.SetActive(true);
		ShockWaveFirst.alpha = 1.0f;
		HOTween.To(ShockWaveFirst.transform, 0.4f, new TweenParms().Prop("localScale", Vector3.one * 1.9f).Ease(EaseType.EaseOutQuint)); 
		yield return new WaitForSeconds(0.05f);

		ShockWaveSecond.gameObject.SetActive(true);
		ShockWaveSecond.ChangeAlpha(1.0f, 0.05f);
		HOTween.To(ShockWaveSecond.transform, 0.4f, new TweenParms().Prop("localScale", Vector3.one * 1.9f).Ease(EaseType.EaseOutQuint)); 

		yield return new WaitForSeconds(0.1f);
		//衝撃波
		ShockWaveFirst.ChangeAlpha(0.0f, 0.5f);
		ShockWaveSecond.ChangeAlpha(0.0f, 0.5f);
	}
}
