/*
 * Runs a forward-only reveal that is driven partly by outside notifications. It enables the scale
 * tween and waits until NotifyScaleUpFinished sets the first flag. It then plays a sound, starts a
 * shake, and runs the child effect to completion. Finally it waits for the shake callback and a
 * short delay.
 */
using System.Collections;

using UnityEngine;

class KizunaMaxShowKizunaAnimation : AbstractAnimatedObject
{
	[SerializeField] TweenScale scaleUp;
	[SerializeField] MotionObject shake;
	[SerializeField] AbstractAnimatedObject expandAfterEffect;
	[SerializeField] float shakeDuration = 0.1f;
	[SerializeField] float delayBeforeFinish = 0.1f;

	/// <summary>
	/// Set by NotifyScaleUpFinished and by the shake callback; ResetForward and SkipForward clear
	/// both so a replay waits again.
	/// </summary>
	bool isScaleUpFinished;
	bool isShakeFinished;

	protected override IEnumerator AnimateForwardCoroutineImplementation() {
		scaleUp.enabled = true;
		
		while(!isScaleUpFinished) {
			yield return null;
		}

		SoundManagerUI.Instance.PlaySE(SeId.SE_86);
		shake.Shake(20f, () => {isShakeFinished = true; }, shakeDuration);

		expandAfterEffect.gameObject.SetActive(true);

		yield return StartCoroutine(expandAfterEffect.AnimateForwardCoroutine());

		expandAfterEffect.gameObject.SetActive(false);
		
		// The shake can outlast the child effect, so its callback is awaited separately.
		while(!isShakeFinished) {
			yield return null;
		}

		yield return new WaitForSeconds(delayBeforeFinish);
	}

	public void NotifyScaleUpFinished() {
		isScaleUpFinished = true;
	}

	protected override IEnumerator AnimateReverseCoroutineImplementation() {
		yield break;
	}



	protected override void ResetForward() {
		isScaleUpFinished = false;
		isShakeFinished = false;
		scaleUp.ResetToBeginning();
		scaleUp.enabled = false;
		expandAfterEffect.Reset();
	}

	protected override void ResetReverse() {
	}

	protected override void SkipForward() {
		isScaleUpFinished = false;
		isShakeFinished = false;

		scaleUp.enabled = false;
		expandAfterEffect.Skip();
		// The tween is disabled, so the end scale is written directly from its target.
		transform.localScale = scaleUp.to;
	}

	protected override void SkipReverse() {
	}
}
