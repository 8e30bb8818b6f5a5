/*
 * Two-ring kick shockwave that replays on every enable. Both rings start hidden at zero scale and
 * alpha, and from the next frame they grow to 1.9 and fade out.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;
using Holoville.HOTween;
using NORVIRIX;

public class TexasCondorKick : BaseScript {

	[SerializeField]
	private ColorObject ShockWaveFirst;
	[SerializeField]
	private ColorObject ShockWaveSecond;

	public override void OnEnable () {
		base.OnEnable ();

		AnimationPlay();
	}

	private void AnimationPlay()
	{
		this.ShockWaveFirst.gameObject.SetActive(false);
		this.ShockWaveFirst.gameObject.transform.localScale = Vector3.zero;
		this.ShockWaveFirst.alpha = 0;

		this.ShockWaveSecond.gameObject.SetActive(false);
		this.ShockWaveSecond.gameObject.transform.localScale = Vector3.zero;
		this.ShockWaveSecond.alpha = 0;

		base.StartCoroutine(this._AnimationPlay());
	}

	private IEnumerator _AnimationPlay()
	{
		yield return null;

		this.ShockWaveFirst.gameObject.SetActive(true);
		// The first ring appears fully opaque at once; only the second one fades in.
		this.ShockWaveFirst.alpha = 1f;
		HOTween.To(this.ShockWaveFirst.transform, 0.4f, new TweenParms().Prop("localScale", Vector3.one * 1.9f).Ease(EaseType.EaseOutQuint));
		
		yield return new WaitForSeconds(0.05f);

		this.ShockWaveSecond.gameObject.SetActive(true);
		this.ShockWaveSecond.ChangeAlpha(1f, 0.05f);
		HOTween.To(this.ShockWaveSecond.transform, 0.4f, new TweenParms().Prop("localScale", Vector3.one * 1.9f).Ease(EaseType.EaseOutQuint));
		
		// The fades start 0.15s in, while both 0.4s scale tweens are still running, and the
		// coroutine ends without waiting for them.
		yield return new WaitForSeconds(0.1f);

		this.ShockWaveFirst.ChangeAlpha(0f, 0.5f);
		this.ShockWaveSecond.ChangeAlpha(0f, 0.5f);
	}
}
