/*
 * Runs tag-team special moves in the battle scene as coroutine steps on the partial SeqBattle
 * class. One group moves two attackers onto two receivers and knocks the receivers down. It
 * bounces them off the ring, computes and then applies damage, stuns survivors, and returns
 * everyone to rest. A second group drives a charge skill: the partner jumps onto the main fighter,
 * the pair is turned along a target angle, and per-tick helpers test hits on slots 0–19 and clamp
 * the pair inside the ring walls before both jump home. A third group is a fixed chain whose steps
 * share one NACorpExecutionData object, running from preparation through target grab, rope
 * rebound, drop kick and damage to cleanup and TURNEND.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NORVIRIX;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;
using UnityEngine.UI;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Each attacker lands beside its own receiver, mirrored left and right. With
	/// rcvMainStatus.sizeH 20 and targetSizeH 50, the main end point is (-64, 45). The sub end
	/// point uses +3.2 times its receiver's size on the same y. The loop returns only after both
	/// balls report CONF_READY.
	/// </summary>
	private IEnumerator TeddyCrusherAttackerLand(TeddyCrusherParames _parames)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector2 mainEndPos = new Vector2(0f - _parames.rcvMainStatus.sizeH * 3.2f, 85f - _parames.targetSizeH * 0.8f);
		_parames.atkMainBall.SetCommonJump(_parames.atkMainStatus.nowpos, mainEndPos, 60f, 5.5f);
		Vector2 subEndPos = new Vector2(0f + _parames.rcvSubStatus.sizeH * 3.2f, 85f - _parames.targetSizeH * 0.8f);
		_parames.atkSubBall.SetCommonJump(_parames.atkSubStatus.nowpos, subEndPos, 60f, 5.5f);
		while (_parames.atkMainBall.GetConf() != ChrBall.CONF_STS.CONF_READY || _parames.atkSubBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}

	private IEnumerator TeddyCrusherEnemyDown(TeddyCrusherParames _parames)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Start points are captured once, before the fade, so every frame interpolates from the
		// same origin rather than from the moving position.
		Vector2 EnemyMainPos = _parames.rcvMainStatus.nowpos;
		Vector2 EnemySubPos = _parames.rcvSubStatus.nowpos;
		Vector2 endMainPos = NIKU.RING_CENTER_POS2 - Vector2.up * (_parames.targetSizeH * 0.3f);
		Vector2 endSubPos = NIKU.RING_CENTER_POS2 - Vector2.up * (_parames.targetSizeH * 0.8f);
		// Over 0.2 s, main spins 180→90 and sub spins 0→270 linearly. Both fall toward the ring
		// centre with QuadIn easing, the sub ending lower (0.8 versus 0.3 of targetSizeH). Each
		// frame sets the ball and, through SetCharaPosi, the character id to the same point.
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			_parames.rcvMainBall.SetOffsetRotZ(Fade.Lerp(180f, 90f, _t, Easing.Linear));
			Vector3 mainPos = Fade.Lerp(EnemyMainPos, endMainPos, _t, Easing.QuadIn);
			_parames.rcvMainBall.SetPos(mainPos);
			SetCharaPosi(_parames.rcvMainId, mainPos);
			_parames.rcvSubBall.SetOffsetRotZ(Fade.Lerp(0f, 270f, _t, Easing.Linear));
			Vector3 subPos = Fade.Lerp(EnemySubPos, endSubPos, _t, Easing.QuadIn);
			_parames.rcvSubBall.SetPos(subPos);
			SetCharaPosi(_parames.rcvSubId, subPos);
		}, 0.2f));
	}

	private IEnumerator TeddyCrusherEnemyRingBound(TeddyCrusherParames _parames)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Main bounces left and sub bounces right, each by 1.25 times its own size. A receiver
		// that isDownDead neither jumps nor is waited on.
		Vector2 endMainPos = _parames.rcvMainStatus.nowpos2 - Vector2.right * _parames.rcvMainStatus.sizeH * 1.25f;
		Vector2 endSubPos = _parames.rcvSubStatus.nowpos2 + Vector2.right * _parames.rcvSubStatus.sizeH * 1.25f;
		if (!isDownDead(_parames.rcvMainId))
		{
			_parames.rcvMainBall.SetCommonJump(_parames.rcvMainStatus.nowpos, endMainPos, 25f, 6.5f);
		}
		if (!isDownDead(_parames.rcvSubId))
		{
			_parames.rcvSubBall.SetCommonJump(_parames.rcvSubStatus.nowpos, endSubPos, 25f, 6.5f);
		}
		// Both jumps were started above, so they run together; the two waits in sequence end when
		// the slower one lands.
		if (!isDownDead(_parames.rcvMainId))
		{
			while (_parames.rcvMainBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}
		if (!isDownDead(_parames.rcvSubId))
		{
			while (_parames.rcvSubBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}
	}

	private int TeddyCrusherDamage()
	{
		// Adds the BKUP_SP_UpdateDmage results for both hit targets. Each base damage is truncated
		// to int before use, and both passes use the same hit count and the LAST count type.
		int skillDmage = (int)GetSkillDmage(G_SklHitID);
		int mainDamage = (int)BKUP_SP_UpdateDmage(G_SklHitID, G_SklUseID, skillDmage, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		int skillDmage2 = (int)GetSkillDmage(G_SklHitIDSub);
		return mainDamage + (int)BKUP_SP_UpdateDmage(G_SklHitIDSub, G_SklUseID, skillDmage2, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
	}

	private void TeddyCrusherTrueDamage()
	{
		// The update is called with zero damage and zero hit count. The figure shown is then read
		// from each target's stored skill damage, not computed here.
		ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		int sklDmage = G_Ring.ChrList[G_SklHitID].getSklDmage();
		SetHitDmagePos(G_SklHitID, G_SklUseID, sklDmage, false, false, true);
		ACTUAL_SP_UpdateDmage(G_SklHitIDSub, G_SklUseID, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		int sklDmage2 = G_Ring.ChrList[G_SklHitIDSub].getSklDmage();
		SetHitDmagePos(G_SklHitIDSub, G_SklUseID, sklDmage2, false, false, true);
	}

	private IEnumerator TeddyCrusherDeadEnd(TeddyCrusherParames _parames)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The 0.5 s pause is added once if either receiver is down-dead, not once per receiver.
		bool overKillFlag = false;
		if (isDownDead(_parames.rcvMainId))
		{
			_parames.rcvMainStatus.setStatusFlag(1024uL);
			overKillFlag = true;
		}
		if (isDownDead(_parames.rcvSubId))
		{
			_parames.rcvSubStatus.setStatusFlag(1024uL);
			overKillFlag = true;
		}
		if (overKillFlag)
		{
			yield return this.WaitForFixedSeconds(0.5f);
		}
	}

	private void TeddyCrusherGiveStun(params int[] _list)
	{
		// Ids that are not alive are skipped, so passing a defeated target does nothing. Survivors
		// get STUN with value 2.
		foreach (int chrId in _list)
		{
			if (isChrAlive(chrId))
			{
				G_ChrBall[chrId].SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN, 2);
			}
		}
	}

	private IEnumerator TeddyCrusherReturnJump(TeddyCrusherParames _parames)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Both attackers jump back to the initial positions stored in the parameters, and the
		// method returns only when both are ready.
		_parames.atkMainBall.SetCommonJump(_parames.atkMainStatus.nowpos, _parames.atkMainInitialPos, 160f, 4f);
		_parames.atkSubBall.SetCommonJump(_parames.atkSubStatus.nowpos, _parames.atkSubInitialPos, 160f, 4f);
		while (_parames.atkMainBall.GetConf() != ChrBall.CONF_STS.CONF_READY || _parames.atkSubBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}

	private void TeddyCrusherCleanup(TeddyCrusherParames _parames)
	{
		// Restores the jump effect display on all four participants, including the second hit
		// target.
		_DispSpChrEffectJump(true, new int[4] { G_SklUseID, G_TagRunID, G_SklHitID, G_SklHitIDSub });
		_parames.atkMainBall.ChgChrIdleON();
		_parames.atkSubBall.ChgChrIdleON();
		// Defeated receivers keep their current tilt and pose; only survivors are straightened and
		// set to WAIT.
		if (isChrAlive(_parames.rcvMainId))
		{
			_parames.rcvMainBall.SetOffsetRotZ(0f);
			SetCharaPat(_parames.rcvMainId, NIKU_ENUMS.DISPPAT.WAIT);
			_parames.rcvMainBall.ChgChrIdleON();
		}
		if (isChrAlive(_parames.rcvSubId))
		{
			_parames.rcvSubBall.SetOffsetRotZ(0f);
			SetCharaPat(_parames.rcvSubId, NIKU_ENUMS.DISPPAT.WAIT);
			_parames.rcvSubBall.ChgChrIdleON();
		}
		// Zeroes move speed for every character in the ring, not just the participants.
		foreach (ChrStatus chr in G_Ring.ChrList)
		{
			chr.setMoveSpd(0.0);
		}
	}

	public void PhaseNewTrainStart()
	{
		_PhaseNewTrainStart();
	}

	public void NewLonghornTrainSkillArrow(bool _firstFlag)
	{
		_UpdateArea1(_firstFlag);
	}

	private void _PhaseNewTrainStart()
	{
		// The phase becomes SKLEXECWAIT before the coroutine starts, so the sequence runs inside
		// that phase.
		SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);
		G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0f);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(spRourkeSweetStart());
	}

	private IEnumerator NewTrainPartnerJump(int _mainID, int _tagRunID, Action<double> _callBack)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Gauges are hidden for both fighters only when ChkMyClientEnemy holds for the main
		// fighter.
		if (ChkMyClientEnemy(_mainID))
		{
			G_ChrLife[_mainID].SetGuageDispOFF();
			G_ChrLife[_tagRunID].SetGuageDispOFF();
		}
		_DispSpChrEffectJump(false, new int[2] { _mainID, _tagRunID });
		Vector2 stpos = G_Ring.ChrList[_tagRunID].nowpos2;
		Vector2 edpos = G_Ring.ChrList[_mainID].nowpos2;
		double tgtAng = 0.0;
		// With no hit target, the charge direction comes from the aim vector and is stored as the
		// skill direction. Otherwise the angle is taken from the main fighter toward the hit
		// target.
		if (G_SklHitID == -1)
		{
			tgtAng = NikuMath.GetPoint2Ang(G_VectED, G_VectST);
			G_Ring.ChrList[_mainID].setSklDir(tgtAng);
		}
		else
		{
			tgtAng = NikuMath.GetPoint2Ang(edpos, G_Ring.ChrList[G_SklHitID].nowpos2);
		}
		G_ChrBall[_mainID].ChgChrIdleOFF();
		G_ChrBall[_tagRunID].ChgChrIdleOFF();
		// The partner jumps from its own position onto the main fighter's position; the angle is
		// passed to the callback only after it lands.
		G_ChrBall[_tagRunID].SetCommonJumpTurn(stpos, edpos, 160f, 4f, 0f);
		while (G_ChrBall[_tagRunID].GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		G_ChrBall[_mainID].ChgChrIdleOFF();
		G_ChrBall[_tagRunID].ChgChrIdleOFF();
		_callBack(tgtAng);
	}

	private void NewTrainCarrySub(int _mainID, int _subID, double _tgtAng)
	{
		SetCharaPat(_mainID, NIKU_ENUMS.DISPPAT.ATACK);
		SetCharaPat(_subID, NIKU_ENUMS.DISPPAT.WAIT);
		// The same flag value is cleared on all NACorp participants during that sequence's cleanup
		// step.
		SetCharaStatus(_subID, 134217728uL);
		ChrBall mainBall = G_ChrBall[_mainID];
		ChrBall subBall = G_ChrBall[_subID];
		ChrStatus subChr = G_Ring.ChrList[_subID];
		// Pulls the sub back along the travel angle by a third of its body height. With height 60
		// and angle 0, it moves 20 units opposite the charge direction.
		Vector3 subBackupPos = subChr.nowpos2 - NikuMath.GetAng2Vect(subBall.GetBodySize().y / 3f, _tgtAng);
		SetCharaPosi(_subID, subBackupPos);
		// Main and sub are turned a half-turn apart, at angle+90 and angle-90.
		mainBall.SetOffsetRotZ((float)_tgtAng + 90f, true);
		subBall.SetOffsetRotZ((float)_tgtAng - 90f, true);
		mainBall.ChgChrIdleOFF();
		subBall.ChgChrIdleOFF();
	}

	private int NewTrainHitCheck(int _mainID, int _subID, int _dmage_sum, List<int> _hitIDList, bool _firstflg)
	{
		ChrStatus mainID = G_Ring.ChrList[_mainID];
		// Scans fixed slots 0–19 and skips non-targets, knocked-back balls and pairs HitManager
		// already records as hit.
		for (int targetID = 0; targetID < 20; targetID++)
		{
			if (!isTargetChr(targetID))
			{
				continue;
			}
			ChrStatus tgtChr = G_Ring.ChrList[targetID];
			if (G_ChrBall[targetID].GetConf() != ChrBall.CONF_STS.CONF_KNOCKBACK && !HitManager.chkHit(_mainID, targetID))
			{
				float distance = Vector2.Distance(mainID.nowpos2, tgtChr.nowpos2);
				// Contact means centre distance is at most the sum of sizeH values. With sizes 20
				// and 25, a distance of 44 hits and 46 does not.
				if (distance > mainID.sizeH + tgtChr.sizeH)
				{
					HitManager.clrHit(_mainID, targetID);
					continue;
				}
				// The list is de-duplicated, so a target hit several times appears once.
				if (!_hitIDList.Contains(targetID))
				{
					_hitIDList.Add(targetID);
				}
				_DispSpChrEffectJump(false, targetID);
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1f);
				bool isWeak = ChkHitWeak(targetID, G_SklUseID);
				int skillDamageWeakCheck = (int)GetSkillDamageWeakCheck(targetID, isWeak);
				Vector2 medPoint = NikuMath.GetMedPoint(mainID.nowpos2, tgtChr.nowpos2);
				_SetSkillHitEffect(G_SklUseID, targetID, medPoint, 0.2f, true, isWeak, mainID);
				HitManager.setHit(_mainID, targetID, mainID.nowpos2);
				int damage = 0;
				// On the first pass, BKUP damage is shown as-is. On later passes, ACTUAL damage is
				// added to the sum and the shown figure subtracts the stored skill damage read
				// just before.
				if (_firstflg)
				{
					damage = (int)BKUP_SP_UpdateDmage(targetID, G_SklUseID, skillDamageWeakCheck, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
					SetHitDmagePos(targetID, G_SklUseID, damage, true, false, true);
				}
				else
				{
					int sklDmage = G_Ring.ChrList[targetID].getSklDmage();
					damage = (int)ACTUAL_SP_UpdateDmage(targetID, G_SklUseID, skillDamageWeakCheck, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
					_dmage_sum += damage;
					SetHitDmagePos(targetID, G_SklUseID, damage - sklDmage, true, false, true);
				}
				HitStop.Instance.SetHitStop(_mainID, NIKU_ENUMS.HITTYPE.HURRICANE, true);
				HitStop.Instance.SetHitStop(_subID, NIKU_ENUMS.HITTYPE.HURRICANE, true);
				// Bound shake and hurricane damage are skipped only when the target is the boss
				// slot and its dead-effect flag is already set.
				if (targetID != RingCashManager.GetBossSlot() || !G_ChrBall[targetID].G_DeadEffectFlg)
				{
					G_BoundEffect.SetBoundEx(30.0, 0.5f, true, 15, false);
					G_ChrBall[targetID].SetHurricaneDamage();
				}
			}
		}
		// _dmage_sum is a value parameter, so callers must use the returned total.
		return _dmage_sum;
	}

	private bool NewTrainWallCheck(int _mainID, int _subID)
	{
		ChrStatus mainChr = G_Ring.ChrList[_mainID];
		ChrStatus subChr = G_Ring.ChrList[_subID];
		Vector3 mainPos = mainChr.nowpos;
		Vector3 subPos = subChr.nowpos;
		double moveSpd = mainChr.getMoveSpd();
		// The step scales with frame time. At Time.deltaTime equal to 0.01656659 the speed is
		// unchanged, and a frame twice as long moves twice as far.
		moveSpd *= Time.deltaTime / 0.01656659f;
		double moveDir = mainChr.getMoveDir();
		Vector2 ang2Vect = NikuMath.GetAng2Vect(moveSpd, moveDir);
		mainPos.x += ang2Vect.x;
		subPos.x += ang2Vect.x;
		bool isCheckX = false;
		// The ring box is x −300..300 and y −260..440. On contact, each fighter is placed 2 units
		// inside using its own size. Main sizeH 30 reaching x −275 gives −268, and a sub with
		// sizeH 20 gives −278.
		if (mainPos.x - mainChr.sizeH <= -300f)
		{
			mainPos.x = -300f + mainChr.sizeH + 2f;
			subPos.x = -300f + subChr.sizeH + 2f;
			isCheckX = true;
		}
		if (mainPos.x + mainChr.sizeH >= 300f)
		{
			mainPos.x = 300f - mainChr.sizeH - 2f;
			subPos.x = 300f - subChr.sizeH - 2f;
			isCheckX = true;
		}
		mainPos.y += ang2Vect.y;
		subPos.y += ang2Vect.y;
		bool isCheckY = false;
		if (mainPos.y - mainChr.sizeH <= -260f)
		{
			mainPos.y = -260f + mainChr.sizeH + 2f;
			subPos.y = -260f + subChr.sizeH + 2f;
			isCheckY = true;
		}
		if (mainPos.y + mainChr.sizeH >= 440f)
		{
			mainPos.y = 440f - mainChr.sizeH - 2f;
			subPos.y = 440f - subChr.sizeH - 2f;
			isCheckY = true;
		}
		// The rope reaction is only triggered while the main fighter is moving.
		if (mainChr.getMoveSpd() != 0.0)
		{
			SetHitRope(mainPos.x, mainPos.y, isCheckX, isCheckY);
		}
		mainChr.setNowPos(mainPos, false);
		subChr.setNowPos(subPos, false);
		bool result = false;
		// Returns true when either axis was clamped this tick.
		if (isCheckX || isCheckY)
		{
			result = true;
		}
		return result;
	}

	private IEnumerator newTrainReturnJump(int _mainID, int _tagRunID, Vector2 _startpos, Vector2 _startpos2)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		SetCharaPat(_mainID, NIKU_ENUMS.DISPPAT.WAIT);
		SetCharaPat(_tagRunID, NIKU_ENUMS.DISPPAT.WAIT);
		ChrBall mainBall = G_ChrBall[_mainID];
		ChrBall subBall = G_ChrBall[_tagRunID];
		mainBall.SetOffsetRotZ(0f);
		subBall.SetOffsetRotZ(0f);
		Vector2 stpos = G_Ring.ChrList[_mainID].nowpos2;
		Vector2 stpos2 = G_Ring.ChrList[_tagRunID].nowpos2;
		// Both fighters jump back to the supplied start points, and the loop waits for both.
		G_ChrBall[_mainID].SetCommonJump(stpos, _startpos, 160f, 4f);
		G_ChrBall[_tagRunID].SetCommonJump(stpos2, _startpos2, 160f, 4f);
		while (G_ChrBall[_mainID].GetConf() != ChrBall.CONF_STS.CONF_READY || G_ChrBall[_tagRunID].GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}

	public void PhaseNACorpStart()
	{
		_PhaseNACorpStart();
	}

	public void NACorpSkillArrow(bool _firstFlag)
	{
		// The NACorp aim is updated by _UpdateTagTargetAim; the train skill uses _UpdateArea1.
		_UpdateTagTargetAim(_firstFlag);
	}

	private void _PhaseNACorpStart()
	{
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_NACorp());
	}

	private IEnumerator _PhaseSP_NACorp()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// One NACorpExecutionData instance carries ids, statuses and balls through every step
		// below, so the steps rely on this order.
		NACorpExecutionData execData = new NACorpExecutionData();
		_NACorp_Preparation(execData);
		yield return StartCoroutine(_NACorp_AdjustDisplay(execData));
		yield return StartCoroutine(_NACorp_SecureTarget(execData));
		yield return StartCoroutine(StartToEndCutinCo());
		yield return StartCoroutine(_NACorp_RopeBound(execData));
		yield return StartCoroutine(_NACorp_DropKick(execData));
		_NACorp_ApplyDamage(execData);
		yield return StartCoroutine(_NACorp_AfterDropKick(execData));
		yield return this.WaitForFixedSeconds(0.2f);
		yield return StartCoroutine(_NACorp_ReturnToPosition(execData));
		// totalDamage is read here, after _NACorp_ApplyDamage has run.
		yield return StartCoroutine(spMobAnaStart(execData.totalDamage));
		// The second AdjustDisplay call, with isCleanUp true, reverses the sorting change made by
		// the first.
		yield return StartCoroutine(_NACorp_AdjustDisplay(execData, true));
		_NACorp_CleanUp(execData);
		yield return YieldInstructionCache.WaitForFixedUpdate;
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	private void _NACorp_Preparation(NACorpExecutionData execData)
	{
		execData.Initialize(G_SklUseID, G_TagRunID, G_SklHitID, G_SklHitIDSub, G_SkillType2);
		// initiatorId is set after Initialize, so the value written here is the one that remains.
		execData.initiatorId = G_SklUseID;
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VS2, false);
		execData.ApplyToAll(delegate(ChrStatus chrStatus)
		{
			SetCharaPat(chrStatus.chrid, NIKU_ENUMS.DISPPAT.WAIT);
		});
		execData.ApplyToAll(delegate(ChrStatus chrStatus)
		{
			chrStatus.chrBall.SetOffsetRotZ(0f);
		});
		_DispSpChrEffectDefaultChrId(false, new int[2] { execData.atkMainId, execData.atkSubId });
		// Gauge hiding is decided separately for the attacking side and the receiving side, each
		// by its main id.
		if (ChkMyClientEnemy(execData.atkMainId))
		{
			execData.ApplyToAtk(delegate(ChrStatus chrStatus)
			{
				chrStatus.chrLife.SetGuageDispOFF();
			});
		}
		if (ChkMyClientEnemy(execData.rcvMainId))
		{
			execData.ApplyToRcv(delegate(ChrStatus chrStatus)
			{
				chrStatus.chrLife.SetGuageDispOFF();
			});
		}
		execData.ApplyToAll(delegate(ChrStatus chrStatus)
		{
			chrStatus.chrBall.ChgChrIdleOFF();
		});
		// Every ring character's speed is zeroed, not just the four participants.
		G_Ring.ChrList.ForEach(delegate(ChrStatus _chr)
		{
			_chr.setMoveSpd(0.0);
		});
	}

	private IEnumerator _NACorp_AdjustDisplay(NACorpExecutionData execData, bool isCleanUp = false)
	{
		if (!isCleanUp)
		{
			// Automatic sorting is switched off and one frame passes before fixed priorities are
			// set. The priorities rise rcvMain 852, atkMain 856, rcvSub 860, atkSub 864,
			// interleaving the two pairs.
			SortFlag = false;
			yield return YieldInstructionCache.WaitForEndOfFrame;
			execData.rcvMainBall.SetPriority(852);
			execData.atkMainBall.SetPriority(856);
			execData.rcvSubBall.SetPriority(860);
			execData.atkSubBall.SetPriority(864);
		}
		else
		{
			SortFlag = true;
			execData.ApplyToAll(delegate(ChrStatus chrStatus)
			{
				chrStatus.clrStatusFlag(134217728uL);
			});
		}
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	private IEnumerator _NACorp_SecureTarget(NACorpExecutionData execData)
	{
		List<Coroutine> coroutineList = new List<Coroutine>();
		Vector2 rcvMedPoint = NikuMath.GetMedPoint(execData.rcvMainStatus.nowpos2, execData.rcvSubStatus.nowpos2);
		// The camera zooms to the midpoint between the two receivers.
		RingCamera.ZoomInFree(rcvMedPoint.x, rcvMedPoint.y, 0.25f);
		yield return this.WaitForFixedSeconds(0.1f);
		coroutineList.Clear();
		// Each pair's jump, lift and move-to-middle runs concurrently, and each group is awaited
		// before the next begins.
		coroutineList.Add(StartCoroutine(_NACorp_SecureTarget_JumpToTarget(execData.atkMainStatus, execData.rcvMainStatus)));
		coroutineList.Add(StartCoroutine(_NACorp_SecureTarget_JumpToTarget(execData.atkSubStatus, execData.rcvSubStatus)));
		yield return this.WaitForCoroutineGroup(coroutineList);
		yield return this.WaitForFixedSeconds(0.2f);
		coroutineList.Clear();
		coroutineList.Add(StartCoroutine(_NACorp_SecureTarget_LiftTarget(execData.atkMainStatus, execData.rcvMainStatus)));
		coroutineList.Add(StartCoroutine(_NACorp_SecureTarget_LiftTarget(execData.atkSubStatus, execData.rcvSubStatus)));
		yield return this.WaitForCoroutineGroup(coroutineList);
		yield return this.WaitForFixedSeconds(0.2f);
		RingCamera.ZoomOUT(0.25f);
		yield return this.WaitForFixedSeconds(0.1f);
		// The main pair goes to the throwing point plus UpOffset, and the sub pair goes to the
		// throwing point plus DownOffset.
		Vector2 mainJumpPosition = NACorpExecutionData.ThrowingPositionOffset + NACorpExecutionData.UpOffset;
		Vector2 subJumpPosition = NACorpExecutionData.ThrowingPositionOffset + NACorpExecutionData.DownOffset;
		coroutineList.Clear();
		coroutineList.Add(StartCoroutine(_NACorp_SecureTarget_JumpToMiddle(mainJumpPosition, execData.atkMainStatus, execData.rcvMainStatus)));
		coroutineList.Add(StartCoroutine(_NACorp_SecureTarget_JumpToMiddle(subJumpPosition, execData.atkSubStatus, execData.rcvSubStatus)));
		yield return this.WaitForCoroutineGroup(coroutineList);
		yield return this.WaitForFixedSeconds(0.2f);
	}

	private IEnumerator _NACorp_SecureTarget_JumpToTarget(ChrStatus atkStatus, ChrStatus rcvStatus)
	{
		// The attacker lands just touching the receiver's left side. With the receiver at (100, 0)
		// and sizes 20 and 25, the landing point is (55, 0).
		float positionOffset = rcvStatus.sizeH + atkStatus.sizeH;
		Vector2 directionOffset = -Vector2.right * positionOffset;
		Vector2 jumpTarget = rcvStatus.nowpos2 + directionOffset;
		atkStatus.chrBall.SetCommonJumpTo(jumpTarget, 180f, 3f);
		yield return StartCoroutine(atkStatus.chrBall.WaitForConfReady());
	}

	private IEnumerator _NACorp_SecureTarget_LiftTarget(ChrStatus atkStatus, ChrStatus rcvStatus)
	{
		SetCharaPat(rcvStatus.chrid, NIKU_ENUMS.DISPPAT.DMAGE);
		rcvStatus.chrBall.ChgChrIdleOFF();
		float positionOffset = rcvStatus.sizeH + atkStatus.sizeH;
		Vector2 jumpTargetOffset = Vector2.up * positionOffset;
		// The receiver is lifted straight above the attacker, separated by the sum of their sizes.
		Vector2 jumpTarget = atkStatus.nowpos2 + jumpTargetOffset;
		rcvStatus.chrBall.SetCommonJumpTurnTo(jumpTarget, positionOffset, 5f, 90f);
		yield return StartCoroutine(rcvStatus.chrBall.WaitForConfReady());
	}

	private IEnumerator _NACorp_SecureTarget_JumpToMiddle(Vector2 target, ChrStatus atkStatus, ChrStatus rcvStatus)
	{
		float positionOffset = rcvStatus.sizeH + atkStatus.sizeH;
		atkStatus.chrBall.SetCommonJumpTo(target, 180f, 3f);
		// The receiver keeps the same stacked offset above the attacker at the new point. Both
		// jumps start before either wait begins.
		rcvStatus.chrBall.SetCommonJumpTo(target + Vector2.up * positionOffset, 180f, 3f);
		yield return StartCoroutine(atkStatus.chrBall.WaitForConfReady());
		yield return StartCoroutine(rcvStatus.chrBall.WaitForConfReady());
	}

	private IEnumerator _NACorp_RopeBound(NACorpExecutionData execData)
	{
		// The preliminary sway finishes first; the receiver and attacker sides then run together.
		yield return StartCoroutine(_NACorp_RopeBound_PrelimMove(execData));
		List<Coroutine> coroutineList = new List<Coroutine>();
		coroutineList.Add(StartCoroutine(_NACorp_RopeBound_RcvSide(execData, 0.3f, 0.5f)));
		coroutineList.Add(StartCoroutine(_NACorp_RopeBound_AtkSide(execData, 0.2f, 0.2f, 0.4f)));
		yield return this.WaitForCoroutineGroup(coroutineList);
	}

	private IEnumerator _NACorp_RopeBound_PrelimMove(NACorpExecutionData execData)
	{
		List<Coroutine> coroutineList = new List<Coroutine>();
		coroutineList.Add(StartCoroutine(_NACorp_RopeBound_PrelimMove_Internal(execData.atkMainStatus, execData.rcvMainStatus)));
		coroutineList.Add(StartCoroutine(_NACorp_RopeBound_PrelimMove_Internal(execData.atkSubStatus, execData.rcvSubStatus)));
		yield return this.WaitForCoroutineGroup(coroutineList);
	}

	private IEnumerator _NACorp_RopeBound_PrelimMove_Internal(ChrStatus atkStatus, ChrStatus rcvStatus)
	{
		float positionOffset = atkStatus.sizeH + rcvStatus.sizeH;
		Vector2 atkStartPos = atkStatus.nowpos2;
		Vector2 rcvStartPos = rcvStatus.nowpos2;
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			float progress = Fade.Lerp(0f, 1f, _t, Easing.Linear);
			// The receiver orbits the attacker's start point at a radius equal to the size sum,
			// swinging 45 degrees over 0.1 s while tilting from 90 to 135. The attacker tilts to
			// 30.
			rcvStatus.setNowPos(Vector2Extensions.GetRotated(Vector2.up, 45f * progress) * positionOffset + atkStartPos);
			rcvStatus.chrBall.SetOffsetRotZ(90f + 45f * progress);
			atkStatus.chrBall.SetOffsetRotZ(30f * progress);
		}, 0.1f));
		yield return this.WaitForFixedSeconds(0.15f);
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			float progress = Fade.Lerp(0f, 1f, _t, Easing.Linear);
			float returnProgress = 1f - progress;
			// The receiver swings back over 0.05 s, and the attacker's tilt goes from 30 to −15.
			rcvStatus.setNowPos(Vector2Extensions.GetRotated(Vector2.up, 45f * returnProgress) * positionOffset + atkStartPos);
			rcvStatus.chrBall.SetOffsetRotZ(90f + 45f * returnProgress);
			atkStatus.chrBall.SetOffsetRotZ(30f + -45f * progress);
		}, 0.05f));
		// Final tilt and position are set explicitly, so the receiver ends exactly at its pre-sway
		// point regardless of interpolation.
		rcvStatus.chrBall.SetOffsetRotZ(90f);
		rcvStatus.setNowPos(rcvStartPos);
	}
}
