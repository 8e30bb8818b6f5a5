/*
 * Shared battle helpers for circular-area target picking, healing, shockwave and ground-crack
 * damage, jump and fall animations, and moving characters behind a back filter. Each hit routine
 * scans ring slots 0 to 19 of G_Ring.ChrList. It skips excluded slots and characters failing
 * isTargetChr, then compares the 2D distance against the area radius plus the character's sizeH.
 * For each hit it plays an effect, knocks the character back, computes damage, shows the number
 * and adds it to execInfo.totalDamage. Animation helpers run as coroutines on this component, and
 * the wrappers return the Coroutine so callers can yield until the motion ends.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Beltelio;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// 円形エリアとの判定を行います
	/// </summary>
	List<ChrStatus>  SPCircleAreaHitCheck(SpAttackVar1vsBase execInfo, Vector3 centerPos, float hitAreaRadius, List<int> excludeChrIdList = null)
	{
		// Collects, without side effects, every slot whose 2D circle overlaps the area. Callers
		// apply damage or effects to the returned list themselves.
		var chrStatusRet = new List<ChrStatus>();
		// A null exclusion list is replaced by an empty one, so Contains below is always safe to
		// call.
		if (excludeChrIdList == null) excludeChrIdList = new List<int>();

		// Slots are indexed 0 to 19, and the exclusion list is matched against this slot index,
		// not against any other character id.
		for (var chrIdx = 0; chrIdx < 20; chrIdx++)
		{
			//除外処理
			if (excludeChrIdList.Contains(chrIdx)) continue;

			// Assumes G_Ring.ChrList holds at least 20 entries, since it is indexed directly by
			// slot.
			var targetStatus = G_Ring.ChrList[chrIdx];

			//対象外確認
			if (!targetStatus.isTargetChr()) continue;
			//無敵判定ないので無効処理無し

			//あたり判定判定
			var sumRadius = hitAreaRadius + targetStatus.sizeH;
			// centerPos is a Vector3 passed where a Vector2 is expected, so its z component is
			// dropped and only x and y count. Example: hitAreaRadius 100 and sizeH 30 give a limit
			// of 130, so a distance of 125 hits and 131 does not.
			var dist = Vector2.Distance(centerPos, targetStatus.nowpos2);
			// A distance exactly equal to the summed radius still counts as a hit, because only a
			// strictly greater distance is skipped.
			if (dist > sumRadius) continue;

			// Results keep slot order, lowest index first.
			chrStatusRet.Add(targetStatus);
		}

		// Returns an empty list when nothing overlaps the area.
		return chrStatusRet;
	}

	/// <summary>
	/// コモンの回復処理
	/// </summary>
	public void CommonChrRecover(ChrStatus targetStatus, int recoverHp)
	{
		//演出を開始する
		StartCoroutine(CommonStartShowHealEffect(targetStatus));
		// The heal effect is started before the HP update, but it waits one fixed update, so the
		// HP change below happens first in the same frame.
		if(GetBattleMode() == SessionMode.PVP) // pvp
			CommonChrRecoverPvP(targetStatus, recoverHp);
		else
			CommonChrRecoverPvE(targetStatus, recoverHp);
	}

	/// <summary>
	/// Shows the HEAL status effect for about one second of fixed time and then clears it, with no
	/// other state touched.
	/// </summary>
	public IEnumerator CommonStartShowHealEffect(ChrStatus targetStatus)
	{
		//ちょっとだけ待つ。
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Starts one fixed update after CommonChrRecover, which lets the life update run before
		// the visual appears.
		targetStatus.chrBall.SetStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.HEAL);
		// Uses fixed-time waiting, so the effect length follows the physics clock rather than
		// frame count.
		yield return this.WaitForFixedSeconds(1.0f);
		targetStatus.chrBall.ClrStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.HEAL);
	}

	/// <summary>
	/// PvE healing goes down one of three paths: the boss slot, a player-side character, or any
	/// other computer-controlled character.
	/// </summary>
	void CommonChrRecoverPvE(ChrStatus targetStatus, int recoverHp)
	{
		// The boss is recognised by slot id from RingCashManager, and its life is updated through
		// the boss path instead of the per-character HP field.
		if (RingCashManager.GetBossSlot() == targetStatus.chrid)
		{//ボス
			UpdateBOSSLife(recoverHp);
		}
		else if (!targetStatus.isPVEComChara)
		{//プレイヤーキャラ
			UpdatePlayerLife(recoverHp, targetStatus.chrid, SeqBattle_LogConst.RecoverType.SpecialAttack);
		}
		else
		{//カオキャラ
			// Other computer-controlled characters are healed directly and clamped to hitmax.
			// Example: hitpoint 80, recoverHp 50 and hitmax 100 give 100, not 130.
			targetStatus.hitpoint = Mathf.Min(targetStatus.hitpoint + recoverHp, (int)targetStatus.hitmax);
			targetStatus.chrLife.SetGuageValue(targetStatus.hitpoint);
		}
	}

	/// <summary>
	/// In PvP the heal is routed by team relative to the local client, not by boss or computer
	/// status.
	/// </summary>
	void CommonChrRecoverPvP(ChrStatus targetStatus, int recoverHp)
	{
		// A character on a team other than the local client's goes through the enemy life path,
		// which takes only the amount and no character id.
		if (GetCharaTeam(targetStatus.chrid) != GetMyClientTeam())
		{
			UpdateEnemyLifePvP(recoverHp);
		}
		else 
		{
			UpdatePlayerLife(recoverHp, targetStatus.chrid, SeqBattle_LogConst.RecoverType.SpecialAttack);
		}
	}

	//
	// シアン先生の衝撃波系の処理
	//
	/// <summary>
	/// 【deprecated】衝撃波当たり判定処理を行ふ（1VsNnoneバージョン）(シールドの影響を受けません。ver2.4.5(r6670)以前は、シールドの影響を受けるシグネチャでしたが、 2012/1/17までに使用するご予定があれば以前の仕様を踏襲する別シグネチャにて対応してください。等対応版はまだ作ってません。→ShockWaveHitCheckAndDamageWithAddStatusVsNoneを作成いたしました。こちらをご使用ください)
	/// </summary>
	/// <param name="execInfo">対象技の情報</param>
	/// <param name="centerPos">衝撃波の中心位置</param>
	/// <param name="hitAreaRadius">衝撃波の半径</param>
	/// <param name="hitCount">ヒットカウント数</param>
	[System.Obsolete("ShockWaveHitCheckAndDamageVsNone is deprecated, please use ShockWaveHitCheckAndDamageWithAddStatusVsNone instead.")]
	void ShockWaveHitCheckAndDamageVsNone(SpAttackVar1vsNone execInfo, Vector3 centerPos, float hitAreaRadius, int hitCount)
	{
		// Excludes only the attacker's slot and uses the default actual-damage path of the base
		// routine.
		ShockWaveHitCheckAndDamageBase(
				execInfo,
				centerPos,
				hitAreaRadius,
				hitCount,
				new List<int>{execInfo.atkId});
	}

	/// <summary>
	/// 【deprecated】衝撃波当たり判定処理を行ふ（1Vs1バージョン）(シールドの影響を受けません。ver2.4.5(r6670)以前は、シールドの影響を受けるシグネチャでしたが、 2012/1/17までに使用するご予定があれば以前の仕様を踏襲する別シグネチャにて対応してください。等対応版はまだ作ってません。→ShockWaveHitCheckAndDamageWithAddStatusVs1を作成いたしました。こちらをご使用ください)
	/// </summary>
	/// <param name="execInfo">対象技の情報</param>
	/// <param name="centerPos">衝撃波の中心位置</param>
	/// <param name="hitAreaRadius">衝撃波の半径</param>
	/// <param name="hitCount">ヒットカウント数</param>
	[System.Obsolete("ShockWaveHitCheckAndDamageVs1 is deprecated, please use ShockWaveHitCheckAndDamageWithAddStatusVs1 instead.")]
	void ShockWaveHitCheckAndDamageVs1(SpAttackVar1vs1 execInfo, Vector3 centerPos, float hitAreaRadius, int hitCount)
	{
		// Excludes both attacker and receiver slots, so the main 1-vs-1 target is not struck again
		// by the wave.
		ShockWaveHitCheckAndDamageBase(
				execInfo,
				centerPos,
				hitAreaRadius,
				hitCount,
				new List<int>{execInfo.atkId, execInfo.rcvId},
				true);
	}

	/// <summary>
	/// 【deprecated】衝撃波当たり判定処理を行ふ（1VsNoneバージョン）(ダメージは確定では無いのでPOSITIVE特性等の２可変ダメージが発生したタイミングで処理が出来ます。ver2.4.5(r6670)以前は、シールドの影響を受けるシグネチャでしたが、 2012/1/17までに使用するご予定があれば以前の仕様を踏襲する別シグネチャにて対応してください。等対応版はまだ作ってません。→ShockWaveHitCheckAndBkupDamageWithAddStatusVsNoneを作成いたしました。こちらをご使用ください)
	/// </summary>
	/// <param name="execInfo">対象技の情報</param>
	/// <param name="centerPos">衝撃波の中心位置</param>
	/// <param name="hitAreaRadius">衝撃波の半径</param>
	/// <param name="hitCount">ヒットカウント数</param>
	/// <returns>ヒットしたキャラのID</returns>
	[System.Obsolete("ShockWaveHitCheckAndBkupDamageVsNone is deprecated, please use ShockWaveHitCheckAndBkupDamageWithAddStatusVsNone instead.")]
	List<int> ShockWaveHitCheckAndBkupDamageVsNone(SpAttackVar1vsNone execInfo, Vector3 centerPos, float hitAreaRadius, int hitCount)
	{
		// Passes false so damage is computed through the backup path, and returns the slots that
		// were hit.
		return ShockWaveHitCheckAndDamageBase(
				execInfo,
				centerPos,
				hitAreaRadius,
				hitCount,
				new List<int>{execInfo.atkId},
				false);
	}

	/// <summary>
	/// 【deprecated】衝撃波当たり判定処理を行ふ（1Vs1バージョン）(ダメージは確定では無いのでPOSITIVE特性等の２可変ダメージが発生したタイミングで処理が出来ます。ver2.4.5(r6670)以前は、シールドの影響を受けるシグネチャでしたが、 2012/1/17までに使用するご予定があれば以前の仕様を踏襲する別シグネチャにて対応してください。等対応版はまだ作ってません。→ShockWaveHitCheckAndBkupDamageWithAddStatusVs1を作成いたしました。こちらをご使用ください)
	/// </summary>
	/// <param name="execInfo">対象技の情報</param>
	/// <param name="centerPos">衝撃波の中心位置</param>
	/// <param name="hitAreaRadius">衝撃波の半径</param>
	/// <param name="hitCount">ヒットカウント数</param>
	/// <returns>ヒットしたキャラのID</returns>
	[System.Obsolete("ShockWaveHitCheckAndBkupDamageVs1 is deprecated, please use ShockWaveHitCheckAndBkupDamageWithAddStatusVs1 instead.")]
	List<int> ShockWaveHitCheckAndBkupDamageVs1(SpAttackVar1vs1 execInfo, Vector3 centerPos, float hitAreaRadius, int hitCount)
	{
		// Same exclusions as the 1-vs-1 variant above, but with backup damage.
		return ShockWaveHitCheckAndDamageBase(
				execInfo,
				centerPos,
				hitAreaRadius,
				hitCount,
				new List<int>{execInfo.atkId, execInfo.rcvId},
				false);
	}

	/// <summary>
	/// 【deprecated】衝撃波当たり判定処理を行ふ（Baseバージョン）(シールドの影響を受けます。 2012/1/17までに使用するご予定があれば以前の仕様を踏襲する別シグネチャにて対応してください。等対応版はまだ作ってません。→ShockWaveHitCheckAndDamageWithAddStatusBaseを作成いたしました。こちらをご使用ください)
	/// </summary>
	/// <param name="execInfo">対象技の情報</param>
	/// <param name="centerPos">衝撃波の中心位置</param>
	/// <param name="hitAreaRadius">衝撃波の半径</param>
	/// <param name="hitCount">ヒットカウント数</param>
	/// <param name="excludeChrIdList">無視する敵のID</param>
	/// <param name="isActualDamage">確定ダメージでないとダメな場合はこっち指定</param>
	/// <returns>ヒットしたキャラのID</returns>
	[System.Obsolete("ShockWaveHitCheckAndDamageBase is deprecated, please use ShockWaveHitCheckAndDamageWithAddStatusBase instead.")]
	List<int> ShockWaveHitCheckAndDamageBase(
							SpAttackVar1vsBase execInfo,
							Vector3 centerPos,
							float hitAreaRadius,
							int hitCount,
							List<int> excludeChrIdList,
							bool isActualDamage=true)
	{
		// Collects the slot indices that were hit. Callers of the backup variants use this list to
		// finish damage later.
		var retHitChrId = new List<int>();

		// Assumes excludeChrIdList is not null, since Contains is called on it directly.
		for (var chrIdx = 0; chrIdx < 20; chrIdx++)
		{
			//除外処理
			if (excludeChrIdList.Contains(chrIdx)) continue;

			var targetStatus = G_Ring.ChrList[chrIdx];

			//対象外確認
			if (!targetStatus.isTargetChr()) continue;
			//無敵判定ないので無効処理無し

			//あたり判定判定
			var sumRadius = hitAreaRadius + targetStatus.sizeH;
			var dist = Vector2.Distance(centerPos, targetStatus.nowpos2);
			if (dist > sumRadius) continue;

			// The hit effect is credited to G_SklUseID, not to execInfo.atkId, and the last
			// argument is fixed to false here.
			_SetSkillHitEffect(G_SklUseID, chrIdx, targetStatus.nowpos, 0.25f, false, false, execInfo.atkStatus, 1.0f, 1.0f, false);
			targetStatus.chrBall.SetKnockBack();

			// Base skill damage is looked up for the target, then passed to one of the damage
			// updaters as the final hit of hitCount hits.
			var skillDmage = (int)GetSkillDmage(targetStatus.chrid);
			var hitDamage = 0;
			// isActualDamage picks between ACTUAL_SP_UpdateDmage and BKUP_SP_UpdateDmage, and the
			// result is truncated to int either way.
			if(isActualDamage){
				hitDamage = (int)ACTUAL_SP_UpdateDmage(
									targetStatus.chrid,
									G_SklUseID,
									skillDmage,
									hitCount,
									NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			}else{
				// The backup path is chosen when the final damage is to be processed later rather
				// than applied immediately.
				hitDamage = (int)BKUP_SP_UpdateDmage(
									targetStatus.chrid,
									G_SklUseID,
									skillDmage,
									hitCount,
									NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			}
			// The displayed number is hitDamage after the updater ran, not the raw skillDmage.
			SetHitDmagePos(chrIdx, G_SklUseID, hitDamage);
			// totalDamage accumulates over every slot hit by this wave, and over earlier calls
			// too, because it is never reset here.
			execInfo.totalDamage += hitDamage;

			retHitChrId.Add(chrIdx);
		}

		return retHitChrId;
	}

	/// <summary>
	/// 衝撃波当たり判定処理を行ふ（1VsNnoneバージョン）
	/// </summary>
	/// <param name="execInfo">対象技の情報</param>
	/// <param name="centerPos">衝撃波の中心位置</param>
	/// <param name="hitAreaRadius">衝撃波の半径</param>
	/// <param name="hitCount">ヒットカウント数</param>
	/// <param name="_isIgnoreUkemi">受け身無視フラグ(true:受け身を無視する。false:受け身を考慮する。):初期値false</param>
	/// <returns>ヒットしたキャラのID</returns>
	List<int> ShockWaveHitCheckAndDamageWithAddStatusVsNone(SpAttackVar1vsNone execInfo, Vector3 centerPos, float hitAreaRadius, int hitCount , bool _isIgnoreUkemi = false)
	{
		// The locals only fix the arguments for the base call, so this variant always uses actual
		// damage and passes the caller's ukemi flag through.
		bool		isActualDamage	= true;			// 確定ダメージで良かったら指定します
		bool		isIgnoreUkemi		= _isIgnoreUkemi;		// 受け身で避けられない攻撃を指定します

		// Excludes only the attacker slot.
		return ShockWaveHitCheckAndDamageWithAddStatusBase(
				execInfo,
				centerPos,
				hitAreaRadius,
				hitCount,
				new List<int>{execInfo.atkId},
				isActualDamage,
				isIgnoreUkemi);
	}

	/// <summary>
	/// 衝撃波当たり判定処理を行ふ（1Vs1バージョン）
	/// </summary>
	/// <param name="execInfo">対象技の情報</param>
	/// <param name="centerPos">衝撃波の中心位置</param>
	/// <param name="hitAreaRadius">衝撃波の半径</param>
	/// <param name="hitCount">ヒットカウント数</param>
	/// <param name="_isIgnoreUkemi">受け身無視フラグ(true:受け身を無視する。false:受け身を考慮する。):初期値false</param>
	/// <returns>ヒットしたキャラのID</returns>
	List<int> ShockWaveHitCheckAndDamageWithAddStatusVs1(SpAttackVar1vs1 execInfo, Vector3 centerPos, float hitAreaRadius, int hitCount , bool _isIgnoreUkemi = false)
	{
		// Actual damage with both attacker and receiver slots excluded.
		bool		isActualDamage	= true;			// 確定ダメージで良かったら指定します
		bool		isIgnoreUkemi		= _isIgnoreUkemi;			// 受け身で避けられない攻撃を指定します

		return ShockWaveHitCheckAndDamageWithAddStatusBase(
				execInfo,
				centerPos,
				hitAreaRadius,
				hitCount,
				new List<int>{execInfo.atkId, execInfo.rcvId},
				isActualDamage, 
				isIgnoreUkemi);
	}

	/// <summary>
	/// 衝撃波当たり判定処理を行ふ（1VsNnoneバージョン）
	/// </summary>
	/// <param name="execInfo">対象技の情報</param>
	/// <param name="centerPos">衝撃波の中心位置</param>
	/// <param name="hitAreaRadius">衝撃波の半径</param>
	/// <param name="hitCount">ヒットカウント数</param>
	/// <param name="_isIgnoreUkemi">受け身無視フラグ(true:受け身を無視する。false:受け身を考慮する。):初期値false</param>
	/// <returns>ヒットしたキャラのID</returns>
	List<int> ShockWaveHitCheckAndBkupDamageWithAddStatusVsNone(SpAttackVar1vsNone execInfo, Vector3 centerPos, float hitAreaRadius,
		int hitCount , bool _isIgnoreUkemi = false)
	{
		// Backup damage with only the attacker excluded, so damage processing can be deferred and
		// the hit slots are returned.
		bool		isActualDamage	= false;			// 確定ダメージで良かったら指定します
		bool		isIgnoreUkemi		= _isIgnoreUkemi;			// 受け身で避けられない攻撃を指定します

		return ShockWaveHitCheckAndDamageWithAddStatusBase(
				execInfo,
				centerPos,
				hitAreaRadius,
				hitCount,
				new List<int>{execInfo.atkId},
				isActualDamage,
				isIgnoreUkemi);
	}

	/// <summary>
	/// 衝撃波当たり判定処理を行ふ（1Vs1バージョン）
	/// </summary>
	/// <param name="execInfo">対象技の情報</param>
	/// <param name="centerPos">衝撃波の中心位置</param>
	/// <param name="hitAreaRadius">衝撃波の半径</param>
	/// <param name="hitCount">ヒットカウント数</param>
	/// <param name="_isIgnoreUkemi">受け身無視フラグ(true:受け身を無視する。false:受け身を考慮する。):初期値false</param>
	/// <returns>ヒットしたキャラのID</returns>
	List<int> ShockWaveHitCheckAndBkupDamageWithAddStatusVs1(SpAttackVar1vs1 execInfo, Vector3 centerPos, float hitAreaRadius, int hitCount , bool _isIgnoreUkemi = false)
	{
		// Backup damage with attacker and receiver excluded.
		bool		isActualDamage	= false;			// 確定ダメージで良かったら指定します
		bool		isIgnoreUkemi		= _isIgnoreUkemi;			// 受け身で避けられない攻撃を指定します

		return ShockWaveHitCheckAndDamageWithAddStatusBase(
				execInfo,
				centerPos,
				hitAreaRadius,
				hitCount,
				new List<int>{execInfo.atkId, execInfo.rcvId},
				isActualDamage, isIgnoreUkemi);
	}

	/// <summary>
	/// 衝撃波当たり判定処理を行ふ（Baseバージョン）
	/// </summary>
	/// <param name="execInfo">対象技の情報</param>
	/// <param name="centerPos">衝撃波の中心位置</param>
	/// <param name="hitAreaRadius">衝撃波の半径</param>
	/// <param name="hitCount">ヒットカウント数</param>
	/// <param name="excludeChrIdList">無視する敵のID</param>
	/// <param name="isActualDamage">確定ダメージでないとダメな場合はこっち指定</param>
	/// <returns>ヒットしたキャラのID</returns>
	List<int> ShockWaveHitCheckAndDamageWithAddStatusBase(
							SpAttackVar1vsBase execInfo,
							Vector3 centerPos,
							float hitAreaRadius,
							int hitCount,
							List<int> excludeChrIdList,
							bool isActualDamage=true,
							bool _isIgnoreUkemi = false
							)
	{
		// Same scan as the older base routine, except that the ukemi flag is forwarded to the hit
		// effect and actual damage uses ACTUAL_SP_UpdateDamageWithAddStatus.
		var retHitChrId = new List<int>();

		for (var chrIdx = 0; chrIdx < 20; chrIdx++)
		{
			//除外処理
			if (excludeChrIdList.Contains(chrIdx)) continue;

			var targetStatus = G_Ring.ChrList[chrIdx];

			//対象外確認
			if (!targetStatus.isTargetChr()) continue;
			//無敵判定ないので無効処理無し

			//あたり判定判定
			var sumRadius = hitAreaRadius + targetStatus.sizeH;
			var dist = Vector2.Distance(centerPos, targetStatus.nowpos2);
			if (dist > sumRadius) continue;

			// The per-target copy carries the caller's flag unchanged, so every target in one call
			// gets the same ukemi handling.
			var	isIgnoreUkemi = _isIgnoreUkemi;			// 受け身で避けられない攻撃を指定します
			_SetSkillHitEffect(G_SklUseID, chrIdx, targetStatus.nowpos, 0.25f, false, false, execInfo.atkStatus, 1.0f, 1.0f, isIgnoreUkemi);
			targetStatus.chrBall.SetKnockBack();

			var skillDmage = (int)GetSkillDmage(targetStatus.chrid);
			var hitDamage = 0;
			// The actual path here applies damage through the WithAddStatus updater. The backup
			// path calls the same BKUP_SP_UpdateDmage as the older routine.
			if(isActualDamage){
				hitDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(
									targetStatus.chrid,
									G_SklUseID,
									skillDmage,
									hitCount,
									NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			}else{
				hitDamage = (int)BKUP_SP_UpdateDmage(
									targetStatus.chrid,
									G_SklUseID,
									skillDmage,
									hitCount,
									NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			}
			SetHitDmagePos(chrIdx, G_SklUseID, hitDamage);
			execInfo.totalDamage += hitDamage;

			retHitChrId.Add(chrIdx);
		}

		return retHitChrId;
	}

	/// <summary>
	/// 衝撃波当たり判定処理を行ふ（1Vs1バージョン）
	/// </summary>
	/// <param name="execInfo">対象技の情報</param>
	/// <param name="centerPos">衝撃波の中心位置</param>
	/// <param name="hitAreaRadius">衝撃波の半径</param>
	/// <param name="hitCount">ヒットカウント数</param>
	void ShockWaveHitCheckAndDamageWithAddStatusTagVs1(SpAttackVar2vs1 execInfo, Vector3 centerPos, float hitAreaRadius, int hitCount = 3)
	{
		// The tag-battle variant excludes the skill user and the main receiver, uses actual
		// damage, and takes a default hitCount of 3.
		ShockWaveHitCheckAndDamageWithAddStatusTagBase(
			execInfo,
			centerPos,
			hitAreaRadius,
			hitCount,
			new List<int> { execInfo.skillUseId, execInfo.rcvMainId},
			true);
	}

	/// <summary>
	/// 衝撃波当たり判定処理を行ふ（Baseバージョン）
	/// </summary>
	/// <param name="execInfo">対象技の情報</param>
	/// <param name="centerPos">衝撃波の中心位置</param>
	/// <param name="hitAreaRadius">衝撃波の半径</param>
	/// <param name="hitCount">ヒットカウント数</param>
	/// <param name="excludeChrIdList">無視する敵のID</param>
	/// <param name="isActualDamage">確定ダメージでないとダメな場合はこっち指定</param>
	/// <returns>ヒットしたキャラのID</returns>
	List<int> ShockWaveHitCheckAndDamageWithAddStatusTagBase(
							SpAttackVar2vsBase execInfo,
							Vector3 centerPos,
							float hitAreaRadius,
							int hitCount,
							List<int> excludeChrIdList,
							bool isActualDamage = true
							)
	{
		// Works like the 1-vs-base routine, but takes the attacker status from skillUseStatus of
		// the two-vs info type.
		var retHitChrId = new List<int>();

		for (var chrIdx = 0; chrIdx < 20; chrIdx++)
		{
			//除外処理
			if (excludeChrIdList.Contains(chrIdx)) continue;

			var targetStatus = G_Ring.ChrList[chrIdx];

			//対象外確認
			if (!targetStatus.isTargetChr()) continue;
			//無敵判定ないので無効処理無し

			//あたり判定判定
			var sumRadius = hitAreaRadius + targetStatus.sizeH;
			var dist = Vector2.Distance(centerPos, targetStatus.nowpos2);
			if (dist > sumRadius) continue;

			// The ukemi flag is fixed to false here, and there is no parameter to change it.
			_SetSkillHitEffect(G_SklUseID, chrIdx, targetStatus.nowpos, 0.25f, false, false, execInfo.skillUseStatus, 1.0f, 1.0f, false);
			targetStatus.chrBall.SetKnockBack();

			var skillDmage = (int)GetSkillDmage(targetStatus.chrid);
			var hitDamage = 0;
			if(isActualDamage){
				hitDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(
									targetStatus.chrid,
									G_SklUseID,
									skillDmage,
									hitCount,
									NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			}else{
				hitDamage = (int)BKUP_SP_UpdateDmage(
									targetStatus.chrid,
									G_SklUseID,
									skillDmage,
									hitCount,
									NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			}
			SetHitDmagePos(chrIdx, G_SklUseID, hitDamage);
			execInfo.totalDamage += hitDamage;

			retHitChrId.Add(chrIdx);
		}

		return retHitChrId;
	}
	
	/// <summary>
	/// すべてのキャラのHPの表示をOnOffする
	/// </summary>
	/// <param name="_sts">HPを出しフラグ</param>
	public void CommonAllHpOnOff(bool _sts)
	{
		// Summoned characters are left out, so their gauges are never toggled here.
		var targetChrStatusList = G_Ring.ChrList.FindAll( aChrStatus => !aChrStatus.chkSummonsChara() );

		if( targetChrStatusList == null ) return;

		foreach( var targetChr in targetChrStatusList )
		{
			// The methods act only where the character is an enemy of the local client, so allies'
			// gauges stay as they are.
			if(_sts) targetChr.ShowLifeGaugeIfMyClientEnemy();
			else targetChr.HideLifeGaugeIfMyClientEnemy();
		}
	}

	/// <summary>
	/// コモンのオフセットを使ったジャンプ演出
	/// </summary>
	/// <param name="jumpChr"></param>
	/// <returns></returns>
	Coroutine CommonOffsetJumpOutOfScreen(ChrStatus jumpChr)
	{
		// Uses the defaults of the IEnumerator version: WAIT face and a preliminary crouch before
		// the jump.
		return StartCoroutine(CommonOffsetJumpOutOfScreen_IEnum(jumpChr));
	}

	/// <summary>
	/// コモンのオフセットを使ったジャンプ演出(キャラの表情を指定できます)
	/// </summary>
	/// <param name="jumpChr">ジャンプするキャラ</param>
	/// <param name="jumpFace">ジャンプ前のキャラの表情</param>
	/// <param name="doPrelimMove">
	/// ジャンプ前の前動作を行うかどうかフラグ（ジャンプ直後に技発動する場合等別の処理で表情作っている場合はfalseで）
	/// </param>
	/// <returns></returns>
	Coroutine CommonOffsetJumpOutOfScreen(ChrStatus jumpChr, NIKU_ENUMS.DISPPAT jumpFace, bool doPrelimMove)
	{
		// Returns the Coroutine so the caller can yield until the character has left the screen.
		return StartCoroutine(CommonOffsetJumpOutOfScreen_IEnum(jumpChr, jumpFace, doPrelimMove));
	}

	/// <summary>
	/// コモンのオフセットを使ったジャンプ演出(with Instr)
	/// </summary>
	/// <param name="jumpChr">ジャンプするキャラ</param>
	/// <param name="jumpFace">ジャンプ前のキャラの表情</param>
	/// <param name="doPrelimMove">
	/// ジャンプ前の前動作を行うかどうかフラグ（ジャンプ直後に技発動する場合等別の処理で表情作っている場合はfalseで）
	/// </param>
	/// <returns></returns>
	IEnumerator CommonOffsetJumpOutOfScreen_IEnum(ChrStatus jumpChr, NIKU_ENUMS.DISPPAT jumpFace = NIKU_ENUMS.DISPPAT.WAIT, bool doPrelimMove = true)
	{
		// The face is set and idle animation switched off before any movement, so idle motion does
		// not override the jump pose.
		jumpChr.SetCharaPat(jumpFace);
		jumpChr.chrBall.ChgChrIdleOFF();

		//ジャンプ前の前動作等ある場合
		if(doPrelimMove)
		{
			// Waits for the whole crouch to finish before the jump sound and upward move begin.
			yield return StartCoroutine(CommonOffsetJumpPreliminaryMove(jumpChr));

		}

		//ジャンプ開始
		SoundManagerUI.Instance.PlaySE(SeId.SE_58);

		// Moves the body's offset from zero to 1000 units up at speed 4, while nowpos stays put,
		// so only the drawn sprite rises.
		jumpChr.chrBall.SetOffsetMove(Vector2.zero, Vector2.up * 1000, 4);
		StartCoroutine(jumpChr.chrBall.ShadowScaleOut(0.15f, 0, 0, 0, NORVIRIX.Easing.Linear));
		// The shadow shrink runs alongside the move. Completion is decided only by
		// WaitForConfReady on the ball.
		yield return StartCoroutine(jumpChr.chrBall.WaitForConfReady());
	}

	/// <summary>
	/// 放物線ジャンプ演出（モーション無し）
	/// </summary>
	/// <param name="_jumpChr">ジャンプするキャラ</param>
	/// <param name="_jumpTime">ジャンプする時間</param>
	/// <param name="_toPos">ジャンプした先</param>
	/// <param name="_jumpHeight">ジャンプをさせる高さ</param>
	/// <returns></returns>
	Coroutine CommonParabolicJump(ChrStatus _jumpChr, float _jumpTime, Vector3 _toPos, float _jumpHeight)
	{
		// Keeps the current Z rotation as both start and end angle, so the character does not
		// rotate during the jump.
		float	curAngle	= _jumpChr.chrBall.GetOffsetRotZ();

		// Starts from the character's current nowpos.
		return StartCoroutine(CommonParabolicJump_Inner(_jumpChr, _jumpTime, _jumpChr.nowpos, _toPos, _jumpHeight, curAngle, curAngle));
	}

	/// <summary>
	/// 放物線ジャンプ演出（モーション無し、↑に加え角度指定させる）
	/// </summary>
	/// <param name="_jumpChr">ジャンプするキャラ</param>
	/// <param name="_jumpTime">ジャンプする時間</param>
	/// <param name="_toPos">ジャンプした先</param>
	/// <param name="_jumpHeight">ジャンプをさせる高さ</param>
	/// <param name="_toAngle">ジャンプ着地後の角度</param>
	/// <returns></returns>
	Coroutine CommonParabolicJump(ChrStatus _jumpChr, float _jumpTime, Vector3 _toPos, float _jumpHeight, float _toAngle)
	{
		// Rotates from the current Z offset rotation to _toAngle over the jump.
		return StartCoroutine(CommonParabolicJump_Inner(_jumpChr, _jumpTime, _jumpChr.nowpos, _toPos, _jumpHeight, _jumpChr.chrBall.GetOffsetRotZ(), _toAngle));
	}

	/// <summary>
	/// 放物線ジャンプ演出（モーション無し、↑に加え角度指定し、さらにジャンプの始点を指定させる）
	/// </summary>
	/// <param name="_jumpChr">ジャンプするキャラ</param>
	/// <param name="_fromPos">ジャンプの始点</param>
	/// <param name="_jumpTime">ジャンプする時間</param>
	/// <param name="_toPos">ジャンプした先</param>
	/// <param name="_jumpHeight">ジャンプをさせる高さ</param>
	/// <param name="_startAngle">ジャンプに入る前の角度</param>
	/// <param name="_toAngle">ジャンプ着地後の角度</param>
	/// <returns></returns>
	Coroutine CommonParabolicJump(ChrStatus _jumpChr, float _jumpTime, Vector3 _fromPos, Vector3 _toPos, float _jumpHeight, float _startAngle, float _toAngle)
	{
		// Lets the caller set the start point and start angle. nowpos is snapped to _fromPos at
		// once when the coroutine begins.
		return StartCoroutine(CommonParabolicJump_Inner(_jumpChr, _jumpTime, _fromPos, _toPos, _jumpHeight, _startAngle, _toAngle));
	}

	/// <summary>
	/// Moves nowpos along a straight line while a separate vertical offset gives the arc, then
	/// snaps to exact final values. A _jumpTime of zero or less depends on how FloatFade handles
	/// it.
	/// </summary>
	IEnumerator CommonParabolicJump_Inner(ChrStatus _jumpChr, float _jumpTime, Vector3 _fromPos, Vector3 _toPos, float _jumpHeight, float _startAngle, float _toAngle)
	{
		// Snapping first makes the start point exact even if the character was elsewhere.
		_jumpChr.nowpos = _fromPos;

		// The shadow shrinks over the first half of the jump, and a second coroutine grows it back
		// over the second half.
		StartCoroutine(_jumpChr.chrBall.ShadowScaleOut(_jumpTime / 2, 0, 0, 0, NORVIRIX.Easing.Linear));
		var	isShadowScaledIn	= false;
		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				(_t) =>
				{
					// Ground position moves linearly from _fromPos to _toPos as _t goes from 0 to
					// 1.
					var	curPos		= NikuEase.Lerp(_fromPos, _toPos, _t, NikuEase.EASING.Linear);
					// The height offset follows a wave from zero up to _jumpHeight and back. It is
					// applied to the body offset, not to nowpos.
					var curHeight	= NikuEase.LerpWave(Vector3.zero, Vector3.up * _jumpHeight, _t, NikuEase.EASINGWAVE.ExpoOutInWave);
					var curAngle	= NikuEase.Lerp(_startAngle, _toAngle, _t, NikuEase.EASING.Linear);

					_jumpChr.nowpos = curPos;
					_jumpChr.chrBall.SetOffsetPos(curHeight);
					_jumpChr.chrBall.SetOffsetRotZ(curAngle, false);

					// The flag makes sure the shadow grow-in starts only once, on the first step
					// where _t passes 0.5.
					if (!isShadowScaledIn && _t > 0.5f)
					{
						StartCoroutine(_jumpChr.chrBall.ShadowScaleIn(_jumpTime / 2, 0, 0, 0, NORVIRIX.Easing.Linear));
						isShadowScaledIn = true;
					}
				},
				_jumpTime,
				false)
			);

		//最後に誤差修正
		_jumpChr.nowpos = _toPos;
		// Clears any height left from the last interpolated step and sets the exact final angle,
		// since the last _t may not land on 1.
		_jumpChr.chrBall.SetOffsetPos(Vector3.zero);
		_jumpChr.chrBall.SetOffsetRotZ(_toAngle, false);
	}

	/// <summary>
	/// ジャンプ前のジャンプ前動作（ちぢんで上方向に力を溜めつつ少し上へ移動）を行うインスタンス
	/// </summary>
	/// <param name="jumpChr">ジャンプするキャラ</param>
	/// <returns></returns>
	IEnumerator CommonOffsetJumpPreliminaryMove(ChrStatus jumpChr)
	{
		// Keeps the starting position so it can be restored after the crouch.
		var curAtkPos = jumpChr.nowpos;

		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				(_t) =>
				{
					//0 -> 1 -> 0
					var t = NikuMath.LerpWave(0, 1, _t, NikuMath.EASINGWAVE.LinearWave);

					//体の縦スケール 1 -> 0.75 -> 1
					var curBodySclY = NORVIRIX.Fade.Lerp(1, 0.75f, t, NORVIRIX.Easing.QuadOut);

					//キャラの高さオフセット値 0 -> 17 -> 0
					var curHeight = NORVIRIX.Fade.Lerp(0, 17, t, NORVIRIX.Easing.QuadOut);

					// Only the vertical body scale changes. Over 0.2 seconds it eases from 1 down
					// to 0.75 and back.
					jumpChr.chrBall.SetBodyScale(new Vector2(1, curBodySclY));
					// nowpos is offset by minus up times curHeight, where curHeight peaks at 17 in
					// the middle of the motion.
					jumpChr.nowpos = curAtkPos - Vector3.up * curHeight;
				},
				0.2f,
				false)
			);

		//最後に誤差修正
		jumpChr.nowpos = curAtkPos;
	}

	/// <summary>
	/// コモンの上下オフセットを使ったジャンプ演出_ジャンプ前の前動作を行わない版
	/// </summary>
	/// <param name="jumpChr"></param>
	/// <param name="jumpFace"></param>
	/// <returns></returns>
	Coroutine CommonOffsetJumpOutOfScreenNoPrelim(ChrStatus jumpChr, NIKU_ENUMS.DISPPAT jumpFace = NIKU_ENUMS.DISPPAT.WAIT)
	{
		// Same as the three-argument wrapper with doPrelimMove fixed to false, for callers that
		// have already set the pose.
		return StartCoroutine(CommonOffsetJumpOutOfScreen_IEnum(jumpChr, jumpFace, false));
	}

	/// <summary>
	/// 上下オフセットを使ったリングに落ちてくる演出
	/// </summary>
	Coroutine CommonOffsetJumpFallToRing(ChrStatus _fallChr, float _speed = 4.0f)
	{
		var arg_speed = _speed;
		// Always uses the WAIT face. Only the speed can be chosen, with a default of 4.
		return StartCoroutine(CommonOffsetJumpFallToRing_IEnum(_fallChr, NIKU_ENUMS.DISPPAT.WAIT, arg_speed));
	}

	/// <summary>
	/// オフセットを使ったリングに落ちてくる演出(Instr)
	/// </summary>
	IEnumerator CommonOffsetJumpFallToRing_IEnum(ChrStatus _fallChr, NIKU_ENUMS.DISPPAT _fallFace = NIKU_ENUMS.DISPPAT.WAIT, float _speed = 4.0f)
	{
		// Sets the face and stops idle motion before the drop, just as the jump-out routine does.
		_fallChr.SetCharaPat(_fallFace);
		_fallChr.chrBall.ChgChrIdleOFF();

		// Reverses the jump-out motion, bringing the body offset from 1000 units up down to zero
		// at _speed.
		_fallChr.chrBall.SetOffsetMove(Vector2.up * 1000, Vector2.zero, _speed);
		StartCoroutine(_fallChr.chrBall.ShadowScaleIn(0.1f, 0, 0, 0, NORVIRIX.Easing.Linear));
		yield return StartCoroutine(_fallChr.chrBall.WaitForConfReady());
	}

	// エフェクトを表示する系
	/// <summary>
	/// 指定された座標を中心とした衝撃波エフェクトを表示する
	/// </summary>
	/// <param name="execInfo">対象技の情報</param>
	/// <param name="position">衝撃波の座標</param>
	/// <param name="radius">衝撃波の半径</param>
	public void ShowCommonShockWaveEffect(SpAttackVar1vsBase execInfo, Vector3 position, float radius, Color? _color = null, bool isOnTop = true)
	{
		// Nothing happens when the prefab lookup yields no object.
		var shockEffect = _GetSpCommonEffectPrefab("Shockwave_White_L");

		if (shockEffect)
		{
			// Each call creates a new instance, which is destroyed later on its own.
			var instance = (GameObject)GameObject.Instantiate(shockEffect);
			// レイヤー切り替え
			NGUITools.SetLayer(instance, ParticleEffect.Instance.gameObject.layer);
			// isOnTop chooses between parenting under the particle effect layer and the R3000 node
			// under the ring's bottom layer. The layer is set to the particle layer in both cases.
			if(isOnTop == true)
				instance.transform.parent = ParticleEffect.Instance.transform;
			else
				instance.transform.parent = Instance.G_Transform.FindChild("LayerMove/LayerBOT/R3000");

			// Resets the transform after parenting, before the local position and scale are
			// applied, so the prefab's own transform values do not carry over.
			instance.transform.Identify();
			instance.transform.localPosition = position;
			// Scale is radius divided by 78. Example: a radius of 156 gives a scale of 2 on every
			// axis.
			instance.transform.localScale = Vector3.one * (radius / 78.0f);

			var script = instance.GetComponent<ShockWaveEffect>();
			if (script != null)
			{
				// A null color means white.
				script.ChangeColor(_color.HasValue ? _color.Value : Color.white);
			}

			instance.SetActive(true);

			// 5秒後に破棄
			GameObject.Destroy(instance, 5);
		}
	}

	/// <summary>
	/// 指定された座標を中心とした地割れエフェクトを表示する
	/// </summary>
	/// <param name="execInfo">対象技の情報</param>
	/// <param name="position">地割れの発生座標</param>
	/// <param name="width">地割れの半径</param>
	/// <param name="length">地割れの長さ</param>
	/// <param name="hitCount">ヒットによるダメージヒットカウント数（TIMES_RANDOM_FIXEDEX）</param>
	/// <param name="ignoreIds">ヒットしないキャラクターのIDのリスト</param>
	/// <param name="angleList">地割れの発生角度</param>
	public void ShowCommonCrackInTheGroundEffect(SpAttackVar1vs1 execInfo, Vector3 position, float width, float length, int hitCount, List<int> ignoreIds, List<float> angleList)
	{
		// Both the moving hit checks and the crack visuals live in the local space of this node.
		var parent = Instance.G_Transform.FindChild("LayerMove/LayerBOT/R3000");

		// ダメージ判定対象の移動予約
		for (var i = 0; i < angleList.Count; i++)
		{
			// Each crack's damage path starts 70 units out from position along its angle. Example:
			// angle 0 and length 300 give a sweep from 70 to 300 units along the rotated right
			// axis.
			Vector3 startPos = position + Vector3Extensions.GetZRotated(Vector3.right, angleList[i]) * 70.0f;
			Vector3 endPos = position + Vector3Extensions.GetZRotated(Vector3.right, angleList[i]) * length;
			// The hit radius is half the width, and only the receiver is excluded from the sweep,
			// while the ignoreIds argument is not forwarded.
			StartCoroutine(CrackInTheGroundBulletMove(execInfo, startPos, endPos, width / 2, hitCount, new List<int> { execInfo.rcvId }));
		}

		// 地割れエフェクトを発生
		for (var i = 0; i < angleList.Count; i++)
		{
			// One visual per angle, created separately from the damage sweeps started in the loop
			// above.
			var crackEffect = new SpSkillEffect<CommonCrackInTheGround>(parent.gameObject, SpSkillEffectPrefabType.Common, "CommonCrackInTheGround");
			crackEffect.transform.Identify();
			crackEffect.transform.localPosition = position;
			crackEffect.transform.localScale = Vector3.one;
			crackEffect.SetActive(true);
			crackEffect.script.CrackAnimation(new Vector2(width, length), angleList[i]);

			// Each visual is destroyed five seconds after it is created, whether or not its
			// animation is done.
			StartCoroutine(WaitAndCall(5.0f, () => { crackEffect.SafeDestroy(); }));
		}
	}

	/// <summary>
	/// 指定された座標を中心とした地割れエフェクトを表示する
	/// </summary>
	/// <param name="execInfo">対象技の情報</param>
	/// <param name="position">地割れの発生座標</param>
	/// <param name="width">地割れの半径</param>
	/// <param name="length">地割れの長さ</param>
	/// <param name="hitCount">ヒットによるダメージヒットカウント数（TIMES_RANDOM_FIXEDEX）</param>
	/// <param name="ignoreIds">ヒットしないキャラクターのIDのリスト</param>
	public void ShowCommonCrackInTheGroundEffect(SpAttackVar1vs1 execInfo, Vector3 position, float width, float length, int hitCount, List<int> ignoreIds)
	{
		// 地割れの発生角度を設定
		List<float> angleList = new List<float>();
		// The base angle is a random value between 0 and SD_ROT_RETURNJUMP, drawn with
		// GetRandFLogic.
		float baseAngle = NikuMath.GetRandFLogic(0, SD_ROT_RETURNJUMP); // 大体左右のどちらか
		angleList.Add(FWMath.RoundAnglePLMI180(baseAngle));                   // 基本となる角度
		// The two extra cracks are offset from the base by independent random amounts between 60
		// and 150, one added and one subtracted. Each result is passed through RoundAnglePLMI180.
		angleList.Add(FWMath.RoundAnglePLMI180(baseAngle + NikuMath.GetRandFLogic(60, 150)));   // 左右の誤差としてランダムの角度を足す
		angleList.Add(FWMath.RoundAnglePLMI180(baseAngle - NikuMath.GetRandFLogic(60, 150)));
		// Logs each of the three chosen angles.
		angleList.ForEach(aAngle => { Debug.Log("angle="+aAngle); });

		// Always produces three cracks, one per angle.
		ShowCommonCrackInTheGroundEffect(execInfo, position, width, length, hitCount, ignoreIds, angleList);
	}

	/// <summary>
	/// 地割れ弾丸の移動
	/// </summary>
	public IEnumerator CrackInTheGroundBulletMove(SpAttackVar1vs1 execInfo, Vector3 startPos, Vector3 endPos, float radius, int hitCount, List<int> ignoreIds)
	{
		// The sweep runs for 0.2 seconds. Hit checks run on each fade step along the line from
		// startPos to endPos.
		StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				Vector3 curPos = NORVIRIX.Fade.Lerp(startPos, endPos, _t, NORVIRIX.Easing.Linear);
				CrackInTheGroundHitCheck(execInfo, curPos, radius, hitCount, ignoreIds);
			},
			0.2f,
			false)
			);

		// Waits only one fixed update. The fade started above is not yielded on, so the sweep
		// keeps running after this coroutine returns.
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	public void CrackInTheGroundHitCheck(SpAttackVar1vsBase execInfo, Vector2 bulletPos, float bulletSize, int hitCount, List<int> ignoreIds)
	{
		// Assumes atkId is a valid slot index.
		ChrStatus atkChar = G_Ring.ChrList[execInfo.atkId];

		for (var chrIdx = 0; chrIdx < 20; chrIdx++)
		{
			// Scans the same 20 slots as the other hit routines, but also skips characters that
			// are in counter execution.
			ChrStatus targetStatus = G_Ring.ChrList[chrIdx];

			//除外処理
			if (ignoreIds.Contains(chrIdx)) continue;

			//対象外確認
			if (!targetStatus.isTargetChr()) continue;

			//カウンター中なら判定しない
			if (targetStatus.isInCounterExe) continue;

			//あたり判定判定
			var dist = Vector2.Distance(targetStatus.nowpos2, bulletPos);
			// Uses the bullet radius plus sizeH. A distance equal to the sum still hits.
			var sumRadius = (double)targetStatus.sizeH + bulletSize;
			if (dist > sumRadius) continue;

			//既にあたり判定を取ったキャラを除外（複数ヒット不可）
			if (HitManager.chkHit(execInfo.atkId, chrIdx)) continue;

			//ダメージ
			var addDamage = (int)GetSkillDmage(chrIdx);

			// Because HitManager records attacker and target, each character is hit at most once
			// per attacker even though this check runs on every sweep step.
			_SetSkillHitEffect(execInfo.atkId, chrIdx, targetStatus.nowpos2, 0.25f, false, false, targetStatus, 1.0f, 1.0f, false);

			// The hit is recorded in both directions, attacker to target and target to attacker.
			HitManager.setHit(execInfo.atkId, chrIdx, targetStatus.nowpos2);
			HitManager.setHit(chrIdx, execInfo.atkId, targetStatus.nowpos2);

			// Damage is credited to execInfo.atkId, not to G_SklUseID as in the shockwave
			// routines.
			var damage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(
								chrIdx,
								execInfo.atkId,
								addDamage,
								hitCount,
								NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

			// Across three cracks, totalDamage gains one amount per distinct character hit,
			// because later sweeps see the recorded hit and skip.
			execInfo.totalDamage += damage;

			SoundManagerUI.Instance.PlaySE(SeId.SE_20);
			// Plays a sound and shows the damage number for every hit.
			SetHitDmagePos(chrIdx, execInfo.atkId, damage, true);

			//ノックバックをセットするみたいやな。
			G_ChrBall[chrIdx].SetKnockBack();
		}
	}

	//
	// いつも一緒の関数
	//
	/// <summary>
	/// 円の外にフィルタを配置する
	/// </summary>
	private void CommonDropToFilterBackOutsideOfCircle(SpAttackVar1vsBase _execInfo, float circleRadius)
	{
		// リングの外にあるスロットのキャラクター情報リストを取得。
		var enableChrStatus = G_Ring.ChrList.FindAll(aChrStatus => aChrStatus.isTargetChr());
		// Selects target-eligible characters whose distance to the attacker is strictly less than
		// circleRadius plus their sizeH. Those are the characters sent behind the filter.
		var outOfRingSlot = enableChrStatus.FindAll(aChrStatus => {
			var radiusAdvid = circleRadius + aChrStatus.sizeH;
			return (_execInfo.atkStatus.nowpos - aChrStatus.nowpos).magnitude < radiusAdvid;
		});

		// SortFlag is set before the flags change, and StartSP runs before the back-filter flags
		// are applied.
		SortFlag = true;

		// Clears a fixed status flag on the attacker before StartSP.
		_execInfo.atkStatus.clrStatusFlag(134217728ul);

		// ２Dの最前面にする。
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);

		CommonDropOtherToFilterBack(_execInfo, outOfRingSlot);
	}

	/// <summary>
	/// リング外に落とす(特定の場所から見て)
	/// </summary>
	/// <param name="_execInfo">SpAttackVar1vsBase</param>
	/// <param name="center">落とす場所の判定座標</param>
	/// <param name="circleRadius">落とす範囲サイズ</param>
	private void CommonDropToFilterBackOutsideOfCircle(SpAttackVar1vsBase _execInfo, Vector3 center, float circleRadius)
	{
		// リングの外にあるスロットのキャラクター情報リストを取得。
		var enableChrStatus = G_Ring.ChrList.FindAll(aChrStatus => aChrStatus.isTargetChr());
		// Same selection as the overload above, but measured from the given center using
		// NikuMath.GetPoint2Dist.
		var outOfRingSlot = enableChrStatus.FindAll(aChrStatus =>
		{
			var radiusAdvid = circleRadius + aChrStatus.sizeH;
			return NikuMath.GetPoint2Dist(center, aChrStatus.nowpos) < radiusAdvid;
		});

		SortFlag = true;

		// Same attacker flag clear, SortFlag and StartSP order as the overload above.
		_execInfo.atkStatus.clrStatusFlag(134217728ul);

		// ２Dの最前面にする。
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);

		CommonDropOtherToFilterBack(_execInfo, outOfRingSlot);
	}

	/// <summary>
	/// 指定されたキャラ以外を裏面Filterに落とす
	/// </summary>
	/// <param name="_execInfo">race対象となるキャラ</param>
	/// <param name="_targetList">裏面Filterに落とす対象</param>
	private void CommonDropOtherToFilterBack(SpAttackVar1vsBase _execInfo, List<ChrStatus> _targetList)
	{
		// リング上の残りキャラクター情報取得
		var otherChrSlot = G_Ring.ChrList.FindAll( aChrStatus => !_targetList.Contains(aChrStatus) );
		// 受け演出を行ないたくないのは除外
		otherChrSlot.Remove(_execInfo.atkStatus);

		// Every character not in the target list, other than the attacker, has the flag cleared.
		// Characters in the list have it set.
		otherChrSlot.ForEach(aChrStatus => aChrStatus.clrStatusFlag(33554432ul));
		// Because of the exclusion above, the attacker's flag is left untouched unless the
		// attacker is also in the target list.
		_targetList.ForEach(aChrStatus => aChrStatus.setStatusFlag(33554432ul));
	}

	/// <summary>
	/// 指定されたキャラ以外を裏面Filter(2Vs)に落とす
	/// </summary>
	/// <param name="_execInfo">race対象となるキャラ</param>
	/// <param name="_targetList">裏面Filterに落とす対象</param>
	private void CommonDropOtherToFilterBack(SpAttackVar2vsBase _execInfo, List<ChrStatus> _targetList)
	{
		// リング上の残りキャラクター情報取得
		var otherChrSlot = G_Ring.ChrList.FindAll( aChrStatus => !_targetList.Contains(aChrStatus) );
		// 受け演出を行ないたくないのは除外
		otherChrSlot.Remove(_execInfo.atkMainStatus);
		// Both attackers in the two-vs version are left alone.
		otherChrSlot.Remove(_execInfo.atkSubStatus);

		// This overload only clears the flag on the others and sets nothing on the target list.
		otherChrSlot.ForEach(aChrStatus => aChrStatus.clrStatusFlag(33554432ul));
	}

	/// <summary>
	/// 円の外にフィルタを配置する
	/// </summary>
	/// <param name="_excludeTarget">こいつは除外しまする。</param>
	private List<ChrStatus> CommonDropToFilterBackOutsideOfCircleAndGetList(SpAttackVar1vsBase _execInfo, Vector3 _center, float _circleRadius, ChrStatus _excludeTarget = null)
	{
		// リングの外にあるスロットのキャラクター情報リストを取得。
		var enableChrStatus = G_Ring.ChrList.FindAll(aChrStatus => aChrStatus.isTargetChr());
		// Uses the same selection rule as the center overload. The list is returned after the
		// flags are applied.
		var outOfRingSlot = enableChrStatus.FindAll(aChrStatus => {
			var radiusAdvid = _circleRadius + aChrStatus.sizeH;
			return NikuMath.GetPoint2Dist(_center, aChrStatus.nowpos) < radiusAdvid;
		});

		SortFlag = true;

		// Clears the same fixed flag on the attacker, and StartSP runs before the back-filter
		// step.
		_execInfo.atkStatus.clrStatusFlag(134217728ul);

		// ２Dの最前面にする。
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);

		// _excludeTarget is still given the back-filter flag here, because it is removed only
		// afterwards.
		CommonDropOtherToFilterBack(_execInfo, outOfRingSlot);

		// リストから除外したいヤツいたら取る。
		if (_excludeTarget != null) outOfRingSlot.Remove(_excludeTarget);

		// The returned list holds the selected characters minus _excludeTarget, in G_Ring.ChrList
		// order.
		return outOfRingSlot;
	}
}
