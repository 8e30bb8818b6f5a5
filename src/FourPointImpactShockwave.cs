/*
 * Two-ring shockwave built on AbstractAnimatedObject. Reset and skip both hide the rings at zero
 * scale and alpha, and the forward run grows and fades them on a staggered timeline.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class FourPointImpactShockwave : AbstractAnimatedObject
{
	[SerializeField]
	private ColorObject ShockWave1;
	[SerializeField]
	private ColorObject ShockWave2;

	protected override void ResetForward()
	{
		this.ShockWave1.gameObject.SetActive(false);
		this.ShockWave1.gameObject.transform.localScale = Vector3.zero;
		this.ShockWave1.alpha = 0f;

		this.ShockWave2.gameObject.SetActive(false);
		this.ShockWave2.gameObject.transform.localScale = Vector3.zero;
		this.ShockWave2.alpha = 0f;
	}

	protected override IEnumerator AnimateForwardCoroutineImplementation()
	{
		this.ShockWave1.gameObject.SetActive(true);
		this.ShockWave2.gameObject.SetActive(true);

		this.ShockWave1.ChangeAlpha(1f, 0.05f);
		// Timeline: at 0s ring 1 fades in and grows to 2.5 over 0.25s; at 0.1s ring 2 does the
		// same over 0.35s; at 0.2s ring 1 fades out; at 0.3s ring 2 fades out.
		HOTween.To(this.ShockWave1.transform, 0.25f, new TweenParms().Prop("localScale", new Vector3(2.5f, 2.5f, 0f)).Ease(EaseType.EaseOutQuart));

		yield return this.WaitForFixedSeconds(0.1f);

		this.ShockWave2.ChangeAlpha(1f, 0.05f);
		HOTween.To(this.ShockWave2.transform, 0.35f, new TweenParms().Prop("localScale", new Vector3(2.5f, 2.5f, 0f)).Ease(EaseType.EaseOutQuart));

		yield return this.WaitForFixedSeconds(0.1f);

		this.ShockWave1.ChangeAlpha(0f, 0.1f);

		yield return this.WaitForFixedSeconds(0.1f);

		// The coroutine ends right after starting this fade, so PostAnimate and OnFinished run
		// while this fade and ring 2's scale tween are still going.
		this.ShockWave2.ChangeAlpha(0f, 0.25f);
	}

	protected override void SkipForward()
	{
		this.ShockWave1.gameObject.SetActive(false);
		this.ShockWave1.gameObject.transform.localScale = Vector3.zero;
		this.ShockWave1.alpha = 0f;

		this.ShockWave2.gameObject.SetActive(false);
		this.ShockWave2.gameObject.transform.localScale = Vector3.zero;
		this.ShockWave2.alpha = 0f;
	}
}
