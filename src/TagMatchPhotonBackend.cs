/*
 * Runs the two-player tag match that comes before a PvP enemy match. It subscribes to delegates on
 * the shared PvpSession. When both players are ready, it stores the pair and their highest title
 * point in the section data, and the room host asks the server for an enemy match and passes the
 * result to the session. When the session reports that enemy matching has started, each client
 * stores its team and key, joins or creates the enemy room and moves to the PvP group scene.
 * Unless room tags are used, a retry timer tears down the session and joins a fresh tag room with
 * a higher retryCount. Callers follow progress through the public Action fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using ExitGames.Client.Photon;
using Beltelio;
using Niku;
using Niku.Models.Data;
using Niku.Service;
using Niku.Models.Data.Response;

public class TagMatchPhotonBackend
{
    /// <summary>
    /// Makes sure the host's tag-room removal request is sent at most once for this backend.
    /// </summary>
    private bool isRoomRemoved = false;
    /// <summary>
    /// Makes OnDisconnected fire only for the first disconnect event.
    /// </summary>
    private bool isDisconnected = false;
    /// <summary>
    /// Null when room tags are in use; otherwise the timer that calls RetryMatching when it runs
    /// out.
    /// </summary>
    private ActionTimer matchingRetryTimer;

    /// <summary>
    /// Listeners set by the owning scene; every call site checks for null first, so any of them may
    /// be left unset.
    /// </summary>
    public System.Action OnPlayerJoined;
    public System.Action OnPlayerLeft;
    public System.Action<int> OnPlayerReady;
    public System.Action OnAllPlayerReady;
    public System.Action OnEnemyMatchingStarted;
    public System.Action OnDisconnected;
    public System.Action OnRetrySuccess;
    public System.Action OnConnectionError;

    /// <summary>
    /// Reads the singleton on every access, so after RetryMatching swaps in a new session,
    /// pvpSession and the other properties all see it.
    /// </summary>
    private PVPSectionData pvpSectionData
    {
        get
        {
            return SectionDataManager.instance.pvpSectionData;
        }
    }

    private PvpSession pvpSession
    {
        get
        {
            return pvpSectionData.pvpSession;
        }
    }

    private PlayerColiseumGradeData playerColiseumGradeData
    {
        get
        {
            return PlayerColiseumGradeData.GetPlayerColiseumGradeData();
        }
    }

    private bool isTagMatchRoomHost
    {
        get
        {
            return pvpSectionData.pvpSession.isHost;
        }
    }

    /// <summary>
    /// Stays within 0 to 2. It chooses the retry timer length and which matching properties
    /// RefreshRoomStatus writes, and it is prefixed to every log line.
    /// </summary>
    public int retryCount { get; private set; }

    /// <summary>
    /// True from the start of RetryMatching until the new session has joined. Ready and start
    /// events that arrive in that gap are treated as connection errors.
    /// </summary>
    private bool isOnRetry { get; set; }

    /// <summary>
    /// Returns the timer's TimerDuration, or 0 when there is no timer, as when room tags are used.
    /// </summary>
    public float retryTimeDuration
    {
        get
        {
            return matchingRetryTimer != null ? matchingRetryTimer.TimerDuration : 0;
        }
    }

    /// <summary>
    /// Set only after the enemy matching room has been joined or created successfully.
    /// </summary>
    public bool isTagMatchSuccess { get; private set; }

    /// <summary>
    /// Subscribing comes before checking ready players, so a partner who is already ready is
    /// handled at once. The retry timer is started only when room tags are off.
    /// </summary>
    public TagMatchPhotonBackend()
    {
        isOnRetry = false;

        RegisterCallbacks("OnTagMatchPhotonBackend Constructor");
        CheckTagMatchReadyPlayers();

        if (RoomTagManager.instance.coliseumUseRoomTag)
        {
            matchingRetryTimer = null;
        }
        else
        {
            StartRetryTimer("TagMatchPhotonBackend - InitializeTimer");
        }
    }

    private void RegisterCallbacks(string info = "")
    {
        // Without a session there is nothing to subscribe to, so the call quietly does nothing.
        if (pvpSession == null)
        {
            return;
        }

        TagLogger(String.Format("PVPTagMatchPageScene - Register Callbacks - Info: {0}", info));

        // Unsubscribing first stops a second RegisterCallbacks call from adding every handler
        // twice; removing a handler that was never added has no effect.
        UnregisterCallbacks("Reset before register");

        pvpSession.OnPlayerTagMatchReadyDelegate += OnPlayerTagMatchReady;
        pvpSession.OnStartEnemyMatchingRoomDelegate += OnStartEnemyMatching;
        pvpSession.OnPlayerLeftTagMatchDelegate += OnPlayerLeftTagMatch;
        pvpSession.OnPlayerJoinedTagMatchDelegate += OnPlayerJoinedTagMatch;

        pvpSession.OnTagMatchDisconnectedDelegate += OnTagMatchDisconnected;

        pvpSession.OnTagMatchingCreateRoomFailedDelegate += OnTagMatchingCreateRoomFailed;
        pvpSession.OnEnemyMatchingJoinRoomFailedDelegate += OnEnemyMatchingJoinRoomFailed;
        pvpSession.OnEnemyMatchingCreateRoomFailedDelegate += OnEnemyMatchingCreateRoomFailed;
    }

    public void UnregisterCallbacks(string info = "")
    {
        if (pvpSession == null)
        {
            return;
        }

        TagLogger(String.Format("PVPTagMatchPageScene - Unregister Callbacks - Info: {0}", info));

        pvpSession.OnPlayerTagMatchReadyDelegate -= OnPlayerTagMatchReady;
        pvpSession.OnStartEnemyMatchingRoomDelegate -= OnStartEnemyMatching;
        pvpSession.OnPlayerLeftTagMatchDelegate -= OnPlayerLeftTagMatch;
        pvpSession.OnPlayerJoinedTagMatchDelegate -= OnPlayerJoinedTagMatch;

        pvpSession.OnTagMatchDisconnectedDelegate -= OnTagMatchDisconnected;

        pvpSession.OnEnemyMatchingJoinRoomFailedDelegate -= OnEnemyMatchingJoinRoomFailed;
        pvpSession.OnTagMatchingCreateRoomFailedDelegate -= OnTagMatchingCreateRoomFailed;
        pvpSession.OnEnemyMatchingJoinRoomFailedDelegate -= OnEnemyMatchingJoinRoomFailed;
        pvpSession.OnEnemyMatchingCreateRoomFailedDelegate -= OnEnemyMatchingCreateRoomFailed;
    }

    private void OnPlayerTagMatchReady(int readyPlayerId)
    {
        TagLogger(String.Format("[OnPlayerTagMatchReady] readyPlayerId : {0}", readyPlayerId));

        // A ready event during a retry, or with no local player, clears the matching flags and
        // reports a connection error instead.
        if (isOnRetry || pvpSession == null || pvpSession.myPlayer == null)
        {
            TagLogger(String.Format("[OnStartEnemyMatching] isOnRetry:{0}, pvpSession:{1}", isOnRetry, pvpSession != null));
            PVPMatchingCancelHelper.ClearFlags();
            if (OnConnectionError != null) OnConnectionError();

            return;
        }

        List<PvpPlayer> battlePlayers = pvpSession.playerDeck.battlePlayers;

        // 準備OKになったプレイヤーの View を.
        PvpPlayer player = battlePlayers.Find(bp => bp.playerId == readyPlayerId);
        if (player != null)
        {
            // Passes 0 for the local player and 1 for the partner.
            if (OnPlayerReady != null) OnPlayerReady(player.isSelf ? 0 : 1);
        }

        // 自分以外の準備完了ならSE.
        if (pvpSession.myPlayer.playerId != readyPlayerId)
        {
            Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_60);
        }
        // Matching starts only when exactly two battle players are ready.
        if (battlePlayers.FindAll(bp => bp.isTagMatchReady).Count == 2)
        {
            TagLogger(String.Format("[OnPlayerTagMatchReady] Both player OK !"));

            // ２人とも準備OKならマッチング開始.
            pvpSectionData.myPvpTagTeam = new PvpPlayer[2];
            for(int i = 0; i < battlePlayers.Count; i++)
            {
                // The host goes in slot 0 and the guest in slot 1. For example, a host with 1200
                // points and a guest with 1500 give myTeamMaxPoint 1500.
                int index = battlePlayers[i].isHost ? 0 : 1;
                pvpSectionData.myPvpTagTeam[index] = battlePlayers[i];
            }

            pvpSectionData.myTeamMaxPoint = Mathf.Max(pvpSectionData.myPvpTagTeam[0].shougoPoint, pvpSectionData.myPvpTagTeam[1].shougoPoint);

            // タグマッチ完了.
            if (OnAllPlayerReady != null) OnAllPlayerReady();

            // 通常マッチングで使用するので、playerIds を更新.
            pvpSectionData.tagMatchingPlayerIdsCsv = pvpSession.playerDeck.playersIdsCsv;

            // Only the host sends the enemy-match request, so the pair makes one request; the
            // guest waits for the start event.
            if (isTagMatchRoomHost)
            {
                StartEnemyMatching();
            }
        }
    }

    private void OnStartEnemyMatching(int actorGroup, string roomId, string roomToken, string key)
    {
        TagLogger(String.Format("[OnStartEnemyMatching] actorGroup: {0}, roomId: {1}", actorGroup, roomId));

        if (isOnRetry || pvpSession == null || pvpSession.myPlayer == null)
        {
            TagLogger(String.Format("[OnStartEnemyMatching] isOnRetry:{0}, pvpSession:{1}", isOnRetry, pvpSession != null));
            PVPMatchingCancelHelper.ClearFlags();
            if (OnConnectionError != null) OnConnectionError();

            return;
        }
        // The team number and matching key come from the start event. SetMyPvpTagTeam must succeed
        // for this actorGroup, or the flow ends with a connection error.
        pvpSession.myPlayer.teamNumber = actorGroup;
        pvpSectionData.pvpMatchingKey = key;

        if (!pvpSectionData.SetMyPvpTagTeam(actorGroup))
        {
            TagLogger(String.Format("[OnStartEnemyMatching] error myPvpTagTeam null"));
            if (OnConnectionError != null) OnConnectionError();

            return;
        }

        // コールバック.
        if (OnEnemyMatchingStarted != null) OnEnemyMatchingStarted();

        // From here the retry timer and the tag-match subscriptions are removed, so no retry or
        // late tag event can interfere. The session state becomes EnemyMatch before the room join
        // starts.
        StopRetryTimer("OnStartEnemyMatching");
        UnregisterCallbacks("OnStartEnemyMatching");
        pvpSession.sessionState = PvpSession.SessionStates.EnemyMatch;

        // 通常マッチング.
        RemovePasswordedRoomIfNeeded(delegate()
        {
            // Runs when the host's tag-room removal response arrives, or at once for a guest or
            // when room tags are off.
            JoinOrCreateEnemyMatchingRoom(roomId, roomToken);
        });
    }

    private void OnPlayerLeftTagMatch(PvpPlayer leavingPlayer)
    {
        TagLogger(String.Format("[OnPlayerLeftTagMatch] playerId: {0}", leavingPlayer.playerId));

        // 退出した自分のイベントは無視.
        if (leavingPlayer.playerId == pvpSession.myPlayer.playerId)
        {
            // The leave event for the local player is only logged.
            TagLogger(String.Format("[OnPlayerLeftTagMatch] My Player Leave !"));
            return;
        }
 
        // When the partner leaves, the local ready flag is cleared and the room's matching
        // properties are written again for the current retryCount.
        pvpSession.myPlayer.isTagMatchReady = false;
        RefreshRoomStatus();

        if (OnPlayerLeft != null) OnPlayerLeft();
    }

    private void OnPlayerJoinedTagMatch(PvpPlayer battlePlayer)
    {
        TagLogger(String.Format("[OnPlayerJoinedTagMatch] playerId: {0}", battlePlayer.playerId));

        if (OnPlayerJoined != null) OnPlayerJoined();
    }

    private void OnEnemyMatchingJoinRoomFailed(short returnCode)
    {
        // Only these three return codes clear the matching flags; any other join failure is
        // ignored here.
        if(returnCode == 32764 || returnCode == 32758 || returnCode == 32765)
        {
            TagLogger(String.Format("[OnEnemyMatchingJoinRoomFailed] returnCode: {0}", returnCode));
            PVPMatchingCancelHelper.ClearFlags();
        }
    }

    private void OnEnemyMatchingCreateRoomFailed(short returnCode)
    {
        TagLogger(String.Format("[OnEnemyMatchingCreateRoomFailed] returnCode: {0}", returnCode));
        PVPMatchingCancelHelper.ClearFlags();
    }

    private void OnTagMatchingCreateRoomFailed(short returnCode)
    {
        TagLogger(String.Format("[OnTagMatchingCreateRoomFailed] returnCode: {0}", returnCode));
        PVPMatchingCancelHelper.ClearFlags();
    }

    private void OnTagMatchDisconnected()
    {
        TagLogger(String.Format("[OnTagMatchDisconnected]"));

        // Disconnect events after the first are ignored.
        if (isDisconnected)
        {
            return;
        }

        isDisconnected = true;
        if (OnDisconnected != null) OnDisconnected();
    }

    private void RemovePasswordedRoomIfNeeded(System.Action onRoomRemoved)
    {
        TagLogger(String.Format("[RemovePasswordedRoomIfNeeded] - Start"));

        if (pvpSession == null)
        {
            TagLogger(String.Format("[RemovePasswordedRoomIfNeeded] - Pvp Session Null"));
            return;
        }

        // Only a host using room tags removes the tag room on the server, and the request is sent
        // at most once. In every other case the callback runs straight away.
        if (isTagMatchRoomHost && RoomTagManager.instance.coliseumUseRoomTag)
        {
            if (isRoomRemoved == false)
            {
                isRoomRemoved = true;

                // The response content is not checked; its arrival alone continues to
                // onRoomRemoved.
                ColiseumServiceGenerated.New().ColiseumTagRoomRemove(
                    delegate (ColiseumTagRoomRemoveResponse response) {
                        if (onRoomRemoved != null)
                        {
                            onRoomRemoved();
                        }
                    }
                );
            }
        }
        else
        {
            if (onRoomRemoved != null)
            {
                onRoomRemoved();
            }
        }
    }

    private void StartEnemyMatching()
    {
        TagLogger (String.Format("ColiseumMatchingAPI - Request | playerIdsCsv:{0}",pvpSectionData.tagMatchingPlayerIdsCsv));

        // An empty tag id is sent when room tags are off.
        string roomTagId = RoomTagManager.instance.coliseumUseRoomTag ? RoomTagManager.instance.coliseumRoomTagId : string.Empty;

        ColiseumServiceGenerated.New().ColiseumMatching(
            pvpSectionData.tagMatchingPlayerIdsCsv,
            0,
            pvpSectionData.myTeamMaxPoint,
            roomTagId,
            delegate(ColiseumMatchingResponse response) {
                // The response's actorGroup, room id, token and key go to the session. If the
                // session cannot start, the scene is told through OnConnectionError.
                if (!pvpSession.EnemyMatchStart(response.actorGroup, response.roomId, response.roomToken, response.key))
                {
                    TagLogger(String.Format("[EnemyMatchStart] - Photon Fail"));

                    // TagMatchPageScene に戻す.
                    if (OnConnectionError != null) OnConnectionError();
                }

                TagLogger(String.Format("[EnemyMatchStart] - Success"));
            },
            delegate (ErrorData error) {
                TagLogger(String.Format("[EnemyMatchStart] - Failed"));

                // TagMatchPageScene に戻す.
                if (OnConnectionError != null) OnConnectionError();
            }
        );
    }

    private void JoinOrCreateEnemyMatchingRoom(string roomId, string roomToken)
    {
       TagLogger ("JoinOrCreateEnemyMatchingRoom Service : Start");

        // The loading overlay stays up during the join and is hidden in the callback whatever the
        // outcome.
        Singleton<LoadingManager>.Instance.ShowLoading();

        PvpSessionService.New().JoinOrCreateEnemyMatchingRoom(pvpSession, roomId, roomToken, delegate(Metadata metadata) {
            Singleton<LoadingManager>.Instance.HideLoading();

            if (metadata.isSuccess)
            {
                isTagMatchSuccess = true;
               TagLogger ("JoinOrCreateEnemyMatchingRoom Service : Success");

                // 自分の称号ポイントを設定.
                pvpSession.SetTagTeamInRoomProperties(pvpSession.myPlayer.teamNumber, pvpSectionData.myPvpTagTeam);

                Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_98);

                // マッチング開始.
                PVPMatchingCancelHelper.SetTagMatchingCancelFlag(false);
                PVPMatchingCancelHelper.SetEnemyMatchingCancelFlag(true);
                Singleton<SceneManager>.Instance.ChangeGroupSceneWithWhiteOutWithLoading<PvpGroupScene>();
            }
            else
            {
               TagLogger ("JoinOrCreateEnemyMatchingRoom Service : Failed");
                // TagMatchPageScene に戻す.
                if(OnConnectionError != null) OnConnectionError();
            }
        }); 
    }

    private void RetryMatching()
    {
        isOnRetry = true;
        // Keeps retryCount at most 2. A third retry would reach 3 and is set back to 2, so every
        // later retry repeats the widest settings.
        retryCount++;
        if(retryCount > 2)
        {
            retryCount = 2;
            TagLogger(String.Format("[RetryMatching] - Non conditional retry"));
        }

        // フラグをクリアする
        ClearTagMatchingSession("OnRetryMatching");

        // リトライ開始.
        Singleton<LoadingManager>.Instance.ShowLoading();

        TagLogger(String.Format("JoinOrCreatePVPSession Service : Start"));

        // Builds a new PvP player and joins or creates a tag room using the player's grade, the
        // grade group used for matching, and the current retryCount.
        PvpPlayer player = PlayerDataManager.instance.CreatePVPPlayer();
        PvpSessionService.New().JoinOrCreateTagMatchingRoom(player, playerColiseumGradeData.shougoGrade, playerColiseumGradeData.matchingShougoGradeGroup, retryCount, delegate(Metadata metadata,  PvpSession joinedOrCreatedPvpSession)
        {
            Singleton<LoadingManager>.Instance.HideLoading();

            if (metadata.isSuccess)
            {
                TagLogger(String.Format("JoinOrCreatePVPSession Service : Success"));

                isOnRetry = false;
                // The new session must be stored in the section data before subscribing again,
                // because the pvpSession property reads it from there. After that, any partner who
                // is already ready is handled and a new timer is started with a length based on
                // retryCount.
                pvpSectionData.pvpSession = joinedOrCreatedPvpSession;
                RegisterCallbacks("OnRetryMatching");
                CheckTagMatchReadyPlayers();
                StartRetryTimer("OnRetryMatching");

                if (OnRetrySuccess != null) OnRetrySuccess();
            }
            else
            {
                TagLogger(String.Format("JoinOrCreatePVPSession Service : Failed"));

                // On failure only the dialog is shown: isOnRetry stays true and no new timer is
                // started.
                SystemMessageManager.OpenDialog(Localization.Get("connection_error_title"), Localization.Get("connection_error_message"),
                    new Button.Params("OK"));
            }
        });
    }

    private void RefreshRoomStatus()
    {
        TagLogger(String.Format("[RefreshRoomStatus] - Start"));

        // Properties are written only while the client is in a room.
        if (pvpSession == null || (pvpSession.IsInRoom == false) || pvpSession._client.CurrentRoom == null)
        {
            TagLogger(String.Format("[RefreshRoomStatus] - Null Check Failed"));
            return;
        }

        ExitGames.Client.Photon.Hashtable roomProperties = pvpSession._client.CurrentRoom.CustomProperties;

        // retryCount 0 writes only C0, the grade. 1 adds C1, the grade group. 2 also sets C2 to 1.
        // Keys above the current count are removed, so no leftover higher-level keys stay in the
        // room.
        if (retryCount == 0)
        {
            roomProperties["C0"] = playerColiseumGradeData.shougoGrade;
            roomProperties.Remove("C1");
            roomProperties.Remove("C2");
        }
        else if (retryCount == 1)
        {
            roomProperties["C0"] = playerColiseumGradeData.shougoGrade;
            roomProperties["C1"] = playerColiseumGradeData.shougoGradeGroup;
            roomProperties.Remove("C2");
        }
        else if (retryCount == 2)
        {
            roomProperties["C0"] = playerColiseumGradeData.shougoGrade;
            roomProperties["C1"] = playerColiseumGradeData.shougoGradeGroup;
            roomProperties["C2"] = 1;
        }

        // Sends the whole edited property table back to the room.
        pvpSession._client.CurrentRoom.SetCustomProperties(roomProperties, null, false);
    }

    private void StartRetryTimer(string info = "")
    {
        TagLogger(String.Format("[StartRetryTimer] - Info: {0}", info));

        // Replaces the timer reference; PVPMatchingHelper picks the length from retryCount.
        matchingRetryTimer = ActionTimer.StartTimer(RetryMatching, PVPMatchingHelper.GetMatchingRetryTime(retryCount));
    }

    private void StopRetryTimer(string info = "")
    {
        TagLogger(String.Format("[StopRetryTimer] - Info: {0}", info));

        // Terminates the timer but keeps the reference, so retryTimeDuration still reads from it.
        if (matchingRetryTimer != null)
        {
            matchingRetryTimer.Terminate();
        }
    }

    /// <summary>
    /// Calls OnPlayerTagMatchReady for each partner already marked ready in the deck; the local
    /// player is skipped.
    /// </summary>
    private void CheckTagMatchReadyPlayers()
    {
        TagLogger(String.Format("[CheckTagMatchReadyPlayers] - Start"));

        foreach (PvpPlayer player in pvpSession.playerDeck.battlePlayers)
        {
            if (player.isTagMatchReady && !player.isSelf)
            {
                OnPlayerTagMatchReady(player.playerId);
            }
        }
    }

    public void PauseRetryTimer(string info = "")
    {
        TagLogger (String.Format ("[PauseRetryTimer] - Info: {0}", info));

        // Does nothing when there is no timer, as when room tags are used.
        if (matchingRetryTimer != null)
        {
            matchingRetryTimer.Pause ();
        }
    }

    public void ResumeRetryTimer(string info = "")
    {
        TagLogger (String.Format ("[ResumeRetryTimer] - Info: {0}", info));

        // Does nothing when there is no timer, as when room tags are used.
        if (matchingRetryTimer != null)
        {
            matchingRetryTimer.Resume ();
        }
    }

    /// <summary>
    /// The order matters. The timer is stopped first so RetryMatching cannot fire during teardown.
    /// Then the host's tag room is removed, with no follow-up action, and the subscriptions are
    /// dropped before the session is destroyed. RetryMatching calls this itself before joining
    /// again.
    /// </summary>
    public void ClearTagMatchingSession(string info = "")
    {
        TagLogger (String.Format ("[ClearTagMatchingSession] - Info:{0}", info));

        // 状態をクリアしていなかったため前回の状態が残る不具合の対応.
        StopRetryTimer ("OnClearTagMatchingSession - " + info);
        RemovePasswordedRoomIfNeeded(null);
        UnregisterCallbacks ("OnClearTagMatchingSession - " + info);
        pvpSectionData.DestroySession();
    }

    private void TagLogger(string log)
    {
        // With retryCount 1 and the log "x", the line becomes "RETRY:1 - x". It goes to the custom
        // log under "PVPTAG" and is also left as a Crittercism breadcrumb.
        string addedLog = string.Format("RETRY:{0} - {1}", retryCount, log);
        CustomLogger.CompleteLog(addedLog, "PVPTAG", "g");
        Crittercism.LeaveBreadcrumb("PVPTAG - " + addedLog);
    }
}
