/*
 * Pops the letters M, A and X in turn, starting each letter's scale tween delayBetweenLetters
 * apart. Each letter gets a watcher coroutine that waits on a shared count of scale-up
 * notifications before it shakes that letter. The main coroutine ends once three shake callbacks
 * have arrived and delayBeforeFinish has passed. The counters are shared, so matching is by order
 * and not by which letter notified.
 */
using System.Collections;

using UnityEngine;

class KizunaMaxShowMaxAnimation : AbstractAnimatedObject
{
	[SerializeField] GameObject letterM;
	[SerializeField] GameObject letterA;
	[SerializeField] GameObject letterX;
	[SerializeField] float shakeTime = 0.1f;
	[SerializeField] float delayBetweenLetters = 0.05f;
	[SerializeField] float delayBeforeFinish = 0.1f;

	/// <summary>
	/// Both counters only grow during playback and return to zero in ResetForward.
	/// </summary>
	int numberOfScaleUpFinished = 0;
	int numberOfShakeFinished = 0;

	protected override IEnumerator AnimateForwardCoroutineImplementation() {
		letterM.GetComponent<TweenScale>().enabled = true;
		StartCoroutine(WaitToStartShake(letterM.GetComponent<MotionObject>(), 1));

		yield return new WaitForSeconds(delayBetweenLetters);

		letterA.GetComponent<TweenScale>().enabled = true;
		StartCoroutine(WaitToStartShake(letterA.GetComponent<MotionObject>(), 2));

		yield return new WaitForSeconds(delayBetweenLetters);

		letterX.GetComponent<TweenScale>().enabled = true;
		StartCoroutine(WaitToStartShake(letterX.GetComponent<MotionObject>(), 3));

		// Three shake callbacks are needed, one from each watcher.
		while(numberOfShakeFinished < 3){
			yield return null;
		}
		yield return new WaitForSeconds(delayBeforeFinish);
	}

	/// <summary>
	/// The watcher with orderOfPlay 3 shakes only after the third notification, whichever letter
	/// sent it; with a count of 1, only the M watcher, which has order 1, proceeds.
	/// </summary>
	protected IEnumerator WaitToStartShake(MotionObject mo, int orderOfPlay) {
		while(numberOfScaleUpFinished < orderOfPlay) {
			yield return null;
		}
		SoundManagerUI.Instance.PlaySE(SeId.SE_86);
		mo.Shake(20f, () => { numberOfShakeFinished++; }, shakeTime);
	}

	public void NotifyScaleUpFinished() {
		numberOfScaleUpFinished++;
	}

	protected override IEnumerator AnimateReverseCoroutineImplementation()	{
		yield break;
	}

	protected override void ResetForward() {
		numberOfShakeFinished = 0;
		numberOfScaleUpFinished = 0;
		letterM.GetComponent<TweenScale>().ResetToBeginning();
		letterA.GetComponent<TweenScale>().ResetToBeginning();
		letterX.GetComponent<TweenScale>().ResetToBeginning();
		letterM.GetComponent<TweenScale>().enabled = false;
		letterA.GetComponent<TweenScale>().enabled = false;
		letterX.GetComponent<TweenScale>().enabled = false;
	}

	protected override void ResetReverse()	{
	}

	protected override void SkipForward() {
		// A count of 3 releases every watcher still waiting, so each one shakes its letter.
		numberOfScaleUpFinished = 3;
		letterM.transform.localScale = letterM.GetComponent<TweenScale>().to;
		letterA.transform.localScale = letterA.GetComponent<TweenScale>().to;
		letterX.transform.localScale = letterX.GetComponent<TweenScale>().to;
		letterM.GetComponent<TweenScale>().enabled = false;
		letterA.GetComponent<TweenScale>().enabled = false;
		letterX.GetComponent<TweenScale>().enabled = false;
	}
	protected override void SkipReverse()	{
	}
}
