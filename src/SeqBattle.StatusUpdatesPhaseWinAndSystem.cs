#region
// ----------------------------------------------------------------------------------------------
//	Battleシーケンス
// ----------------------------------------------------------------------------------------------
#endregion
#region [ USING ]
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Niku.Models.Data;
using UnityEngine;
#endregion

public partial class SeqBattle : UIBase
{
	#region [ VARIABLE ]

	/// <summary>
	/// 動きに関する大カウント
	/// </summary>
	private void UpdateMakibishiAttackCoef(int _chrid)
	{
		// The count is updated first so the check below sees the new value. Once it is zero or
		// below, the makibishi attack-up icon effect is turned off and the status icon display is
		// refreshed in a coroutine.
		G_Ring.ChrList[_chrid].UpdateBuffPowerMakibishiCnt();
		if (G_Ring.ChrList[_chrid].buff_power_makibishi_count <= 0)
		{
			G_ChrBall[_chrid].PowerUpEffectOff(ChrBall.IcnStsType.MAKIBISHI_ATK_UP);
			StartCoroutine(G_ChrBall[_chrid].ClrStatusIconEffect());
		}
	}

	/// <summary>
	/// Follows the same pattern as UpdateMakibishiAttackCoef, but uses the SP attack buff count and
	/// the SP_ATK_UP icon.
	/// </summary>
	private void UpdateSpAttackCoef(int _chrid)
	{
		G_Ring.ChrList[_chrid].UpdateBuffPowerSpCnt();
		if (G_Ring.ChrList[_chrid].buff_power_sp_count <= 0)
		{
			G_ChrBall[_chrid].PowerUpEffectOff(ChrBall.IcnStsType.SP_ATK_UP);
			StartCoroutine(G_ChrBall[_chrid].ClrStatusIconEffect());
		}
	}

	/// <summary>
	/// Follows the same pattern for the SP defence buff, except that the icon is removed through
	/// DefenceUpEffectOff rather than PowerUpEffectOff.
	/// </summary>
	private void UpdateSpDefenceCoef(int _chrid)
	{
		G_Ring.ChrList[_chrid].UpdateBuffDefenseSpCnt();
		if (G_Ring.ChrList[_chrid].buff_defence_sp_count <= 0)
		{
			G_ChrBall[_chrid].DefenceUpEffectOff(ChrBall.IcnStsType.SP_DEF_UP);
			StartCoroutine(G_ChrBall[_chrid].ClrStatusIconEffect());
		}
	}

	/// <summary>
	/// 状態異常に関する大カウント
	/// </summary>
	private void _updateBatStatus(int _chrid)
	{
		// Characters that fail chkUseChara or pass chkLeaveChara are skipped, so their status
		// counts are not advanced at all.
		if (!G_Ring.ChrList[_chrid].chkUseChara())
		{
			return;
		}

		if (G_Ring.ChrList[_chrid].chkLeaveChara())
		{
			return;
		}

		// Walks each status type from POISON up to, but not including, CNT. Any enum member
		// declared before POISON is never counted here, so the declaration order of the enum
		// matters.
		for (int stsid = (int)NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.POISON;
			    stsid < (int)NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.CNT;
			    stsid++)
		{
            // The flag is reset for every status type, so an ending reported for one type cannot
            // clear the visual effect of the next.
            bool isEffectEnd = false;
            G_Ring.ChrList[_chrid].UpdateBatStatusCnt((NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE)stsid, ref isEffectEnd);

            if (isEffectEnd)
			{
				// Only the status whose count reported an end has its visual effect cleared. Other
				// active statuses keep theirs.
				G_ChrBall[_chrid].ClrBatStatusEffect((NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE)stsid, true);
			}
		}
	}

	/// <summary>
	/// 魅惑に関する大カウント
	/// </summary>
	private void _updateBlackWidowCurse(int _chrid)
	{
		ChrStatus c = G_Ring.ChrList[_chrid];

		// 死亡モーション中は無視
		if (c.chrBall.G_DeadEffectFlg) { return; }
		// These checks come after the death-motion check. A character whose death effect is
		// playing is left alone even if it is still in use.
		if (!c.chkUseChara()) { return; }
		if (c.chkLeaveChara()) { return; }

		c.UpdateBlackWidowCurse();
	}

	/// <summary> 前大カウント </summary>
	private void _updateInitialAttackBuff(int _chrid)
	{
		// The buff is consumed only when its limit check passes and this character is the one
		// whose phase is running. All other characters keep the buff untouched.
		if (G_Ring.ChrList[_chrid].ChkInitialAttackBuffLimit() && _chrid == G_Ring.G_PhaseID)
		{
			G_Ring.ChrList[_chrid].UseInitialAttackBuff();			// 効果消費
			G_ChrBall[_chrid].InitialAttackBuffUsedAnimation();	// 効果終了のエフェクト
		}
	}

	/// <summary> 前大カウント </summary>
	private void _updateInvisible(int _chrid)
	{
		ChrStatus c = G_Ring.ChrList[_chrid];                //チャーステータス
		// Only invisible characters have their display refreshed. Visible characters are not
		// touched by this call.
		if (c.IsInvisible)
		{
			c.UpdateInvisibleDisplay(true);
		}
	}

	/// <summary>
	/// 一時的な弱点属性の追加の弱点つんつんの回数をカウント
	/// </summary>
	private void _updateAdditionalWeakPoint(int _chrId)
	{
		var chrStatus = G_Ring.ChrList[_chrId];
		if (!chrStatus.chkUseChara())
		{
			return;
		}

		if (chrStatus.chkLeaveChara())
		{
			return;
		}

		// A count of zero or less means no temporary weak point is active. Returning here stops
		// this path from pushing the turn count below zero.
		if (chrStatus.AdditionalWeakNumber <= 0)
		{
			return;
		}

		chrStatus.DecreaseAdditionalWeakTurn();
	}

	void _updateSpObjTimer()
	{
		// The list is fetched fresh on each call. Each active enemy-side extra object advances its
		// life time exactly once.
		var actieExObjList = RingExObjManager.GetActieExObjList();
		for (var i = 0; i < actieExObjList.Count; ++i)
		{
			actieExObjList[i].UpdateLifeTime();
		}
	}

	//特殊ギミックのアクターが全部倒された場合に消去する処理
	void _updateSpObjErase()
	{
		var actieExObjList = RingExObjManager.GetActieExObjList();
		for (var i = 0; i < actieExObjList.Count; ++i)
		{
			var linkSlotId = actieExObjList[i].G_LinkSlotID;
			// An object is deleted only when all of these hold: it is linked to a slot other than
			// -1, the slot id is below 20 so it can index ChrList, the linked character is not
			// alive, the object is in EXEC, and G_PopNoEnemyGimmickTurn is 0. For example, an
			// object linked to slot 5 whose character is dead but whose G_PopNoEnemyGimmickTurn is
			// 2 is kept.
			if (linkSlotId != -1
				&& linkSlotId < 20
				&& !G_Ring.ChrList[linkSlotId].chkAliveChara(false)
				&& actieExObjList[i].G_ObjStatus == RingExObj.EXOBJ_STS.EXEC
				&& actieExObjList[i].G_PopNoEnemyGimmickTurn == 0)
			{
				actieExObjList[i].DeleteObject();
			}
		}
	}

	//特殊ギミックの敵当たり判定スルー状態の解除
	void _resetSpObjHitThroughFlg()
	{
		var actieExObjList = RingExObjManager.GetActieExObjList();
		foreach (var actieExObj in actieExObjList)
		{
			// Every active object has its hit-through flag cleared, whatever its status.
			actieExObj.G_HitThroughFlg = false;
		}
	}

	void _updateCounterStatus(int _chrid)
	{
		if (!G_Ring.ChrList[_chrid].chkUseChara())
		{
			return;
		}

		if (G_Ring.ChrList[_chrid].chkLeaveChara())
		{
			return;
		}

		// Only characters already in counter state have their remaining turns reduced.
		if (G_Ring.ChrList[_chrid].isInCounter)
		{
			//カウンターの残りターンの減算
			int cTurn = G_Ring.ChrList[_chrid].getEnemyCounterTurn();
			// One turn is subtracted, and the value is then re-read through the getter. With 1
			// turn left it becomes 0, so the ENEMY_COUNTER flag and the counter effect are cleared
			// in this same call.
			G_Ring.ChrList[_chrid].setEnemyCounterTurn((shielded_int)(cTurn - 1));
			//制限ターンに達したか
			if (G_Ring.ChrList[_chrid].getEnemyCounterTurn() <= 0)
			{
				//状態リセット
				G_Ring.ChrList[_chrid].clrStatusFlag((ulong)ChrStatus.BAT_STS.ENEMY_COUNTER);
				G_ChrBall[_chrid].ClrCounterEffect();
			}
		}
	}

	private void _updateRoundHeal()
	{
		// ライフ取得
		int maxHP = RingStatus.GetLifeMax();
		int curHP = RingStatus.GetLifeVal();

		// Heals half of the missing life, with integer division rounding down. Example: max 1000
		// and current 701 give 299 missing, so 149 is healed. At full life the heal is 0;
		// UpdatePlayerLife is still called, but the HP bar animation is skipped.
		int healHP = ((maxHP - curHP) / 2);

		// 回復
		UpdatePlayerLife(healHP, 0, SeqBattle_LogConst.RecoverType.RoundMove);

		// 回復しました演出適当
		if (healHP > 0)
		{
			G_IngameUIManager.G_PlayerHpBar.Play();
		}
	}

	private void _updatePlayerSpObjTimer()
	{
		// This is the player-side counterpart of _updateSpObjTimer, reading from
		// RingPlayerExObjManager instead.
		var actieExObjList = RingPlayerExObjManager.GetActiveExObjList();
		for (var i = 0; i < actieExObjList.Count; ++i)
		{
			actieExObjList[i].UpdateLifeTime();
		}
	}

	private void _updatePlayerSpObjErase()
	{
		var actieExObjList = RingPlayerExObjManager.GetActiveExObjList();
		for (var i = 0; i < actieExObjList.Count; ++i)
		{
			var linkSlotId = actieExObjList[i].G_LinkSlotID;
			// Uses the same deletion conditions as the enemy side, except that there is no
			// G_PopNoEnemyGimmickTurn check.
			if (linkSlotId != -1
				&& linkSlotId < 20
				&& !G_Ring.ChrList[linkSlotId].chkAliveChara(false)
				&& actieExObjList[i].G_ObjStatus == RingExObj.EXOBJ_STS.EXEC)
			{
				actieExObjList[i].DeleteObject();
			}
		}
	}
	
	private void _resetPlayerSpObjHitThroughFlg()
	{
		var actieExObjList = RingPlayerExObjManager.GetActiveExObjList();
		foreach (var actieExObj in actieExObjList)
		{
			actieExObj.G_HitThroughFlg = false;
		}
	}

	void _PhaseWin()
	{
		// チュートリアルでのラウンド移動
		NIKU_ENUMS.ROUNDNO roundNumber = StageDataManager.Instance.GetRoundNo();

		// The round-clear tutorial coroutine runs only for rounds other than NONE and R01. It runs
		// alongside the win coroutine rather than before it.
		if (roundNumber != NIKU_ENUMS.ROUNDNO.NONE && roundNumber != NIKU_ENUMS.ROUNDNO.R01)
		{
			StartCoroutine(StageDataManager.Instance.TurorialOnRoundClear());
		}

		// WINWAIT has no case in _PhaseExec. Setting it before starting the coroutine means later
		// ticks do nothing for the phase, so _PhaseWin is not entered again while the win
		// coroutine runs.
		SetPhaseSts(PHASE_STS.WINWAIT);

		// 勝利
		if (isPvpMode)
		{
			StartCoroutine(_WinCoroutinePvP());
		}
		else
		{
			StartCoroutine(_WinCoroutine());
		}
	}

	private void ClearFacecopyIfNeeded()
	{
		// うぎゃーFacecopy
		// このroundの終了時にcopyしていたらclearする。
		var clearflag = false;
		// Checks 4 slots outside PvP and 8 in PvP. Because |= does not short-circuit, the helper
		// runs for every slot, and the effect reload starts once if any slot was cleared.
		int charaMax = isNotPvpMode ? 4 : 8;
		for (int i = 0; i < charaMax; i++)
		{
			clearflag |= _ClearFacecopyIfNeeded(i);
		}

		if (clearflag)
		{
			StartCoroutine(StartFacecopyEffectLoad());
		}
	}

	/// <summary>
	/// 勝利関数(コルーチン)
	/// </summary>
	IEnumerator _WinCoroutine()
	{
		// 次のフレームまで待機(Stopスピードの適用完了待ち。)
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// ボスアニメが出ていたらまず消す
		yield return StartCoroutine(DarknessPanel.instance.HideIfNeeded(G_Ring.G_RingType));

		// Rounds NONE and R01 take the final-clear path, which ends with FIGHT_STS.CLEAR. Every
		// other round takes the next-round path, which ends with FIGHT_STS.NEXT.
		NIKU_ENUMS.ROUNDNO roundNumber = StageDataManager.Instance.GetRoundNo();

		if (roundNumber == NIKU_ENUMS.ROUNDNO.NONE || roundNumber == NIKU_ENUMS.ROUNDNO.R01)
		{
            // うぎゃーFacecopy
            // _WinCoroutine中にcopyしていたらclearする。
            // Effectをここで再ロード。
            ClearFacecopyIfNeeded();

			// 死亡時の演出待ち
			if (RingStatus.Instance.G_LastHitID <= -1 || RingStatus.Instance.G_LastHitID >= 20)
			{
				// A last-hit id outside 0 to 19 is reset to 0, so the ChrList index used just
				// below stays in range.
				RingStatus.Instance.G_LastHitID = 0;
			}

			yield return StartCoroutine(StageDataManager.Instance.GetHeroFullTexture(RingStatus.Instance.ChrList[RingStatus.Instance.G_LastHitID].chrid));

			// Waits at most 250 fixed-update ticks for item drops to finish and all death
			// animations to end. After that it logs an error and moves on, so a stuck animation
			// cannot hang the win sequence.
			float _maxWaitTime = 250;
			while (true)
			{
				if (!DropItemManager.ChkDropItem()
					&& _CheckOnlyAllDeadAnm())
				{
					break;
				}

				_maxWaitTime--;
				if (_maxWaitTime <= 0)
				{
					Debug.LogError("永久に待ちそうなら強制的に抜ける");
					break;
				}

				yield return YieldInstructionCache.WaitForFixedUpdate;
			}

			// 味方、敵全員の状態異常をクリアする。主に気絶対策
			for (var i = 0; i < 4; ++i)
			{
				// Both collections are length-checked, so fewer than 4 entries does not throw.
				if (G_ChrBall.Length > i)
				{
					G_ChrBall[i].ClrBatStatusEffectAll();
					G_ChrBall[i].ClearAllSpecialStatus();
				}

				if (G_Ring.ChrList.Count > i)
				{
					G_Ring.ChrList[i].ClearKnockedOut();
				}
			}

			// The BGM changes only after the death and drop wait above has finished.
			Beltelio.Singleton<SoundManagerUI>.Instance.PlayBGM(BgmId.BGM_10, SoundManagerUI.CrossFadeTypes.StopWhilePlay, 0.5f);

			// ボスコンマイの演出が終わるまで待つ
			while (!_WaitKOEnd())
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			// ボスコンマイの演出が終わったら再び暗くしておく
			yield return StartCoroutine(DarknessPanel.instance.HideIfNeeded(G_Ring.G_RingType));

			//終了演出開始
			while (!_StartWin())
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;          //待ち
			}

			//終了演出終了待ち
			while (!_WaitWinEnd())
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			// CLEAR is neither FIGHT nor NEXT, so _StageExec moves to STGEND and then to the title
			// scene or the result notification.
			G_FightSts = FIGHT_STS.CLEAR;
		}
		else
		{
			// ラウンドクリア！
			StageDataManager.Instance.NowRoundInt++;
			//ターンをリセット
			G_RoundTurnNum = (shielded_int)1;

			//敵全てが黒くなるまで待つ、その間に"死したキャラは言う"演出をする
			while (!_WaitKOEnd()) yield return YieldInstructionCache.WaitForFixedUpdate;
			//次のラウンドに進む時だけにTRUE
AuthModel.PlayData.roundMoveFlag = true;

			//ラウンド移動
			Coroutine cr = StartCoroutine(_ChrRingOut());
			// The ring-out coroutine must finish completely before ring-out checks begin.
			yield return cr;
			// These flags are passed by ref to RingOutCheck and carry its state across loop
			// iterations.
			bool _back_flg = false;
			bool _back_start_flg = false;
			bool _consideredDeadFlag = false;
			// On the first pass where RingOutCheck returns false, the round transition is started
			// once and awaited until _StartRoundTransition returns true. Later passes only wait.
			// If RingOutCheck returns true immediately, the transition is never started.
			while (!RingOutCheck(ref _back_flg, ref _consideredDeadFlag))
			{
				if (!_back_start_flg)
				{
					_back_start_flg = true;
					//次へ進む
					while (!_StartRoundTransition())
					{
						yield return YieldInstructionCache.WaitForFixedUpdate;  //待ち
					}
				}

				yield return YieldInstructionCache.WaitForFixedUpdate;              //待ち
			}

			//次へ進む
			while (!_WaitRoundTransitionEnd()) yield return YieldInstructionCache.WaitForFixedUpdate;

			//味方敵全員の状態異常をクリアする。主に気絶対策
			for (int i = 4; i < 20; ++i)
			{
				// Only slots 4 to 19 are cleared on this path, and G_ChrBall is indexed without
				// the length check used on the final-clear path.
				G_ChrBall[i].ClrBatStatusEffectAll();
				G_ChrBall[i].ClrBombObject();
				G_ChrBall[i].ClearAllSpecialStatus();
			}

			// NEXT makes _StageExec increment the stage and return to STGSETUP, which starts the
			// next fight coroutine.
			G_FightSts = FIGHT_STS.NEXT;
		}
	}

	IEnumerator TurnStartYogaPoseIfNeededCo(int chrId)
	{
		Debug.Log("#TurnStartYogaPoseIfNeededCo chrId=" + chrId);
		// Returns without acting for an invalid index, a character without the yoga ability, or
		// when _CheckBadStatus returns false.
		if (!RingStatus.Instance.ChrList.IsValidIndex(chrId)) yield break;
		var chrStatus = RingStatus.Instance.ChrList[chrId];
		if (!chrStatus.HasYogaPoseAbility()) yield break;
		if (!_CheckBadStatus(chrStatus.chrid)) yield break;
		var abilityDataList = chrStatus.abilityDataList.FindAll(aData => aData.abilityType == AbilityData.Type.YogaPose);
		// The highest valueARate among all yoga abilities is used. For example, rates 0.2 and 0.5
		// give 0.5.
		float rate = abilityDataList.Max(aData => aData.valueARate);
		// 一瞬待ってからやる。(大カウントが消えるのを待たせる)
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The pose plays when the random value from GetRandFLogic is at or below the rate.
		if (NikuMath.GetRandFLogic(1f, 0f) <= rate)
		{
			yield return StartCoroutine(chrStatus.chrBall.YogaPoseCo());
		}
	}

	IEnumerator TurnStartYogaPoseIfNeededEnemyCo()
	{
		// Starts one coroutine per qualifying slot from 0 to 19, so the poses run concurrently,
		// then waits for all of them. Unused, dead, leaving and summoned characters are skipped,
		// as are slots controlled by this client.
		List<Coroutine> coList = new List<Coroutine>();
		for (var i = 0; i < 20; i++)
		{
			if (!G_Ring.ChrList[i].chkUseChara()) continue;
			if (G_Ring.ChrList[i].chkDeadChara(false)) continue;
			if (G_Ring.ChrList[i].chkLeaveChara()) continue;
			if (G_Ring.ChrList[i].chkSummonsChara()) continue;
			if (ChkMyClientPlayer(i) == false)
			{
				coList.Add(StartCoroutine(TurnStartYogaPoseIfNeededCo(i)));
			}
		}

		yield return this.WaitForCoroutineGroup(coList);
	}

	#endregion

	#region [ GET/SET ]

	/// <summary>
	/// インスタンス取得
	/// </summary>
	public static SeqBattle Instance
	{ get { return G_instance; } }

	public GamePageScene GamePageScene
	{ get { return _GamePageScene; } private set { _GamePageScene = value; } }

	public PvpPageScene PvpPageScene
	{ get { return _PvpPageScene; } private set { _PvpPageScene = value; } }

	//参照プロパティ
	public BoundEffect		InstanceG_BoundEffect	{ get	{ return G_BoundEffect; }}

	public int G_RoundTurnNum_FirstAttackSafe
	{
		// A round turn of 0 is reported as 1. For example, 0 gives 1 and 3 gives 3.
		get { return ((int)G_RoundTurnNum == 0) ? 1 : (int)G_RoundTurnNum; }
	}

	public GameObject		_G_BoosKoBgObj	{ get { return G_BossKoBgObj; } }

	//外部状態取得
	public bool				SeqBattlePrefabsLoaded	{ get { return G_SeqBattlePrefabsLoadF; } }

	//アローベクトルを取得
	public Vector2			ArrowVector	{ get { return (G_VectST==G_VectED) ? Vector2.up : G_VectST - G_VectED; } }

	//Ctypeフラグ
	public bool IsCtypeSkillFlag
	{
		get { return _CtypeSkillFlag; }
		set { _CtypeSkillFlag = value; }
	}

	#endregion

	#region [ SYSTEM ]

	protected override void Awake()
	{
		base.Awake();
		InitSessionMode();

		// Sets the static Instance and returns all battle state to its starting values. The ring,
		// items and ball tables stay null until they are loaded.
		G_instance			= this;
		G_BattleSts			= BATTLE_STS.NONE;
		Initialized			= false;

		G_Transform			= transform;
		G_DebWaitCnt		= 0f;

		G_BallBase			= null;
		G_LifeBase			= null;
		G_InfoBase			= null;
		G_BoundEffect		= null;

		G_ChrSortTBL		= null;
		G_ChrIDTBL			= null;
		G_ChrBall			= null;
		G_ChrLife			= null;
		G_ChrInfo			= null;

		G_SklHitID			= -1;
		G_SklHitIDSub		= -1;
		G_SkillHitIdList.Clear();
		G_TagRunID			= -1;

		G_Ring				= null;
		G_Item				= null;
		G_SkillItem			= null;

		G_FightSts			= FIGHT_STS.NONE;
		G_PhaseSts			= PHASE_STS.INIT;
		G_PhaseSub			= 0;

		G_TargetIDList		= new List<int>();
		G_AimTargetIdList	= new List<int>();
		G_SortIdWork		= new List<NikuValueSort>();

		// These per-slot ring-in arrays are sized to 20 entries.
		G_RingInStPos		= new Vector2[20];
		G_RingInEdPos		= new Vector2[20];
		G_RingInJumpHeight	= 0f;
		G_RingInJumpSpeed	= 0f;
		G_RingInJumpAngle	= new float[20];

		_GamePageScene		= null;
		_PvpPageScene		= null;

		G_TurnNum			= (shielded_int)0;
		// The round turn counter starts at 1, while the total turn counter starts at 0.
		G_RoundTurnNum		= (shielded_int)1;
		G_LastHitFlag		= false;

		G_KKDFlg				= false;
		KKDSuccessFlag			= false;
		K_KKDResultDetermined	= false;
		KKDResultData			= new KkdResultData();
		KKDResultDataIsNull		= true;

		G_BossKoAnimeFlag	= false;
		G_BossKoBgObj		= null;
		G_BossKoBgTrans		= null;

		G_ExObjSetupSTS		= EXOBJSETUPSTS.INIT;
		K_IsLoadingScreen	= true;
		G_SpecialBallCnt	= 0;
		G_FinishHold		= PVPSectionData.FinishHoldBonus.None;
	}

	private void OnStartScene(bool isFirstTime)
	{
		if (isFirstTime)
		{
			StartLoadSeqBattlePrefabs();
		}
	}

	protected override void OnDestroy()
	{
		// When the object and all three resource holders are already null, there is nothing to
		// release, and base.OnDestroy is skipped as well.
		if (gameObject == null && G_Item == null && G_Ring == null && G_SkillItem == null)
		{
			return;
		}

		base.OnDestroy();

		G_RingItemSetupSTS = RINGITEMSETUPSTS.INIT;
		if (G_Item != null)
		{
			G_Item.ClearResorce();
			G_Item = null;
		}

		// Skill items are released only in PvP mode.
		if (GetBattleMode() == SessionMode.PVP)
		{
			G_SkillBallSetupSTS = SKILLBALLSTS.INIT;
			if (G_SkillItem != null)
			{
				G_SkillItem.ClearResorce();
				G_SkillItem = null;
			}
		}

		if (G_Ring != null)
		{
			G_Ring.ClearResorce();
			G_Ring = null;
		}

		// The static managers are cleared on every destroy that gets past the first check.
		HitManager.Clear();
		RingExObjManager.ClearResorce();
		G_ExObjSetupSTS = EXOBJSETUPSTS.INIT;
		TargetAimManager.Clear();
		RingCashManager.Clear();
	}

	public void StartLoadSeqBattlePrefabs()
	{
		StartCoroutine(LoadSeqBattlePrefabs());
	}

	protected override void FixedUpdate()
	{
		// Initialize is retried on every fixed tick until it returns true. Nothing else in this
		// method runs until then.
		if (!Initialized)
		{
			Initialized = Initialize();
			if (!Initialized)
			{
				return;
			}
		}

		switch (G_BattleSts)
		{
		// The flow goes INIT, then DEBWAIT, then RESLOAD after one second, and later STGSETUP and
		// STGEXEC.
		case BATTLE_STS.INIT:
			PlayerBattleSerifData.ResetBattleSerifIndex();
			G_DebWaitCnt = 0f;
			G_BattleSts = BATTLE_STS.DEBWAIT;
			break;

		case BATTLE_STS.DEBWAIT:
			// Inside FixedUpdate, Time.deltaTime is the fixed step, so this accumulates simulated
			// time until it reaches 1 second.
			G_DebWaitCnt += Time.deltaTime;
			if (G_DebWaitCnt >= 1f)
			{
				G_DebWaitCnt = 0f;
				UIManager.SetCoroutine(StageInitResource());
				// RESLOAD has no case in this switch, so the machine stays idle until another
				// method sets G_BattleSts.
				G_BattleSts = BATTLE_STS.RESLOAD;
			}
			break;

		case BATTLE_STS.STGSETUP:
			G_FightSts = FIGHT_STS.FIGHT;
			if (isPvpMode)
			{
				StartCoroutine(roundFightMainPvP());
			}
			else
			{
				StartCoroutine(roundFightMain());
			}
			G_BattleSts = BATTLE_STS.STGEXEC;
			break;

		case BATTLE_STS.STGEXEC:
			_StageExec();
			break;

		case BATTLE_STS.STGEND:
			G_BattleSts = BATTLE_STS.EXIT;
			break;

		case BATTLE_STS.EXIT:
			// EXIT sets stageEndFlag again on every tick.
			AuthModel.PlayData.stageEndFlag = true;
			break;
		}

		// Phase processing runs after the battle switch in the same tick, and only while phase
		// processing is enabled and the fight is in FIGHT. The character display update is skipped
		// when the phase has just set NEXT.
		if (K_EnablePhaseProcess && G_FightSts == FIGHT_STS.FIGHT)
		{
			_PhaseExec();

			if (G_FightSts != FIGHT_STS.NEXT)
			{
				charaDispUpdate();
			}
		}
	}

	/// <summary>
	/// ステージ実行中の戦闘状態チェック
	/// </summary>
	private void _StageExec()
	{
		// 戦闘中
		if (G_FightSts == FIGHT_STS.FIGHT)
		{
			return;
		}

		// 次のステージへ
		if (G_FightSts == FIGHT_STS.NEXT)
		{
			AuthModel.PlayData.stage++;
			G_BattleSts = BATTLE_STS.STGSETUP;
			return;
		}

		// STGEND is set first. With boot mode 1 the game jumps to the title scene and stays in
		// STGEND. Otherwise the state becomes EXIT and the result is reported. Since STGEXEC is
		// left either way, this runs only once.
		G_BattleSts = BATTLE_STS.STGEND;
		if (AuthModel.PlayData.btl_boot_mode == 1)
		{
			UIManager.NextScene("SeqTitle", true, true);
			return;
		}

		G_BattleSts = BATTLE_STS.EXIT;
		if (GetBattleMode() == SessionMode.PVP)
		{
			_NotifyPvpClear();
		}
		else
		{
			_NotifyQuestClear();
		}
	}

	/// <summary>
	/// PVPの結果を通知
	/// </summary>
	private void _NotifyPvpClear()
	{
		PVPSectionData sectionData = SectionDataManager.instance.pvpSectionData;
		// finishHold is reset to None first, so only a win carries G_FinishHold through.
		sectionData.finishHold = PVPSectionData.FinishHoldBonus.None;

		PvpBattleAnalyticData analyticData = StageDataManager.Instance.pvpBattleAnalyticData;
		analyticData.clearHPLeft = (int)G_Ring.G_LifePCNOW;
		analyticData.clearTurn = (int)G_TurnNum;
		// Battle duration is the elapsed time since G_BattleStartTime, truncated to whole seconds.
		analyticData.battleDuration = (int)(Beltelio.Util.DateTimeUtil.Now - G_BattleStartTime).TotalSeconds;

		// Each result phase and its WAIT counterpart map to the same result. Any other phase
		// leaves pvpResult unchanged.
		switch (G_PhaseSts)
		{
		case PHASE_STS.WIN:
		case PHASE_STS.WINWAIT:
			sectionData.pvpResult = PVPSectionData.PVPResultEnum.Win;
			sectionData.finishHold = G_FinishHold;
			break;

		case PHASE_STS.LOSE:
		case PHASE_STS.LOSEWAIT:
			sectionData.pvpResult = PVPSectionData.PVPResultEnum.Lose;
			break;

		case PHASE_STS.DRAW:
		case PHASE_STS.DRAWWAIT:
			sectionData.pvpResult = PVPSectionData.PVPResultEnum.Draw;
			break;
		}

		PvpPageScene.PvpClear(analyticData, PvpGoOffline);
	}

	/// <summary>
	/// クエストクリアを通知
	/// </summary>
	private void _NotifyQuestClear()
	{
		StageDataManager.Instance.battleAnalyticData.clearTurn = (int)G_TurnNum;

		if (K_IsCoopMode)
		{
			// In coop mode the clear waits for state sync. The callback then updates leaving
			// players, reports the clear, records withdrawals with logging, leaves the room,
			// unregisters callbacks, and only then opens the clear page.
			WaitForStateSync(false, () =>
			{
				UpdateLeavingPlayers();
				K_CoopSession.QuestClear();
				_SetWithdrawPlayers(true);
				K_CoopSession.LeaveRoom();
				UnregisterCoopCallbacks();
				GamePageScene.GameClear(StageDataManager.Instance.battleAnalyticData);
			});
		}
		else
		{
			// A session that was coop but is no longer coop records withdrawals without logging.
			if (K_WasCoopMode)
			{
				_SetWithdrawPlayers(false);
			}
			GamePageScene.GameClear(StageDataManager.Instance.battleAnalyticData);
		}
	}

	/// <summary>
	/// 途中離脱したプレイヤーを集計データに反映
	/// </summary>
	private void _SetWithdrawPlayers(bool withLog)
	{
		// The list is replaced on each call, so repeated calls do not add duplicate ids. Each
		// withdrawn player's first hero id is removed from the drop list.
		StageDataManager.Instance.battleAnalyticData.giveUpPlayerIds = new List<int>();
		foreach (CoopPlayer player in _withdrawPlayerList)
		{
			if (withLog)
			{
				Debug.LogError("WITHDRAW >>> " + player.playerHelperData.id);
			}
			StageDataManager.Instance.battleAnalyticData.kizunaDropPlayerHeroIds.Remove(player.playerHeroDataList[0].id);
			StageDataManager.Instance.battleAnalyticData.giveUpPlayerIds.Add(player.playerHelperData.id);
		}
	}

	/// <summary>
	/// 処理フェーズの実行
	/// </summary>
	private void _PhaseExec()
	{
		switch (G_PhaseSts)
		{
		case PHASE_STS.INIT:
			_PhaseRoundInit();
			break;

		case PHASE_STS.TURNSTART:
			// Post-increment means the logger receives the turn number from before the increment.
			BattleLogger.InitTurn(K_TotalTurnNum++);
			_PhaseTurnInit();
			break;

		case PHASE_STS.INPUTINIT:
			_PhaseInputInit();
			break;

		case PHASE_STS.INPUTNEXT:
			// INPUTWAIT is set before the coroutine starts, so the next tick does not start a
			// second input coroutine.
			SetPhaseSts(PHASE_STS.INPUTWAIT);
			StartCoroutine("_PhaseSmashInput");
			break;

		case PHASE_STS.SMASH:
			_PhaseSmashExec();
			break;

		case PHASE_STS.SKLRETURN:
			_PhaseSklReturn();
			break;

		case PHASE_STS.SKLEXEC:
			skillExecBranch();
			break;

		case PHASE_STS.SKLMONGOLEND:
			StartCoroutine(_MongolBomberEndPhase());
			// Starting the coroutine and switching to the WAIT state in the same tick means the
			// end phase starts once.
			SetPhaseSts(PHASE_STS.SKLMONGOLENDWAIT);
			break;

		case PHASE_STS.SKLMOKUTESUMAEND:
			StartCoroutine(_MokutesumaEndPhase());
			SetPhaseSts(PHASE_STS.SKLMOKUTESUMAENDWAIT);
			break;

		case PHASE_STS.ENATKSETUP:
			_PhaseEnemyAtackSetup();
			break;

		case PHASE_STS.ENATK:
			_PhaseEnemyAtack();
			break;

		case PHASE_STS.ENATKDISP:
			_PhaseEnemyAtackCurDisp(true);
			// The first display call passes true exactly once. After that, the loop state calls it
			// with false on every tick.
			SetPhaseSts(PHASE_STS.ENATKDISPLOOP);
			break;

		case PHASE_STS.ENATKDISPLOOP:
			_PhaseEnemyAtackCurDisp(false);
			break;

		case PHASE_STS.ENSPABL:
			StartCoroutine(_PhaseSpecialAbility());
			break;

		case PHASE_STS.TURNEND:
			_PhaseTurnEnd();
			break;

		case PHASE_STS.WIN:
			_PhaseWin();
			break;

		case PHASE_STS.LOSE:
			_PhaseLose(false);
			break;

		case PHASE_STS.DRAW:
			_PhaseDraw();
			break;

		case PHASE_STS.GAMEOVER:
			_PhaseGameover();
			break;

		case PHASE_STS.GIVEUP:
			_PhaseGiveup();
			break;

		// 待ち
		case PHASE_STS.SKLEXECWAIT:
		// These wait states do nothing here. The phase moves on only when something else sets it.
		case PHASE_STS.SKLMONGOLENDWAIT:
		case PHASE_STS.SKLMOKUTESUMAENDWAIT:
		case PHASE_STS.ENSPABLWAIT:
		case PHASE_STS.EXIT:
			break;
		}
	}

	/// <summary>
	/// 入力フェーズの開始
	/// </summary>
	private void _PhaseInputInit()
	{
		if (!InputProviderHelper.CanShowSerif())
		{
			BattleSerifEffectManager.HideAll();
		}

		if (ChkCharaPlayer(G_Ring.G_PhaseID))
		{
			SoltemexDebugDataInspector.shotCount++;
			// With an item throw pending, this returns before the flags are reset and before
			// INPUTWAIT is set, so the phase stays INPUTINIT and this method runs again next tick.
			if (RingItemManager.CheckThrowItem())
			{
				return;
			}

			G_LoseStartFlg		= false;
			G_ContinueFlg		= false;
			G_KKDFixedFlg		= false;
			KKDSuccessFlag		= false;
			BattleResumeAccess();
			G_HeroDetailActionFlag = true;
			TurorialPierceAttackStart();
		}

		// Pause is cleared, and the time scale and fixed step are reset, so slowed or paused
		// timing from an earlier phase does not carry into input.
		AuthModel.PlayData.menu_push_F	= true;
		AuthModel.PlayData.pause_F		= false;
		Time.timeScale					= 1f;
		Time.fixedDeltaTime				= K_FIXED_DELTA_TIME;

		SetPhaseSts(PHASE_STS.INPUTWAIT);
		if (K_IsMultiplayerMode) StartMultiplayerTurnHandler();
		StartCoroutine("_PhaseSmashInput");
	}

	public override IEnumerator OnOpenUI()
	{
		// Waits one fixed update before showing the UI.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Show();
	}

	#endregion
}
