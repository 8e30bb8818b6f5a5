/*
 * Plays a quick bump on the base hero. The hero texture and a white mask are loaded from the same
 * hero image, and the mask starts invisible. The bump has two steps. First, hero and mask shrink
 * to 0.8 while the mask fades up to 0.8 alpha over 0.1 s. Then the hero springs back to full size
 * while the mask grows to 1.4 and fades out.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

using Holoville.HOTween;

public class TrainingBaseHeroAnimation : Beltelio.Scene.BaseScript
{
	[SerializeField] UITexture heroTexture;
	[SerializeField] UIWidget heroBaseWidget;
	[SerializeField] UITexture whiteMaskTexture;
	[SerializeField] UIWidget whiteMaskBaseWidget;

	public void SetHeroTrainSectionData (HeroTrainSectionData heroTrainSectionData)
	{
		var selectedPlayerHeroDataList = heroTrainSectionData.selectedHeroDataList;
		int heroID = heroTrainSectionData.basePlayerHeroData.heroId;

		heroTexture.SetHeroFullTexture (heroID);
		whiteMaskTexture.SetHeroFullTexture (heroID);
		// The mask stays hidden until a bump fades it in.
		whiteMaskBaseWidget.alpha = 0;
	}

	/// <summary>
	/// Restores the start scale and alpha so repeated bumps begin from the same state.
	/// </summary>
	void InitAnimation()
	{
		heroBaseWidget.transform.localScale = Vector3.one;
		whiteMaskBaseWidget.transform.localScale = Vector3.one;
		whiteMaskBaseWidget.alpha = 0;
	}

	public IEnumerator PlayBumpupAnimation()
	{
		Debug.Log(name + "#PlayBumpupAnimation -in-");
		InitAnimation();
		yield return YieldInstructionCache.WaitForEndOfFrame;

		float duration1 = 0.1f;
		Tweener tween = HOTween.To(heroBaseWidget.transform, duration1, new TweenParms()
			.Prop("localScale", Vector3.one * 0.8f)
			.Ease(EaseType.Linear));
		HOTween.To(whiteMaskBaseWidget.transform, duration1, new TweenParms()
			.Prop("localScale", Vector3.one * 0.8f)
			.Ease(EaseType.Linear));
		HOTween.To(whiteMaskBaseWidget, duration1, new TweenParms()
			.Prop("alpha", 0.8f)
			.Ease(EaseType.Linear));

		// Only the hero scale tween is awaited; the other two share its 0.1 s length.
		yield return StartCoroutine(tween.WaitForCompletion());

		float duration2 = 0.3f;
		// The hero's return uses duration1, so it settles in 0.1 s while the mask takes 0.3 s. The
		// coroutine ends without waiting for this step.
		HOTween.To(heroBaseWidget.transform, duration1, new TweenParms()
			.Prop("localScale", Vector3.one * 1f)
			.Ease(EaseType.EaseOutBack));
		HOTween.To(whiteMaskBaseWidget.transform, duration2, new TweenParms()
			.Prop("localScale", Vector3.one * 1.4f)
			.Ease(EaseType.EaseOutCubic));
		HOTween.To(whiteMaskBaseWidget, duration2, new TweenParms()
			.Prop("alpha", 0f)
			.Ease(EaseType.EaseOutCubic));

	}
}
