/*
 * Runs the player-versus-player turn cycle of a battle: it clears per-character state at turn end,
 * picks the next acting character, plays the turn-start sequence, and plays the win sequence. Turn
 * order comes from _UpdateActIDPvP. It alternates between side 0 (slots 0–3) and side 1 (slots
 * 4–7) and keeps a separate saved cursor for each side on the ring state. _TurnInitCoroutinePvP
 * calls it first, and everything after that reads G_Ring.G_PhaseID. The skill helpers fetch the
 * SpSetting for G_SkillType1 (single) or G_SkillType2 (tag) and delegate to it. Single-skill
 * execution can be taken over by the target's evasion ability or by an ally's duty-of-justice
 * ability.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Niku;
using Niku.Models.Data;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Turn-end pass over the eight battling slots. Combo buffs update for every slot, but the
	/// continue step runs only for slots on the acting character's team (ChkTeamFriend against
	/// G_PhaseID). Status-icon clearing is started as a coroutine for each slot, so this method
	/// returns before those clears finish.
	/// </summary>
	private void _UpdateTurnEndCountPvP()
	{
		for (int i = 0; i < 8; i++)
		{
			this._updateComboBuff(i);
			if (ChkTeamFriend(i, this.G_Ring.G_PhaseID))
			{
				this._updateComboBuffContinue(i);
			}
			this.G_ChrBall[i].PowerUpEffectOff(true, false, false, false);
			this.G_ChrBall[i].SpeedUpEffectOff(true, true);
			this.G_ChrBall[i].SpeedDownEffectOff(true, false, true);
			this._updateItemBuff(i);
			base.StartCoroutine(this.G_ChrBall[i].ClrStatusIconEffect());
		}
	}

	/// <summary>
	/// Resets per-turn state after an action. Each of the eight slots loses its movement, fire and
	/// damage effects and a fixed set of status flags, and is returned to the WAIT display pattern.
	/// Characters still marked isInSkill also get their skill UI cleared. If the current SpSetting
	/// has isResetCanUseSpecial set, they lose their special and KKD balls as well.
	/// </summary>
	private void _TurnEndResetStatusPvP()
	{
		EndSP();
		this._SetSingleTargetAimOFF();
		this._SetTagTargetAimOFF();
		TargetAimManager.StopAll();
		NIKU_ENUMS.BTL_TEAM myClientTeam = GetMyClientTeam();
		bool isMyTeamPhase = false;
		// True only when the acting character belongs to the local client's team; only then are
		// the friendly info panels switched off in the loop below.
		if (myClientTeam == GetCharaTeam(this.G_Ring.G_PhaseID))
		{
			isMyTeamPhase = true;
		}
		this.G_AbilityRecoveryNum = (shielded_int)0;
		bool needsFacecopyLoad = false;
		for (int i = 0; i < 8; i++)
		{
			this.G_Ring.ChrList[i].setMoveSpd(0.0);
			this.G_ChrBall[i].BottomFireOFF();
			this.G_ChrBall[i].ClrSpActiveEffect();
			this.G_ChrLife[i].SetClearDamageAnime();
			this.G_Ring.ChrList[i].clrStatusFlag(16384UL);
			this.G_Ring.ChrList[i].clrStatusFlag(64UL);
			this.G_Ring.ChrList[i].clrStatusFlag(262144UL);
			this.G_Ring.ChrList[i].clrStatusFlag(68719476736UL);
			this.G_Ring.ChrList[i].clrStatusFlag(137438953472UL);
			// SetCharaPat is called only for characters not already in WAIT.
			if (this.G_Ring.ChrList[i].getDispPat() != NIKU_ENUMS.DISPPAT.WAIT)
			{
				SetCharaPat(i, NIKU_ENUMS.DISPPAT.WAIT);
			}
			if (this.G_Ring.ChrList[i].isInSkill)
			{
				this.G_Ring.ChrList[i].clrStatusFlag(4UL);
				this.G_ChrBall[i].BackFireOFF();
				int infoId = GetCHR2INFO(i);
				// GetCHR2INFO returns -1 for a character with no info panel; the guard keeps -1
				// from being used as an index into G_ChrInfo.
				if (infoId != -1)
				{
					this.G_ChrInfo[infoId].SetSkillDispOFF();
				}
				this.G_ChrBall[i].ClrSpActiveEffect();
				Debug.LogError("chrid=" + i);
				Debug.LogError("GetSpSetting().isResetCanUseSpecial=" + this.GetSpSetting().isResetCanUseSpecial);
				if (this.GetSpSetting().isResetCanUseSpecial)
				{
					this.G_Ring.ChrList[i].clrSpecialBall();
					this.G_Ring.ChrList[i].clrKKDBall();
					this.G_ChrBall[i].ClrSpKkdAuraEffect();
					// A character whose additional weak state is fading out keeps its weak flag
					// and weak display here.
					if (!this.G_Ring.ChrList[i].G_AdditionalWeakFadingOut)
					{
						this.G_Ring.ChrList[i].clrStatusFlag(2097152UL);
						this.G_ChrBall[i].SetWeakOFF();
					}
					// The call sits on the left of || so it still runs for every slot once the
					// flag is already true. The flag collects results across slots so that
					// StartFacecopyEffectLoad is started at most once per reset.
					needsFacecopyLoad = (this._ClearFacecopyIfNeeded(i) || needsFacecopyLoad);
				}
			}
			if (isMyTeamPhase && myClientTeam == GetCharaTeam(i))
			{
				int friendInfoId = GetCHR2INFO(i);
				this.G_ChrInfo[friendInfoId].SetPanelTurnEffectOFF();
				this.G_ChrInfo[friendInfoId].SetSkillBlightOFF();
			}
		}
		if (needsFacecopyLoad)
		{
			base.StartCoroutine(this.StartFacecopyEffectLoad());
		}
	}

	/// <summary>
	/// Turn-start coroutine. The acting character is chosen first, then darkness, gimmick and ball
	/// animations play, then the counters advance and per-turn targeting state resets. Control ends
	/// by handing the turn to Turn.Instance or StartPlayerTurn. Each yield on a started coroutine
	/// waits for it to finish, so the steps run strictly in sequence.
	/// </summary>
	private IEnumerator _TurnInitCoroutinePvP()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// G_TurnNum still holds the previous count here and is only incremented further down. On
		// the first turn this call therefore receives 0 and picks the opening side.
		this._UpdateActIDPvP((int)this.G_TurnNum);
		yield return base.StartCoroutine(DarknessPanel.instance.ChangeTargetIfNeeded(this.G_Ring.G_RingType));
		yield return base.StartCoroutine(DarknessPanel.instance.ShowIfNeeded(this.G_Ring.G_RingType));
		yield return base.StartCoroutine(this.TurnStartYogaPoseIfNeededCo(this.G_Ring.G_PhaseID));
		yield return base.StartCoroutine(this.TurnStartElectricCurrentUndergroundReserveIfNeededCo(this.G_Ring.G_PhaseID));
		yield return base.StartCoroutine(this.ChkPvPKKDStart());
		FootCircleAllDispON();
		yield return base.StartCoroutine(StageObject.Instance.SetSpeedAttackCntAnimation((int)this.G_TurnNum));
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return base.StartCoroutine(this._PhaseTurnStartGimmick(false));
		this.G_TurnNum++;
		this.G_RoundTurnNum++;
		this.SortFlag = true;
		this.G_FinishHold = PVPSectionData.FinishHoldBonus.None;
		// SetGimicAct returns true when a gimmick acts on this round turn; the coroutine then
		// polls each fixed update until the gimmick reports ready.
		if (RingGimicPvP.Instance.SetGimicAct((int)this.G_RoundTurnNum))
		{
			while (!RingGimicPvP.Instance.ChkGimicReady())
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}
		// Collects the slots that hold a special ball but lack the status flag tested here, and
		// sets that flag immediately so each slot is collected only once. tmpidcnt says how many
		// entries of the eight-slot array are valid. For example, if slots 1 and 6 qualify,
		// StartBallIN receives {1,6,0,...} with a count of 2, and the loop waits until RingMeat
		// reports END.
		int tmpidcnt = 0;
		int[] tmpidlist = new int[8];
		for (int ii = 0; ii < 8; ii++)
		{
			if (this.G_Ring.ChrList[ii].chkSpecialBall() && !this.G_Ring.ChrList[ii].chkStatusFlag(67108864UL))
			{
				this.G_Ring.ChrList[ii].setStatusFlag(67108864UL);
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
		// Per-turn hit bookkeeping is reset for all eight slots. Any holder of a special or KKD
		// ball gets the weak flag and the weak display.
		for (int ii = 0; ii < 8; ii++)
		{
			this.G_Ring.ChrList[ii].ClrWeakHitCnt();
			this.G_Ring.ChrList[ii].ClrStealChrID();
			this.G_Ring.ChrList[ii].UpdateWeakID();
			if (this.G_Ring.ChrList[ii].chkSpecialBall() || this.G_Ring.ChrList[ii].chkKKDBall())
			{
				this.G_Ring.ChrList[ii].setStatusFlag(2097152UL);
				this.G_ChrBall[ii].SetWeakON();
			}
		}
		// Turn UI for the local team: cursor, link blight and a reset KKDSuccessFlag, plus icon
		// blight when the acting character holds a ball. The serif count is cleared only on the
		// local player's own turn. Enemy turns just hide the cursor.
		if (this.G_Ring.ChrList[this.G_Ring.G_PhaseID].getTeam() == GetMyClientTeam())
		{
			if (this.K_IsMyTurn)
			{
				Beltelio.Singleton<BattleSerifEffectManager>.Instance.ClearSerifCountIfNeeded();
			}
			SetTurnCursorOn(this.G_Ring.G_PhaseID, this.K_IsPvpMode, this.K_IsMyTurn);
			this._SetupLinkBlight(true);
			this.KKDSuccessFlag = false;
			if (this.G_Ring.ChrList[this.G_Ring.G_PhaseID].chkSpecialBall() || this.G_Ring.ChrList[this.G_Ring.G_PhaseID].chkKKDBall())
			{
				int infoid = GetCHR2INFO(this.G_Ring.G_PhaseID);
				SetIconBlightON(infoid);
			}
		}
		else
		{
			SetTurnCursorOff();
		}
		if (this.ChkKizunaBoxEntryBondPvP())
		{
			yield return base.StartCoroutine(this.SetKizunaBoxPvP());
		}
		// A drop turn from stage data adds one to G_SpecialBallCnt. The loop then drains the whole
		// count, ringing in one skill item per unit and leaving it at zero. With 1 pending plus a
		// drop turn, two items enter.
		if (StageDataManager.Instance.GetPvPHdDropTurn((int)this.G_TurnNum))
		{
			this.G_SpecialBallCnt++;
		}
		while (this.G_SpecialBallCnt > 0)
		{
			this.G_SkillItem.RingInSkillItem(false, 12345f, 12345f);
			this.G_SpecialBallCnt--;
		}
		// CheckItemEntry returns -1 when no item is due to enter this turn.
		int _item_num = this.G_Item.CheckItemEntry();
		if (_item_num != -1)
		{
			this.G_Item.RingInItem(_item_num, false, false);
		}
		this.G_Item.TurnInit();
		if (this.K_IsMultiplayerMode)
		{
			this.K_WasTurnTimeout = false;
		}
		InputManager.ReqSmash();
		// Vibration, when enabled in the section data, and the sound effect happen only on the
		// local player's own PvP turn.
		if (this.K_IsPvpMode && this.K_IsMyTurn)
		{
			if (SectionDataManager.instance.battleSectionData.coopVibrationEnable)
			{
				Handheld.Vibrate();
			}
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_135, 1f);
		}
		// The target and user IDs go back to -1, which later checks such as
		// _chkSingleSkillTargetLockON treat as "none". G_TagChrCnt returns to 1, so
		// _PhaseSklReturn checks only the acting character unless a tag raises it.
		this._InitArrow();
		this.G_SklHitID = -1;
		this.G_SklHitIDSub = -1;
		this.G_SklUseID = -1;
		this.G_TagRunID = -1;
		this.G_TagChrCnt = 1;
		RingAna.TotalDamage = 0;
		RingAna.MaxHit = 0;
		RingAna.G_NakanoDispF = false;
		RingAna.G_NakanoOnceF = false;
		HitManager.Reset();
		this._SerchTargetSingleID();
		yield return base.StartCoroutine(this.TurnInitAssetBundleManager());
		yield return YieldInstructionCache.WaitForFixedUpdate;
		RingRope.Instance.syncRope();
		this._UpdateActDispPvP();
		RingCashManager.SetupCashDataRope();
		// Rope, pyramid, invisibility and gankyou updates are skipped on the first round turn. The
		// four rope coroutines are all started before any is awaited, so they run together, and
		// the waits end once all four are done.
		if ((int)this.G_RoundTurnNum != 1)
		{
			Coroutine cr = base.StartCoroutine(RingRope.Instance.ChangeTopRopeEffect());
			Coroutine cr2 = base.StartCoroutine(RingRope.Instance.ChangeBottomRopeEffect());
			Coroutine cr3 = base.StartCoroutine(RingRope.Instance.ChangeLeftRopeEffect());
			Coroutine cr4 = base.StartCoroutine(RingRope.Instance.ChangeRightRopeEffect());
			yield return cr;
			yield return cr2;
			yield return cr3;
			yield return cr4;
			yield return YieldInstructionCache.WaitForFixedUpdate;
			yield return base.StartCoroutine(this._DispPyramidPowerEffect());
			yield return this._RemoveInvisibilityTemporarily();
			yield return base.StartCoroutine(this.UpdateGankyouWithAnimIfNeeded());
		}
		yield return base.StartCoroutine(this.UpdateMadnessMaskIfNeeded());
		yield return base.StartCoroutine(this._StartDamageAttackUp(this.G_Ring.G_PhaseID));
		yield return base.StartCoroutine(this.StartGigantificationEffect(this.G_Ring.G_PhaseID));
		yield return this._TurnStartPlayerGimmickProcess();
		// Hands the turn off. A local-team character on round turn 1 goes through StartPlayerTurn.
		// Later turns use COOP_PLAYER when it is PvP but not this client's turn, and PLAYER
		// otherwise. Other teams get ENEMY.
		NIKU_ENUMS.BTL_TEAM myteamid = GetMyClientTeam();
		if (this.G_Ring.ChrList[this.G_Ring.G_PhaseID].getTeam() == myteamid)
		{
			if ((int)this.G_RoundTurnNum != 1)
			{
				if (this.K_IsPvpMode && !this.K_IsMyTurn)
				{
					Turn.Instance.StartTurn(Turn.TURN_SIDE_CHECK.COOP_PLAYER);
				}
				else
				{
					Turn.Instance.StartTurn(Turn.TURN_SIDE_CHECK.PLAYER);
				}
			}
			else
			{
				this.StartPlayerTurn();
			}
			this.G_HeroDetailActionFlag = true;
		}
		else
		{
			Turn.Instance.StartTurn(Turn.TURN_SIDE_CHECK.ENEMY);
		}
		yield break;
	}

	/// <summary>
	/// Chooses the acting slot. On turn 0, team A first gives G_PhaseID 0 on side 0. Otherwise the
	/// player cursor is set to -1, so its first advance yields 0, and the enemy cursor is set to 4.
	/// On later turns all action counts update and the side flips. The cursor of the side that did
	/// not act advances and wraps: enemy 7→8 becomes 4, player 3→4 becomes 0.
	/// </summary>
	private void _UpdateActIDPvP(int _turnno)
	{
		if (_turnno == 0)
		{
			if (this.G_Ring.CheckIsTeamAFirst())
			{
				this.G_Ring.G_PhaseSavePCID = 0;
				this.G_Ring.G_PhaseID = this.G_Ring.G_PhaseSavePCID;
				this.G_Ring.SetAtkSide(0);
			}
			else
			{
				this.G_Ring.G_PhaseSavePCID = -1;
				this.G_Ring.G_PhaseSaveENID = 4;
				this.G_Ring.G_PhaseID = this.G_Ring.G_PhaseSaveENID;
				this.G_Ring.SetAtkSide(1);
			}
		}
		else
		{
			for (int i = 0; i < 8; i++)
			{
				this.G_Ring.ChrList[i].updateActCnt();
			}
			if (this.G_Ring.GetAtkSide() == 0)
			{
				RingStatus ring = this.G_Ring;
				int enemyPhaseId = ring.G_PhaseSaveENID;
				ring.G_PhaseSaveENID = enemyPhaseId + 1;
				if (this.G_Ring.G_PhaseSaveENID >= 8)
				{
					this.G_Ring.G_PhaseSaveENID = 4;
				}
				this.G_Ring.G_PhaseID = this.G_Ring.G_PhaseSaveENID;
				this.G_Ring.SetAtkSide(1);
			}
			else
			{
				RingStatus ring2 = this.G_Ring;
				int playerPhaseId = ring2.G_PhaseSavePCID;
				ring2.G_PhaseSavePCID = playerPhaseId + 1;
				if (this.G_Ring.G_PhaseSavePCID >= 4)
				{
					this.G_Ring.G_PhaseSavePCID = 0;
				}
				this.G_Ring.G_PhaseID = this.G_Ring.G_PhaseSavePCID;
				this.G_Ring.SetAtkSide(0);
			}
		}
	}

	/// <summary>
	/// Refreshes turn displays. If the acting character belongs to this client's player, its
	/// panel's turn effect is turned on; otherwise every friendly panel's turn effect and skill
	/// blight are turned off. The second loop walks 20 ChrList entries and skips unused, dead and
	/// departed characters. Each remaining character updates either its own info panel or its life
	/// gauge's attack count, then re-shows armor, evasion, stop, initial-attack and counter
	/// effects.
	/// </summary>
	private void _UpdateActDispPvP()
	{
		int infoId = 0;
		if (ChkMyClientPlayer(this.G_Ring.G_PhaseID))
		{
			infoId = GetCHR2INFO(this.G_Ring.G_PhaseID);
			this.G_ChrInfo[infoId].SetPanelTurnEffectOn();
		}
		else
		{
			NIKU_ENUMS.BTL_TEAM myClientTeam = GetMyClientTeam();
			for (int i = 0; i < 8; i++)
			{
				if (myClientTeam == GetCharaTeam(i))
				{
					int friendInfoId = GetCHR2INFO(i);
					this.G_ChrInfo[friendInfoId].SetPanelTurnEffectOFF();
					this.G_ChrInfo[friendInfoId].SetSkillBlightOFF();
				}
			}
		}
		for (int j = 0; j < 20; j++)
		{
			if (this.G_Ring.ChrList[j].chkUseChara() && !this.G_Ring.ChrList[j].chkDeadChara(false))
			{
				if (!this.G_Ring.ChrList[j].chkLeaveChara())
				{
					if (ChkMyClientPlayer(j))
					{
						infoId = GetCHR2INFO(j);
						this.G_ChrInfo[infoId].SetChrDisp(this.G_Ring.ChrList[j].getSkillCnt(false), true, ChkCharaStop(j));
					}
					else
					{
						this.G_ChrLife[j].SetAtkctValue(this.G_Ring.ChrList[j].getSkillCnt(false), true);
					}
					if (this.G_Ring.ChrList[j].getArmor() > 0)
					{
						this.ControlArmorEffect(j);
					}
					if (this.G_Ring.ChrList[j].ChkEvasionLimit())
					{
						this.ControlEvasionEffect(j);
					}
					if (this.G_Ring.ChrList[j].isStopAbility)
					{
						this.ControlStopAbilityEffect(j);
					}
					if (this.G_Ring.ChrList[j].ChkInitialAttackBuffLimit())
					{
						// The second argument is true only on the first round turn.
						this.ControlInitialAttackBuffEffect(j, (int)this.G_RoundTurnNum == 1);
					}
					if (StageDataManager.Instance.CheckAbilityCounterWithFixedDisplay(this.G_Ring.ChrList[j]))
					{
						this.ControlCounterAbilityEffect(j);
					}
				}
			}
		}
	}

	/// <summary>
	/// Win coroutine for the local team. The time-up sequence plays only when both life values are
	/// still above zero and the turn limit has been reached. The opposing side is then forced into
	/// its dead state, winning-team knockouts are cleared, music changes, and the KO and win phases
	/// are each polled to completion. The coroutine finally sets G_FightSts to CLEAR.
	/// </summary>
	private IEnumerator _WinCoroutinePvP()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return base.StartCoroutine(DarknessPanel.instance.HideIfNeeded(this.G_Ring.G_RingType));
		this.ClearFacecopyIfNeeded();
		this.K_PvpSession.FinishBattle();
		if ((int)global::RingStatus.GetLifeValPvPEN() > 0 && (int)global::RingStatus.GetLifeVal() > 0 && StageDataManager.Instance.GetLimitTurn((int)this.G_TurnNum) <= 0)
		{
			while (!this._StartTimeUp())
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			while (!this._WaitTimeUpEnd())
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}
		// A last-hit ID outside 0–7 is replaced by the first slot of the local team: 0 for TEAM_A,
		// 4 otherwise.
		if (global::RingStatus.Instance.G_LastHitID <= -1 || global::RingStatus.Instance.G_LastHitID >= 8)
		{
			if (GetMyClientTeam() == NIKU_ENUMS.BTL_TEAM.TEAM_A)
			{
				this.G_Ring.G_LastHitID = 0;
			}
			else
			{
				this.G_Ring.G_LastHitID = 4;
			}
		}
		while (HitStop.Instance.GetHitStopSts() == NIKU_ENUMS.HITTYPE.BOSS)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		this._ClearAllBuffPVP();
		// The local client's team is treated as the winner; every other character not already dead
		// or dying is sent into SetPCDead.
		NIKU_ENUMS.BTL_TEAM tmpwinteam = GetMyClientTeam();
		for (int ii = 0; ii < 8; ii++)
		{
			if (GetCharaTeam(ii) != tmpwinteam && !this.G_ChrBall[ii].G_DeadEffectFlg && !this.G_Ring.ChrList[ii].IsConsideredDead)
			{
				this.G_ChrBall[ii].SetPCDead();
			}
		}
		bool deadchk_f = false;
		// Polls once per fixed update until no opposing character that is still not considered
		// dead lacks the CONF_PCDEAD state, so the death animations settle before the win phases.
		for (;;)
		{
			deadchk_f = false;
			for (int ii = 0; ii < 8; ii++)
			{
				if (GetCharaTeam(ii) != tmpwinteam && this.G_ChrBall[ii].GetConf() != ChrBall.CONF_STS.CONF_PCDEAD && !this.G_Ring.ChrList[ii].IsConsideredDead)
				{
					deadchk_f = true;
					break;
				}
			}
			if (!deadchk_f)
			{
				break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		for (int ix = 0; ix < 8; ix++)
		{
			if (GetCharaTeam(ix) == tmpwinteam)
			{
				this.G_Ring.ChrList[ix].ClearKnockedOut();
			}
		}
		if (SeqBattle.isNotPvpMode)
		{
			Beltelio.Singleton<SoundManagerUI>.Instance.PlayBGM(BgmId.BGM_10, SoundManagerUI.CrossFadeTypes.StopWhilePlay, 0.5f, 0f);
		}
		else
		{
			Beltelio.Singleton<SoundManagerUI>.Instance.PlayBGM(BgmId.BGM_29, SoundManagerUI.CrossFadeTypes.CrossFade, 0.5f, 0f);
		}
		while (!this._WaitKOEnd())
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		while (!this._StartWin())
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		while (!this._WaitWinEnd())
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		this.G_FightSts = SeqBattle.FIGHT_STS.CLEAR;
		yield break;
	}

	/// <summary>
	/// Strips every status, special, aura, weak and active effect from all eight slots and hides
	/// the foot circles. The win coroutine calls it before the KO sequence.
	/// </summary>
	private void _ClearAllBuffPVP()
	{
		for (int i = 0; i < 8; i++)
		{
			this.G_ChrBall[i].ClrBatStatusEffectAll();
			this.G_ChrBall[i].ClearAllSpecialStatus();
			this.G_ChrBall[i].ClrSpKkdAuraEffect();
			this.G_ChrBall[i].SetWeakOFF();
			this.G_ChrBall[i].ClrSpActiveEffect();
		}
		FootCircleAllDispOFF();
	}

	/// <summary>
	/// The input wrappers forward to the SpSetting for G_SkillType1 (single) or G_SkillType2 (tag).
	/// Each call looks the setting up again, so a change of skill type takes effect on the next
	/// call.
	/// </summary>
	private void _inputSingleSkillExecBranch()
	{
		SpSetting spSetting = SpClasses.GetSpSetting(this.G_SkillType1);
		spSetting.InputSkillExecBranch();
	}

	private void _inputSingleSkillArrow(bool first_flg)
	{
		SpSetting spSetting = SpClasses.GetSpSetting(this.G_SkillType1);
		spSetting.InputSkillArrow(first_flg);
	}

	private void _inputTagSkillExecBranch()
	{
		SpSetting spSetting = SpClasses.GetSpSetting(this.G_SkillType2);
		spSetting.InputSkillExecBranch();
	}

	private void _inputtagSkillArrow(bool first_flg)
	{
		SpSetting spSetting = SpClasses.GetSpSetting(this.G_SkillType2);
		spSetting.InputSkillArrow(first_flg);
	}

	/// <summary>
	/// Single-skill execution. If the hit target has an evasion ability that fires, the method
	/// returns without calling SkillExecBranch, and the evasion coroutine ends the turn instead.
	/// Otherwise an ally who can act and has duty of justice invoked takes over through
	/// AbilityDutyOfJusticeCo, which runs SkillExecBranch later. With neither, the skill executes
	/// now. G_SklHitID must be a valid index here.
	/// </summary>
	private void _singleSkillExecBranch()
	{
		SpSetting spSetting = SpClasses.GetSpSetting(this.G_SkillType1);
		ChrStatus chrStatus = global::RingStatus.Instance.ChrList[this.G_SklHitID];
		if (spSetting.isReturnToHitTargetOnDelay)
		{
			chrStatus.ClearGankyouIfNeeded();
		}
		ChrStatus justiceOfDutyInvokedChrStatus = this.GetJusticeOfDutyInvokedChrStatus();
		if (this.IsSpecialEvasionInvoked(chrStatus, spSetting))
		{
			return;
		}
		if (justiceOfDutyInvokedChrStatus != null && !this.ChkActionDisabledStatus(justiceOfDutyInvokedChrStatus.chrid) && spSetting.isReturnToHitTargetOnDelay)
		{
			base.StartCoroutine(this.AbilityDutyOfJusticeCo(spSetting, justiceOfDutyInvokedChrStatus, chrStatus));
		}
		else
		{
			spSetting.SkillExecBranch();
		}
	}

	/// <summary>
	/// Returns the first entry in ChrList order that is not the hit target, is on the target's
	/// team, is not excluded as a non-target, and has duty of justice both available and invoked.
	/// It returns null when none qualifies.
	/// </summary>
	public ChrStatus GetJusticeOfDutyInvokedChrStatus()
	{
		ChrStatus result = null;
		foreach (ChrStatus chrStatus in this.G_Ring.ChrList)
		{
			if (chrStatus.chrid != this.G_SklHitID && ChkTeamFriend(this.G_SklHitID, chrStatus.chrid) && !this._ChkNonTargetChara(chrStatus, false))
			{
				if (chrStatus.CanServeJustice && chrStatus.IsDutyOfJusticeInvoked())
				{
					result = chrStatus;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Evasion requires that the target is not action-disabled and that the skill returns to the
	/// target on delay. The four abilities are checked in a fixed order, and only the first one
	/// invoked starts its coroutine.
	/// </summary>
	private bool IsSpecialEvasionInvoked(ChrStatus hitStatus, SpSetting spSetting)
	{
		bool result = false;
		if (!this.ChkActionDisabledStatus(hitStatus.chrid) && spSetting.isReturnToHitTargetOnDelay)
		{
			if (hitStatus.IsNekoJarashiInvoked())
			{
				this.StartCoroutine(this.AbilityNekoJarashiCo());
				result = true;
			}
			else if (hitStatus.IsSnakeBodyInvoked())
			{
				this.StartCoroutine(this.AbilitySnakeBodyCo());
				result = true;
			}
			else if (hitStatus.IsNeckPumpUpInvoked())
			{
				this.StartCoroutine(this.AbilityNeckPumpUpCo());
				result = true;
			}
			else if (hitStatus.IsYakouchuuInvoked())
			{
				this.StartCoroutine(this.AbilityYakouchuuCo());
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Each evasion coroutine follows one pattern. It hides the target's jump effect and enemy life
	/// gauge, plays the ability motion and restores both. It then records a zero-damage LAST hit on
	/// the target from the acting character, zooms out and moves the phase to TURNEND.
	/// </summary>
	private IEnumerator AbilityNekoJarashiCo()
	{
		ChrStatus hitStatus = global::RingStatus.Instance.ChrList[this.G_SklHitID];
		this._DispSpChrEffectJump(false, new int[]
		{
			hitStatus.chrid
		});
		hitStatus.HideLifeGaugeIfMyClientEnemy();
		yield return base.StartCoroutine(hitStatus.chrBall.AbilityNekoJarashiMotion());
		this._DispSpChrEffectJump(true, new int[]
		{
			hitStatus.chrid
		});
		hitStatus.ShowLifeGaugeIfMyClientEnemy();
		this.ACTUAL_SP_UpdateDmage(hitStatus.chrid, this.G_Ring.G_PhaseID, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		yield return RingCamera.Instance.zoomOutCoroutine(0.25f);
		this.SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
		yield break;
	}

	private IEnumerator AbilitySnakeBodyCo()
	{
		ChrStatus hitStatus = global::RingStatus.Instance.ChrList[this.G_SklHitID];
		this._DispSpChrEffectJump(false, new int[]
		{
			hitStatus.chrid
		});
		hitStatus.HideLifeGaugeIfMyClientEnemy();
		yield return base.StartCoroutine(hitStatus.chrBall.AbilitySnakeBodyMotion());
		this._DispSpChrEffectJump(true, new int[]
		{
			hitStatus.chrid
		});
		hitStatus.ShowLifeGaugeIfMyClientEnemy();
		this.ACTUAL_SP_UpdateDmage(hitStatus.chrid, this.G_Ring.G_PhaseID, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		yield return RingCamera.Instance.zoomOutCoroutine(0.25f);
		this.SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
		yield break;
	}

	/// <summary>
	/// Unlike the first two, this and the next coroutine zoom out and stop all aim markers before
	/// the motion, then zoom out again afterward.
	/// </summary>
	private IEnumerator AbilityNeckPumpUpCo()
	{
		ChrStatus hitStatus = global::RingStatus.Instance.ChrList[this.G_SklHitID];
		this._DispSpChrEffectJump(false, new int[]
		{
			hitStatus.chrid
		});
		hitStatus.HideLifeGaugeIfMyClientEnemy();
		yield return RingCamera.Instance.zoomOutCoroutine(0.25f);
		TargetAimManager.StopAll();
		yield return base.StartCoroutine(hitStatus.chrBall.AbilityNeckPumpUpMotion());
		this._DispSpChrEffectJump(true, new int[]
		{
			hitStatus.chrid
		});
		hitStatus.ShowLifeGaugeIfMyClientEnemy();
		this.ACTUAL_SP_UpdateDmage(hitStatus.chrid, this.G_Ring.G_PhaseID, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		yield return RingCamera.Instance.zoomOutCoroutine(0.25f);
		this.SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
		yield break;
	}

	private IEnumerator AbilityYakouchuuCo()
	{
		ChrStatus hitStatus = global::RingStatus.Instance.ChrList[this.G_SklHitID];
		this._DispSpChrEffectJump(false, new int[]
		{
			hitStatus.chrid
		});
		hitStatus.HideLifeGaugeIfMyClientEnemy();
		yield return RingCamera.Instance.zoomOutCoroutine(0.25f);
		TargetAimManager.StopAll();
		yield return base.StartCoroutine(hitStatus.chrBall.AbilityYakouchuuMotion());
		this._DispSpChrEffectJump(true, new int[]
		{
			hitStatus.chrid
		});
		hitStatus.ShowLifeGaugeIfMyClientEnemy();
		this.ACTUAL_SP_UpdateDmage(hitStatus.chrid, this.G_Ring.G_PhaseID, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		yield return RingCamera.Instance.zoomOutCoroutine(0.25f);
		this.SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
		yield break;
	}

	/// <summary>
	/// Waits one fixed update plus 0.4 seconds and plays the defender's motion toward the protected
	/// target. It then points G_SklHitID at the defender before ServeJustice and SkillExecBranch,
	/// so the skill resolves against the defender instead of the original target.
	/// </summary>
	private IEnumerator AbilityDutyOfJusticeCo(SpSetting spSetting, ChrStatus justiceDuty, ChrStatus protectedTarget)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return this.WaitForFixedSeconds(0.4f);
		yield return justiceDuty.chrBall.AbilityDutyOfJusticeMotion(protectedTarget);
		this.G_SklHitID = justiceDuty.chrid;
		justiceDuty.ServeJustice();
		yield return RingCamera.Instance.zoomOutCoroutine(0.25f);
		yield return this.WaitForFixedSeconds(0.3f);
		spSetting.SkillExecBranch();
		yield break;
	}

	private shielded_int _GetSingleSkillHitNum()
	{
		SpSetting spSetting = SpClasses.GetSpSetting(this.G_SkillType1);
		return (shielded_int)spSetting.GetSkillHitNum();
	}

	/// <summary>
	/// Decision defers to the geometric _ChkHitWeak test, True always hits the weak point, and any
	/// other value never does. _CheckTagSkillHitWeak applies the same rule to the tag skill's
	/// setting.
	/// </summary>
	private bool _CheckSingleSkillHitWeak(int _chkid, Vector2 _mypos, float _mysize)
	{
		SpSetting spSetting = SpClasses.GetSpSetting(this.G_SkillType1);
		if (spSetting.GetSkillBossWeakHit() == SpSetting.BossWeakHit.Decision)
		{
			return SeqBattle.G_instance._ChkHitWeak(_chkid, _mypos, _mysize);
		}
		if (spSetting.GetSkillBossWeakHit() == SpSetting.BossWeakHit.True)
		{
			return true;
		}
		return false;
	}

	private NIKU_ENUMS.BOSS_KO_TYPE _GetSingleSkillBossKoType()
	{
		SpSetting spSetting = SpClasses.GetSpSetting(this.G_SkillType1);
		return spSetting.GetBossKoType();
	}

	private bool _GetSingleSkillDelay()
	{
		SpSetting spSetting = SpClasses.GetSpSetting(this.G_SkillType1);
		return spSetting.GetDelayFlg();
	}

	private bool _GetSingleSkillCombo()
	{
		SpSetting spSetting = SpClasses.GetSpSetting(this.G_SkillType1);
		return spSetting.GetComboFlg();
	}

	private NIKU_ENUMS.SKLCUTTM _GetSingleSkillCutinTiming()
	{
		SpSetting spSetting = SpClasses.GetSpSetting(this.G_SkillType1);
		return spSetting.GetCutinTM();
	}

	private NIKU_ENUMS.SKLTARGET _GetSingleSkillTargetType()
	{
		SpSetting spSetting = SpClasses.GetSpSetting(this.G_SkillType1);
		return spSetting.GetTargetType();
	}

	/// <summary>
	/// Only TARGET1 skills need a locked target; the check fails while G_SklHitID is still the -1
	/// set at turn start. Every other target type passes.
	/// </summary>
	private bool _chkSingleSkillTargetLockON()
	{
		bool result = true;
		if (this._GetSingleSkillTargetType() == NIKU_ENUMS.SKLTARGET.TARGET1 && this.G_SklHitID == -1)
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Whether to clear gankyou on the target is decided from the single skill's setting, while
	/// execution uses the tag skill's setting. No evasion or duty-of-justice check runs on this
	/// path.
	/// </summary>
	private void _tagSkillExecBranch()
	{
		SpSetting spSetting = SpClasses.GetSpSetting(this.G_SkillType1);
		ChrStatus chrStatus = global::RingStatus.Instance.ChrList[this.G_SklHitID];
		if (spSetting.isReturnToHitTargetOnDelay)
		{
			chrStatus.ClearGankyouIfNeeded();
		}
		SpSetting spSetting2 = SpClasses.GetSpSetting(this.G_SkillType2);
		spSetting2.SkillExecBranch();
	}

	private shielded_int _GetTagSkillHitNum()
	{
		SpSetting spSetting = SpClasses.GetSpSetting(this.G_SkillType2);
		return (shielded_int)spSetting.GetSkillHitNum();
	}

	private bool _CheckTagSkillHitWeak(int _chkid, Vector2 _mypos, float _mysize)
	{
		SpSetting spSetting = SpClasses.GetSpSetting(this.G_SkillType2);
		if (spSetting.GetSkillBossWeakHit() == SpSetting.BossWeakHit.Decision)
		{
			return SeqBattle.G_instance._ChkHitWeak(_chkid, _mypos, _mysize);
		}
		if (spSetting.GetSkillBossWeakHit() == SpSetting.BossWeakHit.True)
		{
			return true;
		}
		return false;
	}

	private NIKU_ENUMS.BOSS_KO_TYPE _GetTagSkillBossKoType()
	{
		SpSetting spSetting = SpClasses.GetSpSetting(this.G_SkillType2);
		return spSetting.GetBossKoType();
	}

	private bool _GetTagSkillDelay()
	{
		SpSetting spSetting = SpClasses.GetSpSetting(this.G_SkillType2);
		return spSetting.GetDelayFlg();
	}

	private bool _GetTagSkillCombo()
	{
		SpSetting spSetting = SpClasses.GetSpSetting(this.G_SkillType2);
		return spSetting.GetComboFlg();
	}

	private NIKU_ENUMS.SKLCUTTM _GetTagSkillCutinTiming()
	{
		SpSetting spSetting = SpClasses.GetSpSetting(this.G_SkillType2);
		return spSetting.GetCutinTM();
	}

	private NIKU_ENUMS.SKLTARGET _GetTagSkillTargetType()
	{
		SpSetting spSetting = SpClasses.GetSpSetting(this.G_SkillType2);
		return spSetting.GetTargetType();
	}

	/// <summary>
	/// TARGET2 needs both the main and sub hit IDs set, and TARGET1 only the main one; every other
	/// type passes.
	/// </summary>
	private bool _chkTagSkillTargetLockON()
	{
		bool result = true;
		NIKU_ENUMS.SKLTARGET skllocktgt = this._GetTagSkillTargetType();
		if (skllocktgt == NIKU_ENUMS.SKLTARGET.TARGET2)
		{
			if (this.G_SklHitID == -1 || this.G_SklHitIDSub == -1)
			{
				result = false;
			}
		}
		else if (skllocktgt == NIKU_ENUMS.SKLTARGET.TARGET1 && this.G_SklHitID == -1)
		{
			result = false;
		}
		return result;
	}

	private int _GetTagTargetCnt()
	{
		SpSetting spSetting = SpClasses.GetSpSetting(this.G_SkillType2);
		return spSetting.GetTargetCnt();
	}

	/// <summary>
	/// Records the acting slot as the skill user. Skills that return to the hit target on delay
	/// start 1-versus-1 SP mode, zoom onto both characters and begin a return jump, then enter
	/// SKLRETURN. A single LegLariat jumps in mode 1 sized by the target's sizeH; all other cases
	/// use mode 0 with 24. Skills without the return go straight to SKLEXEC.
	/// </summary>
	private void _PhaseSklReturnStart()
	{
		this.G_SklUseID = this.G_Ring.G_PhaseID;
		if (this.GetSpSetting().isReturnToHitTargetOnDelay)
		{
			StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);
			RingCamera.ZoomINCHR(this.G_SklHitID, this.G_SklUseID, 0.25f, null);
			if (!this.G_SkillTagFlag)
			{
				if (this.G_SkillType1 == Niku.Models.Data.SpecialData.Type.LegLariat)
				{
					this.G_ChrBall[this.G_Ring.G_PhaseID].SetReturnJump(this.G_SklHitID, 1, this.G_Ring.ChrList[this.G_SklHitID].sizeH);
				}
				else
				{
					this.G_ChrBall[this.G_Ring.G_PhaseID].SetReturnJump(this.G_SklHitID, 0, 24f);
				}
			}
			else
			{
				this.G_ChrBall[this.G_Ring.G_PhaseID].SetReturnJump(this.G_SklHitID, 0, 24f);
			}
			this.SetPhaseSts(SeqBattle.PHASE_STS.SKLRETURN);
		}
		else
		{
			this.SetPhaseSts(SeqBattle.PHASE_STS.SKLEXEC);
		}
	}

	/// <summary>
	/// Polling step for SKLRETURN. Index 0 is the acting character and later indices use
	/// G_TagRunID, and all of them must report CONF_READY. Once they do, movement stops for all 20
	/// ChrList entries and the phase advances to SKLEXEC; until then the phase is left unchanged.
	/// </summary>
	private void _PhaseSklReturn()
	{
		bool allReady = true;
		for (int i = 0; i < this.G_TagChrCnt; i++)
		{
			int id;
			if (i == 0)
			{
				id = this.G_Ring.G_PhaseID;
			}
			else
			{
				id = this.G_TagRunID;
			}
			if (this.G_ChrBall[id].GetConf() != ChrBall.CONF_STS.CONF_READY)
			{
				allReady = false;
			}
		}
		if (allReady)
		{
			for (int j = 0; j < 20; j++)
			{
				this.G_Ring.ChrList[j].setMoveSpd(0.0);
			}
			this.SetPhaseSts(SeqBattle.PHASE_STS.SKLEXEC);
		}
	}
}
