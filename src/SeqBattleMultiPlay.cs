/*
 * Runs the co-op and PvP multiplayer side of the battle sequence, plus several end-of-battle
 * presentation steps. InitCoop builds the per-battle lists, installs an input gate and subscribes
 * the session handlers. Those handlers then drive disconnection recovery, where
 * OnDisconnectHandler either reconnects or ends in a forced leave. They also handle other players
 * leaving, which means popups, turn handover and going offline when the host is alone, and state
 * resync, where WaitForCoopStateSync polls fields that HandleOnGameStateChanged and
 * HandleOnStateSynced fill in. Quest-continue handling waits on the G_KKDFlg flag that the KKD
 * cut-in coroutine holds. The win, KO and round-transition helpers are start/wait pairs over
 * status values in AuthModel.PlayData, and the rest stage the boss-KO animation, the HP bars and
 * the ring-entry positions of every character slot.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon.LoadBalancing;

public partial class SeqBattle : UIBase
{
    private void _SetPCTeamDeadEffect()
    {
        // Slots 0 to 3 are the four player-side characters. Only those not considered dead get the
        // knocked-down pose here.
        for (int j = 0; j < 4; j++)
        {
            if (this.G_Ring.ChrList[j].IsConsideredDead)
                continue;

            SetCharaPat(j, NIKU_ENUMS.DISPPAT.DMAGE);

            this.G_ChrBall[j].ChgChrIdleOFF();
            this.G_ChrBall[j].SetShadowOFF();

            // Odd slots tip one way and even slots the other: slot 1 is rotated to 90 degrees and
            // slot 2 to -90 degrees.
            if ((j & 1) != 0)
                this.G_ChrBall[j].SetOffsetRotZ(90f, true);
            else
                this.G_ChrBall[j].SetOffsetRotZ(-90f, true);

            this.G_ChrInfo[j].SetPanelTurnEffectOFF();
        }

        // The turn cursor and rarity animations are stopped once, after the loop, whatever the
        // number of slots changed.
        SetTurnCursorOff();
        this.RarityCircleAnimationAllStop();
    }

    /// <summary>
    /// Refreshes the attack counters of the non-player slots, then hands the next phase to the
    /// co-op turn-end step. When the flag is set and ChkAllKill(1) holds, it ends the turn instead
    /// of starting a new one.
    /// </summary>
    private void goReturnPhase(bool _iaAllConsideredDead = false)
    {
        // Slots 4 to 19 hold the other side of the ring. A slot is skipped when it is unused, dead
        // or leaving, so only active characters show a fresh count.
        for (int k = 4; k < 20; k++)
        {
            if (!this.G_Ring.ChrList[k].chkUseChara())
                continue;
            if (this.G_Ring.ChrList[k].chkDeadChara(false))
                continue;
            if (this.G_Ring.ChrList[k].chkLeaveChara())
                continue;

            this.G_ChrLife[k].SetAtkctValue(this.G_Ring.ChrList[k].getSkillCnt(false), true);
        }

        // The turn state is set before the phase change, so whatever runs on TURNSTART or TURNEND
        // already sees the PC start state.
        this.G_Ring.SetTurnState(NIKU_ENUMS.TURNSTATE.PCSTART);

        if (_iaAllConsideredDead && ChkAllKill(1))
            K_CoopTurnEndSetPhaseSts(PHASE_STS.TURNEND);
        else
            K_CoopTurnEndSetPhaseSts(PHASE_STS.TURNSTART);
    }

    public bool isSeqBattleSetup()
    {
        if (this.G_PhaseSts == PHASE_STS.INIT)
            return true;

        return false;
    }

    CoopSession K_CoopSession
    {
        // The `as` cast yields null when the current multiplayer session is not a CoopSession, for
        // example during PvP. ValidateCoopMode checks for that null.
        get { return K_MultiplayerSession as CoopSession; }
    }

    bool K_IsCoopMode
    {
        get { return K_SessionMode == SessionMode.COOP; }
    }
    
    bool K_WasCoopMode
    {
        // Stays true after CoopGoOffline switches the mode to COOP_OFFLINE, so code that only
        // needs to know the battle began as co-op keeps working after the fall back to single
        // player.
        get { return K_IsCoopMode || K_SessionMode == SessionMode.COOP_OFFLINE; }
    }

    void InitCoop()
    {
        // Input is allowed whenever the battle is not in live co-op, including after going
        // offline, and otherwise only on this client's turn. The lambda reads the mode on each
        // call, so later mode changes take effect without reinstalling the provider.
        InputManager.SetInputProvider(new MultiplayerInputProvider(() =>
        {
            return !K_IsCoopMode || K_IsMyTurn;
        }));

        // The host role is read once here. The handlers below branch on this cached value rather
        // than asking the session again.
        K_IsCoopHost = K_CoopSession.isHost;
        K_HostContinueState = HostContinueState.NONE;
        // The queue and both withdraw lists are created before the callbacks are registered,
        // because HandleOnPlayerLeft writes into the withdraw lists as soon as it can fire.
        _cachedTurnInfos = new Queue<TurnInfo>();
        _tempWithdrawPlayerList = new List<CoopPlayer>();
        _withdrawPlayerList = new List<CoopPlayer>();

        // Validation only downgrades the connection state; it never aborts setup, so callbacks are
        // still registered even for an invalid session.
        ValidateCoopMode();
        RegisterCoopCallbacks();

        // The phase id list must exist before GetNextMyTurnPC is used, and it is rebuilt whenever
        // players leave.
        UpdateMyTurnPCPhaseIdList();

        for (var i = 0; i < 4; i++)
            SetMultiIcon(true, i);

        // Makes the shared random generator run in seed-synchronised mode; WaitForCoopStateSync
        // later seeds it with the value agreed through the session.
        NikuMath.IsSyncSeed = true;
    }

    void ValidateCoopMode()
    {
        // The null test comes first so the other two checks never touch a missing session. A
        // battle with fewer than two players also counts as disconnected.
        if (K_CoopSession == null || !K_CoopSession.IsValid() || K_CoopSession.playerDeck.battlePlayers.Count < 2)
        {
            K_CoopConnectionState = CoopConnectionStatus.DISCONNECTED;
        }
    }

    void RegisterCoopCallbacks()
    {
        // Every subscription added here has a matching removal in UnregisterCoopCallbacks, and the
        // two lists must stay in step so no handler outlives the session.
        RegisterMultiplayerCallbacks();
        K_CoopSession.OnGameStateChangedDelegate += HandleOnGameStateChanged;
        K_CoopSession.OnGameStateSyncedDelegate += HandleOnStateSynced;
        K_CoopSession.OnHostFinishesKKDDelegate += HandleOnHostFinishesKKD;
        K_CoopSession.OnQuestContinueDelegate += HandleOnQuestContinue;
        K_CoopSession.OnFlickIconEventDelegate += HandleOnFlickIconEvent;
        K_CoopSession.OnPlayerLeftDelegate += HandleOnPlayerLeft;
        K_CoopSession.OnDisconnectedDelegate += HandleOnDisconnected;
        K_CoopSession.OnForcedLeaveDelegate += HandleOnForcedLeave;
    }

    void UnregisterCoopCallbacks()
    {
        UnregisterMultiplayerCallbacks();
        K_CoopSession.OnGameStateChangedDelegate -= HandleOnGameStateChanged;
        K_CoopSession.OnGameStateSyncedDelegate -= HandleOnStateSynced;
        K_CoopSession.OnHostFinishesKKDDelegate -= HandleOnHostFinishesKKD;
        K_CoopSession.OnQuestContinueDelegate -= HandleOnQuestContinue;
        K_CoopSession.OnFlickIconEventDelegate -= HandleOnFlickIconEvent;
        K_CoopSession.OnPlayerLeftDelegate -= HandleOnPlayerLeft;
        K_CoopSession.OnDisconnectedDelegate -= HandleOnDisconnected;
        K_CoopSession.OnForcedLeaveDelegate -= HandleOnForcedLeave;
    }


    public void SetMultiIcon(bool _flag, int _slotno)
    {
        // In solo PvP the flag is forced to false, so the multiplayer icons and nickname labels
        // are always cleared for that mode.
        if (GetBattleMode() == SeqBattle.SessionMode.PVP)
            _SetMultiIconPVP(K_PvpSession.isSoloPvp ? false : _flag, _slotno);
        else
            _SetMultiIconPVE(_flag, _slotno);
    }

    public void _SetMultiIconPVE(bool _flag, int _slotno)
    {
        // Only the four info slots have multiplayer icons; higher slot numbers are ignored.
        if (_slotno >= 4) return;

        if (_flag)
        {
            // When the slot has no co-op hero, turning the icon on does nothing, and any icon
            // already shown stays as it was.
            if (K_CoopSession.playerDeck.coopHeroList.Count > _slotno)
            {
                // The player index tells the life display which player's marker to show for the
                // character in this slot.
                int playerIndex = K_CoopSession.playerDeck.coopHeroList[_slotno].battlePlayer.playerIndex;

                if (G_ChrLife.Length > _slotno)
                {
                    G_ChrLife[_slotno].MultiIconON(playerIndex);
                }
                string nickname = K_CoopSession.playerDeck.coopHeroList[_slotno].battlePlayer.playerHelperData.name;
                if(G_ChrInfo.Length > _slotno)
                {
                    G_ChrInfo[_slotno].SetNicknameLabel(_flag, nickname);
                }
            }
        }
        else
        {
            if (G_ChrLife.Length > _slotno)
            {
                G_ChrLife[_slotno].MultiIconOFF();
            }
            if(G_ChrInfo.Length > _slotno)
            {
                G_ChrInfo[_slotno].SetNicknameLabel(_flag, string.Empty);
            }
        }
    }

    public void _SetMultiIconPVP(bool _flag, int _slotno)
    {
        if (_slotno >= 4) return;

        // In PvP the info slot is mapped to a ring character slot for this client's team. The life
        // array is indexed by the mapped slot, while the info array keeps the info slot number.
        int charaSlotNo = GetINFO2CHR(_slotno, GetMyClientTeam());

        if (_flag)
        {
            if (K_PvpSession.playerDeck.pvpHeroList.Count > charaSlotNo)
            {
                int playerIndex = K_PvpSession.playerDeck.pvpHeroList[charaSlotNo].battlePlayer.playerIndex;

                if (G_ChrLife.Length > charaSlotNo)
                {
                    G_ChrLife[charaSlotNo].MultiIconON(playerIndex);
                }
                // Get nickname of player and send it to nickname label
                string nickname = K_PvpSession.playerDeck.pvpHeroList[charaSlotNo].battlePlayer.playerHelperData.name;
                if(G_ChrInfo.Length > _slotno)
                {
                    G_ChrInfo[_slotno].SetNicknameLabel(_flag, nickname);
                }
            }
        }
        else
        {
            if (G_ChrLife.Length > charaSlotNo)
            {
                G_ChrLife[charaSlotNo].MultiIconOFF();
            }
            if(G_ChrInfo.Length > _slotno)
            {
                G_ChrInfo[_slotno].SetNicknameLabel(_flag, string.Empty);
            }
        }
    }

    void HandleOnGameStateChanged(ByteStream gameStateStream)
    {
        // Only non-hosts keep the incoming stream. WaitForCoopStateSync consumes it and then sets
        // it back to null.
        if (!K_IsCoopHost)
        {
            _nextGameStateStream = gameStateStream;
        }
    }
    
    void HandleOnStateSynced(int nextRandomSeed)
    {
        // These two fields are the hand-off to WaitForCoopStateSync, which polls the flag, seeds
        // the random generator with the value and then clears the flag.
        __IsStateSyncrhonized = true;
        __nextRandomSeed = nextRandomSeed;
    }
    
    /// <summary>
    /// Brings host and client back to a common state after reconnecting. It first waits out any
    /// reconnection, then the host sends reset data while the client waits to receive it, and both
    /// wait for the session's sync signal before reseeding and running the callback. Only the host
    /// passes the callback on when the sync ends in a forced leave.
    /// </summary>
    IEnumerator WaitForCoopStateSync(bool syncData, Action OnStateSyncedDelegate = null)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        // Avoid player sending Smash, press reload button before Rejoin, or force close.
        MultiplayerInputProvider.instance.WaitSmash();
        K_SessionState = SessionState.SYNC_STATE;
        // The wait popup is scheduled rather than shown, so it only appears if syncing takes
        // longer than 7 seconds. HideWaitSyncPopupWindow is called after a successful sync.
        Invoke("ShowWaitSyncPopupWindow", 7f);

        // Wait for reconnecting to finish, callback if okay
        while (K_CoopConnectionState == CoopConnectionStatus.RECONNECTING)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        
        // If Rejoin fails, don't start reset game state
        if (K_CoopConnectionState == CoopConnectionStatus.DISCONNECTED ||
            K_CoopConnectionState == CoopConnectionStatus.REJECTED)
        {
            HandleOnForcedLeave(K_IsCoopHost ? OnStateSyncedDelegate : null, false);
            yield break;
        }

        // The drag start and end vectors are cleared so a half-finished flick from before the sync
        // is not applied afterwards.
        G_VectST = G_VectED = Vector2.zero;

        if (K_IsCoopHost)
        {
            // With syncData false the host still starts a sync but sends no stage data, which
            // matches the client, who then skips waiting for a stream.
            K_CoopSession.SyncrhonizeState((syncData) ? ComStageResetDataSetup() : null);
        }
        else
        {
            // The client signals readiness first, so the host's data is sent once the client is
            // listening.
            K_CoopSession.ReadyToSyncState();

            if (syncData)
            {
                // Wait for host to send game state data
                while (_nextGameStateStream == null)
                {
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                }
                ComStageResetDataUpdate(_nextGameStateStream);
                _nextGameStateStream = null;
            }
        }

        // Wait for sync to complete
        while (!__IsStateSyncrhonized && K_IsCoopMode)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        
        // Both generators get the same synced seed, so every client rolls the same random sequence
        // from this point.
        NikuMath.InitSeed(__nextRandomSeed, __nextRandomSeed);
        __IsStateSyncrhonized = false;
        HideWaitSyncPopupWindow();

        // If either client or host got the other player rejected,
        // Go to the failure screen
        if (K_CoopConnectionState == CoopConnectionStatus.DISCONNECTED ||
            K_CoopConnectionState == CoopConnectionStatus.REJECTED)
        {
            HandleOnForcedLeave(K_IsCoopHost ? OnStateSyncedDelegate : null, false);
            yield break;
        }
        
        // A client that is already leaving the game stops here without running the callback.
        if (!K_IsCoopHost && K_LeaveCoopGame)
        {
            yield break;
        }

        if (OnStateSyncedDelegate != null)
        {
            OnStateSyncedDelegate();
        }
    }

    void HandleOnHostFinishesKKD(bool isKKDSuccess)
    {
        BattleLogger.WriteLog("HostKKD: " + (isKKDSuccess ? "Success" : "Fail"));
        // Success stores 6 and failure stores 7 in the play data's KKD status field.
        AuthModel.PlayData.over_kkdsts = isKKDSuccess ? 6 : 7;
    }

    void HandleOnQuestContinue(bool isSuccess)
    {
        BattleLogger.WriteLog("CoopQuestContinue: " + (isSuccess ? "Success" : "Fail"));
        // Continuing is deferred to a coroutine because it has to wait for a KKD sequence that may
        // still be running.
        StartCoroutine(SyncOnQuestContinue(isSuccess));
    }

    IEnumerator SyncOnQuestContinue(bool isSuccess)
    {
        // Waits while the KKD flag is up and its end check has not passed.
        // StartDamarankaSuguruBiku clears the flag when its cut-in finishes.
        while (this.G_KKDFlg && !_WaitKKDEnd())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        if (isSuccess)
        {
            // The result is published first, and the method then waits until the state returns to
            // NONE, so whatever reacts to SUCCESS or FAIL runs before the continue or the give-up.
            K_HostContinueState = HostContinueState.SUCCESS;
            while (K_HostContinueState != HostContinueState.NONE)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
            _Continue();
        }
        else
        {
            K_HostContinueState = HostContinueState.FAIL;
            while (K_HostContinueState != HostContinueState.NONE)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
            _GameOverGiveup();
        }
    }

    void HandleOnForcedLeave()
    {
        // The parameterless form is the one subscribed to the session's forced-leave event and
        // used after a rejected reconnect; it passes no callback and no host give-up.
        HandleOnForcedLeave(null, false);
    }

    void HandleOnForcedLeave(Action onCloseComplete, bool isHostGiveUp)
    {
        BattleLogger.WriteLog("ForcedLeave: " + (isHostGiveUp ? "Host" : "Other"));
        // The leave sequence starts once. Later calls skip it, only invoke the callback, and leave
        // the already-opened leave window alone.
        if (!K_LeaveCoopGame)
        {
            StartCoroutine(OnForcedLeaveHandler(onCloseComplete, isHostGiveUp));
        }
        else 
        {
            onCloseComplete.Call();
        }
    }

    IEnumerator OnForcedLeaveHandler(Action onCloseComplete, bool isHostGiveUp)
    {
        BattleLogger.WriteLog("Force quit room");

        // The leave flag is set before the window opens, so other handlers see the leave right
        // away. The page's leave window takes the player back to My Page.
        K_LeaveCoopGame = true;
        GamePageScene.GameLeave(null, isHostGiveUp);

        // One fixed update passes after GameLeave before the callback runs.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        onCloseComplete.Call();
    }

    void HandleOnDisconnected()
    {
        // Only a disconnect from CONNECTED starts recovery. Repeated disconnect events while
        // RECONNECTING, REJECTED or already DISCONNECTED are ignored, so at most one handler runs.
        if (K_CoopConnectionState == CoopConnectionStatus.CONNECTED)
        {
            BattleLogger.WriteLog("Disconnected");
            K_CoopConnectionState = CoopConnectionStatus.DISCONNECTED;
            StartCoroutine(OnDisconnectHandler());
        }
    }

    void CoopGoOffline()
    {
        if (K_IsCoopMode)
        {
            // After this switch K_IsCoopMode is false, which opens input to every turn and lets
            // sync waits end. The callbacks are removed before Destroy, so no session event
            // reaches this scene afterwards.
            K_SessionMode = SessionMode.COOP_OFFLINE;
            K_WasTurnTimeout = false;
            UnregisterCoopCallbacks();
            K_CoopSession.Destroy();
        }
    }

    /// <summary>
    /// Tries to reconnect and rejoin the room within a single deadline that covers every attempt.
    /// The outer loop runs while the state stays RECONNECTING. The state ends as CONNECTED when the
    /// rejoin is confirmed, or as REJECTED on timeout or a failed rejoin, and REJECTED leads to a
    /// forced leave.
    /// </summary>
    IEnumerator OnDisconnectHandler()
    {
        BattleLogger.WriteLog("Reconnecting");
        K_CoopConnectionState = CoopConnectionStatus.RECONNECTING;
        yield return this.WaitForFixedSeconds(0.3f);

        // The deadline uses real time, so it is unaffected by time scale and is not reset by
        // retries.
        float timeout = Time.realtimeSinceStartup + CoopSession.ExtendedTimeout;

        // Waits for any smash in progress to finish before the session is touched.
        while (K_IsSmashing)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        bool rejoinResponseReceived;
        bool rejoinSuccess;
        while (K_CoopConnectionState == CoopConnectionStatus.RECONNECTING)
        {
            bool skip = false;
            // Keeps trying to connect while time remains and the session is neither valid nor in
            // the lobby. The 2-second wait comes before each attempt.
            while (timeout > Time.realtimeSinceStartup && (!K_CoopSession.IsValid() && (!K_CoopSession.IsInLobby && !skip)))
            {
                yield return this.WaitForFixedSeconds(2f);

                if (!K_CoopSession.Connect())
                {
                    // attempt to reconnect failed.
                    skip = true;
                    continue;
                }

                // After a successful Connect call, waits for the session to reach the lobby, or to
                // become invalid again, before looping.
                while (timeout > Time.realtimeSinceStartup && (K_CoopSession.IsValid() && !K_CoopSession.IsInLobby))
                {
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                }
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }

            // Running out of time at this stage rejects the reconnect. The continue below then
            // ends the outer loop, because the state is no longer RECONNECTING.
            if (timeout <= Time.realtimeSinceStartup)
            {
                K_CoopConnectionState = CoopConnectionStatus.REJECTED;
                skip = true;
            }
            
            if (skip)
            {
                continue;
            }

            yield return this.WaitForFixedSeconds(1f);

            rejoinResponseReceived = false;
            rejoinSuccess = false;
            // The callback only records the answer, and the loop below polls it. If the request
            // cannot even be sent, the whole attempt is retried.
            if (!K_CoopSession.RejoinRoom((isSuccess) =>
                {
                    rejoinResponseReceived = true;
                    rejoinSuccess = isSuccess;
                }))
            {
                // Rejoin command failed
                continue;
            }

            // Wait for response
            while (timeout > Time.realtimeSinceStartup && !rejoinResponseReceived)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
            if( timeout <= Time.realtimeSinceStartup )
            {
                K_CoopConnectionState = CoopConnectionStatus.REJECTED;
                continue;
            }

            // Wait until other player arrives back
            while (timeout > Time.realtimeSinceStartup && rejoinSuccess && !K_CoopSession.isHostAvailable)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
            if( timeout <= Time.realtimeSinceStartup )
            {
                K_CoopConnectionState = CoopConnectionStatus.REJECTED;
                continue;
            }

            yield return this.WaitForFixedSeconds(0.3f);

            // If rejoin successful and connection valid, we're done!
            if (!K_LeaveCoopGame &&
                rejoinSuccess &&
                K_CoopSession.State == ClientState.Joined &&
                K_CoopSession.isHostAvailable)
            {
                BattleLogger.WriteLog("Reconnected");
                K_CoopConnectionState = CoopConnectionStatus.CONNECTED;
                // Events that could not be sent while offline are sent again once the connection
                // is back.
                K_CoopSession.ResendUnsentEvents();
            }
            else
            {
                K_CoopConnectionState = CoopConnectionStatus.REJECTED;
            }
        }

        if (K_CoopConnectionState == CoopConnectionStatus.REJECTED)
        {
            HandleOnForcedLeave();
        }
    }

    void HandleOnPlayerLeft(CoopPlayer leavingPlayer, CoopPlayer inheritor)
    {
        // The log line shows the leaving player's id, followed by the inheritor's id after ">"
        // when there is one.
        BattleLogger.WriteLog("PlayerLeave: " + leavingPlayer.playerId + (inheritor != null ? ">" + inheritor.playerId : string.Empty));

        // The withdraw lists are filled before anything else, so the popup coroutine started below
        // has players to show.
        UpdateLeavingPlayers();

        // If host left, reject
        if (leavingPlayer.isHost && !leavingPlayer.isBattleClear)
        {
            HandleOnForcedLeave(null, leavingPlayer.isBattleGiveUp);
            return;
        }
        if (G_PhaseSts == PHASE_STS.INPUTWAIT)
        {
            // During input wait the turn cursor is redrawn, because the owner of the current turn
            // may have changed.
            SetTurnCursorOn(this.G_Ring.G_PhaseID, K_IsCoopMode, K_IsMyTurn);
        }

        // Start player left handler if not processing any
        if (!__isProcessingPlayerLeft)
        {
            StartCoroutine(PlayerLeftHandler());
        }

        // When a turn passes to an inheritor and no smash has started yet, an inheriting local
        // player on their own turn is made to smash, and the turn timer is restarted in every such
        // case.
        if (K_IsCoopMode && inheritor != null && !MultiplayerInputProvider.instance.isStartSmashing)
        {
            if (K_IsMyTurn && inheritor.isSelf)
            {
                InputManager.ReqSmash();
            }
            StartCoroutine(TurnTimeoutTimer());
        }

        // Change to single player
        if (K_IsCoopHost && K_CoopSession.playerDeck.battlePlayers.Count == 1)
        {
            CoopGoOffline();
        }

        // Update player status
        for (var i = 0; i < 4; i++)
        {
            SetMultiIcon(K_IsCoopMode, i);
        }
    }

    /// <summary>
    /// Records each starting player, other than the local one, who is no longer in the room. The
    /// permanent list stops a player from being added twice; the temporary list holds those still
    /// waiting for a popup. Example: if the starting players are self, B and C and the room now
    /// holds self and C, B is added to both lists, and a later call leaves B out because B is
    /// already in the permanent list.
    /// </summary>
    void UpdateLeavingPlayers() 
    {
        // Generate a list of players who left the room

        foreach (CoopPlayer initialPlayer in K_CoopSession.playerDeck.initialCoopPlayers)
        {
            // The loop variable is copied into a local for the Exists lambdas to capture.
            CoopPlayer p = initialPlayer;
            bool playerInRoom = K_CoopSession.playerDeck.battlePlayers.Exists(aPlayer => aPlayer.playerId == p.playerId);
            bool playerInList = _withdrawPlayerList.Exists(aPlayer => aPlayer.playerId == p.playerId);
            bool playerIsSelf = initialPlayer.isSelf;
            if (!playerInRoom && !playerInList && !playerIsSelf)
            {
                _tempWithdrawPlayerList.Add(initialPlayer);
                _withdrawPlayerList.Add(initialPlayer);
            }
        }
    }

    IEnumerator PlayerLeftHandler()
    {
        __isProcessingPlayerLeft = true;

        // Open popup(s) to indicate player left
        bool leaveHandled;
        while (_tempWithdrawPlayerList.Count > 0)
        {
            // A new popup is not opened while a message window is showing or a scene is loading.
            while (Beltelio.Singleton<SceneManager>.Instance.IsActive<MessageWindowScene>() ||
                Beltelio.Singleton<SceneManager>.Instance.isLoading)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }

            leaveHandled = false;
            // The callback rebuilds the own-turn phase list, because the hero assignments may have
            // changed with the departure, and then releases the wait below.
            this.GamePageScene.PlayerLeave(_tempWithdrawPlayerList, () =>
            {
                UpdateMyTurnPCPhaseIdList();
                leaveHandled = true;
            });
            // The pending list is cleared right after being handed over. Players who leave while
            // the popup is open are collected again and shown in another pass of the outer loop.
            _tempWithdrawPlayerList.Clear();

            while (!leaveHandled)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        __isProcessingPlayerLeft = false;
    }

    /// <summary>
    /// Returns how many phases remain until this client's next own turn, where 0 means the current
    /// phase is its own. Example with own phases {1, 3}: phase 2 gives 3 - 2 = 1, phase 3 gives 0,
    /// and phase 4 or above returns 0 straight away. With the single own phase {1}, phase 3 wraps
    /// around to 1 + 4 - 3 = 2.
    /// </summary>
    public int GetNextMyTurnPC()
    {
        int currentTurnPhase = G_Ring.G_PhaseID;
        if (currentTurnPhase >= 4) return 0; 
        foreach (int turnPhaseId in _myTurnPhaseIdList)
        {
            // Return if there exists a phase ID higher than current
            if (currentTurnPhase <= turnPhaseId) return turnPhaseId - currentTurnPhase;
        }

        // Otherwise, loop back the first ID
        return _myTurnPhaseIdList[0] + 4 - currentTurnPhase;
    }

    void UpdateMyTurnPCPhaseIdList()
    {
        // The list is rebuilt in index order, so it stays ascending, which GetNextMyTurnPC relies
        // on to find the first id at or after the current phase. A hero's index in coopHeroList is
        // used as its phase id.
        _myTurnPhaseIdList = new List<int>();
        for(int i = 0; i < K_CoopSession.playerDeck.coopHeroList.Count; i++)
        {
            CoopHero hero = K_CoopSession.playerDeck.coopHeroList[i];
            if(hero.battlePlayer.isSelf)
            {
                _myTurnPhaseIdList.Add(i);
            }
        }
    }

    public IEnumerator StartDamarankaSuguruBiku()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        if (K_IsCoopMode)
        {
            // Raising the KKD flag makes SyncOnQuestContinue wait until this sequence lowers it at
            // the end.
            G_KKDFlg = true;
            this.G_ChrInfo[0].Taunt.StartKKDCutin();
            // The background behind the fighters flashes only on non-Android devices.
            if( Application.platform != RuntimePlatform.Android )
            {
                // One WaitForSeconds object serves all five 0.15-second waits, so the filter
                // sequence off, on, off, on, off lasts about 0.75 seconds.
                WaitForSeconds kkdBgWaitTime = new WaitForSeconds(0.15f);
                SetSpFilterOFF();
                yield return kkdBgWaitTime;
                
                SetSpFilterON(true);
                yield return kkdBgWaitTime;

                SetSpFilterOFF();
                yield return kkdBgWaitTime;

                SetSpFilterON(true);
                yield return kkdBgWaitTime;

                SetSpFilterOFF();
                yield return kkdBgWaitTime;
            }
            
            // The filter is only switched off for good after the cut-in animation check passes.
            // The method then waits for the KKD flag on the taunt object to drop.
            while (!this.G_ChrInfo[0].Taunt.chkKKDCutinAnime())
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
            
            SetSpFilterOFF();
            
            while (this.G_ChrInfo[0].Taunt.chkKKDFlag())
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
            // The KKD event ends with its flag, which lets the continue sync go on.
            G_KKDFlg = false;
        }
    }

    /// <summary>
    /// Rebuilds the player and boss HP bars. The player bar is launched and reset only when the
    /// round number is NONE or R01, or when a restore is requested, so later rounds keep their
    /// current bar.
    /// </summary>
    void _HpBarDisp(bool _restoreF = false)
    {
        if (this.G_IngameUIManager.G_PlayerHpBar != null)
        {
            NIKU_ENUMS.ROUNDNO rn = StageDataManager.Instance.GetRoundNo(-1);
            if (rn == NIKU_ENUMS.ROUNDNO.NONE || rn == NIKU_ENUMS.ROUNDNO.R01 || _restoreF == true)
            {
                int _playerHpMax = (int)this.G_Ring.G_LifePCMAX;
                this.G_IngameUIManager.G_PlayerHpBar.Launch(_playerHpMax);
                this.G_IngameUIManager.G_PlayerHpBar.ResetHpBar();
            }
        }
        else
        {
            Debug.LogError("HPバーの参照が存在しません。");
        }

        // A boss slot of -1 means there is no boss, and the boss bar is then hidden.
        int _id = RingCashManager.GetBossSlot();
        if (_id != -1)
        {
            int _bossHpMax = StageDataManager.Instance.GetCharaHP(_id);
            this.G_IngameUIManager.LaunchBossHpBar(_bossHpMax, StageDataManager.Instance.GetBossHpBarNum());
            this.G_IngameUIManager.ShowBossHpBar(true);

            if (RingCashManager.ChkBossUse() == true)
            {
                this.G_IngameUIManager.ChgBossTitle(true);
            }
            else
            {
                this.G_IngameUIManager.ChgBossTitle(false);
            }

            // The attribute icon follows the boss's break state, so a broken boss can show a
            // different attribute.
            this.G_IngameUIManager.ChgAttributeIcon(RingCashManager.GetCharaAttribute(_id, this.G_Ring.ChrList[_id].isBreakOn));
        }
        else
        {
            this.G_IngameUIManager.HideBossHpBar();
        }
        
        if ( isNotPvpMode )
        {
            // Outside PvP, each bomber character in slots 4 to 19 has its gauge switched off and
            // back on to refresh the label.
            for (int i = 4; i < 20; i++)
            {
                // is summon?
                if (this.G_Ring.ChrList[i].IsBomberChara())
                {
                    // reload label.
                    this.G_ChrLife[i].SetGuageDispOFF();
                    this.G_ChrLife[i].SetGuageDispON();
                }
            }
        }
    }

    bool _StartWin()
    {
        // The win status is cleared before the scene opens, so _WaitWinEnd reports done only once
        // the status becomes non-zero again. If the scene cannot open, false is returned and the
        // status stays at 0.
        AuthModel.PlayData.over_winsts = 0;

        if (UIManager.NextScene("OverWin", false) == null) return (false);

        return (true);
    }

    bool _WaitWinEnd()
    {
        if (AuthModel.PlayData.over_winsts == 0) return (false);

        return (true);
    }

    bool _StartKO()
    {
        // The KO status is set to 1 while the KO scene runs, and _WaitKOEnd finishes once it is
        // anything else. If opening fails, the status goes back to 0 so a waiter does not block.
        AuthModel.PlayData.over_kosts = 1;

        if (UIManager.NextScene("OverKO", false) == null)
        {
            AuthModel.PlayData.over_kosts = 0;
            return (false);
        }

        return (true);
    }

    bool _WaitKOEnd()
    {
        if (AuthModel.PlayData.over_kosts == 1) return (false);

        return (true);
    }

    IEnumerator _StartBossKO()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The boss-KO animation runs to the end before the KO scene is requested. The result of
        // _StartKO is not checked here.
        yield return StartCoroutine(_BossKOAnime());
        _StartKO();
    }

    public void BossKoCameraPos(Vector3 _pos)
    {
        this.G_BossKoBgTrans.localPosition = _pos;
    }

    // Ver2.1
    IEnumerator _BossKOAnime()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Ring decorations, text effects, the boss bar, the hit count and the menu button are
        // hidden for the KO shot, and are restored after the 1.8-second hold below.
        RingMob.Instance.G_MobPermitFlag = false;
        RingMob.Instance.SetRingMobDisp(false);
        RingAna.Instance.G_AnaPermitFlag = false;
        RingAna.Instance.SetRingAnaDisp(false);

        StatusChangeEffect.Instance.SetTextEffectDisp(false);
        this.G_IngameUIManager.HideBossHpBar();
        HideHitCount();
        StageObject.Instance.SetMenuButtonDisp(false);

        this.G_BossKoAnimeFlag = true;
        // Sorting is turned off so that the fixed priorities below are kept: the boss at 4351 and
        // the last hitter at 4352, which draws it above the boss.
        this.SortFlag = false;
        this._delaySortChrBall = false;

        int _bossSlot = RingCashManager.GetBossSlot();
        // Each use of the boss slot or the last-hit id is checked against the 0 to 19 range. An
        // out-of-range value only logs an error and skips that step, so the animation still runs
        // to the end.
        if (_bossSlot > -1 && _bossSlot < 20)
        {
            this.G_ChrBall[_bossSlot].SetPriority(4351);   // プライオリティを固定化
            this.G_Ring.ChrList[_bossSlot].setMoveSpd(0);    // 移動量0にしておく。
        }
        else
        {
            Debug.LogError("boss_id おかしいno.1 _bossSlot:" + _bossSlot);
        }
        
        double _spd = 0;
        if (this.G_Ring.G_LastHitID > -1 && this.G_Ring.G_LastHitID < 20)
        {
            this.G_ChrBall[this.G_Ring.G_LastHitID].SetPriority(4352);   // プライオリティを固定化
            // The last hitter's current speed is read before the animation, and it sets how far
            // _CharSlowMove carries it.
            _spd = this.G_Ring.ChrList[this.G_Ring.G_LastHitID].getMoveSpd2Val();
        }
        else
        {
            Debug.LogError("LastHitID おかしいno.1 _LastHitID:" + this.G_Ring.G_LastHitID);
        }

        this.G_BoundEffect.G_BoundBreakFlag = true;
        this.G_BossKoBgObj.SetActive(true);
        BulletManager.Instance.SetBulletPanelDepthUpDown(true);
        // The bullet reparenting and the aim marker hiding apply only when the last hit came from
        // a player slot, 0 to 3.
        if (this.G_Ring.G_LastHitID > -1 && this.G_Ring.G_LastHitID < 4)
        {
            BulletManager.Instance.SetBossKoBulletParent(this.G_Ring.G_LastHitID, true);
            TargetAimManager.DispObj(false, this.G_Ring.G_LastHitID);
        }
        else
        {
            Debug.LogError("LastHitID おかしいno.2 _LastHitID:" + this.G_Ring.G_LastHitID);
        }

        if (_bossSlot > -1 && _bossSlot < 20)
        {
            this.G_ChrBall[RingCashManager.GetBossSlot()].StartBossKoAnime();
        }
        else
        {
            Debug.LogError("boss_id おかしいno.2 _bossSlot:" + _bossSlot);
        }

        if (this.G_Ring.G_LastHitID > -1 && this.G_Ring.G_LastHitID < 20)
        {
            if (_spd > 0)
            {
                StartCoroutine(_CharSlowMove(_spd));
            }
        }
        else
        {
            Debug.LogError("LastHitID おかしいno.3 _LastHitID:" + this.G_Ring.G_LastHitID);
        }

        // The hold uses a wait that ignores time scale, so it still lasts 1.8 seconds if the game
        // is slowed during the KO.
        yield return this.WaitForFixedSecondsIgnoreTimeScale(1.8f);

        this.G_BossKoAnimeFlag = false;

        this.G_BossKoBgObj.SetActive(false);
        BulletManager.Instance.SetBulletPanelDepthUpDown(false);

        if (this.G_Ring.G_LastHitID > -1 && this.G_Ring.G_LastHitID < 20)
        {
            BulletManager.Instance.SetBossKoBulletParent(this.G_Ring.G_LastHitID, false);
            TargetAimManager.DispObj(true, this.G_Ring.G_LastHitID);
        }
        else
        {
            Debug.LogError("LastHitID おかしいno.4 _LastHitID:" + this.G_Ring.G_LastHitID);
        }
        
        // Sorting is turned back on only after the KO background is gone, which releases the fixed
        // priorities set above.
        this.SortFlag = true;
        this._delaySortChrBall = true;
        
        // ここから復帰
        RingMob.Instance.G_MobPermitFlag = true;
        RingMob.Instance.SetRingMobDisp(true);
        RingAna.Instance.G_AnaPermitFlag = true;
        RingAna.Instance.SetRingAnaDisp(true);

        StatusChangeEffect.Instance.SetTextEffectDisp(true);
        this.G_IngameUIManager.ShowBossHpBar(false);
        StageObject.Instance.SetMenuButtonDisp(true);

        yield return this.WaitForFixedSecondsIgnoreTimeScale(1f);
    }

    IEnumerator _CharSlowMove(double _spd)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (this.G_Ring.G_LastHitID <= -1 || this.G_Ring.G_LastHitID >= 20)
        {
            Debug.LogError("LastHitID おかしいno.6 _LastHitID:" + this.G_Ring.G_LastHitID);
            yield break;
        }

        // The step is the starting speed divided by 80. For example, a speed of 40 gives a step of
        // 0.5 per callback.
        double _tmpspd = _spd / 80;    // 1.7秒かけて徐々に速度をゼロに落とす

        // 強制的に移動させるから ring でいいだろう
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                double _dir = this.G_Ring.ChrList[this.G_Ring.G_LastHitID].getMoveDir();
                Vector2 _vect = NikuMath.GetAng2Vect(_tmpspd, _dir);
                this.G_Ring.ChrList[this.G_Ring.G_LastHitID].addNowPos(_vect);
            },
            1.7f, true));            
    }

    bool _StartRoundTransition()
    {
        // The transition status is cleared before the scene starts; the wait below ends when the
        // status becomes 1 or 3.
        AuthModel.PlayData.over_transitionsts = 0;

        if (UIManager.NextScene("OverRoundTransition", false) == null)
        {
            return (false);
        }

        return (true);
    }

    bool _WaitRoundTransitionEnd()
    {
        if (AuthModel.PlayData.over_transitionsts == 1 || AuthModel.PlayData.over_transitionsts == 3) return true;

        return false;
    }

    /// <summary>
    /// Places every used, living character at an off-screen start point and stores its start and
    /// end points, along with a jump angle for player slots and sideways-moving characters, for the
    /// ring-entry animation. Players enter from the left. Bosses and summons drop in from above.
    /// Other characters jump in from the nearer side.
    /// </summary>
    void _RingInInit() // Ver2.3
    {
        for (int i = 0; i < 20; i++)
        {
            if (this.G_Ring.ChrList[i].IsConsideredDead) continue;

            if (this.G_Ring.ChrList[i].chkUseChara() == true)
            {
                Vector3 vcDt = this.G_Ring.ChrList[i].nowpos;

                // Status effects are reset and the curse effect is cleared so that every character
                // enters the ring clean.
                this.G_ChrBall[i].SetShadowOFF();
                this.G_ChrBall[i].SetOffsetRotZ(0.0f, true);
                this.G_ChrBall[i].SetBatStatusEffectBaseDisp(true, true);
                this.G_ChrBall[i].SetStatusEffectBaseDisp(true);
                this.G_ChrBall[i].SetStatusIconEffectBaseDisp(true);
                this.G_ChrBall[i].ClrBlackWidowCurseEffect();

                // Players land on their finish position. They start at x = -800, stacked at y =
                // slot × 60 in round 1 (slot 2 starts at y = 120), and at their finish height in
                // later rounds.
                if (ChkCharaPlayer(i))
                {
                    this.G_RingInEdPos[i] = new Vector2(G_ChrBall[i].G_FinishChrPos.x, G_ChrBall[i].G_FinishChrPos.y);

                    vcDt.x = -800.0f;
                    if (StageDataManager.Instance.GetRoundNo() == NIKU_ENUMS.ROUNDNO.R01)
                    {
                        vcDt.y = i * 60;
                    }
                    else
                    {
                        vcDt.y = this.G_ChrBall[i].G_FinishChrPos.y;
                    }
                    this.G_RingInJumpAngle[i] = 90.0f;
                }
                else
                {
                    // Non-players end where they are now, so only their start point is moved
                    // off-screen.
                    this.G_RingInEdPos[i] = new Vector2(vcDt.x, vcDt.y);

                    bool summonCheck = false;
                    {
                        // Any slot listed in G_BossSlotM is treated like the main boss and enters
                        // from above.
                        if (this.G_Ring.G_BossSlotM.Count != 0)
                        {
                            foreach (var a in this.G_Ring.G_BossSlotM)
                            {
                                if (a == i)
                                {
                                    summonCheck = true;
                                    break;
                                }
                            }
                        }
                    }

                    if ((RingCashManager.GetBossSlot() != i) && !(summonCheck))
                    {
                        if (!(this.G_Ring.ChrList[i].chkSummonsChara()))
                        {
                            // Characters in stage columns up to 10 start 1000 units to the left
                            // with a 90-degree jump angle; the others start 1000 units to the
                            // right with 270 degrees. For example, x = 300 in column 12 starts at
                            // x = 1300.
                            if (NikuMath.PostoStageBlockX(vcDt.x) <= 10)
                            {
                                vcDt.x = vcDt.x - 1000.0f;
                                this.G_RingInJumpAngle[i] = 90.0f;
                            }
                            else
                            {
                                vcDt.x = vcDt.x + 1000.0f;
                                this.G_RingInJumpAngle[i] = 270.0f;
                            }
                        }
                        else
                        {
                            // Summons, like bosses, keep their x and start at y = 1000, so they
                            // enter from above rather than from the side.
                            vcDt.y = 1000.0f;
                        }
                    }
                    else
                    {
                        vcDt.y = 1000.0f;
                    }
                }

                // The start point is stored and also applied at once, so the character is already
                // off-screen before the animation begins.
                this.G_RingInStPos[i] = new Vector2(vcDt.x, vcDt.y);
                SetCharaPosi(i, vcDt);
            }
        }

        // Jump height and speed are shared by all characters and are set after the loop.
        this.G_RingInJumpHeight = 200.0f;
        this.G_RingInJumpSpeed = 2.0f;

        charaDispUpdate();              // 表示更新
    }
}
