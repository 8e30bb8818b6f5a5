/*
 * Runs the post-battle result pages one after another, then leaves the result scene. Awake wires
 * each page's onFinishPage back to this scene, and InitAsync hides every page and gives it the
 * battle data. StartScene starts the first page that needs showing. Each finished page calls
 * OnFinishPage, which advances the index until no page is left, and FinishGameResult then picks
 * the next scene.
 */
#region Using Directives

using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

using Niku.Models.Data;

#endregion

public class GameResultPageScene : PageSceneRoot
{
    public override string pageCode {
        get {
            return "clr-a001";
        }
    }

    public override Type defaultGroupScene {
        get {
            return typeof(GameGroupScene);
        }
    }

    public override Type defaultTransitionSource {
        get {
            return typeof(GamePageScene);
        }
    }

    public override bool isShowCommonScene {
        get {
            return false;
        }
    }

    [SerializeField]
    private List<AbstractGameResultPage> gameResultPageList;

    private BattleSectionData battleSectionData;

    private int nextPageIndex;

    public override void Awake()
    {
        base.Awake();

        // とりあえずここでリストから消す。
        if (!TutorialManager.instance.isTutorialCompleted) {
            // Before the tutorial is completed, the hero-exp page is taken out of the list
            // entirely rather than skipped later.
            gameResultPageList.RemoveAll((AbstractGameResultPage aPage) => aPage.GetType() == typeof(HeroExpGameResultPage));
        }

        gameResultPageList.ForEach((AbstractGameResultPage aPage) => aPage.onFinishPage = OnFinishPage);
    }

    public override void InitAsync(Action onComplete)
    {
        battleSectionData = sectionDataManager.battleSectionData;

        foreach (AbstractGameResultPage aPage in gameResultPageList) {
            // Pages begin hidden and receive the battle data before the base initialisation
            // reports completion.
            aPage.gameObject.SetActive(false);
            aPage.SetBattleSectionData(battleSectionData);
        }

        base.InitAsync(onComplete);
    }

    public override void StartScene()
    {
        base.StartScene();

        // Starting at -1 lets the first ToNextPage increment land on index 0.
        nextPageIndex = -1;
        StartCoroutine(WaitForEndOfFrameAndCall(() => ToNextPage(), 1));
    }

    private void ToNextPage(AbstractGameResultPage currentPage = null)
    {
        nextPageIndex++;

        // 表示する必要のないページは飛ばす。
        while (nextPageIndex < gameResultPageList.Count && !gameResultPageList[nextPageIndex].isNeedToShow) {
            nextPageIndex++;
        }

        if (nextPageIndex < gameResultPageList.Count) {
            gameResultPageList[nextPageIndex].StartPage();
            return;
        }

        // ここまで来たら全ページ終了。
        FinishGameResult();
    }

    public void OnFinishPage(AbstractGameResultPage gameResultPage)
    {
        ToNextPage(gameResultPage);
    }

    public void FinishGameResult()
    {
        // 協力バトルでのホスト以外
        if (battleSectionData.isMultiMode && !battleSectionData.isHost) {
            // A non-host player in multiplayer returns straight to MyPage and skips the
            // stage-clear story.
            sceneManager.ChangeGroupSceneWithSlideFade<MyPageGroupScene>();
        } else {
            // ストーリーがあれば再生。
            int stageId = battleSectionData.stageData.id;
            // Leaving the scene is deferred to the story callback, so any clear story for this
            // stage plays first.
            StoryManager.instance.PlayStoryIfNeeded(stageId, StoryData.StageTiming.OnStageClear, () => ToNextPageScene());
        }
    }

    private void ToNextPageScene()
    {
        // A completed tutorial uses the shared post-battle transition; otherwise the player is
        // sent to MyPage with a black-out.
        if (TutorialManager.instance.isTutorialCompleted) {

            // 仕様上ここの遷移を共通化
            BattleEndSceneChangeHelper.ChangeScene(transAnim : true);

        } else {
            sceneManager.ChangeGroupSceneWithBlackOut<MyPageGroupScene>();
        }
    }
}
