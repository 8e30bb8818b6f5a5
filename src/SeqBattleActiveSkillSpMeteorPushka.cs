/*
 * Drives a charge special in which the user becomes a fireball and rams through enemies. One
 * MeteorPushkaInfo is created at start and passed through preparation, ignition, movement,
 * turn-back and cleanup in that order. Each fixed step moves every character, resolves bounces
 * between pairs, items, extra objects and walls, and repeats until the smash stop check ends the
 * loop. Skill damage is dealt only between the attacker and an enemy ball not already recorded as
 * hit. A hit that can stop movement zeroes both speeds. The screen shake starts endless and is
 * stepped down as the charge fades.
 */
using Beltelio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle
{
	public void PhaseMeteorPushkaStart()
	{
		_PhaseSP_MeteorPushka_Start();
	}

	public void MeteorPushkaSkillArrow(bool _firstFlag)
	{
		_UpdateArrow(_firstFlag);
	}

	/// <summary>
	/// Preparation runs synchronously, so direction, speed and the fire object exist before the
	/// status switches to SKLEXECWAIT and the coroutine starts.
	/// </summary>
	private void _PhaseSP_MeteorPushka_Start()
	{
		MeteorPushkaInfo execData = new MeteorPushkaInfo();
		_MeteorPushka_Preparation(execData);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_MeteorPushka(execData));
	}

	private IEnumerator _PhaseSP_MeteorPushka(MeteorPushkaInfo execData)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return StartCoroutine(_MeteorPushka_Ignition(execData));
		yield return StartCoroutine(_MeteorPushka_Movement(execData));
		// A living attacker jumps back to standing; otherwise only the fire object is hidden and
		// the ball is shown again.
		if (execData.atkStatus.isEnemyAlive)
		{
			yield return StartCoroutine(_MeteorPushka_TurnBack(execData));
		}
		else
		{
			execData.atkSkillObj.SetActive(false);
			execData.atkBall.SetCharaDispON();
		}
		yield return StartCoroutine(spMobAnaStart(execData.totalDamage));
		_MeteorPushka_CleanUp(execData);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	private void _MeteorPushka_UpdateBallAngle(MeteorPushkaInfo execData)
	{
		// The ball art faces its movement at move direction plus 90 degrees; moving at 0 degrees
		// gives a rotation of 90.
		execData.atkBall.SetOffsetRotZ((float)(execData.atkStatus.getMoveDir() + 90.0), false);
	}

	private void _MeteorPushka_Preparation(MeteorPushkaInfo execData)
	{
		execData.Initialize(G_SklUseID);
		double point2Ang = NikuMath.GetPoint2Ang(G_VectED, G_VectST);
		execData.atkStatus.setMoveDir(point2Ang);
		// The charge starts at 1.5 times a base speed that depends on the break state. Each step
		// may cap it to the first G_NomalSpeed2MovTbl range.
		double chargeSpeed = RingCashManager.GetCharaBaseSpd(execData.atkId, execData.atkStatus.isBreakOn) * 1.5f;
		execData.atkStatus.setMoveSpd(chargeSpeed);
		_MeteorPushka_UpdateBallAngle(execData);
		_MeteorPushka_PrepareAnimation(execData);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
		if (execData.atkStatus.isMyClientEnemy)
		{
			execData.atkLife.SetGuageDispOFF();
		}
		_DispSpChrEffectDefaultChrId(false, new int[1] { execData.atkId });
	}

	private void _MeteorPushka_PrepareAnimation(MeteorPushkaInfo execData)
	{
		GameObject skillEffect = GetSkillEffect();
		// The assignment inside the condition stores the new instance in atkSkillObj. Setup runs
		// only when both the prefab and the instance exist.
		if (!(skillEffect == null) && !((execData.atkSkillObj = UnityEngine.Object.Instantiate(skillEffect, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null))
		{
			// It shares the ball's layer and is parented to its character base so it moves with
			// the ball, and it stays inactive until ignition.
			NGUITools.SetLayer(execData.atkSkillObj, execData.atkBall.gameObject.layer);
			execData.atkSkillObj.transform.parent = execData.atkBall.G_TransChrBase;
			execData.atkSkillAnim = execData.atkSkillObj.GetComponent<MeteorPushkaFire>();
			execData.atkSkillAnim.Reset();
			execData.atkSkillObj.transform.Identify();
			execData.atkSkillObj.SetActive(false);
		}
	}

	private IEnumerator _MeteorPushka_Ignition(MeteorPushkaInfo execData)
	{
		execData.atkBall.SetCharaDispOFF();
		execData.atkBall.BackFireStop();
		execData.atkSkillObj.SetActive(true);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_44, 1f);
		// Shake levels run endless 15, then 5 when FireWrap invokes its callback, then 2.5 once
		// speed drops below 2000, then 1.0 after movement, then finished 0.5 s later.
		G_BoundEffect.SetBoundEndless(15.0);
		_StartSkillOnomatopoeia(execData.atkId);
		execData.atkSkillAnim.FireWrap(delegate
		{
			G_BoundEffect.SetBoundValue(5.0);
		});
		yield return this.WaitForFixedSeconds(0.5f);
		execData.atkSkillAnim.FireTrailOn();
	}

	private IEnumerator _MeteorPushka_Movement(MeteorPushkaInfo execData)
	{
		// The inner step runs before the first wait, so movement begins in the same frame. The
		// loop continues while _PhaseSmashStopCheck returns true.
		while (_MeteorPushka_Movement_Inner(execData))
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
			if (execData.atkStatus.getMoveSpd() < 2000.0)
			{
				G_BoundEffect.SetBoundValue(2.5);
			}
		}
		G_BoundEffect.SetBoundValue(1.0);
		yield return this.WaitForFixedSeconds(0.5f);
		G_BoundEffect.SetBoundFinish();
	}

	private bool _MeteorPushka_Movement_Inner(MeteorPushkaInfo execData)
	{
		// Every character is advanced first, then contacts are resolved on the new positions.
		// Items are checked for the attacker only.
		_MeteorPushka_PhaseSmashMoveUpdate(execData);
		foreach (ChrStatus chrList in G_Ring.ChrList)
		{
			if (_ChkNonTargetChara(chrList))
			{
				continue;
			}
			_MeteorPushka_Movement_CreateBoundCheckList(chrList, execData);
			_MeteorPushka_Movement_BoundCheck(chrList, execData);
			if (chrList.chrid == execData.atkId)
			{
				_ChkBoundItem(chrList);
			}
			_ChkBoundExObj(chrList, false);
			_ChkBoundWall(chrList, false);
		}
		_MeteorPushka_UpdateBallAngle(execData);
		return _PhaseSmashStopCheck();
	}

	private void _MeteorPushka_PhaseSmashMoveUpdate(MeteorPushkaInfo execData)
	{
		// Nothing moves while the boss KO animation runs.
		if (G_BossKoAnimeFlag)
		{
			return;
		}
		for (int i = 0; i < G_Ring.ChrList.Count; i++)
		{
			ChrStatus chrStatus = G_Ring.ChrList[i];
			if (chrStatus.chkUseChara() && !chrStatus.chkLeaveChara())
			{
				_UpdateMoveSpeed(i);
				_UpdateMovePosition(i, 0);
			}
		}
		// Without an active gimmick, the attacker's speed is capped at the first table range after
		// positions are updated.
		if (!GimicManager.Instance.GimicActive && execData.atkStatus.getMoveSpd() > NIKU_DATA.G_NomalSpeed2MovTbl[0].Range)
		{
			execData.atkStatus.setMoveSpd(NIKU_DATA.G_NomalSpeed2MovTbl[0].Range);
		}
	}

	/// <summary>
	/// Only ids above chkStatus1's id are listed, so each pair is resolved once. A candidate is
	/// kept if it is the attacker, or a targetable ball on a different team from the attacker.
	/// Balls on the attacker's team therefore never collide with each other here. The list is
	/// sorted on distance from chkStatus1's last position.
	/// </summary>
	private void _MeteorPushka_Movement_CreateBoundCheckList(ChrStatus chkStatus1, MeteorPushkaInfo execData)
	{
		G_SortIdWork.Clear();
		for (int i = chkStatus1.getChrid() + 1; i < G_Ring.ChrList.Count; i++)
		{
			ChrStatus chrStatus = G_Ring.ChrList[i];
			if (chrStatus.getChrid() == execData.atkStatus.getChrid() || (!_ChkNonTargetChara(chrStatus) && chrStatus.team != execData.atkStatus.team))
			{
				double point2Dist = NikuMath.GetPoint2Dist(chkStatus1.getLastPos2(), chrStatus.getLastPos2());
				NikuValueSort item = new NikuValueSort(i, (float)point2Dist);
				G_SortIdWork.Add(item);
			}
		}
		G_SortIdWork.Sort();
	}

	private void _MeteorPushka_Movement_BoundCheck(ChrStatus chkStatus1, MeteorPushkaInfo execData)
	{
		int chrid = chkStatus1.getChrid();
		ChrBall chrBall = chkStatus1.chrBall;
		for (int i = 0; i < G_SortIdWork.Count; i++)
		{
			int ballID = G_SortIdWork[i].BallID;
			ChrStatus chrStatus = G_Ring.ChrList[ballID];
			ChrBall chrBall2 = chrStatus.chrBall;
			if (_ChkNonTargetChara(chrStatus) || _ChkCounterPass(chrid, ballID))
			{
				continue;
			}
			// When the two are apart, the hit record is cleared both ways, so the pair can deal
			// damage again on a later contact.
			if (!_ChkBoundHit(chkStatus1, chrStatus))
			{
				HitManager.clrHit(chrid, ballID);
				HitManager.clrHit(ballID, chrid);
				continue;
			}
			_MuscleRollingChkOverlapClear(chkStatus1, chrStatus);
			double moveSpd = chkStatus1.getMoveSpd();
			double moveDir = chkStatus1.getMoveDir();
			double mydir = moveDir;
			double moveSpd2 = chrStatus.getMoveSpd();
			double moveDir2 = chrStatus.getMoveDir();
			double mydir2 = moveDir2;
			// A team-defence reflect may rewrite all four speeds and directions. If the attacker
			// is one of the pair, its shot fire is turned off.
			if ((ChkTeamDefence(chrid) || ChkTeamDefence(ballID)) && ChkReflectForceBound(chrid, ballID, chkStatus1, chrStatus, ref moveSpd, ref moveDir, ref moveSpd2, ref moveDir2) && (chrid == execData.atkId || ballID == execData.atkId))
			{
				execData.atkBall.ShotFireOFF();
			}
			if (chrid == execData.atkId || ballID == execData.atkId)
			{
				bool isBallAttacker = ballID == execData.atkId;
				bool isMoveStopped = false;
				// The attacker's partner must not be in knockback and must be an enemy to take
				// damage. The hit helper is always called with the attacker first, whichever side
				// of the pair it is on.
				if (!(isBallAttacker ? chrStatus : chkStatus1).isInKnockback && ChkTeamEnemy(chrid, ballID))
				{
					isMoveStopped = ((!isBallAttacker) ? _MeteorPushka_ChkHit_AtkToEnemy(chrid, ballID) : _MeteorPushka_ChkHit_AtkToEnemy(ballID, chrid));
				}
				if (isMoveStopped)
				{
					moveSpd = 0.0;
					moveSpd2 = 0.0;
				}
			}
			// Hits are recorded for every touching pair, which is what blocks repeat damage while
			// they stay in contact.
			HitManager.setHit(chrid, ballID, chkStatus1.nowpos2);
			HitManager.setHit(ballID, chrid, chrStatus.nowpos2);
			chkStatus1.setMoveSpd(moveSpd);
			chrStatus.setMoveSpd(moveSpd2);
			// setMoveDir's result gates the turn. Only attacking balls that are not in a combo and
			// have no dead effect rotate to face the new direction.
			if (chkStatus1.setMoveDir(moveDir) && chkStatus1.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK && !chkStatus1.isInCombo && !chrBall.G_DeadEffectFlg)
			{
				chrBall.SetOffsetRotZ((float)(chkStatus1.getMoveDir() + 90.0), true);
			}
			if (chrStatus.setMoveDir(moveDir2) && chrStatus.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK && !chrStatus.isInCombo && !chrBall2.G_DeadEffectFlg)
			{
				chrBall2.SetOffsetRotZ((float)(chrStatus.getMoveDir() + 90.0), true);
			}
		}
	}

	/// <summary>
	/// Returns false with no effect if this pair is already recorded as hit. Otherwise it deals
	/// weak-checked damage and plays a sound chosen by whether the attacker is a PVE computer
	/// character. It then either stops both balls and returns true, or knocks the target back.
	/// Finally it records the hit and counts down the target's stop ability, clearing its effect
	/// when it runs out.
	/// </summary>
	private bool _MeteorPushka_ChkHit_AtkToEnemy(int _atkid, int _hitid)
	{
		ChrStatus chrStatus = G_Ring.ChrList[_atkid];
		ChrStatus chrStatus2 = G_Ring.ChrList[_hitid];
		ChrBall chrBall = G_ChrBall[_atkid];
		ChrBall chrBall2 = G_ChrBall[_hitid];
		bool result = false;
		if (HitManager.chkHit(_atkid, _hitid))
		{
			return false;
		}
		bool isWeak = ChkHitWeak(_hitid, _atkid);
		int skillDamageWeakCheck = GetSkillDamageWeakCheck(_hitid, isWeak);
		// The hit effect is drawn at the midpoint between the two balls.
		Vector2 hitEffectPos = NikuMath.GetMedPoint(chrStatus.nowpos2, chrStatus2.nowpos2);
		SeId id = ((!chrStatus.isPVEComChara) ? SeId.SE_01 : SeId.SE_19);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(id, 1f);
		SetHitDmagePos(_hitid, _atkid, (int)ACTUAL_SP_UpdateDmage(_hitid, _atkid, skillDamageWeakCheck));
		if (CanStopMove(_atkid, _hitid))
		{
			chrBall.SetStopAtk(_hitid, _atkid);
			chrBall2.SetStopRcv(_hitid, _atkid);
			chrBall.PlayEvasionFlagAfterAttack();
			result = true;
		}
		else
		{
			chrBall2.SetKnockBack();
		}
		_SetSkillHitEffect(_atkid, _hitid, hitEffectPos, 0.25f, false, isWeak, chrStatus);
		HitManager.setHit(_atkid, _hitid, chrStatus.nowpos2);
		if (G_Ring.ChrList[_hitid].isStopAbilityActive)
		{
			G_Ring.ChrList[_hitid].updateAbilityStopCnt();
			if (!G_Ring.ChrList[_hitid].isStopAbilityActive)
			{
				ClrStopAbilityEffect(_hitid);
			}
		}
		return result;
	}

	/// <summary>
	/// Swaps the fire form back to the normal ball upright at rotation 0, then waits until its jump
	/// settles.
	/// </summary>
	private IEnumerator _MeteorPushka_TurnBack(MeteorPushkaInfo execData)
	{
		SetCharaPat(execData.atkId, NIKU_ENUMS.DISPPAT.WAIT);
		execData.atkSkillObj.SetActive(false);
		execData.atkBall.SetCharaDispON();
		execData.atkBall.SetOffsetRotZ(0f, false);
		execData.atkBall.SetWaitJump();
		yield return StartCoroutine(execData.atkBall.WaitForConfReady());
	}

	/// <summary>
	/// Only a living attacker has its pattern, rotation, effect, gauge and idle restored.
	/// </summary>
	private void _MeteorPushka_CleanUp(MeteorPushkaInfo execData)
	{
		execData.CleanExecutionData();
		if (execData.atkStatus.isEnemyAlive)
		{
			SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
			execData.atkBall.SetOffsetRotZ(0f, false);
			_DispSpChrEffectDefaultChrId(true, new int[1] { execData.atkId });
			if (execData.atkStatus.isMyClientEnemy)
			{
				execData.atkLife.SetGuageDispON();
			}
			execData.atkBall.ChgChrIdleON();
		}
	}
}
