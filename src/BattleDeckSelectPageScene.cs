/*
 * Lets the player pick which regular deck to take into battle with the helper held in the battle
 * section data, then starts the quest. InitAsyncExecute waits for the page container to build its
 * pages, pairs each page's BattleDeckPanel with a deck and the helper, and turns to the player's
 * current deck. OnChangePage keeps the start button's pulse and mask in line with the panel on
 * screen. Pressing start runs duplicate, limit and stamina checks before StartBattle calls quest
 * init and then quest start and moves to the game scene. Leaving the page sends a changed deck
 * choice to the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Niku.Models.Data;
using Niku.Service;
using UnityEngine;
using Valtetec.Service;

/// <summary>
/// バトルデッキ選択ページシーン.
/// </summary>
public class BattleDeckSelectPageScene : PageSceneRoot
{
    [SerializeField]
    private QuestStageNamePanel questStageNamePanel = null;

    [SerializeField]
    private PageContainer pageContainer = null;

    [SerializeField]
    private WikiQuestButton wikiButton = null;

    [SerializeField]
    private DeckRestoreButton deckRestoreButton = null;

    [SerializeField]
    private GameObject startButtonMask = null;

    [SerializeField]
    private AnimationCurve startButtonAnimCurve = null;

    /// <summary>
    /// Pulsing scale tween on the start button background, built lazily by OnChangePage and reused
    /// across page changes until Format kills it.
    /// </summary>
    private Tweener tweener = null;

    public override string pageCode
    {
        get { return "dck-a001"; }
    }

    public override Type defaultGroupScene
    {
        get { return typeof(BattleGroupScene); }
    }

    public override Type defaultTransitionSource
    {
        get { return typeof(HelperSelectPageScene); }
    }

    public override string pageTitle
    {
        get { return "チーム選択"; }
    }

    /// <summary>
    /// デッキ（バトル）リスト.
    /// </summary>
    private List<BattleDeckPanel> battleDeckPanelList = new List<BattleDeckPanel>();

    /// <summary>
    /// プレイヤー超人データリスト.
    /// </summary>
    private List<PlayerHeroData> playerHeroDataList = new List<PlayerHeroData>();

    /// <summary>
    /// The container's current page index indexes the panel list directly, so this is valid only
    /// after InitAsyncExecute has filled the list.
    /// </summary>
    private BattleDeckPanel currentBattleDeckPanel
    {
        get { return this.battleDeckPanelList[this.pageContainer.currentPageIndex]; }
    }

    private QuestClearDeckApiManager questClearDeckApiManager
    {
        get { return QuestClearDeckApiManager.instance; }
    }

    private static BattleSectionData battleSectionData
    {
        get { return sectionDataManager.battleSectionData; }
    }

    private PlayerQuestData playerQuestData
    {
        get { return SectionDataManager.instance.battleSectionData.playerQuestData; }
    }

    public override void Format()
    {
        base.Format();

        // Killing and nulling the tween makes the next OnChangePage build a fresh one.
        HOTween.Kill(this.tweener);
        this.tweener = null;
    }

    public override void StartScene()
    {
        base.StartScene();

        // This first call sets up the button for the initial page; later page flicks reach
        // OnChangePage through the handler registered below.
        this.OnChangePage();

        this.pageContainer.onChangePage += (targetIndex, arg2) => { this.OnChangePage(); };
    }

    public override void InitAsync(Action onComplete)
    {
        base.StartCoroutine(this.InitAsyncExecute(onComplete));
    }

    public override void TermAsync(Action onComplete)
    {
        // If the deck on screen differs from the player's current deck, the choice is sent to the
        // server and base termination waits for the response; otherwise termination goes ahead at
        // once.
        int currentDeckId = this.currentBattleDeckPanel.deckData.deckId;
        if (currentDeckId != playerDataManager.playerData.currentDeckID)
        {
            DeckServiceGenerated.New().DeckSelect(
                currentDeckId,
                (response) =>
                {
                    base.TermAsync(onComplete);
                });
        }
        else
        {
            base.TermAsync(onComplete);
        }
    }

    private void OnChangePage()
    {
        // The tween scales the parent of the mask object from 1 to 1.05 over one second along the
        // inspector curve. autoKillOnComplete is off so that a finished tween can be restarted
        // later.
        if (this.tweener == null)
        {
            var startButtonBG = this.startButtonMask.transform.parent;
            startButtonBG.localScale = Vector3.one;

            this.tweener = HOTween.To(
                startButtonBG,
                1f,
                new TweenParms()
                    .Prop("localScale", new Vector3(1.05f, 1.05f, 1.05f))
                    .Ease(this.startButtonAnimCurve));

            this.tweener.autoKillOnComplete = false;
        }

        if (this.currentBattleDeckPanel.isMeAsHelperAndHasSameHero)
        {
            // Setting the loop count to the loops already done plus one lets the current pulse
            // finish and then stop, while the mask covers the start button for a deck that repeats
            // the helper's hero.
            this.tweener.loops = this.tweener.completedLoops + 1;
            this.startButtonMask.SetActive(true);
        }
        else
        {
            // -1 loops endlessly; a tween that has already completed is rewound to position 0 and
            // played again.
            this.tweener.loops = -1;

            if (this.tweener.isComplete)
            {
                this.tweener.GoToAndPlay(0);
            }

            this.startButtonMask.SetActive(false);
        }
    }

    private IEnumerator InitAsyncExecute(Action onComplete)
    {
        this.deckRestoreButton.UpdateRestoreDeckButton(battleSectionData);

        this.questStageNamePanel.SetStageData(battleSectionData.stageData);
        // Panels can only be collected once the container has created its pages, so the coroutine
        // waits here first.
        yield return base.StartCoroutine(this.pageContainer.WaitForGeneratePageComplete());

        this.battleDeckPanelList.Clear();

        var pageList = this.pageContainer.pageList;
        for (int i = 0; i < pageList.Count; i++)
        {
            battleDeckPanelList.Add(pageList[i].GetComponent<BattleDeckPanel>());
        }

        yield return YieldInstructionCache.WaitForEndOfFrame;
        var playerDeckDataList = PlayerRegularDeckData.GetPlayerDeckDataList();
        PlayerHelperData helperData = battleSectionData.playerHelperData;
        for (int i = 0; i < this.battleDeckPanelList.Count; i++)
        {
            // In looping mode the page list has an extra leading page, so page i shows deck i-1
            // wrapped by the deck count. For example, with 3 decks page 1 shows deck 0 and page 4
            // shows (4-1) mod 3 = deck 0. Without looping, page i shows deck i.
            int dataIndex =
                this.pageContainer.IsFlickableLoop
                    ? (i - 1).CustomModulo(playerDeckDataList.Count)
                    : i;

            var aBattleDeckPanel = this.battleDeckPanelList[i];
            // Every panel gets the same helper, so each BattleDeckData can tell whether its own
            // deck repeats the helper's hero.
            var aBattleDeckData = new BattleDeckData(
                playerDeckDataList[dataIndex],
                helperData);

            aBattleDeckPanel.SetBattleDeckData(aBattleDeckData, dataIndex);
        }

        // 選択状態をセット
        var currentDeckIndex = PlayerRegularDeckData.currentDeckIndex;
        // The +1 matches the leading-page offset used above, so the page for the player's current
        // deck is selected, without animation.
        var actualDeckPanelIndex = this.pageContainer.IsFlickableLoop
            ? currentDeckIndex + 1
            : currentDeckIndex;
        this.pageContainer.SetCurrentPage(this.battleDeckPanelList[actualDeckPanelIndex].gameObject, false);
        this.wikiButton.ShowWikiQuestButtonIfNeeded();

        // Base initialisation, and with it onComplete, runs only after the panels are filled and
        // the page is selected.
        base.InitAsync(onComplete);
    }

    public override void SlideIn(Action onComplete)
    {
        // Sliding in follows the navigation direction, while sliding out always goes right.
        Vector3 anyDirection = this.isForward ? Vector3.right : Vector3.left;
        this.SlideIn(onComplete, anyDirection);
    }

    public override void SlideOut(Action onComplete)
    {
        this.SlideOut(onComplete, Vector3.right);
    }

    /// <summary>
    /// ロード時に必要なバトルデッキデータを作成する.
    /// </summary>
    /// <returns>バトルデッキデータ.</returns>
    private PlayerDeckData GetPlayerDeckData()
    {
        // Copies the shown deck's id and each of its hero ids, in list order, into a new
        // PlayerDeckData; it also replaces playerHeroDataList with the shown deck's heroes.
        var playerDeckData = new PlayerDeckData();

        playerDeckData.id = this.currentBattleDeckPanel.deckData.deckId;

        this.playerHeroDataList = this.currentBattleDeckPanel.deckData.playerHeroList;

        for (int i = 0; i < this.playerHeroDataList.Count; i++)
        {
            playerDeckData.playerHeroIds.Add(this.playerHeroDataList[i].id);
        }

        return playerDeckData;
    }

    private void StartBattle()
    {
        // A full hero box shows its alert and stops the start here, before logging or any server
        // call.
        if (HeroBoxMaxAlertHelper.ShowHeroBoxMaxAlert())
        {
            return;
        }

        this.InitLog();

        int playerDeckId = this.currentBattleDeckPanel.deckData.deckId;
        int stageId = battleSectionData.stageData.id;
        long helperPlayerHeroID = battleSectionData.playerHelperData.leaderPlayerHero.id;

        bool isReturnMatch = battleSectionData.isReturnMatch;
        // Quest init sends the shown deck, the stage, the id of the helper's leader hero and the
        // return-match flag. Only in its response does the code log the deck, load enemy attack
        // data and call quest start with the section's quest hash, so the two requests always run
        // in that order.
        QuestServiceGenerated.New().QuestInit(
            playerDeckId,
            stageId,
            helperPlayerHeroID,
            isReturnMatch,
            (initResponse) =>
            {
                // Trace.
                string heroList = string.Empty;
                this.playerHeroDataList = this.currentBattleDeckPanel.deckData.playerHeroList;
                for (int i = 0; i < this.playerHeroDataList.Count; i++)
                {
                    // Builds the trace line from hero ids; for example, heroes 10 and 20 give
                    // "HeroList:10, 20, " with a trailing separator.
                    heroList = heroList + this.playerHeroDataList[i].heroId + ", ";
                }

                BattleLogger.WriteLog("HeroList:" + heroList);

                MasterDataManager.LoadEnemyAttackData();
                string questHash = battleSectionData.questHash;
                QuestServiceGenerated.New().QuestStart(
                    questHash,
                    (startResponse) =>
                    {
                        // After quest start responds, cached clear-deck data, the stored battle
                        // data and the helper response cache are reset and the battle data saved,
                        // all before the change to the game scene.
                        this.questClearDeckApiManager.Clear();
                        battleSectionData.ClearBattleData();
                        battleSectionData.SaveBattleData();

                        HelperCacheManager.instance.ClearHelpersResponseCache();

                        if (Config.isDebug)
                        {
                            BattleDebug.ClearDebugMode();
                        }
                        // ゲーム画面に直接遷移.
                        sceneManager.ChangeGroupSceneWithWhiteOutWithLoading<GameGroupScene>(null);
                        SoundManagerUI.Instance.StopBGM();
                    });
            });
    }

    #region UGUIコールバック.

    /// <summary>
    /// バトルスタートボタン押下時.
    /// </summary>
    public void OnClickBattleStartButton()
    {
        Debug.Log(this.name + "#OnClickBattleStartButton -in-");

        // A deck that repeats the helper's hero is refused with a warning, and nothing is stored
        // or cleared.
        if (this.currentBattleDeckPanel.isMeAsHelperAndHasSameHero)
        {
            MessageWindowScene.Open(
                    "警告",
                    "デッキで使用している超人と、\nフレンド使用超人が重複しています。\nデッキを変更するか、\nフレンド使用超人を変更してください。",
                    new Button.Params("OK", null));

            return;
        }

        // Resume data is cleared and the previous player data and chosen deck are stored before
        // any check runs.
        BattleSectionData.ClearBattleResumeData(); // 出撃ボタンをおしたら復帰データを掃除する

        battleSectionData.beforePlayerData = playerDataManager.playerData;
        battleSectionData.battleDeckData = this.currentBattleDeckPanel.deckData;

        // The limit check runs first and the stamina check only in its callback. The stamina
        // needed comes from the stage and depends on multi mode, and StartBattle runs only when
        // the stamina check calls back.
        BattleLimitCheckHelper.CheckLimit(battleSectionData.battleDeckData, battleSectionData.stageData, () =>
        {
            BattleStaminaCheckHelper.CheckStamina(battleSectionData.playerStageData.GetActualConsumeStamina(battleSectionData.isMultiMode), this.StartBattle);
        });
    }

    /// <summary>
    /// 編成リンクボタン押下.
    /// </summary>
    public void OnClickOrganization()
    {
        // The shown deck is made the current deck on the server before the deck edit page opens.
        DeckServiceGenerated.New().DeckSelect(
            this.currentBattleDeckPanel.deckData.deckId,
            (response) =>
            {
                SceneManager.Instance.currentPageScene.ChangePageSceneWithSlideFade<EditDeckSelectPageScene>(null);
            });
    }

    /// <summary>
    /// 復帰リンクボタン押下.
    /// </summary>
    public void OnClickRestoreDeck()
    {
        this.deckRestoreButton.MoveRestoreDeckPage(this.currentBattleDeckPanel.deckData.deckId);
    }

    public void OnClickWiki()
    {
        string wikiURL = string.Empty;
        WikiLinkData wikiData = null;

        StageData currentStageData = battleSectionData.stageData;
        var playerQuestData = this.playerQuestData;
        var questID = playerQuestData.questId;
        // The lookup by stage and quest runs twice, once to test and once to read. Without a link
        // the URL stays empty, and the wiki still opens with the quest category and the stage.
        if (WikiLinkData.GetWikiLinkByStageID(currentStageData.id, questID) != null)
        {
            wikiData = WikiLinkData.GetWikiLinkByStageID(currentStageData.id, questID);
            wikiURL = wikiData.url;
        }

        var wikiQuestCategory = battleSectionData.playerQuestData.questData.category;
        LinkHelper.OpenWiki(null, false, true, wikiURL, true, wikiQuestCategory, currentStageData);
    }

    #endregion

    /// <summary>
    /// ログの初期化.
    /// </summary>
    private void InitLog()
    {
        // Battle logging starts in solo mode, tagged with the player code, app version and master
        // data version.
        BattleLogger.InitLogger(
            ApplicationLogic.instance.playerCode,
            BattleLogMode.Solo,
            Config.versionInt,
            ApplicationLogic.instance.masterDataVersion);
    }
}
