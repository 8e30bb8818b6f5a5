/*
 * Page that plays the awakening animation for the hero in the shared awake section data and then
 * shows a result screen. InitAsync hides the result screen and hands the section data to the
 * panel. StartScene switches the music and starts the animation, and the animation's completion
 * callback reveals the result screen. Tapping the result opens the awakened hero's details.
 */
using System;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;


/// <summary>
/// 覚醒演出
/// </summary>
public class AwakingHeroAnimationPageScene : AwakingAnimationPageSceneRoot
{
    [SerializeField]
    private AwakingAnimationPanel awakingAnimationPanel;
    [SerializeField]
    private GameObject resultScreen;

    public override string pageCode {
        get {
            return "kks-a003";
        }
    }

    public override System.Type defaultGroupScene {
        get {
            return typeof(HeroGroupScene);
        }
    }

    public override System.Type defaultTransitionSource {
        get {
            return typeof(AwakingHeroPageScene);
        }
    }

    public override bool isShowCommonScene {
        get {
            return false;
        }
    }

    public override string pageTitle {
        get {
            return "覚醒";
        }
    }

    /// <summary>
    /// Touch effects are enabled once the result screen is visible, which happens when the
    /// animation completes.
    /// </summary>
    public override bool isEnableTouchEffect {
        get {
            return resultScreen.activeSelf;
        }
    }

    public override void InitAsync(Action onComplete)
    {
        resultScreen.SetActive(false);
        awakingAnimationPanel.SetHeroAwakeSectionData(sectionDataManager.heroAwakeSectionData);
        base.InitAsync(onComplete);
    }

    public override void TermAsync(Action onComplete)
    {
        // Switches the background music when the page ends, replacing the track that StartScene
        // started.
        Singleton<SoundManagerUI>.Instance.PlayBGM(BgmId.BGM_13);
        base.TermAsync(onComplete);
    }

    public override void StartScene()
    {
        base.StartScene();
        Singleton<SoundManagerUI>.Instance.PlayBGM(BgmId.BGM_17);
        awakingAnimationPanel.StartAnimation(new Action(OnCompleteAnimation));
    }

    private void OnCompleteAnimation()
    {
        resultScreen.SetActive(true);
    }

    public void OnClickResult()
    {
        PlayerHeroData data = sectionDataManager.heroAwakeSectionData.afterAwakePlayerHeroData;

        // When the detail page runs its callback, navigation first goes back to the base hero
        // select page, and then onAfterAwaking receives the awakened hero.
        HeroDetailPageScene.Show (data, HeroDetailPageMode.PlayerHero, () =>
        {
            sceneManager.currentPageScene.BackPageSceneTo <AwakingBaseHeroSelectPageScene>();
            this.sceneParam.onAfterAwaking.Call (data);;
        }, false, false);
    }
}
