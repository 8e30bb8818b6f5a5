/*
 * Runs one PvP match over Photon LoadBalancing, from matchmaking through battle, on top of
 * MultiplayerSession. sessionState picks the phase: tag match, enemy match, solo enemy match or
 * battle. Disconnects, joins, leaves and failed room operations are routed to that phase's own
 * events. Matchmaking uses an SQL lobby whose filter widens with each retry, and encrypted custom
 * events carry tag-match readiness and the hand-off to the enemy-match room. In battle,
 * ReadyToSyncState raises a cached TURN_FINISH, ParseTurnFinishEvent marks each reporting player
 * ready, and every Service call runs CheckSync. CheckSync either completes the round through
 * OnPvpStateSynced or advances the timeout and retry clocks and kicks players who never reported,
 * so Service must be called regularly.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using System;
using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;
using Beltelio.Util;

/// <summary>
/// Instances come only from CreateSession, because the constructor is private.
/// </summary>
public class PvpSession : MultiplayerSession
{
    /// <summary>
    /// For each disconnect, HandleOnStateChangeAction fires at most one of these four events,
    /// chosen by sessionState; OnDisconnectedDelegate is the one used in Battle.
    /// </summary>
    public override event OnDisconnected OnDisconnectedDelegate;
    public event OnDisconnected OnTagMatchDisconnectedDelegate;
    public event OnDisconnected OnEnemyMatchDisconnectedDelegate;
    public event OnDisconnected OnSoloEnemyMatchDisconnectedDelegate;
    public override event OnForcedLeave OnForcedLeaveDelegate;
    public override event OnGameStateChanged OnGameStateChangedDelegate;
    public override event OnGameStateSynchronized OnGameStateSyncedDelegate;
    /// <summary>
    /// The battle variant is raised from ProcessLeavingPlayer, so it covers players kicked by a
    /// sync timeout as well as players who really left the room.
    /// </summary>
    public delegate void OnPlayerLeft(PvpPlayer leavingPlayer);
    public event OnPlayerLeft OnPlayerLeftTagMatchDelegate;
    public event OnPlayerLeft OnPlayerLeftEnemyMatchDelegate;
    public event OnPlayerLeft OnPlayerLeftSoloEnemyMatchDelegate;
    public event OnPlayerLeft OnPlayerLeftBattleDelegate;
    public delegate void OnPlayerJoined(PvpPlayer joiningPlayer);
    public event OnPlayerJoined OnPlayerJoinedTagMatchDelegate;
    public event OnPlayerJoined OnPlayerJoinedEnemyMatchDelegate;
    public event OnPlayerJoined OnPlayerJoinedSoloEnemyMatchDelegate;
    /// <summary>
    /// The argument is the playerId decrypted from a TAG_MATCH_READY event; it is passed on even
    /// when no battle player has that id.
    /// </summary>
    public delegate void OnTagMatchReady(int readyPlayerId);
    public event OnTagMatchReady OnPlayerTagMatchReadyDelegate;
    /// <summary>
    /// The four values arrive in the order EnemyMatchStart writes them.
    /// </summary>
    public delegate void OnEnemyMatchingRoom(int actorGroup, string roomId, string roomToken, string key);
    public event OnEnemyMatchingRoom OnStartEnemyMatchingRoomDelegate;
    public delegate void OnDeckSync();
    public event OnDeckSync OnEnemyMatchingDeckSyncDelegate;
    /// <summary>
    /// returnCode is the nonzero ReturnCode of the failed Photon operation response.
    /// </summary>
    public delegate void OnCreateRoomFailed(short returnCode);
    public event OnCreateRoomFailed OnTagMatchingCreateRoomFailedDelegate;
    public event OnCreateRoomFailed OnEnemyMatchingCreateRoomFailedDelegate;
    public event OnCreateRoomFailed OnSoloEnemyMatchingCreateRoomFailedDelegate;
    public delegate void OnJoinRoomFailed(short returnCode);
    public event OnJoinRoomFailed OnTagMatchingJoinRoomFailedDelegate;
    public event OnJoinRoomFailed OnEnemyMatchingJoinRoomFailedDelegate;
    public event OnJoinRoomFailed OnSoloEnemyMatchingJoinRoomFailedDelegate;

    /// <summary>
    /// Indicates the type of session as what you are facing
    /// </summary>
    public enum SessionStates
    {
        TagMatch,  // Waiting in matching room for tag match
        EnemyMatch, // Waiting in matching room for VS match
        SoloEnemyMatch, // Playing alone with enemy from event
        Battle, // Playing in battle.
    }
    /// <summary>
    /// Written only through the sessionState property, so every transition leaves a breadcrumb.
    /// </summary>
    private SessionStates _sessionState;

    /// <summary>
    /// The constructor gives the base class a BypassedPvpInternalLoadBalancingClient, so this cast
    /// recovers that type for SetPvpSession, isReconnecting and SetGameFinishedFlag; `as` yields
    /// null if _client holds any other type.
    /// </summary>
    private BypassedPvpInternalLoadBalancingClient bypassedClient
    {
        get
        {
            return _client as BypassedPvpInternalLoadBalancingClient;
        }
    }

    /// <summary>
    /// Indicates the current turn player.
    /// </summary>
    private PvpPlayer _currentTurnPlayer;

    /// <summary>
    /// Compared with _elapsedSyncTime in CheckTimeout; a pvpPhotonReconnectTime of 30 gives a limit
    /// of 55.
    /// </summary>
    private int PvpSyncTimeOut { get { return BattleValueData.pvpPhotonReconnectTime + 25; } } // タイムアウト時間
    /// <summary>
    /// In milliseconds, as Photon room TTLs are; a pvpPhotonReconnectTime of 30 keeps an empty
    /// battle room for 30 * 1000 + 15000 = 45000 ms.
    /// </summary>
    private static int BattleEmptyRoomTTL { get { return BattleValueData.pvpPhotonReconnectTime * 1000 + 15000; } } // Emptyルームの維持時間
    private static int BattlePlayerTTL { get { return BattleValueData.pvpPhotonReconnectTime * 1000; } } // 別端末からの再接続待ち時間
    /// <summary>
    /// Set by StartSyncTimeoutTimer when this client's own TURN_FINISH comes back; cleared on
    /// timeout and when a sync round completes.
    /// </summary>
    internal bool _isSyncTimeoutTimerStarted { get; private set; } // Timerのスタートフラグ
    internal float _elapsedSyncTime { get; private set; }
    /// <summary>
    /// Counts resends of the first-sync TURN_FINISH and is capped by _turnFinishRetryCount.
    /// </summary>
    internal int _currentTurnFinishRetryCount { get; private set; } // ターン送信のリトライ回数
    internal float _elapsedRetryTime { get; private set; }
    /// <summary>
    /// Non-null only while the round started with syncCount 0, so only the first sync is ever
    /// resent.
    /// </summary>
    internal PvpSyncState _turnFinishSyncStateForRetry { get; private set; }

    public PvpDeck playerDeck
    {
        get;
        private set;
    }

    public PvpPlayer myPlayer
    {
        get;
        private set;
    }

    public override int playerId
    {
        get
        {
            return myPlayer.playerId;
        }
    }

    /// <summary>
    /// Keyed by syncerPlayerId, it holds the latest accepted TURN_FINISH state of each player for
    /// the current round; OnPvpStateSynced clears it.
    /// </summary>
    private Dictionary<int, PvpSyncState> _syncStateDictionary;
    /// <summary>
    /// The resend limit for the first sync, read once at construction from the server-provided
    /// version info.
    /// </summary>
    private int _turnFinishRetryCount;
    private Hashtable _nextGameState;
    /// <summary>
    /// Maps each kicked player to the player who announced the kick; the value is null when the
    /// sender's Photon id matches no battle player.
    /// </summary>
    internal Dictionary<PvpPlayer, PvpPlayer> _kickedTimeoutPlayers = new Dictionary<PvpPlayer, PvpPlayer>();

    /// <summary>
    /// Connect runs last, after the client is bound back to this session and the deck and sync
    /// dictionary exist; the local player is added to the deck afterwards by CreateSession.
    /// </summary>
    private PvpSession(PvpPlayer myPlayer, string appID, string token, string roomToken) :
        base(new BypassedPvpInternalLoadBalancingClient(MultiplayerSession.connectionProtocol), appID, token, roomToken, myPlayer.playerId.ToString())
    {
        bypassedClient.SetPvpSession(this);
        this.myPlayer = myPlayer;
        playerDeck = new PvpDeck();
        _syncStateDictionary = new Dictionary<int, PvpSyncState>();
        _turnFinishRetryCount = ApplicationLogic.instance.versionInfo.pvpFirstSyncStateRetryCount;
        Connect();
    }

    public int soloEnemyId { get; set; }
    public bool isSoloPvp { get; private set; }

    /// <summary>
    /// Used as the room size by JoinOrCreateRandomRoom and SoloEnemyMatchingCreateRoom; tag-match
    /// and CreateRoom rooms are always sized 2 regardless.
    /// </summary>
    public byte maxPlayer
    {
        get
        {
            if (isSoloPvp)
            {
                return 2;
            }

            return 4;
        }
    }

    /// <summary>
    /// Every handler below reads this to decide which phase event fires, so a transition must be
    /// set before the callbacks for the new phase are expected.
    /// </summary>
    public SessionStates sessionState
    {
        get
        {
            return _sessionState;
        }
        set
        {
            Crittercism.LeaveBreadcrumb("PvpSessionState: " + _sessionState + " -> " + value);
            _sessionState = value;
        }
    }

    public bool isHost
    {
        get
        {
            return myPlayer.isHost;
        }
    }
    /// <summary>
    /// True only while connected to a Photon game server, not to the master server.
    /// </summary>
    public bool isValidSessionState
    {
        get
        {
            return isConnected && _client.Server == LoadBalancingClient.ServerConnection.GameServer;
        }
    }

    public bool isConnected
    {
        get
        {
            return _client != null && _client.IsConnected;
        }
    }
    /// <summary>
    /// Filled from the room id in an ENEMY_MATCH_START event.
    /// </summary>
    public string pvpRoomId { get; set; }
    /// <summary>
    /// True when the current round carries a game state, false for an event-only sync.
    /// </summary>
    internal bool _isSyncingState { get; private set; }
    /// <summary>
    /// Gates CheckSync inside Service; true from ReadyToSyncState until OnPvpStateSynced.
    /// </summary>
    internal bool _isSyncingEvent { get; private set; }
    /// <summary>
    /// Set once UseCurrentMasterClientGameStateIfAvailable has chosen a state; the next Syncing
    /// call then completes the round.
    /// </summary>
    internal bool _hasValidNextGameState { get; private set; }
    /// <summary>
    /// Never reset, so an event-only round passes on the seed of the last state sync, or 0 if there
    /// was none.
    /// </summary>
    internal int _nextRandomSeed { get; private set; }

    /// <summary>
    /// Track the bypassed client's reconnect. When a reconnect ends, bypassFinised forces one
    /// Syncing call even if not every player has reported.
    /// </summary>
    private bool bypassing = false;
    private bool bypassFinised = false;


    /// <summary>
    /// Creates instance of PvpSession.
    /// </summary>
    /// <param name="isSoloPvp">Whether the session is played alone against an event enemy</param>
    /// <param name="myPlayer">Local player</param>
    /// <param name="appID">Photon id</param>
    /// <param name="token">Provided by server</param>
    /// <param name="roomToken">Provided by server</param>
    internal static PvpSession CreateSession(bool isSoloPvp, PvpPlayer myPlayer, string appID, string token, string roomToken)
    {
        // The constructor has already called Connect. isSoloPvp is assigned afterwards, so
        // maxPlayer reads 4 until this method finishes.
        PvpSession session = new PvpSession(myPlayer, appID, token, roomToken);
        myPlayer.SetPhotonPlayer(session._client.LocalPlayer);
        session.playerDeck.AddPlayer(myPlayer);
        session.isSoloPvp = isSoloPvp;
        // Solo sessions start in SoloEnemyMatch, all others in TagMatch.
        session.sessionState = isSoloPvp ? SessionStates.SoloEnemyMatch : SessionStates.TagMatch;
        
        return session;
    }

    /// <summary>
    /// Only Disconnected is handled. The chain fires at most one event, and if the current phase's
    /// event has no listener nothing fires: another phase's event is never used as a fallback.
    /// </summary>
    protected override void HandleOnStateChangeAction (ClientState clientState)
    {
        base.HandleOnStateChangeAction(clientState);
        switch (clientState)
        {
            case ClientState.Disconnected:
                Crittercism.LeaveBreadcrumb("Disconnected from photon");
                DebugScreen.Log(clientState.ToString());
                if (sessionState == SessionStates.TagMatch && OnTagMatchDisconnectedDelegate != null)
                {
                    OnTagMatchDisconnectedDelegate();
                }
                else if (sessionState == SessionStates.EnemyMatch && OnEnemyMatchDisconnectedDelegate != null)
                {
                    OnEnemyMatchDisconnectedDelegate();
                }
                else if (sessionState == SessionStates.SoloEnemyMatch && OnSoloEnemyMatchDisconnectedDelegate != null)
                {
                    OnSoloEnemyMatchDisconnectedDelegate();
                }
                else if (sessionState == SessionStates.Battle && OnDisconnectedDelegate != null)
                {
                    OnDisconnectedDelegate();
                }
                break;
        }
    }
    /// <summary>
    /// The base class handles its own codes first; codes not listed here are left to it.
    /// </summary>
    protected override void OnEvent (EventData photonEvent)
    {
        base.OnEvent(photonEvent);
        switch (photonEvent.Code)
        {
            case (byte)PvpEvent.TAG_MATCH_READY:
                ParsePlayerTagMatchReadyEvent(photonEvent);
                break;
            case (byte)PvpEvent.ENEMY_MATCH_START:
                ParseEnemyMatchStartEvent(photonEvent);
                break;
            case (byte)PvpEvent.ENEMY_MATCH_SYNC_DECK:
                ParseSynchronizePvpDeckEvent(photonEvent);
                break;
            case (byte)PvpEvent.TIMEOUT_PLAYER:
                ParseTimeoutPlayerEvent(photonEvent);
                break;
            case (byte)PvpEvent.BATTLE_FINISH:
                ParseBattleFinishEvent(photonEvent);
                break;
        }
    }

    /// <summary>
    /// Only failures, meaning a nonzero ReturnCode, are reported. CreateGame can fail in any
    /// matching phase, JoinGame is reported only for EnemyMatch's join by room id, and
    /// JoinRandomGame only for the tag and solo random joins. sessionState holds one value, so at
    /// most one event fires.
    /// </summary>
    protected override void HandleOnOperationResponse (OperationResponse operationResponse)
    {
        base.HandleOnOperationResponse(operationResponse);
        switch(operationResponse.OperationCode)
        {
            case (byte)OperationCode.CreateGame:
                if(operationResponse.ReturnCode != 0)
                {
                    if (sessionState == SessionStates.TagMatch && OnTagMatchingCreateRoomFailedDelegate != null)
                    {
                        OnTagMatchingCreateRoomFailedDelegate(operationResponse.ReturnCode);
                    }

                    if (sessionState == SessionStates.EnemyMatch && OnEnemyMatchingCreateRoomFailedDelegate != null)
                    {
                        OnEnemyMatchingCreateRoomFailedDelegate(operationResponse.ReturnCode);
                    }

                    if (sessionState == SessionStates.SoloEnemyMatch && OnSoloEnemyMatchingCreateRoomFailedDelegate != null)
                    {
                        OnSoloEnemyMatchingCreateRoomFailedDelegate(operationResponse.ReturnCode);
                    }
                }
                break;
            case (byte)OperationCode.JoinGame:
                if (operationResponse.ReturnCode != 0)
                {
                    if (sessionState == SessionStates.EnemyMatch && OnEnemyMatchingJoinRoomFailedDelegate != null)
                    {
                        OnEnemyMatchingJoinRoomFailedDelegate(operationResponse.ReturnCode);
                    }
                }
                break;
            case (byte)OperationCode.JoinRandomGame:
                if (operationResponse.ReturnCode != 0)
                {
                    if (sessionState == SessionStates.TagMatch && OnTagMatchingJoinRoomFailedDelegate != null)
                    {
                        OnTagMatchingJoinRoomFailedDelegate(operationResponse.ReturnCode);
                    }

                    if (sessionState == SessionStates.SoloEnemyMatch && OnSoloEnemyMatchingJoinRoomFailedDelegate != null)
                    {
                        OnSoloEnemyMatchingJoinRoomFailedDelegate(operationResponse.ReturnCode);
                    }
                }
                break;
        }
    }

    protected override void ParseJoiningPlayer(EventData eventData)
    {
        base.ParseJoiningPlayer(eventData);
        // The Photon actor number identifies the player, not the game playerId.
        int joiningActorNr = (int)eventData.Parameters[ParameterCode.ActorNr];
        int localActorId = _client.LocalPlayer.ID;
        bool isForMe = joiningActorNr == localActorId;
        bool isInBattle = sessionState == SessionStates.Battle;

        // When the local player has just entered, the room already lists everyone present. Each
        // remote player is added to the deck without raising join events; in Battle they are only
        // logged.
        if (isForMe)
        {
            foreach (ExitGames.Client.Photon.LoadBalancing.Player photonPlayer in _client.CurrentRoom.Players.Values)
            {
                if (photonPlayer.ID != localActorId)
                {
                    PvpPlayer remotePlayer = PvpPlayer.NewInstanceFromPhotonPlayer(photonPlayer);
                    Crittercism.LeaveBreadcrumb(string.Format("[{0}]JoiningPlayer: {1} - {2} - {3}",
                                                              sessionState,
                                                              remotePlayer.playerId,
                                                              remotePlayer.name,
                                                              remotePlayer.photonId));

                    if (!isInBattle)
                    {
                        playerDeck.AddPlayer(remotePlayer);
                    }
                }
            }
        }
        else
        {
            // NormalPvpSessionの場合、LocalPlayerは既に入室している状態。
            // CurrentRoom.Players は一人ずつAddされていくので joiningActorNr が指す対象を取り出す。
            ExitGames.Client.Photon.LoadBalancing.Player joiningPhotonPlayer = _client.CurrentRoom.Players[joiningActorNr];

            // PvpPlayerのインスタンスを作成する。
            PvpPlayer joiningPlayer = PvpPlayer.NewInstanceFromPhotonPlayer(joiningPhotonPlayer);
            Crittercism.LeaveBreadcrumb(string.Format("[{0}]JoiningPlayer: {1} - {2} - {3}",
                                                      sessionState,
                                                      joiningPlayer.playerId,
                                                      joiningPlayer.name,
                                                      joiningPlayer.photonId));

            // The phase join event fires only outside Battle and only when AddPlayer reports
            // success.
            if (!isInBattle && playerDeck.AddPlayer(joiningPlayer))
            {
                if (sessionState == SessionStates.TagMatch && OnPlayerJoinedTagMatchDelegate != null)
                {
                    OnPlayerJoinedTagMatchDelegate(joiningPlayer);
                }
                else if (sessionState == SessionStates.EnemyMatch && OnPlayerJoinedEnemyMatchDelegate != null)
                {
                    OnPlayerJoinedEnemyMatchDelegate(joiningPlayer);
                }
                else if (sessionState == SessionStates.SoloEnemyMatch && OnPlayerJoinedSoloEnemyMatchDelegate != null)
                {
                    OnPlayerJoinedSoloEnemyMatchDelegate(joiningPlayer);
                }
            }
        }
    }

    #region Room and Matching
    /// <summary>
    /// Closes the room to new joiners and returns whether it was in a room to close.
    /// </summary>
    public bool CloseRoom()
    {
        bool response = false;
        if (_client.CurrentRoom != null && IsInRoom)
        {
            _client.CurrentRoom.IsOpen = false;
            response = true;
        }
        // Pumps the client right away; while a sync round is open this also runs CheckSync.
        Service();
        return response;
    }

    public override void Destroy ()
    {
        base.Destroy();
    }

    /// <summary>
    /// After destroying instance, you should call this to prevent
    /// multiple calling of the callback function when rejoining.
    /// </summary>
    public override void ResetCallbacks()
    {
        base.ResetCallbacks();
        OnTagMatchDisconnectedDelegate = null;
        OnEnemyMatchDisconnectedDelegate = null;
        OnForcedLeaveDelegate = null;
        OnGameStateChangedDelegate = null;
        OnGameStateSyncedDelegate = null;
        OnPlayerLeftTagMatchDelegate = null;
        OnPlayerLeftEnemyMatchDelegate = null;
        OnPlayerLeftBattleDelegate = null;
        OnPlayerJoinedTagMatchDelegate = null;
        OnPlayerJoinedEnemyMatchDelegate = null;
        OnPlayerTagMatchReadyDelegate = null;
        OnStartEnemyMatchingRoomDelegate = null;
        OnEnemyMatchingDeckSyncDelegate = null;
    }

    public bool LeaveRoom(Action<bool> onLeaveRoomResponse)
    {
        // The callback receives the leave result; both overloads call Service so the request goes
        // out at once.
        bool response = _client.OpLeaveRoom(onLeaveRoomResponse);
        Service();
        return response;
    }
    public bool LeaveRoom()
    {
        bool response = _client.OpLeaveRoom(false);
        Service();
        return response;
    }

    /// <summary>
    /// Reads the actor number from the event and defers to the public overload, which can also be
    /// called directly with an actor number.
    /// </summary>
    protected override void ParseLeavingPlayer (EventData eventData)
    {
        base.ParseLeavingPlayer(eventData);

        int leavingActorNr = (int)eventData.Parameters[ParameterCode.ActorNr];

        ParseLeavingPlayer(leavingActorNr);
    }

    public void ParseLeavingPlayer(int leavingActorNr)
    {
        // Returns early when the deck yields no player for this actor, so nothing fires. For
        // example, a player already removed by a timeout kick produces no second leave.
        PvpPlayer leavingPlayer = playerDeck.RemovePlayerPhotonID(leavingActorNr);

        if (leavingPlayer == null)
        {
            return;
        }

        Crittercism.LeaveBreadcrumb(string.Format("[{0}]LeavingPlayer: {1} - {2} - {3}",
                                                  sessionState,
                                                  leavingPlayer.playerId,
                                                  leavingPlayer.name,
                                                  leavingPlayer.photonId));

        if (sessionState == SessionStates.TagMatch && OnPlayerLeftTagMatchDelegate != null)
        {
            OnPlayerLeftTagMatchDelegate(leavingPlayer);
        }
        else if (sessionState == SessionStates.EnemyMatch && OnPlayerLeftEnemyMatchDelegate != null)
        {
            OnPlayerLeftEnemyMatchDelegate(leavingPlayer);
        }
        else if (sessionState == SessionStates.SoloEnemyMatch && OnPlayerLeftSoloEnemyMatchDelegate != null)
        {
            OnPlayerLeftSoloEnemyMatchDelegate(leavingPlayer);
        }
        else if (sessionState == SessionStates.Battle)
        {
            ProcessLeavingPlayer(leavingPlayer);
        }
    }

    /// <summary>
    /// Reads the client's cached lobby room list; a room not listed counts as not open.
    /// </summary>
    public bool IsRoomExistAndOpen(string roomId)
    {
        return _client.RoomInfoList.ContainsKey(roomId) && _client.RoomInfoList[roomId].IsOpen;
    }

    /// <summary>
    /// Returns -1 when the room is not listed, which differs from a listed room with 0 players;
    /// IsAnyPlayerExistInRoom is false in both cases.
    /// </summary>
    public int GetPlayerCountInRoom(string roomId)
    {
        if (_client.RoomInfoList.ContainsKey(roomId))
        {
            return _client.RoomInfoList[roomId].PlayerCount;
        }

        return -1;
    }

    public bool IsAnyPlayerExistInRoom(string roomId)
    {
        return GetPlayerCountInRoom(roomId) > 0;
    }


    /// <summary>
    /// The SQL lobby filter widens with retryCount. For grade 5, group 2: retry 0 gives "C0 = 5",
    /// retry 1 gives "C0 = 5 OR C1 = 2", and retry 2 also matches any room whose C2 = 1.
    /// ShougoMatchingCreateRoom sets C2 = 1 at retry 2, so every room created at that stage
    /// matches. Any other retryCount leaves the filter as string.Empty.
    /// </summary>
    public bool ShougoMatchingJoinRandomRoom(int shougoGrade, int shougoGradeGroup, int retryCount, byte expectedMaxPlayer, Action<bool> onJoinRoomResponse)
    {
        TypedLobby lobby = new TypedLobby("sql", LobbyType.SqlLobby);
        string sqlLobbyFilter = string.Empty;
        if (retryCount == 0)
        {
            sqlLobbyFilter = string.Format("C0 = {0}", shougoGrade);
        }
        else if (retryCount == 1)
        {
            sqlLobbyFilter = string.Format("C0 = {0} OR C1 = {1}",
                                           shougoGrade,
                                           shougoGradeGroup);
        }
        else if (retryCount == 2)
        {
            sqlLobbyFilter = string.Format("C0 = {0} OR C1 = {1} OR C2 = {2}",
                                           shougoGrade,
                                           shougoGradeGroup,
                                           1);
        }

        // FillRoom mode fills rooms that already have players first; both callers pass 2 as the
        // expected room size.
        return _client.OpJoinRandomRoom(lobby,
                                        sqlLobbyFilter,
                                        expectedMaxPlayer,
                                        MatchmakingMode.FillRoom,
                                        (bool joinSuccess) =>
                                        {
                                             onJoinRoomResponse(joinSuccess);
                                        });
    }
    /// <summary>
    /// Writes the same C0/C1/C2 keys the join filter queries and lists them as lobby properties,
    /// because only lobby-listed properties can be matched by SQL filters. This replaces any
    /// CustomRoomProperties already on roomOptions; a retryCount outside 0..2 leaves them as given.
    /// </summary>
    public bool ShougoMatchingCreateRoom(RoomOptions roomOptions, int shougoGrade, int shougoGradeGroup, int retryCount, Action<bool> onCreateRoomResponse)
    {
        if (retryCount == 0)
        {
            roomOptions.CustomRoomProperties = new Hashtable()
            {
                { "C0", shougoGrade }
            };
            roomOptions.CustomRoomPropertiesForLobby = new string[] { "C0" };
        }
        else if (retryCount == 1)
        {
            roomOptions.CustomRoomProperties = new Hashtable()
            {
                { "C0", shougoGrade },
                { "C1", shougoGradeGroup }
            };
            roomOptions.CustomRoomPropertiesForLobby = new string[] { "C0", "C1" };
        }
        else if (retryCount == 2)
        {
            roomOptions.CustomRoomProperties = new Hashtable()
            {
                { "C0", shougoGrade },
                { "C1", shougoGradeGroup },
                { "C2", 1 }
            };
            roomOptions.CustomRoomPropertiesForLobby = new string[] { "C0", "C1", "C2" };

        }

        TypedLobby lobby = new TypedLobby("sql", LobbyType.SqlLobby);
        // A null room name lets the server assign one.
        return _client.OpCreateRoom(null,
                                    roomOptions,
                                    lobby, 
                                    (bool createSuccess) =>
                                    {
                                         onCreateRoomResponse(createSuccess);
                                    });
    }
    public bool TagMatchingJoinRandomRoom(int shougoGrade, int shougoGradeGroup, int retryCount, Action<bool> onJoinRoomResponse)
    {
        return ShougoMatchingJoinRandomRoom(shougoGrade, shougoGradeGroup, retryCount, 2, onJoinRoomResponse);
    }
    /// <summary>
    /// A zero EmptyRoomTtl and PlayerTtl remove the room as soon as it is empty and drop leavers
    /// immediately, so a tag-match room cannot be rejoined.
    /// </summary>
    public bool TagMatchingCreateRoom(int shogoGrade, int shogoGradeGroup, int retryCount, Action<bool> onCreateRoomResponse)
    {
        RoomOptions roomOptions = new RoomOptions();
        roomOptions.MaxPlayers = 2;
        roomOptions.EmptyRoomTtl = 0;
        roomOptions.PlayerTtl = 0;
        roomOptions.CheckUserOnJoin = true;
        roomOptions.IsVisible = true;
        roomOptions.IsOpen = true;

        return ShougoMatchingCreateRoom(roomOptions, shogoGrade, shogoGradeGroup, retryCount, onCreateRoomResponse);
    }
    /// <summary>
    /// Sends this player's id encrypted to ReceiverGroup.All, which includes the sender, so the
    /// local player is marked ready by the same handler as everyone else.
    /// </summary>
    public bool TagMatchReady()
    {
        int playerID = myPlayer.playerId;
        ByteStream stream = new ByteStream();
        stream.Write(ref playerID);

        RaiseEventOptions eventOptions = new RaiseEventOptions();
        eventOptions.Receivers = ReceiverGroup.All;
        return OpRaiseEncryptedEvent((byte)PvpEvent.TAG_MATCH_READY, stream.Flush(), true, eventOptions);
    }

    /// <summary>
    /// When TagMatch Ready,Itis called so that you can know to whom ready.
    /// </summary>
    private void ParsePlayerTagMatchReadyEvent(EventData photonEvent)
    {
        byte[] encryptedMessage = photonEvent.Parameters[(byte)ParameterCode.Data] as byte[];
        byte[] message = EncryptUtil.AESDecryptBytes(encryptedMessage, _cryptKey, _cryptIV);

        ByteStream stream = new ByteStream(message);
        int playerID = 0;
        stream.Read(ref playerID);

        PvpPlayer player = playerDeck.GetBattlePlayerByPlayerId(playerID);
        if(player != null)
        {
            player.isTagMatchReady = true;
        }

        if(OnPlayerTagMatchReadyDelegate != null)
        {
            OnPlayerTagMatchReadyDelegate(playerID);
        }
    }


    /// <summary>
    /// The write order here must match the read order in ParseEnemyMatchStartEvent. The event also
    /// returns to the sender, so every client, host included, sets pvpRoomId.
    /// </summary>
    public bool EnemyMatchStart(int actorGroup, string roomId, string roomToken, string key)
    {
        ByteStream stream = new ByteStream();
        stream.Write(ref actorGroup);
        stream.Write(ref roomId);
        stream.Write(ref roomToken);
        stream.Write(ref key);

        RaiseEventOptions eventOptions = new RaiseEventOptions();
        eventOptions.Receivers = ReceiverGroup.All;
        return OpRaiseEncryptedEvent((byte)PvpEvent.ENEMY_MATCH_START, stream.Flush(), true, eventOptions);
    }
    private void ParseEnemyMatchStartEvent(EventData photonEvent)
    {
        byte[] encryptedMessage = photonEvent.Parameters[(byte)ParameterCode.Data] as byte[];
        byte[] message = EncryptUtil.AESDecryptBytes(encryptedMessage, _cryptKey, _cryptIV);

        ByteStream stream = new ByteStream(message);
        int actorGroup = 0;
        string roomId = string.Empty;
        string roomToken = string.Empty;
        string key = string.Empty;
        stream.Read(ref actorGroup);
        stream.Read(ref roomId);
        stream.Read(ref roomToken);
        stream.Read(ref key);
        pvpRoomId = roomId;

        if (OnStartEnemyMatchingRoomDelegate != null)
        {
            OnStartEnemyMatchingRoomDelegate(actorGroup, roomId, roomToken, key);
        }
    }

    /// <summary>
    /// Creates a room with an explicit id in the default lobby, with two seats and no TTL.
    /// </summary>
    public bool CreateRoom(string roomId, Action<bool> onCreateRoomResponse)
    {
        RoomOptions roomOptions = new RoomOptions();
        roomOptions.MaxPlayers = 2;
        roomOptions.EmptyRoomTtl = 0;
        roomOptions.PlayerTtl = 0;
        roomOptions.CheckUserOnJoin = true;
        roomOptions.IsVisible = true;
        roomOptions.IsOpen = true;
        TypedLobby lobby = new TypedLobby("defLobby", LobbyType.Default);
        return _client.OpCreateRoom(roomId, roomOptions,lobby, (bool createSuccess) =>
        {
            onCreateRoomResponse(createSuccess);
        });
    }

    public bool JoinRoom(string roomId, Action<bool> onCreateRoomResponse)
    {
        // The callback receives the join result, despite its parameter name.
        return _client.OpJoinRoom(roomId, (bool createSuccess) =>
        {
            onCreateRoomResponse(createSuccess);
        });
    }

    /// <summary>
    /// Joins or creates the room named roomId as the battle room. Its TTLs come from
    /// pvpPhotonReconnectTime, so a dropped player can return within the reconnect window.
    /// </summary>
    public bool JoinOrCreateRandomRoom(string roomId, Action<bool> onJoinOrCreateRoomResponse)
    {
        RoomOptions roomOptions = new RoomOptions();
        roomOptions.MaxPlayers = maxPlayer;
        roomOptions.EmptyRoomTtl = BattleEmptyRoomTTL;
        roomOptions.PlayerTtl = BattlePlayerTTL;
        roomOptions.CheckUserOnJoin = true;
        roomOptions.IsVisible = true;
        roomOptions.IsOpen = true;
        return _client.OpJoinOrCreateRoom(roomId, roomOptions, new TypedLobby(), (bool joinOrCreateSuccess) =>
        {
            onJoinOrCreateRoomResponse(joinOrCreateSuccess);
        });
    }

    /// <summary>
    /// playerにevent内容は必要ない
    /// </summary>
    /// <returns></returns>
    public bool SynchronizePvpDeck()
    {
        RaiseEventOptions eventOptions = new RaiseEventOptions();
        eventOptions.Receivers = ReceiverGroup.All;
        return _client.OpRaiseEvent((byte)PvpEvent.ENEMY_MATCH_SYNC_DECK, null, true, eventOptions);
    }
    private void ParseSynchronizePvpDeckEvent(EventData photonEvent)
    {
        if (OnEnemyMatchingDeckSyncDelegate != null)
        {
            OnEnemyMatchingDeckSyncDelegate();
        }
    }

    /// <summary>
    /// Reads the first two entries of pvpTagTeam. Team 1 writes "AG1" and any other number writes
    /// "AG2". The two raw player blobs are encrypted into one value. The room's whole
    /// custom-property table is sent back with the new entry set.
    /// </summary>
    public void SetTagTeamInRoomProperties(int teamNumber, PvpPlayer[] pvpTagTeam)
    {
        byte[] raw1 = pvpTagTeam[0].rawBytes;
        byte[] raw2 = pvpTagTeam[1].rawBytes;
        ByteStream stream = new ByteStream();
        stream.Write(ref raw1);
        stream.Write(ref raw2);

        Hashtable tagTeam = _client.CurrentRoom.CustomProperties;
        string propertyName = teamNumber == 1 ? "AG1" : "AG2";
        tagTeam[propertyName] = EncryptUtil.AESEncryptBytes(stream.Flush(),_cryptKey, _cryptIV);

        _client.CurrentRoom.SetCustomProperties(tagTeam, null, false);
    }

    /// <summary>
    /// Returns null with no client, no room or no stored team. Any team number other than 1 reads
    /// "AG2". The returned players are new objects rebuilt from raw bytes only, not linked to
    /// Photon players or to the deck.
    /// </summary>
    public PvpPlayer[] GetPvpTagTeamFromRoomProperties(int teamNumber)
    {
        if(_client == null || _client.CurrentRoom == null)
        {
            return null;
        }

        Hashtable tagTeam = _client.CurrentRoom.CustomProperties;
        string propertyName = teamNumber == 1 ? "AG1" : "AG2";
        if(!tagTeam.ContainsKey(propertyName))
        {
            return null;
        }

        byte[] player1RawBytes = null;
        byte[] player2RawBytes = null;
        byte[] decryptedTeam = EncryptUtil.AESDecryptBytes((byte[])tagTeam[propertyName], _cryptKey, _cryptIV);
        ByteStream stream = new ByteStream(decryptedTeam);
        stream.Read(ref player1RawBytes);
        stream.Read(ref player2RawBytes);

        PvpPlayer[] pvpTagTeam = new PvpPlayer[2];
        pvpTagTeam[0] = new PvpPlayer();
        pvpTagTeam[0].rawBytes = player1RawBytes;
        pvpTagTeam[1] = new PvpPlayer();
        pvpTagTeam[1].rawBytes = player2RawBytes;
        return pvpTagTeam;
    }



    /// <summary>
    /// Uses the same filter ladder as tag matching with an expected room size of 2.
    /// </summary>
    public bool SoloEnemyMatchingJoinRandomRoom(int shougoGrade, int shougoGradeGroup, int retryCount, Action<bool> onJoinRoomResponse)
    {
        return ShougoMatchingJoinRandomRoom(shougoGrade, shougoGradeGroup, retryCount, 2, onJoinRoomResponse);
    }
    /// <summary>
    /// maxPlayer is 2 here when isSoloPvp is set. The fixed TTLs keep an empty room for 45000 ms
    /// and a dropped player for 30000 ms.
    /// </summary>
    public bool SoloEnemyMatchingCreateRoom(int shogoGrade, int shogoGradeGroup, int retryCount, Action<bool> onCreateRoomResponse)
    {
        RoomOptions roomOptions = new RoomOptions();
        roomOptions.MaxPlayers = maxPlayer;
        roomOptions.EmptyRoomTtl = 45000;
        roomOptions.PlayerTtl = 30000;
        roomOptions.CheckUserOnJoin = true;
        roomOptions.IsVisible = true;
        roomOptions.IsOpen = true;

        return ShougoMatchingCreateRoom(roomOptions, shogoGrade, shogoGradeGroup, retryCount, onCreateRoomResponse);
    }
    /// <summary>
    /// Is called in battle.
    /// This also reassigns owner of hero
    /// </summary>
    public void ProcessLeavingPlayer(PvpPlayer leavingPlayer)
    {
        if (leavingPlayer.isBattleClear)
        {
            return;
        }
        
        if (!isSoloPvp)
        {
            playerDeck.ReassignPlayerHeroOwner();
        }

        if (leavingPlayer.isSelf)
        {
            if (OnForcedLeaveDelegate != null)
                OnForcedLeaveDelegate();
        }
        else
        {
            if (OnPlayerLeftBattleDelegate != null)
                OnPlayerLeftBattleDelegate(leavingPlayer);
        }
    }

    #endregion // Room and Matching

    /// <summary>
    /// Opens a sync round. A null gameStateStream makes it event-only, with gameStateVersion -1 and
    /// no state. Otherwise the base gameStateVersion is pre-incremented and sent, so 3 becomes 4 in
    /// both the field and the message. When state is sent, currentTurnPlayer must be non-null
    /// because UseCurrentMasterClientGameStateIfAvailable reads its playerId.
    /// </summary>
    public void ReadyToSyncState(PvpPlayer currentTurnPlayer, bool isOwnTurn, ByteStream gameStateStream)
    {
        DebugScreen.Log("[PVP:g]WaitForPvpStateSync " + isOwnTurn + " " +syncCount);
        _isSyncingState = gameStateStream != null;
        _isSyncingEvent = true;
        _currentTurnPlayer = currentTurnPlayer;
        PvpSyncState syncState = new PvpSyncState(_cryptKey, _cryptIV);

        syncState.syncerPlayerId = myPlayer.playerId;
        syncState.syncCount = syncCount;
        // A fresh seed each round; only the seed of the state finally chosen reaches
        // OnGameStateSyncedDelegate.
        syncState.randomSeed = new System.Random().Next();
        syncState.gameStateVersion = _isSyncingState ? ++gameStateVersion : -1;
        syncState.gameState = _isSyncingState ? gameStateStream.Flush() : null;

        // Only the first round is kept for resending in CheckTimeout.
        _turnFinishSyncStateForRetry = syncCount == 0 ? syncState : null;

        _nextGameState = new Hashtable();
        _nextGameState["SD"] = syncState.rawBytes;

        RaiseEventOptions eventOptions = new RaiseEventOptions();
        eventOptions.Receivers = ReceiverGroup.All;
        // Room caching lets a player who joins or rejoins later still receive this TURN_FINISH.
        // Sending to All returns it to the sender, which starts the timeout timer.
        eventOptions.CachingOption = EventCaching.AddToRoomCache;
        _client.OpRaiseEvent((byte)MultiplayerEvent.TURN_FINISH, syncState.rawBytes, true, eventOptions);
    }
    /// <summary>
    /// Decrypts the state and accepts it only when its syncCount matches the current round, its
    /// syncer is a battle player, and that player has not already reported. This drops stale cached
    /// events and resends alike.
    /// </summary>
    protected override void ParseTurnFinishEvent(EventData photonEvent)
    {
        base.ParseTurnFinishEvent(photonEvent);
        int actorNr = (int)photonEvent.Parameters[(byte)ParameterCode.ActorNr];
        byte[] syncData = (byte[])photonEvent.Parameters[(byte)ParameterCode.Data];
        PvpSyncState syncState = new PvpSyncState(syncData, _cryptKey, _cryptIV);

        DebugScreen.Log("[PVP:g]ParseTurnFinishEvent syncCount: " + syncCount, true);

        if (syncCount != syncState.syncCount)
        {
            DebugScreen.Log("Unexpected turn finish event from " + syncState.syncerPlayerId + "(" + syncState.syncCount + " / " + syncCount + ")", true);
            return;
        }

        DebugScreen.Log("[PVP:g]ParseTurnFinishEvent " + syncState.ToString());

        PvpPlayer syncPlayer = playerDeck.battlePlayers.Find((coopPlayer) =>
        {
            return coopPlayer.playerId == syncState.syncerPlayerId;
        });

        if (syncPlayer == null)
        {
            DebugScreen.Log("Sync player not found " + syncState.syncerPlayerId + "(" + syncState.syncCount + " / " + syncCount + ")", true);
            return;
        }

        if (syncPlayer.isReadyToNextTurn)
        {
            string errorLogMessage = "Retry sync event from " + syncState.syncerPlayerId + "(" + syncState.syncCount + " / " + syncCount + "); IsSelf: " + syncPlayer.isSelf;
            DebugScreen.Log(errorLogMessage, true);
            return;
        }

        if (syncCount == 0)
        {
            DebugScreen.Log("ParseTurnFinishEvent for first sync. Player ID = " + syncState.syncerPlayerId);
        }

        DebugScreen.Log("[PVP:g]ParseTurnFinishEvent << " + syncPlayer.playerId);

        // The timer starts when the server echoes this client's own TURN_FINISH, not when it is
        // sent.
        if (syncPlayer.isSelf)
        {
            StartSyncTimeoutTimer();
        }

        syncPlayer.isReadyToNextTurn = true;
        // Records the server time at which this player became ready.
        syncPlayer._readyNextTurnTimestamp = _client.loadBalancingPeer.ServerTimeInMilliSeconds;
        _syncStateDictionary[syncState.syncerPlayerId] = syncState;
    }

    /// <summary>
    /// Marks the local player clear directly. The event uses the default receivers, which in Photon
    /// excludes the sender, and is room-cached so clients that rejoin also see it.
    /// </summary>
    public void FinishBattle()
    {
        myPlayer.isBattleClear = true;
        RaiseEventOptions eventOptions = new RaiseEventOptions();
        eventOptions.CachingOption = EventCaching.AddToRoomCache;
        _client.OpRaiseEvent ((byte)PvpEvent.BATTLE_FINISH, myPlayer.playerId, true, eventOptions);
        ResetCallbacks();
    }

    /// <summary>
    /// The payload is the finisher's playerId. The client's game-finished flag is set even if no
    /// battle player matches.
    /// </summary>
    private void ParseBattleFinishEvent(EventData eventData)
    {
        int finisherPlayerID = (int)eventData.Parameters[ParameterCode.Data];
        PvpPlayer finisher = playerDeck.GetBattlePlayerByPlayerId(finisherPlayerID);
        if(finisher != null)
        {
            finisher.isBattleClear = true;
        }

        bypassedClient.SetGameFinishedFlag();
    }

    /// <summary>
    /// Runs CheckSync only while a sync round is open.
    /// </summary>
    public override void Service()
    {
        base.Service();
        if(_isSyncingEvent)
        {
            CheckSync();
        }
    }

    /// <summary>
    /// Trace: a tick during reconnect sets bypassing. The next tick with reconnect over swaps it
    /// for bypassFinised, which triggers Syncing once even if the deck is not ready, then resets.
    /// Otherwise an unready deck only advances the timeout clocks.
    /// </summary>
    private void CheckSync()
    {
        if (bypassedClient.isReconnecting)
        {
            bypassFinised = false;
            bypassing = true;
        }
        else if (bypassing)
        {
            bypassing = false;
            bypassFinised = true;
        }

        if (playerDeck.isReadyNextTurn || bypassFinised)
        {
            bypassFinised = false;
            Syncing();
        }
        else
        {
            CheckTimeout();
        }
    }

    /// <summary>
    /// Event-only rounds, and rounds whose state has already been chosen, complete at once.
    /// Otherwise a state is chosen now and the round completes on a later tick, if the deck is
    /// still ready then.
    /// </summary>
    private void Syncing()
    {
        if (!_isSyncingState)
        {
            DebugScreen.Log("!_isSyncingState");
            OnPvpStateSynced();
        }
        else if (_hasValidNextGameState)
        {
            DebugScreen.Log("_hasValidNextGameState");
            OnPvpStateSynced();
        }
        else
        {
            DebugScreen.Log("!_hasValidNextGameState");
            UseCurrentMasterClientGameStateIfAvailable();
        }
    }

    /// <summary>
    /// Prefers the state sent by the current turn player and falls back to the host's state. It
    /// only marks the choice and raises OnGameStateChangedDelegate; completion is left to the next
    /// Syncing call. If neither player has reported, it logs an error and the next ready tick tries
    /// again.
    /// </summary>
    private void UseCurrentMasterClientGameStateIfAvailable()
    {
        foreach (KeyValuePair<int, PvpSyncState> pair in _syncStateDictionary)
        {
            if (_currentTurnPlayer.playerId == pair.Key)
            {
                _hasValidNextGameState = true;
                _nextRandomSeed = pair.Value.randomSeed;
                CallGameStateChangedDelegate(pair.Value);
            }
        }

        if (!_hasValidNextGameState)
        {
            foreach (KeyValuePair<int, PvpSyncState> pair in _syncStateDictionary)
            {
                PvpPlayer masterClientPlayer = playerDeck.GetBattlePlayerByPlayerId(pair.Key);
                if (masterClientPlayer != null && masterClientPlayer.isHost)
                {
                    _hasValidNextGameState = true;
                    _nextRandomSeed = pair.Value.randomSeed;
                    CallGameStateChangedDelegate(pair.Value);
                }
            }
        }

        if (!_hasValidNextGameState)
        {
            DebugScreen.LogError("No valid game state found!");
        }
    }

    /// <summary>
    /// With no listener the state is not delivered, but the caller has already marked the round as
    /// having a valid state.
    /// </summary>
    private void CallGameStateChangedDelegate(PvpSyncState pvpSyncState)
    {
        if (OnGameStateChangedDelegate != null)
        {
            ByteStream stream = new ByteStream(pvpSyncState.gameState);
            OnGameStateChangedDelegate(stream);
        }
    }

    /// <summary>
    /// Restarts both the sync clock and the retry clock and the retry count together.
    /// </summary>
    private void StartSyncTimeoutTimer()
    {
        _elapsedSyncTime = 0.0f;
        _isSyncTimeoutTimerStarted = true;

        _elapsedRetryTime = 0.0f;
        _currentTurnFinishRetryCount = 0;
    }

    /// <summary>
    /// Past the limit, every battle player not yet ready is announced as timed out, the timer is
    /// stopped, and a BattleException is thrown and caught so it is logged with a stack trace. The
    /// rest of the method still runs on that tick.
    /// </summary>
    private void CheckTimeout()
    {
        if (_isSyncTimeoutTimerStarted)
        {
            if (_elapsedSyncTime > PvpSyncTimeOut)
            {
                foreach (PvpPlayer player in playerDeck.battlePlayers)
                {
                    if (!player.isReadyToNextTurn)
                    {
                        AnnounceTimeoutPlayer(player);
                    }
                }

                _isSyncTimeoutTimerStarted = false;

                try
                {
                    Crittercism.LeaveBreadcrumb("SyncTimeout Occured, IsInRoom = " + IsInRoom + "; SyncCount = " + syncCount);
                    throw new BattleException("Sync timeout has occured!");
                }
                catch (Exception e)
                {
                    if (Config.isDebug)
                    {
                        DebugStaticCoroutine.DoCoroutine(NPHelper.Send("Unity Debug環境でエラー出てるよ", e.ToString()));
                    }
                    Crittercism.LogHandledException(e);
                }
            }

            // With a limit of 3, the first-sync TURN_FINISH is resent each time more than 1.0 of
            // the retry clock has passed, three times at most. Receivers drop copies from players
            // who already reported.
            bool shouldRetry = _currentTurnFinishRetryCount < _turnFinishRetryCount;
            bool isRetryTimeElapsed = _elapsedRetryTime > 1.0f;
            bool canRetry = _turnFinishSyncStateForRetry != null;

            if (shouldRetry && canRetry)
            {
                if (isRetryTimeElapsed)
                {
                    ++_currentTurnFinishRetryCount;
                    _elapsedRetryTime = 0.0f;
                    RaiseEventOptions eventOptions = new RaiseEventOptions();
                    eventOptions.Receivers = ReceiverGroup.All;
                    eventOptions.CachingOption = EventCaching.AddToRoomCache;
                    _client.OpRaiseEvent(
                        (byte)MultiplayerEvent.TURN_FINISH,
                        _turnFinishSyncStateForRetry.rawBytes,
                        true,
                        eventOptions);
                }
                _elapsedRetryTime += serviceDeltaTime;
            }

            // The sync clock does not advance while out of the room, so time spent disconnected
            // does not count toward the timeout.
            if (IsInRoom)
            {
                _elapsedSyncTime += serviceDeltaTime;
            }
        }
    }

    /// <summary>
    /// Sends the player's id to All, so the announcing client processes the kick too.
    /// AddToRoomCacheGlobal keeps the event cached after the sender leaves.
    /// </summary>
    private void AnnounceTimeoutPlayer(PvpPlayer timeoutPlayer)
    {
        DebugScreen.Log("[FF0000]Kick " + timeoutPlayer.name + "[-]");
        Crittercism.LeaveBreadcrumb("Kick " + timeoutPlayer.playerId + " " + timeoutPlayer.name + " " + timeoutPlayer.playerHelperData.playerCode);

        RaiseEventOptions eventOptions = new RaiseEventOptions();
        eventOptions.Receivers = ReceiverGroup.All;
        eventOptions.CachingOption = EventCaching.AddToRoomCacheGlobal;
        _client.OpRaiseEvent(
            (byte)PvpEvent.TIMEOUT_PLAYER,
            timeoutPlayer.playerId,
            true,
            eventOptions);
    }

    /// <summary>
    /// The kicker is found by the sender's Photon actor number and may be null. A kick naming no
    /// current battle player is ignored.
    /// </summary>
    private void ParseTimeoutPlayerEvent(EventData eventData)
    {
        int kickedPlayerId = (int)eventData.Parameters[ParameterCode.Data];
        int kickerPhotonId = (int)eventData.Parameters[ParameterCode.ActorNr];
        PvpPlayer kickedPlayer = playerDeck.GetBattlePlayerByPlayerId(kickedPlayerId);
        PvpPlayer kickerPlayer = playerDeck.battlePlayers.Find((PvpPlayer p) => { return p.photonId == kickerPhotonId; });

        if (kickedPlayer == null)
        {
            return;
        }

        _kickedTimeoutPlayers[kickedPlayer] = kickerPlayer;

        // Being kicked is logged as a handled exception with the kicker's details, or "unknown"
        // placeholders when the kicker was not found.
        if (kickedPlayer.isSelf)
        {
            string kickerPlayerIndex = kickerPlayer != null ? "P" + kickerPlayer.playerIndex : "unknown (photon id = " + kickerPhotonId + ")";
            string kickerPlayerName = kickerPlayer != null ? kickerPlayer.playerHelperData.name : "unknown (photon id = " + kickerPhotonId + ")";
            int kickerPlayerId = kickerPlayer != null ? kickerPlayer.playerId : -1;
            int kickerPlayerCode = kickerPlayer != null ? kickerPlayer.playerHelperData.playerCode : -1;

            try
            {
                throw new BattleException("KickedException: kicked by " + kickerPlayerId + " (" + kickerPlayerCode + ")");
            }
            catch (Exception e)
            {
                if (Config.isDebug)
                {
                    DebugStaticCoroutine.DoCoroutine(NPHelper.Send("Unity Debug環境でエラー出てるよ", e.ToString()));
                }
                Crittercism.LogHandledException(e);
            }
        }

        // Removal happens before ProcessLeavingPlayer, so the hero-owner reassignment runs on a
        // deck without the kicked player. ProcessLeavingPlayer then raises OnForcedLeave when the
        // kicked player is this client.
        playerDeck.RemovePlayer(kickedPlayer);
        ProcessLeavingPlayer(kickedPlayer);
    }

    /// <summary>
    /// Closes the round. syncCount is incremented so events from the old round are dropped. The
    /// timer, flags, chosen state, retry state and every player's readiness are cleared before
    /// OnGameStateSyncedDelegate receives the seed.
    /// </summary>
    private void OnPvpStateSynced()
    {
        if (syncCount == 0)
        {
            DebugScreen.Log("[00FF00]First state sync![-]");
            foreach (PvpPlayer player in playerDeck.battlePlayers)
            {
                DebugScreen.Log("[00FF00]P" + player.playerHelperData.name + " - " + player.isReadyToNextTurn + "[-]");
                player.isReadyToNextTurn = false;
            }
        }

        Crittercism.LeaveBreadcrumb("State sync completed #" + syncCount);
        DebugScreen.Log("[FFFF00]Pvp state synced " + syncCount + "[-]");
        syncCount++;
        _isSyncTimeoutTimerStarted = false;
        _isSyncingEvent = false;
        _isSyncingState = false;
        // Called once per completed round, after syncCount advances and before the round's stored
        // states are cleared.
        _client.SlideCache();
        _syncStateDictionary.Clear();
        _hasValidNextGameState = false;
        _currentTurnPlayer = null;
        _turnFinishSyncStateForRetry = null;
        foreach (PvpPlayer player in playerDeck.battlePlayers)
        {
            player.isReadyToNextTurn = false;
        }

        if (OnGameStateSyncedDelegate != null)
        {
            OnGameStateSyncedDelegate(_nextRandomSeed);
        }
    }
}
