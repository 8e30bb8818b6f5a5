/*
 * Page that hosts the limit-break cutscene and its result step. InitAsync hides the result screen
 * and gives the shared awakening section data to the animation panel before the base init runs.
 * StartScene switches the background music and starts the animation, whose completion shows the
 * result screen. Tapping the result opens the evolved hero's details. Closing them returns to the
 * base-hero selection page and passes the evolved hero to the scene parameter's callback.
 */
using System;
using Beltelio.Scene;
using Beltelio;
using Niku.Models.Data;

public class LimitBreakHeroAnimationPageScene : AwakingAnimationPageSceneRoot {
    /// <summary>
    /// 限界突破絆進化パネル
    /// </summary>
    [UnityEngine.SerializeField]
    private LimitBreakAnimationPanel limitBreakAnimationPanel;

    [UnityEngine.SerializeField]
    private UnityEngine.GameObject resultScreen;

    public int dummyMaterialCount = 5;

    public override string pageCode
    {
        get { return "-"; }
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
        get { return "限界突破"; }
    }

    public override bool isEnableTouchEffect
    {
        // Touch effects are enabled only after the animation has revealed the result screen.
        get { return resultScreen.activeSelf; }
    }

    public override void InitAsync(Action onComplete)
    {
        resultScreen.SetActive(false);
        limitBreakAnimationPanel.SetKizunaEvolutionData(SceneRoot.sectionDataManager.heroAwakeSectionData);
        base.InitAsync(onComplete);
    }

    public override void TermAsync(Action onComplete)
    {
        //webview で来たときはここで通常BGMを流す。
        SoundManagerUI.Instance.PlayBGM(BgmId.BGM_13, SoundManagerUI.CrossFadeTypes.SameTime, 0.5f);
        base.TermAsync(onComplete);
    }

    public override void StartScene()
    {
        base.StartScene();
        SoundManagerUI.Instance.PlayBGM(BgmId.BGM_23, SoundManagerUI.CrossFadeTypes.SameTime, 0.5f);
        limitBreakAnimationPanel.StartAnimation(OnCompleteAnimation);
    }

    private void OnCompleteAnimation() {
        resultScreen.SetActive(true);
    }

    public void OnClickResult()
    {
        PlayerHeroData afterAwakingPlayerHeroData = SceneRoot.sectionDataManager.heroAwakeSectionData.afterAwakePlayerHeroData;
        HeroDetailPageScene.Show(afterAwakingPlayerHeroData, HeroDetailPageMode.PlayerHero, () =>
        {
            // 進化後の超人ステータス画面最初へ戻る
            SceneRoot.sceneManager.currentPageScene.BackPageSceneTo<AwakingBaseHeroSelectPageScene>();
            // Runs after navigating back, passing the evolved hero to the onAfterAwaking callback
            // of the scene parameters.
            sceneParam.onAfterAwaking.Call(afterAwakingPlayerHeroData);
        });
    }
}
