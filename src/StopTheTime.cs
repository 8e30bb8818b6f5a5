/*
 * Plays a clock effect each time the object is enabled. After one frame the clock appears with its
 * animation and a looping sound for 0.6 seconds; a second later the minute hand jumps, with a
 * one-shot sound. A second after that, the clock grows to three times its size while fading out
 * over 0.5 seconds.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class StopTheTime : MonoBehaviour
{
	#region Fields

	[SerializeField]
	private UIWidget clock;

	[SerializeField]
	private GameObject minuteHand;

	private bool isLoopSEPlaying;

	#endregion

	#region Unity Methods

	private void OnEnable()
	{
		AnimationPlay();
	}

	private void OnDisable()
	{
		// The flag is set only during the 0.6 second loop, so disabling the object then stops the
		// loop sound, and disabling it later leaves the sound alone.
		if (isLoopSEPlaying)
		{
			SoundManagerUI.Instance.StopLoopSE();
			isLoopSEPlaying = false;
		}
	}

	#endregion

	#region Public Methods

	private void AnimationPlay()
	{
		clock.gameObject.SetActive(false);
		clock.gameObject.transform.localScale = Vector3.one;
		clock.alpha = 1;
		minuteHand.transform.localEulerAngles = Vector3.zero;
		StartCoroutine(coRouteAnimation());
	}

	#endregion

	#region Private Methods

	private IEnumerator coRouteAnimation()
	{
		yield return null;

		clock.gameObject.SetActive(true);
		clock.gameObject.GetComponent<Animation>().Play();
		SoundManagerUI.Instance.PlayLoopSE(SeId.SE_120);
		isLoopSEPlaying = true;
		yield return new WaitForSeconds(0.6f);

		SoundManagerUI.Instance.StopLoopSE();
		isLoopSEPlaying = false;
		yield return new WaitForSeconds(1f);

		// The angle is set in one step, not tweened.
		minuteHand.transform.localEulerAngles = new Vector3(0, 0, -1710);
		SoundManagerUI.Instance.PlaySE(SeId.SE_120);
		yield return new WaitForSeconds(1f);

		HOTween.To(clock.gameObject.transform, 0.5f, new TweenParms().
			Prop("localScale", Vector3.one * 3).
			Ease(EaseType.EaseOutCubic));

		HOTween.To(clock, 0.5f, new TweenParms().
			Prop("alpha", 0f).
			Ease(EaseType.Linear));
	}

	#endregion
}
