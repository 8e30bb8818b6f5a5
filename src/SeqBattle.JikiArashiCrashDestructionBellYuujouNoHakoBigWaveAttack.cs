/*
 * Scripts four special moves for the battle sequence as chains of coroutines. Each step moves
 * character balls with jump, offset or fade calls, then yields on WaitForConfReady so the next
 * step starts only after those motions finish. For each move except JikiArashiCrash, a Phase…Start
 * entry shows the phase status SKLEXECWAIT, starts the driver coroutine, and the driver ends with
 * TURNEND. A per-run info object (Initialize'd from G_SklUseID, G_TagRunID and G_SkillType2) holds
 * the ids, balls, statuses, positions and spawned effects that every step reads and writes. The
 * JikiArashiCrash steps take a shared JikiArashiCrashPrames object, and their cleanup destroys the
 * effect objects stored on it.
 */
using NORVIRIX;
using Beltelio;
using Niku.Models.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	#region SP_JikiArashiCrash

	private IEnumerator JikiArashiCrashFallDown(JikiArashiCrashPrames _param)
	{
		// Like most steps here, this one yields one fixed update before touching positions, so it
		// starts on a physics tick.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Both attacker and receiver main statuses are placed at one point above the receiver. For
		// example, with receiver sub sizeH 40 and attacker sub sizeH 50, that point is 40*1.5 +
		// 50*0.6 + 105 = 195 units up. The 105 matches the 105 offsets used below and in the later
		// steps.
		Vector3 chrFallPos = _param.rcvMainPos + Vector3.up * (_param.rcvSubStatus.sizeH * 1.5f + _param.atkSubStatus.sizeH * 0.6f + 105f);
		_param.atkMainStatus.setNowPos(chrFallPos, false);
		_param.rcvMainStatus.setNowPos(chrFallPos, false);
		_param.atkMainBall.SetOffsetMove(TeddyCrusherConstant.jumpHeight, Vector2.zero, 4f);
		StartCoroutine(_param.atkMainBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, Easing.Linear));
		_param.rcvMainBall.SetOffsetMove(TeddyCrusherConstant.jumpHeight, Vector2.zero, 4f);
		StartCoroutine(_param.rcvMainBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, Easing.Linear));
		Vector3 myPos = _param.atkSubPos;
		Vector3 enPos = _param.rcvSubPos;
		// This squash is waited on for 0.1s. The rebound started right after is not waited on, so
		// it runs alongside the sub-ball offset moves.
		yield return StartCoroutine(Fade.FloatFade((float _t) =>
		{
			_param.atkSubBall.SetBodyScale(new Vector2(1f, Fade.Lerp(1f, 0.75f, _t, Easing.QuadOut)));
			_param.atkSubStatus.setNowPos(Fade.Lerp(myPos, myPos - Vector3.up * 17f, _t, Easing.QuadOut), false);
			_param.rcvSubStatus.setNowPos(Fade.Lerp(enPos, enPos - Vector3.up * 17f, _t, Easing.QuadOut), false);
		}, 0.1f, false));
		StartCoroutine(Fade.FloatFade((float _t) =>
		{
			_param.atkSubBall.SetBodyScale(new Vector2(1f, Fade.Lerp(0.75f, 1f, _t, Easing.QuadIn)));
			_param.atkSubStatus.setNowPos(Fade.Lerp(myPos - Vector3.up * 17f, myPos, _t, Easing.QuadOut), false);
			_param.rcvSubStatus.setNowPos(Fade.Lerp(enPos - Vector3.up * 17f, enPos, _t, Easing.QuadOut), false);
		}, 0.1f, false));
		// Both sub balls get a 105-unit upward offset. JikiArashiCrashRcvChrDown lerps the
		// receiver sub offset back to zero.
		_param.atkSubBall.SetOffsetMove(Vector2.zero, Vector2.up * 105f, 6f);
		_param.rcvSubBall.SetOffsetMove(Vector2.zero, Vector2.up * 105f, 6f);
		// The four waits are sequential but cheap once a ball is ready, so the step ends when the
		// slowest of the four motions ends.
		yield return StartCoroutine(_param.atkMainBall.WaitForConfReady());
		yield return StartCoroutine(_param.rcvMainBall.WaitForConfReady());
		yield return StartCoroutine(_param.atkSubBall.WaitForConfReady());
		yield return StartCoroutine(_param.rcvSubBall.WaitForConfReady());
	}

	private IEnumerator JikiArashiCrashAttackerRingLand(JikiArashiCrashPrames _param)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The attacker main lands to one side of its position by 3.2 receiver-main sizeH (sizeH 50
		// gives 160 units). It also drops by 0.8 targetSizeH plus the 105 lift. The sub lands the
		// same distance to the other side, without the 105.
		Vector2 mainEndPos = new Vector2(_param.atkMainPos.x - _param.rcvMainStatus.sizeH * 3.2f, _param.atkMainPos.y - _param.targetSizeH * 0.8f - 105f);
		_param.atkMainBall.SetCommonJump((Vector2)_param.atkMainPos, mainEndPos, 60f, 5.5f);
		Vector2 subEndPos = new Vector2(_param.atkSubPos.x + _param.rcvSubStatus.sizeH * 3.2f, _param.atkSubPos.y - _param.targetSizeH * 0.8f);
		_param.atkSubBall.SetCommonJump((Vector2)_param.atkSubPos, subEndPos, 60f, 5.5f);
		yield return StartCoroutine(_param.atkMainBall.WaitForConfReady());
		yield return StartCoroutine(_param.atkSubBall.WaitForConfReady());
	}

	private IEnumerator JikiArashiCrashRcvChrDown(JikiArashiCrashPrames _param)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 rcvMainPos = _param.rcvMainPos;
		Vector3 rcvSubPos = _param.rcvSubPos;
		// The receiver main drops by 0.3 targetSizeH plus the 105 lift. The sub drops by 0.8
		// targetSizeH, and its separate 105 offset is cleared inside the fade.
		Vector3 endMainPos = rcvMainPos - Vector3.up * (_param.targetSizeH * 0.3f) - Vector3.up * 105f;
		Vector3 endSubPos = rcvSubPos - Vector3.up * (_param.targetSizeH * 0.8f);
		yield return StartCoroutine(Fade.FloatFade((float _t) =>
		{
			// Over 0.2s the main rotation goes from 180 to 90 degrees and the sub's from 0 to 270.
			// Positions ease in with QuadIn, so the fall speeds up.
			_param.rcvMainBall.SetOffsetRotZ(Fade.Lerp(180f, 90f, _t, Easing.Linear), false);
			_param.rcvMainStatus.setNowPos(Fade.Lerp(rcvMainPos, endMainPos, _t, Easing.QuadIn), false);
			_param.rcvSubBall.SetOffsetRotZ(Fade.Lerp(0f, 270f, _t, Easing.Linear), false);
			_param.rcvSubStatus.setNowPos(Fade.Lerp(rcvSubPos, endSubPos, _t, Easing.QuadIn), false);
			_param.rcvSubBall.SetOffsetPos(Fade.Lerp(Vector2.up * 105f, Vector2.zero, _t, Easing.QuadIn));
		}, 0.2f, false));
	}

	private IEnumerator JikiArashiCrashEnemyRingBound(JikiArashiCrashPrames _param)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The two receivers bounce apart, each by 1.25 of its own sizeH: the main to the left, the
		// sub to the right.
		Vector2 endMainPos = (Vector2)_param.rcvMainPos - Vector2.right * _param.rcvMainStatus.sizeH * 1.25f;
		Vector2 endSubPos = (Vector2)_param.rcvSubPos + Vector2.right * _param.rcvSubStatus.sizeH * 1.25f;
		// Receivers that isDownDead reports are neither bounced nor waited on, so they stay where
		// they fell.
		if (!isDownDead(_param.rcvMainId))
		{
			_param.rcvMainBall.SetCommonJump((Vector2)_param.rcvMainPos, endMainPos, 25f, 6.5f);
		}
		if (!isDownDead(_param.rcvSubId))
		{
			_param.rcvSubBall.SetCommonJump((Vector2)_param.rcvSubPos, endSubPos, 25f, 6.5f);
		}
		if (!isDownDead(_param.rcvMainId))
		{
			yield return StartCoroutine(_param.rcvMainBall.WaitForConfReady());
		}
		if (!isDownDead(_param.rcvSubId))
		{
			yield return StartCoroutine(_param.rcvSubBall.WaitForConfReady());
		}
	}

	private IEnumerator JikiArashiCrashRcvChrDeadEnd(JikiArashiCrashPrames _param)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Status flag 1024 is set on each downed-dead receiver. The 0.5s pause runs once if at
		// least one of them was flagged, and is skipped otherwise.
		bool isDeadEnd = false;
		if (isDownDead(_param.rcvMainId))
		{
			_param.rcvMainStatus.setStatusFlag(1024ul);
			isDeadEnd = true;
		}
		if (isDownDead(_param.rcvSubId))
		{
			_param.rcvSubStatus.setStatusFlag(1024ul);
			isDeadEnd = true;
		}
		if (isDeadEnd)
		{
			yield return this.WaitForFixedSeconds(0.5f);
		}
	}

	private IEnumerator JikiArashiCrashReturnJump(JikiArashiCrashPrames _param)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_param.atkMainBall.SetCommonJump((Vector2)_param.atkMainPos, (Vector2)_param.atkMainInitialPos, 160f, 4f);
		_param.atkSubBall.SetCommonJump((Vector2)_param.atkSubPos, (Vector2)_param.atkSubInitialPos, 160f, 4f);
		yield return StartCoroutine(_param.atkMainBall.WaitForConfReady());
		yield return StartCoroutine(_param.atkSubBall.WaitForConfReady());
	}

	private void JikiArashCrashCleanup(JikiArashiCrashPrames _param)
	{
		// Re-shows the characters hidden for the special and returns the attackers to idle
		// animation.
		_DispSpChrEffectJump(true, _param.atkMainId, _param.atkSubId, _param.rcvMainId, _param.rcvSubId);
		_param.atkMainBall.ChgChrIdleON();
		_param.atkSubBall.ChgChrIdleON();
		// The thunder sprite references are dropped. The thunder objects are destroyed only if
		// present, and each field is nulled so a second cleanup does nothing.
		_param.mainThunderSprite = null;
		_param.subThunderSprite = null;
		if (_param.mainThunderObject != null)
		{
			Destroy(_param.mainThunderObject);
			_param.mainThunderObject = null;
		}
		if (_param.subThunderObject != null)
		{
			Destroy(_param.subThunderObject);
			_param.subThunderObject = null;
		}
		// Only living receivers get their rotation, WAIT pattern and idle reset; dead ones keep
		// their final pose.
		if (isChrAlive(_param.rcvMainId))
		{
			_param.rcvMainBall.SetOffsetRotZ(0f, false);
			SetCharaPat(_param.rcvMainId, NIKU_ENUMS.DISPPAT.WAIT);
			_param.rcvMainBall.ChgChrIdleON();
		}
		if (isChrAlive(_param.rcvSubId))
		{
			_param.rcvSubBall.SetOffsetRotZ(0f, false);
			SetCharaPat(_param.rcvSubId, NIKU_ENUMS.DISPPAT.WAIT);
			_param.rcvSubBall.ChgChrIdleON();
		}
		// Every character on the ring ends with move speed 0.
		foreach (ChrStatus aStatus in G_Ring.ChrList)
		{
			aStatus.setMoveSpd(0);
		}
	}

	#endregion

	#region SP_DestructionBell

	public void PhaseDestructionBellStart()
	{
		_PhaseDestructionBellStart();
	}

	public void DestructionBellSkillArrow(bool _firstFlag)
	{
		// The skill rank is clamped to a chain count of 1..4: rank 0 gives 1 and rank 7 gives 4.
		// The input area scale is then 0.44 times that count over PHANTOM_FALL_SCALE, so rank 3
		// gives 1.32 / PHANTOM_FALL_SCALE.
		ChrStatus myStatus = G_Ring.ChrList[G_Ring.G_PhaseID];
		int skillRank = StageDataManager.Instance.GetCharaSkillRank2(myStatus.chrid);
		int chainNum = Mathf.Clamp(skillRank, 1, 4);

		_InputAreaScale(_firstFlag, SD_ROT_RETURNJUMP, 0.44f * chainNum / PHANTOM_FALL_SCALE);
	}

	private void _PhaseDestructionBellStart()
	{
		// StartSP runs before the info object is built, and both attacker balls are reset to WAIT
		// with zero rotation before the coroutine takes over.
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL);

		DestructionBellInfo execInfo = new DestructionBellInfo();
		execInfo.Initialize(G_SklUseID, G_TagRunID, G_SkillType2);

		execInfo.atkMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkSubStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkMainBall.SetOffsetRotZ(0f, false);
		execInfo.atkSubBall.SetOffsetRotZ(0f, false);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(PhaseSPDestructionBell(execInfo));
	}

	private IEnumerator PhaseSPDestructionBell(DestructionBellInfo _execInfo)
	{
		// Each stage yields until its motions finish, so the order below is the order seen on
		// screen.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 初期化
		DestructionBellInit(_execInfo);

		// 後方ポストまでジャンプ移動
		yield return StartCoroutine(DestructionBellJumpToPostMotion(_execInfo));

		// 鐘の召喚
		yield return StartCoroutine(DestructionBellShowBellMotion(_execInfo));

		// カットイン
		yield return StartCoroutine(StartToEndCutinCo(null, null, null));

		// 鐘キック
		yield return StartCoroutine(DestructionBellKickBellMotion(_execInfo));

		// 波動
		yield return StartCoroutine(ExecCommon(_execInfo));

		// 元のポジションに戻る
		yield return StartCoroutine(DestructionBellRestoreMotion(_execInfo));

		SetPhaseSts(PHASE_STS.TURNEND);
	}

	private void DestructionBellInit(DestructionBellInfo _execInfo)
	{
		// ライフの非表示
		if (_execInfo.atkMainStatus.isMyClientEnemy)
		{
			_execInfo.atkMainLife.SetGuageDispOFF();
		}
		if (_execInfo.atkSubStatus.isMyClientEnemy)
		{
			_execInfo.atkSubLife.SetGuageDispOFF();
		}
		// ストーリーキャラを非表示にする
		_DispSpChrEffectDefaultChrId(false, _execInfo.atkMainId);
		// 前衛をリングエフェクト上層に移動
		_DispSpChrEffectJump(false, _execInfo.atkSubId);
		_execInfo.atkMainBall.ChgChrIdleOFF();
		_execInfo.atkSubBall.ChgChrIdleOFF();
	}

	private IEnumerator DestructionBellJumpToPostMotion(DestructionBellInfo _execInfo)
	{
		// The sub jumps to the top of the corner post on the side chosen by isRingRightThunder.
		Vector2 targetPos = _execInfo.isRingRightThunder
			? DestructionBellInfo.CornerPostTopRightPos
			: DestructionBellInfo.CornerPostTopLeftPos
		;
		_execInfo.atkSubBall.SetCommonJumpTo(targetPos, 250f, 3f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_58);

		// タッグなら前衛だけでなく。 同じ移動速度で後衛も移動
		if (G_SkillType2.IsSub())
		{
			Vector2 mainJumpEndPos = _execInfo.atkSubStatus.nowpos2;
			_execInfo.atkMainBall.SetCommonJumpTo(mainJumpEndPos, 160f, 3f);
		}

		yield return StartCoroutine(_execInfo.atkMainBall.WaitForConfReady());
		yield return StartCoroutine(_execInfo.atkSubBall.WaitForConfReady());
		yield return this.WaitForFixedSeconds(0.2f);
	}

	private IEnumerator DestructionBellShowBellMotion(DestructionBellInfo _execInfo)
	{
		GameObject prefab = _GetSpOtherEffectPrefab("Bell", "1");
		// The bell is parented beside the main ball's head at local (0.7, 1.2) * 125 = (87.5,
		// 150). If instantiation yields nothing, destructionBellBellEffect stays unset, and the
		// kick checks it before ringing.
		var effectObj = (Instantiate(prefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward))) as GameObject;
		if (effectObj)
		{
			NGUITools.SetLayer(effectObj, gameObject.layer);
			effectObj.SetParent(_execInfo.atkMainBall.G_BallHeadTrn.parent);
			effectObj.transform.Identify();
			effectObj.transform.localPosition = new Vector2(0.7f, 1.2f) * 125f;
			_execInfo.destructionBellBellEffect = effectObj.GetComponent<DestructionBellBellEffect>();
		}
		yield return this.WaitForFixedSeconds(0.2f);
	}

	private void DestructionBellHideBell(DestructionBellInfo _execInfo)
	{
		Destroy(_execInfo.destructionBellBellEffect.gameObject);
	}

	private IEnumerator DestructionBellKickBellMotion(DestructionBellInfo _execInfo)
	{
		// SortFlag is cleared here and only set back to true in DestructionBellRestoreMotion, so
		// the explicit priorities below hold through the kick and the wave.
		SortFlag = false;
		yield return YieldInstructionCache.WaitForEndOfFrame;
		_execInfo.atkMainBall.SetPriority(852);
		_execInfo.atkSubBall.SetPriority(856);
		Vector2 offset = new Vector2(0.8f, 0.1f) * 125f;
		// The kick target is the main's position plus (100, 12.5). The sub's jump there turns it
		// by -135 degrees, and the hit effect and gong start only once it arrives.
		Vector2 targetPos = _execInfo.atkMainStatus.nowpos2 + offset;
		_execInfo.atkSubBall.SetCommonJumpTurnTo(targetPos, 400f, 2f, -135f, 6);
		yield return StartCoroutine(_execInfo.atkSubBall.WaitForConfReady());
		SoundManagerUI.Instance.PlaySE(SeId.SE_150);
		HitEffectManager.Instance.SetHitEffectPos(
			HitEffectManager.HIT_TYPE_STS.HITEFFECT_03,
			targetPos.x,
			targetPos.y,
			0f,
			0f,
			0f,
			1f,
			1f,
			HitEffect.HIT_REGIST_MODE.COMMON
		);
		if (_execInfo.destructionBellBellEffect)
		{
			StartCoroutine(_execInfo.destructionBellBellEffect.StartRingGongAnimation());
		}
		yield return this.WaitForFixedSeconds(0.2f);
		// After the kick, the sub lands 150 units from the main: to the left when
		// isRingRightThunder holds, to the right otherwise.
		Vector2 rightOrLeft = _execInfo.isRingRightThunder ? -Vector2.right * 150f : Vector2.right * 150f;
		Vector2 landTargetPos = _execInfo.atkMainStatus.nowpos2 + rightOrLeft;
		_execInfo.atkSubBall.SetCommonJumpTurnTo(landTargetPos, 160f, 3f, 0f, 2);
		yield return StartCoroutine(_execInfo.atkSubBall.WaitForConfReady());
	}

	private void DestructionBellDamage(DestructionBellInfo _execInfo, ChrStatus hitChrStatus, float hitAreaRadius)
	{
		// myStatus is the skill user's status and is passed to the hit effect as the attacker.
		ChrStatus myStatus = G_Ring.ChrList[G_SklUseID];
		float damageRate = DestructionBellGetDamageRate(_execInfo, hitChrStatus, hitAreaRadius);
		HitStop.Instance.SetHitStop(hitChrStatus.chrid, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);
		// Only characters whose battle data has category 1 are stunned, for 2 turns.
		int category = stageDataManager.GetBattleCharacterData(hitChrStatus.chrid, hitChrStatus.isBreakOn).category;
		if (category == 1)
		{
			hitChrStatus.chrBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN, 2);
		}
		int baseDamage = (int)GetSkillDmage(hitChrStatus.chrid);
		// The base damage is scaled by the distance rate and truncated to int; for example, 1000 *
		// 0.75 gives 750. It then passes through ACTUAL_SP_UpdateDmage, and that final value is
		// both shown and added to totalDamage.
		int damage = (int)ACTUAL_SP_UpdateDmage(hitChrStatus.chrid, G_SklUseID, (int)(baseDamage * damageRate), -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetCharaPat(hitChrStatus.chrid, NIKU_ENUMS.DISPPAT.DMAGE);
		_SetSkillHitEffect(G_SklUseID, hitChrStatus.chrid, (Vector2)hitChrStatus.nowpos, 0.25f, false, false, myStatus, 1f, 1f, false);
		SetHitDmagePos(hitChrStatus.chrid, -1, damage, false, false, true);
		_execInfo.totalDamage += damage;
		SoundManagerUI.Instance.PlaySE(SeId.SE_29);
	}

	private float DestructionBellGetDamageRate(DestructionBellInfo _execInfo, ChrStatus hitChrStatus, float hitAreaRadius)
	{
		// Distance is measured from the attacker main to the hit character. Tiers start at the
		// target's sizeH and step by thirds of the hit radius. With sizeH 40 and radius 90, beyond
		// 100 gives 0.5, beyond 70 gives 0.75, and 70 or closer gives full damage; a distance of
		// 85 gives 0.75.
		float distance = (_execInfo.atkMainStatus.nowpos - hitChrStatus.nowpos).magnitude;
		float damageRate = 1.0f;

		if (hitChrStatus.sizeH + hitAreaRadius * 2f / 3f < distance)
		{
			damageRate = 0.5f;
		}
		else if (hitChrStatus.sizeH + hitAreaRadius * 1f / 3f < distance)
		{
			damageRate = 0.75f;
		}
		else
		{
			damageRate = 1.0f;
		}
		return damageRate;
	}

	private IEnumerator DestructionBellRestoreMotion(DestructionBellInfo _execInfo)
	{
		// The main is moved back only for a tag skill, matching DestructionBellJumpToPostMotion,
		// which only moves it in that case.
		_execInfo.atkSubBall.SetCommonJumpTo(_execInfo.atkSubInitialPos, 160f, 4f);
		if (G_SkillType2.IsSub())
		{
			_execInfo.atkMainBall.SetCommonJumpTo(_execInfo.atkMainInitialPos, 160f, 4f);
		}

		yield return StartCoroutine(_execInfo.atkMainBall.WaitForConfReady());
		yield return StartCoroutine(_execInfo.atkSubBall.WaitForConfReady());
		// Camera zoom-out and SortFlag restore happen after both balls are back.
		RingCamera.ZoomOUT(0.25f);
		SortFlag = true;

		// あえて、前衛のポジション初期化をしない
		_execInfo.atkMainStatus.clrStatusFlag(134217728ul);

		if (_execInfo.atkMainStatus.isMyClientEnemy)
		{
			_execInfo.atkMainLife.SetGuageDispON();
		}
		if (_execInfo.atkSubStatus.isMyClientEnemy)
		{
			_execInfo.atkSubLife.SetGuageDispON();
		}
		_DispSpChrEffectDefaultChrId(true, _execInfo.atkMainId);
		_DispSpChrEffectJump(true, _execInfo.atkSubId);
		// All ring characters are stopped before idle resumes, and the phase then reports TURNEND.
		G_Ring.ChrList.ForEach(aStatus => aStatus.setMoveSpd(0));
		// 元に戻し終ったらIdleを再開
		_execInfo.atkMainBall.ChgChrIdleON();
		_execInfo.atkSubBall.ChgChrIdleON();
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	#endregion

	#region SP_YuujouNoHako

	public void PhaseYuujouNoHakoStart()
	{
		_PhaseYuujouNoHakoStart();
	}

	public void YuujouNoHakoArrowSkillArrow(bool _firstFlag)
	{
		// Targeting for this skill goes through _UpdateArea1 with both extra arguments zero.
		_UpdateArea1(_firstFlag, 0, 0);
	}

	private void _PhaseYuujouNoHakoStart()
	{
		SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);
		G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0f);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_YuujouNoHako());
	}

	public IEnumerator _PhaseSP_YuujouNoHako()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The info object is built one fixed update after the phase status is set, inside the
		// coroutine rather than in the start method.
		YuujouNoHakoInfo execInfo = new YuujouNoHakoInfo();
		execInfo.Initialize(G_SklUseID, G_TagRunID, G_SkillType2);

		// 前半
		yield return StartCoroutine(YuujouNoHakoInitMotion(execInfo));

		// カットイン
		yield return StartCoroutine(StartToEndCutinCo(null, null, null));

		yield return this.WaitForFixedSeconds(0.6f);

		// 後半
		YuujouNoHakoAddBadStatus(execInfo);

		// 飛び跳ね
		yield return StartCoroutine(TagSpecialReturnJumpMotion(execInfo));
		// ストーリーキャラを表示にする
		_DispSpChrEffectDefault(true);
		// フェイズ終了
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	private IEnumerator YuujouNoHakoInitMotion(YuujouNoHakoInfo _execInfo)
	{
		_execInfo.atkMainBall.ChgChrIdleOFF();
		_execInfo.atkSubBall.ChgChrIdleOFF();
		// ストーリーキャラを非表示にする
		_DispSpChrEffectDefault(false);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL);

		// A main with x > 0 counts as standing on the right. The pair then lines up with the main
		// one combined-size step left of its initial spot and the sub one step right of the main.
		// With sizes 40+50=90: at x=200, the main goes to 110 and the sub to 200; at x=-200, the
		// main stays at -200 and the sub goes to -110.
		bool isMainRingRight = 0 < _execInfo.atkMainStatus.nowpos.x;
		float mainSubDist = _execInfo.atkMainStatus.sizeH + _execInfo.atkSubStatus.sizeH;
		Vector2 offsetMain = (isMainRingRight ? -1 : 0) * Vector2.right * mainSubDist;
		Vector2 mainJumpEndPos = (Vector2)_execInfo.atkMainInitialPos + offsetMain;
		Vector2 subJumpEndPos = mainJumpEndPos + Vector2.right * mainSubDist;
		// A jump is issued only when a ball is not already at its end point. The waits below still
		// run either way.
		if (_execInfo.atkMainStatus.nowpos2 != mainJumpEndPos)
		{
			_execInfo.atkMainBall.SetCommonJumpTo(mainJumpEndPos, 160f, 4f);
		}
		if (_execInfo.atkSubStatus.nowpos2 != subJumpEndPos)
		{
			_execInfo.atkSubBall.SetCommonJumpTo(subJumpEndPos, 160f, 4f);
		}
		yield return StartCoroutine(_execInfo.atkMainBall.WaitForConfReady());
		yield return StartCoroutine(_execInfo.atkSubBall.WaitForConfReady());
		yield return this.WaitForFixedSeconds(0.2f);
	}

	private void YuujouNoHakoAddBadStatus(YuujouNoHakoInfo _execInfo)
	{
		// Every character for which isTargetChr holds gets COMBOSEAL for tagSpecialData.value
		// turns.
		int additionalTurn = _execInfo.skillUseStatus.tagSpecialData.value;
		foreach (var aStatus in G_Ring.ChrList)
		{
			if (aStatus.isTargetChr())
			{
				aStatus.chrBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.COMBOSEAL, additionalTurn);
			}
		}
	}

	#endregion

	#region SP_BigWaveAttack

	public void PhaseBigWaveAttackStart()
	{
		_PhaseBigWaveAttackStart();
	}

	public void BigWaveAttackArrowSkillArrow(bool _firstFlag)
	{
		_UpdateArea1(_firstFlag, 0, 0);
	}

	private void _PhaseBigWaveAttackStart()
	{
		SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);
		G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0f, false);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_BigWaveAttack());
	}

	public IEnumerator _PhaseSP_BigWaveAttack()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		BigWaveAttackInfo execInfo = new BigWaveAttackInfo();
		execInfo.Initialize(G_SklUseID, G_TagRunID, G_SkillType2);

		// 初期化
		yield return StartCoroutine(BigWaveAttackInitMotion(execInfo));

		// 変質
		yield return StartCoroutine(BigWaveAttackTransformMotion(execInfo));

		// 射出前演出
		yield return StartCoroutine(BigWaveAttackBeforeShotMotion(execInfo));

		// 橋分解エフェクト
		StartCoroutine(execInfo.bridgeEffect2.BreakBridgeAnimationCo());

		// ダメージ判定
		while (BigWaveAttackMoveMain(execInfo))
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// 名残惜しむようにちょっと待つ
		yield return this.WaitForFixedSeconds(0.8f);

		// 橋を消す
		yield return StartCoroutine(BigWaveAttackHideBridge(execInfo));

		BigWaveAttackHideRolling(execInfo);
		yield return this.WaitForFixedSeconds(0.6f);

		// 射出後演出
		yield return StartCoroutine(BigWaveAttackAfterShotMotion(execInfo));

		// フェイズ終了
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	private IEnumerator BigWaveAttackShowBridge(BigWaveAttackInfo _execInfo)
	{
		GameObject effectObj1 = BigWaveAttackGetEffectObj(_execInfo, "Bridge");
		GameObject effectObj2 = BigWaveAttackGetEffectObj(_execInfo, "Bridge");
		// Both bridge objects must exist; otherwise the step ends at once with nothing shown. Both
		// are parented to the attacker sub ball. The first is scaled by the sub's chrScale and the
		// second by cardScale.
		if (effectObj1 && effectObj2)
		{
			NGUITools.SetLayer(effectObj1, _execInfo.atkSubBall.gameObject.layer);
			effectObj1.SetParent(_execInfo.atkSubBall);
			effectObj1.transform.Identify();

			NGUITools.SetLayer(effectObj2, _execInfo.atkSubBall.gameObject.layer);
			effectObj2.SetParent(_execInfo.atkSubBall);
			effectObj2.transform.Identify();

			_execInfo.bridgeEffect1 = effectObj1.GetComponent<BigWaveAttackEffect>();
			_execInfo.bridgeEffect2 = effectObj2.GetComponent<BigWaveAttackEffect>();

			_execInfo.bridgeEffect1.SetCardScale(_execInfo.atkSubStatus.chrScale);
			_execInfo.bridgeEffect2.SetCardScale(_execInfo.cardScale);
			_execInfo.bridgeEffect1.Setup();
			_execInfo.bridgeEffect2.Setup();

			// The second bridge is turned to the arrow angle minus 90 degrees and kept inactive.
			// It appears 0.8s into the first bridge's division animation.
			_execInfo.bridgeEffect2.transform.localRotation = Quaternion.Euler(0f, 0f, ArrowVector.GetAngleZ() - 90f);
			effectObj2.SetActive(false);

			var mainAnim = StartCoroutine(_execInfo.bridgeEffect1.StartDivisionAnimationCo());
			yield return this.WaitForFixedSeconds(0.8f);
			effectObj2.SetActive(true);
			var subAnim = StartCoroutine(_execInfo.bridgeEffect2.StartBridgeAnimationCo());
			// The sub's character and back fire are hidden only after the division animation
			// finishes; the step then waits for the bridge animation.
			yield return mainAnim;
			_execInfo.atkSubBall.SetCharaDispOFF();
			_execInfo.atkSubBall.BackFireOFF();
			yield return subAnim;
		}
	}

	private void BigWaveAttackShowRolling(BigWaveAttackInfo _execInfo)
	{
		GameObject effectObj = BigWaveAttackGetEffectObj(_execInfo, "Rolling");
		if (effectObj != null)
		{
			NGUITools.SetLayer(effectObj, _execInfo.atkMainBall.gameObject.layer);
			// The rolling effect is placed beside the main ball's head, and the main character is
			// hidden inside it. The effect is sized from the main status and chrScale.
			effectObj.SetParent(_execInfo.atkMainBall.G_BallHeadTrn.parent);
			effectObj.transform.Identify();
			// フープにキャラを隠す
			_execInfo.atkMainBall.SetCharaDispOFF();

			_execInfo.rollingEffect = effectObj.GetComponent<BigWaveAttackRolling>();
			_execInfo.rollingEffect.SetScale(_execInfo.atkMainStatus, _execInfo.chrScale);
		}

		// 無駄にエフェクトが出るけど、フープにキャラを隠すと残るので消す
		_execInfo.atkMainBall.BackFireOFF();
	}

	#endregion
}
