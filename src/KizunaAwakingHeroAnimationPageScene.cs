/*
 * Page that plays the bond awakening sequence and then shows a result screen. InitAsync reads the
 * base hero, awakened hero and materials from the shared awakening section data and feeds both
 * animations before the base init. StartScene switches music and chains the face cut-in animation
 * into the special-move animation, then reveals the result screen. Tapping the result opens the
 * awakened hero's detail page. Its back action returns to the base hero selection and hands the
 * hero to the page's after-awaking callback.
 */
using System;
using Niku.Models.Data;
using Niku.Service;
using Beltelio;
using UnityEngine;

public class KizunaAwakingHeroAnimationPageScene : AwakingAnimationPageSceneRoot
{
    [SerializeField] private KizunaAwakingSpecialMoveAnimation kizunaAwakingSpecialMoveAnimation;
    [SerializeField] private KizunaAwakingFaceCutinAnimation kizunaAwakingFaceCutinAnimation;
    [SerializeField] private GameObject resultScreen;

    public override string pageCode
    {
        get { return "kks-a003"; }
    }

    public override Type defaultGroupScene
    {
        get { return typeof(HeroGroupScene); }
    }

    public override Type defaultTransitionSource
    {
        get { return typeof(AwakingHeroPageScene); }
    }

    public override bool isShowCommonScene
    {
        get { return false; }
    }

    public override string pageTitle
    {
        get { return "絆覚醒"; }
    }

    /// <summary>
    /// Touch effects turn on only once the result screen is shown, which happens after both
    /// animations end.
    /// </summary>
    public override bool isEnableTouchEffect
    {
        get { return resultScreen.activeSelf; }
    }

    public override void InitAsync(Action onComplete)
    {
        // Hidden first so isEnableTouchEffect stays false while the animations play.
        this.resultScreen.SetActive(false);
        HeroAwakeSectionData heroAwakeSectionData = SceneRoot.sectionDataManager.heroAwakeSectionData;
        this.kizunaAwakingFaceCutinAnimation.SetPlayerHeroData(heroAwakeSectionData.basePlayerHeroData, heroAwakeSectionData.selectedHeroMaterialDataList, heroAwakeSectionData.selectedKizunaEvolutionData.materialDataList);        
        this.kizunaAwakingSpecialMoveAnimation.SetPlayerHeroData(heroAwakeSectionData.selectedHeroMaterialDataList, heroAwakeSectionData.afterAwakePlayerHeroData);
        base.InitAsync(onComplete);
    }

    public override void TermAsync(Action onComplete)
    {
        // Leaving the page switches to another BGM track with the same half-second cross-fade used
        // on entry.
        Beltelio.Singleton<SoundManagerUI>.Instance.PlayBGM(BgmId.BGM_13, SoundManagerUI.CrossFadeTypes.SecondarySourceFadeIn, 0.5f, 0);
        base.TermAsync(onComplete);
    }

    public override void StartScene()
    {
        base.StartScene();
        Beltelio.Singleton<SoundManagerUI>.Instance.PlayBGM(BgmId.BGM_21, SoundManagerUI.CrossFadeTypes.SecondarySourceFadeIn, 0.5f, 0);
        this.kizunaAwakingFaceCutinAnimation.StartAnimation(()=> {
            this.kizunaAwakingSpecialMoveAnimation.StartAnimation(() => {
                this.OnCompleteAnimation();
            });
        });
    }

    private void OnCompleteAnimation()
    {
        this.resultScreen.SetActive(true);
    }

    public void OnClickResult()
    {
        PlayerHeroData playerHeroData = SceneRoot.sectionDataManager.heroAwakeSectionData.afterAwakePlayerHeroData;
        // isSetDetailShownFlag false keeps the hero's new mark. Because onBack is set and
        // isFromQuestInfo is false, the detail page's back runs only this callback. The callback
        // navigates to AwakingBaseHeroSelectPageScene and then passes the hero to onAfterAwaking.
        HeroDetailPageScene.Show(playerHeroData, mode: HeroDetailPageMode.PlayerHero, onBack: () =>
        {
            SceneRoot.sceneManager.currentPageScene.BackPageSceneTo<AwakingBaseHeroSelectPageScene>();
            this.sceneParam.onAfterAwaking.Call(playerHeroData);
        }, isSetDetailShownFlag: false, isFromQuestInfo: false);
    }
}
