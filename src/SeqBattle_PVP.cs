/*
 * Drives the player-versus-player parts of the battle sequence. It restores the ring's visuals
 * after a resync, lights skill panels and link highlights, plays both teams' ring-in jumps, and
 * runs the KKD, kizuna box, skill-ball steal, time-up, draw and KO sequences. All of it reads and
 * writes the shared G_Ring.ChrList of eight slots; the code treats slots 0 to 3 as TEAM_A and 4 to
 * 7 as the other team. Each _StartX/_WaitX pair sets a status value in AuthModel.PlayData, opens
 * an overlay scene through UIManager.NextScene, and is polled once per fixed update by a coroutine
 * until the overlay changes that value. Coroutines that need characters drawn above others turn
 * SortFlag off, set priority status flags and call _DelayedSortChrBall, then clear the flags and
 * turn sorting back on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;

//---------------------------------
// ■ Battle Seq Srcipt
//---------------------------------
public partial class SeqBattle : UIBase
{
	#region 変数
	/// <summary>
	/// Rebuilds the turn, skill and link highlights on this client's four info panels from the
	/// current character state. When _comsync is true, the active-skill effect is not started and
	/// all link lines are switched off at the end.
	/// </summary>
	private void skillEffectSetupPvP(bool _comsync = false)
	{
		_SetupLinkBlight(true);
			
		// A phase id of -1 means no character is acting, and the guard keeps ChrList from being
		// indexed with -1.
		if (G_Ring.G_PhaseID != -1)
		{
			if ((G_Ring.ChrList[G_Ring.G_PhaseID].chkSpecialBall()) || (G_Ring.ChrList[G_Ring.G_PhaseID].chkKKDBall()))
			{
				int _info_id = GetCHR2INFO(G_Ring.G_PhaseID);
				SetIconBlightON(_info_id);
			}
		}

		int skillChrCount = 0;
		int skilltargetChrID = -1;
		// Info panels 0 to 3 are walked, each mapped to this client's team character id.
		for (int infoid = 0; infoid < 4; infoid++)
		{
			int chrid = GetINFO2CHR(infoid, GetMyClientTeam());
			if (chrid == G_instance.G_Ring.G_PhaseID)
			{
				G_instance.G_ChrInfo[infoid].SetPanelTurnEffectOn();
			}
			else
			{
				G_instance.G_ChrInfo[infoid].SetPanelTurnEffectOFF();
			}

			// ChkCharaStop(chrid) goes to both the ON and the OFF call, so the stopped state is
			// shown whether or not the character holds a special or KKD ball.
			if ((G_Ring.ChrList[chrid].chkSpecialBall()) || (G_Ring.ChrList[chrid].chkKKDBall()))
			{
				G_ChrInfo[infoid].SetSkillEffectON(ChkCharaStop(chrid));
			}
			else
			{
				G_ChrInfo[infoid].SetSkillEffectOFF(ChkCharaStop(chrid));
			}

			// Counts this team's characters in skill and remembers the last one that is not the
			// acting character, which becomes the link partner below.
			if (G_Ring.ChrList[chrid].isInSkill)
			{
				skillChrCount++;

				if (chrid != G_Ring.G_PhaseID)
				{
					skilltargetChrID = chrid;
				}

				SetSkillDispON(infoid);
                G_ChrBall[chrid].BackFireOFF();
				SetSkillAttackON(chrid);
				if (! _comsync)
				{
					G_ChrBall[chrid].SetSpActiveEffect();
				}
				G_ChrBall[chrid].ClrSpKkdAuraEffect();
			}
			else
			{
				SetSkillDispOFF(infoid);
				G_ChrBall[chrid].BackFireOFF();
			}
		}

		// The link highlight is drawn only when exactly two are in skill and one of them is not
		// the acting character. Example: phase id 1 and character 2 both in skill gives count 2
		// and target 2, so _ExecLinkBlight(2) runs; with only character 1 in skill the count is 1
		// and no link is drawn.
		if (skillChrCount == 2)
		{
			if (skilltargetChrID != -1)
			{
				_ExecLinkBlight(skilltargetChrID);
			}
		}

		if (_comsync)
		{
			_SetLinkLineAllOFF();
		}
	}

	/// <summary>
	/// Redraws every slot from G_Ring state in a fixed order: display init, per-character pose and
	/// effects, both life bars, enemy attack counts, status display, this client's skill effects,
	/// the speed-attack count and the turn cursor.
	/// </summary>
	public void _RestoreBattleScenePVP(bool _comsync)
	{
		charaDispInit();
		charaDispUpdate();

		for (int ii = 0; ii < 8; ii++)
		{
			// A character stays visible only if it is in use, has not left, is alive and is not
			// dead. Failing any one check hides it and clears its idle and counter effects.
			bool tmpupf = true;
			if (!G_Ring.ChrList[ii].chkUseChara()) tmpupf = false;
			if (G_Ring.ChrList[ii].chkLeaveChara()) tmpupf = false;
			if (! G_Ring.ChrList[ii].chkAliveChara(true)) tmpupf = false;
			if (G_Ring.ChrList[ii].chkDeadChara(true)) tmpupf = false;

			if (! tmpupf)
			{
				SetCharaDispOFF(ii);
				G_ChrBall[ii].ChgChrIdleOFF();
				G_ChrBall[ii].ClrCounterEffect();
			}
			else
			{
				SetCharaPat(ii, NIKU_ENUMS.DISPPAT.WAIT);
				
				if ((G_Ring.ChrList[ii].chkSpecialBall()) || (G_Ring.ChrList[ii].chkKKDBall()))
				{
					G_Ring.ChrList[ii].setStatusFlag(2097152ul);
					G_ChrBall[ii].SetWeakON();
				}
                // All battle status effects are reset before the individual power-up, curse and
                // pursuit effects are restored, so effects from before the restore are not left on
                // screen.
                G_ChrBall[ii].ResetBatStatusEffectALL(); 
				G_ChrBall[ii].RestorePowerUpDownEffect();
				G_ChrBall[ii].RestoreBlackWidowCurseEffect();
				G_ChrBall[ii].RestoreSmashPursuitIconEffect();
				G_ChrBall[ii].RestoreSlashPursuitIconEffect();

				if (G_Ring.ChrList[ii].isInCounter) G_ChrBall[ii].StartCounterEffect();
				if (G_Ring.ChrList[ii].IsKnockedOut) G_ChrBall[ii].StartKnockedDownEffect();
			}
		}

		G_instance._UpdateLifePvPPC(false);
		G_instance._UpdateLifePvPEN(false);

		NIKU_ENUMS.BTL_TEAM myTeam;
		myTeam = GetMyClientTeam();
		for (int ii = 0; ii < 8; ii++)
		{
			// Only slots on the other team get their attack counter, taken from getSkillCnt; this
			// client's own slots are skipped.
			if(GetCharaTeam(ii) != myTeam) G_ChrLife[ii].SetAtkctValue(G_Ring.ChrList[ii].getSkillCnt(), true);
		}

		statusDispInitPvP(true, _comsync);

		// skillEffectSetupPvP walks this client's own panels, so it runs only when the acting
		// character belongs to this client.
		if (ChkMyClientPlayer(G_Ring.G_PhaseID))
		{
			skillEffectSetupPvP(_comsync);	
		}

		//キャラの攻撃回数の再セットしてあげる
		int nownum = (int)G_TurnNum;
		// For example, a G_TurnNum of 5 restores a speed-attack count of 4.
		StageObject.Instance.SetSpeedAttackCnt(nownum-1);//ターンが終わってると加算されているからマイナス１してやる
		
		// The turn cursor is set only for a full restore and not for a comsync restore.
		if (! _comsync)
		{
			SetTurnCursorOn(G_Ring.G_PhaseID, K_IsMultiplayerMode, K_IsMyTurn);
		}

		// The team-dead effect is applied last, over the scene that has just been restored.
		if (G_LoseStartFlg)
		{
			_SetPCTeamDeadEffect();
		}
	}

	//HPバー照準合わせ
	private void _HpBarDispPvP()
	{
		//自チーム側
		int lifebarnum = StageDataManager.Instance.GetPvPLifeBarNum();

		// Both bars are launched with their team's maximum life and the same bar count from
		// StageDataManager. If one reference is missing, only that side is skipped with an error
		// log and the other side is still shown.
		if (G_IngameUIManager.G_PlayerHpBar2 != null)
		{
			G_IngameUIManager.LaunchPlayerHpBar2((int)G_Ring.G_LifePCMAX, lifebarnum);
			G_IngameUIManager.ShowPlayerHpBar2(true);
		}
		else
		{
			Debug.LogError("自チーム側HPバーの参照が存在しません。");
		}

		//敵チーム側
		if (G_IngameUIManager.G_EnemyHpBar2 != null)
		{
			G_IngameUIManager.LaunchEnemyHpBar2((int)G_Ring.G_LifeENMAX, lifebarnum);
			G_IngameUIManager.ShowEnemyHpBar2(true);
		}
		else
		{
			Debug.LogError("敵チーム側HPバーの参照が存在しません。");
		}
	}

	/***************************************
	 * 				時間切れ
	 ************************************** */
	private bool _StartTimeUp()
	{
		// The speed-attack animation is started with G_TurnNum + 1 and not awaited. If NextScene
		// returns null, this returns false and the caller retries on the next fixed update, which
		// sets the flag and starts the animation coroutine again.
		StartCoroutine(StageObject.Instance.SetSpeedAttackCntAnimation((int)G_TurnNum + 1));

		//OVER画面へ移動
		AuthModel.PlayData.over_timeupsts = 1;

		if (UIManager.NextScene("OverTimeUp") == null)
		{
			return false;
		}

		return true;
	}

	private bool _WaitTimeUpEnd()
	{
		// The wait ends on any value other than 1, so the overlay only has to move the flag off 1.
		if (AuthModel.PlayData.over_timeupsts == 1)
		{
			return false;
		}

		return true;
	}

	/*************************************************
	 * 				UI表示後の3．2．1．Fight	！
	 ************************************************ */
	private bool _StartReadyFight()
	{
		//OVER画面へ移動
		AuthModel.PlayData.over_roundanimsts = 1;

		// Its partner _WaitReadyFightEnd ends only when the flag becomes exactly 0, unlike the
		// time-up wait, which accepts any value but 1.
		if (UIManager.NextScene("OverReadyFightAnimation") == null)
		{
			return false;
		}
		
		return true;
	}

	private bool _WaitReadyFightEnd()
	{
		if (AuthModel.PlayData.over_roundanimsts == 0)
		{
			return true;
		}
		
		return false;
	}

	/*****************************************
	 * 				 リングイン
	 **************************************** */
	private void _RingInInitPvP()
	{
		// Puts every character off-screen before the jump: TEAM_A slots at x -800 and the others
		// at x +800, each in rows 60 apart. Slot 6, for example, starts at (800, 120). The landing
		// spot is copied from G_FinishChrPos.
		for (int ii = 0; ii < 8; ii++)
		{
			Vector3 tmpv;
			// Starting from nowpos keeps the character's current z, since only x and y are
			// overwritten.
			tmpv = G_Ring.ChrList[ii].nowpos;

			G_ChrBall[ii].SetShadowOFF();
			G_ChrBall[ii].SetOffsetRotZ(0.0f, true);

			if (ii < 4)
			{
				G_RingInEdPos[ii] = new Vector2(G_ChrBall[ii].G_FinishChrPos.x,G_ChrBall[ii].G_FinishChrPos.y);
				tmpv.x = -800.0f;
				tmpv.y = ii*60;

				G_RingInJumpAngle[ii] = +90.0f;
			}
			else
			{
				G_RingInEdPos[ii] = new Vector2(G_ChrBall[ii].G_FinishChrPos.x,G_ChrBall[ii].G_FinishChrPos.y);
				tmpv.x = +800.0f;
				tmpv.y = (ii-4)*60;
				
				G_RingInJumpAngle[ii] = KMO_TURN_ROT;
			}
			G_RingInStPos[ii] = new Vector2(tmpv.x,tmpv.y);
	
			SetCharaPosi(ii,tmpv);
		}

		// One height and speed are shared by all eight jumps; only start, end and angle differ per
		// slot.
		G_RingInJumpHeight = 200.0f;
		G_RingInJumpSpeed = 2.0f;
		
		charaDispUpdate();		
	}

	private IEnumerator _ChrRingInPvP()
	{
		// Jumps start 0.04 seconds apart within each team. RingInCheck polls the half-open slot
		// range chrtop to chrend until all four have landed.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		int chrtop;

		// This client's own team always jumps in first, then after a 0.5 second pause the other
		// team; TEAM_A owns slots 0 to 3 and the other team owns 4 to 7.
		if (GetMyClientTeam() == NIKU_ENUMS.BTL_TEAM.TEAM_A)
		{
			chrtop = 0;
		}
		else
		{
			chrtop = 4;
		}

		int chrend = chrtop + 4;

		for (int chrid = chrtop; chrid < chrend; chrid++)
		{
			G_ChrBall[chrid].SetRingINJump(
				G_RingInStPos[chrid],		//スタート位置
				G_RingInEdPos[chrid],		//ゴール位置
				G_RingInJumpHeight,			//ジャンプの高さ
				G_RingInJumpSpeed,			//ジャンプのスピード
				G_RingInJumpAngle[chrid],	//ジャンプの角度
				0.0f);						//ジャンプをいれる高さ

			yield return this.WaitForFixedSeconds(0.04f);
		}
		
		//リングイン終わるまで待つ
		while (! RingInCheck(chrtop,chrend))
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;;
		}

		//いったんウェイトかけてウェイ
		yield return this.WaitForFixedSeconds(0.5f);
		
		if (GetMyClientTeam() == NIKU_ENUMS.BTL_TEAM.TEAM_A)
		{
			chrtop = 4;
		}
		else
		{
			chrtop = 0;
		}
		chrend = chrtop + 4;

		for (int chrid = chrtop; chrid < chrend; chrid++)
		{
			G_ChrBall[chrid].SetRingINJump(
				G_RingInStPos[chrid],		//スタート位置
				G_RingInEdPos[chrid],		//ゴール位置
				G_RingInJumpHeight,			//ジャンプの高さ
				G_RingInJumpSpeed,			//ジャンプのスピード
				G_RingInJumpAngle[chrid],	//ジャンプの角度
				0.0f);						//ジャンプをいれる高さ

			yield return this.WaitForFixedSeconds(0.04f);
		}

		//リングイン終わるまで待つ
		while (! RingInCheck(chrtop,chrend))
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;;
		}

		// Ball stacking is checked only after all eight have landed, and the display is refreshed
		// one fixed update later.
		ChkBallStack(true);
		yield return YieldInstructionCache.WaitForFixedUpdate;
		charaDispUpdate();		

		//ちょっとずらす
		yield return this.WaitForFixedSeconds(1.0f);

		//煙消す
		for (int ii = 0; ii < 8; ii++)
		{
			// Both smoke objects are turned off on all eight slots, one second after the last
			// landing.
			G_ChrBall[ii].G_BottomSmoke.SetActive(false);
			G_ChrBall[ii].G_BossBottomSmoke.SetActive(false);
		}
	}

	/******************************
			気まぐれどらごん
	****************************/
	private bool _StartKKDPvP()
	{
		//OVER画面へ移動
		AuthModel.PlayData.over_kkdsts = 0;

		// Unlike the time-up pair, the flag starts at 0 here and _WaitKKDEndPvP waits for the
		// overlay to set it to 1.
		if (UIManager.NextScene("OverKKDPvP") == null)
		{
			return false;
		}
		
		return true;
	}

	private bool _WaitKKDEndPvP()
	{
		//気まぐれドラゴン終了後からスキル硬直に切り替わるようにする
		if (AuthModel.PlayData.over_kkdsts == 1)
		{
			return true;
		}

		return false;
	}
	/// <summary>
	/// Same body as _StartKKDPvP and shares over_kkdsts with it, so the two sequences cannot be
	/// polled at the same time.
	/// </summary>
	private bool _StartKKDPvPEN()
	{
		//OVER画面へ移動
		AuthModel.PlayData.over_kkdsts = 0;

		if (UIManager.NextScene("OverKKDPvP") == null)
		{
			return false;
		}
		
		return true;
	}

	private bool _WaitKKDEndPvPEN()
	{
		//気まぐれドラゴン終了後からスキル硬直に切り替わるようにする
		if (AuthModel.PlayData.over_kkdsts == 1)
		{
			return true;
		}

		return false;
	}
	
	private bool _ChkStartNakanoPvP()
	{
		// Returns true only when the animation was started, so a caller can tell whether to wait
		// for it.
		if (_PvpNakanoDmgCondition())
		{
			//煽り画面へ
			RingAna.Instance.StartAnaAnimation(RingAna.ANASIDE.NAKANO);
			return true;
		}
		return false;
	}
	
	private bool _PvpNakanoDmgCondition()
	{
		// Needs MaxHit of 8 or more, some total damage, and both teams still above zero life.
		// MaxHit 8 with damage 1 and both lives at 1 passes; MaxHit 7 fails.
		if ((RingAna.MaxHit > 7) && (RingAna.TotalDamage > 0) && (global::RingStatus.GetLifeVal() > 0) && (global::RingStatus.GetLifeValPvPEN() > 0))
		{
			return true;
		}
		return false;
	}
	
	private void _PhaseDraw()
	{
		// The phase is set to DRAWWAIT before the coroutine starts, so the phase loop holds while
		// the draw sequence plays.
		SetPhaseSts(PHASE_STS.DRAWWAIT);
		StartCoroutine(_PhaseDrawCoroutinePvP());
	}
	
	private IEnumerator _PhaseDrawCoroutinePvP()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return StartCoroutine(DarknessPanel.instance.HideIfNeeded(G_Ring.G_RingType));
		// The session is finished before any overlay opens.
		K_PvpSession.FinishBattle();

		// The time-up overlay runs only when the stage reports no turns left for the current turn
		// number.
		if (StageDataManager.Instance.GetLimitTurn((int)G_TurnNum) <= 0)
		{
			while (!_StartTimeUp())
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			
			while (!_WaitTimeUpEnd())
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}
		 // 時間切れ時にアイコンビジュアルを削除
		ClearFacecopyIfNeeded();
		//全てのバフを削除
		_ClearAllBuffPVP();
				
		// When both teams are at zero, every character that is not yet dead and has no dead effect
		// running is sent into SetPCDead.
		if ((global::RingStatus.GetLifeVal() <= 0) && (global::RingStatus.GetLifeValPvPEN() <= 0))
		{
			for (int ii = 0; ii < 8; ii++)
			{
				//すでに死んでいるやつは対象外
				if (G_Ring.ChrList[ii].IsConsideredDead)
				{
					continue;
				}
				
				if (! G_ChrBall[ii].G_DeadEffectFlg)
				{
					G_ChrBall[ii].SetPCDead();
				}
			}
			
			//0から死亡チェック
			bool deadchk_f = false;
			// Polls at most KIZUNA_DROPITEM_ROTVAL fixed updates for every living character to
			// reach CONF_PCDEAD, and leaves early once none is still pending.
			for (int timeoutCT = 0; timeoutCT < KIZUNA_DROPITEM_ROTVAL; timeoutCT++)
			{
				deadchk_f = false;
				
				for (int ii = 0; ii < 8; ii++)
				{
					if (G_ChrBall[ii].GetConf() != ChrBall.CONF_STS.CONF_PCDEAD)
					{
						if (!G_Ring.ChrList[ii].IsConsideredDead)
						{
							deadchk_f = true;
							break;
						}
					}
				}
				
				if (deadchk_f)
				{
					yield return YieldInstructionCache.WaitForFixedUpdate;;
				}
				else
				{
					break;
				}
			}
			
			// A fixed 1.5-second pause after the double knockout, before the draw overlay.
			yield return this.WaitForFixedSeconds(1.5f);
		}
		
		while (!_StartDraw())
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		
		while (!_WaitDrawEnd())
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// The fight status becomes DRAW only after the draw overlay reports it has finished.
		G_FightSts = FIGHT_STS.DRAW;
	}

	
	private	void	OnClickChrInfoPvP(int index, bool forceClick)
	{
		// Each guard can be bypassed with forceClick: the pause menu, the opponent's turn in
		// multiplayer, a pending smash, or any phase other than INPUTWAIT.
		if (AuthModel.PlayData.pause_F && ! forceClick) return;
		if (K_IsMultiplayerMode && !K_IsMyTurn && !forceClick) return;//通信対戦中で自分の番じゃないとき
		if (InputManager.ChkSmashWait() && ! forceClick) return;

		if (G_PhaseSts != PHASE_STS.INPUTWAIT && ! forceClick) return;

		int		clickindex;
		int 	clickid;
		bool	skillup;

		// index is one-based, so index 1 maps to info panel 0 and then to this team's character
		// through GetINFO2CHR.
		clickindex = index - 1;
		clickid = GetINFO2CHR(clickindex,GetMyClientTeam());
		
		skillup = false;
		if ((G_Ring.ChrList[clickid].chkSpecialBall()) || (G_Ring.ChrList[clickid].chkKKDBall()))
		{
			skillup = true;
		}

		// Clicking the acting character toggles its skill. If it is already in skill, every skill
		// on this team is cancelled and the link lines are cleared. Otherwise a single skill is
		// started if _ChkSkillActSingle allows it.
		if ((clickid == G_Ring.G_PhaseID) && (skillup))
		{
			if (G_Ring.ChrList[clickid].isInSkill)
			{
				SoundManagerUI.Instance.StopLoopSE();
				for (int chrindex = 0; chrindex < 4; chrindex++)
				{
					int chrid;

					chrid = GetINFO2CHR(chrindex,GetMyClientTeam());
	
					if (G_Ring.ChrList[chrid].isInSkill)
					{
						G_Ring.ChrList[chrid].clrStatusFlag(4ul);
						SetClickSkillDispOff(chrindex);
                        G_ChrBall[chrid].BackFireOFF();
                        G_ChrBall[chrid].ClrSpActiveEffect();
					}

					// The link glow is turned off on every non-acting panel, whether or not that
					// character was in skill.
					if (chrid != G_Ring.G_PhaseID)
					{
						G_ChrInfo[chrindex].SetSkillBlightOFF();	
					}			
				}
				_SetLinkLineAllOFF();
			}
			else
			{
				if (_ChkSkillActSingle(clickid))
				{
					G_Ring.ChrList[clickid].setStatusFlag(4ul);
					SetSkillDispON(clickindex);
                    G_ChrBall[clickid].BackFireOFF();
					SetSkillAttackON(clickid);
					G_ChrBall[clickid].SetSpActiveEffect();
					_SetupLinkBlight(true);
					SoundManagerUI.Instance.PlayLoopSE(SeId.SE_118);
				}
			}
		}
		else if ((clickid != G_Ring.G_PhaseID) && (skillup))
		{
			// Clicking another skill-ready character toggles it as the tag partner. Starting it
			// first cancels any other non-acting character in skill, so only one partner is
			// active.
			if (G_Ring.ChrList[clickid].isInSkill)
			{
				G_Ring.ChrList[clickid].clrStatusFlag(4ul);
				SetClickSkillDispOff(clickindex);
                G_ChrBall[clickid].BackFireOFF();
				G_ChrBall[clickid].ClrSpActiveEffect();
				_SetupLinkBlight(false);
			}
			else
			{
				if (_ChkSkillActTag(clickid))
				{
					for (int chrindex = 0; chrindex < 4; chrindex++)
					{
						int chrid = GetINFO2CHR(chrindex,GetMyClientTeam());

						if (chrid != G_Ring.G_PhaseID)
						{
							if (G_Ring.ChrList[chrid].isInSkill)
							{
								G_Ring.ChrList[chrid].clrStatusFlag(4ul);
								SetClickSkillDispOff(chrindex);
                                G_ChrBall[chrid].BackFireOFF();
								G_ChrBall[chrid].ClrSpActiveEffect();
							}
						}
					}

					G_Ring.ChrList[clickid].setStatusFlag(4ul);
					SetSkillDispON(clickindex);
					SetSkillAttackON(clickid);
					G_ChrBall[clickid].SetSpActiveEffect();
					_ExecLinkBlight(clickid);
				}
			}
		}

		if ((K_IsMultiplayerMode) && (K_IsMyTurn))
		{
			//起動してなくても通る
			G_SkillType1 = SpecialData.Type.None;
			G_SkillType2 = TagSpecialData.Type.None;
			// The skill types are reset to None and then filled by reference, so the turn info is
			// sent even when no toggle happened.
			G_SkillUseFlag = _GetActSkillType(ref G_SkillType1, ref G_SkillType2, ref G_SkillTagFlag);

			int myTagChrId = (int)getTagPartnerID();
			K_MultiplayerSession.UpdateMyTurnInfo(G_VectST, G_VectED, G_SkillUseFlag, myTagChrId);
		}
	}

	/// <summary>
	/// The enemy-side version uses index directly as the character id, has no input guards, and
	/// updates only flags and ball effects, without panel displays or link highlights.
	/// </summary>
	private void OnClickChrInfoPvPEnemy(int index)
	{
		int clickindex = index;
		int clickid = clickindex;
		
		bool skillup = false;
		if ((G_Ring.ChrList[clickid].chkSpecialBall()) || (G_Ring.ChrList[clickid].chkKKDBall()))
		{
			skillup = true;
		}

		if ((clickid == G_Ring.G_PhaseID) && (skillup))
		{
			if (G_Ring.ChrList[clickid].isInSkill)
			{
				SoundManagerUI.Instance.StopLoopSE();
				for (int chrindex = 0; chrindex < 4; chrindex++)
				{
					// Cancelling walks the enemy team's panels through GetEnemyTeam, mirroring the
					// own-team loop.
					int chrid = GetINFO2CHR(chrindex,GetEnemyTeam());

					if (G_Ring.ChrList[chrid].isInSkill)
					{
						G_Ring.ChrList[chrid].clrStatusFlag(4ul);
                        G_ChrBall[chrid].BackFireOFF();
                        G_ChrBall[chrid].ClrSpActiveEffect();
					}		
				}
			}
			else
			{
				if (_ChkSkillActSingle(clickid))
				{
					G_Ring.ChrList[clickid].setStatusFlag(4ul);
                    G_ChrBall[clickid].BackFireOFF();
					SetSkillAttackON(clickid);
					G_ChrBall[clickid].SetSpActiveEffect();
					SoundManagerUI.Instance.PlayLoopSE(SeId.SE_118);
				}
			}
		}
		else if ((clickid != G_Ring.G_PhaseID) && (skillup))
		{
			if (G_Ring.ChrList[clickid].isInSkill)
			{
				G_Ring.ChrList[clickid].clrStatusFlag(4ul);
                G_ChrBall[clickid].BackFireOFF();
				G_ChrBall[clickid].ClrSpActiveEffect();
			}
			else
			{
				if (_ChkSkillActTag(clickid))
				{
					for (int chrindex = 0; chrindex < 4; chrindex++)
					{
						int chrid = GetINFO2CHR(chrindex,GetEnemyTeam());

						if (chrid != G_Ring.G_PhaseID)
						{
							if (G_Ring.ChrList[chrid].isInSkill)
							{
								G_Ring.ChrList[chrid].clrStatusFlag(4ul);
                                G_ChrBall[chrid].BackFireOFF();
								G_ChrBall[chrid].ClrSpActiveEffect();
							}
						}
					}
					
					G_Ring.ChrList[clickid].setStatusFlag(4ul);
					SetSkillAttackON(clickid);
					G_ChrBall[clickid].SetSpActiveEffect();
				}
			}
		}
	}
	
	private void ShowMenuWindowPvP()
	{
		// OnMenuFinished and OnGiveUp are passed as callbacks for the menu to call.
		PvpPageScene.ShowMenu(OnMenuFinished, OnGiveUp);
	}

	void WinByDefault()
	{
		// The give-up flag is set before the menu is closed, so anything OnMenuFinished does sees
		// the match as given up.
		G_GiveupFlag = true;
		OnMenuFinished();

		AuthModel.PlayData.menu_push_F = false;
		ResetSmashPvp();
		_InterruptWin();
	}

	void _InterruptWin()
	{
		SetPhaseSts(PHASE_STS.WIN);

		// In multiplayer the session also moves to GAMEOVER, alongside the WIN phase.
		if(K_IsMultiplayerMode)
		{
			K_SessionState = SessionState.GAMEOVER;
		}
	}

	private IEnumerator ChkPvPKKDStart()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The leaders are fixed at slots 0 and 4, chosen by which team this client plays.
		int myleaderID = 0;
		int enleaderID = 0;
		
		if (GetMyClientTeam() == NIKU_ENUMS.BTL_TEAM.TEAM_A)
		{
			myleaderID = 0;
			enleaderID = 4;
		}
		else
		{
			myleaderID = 4;
			enleaderID = 0;
		}
		
		// Both operands are cast to double so the rate keeps its fraction; for example, 300 of
		// 1000 gives 0.3.
		double _hpNowRate = (double)global::RingStatus.GetLifeVal() / (double)global::RingStatus.GetLifeMax();
		
		if (_pvPKkdCondition(_hpNowRate, myleaderID))
		{
			yield return StartCoroutine(MyPvPKKDFunc(myleaderID));
		}
		
		_hpNowRate = (double)global::RingStatus.GetLifeValPvPEN() / (double)global::RingStatus.GetLifeMaxPvPEN();
		
		// The enemy check runs after the own-team sequence has fully finished, using the enemy
		// team's current life rate.
		if (_pvPKkdCondition(_hpNowRate, enleaderID))
		{
			yield return StartCoroutine(EnPvPKKDFunc(enleaderID));
		}
	}
	
	private bool _pvPKkdCondition(double _hpNowRate, int _leaderID)
	{
		// Three checks must all pass: the life rate is at or below the stage's KKD rate, the
		// leader does not already have the flag that MyPvPKKDFunc sets on living members
		// afterwards, and the acting character is on the leader's team.
		if (_hpNowRate <= (double)StageDataManager.Instance.GetKkdActionHpRate())
		{
			if (!G_Ring.ChrList[_leaderID].chkStatusFlag(17179869184ul))
			{
				if (GetCharaTeam(G_Ring.G_PhaseID) == GetCharaTeam(_leaderID))
				{
					return true;
				}
			}
		}
		return false;
	}
	
	private IEnumerator MyPvPKKDFunc(int _myleaderID)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		SortFlag = false;
		_delaySortChrBall = false;
		
		// Sorting is paused so that these priority flags, applied by _DelayedSortChrBall, stay in
		// effect for the whole cut-in and overlay.
		G_Ring.ChrList[G_Ring.G_PhaseID].setStatusFlag(268435456ul);
		
		for (int ii = 0; ii < 4; ii++)
		{
			int teamID = GetINFO2CHR(ii, GetMyClientTeam());
			if (G_Ring.ChrList[teamID].IsConsideredDead)
			{
				continue;
			}
			
			G_Ring.ChrList[teamID].setStatusFlag(134217728ul);
		}
		
		_DelayedSortChrBall();
		//カットイン被せる
		yield return StartCoroutine(_spFilterFadeOutCoroutine(0.5f, 0.5f));
		
		G_FaceCutIn.PlayPvpKKD();
		while (G_FaceCutIn.NowFading)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		
		//気ドラ起動する
		while (!_StartKKDPvP())
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		
		while (!_WaitKKDEndPvP())
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		
		//フェイスコピー覚醒キャラ
		yield return PvpKkdAbilityAnimationIfNeeded(_myleaderID);
		
		for (int ii = 0; ii < 4; ii++)
		{
			// Buffs go to slots leader to leader+3 directly, while the priority loops map panels
			// through GetINFO2CHR.
			int targetChrId = _myleaderID + ii;
			ChrStatus targetStatus = G_Ring.ChrList[targetChrId];
			if (targetStatus.IsConsideredDead)
			{
				continue;
			}
			
			targetStatus.setStatusFlag(17179869184ul);
			targetStatus.setStatusFlag(34359738368ul);
			GetChrBall(targetChrId).SetSpKkdAuraEffect(true);
			// Only characters with the KKD ability get the 2.0 power coefficient for a count of 4,
			// together with the power-up visual sized to the character.
			if (targetStatus.HasKKDAbility())
			{
				targetStatus.buff_power_kkd_coef = 2.0f;
				targetStatus.buff_power_kkd_count = 4;
				targetStatus.chrBall.KKDPowerUpOn(RingCashManager.GetCharaSize(targetChrId));
			}
		}
		
		yield return StartCoroutine(_spFilterFadeInCoroutine(0.5f));
		
		G_Ring.ChrList[G_Ring.G_PhaseID].clrStatusFlag(268435456ul);
		
		for (int ii = 0; ii < 4; ii++)
		{
			int targetChrId = GetINFO2CHR(ii, GetMyClientTeam());
			if (G_Ring.ChrList[targetChrId].IsConsideredDead)
			{
				continue;
			}
			
			G_Ring.ChrList[targetChrId].clrStatusFlag(134217728ul);
			// Bad-status recovery runs for each living team member after its priority flag is
			// cleared.
			RecoverStatusIfKkdBadstatusRecover(targetChrId);
		}
		
		_DelayedSortChrBall();
		SortFlag = true;
		_delaySortChrBall = true;
	}
#endregion

	#region 戦闘
	/**********************************
	 * 		絆ボックスの出現
	 ******************************** */
	private IEnumerator SetKizunaBoxPvP()
	{
		// Picks a box type, registers the box for the acting character, and raises the draw
		// priority of every used character. It waits for the manager's priority check, then plays
		// the fly-in at a random ring position and the open animation. Finally it places the items
		// and clears the box and the flags.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		//ポジション選出に使うフラグ
		bool _PniX_F = (G_Ring.G_RingType == CanvasData.Type.PanishmentX) ? true : false;
		
		//タイプ選出
		RingKizunaObjPvP.KIZUNABOX_TYPE _kizunaBoxType = GetKizunaBoxTypeBondPvP();

		int _obj_id = RingKizunaObjManagerPvP.SetKizunaObjIn(G_Ring.G_PhaseID, _kizunaBoxType);
		
		RingKizunaObjManagerPvP.Priority_flg = true;
		
		for (int ii = 0; ii < 8; ii++)
		{
			if (! G_Ring.ChrList[ii].chkUseChara())
			{
				continue;
			}
			G_Ring.ChrList[ii].setStatusFlag(134217728ul);
		}
		
		RingKizunaObjManagerPvP.KizunaObjResetPriorityCheckFlg();
		charaDispUpdate();


		// Each wait polls the manager once per fixed update, using only the object id returned at
		// registration.
		while (! RingKizunaObjManagerPvP.KizunaObjPriorityCheck(_obj_id))
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		
		SetSpFilterON(false);
	
		Vector2 _ring_pos;
		_ring_pos = RingKizunaObjManagerPvP.GetRandomKizunaObjPos(_PniX_F);
		RingKizunaObjManagerPvP.SetPosFlag(_obj_id,true);
		
		RingKizunaObjManagerPvP.StartKizunaObjInAnime(_obj_id,_ring_pos,K_WasCoopMode);
	
		while (RingKizunaObjManagerPvP.ChkAnimeFlag(_obj_id))
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}


		SetSpFilterOFF();
		RingKizunaObjManagerPvP.StartKizunaObjOpenAnime(_obj_id);
		
		while (RingKizunaObjManagerPvP.ChkAnimeFlag(_obj_id))
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		
		List<RingKizunaObjPvP.KIZUNA_INFO> _listInfo = RingKizunaObjManagerPvP.GetKizunaBoxItemInfo(_obj_id);
		// A null item list places no items, and the box is still cleared.
		if (_listInfo != null)
		{
			foreach (RingKizunaObjPvP.KIZUNA_INFO tmpinfo in _listInfo)
			{
				RingItemManager.SetItem(tmpinfo.type,tmpinfo.pos);
			}
		}
		
		RingKizunaObjManagerPvP.KizunaObjClear(_obj_id);
		RingKizunaObjManagerPvP.Priority_flg = false;
		
		// Flags are cleared only on used slots, matching the slots they were set on.
		for (int ii = 0; ii < 8; ii++)
		{
			if (! G_Ring.ChrList[ii].chkUseChara())
			{
				continue;
			}
			G_Ring.ChrList[ii].clrStatusFlag(134217728ul);
		}
		
		_DelayedSortChrBall();
	}

	/**********************************
	 * スキルボール移動
	 ******************************** */
	private IEnumerator UpdateBallStealPvP()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//移動させるキャラが出たらキャラを浮かせるから先に呼ばない
		if (_SkillBallMoveChk())
		{
			_SkillBallCharaPriUP();
			yield return StartCoroutine(_spFilterFadeOutCoroutine(0.5f, 0.5f));
			yield return StartCoroutine(_SkillBallMoveCoroutine());
			yield return StartCoroutine(_spFilterFadeInCoroutine(0.5f));
			_SkillBallCharaPriReset();
		}

		// The sub-phase moves to 8 whether or not any ball moved.
		G_PhaseSub = 8;
	}
	
	private bool _SkillBallMoveChk()
	{
		// Balls move only when some character has a steal target, turns remain, and both teams are
		// still alive.
		if ((G_Ring.ChrList.Exists((ChrStatus aChrStatus) => aChrStatus.GetStealChrID() != -1)) &&
		    (StageDataManager.Instance.GetLimitTurn((int)G_TurnNum) > 0) &&
		    (global::RingStatus.GetLifeVal() > 0) &&
		    (global::RingStatus.GetLifeValPvPEN() > 0))
		{
			return true;
		}

		return false;
	}

	private void _SkillBallCharaPriUP()
	{
		SortFlag = false;
		_delaySortChrBall = false;

		G_Ring.ChrList[G_instance.G_Ring.G_PhaseID].setStatusFlag(268435456ul);

		// A steal id of 8 is a drop in _SkillBallMoveCoroutine. Only a move to another character
		// raises the acting character's second priority flag; if every steal is a drop, it keeps
		// only the first flag.
		bool drop_f = false;
		for (int ii = 0; ii < 8; ii++)
		{
			if (G_Ring.ChrList[ii].GetStealChrID() != -1)
			{
				G_Ring.ChrList[ii].setStatusFlag(134217728ul);
				if (G_Ring.ChrList[ii].GetStealChrID() != 8)
				{
					drop_f = true;
				}
			}
			else
			{
				G_Ring.ChrList[ii].clrStatusFlag(134217728ul);	
			}
		}

		if (drop_f)
		{
			G_Ring.ChrList[G_instance.G_Ring.G_PhaseID].setStatusFlag(134217728ul);
		}

		_DelayedSortChrBall();
	}

	private void _SkillBallCharaPriReset()
	{
		G_Ring.ChrList[G_instance.G_Ring.G_PhaseID].clrStatusFlag(268435456ul);

		for (int ii = 0; ii < 8; ii++)
		{
			G_Ring.ChrList[ii].clrStatusFlag(134217728ul);
		}

		_DelayedSortChrBall();
		SortFlag = true;
		_delaySortChrBall = true;
	}
	
	public IEnumerator _SkillBallMoveCoroutine ()
	{
		bool faceCopyCleard = false;
		for ( int srcid = 0; srcid < 8; srcid++ )
		{
			int dstid = -1;	

			// The steal id selects the animation: -1 does nothing, 8 drops the ball, and any other
			// value moves it to that character.
			switch ( dstid = G_Ring.ChrList[ srcid ].GetStealChrID () )
			{
			case -1:
				break;
				
			case 8:
				RingSkillItemManager.StealItem ( RingSkillItemManager.ANIMEPAT.DROP, srcid, -1 );
				// Face-copy clears are combined with OR, so the face-copy effect is reloaded once
				// after all eight slots, not once per ball.
				faceCopyCleard |= _ClearFacecopyIfNeeded(srcid);
				break;
				
			default:
				RingSkillItemManager.StealItem ( RingSkillItemManager.ANIMEPAT.MOVE , srcid, dstid );
				faceCopyCleard |= _ClearFacecopyIfNeeded(srcid);
				break;
			}
		}
		if (faceCopyCleard)
		{
			StartCoroutine(StartFacecopyEffectLoad());
		}
		_DelayedSortChrBall();	
		
		// Returns only after the item manager reports that no steal animation is still running.
		while ( RingSkillItemManager.CheckStealItem() )
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		
	}

	/**********************************
	 *			pvP敗北表示
	 ******************************** */
	private bool _StartPvpLose()
	{

		//OVER画面へ移動
		AuthModel.PlayData.over_pvplosests = 0;

		// If the overlay fails to open, the flag is set to 1 at once so _WaitPvpLoseEnd does not
		// block. This start always returns true.
		if (UIManager.NextScene("OverPvpLose") == null)
		{
			AuthModel.PlayData.over_pvplosests = 1;
		}
		
		return true;
	}
	
	private bool _WaitPvpLoseEnd()
	{
		if (AuthModel.PlayData.over_pvplosests == 0)
		{
			return false;
		}
		
		return true;
	}

	void StartPvpKoEffect()
	{
		StartCoroutine(_PvpKoEffect());
	}

	private	IEnumerator	_PvpKoEffect()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		// The KO effect is created inactive under the parent of the boss KO background, shown
		// after 0.25 seconds, and destroyed 3 seconds after it appears.
		GameObject tmpgo = Instantiate(ModelManager.Instance.GetBattleGameObje(ModelManager.BATTLEOBJID.PVPKOEFFECT),
		                               Vector3.zero,
		                               Quaternion.LookRotation(Vector3.forward)) as GameObject;
		// The effect takes this object's layer so the same camera renders it.
		NGUITools.SetLayer(tmpgo, gameObject.layer);
		tmpgo.transform.parent = G_BossKoBgTrans.parent;
		tmpgo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		tmpgo.transform.localPosition = Vector3.zero;
		
		tmpgo.SetActive(false);
		yield return this.WaitForFixedSeconds(0.25f);
		
		tmpgo.SetActive(true);
		Destroy(tmpgo, 3);
		
		//あえて重複させる
		yield return this.WaitForFixedSeconds(0.5f);
		// _StartKO runs 0.5 seconds after the effect appears, while the effect is still on screen.
		_StartKO();	
	}


	/******************************
			ドロー確定
	****************************** */
	private bool _StartDraw()
	{
		//OVER画面へ移動
		AuthModel.PlayData.over_drawsts = 1;

		// The draw flag is set to 1 here, and _WaitDrawEnd waits for the overlay to return it to
		// 0.
		if (UIManager.NextScene("OverDraw") == null)
		{
			return false;
		}
		return true;
	}

	private bool _WaitDrawEnd()
	{
		if (AuthModel.PlayData.over_drawsts != 0)
		{
			return false;
		}
		return true;
	}
	#endregion
}
