/*
 * Runs the co-op waiting room. It shows the player list, lets the host reorder it and start, and
 * moves everyone into the battle scene. The page subscribes to session events when it opens and
 * unsubscribes when it leaves. Opening a hero detail (a long press) keeps both the subscriptions
 * and the session alive. Starting the game takes two steps: the host's InitQuest leads to
 * OnQuestInitialized, which preloads asset bundles. The host then calls StartGame only when the
 * preload has finished and the players-ready event has arrived. Guests call ReadyToStart after
 * their own preload. Loading-screen calls go through a flag so that each show is paired with one
 * hide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoopRoomPageScene : PageSceneRoot
{
    [SerializeField]
    private CoopPlayerSortController sortController;
    [SerializeField]
    private UIButton startButton;
    [SerializeField]
    private RoomPasswordPanel roomPasswordPanel;

    public static int debugNumber = 0;
    /// <summary>
    /// Cleared when the battle asset preload finishes; one of the gates checked in CheckGameStart.
    /// </summary>
    private bool waitAssetBundlePreloadComplete = true;
    /// <summary>
    /// Second gate for the host, cleared by the players-ready event. Guests start it as false
    /// because they never wait for that event.
    /// </summary>
    private bool waitCoopPlayersReady = true;

    private UIWidget[] startButtonWidgets;
    private UITweener startButtonAnimation;
    private ButtonAnimationSwitch startButtonAnimationSwitch;

    private bool isStarted = false;
    /// <summary>
    /// Stops StartGame from being sent twice before OnGameStarted replies.
    /// </summary>
    private bool isCallingApi = false;
    /// <summary>
    /// Set by a hero long press. While set, re-entering the page does not register callbacks again,
    /// and leaving the page keeps the session.
    /// </summary>
    private bool isShowingHeroDetail = false;
    private bool isShowingLoadingScreen;
    /// <summary>
    /// A guest's way to end the wait for the host's data early. OnPlayerLeft runs it if the host
    /// leaves before syncing.
    /// </summary>
    private Action onStopSync = null;
    private bool isHostLeaveWindow;

    public override string pageCode { get { return "srm-a001"; } }

    public override Type defaultGroupScene
    {
        get { return typeof(BattleGroupScene); }
    }

    public override Type defaultTransitionSource
    {
        get { return typeof(CoopRoomListPageScene); }
    }

    public override string pageTitle
    {
        get { return "参加者募集"; }
    }

    public override bool isShowFooterMenu
    {
        get { return false; }
    }

    public override bool isUnloadUnusedAssets
    {
        get { return false; }
    }

    private BattleSectionData battleSectionData
    {
        get { return SceneRoot.sectionDataManager.battleSectionData; }
    }

    private bool isRoomHost
    {
        get { return battleSectionData.isHost; }
    }

    /// <summary>
    /// Set once the host has left or the connection dropped. It blocks the host's StartGame and
    /// stops a second disconnect dialog.
    /// </summary>
    bool _disconnectedFlag = false;

    /// <summary>
    /// Turns the start button on or off, greys its widgets, and makes its animation follow the
    /// button's state.
    /// </summary>
    bool enableJoinButton
    {
        set
        {
            startButton.isEnabled = value;

            startButtonWidgets.ForEach(aWidget => aWidget.color = value ? Color.white : Color.gray);
            startButtonAnimation.enabled = startButton.isEnabled;
            startButtonAnimationSwitch.enabled = startButton.isEnabled;
            startButtonAnimation.ResetToBeginning();
        }
    }

    /// <summary>
    /// Gives the sort controller its order callback before any list is shown, and caches the start
    /// button's components for enableJoinButton.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        sortController.InitParameters(OnChangeSortOrder);
        startButtonWidgets = startButton.gameObject.GetComponentsInChildren<UIWidget>();
        startButtonAnimation = startButton.GetComponent<UITweener>();
        startButtonAnimationSwitch = startButton.GetComponent<ButtonAnimationSwitch>();
    }

    /// <summary>
    /// Only the host sees the start button. A guest first waits for the host's room data before
    /// drawing the list and finishing init.
    /// </summary>
    public override void InitAsync(Action onComplete)
    {
        isStarted = false;
        _disconnectedFlag = false;
        waitAssetBundlePreloadComplete = true;
        waitCoopPlayersReady = isRoomHost;

        startButton.gameObject.SetActive(isRoomHost);

        if (!isShowingHeroDetail)
        {
            isShowingLoadingScreen = false;
            RegisterCallbacks();
            sortController.isDragged = false;
        }
        isShowingHeroDetail = false;

        // Takes the session's current players as the battle's co-op players.
        battleSectionData.coopPlayers = battleSectionData.coopSession.playerDeck.battlePlayers;
        roomPasswordPanel.UpdateDisplay(battleSectionData.useRoomTagID, battleSectionData.roomTagID);

        BattleSerifEffectManager.Reset();

        onStopSync = null;

        if (!isRoomHost)
        {
            onStopSync = () =>
                {
                    StopAllCoroutines();
                    UpdateDisplay();
                    base.InitAsync(onComplete);
                };

            StartCoroutine(Co_WaitUntilSyncedFromHost(() =>
                {
                    UpdateDisplay();
                    base.InitAsync(onComplete);
                }));
        }
        else
        {
            UpdateDisplay();
            base.InitAsync(onComplete);
        }
    }

    /// <summary>
    /// Yields at least one frame. It ends when the room data is synced or the local player is no
    /// longer in the room.
    /// </summary>
    private IEnumerator Co_WaitUntilSyncedFromHost(Action onComplete)
    {
        SafeShowLoading();

        do
            yield return null;
        while (!battleSectionData.coopSession.isSyncRoomCustomProperties && battleSectionData.coopSession.IsInRoom);

        SafeHideLoading();

        onComplete.Call();
    }

    private void UpdateDisplay()
    {
        sortController.InitListPositions();
        RefreshCoopPlayerList();
    }

    public override void StartScene()
    {
        base.StartScene();
        isCallingApi = false;
    }

    /// <summary>
    /// After the slide-in, a synced room whose host has gone shows the disconnect dialog instead of
    /// the host-left one.
    /// </summary>
    public override void SlideIn(Action onComplete)
    {
        base.SlideIn(() =>
            {
                onComplete.Call();
                if (battleSectionData.coopSession.isSyncRoomCustomProperties)
                {
                    CheckHostAvailability(true);
                }
            });
    }

    public override void TermAsync(Action onComplete)
    {
        OnTermAsync();
        base.TermAsync(onComplete);
    }

    /// <summary>
    /// Ignored unless this page is current or a hero detail is open. The host closes the room
    /// before everyone leaves it. Leaving from a hero detail jumps straight to the deck-select or
    /// room-list page, because the normal back path would return to the detail.
    /// </summary>
    public override void BackPageScene()
    {
        if (isShowingHeroDetail == false && SceneRoot.sceneManager.currentPageScene != (PageSceneRoot)this)
        {
            return;
        }

        if (battleSectionData.coopSession != null)
        {
            if (isRoomHost)
                battleSectionData.coopSession.CloseRoom();

            battleSectionData.coopSession.LeaveRoom();
        }

        if (isShowingHeroDetail)
        {
            isShowingHeroDetail = false;
            OnTermAsync();
            if (isRoomHost)
            {
                Beltelio.Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<CoopDeckSelectPageScene>();
            }
            else
            {
                Beltelio.Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<CoopRoomListPageScene>();
            }
        }
        else
        {
            UnregisterCallbacks();
            base.BackPageScene();
        }
    }

    private void SafeShowLoading()
    {
        if (isShowingLoadingScreen == false)
        {
            isShowingLoadingScreen = true;
            Beltelio.Singleton<LoadingManager>.Instance.ShowLoading();
        }
    }

    private void SafeHideLoading()
    {
        if (isShowingLoadingScreen)
        {
            isShowingLoadingScreen = false;
            Beltelio.Singleton<LoadingManager>.Instance.HideLoading();
        }
    }

    /// <summary>
    /// A missing session counts the same as an unavailable host.
    /// </summary>
    void CheckHostAvailability(bool isShowDisconnectedError = false)
    {
        if (battleSectionData.coopSession == null || !battleSectionData.coopSession.isHostAvailable)
        {
            if (isShowDisconnectedError)
            {
                OnDisconnected();
            }
            else
            {
                OnHostLeave();
            }
        }
    }

    private void InitLog()
    {
        BattleLogger.InitLogger(ApplicationLogic.instance.playerCode, BattleLogMode.Coop, Config.versionInt, ApplicationLogic.instance.masterDataVersion);
    }

    /// <summary>
    /// The session is destroyed unless the game has started or a hero detail is open. In those
    /// cases it must outlive this page.
    /// </summary>
    void OnTermAsync()
    {
        if (isShowingHeroDetail == false)
        {
            UnregisterCallbacks();
        }

        if (isStarted == false && isShowingHeroDetail == false && SceneRoot.sectionDataManager.battleSectionData.coopSession != null)
        {
            battleSectionData.coopSession.Destroy();
            battleSectionData.coopSession = null;
        }
    }

    void RegisterCallbacks()
    {
        if (battleSectionData.coopSession != null)
        {
            battleSectionData.coopSession.OnPlayerLeftDelegate += OnPlayerLeft;
            battleSectionData.coopSession.OnPlayerJoinedHostDelegate += OnPlayerJoinedForHost;
            battleSectionData.coopSession.OnUpdatePlayerListDelegate += OnUpdatePlayerList;
            battleSectionData.coopSession.OnQuestInitializedDelegate += OnQuestInitialized;
            battleSectionData.coopSession.OnPlayersReadyToStartDelegate += OnPlayersReadyToStart;
            battleSectionData.coopSession.OnQuestStartedDelegate += OnQuestStarted;
            battleSectionData.coopSession.OnGameStartedDelegate += OnGameStarted;
            battleSectionData.coopSession.OnForcedLeaveDelegate += OnDisconnected;
            battleSectionData.coopSession.OnDisconnectedDelegate += OnDisconnected;
            battleSectionData.coopSession.OnChangeOrderEventDelegate += OnRecieveChangeOrder;
        }
    }

    void UnregisterCallbacks()
    {
        if (battleSectionData.coopSession != null)
        {
            battleSectionData.coopSession.OnPlayerLeftDelegate -= OnPlayerLeft;
            battleSectionData.coopSession.OnPlayerJoinedHostDelegate -= OnPlayerJoinedForHost;
            battleSectionData.coopSession.OnUpdatePlayerListDelegate -= OnUpdatePlayerList;
            battleSectionData.coopSession.OnQuestInitializedDelegate -= OnQuestInitialized;
            battleSectionData.coopSession.OnPlayersReadyToStartDelegate -= OnPlayersReadyToStart;
            battleSectionData.coopSession.OnQuestStartedDelegate -= OnQuestStarted;
            battleSectionData.coopSession.OnGameStartedDelegate -= OnGameStarted;
            battleSectionData.coopSession.OnForcedLeaveDelegate -= OnDisconnected;
            battleSectionData.coopSession.OnDisconnectedDelegate -= OnDisconnected;
            battleSectionData.coopSession.OnChangeOrderEventDelegate -= OnRecieveChangeOrder;
        }
    }

    /// <summary>
    /// Only the host's departure matters here. A guest still waiting for sync is let through the
    /// init first, so the page can show the host-left window.
    /// </summary>
    void OnPlayerLeft(CoopPlayer leavingPlayer, CoopPlayer inheritor)
    {
        if (leavingPlayer.isHost == true)
        {
            if (!battleSectionData.coopSession.isSyncRoomCustomProperties)
            {
                onStopSync.Call();
                onStopSync = null;
            }
            OnHostLeave();
        }
    }

    void OnPlayerJoinedForHost(CoopPlayer joiningPlayer)
    {
        // Vibrates once the room reaches four players, if the player has vibration enabled.
        if (isRoomHost && battleSectionData.coopRoomVibrationEnable && battleSectionData.coopSession.playerDeck.battlePlayers.Count == 4)
            Handheld.Vibrate();
    }

    void OnUpdatePlayerList()
    {
        sortController.InitListPositions();
        RefreshCoopPlayerList();
    }

    void OnCoopHeroLongPress()
    {
        isShowingHeroDetail = true;
    }

    /// <summary>
    /// If the player information never arrives, this is treated as the host leaving. For the host,
    /// starting needs at least two players, and a lone host does not keep a loading screen up.
    /// </summary>
    void RefreshCoopPlayerList()
    {
        sortController.RefreshCoopPlayerList(OnCoopHeroLongPress, () =>
            {
                UnregisterCallbacks();
                OnHostLeave();
            });

        if (isRoomHost)
        {
            bool isSinglePlayerRoom = battleSectionData.coopSession.playerDeck.battlePlayers.Count <= 1;
            enableJoinButton = !isSinglePlayerRoom;
            if (isSinglePlayerRoom)
                SafeHideLoading();
        }
    }

    /// <summary>
    /// On success, guests start logging and show loading here, since the host already did this when
    /// pressing start. The start button is locked while assets preload. On failure, the page leaves
    /// the room. A ReturnTop error gets no dialog here; other errors show a dialog that sends the
    /// host to quest select and a guest back.
    /// </summary>
    void OnQuestInitialized(bool isSuccess, Niku.Models.Data.Response.CoopQuestInitResponse initResponse, Niku.Models.Data.ErrorData errorData)
    {
        if (isSuccess)
        {
            Debug.Log(name + "#OnQuestInitialized -in- SUCCESS");
            if (!isRoomHost)
            {
                InitLog();
                SafeShowLoading();
            }

            BattleSectionData.ClearBattleResumeData();
            battleSectionData.SetCoopQuestInitResponse(initResponse);

            AssetBundlePreloader.instance.PreBattleLoad(null, () =>
                {
                    MasterDataManager.LoadEnemyAttackData();
                    Debug.Log(name + "#AssetBundlePreload Finished!");
                    waitAssetBundlePreloadComplete = false;
                    CheckGameStart();
                }, true);

            enableJoinButton = false;
        }
        else
        {
            Debug.LogError(name + "#OnQuestInitialized -in- FAILED");
            UnregisterCallbacks();
            SafeHideLoading();
            
            if (battleSectionData != null && battleSectionData.coopSession != null)
            {
                battleSectionData.coopSession.LeaveRoom();
            }
            
            if (errorData != null && errorData.actionType == Niku.Models.Data.ErrorData.ActionType.ReturnTop)
            {
                return;
            } else {
                Action onClose = () =>
                    {
                        if (battleSectionData.isHost)
                        {
                            this.BackPageSceneTo<QuestSelectPageScene>();
                        }
                        else
                        {
                            BackPageScene();
                        }
                    };

                SystemMessageManager.OpenDialog((errorData != null) ? "エラー" : Localization.Get("connection_error_title"), (errorData != null) ? errorData.message : Localization.Get("connection_error_message"), new Button.Params(Localization.Get("close"), null), null, onClose);
            }
        }
    }

    void OnPlayersReadyToStart()
    {
        Debug.Log(name + "#OnPlayersReadyToStart -in-");
        waitCoopPlayersReady = false;
        CheckGameStart();
    }

    /// <summary>
    /// Runs after the preload and after the players-ready event, so the host sends StartGame only
    /// on the call where both gates are clear. this == null catches a destroyed page whose callback
    /// still fires.
    /// </summary>
    void CheckGameStart()
    {
        if (this == null || battleSectionData.coopSession == null)
            return;

        Debug.Log(name + "#CheckGameStart waitAssetBundlePreloadComplete=" + waitAssetBundlePreloadComplete);
        Debug.Log(name + "#CheckGameStart waitCoopPlayersReady=" + waitCoopPlayersReady);

        // Uses SafeShowLoading so the tracking flag stays paired with the hide calls.
        SafeShowLoading();

        if (isRoomHost)
        {
            if (!_disconnectedFlag && !waitAssetBundlePreloadComplete && !waitCoopPlayersReady)
            {
                Debug.Log(name + "#CheckGameStart -in-");
                if (isCallingApi)
                    return;

                isCallingApi = true;
                battleSectionData.coopSession.StartGame();
            }
        }
        else
            battleSectionData.coopSession.ReadyToStart();
    }

    /// <summary>
    /// Marks the game as started early, so leaving the page does not destroy the session.
    /// </summary>
    void OnQuestStarted()
    {
        Debug.Log(name + "#OnGameStarted -in-");
        isStarted = true;
    }

    /// <summary>
    /// A failed start only clears the API guard and hides loading, leaving the host free to try
    /// again. On success, battle data is built from the session. If the scene manager is busy
    /// loading, the scene change waits for it to finish.
    /// </summary>
    void OnGameStarted(bool isSuccess)
    {
        isCallingApi = false;
        if (isSuccess == false)
        {
            Debug.Log(name + "#OnGameStarted -FAILED-");
            SafeHideLoading();
            return;
        }

        isStarted = true;

        SectionDataManager.instance.battleSectionData.ClearBattleData();

        battleSectionData.beforePlayerData = SceneRoot.playerDataManager.playerData;

        int stageId = battleSectionData.coopSession.roomData.stageId;

        battleSectionData.SetPlayerStageData(Niku.Models.Data.PlayerStageData.GetDataByStageId(stageId));
        battleSectionData.battleDeckData = battleSectionData.coopSession.playerDeck;
        battleSectionData.OnBattleInit();

        if (SceneRoot.sceneManager.isLoading)
        {
            StartCoroutine(DelayedChangeToGameGroupScene());
        }
        else
        {
            SafeHideLoading();
            SceneRoot.sceneManager.ChangeGroupSceneWithWhiteOutWithLoading<GameGroupScene>();
        }

        // A hero detail that is open when the game starts would skip the usual cleanup, so it is
        // done here.
        if (isShowingHeroDetail)
        {
            isShowingHeroDetail = false;
            OnTermAsync();
        }
    }

    IEnumerator DelayedChangeToGameGroupScene()
    {
        while (SceneRoot.sceneManager.isLoading)
            yield return null;

        SafeHideLoading();
        SceneRoot.sceneManager.ChangeGroupSceneWithWhiteOutWithLoading<GameGroupScene>();
    }

    /// <summary>
    /// Receives the host's drag result from the sort controller and sends it to the room.
    /// </summary>
    public void OnChangeSortOrder(List<int> playerOrder)
    {
        battleSectionData.coopSession.SendSortOrderEvent(playerOrder);
    }

    /// <summary>
    /// Plays the order received from the room on this client's list.
    /// </summary>
    void OnRecieveChangeOrder(List<int> playerOrder)
    {
        sortController.SortWithAnimation(playerOrder);
    }

    public void OnClickCancelButton()
    {
        BackPageScene();
    }

    /// <summary>
    /// The limit check runs first; the quest is only initialised from its callback. The session's
    /// deck IDs are passed as a CSV.
    /// </summary>
    public void OnClickStartButton()
    {
        if (isRoomHost)
        {
            InitLog();

            BattleLimitCheckHelper.CheckLimit(battleSectionData.battleDeckData, battleSectionData.stageData, () =>
            {
                int deckId = battleSectionData.battleDeckData.deckId;
                int questStageId = battleSectionData.stageData.id;
                bool isReturnMatch = battleSectionData.isReturnMatch;
                string partnerDeckIdCsv = battleSectionData.coopSession.playerDeck.playersDeckIdsCsv;

                battleSectionData.coopSession.InitQuest(deckId, questStageId, partnerDeckIdCsv, isReturnMatch);
                SafeShowLoading();
            });
        }
    }

    /// <summary>
    /// Only one host-left window is shown at a time; its OK button resets the guard and goes back.
    /// </summary>
    void OnHostLeave()
    {
        _disconnectedFlag = true;

        if (isHostLeaveWindow)
        {
            return;
        }

        isHostLeaveWindow = true;

        SafeHideLoading();

        Action onClickCallback = () =>
            {
                isHostLeaveWindow = false;
                BackPageScene();
            };

        MessageWindowScene.Open("ホストが退室しました", "参加者募集一覧へ戻ります。", new Button.Params("OK"), null, null, onClickCallback, false, false);
    }

    /// <summary>
    /// A host that loses the connection after the game has started goes on into the battle as if
    /// the start succeeded. Otherwise, one dialog is shown; the host and guests see different text.
    /// Pressing OK clears the flag and goes back.
    /// </summary>
    void OnDisconnected()
    {
        if (isRoomHost &&
            isStarted)
        {
            OnGameStarted(true);
            _disconnectedFlag = true;
            return;
        }

        SafeHideLoading();

        if (_disconnectedFlag)
            return;

        _disconnectedFlag = true;

        Action onClickCallback = () =>
            {
                _disconnectedFlag = false;
                BackPageScene();
            };

        MessageWindowScene.Open(isRoomHost ? Localization.Get("connection_error_title") : "通信が切断されました", isRoomHost ? Localization.Get("connection_error_message") : "参加者募集一覧へ戻ります。", new Button.Params("OK"), null, null, onClickCallback, false, false);
    }
}
