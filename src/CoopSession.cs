/*
 * Runs a co-op quest room for up to four players over the Photon LoadBalancing client. It keeps
 * the players in a CoopDeck and stores the seat order and player list in the room property "MC" as
 * text. The host drives each phase through server calls and custom events: quest init (48), ready
 * checks (49), start (16), and per-turn sync. In a turn sync, peers raise 18, and the host then
 * stores encrypted state in "GS"/"GV" and raises 19 with a seed. Leavers are shared through "DP"
 * so that rejoining clients can replay who dropped out.
 */
using ExitGames.Client.Photon.LoadBalancing;
using ExitGames.Client.Photon;
using Beltelio;
using Beltelio.Util;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Extensions = ExitGames.Client.Photon.LoadBalancing.Extensions;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using UnityEngine;

public class CoopSession : MultiplayerSession
{
    /// <summary>
    /// In-memory form of the "MC" room property, holding the seat order in sortOrder and the player
    /// list in playersData. GetDataString writes it as "order#players", with ':' inside an entry
    /// and ',' between players. The string constructor reads the same format back.
    /// </summary>
    public class RoomCustomProperties
    {
        /// <summary>
        /// One player entry: a 1-based player number paired with the Photon actor number. -1 marks
        /// an unset value.
        /// </summary>
        public class CustomPlayerData
        {
            public int photonId = -1;
            public int playerNumber = -1;

            public CustomPlayerData(int playerNumber = -1, int photonId = -1)
            {
                this.photonId = photonId;
                this.playerNumber = playerNumber;
            }
        }
        
        /// <summary>
        /// AddPlayer, RemovePlayer and Synchronizing keep these entries numbered 1..n in list
        /// order.
        /// </summary>
        public List<CustomPlayerData> playersData = new List<CustomPlayerData>();
        /// <summary>
        /// Four slot indexes; the identity order 0,1,2,3 means no reordering.
        /// </summary>
        public List<int> sortOrder = new List<int>();

        /// <summary>
        /// Starts with only the host as player 1 and the identity order, so GetDataString gives
        /// "0:1:2:3#1:" followed by hostId.
        /// </summary>
        public RoomCustomProperties(int hostId)
        {
            playersData.Add(new CustomPlayerData(playerNumber: 1, photonId: hostId));
            sortOrder = new List<int>();
            for(int i = 0; i < 4; i++)
            {
                sortOrder.Add(i);
            }
        }

        /// <summary>
        /// Parses text such as "2:0:1:3#1:5,2:9" into sortOrder [2,0,1,3] and players (1,5),(2,9).
        /// Text without '#' fails at params_sep[1] with IndexOutOfRangeException, and a non-number
        /// makes int.Parse throw FormatException.
        /// </summary>
        public RoomCustomProperties(string customPropertiesString)
        {
            //base property: "1:0:2:3#1:32119,2:56854"
            var params_sep = customPropertiesString.Split('#');
            var sortOrderStrings = params_sep[0].Split(':');
            sortOrder.Clear();
            for (int i = 0; i < sortOrderStrings.Length; i++)
            {
                sortOrder.Add(int.Parse(sortOrderStrings[i]));
            }

            playersData.Clear();
            var playersDataStrings = params_sep[1].Split(',');
            for (int i = 0; i < playersDataStrings.Length; i++)
            {
                var params_sep2 = playersDataStrings[i].Split(':');
                int playerNumber = int.Parse(params_sep2[0]);
                int photonId = int.Parse(params_sep2[1]);
                playersData.Add(new CustomPlayerData(playerNumber, photonId));
            }
        }

        /// <summary>
        /// Rebuilds the player list from the deck order, numbering the players 1..n, and leaves
        /// sortOrder unchanged. It returns this so the result can go straight into
        /// SetAndBroadcastRoomCustomProperties.
        /// </summary>
        public RoomCustomProperties Synchronizing(List<CoopPlayer> coopPlayers)
        {
            playersData.Clear();
            for (int i = 0; i < coopPlayers.Count; i++)
            {
                playersData.Add(new CustomPlayerData(playerNumber: i + 1, photonId: coopPlayers[i].photonId));
            }

            return this;
        }

        /// <summary>
        /// Returns true only when both lists have the same count and every deck player's photonId
        /// appears among the entries. Player numbers and order are not compared.
        /// </summary>
        public bool IsSynchronized(List<CoopPlayer> coopPlayers)
        {
            if (coopPlayers.Count != playersData.Count || coopPlayers.Exists(aPlayer => !playersData.Exists(aData => aData.photonId == aPlayer.photonId)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Appends the actor as player n+1. Without drag mode the order resets to identity. In drag
        /// mode with one player before the add, slots 1..3 are sorted ascending and slot 0 keeps
        /// its value, so [2,0,3,1] becomes [2,0,1,3]. With two players before the add, slots 2 and
        /// 3 swap, so [0,1,2,3] becomes [0,1,3,2]. Any other count leaves the order unchanged.
        /// </summary>
        public void AddPlayer(int photonId, bool isDragged)
        {
            int playerDataCountBeforeAdd = playersData.Count;

            playersData.Add(new CustomPlayerData(playerNumber: playerDataCountBeforeAdd + 1, photonId: photonId));
            if (!isDragged)
            {
                ResetSortOrder();
            }
            else
            {
                if (playerDataCountBeforeAdd == 1)
                {
                    List<int> extractdSortOrder = new List<int>();
                    for (int i = playerDataCountBeforeAdd; i < sortOrder.Count; i++)
                    {
                        extractdSortOrder.Add(sortOrder[i]);
                    }

                    extractdSortOrder.Sort((x, y) => x.CompareTo(y));

                    int count = 0;
                    for (int i = playerDataCountBeforeAdd; i < sortOrder.Count; i++)
                    {
                        sortOrder[i] = extractdSortOrder[count++];
                    }
                }
                else if (playerDataCountBeforeAdd == 2)
                {
                    sortOrder.Reverse(2, 2);
                }
            }
        }

        /// <summary>
        /// Drops the actor's entry and closes the numbering gap: each remaining player numbered at
        /// or above the leaver moves down by one, so removing player 2 of 1,2,3 leaves 1,2. In drag
        /// mode the leaver's slot value moves to the end, so player 2 with [0,1,2,3] gives
        /// [0,2,3,1]. Otherwise the order resets to identity.
        /// </summary>
        public void RemovePlayer(int photonId, bool isDragged)
        {
            var playerData = playersData.Find(aData => aData.photonId == photonId);
            int playerNumber = -1;
            if (playerData != null)
            {
                playerNumber = playerData.playerNumber;
            }

            if (isDragged)
            {
                int playerIndex = sortOrder[playerNumber - 1];
                sortOrder.RemoveAt(playerNumber - 1);
                sortOrder.Add(playerIndex);
            }
            else
            {
                ResetSortOrder();
            }

            List<CustomPlayerData> newPlayersData = new List<CustomPlayerData>();
            for (int i = 0; i < playersData.Count; i++)
            {
                if (playersData[i].photonId != photonId)
                {
                    if (playersData[i].playerNumber >= playerNumber)
                    {
                        playersData[i].playerNumber--;
                    }
                    newPlayersData.Add(playersData[i]);
                }
            }

            // A new list is built rather than removing entries in place, so the loop above walks
            // the original list without index shifts.
            playersData = newPlayersData;
        }

        /// <summary>
        /// Sets each slot to its own index and keeps the list length.
        /// </summary>
        private void ResetSortOrder()
        {
            for (int i = 0; i < sortOrder.Count; i++)
            {
                sortOrder[i] = i;
            }
        }

        private void SetPlayerData(int index, int photonId = -1, int playerNumber = -1)
        {
            playersData[index].photonId = photonId;
            playersData[index].playerNumber = playerNumber;
        }

        /// <summary>
        /// Inverse of the string constructor; order [0,1,2,3] with players (1,5),(2,9) gives
        /// "0:1:2:3#1:5,2:9". It reads element 0 of both lists, so each must hold at least one
        /// item.
        /// </summary>
        public string GetDataString()
        {
            var updatedSortOrder = sortOrder[0].ToString();
            for (int i = 1; i < sortOrder.Count; i++)
            {
                updatedSortOrder = string.Format("{0}:{1}", updatedSortOrder, sortOrder[i]);
            }

            string updatedPlayersData = string.Format("{0}:{1}", playersData[0].playerNumber, playersData[0].photonId);
            for (int i = 1; i < playersData.Count; i++)
            {
                string aPlayerData = string.Format("{0}:{1}", playersData[i].playerNumber, playersData[i].photonId);
                updatedPlayersData = string.Format("{0},{1}", updatedPlayersData, aPlayerData);
            }

            updatedSortOrder = string.Format("{0}#{1}", updatedSortOrder, updatedPlayersData);

            return updatedSortOrder;
        }
    }

    /// <summary>
    /// The reconnect time minus PHOTON_TIMEOUT; a reconnect time of 60 gives 50. These static
    /// members hide the base ones, so callers get these values by reading them through CoopSession.
    /// </summary>
    public new static int ExtendedTimeout
    {
        get { return BattleValueData.coopPhotonReconnectTime - PHOTON_TIMEOUT; }
    }
    
    /// <summary>
    /// The reconnect time plus 30; 60 gives 90.
    /// </summary>
    public new static int SyncTimeout
    {
        get { return BattleValueData.coopPhotonReconnectTime + 30; }
    }

    /// <summary>
    /// Multiplies by 1000 and adds 15000 for the millisecond EmptyRoomTtl that CreateRoom sets; a
    /// reconnect time of 60 gives 75000.
    /// </summary>
    public new static int EmptyRoomTTl
    {
        get { return BattleValueData.coopPhotonReconnectTime * 1000 + 15000; }
    }

    /// <summary>
    /// Each read parses a new object from the current "MC" property, or returns a host-only default
    /// for actor 1 when there is no room. Changes to the returned object take effect only when
    /// written back through GetDataString, as SendSortOrderEvent and
    /// SetAndBroadcastRoomCustomProperties do.
    /// </summary>
    public RoomCustomProperties roomCustomProperties
    {
        get
        {
            RoomCustomProperties properties = null;
            if (_client != null && _client.CurrentRoom != null)
            {
                properties = new RoomCustomProperties((string)_client.CurrentRoom.CustomProperties["MC"]);
            }
            else
            {
                properties = new RoomCustomProperties(1);
            }
            return properties;
        }
    }

    /// <summary>
    /// The seed from the latest accepted state-sync event; ParseStateSyncedEvent sets it and passes
    /// it on to OnGameStateSyncedDelegate.
    /// </summary>
    public int masterRandomSeed { get; private set; }
    public bool isHost
    {
        get
        {
            return myPlayer.isHost;
        }
    }
    /// <summary>
    /// A local host always counts as available. Otherwise the first battle player must be flagged
    /// as host, and its Photon player must still be in the room and active.
    /// </summary>
    public bool isHostAvailable
    {
        get
        {
            if (_client.CurrentRoom == null || playerDeck.battlePlayers.Count == 0)
            {
                return false;
            }
            Player host = _client.CurrentRoom.GetPlayer(playerDeck.battlePlayers[0].photonId);
            return isHost || (host != null && !host.IsInactive && playerDeck.battlePlayers[0].isHost);
        }
    }
    /// <summary>
    /// Requires a game-server connection and no helper hero id shared by two battle players; two
    /// players with the same helper id give a count of 2 and return false. StartGame uses this to
    /// decide whether a failed server call is retried.
    /// </summary>
    public bool isValidSessionState
    {
        get
        {
            var valid = _client != null && _client.IsConnected && _client.Server == LoadBalancingClient.ServerConnection.GameServer;
            if (!valid)
            {
                return false;
            }

            Dictionary<int, int> heroDictionary = new Dictionary<int, int>();
            foreach (var battlePlayer in playerDeck.battlePlayers)
            {
                var heroId = battlePlayer.playerHelperData.id;
                var number = 0;
                heroDictionary.TryGetValue(heroId, out number);
                heroDictionary[heroId] = number + 1;
            }
            foreach (var number in heroDictionary.Values)
            {
                if (number != 1)
                {
                    return false;
                }
            }
            return true;
        }
    }

    #region NetworkEvent
    public delegate void OnQuestStarted();
    public delegate void OnPlayerLeft(CoopPlayer leavingPlayer, CoopPlayer inheritor);
    public delegate void OnPlayerJoinedForHost(CoopPlayer joiningPlayer);
    public delegate void OnUpdatePlayerList();
    public delegate void OnQuestInitalized(bool isSuccess, CoopQuestInitResponse initResponse, ErrorData errorData);
    public delegate void OnQuestContinue(bool isSuccess);
    public delegate void OnQuestGiveUp(bool isSuccess);
    public delegate void OnQuestClear(bool isSuccess);
    public delegate void OnHostFinishesKKD(bool isKKDSuccess);
    public delegate void OnFlickIconEvent(CoopFlickIconDirection flickDirection);
    public delegate void OnChangeOrderEvent(List<int> playerOrder);
    
    public event OnQuestStarted OnQuestStartedDelegate;
    public event OnPlayerLeft OnPlayerLeftDelegate;
    public event OnPlayerJoinedForHost OnPlayerJoinedHostDelegate;
    public event OnUpdatePlayerList OnUpdatePlayerListDelegate;
    public event OnQuestInitalized OnQuestInitializedDelegate;
    public event OnQuestContinue OnQuestContinueDelegate;
    public event OnQuestGiveUp OnQuestGiveUpDelegate;
    public event OnQuestClear OnQuestClearDelegate;
    public event OnHostFinishesKKD OnHostFinishesKKDDelegate;
    public event OnFlickIconEvent OnFlickIconEventDelegate;
    public event OnChangeOrderEvent OnChangeOrderEventDelegate;

    public override event OnPlayersReadyToStart OnPlayersReadyToStartDelegate;
    public override event OnGameStarted OnGameStartedDelegate;
    public override event OnGameStateChanged OnGameStateChangedDelegate;
    public override event OnGameStateSynchronized OnGameStateSyncedDelegate;
    public override event OnDisconnected OnDisconnectedDelegate;
    public override event OnForcedLeave OnForcedLeaveDelegate;

    #endregion
    /// <summary>
    /// Subtracted from the reconnect time in ExtendedTimeout.
    /// </summary>
    public const int PHOTON_TIMEOUT = 10;

    private System.Random _randomGen;

    /// <summary>
    /// The actor number captured when the game starts. RejoinRoom passes it so the client comes
    /// back as the same actor.
    /// </summary>
    private int _myPhotonIdCache;
    /// <summary>
    /// Set by RejoinRoom and cleared in ParseJoiningPlayer when the local actor's join arrives.
    /// While it is set, joins are processed even if the deck is locked or the game has started.
    /// </summary>
    private bool _rejoinFlag;
    /// <summary>
    /// Set to true when an event 56 finds "MC" matching the deck.
    /// </summary>
    public bool isSyncRoomCustomProperties;
    /// <summary>
    /// Properties staged by SyncrhonizeState and written to the room in StateSynchronized. Null
    /// means only the sync event is sent.
    /// </summary>
    private Hashtable _nextGameState;
    /// <summary>
    /// The next free index in disconnectedPlayers; only the host advances it.
    /// </summary>
    private int _disconnectedPlayerCount;
    private CoopQuestInitResponse _coopQuestInitResponse;
    /// <summary>
    /// Passed to RoomCustomProperties.AddPlayer and RemovePlayer to choose between adjusting and
    /// resetting the seat order.
    /// </summary>
    public bool isDragged;
    
    /// <summary>
    /// ParseStateSyncedEvent clears this to stop a running ShowLoadingCountdown.
    /// </summary>
    private bool _isCountingDownLoading;
    /// <summary>
    /// Pairs ShowLoading with HideLoading so the loading screen is never shown or hidden twice in a
    /// row by this class.
    /// </summary>
    private bool _isShowLoading;
    /// <summary>
    /// The last state-sync event the host raised. ParseJoiningPlayer raises it again when a remote
    /// player joins a locked deck.
    /// </summary>
    private InternalLoadBalancingClient.RaiseEventData? _cachedStateSyncedEventData;

    /// <summary>
    /// Random.Next excludes its upper bound, so seeds range from int.MinValue to int.MaxValue - 1.
    /// </summary>
    private int _newRandomSeed
    {
        get {
            return _randomGen.Next(int.MinValue, int.MaxValue);
        }
    }

    /// <summary>
    /// Builds the Photon client, an empty deck and four zeroed disconnect slots, then connects
    /// immediately. CreateSession wraps this and also binds the local Photon player and seats that
    /// player in the deck.
    /// </summary>
    private CoopSession(CoopPlayer myPlayer, RoomData roomData, string appID, string token)
        : base(new InternalLoadBalancingClient(MultiplayerSession.connectionProtocol), appID, token, roomData.roomToken, myPlayer.playerId.ToString())
    {
        this.isGameStarted = false;
        this.myPlayer = myPlayer;
        this.roomData = roomData;
        this._needUpdateGameStateStream = true;
        this.playerDeck = new CoopDeck();
        this.disconnectedPlayers = new int[4];
        this._disconnectedPlayerCount = 0;
        _randomGen = new System.Random();
        
        Connect();
    }

    /// <summary>
    /// SetPhotonPlayer runs before AddPlayer so the deck receives the player already bound to the
    /// client's local Photon player.
    /// </summary>
    internal static CoopSession CreateSession(CoopPlayer myPlayer, RoomData roomData, string appID, string token)
    {
        CoopSession session = new CoopSession(myPlayer, roomData, appID, token);
        myPlayer.SetPhotonPlayer(session._client.LocalPlayer);
        session.playerDeck.AddPlayer(myPlayer);
        return session;
    }

    public CoopPlayer myPlayer { get; private set; }
    public override int playerId
    {
        get { return myPlayer.playerId; }
    }
    public CoopDeck playerDeck { get; private set; }
    public RoomData roomData { get; private set; }

    /// <summary>
    /// Decrypts "GS" only when _needUpdateGameStateStream has been set by a newer game-state
    /// version or by StateSynchronized. Otherwise it returns the cached stream, so reads of the
    /// same version share one ByteStream.
    /// </summary>
    public ByteStream lastGameStateStream
    {
        get
        {
            if (_needUpdateGameStateStream)
            {
                _needUpdateGameStateStream = false;

                var data = _client.CurrentRoom.CustomProperties["GS"] as byte[];
                var decrypted = EncryptUtil.AESDecryptBytes(data, _cryptKey, _cryptIV);
                _lastGameStateStream = new ByteStream(decrypted);
            }

            return _lastGameStateStream;
        }
    }

    public string coopQuestInitJsonString { get; set; }
    public int[] disconnectedPlayers { get; private set; }

    /// <summary>
    /// True while this is the manager's current session and the client is not disconnected.
    /// </summary>
    public bool IsValid()
    {
        return BattleSessionManager.instance.currentSession == this && _client.State != ClientState.Disconnected;
    }

    /// <summary>
    /// Host-only, and only before the start. Closes the room to new joins, locks the deck in the
    /// current seat order, then asks the server to init the quest. On success it sends event 48 to
    /// everyone, the host included, carrying the length-prefixed deck bytes and then the init JSON.
    /// On failure only the local OnQuestInitializedDelegate is told.
    /// </summary>
    public void InitQuest(int deckId, int stageId, string helperDeckIds, bool returnMatch)
    {
        if (!isHost || isGameStarted)
        {
            throw new System.InvalidOperationException();
        }

        CloseRoom();
        
        playerDeck.LockDeck(roomCustomProperties.sortOrder);

        CoopQuestServiceGenerated.New().CoopQuestInit(currentDeckId:deckId, stageId:stageId, helperDeckIds:helperDeckIds, returnMatch:returnMatch, 
            onSuccess: (response) =>
            {
                // Stored before event 48 goes out, so the host receiving its own event skips
                // parsing and reports success with this response.
                _coopQuestInitResponse = response;
                string heroList = string.Empty;
                playerDeck.coopHeroList.ForEach(a => heroList += a.playerHeroData.heroId + ", ");
                BattleLogger.WriteLog("HeroList:" + heroList);
                var data = playerDeck.rawBytes;
                var param = coopQuestInitJsonString;
                using (var ms = new MemoryStream())
                using (var writer = new BinaryWriter(ms))
                {
                    // The length prefix lets ParseQuestInitEvent read back exactly this many deck
                    // bytes before the string, which BinaryWriter writes with its own length
                    // prefix.
                    writer.Write(data.Length);
                    writer.Write(data);
                    writer.Write(param);
                    RaiseEventOptions evOpt = new RaiseEventOptions();
                    evOpt.Receivers = ReceiverGroup.All;
                    OpRaiseEncryptedEvent(48, ms.ToArray(), true, evOpt);
                }
            },
            onFailure: (errorData) =>
            {
                if (OnQuestInitializedDelegate != null)
                {
                    OnQuestInitializedDelegate(false, null, errorData);
                }
            });
    }

    /// <summary>
    /// Non-host only: sends event 49 to the master client, and the host marks this player ready in
    /// ParseQuestReadyEvent.
    /// </summary>
    public void ReadyToStart()
    {
        if (isHost || isGameStarted)
        {
            throw new System.InvalidOperationException();
        }

        RaiseEventOptions evOpt = new RaiseEventOptions();
        evOpt.Receivers = ReceiverGroup.MasterClient;
        _client.OpRaiseEvent(49, null, true, evOpt);
    }

    /// <summary>
    /// isSuccess starts as isHost, so a host already holding a response reports success without
    /// parsing. Every other receiver decrypts the payload and reads it back in the order InitQuest
    /// wrote it. It then replaces its deck with the host's through SyncDeck, whose result becomes
    /// isSuccess.
    /// </summary>
    private void ParseQuestInitEvent(EventData photonEvent)
    {
        bool isSuccess = isHost;
        if (!isHost || _coopQuestInitResponse == null)
        {
            byte[] encryptedData = photonEvent.Parameters[ParameterCode.Data] as byte[];
            byte[] decrypted = EncryptUtil.AESDecryptBytes(encryptedData, _cryptKey, _cryptIV);
            byte[] rawData = null;
            string json = null;
            using (var ms = new MemoryStream(decrypted))
            using (var reader = new BinaryReader(ms))
            {
                int length = reader.ReadInt32();
                rawData = reader.ReadBytes(length);
                json = reader.ReadString();
            }
            var newDeck = new CoopDeck();
            newDeck.rawBytes = rawData;
            isSuccess = playerDeck.SyncDeck(newDeck);
            coopQuestInitJsonString = json;
            // A null or empty JSON string becomes "{}", so deserialization yields an empty
            // response object rather than null.
            var _json = string.IsNullOrEmpty(coopQuestInitJsonString) ? "{}" : coopQuestInitJsonString;
            _coopQuestInitResponse = JsonConvert.DeserializeObject<CoopQuestInitResponse>(_json);
            BattleLogger.WriteResponseData<CoopQuestInitResponse>(_json);
        }

        BattleLogger.WriteObject(playerDeck);
        if (OnQuestInitializedDelegate != null)
        {
            OnQuestInitializedDelegate(isSuccess, _coopQuestInitResponse, null);
        }
    }

    /// <summary>
    /// Only the host tracks start readiness; OnPlayersReadyToStartDelegate fires whenever a ready
    /// event arrives and the deck reports everyone ready.
    /// </summary>
    private void ParseQuestReadyEvent(EventData photonEvent)
    {
        if (isHost)
        {
            int photonId = (int)photonEvent.Parameters[ParameterCode.ActorNr];
            CoopPlayer player = playerDeck.battlePlayers.Find(coopPlayer => coopPlayer.photonId == photonId);
            player.isReadyToStart = true;

            if (playerDeck.isReadyToStart && OnPlayersReadyToStartDelegate != null)
            {
                OnPlayersReadyToStartDelegate();
            }
        }
    }

    /// <summary>
    /// Raises OnGameStateChangedDelegate only for a "GV" newer than gameStateVersion, so a local
    /// version of 5 ignores 5 and accepts 6. Non-hosts also copy the host's "DP" list and replay
    /// those players as permanent leavers.
    /// </summary>
    protected override void ParsePropertiesChangedEvent(EventData photonEvent)
    {
        base.ParsePropertiesChangedEvent(photonEvent);

        if (_client.CurrentRoom.CustomProperties.ContainsKey("GS"))
        {
            int ver = (int)_client.CurrentRoom.CustomProperties["GV"];
            if (ver <= gameStateVersion)
            {
                return;
            }

            gameStateVersion = ver;
            _needUpdateGameStateStream = true;
            
            if (OnGameStateChangedDelegate != null)
            {
                OnGameStateChangedDelegate(this.lastGameStateStream);
            }
        }

        if (!isHost && _client.CurrentRoom.CustomProperties.ContainsKey("DP"))
        {
            // A null "DP" value keeps the current array.
            disconnectedPlayers = (int[])_client.CurrentRoom.CustomProperties["DP"] ?? disconnectedPlayers;
            UpdateDisconnectedPlayers();
        }
    }

    /// <summary>
    /// Host-only, before the start; the server call is retried while isValidSessionState holds. On
    /// success, event 16 goes to all players and OnQuestStartedDelegate fires locally. On failure,
    /// OnGameStartedDelegate is called with false.
    /// </summary>
    public void StartGame()
    {
        if (!isHost || isGameStarted)
        {
            throw new System.UnauthorizedAccessException();
        }

        CoopQuestServiceGenerated.New().CoopQuestStart(questHash: _coopQuestInitResponse.questHash, 
            shouldRetryOnError: () => isValidSessionState,
            onSuccess: (response) => 
            {
                RaiseEventOptions evOpt = new RaiseEventOptions();
                evOpt.Receivers = ReceiverGroup.All;
                _client.OpRaiseEvent(16, null, true, evOpt);
                if (OnQuestStartedDelegate != null)
                {
                    OnQuestStartedDelegate();
                }
                Singleton<LoadingManager>.Instance.HideLoading();
            },
            onFailure: (errorData) =>
            {
                if (OnGameStartedDelegate != null)
                {
                    OnGameStartedDelegate(false);
                }
            });
    }
    
    /// <summary>
    /// isGameStarted and the actor number used by RejoinRoom are set only when a handler is
    /// subscribed. The handler call itself waits until the scene manager finishes loading.
    /// </summary>
    protected override void ParseStartGameEvent(EventData photonEvent)
    {
        base.ParseStartGameEvent(photonEvent);

        if (OnGameStartedDelegate != null)
        {
            this.isGameStarted = true;
            this._myPhotonIdCache = myPlayer.photonId;

            Singleton<SceneManager>.Instance.WaitUntilLoadingProcessFinished(() =>
            {
                OnGameStartedDelegate(true);
            });
        }
    }
    /// <summary>
    /// Stages the encrypted state, the next version and the disconnect list without writing them;
    /// StateSynchronized pushes them once every player is ready. Incrementing gameStateVersion here
    /// means the host's own later properties event carries a version no newer than its local one
    /// and is skipped. With a null stream or no room nothing is staged, but the ready signal is
    /// still sent.
    /// </summary>
    public void SyncrhonizeState(ByteStream gameStateStream)
    {
        _nextGameState = null;
        if (null != gameStateStream && null != _client.CurrentRoom && null != _client.CurrentRoom.CustomProperties)
        {
            Hashtable table = _client.CurrentRoom.CustomProperties;

            table["GS"] = EncryptUtil.AESEncryptBytes(gameStateStream.Flush(), _cryptKey, _cryptIV);
            table["GV"] = ++gameStateVersion;
            table["DP"] = disconnectedPlayers;

            _nextGameState = table;
        }

        ReadyToSyncState();
    }

    /// <summary>
    /// Raises event 18 with the current syncCount and caches it in the room so later joiners
    /// receive it, then starts the deck's sync timeout. The host marks itself ready here.
    /// </summary>
    public void ReadyToSyncState()
    {
        if (isHost)
        {
            myPlayer.isReadyToNextTurn = true;
        }
        RaiseEventOptions evOpt = new RaiseEventOptions();
        evOpt.Receivers = ReceiverGroup.All;
        evOpt.CachingOption = EventCaching.AddToRoomCache;
        _client.OpRaiseEvent(18, syncCount, true, evOpt);
        playerDeck.StartSyncTimeout();
    }

    /// <summary>
    /// Coroutine that shows the loading screen after the given seconds of unscaled time, unless
    /// _isCountingDownLoading is cleared first, for example by an arriving state-sync event.
    /// </summary>
    IEnumerator ShowLoadingCountdown(float time)
    {
        _isCountingDownLoading = true;
        while (_isCountingDownLoading && time > 0)
        {
            time -= Time.unscaledDeltaTime;
            yield return null;
        }

        if (_isCountingDownLoading)
        {
            _isCountingDownLoading = false;
            ShowLoading();
        }
    }

    private void ShowLoading()
    {
        if (!_isShowLoading)
        {
            _isShowLoading = true;
            Singleton<LoadingManager>.Instance.ShowLoading();
        }
    }

    private void HideLoading()
    {
        if (_isShowLoading)
        {
            _isShowLoading = false;
            Singleton<LoadingManager>.Instance.HideLoading();
        }
    }
    /// <summary>
    /// Host step run from Service once all players are ready. It writes any staged state, clears
    /// every ready flag, and raises cached event 19 carrying the sync count and a new random seed.
    /// The event data is kept so late joiners can be sent it again.
    /// </summary>
    private void StateSynchronized()
    {
        _needUpdateGameStateStream = true;
        if (null != _nextGameState)
        {
            _client.CurrentRoom.SetCustomProperties(_nextGameState);
        }
        playerDeck.battlePlayers.ForEach(coopPlayer => coopPlayer.isReadyToNextTurn = false);
        RaiseEventOptions evOpt = new RaiseEventOptions();
        evOpt.Receivers = ReceiverGroup.All;
        evOpt.CachingOption = EventCaching.AddToRoomCache;

        ByteStream seedStream = new ByteStream();
        // Convert.ToUInt16 throws OverflowException once syncCount exceeds 65535.
        ushort sendingSyncCount = Convert.ToUInt16(syncCount);
        int sendingRandomSeed = _newRandomSeed;

        // The write order must match the reads in ParseStateSyncedEvent: count first, then seed.
        seedStream.Write(ref sendingSyncCount);
        seedStream.Write(ref sendingRandomSeed);

        _cachedStateSyncedEventData = _client.MakeRaiseEventData(19, seedStream.Flush(), true, evOpt);
        _client.OpRaiseEvent(_cachedStateSyncedEventData);
        playerDeck.ResetSyncTimeout();
    }

    /// <summary>
    /// Marks the sending actor ready only when its count equals the local syncCount, so a cached
    /// event from an earlier round does not count. The player is also removed from the sync-timeout
    /// list.
    /// </summary>
    protected override void ParseTurnFinishEvent(EventData photonEvent)
    {
        base.ParseTurnFinishEvent(photonEvent);

        int photonId = (int)photonEvent.Parameters[ParameterCode.ActorNr];
        int count = (int)photonEvent.Parameters[ParameterCode.Data];
        if (syncCount != count)
        {
            return;
        }

        CoopPlayer player = playerDeck.battlePlayers.Find(coopPlayer => coopPlayer.photonId == photonId);
        if (null != player)
        {
            player.isReadyToNextTurn = true;
            playerDeck.RemoveSyncTimeoutPLayer(player);
        }
    }

    /// <summary>
    /// Accepts an event whose count is at least syncCount and skips older cached ones. At syncCount
    /// 3, a count of 2 is ignored, while a count of 3 advances syncCount to 4. On acceptance it
    /// slides the client's event cache, stores the seed, and clears the ready flags and timeout. It
    /// then passes the seed to OnGameStateSyncedDelegate.
    /// </summary>
    protected override void ParseStateSyncedEvent(EventData photonEvent)
    {
        base.ParseStateSyncedEvent(photonEvent);
        
        // Cleared even for a stale event, so any running ShowLoadingCountdown stops.
        _isCountingDownLoading = false;

        byte[] data = (byte[])photonEvent.Parameters[ParameterCode.Data];
        ByteStream dataStream = new ByteStream(data);

        ushort count = 0;
        dataStream.Read(ref count);

        int randomSeed = 0;
        dataStream.Read(ref randomSeed);

        if (count < syncCount)
        {
            return;
        }
        
        _client.SlideCache();
        ++syncCount;
        masterRandomSeed = randomSeed;

        foreach (CoopPlayer player in playerDeck.battlePlayers)
        {
            player.isReadyToNextTurn = false;
        }
        playerDeck.ResetSyncTimeout();

        if (OnGameStateSyncedDelegate != null)
        {
            OnGameStateSyncedDelegate(masterRandomSeed);
        }
    }

    /// <summary>
    /// The host rewrites "DP" first so peers have the disconnect list before the client resends its
    /// queued events.
    /// </summary>
    public void ResendUnsentEvents()
    {
        if (isHost)
        {
            Hashtable table = _client.CurrentRoom.CustomProperties;
            table["DP"] = disconnectedPlayers;
            _client.CurrentRoom.SetCustomProperties(table);
        }

        _client.ResendUnsentEvents();
    }

    /// <summary>
    /// Cached in the room. With no receiver group set, Photon's default delivers the event to the
    /// other players only.
    /// </summary>
    public void SendKKDResult(bool KKDSuccessFlag)
    {
        RaiseEventOptions evOpt = new RaiseEventOptions();
        evOpt.CachingOption = EventCaching.AddToRoomCache;
        _client.OpRaiseEvent(53, KKDSuccessFlag, true, evOpt);
    }

    private void ParseKKDResult(EventData photonEvent)
    {
        bool isKKDSuccess = (bool)photonEvent.Parameters[ParameterCode.Data];

        if (OnHostFinishesKKDDelegate != null)
        {
            OnHostFinishesKKDDelegate(isKKDSuccess);
        }
    }

    /// <summary>
    /// The direction travels as a byte and ParseFlickIcon casts it back. Null options mean Photon's
    /// default of other players only.
    /// </summary>
    public void SendFlickIcon(CoopFlickIconDirection flickDirection)
    {
        _client.OpRaiseEvent(54, (byte)flickDirection, true, null);
    }

    private void ParseFlickIcon(EventData photonEvent)
    {
        CoopFlickIconDirection direction = (CoopFlickIconDirection)(byte)photonEvent.Parameters[ParameterCode.Data];
        if (OnFlickIconEventDelegate != null)
        {
            OnFlickIconEventDelegate(direction);
        }
    }

    /// <summary>
    /// Only the host acts. Declining raises cached event 50 at once. Continuing first calls the
    /// server and raises the event only from the success callback; with no failure callback given,
    /// onComplete runs only on success.
    /// </summary>
    public void ContinueSession(bool isContinue, int roundId, OnQuestContinue onComplete)
    {
        RaiseEventOptions evOpt = new RaiseEventOptions();
        evOpt.CachingOption = EventCaching.AddToRoomCache;
        if (isHost)
        {
            if (!isContinue)
            {
                _client.OpRaiseEvent(50, isContinue, true, evOpt);
                if (onComplete != null)
                {
                    onComplete(isContinue);
                }
            }
            else
            {
                CoopQuestServiceGenerated.New().CoopQuestContinue(questHash: _coopQuestInitResponse.questHash, roundId: roundId, 
                    onSuccess: (response) => 
                    {
                        _client.OpRaiseEvent(50, isContinue, true, evOpt);
                        if (onComplete != null)
                        {
                            onComplete(isContinue);
                        }
                    });
            }
        }
    }

    /// <summary>
    /// A false value marks every battle player as given up before the handler is notified.
    /// </summary>
    private void ParseQuestContinueEvent(EventData photonEvent)
    {
        bool isContinue = (bool)photonEvent.Parameters[ParameterCode.Data];
        if (!isContinue)
        {
            foreach (CoopPlayer player in playerDeck.battlePlayers)
            {
                player.isBattleGiveUp = true;
            }
        }
        if (OnQuestContinueDelegate != null)
        {
            OnQuestContinueDelegate(isContinue);
        }
    }

    /// <summary>
    /// The flag is set before leaving so that ParseLeavingPlayer and the Disconnected handler
    /// return early for this client.
    /// </summary>
    public void GiveUpSession()
    {
        myPlayer.isBattleGiveUp = true;
        _client.OpRaiseEvent(51, null, true, null);
        LeaveRoom();
    }

    private void ParseQuestGiveUpEvent(EventData photonEvent)
    {
        int photonId = (int)photonEvent.Parameters[ParameterCode.ActorNr];
        CoopPlayer player = playerDeck.battlePlayers.Find(coopPlayer => coopPlayer.photonId == photonId);
        player.isBattleGiveUp = true;
    }

    public void QuestClear()
    {
        RaiseEventOptions evOpt = new RaiseEventOptions();
        evOpt.Receivers = ReceiverGroup.All;
        _client.OpRaiseEvent(52, null, true, evOpt);
    }

    public void LeaveRoom()
    {
        _client.OpLeaveRoom(false);
    }

    /// <summary>
    /// Searches initialCoopPlayers, so a player already removed from battlePlayers can still be
    /// marked clear. An unknown actor is ignored.
    /// </summary>
    private void ParseQuestClearEvent(EventData photonEvent)
    {
        int photonId = (int)photonEvent.Parameters[ParameterCode.ActorNr];
        CoopPlayer player = playerDeck.initialCoopPlayers.Find(coopPlayer => coopPlayer.photonId == photonId);
        if (player != null)
        {
            player.isBattleClear = true;
        }
    }

    /// <summary>
    /// Writes the new order into "MC", keeping the player list read from the room, then raises
    /// event 55 with no content. Each receiver reads the order back from the room property in
    /// ParseSortOrderEvent.
    /// </summary>
    public void SendSortOrderEvent(List<int> playerOrder)
    {
        RoomCustomProperties properties = this.roomCustomProperties;
        properties.sortOrder = playerOrder;
        string updatedSortOrder = properties.GetDataString();

        //ホスト側にroomCustomPropertyを更新させる
        Hashtable hashTable = new Hashtable();
        hashTable["MC"] = updatedSortOrder;
        _client.OpSetCustomPropertiesOfRoom(hashTable);

        //クライアント側、ホスト側両方にsortOrderを更新させるためイベントを発行する
        RaiseEventOptions evOpt = new RaiseEventOptions();
        evOpt.Receivers = ReceiverGroup.All;
        OpRaiseEncryptedEvent(55, string.Empty, true, evOpt);
    }

    /// <summary>
    /// Event 57 asks the host to rebuild "MC" from its deck; OnResendUpdatePlayerListEvent ignores
    /// it on non-hosts.
    /// </summary>
    public void SendUpdatePlayerListRequestEvent()
    {
        RaiseEventOptions evOpt = new RaiseEventOptions();
        evOpt.Receivers = ReceiverGroup.All;
        OpRaiseEncryptedEvent(57, string.Empty, true, evOpt);
    }

    private void ParseSortOrderEvent(EventData photonEvent)
    {
        if (OnChangeOrderEventDelegate != null)
        {
            OnChangeOrderEventDelegate(roomCustomProperties.sortOrder);
        }
    }

    private void OnResendUpdatePlayerListEvent()
    {
        if (isHost)
        {
            SetAndBroadcastRoomCustomProperties(roomCustomProperties.Synchronizing(playerDeck.battlePlayers), CoopEvent.UPDATE_PLAYER_LIST);
        }
    }

    /// <summary>
    /// Runs the base handler first, then dispatches custom codes 48 to 57.
    /// </summary>
    protected override void OnEvent(EventData photonEvent)
    {
        base.OnEvent(photonEvent);

        switch (photonEvent.Code)
        {
            case 48:
            {
                ParseQuestInitEvent(photonEvent);
            }
            break;
            case 49:
            {
                ParseQuestReadyEvent(photonEvent);
            }
            break;
            case 53:
            {
                ParseKKDResult(photonEvent);
            }
            break;
            case 54:
            {
                ParseFlickIcon(photonEvent);
            }
            break;
            case 50:
            {
                ParseQuestContinueEvent(photonEvent);
            }
            break;
            case 51:
            {
                ParseQuestGiveUpEvent(photonEvent);
            }
            break;
            case 52:
            {
                ParseQuestClearEvent(photonEvent);
            }
            break;
            case 55:
            {
                ParseSortOrderEvent(photonEvent);
            }
            break;
            case 56:
            {
                // Compares "MC" with the local deck. On a match the list update is reported;
                // otherwise event 57 asks the host to rewrite "MC" and broadcast
                // CoopEvent.UPDATE_PLAYER_LIST again.
                bool isSync = roomCustomProperties.IsSynchronized(playerDeck.battlePlayers);
                if (isSync)
                {
                    if (OnUpdatePlayerListDelegate != null)
                    {
                        OnUpdatePlayerListDelegate();
                    }
                    isSyncRoomCustomProperties = true;
                }
                else
                {
                    SendUpdatePlayerListRequestEvent();
                }
            }
            break;
            case 57:
            {
                OnResendUpdatePlayerListEvent();
            }
            break;
        }
    }

    /// <summary>
    /// While the deck is locked or the game has started, joins are dropped unless a rejoin is in
    /// progress. A rejoining client waits for its own join, replays "DP", and treats every deck
    /// player missing from the room as an inactive leaver. On its first join the local client adds
    /// everyone already present. For a remote join the player is added to the deck, and the host
    /// also appends the actor to "MC" and broadcasts the change.
    /// </summary>
    protected override void ParseJoiningPlayer(EventData eventData)
    {
        base.ParseJoiningPlayer(eventData);

        int joiningActorNr = (int)eventData.Parameters[ParameterCode.ActorNr];
        int localActorNr = _client.LocalPlayer.ID;
        bool isLocalPlayer = joiningActorNr == localActorNr;
        
        // This runs before the filters below so a remote player joining a locked deck receives the
        // last state-sync event again.
        if (!isLocalPlayer && playerDeck.isLocked && null != _cachedStateSyncedEventData)
        {
            _client.OpRaiseEvent(_cachedStateSyncedEventData);
        }

        // A player already pending in the deck is left to UpdatePendingPlayerList.
        if (playerDeck.ContainsPendingPlayer(joiningActorNr))
        {
            return;
        }

        if (playerDeck.isLocked || isGameStarted)
        {
            if (! _rejoinFlag)
                return;
        }

        if (_rejoinFlag)
        {
            if (!isLocalPlayer)
            {
                return;
            }

            UpdateDisconnectedPlayers();
            // Deck actors minus actors still in the room: a deck of 1,2,3 and a room of 1,3 leaves
            // 2.
            HashSet<int> leftPlayers = new HashSet<int>();
  
            foreach (CoopPlayer each in playerDeck.battlePlayers)
            {
                leftPlayers.Add(each.photonId);
            }

            foreach (int actorNr in _client.CurrentRoom.Players.Keys)
            {
                leftPlayers.Remove(actorNr);
            }

            foreach (int leavingActor in leftPlayers)
            {
                ParseLeavingPlayer(leavingActor, isPermanently: false);
            }

            _rejoinFlag = false;
        }
        else if (isLocalPlayer)
        {
            foreach (Player each in _client.CurrentRoom.Players.Values)
            {
                if (each.ID != localActorNr)
                {
                    playerDeck.AddPlayer(CoopPlayer.NewInstanceFromPhotonPlayer(false, each));
                }
            }
        }
        else
        {
            Player joiningPhotonPlayer = _client.CurrentRoom.Players[joiningActorNr];
            CoopPlayer joiningPlayer = CoopPlayer.NewInstanceFromPhotonPlayer(false, joiningPhotonPlayer);

            // AddPlayer runs for every remote join. "MC" is updated only when it returns true, a
            // joined-host handler is subscribed, and this client is the host.
            if (playerDeck.AddPlayer(joiningPlayer)
                && OnPlayerJoinedHostDelegate != null
                && isHost)
            {
                OnPlayerJoinedHostDelegate(joiningPlayer);
                RoomCustomProperties properties = this.roomCustomProperties;
                properties.AddPlayer(joiningActorNr, isDragged);
                this.SetAndBroadcastRoomCustomProperties(properties, CoopEvent.UPDATE_PLAYER_LIST);
            }
       }
    }

    /// <summary>
    /// Writes the serialized properties to "MC" and raises the given event code to all players with
    /// no content.
    /// </summary>
    void SetAndBroadcastRoomCustomProperties(RoomCustomProperties customProperties, CoopEvent raiseEventType)
    {
        SetAndBroadcastRoomCustomProperties_inner(customProperties, raiseEventType);
    }

    void SetAndBroadcastRoomCustomProperties_inner(RoomCustomProperties customProperties, CoopEvent raiseEventType)
    {
        string updatedSortOrder = customProperties.GetDataString();
        
        Hashtable hashTable = new Hashtable();
        hashTable["MC"] = updatedSortOrder;
        _client.OpSetCustomPropertiesOfRoom(hashTable);

        RaiseEventOptions evOpt = new RaiseEventOptions();
        evOpt.Receivers = ReceiverGroup.All;
        
        _client.OpRaiseEvent((byte)raiseEventType, null, true, evOpt);
    }

    protected override void ParseLeavingPlayer(EventData eventData)
    {
        base.ParseLeavingPlayer(eventData);

        int leavingActorNr = (int)eventData.Parameters[ParameterCode.ActorNr];
        bool isPermanently = eventData.Parameters.ContainsKey(ParameterCode.IsInactive) ? !(bool)eventData.Parameters[ParameterCode.IsInactive] : true;    // when this value is false, that mean the opposite user goes inactive and will be possible to come back
        ParseLeavingPlayer(leavingActorNr, isPermanently);
    }

    /// <summary>
    /// Nothing happens once this client has cleared or given up, and OnForcedLeaveDelegate fires if
    /// the leaver is this client. The first matching case decides the rest: a host leaving is
    /// reported without an inheritor, and a host left alone in a locked, unstarted room reopens it.
    /// Before the deck locks, the host drops the player from "MC". During play the host records the
    /// actor in "DP". A non-host reports permanent leavers or those already listed in "DP".
    /// </summary>
    private void ParseLeavingPlayer(int leavingActorNr, bool isPermanently)
    {
        if (myPlayer.isBattleClear || myPlayer.isBattleGiveUp)
        {
            return;
        }

        if (leavingActorNr == myPlayer.photonId)
        {
            if (OnForcedLeaveDelegate != null)
            {
                OnForcedLeaveDelegate();
            }
            return;
        }

        CoopPlayer inheritor;
        // The third argument is true before the game starts or for a permanent leave. A null
        // result ends the handling.
        CoopPlayer leavingPlayer = playerDeck.RemovePlayerPhotonID(leavingActorNr, out inheritor, (!isGameStarted || isPermanently));
        
        if (leavingPlayer == null)
        {
            return;
        }

        if (leavingPlayer.isBattleClear)
        {
            return;
        }

        if (leavingPlayer.isHost && !leavingPlayer.isBattleClear)
        {
            //error端末が切断
            if (OnPlayerLeftDelegate != null)
            {
                OnPlayerLeftDelegate(leavingPlayer, null);
            }
        }
        else if (isHost && IsInRoom && !isGameStarted && playerDeck.isLocked && playerDeck.battlePlayers.Count < 2 )
        {
            //プレイヤーが二人切れた場合
            _client.CurrentRoom.IsOpen = true;
            playerDeck.UnlockDeck();
        }
        else if (!playerDeck.isLocked)
        {
            if (OnPlayerLeftDelegate != null)
            {
                if (isHost)
                {
                    RoomCustomProperties properties = this.roomCustomProperties;
                    properties.RemovePlayer(leavingActorNr, isDragged);
                    SetAndBroadcastRoomCustomProperties(properties, CoopEvent.UPDATE_PLAYER_LIST);
                    OnPlayerLeftDelegate(leavingPlayer, null);
                }
                else if (leavingPlayer.isHost)
                {
                    OnPlayerLeftDelegate(leavingPlayer, null);
                }
            }
        }
        else if (isHost)
        {
            // An actor already in "DP" is not recorded twice. New actors fill the next free slot,
            // and a fifth one throws.
            if (Extensions.Contains(disconnectedPlayers, leavingPlayer.photonId))
            {
                return;
            }

            if (_disconnectedPlayerCount >= disconnectedPlayers.Length)
            {
                throw new ArgumentOutOfRangeException("Something went wrong with players state");
            }

            disconnectedPlayers[_disconnectedPlayerCount++] = leavingPlayer.photonId;

            // The list is shared through the room so that non-hosts and rejoining clients can
            // replay it.
            if (IsInRoom)
            {
                Hashtable table = _client.CurrentRoom.CustomProperties;
                table["DP"] = disconnectedPlayers;
                _client.CurrentRoom.SetCustomProperties(table);
            }

            if (OnPlayerLeftDelegate != null)
            {
                OnPlayerLeftDelegate(leavingPlayer, inheritor);
            }

            // Removing the leaver can leave every remaining player ready, so start readiness is
            // checked again.
            if (playerDeck.isLocked && !isGameStarted && playerDeck.isReadyToStart)
            {
                if (null != OnPlayersReadyToStartDelegate)
                {
                    OnPlayersReadyToStartDelegate();
                }
            }
        }
        else if (isPermanently || Extensions.Contains(disconnectedPlayers, leavingPlayer.photonId))
        {
            if (OnPlayerLeftDelegate != null)
            {
                OnPlayerLeftDelegate(leavingPlayer, inheritor);
            }
        }
    }

    /// <summary>
    /// Zero slots are empty and skipped; each positive actor number goes through ParseLeavingPlayer
    /// as a permanent leave.
    /// </summary>
    private void UpdateDisconnectedPlayers()
    {
        foreach (int actorNr in disconnectedPlayers)
        {
            if (actorNr > 0)
            {
                ParseLeavingPlayer(actorNr, isPermanently: true);
            }
        }
    }

    /// <summary>
    /// Only Disconnected is handled, and it is not reported after this client has cleared or given
    /// up.
    /// </summary>
    protected override void HandleOnStateChangeAction(ClientState clientState)
    {
        base.HandleOnStateChangeAction(clientState);

        switch (clientState)
        {
            case ClientState.Disconnected:
            {
                if (myPlayer.isBattleClear || myPlayer.isBattleGiveUp)
                {
                    return;
                }

                if (OnDisconnectedDelegate != null)
                {
                    OnDisconnectedDelegate();
                }
            }
            break;
        }
    }

    /// <summary>
    /// Calls Service after leaving and again after Disconnect so each queued operation is
    /// dispatched immediately.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();

        if (_client != null)
        {
            _client.OpLeaveRoom(false);
            _client.Service();
            this.Disconnect();
            _client.Service();
        }
    }

    /// <summary>
    /// Handlers for quest start, quest init and flick icon events stay subscribed after this call.
    /// </summary>
    public override void ResetCallbacks()
    {
        base.ResetCallbacks();

        OnDisconnectedDelegate = null;
        OnGameStartedDelegate = null;
        OnGameStateChangedDelegate = null;
        OnHostFinishesKKDDelegate = null;
        OnForcedLeaveDelegate = null;
        OnPlayerJoinedHostDelegate = null;
        OnUpdatePlayerListDelegate = null;
        OnPlayerLeftDelegate = null;
        OnPlayersReadyToStartDelegate = null;
        OnQuestClearDelegate = null;
        OnQuestContinueDelegate = null;
        OnQuestGiveUpDelegate = null;
        OnGameStateSyncedDelegate = null;
        OnChangeOrderEventDelegate = null;
    }

    /// <summary>
    /// Per-frame update. After the base update it advances the pending-player and sync timeouts.
    /// Players that time out are marked as given up and treated as permanent leavers. On the host,
    /// StateSynchronized runs once no player is pending and every player is ready for the next
    /// turn.
    /// </summary>
    public override void Service()
    {
        base.Service();

        // True for every non-host, and for a host only while it has a room.
        bool _isInRoom = (isHost && _client.CurrentRoom != null) || !isHost;

        List<CoopPlayer> failedPlayers;
        playerDeck.UpdatePendingPlayerList(_isInRoom, serviceDeltaTime, out failedPlayers);
        if (null != failedPlayers)
        {
            foreach (CoopPlayer left in failedPlayers)
            {
                left.isBattleGiveUp = true;
				ParseLeavingPlayer(leavingActorNr: left.photonId, isPermanently: true);
            }
        }

        List<CoopPlayer> syncTimeoutPlayers;
        playerDeck.UpdateSyncTimeoutPlayerList(true, serviceDeltaTime, out syncTimeoutPlayers);
        if (null != syncTimeoutPlayers)
        {
            foreach (CoopPlayer left in syncTimeoutPlayers)
            {
                if (!this.myPlayer.isHost && !left.isHost)
                {
                    //ホストではないまたホストではないプレイヤーのsyncが遅れている間は、そのプレイヤーをbattleGiveUp扱いにしてはならない。
                    continue;
                }

                left.isBattleGiveUp = true;
                ParseLeavingPlayer(leavingActorNr: left.photonId, isPermanently: true);
            }
        }

        if (_client.IsConnectedAndReady && IsInRoom && isHost
            && !playerDeck.HasPendingPlayer() && playerDeck.isReadyNextTurn)
        {
            StateSynchronized();
        }
    }

    /// <summary>
    /// Creates a hidden, open room for four players, with EmptyRoomTTl as the empty-room lifetime
    /// and the caller's player lifetime in milliseconds. "MC" starts with actor 1, the room
    /// creator's actor number in Photon, as host. CheckUserOnJoin makes Photon reject a second join
    /// under the same user id.
    /// </summary>
    public bool CreateRoom(string roomName, int playerTTLMilliseconds, Action<bool> onCreateRoomResponse)
    {
        RoomOptions roomOption = new RoomOptions();
        roomOption.MaxPlayers = 4;
        roomOption.EmptyRoomTtl = CoopSession.EmptyRoomTTl;
        roomOption.PlayerTtl = playerTTLMilliseconds;
        roomOption.CheckUserOnJoin = true;
        roomOption.IsVisible = false;
        roomOption.IsOpen = true;
        Hashtable hashTable = new Hashtable();
        hashTable["MC"] = new RoomCustomProperties(hostId: 1).GetDataString();
        roomOption.CustomRoomProperties = hashTable;
        return _client.OpCreateRoom(roomName, roomOption, TypedLobby.Default, (bool createSuccess) => 
        {
            onCreateRoomResponse(createSuccess);
        });
    }

    public bool JoinRoom(string roomName, Action<bool> onJoinRoomResponse)
    {
        return _client.OpJoinRoom(roomName, (bool joinSuccess) => 
        {
            onJoinRoomResponse(joinSuccess);
        });
    }

    /// <summary>
    /// Rejoins the stored room as the cached actor. The result counts as failed if the host's "DP"
    /// list already holds this player's actor number.
    /// </summary>
    public bool RejoinRoom(Action<bool> onJoinRoomResponse)
    {
        _rejoinFlag = true;

        return _client.OpJoinRoom(this.roomData.roomId, _myPhotonIdCache, (bool isSuccess) =>
        {
            bool rejoinFailed = false;
            if (isSuccess && _client.CurrentRoom.CustomProperties.ContainsKey("DP"))
            {
                disconnectedPlayers = (int[])_client.CurrentRoom.CustomProperties["DP"];
                for (int i = 0; i < disconnectedPlayers.Length; i++)
                {
                    rejoinFailed |= (disconnectedPlayers[i] == myPlayer.photonId);
                    if (rejoinFailed) { break; }
                }
            }
            onJoinRoomResponse(isSuccess && !rejoinFailed);
        });
    }

    /// <summary>
    /// Host only; returns true when the room was closed to new joins.
    /// </summary>
    public bool CloseRoom()
    {
        if (isHost && _client.CurrentRoom != null && IsInRoom)
        {
            _client.CurrentRoom.IsOpen = false;
            return true;
        }
        return false;
    }
}
