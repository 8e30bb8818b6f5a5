/*
 * A caller-driven coroutine. It pops each text in turn from scale 5 to 1 with a sound, 0.1 s
 * apart, and holds for 0.8 s. It then blows the whole group up to scale 3 and fades it out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio;

public class TrainingTextAnimation : Beltelio.Scene.BaseScript
{
	[SerializeField]
	List<GameObject> texts = null;
	
	[SerializeField]
	private ColorObject textsAll = null;

	private void InitAnimation()
	{
		foreach (var t in texts)
		{
			t.SetActive(false);
			t.transform.localScale = Vector3.one * 5f;
		}
		textsAll.gameObject.transform.localScale = Vector3.one;
		textsAll.alpha = 1f;
	}

	public IEnumerator PlayAnimation()
	{
		InitAnimation();
		// Lets the resets take effect before the first text shows.
		yield return YieldInstructionCache.WaitForEndOfFrame;

		foreach(var successText in texts)
		{
			successText.SetActive(true);	
			HOTween.To(successText.transform, 0.15f,
				new TweenParms().Prop("localScale", Vector3.one)
				.Ease(EaseType.EaseOutBack));
			SoundManagerUI.Instance.PlaySE(SeId.SE_79, 0.8f);
			yield return new WaitForSeconds(0.1f);
		}
		
		yield return new WaitForSeconds(0.8f);

		HOTween.To(textsAll.transform, 0.3f,
			new TweenParms().Prop("localScale", Vector3.one*3f)
			.Ease(EaseType.EaseInBack));
		
		yield return new WaitForSeconds(0.1f);
		textsAll.ChangeAlpha(0f, 0.2f);
		// Returns 0.25 s after the blow-up starts, so the 0.2 s fade still has 0.05 s to run.
		yield return new WaitForSeconds(0.15f);
	}
}
