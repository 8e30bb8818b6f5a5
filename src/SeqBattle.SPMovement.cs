/*
 * Runs one special move frame by frame in the battle ring, one step per fixed update. Each step
 * advances every active character's speed and position, then resolves collisions between pairs,
 * items, special balls, extra objects and walls. For each character,
 * _SPMovement_CreateBoundCheckList fills the shared G_SortIdWork list, which
 * _SPMovement_BoundCheck then reads, so the two calls must stay paired and in that order. A pair
 * collision goes through overlap separation, then reflection, then attacker-to-enemy damage by the
 * normal or skill path. HitManager pair flags keep a lasting contact from hitting again. The
 * moving ball's chrid is swapped for info.ExecInfo.atkId so team and attack checks treat it as the
 * attacker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;
using Debug = UnityEngine.Debug;

public partial class SeqBattle : UIBase
{




	/// <summary>
	/// Shakes every given transform together for _gulCnt swings at a random angle, flipping side
	/// each swing and shrinking width and duration by _fadeRate. For example, width 10, time 1 and
	/// rate 0.7 give swings of 10, 7 and 4.9 units lasting 1, 0.7 and 0.49. The coroutine finishes
	/// only after the last swing.
	/// </summary>
	private IEnumerator CommonVibrationTransform(int _gulCnt, float _gulWidth, float _gulTime, float _fadeRate, params Transform[] _transList)
	{
		// Bad arguments are clamped rather than rejected: at least one swing, width at least 1, a
		// positive time, and a 0.7 fade rate when zero or negative.
		if (_gulCnt < 1) { _gulCnt = 1; }
		if (_gulWidth < 1) { _gulWidth = 1; }
		if (_gulTime <= 0) { _gulTime = 1; }
		if (_fadeRate <= 0) { _fadeRate = 0.7f; }
		// Starting positions are stored in the same order as _transList, so offsets are always
		// applied to the original spot and never add up across swings.
		List<Vector3> _initPos = new List<Vector3>();
		foreach (Transform tmpTrans in _transList)
		{
			_initPos.Add(tmpTrans.localPosition);
		}
		// The sign flip at the end of each pass makes swings alternate between the two
		// half-planes.
		float tmpDir = 1;
		for (int ii = 0; ii < _gulCnt; ii++)
		{
			float tmpAngle = (float)NikuMath.GetRandF(180f, 0f) * tmpDir;
			// Yielding on StartCoroutine waits for this swing's fade to finish before the next one
			// starts.
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
			{
				float tmpDist = NikuMath.LerpWave(0f, _gulWidth, _t, NikuMath.EASINGWAVE.SinWave);
				Vector2 tmpValue = NikuMath.GetAng2Vect(tmpDist, tmpAngle);
				for (int ii2 = 0; ii2 < _transList.Length; ii2++)
				{
					_transList [ii2].localPosition = _initPos [ii2] + (Vector3)tmpValue;
				}
			}, _gulTime));
			tmpDir *= -1;
			_gulWidth *= _fadeRate;
			_gulTime *= _fadeRate;
		}
		// Puts every transform back at its exact start, since the last wave value may not be zero.
		for (int ii2 = 0; ii2 < _transList.Length; ii2++)
		{
			_transList [ii2].localPosition = _initPos [ii2];
		}
	}




	/// <summary>
	/// Releases all current aim markers, then takes one idle marker per target id and sets it
	/// homing on that target's ball. A target id listed twice gets two markers.
	/// </summary>
	private void CommonUpdateTargetAim(int _atkId, List<int> _targetIdList)
	{
		TargetAimManager.StopAll();
		_targetIdList.ForEach((int aTargetId) =>
		{
			var aim = TargetAimManager.GetIdleObj(_atkId);
			aim.Homing(GetChrBall(aTargetId).transform);
		});
	}

	/// <summary>
	/// Repeats one movement step per fixed update until _SPMovement_Inner returns false. After each
	/// wait, a moving speed below 2000 sets the bound effect value to 2.5.
	/// </summary>
	private IEnumerator _SPMovement(SPMovementInfo info)
	{
		while (_SPMovement_Inner(info))
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
			if (2000.0 > info.MovingChrStatus.getMoveSpd())
			{
				G_BoundEffect.SetBoundValue(2.5);
			}
		}
	}

	/// <summary>
	/// One movement step. The direction is read after positions advance but before collisions, so
	/// any turn caused by a bounce this step triggers CheckHitEffectAddition. The return value
	/// decides whether the coroutine keeps going.
	/// </summary>
	private bool _SPMovement_Inner(SPMovementInfo info)
	{
		_SPMovement_PhaseSmashMoveUpdate(info);
		double preDir = info.MovingChrStatus.getMoveDir();
		foreach (var chrStatus in G_Ring.ChrList)
		{
			if (_ChkNonTargetChara(chrStatus)) continue;
			// Fills G_SortIdWork with this character's candidate partners, which the next call
			// reads.
			_SPMovement_CreateBoundCheckList(chrStatus, info);
			_SPMovement_BoundCheck(chrStatus, info);
			if (info.CanGetItem) _ChkBoundItem(chrStatus);
			if (info.CanGetSpBall) _ChkBoundSpBall(chrStatus);
			if (info.IsAffectedByExObject)
			{
				_SpMovement_ChkBoundExObj(chrStatus, info);
			}
			// Wall damage from ropes is disabled when the move is not damaged by ropes.
			_ChkBoundWall(chrStatus, !info.IsDamagedByRope);
		}
		// Turns the moving ball's image to face its travel direction (offset by 90 degrees) unless
		// that status flag is set.
		if (info.IsImageDirectionChanged && !info.MovingChrStatus.chkStatusFlag(0x4000))
		{
			info.MovingChrStatus.chrBall.SetOffsetRotZ((float)(info.MovingChrStatus.getMoveDir() + 90.0));
		}
		if (preDir != info.MovingChrStatus.getMoveDir())
		{
			info.CheckHitEffectAddition(info.MovingChrStatus.nowpos2);
		}
		return _PhaseSmashStopCheck();
	}

	/// <summary>
	/// Moves every used character that is not leaving. A touch-stop move zeroes their speed instead
	/// of applying the normal speed update, but positions still advance. Nothing moves while the
	/// boss KO animation plays.
	/// </summary>
	private void _SPMovement_PhaseSmashMoveUpdate(SPMovementInfo info)
	{
		if (this.G_BossKoAnimeFlag) return;

		for (int ii = 0; ii < this.G_Ring.ChrList.Count; ii++)
		{
			ChrStatus aChrState = this.G_Ring.ChrList[ii];
			if (aChrState.chkUseChara() && !aChrState.chkLeaveChara())
			{
				if (info.IsTouchStop)
				{
					aChrState.setMoveSpd(0);
				}
				else
				{
					// The flag tells _UpdateMoveSpeed to skip ring friction when the move is not
					// affected by it.
					_UpdateMoveSpeed(ii, !info.IsAffectedByRingFriction);
				}

				_UpdateMovePosition(ii, 0);
			}
		}
		// With no gimmick active, the moving character's speed is capped at the first row's Range
		// in G_NomalSpeed2MovTbl.
		if (!GimicManager.Instance.GimicActive)
		{
			if(info.MovingChrStatus.getMoveSpd() > NIKU_DATA.G_NomalSpeed2MovTbl[0].Range)
			{
				info.MovingChrStatus.setMoveSpd(NIKU_DATA.G_NomalSpeed2MovTbl[0].Range);
			}
		}
	}

	/// <summary>
	/// Collects partners for chkStatus1 from the list index after its id onward, so each pair is
	/// checked only from its lower id within a step. Each entry is a list index paired with its
	/// distance.
	/// </summary>
	private void _SPMovement_CreateBoundCheckList(ChrStatus chkStatus1, SPMovementInfo info)
	{
		G_SortIdWork.Clear();
		for (int ii2 = chkStatus1.getChrid() + 1; ii2 < G_Ring.ChrList.Count; ii2++)
		{
			var chkStatus2 = G_Ring.ChrList[ii2];
			// The attacker and the moving ball are always kept. Others are skipped if they are not
			// valid targets, or if they are the attacker's allies and no ally-hit callback exists.
			if (chkStatus2.getChrid() != info.ExecInfo.atkStatus.getChrid()
				&& chkStatus2.getChrid() != info.MovingChrStatus.getChrid()
				&& (_ChkNonTargetChara(chkStatus2) || (chkStatus2.team == info.ExecInfo.atkStatus.team && info.AllyHitCallback == null)))
			{
				continue;
			}
			float fDist = (float)NikuMath.GetPoint2Dist(chkStatus1.getLastPos2(), chkStatus2.getLastPos2());
			G_SortIdWork.Add(new NikuValueSort(ii2, fDist));
		}
		G_SortIdWork.Sort();
	}

	/// <summary>
	/// Resolves contacts between chkStatus1 and each partner in G_SortIdWork, in sorted order.
	/// Speeds and directions are read into locals, changed by reflection and hit handling, then
	/// written back once per pair.
	/// </summary>
	private void _SPMovement_BoundCheck(ChrStatus chkStatus1, SPMovementInfo info)
	{
		// ブロックの２当たり判定
		int nChkID1 = chkStatus1.getChrid();
		// The moving ball counts as the attacker for team and attack checks.
		int adjustedChkID1 = nChkID1 == info.MovingChrStatus.getChrid()
			? info.ExecInfo.atkId
			: nChkID1;
		ChrBall chkBall1 = chkStatus1.chrBall;
		for (int jj = 0; jj < G_SortIdWork.Count; jj++)
		{
			// A touch-stop move resolves no pair contacts at all.
			if (info.IsTouchStop)
			{
				continue;
			}
			int nChkID2 = G_SortIdWork[jj].BallID;
			int adjustedChkID2 = nChkID2 == info.MovingChrStatus.getChrid()
				? info.ExecInfo.atkId
				: nChkID2;
			ChrStatus chkStatus2 = G_Ring.ChrList[nChkID2];
			ChrBall chkBall2 = chkStatus2.chrBall;
			if (info.ignoreChrIdSet.Contains(chkStatus2.chrid) || info.ignoreChrIdSet.Contains(chkStatus1.chrid)) continue;
			if (_ChkNonTargetChara(chkStatus2) || _ChkCounterPass(nChkID1, nChkID2)) continue;
			// Once the pair no longer touches, the hit flags are cleared both ways so the next
			// contact counts as a new hit.
			if (!_ChkBoundHit(chkStatus1, chkStatus2))
			{
				HitManager.clrHit(nChkID1, nChkID2);
				HitManager.clrHit(nChkID2, nChkID1);
				continue;
			}

			// Separation runs before speeds are read because it can reposition a ball or slow the
			// moving one.
			_SPMovement_ChkOverlapClear(info, chkStatus1, chkStatus2);
			double tmpSpd1 = chkStatus1.getMoveSpd();
			double tmpDir1 = chkStatus1.getMoveDir();
			// The pre-reflection directions are kept so a stop hit can restore them.
			double tmpDir1Keep = tmpDir1;
			double tmpSpd2 = chkStatus2.getMoveSpd();
			double tmpDir2 = chkStatus2.getMoveDir();
			double tmpDir2Keep = tmpDir2;
			// Reflection runs only when either side is on the defending team. A bounce involving
			// the attacker turns off the moving ball's shot fire effect.
			if (ChkTeamDefence(adjustedChkID1) || ChkTeamDefence(adjustedChkID2))
			{
				if (_SPMovement_ChkReferect2(info, nChkID1, nChkID2, chkStatus1, chkStatus2, ref tmpSpd1, ref tmpDir1, ref tmpSpd2, ref tmpDir2))
				{
					if (adjustedChkID1 == info.ExecInfo.atkId
						|| adjustedChkID2 == info.ExecInfo.atkId)
					{
						info.MovingChrStatus.chrBall.ShotFireOFF();
					}
				}
			}

			if (adjustedChkID1 == info.ExecInfo.atkId || adjustedChkID2 == info.ExecInfo.atkId)
			{
				// reverse is true when the second ball is the attacker, so the attacker is always
				// passed first to the hit routine. Nothing is applied while the attacker is in
				// knockback.
				bool reverse = adjustedChkID2 == info.ExecInfo.atkId;
				var takeChrStatusForPush = reverse ? chkStatus2 : chkStatus1;
				if (!takeChrStatusForPush.isInKnockback)
				{
					if (ChkTeamEnemy(adjustedChkID1, adjustedChkID2)
						&& info.isAttackToEnemyDamage)
					{
						if (reverse)
						{
							_SPMovement_ChkHit_AtkToEnemy(info, nChkID2, nChkID1, tmpDir2Keep, ref tmpDir2, ref tmpSpd2);
							info.CheckFirstHit(nChkID1);
						}
						else
						{
							_SPMovement_ChkHit_AtkToEnemy(info, nChkID1, nChkID2, tmpDir1Keep, ref tmpDir1, ref tmpSpd1);
							info.CheckFirstHit(nChkID2);
						}
					}
					else
					{
						// Without an enemy hit, touching an ally other than the attacker calls
						// AllyHitCallback with that ally's id, every step the contact lasts.
						int allyTargetId = reverse
							? adjustedChkID1
							: adjustedChkID2;
						if (ChkTeamFriend(info.ExecInfo.atkId, allyTargetId)
							&& info.AllyHitCallback != null
							&& allyTargetId != info.ExecInfo.atkId)
						{
							info.AllyHitCallback(allyTargetId);
						}
					}
				}
			}

			// Flags are set only after hit handling, so _SPMovement_ChkHit_AtkToEnemy sees an
			// unflagged pair on first contact and applies damage once.
			HitManager.setHit(nChkID1, nChkID2, chkStatus1.nowpos2);
			HitManager.setHit(nChkID2, nChkID1, chkStatus2.nowpos2);
			chkStatus1.setMoveSpd(tmpSpd1);
			chkStatus2.setMoveSpd(tmpSpd2);
			// The image rotates to the new direction only when setMoveDir returns true and the
			// ball shows its attack pose, is not in a combo and is not playing its death effect.
			if (chkStatus1.setMoveDir(tmpDir1) && chkStatus1.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK && !chkStatus1.isInCombo && !chkBall1.G_DeadEffectFlg)
			{
				chkBall1.SetOffsetRotZ((float)(chkStatus1.getMoveDir() + 90.0), true);
			}
			if (chkStatus2.setMoveDir(tmpDir2) && chkStatus2.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK && !chkStatus2.isInCombo && !chkBall2.G_DeadEffectFlg)
			{
				chkBall2.SetOffsetRotZ((float)(chkStatus2.getMoveDir() + 90.0), true);
			}
		}
	}

	/// <summary>
	/// Applies the attacker's hit on _hitid. When the target's stop ability catches the attacker,
	/// the hit is applied on every call while contact lasts and the attacker halts with its old
	/// direction. Otherwise damage lands only when the pair is not yet flagged. A touch-stop move
	/// halts the attacker in either case.
	/// </summary>
	private void _SPMovement_ChkHit_AtkToEnemy(SPMovementInfo info, int _atkid, int _hitid, double _atkdirold, ref double _atkdir, ref double _atkspd)
	{
		int adjustedAtkId = _atkid == info.MovingChrStatus.getChrid() ? info.ExecInfo.atkId : _atkid;
		int adjustedHitId = _hitid == info.MovingChrStatus.getChrid() ? info.ExecInfo.atkId : _hitid;
		ChrStatus atkStatus = G_Ring.ChrList[adjustedAtkId];
		ChrStatus rawAtkStatus = G_Ring.ChrList[_atkid];
		ChrStatus rcvStatus = G_Ring.ChrList[_hitid];
		ChrBall rcvBall = this.G_ChrBall[_hitid];
		if (info.IsAffectedByStopAbility &&
			_SPMovement_CanStopMove(info, _atkid, _hitid))
		{
			// The hit ball receives the stop-attack call and the attacker ball the stop-receive
			// call, each given the hit id then the attacker id.
			this.G_ChrBall[_hitid].SetStopAtk(_hitid, _atkid);
			this.G_ChrBall[_atkid].SetStopRcv(_hitid, _atkid);
			_atkdir = _atkdirold;
			// Zero speed plus the pre-bounce direction makes the attacker stop where it touched.
			_atkspd = 0f;
			if (!HitManager.chkHit(_atkid, _hitid))
			{
				HitManager.setHit(_atkid, _hitid, rawAtkStatus.nowpos2);
			}
			if (info.IsTreatAsNormalAttack)
			{
				_SPMovement_NormalHit(info, _atkid, adjustedAtkId, rawAtkStatus, _hitid, adjustedHitId, rcvStatus);
			}
			else
			{
				_SPMovement_SkillHit(info, _atkid, adjustedAtkId, rawAtkStatus, _hitid, adjustedHitId, rcvStatus);
			}
			ActionExtensions.Call(info.OnHitAttackTarget, rcvStatus);
			info.InsertToHitListIfNeeded(rcvStatus);
			_SPMovement_AddNewTouchID(info, adjustedHitId);
			if (info.IsReceiveDamageOnChrImpact)
			{
				var attackChrId = info.MovingChrStatus.chrid;
				// With impact damage on, the moving character's skill damage times the skill hit
				// count goes through BKUP_SP_UpdateDmage with the moving id and the adjusted
				// attacker id, and the result is shown.
				var attackDamage = (int)BKUP_SP_UpdateDmage(attackChrId, adjustedAtkId, (int)GetSkillDmage(attackChrId), (int)_GetSkillHitNum());
				SetHitDmagePos(attackChrId, adjustedAtkId, attackDamage);
			}
		}
		else
		{
			if (!HitManager.chkHit(_atkid, _hitid))
			{
				if (info.IsTreatAsNormalAttack)
				{
					_SPMovement_NormalHit(info, _atkid, adjustedAtkId, rawAtkStatus, _hitid, adjustedHitId, rcvStatus);
				}
				else
				{
					_SPMovement_SkillHit(info, _atkid, adjustedAtkId, rawAtkStatus, _hitid, adjustedHitId, rcvStatus);
				}
				ActionExtensions.Call(info.OnHitAttackTarget, rcvStatus);
				info.InsertToHitListIfNeeded(rcvStatus);
				HitManager.setHit(_atkid, _hitid, rawAtkStatus.nowpos2);
				_SPMovement_AddNewTouchID(info, adjustedHitId);
				if (info.IsReceiveDamageOnChrImpact)
				{
					var attackChrId = info.MovingChrStatus.chrid;
					var attackDamage = (int)BKUP_SP_UpdateDmage(attackChrId, adjustedAtkId, (int)GetSkillDmage(attackChrId), (int)_GetSkillHitNum());
					SetHitDmagePos(attackChrId, adjustedAtkId, attackDamage);
				}
			}
		}
		if (info.IsTouchStop)
		{
			_atkdir = _atkdirold;
			_atkspd = 0f;
		}
	}

	/// <summary>
	/// Records the first touch of each character. Under target lock-on, a target touched for the
	/// first time starts a cursor-aim coroutine once. Touch-stop moves record nothing.
	/// </summary>
	private void _SPMovement_AddNewTouchID(SPMovementInfo info, int _hitid)
	{
		if (info.IsTouchStop) return;

		if (!info.touchChrIdSet.Contains(_hitid))
		{
			info.touchChrIdSet.Add(_hitid);
			if (info.IsTargetLockON && isTargetChr(_hitid))
			{
				ChrStatus rcvStatus = G_Ring.ChrList[_hitid];
				StartCoroutine(rcvStatus.chrBall.CommonCursorAim(info.ExecInfo.atkId, rcvStatus));
			}
		}
	}


	/// <summary>
	/// Skill-path hit. The damage routine is chosen by priority: backup damage, then damage with
	/// added status, then actual damage. The result is shown, added to ExecInfo.totalDamage, and
	/// starts knockback plus effects at the midpoint between the two balls.
	/// </summary>
	private void _SPMovement_SkillHit(SPMovementInfo info, int _atkid, int _atkChkID, ChrStatus atkStatus, int _hitid, int _hitChkID, ChrStatus rcvStatus)
	{
		bool weak = ChkHitWeak(_hitid, _atkid);
		int AdjAtkVal = GetSkillDamageWeakCheck(_hitid, weak);
		Vector2 vHitPos = NikuMath.GetMedPoint(atkStatus.nowpos2, rcvStatus.nowpos2);
		// PVE computer characters use SE_19 and others SE_01. A pierce attack switches non-PVE
		// attackers to SE_33.
		SeId seNo = atkStatus.isPVEComChara ? SeId.SE_19 : SeId.SE_01;
		if (!atkStatus.isPVEComChara && info.UsedAttackType == AttackType.Pierce)
		{
			seNo = SeId.SE_33;
		}
		SoundManagerUI.Instance.PlaySE(seNo);
		int damage;
		if (info.IsApplyBackupDamage)
		{
			damage = (int)BKUP_SP_UpdateDmage(_hitChkID, _atkChkID, AdjAtkVal, 1);
		}
		else if (info.IsApplyStatusWithDamage)
		{
			damage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_hitChkID, _atkChkID, AdjAtkVal);
		}
		else
		{
			damage = (int)ACTUAL_SP_UpdateDmage(_hitChkID, _atkChkID, AdjAtkVal);
		}

		SetHitDmagePos(_hitid, _atkid, damage);
		info.ExecInfo.totalDamage += damage;
		rcvStatus.chrBall.SetKnockBack();
		bool isIgnoreUkemai = info.isIgnoreUkemi;
		_SetSkillHitEffect(_atkChkID, _hitChkID, vHitPos, 0.25f
			, info.UsedAttackType == AttackType.Pierce
			, weak, info.MovingChrStatus, 1f, 1f, isIgnoreUkemai);
		info.CheckHitEffectAddition(vHitPos);
	}

	/// <summary>
	/// Normal-path hit. It plays a sound and an onomatopoeia effect offset 60 to 80 units right and
	/// 80 to 100 up from the contact midpoint. It then applies UpdateDmage, adds to totalDamage,
	/// starts knockback, and places a weak-point effect if needed plus an impact effect.
	/// </summary>
	private void _SPMovement_NormalHit(SPMovementInfo info, int _atkid, int _atkChkID, ChrStatus atkStatus, int _hitid, int _hitChkID, ChrStatus rcvStatus)
	{
		bool weak = false;
		int AdjAtkVal = _SPMovement_GetAttackDamage(_atkid, _atkChkID, _hitid, _hitChkID, ref weak);
		var isKiller = RingCashManager.IsActiveAnyKiller(_atkChkID, _hitid, G_Ring.ChrList[_atkChkID].isBreakOn, rcvStatus.isBreakOn);
		Vector2 vHitPos = NikuMath.GetMedPoint(atkStatus.nowpos2, rcvStatus.nowpos2);
		float fOnomatopeX = (float)NikuMath.GetRandFloat(60f, 80f);
		float fOnomatopeY = (float)NikuMath.GetRandFloat(80f, 100f);
		Vector2 vOnomatopePos = vHitPos + Vector2.right * fOnomatopeX + Vector2.up * fOnomatopeY;
		var se = SeId.SE_21;
		var commonHitType = HitEffectManager.HIT_TYPE_STS.ONOMATOPE_10;
		var killerHitType = HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER;
		// Only normal attacks change the sound from SE_21. Without a killer, the effect pair
		// depends on the attack type, and a roll above 50 picks the first of two common effects.
		if (info.UsedAttackType == AttackType.Normal)
		{
			se = (SeId) (atkStatus.isPVEComChara ? SeId.SE_19 : SeId.SE_01);
		}

		if (!isKiller)
		{
			if (info.UsedAttackType == AttackType.Normal)
			{
				commonHitType = (NikuMath.GetRand(KIZUNA_DROPITEM_ROTVAL, 0) > 50)
					? HitEffectManager.HIT_TYPE_STS.HITEFFECT_KEMURI
					: HitEffectManager.HIT_TYPE_STS.HITEFFECT_SPD;
				killerHitType = HitEffectManager.HIT_TYPE_STS.HITEFFECT_01;
			}
			else if (info.UsedAttackType == AttackType.Pierce)
			{
				commonHitType = NikuMath.GetRand(KIZUNA_DROPITEM_ROTVAL, 0) > 50
					? HitEffectManager.HIT_TYPE_STS.HITEFFECT_PIKIPIKI
					: HitEffectManager.HIT_TYPE_STS.HITEFFECT_DEF;
				killerHitType = HitEffectManager.HIT_TYPE_STS.HITEFFECT_02;
			}
		}
		SoundManagerUI.Instance.PlaySE(se);
		HitEffectManager.Instance.SetHitEffectPos(commonHitType, vOnomatopePos.x, vOnomatopePos.y, 0.55f);

		int damage = (int)UpdateDmage(_hitChkID, _atkChkID, AdjAtkVal, false, 1);
		SetHitDmagePos(_hitid, _atkChkID, damage);
		info.ExecInfo.totalDamage += damage;
		rcvStatus.chrBall.SetKnockBack();

		// The angle is the attacker's travel direction minus 90, or 0 with no attacker (-1). Only
		// pierce attacks rotate the impact effect by it.
		var angle = _atkid == -1
			? 0f
			: (float)(G_Ring.ChrList[_atkid].getMoveDir() - 90.0f);
		if (weak)
		{
			CallWeakPointHitEffect(_atkChkID, _hitid, vHitPos.x, vHitPos.y, 0.15f
				, angle, 0f, 1f, 1f);
		}
		HitEffectManager.Instance.SetHitEffectPos(killerHitType, vHitPos.x, vHitPos.y, 0.15f
			, info.UsedAttackType == AttackType.Pierce
				? angle
				: 0f);
		info.CheckHitEffectAddition(vHitPos);
	}

	/// <summary>
	/// Starts from the adjusted attacker's attack power and scales it by the weak-hit rate when the
	/// weak point is hit, setting _weak. For example, 1000 power at rate 1.5 gives about 1500.
	/// Debug builds also add up a reference damage figure.
	/// </summary>
	private int _SPMovement_GetAttackDamage(int _atkid, int _atkChkID, int _rcvid, int _rcvChkID, ref bool _weak)
	{
		int result = G_Ring.ChrList[_atkChkID].getAtkPow();
		if (ChkHitWeak(_rcvid, _atkid))
		{
			_weak = true;
			result = (int)NikuMath.MulIntFloat(result, GetWeakHitDamageRate(_atkid));
		}
		if (Config.isDebug)
		{
			bool isAtkBreaking = _atkChkID >= 0 ? G_Ring.ChrList[_atkChkID].isBreakOn : false;
			bool isRcvBreaking = _rcvid >= 0 ? G_Ring.ChrList[_rcvid].isBreakOn : false;
			debugAttackBattleDamage += (int)_getAttackDamage(result, _atkChkID, _rcvid, isAtkBreaking, isRcvBreaking);
		}
		return result;
	}


	/// <summary>
	/// Separates two touching balls. It returns early for a fast-moving phase-team friend (speed 5
	/// or more), combos, counter-versus-skill, or two stationary balls. A pierce attacker is not
	/// pushed but loses speed once per contact. Otherwise one ball, the static one, is repositioned
	/// against the other.
	/// </summary>
	private void _SPMovement_ChkOverlapClear(SPMovementInfo info, ChrStatus _mysts, ChrStatus _otsts)
	{
		int nMyID = _mysts.getChrid();
		int adjustedMyId = nMyID == info.MovingChrStatus.getChrid()
			? info.ExecInfo.atkId
			: nMyID;
		int nOtID = _otsts.getChrid();
		int adjustedOtId = nOtID == info.MovingChrStatus.getChrid()
			? info.ExecInfo.atkId
			: nOtID;
		var movingChr = info.MovingChrStatus;
		if (ChkTeamFriend(adjustedMyId, adjustedOtId)
			&& (adjustedMyId == G_Ring.G_PhaseID && 5.0 <= _mysts.getMoveSpd() || adjustedOtId == G_Ring.G_PhaseID && 5.0 <= _otsts.getMoveSpd()))
		{
			return;
		}

		if (_mysts.chkComboUse() || _otsts.chkComboUse() || (ChkCounterExec(nMyID) && ChkSkillExec(adjustedOtId) || ChkCounterExec(nOtID) && ChkSkillExec(adjustedMyId)))
		{
			return;
		}

		if (_mysts.getMoveSpd() == 0 && _otsts.getMoveSpd() == 0)
		{
			return;
		}
		if (ChkTeamAtack(adjustedMyId) && _SPMovement_AttackTypeCheck(info, nMyID, AttackType.Pierce)
			|| ChkTeamAtack(adjustedOtId) && _SPMovement_AttackTypeCheck(info, nOtID, AttackType.Pierce))
		{
			if (!_ChkCounterHit(nMyID, nOtID) || ChkSkillExec(G_Ring.G_PhaseID))
			{
				int smashedId = -1;
				if (nMyID == info.MovingChrStatus.getChrid())
				{
					smashedId = nOtID;
				}
				else if (nOtID == info.MovingChrStatus.getChrid())
				{
					smashedId = nMyID;
				}
				// Slowing happens only while the pair is unflagged, so a pierce loses speed once
				// per contact. For example, speed 1000 at rate 0.8 becomes 800.
				if (smashedId != -1 && !HitManager.chkHit(info.MovingChrStatus.getChrid(), smashedId))
				{
					var spd = (float) movingChr.getMoveSpd();
					var decelerateRate = StageDataManager.Instance.GetPierceDecelerationRate();
					spd *= decelerateRate;
					movingChr.setMoveSpd(spd);
				}
				return;
			}
		}
		int nPushStaticID = -1;
		int nPushFollowID = -1;
		float fStaticX = 0;
		float fStaticY = 0;

		// Between friends, a slow moving ball (5 or less) or else the faster ball is the follower.
		// Equal speeds leave both ids at -1, so nothing moves.
		if (ChkTeamFriend(adjustedMyId, adjustedOtId))
		{
			if (nMyID == info.MovingChrStatus.getChrid() && _mysts.getMoveSpd() <= 5)
			{
				nPushFollowID = nMyID;
				nPushStaticID = nOtID;
			}
			else if (nOtID == info.MovingChrStatus.getChrid() && _otsts.getMoveSpd() <= 5)
			{
				nPushFollowID = nOtID;
				nPushStaticID = nMyID;
			}
			else
			if (_mysts.getMoveSpd() > _otsts.getMoveSpd())
			{
				nPushFollowID = nMyID;
				nPushStaticID = nOtID;
			}
			else
			if (_otsts.getMoveSpd() > _mysts.getMoveSpd())
			{
				nPushFollowID = nOtID;
				nPushStaticID = nMyID;
			}
			// If the static ball is the boss slot, the roles swap so the boss is not the one
			// repositioned.
			if (nPushStaticID == G_Ring.GetBossSlotL())
			{
				int nSU = nPushStaticID;
				int nSL = nPushFollowID;
				nPushFollowID = nSU;
				nPushStaticID = nSL;
			}

			if (nPushStaticID != -1 && nPushFollowID != -1)
			{
				ChrStatus sts1 = G_Ring.ChrList[nPushStaticID];
				ChrStatus sts2 = G_Ring.ChrList[nPushFollowID];
				float posZ = sts1.nowpos.z;
				// The static ball is placed at the combined sizeH distance from the follower,
				// keeping its own z.
				Vector2 vResetPos = NikuMath.GetFarPos(sts1.nowpos, sts2.nowpos, sts1.sizeH + sts2.sizeH);
				sts1.setNowPos(new Vector3(vResetPos.x, vResetPos.y, posZ));
			}
		}
		else
		{
			// Between enemies, a moving ball facing a stationary one is itself placed back by
			// GetBackPosBall. When both move, the phase team's ball is the one placed back.
			if (_mysts.getMoveSpd() != 0 && _otsts.getMoveSpd() == 0)
			{
				nPushStaticID = nMyID;
				nPushFollowID = nOtID;
			}
			else
			if (_mysts.getMoveSpd() == 0 && _otsts.getMoveSpd() != 0)
			{
				nPushStaticID = nOtID;
				nPushFollowID = nMyID;
			}
			else
			if (ChkTeamFriend(adjustedMyId, G_Ring.G_PhaseID))
			{
				nPushStaticID = nMyID;
				nPushFollowID = nOtID;
			}
			else
			{
				nPushStaticID = nOtID;
				nPushFollowID = nMyID;
			}
			if (nPushStaticID == G_Ring.GetBossSlotL())
			{
				int nSU = nPushStaticID;
				int nSL = nPushFollowID;
				nPushFollowID = nSU;
				nPushStaticID = nSL;
			}

			if (nPushStaticID != -1 && nPushFollowID != -1)
			{
				ChrStatus sts1 = G_Ring.ChrList[nPushStaticID];
				ChrStatus sts2 = G_Ring.ChrList[nPushFollowID];
				Vector3 _ov = sts1.nowpos;
				GetBackPosBall(sts1, sts2, ref fStaticX, ref fStaticY);
				sts1.setNowPos(new Vector3(fStaticX, fStaticY, _ov.z));
			}

			// When the moving ball is part of the pair, it loses speed once per contact by the
			// reflection deceleration rate.
			if (nMyID == info.MovingChrStatus.getChrid()
				|| nOtID == info.MovingChrStatus.getChrid())
			{
				if (!HitManager.chkHit(info.MovingChrStatus.getChrid()
					, nMyID == info.MovingChrStatus.getChrid() ? nOtID : nMyID))
				{
					var spd = (float)movingChr.getMoveSpd();
					var decelerateRate = StageDataManager.Instance.GetReflectionDecelerationRate();
					spd *= decelerateRate;
					movingChr.setMoveSpd(spd);
				}
			}
		}
	}

	/// <summary>
	/// A pierce or combo attacker never bounces. Returning false here also keeps shot fire on.
	/// </summary>
	private bool _SPMovement_ChkReferect2(SPMovementInfo info, int _MyID, int _OtID, ChrStatus _MyBall, ChrStatus _OtBall, ref double _MySPD, ref double _MyDIR, ref double _OtSPD, ref double _OtDIR)
	{
		int nMyID = _MyID == info.MovingChrStatus.getChrid() ? info.ExecInfo.atkId : _MyID;
		int nOtID = _OtID == info.MovingChrStatus.getChrid() ? info.ExecInfo.atkId : _OtID;

		// ピアス攻撃中はスマッシュ対象にならない
		if (ChkTeamAtack(nMyID) && (_SPMovement_AttackTypeCheck(info, _MyID, AttackType.Pierce) || G_Ring.ChrList[_MyID].chkComboUse())
			|| ChkTeamAtack(nOtID) && (_SPMovement_AttackTypeCheck(info, _OtID, AttackType.Pierce) || G_Ring.ChrList[_OtID].chkComboUse()))
		{
			return false;
		}

		return _SPMovement_ChkReflectForceBound(info, _MyID, _OtID, _MyBall, _OtBall, ref _MySPD, ref _MyDIR, ref _OtSPD, ref _OtDIR);
	}

	/// <summary>
	/// Works out the new bounce directions for two touching balls and, when allowed, adds pushes to
	/// their speeds through the ref arguments. It returns false only when both are stationary. A
	/// stationary ball's direction is taken as facing the other ball.
	/// </summary>
	private bool _SPMovement_ChkReflectForceBound(SPMovementInfo info, int _MyID, int _OtID, ChrStatus _MyBall, ChrStatus _OtBall, ref double _MySPD, ref double _MyDIR, ref double _OtSPD, ref double _OtDIR)
	{
		if (_MySPD == 0 && _OtSPD == 0)
		{
			return false;
		}

		int nMyID = _MyID == info.MovingChrStatus.getChrid() ? info.ExecInfo.atkId : _MyID;
		int nOtID = _OtID == info.MovingChrStatus.getChrid() ? info.ExecInfo.atkId : _OtID;
		int nJudge;
		bool bMyDirVector = true;
		bool bOtDirVector = true;
		double dRetMyPush = 0;
		double dRetOtPush = 0;
		double dDelMyDIR = 0;
		double dDelOtDIR = 0;
		Vector2 vjMyPos = _MyBall.nowpos2;
		Vector2 vjOtPos = _OtBall.nowpos2;
		_MyDIR = NikuMath.ModRotVal(_MyDIR);
		_OtDIR = NikuMath.ModRotVal(_OtDIR);
		dDelMyDIR = _MyDIR;
		dDelOtDIR = _OtDIR;

		double dAtoBOoDIR = NikuMath.GetPoint2Ang(vjMyPos, vjOtPos);
		double dBtoAOoDIR = NikuMath.GetPoint2Ang(vjOtPos, vjMyPos);
		if (_MySPD == 0)
		{
			dDelMyDIR = dAtoBOoDIR;
			bMyDirVector = false;
		}
		if (_OtSPD == 0)
		{
			dDelOtDIR = dBtoAOoDIR;
			bOtDirVector = false;
		}
		// ２点の座標より、お互いの正対方向
		Vector2 vjMyDIRPos = NikuMath.GetAng2Vect(AS_SHOT_RANGE, dDelMyDIR);
		vjMyDIRPos = new Vector2(vjMyPos.x + vjMyDIRPos.x, vjMyPos.y + vjMyDIRPos.y);
		Vector2 vjOtDIRPos = NikuMath.GetAng2Vect(AS_SHOT_RANGE, dDelOtDIR);
		vjOtDIRPos = new Vector2(vjOtPos.x + vjOtDIRPos.x, vjOtPos.y + vjOtDIRPos.y);

		// A stationary friend is sent straight away from the other ball, or in a random direction
		// if both sit on the same point.
		if (ChkTeamFriend(nMyID, nOtID))
		{
			if (_MySPD == 0)
			{
				if (vjOtPos.x == vjMyPos.x && vjOtPos.y == vjMyPos.y)
				{
					_MyDIR = (float)NikuMath.GetRandFLogic(SD_ROT_RETURNJUMP, 0f);
				}
				else
				{
					_MyDIR = NikuMath.GetPoint2Ang(vjOtPos, vjMyPos);
				}
			}
		}
		else
		{
			// An enemy with no movement faces directly away. A moving one whose path does not
			// match turns away when ChkSide gives 0, and otherwise by ChkTurnDir3.
			if (!bMyDirVector)
			{
				// ベクトルがゼロの時は、対象の反対の正対角を自身の正対角にセット
				_MyDIR = NikuMath.ModRotVal(dAtoBOoDIR + 180f);
			}
			else if (!NikuMath.ChkEqualDir(dDelMyDIR, dDelOtDIR, vjMyPos, vjOtPos))
			{
				// 交差してしない場合、正対方向を向ける
				nJudge = NikuMath.ChkSide(vjOtPos, vjMyPos, vjMyDIRPos);
				_MyDIR = nJudge == 0
					? NikuMath.ModRotVal(dAtoBOoDIR + 180f)
					: NikuMath.ChkTurnDir3(dDelMyDIR, vjMyPos, vjOtPos);
			}
		}
		if (_ChkPushEnable(nMyID, nOtID))
		{
			// Push is the target's knockback scaled by the pusher's speed value over
			// BLK_MOVE_SPEED, then by the ring or normal bound. For example, knockback 10 at twice
			// BLK_MOVE_SPEED with bound 1.5 gives 30. Friends get a push only when the pusher
			// moves and the target is stationary.
			dRetOtPush = StageDataManager.Instance.GetCharaKnockback(_OtID, G_Ring.ChrList[_OtID].isBreakOn);
			dRetOtPush = dRetOtPush * (G_Ring.ChrList[_MyID].getMoveSpd2Val() / BLK_MOVE_SPEED);
			if (_isCanvasGuard(_OtID))
			{
				dRetOtPush = dRetOtPush * StageDataManager.Instance.GetNormalRingBound();
			}
			else
			{
				dRetOtPush = dRetOtPush * StageDataManager.Instance.GetRingBound(G_Ring.G_RingType);
			}
			if (ChkTeamFriend(nMyID, nOtID))
			{
				if (_MySPD == 0 || _OtSPD != 0)
				{
					dRetOtPush = 0;
				}
			}
		}

		if (ChkTeamFriend(nMyID, nOtID))
		{
			if (_OtSPD == 0)
			{
				if (vjOtPos.x == vjMyPos.x && vjOtPos.y == vjMyPos.y)
				{
					_OtDIR = (float)NikuMath.GetRandFLogic(SD_ROT_RETURNJUMP, 0f);
				}
				else
				{
					_OtDIR = NikuMath.GetPoint2Ang(vjMyPos, vjOtPos);
				}
			}
		}
		else
		{
			if (!bOtDirVector)
			{
				// ベクトルがゼロの時は、対象の反対の正対角を自身の正対角にセット
				_OtDIR = NikuMath.ModRotVal(dBtoAOoDIR + 180f);
			}
			else if (!NikuMath.ChkEqualDir(dDelOtDIR, dDelMyDIR, vjOtPos, vjMyPos))
			{
				//  交差してしない場合、正対方向を向ける
				nJudge = NikuMath.ChkSide(vjMyPos, vjOtPos, vjOtDIRPos);
				_OtDIR = nJudge == 0
					? NikuMath.ModRotVal(dBtoAOoDIR + 180f)
					: NikuMath.ChkTurnDir3(dDelOtDIR, vjMyPos, vjOtPos);
			}
		}
		if (_ChkPushEnable(nOtID, nMyID))
		{
			dRetMyPush = StageDataManager.Instance.GetCharaKnockback(_MyID, G_Ring.ChrList[_MyID].isBreakOn);
			dRetMyPush = dRetMyPush * (G_Ring.ChrList[_OtID].getMoveSpd2Val() / BLK_MOVE_SPEED);
			if (_isCanvasGuard(_MyID))
			{
				dRetMyPush = dRetMyPush * StageDataManager.Instance.GetNormalRingBound();
			}
			else
			{
				dRetMyPush = dRetMyPush * StageDataManager.Instance.GetRingBound(G_Ring.G_RingType);
			}
			if (ChkTeamFriend(nMyID, nOtID))
			{
				if (_OtSPD == 0 || _MySPD != 0)
				{
					dRetMyPush = 0;
				}
			}
		}
		int chechk = info.ExecInfo.atkId;
		// A push applies only to a ball that is not the attacker, while the moving ball still
		// moves, and only when its speed is below the push. It is added to the speed, so speed 5
		// with push 30 becomes 35.
		if (ChkCharaID(chechk))
		{
			if (_MySPD < dRetMyPush
				&& nMyID != chechk
				&& G_Ring.ChrList[info.MovingChrStatus.getChrid()].getMoveSpd() > 0)
			{
				_MySPD += dRetMyPush;
			}
			if (_OtSPD < dRetOtPush
				&& nOtID != chechk
				&& G_Ring.ChrList[info.MovingChrStatus.getChrid()].getMoveSpd() > 0)
			{
				_OtSPD += dRetOtPush;
			}
		}
		return true;
	}

	/// <summary>
	/// A stop happens only when the attacker is moving and the receiver's stop ability is active. A
	/// pierce is caught by JellyBody and a normal attack by SunaJigoku, each unless the attacker
	/// has the matching anti-gimmick.
	/// </summary>
	private bool _SPMovement_CanStopMove(SPMovementInfo info, int _atkid, int _rcvid, bool _nonstop = false, bool _skillIgnore = false, bool _attackIgnore = false)
	{
		ChrStatus atkBall = this.G_Ring.ChrList[_atkid];
		ChrStatus rcvBall = this.G_Ring.ChrList[_rcvid];
		AttackType atkType = RingCashManager.GetAttackType(_atkid, atkBall.isBreakOn);
		bool canStop = false;
		if (0.0 < atkBall.getMoveSpd() && rcvBall.isStopAbilityActive)
		{
			bool antiStop = false;
			if (_SPMovement_AttackTypeCheck(info, _atkid, AttackType.Pierce)
				&& rcvBall.stopAbilityType == AbilityData.Type.JellyBody
				&& !_isAntiGimmick(_atkid, EnemyTrapData.Type.SoltemexBody, ref antiStop, true))
			{
				canStop = true;
			}
			else if(_SPMovement_AttackTypeCheck(info, _atkid, AttackType.Normal)
				&& rcvBall.stopAbilityType == AbilityData.Type.SunaJigoku
				&& !_isAntiGimmick(_atkid, EnemyTrapData.Type.SunaJigoku, ref antiStop, true))
			{
				canStop = true;
			}
		}
		return canStop;
	}

	/// <summary>
	/// An ordinary character's attack type comes from RingCashManager. The attacker id and the
	/// moving ball both use info.UsedAttackType instead.
	/// </summary>
	private bool _SPMovement_AttackTypeCheck(SPMovementInfo info, int _chkId, AttackType _isAttackType)
	{
		int adjustedChkId = _chkId == info.MovingChrStatus.getChrid()
			? info.ExecInfo.atkId
			: _chkId;
		ChrStatus sts1 = G_Ring.ChrList[_chkId];
		return
			(_chkId == adjustedChkId
			 && _chkId != info.ExecInfo.atkId
			 && RingCashManager.GetAttackType(_chkId, sts1.isBreakOn) == _isAttackType)
			|| (_chkId == info.ExecInfo.atkId && info.UsedAttackType == _isAttackType)
			|| (_chkId != adjustedChkId && info.UsedAttackType == _isAttackType);
	}
}
