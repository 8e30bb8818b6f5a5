/*
 * Keeps a PvP battle alive across short connection losses by extending the Photon load-balancing
 * client. In the Battle state, a local disconnect starts a reconnect through the session service.
 * An inactive Leave from another player starts a timer, which the session's service tick counts
 * down. When a timer runs out, custom event 84 is raised to the whole room and cached there. Each
 * receiver adds the player to the DP room property, drops the pending timers and tells the session
 * the player left. SetPvpSession must run before any state change or event arrives, because every
 * override reads pvpSession.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using UnityEngine;

public class BypassedPvpInternalLoadBalancingClient : InternalLoadBalancingClient 
{
    /// <summary>
    /// Seconds. ExtendedTimeout subtracts it from the configured reconnect time, and the background
    /// check in RejoinRoom adds it back, so that limit equals the configured time.
    /// </summary>
    public const int PHOTON_DEFAULT_TIMEOUT = 10;
    /// <summary>
    /// One delayed Leave: the actor number and the seconds left before the player is treated as
    /// timed out.
    /// </summary>
    internal class PlayerLeaveEventTimer
    {
        public int photonId;
        /// <summary>
        /// UpdateLeavePlayerTimer counts this down. Once it reaches zero it stops counting and is
        /// not broadcast again. It stays in the list until a Join or event 84 removes it.
        /// </summary>
        public float timeRemaining;
        public PlayerLeaveEventTimer(int photonId, float duration)
        {
            this.photonId = photonId;
            this.timeRemaining = duration;
        }
    }

    public PvpSession pvpSession { get; private set; }
    /// <summary>
    /// An absolute Time.realtimeSinceStartup deadline, set when a battle disconnect starts a
    /// reconnect attempt.
    /// </summary>
    public float reconnectTimeout { get; private set; }
    /// <summary>
    /// Set when a reconnect starts and cleared only when it succeeds. While it is true, further
    /// Disconnected changes start no new attempt.
    /// </summary>
    public bool isReconnecting;
    /// <summary>
    /// Set by OnOperationResponse when a rejoin is answered with closed, missing or full. Cleared
    /// each time a reconnect starts.
    /// </summary>
    public bool isRoomClosed { get; private set; }
    /// <summary>
    /// Actor numbers that timed out, filled from index 0 using _disconnectedPlayerCount. Its length
    /// is maxPlayer, and unused slots hold 0.
    /// </summary>
    public int[] disconnectedPlayers { get; private set; }
    public int[] disconnectedPlayersRoomProps
    {
        get
        {
            // Falls back to the local array when not joined, or when DP is missing or not an int
            // array.
            int[] DP = disconnectedPlayers;
            if (State == ClientState.Joined && CurrentRoom.CustomProperties.ContainsKey("DP"))
            {
                int[] roomDP = CurrentRoom.CustomProperties["DP"] as int[];
                if (roomDP != null)
                {
                    DP = roomDP;
                }
            }
            return DP;
        }
        set {
            // Outside the Joined state the assignment is dropped and the room is left unchanged.
            if (State == ClientState.Joined)
            {
                int maxPlayer = pvpSession.maxPlayer;
                int[] oldDisconnectedPlayersRoomProps = new int[maxPlayer];
                if (CurrentRoom.CustomProperties.ContainsKey("DP"))
                {
                    int[] roomDP = CurrentRoom.CustomProperties["DP"] as int[];
                    if (roomDP != null)
                    {
                        oldDisconnectedPlayersRoomProps = roomDP;
                    }
                }
                // Interleaves the room's entries with the new ones and skips any value already
                // present. Example with maxPlayer 3, room [5,0,0] and value [7,0,0]: at i=0, 5
                // then 7 are added. The 0s are skipped because the fresh array already holds 0.
                // The result is [5,7,0].
                int[] combinedDisconnectedPlayersId = new int[maxPlayer];
                int index = 0;
                for (int i = 0; i < maxPlayer; i++)
                {
                    if(i < oldDisconnectedPlayersRoomProps.Length && !combinedDisconnectedPlayersId.Contains(oldDisconnectedPlayersRoomProps [i]) && index < maxPlayer)
                    {
                        combinedDisconnectedPlayersId [index] = oldDisconnectedPlayersRoomProps [i];
                        index += 1;
                    }
                    if(value != null && i < value.Length && !combinedDisconnectedPlayersId.Contains(value [i]) && index < maxPlayer)
                    {
                        combinedDisconnectedPlayersId [index] = value [i];
                        index += 1;
                    }
                }

                // Writes the whole property table back with DP replaced, so other clients see the
                // change as a PropertiesChanged event.
                Hashtable customProps = CurrentRoom.CustomProperties;
                customProps ["DP"] = combinedDisconnectedPlayersId;
                CurrentRoom.SetCustomProperties(customProps);
            }
        }
    }

    /// <summary>
    /// Pending delayed Leaves. AddPlayerLeaveTimer keeps at most one per actor.
    /// </summary>
    private List<PlayerLeaveEventTimer> _playerLeaveTimers = new List<PlayerLeaveEventTimer>();
    /// <summary>
    /// The next free slot in disconnectedPlayers. It only grows, and SetPvpSession resets it.
    /// </summary>
    private int _disconnectedPlayerCount;

    public BypassedPvpInternalLoadBalancingClient(ConnectionProtocol connectionProtocol) : base(connectionProtocol)
    {
    }

    /// <summary>
    /// The grace time beyond Photon's own timeout, in seconds. Example: a configured reconnect time
    /// of 30 gives 20.
    /// </summary>
    public static int ExtendedTimeout
    {
        get
        {
            return Niku.Models.Data.BattleValueData.pvpPhotonReconnectTime - PHOTON_DEFAULT_TIMEOUT;
        }
    }

    internal bool isReconnectTimeout
    {
        get
        {
            return reconnectTimeout <= Time.realtimeSinceStartup;
        }
    }

    internal float bypassedTime
    {
        get
        {
            // Seconds since the reconnect began, because the deadline minus ExtendedTimeout is the
            // start time. Example: a start at 100 with ExtendedTimeout 20 gives a deadline of 120,
            // so at 105 this returns 5.
            return Time.realtimeSinceStartup - (reconnectTimeout - ExtendedTimeout);
        }
    }

    /// <summary>
    /// Resets the local timed-out list for the new session's player count and hooks this client
    /// into the session's sync and service callbacks.
    /// </summary>
    public void SetPvpSession(PvpSession pvpSession)
    {
        this.pvpSession = pvpSession;
        disconnectedPlayers = new int[pvpSession.maxPlayer];
        _disconnectedPlayerCount = 0;
        // After each game-state sync, the local list is pushed into the room property, merged with
        // what the room already holds.
        this.pvpSession.OnGameStateSyncedDelegate += (newRandomSeed) => disconnectedPlayersRoomProps = disconnectedPlayers;
        this.pvpSession.OnServiceDelegate += UpdateLeavePlayerTimer;
    }

    /// <summary>
    /// Outside the Battle state, every state change goes straight to the base handler.
    /// </summary>
    protected override void HandleOnStateChangeAction(ClientState clientState)
    {
        if (pvpSession.sessionState != PvpSession.SessionStates.Battle)
        {
            base.HandleOnStateChangeAction(clientState);
            return;
        }

        if (clientState == ClientState.Disconnected)
        {
            CustomLogger.CompleteLog ("Client state changed to disconnected", "PVP Bypass", "g");
            // Passes the code of this class's own timeout event to ClearCachedEvent before
            // reconnecting.
            ClearCachedEvent(84);
            if (!isReconnecting)
            {
                isReconnecting = true;
                isRoomClosed = false;
                // The reconnect window is ExtendedTimeout seconds from now on the real-time clock.
                reconnectTimeout = Time.realtimeSinceStartup + ExtendedTimeout;
                CustomLogger.CompleteLog(string.Format("ReconnectPvpBattleService - BypassedTime:{0}", bypassedTime), "PVP Bypass", "g");
                // The Disconnected state is not passed to the base handler here. It reaches the
                // base handler only if the reconnect reports failure, so listeners learn of the
                // disconnect only after the bypass gives up.
                PvpSessionService.New().ReconnectPvpBattle(this, (metadata) =>
                    {
                        if (metadata.isSuccess)
                        {
                            CustomLogger.CompleteLog(string.Format("Bypass Reconnect Success - BypassedTime:{0}", bypassedTime), "PVP Bypass", "g");
                            isReconnecting = false;
                        }
                        else
                        {
                            string reason = string.Empty;
                            // Failure is blamed on the timeout only if the deadline has passed.
                            // Otherwise it counts as a kick or an error.
                            if (isReconnectTimeout) {
                                reason = "Disconnected by timeout";
                            } else {
                                reason = "Kicked from room or error";
                            }
                            CustomLogger.CompleteLog(string.Format("Bypass Reconnect Failed - {0} - BypassedTime:{1}", reason, bypassedTime), "PVP Bypass", "r");
                            base.HandleOnStateChangeAction (clientState);
                        }
                    }
                );
            }
        } else {
            base.HandleOnStateChangeAction (clientState);
        }
    }

    /// <summary>
    /// In battle, Leave, Join, PropertiesChanged, 84, 16 and 18 are handled specially. Every other
    /// event is forwarded unchanged.
    /// </summary>
    protected override void OnEventDelegateCall (EventData photonEvent)
    {
        if (pvpSession.sessionState != PvpSession.SessionStates.Battle)
        {
            base.OnEventDelegateCall (photonEvent);
            return;
        }

        switch (photonEvent.Code)
        {
        case EventCode.Leave:
            int leavingActorNr = (int)photonEvent.Parameters[ParameterCode.ActorNr];
            CustomLogger.CompleteLog(string.Format("Event Leave - PhotonId:{0}", leavingActorNr), "PVP Bypass", "g");
            // A Leave without the IsInactive parameter counts as permanent. Only an inactive Leave
            // is delayed.
            bool isPermanently = photonEvent.Parameters.ContainsKey(ParameterCode.IsInactive) ? !(bool)photonEvent.Parameters[ParameterCode.IsInactive] : true;
            if (isPermanently) {
                CustomLogger.CompleteLog(string.Format("Event Leave - isPermanently Leave - PhotonId:{0}", leavingActorNr), "PVP Bypass", "g");
                base.OnEventDelegateCall (photonEvent);
            } else {
                // If the player already timed out, their timer is dropped and the Leave goes
                // through at once.
                if(disconnectedPlayers.Contains(leavingActorNr))
                {
                    CustomLogger.CompleteLog("Event Leave - player already kicked, remove the timer and invoke the leave event", "PVP Bypass", "g");
                    _playerLeaveTimers.RemoveAll((PlayerLeaveEventTimer timer) => timer.photonId == leavingActorNr);
                    base.OnEventDelegateCall (photonEvent);
                    break;
                }
                // This inactive Leave is not forwarded. The session hears of the leave later,
                // through ParseLeavingPlayer, once event 84 arrives.
                AddPlayerLeaveTimer(leavingActorNr);
            }
            break;
        case EventCode.Join:
            int joiningActorNr = (int)photonEvent.Parameters[ParameterCode.ActorNr];
            CustomLogger.CompleteLog(string.Format("Event Join - PhotonId:{0}", joiningActorNr), "PVP Bypass", "g");
            // A Join cancels that player's pending timer. In battle the Join itself is not
            // forwarded to the base handler.
            if (CheckIsPlayerLeaveTimerExist(joiningActorNr))
            {
                CustomLogger.CompleteLog(string.Format("Event Join - player is on timer, remove the timer - PhotonId:{0}", joiningActorNr), "PVP Bypass", "g");
                _playerLeaveTimers.RemoveAll((PlayerLeaveEventTimer timer) => timer.photonId == joiningActorNr);
            }
            break;
        case EventCode.PropertiesChanged:
            // Each property change reloads the local list from the room's DP value when one is
            // present.
            disconnectedPlayers = disconnectedPlayersRoomProps;
            bool isPlayerForceDisconnected = false;
            for (int i = 0; i < disconnectedPlayers.Length; i++) {
                if (disconnectedPlayers[i] == pvpSession.myPlayer.photonId) {
                    isPlayerForceDisconnected = true;
                    break;
                }
            }

            // Finding its own actor number in the list forces this client straight into the base
            // Disconnected handling. This skips the reconnect path, and the event is not
            // forwarded.
            if (isPlayerForceDisconnected) {
                CustomLogger.CompleteLog(string.Format("Event PropertiesChanged - player disconnect by kick - PhotonId:{0}", pvpSession.myPlayer.photonId), "PVP Bypass", "g");
                base.HandleOnStateChangeAction(ClientState.Disconnected);
            } else {
                base.OnEventDelegateCall (photonEvent);
            }
            break;
        // The timeout event raised by BroadcastPlayerReconnectTimeout is consumed here and not
        // forwarded.
        case 84:
            ParsePlayerReconnectTimeoutEvent(photonEvent);
            break;
        // For codes 16 and 18 the server timestamp is refreshed before the event is forwarded.
        case 16:
        case 18:
            loadBalancingPeer.FetchServerTimestamp ();
            base.OnEventDelegateCall (photonEvent);
            break;
        default:
            base.OnEventDelegateCall (photonEvent);
            break;
        }
    }

    // timer util
    private void AddPlayerLeaveTimer(int leavingPlayerPhotonId)
    {
        // Only another player in the battle deck who has no timer yet gets one, lasting
        // ExtendedTimeout seconds. The local player and unknown ids are ignored.
        PvpPlayer leavingPlayer = pvpSession.playerDeck.battlePlayers.Find((PvpPlayer aPlayer) => aPlayer.photonId == leavingPlayerPhotonId);
        if (leavingPlayer != null && !leavingPlayer.isSelf && !CheckIsPlayerLeaveTimerExist(leavingPlayerPhotonId))
        {
            CustomLogger.CompleteLog(string.Format("AddPlayerLeaveTimer - player leave event delayed by timer - PhotonId : {0}", leavingPlayerPhotonId), "PVP Bypass", "g");
            _playerLeaveTimers.Add(new PlayerLeaveEventTimer(leavingPlayerPhotonId, ExtendedTimeout));
        }
    }

    /// <summary>
    /// Runs on every session service tick and subtracts that tick's serviceDeltaTime.
    /// </summary>
    private void UpdateLeavePlayerTimer()
    {
        for (int i = 0; i < _playerLeaveTimers.Count; i++)
        {
            PlayerLeaveEventTimer timer = _playerLeaveTimers [i];
            if (timer.timeRemaining > 0)
            {
                timer.timeRemaining -= pvpSession.serviceDeltaTime;
                if (timer.timeRemaining <= 0)
                {
                    // Every client whose timer expires broadcasts.
                    // ParsePlayerReconnectTimeoutEvent adds each id to the list only once.
                    BroadcastPlayerReconnectTimeout(timer.photonId);
                }
            }
        }
    }

    private void BroadcastPlayerReconnectTimeout(int reconnectTimeoutPlayerPhotonId)
    {
        CustomLogger.CompleteLog(string.Format("BroadcastPlayerReconnectTimeout - PhotonId:{0}", reconnectTimeoutPlayerPhotonId), "PVP Bypass", "g");
        RaiseEventOptions raiseEventOptions = new RaiseEventOptions();
        // Receivers All makes the raiser get its own event back through OnEventDelegateCall.
        // Global room caching delivers it to clients that join later.
        raiseEventOptions.Receivers = ReceiverGroup.All;
        raiseEventOptions.CachingOption = EventCaching.AddToRoomCacheGlobal;
        // The event content is the timed-out actor number, sent reliably.
        OpRaiseEvent((byte)84, reconnectTimeoutPlayerPhotonId, true, raiseEventOptions);
    }

    private void ParsePlayerReconnectTimeoutEvent(EventData eventData)
    {
        object eventContent;
        // Events whose parameter 245 is missing or is not an int are ignored.
        if (!eventData.Parameters.TryGetValue((byte)245, out eventContent) || !(eventContent is int))
        {
            return;
        }
        int reconnectTimeoutPlayerPhotonId = (int)eventContent;
        CustomLogger.CompleteLog(string.Format("ParsePlayerReconnectTimeoutEvent - PhotonId:{0}", reconnectTimeoutPlayerPhotonId), "PVP Bypass", "g");
        // A player who is back and active by the time the event arrives is not marked as
        // disconnected.
        if (CheckIsPlayerExistAndActive(reconnectTimeoutPlayerPhotonId))
        {
            CustomLogger.CompleteLog(string.Format("ParsePlayerReconnectTimeoutEvent - event ignored, isPlayerExist:{0} - PhotonId:{1}", CheckIsPlayerExistAndActive(reconnectTimeoutPlayerPhotonId), reconnectTimeoutPlayerPhotonId), "PVP Bypass", "g");
            return;
        }

        // Appends the id once while free slots remain, then merges the local list into the room
        // property.
        if (!disconnectedPlayers.Contains(reconnectTimeoutPlayerPhotonId) && _disconnectedPlayerCount < disconnectedPlayers.Length)
        {
            disconnectedPlayers [_disconnectedPlayerCount++] = reconnectTimeoutPlayerPhotonId;
            disconnectedPlayersRoomProps = disconnectedPlayers;
        }

        // Clears the timers of every listed player, not only this one.
        for (int i = 0; i < disconnectedPlayers.Length; i++) {
            PlayerLeaveEventTimer timer = _playerLeaveTimers.Find ((PlayerLeaveEventTimer aTimer) => aTimer.photonId == disconnectedPlayers[i]);
            if (timer != null) {
                _playerLeaveTimers.Remove (timer);
            }
        }

        // The session is told about the leave only for another player in the battle deck.
        PvpPlayer leavingPlayer = pvpSession.playerDeck.battlePlayers.Find((PvpPlayer aPlayer) => aPlayer.photonId == reconnectTimeoutPlayerPhotonId);
        if (leavingPlayer != null && !leavingPlayer.isSelf)
        {
            CustomLogger.CompleteLog(string.Format("ParsePlayerReconnectTimeoutEvent - invoke buffered leave event - Leaving Player PhotonId:{0}", reconnectTimeoutPlayerPhotonId), "PVP Bypass", "g");
            pvpSession.ParseLeavingPlayer(reconnectTimeoutPlayerPhotonId);
        }
    }

    /// <summary>
    /// Returns the result of OpJoinRoom. The callback gets the join result and a validity flag
    /// built from the checks below, and a failed check skips the later ones. The background check
    /// runs whenever that flag is set, and it always clears the flag.
    /// </summary>
    public bool RejoinRoom(string roomId, int photonId, System.Action<bool, bool> onJoinRoomResponse)
    {
        return OpJoinRoom(roomId, photonId, (bool isSuccess) =>
            {
                bool isValid = true;
                if (CurrentRoom == null) {
                    isValid = false;
                    CustomLogger.CompleteLog(string.Format("Rejoin failed, you're not in a room"), "PVP Bypass", "r");
                }

				// Rejoin is refused if the room's DP list contains this client's actor number.
				if (isValid && CurrentRoom.CustomProperties.ContainsKey ("DP")) {
					disconnectedPlayers = disconnectedPlayersRoomProps;
					for (int i = 0; i < disconnectedPlayers.Length; i++) {
						if (disconnectedPlayers [i] == pvpSession.myPlayer.photonId) {
							isValid = false;
                            CustomLogger.CompleteLog(string.Format("Rejoin failed, force disconnected"), "PVP Bypass", "r");
							break;
						}
					}
				}

				if(isValid && CurrentRoom.CustomProperties.ContainsKey("GF")) {
					// The GF flag is set by SetGameFinishedFlag, and a finished game refuses the
					// rejoin.
					bool bGameFinished = (bool)CurrentRoom.CustomProperties ["GF"];
					if (bGameFinished) {
						isValid = false;
                        CustomLogger.CompleteLog(string.Format("Rejoin failed, game already finished"), "PVP Bypass", "r");
					}
				}

                // Team games also need tag-team data for the local player's team in the room
                // properties.
                if (isValid && !pvpSession.isSoloPvp && pvpSession.GetPvpTagTeamFromRoomProperties(pvpSession.myPlayer.teamNumber) == null)
                {
                    CustomLogger.CompleteLog(string.Format("Rejoin failed, room invalid"), "PVP Bypass", "r");
                    isValid = false;
                }

                if (pvpSession.IsGoingBackground)
                {
                    CustomLogger.CompleteLog(string.Format(
                        "OnRejoin background timeout check. " +
                        "\nCurrentPhotonServerTime : {0}" +
                        "\nLastPhotonServerTime : {1}" +
                        "\nCurrentNikuServerTime : {2}" +
                        "\nLastNikuServerTime : {3}",
                        loadBalancingPeer.ServerTimeInMilliSeconds,
                        pvpSession.LastPhotonServerTimeOnBackground,
                        Beltelio.Util.DateTimeUtil.Now,
                        pvpSession.LastNikuServerTimeOnBackground
                    ), "PVP Bypass", "b");

                    double timeoutDuration = 0;

                    // Prefers the difference in Photon server time, converted from milliseconds.
                    // Otherwise it uses the session's recorded wall-clock time.
                    if (pvpSession.LastPhotonServerTimeOnBackground > 0 &&
                        loadBalancingPeer.ServerTimeInMilliSeconds > 0)
                    {
                        timeoutDuration = (loadBalancingPeer.ServerTimeInMilliSeconds - pvpSession.LastPhotonServerTimeOnBackground) / 1000;
                    }
                    else
                    {
                        timeoutDuration = (Beltelio.Util.DateTimeUtil.Now - pvpSession.LastNikuServerTimeOnBackground).TotalSeconds;
                    }

                    // The limit equals the full configured reconnect time. Example: with 30, an
                    // absence of 31 seconds fails.
                    if (isValid && timeoutDuration > PHOTON_DEFAULT_TIMEOUT + ExtendedTimeout)
                    {
                        CustomLogger.CompleteLog(string.Format("Rejoin failed, application on background timeout. TimeoutDuration : {0}", timeoutDuration), "PVP Bypass", "r");
                        isValid = false;
                    }

                    pvpSession.IsGoingBackground = false;
                }

				// Battle players missing from the room get delayed-leave timers, since their Leave
				// events may have been missed while this client was away.
				if (isSuccess && isValid) {
					//check empty photon id
					foreach(PvpPlayer p in pvpSession.playerDeck.battlePlayers) {
						if(!p.isSelf && !CurrentRoom.Players.ContainsKey(p.photonId)) {
							AddPlayerLeaveTimer(p.photonId);
						}
					}
				}

				onJoinRoomResponse (isSuccess, isValid);
			}
        );
    }

    /// <summary>
    /// The base handler runs first. During a battle reconnect, a JoinRoom answered with closed,
    /// missing or full marks the room closed.
    /// </summary>
    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        base.OnOperationResponse (operationResponse);

        if (pvpSession.sessionState != PvpSession.SessionStates.Battle)
        {
            return;
        }

        if (isReconnecting)
        {
            bool isJoinRoom = operationResponse.OperationCode == OperationCode.JoinRoom;
            // This local variable hides the property of the same name, so the property is set
            // through this.
            bool isRoomClosed = operationResponse.ReturnCode == ErrorCode.GameClosed || operationResponse.ReturnCode == ErrorCode.GameDoesNotExist || operationResponse.ReturnCode == ErrorCode.GameFull;
            if (isJoinRoom && isRoomClosed)
            {
                this.isRoomClosed = true;
                CustomLogger.BasicLog("Room is closed, stop bypassing", "PVP Bypass", "r");
            }
        }
    }

    private bool CheckIsPlayerLeaveTimerExist(int photonId)
    {
        return _playerLeaveTimers.Exists ((PlayerLeaveEventTimer timer) => timer.photonId == photonId);
    }

    /// <summary>
    /// Returns false when not in a room or when the actor is unknown. Otherwise returns whether the
    /// actor is active.
    /// </summary>
    private bool CheckIsPlayerExistAndActive(int photonId)
    {
        if (CurrentRoom == null) {
            return false;
        }

        Player player = CurrentRoom.GetPlayer(photonId);
        if (player == null) {
            CustomLogger.BasicLog(string.Format("Player Not Exist - PhotonId:{0}", photonId), "PVP Bypass", "r");
            return false;
        }

        CustomLogger.BasicLog(string.Format("Player Exist - PhotonId:{0} - IsActive:{1}", photonId, !player.IsInactive), "PVP Bypass", "g");
        return !player.IsInactive;
    }

    /// <summary>
    /// Marks the room finished through the GF property, which makes RejoinRoom refuse later
    /// rejoins. Does nothing unless joined.
    /// </summary>
    public void SetGameFinishedFlag() {
        if (State != ClientState.Joined) {
            return;
        }

        Hashtable customProps = CurrentRoom.CustomProperties;
        customProps ["GF"] = true;
        CurrentRoom.SetCustomProperties(customProps);
    }
}
