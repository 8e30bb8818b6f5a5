/*
 * Result page that animates experience gained by the user's heroes in up to three stages:
 * experience bars, stat increases, then tag skill acquisitions. PlayAnimation starts ExpUpExecute.
 * Each stage coroutine sets currentPanelState, starts the per-item animations, waits, and calls
 * NextAnimation. NextAnimation moves ExpUp to ExpUpDisplayed, StatUp to StatUpDisplayed and
 * TagSkill to TagSkillDisplayed. A "Displayed" state waits for another NextAnimation call, made
 * here by SkipAnimation, before the next stage starts. The later stages are left out when no hero
 * levelled up or none gained a tag skill.
 */
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Beltelio;
using Niku.Service;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class HeroExpGameResultPage : AbstractGameResultPage
{
	/// <summary>
	/// NextAnimation switches on this value. The wait loops in ExpUpExecute and StatUpExecute also
	/// test it, so a skip that changes the state ends the running loop.
	/// </summary>
	PanelState currentPanelState;
	
	[SerializeField]
	List<GameResultHeroListItem> heroListItems;
	[SerializeField]
	TagSkillGetAnimation tagSkillGetAnimationObject;

	enum PanelState
	{
		ExpUp,
		ExpUpDisplayed,
		StatUp,
		StatUpDisplayed,
		TagSkill,
		TagSkillDisplayed,
	}

	/// <summary>
	/// ユーザー武将にレベルアップした武将がいるか
	/// </summary>
	bool isExistLevelUpHero {
		get {
			// Compares each deck hero's level before the battle with the same hero id in the clear
			// response, or in the tutorial clear response while the tutorial is incomplete. A hero
			// absent from the response counts as unchanged.
			if(TutorialManager.instance.isTutorialCompleted) {
				return battleSectionData.battleDeckData.playerHeroList.Exists(
					beforeHero => battleSectionData.questClearResponse.playerDeckHeros.Exists(
						afterHero => beforeHero.id == afterHero.id && beforeHero.level != afterHero.level)
				);
			} else {
				return battleSectionData.battleDeckData.playerHeroList.Exists(
					beforeHero => battleSectionData.tutorialClearResponse.playerDeckHeros.Exists(
						afterHero => beforeHero.id == afterHero.id && beforeHero.level != afterHero.level)
				);
			}
		}
	}

	public override void SetBattleSectionData(BattleSectionData battleSectionData)
	{
		base.SetBattleSectionData(battleSectionData);

        List<PlayerHeroData> heroData = null;
        int heroCount = 0;
		if(!battleSectionData.isMultiMode) {
            heroData = battleSectionData.battleDeckData.playerHeroList;
            // In solo mode the first three items stay active whatever the deck size, since only
            // items from index 3 on are hidden below. In co-op mode only heroes whose real owner
            // is the user are collected.
            heroCount = 3;
		} else {
            heroData = new List<PlayerHeroData>();
            CoopDeck coopDeck = battleSectionData.battleDeckData as CoopDeck;
                foreach(CoopHero coopHero in coopDeck.coopHeroList) {
                if(coopHero.realOwnerBattlePlayer.isSelf) {
                    heroData.Add(coopHero.playerHeroData);
                }
            }
            heroCount = heroData.Count;
		}

        for(int i = 0; i < heroData.Count; i++) {
            // Items are taken by hero index, so there must be at least as many items as heroes.
            var aHeroListItem = heroListItems[i];
			PlayerHeroData beforePlayerHeroData = heroData[i];
			// The after data is found by hero id. When no match exists, the before data is passed
			// twice, so the item shows no change.
			PlayerHeroData afterPlayerHeroData = (
                TutorialManager.instance.isTutorialCompleted ?
					battleSectionData.questClearResponse.playerDeckHeros.Find(m => { return m.id == beforePlayerHeroData.id; }) :
					battleSectionData.tutorialClearResponse.playerDeckHeros.Find(m => { return m.id == beforePlayerHeroData.id; })
			);
			aHeroListItem.SetData(beforePlayerHeroData, afterPlayerHeroData != null ? afterPlayerHeroData : beforePlayerHeroData);
        }

        for(int i = heroCount; i < heroListItems.Count; i++) {
            heroListItems[i].gameObject.SetActive(false);
        }
    }

	protected override void PlayAnimation()
	{
		GetComponent<Collider>().enabled = true;
		isAnimating = true;
		StartCoroutine(ExpUpExecute());
	}

	IEnumerator ExpUpExecute()
	{
		Debug.Log(name+"#ExpUpExecute -in-");

		// Waits one frame, then abandons the sequence if the animating flag was cleared in the
		// meantime.
		yield return YieldInstructionCache.WaitForEndOfFrame;
		if(!isAnimating) yield break;

		currentPanelState = PanelState.ExpUp;

		foreach(var aHeroListItem in heroListItems) {
			if(aHeroListItem.gameObject.activeSelf) {
				StartCoroutine(aHeroListItem.StartExpUpAnimation());
			}
		}

		// The looping sound covers the whole bar animation and is stopped before NextAnimation
		// runs.
		Singleton<SoundManagerUI>.Instance.PlayLoopSE(SeId.SE_84);
        // The loop ends when no item is still animating, when animating is turned off, or when a
        // skip has changed the state.
        while (isPlayingExpBarAnimation && isAnimating && (currentPanelState == PanelState.ExpUp))
        {
            yield return YieldInstructionCache.WaitForEndOfFrame;
        }
        Singleton<SoundManagerUI>.Instance.StopLoopSE();

		NextAnimation();
	}

	IEnumerator StatUpExecute()
    {
		Debug.Log(name+"#StatUpExecute -in-");

		currentPanelState = PanelState.StatUp;

		foreach(var aHeroListItem in heroListItems) {
			if(aHeroListItem.gameObject.activeSelf) {
				StartCoroutine(aHeroListItem.StartStatUpAnimation());
			}
		}

		while (isPlayingExpBarAnimation && isAnimating && (currentPanelState == PanelState.StatUp)) {
            yield return YieldInstructionCache.WaitForEndOfFrame;
        }
		NextAnimation();
	}

	/// <summary>
	/// Heroes are handled one at a time. A hero that gained a tag skill first plays the shared
	/// overlay with its tag data, and the overlay is hidden again afterwards. Then the item's own
	/// animation plays if it is active in the hierarchy, and a 0.3 second gap follows every item.
	/// No state check happens here, so a skip only sets TagSkillDisplayed, and the final
	/// NextAnimation call then finishes.
	/// </summary>
	IEnumerator GetTagSkillExecute()
	{
		Debug.Log(name+"#GetTagSkillExecute -in-");
		
		currentPanelState = PanelState.TagSkill;

		foreach(var aHeroListItem in heroListItems) {
			if(aHeroListItem.gameObject.activeSelf && aHeroListItem.isGetTagSkill) {
				tagSkillGetAnimationObject.gameObject.SetActive(true);
				tagSkillGetAnimationObject.SetHeroTagSpecialData(aHeroListItem.afterPlayerHeroData.tagSpecialData);
				yield return StartCoroutine(tagSkillGetAnimationObject.PlayAnimation(TagSkillGetAnimation.EndTransitionStyle.GameResultPage));
				tagSkillGetAnimationObject.gameObject.SetActive(false);
			}

			if(aHeroListItem.gameObject.activeInHierarchy) {
				yield return StartCoroutine(aHeroListItem.StartGetTagSkillAnimation());
			}
			yield return new WaitForSeconds(0.3f);
		}

		NextAnimation();
	}

	protected override void FinishAnimation()
	{
		isAnimating = false;
	}

	void NextAnimation(bool isSkip = false)
	{
		switch (currentPanelState) {
			case PanelState.ExpUp:
				heroListItems.ForEach((aItem) => {aItem.FinishExpUpAnimation();});
				// For example, with no level-ups the state jumps straight to TagSkillDisplayed and
				// finishes, so the stat and tag stages never run.
				if(!isExistLevelUpHero) {
					currentPanelState = PanelState.TagSkillDisplayed;
					FinishAnimation();
				} else {
					currentPanelState = PanelState.ExpUpDisplayed;
				}
				break;
			case PanelState.ExpUpDisplayed:
				StartCoroutine(StatUpExecute());
				break;
			case PanelState.StatUp:
				// Ends the item animations with the same call used for the experience stage. If no
				// item, visible or not, has a tag skill, the sequence finishes here.
				heroListItems.ForEach((aItem) => {aItem.FinishExpUpAnimation();});
				if(!heroListItems.Exists(hero => hero.isGetTagSkill)) {
					currentPanelState = PanelState.TagSkillDisplayed;
					FinishAnimation();
				} else {
					currentPanelState = PanelState.StatUpDisplayed;
				}
				break;
			case PanelState.StatUpDisplayed:
				StartCoroutine(GetTagSkillExecute());
				break;
			case PanelState.TagSkill:
				currentPanelState = PanelState.TagSkillDisplayed;
				break;
			case PanelState.TagSkillDisplayed:
				FinishAnimation();
				break;
		}
	}

	protected override void SkipAnimation()
	{
		NextAnimation(isSkip: true);
	}

	//ExpUp
    bool isPlayingExpBarAnimation
    {
        get {
			bool isPlaying = heroListItems.Find((aItem) => {
				return aItem.isPlayingAnimation;
			}) != null;
            return isPlaying;
        }
	}
}
