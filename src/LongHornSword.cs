/*
 * Grows and retracts a horn object. Init collapses the horn to zero height at full alpha and hides
 * every sprite. StartAnimationPlay waits a frame, shows sprite 0, grows the horn with an overshoot
 * over 0.18 s, then after 0.2 s swaps to sprite 1. EndAniamtionPlay swaps back to sprite 0,
 * collapses the horn's height and fades it out. HornSprite needs at least two entries.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class LongHornSword : global::Beltelio.Scene.BaseScript {

	[SerializeField]
	ColorObject Horn;

	[SerializeField]
	GameObject[] HornSprite;

	// Use this for initialization
	public override void Init () {
		Horn.gameObject.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
		Horn.alpha = 1.0f;
		foreach(GameObject Sprite in HornSprite)
		{
			Sprite.SetActive(false);
		}
	}

	public IEnumerator StartAnimationPlay()
	{
		yield return null;
		Init();
		HornSprite[0].SetActive(true);
		HOTween.To(Horn.transform, 0.18f, new TweenParms().Prop("localScale", 
		                                                        new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBack));
		yield return new WaitForSeconds(0.2f);

		HornSprite[1].SetActive(true);
		HornSprite[0].SetActive(false);

	}

	/// <summary>
	/// 消滅
	/// </summary>
	public IEnumerator EndAniamtionPlay()
	{
		yield return null;

		HornSprite[0].SetActive(true);
		HornSprite[1].SetActive(false);
		HOTween.To(Horn.transform, 0.1f, new TweenParms().Prop("localScale", 
		                                                       new Vector3(1f, 0f, 1f)).Ease(EaseType.EaseInOutQuad));
		yield return new WaitForSeconds(0.05f);
		// The fade starts halfway through the 0.1 s collapse, so the horn vanishes as it flattens.
		Horn.ChangeAlpha(0.0f, 0.05f);
		yield return new WaitForSeconds(0.05f);
	}
}
