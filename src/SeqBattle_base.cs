/*
 * Runs the turn flow of a battle: per-turn setup, picking which character acts, applying the other
 * client's turn info in multiplayer, a turn-timeout countdown based on server time, end-of-turn
 * state sync, and counting down buff and debuff durations. _PhaseTurnInit resets per-turn flags,
 * sets TURNSTARTWAIT and starts _TurnInitCoroutine (or a PvP variant). That coroutine calls
 * _UpdateActID to set G_Ring.G_PhaseID from the ring's turn state, runs start-of-turn gimmicks and
 * effects, refreshes the display through _UpdateActDisp, and hands control to
 * Turn.Instance.StartTurn, StartPlayerTurn or StartEnemyTurn. Outside PvP, the loops treat slots
 * 0–3 as allies and 4–19 as enemies.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;
using Beltelio;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// When this is true, or no enemy was chosen to act, the enemy branch of _TurnInitCoroutine
	/// goes straight to TURNEND. It is cleared only when an enemy side's first action starts.
	/// </summary>
	bool isEnemyTurnFinished = false;
	MultiplayerSession K_MultiplayerSession { get; set; }

	/// <summary>
	/// Seconds left in the current turn, as computed by TurnTimeoutTimer.
	/// </summary>
	float K_TurnTimeLeft { get; set; }
	/// <summary>
	/// Server-time stamp in milliseconds taken when the turn started. 0 means the stamp is not
	/// known yet, and TurnTimeoutTimer does not count down while it is 0.
	/// </summary>
	int K_TurnStartedTime { get; set; }
	/// <summary>
	/// Stops a second TurnTimeoutTimer from running while one is already active. The running timer
	/// clears it again when its loop ends.
	/// </summary>
	bool K_IsTurnTimeoutTimerStarted { get; set; }

	/// <summary>
	/// Moved through INIT, SYNC_START, WAIT_SYNC and SYNC_END by repeated calls to
	/// _PhaseGameStateSyncEnd.
	/// </summary>
	MultiplayerTurnEndSyncState K_MultiplayerTurnEndSyncState { get; set; }
	/// <summary>
	/// When set during round R02, the item-get tutorial coroutine runs at the start of the next
	/// turn.
	/// </summary>
	bool enemySpecialWasShot { get; set; }

	#region properties








	#endregion properties


	/// <summary>
	/// Read-only access to G_Ring.
	/// </summary>
	public RingStatus RingStatus { get { return G_Ring; }  }




	/// <summary>
	/// Cleared at every turn init together with G_SklHitID and G_SklHitIDSub.
	/// </summary>
	readonly List<int> G_SkillHitIdList = new List<int>();

	/// <summary>
	/// UPDATE and EXECUTE copy the other client's skill toggles into the local state and then pass
	/// the info to the input provider. TIMEOUT cancels local input, marks the turn as timed out and
	/// forces TURNEND.
	/// </summary>
	void ProcessTurnInfo(global::TurnInfo turnInfo)
	{
		switch (turnInfo.turnInfoType)
		{
			case TurnInfoType.UPDATE:
			case TurnInfoType.EXECUTE:
				ProcessSkillInfo(turnInfo.useSkill, turnInfo.tagSkillDeckNumber);
				MultiplayerInputProvider.instance.ProcessOtherPlayerTurnInfo(turnInfo);
				break;
			case TurnInfoType.TIMEOUT:
				// In Unity, StopCoroutine with a string only stops a coroutine that was started
				// with that same method name.
				StopCoroutine("_PhaseSmashInput");
				ResetPullShakePattern();
				ResetSkillCharge();
				_SetArrowAllOFF();
				K_WasTurnTimeout = true;
				MultiplayerInputProvider.instance.ResetOtherTurnInfo();
				// The mountain area effect is hidden in every case except a MountainDrop first
				// skill with no tag flag set.
				if (G_SkillType1 != SpecialData.Type.MountainDrop || G_SkillTagFlag)
				{
					MountainAreaEffect.Instance.DispMountainAreaEffect(false);
				}
				SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
				break;
		}

		// Only EXECUTE carries the final boost rate, so UPDATE messages leave
		// BoostGauge.boostDamageRate unchanged.
		if (turnInfo.turnInfoType == TurnInfoType.EXECUTE)
		{
			BoostGauge.boostDamageRate = turnInfo.boostDamageRate;
		}
	}

	/// <summary>
	/// Makes the local skill state match the received state by simulating panel clicks. Info panels
	/// are numbered from 1, so the acting character 2 maps to panel 3.
	/// </summary>
	void ProcessSkillInfo(bool useSkill, int tagSkillDeckNumber)
	{
		switch (GetBattleMode())
		{
			case SessionMode.PVP:
				this._ProcessSkillInfoPvP(useSkill, tagSkillDeckNumber);
				break;

			default:
				// A toggle click is sent only when the local isInSkill differs from the received
				// useSkill, so receiving the same state twice does nothing.
				if (useSkill != G_Ring.ChrList[G_Ring.G_PhaseID].isInSkill)
				{
					int appInfoArrayIdx = G_Ring.G_PhaseID + 1;
					OnClickChrInfo(appInfoArrayIdx, true);
				}

				// If a tag partner is named and is not yet in skill, its panel is clicked. If no
				// partner is named (negative number), any other ally with chrid below 4 that is
				// still in skill has its panel clicked.
				if (tagSkillDeckNumber >= 0 
					&& !G_Ring.ChrList[tagSkillDeckNumber].isInSkill)
				{
					OnClickChrInfo(tagSkillDeckNumber + 1, true);
				}
				else if (tagSkillDeckNumber < 0)
				{
					// FindIndex returns the list index, and that index, plus 1, is used as the
					// panel number.
					int skilledChrIdx = G_Ring.ChrList.FindIndex(chr => chr.chrid != G_Ring.G_PhaseID && chr.chrid < 4 && chr.isInSkill);
					if (skilledChrIdx >= 0)
					{
						OnClickChrInfo(skilledChrIdx + 1, true);
					}
				}
				break;
		}
	}

	/// <summary>
	/// Works like ProcessSkillInfo, but the search covers chrid below 8. When the acting character
	/// is not on this client's team, it uses OnClickChrInfoPvPEnemy with the raw character index.
	/// Otherwise it maps the character to its panel through GetCHR2INFO and adds 1.
	/// </summary>
	void _ProcessSkillInfoPvP(bool useSkill, int tagSkillDeckNumber)
	{
		bool isEnemyTurn = GetCharaTeam(this.G_Ring.G_PhaseID) != GetMyClientTeam();
		if (isEnemyTurn)
		{
			if (useSkill != G_Ring.ChrList[G_Ring.G_PhaseID].isInSkill)
			{
				OnClickChrInfoPvPEnemy(G_Ring.G_PhaseID);
			}

			if (tagSkillDeckNumber >= 0 && !G_Ring.ChrList[tagSkillDeckNumber].isInSkill)
			{
				OnClickChrInfoPvPEnemy(tagSkillDeckNumber);
			}
			else if (tagSkillDeckNumber < 0)
			{
				int skilledChrIdx = G_Ring.ChrList.FindIndex(chr => chr.chrid != G_Ring.G_PhaseID && chr.chrid < 8 && chr.isInSkill);
				if (skilledChrIdx >= 0)
				{
					OnClickChrInfoPvPEnemy(skilledChrIdx);
				}
			}
		}
		else
		{
			if (useSkill != G_Ring.ChrList[G_Ring.G_PhaseID].isInSkill)
			{
				int appInfoArrayIdx = GetCHR2INFO(this.G_Ring.G_PhaseID) + 1;
				OnClickChrInfo(appInfoArrayIdx, true);
			}

			if (tagSkillDeckNumber >= 0
				&& !G_Ring.ChrList[tagSkillDeckNumber].isInSkill)
			{
				OnClickChrInfo(GetCHR2INFO(tagSkillDeckNumber) + 1, true);
			}
			else if (tagSkillDeckNumber < 0)
			{
				int skilledChrIdx = G_Ring.ChrList.FindIndex(chr => chr.chrid != G_Ring.G_PhaseID && chr.chrid < 8 && chr.isInSkill);
				if (skilledChrIdx >= 0)
				{
					OnClickChrInfo(GetCHR2INFO(skilledChrIdx) + 1, true);
				}
			}
		}
	}

	/// <summary>
	/// Counts down the turn limit while the phase stays in INPUTINIT or INPUTWAIT, using the server
	/// clock so both clients agree. The acting client takes the start stamp and sends it to the
	/// other client. The other client receives it through HandleOnTimeoutTimerSyncedEvent and
	/// waits, skipping frames, until it arrives.
	/// </summary>
	IEnumerator TurnTimeoutTimer()
	{
		if (this.K_IsTurnTimeoutTimerStarted || this.G_Ring == null) yield break;

		K_IsTurnTimeoutTimerStarted = true;
		K_TurnTimeLeft = TurnTimeLimit;
		if (K_IsMyTurn)
		{
			K_TurnStartedTime = K_MultiplayerSession._client.loadBalancingPeer.ServerTimeInMilliSeconds;
			K_MultiplayerSession.SyncTimeoutTimer(K_TurnStartedTime);
		}

		while (!K_IsTurnTimeout &&
			(G_PhaseSts == SeqBattle.PHASE_STS.INPUTINIT ||
				G_PhaseSts == SeqBattle.PHASE_STS.INPUTWAIT))
		{
			// The loop runs once per physics step, so the countdown display updates at the
			// fixed-update rate.
			yield return YieldInstructionCache.WaitForFixedUpdate;

			if (K_TurnStartedTime == 0) continue;

			int currentPhotonServerTime = K_MultiplayerSession._client.loadBalancingPeer.ServerTimeInMilliSeconds;
			if (currentPhotonServerTime != 0)
			{
				// Example: with TurnTimeLimit 30, a start stamp of 100000 and a current time of
				// 112500, the result is (30000 - 12500) / 1000 = 17.5 seconds left.
				K_TurnTimeLeft = (TurnTimeLimit * 1000 - (currentPhotonServerTime - K_TurnStartedTime)) / 1000.0f;
			}
			else
			{
				// When the server time reads 0, the countdown falls back to subtracting local
				// frame time from the last value.
				K_TurnTimeLeft -= Time.deltaTime;
			}

			if (this.K_ShowTurnTimeLeft && ChkCharaPlayer(G_Ring.G_PhaseID)) 
			{
				// The value shown is the remaining whole seconds plus 1, so 17.5 seconds left
				// displays as 18, and the display reaches 1 just before time runs out.
				G_ChrLife[G_Ring.G_PhaseID].MultiTimeOutOn((int)K_TurnTimeLeft + 1, StageDataManager.Instance.GetCharaSize(G_Ring.G_PhaseID));
			}
		}

		// Only the acting client records the timeout here. On the other client, the TIMEOUT case
		// of ProcessTurnInfo sets the same flag from the received turn info.
		if (K_IsTurnTimeout && K_IsMyTurn)
		{
			K_WasTurnTimeout = true;
		}

		if (ChkCharaPlayer(G_Ring.G_PhaseID))
		{
			G_ChrLife[G_Ring.G_PhaseID].MultiTimeOutOff();
		}

		// Clearing the stamp and the guard lets the next turn's timer start fresh and wait for a
		// new stamp.
		K_TurnStartedTime = 0;
		K_IsTurnTimeoutTimerStarted = false;
	}

	void HandleOnFlickIconEvent(CoopFlickIconDirection flickDirection)
	{
	}

	/// <summary>
	/// Meant to be polled each frame; it returns true only once the state is SYNC_END. The first
	/// call only moves INIT to SYNC_START, so sync starts on the second call. Nothing here moves
	/// the state back from SYNC_END, so it keeps returning true until the state is set again.
	/// </summary>
	bool _PhaseGameStateSyncEnd()
	{
		bool isEnd = false;
		switch (K_MultiplayerTurnEndSyncState)
		{
			case MultiplayerTurnEndSyncState.INIT:
				K_MultiplayerTurnEndSyncState = MultiplayerTurnEndSyncState.SYNC_START;
				break;
			case MultiplayerTurnEndSyncState.SYNC_START:
				BattleLogger.EndTurn();
				// The callback is the only place that sets SYNC_END, so until the sync coroutine
				// calls it, polling stays in WAIT_SYNC.
				WaitForStateSync(true, () =>
				{
					K_MultiplayerTurnEndSyncState = MultiplayerTurnEndSyncState.SYNC_END;
				});
				K_MultiplayerTurnEndSyncState = MultiplayerTurnEndSyncState.WAIT_SYNC;
				break;
			case MultiplayerTurnEndSyncState.WAIT_SYNC:
				break;
			case MultiplayerTurnEndSyncState.SYNC_END:
				isEnd = true;
				break;
		}

		return isEnd;
	}

	/// <summary>
	/// Cancels any delayed Invoke that would open the popup, waits while the window is still
	/// opening, and closes it only if it ended up active.
	/// </summary>
	IEnumerator SafelyCloseWaitSyncPopupWindow()
	{
		CancelInvoke("ShowWaitSyncPopupWindow");

		while (WaitSyncWindowScene.isActivating)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		if (WaitSyncWindowScene.existsActive)
		{
			Singleton<SceneManager>.Instance.GetScene<WaitSyncWindowScene>().Close();
		}
	}

	void ShowWaitSyncPopupWindow()
	{
		WaitSyncWindowScene.Open(string.Empty, "他プレイヤーの操作の待機中です", null);
	}

	void HideWaitSyncPopupWindow()
	{
		// The coroutine runs on BattleSessionManager rather than on this component, so it keeps
		// running even if coroutines on this component are stopped.
		BattleSessionManager.instance.StartCoroutine(this.SafelyCloseWaitSyncPopupWindow());
	}

	/// <summary>
	/// Starts the coop or PvP sync coroutine. In any other session mode nothing starts and
	/// OnStateSyncedDelegate is never called.
	/// </summary>
	void WaitForStateSync(bool doSyncData, Action OnStateSyncedDelegate = null)
	{
		switch (K_SessionMode)
		{
			case SessionMode.COOP:
				StartCoroutine(WaitForCoopStateSync(doSyncData, OnStateSyncedDelegate));
				break;
			case SessionMode.PVP:
				StartCoroutine(WaitForPvpStateSync(doSyncData, OnStateSyncedDelegate));
				break;
		}
	}

	/// <summary>
	/// Receives the start stamp sent by the acting client. Once it is non-zero, TurnTimeoutTimer
	/// stops skipping frames and starts computing the time left.
	/// </summary>
	void HandleOnTimeoutTimerSyncedEvent(int turnStartTimeStamp)
	{
		K_TurnStartedTime = turnStartTimeStamp;
	}

	/// <summary>
	/// Finds which hero in the coop or PvP deck belongs to playerId, maps that hero to an info
	/// panel with GetCHR2INFO, and shows the serif only for panels 0–3. An unknown player, or any
	/// other session mode, leaves heroArrayIdx at -1 and returns early.
	/// </summary>
	void HandleOnUseBattleSerifEvent(int playerId, int battleSerifId)
	{
		Debug.Log(this.name + "#HandleOnUseBattleSerifEvent playerId=" + playerId + " battleSerifId=" + battleSerifId);

		var appInfoArrayIdx = -1;
		var heroArrayIdx = -1;
		if (K_SessionMode == SessionMode.COOP)
		{
			heroArrayIdx = K_CoopSession.playerDeck.coopHeroList
				.FindIndex(coopHero => coopHero.realOwnerBattlePlayer.playerId == playerId);
		}
		else if (K_SessionMode == SessionMode.PVP)
		{
			heroArrayIdx = K_PvpSession.playerDeck.pvpHeroList
				.FindIndex(pvpHero => pvpHero.realOwnerBattlePlayer.playerId == playerId);
		}

		if (heroArrayIdx < 0) return;

		appInfoArrayIdx = GetCHR2INFO(heroArrayIdx);

		if (appInfoArrayIdx >= 0 && appInfoArrayIdx < 4)
		{
			BattleSerifEffectManager.Show(battleSerifId, appInfoArrayIdx);
		}
	}

	/// <summary>
	/// Sends the serif to the other players and shows it locally with this client's own playerId.
	/// Does nothing in solo PvP.
	/// </summary>
	public void CallChatMethod() 
	{
		if (this.K_IsPvpMode && this.K_PvpSession.isSoloPvp) return;

		K_MultiplayerSession.SendBattleSerif();
		HandleOnUseBattleSerifEvent(K_MultiplayerSession.playerId, PlayerBattleSerifData.TempBattleSerifId);
	}
	/// <summary>
	/// Like CallChatMethod, all of these serif menu entry points do nothing in solo PvP.
	/// </summary>
	public void ShowSerifMenu(Vector3 pos) 
	{
		if (this.K_IsPvpMode && this.K_PvpSession.isSoloPvp) return;

		BattleSerifEffectManager.ShowMenu(pos);
	}
	public void TempSelectSerifMenu(Vector3 pos) 
	{
		if (this.K_IsPvpMode && this.K_PvpSession.isSoloPvp) return;

		BattleSerifEffectManager.TempSelectMenuSerif(pos);
	}
	public void CloseSerifMenu(Vector3 pos) 
	{
		if (this.K_IsPvpMode && this.K_PvpSession.isSoloPvp) return;

		BattleSerifEffectManager.CloseMenu(pos);
	}

	/// <summary>
	/// Resets the round turn counters. The start gimmick coroutine is started without waiting for
	/// it, and the phase moves to TURNSTART straight away.
	/// </summary>
	void _PhaseRoundInit()
	{
		G_RoundTurnNum = 0;
		G_BothSideRoundTurnNum = 0;

		StartCoroutine(_PhaseRoundStartGimmick());
		SetPhaseSts(PHASE_STS.TURNSTART);
	}

	/// <summary>
	/// True when GetRoundNo(-1) is 0, a boss slot exists, and that slot's isBreakOn is set. It
	/// decides which tutorial variant _TurnInitCoroutine starts.
	/// </summary>
	private bool IsFinalRoundAndBossOverBodyBroken() {
		return (int)StageDataManager.Instance.GetRoundNo(-1) == 0 &&
		       RingCashManager.GetBossSlot() != -1 &&
		       this.RingStatus.ChrList [RingCashManager.GetBossSlot ()].isBreakOn;
	}

	/// <summary>
	/// Clears per-character flags for the new turn before the coroutine starts. TURNSTARTWAIT is
	/// set first, so the phase stays there while the coroutine works.
	/// </summary>
	void _PhaseTurnInit()
	{
		BoostGauge.instance.TurnInit();
		this.RingStatus.ChrList.ForEach(aChrStatus => aChrStatus.chrBall.ClearStunEvadedFlag());
		this.RingStatus.ChrList.ForEach(aChrStatus => aChrStatus.chrBall.RefreshInitialAttackBuffEffect());
		AddStatusExecuterExtensions.ClearAlreadyAddStatusSet();
		SetPhaseSts(PHASE_STS.TURNSTARTWAIT);
		if (SeqBattle.isPvpMode)
		{
			StartCoroutine(this._TurnInitCoroutinePvP());
		}
		else
		{
			StartCoroutine(_TurnInitCoroutine());
		}
		// _TurnInitCoroutine's first statement is a yield, so these resets still run before any of
		// its work.
		AuthModel.PlayData.smashFinishFlag = false;
		IsCtypeSkillFlag = false;
	}

	/// <summary>
	/// Chooses the acting character, runs the start-of-turn sequence for the ally or enemy side,
	/// resets per-turn hit and skill tracking, and hands control to the turn banner or the side's
	/// start routine. The enemy side's start gimmicks run only when first_f reports the side's
	/// first enemy action.
	/// </summary>
	IEnumerator _TurnInitCoroutine()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		int _G_TurnNum = (int)G_TurnNum;
		bool first_f = _UpdateActID(_G_TurnNum);

		yield return StartCoroutine(DarknessPanel.instance.ChangeTargetIfNeeded(G_Ring.G_RingType));
		yield return StartCoroutine(DarknessPanel.instance.ShowIfNeeded(G_Ring.G_RingType));
		GyudonFloorInfo.isItemPopInThisTurn = false;

		if (StageDataManager.Instance.GetRoundNo(-1) == NIKU_ENUMS.ROUNDNO.R02 && 
			this.enemySpecialWasShot)
		{
			yield return StartCoroutine(StageDataManager.Instance.TurorialOnItemGet());
		}

		//味方ターン開始処理
		if (ChkCharaPlayer(G_Ring.G_PhaseID))
		{
			if (this.K_IsMyTurn)
			{
				Singleton<BattleSerifEffectManager>.Instance.ClearSerifCountIfNeeded();
			}

			//開始ギミック
			yield return StartCoroutine(_PhaseTurnStartGimmick(false));

			yield return StartCoroutine(TurnStartYogaPoseIfNeededCo(this.G_Ring.G_PhaseID));
			yield return StartCoroutine(TurnStartElectricCurrentUndergroundReserveIfNeededCo(this.G_Ring.G_PhaseID));
			if (this.IsFinalRoundAndBossOverBodyBroken())
			{
				yield return StartCoroutine(StageDataManager.Instance.TurorialOnOverBody());
			}

			// This animation receives the turn number from before the increment just below.
			yield return StartCoroutine(StageObject.Instance.SetSpeedAttackCntAnimation(_G_TurnNum));

			yield return YieldInstructionCache.WaitForFixedUpdate;

			G_TurnNum++;
			_G_TurnNum = (int)G_TurnNum;

			G_RoundTurnNum++;
			G_BothSideRoundTurnNum++;

			//リングへ戻るアニメーションがあればここで再生
			int tmpidcnt = 0;
			int[] tmpidlist = new int[4];
			for (int ii = 0; ii < 4; ii++)
			{
				int _skillCnt = G_Ring.ChrList[ii].getSkillCnt(false);
				if (_skillCnt == 0 && !G_Ring.ChrList[ii].chkStatusFlag((ulong)1 << 26))
				{
					G_Ring.ChrList[ii].setStatusFlag((ulong)1 << 26);  //描画無し
					tmpidlist[tmpidcnt] = ii;
					tmpidcnt++;
				}
			}
			if (tmpidcnt > 0)
			{
				RingMeat.Instance.StartBallIN(tmpidlist, tmpidcnt);
				while (RingMeat.Instance.ChkBallStatus() != RingMeat.OBJSTS.END)
				{
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}
			}

			if (G_Ring.ChrList[G_Ring.G_PhaseID].getSkillCnt(false) == 0)
			{
				if (this.IsFinalRoundAndBossOverBodyBroken()) 
				{
					this.StartTurorialEnableTagSpecial();
				}
				else 
				{
					this.StartTurorialEnableSpecial();
				}
			}

			SetTurnCursorOn(G_Ring.G_PhaseID, K_IsMultiplayerMode, this.K_IsMyTurn);
			_SetupLinkBlight(true);

			KKDSuccessFlag = false;
			if (G_Ring.ChrList[G_Ring.G_PhaseID].getSkillCnt(false) == 0)
			{
				SetIconBlightON(G_Ring.G_PhaseID);
			}

			// Uses the regular boss slot if there is one. Otherwise it uses a mid-boss slot, but
			// only if that slot is in use, has not left, is alive and is not dead. The chosen boss
			// gets its weak ID refreshed, status bit 21 set and its weak display turned on.
			int bossid = G_Ring.GetBossSlotL();
			if (bossid == -1 && GetMBossCount() > 0)
			{
				bossid = GetMBossSlot();
				if (bossid != -1)
				{
					if (!G_Ring.ChrList[bossid].chkUseChara() || G_Ring.ChrList[bossid].chkLeaveChara() ||
						!G_Ring.ChrList[bossid].chkAliveChara(false) || G_Ring.ChrList[bossid].chkDeadChara(false))
					{
						bossid = -1;
					}
				}
			}

			if (bossid != -1)
			{
				G_Ring.ChrList[bossid].UpdateWeakID();
				G_Ring.ChrList[bossid].setStatusFlag((ulong)1 << 21);
				G_ChrBall[bossid].SetWeakON();
			}

			yield return StartCoroutine(this._EntryBattleItem());
		}
		else
		{
			SetTurnCursorOff();

			RarityCircleAnimationAllStop();

			//敵ターン開始
			if (first_f)
			{
				isEnemyTurnFinished = false;

				yield return StartCoroutine(TurnStartYogaPoseIfNeededEnemyCo()); 
				yield return StartCoroutine(TurnStartElectricCurrentUndergroundReserveIfNeededEnemyCo());
				yield return StartCoroutine(_PhaseTurnStartGimmick(true));

				G_BothSideRoundTurnNum++;
			}
		}

		InputManager.ReqSmash();

		if (this.K_IsMultiplayerMode && this.K_IsMyTurn)
		{
			if (SectionDataManager.instance.battleSectionData.coopVibrationEnable) 
			{
				Handheld.Vibrate();
			}

			Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_135);	
		}

		_InitArrow();

		// -1 is the value for no skill hit or skill use recorded yet this turn.
		G_SklHitID = -1;
		G_SklHitIDSub = -1;
		G_SkillHitIdList.Clear();

		G_SklUseID = -1;

		G_TagRunID = -1;
		G_TagChrCnt = 1;
		SortFlag = true;

		RingAna.TotalDamage = 0;
		RingAna.MaxHit = 0;
		RingAna.G_NakanoDispF = false;
		RingAna.G_NakanoOnceF = false;

        HitManager.Reset();

		_SerchTargetSingleID();

		yield return this.StartCoroutine(TurnInitAssetBundleManager());

		yield return YieldInstructionCache.WaitForFixedUpdate;

		RingRope.Instance.syncRope();

		_UpdateActDisp();

		if (ChkCharaPlayer(G_Ring.G_PhaseID))
		{
			RingCashManager.SetupCashDataRope();
			RarityCircleAnimationAllStart();

			// Turns on the cursor of every enemy slot that is in use, alive, still present and not
			// a summon.
			for (int ii = 4; ii < 20; ii++)
			{
				// スロットが使われていないならスルー
				if (!G_Ring.ChrList[ii].chkUseChara())
				{
					continue;
				}

				// 死んでいるならスルー
				if (G_Ring.ChrList[ii].chkDeadChara(false))
				{
					continue;
				}

				// 逃げたならスルー
				if (G_Ring.ChrList[ii].chkLeaveChara())
				{
					continue;
				}

				// 召喚物はスルー
				if (G_Ring.ChrList[ii].chkSummonsChara())
				{
					continue;
				}

				// 敵のカーソルをONにする
				if (!G_Ring.ChrList[ii].chkSummonsChara())
				{
					G_ChrLife[ii].SetEnemyCursorOnOff(true);
				}
			}

			// Round turn 1 is the first ally turn of the round. Later turns first run the four
			// rope effects in parallel, because all four are started before any of them is
			// awaited.
			if ((int)G_RoundTurnNum != 1)
			{
				var changeTopRopeEffect = StartCoroutine(RingRope.Instance.ChangeTopRopeEffect());
				var changeBottomRopeEffect = StartCoroutine(RingRope.Instance.ChangeBottomRopeEffect());
				var changeLeftRopeEffect = StartCoroutine(RingRope.Instance.ChangeLeftRopeEffect());
				var changeRightRopeEffect = StartCoroutine(RingRope.Instance.ChangeRightRopeEffect());
				yield return changeTopRopeEffect;
				yield return changeBottomRopeEffect;
				yield return changeLeftRopeEffect;
				yield return changeRightRopeEffect;
				yield return YieldInstructionCache.WaitForFixedUpdate;

				//ドーピング効果時間更新
				yield return StartCoroutine(_DispPyramidPowerEffect());
				yield return StartCoroutine(_StartDamageAttackUp(G_Ring.G_PhaseID));
				yield return _RemoveInvisibilityTemporarily();
				yield return StartCoroutine(UpdateGankyouWithAnimIfNeeded());
				yield return StartCoroutine(UpdateMadnessMaskIfNeeded());
				yield return StartCoroutine(StartGigantificationEffect(G_Ring.G_PhaseID));
				yield return _TurnStartPlayerGimmickProcess();

				if (!K_IsMultiplayerMode || K_IsMyTurn)
					Turn.Instance.StartTurn(Turn.TURN_SIDE_CHECK.PLAYER);
				else
					Turn.Instance.StartTurn(Turn.TURN_SIDE_CHECK.COOP_PLAYER);
			}
			else
			{
				//ドーピング効果時間更新
				yield return StartCoroutine(_DispPyramidPowerEffect());
				yield return StartCoroutine(_StartDamageAttackUp(G_Ring.G_PhaseID));
				yield return _RemoveInvisibilityTemporarily();
				yield return StartCoroutine(UpdateGankyouWithAnimIfNeeded());
				yield return StartCoroutine(UpdateMadnessMaskIfNeeded());
				yield return StartCoroutine(StartGigantificationEffect(G_Ring.G_PhaseID));
				yield return _TurnStartPlayerGimmickProcess();

				// On the first ally turn of a round, G_EnemyFirstFlag chooses between the turn
				// banner and StartPlayerTurn. The flag is then cleared so only this turn sees it.
				if (G_EnemyFirstFlag)
				{
					if (!K_IsCoopMode || K_IsMyTurn)
						Turn.Instance.StartTurn(Turn.TURN_SIDE_CHECK.PLAYER);
					else
						Turn.Instance.StartTurn(Turn.TURN_SIDE_CHECK.COOP_PLAYER);
				}
				else
				{
					StartPlayerTurn();
				}
				G_EnemyFirstFlag = false;
			}
			G_HeroDetailActionFlag = true;
		}
		else if (G_Ring.G_PhaseID == -1 || isEnemyTurnFinished)
		{
			SetPhaseSts(PHASE_STS.TURNEND);
		}
		else
		{
			//ドーピング効果時間更新
			yield return StartCoroutine(_DispPyramidPowerEffect());
			yield return StartCoroutine(_StartDamageAttackUp(G_Ring.G_PhaseID));
			yield return _RemoveInvisibilityTemporarily();
			yield return StartCoroutine(UpdateGankyouWithAnimIfNeeded());
			yield return StartCoroutine(UpdateMadnessMaskIfNeeded());
			yield return _TurnStartPlayerGimmickProcess();
			if (first_f)
			{
				if (!G_EnemyFirstFlag)
				{
					Turn.Instance.StartTurn(Turn.TURN_SIDE_CHECK.ENEMY);
				}
				else
				{
					RingCashManager.SetupCashDataRope();
					Turn.Instance.StartTurn(Turn.TURN_SIDE_CHECK.ENEMY_FIRST);
				}
			}
			else
			{
				StartEnemyTurn();
			}
		}
	}

	/// <summary>
	/// Sets G_PhaseID from the ring's turn state and returns true for the first action of a side.
	/// In PCSTART, allies take turns 0, 1, 2, 3 and then back to 0 (saved ID 3 becomes 4, which
	/// wraps to 0). In ENSTART, it picks the lowest enemy slot that ChkEnemyAttackAction allows, or
	/// -1 if there is none. In ENUPDATE, it scans onward from the saved enemy.
	/// </summary>
	bool _UpdateActID(int _turnno)
	{
		bool first_f = false;
		bool isFirstTurn = (int)this.G_RoundTurnNum == 0;

		if (G_Ring.GetTurnState() == NIKU_ENUMS.TURNSTATE.PCSTART)
		{
			if (_turnno == 0)
			{
				G_Ring.G_PhaseSavePCID = 0;
				first_f = true;
			}
			else
			{
				// After a timed-out turn, ally skill counters are not updated. Otherwise only
				// allies with a count above 0 that are not action-disabled are updated.
				if (!K_WasTurnTimeout)
				{
					for (int ii = 0; ii < 4; ii++)
					{
						if (G_Ring.ChrList[ii].getSkillCnt(false) > 0)
						{
							if (!this.ChkActionDisabledStatus(ii))
							{
								G_Ring.ChrList[ii].updateSkillCnt();
							}
						}
					}
				}

				//次は味方 or 敵スタート
				G_Ring.G_PhaseSavePCID++;
				if (G_Ring.G_PhaseSavePCID >= 4)
				{
					G_Ring.G_PhaseSavePCID = 0;
				}
			}
			G_Ring.G_PhaseID = G_Ring.G_PhaseSavePCID;
			G_Ring.SetAtkSide(0);
			// This ally's turn ends the player side: the turn end hands over to the enemies.
			G_Ring.SetTurnState(NIKU_ENUMS.TURNSTATE.PCEND);
		}
		else if (G_Ring.GetTurnState() == NIKU_ENUMS.TURNSTATE.ENSTART)
		{
			G_Ring.G_PhaseSaveENID = -1;
			for (int ii = 4; ii < 20; ii++)
			{
				// Bit 29 is cleared on every enemy slot, including unused ones, before the checks
				// that skip slots.
				G_Ring.ChrList[ii].clrStatusFlag((ulong)1 << 29);

				if (!G_Ring.ChrList[ii].chkUseChara())
				{
					continue;
				}
				if (G_Ring.ChrList[ii].chkDeadChara(false))
				{
					continue;
				}
				if (G_Ring.ChrList[ii].chkLeaveChara())
				{
					continue;
				}
				if (G_Ring.ChrList[ii].chkSummonsChara())
				{
					continue;
				}
				if (this.ChkActionDisabledStatus(ii))
				{
					continue;
				}

				// Every enemy that is active and able to act has its counter updated. Only the
				// first one that ChkEnemyAttackAction allows becomes the acting enemy.
				G_Ring.ChrList[ii].updateSkillCnt();

				if (G_Ring.G_PhaseSaveENID == -1 && 
					StageDataManager.Instance.ChkEnemyAttackAction(ii, G_Ring.ChrList[ii].getEnemyAliveTurn(), G_Ring.ChrList[ii].isBreakOn, isFirstTurn)
				)
				{
					G_Ring.G_PhaseSaveENID = ii;
				}
			}

			first_f = true;
			G_Ring.G_PhaseID = G_Ring.G_PhaseSaveENID;
			G_Ring.SetAtkSide(1);
		}
		else if (G_Ring.GetTurnState() == NIKU_ENUMS.TURNSTATE.ENUPDATE)
		{
			if (G_Ring.G_PhaseSaveENID != -1)
			{
				// Starts one slot after the last enemy that acted, so each enemy acts at most once
				// per pass. If the saved ID is -1, there is no scan and G_PhaseID stays -1.
				for (int ii = G_Ring.G_PhaseSaveENID + 1; ii < 20; ii++)
				{
					if (!G_Ring.ChrList[ii].chkUseChara())
					{
						continue;
					}
					if (G_Ring.ChrList[ii].chkDeadChara(false))
					{
						continue;
					}
					if (G_Ring.ChrList[ii].chkLeaveChara())
					{
						continue;
					}
					if (G_Ring.ChrList[ii].chkSummonsChara())
					{
						continue;
					}
	
					if (
						StageDataManager.Instance.ChkEnemyAttackAction(ii, G_Ring.ChrList[ii].getEnemyAliveTurn(), G_Ring.ChrList[ii].isBreakOn, isFirstTurn)
					)
					{
						G_Ring.G_PhaseSaveENID = ii;
						break;
					}
				}
			}

			G_Ring.G_PhaseID = G_Ring.G_PhaseSaveENID;
			G_Ring.SetAtkSide(1);
		}

		return first_f;
	}

	/// <summary>
	/// Highlights the acting character's panel if it belongs to this client, then refreshes
	/// counters and status effects for each slot that is in use, alive, still present and not a
	/// summon.
	/// </summary>
	void _UpdateActDisp()
	{
		int appInfoIdx = 0;
		if (ChkMyClientPlayer(G_Ring.G_PhaseID))
		{
			appInfoIdx = GetCHR2INFO(G_Ring.G_PhaseID);
			G_ChrInfo[appInfoIdx].SetPanelTurnEffectOn();
		}

		bool isFirstTurn = (int)this.G_RoundTurnNum == 0;

		// Example: an ally acting with G_RoundTurnNum 1, or an enemy acting with G_RoundTurnNum 0,
		// counts as the first turn.
		bool isFirstMyTurn = (
			(ChkCharaPlayer(G_Ring.G_PhaseID) && (int)this.G_RoundTurnNum == 1) ||
			(!ChkCharaPlayer(G_Ring.G_PhaseID) && (int)this.G_RoundTurnNum == 0)
		);

		for (int ii = 0; ii < 20; ii++)
		{
			// スロットが使われていないならスルー
			if (!G_Ring.ChrList[ii].chkUseChara())
			{
				continue;
			}

			// 死んでいるならスルー
			if (G_Ring.ChrList[ii].chkDeadChara(false))
			{
				continue;
			}

			// 逃げたならスルー
			if (G_Ring.ChrList[ii].chkLeaveChara())
			{
				continue;
			}

			// 召喚物はスルー
			if (G_Ring.ChrList[ii].chkSummonsChara())
			{
				continue;
			}

			if (ChkMyClientPlayer(ii))
			{
				int atkval = G_Ring.ChrList[ii].getSkillCnt(false);
				bool stopFlg = ChkCharaStop(ii);
				G_ChrInfo[ii].SetChrDisp(atkval, true, stopFlg);
				if (G_Ring.ChrList[ii].getSkillCnt(false) == 0)
				{
					//必殺カウント発動で必殺を光らせる
					G_ChrInfo[ii].SetSkillEffectONdelay(stopFlg);
				}
				else
				{
					//必殺カウント中は必殺を光らせない
					G_ChrInfo[ii].SetSkillEffectOFF(stopFlg);
				}
			}
			else
			{
				//味方以外は行動禁止じゃない場合
				if (!ChkCharaStop(ii))
				{
					int atkval = G_Ring.ChrList[ii].getSkillCnt(false);
					// While an enemy is acting, enemies at or after its slot that
					// ChkEnemyAttackAction says will attack show a counter of 0.
					if (ii >= G_Ring.G_PhaseID && ChkMyClientEnemy(G_Ring.G_PhaseID))
					{
						if (StageDataManager.Instance.ChkEnemyAttackAction(ii, G_Ring.ChrList[ii].getEnemyAliveTurn(), G_Ring.ChrList[ii].isBreakOn, isFirstTurn))
						{
							atkval = 0;
						}
					}
					G_ChrLife[ii].SetAtkctValue(atkval, true);
				}
			}

			if (G_Ring.ChrList[ii].getArmor() > 0)
			{
				ControlArmorEffect(ii);
			}

			if (G_Ring.ChrList[ii].ChkEvasionLimit())
			{
				this.ControlEvasionEffect(ii);
			}

			if (G_Ring.ChrList[ii].isStopAbility)
			{
				ControlStopAbilityEffect(ii);
			}

			if (G_Ring.ChrList[ii].ChkInitialAttackBuffLimit())
			{
				ControlInitialAttackBuffEffect(ii, isFirstMyTurn);
			}

			if (StageDataManager.Instance.CheckAbilityCounterWithFixedDisplay(G_Ring.ChrList[ii]))
			{
				this.ControlCounterAbilityEffect(ii);
			}
		}
	}

	/// <summary>
	/// Sets the combo coefficients back to neutral (1.0 multipliers and 0 speed) and removes the
	/// super power and speed boost effects, without any count check.
	/// </summary>
	void _updateComboBuff(int _chrid)
	{
		G_Ring.ChrList[_chrid].buff_power_combo_coef = 1.0f;
		G_Ring.ChrList[_chrid].buff_rope_boost_ability_coef = 1.0f;
		G_Ring.ChrList[_chrid].buff_speed_combo_coef = 0;
		G_ChrBall[_chrid].ClrStatusEffectBoostExit(NIKU_ENUMS.CHR_STS_EFECT_TYPE.SUPERPOWERUP);
		G_ChrBall[_chrid].ClrStatusEffectBoostExit(NIKU_ENUMS.CHR_STS_EFECT_TYPE.SUPERSPEEDUP);
	}

	/// <summary>
	/// Each of these updaters calls the count update on the character's status, and only once the
	/// count is 0 or below does it remove the matching visual effect and start clearing the status
	/// icon.
	/// </summary>
	void _updateComboBuffContinue(int _chrid)
	{
		G_Ring.ChrList[_chrid].UpdateBuffDefenceupComboCnt();
		if (G_Ring.ChrList[_chrid].buff_defenceup_combo_count <= 0)
		{
			G_ChrBall[_chrid].DefenceUpEffectOff(true);
			StartCoroutine(G_ChrBall[_chrid].ClrStatusIconEffect());
		}
	}

	void _updateKKDBuff(int _chrid)
	{
		G_Ring.ChrList[_chrid].UpdateBuffPowerKKDCnt();
		if (G_Ring.ChrList[_chrid].buff_power_kkd_count <= 0)
		{
			G_ChrBall[_chrid].PowerUpEffectOff(false, false, true, false);
			StartCoroutine(G_ChrBall[_chrid].ClrStatusIconEffect());
		}
	}

	void _updateAbilityBuff(int _chrid)
	{
		G_Ring.ChrList[_chrid].UpdateBuffPowerAbilityCnt();
		if (G_Ring.ChrList[_chrid].buff_power_ability_count <= 0)
		{
			G_ChrBall[_chrid].PowerUpEffectOff(false, false, false, true);
			StartCoroutine(G_ChrBall[_chrid].ClrStatusIconEffect());
		}
	}

	void _updateAttrCoef(int _chrid)
	{
		G_Ring.ChrList[_chrid].UpdateBuffAttrCoefCnt();
		if (G_Ring.ChrList[_chrid].buff_attrcoef_count <= 0)
		{
			G_ChrBall[_chrid].AttrCoefUpEffectOff();
			StartCoroutine(G_ChrBall[_chrid].ClrStatusIconEffect());
		}
	}

	void _updatePowerDebuff(int _chrid)
	{
		G_Ring.ChrList[_chrid].UpdateDebuffPowerCnt();
		if (G_Ring.ChrList[_chrid].debuff_power_count <= 0)
		{
			G_ChrBall[_chrid].PowerDownEffectOff();
			StartCoroutine(G_ChrBall[_chrid].ClrStatusIconEffect());
		}
	}

	void _updateSpeedDebuff(int _chrid)
	{
		G_Ring.ChrList[_chrid].UpdateDebuffSpeedCnt();
		if (G_Ring.ChrList[_chrid].debuff_speed_count <= 0)
		{
			G_ChrBall[_chrid].SpeedDownEffectOff(true);
			StartCoroutine(G_ChrBall[_chrid].ClrStatusIconEffect());
		}
	}

	/// <summary>
	/// Follows the same pattern as the updaters above, for the rakurai attack buff and its
	/// RAKURAI_ATK_UP icon.
	/// </summary>
	void UpdateRakuraiAttrCoef(int _chrid)
	{
		G_Ring.ChrList[_chrid].UpdateBuffPowerRakuraiCnt();
		if (G_Ring.ChrList[_chrid].buff_power_rakurai_count <= 0)
		{
			G_ChrBall[_chrid].PowerUpEffectOff(ChrBall.IcnStsType.RAKURAI_ATK_UP);
			StartCoroutine(G_ChrBall[_chrid].ClrStatusIconEffect());
		}
	}
}
