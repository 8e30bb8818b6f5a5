/*
 * Runs the enemy-matching phase of a team PvP session, from the first room check to the coliseum
 * start request. Construction registers session callbacks, starts a retry timer and checks who is
 * in the room; each player-join event repeats that check. With an enemy present, four players (or
 * expiry of the wait timer) lead to room close and deck synchronization, and the deck-sync event
 * rebuilds both tag teams from room properties before the start API is called. When the retry
 * timer fires, the host removes the room and requests new matching; new room details arrive
 * through a session callback that rejoins and re-enters InitMatching. Failure paths end in
 * HandleMatchingFailed and success in OnColiseumStartSuccess; timers are shared fields that are
 * nulled when stopped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Beltelio;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;

public partial class EnemyMatchPhotonBackend {

	#region ENUM AND CONST
	/// <summary>
	/// Seconds to wait for the rest of the players once an enemy is present; on expiry deck sync is
	/// forced with whoever has joined.
	/// </summary>
	private const float WAIT_ALL_PLAYER_TIME_OUT = 15.0f;
	/// <summary>
	/// Seconds a non-host waits for the host's retry event before cancelling the matching.
	/// </summary>
	private const float WAIT_RETRY_EVENT_FROM_HOST_TIME_OUT = 10.0f;
	#endregion ENUM AND CONST

	#region CONSTRUCTOR
	public EnemyMatchPhotonBackend() {
		// pvpSectionData and its pvpSession must already be set, because CheckPlayersExistence
		// reads them without a null check.
		InitMatching();
	}
	#endregion CONSTRUCTOR

	#region DELEGATE PROPERTIES
	public System.Action OnColiseumStartSuccess;
	public System.Action OnDeckSynced;
	/// <summary>
	/// Raised by HandleMatchingFailed after isEnemyNotFound is set, so listeners can read that
	/// flag.
	/// </summary>
	public System.Action OnMatchingFailed;
	#endregion DELEGATE PROPERTIES

	#region READ ONLY PROPERTY
	/// <summary>
	/// These properties read through the singleton on every access, so a replaced session object is
	/// picked up.
	/// </summary>
	private PVPSectionData pvpSectionData { get { return SectionDataManager.instance.pvpSectionData; } }
	private PvpSession pvpSession { get { return pvpSectionData.pvpSession; } }
	private List<PvpPlayer> battlePlayers { get { return pvpSession.playerDeck.battlePlayers; } }
	private bool isEnemyMatchRoomHost { get { return pvpSession.isHost; } }
	#endregion READ ONLY PROPERTY

	#region PROPERTY
	/// <summary>
	/// Only increments on team 1 in RetryMatching; it picks the retry timer length, is sent with
	/// ColiseumMatching and prefixes every log line.
	/// </summary>
	public int retryCount { get; private set; }
	/// <summary>
	/// Reads 0 when no timer is running, because stopping a timer nulls its field.
	/// </summary>
	public float retryTimeDuration { get { return matchingRetryTimer != null ? matchingRetryTimer.TimerDuration : 0f; } }
	public float waitAllPlayerTimeDuration { get { return waitAllPlayerTimer != null ? waitAllPlayerTimer.TimerDuration : 0f; } }
	private bool IsEnemyPlayerExist {
		get {
			// An enemy is any battle player whose team number differs from our own; e.g. own team
			// 1 with players on teams 1, 1, 2 finds one, so this is true.
			List<PvpPlayer> foundPlayers =  battlePlayers.FindAll(
				(bp) => { return bp.teamNumber != pvpSession.myPlayer.teamNumber; });
			return foundPlayers != null && foundPlayers.Count > 0;
		}
	}
	/// <summary>
	/// Only exactly four battle players counts as a full match.
	/// </summary>
	private bool IsAllPlayerExist { get { return battlePlayers.Count == 4; } }
	#endregion PROPERTY

	#region METHOD

	// ==============================================
	// Main Processes
	// 1. InitMatching
	// 2. CheckPlayersExistence
	// 3. WaitAllPlayers
	// 4. SynchronizeDeck
	// 5. CallColiseumStartAPI
	// ==============================================
	
	// タイマー周りの処理をシンプルにするために、InitMatchingでは初回のタイマー開始だけ行う.
	private void InitMatching() {
		// Reset so a matching restarted in a new room can start a fresh wait timer.
		isWaitAllPlayerTimerStarted = false;
		// RegisterCallbacks unregisters first, so re-entering here after a room change does not
		// add duplicate handlers.
		RegisterCallbacks("OnEnemyMatchingInit");
		// The retry timer starts before the check; if an enemy is already present, WaitAllPlayers
		// or SynchronizeDeck stops it at once.
		StartRetryTimer();
		CheckPlayersExistence();
		ColiseumRoomCreateSuccess();
	}

	private void ColiseumRoomCreateSuccess() {
		// Only the host on team 1 reports room creation; the response is ignored and no error
		// handler is passed.
		if(isEnemyMatchRoomHost && pvpSession.myPlayer.teamNumber == 1) {
			ColiseumServiceGenerated.New().ColiseumCreateSuccess(pvpSectionData.pvpMatchingKey, (ColiseumCreateSuccessResponse response) => {
			});
		}
	}

	private void CheckPlayersExistence() {
		// Without an enemy, only the case in CheckIsEnemyAlreadyLeave acts; otherwise the retry
		// timer keeps running.
		if(!IsEnemyPlayerExist) { //player not exist, check if matching is canceled
			MatchLogger(string.Format("[CheckPlayersExistence] Enemy player not exist"));
			CheckIsEnemyAlreadyLeave();
		}
		else {
			if(IsAllPlayerExist) {
				SynchronizeDeck();
			}
			else { //wait until players time out
				WaitAllPlayers();
			}
		}
	}

	private void CheckIsEnemyAlreadyLeave() {
		// E.g. host on team 2 seeing two battle players (only its own team) treats the enemy as
		// gone and retries at once, bypassing the retry count and team check.
		if(isEnemyMatchRoomHost && pvpSession.myPlayer.teamNumber == 2 && battlePlayers.Count == 2) {
			MatchLogger(string.Format("[CheckIsEnemyAlreadyLeave] Enemy already leave, retry matching !!"));
			//Host(PunTeam2) only in this state, Guest(PunTeam1) always in Waiting State
			StopAllTimers();
			RetryMatching(true);
		}
	}

	// ==============================================
	private void WaitAllPlayers() {
		MatchLogger(string.Format("[WaitAllPlayers] Start"));
		// The flag keeps later joins from restarting the wait timer; each later join only re-runs
		// CheckPlayersExistence, which syncs as soon as four players are in.
		if(!isWaitAllPlayerTimerStarted) {
			// Stopped so RetryMatching cannot fire while waiting for the remaining players.
			StopRetryTimer();
			StartWaitAllPlayerTimer();
			isWaitAllPlayerTimerStarted = true;
		}
	}

	// ==============================================
	private void RetryMatching(bool forceRetry) {
		// Timer-driven retries pass false; only CheckIsEnemyAlreadyLeave forces a retry.
		if(!forceRetry) {
			//only host able to increment retry, reason: to prevent events getting crossed when both team retry at the same time
			if(pvpSession.myPlayer.teamNumber != 1) {
				CancelMatching("enemy already leave");
				return;
			}
			retryCount++;
			// Trace: the first timeout makes 1 and retries, the second makes 2 and retries, the
			// third makes 3 and cancels.
			if(retryCount > 2) { //2nd retry = 4th match
				CancelMatching("maximum retry count reached");
				return;
			}
		}
		// Past the count check, a team 1 player that is not host takes the guest path and only
		// waits for the host.
		if(isEnemyMatchRoomHost) {
			OnHostRetry();
		}
		else {
			OnGuestRetry();
		}
	}

	private void OnHostRetry() {
		MatchLogger(string.Format("[OnHostRetry] Start"));
		ColiseumServiceGenerated.New().ColiseumRemoveMatchingRoom(pvpSectionData.pvpMatchingKey, (ColiseumRemoveMatchingRoomResponse response) => {
			// Checked inside the response because an enemy may have joined while the removal
			// request was pending.
			if(IsEnemyPlayerExist) {
				// enemy got player and seems to be fine, do nothing host need to wait start
				MatchLogger(string.Format("[OnHostRetry] - ColiseumRemoveMatchingRoom - Enemy Player Exist - Cancel Retry"));
			}
			else {//Enemy player not exist or cancel matching proceed to retry
				MatchLogger(string.Format("[OnHostRetry] - ColiseumRemoveMatchingRoom - Enemy Player Not Exist - Continue Retry Matching"));
				RestartEnemyMatching();
			}
		}, (ErrorData error) => {
			MatchLogger(string.Format("[OnHostRetry] - ColiseumRemoveMatchingRoom - Failed"));
			HandleMatchingFailed(true, false);
		});
	}

	#region GUEST RETRY
	private void OnGuestRetry() {
		MatchLogger(string.Format("[OnGuestRetry] Start"));
		// The host's new room arrives through OnRestartEnemyMatching, which stops this timer; if
		// it does not arrive in time, matching is cancelled.
		StartWaitRetryEventFromHostTimer();
	}
	#endregion GUEST RETRY

	#region RESTART ENEMY MATCHING
	private void RestartEnemyMatching() {
		MatchLogger(string.Format("[RestartEnemyMatching] Start"));
		// The tag id is sent only when room tags are enabled, otherwise an empty string.
		string coliseumRoomTagId = RoomTagManager.instance.coliseumUseRoomTag ? RoomTagManager.instance.coliseumRoomTagId : string.Empty;
		ColiseumServiceGenerated.New().ColiseumMatching(pvpSectionData.tagMatchingPlayerIdsCsv, retryCount,
			pvpSectionData.myTeamMaxPoint, coliseumRoomTagId,
			(ColiseumMatchingResponse response) => {
				if(IsEnemyPlayerExist) {
					// enemy got player and seems to be fine, do nothing host need to wait start
					MatchLogger(string.Format("[RestartEnemyMatching] - ColiseumMatching - Enemy Player Exist - Cancel Retry"));
				}
				else {//Enemy player not exist or cancel matching proceed to retry
					MatchLogger(string.Format("[RestartEnemyMatching] - ColiseumMatching - Enemy Player Not Exist - Continue Retry Matching"));
					// A false return from EnemyMatchStart is treated as a retryable failure.
					if(!pvpSession.EnemyMatchStart(response.actorGroup, response.roomId, response.roomToken, response.key)) {
						MatchLogger(string.Format("[RestartEnemyMatching] - ColiseumMatching - EnemyMatchStart - Failed"));
						HandleMatchingFailed(true, false);
					}
				}
			}, (ErrorData error) => {
				MatchLogger(string.Format("[RestartEnemyMatching] - ColiseumMatching - Failed"));
				HandleMatchingFailed(true, false);
			});
	}
	private void RetryJoinOrCreateEnemyMatchingRoom(string roomId, string roomToken) {
		MatchLogger(string.Format("[RetryJoinOrCreateEnemyMatchingRoom] Start"));
		// Loading stays shown until the join callback, which hides it on both success and failure.
		Singleton<LoadingManager>.Instance.ShowLoading();
		PvpSessionService.New().JoinOrCreateEnemyMatchingRoom(pvpSession, roomId, roomToken, (metadata) => {
			Singleton<LoadingManager>.Instance.HideLoading();
			if(metadata.isSuccess) {
				MatchLogger("RetryJoinOrCreateEnemyMatchingRoom Service : Success");
				// Publishes our tag team under our team number, which OnEnemyMatchingDeckSync
				// later reads for teams 1 and 2.
				pvpSession.SetTagTeamInRoomProperties(pvpSession.myPlayer.teamNumber, pvpSectionData.myPvpTagTeam);
				// OnRestartEnemyMatching unregistered the callbacks; InitMatching registers them
				// again and restarts the timers while retryCount is kept.
				InitMatching(); //start matching again with a new room
			}
			else {
				MatchLogger("RetryJoinOrCreateEnemyMatchingRoom Service : Failed");
				HandleMatchingFailed(true, false);
			}
        });
	}
	#endregion RESTART ENEMY MATCHING

	#region CANCEL
	// ==============================================
	private void CancelMatching(string cancelReason) {
		MatchLogger("Matching Canceled - " + cancelReason);
		// Timers and callbacks are dropped first so nothing re-enters the flow while the removal
		// request is pending.
		StopAllTimers("OnCancelMatching");
		UnregisterCallbacks("OnCancelMatching");
		PVPMatchingCancelHelper.SetEnemyMatchingCancelFlag(false);
		ColiseumServiceGenerated.New().ColiseumRemoveMatchingRoom(pvpSectionData.pvpMatchingKey, (ColiseumRemoveMatchingRoomResponse response) => {
			MatchLogger(string.Format("[CancelMatching] - ColiseumRemoveMatchingRoom - Success"));
			// On success the server matching is also stopped and the menu is told no enemy was
			// found.
			HandleMatchingFailed(false, true);
		}, (ErrorData error) => {
			MatchLogger(string.Format("[CancelMatching] - ColiseumRemoveMatchingRoom - Failed"));
			HandleMatchingFailed(false, false);
		});
	}

	/// <summary>
	/// Ends this matching and hands back to the page. retry: the failure came from the connection
	/// or the server and matching may simply be tried again; otherwise no enemy was found and the
	/// menu says so. forceCancel: the matching is also stopped on the server, as the 301003 path
	/// does itself, so that a new matching can start.
	/// </summary>
	private void HandleMatchingFailed(bool retry, bool forceCancel) {
		MatchLogger(string.Format("[HandleMatchingFailed] retry: {0}, forceCancel: {1}", retry, forceCancel));
		StopAllTimers("OnHandleMatchingFailed");
		UnregisterCallbacks("OnHandleMatchingFailed");
		if(forceCancel) {
			ColiseumServiceGenerated.New().ColiseumStop((ColiseumStopResponse response) => { });
		}
		pvpSectionData.isEnemyNotFound = !retry;
		OnMatchingFailed.Call();
	}
	#endregion CANCEL

	#region SYNC DECK
	// ==============================================
	private void SynchronizeDeck() {
		MatchLogger(string.Format("[SynchronizeDeck] - Start"));
		StopAllTimers("OnSynchronizeDeck");
		// This path also runs from the wait timer with fewer than four players;
		// OnEnemyMatchingDeckSync then sees the shortfall and fails with retry.
		pvpSession.CloseRoom();
		// isDeckSynced is set only by OnEnemyMatchingDeckSync and is not reset by InitMatching.
		if(!isDeckSynced) {
			MatchLogger(string.Format("[SynchronizeDeck] - Syncing"));
			pvpSession.SynchronizePvpDeck();
		}
	}
	#endregion SYNC DECK

	#region CALL COLISEUM START
	// ==============================================
	private void CallColiseumStartAPI() {
		MatchLogger(string.Format("[CallColiseumStartAPI] - Start"));
		StopAllTimers("OnCallColiseumStartAPI");
		UnregisterCallbacks("OnCallColiseumStartAPI");
		//do deck sync again in GameRoomManagement
		pvpSession.sessionState = PvpSession.SessionStates.Battle;
		pvpSession.playerDeck.SetupHeroList(false); //unit base to hero base
		// The hero-based deck is stored on the section data, which is how it leaves this class.
		pvpSectionData.pvpDeckData = pvpSession.playerDeck;
		string coliseumRoomTagId = string.Empty;
		if(RoomTagManager.instance.coliseumUseRoomTag) {
			coliseumRoomTagId = RoomTagManager.instance.coliseumRoomTagId;
		}
		MatchLogger(string.Format("ColiseumStartAPI - Request | playerIdsCsv:{0}", pvpSession.playerDeck.playersIdsCsv));
		ColiseumServiceGenerated.New().ColiseumStart(pvpSession.playerDeck.playersIdsCsv, coliseumRoomTagId,
			(ColiseumStartResponse response) => {

				string heroList = string.Empty;
				// Builds a comma-separated hero id list used only for logging.
				pvpSession.playerDeck.playerHeroList.ForEach((a) => { heroList += a.heroId + ", "; });
				MatchLogger(string.Format("HeroList: {0}", heroList));

				MatchLogger(string.Format("ColiseumStartAPI - Response - Success"));
				PVPMatchingCancelHelper.SetEnemyMatchingCancelFlag(false);
				OnColiseumStartSuccess.Call();
			}, (ErrorData error) => {
				MatchLogger(string.Format("ColiseumStartAPI - Response - Failed - ErrorCode: {0}", error.errorCode));
				// Only this code ends with enemy-not-found; any other error is reported as
				// retryable.
				if(error.errorCode == 301003) { //MATCHING_CANCELED
					PVPMatchingCancelHelper.ClearFlags();
					// The stop request is not awaited; HandleMatchingFailed runs right after
					// sending it.
					ColiseumServiceGenerated.New().ColiseumStop(
						(ColiseumStopResponse response) => {
							//do nothing, this only need to be done to remove the Coliseum Start status to retry multi again
						});
					HandleMatchingFailed(false, false);
				}
				else {
					HandleMatchingFailed(true, false);
				}
			});
	}
	#endregion CALL COLISEUM START

	#region REGISTER (UN)REGISTER CALLBACKS
	/// <summary>
	/// Repeated calls leave one subscription per handler because it unregisters first; nothing
	/// happens when pvpSession is null.
	/// </summary>
	public void RegisterCallbacks(string info = "") {
		if(pvpSession != null) {
			MatchLogger(string.Format("PVPEnemyMatchPageScene - Register Callbacks - Info: {0}", info));
			UnregisterCallbacks("Reset before register");
			pvpSession.OnPlayerLeftEnemyMatchDelegate		    += OnPlayerLeftEnemyMatch;
			pvpSession.OnPlayerJoinedEnemyMatchDelegate		    += OnPlayerJoinedEnemyMatch;
			pvpSession.OnEnemyMatchDisconnectedDelegate			+= OnEnemyMatchDisconnected;
			pvpSession.OnStartEnemyMatchingRoomDelegate			+= OnRestartEnemyMatching;
            pvpSession.OnEnemyMatchingDeckSyncDelegate			+= OnEnemyMatchingDeckSync;
            pvpSession.OnEnemyMatchingJoinRoomFailedDelegate	+= OnEnemyMatchingJoinRoomFailed;
            pvpSession.OnEnemyMatchingCreateRoomFailedDelegate	+= OnEnemyMatchingCreateRoomFailed;
		}
	}
	public void UnregisterCallbacks(string info = "") {
		if(pvpSession != null) {
			MatchLogger(string.Format("PVPEnemyMatchPageScene - Unregister Callbacks - Info: {0}", info));
			pvpSession.OnPlayerLeftEnemyMatchDelegate		    -= OnPlayerLeftEnemyMatch;
			pvpSession.OnPlayerJoinedEnemyMatchDelegate		    -= OnPlayerJoinedEnemyMatch;
			pvpSession.OnEnemyMatchDisconnectedDelegate			-= OnEnemyMatchDisconnected;
			pvpSession.OnStartEnemyMatchingRoomDelegate			-= OnRestartEnemyMatching;
            pvpSession.OnEnemyMatchingDeckSyncDelegate			-= OnEnemyMatchingDeckSync;
            pvpSession.OnEnemyMatchingJoinRoomFailedDelegate	-= OnEnemyMatchingJoinRoomFailed;
            pvpSession.OnEnemyMatchingCreateRoomFailedDelegate	-= OnEnemyMatchingCreateRoomFailed;
        }
	}
	#endregion REGISTER (UN)REGISTER CALLBACKS
	#endregion METHOD

	#region BATTLE CALLBACK
	/// <summary>
	/// Leaves are only logged; the enemy check is re-run only by joins and timers.
	/// </summary>
	private void OnPlayerLeftEnemyMatch(PvpPlayer leavingPlayer) {
		MatchLogger(string.Format("[OnPlayerLeftEnemyMatch] playerId: {0}", leavingPlayer.playerId));
		//if player left before match(deck sync & matching timer is time out) LET IT
	}

	private void OnPlayerJoinedEnemyMatch(PvpPlayer joinedPlayer) {
		MatchLogger(string.Format("[OnPlayerJoinedEnemyMatch] playerId: {0}", joinedPlayer.playerId));
		CheckPlayersExistence();
	}

	private void OnEnemyMatchingDeckSync() {
		// Stops a second sync event from adding every player to the deck again.
		if(isDeckSynced) {
			MatchLogger(string.Format("[OnDeckSynchronized] - Deck Already Synced"));
            return;
		}

		#region Always Synchronize Deck
        MatchLogger(string.Format("[OnDeckSynchronized] real player count: {0}", pvpSession.playerDeck.battlePlayers.Count));
		// Team numbers 1 and 2 are read in order; a missing team returns before isDeckSynced is
		// set, so the next sync event runs the loop again.
		for(int idx = 1; idx <= 2; idx++) {
			BattlePlayer[] players = pvpSession.GetPvpTagTeamFromRoomProperties(idx);
			if(players == null) {
                MatchLogger(string.Format("[OnDeckSynchronized] PvpTagTeam Number {0} not exist in room properties", idx));
				return;
			}

			for(int i = 0; i < players.Length; i++) {
				PvpPlayer newPlayer = new PvpPlayer();
				newPlayer.rawBytes = players[i].rawBytes;
				// Each player is rebuilt from its raw bytes; the resulting battle player count
				// decides success below.
				pvpSession.playerDeck.AddPlayer(newPlayer);
			}
		}
		#endregion Always Synchronize Deck

		isDeckSynced = true;
        // show player found and animation
		if(IsAllPlayerExist) {
			OnDeckSynced.Call();
			// OnDeckSynced is raised before the start API is requested, not after it succeeds.
			CallColiseumStartAPI();
		}
		else {
			MatchLogger(string.Format("[OnDeckSynchronized] - Sync FAILED !"));
			PVPMatchingCancelHelper.ClearFlags();
			// A sync with fewer than four players is retryable but also stops the matching on the
			// server.
			HandleMatchingFailed(true, true);
		}
	}

	private void OnRestartEnemyMatching(int actorGroup, string roomId, string roomToken, string key) {
		// Ignored once an enemy is present, so a late retry event does not pull this player out of
		// a filling room.
		if(IsEnemyPlayerExist) {
			MatchLogger(string.Format("[OnRestartEnemyMatching] - Enemy Player Exist - Cancel Retry"));
			return;
		}
		StopAllTimers("OnRestartEnemyMatching");
		MatchLogger(string.Format("[OnRestartEnemyMatching] actorGroup: {0}, roomId: {1}", actorGroup, roomId));
		// The new team number and key are adopted before joining, so later host checks and API
		// calls use the new room's values.
		pvpSession.myPlayer.teamNumber = actorGroup;
		pvpSectionData.pvpMatchingKey = key;
		if (!pvpSectionData.SetMyPvpTagTeam(actorGroup))
		{
			MatchLogger(string.Format("[OnRestartEnemyMatching] error myPvpTagTeam null"));
			PVPMatchingCancelHelper.ClearFlags();
			HandleMatchingFailed(true, true);
			return;
		}
		// Callbacks stay off during the join until InitMatching registers them again.
		UnregisterCallbacks("OnRestartEnemyMatching");
		RetryJoinOrCreateEnemyMatchingRoom(roomId, roomToken);
	}

	private void OnEnemyMatchingJoinRoomFailed(short returnCode) {
		// Only these three return codes clear the cancel flags; any other code is dropped without
		// logging.
		if(returnCode == 32764 ||
			returnCode == 32758 ||
			returnCode == 32765) {
			MatchLogger(string.Format("[OnEnemyMatchingJoinRoomFailed] returnCode: {0}", returnCode));
			PVPMatchingCancelHelper.ClearFlags();
		}
	}

	private void OnEnemyMatchingCreateRoomFailed(short returnCode) {
		MatchLogger(string.Format("[OnEnemyMatchingCreateRoomFailed] returnCode: {0}", returnCode));
		PVPMatchingCancelHelper.ClearFlags();
	}

	private void OnEnemyMatchDisconnected() {
		// Only the first disconnect reports failure; the flag is not reset by InitMatching.
		if(isDisconnected) {
			return;
		}
		isDisconnected = true;
		MatchLogger(string.Format("[OnEnemyMatchDisconnected]"));
		HandleMatchingFailed(true, false);
	}
	#endregion BATTLE CALLBACK

	#region PRIVATE FOR TIMER
	private void StartRetryTimer() {
		// Each timer is created only while its field is null, and stopping a timer clears the
		// field, so a stopped timer can be started again.
		if(matchingRetryTimer == null) {
			MatchLogger(string.Format("RetryTimer : Start"));
			matchingRetryTimer = ActionTimer.StartTimer(() => {
				MatchLogger(string.Format("RetryTimer : Finished"));
				// The timer length comes from the helper with the current retryCount, so each
				// retry round can wait a different time.
				RetryMatching(false);
			}, PVPMatchingHelper.GetMatchingRetryTime(retryCount));
		}
	}
	private void StartWaitAllPlayerTimer() {
		if(waitAllPlayerTimer == null) {
			MatchLogger(string.Format("WaitAllPlayerTimer : Start"));
			waitAllPlayerTimer = ActionTimer.StartTimer(() => {
                MatchLogger(string.Format("WaitAllPlayerTimer : Finished"));
				// On expiry deck sync is forced with whoever has joined.
				SynchronizeDeck();
			}, WAIT_ALL_PLAYER_TIME_OUT);
		}
	}
	private void StartWaitRetryEventFromHostTimer() {
		if(waitRetryEventFromHostTimer == null) {
			MatchLogger(string.Format("WaitRetryEventFromHostTimer : Start"));
			waitRetryEventFromHostTimer = ActionTimer.StartTimer(() => {
                MatchLogger(string.Format("WaitRetryEventFromHostTimer : Finished"));
				CancelMatching("wait retry event from host time out");
			}, WAIT_RETRY_EVENT_FROM_HOST_TIME_OUT);
		}
	}

	private void StopRetryTimer() {
		if(matchingRetryTimer != null)
			matchingRetryTimer.Terminate();
		// Nulling the field is what lets the matching Start method create the timer again.
		matchingRetryTimer = null;
	}
	private void StopWaitAllPlayerTimer() {
		if(waitAllPlayerTimer != null)
			waitAllPlayerTimer.Terminate();
		waitAllPlayerTimer = null;
	}
	private void StopWaitRetryEventFromHostTimer() {
		if(waitRetryEventFromHostTimer != null)
			waitRetryEventFromHostTimer.Terminate();
		waitRetryEventFromHostTimer = null;
	}
	private void StopAllTimers(string info = "") {
		MatchLogger(string.Format("[StopAllTimers] Info: {0}", info));
		StopRetryTimer();
		StopWaitAllPlayerTimer();
		StopWaitRetryEventFromHostTimer();
	}
	#endregion PRIVATE FOR TIMER

	#region LOGGER
	private void MatchLogger(string log) {
		// E.g. with retryCount 1 the line reads "RETRY:1 - [OnHostRetry] Start".
		string message = string.Format("RETRY:{0} - {1}", retryCount, log);
		CustomLogger.CompleteLog(message, "PVPENEMY", "g");
		Crittercism.LeaveBreadcrumb("PVPENEMY - " + message);
	}
	#endregion LOGGER

	#region PRIVATE FIELDS
	private ActionTimer matchingRetryTimer;
	private ActionTimer waitAllPlayerTimer;
	private bool isWaitAllPlayerTimerStarted;
	private ActionTimer waitRetryEventFromHostTimer;
	private bool isDisconnected;
	private bool isDeckSynced;
	#endregion PRIVATE FIELDS
}
