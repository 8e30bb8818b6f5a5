/*
 * Runs a solo PvP matching attempt. It subscribes to the session's join, leave, disconnect and
 * room-failure events, starts a retry timer and waits until the room holds two players. At two
 * players it gives the host team and index 1 and the other player 2, reports the deck, and calls
 * the solo coliseum start service; the outcome goes back through the three public Action fields.
 * Each retry closes and destroys the session, joins or creates a new room, and runs InitMatching
 * again with a higher retryCount. Every failure ends in HandleMatchingFailed, which sets
 * isEnemyNotFound before calling OnMatchingFailed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Beltelio;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using ExitGames.Client.Photon;

public partial class SoloEnemyMatchPhotonBackend
{
	/// <summary>
	/// Limits disconnect handling to a single run per backend object.
	/// </summary>
	private bool isDisconnected;
	/// <summary>
	/// Fires RetryMatching when an attempt waits too long; it is replaced on every StartRetryTimer.
	/// </summary>
	private ActionTimer matchingRetryTimer;

	public Action OnColiseumStartSuccess;
	public Action OnSoloPvpDeckSynced;
	public Action OnMatchingFailed;

	private PVPSectionData pvpSectionData { get { return SectionDataManager.instance.pvpSectionData; } }
	private PvpSession pvpSession { get { return pvpSectionData.pvpSession; } }
	private PlayerColiseumGradeData playerColiseumGradeData { get { return PlayerColiseumGradeData.GetPlayerColiseumGradeData(); } }
	private bool isSoloMatchRoomHost { get { return pvpSectionData.pvpSession.isHost; } }

	/// <summary>
	/// Starts at 0 and rises by one on each timer expiry. It picks the wait time, is sent with the
	/// join request and prefixes every log line.
	/// </summary>
	public int retryCount { get; private set; }

	public float retryTimeDuration
	{
		get
		{
			// Reads 0 until a timer has been started.
			return matchingRetryTimer != null ? matchingRetryTimer.TimerDuration : 0f;
		}
	}

	#region Callbacks
	private void RegisterCallbacks(string info = "")
	{
		if(pvpSession == null)
		{
			return;
		}

		MatchLogger($"PVPEnemyMatchPageScene - Solo - Register Callbacks - Info: {info}");

		// Unregistering first keeps a repeated InitMatching, such as the one after a retry, from
		// attaching each handler twice.
		UnregisterCallbacks(info: "Reset before register");

		pvpSession.OnPlayerLeftSoloEnemyMatchDelegate += OnPlayerLeftSoloEnemyMatch;
		pvpSession.OnPlayerJoinedSoloEnemyMatchDelegate += OnPlayerJoinedSoloEnemyMatch;
		pvpSession.OnSoloEnemyMatchDisconnectedDelegate += OnSoloEnemyMatchDisconnected;
		pvpSession.OnSoloEnemyMatchingCreateRoomFailedDelegate += OnSoloEnemyMatchCreateRoomFailed;
	}

	public void UnregisterCallbacks(string info = "")
	{
		if(pvpSession == null)
		{
			return;
		}

		MatchLogger($"PVPEnemyMatchPageScene - Solo - Unregister Callbacks - Info: {info}");

		pvpSession.OnPlayerLeftSoloEnemyMatchDelegate -= OnPlayerLeftSoloEnemyMatch;
		pvpSession.OnPlayerJoinedSoloEnemyMatchDelegate -= OnPlayerJoinedSoloEnemyMatch;
		pvpSession.OnSoloEnemyMatchDisconnectedDelegate -= OnSoloEnemyMatchDisconnected;
		pvpSession.OnSoloEnemyMatchingCreateRoomFailedDelegate -= OnSoloEnemyMatchCreateRoomFailed;
	}

	private void OnPlayerLeftSoloEnemyMatch(PvpPlayer leavingPlayer)
	{
		MatchLogger($"[OnPlayerLeftSoloEnemyMatch] playerId: {leavingPlayer.playerId}");
	}

	private void OnPlayerJoinedSoloEnemyMatch(PvpPlayer battlePlayer)
	{
		MatchLogger($"[OnPlayerJoinedSoloEnemyMatch] playerId: {battlePlayer.playerId}");

		// Every join rechecks the player count; only the join that brings the room to two players
		// starts the match.
		CheckPlayersExistence();
	}

	private void OnSoloEnemyMatchCreateRoomFailed(short returnCode)
	{
		MatchLogger($"[OnSoloEnemyMatchCreateRoomFailed] returnCode: {returnCode}");

		// Only logs the failure and clears the cancel flag; the retry timer keeps running.
		PVPMatchingCancelHelper.SetEnemyMatchingCancelFlag(false);
	}

	private void OnSoloEnemyMatchDisconnected()
	{
		if(isDisconnected)
		{
			return;
		}

		isDisconnected = true;

		MatchLogger($"[OnSoloEnemyMatchDisconnected]");

		// Passes retry: true, so the menu is not told that no enemy was found.
		HandleMatchingFailed(retry: true, forceCancel: false);
	}
	#endregion
	
	public void InitMatching()
	{
		// Callbacks are attached first, then the timer starts, then the count is checked, because
		// the room may already hold two players when this runs.
		RegisterCallbacks("OnInitMatching");

		StartRetryTimer();

		CheckPlayersExistence();
	}

	//Player List Has 2 Players: Request OnColiseumStart API
	private void CheckPlayersExistence()
	{
		if(pvpSession.playerDeck.battlePlayers.Count == 2)
		{
			foreach(PvpPlayer aPlayer in pvpSession.playerDeck.battlePlayers)
			{
				// The host gets 1 and the other player 2, which the page's SetPlayerData turns
				// into panels 0 and 1.
				aPlayer.teamNumber = aPlayer.isHost ? 1 : 2;
				aPlayer.playerIndex = aPlayer.isHost ? 1 : 2;
			}

			// The deck is reported before the start request, so the team speeds are ready when the
			// intro plays.
			OnSoloPvpDeckSynced.Call();
			CallSoloColiseumStartAPI();
		}
	}

	private void CallSoloColiseumStartAPI()
	{
		MatchLogger($"[CallSoloColiseumStartAPI] - Start");

		// Stopping the timer and the events here keeps a retry or another join from firing while
		// the request is pending.
		StopRetryTimer(info: "OnCallSoloColiseumStartAPI");

		UnregisterCallbacks(info: "OnCallSoloColiseumStartAPI");

		pvpSession.sessionState = PvpSession.SessionStates.Battle;

		pvpSession.playerDeck.SetupHeroList(isSoloPvp: true);
		pvpSectionData.pvpDeckData = pvpSession.playerDeck;

		// The enemy is the battle player whose id differs from this player's own id.
		pvpSession.soloEnemyId = pvpSession.playerDeck.battlePlayers.Find(aPlayer => aPlayer.playerId != pvpSession.playerId).playerId;

		MatchLogger($"SoloColiseumStartAPI - Request | playerIdsCsv:{pvpSession.playerDeck.playersIdsCsv}");

		//Blocking Call: Wait For Response
		ColiseumServiceGenerated.New().SoloColiseumStart(pvpSession.soloEnemyId, response =>
		{
			string heroList = string.Empty;
			pvpSession.playerDeck.playerHeroList.ForEach(a => heroList += $"{a.heroId}, ");
			MatchLogger($"HeroList: {heroList}");

			MatchLogger($"SoloColiseumStartAPI - Response - Success");

			PVPMatchingCancelHelper.SetEnemyMatchingCancelFlag(false);

			OnColiseumStartSuccess.Call();
		}, error => 
		{
			MatchLogger($"SoloColiseumStartAPI - Response - Failed - ErrorCode: {error.errorCode}");

			// Error 301003 is treated as no enemy: matching is stopped on the server and the page
			// is told no enemy was found. Any other error is reported as retryable.
			if(error.errorCode == 301003)   //No Enemies Found
			{
				PVPMatchingCancelHelper.SetEnemyMatchingCancelFlag(false);

				ColiseumServiceGenerated.New().ColiseumStop(_ => { });
				HandleMatchingFailed(retry: false, forceCancel: false);
			}
			else
			{
				HandleMatchingFailed(retry: true, forceCancel: false);
			}
		});
	}

	private void RetryMatching()
	{
		// Each timer expiry raises retryCount. Values 1 and 2 start a new room, and 3 gives up and
		// stops matching on the server; the room is closed first in every case.
		retryCount++;

		pvpSession.CloseRoom();

		if(retryCount > 2)    //2 = 1(first try) + 1(retry count limit)
		{
			HandleMatchingFailed(retry: false, forceCancel: true);
			return;
		}

		// The old session is destroyed before the join. The join callback then stores the new
		// session and restarts matching on it, with a timer length taken from the new retryCount.
		ClearSoloMatchingSession(info: "OnRetryMatching");

		LoadingManager.Instance.ShowLoading();

		MatchLogger($"JoinOrCreatePVPSession Service : Start");

		PvpSessionService.New().JoinOrCreateSoloEnemyMatchingRoom(PlayerDataManager.instance.CreatePVPPlayer(),
		                                                      	  playerColiseumGradeData.shougoGrade,
															      playerColiseumGradeData.shougoGradeGroup,
																  retryCount,
																  (metadata, joinedOrCreatedPvpSession) =>
		{
			LoadingManager.Instance.HideLoading();

			if(metadata.isSuccess)
			{
				MatchLogger($"JoinOrCreatePVPSession Service : Success");

				pvpSectionData.pvpSession = joinedOrCreatedPvpSession;
				pvpSession.sessionState = PvpSession.SessionStates.SoloEnemyMatch;

				InitMatching();
			}
			else
			{
				MatchLogger($"JoinOrCreatePVPSession Service : Failed");

				HandleMatchingFailed(retry: true, forceCancel: false);
			}
		});
	}

	public void ClearSoloMatchingSession(string info = "")
	{
		MatchLogger($"[ClearSoloMatchingSession] - Info:{info}");

		StopRetryTimer(info: $"ClearSoloMatchingSession - {info}");

		UnregisterCallbacks(info: $"ClearSoloMatchingSession - {info}");

		pvpSectionData.DestroySession();
	}

	private void StartRetryTimer()
	{
		MatchLogger($"RetryTimer : Start");

		matchingRetryTimer = ActionTimer.StartTimer(RetryMatching, PVPMatchingHelper.GetMatchingRetryTime(retryCount));
	}

	private void StopRetryTimer(string info = "")
	{
		if(matchingRetryTimer != null)
		{
			MatchLogger($"[StopRetryTimer] - Info: {info}");

			matchingRetryTimer.Terminate();
		}
	}

	/// <summary>
	/// Ends this matching and hands back to the page. retry: the failure came from the connection
	/// or the server and matching may simply be tried again; otherwise no enemy was found and the
	/// menu says so. forceCancel: the matching is also stopped on the server, as the 301003 path
	/// does itself, so that a new matching can start.
	/// </summary>
	private void HandleMatchingFailed(bool retry, bool forceCancel)
	{
		MatchLogger($"[HandleMatchingFailed] retry: {retry}, forceCancel: {forceCancel}");

		StopRetryTimer(info: "OnHandleMatchingFailed");

		UnregisterCallbacks(info: "OnHandleMatchingFailed");

		if(forceCancel)
		{
			ColiseumServiceGenerated.New().ColiseumStop(_ => { });
		}

		// For example, a dropped connection (retry true) leaves isEnemyNotFound false, while error
		// 301003 or used-up retries set it to true.
		pvpSectionData.isEnemyNotFound = !retry;

		OnMatchingFailed.Call();
	}

	private void MatchLogger(string log)
	{
		CustomLogger.CompleteLog($"RETRY:{retryCount} - {log}", "PVPSOLO", "g");
	}
}
