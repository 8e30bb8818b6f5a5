/*
 * Animates the experience slider from a hero's state before training to its state after training.
 * The bar fills once for each level gained, and a level-up effect plays after each fill.
 * SetHeroTrainSectionData must run before PlayAnimation. It stores both snapshots, clones the
 * before snapshot into a working copy whose level rises as each fill ends, and resets the slider.
 * StopAnimation clears the playing flag and completes the running fill tween, so the coroutine
 * skips the remaining level-ups and snaps the slider to the final value.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;
using Niku.Models.Data;
using Beltelio.Scene;

public class TrainingExpAnimation : BaseScript
{
	[SerializeField]
	private TrainingExpSlider animateExpSlider;

	[SerializeField]
	private TrainingBaseHeroAnimation trainingBaseHeroAnimation;

	private PlayerHeroData beforePlayerHeroData = PlayerHeroData.Null;

	private PlayerHeroData currentPlayerHeroData = PlayerHeroData.Null;

	private PlayerHeroData afterPlayerHeroData = PlayerHeroData.Null;

	private bool isPlaying;

	private Tweener oneLevelUpAnimationTweener;

	public void SetHeroTrainSectionData(HeroTrainSectionData heroTrainSectionData)
	{
		SetPlayerHeroData(heroTrainSectionData.basePlayerHeroData,
			heroTrainSectionData.afterTrainPlayerHeroData);
	}

	private void SetPlayerHeroData(
		PlayerHeroData beforePlayerHeroData,
		PlayerHeroData afterPlayerHeroData)
	{
		this.beforePlayerHeroData = beforePlayerHeroData;
		this.afterPlayerHeroData = afterPlayerHeroData;
		// Only this clone is mutated, so beforePlayerHeroData stays unchanged for InitAnimation.
		currentPlayerHeroData = beforePlayerHeroData.GetCloneHeroData();

		InitAnimation();
	}

	public void InitAnimation()
	{
		animateExpSlider.SetProgress(beforePlayerHeroData,
			beforePlayerHeroData.expProgress);
	}

	public IEnumerator PlayAnimation(LevelUpAnimation levelUpAnimation)
	{
		isPlaying = true;

		yield return new WaitForSeconds(0.5f);
		
		// For example, going from level 3 to level 5 runs two full fills and two level-up effects,
		// then tweens to the final partial progress.
		while (isPlaying && currentPlayerHeroData.level < afterPlayerHeroData.level)
		{
			SoundManagerUI.Instance.PlayLoopSE(SeId.SE_84);
			
			yield return StartCoroutine(OneLevelUpAnimation());
			
			SoundManagerUI.Instance.StopLoopSE();

			// StopAnimation may have been called during the fill, so this is checked again; after
			// a stop the effect is skipped and the loop ends.
			if (isPlaying)
			{
				SoundManagerUI.Instance.PlaySE(SeId.SE_98);
				StartCoroutine(trainingBaseHeroAnimation.PlayBumpupAnimation());

				levelUpAnimation.gameObject.SetActive(true);
				
				yield return StartCoroutine(levelUpAnimation.PlayAnimation());
				
				levelUpAnimation.gameObject.SetActive(false);
			}
		}

		if (isPlaying)
		{
			Tweener tweener = animateExpSlider.TweenProgressTo(afterPlayerHeroData, afterPlayerHeroData.expProgress);
			SoundManagerUI.Instance.PlayLoopSE(SeId.SE_84);

			yield return StartCoroutine(tweener.WaitForCompletion());
			
			SoundManagerUI.Instance.StopLoopSE();
		}
		else
		{
			// After a stop the bar jumps straight to the final value, with no tween and no sound.
			animateExpSlider.SetProgress(afterPlayerHeroData,
				afterPlayerHeroData.expProgress);
		}
	}

	public void StopAnimation()
	{
		isPlaying = false;

		// The tween is only completed while it is still running on the slider; completing it lets
		// OneLevelUpAnimation finish its wait.
		if (oneLevelUpAnimationTweener != null &&
		    oneLevelUpAnimationTweener.IsTweening(animateExpSlider))
		{
			oneLevelUpAnimationTweener.Complete();
		}
	}

	private IEnumerator OneLevelUpAnimation()
	{
		oneLevelUpAnimationTweener = animateExpSlider.TweenProgressTo(currentPlayerHeroData, 1.0f);

		yield return StartCoroutine(oneLevelUpAnimationTweener.WaitForCompletion());
		
		// The working copy's level is raised and the bar is emptied, so the next fill starts from
		// the left.
		currentPlayerHeroData.level++;
		animateExpSlider.progress = 0.0f;
	}
}
