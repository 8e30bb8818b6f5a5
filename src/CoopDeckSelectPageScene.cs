/*
 * Runs the co-op team selection page: it fills a paged container with one panel per regular deck
 * and tracks the deck on the current page. On "next", it sends the player one of three ways. A
 * host (stage already chosen) creates a room, a player with a room tag browses rooms, and anyone
 * else picks a battle. Room-tag state lives in RoomTagManager and is copied into the battle
 * section data and the toggle, label and lock icon by UpdatePasswordLabel, which both the toggle
 * and the password window go through. Panels can only be collected after the container has
 * generated its pages. Leaving the page commits the shown deck with a deck-select call when it
 * differs from the player's current deck.
 */
using Niku.Models.Data;
using Niku.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoopDeckSelectPageScene : PageSceneRoot
{
    /// <summary>
    /// Passed in through InitWithParam; isLvlMax and isKzn30 are copied into the level and kizuna
    /// limit flags only when isLineBattle is false.
    /// </summary>
    public class SceneParams
    {
        public bool isLineBattle;
        public bool isLvlMax;
        public bool isKzn30;
    }

    [SerializeField]
    private QuestStageNamePanel questStageNamePanel;

    [SerializeField]
    private PageContainer pageContainer;

    [SerializeField]
    private UIToggle matchWordToggle;

    [SerializeField]
    private UILabel passwordLabel;

    [SerializeField]
    private WhiteFlickeringEffect flashingLockSprite;

    [SerializeField]
    private GameObject isHostContainer;

    [SerializeField]
    private GameObject notHostContainer;

    [SerializeField]
    private UIPanel uiPanel;

    [SerializeField]
    private DeckRestoreButton deckRestoreButton;

    private SceneParams sceneParams = new SceneParams();

    /// <summary>
    /// Read by OnMatchWordToggleSwitch: set true in InitAsyncExecute just before
    /// UpdatePasswordLabel assigns the toggle value, and false at the start of TermAsync, so toggle
    /// events outside that window are ignored.
    /// </summary>
    private bool _toggleActive;

    private List<CoopDeckPanel> coopDeckPanelList = new List<CoopDeckPanel>();

    /// <summary>
    /// Picks the slide-out direction; set true only by BackPageScene and reset to false when
    /// InitWithParam receives non-null params.
    /// </summary>
    private bool isBackToBattleMenuPage;

    public override string pageCode => "dck-c001";

    public override Type defaultGroupScene => typeof(BattleGroupScene);

    public override Type defaultTransitionSource => typeof(BattleMenuPageScene);

    public override string pageTitle => "チーム選択";

    /// <summary>
    /// A chosen player stage marks this player as host; it decides which container is shown and, in
    /// OnClickToNextButton, whether a room is created.
    /// </summary>
    private bool isHost => !SceneRoot.sectionDataManager.battleSectionData.playerStageData.isNull;

    /// <summary>
    /// Page indexes and list indexes match because the list is filled in pageList order; valid only
    /// after InitAsyncExecute has collected the panels.
    /// </summary>
    private CoopDeckPanel currentCoopDeckPanel => coopDeckPanelList[pageContainer.currentPageIndex];

    private BattleSectionData battleSectionData => SceneRoot.sectionDataManager.battleSectionData;

    private RoomTagManager roomTagManager => RoomTagManager.instance;

    public override void InitAsync(Action onComplete)
    {
        StartCoroutine(InitAsyncExecute(onComplete));
    }

    private IEnumerator InitAsyncExecute(Action onComplete)
    {
        deckRestoreButton.UpdateRestoreDeckButton(battleSectionData);
        Vector3 localPosition = isHostContainer.transform.localPosition;
        // Caps the host container's y at 110 units below the panel's top edge; with a panel height
        // of 600 the cap is 190, so a y of 250 becomes 190 while 150 is kept.
        localPosition.y = Math.Min(uiPanel.height / 2f - 110f, localPosition.y);
        isHostContainer.transform.localPosition = localPosition;
        isHostContainer.SetActive(isHost);
        notHostContainer.SetActive(!isHost);
        _toggleActive = true;
        UpdatePasswordLabel();
        questStageNamePanel.gameObject.SetActive(!battleSectionData.stageData.isNull);
        questStageNamePanel.SetStageData(SceneRoot.sectionDataManager.battleSectionData.stageData);
        // Panels are read from pageList next, so the pages must be fully generated first.
        yield return StartCoroutine(pageContainer.WaitForGeneratePageComplete());
        coopDeckPanelList.Clear();
        foreach (GameObject pageObj in pageContainer.pageList)
        {
            coopDeckPanelList.Add(pageObj.GetComponent<CoopDeckPanel>());
        }
        yield return YieldInstructionCache.WaitForEndOfFrame;
        List<PlayerDeckData> playerDeckDataList = PlayerRegularDeckData.GetPlayerDeckDataList();
        for (int i = 0; i < coopDeckPanelList.Count; i++)
        {
            // A looping container has one extra page in front, so page i shows deck CustomModulo(i
            // - 1, deck count); page 1 shows deck 0 and page 2 shows deck 1.
            int deckIndex = (pageContainer.IsFlickableLoop ? IntExtensions.CustomModulo(i - 1, playerDeckDataList.Count) : i);
            CoopDeckPanel coopDeckPanel = coopDeckPanelList[i];
            coopDeckPanel.SetDeckData(playerDeckDataList[deckIndex], deckIndex);
        }
        int currentPage = PlayerRegularDeckData.currentDeckIndex;
        // The same one-page offset is applied in the other direction, so with looping on, current
        // deck 0 opens page 1.
        currentPage = (pageContainer.IsFlickableLoop ? (currentPage + 1) : currentPage);
        pageContainer.SetCurrentPage(coopDeckPanelList[currentPage].gameObject, false);
        // Completion is handed to the base only after the deck data and the starting page are set.
        base.InitAsync(onComplete);
    }

    public override void TermAsync(Action onComplete)
    {
        _toggleActive = false;
        int deckId = currentCoopDeckPanel.deckData.deckId;
        // The server is called only when the shown deck differs from the current deck, and the
        // base termination then waits for its callback; otherwise it terminates at once.
        if (deckId != SceneRoot.playerDataManager.playerData.currentDeckID)
        {
            DeckServiceGenerated.New().DeckSelect(deckId, delegate
            {
                base.TermAsync(onComplete);
            });
        }
        else
        {
            base.TermAsync(onComplete);
        }
    }

    public override void InitWithParam(object sceneParams)
    {
        if (sceneParams != null)
        {
            // A non-null argument of another type throws InvalidCastException here; a null
            // argument keeps the previous params and skips base.InitWithParam.
            this.sceneParams = (SceneParams)sceneParams;
            isBackToBattleMenuPage = false;
            base.InitWithParam(sceneParams);
            if (!this.sceneParams.isLineBattle)
            {
                SceneRoot.sectionDataManager.battleSectionData.isLevelLimit = this.sceneParams.isLvlMax;
                SceneRoot.sectionDataManager.battleSectionData.isKizunaLimit = this.sceneParams.isKzn30;
            }
        }
    }

    public override void Format()
    {
        flashingLockSprite.StopFlickeringEffect();
    }

    public override void SlideIn(Action onComplete)
    {
        Vector3 direction = (isForward ? Vector3.right : Vector3.left);
        SlideIn(onComplete, direction);
    }

    public override void SlideOut(Action onComplete)
    {
        Vector3 direction = (isBackToBattleMenuPage ? Vector3.right : Vector3.left);
        SlideOut(onComplete, direction);
    }

    public override void BackPageScene()
    {
        isBackToBattleMenuPage = true;
        base.BackPageScene();
    }

    /// <summary>
    /// Makes the local co-op player as host and asks the service for a session. On success it
    /// stores the host flag and the session and runs onComplete. On failure it only opens an error
    /// dialog and never calls onComplete. Loading is hidden in both cases.
    /// </summary>
    private void CreateRoom(Action onComplete)
    {
        SceneRoot.loadingManager.ShowLoading();
        battleSectionData.myCoopPlayer = SceneRoot.playerDataManager.CreateCoopPlayer(isHost: true);
        // Re-reads the room tag from RoomTagManager before the session request is made.
        UpdatePasswordLabel();
        CoopSessionService.New().MakeCoopSession(battleSectionData.myCoopPlayer, delegate(Metadata metadata, CoopSession createdCoopSession)
        {
            SceneRoot.loadingManager.HideLoading();
            if (metadata.isSuccess)
            {
                battleSectionData.isHost = true;
                battleSectionData.coopSession = createdCoopSession;
                onComplete.Call();
            }
            else
            {
                SystemMessageManager.OpenDialog(Localization.Get("connection_error_title"), Localization.Get("connection_error_message"), new Button.Params("OK", null, 0));
            }
        });
    }

    private void SetFlashingIcon()
    {
        // In use, the lock icon flickers over a white label; otherwise it shows an open lock over
        // a grey label and stops flickering.
        if (battleSectionData.useRoomTagID)
        {
            flashingLockSprite.spriteName = "icn_lock";
            passwordLabel.color = Color.white;
            flashingLockSprite.StartFlickeringEffect();
            return;
        }
        flashingLockSprite.spriteName = "icn_lockOpen";
        passwordLabel.color = Color.gray;
        // OnMatchWordToggleSwitch disables the toggle's TweenScale when room tags are off, so the
        // scale is set back to one here.
        matchWordToggle.transform.localScale = Vector3.one;
        flashingLockSprite.StopFlickeringEffect();
    }

    public void OnClickToNextButton()
    {
        // LINE battles skip the deck commit and go straight to the invite.
        if (sceneParams.isLineBattle)
        {
            OnClickInviteByLineButton();
            return;
        }
        if (HeroBoxMaxAlertHelper.ShowHeroBoxMaxAlert())
        {
            return;
        }
        // The shown deck becomes the battle deck and is committed on the server before any of the
        // branches below run.
        battleSectionData.battleDeckData = currentCoopDeckPanel.deckData;
        DeckServiceGenerated.New().DeckSelect(battleSectionData.battleDeckData.deckId, delegate
        {
            if (!SceneRoot.sectionDataManager.battleSectionData.playerStageData.isNull)
            {
                // Host path: limit check, then co-op warning, then room creation, each continuing
                // only through its callback, so the page changes only after a session exists.
                BattleLimitCheckHelper.CheckLimit(battleSectionData.battleDeckData, battleSectionData.stageData, delegate
                {
                    BattleCoopWarningHelper.CheckCoopWarning(delegate
                    {
                        CreateRoom(delegate
                        {
                            ChangePageSceneWithSlideFade<CoopRoomPageScene>();
                        });
                    });
                });
            }
            else if (battleSectionData.useRoomTagID)
            {
                // Room type is cleared before listing rooms to join by tag.
                battleSectionData.roomType = BattleSectionData.RoomType.None;
                ChangePageSceneWithSlideFade<CoopRoomListPageScene>();
            }
            else
            {
                // With neither a stage nor a room tag, both limits come from the deck's first
                // hero: the level limit if that hero is at max level, and the kizuna limit if its
                // kizuna is 30 or more (29 gives false).
                battleSectionData.isLevelLimit = battleSectionData.battleDeckData.playerHeroList[0].isLevelMax;
                battleSectionData.isKizunaLimit = battleSectionData.battleDeckData.playerHeroList[0].kizuna >= 30;
                ChangePageSceneWithSlideFade<CoopBattleSelectPageScene>();
            }
        });
    }

    public void OnClickInviteByLineButton()
    {
        InviteLineHelper.Invite(battleSectionData, currentCoopDeckPanel.deckData);
    }

    public void OnApplicationPause(bool pause)
    {
        // Unity calls this on pause and resume. On resume with a LINE co-op invite URL for which
        // this player is host, the URL is cleared first so the invite is handled once, and then a
        // room is created.
        if (!pause && URLSchemeProcessor.HasLineCoopInviteURLScheme() && URLSchemeProcessor.IsHost())
        {
            URLSchemeProcessor.ClearURLScheme();
            CreateRoom(delegate
            {
                ChangePageSceneWithSlideFade<CoopRoomPageScene>();
            });
        }
    }

    public void OnMatchWordToggleSwitch()
    {
        if (!_toggleActive)
        {
            return;
        }
        // Turning the toggle on with no room tag set switches it back off and opens the password
        // window instead of enabling tags.
        if (matchWordToggle.value && string.IsNullOrEmpty(battleSectionData.roomTagID))
        {
            matchWordToggle.value = false;
            OnPasswordButtonClick();
            return;
        }
        battleSectionData.useRoomTagID = matchWordToggle.value;
        // The toggle's scale tween runs only while room tags are in use.
        matchWordToggle.gameObject.GetComponent<TweenScale>().enabled = battleSectionData.useRoomTagID;
        SetFlashingIcon();
        roomTagManager.useRoomTag = battleSectionData.useRoomTagID;
    }

    public void OnPasswordButtonClick()
    {
        // On close, the battle section data's tag values are pushed into RoomTagManager, and
        // UpdatePasswordLabel then reads them back into the UI.
        SetRoomPasswordWindowScene.Open(battleSectionData.roomTagID, delegate
        {
            roomTagManager.useRoomTag = battleSectionData.useRoomTagID;
            roomTagManager.roomTagId = battleSectionData.roomTagID;
            UpdatePasswordLabel();
        });
    }

    public void UpdatePasswordLabel()
    {
        // RoomTagManager is the source here: its values overwrite the battle section data, and the
        // toggle, label and icon follow.
        battleSectionData.roomTagID = roomTagManager.roomTagId;
        battleSectionData.useRoomTagID = roomTagManager.useRoomTag;
        matchWordToggle.value = battleSectionData.useRoomTagID;
        passwordLabel.text = battleSectionData.roomTagID;
        SetFlashingIcon();
    }

    public void OnClickOrganization()
    {
        // The shown deck is committed before deck editing opens, and the change is made through
        // the current page scene held by SceneManager.
        DeckServiceGenerated.New().DeckSelect(currentCoopDeckPanel.deckData.deckId, delegate
        {
            Beltelio.Singleton<SceneManager>.Instance.currentPageScene.ChangePageSceneWithSlideFade<EditDeckSelectPageScene>();
        });
    }

    public void OnClickRestoreDeck()
    {
        // Restores using the deck on the current page.
        deckRestoreButton.MoveRestoreDeckPage(currentCoopDeckPanel.deckData.deckId);
    }
}
