/*
 * Runs the training result sequence. It first plays the material and silhouette intro, then the
 * result text chosen by the train status and the experience animation. If the flags set from the
 * section data call for them, the tag-skill cutin and the kizuna-max celebration follow, and
 * OnComplete fires last. The collider is enabled only in the phases that react to taps.
 * OnScreenTap disables it and acts on the current state: it ends the kizuna wait, skips the intro,
 * or stops the exp animation.
 */
using System;
using System.Collections.Generic;
using System.Collections;


using UnityEngine;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Holoville.HOTween;

public class TrainingAnimationPanel : Beltelio.Scene.BaseScript
{
	[SerializeField] float lastLoopAnimationDelay = 3;
	[SerializeField] float delayBetweenLightSweep = 0.3f;

	
	/// <summary>
	/// A default instance so the field is not null before SetHeroTrainSectionData runs.
	/// </summary>
	HeroTrainSectionData heroTrainSectionData = new HeroTrainSectionData();
	TrainResponse.Status trainResult = TrainResponse.Status.Super;

	[SerializeField] TrainingBaseHeroAnimation trainingBaseHeroAnimation;
	[SerializeField] TrainingMaterialIconAnimation trainingMaterialIconAnimation;
	[SerializeField] TrainingSilhouetteAnimation trainingSilhouetteAnimation;
	[SerializeField] List<TrainingTextAnimation> successTextAnimations;
	[SerializeField] TrainingExpAnimation trainingExpAnimation;
	[SerializeField] LevelUpAnimation levelUpAnimation;
	[SerializeField] TagSkillGetAnimation tagSkillGetAnimation;
	[SerializeField] AbstractAnimatedObject kizunaMaxAnimation;
	[SerializeField] AbstractAnimatedObject kizunaMaxLightSweep;
	[SerializeField] AbstractAnimatedObject kizunaPaperShower;

	bool isLevelup = false;
	bool isLearnedTagSpecial = false;
	bool isKizunaMax = false;
	bool IsOnMaterialIconAndSilhouetteAnimation = false;
	bool IsMaterialIconAndSilhouetteAnimationSkipped = false;
	public System.Action OnComplete { get; set; }

	bool isWaitingForTapAfterKizunaMask = false;



	public override void Awake() {
		base.Awake();
		// When BaseScene.isLoaded is false, playback starts in Awake with whatever data the fields
		// already hold.
		if (!BaseScene.isLoaded) {
			StartCoroutine (PlayAnimation ());
		}
	}

	public override void Format ()
	{
		base.Format ();
		// Clearing the skip flag makes the next PlayAnimation run the intro again.
		IsMaterialIconAndSilhouetteAnimationSkipped = false;
		trainingExpAnimation.gameObject.SetActive (false);
		tagSkillGetAnimation.gameObject.SetActive (false);
	}

	public void SetHeroTrainSectionData(HeroTrainSectionData heroTrainSectionData) {
		this.heroTrainSectionData = heroTrainSectionData;


		trainResult = this.heroTrainSectionData.trainResponse.statusEnum;
		isLevelup = this.heroTrainSectionData.isLevelup;
		isLearnedTagSpecial = this.heroTrainSectionData.isLearnedTagSpecial;
		var baseHeroData = heroTrainSectionData.basePlayerHeroData;
		var playerHeroData = baseHeroData.heroData;
		int kizunaGrow = heroTrainSectionData.totalEarnKizuna;
		// With a max of 99, a current kizuna of 95 and a gain of 6, the total is 101, which is at
		// least 99, so the flag is true. A hero already at 99, or a gain of 0, gives false.
		isKizunaMax = playerHeroData.maxKizuna == 99 && 
						baseHeroData.kizuna < 99 &&
						kizunaGrow > 0 &&
						baseHeroData.kizuna + kizunaGrow >= 99;

		SetAssetBundle();
	}

	public void OnScreenTap() {		
		// Disabling the collider first limits each phase to one tap until that phase enables it
		// again.
		GetComponent<Collider>().enabled = false;

		if (isWaitingForTapAfterKizunaMask) {
			isWaitingForTapAfterKizunaMask = false;
		}else if (IsOnMaterialIconAndSilhouetteAnimation) {
			IsOnMaterialIconAndSilhouetteAnimation = false;
			IsMaterialIconAndSilhouetteAnimationSkipped = true;


			// The string form is used because the coroutine was started by name, and only such
			// coroutines stop this way. PlayAnimation is then restarted with the skip flag set, so
			// it begins at the result text.
			StopCoroutine ("MaterialIconAndSilhouetteAnimationCo");

			trainingMaterialIconAnimation.SkipAnimation();
			trainingMaterialIconAnimation.gameObject.SetActive (false);

			trainingSilhouetteAnimation.SkipAnimation ();
			trainingSilhouetteAnimation.gameObject.SetActive (false);

			StartCoroutine (PlayAnimation ());
		} else {
			trainingExpAnimation.StopAnimation();
		}
	}

	void SetAssetBundle() {
		trainingBaseHeroAnimation.SetHeroTrainSectionData(heroTrainSectionData);
		trainingExpAnimation.SetHeroTrainSectionData(heroTrainSectionData);
		TagSpecialData tagSpecialData = heroTrainSectionData.afterTrainPlayerHeroData.tagSpecialData;
		tagSkillGetAnimation.SetHeroTagSpecialData (tagSpecialData);
	}


	public IEnumerator PlayAnimation() {
		if (!IsMaterialIconAndSilhouetteAnimationSkipped) {
			GetComponent<Collider>().enabled = true;
			yield return StartCoroutine ("MaterialIconAndSilhouetteAnimationCo");
			GetComponent<Collider>().enabled = false;
		}

		// For example, a status value of 2 selects successTextAnimations[1].
		TrainingTextAnimation trainingTextAnimation = successTextAnimations [(int)trainResult - 1];//trainResult Value start from 1
		trainingTextAnimation.gameObject.SetActive (true);
		yield return StartCoroutine (trainingTextAnimation.PlayAnimation ());
		trainingTextAnimation.gameObject.SetActive (false);



		GetComponent<Collider>().enabled = true;
		trainingExpAnimation.gameObject.SetActive (true);
		// The level-up animation is passed so the exp animation can play it.
		yield return StartCoroutine (trainingExpAnimation.PlayAnimation (levelUpAnimation));
		GetComponent<Collider>().enabled = false;

		if (isLearnedTagSpecial) {
			tagSkillGetAnimation.gameObject.SetActive (true);
			yield return StartCoroutine (tagSkillGetAnimation.PlayAnimation (TagSkillGetAnimation.EndTransitionStyle.TrainingAnimationPage));
			tagSkillGetAnimation.gameObject.SetActive (false);
		}

		trainingExpAnimation.gameObject.SetActive (false);
		yield return YieldInstructionCache.WaitForEndOfFrame;
		

		if (isKizunaMax) {
			yield return new WaitForSeconds(0.3f);
			kizunaMaxAnimation.gameObject.SetActive(true);
			yield return StartCoroutine(kizunaMaxAnimation.AnimateForwardCoroutine());
			kizunaMaxLightSweep.gameObject.SetActive(true);
			// The sweep loop runs alongside this one while the tap flag stays set.
			StartCoroutine(LastLoopAnimation());

			GetComponent<Collider>().enabled = true;
			isWaitingForTapAfterKizunaMask = true;
			// Cleared only by OnScreenTap.
			while(isWaitingForTapAfterKizunaMask) {
				yield return null;
			}
			GetComponent<Collider>().enabled = false;

			// The paper shower is skipped to its end and then reset to the start.
			kizunaPaperShower.Skip();
			kizunaPaperShower.Reset();

			kizunaMaxLightSweep.gameObject.SetActive(false);
			kizunaMaxAnimation.gameObject.SetActive(false);
		}

		if (OnComplete != null) {
			OnComplete.Call ();
		}
	}

	IEnumerator MaterialIconAndSilhouetteAnimationCo() {
		// While this flag is true, a tap skips the intro; the 0.8 s wait comes before the
		// silhouette appears.
		IsOnMaterialIconAndSilhouetteAnimation = true;
		yield return new WaitForSeconds(0.8f);

		trainingSilhouetteAnimation.gameObject.SetActive(true);
		yield return StartCoroutine (trainingSilhouetteAnimation.PlayAnimation (trainResult));
		trainingSilhouetteAnimation.gameObject.SetActive(false);
		IsOnMaterialIconAndSilhouetteAnimation = false;
	}

	IEnumerator LastLoopAnimation() {
		// The flag is checked only at the top. A cycle under way when the tap arrives still
		// finishes: three sweeps and two lastLoopAnimationDelay waits, at least 6 s with the
		// default of 3.
		while(isWaitingForTapAfterKizunaMask) {

			yield return new WaitForSeconds(lastLoopAnimationDelay);
			yield return StartCoroutine(kizunaMaxLightSweep.AnimateForwardCoroutine());
			yield return YieldInstructionCache.WaitForEndOfFrame;
			yield return StartCoroutine(kizunaMaxLightSweep.AnimateForwardCoroutine());

			yield return new WaitForSeconds(lastLoopAnimationDelay);
			yield return StartCoroutine(kizunaMaxLightSweep.AnimateForwardCoroutine());
		}

	}
}
