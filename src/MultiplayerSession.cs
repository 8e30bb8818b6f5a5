/// <summary>
/// Wraps a Photon load-balancing client for one battle. The constructor sets up custom
/// authentication, derives an AES key and IV from a room token and registers the session with
/// BattleSessionManager; Connect then joins the region master. The owner must call Service
/// regularly: it services the client and then notifies OnServiceDelegate subscribers. Outgoing
/// turn, timer and serif messages are packed as TurnInfo or ByteStream bytes, encrypted with the
/// room key and raised as Photon events. Incoming events come back through OnEvent, which routes
/// each code to a Parse method that decrypts the content and fires the matching C# event.
/// Subclasses override the empty Parse and handler hooks.
/// </summary>
public abstract class MultiplayerSession
{
    #region Initialization

    const string PHOTON_APP_VER = "0.1.0";

    static string photonAppVer
    {
        get { return PHOTON_APP_VER; }
    }

    const string PHOTON_REGION_MASTER = "jp";

    /// <summary>
    /// Reads the protocol from version info. Only a value that trims and lower-cases to "tcp", such
    /// as " TCP ", picks TCP; null, empty or any other text falls back to UDP.
    /// </summary>
    protected static ExitGames.Client.Photon.ConnectionProtocol connectionProtocol
    {
        get
        {
            string protocol = ApplicationLogic.instance.versionInfo.photonConnectionProtocol;
            bool useTcp = !string.IsNullOrEmpty(protocol) && protocol.Trim().ToLower() == "tcp";
            return useTcp ? ExitGames.Client.Photon.ConnectionProtocol.Tcp : ExitGames.Client.Photon.ConnectionProtocol.Udp;
        }
    }

    public ExitGames.Client.Photon.LoadBalancing.ClientState State
    {
        get { return _client.State; }
    }

    public bool IsInLobby
    {
        get { return _client.State == ExitGames.Client.Photon.LoadBalancing.ClientState.JoinedLobby; }
    }

    public bool IsInRoom
    {
        get { return _client.State == ExitGames.Client.Photon.LoadBalancing.ClientState.Joined; }
    }

    /// <summary>
    /// Both snapshots are taken in OnApplicationPause when pausing and are left unchanged on
    /// resume.
    /// </summary>
    public int LastPhotonServerTimeOnBackground { get; private set; }
    public System.DateTime LastNikuServerTimeOnBackground { get; private set; }

    /// <summary>
    /// Set to true on pause; nothing in this class sets it back to false.
    /// </summary>
    public bool IsGoingBackground { get; set; }

    protected internal InternalLoadBalancingClient _client;
    /// <summary>
    /// Filled by SetRoomToken and used by every encrypt and decrypt call below, so peers can read
    /// each other's events only if they share the same room token.
    /// </summary>
    protected internal byte[] _cryptIV;
    protected internal byte[] _cryptKey;


    /// <summary>
    /// Order matters. The client is wired first, then SetRoomToken runs and throws if the token is
    /// too short, and only then is the session handed to BattleSessionManager. Because this base
    /// constructor runs first, the manager receives the object before any subclass constructor body
    /// has run.
    /// </summary>
    protected MultiplayerSession(InternalLoadBalancingClient client, string appID, string token, string roomToken, string userID)
    {
        InitializeInternalLoadBalancingClient(client, appID, token, userID);
        this.syncCount = 0;
        this.SetRoomToken(roomToken);

        BattleSessionManager.instance.SetSession(this);
    }

    /// <summary>
    /// Sets custom authentication with the given token and user id. It binds virtual methods as
    /// delegates, so the client calls whichever override a subclass provides.
    /// </summary>
    private void InitializeInternalLoadBalancingClient(InternalLoadBalancingClient client, string appID, string token, string userID)
    {
        this._client = client;
        this._client.AppId = appID;
        this._client.UserId = userID;
        this._client.AuthValues = new ExitGames.Client.Photon.LoadBalancing.AuthenticationValues(userID);
        this._client.AuthValues.AuthType = ExitGames.Client.Photon.LoadBalancing.CustomAuthenticationType.Custom;
        this._client.AuthValues.Token = token;
        // Photon only matches clients that share the same AppVersion, so changing PHOTON_APP_VER
        // separates builds from each other.
        this._client.AppVersion = photonAppVer;

        this._client.OnEventDelegate = OnEvent;
        this._client.OnStateChangeActionDelegate = HandleOnStateChangeAction;
        this._client.IsCustomEventDelegate = IsCustomEvent;
        this._client.OnOperationResponseDelegate = HandleOnOperationResponse;
    }

    /// <summary>
    /// Buffer.BlockCopy counts bytes, and each char takes two bytes. The IV therefore comes from
    /// the first 8 characters and the key from characters 8 to 15. A token shorter than 16
    /// characters makes the copy throw ArgumentException. Calling this again replaces both arrays
    /// for all later events.
    /// </summary>
    public void SetRoomToken(string roomToken)
    {
        _cryptIV = new byte[16];
        _cryptKey = new byte[16];
        char[] charArray = roomToken.ToCharArray();
        System.Buffer.BlockCopy(charArray, 0, _cryptIV, 0, _cryptIV.Length);
        System.Buffer.BlockCopy(charArray, _cryptIV.Length, _cryptKey, 0, _cryptKey.Length);
    }

    public bool Connect()
    {
        // Returns the client's result for starting the connection to the fixed region master.
        return _client.ConnectToRegionMaster(PHOTON_REGION_MASTER);
    }

    public void Disconnect()
    {
        _client.Disconnect();
    }

    #endregion


    #region Service

    /// <summary>
    /// Seconds between the last two Service calls, measured in unscaled time so time scaling does
    /// not affect it.
    /// </summary>
    internal float serviceDeltaTime;
    /// <summary>
    /// -1 marks that Service has not run yet.
    /// </summary>
    protected float lastServiceTimestamp = -1;

    public delegate void OnService();
    public virtual event OnService OnServiceDelegate;

    public virtual void Service()
    {
        // On the first call the timestamp is seeded with the current time, so the first delta is
        // 0. After that, calls at 3.00 and 3.05 give a delta of 0.05.
        if (this.lastServiceTimestamp < 0)
            this.lastServiceTimestamp = UnityEngine.Time.unscaledTime;
        this.serviceDeltaTime = UnityEngine.Time.unscaledTime - this.lastServiceTimestamp;
        this.lastServiceTimestamp = UnityEngine.Time.unscaledTime;

        _client.Service();

        // Subscribers run after the client has been serviced, within the same call.
        if (OnServiceDelegate != null)
            OnServiceDelegate();
    }

    #endregion


    #region Destroy

    public virtual void Destroy()
    {
        // Clears subscribers before the manager drops this session; ResetCallbacks is virtual, so
        // subclasses can clear more.
        ResetCallbacks();

        BattleSessionManager.instance.DestroySession();
    }

    #endregion


    #region Callbacks

    public delegate void OnPlayersReadyToStart();
    public virtual event OnPlayersReadyToStart OnPlayersReadyToStartDelegate;

    public delegate void OnGameStarted(bool isSuccess);
    public virtual event OnGameStarted OnGameStartedDelegate;

    public delegate void OnGameStateChanged(ByteStream gameStateStream);
    public virtual event OnGameStateChanged OnGameStateChangedDelegate;

    public delegate void OnNewTurnInfo(TurnInfo turnInfo);
    public event OnNewTurnInfo OnNewTurnInfoDelegate;

    public delegate void OnGameStateSynchronized(int newRandomSeed);
    public virtual event OnGameStateSynchronized OnGameStateSyncedDelegate;

    public delegate void OnDisconnected();
    public virtual event OnDisconnected OnDisconnectedDelegate;

    public delegate void OnTimeoutTimerSynced(int turnStartTimeStamp);
    public event OnTimeoutTimerSynced OnTimeoutTimerSyncedDelegate;

    public delegate void OnUseBattleSerif(int playerId, int battleSerifId);
    public event OnUseBattleSerif OnUseBattleSerifDelegate;

    public delegate void OnForcedLeave();
    public virtual event OnForcedLeave OnForcedLeaveDelegate;

    /// <summary>
    /// In this class only OnNewTurnInfoDelegate is cleared; the other events keep their subscribers
    /// unless an override clears them.
    /// </summary>
    public virtual void ResetCallbacks()
    {
        OnNewTurnInfoDelegate = null;
    }

    #endregion


    #region Game Data

    protected bool _needUpdateGameStateStream = true;

    public bool isGameStarted { get; protected set;}

    /// <summary>
    /// Reset to 0 in the constructor and stamped into every outgoing TurnInfo. ParseTurnInfoEvent
    /// compares cached turns against it.
    /// </summary>
    public int syncCount { get; protected set; }
    /// <summary>
    /// The base value is 0. SendBattleSerif writes it, and ParseUseBattleSerifEvent compares
    /// against it to ignore this player's own serifs.
    /// </summary>
    public virtual int playerId
    {
        get { return 0; }
    }

    protected ByteStream _lastGameStateStream;
    protected int gameStateVersion;

    #endregion


    #region Encrypted Event Raising & Parsing

    /// <summary>
    /// Encrypts the string with the room key and IV, then raises it, returning the client's result
    /// for the raise.
    /// </summary>
    public virtual bool OpRaiseEncryptedEvent(byte eventCode, string customEventContent, bool sendReliable, ExitGames.Client.Photon.LoadBalancing.RaiseEventOptions raiseEventOptions)
    {
        byte[] encryptedContent = Beltelio.Util.EncryptUtil.AESEncryptString(customEventContent, _cryptKey, _cryptIV);
        return _client.OpRaiseEvent(eventCode, encryptedContent, sendReliable, raiseEventOptions);
    }

    /// <summary>
    /// The byte variant used by every sender in this class; the receiving Parse methods decrypt
    /// with the same key and IV.
    /// </summary>
    public virtual bool OpRaiseEncryptedEvent(byte eventCode, byte[] customEventContent, bool sendReliable, ExitGames.Client.Photon.LoadBalancing.RaiseEventOptions raiseEventOptions)
    {
        byte[] encryptedContent = Beltelio.Util.EncryptUtil.AESEncryptBytes(customEventContent, _cryptKey, _cryptIV);
        return _client.OpRaiseEvent(eventCode, encryptedContent, sendReliable, raiseEventOptions);
    }

    protected virtual void OnEvent(ExitGames.Client.Photon.EventData photonEvent)
    {
        // Codes with no case here are ignored. Join, Leave and PropertiesChanged are Photon's own
        // codes and go to hooks that do nothing in this class.
        switch (photonEvent.Code)
        {
            case (byte)MultiplayerEvent.START_GAME:
                ParseStartGameEvent(photonEvent);
                break;

            case (byte)MultiplayerEvent.TURN_INFO:
                ParseTurnInfoEvent(photonEvent);
                break;

            case (byte)MultiplayerEvent.TURN_FINISH:
                ParseTurnFinishEvent(photonEvent);
                break;

            case (byte)MultiplayerEvent.STATE_SYNCED:
                ParseStateSyncedEvent(photonEvent);
                break;

            case (byte)MultiplayerEvent.SYNC_TIMEOUT_TIMER:
                ParseSyncTimeoutTimerEvent(photonEvent);
                break;

            case (byte)MultiplayerEvent.USE_BATTLE_SERIF:
                ParseUseBattleSerifEvent(photonEvent);
                break;

            case (byte)ExitGames.Client.Photon.LoadBalancing.EventCode.PropertiesChanged:
                ParsePropertiesChangedEvent(photonEvent);
                break;

            case (byte)ExitGames.Client.Photon.LoadBalancing.EventCode.Join:
                ParseJoiningPlayer(photonEvent);
                break;

            case (byte)ExitGames.Client.Photon.LoadBalancing.EventCode.Leave:
                ParseLeavingPlayer(photonEvent);
                break;

            default:
                break;
        }
    }

    #endregion


    #region PvP Turn Related

    /// <summary>
    /// Minimum seconds between UpdateMyTurnInfo sends. _lastUpdate starts at -1, so the first call
    /// always passes.
    /// </summary>
    const float UPDATE_INTERVAL = 0.35f;
    float _lastUpdate = -1f;

    public void UpdateMyTurnInfo(UnityEngine.Vector2 startPoint, UnityEngine.Vector2 endPoint, bool useSkill, int tagSkillDeckNumber = -1 )
    {
        // Throttle example: after a send at 10.0, a call at 10.2 is dropped and one at 10.4 goes
        // out. Dropped updates are not queued.
        if (UnityEngine.Time.realtimeSinceStartup - _lastUpdate < UPDATE_INTERVAL)
        {
            return;
        }
        
        _lastUpdate = UnityEngine.Time.realtimeSinceStartup;

        TurnInfo turnInfo = new TurnInfo(syncCount, TurnInfoType.UPDATE, startPoint, endPoint, useSkill, tagSkillDeckNumber, -1, -1, 1f);
        // Update events use default options, so they are not cached in the room and a player who
        // joins later never receives them.
        ExitGames.Client.Photon.LoadBalancing.RaiseEventOptions raiseEventOptions = new ExitGames.Client.Photon.LoadBalancing.RaiseEventOptions();
        OpRaiseEncryptedEvent((byte)MultiplayerEvent.TURN_INFO, turnInfo.rawBytes, true, raiseEventOptions);
    }

    /// <summary>
    /// Unlike updates, executed turns are not throttled. They are cached globally in the room, so
    /// the server replays them to later joiners; those replays arrive with actor 0 in
    /// ParseTurnInfoEvent.
    /// </summary>
    public void ExecuteMyTurn(UnityEngine.Vector2 startPoint, UnityEngine.Vector2 endPoint, bool useSkill, int tagSkillDeckNumber = -1, float boostDamageRate = 1f)
    {
        TurnInfo turnInfo = new TurnInfo(syncCount, TurnInfoType.EXECUTE, startPoint, endPoint, useSkill, tagSkillDeckNumber, -1, -1, boostDamageRate);
        ExitGames.Client.Photon.LoadBalancing.RaiseEventOptions raiseEventOptions = new ExitGames.Client.Photon.LoadBalancing.RaiseEventOptions();
        raiseEventOptions.CachingOption = ExitGames.Client.Photon.LoadBalancing.EventCaching.AddToRoomCacheGlobal;
        OpRaiseEncryptedEvent((byte)MultiplayerEvent.TURN_INFO, turnInfo.rawBytes, true, raiseEventOptions);
    }

    public void ExecuteTimeout()
    {
        // A timeout carries zero points, no skill and a 1f rate, and it is cached the same way as
        // an executed turn.
        TurnInfo turnInfo = new TurnInfo(syncCount, TurnInfoType.TIMEOUT, UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, false, -1, -1, -1, 1f);
        ExitGames.Client.Photon.LoadBalancing.RaiseEventOptions raiseEventOptions = new ExitGames.Client.Photon.LoadBalancing.RaiseEventOptions();
        raiseEventOptions.CachingOption = ExitGames.Client.Photon.LoadBalancing.EventCaching.AddToRoomCacheGlobal;
        OpRaiseEncryptedEvent((byte)MultiplayerEvent.TURN_INFO, turnInfo.rawBytes, true, raiseEventOptions);
    }

    protected virtual void ParseTurnInfoEvent(ExitGames.Client.Photon.EventData photonEvent)
    {
        // A missing ActorNr parameter makes this lookup throw KeyNotFoundException before anything
        // is decrypted.
        int actorNumber = (int)photonEvent.Parameters[(byte)ExitGames.Client.Photon.LoadBalancing.ParameterCode.ActorNr];
        byte[] customEventContent = photonEvent.Parameters[(byte)ExitGames.Client.Photon.LoadBalancing.ParameterCode.CustomEventContent] as byte[];
        byte[] decryptedContent = Beltelio.Util.EncryptUtil.AESDecryptBytes(customEventContent, _cryptKey, _cryptIV);
        TurnInfo turnInfo = new TurnInfo(decryptedContent);

        // Actor 0 marks an event replayed from the room cache. If its turn count is behind
        // syncCount, it belongs to an earlier turn and is dropped. For example, with syncCount 5 a
        // cached turn 3 is ignored, while a cached turn 5 is passed on.
        if (actorNumber == 0)
        {
            if (turnInfo.turnCount < syncCount)
            {
                UnityEngine.Debug.Log("[Turn:y] received obsolete server-cached turn info!");
                return;
            }
            else
            {
                UnityEngine.Debug.Log("[Turn:y] received server-cached turn info!");
            }
        }

        // Events from real actors skip the turn check and are forwarded as they arrive.
        if (OnNewTurnInfoDelegate != null)
        {
            OnNewTurnInfoDelegate(turnInfo);
        }
    }

    /// <summary>
    /// Sends one int. Receivers is Others, so the sender does not get its own event, and no caching
    /// is set.
    /// </summary>
    public void SyncTimeoutTimer(int turnStartedTime)
    {
        int timestamp = turnStartedTime;

        ByteStream byteStream = new ByteStream();
        byteStream.Write(ref timestamp);

        ExitGames.Client.Photon.LoadBalancing.RaiseEventOptions raiseEventOptions = new ExitGames.Client.Photon.LoadBalancing.RaiseEventOptions();
        raiseEventOptions.Receivers = ExitGames.Client.Photon.LoadBalancing.ReceiverGroup.Others;
        OpRaiseEncryptedEvent((byte)MultiplayerEvent.SYNC_TIMEOUT_TIMER, byteStream.Flush(), true, raiseEventOptions);
    }

    protected virtual void ParseSyncTimeoutTimerEvent(ExitGames.Client.Photon.EventData photonEvent)
    {
        byte[] customEventContent = photonEvent.Parameters[(byte)ExitGames.Client.Photon.LoadBalancing.ParameterCode.CustomEventContent] as byte[];
        byte[] decryptedContent = Beltelio.Util.EncryptUtil.AESDecryptBytes(customEventContent, _cryptKey, _cryptIV);
        ByteStream byteStream = new ByteStream(decryptedContent);

        int timestamp = 0;
        // Reads the single int written by SyncTimeoutTimer; the read order must match the write.
        byteStream.Read(ref timestamp);

        if (OnTimeoutTimerSyncedDelegate != null)
        {
            OnTimeoutTimerSyncedDelegate(timestamp);
        }
    }
    #endregion


    #region BattleSerif


    /// <summary>
    /// Minimum unscaled seconds between two serif sends.
    /// </summary>
    float SERIF_SENDING_COOLDOWN = 0.2f;
    float lastSerifSendingTimeStamp;

    public static int battleSerifId
    {
        // The id is stored in player prefs with a default of 1. If the stored id has no data, the
        // used flag is reset and the returned id is used instead, but this getter does not save it
        // back.
        get
        {
            int id = PlayerPrefsX.GetInt("niku_battle_serif_id", 1);

            if (Niku.Models.Data.PlayerBattleSerifData.GetDataByBattleSerifId(id).isNull)
            {
                id = Niku.Models.Data.PlayerBattleSerifData.ResetBattleSerifUsedFlag();
            }

            return id;
        }
        set
        {
            PlayerPrefsX.SetIntAndSave("niku_battle_serif_id", value);
        }
    }
    
    public void SendBattleSerif()
    {
        var currentTimeStamp = UnityEngine.Time.unscaledTime;
        var timeSinceLastSerifSending = currentTimeStamp - lastSerifSendingTimeStamp;
        if (timeSinceLastSerifSending < SERIF_SENDING_COOLDOWN)
        {
            return;
        }

        lastSerifSendingTimeStamp = currentTimeStamp;

        // Sends TempBattleSerifId, not the battleSerifId property, paired with this player's id.
        // The player id is written first, and ParseUseBattleSerifEvent reads in that order.
        int tempPlayerId = playerId;
        int tempBattleSerifId = Niku.Models.Data.PlayerBattleSerifData.TempBattleSerifId;
        ByteStream byteStream = new ByteStream();
        byteStream.Write(ref tempPlayerId);
        byteStream.Write(ref tempBattleSerifId);

        ExitGames.Client.Photon.LoadBalancing.RaiseEventOptions raiseEventOptions = new ExitGames.Client.Photon.LoadBalancing.RaiseEventOptions();
        // All includes the sender, so the receiving side has to filter out this player's own
        // serif.
        raiseEventOptions.Receivers = ExitGames.Client.Photon.LoadBalancing.ReceiverGroup.All;
        OpRaiseEncryptedEvent((byte)MultiplayerEvent.USE_BATTLE_SERIF, byteStream.Flush(), true, raiseEventOptions);
    }


    protected virtual void ParseUseBattleSerifEvent(ExitGames.Client.Photon.EventData photonEvent)
    {
        byte[] customEventContent = photonEvent.Parameters[(byte)ExitGames.Client.Photon.LoadBalancing.ParameterCode.CustomEventContent] as byte[];
        byte[] decryptedContent = Beltelio.Util.EncryptUtil.AESDecryptBytes(customEventContent, _cryptKey, _cryptIV);
        ByteStream byteStream = new ByteStream(decryptedContent);

        int actorPlayerId = 0;
        int tempBattleSerifId = 0;
        byteStream.Read(ref actorPlayerId);
        byteStream.Read(ref tempBattleSerifId);

        // Skips serifs whose sender id equals this player's id, which covers the copy of our own
        // event that ReceiverGroup.All delivers back to us.
        if (playerId != actorPlayerId)
        {
            if (OnUseBattleSerifDelegate != null)
            {
                OnUseBattleSerifDelegate(actorPlayerId, tempBattleSerifId);
            }
        }
    }



    #endregion

    #region Photon Event Handler

    protected virtual void HandleOnStateChangeAction(ExitGames.Client.Photon.LoadBalancing.ClientState clientState)
    {
    }
    
    protected virtual void HandleOnOperationResponse(ExitGames.Client.Photon.OperationResponse operationResponse) { }
    protected virtual void ParseStartGameEvent(ExitGames.Client.Photon.EventData photonEvent) { }
    protected virtual void ParseTurnFinishEvent(ExitGames.Client.Photon.EventData photonEvent) { }
    protected virtual void ParseStateSyncedEvent(ExitGames.Client.Photon.EventData photonEvent) { }
    protected virtual void ParsePropertiesChangedEvent(ExitGames.Client.Photon.EventData photonEvent) { }
    protected virtual void ParseJoiningPlayer(ExitGames.Client.Photon.EventData photonEvent) { }
    protected virtual void ParseLeavingPlayer(ExitGames.Client.Photon.EventData photonEvent) { }

    /// <summary>
    /// Marks codes defined in any of the three event enums as custom. Enum.IsDefined throws when
    /// the value's type differs from the enum's underlying type, so these enums need a byte
    /// underlying type.
    /// </summary>
    bool IsCustomEvent(byte eventCode)
    {
        return (System.Enum.IsDefined(typeof(MultiplayerEvent), eventCode) ||
                System.Enum.IsDefined(typeof(CoopEvent), eventCode) ||
                System.Enum.IsDefined(typeof(PvpEvent), eventCode));
    }
    #endregion


    #region Publics

    /// <summary>
    /// On pause, snapshots both the Photon server time and the util clock. On resume, it only asks
    /// the peer to fetch a fresh server timestamp and leaves the snapshots and IsGoingBackground as
    /// they are.
    /// </summary>
    public virtual void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            IsGoingBackground = true;

            LastPhotonServerTimeOnBackground = _client.loadBalancingPeer.ServerTimeInMilliSeconds;
            LastNikuServerTimeOnBackground = Beltelio.Util.DateTimeUtil.Now;
        }
        else
        {
            _client.loadBalancingPeer.FetchServerTimestamp();
        }
    }
    #endregion

}
