/*
 * Runs the battle scene's turn-end processing. It polls whether the turn-end animations have
 * finished, including death, HP bar, gimmick object, skill charge, evasion, invisibility and curse
 * animations. It applies per-turn status updates to player slots after the player turn, or to
 * enemy slots after the last enemy turn. Within those updates it deals poison, area-slash and
 * three kinds of pursuit damage. It also runs a screen filter that static
 * StartExFilter/EndExFilter calls reference-count and a coroutine releases. The lightning gimmick
 * is a sub-phase machine: _PhaseTurnEnd_Rakurai dispatches on G_PhaseSub values 14 to 18, each
 * step writes the next G_PhaseSub, and the caller must keep calling it until it leaves that range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// バトルシーン
/// </summary>
public partial class SeqBattle : UIBase
{
	#region アニメーションチェック関数
	/// <summary>
	///反射処理待ち
	///ターン終了演出の死亡演出終了を待つ
	/// </summary>
	/// <returns>
	///まだ演出終了していない場合：false<br>
	///演出終了の場合：true</returns>
	private bool _ChkAllDeadAnm()
	{
		// Scans enemy slots twice. The first pass has a side effect: it starts the death animation
		// for used enemies that are not alive, not leaving and not yet in their dead effect. The
		// second pass computes the result.
		bool flg = true;
		for (int cId = ChrInfo.SLOTID_CHARAEM_TOP; cId < CHARA_MAX; cId++)
		{
			if (!this.G_Ring.ChrList[cId].chkUseChara())
			{
				continue;
			}
			if ((!this.G_ChrBall[cId].G_DeadEffectFlg) &&
				(!this.G_Ring.ChrList[cId].chkAliveChara()) && (!this.G_Ring.ChrList[cId].chkLeaveChara()))
			{
				// The boss slot only starts its death animation when its stage property equals the
				// value tested below. Its linked objects are erased either way, just like every
				// other slot that reaches this branch.
				if (cId == RingCashManager.GetBossSlot())
				{
					ulong prop = StageDataManager.Instance.GetCharaProperty(cId);

					if (prop == 2048ul)
					{
						this.G_ChrBall[cId].SetDead();
					}
				} 
				else 
				{
					this.G_ChrBall[cId].SetDead();
				}
				RingExObjManager.EraseLinkObject(cId);
			}
		}

		// Returns false while any used enemy slot has HP at or below zero and is not marked as
		// leaving, so callers keep waiting until every such slot has left.
		for (int cId = ChrInfo.SLOTID_CHARAEM_TOP; cId < CHARA_MAX; cId++)
		{
			if (this.G_Ring.ChrList[cId].chkUseChara() && (this.G_Ring.ChrList[cId].getHitpoint() <= 0)
				&& (!this.G_Ring.ChrList[cId].chkLeaveChara()))
			{
				flg = false;
				break;
			}
		}
		return flg;
	}

	/// <summary>
	/// Performs the same death-wait checks as _ChkAllDeadAnm without starting any animation. It
	/// additionally requires every used, non-leaving enemy to be in CONF_READY, and it uses
	/// chkAliveChara(false). It stops at the first slot that fails.
	/// </summary>
	private bool _CheckOnlyAllDeadAnm()
	{
		bool flg = true;
		for (int i = ChrInfo.SLOTID_CHARAEM_TOP; i < CHARA_MAX; i++)
		{
			if (!G_Ring.ChrList[i].chkUseChara())
			{
				continue;
			}
			if (!G_Ring.ChrList[i].chkLeaveChara() && G_ChrBall[i].GetConf() != ChrBall.CONF_STS.CONF_READY)
			{
				flg = false;
				break;
			}
			if (!G_ChrBall[i].G_DeadEffectFlg &&
				!G_Ring.ChrList[i].chkAliveChara(false) &&
				!G_Ring.ChrList[i].chkLeaveChara())
			{
				flg = false;
				break;
			}
			if (G_Ring.ChrList[i].getHitpoint() <= 0 &&
				!G_Ring.ChrList[i].chkLeaveChara())
			{
				flg = false;
				break;
			}
		}
		return flg;
	}

	/// <summary>
	/// 反射処理待ち
	/// 演出終了を待つ
	/// 外部ギミック
	/// </summary>
	/// <returns>
	/// まだ演出終了していない場合：false<br>
	/// 演出終了の場合：true
	/// </returns>
	private bool _ChkExObjEndAnim()
	{
		bool flg = true;
		// Reports finished only when the manager's list of objects pending deletion is empty; one
		// pending object is enough to keep waiting.
		List<RingExObj> objList = RingExObjManager.GetDeleteExObjList();
		// リストがあったら
		if (objList.Count > 0)
		{
			flg = false;
		}
		return flg;
	}

	#endregion

	/// <summary>
	/// スキルカウントアニメーションのチェック
	/// 
	/// ターン終了処理待ちで追加
	/// </summary>
	/// <returns></returns>
	private bool _ChkSkillCountAnim()
	{
		// Returns false while any player slot still has its skill charge animation flag set.
		bool flg = true;
		// スキルの数分回す
		for (int k = ChrInfo.SLOTID_MYPC_TOP; k < ChrInfo.SLOTMAX_MYPC; k++)
		{
			if (G_ChrInfo[k].SkillChargeAnimFlg)
			{
				flg = false;
				break;
			}
		}
		return flg;
	}

	/// <summary>
	/// ターン終了処理の演出終了待ち判定
	/// </summary>
	/// <returns>
	///ターン終了処理の演出が残っている場合：true<br>
	///ターン終了処理の演出が無い場合：false</returns>
	private bool IsTurnEndWaitBreak
	{
		// Returns true at the first still-running animation, so later checks are skipped. The
		// final _ChkAllDeadAnm call can start death animations, but only when every earlier check
		// reported nothing running.
		get
		{

			// 気絶回避の演出中
			bool ret = this.G_Ring.ChrList.Exists(aChrStatus => aChrStatus.chrBall.inStunEvadedAnimation);

			if (ret) { return true; }
			
			ret = this.G_Ring.ChrList.Exists(chrStatus => chrStatus.G_AdditionalWeakFadingOut);

			if (ret) { return true; }
			// 初回攻撃バフを使った演出中
			ret = this.G_Ring.ChrList.Exists(_chrStatus => _chrStatus.chrBall.IsInitialAttackBuffUsedAnimationRunning);
			if(ret) { return true; }
			// ターンエンド時の回避終了を待つ
			ret = this.G_Ring.ChrList.Exists(_cs => !_cs.chrBall.IsTurnEndEvadeFinished);
			if(ret) { return true; }
			// ターンエンド時の透明化終了を待つ
			ret = this.G_Ring.ChrList.Exists(_cs => _cs.IsInInvisibleAnimation);
			if(ret) { return true; }
			// 黒蜘蛛の呪い中
			ret = G_Ring.ChrList.Where(_cs => !_ChkNonTargetChara(_cs, false)).ToList()
				.Exists(_cs => _cs.chrBall.IsBlackWidowCurseOngoing);
			if(ret) { return true; }
			// ラウンド絡みのギミック
			var list = RingExObjManager.GetAllRoundGimmickList;
			// Waits while any round-related gimmick object still has its animation flag set.
			ret = list.Exists(aObjId => RingExObjManager.ChkAnimeFlag(aObjId));
			if(ret) { return true; }

			if (isWaitingForGigantificationAnimation)
				return true;	

			// ターン終了演出のHPバー演出終了を待つ
			if (isNotPvpMode ? !this._ChkAllHpBarAnm () : !this._ChkAllHpBarAnmPvP ()) { return true; }
			// ターン終了演出の死亡演出終了を待つ
			if (!this._ChkAllDeadAnm()) { return true; }
			return false;
		}
	}

	#region ターン終了処理分割

	/// <summary>
	/// ターン終了時に回避を解除する
	/// </summary>
	private void FinishAnimationLeft()
	{
		// Clears evasion only for characters that both have an evasion ability type and are
		// currently evading.
		foreach(var cs in G_Ring.ChrList)
		{
			if((cs.abilityEvasionType != AbilityData.Type.None) &&
				cs.IsInEvasion)
			{
				cs.TurnEndClearEvade();
			}
		}
	}
	/// <summary>
	/// ターン中に蓄積されたステータスの反映、一定ターンごとの更新
	/// </summary>
	private void _UpdateTurnEndStatus ()
	{
		// There are three branches. After the player turn (PCEND), all player slots are updated,
		// including the KKD buff that only this branch applies, and both SP object timer sets are
		// updated. After the last enemy turn, enemy slots are updated and only the player SP
		// object timers are updated. Otherwise only the damage-up and first-attack buffs are
		// ended.
		if (this.G_Ring.GetTurnState () == NIKU_ENUMS.TURNSTATE.PCEND)
		{
			//次のターンが回復ターンのときのみステータスを更新
			for (int k = ChrInfo.SLOTID_MYPC_TOP; k < ChrInfo.SLOTMAX_MYPC; k++)
			{
				this._updateKKDBuff(k);
				this._updateAttrCoef(k);
				this._updatePowerDebuff(k);
				this._updateSpeedDebuff(k);
				// ExeBatStatus runs before _updateBatStatus, so poison and area-slash damage use
				// this turn's flags and amounts before they are advanced.
				this.ExeBatStatus(k);
				this._updateBatStatus(k);
				this._updateAdditionalWeakPoint(k);
				this._updateInvisible(k);
				
				UpdateAbilityAttackCoef(k);

				UpdateSpAttackCoef(k);
				UpdateSpDefenceCoef(k);

				UpdateSmashPursuit(k);
				UpdateDingPursuit(k);
				UpdateSlashPursuit(k);
			}

			//赫倍率を終了させる
			this._EndDamageAttackUp(G_Ring.G_PhaseID);

			//初回攻撃バフを終了させる
			_updateInitialAttackBuff(G_Ring.G_PhaseID);

			_updateSpObjTimer();	//ターン終了SPｽｷﾙﾀｲﾏｰ更新
			_resetSpObjHitThroughFlg();	//ターン終了SPｽｷﾙﾀｲﾏｰ更新後、SPｽｷﾙﾋｯｽﾄ判定ｽﾙｰﾌﾗｸﾞﾘｾｯﾄ

			_updatePlayerSpObjTimer();	//ターン終了SPｽｷﾙﾀｲﾏｰ更新
			_resetPlayerSpObjHitThroughFlg();	//ターン終了SPｽｷﾙﾀｲﾏｰ更新後、SPｽｷﾙﾋｯｽﾄ判定ｽﾙｰﾌﾗｸﾞﾘｾｯﾄ

			// Counter status is advanced for every enemy slot, used or not, only after the player
			// turn.
			for (int en = ChrInfo.SLOTID_CHARAEM_TOP; en < CHARA_MAX; en++)
			{
				this._updateCounterStatus(en);
			}
			// ターン終了エフェクト
			this._perTurnUpdate();
		}
		else if (this._ChkTurnLastEnemy ())
		{
			// Applies the same per-slot updates as the player branch to enemy slots, minus the KKD
			// buff.
			for (int en = ChrInfo.SLOTID_CHARAEM_TOP; en < CHARA_MAX; en++)
			{
				this._updateAttrCoef(en);
				this._updatePowerDebuff(en);
				this._updateSpeedDebuff(en);
				this.ExeBatStatus(en);
				this._updateBatStatus(en);
				this._updateAdditionalWeakPoint(en);
				this._updateInvisible(en);
				
				UpdateAbilityAttackCoef(en);

				UpdateSpAttackCoef(en);
				UpdateSpDefenceCoef(en);

				UpdateSmashPursuit(en);
				UpdateDingPursuit(en);
				UpdateSlashPursuit(en);
			}

			_updatePlayerSpObjTimer();	//ターン終了SPｽｷﾙﾀｲﾏｰ更新

			_resetPlayerSpObjHitThroughFlg();	//ターン終了SPｽｷﾙﾀｲﾏｰ更新後、SPｽｷﾙﾋｯｽﾄ判定ｽﾙｰﾌﾗｸﾞﾘｾｯﾄ

			// The damage-up and first-attack buffs are only ended here when a phase character is
			// set.
			if (G_Ring.G_PhaseID != -1) {
				//赫倍率を終了させる
				this._EndDamageAttackUp(G_Ring.G_PhaseID);

				//初回攻撃バフを終了させる
				_updateInitialAttackBuff(G_Ring.G_PhaseID);
			}

			// ターン終了エフェクト
			this._perTurnUpdate();
		}
		else
		{
			//赫倍率を終了させる
			this._EndDamageAttackUp(G_Ring.G_PhaseID);

			//初回攻撃バフを終了させる
			_updateInitialAttackBuff(G_Ring.G_PhaseID);
		}

	}

	/// <summary>
	/// 状態異常による属性倍率への影響
	/// </summary>
	/// <param name="id"></param>
	private void ExeBatStatus(int id)
	{
		// Poison truncates the stored damage to int and then scales it by the reduction rate with
		// truncation. For example, 150 at a rate of 0.5 gives 75. The damage goes through
		// SetCharaExDmage with -1 as the last argument.
		ChrStatus st = this.G_Ring.ChrList[id];

		if (st.BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.POISON].FLAG)
		{
			Vector2 pos = st.nowpos2;
			HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_FA_DARK, pos.x, pos.y, 0.2f);
			st.chrBall.SetKnockBack();

			int dmg = (int)st.BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.POISON].DAMAGE;
			// 猛毒ダメージ減少
			dmg = (int)(dmg * st.PoisonReductionDamageRate());
			SetCharaExDmage(id, dmg, -1);
		}
		
		// Area slash damages every character that is not skipped by ChkTeamEnemy against the
		// afflicted one and is not a non-target. The afflicted character itself is included, since
		// its distance is 0.
		if (st.BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.SLASHFIXEDAREAPURSUIT].FLAG)
		{
			StartCoroutine (PlayStatusChangeText(NIKU_ENUMS.CHRBUFFTYPE.STEALTHATTACKTEXT, 1.5f));
			float baseRad = 175f;
			G_Ring.ChrList.ForEach(_cs =>
			{
				if(ChkTeamEnemy(_cs.chrid, st.chrid)) return;
				if(_ChkNonTargetChara(_cs, false)) return;

				// The radius grows with the target's height. For example, sizeH 40 gives 175 + 40
				// = 215, so a target 220 away is skipped.
				float rad = baseRad + _cs.sizeH;
				if(NikuMath.GetPoint2Dist(st.nowpos, _cs.nowpos) > rad) return;

				// Knockback is only started when the target is not already in knockback.
				if(!_cs.chrBall.IsConfKnockBack())
				{
					_cs.chrBall.SetKnockBack();
				}

				Vector2 pos = _cs.nowpos2;
				HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_02, pos.x, pos.y, 0.2f, (float)NikuMath.GetRandFloat(0, SD_ROT_RETURNJUMP));
				
				// The area-slash amount is applied without any reduction rate, unlike poison.
				var dmg = (int)st.BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.SLASHFIXEDAREAPURSUIT].DAMAGE;
				SetCharaExDmage(_cs.chrid, dmg, -1);
			});
		}
	}

	/// <summary>
	/// ターン終了時の更新
	/// </summary>
	private void _perTurnUpdate()
	{
		// Outside PvP all slots up to CHARA_MAX are visited; in PvP only the first CHRSLOTMAX_MYPC
		// slots are. Dead-effect, unused and leaving characters are skipped.
		var slot = isNotPvpMode ? CHARA_MAX : ChrInfo.CHRSLOTMAX_MYPC;
		for( int i = 0; i < slot; ++i)
		{
			var chr = G_Ring.ChrList[i];
			if(chr.chrBall.G_DeadEffectFlg) continue;
			if(!chr.chkUseChara()) continue;
			if(chr.chkLeaveChara()) continue;

			// 黒蜘蛛のターン数減少
			chr.UpdateBlackWidowCurse();
		}
	}

	/// <summary>
	/// ターン開始前のFilterStart
	/// </summary>
	public static void StartExFilter() {
		// フィルター有効中？
		if(_exFilterUsage == 0) {
			// フィルター有効にする
			for(var i = isNotPvpMode ? CHARA_MAX : ChrInfo.CHRSLOTMAX_MYPC; 
				i-- > 0; ) {
				// Only the first caller, when the counter is 0, flags every slot in range and
				// turns on the fade. The loop counts down from the slot count to 0 through the i--
				// > 0 test.
				Instance.G_Ring.ChrList[i].setStatusFlag(268435456ul);
			}
			RingSysFade.Instance.SetColorFade();
			SetSpFilterON(false);
			_exFilterUsage += 1;

			// The coroutine is what actually removes the filter, either once the counter drops to
			// 0 or after the timeout.
			Instance.StartCoroutine(ExFilterControl());
		} else {
			// Nested starts only raise the counter and share the coroutine already running.
			_exFilterUsage += 1;
		}
	}

	/// <summary>
	/// ターン開始前のFilterEnd
	/// </summary>
	public static void EndExFilter() {
		// いらない気もするけど念のため
		_exFilterUsage -= 1;
		// The clamp keeps unmatched End calls from driving the counter negative. For example, 0
		// goes to -1 and is reset to 0, so the next Start still sees 0.
		_exFilterUsage = Math.Max(_exFilterUsage, 0);
	}

	/// <summary>
	/// フィルター処理
	/// StartExFilterで開始、EndExFilterで終了、
	/// もしくは5秒後に解除する
	/// </summary>
	/// <returns></returns>
	private static IEnumerator ExFilterControl() {
		// Waits one fixed step first, then loops while the counter is positive and fewer than 5
		// seconds of fixed steps have passed. With a step of 0.02 that is 250 steps even if
		// EndExFilter is never called.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		float elapsed = 0;
		while(_exFilterUsage > 0 && elapsed < 5) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
			elapsed += K_FIXED_DELTA_TIME;
		}
		// Forcing the counter to 0 means a timeout also resets the filter state for the next
		// StartExFilter.
		_exFilterUsage = 0;
		var max = isNotPvpMode ? CHARA_MAX : ChrInfo.CHRSLOTMAX_MYPC;
		for(var i = 0; i < max; ++i) {
			Instance.G_Ring.ChrList[i].clrStatusFlag(268435456ul);
		}
		// フィルター無効にする
		RingSysFade.Instance.ClrColorFade();
		SetSpFilterOFF();
		if(isNotPvpMode) {
			// The HP bars are restarted after the filter ends: the player bar outside PvP, both
			// PvP bars otherwise.
			Instance.G_IngameUIManager.G_PlayerHpBar.Play();
		} else {
			Instance.G_IngameUIManager.G_PlayerHpBar2.Play();
			Instance.G_IngameUIManager.G_EnemyHpBar2.Play();
		}
	}

	/// <summary>
	/// If the pursuit flag is set, this plays the text, hit effect, damage, knockback and sound. It
	/// then advances the pursuit status. The icon is cleared only when that update turned a set
	/// flag off.
	/// </summary>
	private void UpdateSmashPursuit(int id)
	{
		var s = this.G_Ring.ChrList[id];
		if(!s.isEnemyAlive) return;
		var isAttacked = s.smashPursuitStatusInfo.FLAG;
		if(isAttacked)
		{
			StartCoroutine(PlayStatusChangeText(NIKU_ENUMS.CHRBUFFTYPE.STEALTHATTACKTEXT, 1.5f));
			Vector2 pos = s.nowpos2;
			//反射実行時の処理
			HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, pos.x, pos.y, 0.2f, (float)NikuMath.GetRandFloat(0, SD_ROT_RETURNJUMP));

			int dmg = (int)s.smashPursuitStatusInfo.DAMAGE;
			SetCharaExDmage(s.chrid, dmg, -1);
			s.chrBall.SetKnockBack();

			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1.0f);
		}

		// The status advances after the damage, so this turn's hit uses the amount stored before
		// the update.
		s.UpdateSmashPursuitStatus();

		if(isAttacked && !s.smashPursuitStatusInfo.FLAG)
		{
			s.chrBall.ClearSmashPursuitIconEffect();
		}
	}

	private void UpdateDingPursuit(int id)
	{
		var s = this.G_Ring.ChrList[id];
		if(!s.isEnemyAlive) return;
		var isAttacked = s.dingPursuitStatusInfo.FLAG;
		if(isAttacked)
		{
			StartCoroutine(PlayStatusChangeText(NIKU_ENUMS.CHRBUFFTYPE.STEALTHATTACKTEXT, 1.5f));
			// Unlike the other pursuits, the effect is placed sizeH below the character and passed
			// extra scale arguments.
			Vector2 pos = s.nowpos2 + Vector2.down * s.sizeH;
			//反射実行時の処理
			HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, pos.x, pos.y, 0.2f, (float)NikuMath.GetRandFloat(0, SD_ROT_RETURNJUMP), 0, 0.5f, 0.5f);

			int dmg = (int)s.dingPursuitStatusInfo.DAMAGE;
			SetCharaExDmage(s.chrid, dmg, -1);
			s.chrBall.SetKnockBack();

			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_154, 1.0f);
		}

		s.UpdateDingPursuitStatus();

		if(isAttacked && !s.dingPursuitStatusInfo.FLAG)
		{
			s.chrBall.ClearDingPursuitIconEffect();
		}
	}

	private void UpdateSlashPursuit(int id)
	{
		var s = this.G_Ring.ChrList[id];
		if(!s.isEnemyAlive) return;
		var isAttacked = s.slashPursuitStatusInfo.FLAG;
		if(isAttacked)
		{
			StartCoroutine(PlayStatusChangeText(NIKU_ENUMS.CHRBUFFTYPE.STEALTHATTACKTEXT, 1.5f));
			Vector2 pos = s.nowpos2;
			//反射実行時の処理
			HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_02, pos.x, pos.y, 0.2f, (float)NikuMath.GetRandFloat(0, SD_ROT_RETURNJUMP));

			int dmg = (int)s.slashPursuitStatusInfo.DAMAGE;
			SetCharaExDmage(s.chrid, dmg, -1);
			s.chrBall.SetKnockBack();

			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1.0f);
		}

		s.UpdateSlashPursuitStatus();

		if(isAttacked && !s.slashPursuitStatusInfo.FLAG)
		{
			s.chrBall.ClearSlashPursuitIconEffect();
		}
	}

	/// <summary>
	/// 敵の次反射炎消去
	/// </summary>
	private void _nextSpFireCleanup ()
	{
		// For each used enemy slot where ChkCharaCom is true and a next-SP flag is set, the
		// next-SP fire is switched off.
		for (int i = ChrInfo.SLOTID_CHARAEM_TOP; i < CHARA_MAX; i++)
		{
			if (!this.G_Ring.ChrList[i].chkUseChara())
			{
				continue;
			}
			if (ChkCharaCom(i))
			{
				if (GetChrStatus(i).getEmNextSp())
				{
					SetNextSpFireOff(i, false);
				}
							
			}
		}
	}

	//----------------------------------------------------------
	// 赫倍率開始
	// 流れで来ると終了判定されてしまうので
	// 外部用ファンクションとして用意
	//----------------------------------------------------------
	/// <summary>
	/// 赫倍率開始
	/// 流れで来ると終了判定されてしまうので
	/// 外部用ファンクションとして用意
	/// </summary>
	private void checkWaitingEffectStart()
	{
		//-----------------------------------
		// スキル使用時に赫倍率演出再生
		//-----------------------------------
		if (this.G_SkillUseFlag)
		{
			//スキル使用演出中
			if (this.G_Ring.G_PhaseID != -1)
			{
				// When a phase character exists and is considered dead or has an invisible sprite,
				// none of the effects below are shown.
				if (this.G_Ring.ChrList[this.G_Ring.G_PhaseID].IsConsideredDead
					|| this.G_Ring.ChrList[this.G_Ring.G_PhaseID].IsInvisibleSprite)
				{
					return;
				}
			}
			this._spDispArmorEffect(true);							//硬化倍率
			this._spDamageAttackUpEffect(true);		//赫倍率
			this._spDispEvasionEffect(true);								//回避エフェクトの発動
			this._spDispStopEffect(true);						//停止エフェクトの発動
			// This is the only display call here that passes false; the rest pass true.
			this._spDispCounterAbilityEffect(false);					// 反射結果のディスプレイ表示処理
			//　フリージングボルト発動エフェクト
			CheckStartFreezeEffect();
			//　初回攻撃バフの表示処理
			this._spDispInitialAttackBuffEffect(true);
		}
	}
	#endregion

	/// <summary>
	/// 属性関係の倍率を更新する
	/// </summary>
	/// <param name="_chrId"></param>
	private void UpdateAbilityAttackCoef(int _chrId)
	{
		//　能力バフ倍率反映
		this._updateAbilityBuff(_chrId);
		//　雷倍率反映
		this.UpdateRakuraiAttrCoef(_chrId);
		//　撒き菱倍率反映
		this.UpdateMakibishiAttackCoef(_chrId);
	}

	/// <summary>
	/// ターンが終わった時の雷ギミック
	/// </summary>
	void _PhaseTurnEnd_Rakurai()
	{
		// Values outside 14 to 18 leave G_PhaseSub unchanged and do nothing.
		switch (this.G_PhaseSub) {
		case 14:
			RakuraiPhase1();
			break;
		case 15:
			RakuraiPhase2();
			break;
		case 16:
			RakuraiPhase3();
			break;
		case 17:
			RakuraiPhase4();
			break;
		case 18:
			RakuraiDeadCheck();
			break;
		}
	}

	/// <summary>
	/// ターンが終わった時の雷ギミック
	/// リストを更新する
	/// </summary>
	void RakuraiPhase1()
	{
		// The && binds tighter than ||, so a player phase character only skips outside PvP. A
		// non-lightning ring or a round turn number below 1 skips in any mode.
		if (!this.G_Ring.G_RingType.IsRakuraiCanvas() ||
			ChkCharaPlayer(G_Ring.G_PhaseID) && isNotPvpMode ||
			G_RoundTurnNum < 1)
		{
			if (isPvpMode)
			{
				this.G_PhaseSub = LINK_CORE_SIZEY;
			}
			else
			{
				this.G_PhaseSub = 0x13;
			}
		}
		else
		{
			// Every registered lightning updates its status before the animation wait in sub-phase
			// 15.
			var max = GimicManager.Instance.RakuraiNum;
			for (int r = 0; r < max; ++r) {
				GimicManager.Instance.rakuraiList[r].UpdateRakuraiSts();
			}
			this.G_PhaseSub = 15;
		}
	}

	/// <summary>
	/// ターンが終わった時の雷ギミック
	/// アニメーション終了待ち
	/// </summary>
	void RakuraiPhase2()
	{
		// Stays in sub-phase 15 while any lightning is animating. With no lightning or no
		// animation running, it advances to LINK_LINE_SIZEH.
		bool animationWait = false;
		var max = GimicManager.Instance.RakuraiNum;
		for (int r = 0; r < max; r++) {
			if (GimicManager.Instance.rakuraiList[r].inAnimation) {
				animationWait = true;
				break;
			}
		}
		// 雷がなかったらスキップ
		if (animationWait == false || max == 0) {
			this.G_PhaseSub = LINK_LINE_SIZEH;
		}
	}

	void RakuraiPhase3()
	{
		// Each started lightning tests every used, living character. Damage is applied once per
		// lightning covering the character, while hits and recovers are sets, so a character
		// covered twice is recovered only once below.
		bool isInRakurai = false;
		var max = GimicManager.Instance.RakuraiNum;
		var hits = new HashSet<int>();
		var recovers = new HashSet<int>();
		for (int r = 0; r < max; r++)
		{
			if(GimicManager.Instance.rakuraiList[r].isRakuraiStarted)
			{
				isInRakurai = true;
				
				// 雷のいるエリア
				CanvasPatternData.Position pos = GimicManager.Instance.rakuraiList[r].G_RakuraiPos;
				for(int fId = 0; fId < CHARA_MAX; ++fId)
				{
					ChrStatus cs = this.G_Ring.ChrList[fId];
					// 使用していないキャラはスルー
					if(!cs.chkUseChara()) continue;
					// 生存していないとスルー
					if(!cs.chkAliveChara(false)) continue;

					if(isCenterRakurai(G_Ring.G_RingType))
					{
						var dis = Vector2.Distance(NIKU.RING_CENTER_POS2, cs.nowpos2);
						// Center-type rings use a radius of 250 from the ring center instead of
						// the area; a character 260 away is skipped.
						if(dis > 250f) continue;
					}
					else if(pos != cs.GetCharaRingArea()){
						continue;
					}

					// PvEだとダメージを与えない
					if (cs.isPVEComChara)
					{
						cs.chrBall.SetShieldEffectON();
					}
					else
					{
						// 雷無力化
						int count = _isRakuraiRecover(fId);
						// 雷加速倍率
						float ratio = this.IsRakuraiBoost(fId);
						// 回復か、雷加速がついていたら
						if(count > 0 || ratio > 0)
						{
							// 回復だったら
							if(count > 0) {
								// 回復リストに登録する
								recovers.Add(fId);
							}
							// 雷加速だったら
							if(ratio > 0) {
								// 雷加速
								StartCoroutine(RakuraiBoostEffect(fId, ratio));
							}							
						}
						// 雷無効だったら
						else if(_isRakuraiGuard(fId)) {
							// 雷無効化
							cs.chrBall.SetShieldEffectON();
						}
						else
						{
							// ダメージを与えると判定する
							
							// 雷ダメージ
							int dmg = (int)StageDataManager.Instance.GetRingRakuraiGimmickValue();
							// 雷ダメージ減少
							dmg = Mathf.FloorToInt(dmg * cs.RakuraiReductionDamageRate());
							// ダメージ反映
							int atkDmg = (int)UpdateDmage(fId, -1, dmg, true, 1);
							// 雷ダメージのヒットエフェクト
							HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_01,
								cs.nowpos.x, cs.nowpos.y, 0.5f);

							// UpdateDmage has already applied the damage: the stage gimmick value
							// scaled by RakuraiReductionDamageRate and floored, for example 300 at
							// 0.5 gives 150. Only a character still alive afterwards gets the
							// electric status and icon.
							if(cs.chkAliveChara(false))
							{
								StartCoroutine(cs.chrBall._SetRakuraiElectoricStatus());
								cs.chrBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC,4,0);
							}
							// Each damaged character schedules its own hit sound one second later.
							StartCoroutine(WaitAndCall(1f, () => Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_51, 1.0f)));

							SetHitDmagePos(fId, -1, atkDmg);

							hits.Add(fId);
						}
					}
				}
			}
		}
		
		// Recoveries only apply outside PvP or while the gimmick is active, and each amount is
		// queried again. In PvP a character not on this client's team raises the enemy life; every
		// other character raises player life.
		if(isNotPvpMode || GimicManager.Instance.GimicActive)
		{
			// 雷リカバー処理
			foreach(var chrId in recovers)
			{
				var add = _isRakuraiRecover(chrId);
				// リカバーエフェクト
				G_ChrBall[chrId].RopeRecoveryEffect();
				if (isPvpMode && GetCharaTeam(chrId) != GetMyClientTeam ())
				{
					UpdateEnemyLifePvP (add);
				}
				else
				{
					UpdatePlayerLife (add, chrId, SeqBattle.SeqBattle_LogConst.RecoverType.Ability, true);
				}
			}
		}
		
		if(isInRakurai)
		{
			// The timing counter advances once per call whenever at least one lightning was
			// started.
			GimicManager.Instance.G_RakuraiTiming++;
			if  (
					hits.Count == 0
					&&
					recovers.Count == 0
				) 
			{
				this.G_PhaseSub = LINK_CORE_SIZEY; //!< 次へ
			}
			// 雷攻撃があったならSE再生
			if(hits.Count > 0) {
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_38, 1.0f);
			}
			// Resets the timer that RakuraiPhase4 accumulates in sub-phase 17.
			this.G_GimRakuraiWait = 0.0f;
			this.G_PhaseSub = 17;
		} else {
			// No lightning was started, so the wait sub-phases are skipped.
			this.G_PhaseSub = LINK_CORE_SIZEY; //!< 次へ
		}
	}

	/// <summary>
	/// delayTime後にcallbackが実行される
	/// </summary>
	/// <param name="delayTime"></param>
	/// <param name="callback"></param>
	/// <returns></returns>
	protected IEnumerator WaitAndCall(float delayTime, Action callback)
	{
		// WaitForSeconds uses scaled time, so the callback fires later when the time scale is
		// reduced.
		yield return new WaitForSeconds(delayTime);
		callback.Call();
	}

	/// <summary>
	/// ターンが終わった時の雷ギミック
	/// 雷演出の待ち時間後にHPバー演出を開始する
	/// </summary>
	void RakuraiPhase4()
	{
		// Frame time accumulates until 3.5 seconds, about 210 frames at 60 fps. The HP bars are
		// then kicked and the machine moves on.
		this.G_GimRakuraiWait += Time.deltaTime;
		if (this.G_GimRakuraiWait >= 3.5f) {
			if (isNotPvpMode)
			{
				this._KickAllHpBarAnm ();
			}
			else
			{
				this._KickAllHpBarAnmPvP ();
			}
			this.G_PhaseSub = LINK_CORE_SIZEY;
		}
	}

	/// <summary>
	/// ターンが終わった時の雷ギミック
	/// アニメーション終了待ち
	/// </summary>
	void RakuraiDeadCheck()
	{
		// Returns and stays in sub-phase 18 until the HP bars and death animations finish. The SP
		// object erasure runs on every call that passes those two checks, even when a later check
		// returns.
		if (isNotPvpMode ? !this._ChkAllHpBarAnm () : !this._ChkAllHpBarAnmPvP ()) { return; }
		if (!this._ChkAllDeadAnm()) { return; }
		_updateSpObjErase();
		_updatePlayerSpObjErase();
		if (!this._ChkExObjEndAnim()) { return; }
		if (CheckDamageAnimetion()) { return; }

		// Damage animations are cleared for all slots before SP ends and the result is decided.
		for(int i = 0; i < CHARA_MAX; ++i) { G_ChrLife[i].SetClearDamageAnime(); }
		EndSP();

		if (isNotPvpMode)
		{
			// Outside PvP a full wipe of side 0 loses; otherwise the battle continues with
			// sub-phase 0x13.
			if (ChkAllKill(0))
			{
				this.K_CoopTurnEndSetPhaseSts(PHASE_STS.LOSE);
			}
			else
			{
				this.G_PhaseSub = 0x13;
			}
		}
		else
		{
			//　引き分け
			if (RingStatus.GetLifeVal() <= 0 && RingStatus.GetLifeValPvPEN() <= 0)
			{
				this.K_CoopTurnEndSetPhaseSts(PHASE_STS.DRAW);
			}
			//　敵全滅
			else if(RingStatus.GetLifeValPvPEN() <= 0)
			{
				if (RingStatus.GetLifeVal() > 0)
				{
					this.K_CoopTurnEndSetPhaseSts(PHASE_STS.WIN);
				}
				else if (GetCharaTeam(this.G_Ring.G_PhaseID) == GetMyClientTeam ())
				{
					this.K_CoopTurnEndSetPhaseSts(PHASE_STS.WIN);
				}
				else
				{
					this.K_CoopTurnEndSetPhaseSts(PHASE_STS.LOSE);
				}
			}
			//　自身全滅
			else if(RingStatus.GetLifeVal() <= 0)
			{
				if (RingStatus.GetLifeValPvPEN() > 0)
				{
					this.K_CoopTurnEndSetPhaseSts(PHASE_STS.LOSE);
				}
				else if (GetCharaTeam(this.G_Ring.G_PhaseID) == GetMyClientTeam ())
				{
					this.K_CoopTurnEndSetPhaseSts(PHASE_STS.WIN);
				}
				else
				{
					this.K_CoopTurnEndSetPhaseSts(PHASE_STS.LOSE);
				}
			}
			//　ターン制限で判定
			else if (StageDataManager.Instance.GetLimitTurn(this.G_TurnNum) <= 0)
			{
				if (RingStatus.GetLifeVal() > RingStatus.GetLifeValPvPEN())
				{
					this.K_CoopTurnEndSetPhaseSts(PHASE_STS.WIN);
				}
				else if (RingStatus.GetLifeVal() < RingStatus.GetLifeValPvPEN())
				{
					this.K_CoopTurnEndSetPhaseSts(PHASE_STS.LOSE);
				}
				else
				{
					this.K_CoopTurnEndSetPhaseSts(PHASE_STS.DRAW);
				}
			}
			else
			{
				// When no PvP outcome is reached, the battle continues with sub-phase 0x1D.
				this.G_PhaseSub = 0x1D;
			}
		}
		return;
	}

	/// <summary>
	/// 画面中央すらへん
	/// </summary>
	/// <param name="_canvasType"></param>
	/// <returns></returns>
	bool isCenterRakurai(CanvasData.Type _canvasType)
	{
		// True only for the two center lightning canvas types; every other type uses area
		// matching.
		var ret = false;
		switch(_canvasType)
		{
			case CanvasData.Type.CenterRakurai3Turn:
			case CanvasData.Type.CenterRakurai4Turn:
				ret = true;
			break;
		}

		return ret;
	}

}
