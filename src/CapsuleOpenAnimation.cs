/*
 * Plays a capsule-opening sequence. The closed capsule squashes and springs back, then it is
 * swapped for a separate cap and bottom that slide apart while the shine plays, the hero icon
 * fades in and the base widget fades out. InitAnimation resets every piece to the closed state,
 * and SetOpen jumps straight to the opened end state with no tweens or sound. On enable, the reset
 * and playback start by themselves unless BaseScene.isLoaded is true.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio;
using UnityEngine;

public class CapsuleOpenAnimation : MonoBehaviour
{
	[SerializeField]
	private GameObject capsuleClose;

	[SerializeField]
	private GameObject capsuleCap;

	[SerializeField]
	private GameObject capsuleBottom;

	[SerializeField]
	private ParticleSystem shine;

	[SerializeField]
	private PlayerHeroIcon playerHeroIcon;

	[SerializeField]
	private UIWidget capsuleBaseWidget;

	private void OnEnable()
	{
		// When the scene reports that it is loaded, enabling does nothing, and playback is left to
		// explicit InitAnimation and PlayAnimation calls.
		if (!BaseScene.isLoaded)
		{
			InitAnimation();
			PlayAnimation();
		}
	}

	public void InitAnimation()
	{
		capsuleBaseWidget.gameObject.SetActive(true);
		capsuleBaseWidget.alpha = 1f;
		capsuleClose.SetActive(true);
		capsuleClose.transform.localScale = Vector3.one;
		capsuleCap.SetActive(false);
		capsuleCap.transform.localPosition = Vector3.zero;
		capsuleBottom.SetActive(false);
		capsuleBottom.transform.localPosition = Vector3.zero;
		playerHeroIcon.widget.alpha = 0f;
		shine.gameObject.SetActive(false);
		// Clear removes leftover particles, so a replay starts without shine from the previous
		// run.
		shine.Clear();
	}

	public void PlayAnimation()
	{
		StartCoroutine(PlayAnimationCo());
	}

	public void SetOpen()
	{
		capsuleClose.SetActive(false);
		capsuleCap.SetActive(true);
		capsuleBottom.SetActive(true);
		shine.gameObject.SetActive(true);
		playerHeroIcon.widget.alpha = 1f;
		capsuleBaseWidget.alpha = 0f;
	}

	private IEnumerator PlayAnimationCo()
	{
		// Waits one frame before the first tween.
		yield return null;
		capsuleBaseWidget.gameObject.SetActive(true);
		capsuleClose.SetActive(true);
		// The capsule squashes to 40% height over 0.1 s, then to 35% over 0.05 s, then back to
		// full height over 0.1 s. Each wait matches its tween so the steps run in sequence, for
		// 0.25 s in total.
		HOTween.To(capsuleClose.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(1f, 0.4f, 1f)).Ease(EaseType.EaseOutCubic));
		yield return new WaitForSeconds(0.1f);
		HOTween.To(capsuleClose.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 0.35f, 1f)).Ease(EaseType.Linear));
		yield return new WaitForSeconds(0.05f);
		HOTween.To(capsuleClose.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear));
		yield return new WaitForSeconds(0.1f);
		capsuleClose.SetActive(false);
		capsuleCap.SetActive(true);
		capsuleBottom.SetActive(true);
		shine.gameObject.SetActive(true);
		shine.Play();
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_91, 1f);
		HOTween.To(capsuleCap.transform, 0.15f, new TweenParms().Prop("localPosition", new Vector3(0f, 20f, 0f)).Ease(EaseType.Linear));
		HOTween.To(capsuleBottom.transform, 0.15f, new TweenParms().Prop("localPosition", new Vector3(0f, -20f, 0f)).Ease(EaseType.Linear));
		HOTween.To(playerHeroIcon.widget, 0.15f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.Linear));
		HOTween.To(capsuleBaseWidget, 0.15f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.Linear));
		// This 0.1 s wait is shorter than the 0.15 s tweens, so the second sound plays while the
		// cap and bottom are still moving apart.
		yield return new WaitForSeconds(0.1f);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_92, 1f);
	}
}
