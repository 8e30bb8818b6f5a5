/*
 * Runs two special-move sequences for the battle partial class, each driven through its own info
 * object. For SeikenKowloonWallDrop, every step method takes the same execInfo, which holds the
 * attacker and receiver positions, sizes and effect handles, and accumulates totalDamage.
 * Preparation must run first, because it initializes execInfo and creates the effects that
 * PlayStance, Drop and FinishMove later show, move and hide. For IndomitableBroncoSoul,
 * PhaseSPIndomitableBroncoSoul puts the phase into a waiting state and starts a coroutine. That
 * coroutine runs the steps in a fixed order, settles the damage and ends the turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using NORVIRIX;

/// <summary>
/// 戦闘シーケンス制御クラス（SP技のメソッドたち）
/// </summary>
public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Initialize has to come first, because every later line reads atkStatus, atkBall or atkId
	/// from execInfo. The body effect is parented to the attacker's character base so it follows
	/// the attacker. The other effects sit under the BulletManager object. The aura colour depends
	/// on isBreakOn, so the same character can get a different colour while broken.
	/// </summary>
	private void _SeikenKowloonWallDrop_Preparation(SeikenKowloonWallDropInfo execInfo)
	{
		execInfo.Initialize(G_SklUseID, G_SklHitID);
		execInfo.skillEff = new SpSkillEffect<SeikenStance>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Main);
		execInfo.skillEff.localScale = Vector3.one * execInfo.atkStatus.chrScale;
		execInfo.bodyEff = new SpSkillEffect<SeikenBody>(execInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Body");
		var attr = RingCashManager.GetCharaAttribute(execInfo.atkId, execInfo.atkStatus.isBreakOn);
		execInfo.bodyEff.script.SetAuraColor(NIKU.HeroAttributeColorDic[attr]);
		execInfo.afterImageEff = new SpSkillEffect<CommonAfterImage>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Common, "AfterImage");
		execInfo.afterImageEff.script.Initialize(execInfo.atkStatus, 0.04f, 0.2f, 0.8f);
		execInfo.afterImageEff.script.AfterImageColor = Color.blue;
		execInfo.crashEff = new SpSkillEffect<GameObject>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "Crash");

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0, false);
		// Both characters' effects are switched off for the move and switched back on in
		// _SeikenKowloonWallDrop_CleanUp.
		execInfo.atkStatus.ToggleAllEffects(false, execInfo.mainParam);
		execInfo.rcvStatus.ToggleAllEffects(false, execInfo.mainParam);
		execInfo.rcvBall.SetWeakOFF();
	}

	/// <summary>
	/// The end point is the receiver position pushed out by the two sizes added together. For
	/// example, with rcvPos.x 100, atkSize 40, rcvSize 60 and the enemy starting on the right, the
	/// attacker moves linearly from atkPos to x 200 over _time.
	/// </summary>
	private IEnumerator _SeikenKowloonWallDrop_GetNear(SeikenKowloonWallDropInfo execInfo, float _time = 0.3f)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 dir = execInfo.IsEnemyStartOnRight ? Vector3.right : Vector3.left;
		Vector3 targetPos = execInfo.rcvPos + dir * (execInfo.atkSize + execInfo.rcvSize);
		// The start is captured once, so the lerp runs between fixed endpoints while nowpos is
		// rewritten on each step.
		Vector3 startPos = execInfo.atkPos;
		RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.25f);
		yield return Fade.FloatFade((_t) => {
			execInfo.atkStatus.nowpos = NikuEase.Lerp(startPos, targetPos, _t, NikuEase.EASING.Linear);
		}, _time);
	}

	/// <summary>
	/// Runs in three stages: a 0.3s step of one atkSize, a 0.1s dash to the receiver's edge, then
	/// the hit and a 0.15s push. For example, with rcvPos.x 0, atkSize 30, rcvSize 50 and the enemy
	/// on the right, targetPos.x is 50 and pushedPos.x is -80.
	/// </summary>
	private IEnumerator _SeikenKowloonWallDrop_Tackle(SeikenKowloonWallDropInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 startPos = execInfo.atkPos;
		Vector3 midDir = execInfo.IsEnemyStartOnRight ? Vector3.right : Vector3.left;
		Vector3 midPos = startPos + midDir * execInfo.atkSize;
		yield return Fade.FloatFade((_t) => {
			execInfo.atkStatus.nowpos = NikuEase.Lerp(startPos, midPos, _t, NikuEase.EASING.Linear);
		}, 0.3f);

		Vector3 targetPos = execInfo.rcvPos + midDir * execInfo.rcvSize;
		Vector3 pushedDir = execInfo.IsEnemyStartOnRight ? Vector3.left : Vector3.right;
		// pushedPos is taken from rcvPos before the hit, on the side opposite midDir.
		Vector3 pushedPos = execInfo.rcvPos + pushedDir * (execInfo.atkSize + execInfo.rcvSize);
		yield return Fade.FloatFade((_t) => {
			execInfo.atkStatus.nowpos = NikuEase.Lerp(midPos, targetPos, _t, NikuEase.EASING.Linear);
		}, 0.1f);

		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvPos, 0.25f, false, execInfo.isHitWeak, execInfo.rcvStatus);
		// The hit damage is truncated to int before it is added to totalDamage, so the running
		// total matches the numbers shown.
		int dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		execInfo.totalDamage += dmg;
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, false);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);

		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		execInfo.rcvBall.ChgChrIdleOFF();
		// The receiver's nowpos is driven from the attacker's contact point, not from its own old
		// position.
		yield return Fade.FloatFade((_t) => {
			execInfo.rcvStatus.nowpos = NikuEase.Lerp(targetPos, pushedPos, _t, NikuEase.EASING.Linear);
		}, 0.15f);
	}

	/// <summary>
	/// Zooms to the attacker with a factor of 2.5 divided by chrScale, so chrScale 2 gives 1.25. It
	/// then hides the real body and shows bodyEff in its place. The stance effect is placed one
	/// fixed update later.
	/// </summary>
	private IEnumerator _SeikenKowloonWallDrop_PlayStance(SeikenKowloonWallDropInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return RingCamera.Instance.zoomInFreeCoroutine(execInfo.atkPos.x, execInfo.atkPos.y, 0.3f, true, 2.5f / execInfo.atkStatus.chrScale);
		execInfo.bodyEff.script.SetStayPose();
		execInfo.atkBall.SetBodyDispOFF();
		execInfo.bodyEff.SetActive(true);
		yield return YieldInstructionCache.WaitForFixedUpdate;
		execInfo.skillEff.localPosition = execInfo.atkPos;
		execInfo.skillEff.SetActive(true);
		yield return execInfo.skillEff.script.PlayStance();
		yield return WaitForFixedSeconds(0.3f);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_159);
		execInfo.bodyEff.script.SetKuwaPose();
		execInfo.bodyEff.script.PlayAura();
		execInfo.atkBall._DispBossFire(true);
		yield return WaitForFixedSeconds(0.5f);
		// The camera ends on the receiver so the kicks that follow are framed.
		yield return RingCamera.Instance.zoomInFreeCoroutine(execInfo.rcvPos.x, execInfo.rcvPos.y, 0.3f, true, 1f);
	}

	/// <summary>
	/// Runs three kicks, and only the third (i == 2) is the launching kick. There is a 0.1s gap
	/// after each kick and a 0.3s hold at the end.
	/// </summary>
	private IEnumerator _SeikenKowloonWallDrop_Kick(SeikenKowloonWallDropInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		for (int i = 0; i < 3; i ++)
		{
			yield return _SeikenKowloonWallDrop_OneKick(execInfo, i == 2);
			yield return WaitForFixedSeconds(0.1f);
		}
		yield return WaitForFixedSeconds(0.3f);
	}

	/// <summary>
	/// The attacker's hop and spin run as a separate coroutine, kickCo, so the receiver's reaction
	/// can play alongside it. The hit lands 0.1s into the 0.3s hop. The last kick passes 5 as the
	/// hit argument, and the other kicks pass 2.
	/// </summary>
	private IEnumerator _SeikenKowloonWallDrop_OneKick(SeikenKowloonWallDropInfo execInfo, bool last = false)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Only the last kick waits for a vibration before the hop starts.
		if (last) yield return execInfo.atkBall.SetCharaVibeTime(1f, 0.4f);
		var kickCo = StartCoroutine(Fade.FloatFade((_t) => {
			Vector3 pos = NikuEase.LerpWave(Vector3.zero, Vector3.up * execInfo.atkSize, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f);
			float rot = NikuEase.Lerp(0f, execInfo.IsEnemyStartOnRight ? KUMO_ROT_DOWNPC : SD_ROT_RETURNJUMP, _t, NikuEase.EASING.Linear);
			execInfo.atkBall.SetOffsetPos(pos);
			execInfo.atkBall.SetOffsetRotZ(rot, false);
		}, 0.3f));

		yield return WaitForFixedSeconds(0.1f);
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvPos, 0.25f, false, execInfo.isHitWeak, execInfo.rcvStatus);
		int dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, last ? 5 : 2, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		execInfo.totalDamage += dmg;
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, false);
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		execInfo.rcvBall.ChgChrIdleOFF();

		// The last kick throws the receiver to an offset 1000 units up while it spins and its
		// shadow shrinks. _SeikenKowloonWallDrop_Drop starts its fall from that same offset.
		if (last)
		{
			Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
			execInfo.rcvLife.HideDamageAnime();
			StartCoroutine(execInfo.rcvBall.ShadowScaleOut(0.3f, 0, 0, 0, NORVIRIX.Easing.Linear));
			yield return Fade.FloatFade((_t) => {
				float rot = NikuEase.Lerp(0f, execInfo.IsEnemyStartOnRight ? SD_ROT_RETURNJUMP : KUMO_ROT_DOWNPC, _t, NikuEase.EASING.Linear);
				Vector3 pos = NikuEase.Lerp(Vector3.zero, Vector3.up * 1000f, _t, NikuEase.EASING.Linear);
				execInfo.rcvBall.SetOffsetRotZ(rot, false);
				execInfo.rcvBall.SetOffsetPos(pos);
			}, 0.3f);
		}
		else
		{
			Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);
			// The position is saved first because the lerp below overwrites nowpos on every step.
			Vector3 rcvSavedPos = execInfo.rcvPos;
			Vector3 footPos = execInfo.rcvPos + Vector3.down * execInfo.rcvSize;
			yield return Fade.FloatFade((_t) => {
				float rot = NikuEase.LerpWave(0, execInfo.IsEnemyStartOnRight ? 30f : KUMO_ROT_MOVERT2Z, _t, NikuEase.EASINGWAVE.LinearWave, 1f);
				float dist = NikuEase.LerpWave(0, execInfo.rcvSize * 0.5f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f);
				Vector3 dirDist = (execInfo.IsEnemyStartOnRight ? Vector3.left : Vector3.right) * dist;
				// The receiver rocks around its foot point. When rot and dist are both 0, footPos
				// plus up times rcvSize is exactly rcvPos, so the wave starts and ends in place.
				Vector3 pos = footPos + (Vector3.up.GetZRotated(rot) * execInfo.rcvSize) + dirDist;
				execInfo.rcvBall.SetOffsetRotZ(rot);
				execInfo.rcvStatus.nowpos = pos;
			}, 0.3f);
			execInfo.rcvStatus.nowpos = rcvSavedPos;
			execInfo.rcvBall.ClearOffsetRotZ();
		}

		// Waits for the hop to finish before clearing the attacker's offsets. If the offsets were
		// cleared earlier, the hop would snap mid-air.
		yield return kickCo;
		execInfo.atkBall.ClrOffsetPos();
		execInfo.atkBall.ClearOffsetRotZ();
	}

	/// <summary>
	/// Others near the impact are dropped out first. Then both characters are flipped 180 degrees
	/// and fall with QuadIn from the 1000-unit offset. The attacker stops at -0.4 rcvSize and the
	/// receiver at -0.8 rcvSize, so the attacker stays above.
	/// </summary>
	private IEnumerator _SeikenKowloonWallDrop_Drop(SeikenKowloonWallDropInfo execInfo)
	{
		_SeikenKowloonWallDrop_DropOutOfCircle(execInfo, execInfo.rcvPos);

		yield return YieldInstructionCache.WaitForFixedUpdate;
		execInfo.crashEff.localPosition = execInfo.rcvPos;
		// The attacker's base position is set 0.8 rcvSize above the receiver, and the falling
		// offset is added on top of that.
		execInfo.atkStatus.nowpos = execInfo.rcvPos + Vector3.up * execInfo.rcvSize * 0.8f;
		execInfo.atkBall.SetOffsetRotZ(180, false);
		execInfo.rcvBall.SetOffsetRotZ(180, false);
		StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.3f, 0, 0, 0, NORVIRIX.Easing.Linear));
		StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.3f, 0, 0, 0, NORVIRIX.Easing.Linear));
		yield return Fade.FloatFade((_t) =>
		{
			Vector3 pos1 = NikuEase.Lerp(Vector3.up * 1000f, Vector3.down * execInfo.rcvSize * 0.4f, _t, NikuEase.EASING.QuadIn);
			Vector3 pos2 = NikuEase.Lerp(Vector3.up * 1000f, Vector3.down * execInfo.rcvSize * 0.8f, _t, NikuEase.EASING.QuadIn);
			execInfo.atkBall.SetOffsetPos(pos1);
			execInfo.rcvBall.SetOffsetPos(pos2);
		}, 0.3f);
		execInfo.crashEff.SetActive(true);

		ShowCommonShockWaveEffect(execInfo, execInfo.rcvPos, execInfo.shockWaveRadius);
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvPos, 0.25f, false, execInfo.isHitWeak, execInfo.rcvStatus, 1f, 1f, false);
		_StartSkillOnomatopoeia(execInfo.atkId, 30f, 50f);
		GimicManager.Instance.SetGimicPrefab(execInfo.rcvPos.x, execInfo.rcvPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f);
		G_BoundEffect.SetBoundEx(50, 0.5f);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
		ShockWaveHitCheckAndDamageWithAddStatusVs1(execInfo, execInfo.rcvPos, execInfo.shockWaveRadius, 3);
		execInfo.rcvStatus.chrLife.ShowDamageAnime();
		execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
		execInfo.rcvBall.SetFillHead(0.75f);
		// Only the difference from the value read before the call is added and shown. For example,
		// a read of 900 and a result of 1200 adds 300 to totalDamage.
		int backupDamage = execInfo.rcvStatus.getSklDmage();
		int dmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		execInfo.totalDamage += dmg - backupDamage;
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg - backupDamage, false);
		// A defeated receiver gets a fill of 1 instead of 0.75.
		if (!execInfo.rcvStatus.isEnemyAlive)
		{
			execInfo.rcvBall.SetFillHead(1f);
		}
		yield return WaitForFixedSeconds(GOUKARIN_FIRE_FEATHER_WAIT_TIME);
	}

	/// <summary>
	/// Only target characters are considered. The receiver is always kept, and any other character
	/// counts if its distance to center is strictly less than shockWaveRadius plus its sizeH. For
	/// example, with a radius of 200 and sizeH 50, a distance of 249 is in and 250 is out.
	/// </summary>
	private void _SeikenKowloonWallDrop_DropOutOfCircle(SeikenKowloonWallDropInfo execInfo, Vector3 center)
	{
		List<ChrStatus> allChrList = G_Ring.ChrList.FindAll((ChrStatus aChrStatus) => aChrStatus.isTargetChr());
		List<ChrStatus> rangeHitList = allChrList.FindAll((ChrStatus aChrStatus) => 
		{
			float hitRange = execInfo.shockWaveRadius + aChrStatus.sizeH;
			return aChrStatus.getChrid() == execInfo.rcvId
					? true
					: NikuMath.GetPoint2Dist(center, aChrStatus.nowpos) < hitRange;
		});

		// The mode changes from the one-on-one start to MODE1VSALL before the others are dropped.
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);
		CommonDropOtherToFilterBack(execInfo, rangeHitList);
	}

	/// <summary>
	/// The jump direction comes from the sign of the attacker's x. For example, with rcvPos.x 0,
	/// sizes 40 and 60, and atkPos.x 120, the attacker lands at x -150. The body is shown again
	/// only after the jump is ready.
	/// </summary>
	private IEnumerator _SeikenKowloonWallDrop_FinishMove(SeikenKowloonWallDropInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 jumpDownDir = execInfo.atkPos.x > 0 ? Vector3.left : Vector3.right;
		Vector3 jumpDownTarget = execInfo.rcvPos + jumpDownDir * (execInfo.rcvSize + execInfo.atkSize) * 1.5f;
		execInfo.atkBall.SetCommonJumpTurnTo(jumpDownTarget, 150, 3, execInfo.atkPos.x > 0 ? 0 : 0, 0);
		yield return execInfo.atkBall.WaitForConfReady();
		execInfo.atkBall.SetBodyDispON();
		execInfo.bodyEff.SetActive(false);
		execInfo.bodyEff.script.StopAura();
		yield return WaitForFixedSeconds(0.3f);
		// Only a living receiver recovers. It shakes, then jumps back to rcvPos with a random
		// turn.
		if (execInfo.rcvStatus.isEnemyAlive)
		{
			yield return execInfo.rcvBall.SetCharaVibeTime(1f, 0.5f);
			execInfo.rcvBall.SetCommonJumpTurnTo(execInfo.rcvPos, 150, 3, NikuMath.GetRandBool() ? 90 : KMO_TURN_ROT, 0);
			execInfo.rcvBall.SetFillHead(1f);
			yield return execInfo.rcvBall.WaitForConfReady();
		}
	}

	/// <summary>
	/// A defeated receiver keeps its effects off and gets no weak marker or rotation reset. The
	/// attacker's effects are always restored.
	/// </summary>
	private void _SeikenKowloonWallDrop_CleanUp(SeikenKowloonWallDropInfo execInfo)
	{
		execInfo.CleanExecutionInfo();
		if (execInfo.rcvStatus.isEnemyAlive)
		{
			execInfo.rcvStatus.ToggleAllEffects(true, execInfo.mainParam);
			execInfo.rcvBall.SetWeakON();
			execInfo.rcvBall.ClearOffsetRotZ();
		}
		execInfo.atkStatus.ToggleAllEffects(true, execInfo.mainParam);
	}

	/// <summary>
	/// Sets the waiting phase before the coroutine starts. TURNEND is set only when that coroutine
	/// finishes.
	/// </summary>
	public void PhaseSPIndomitableBroncoSoul()
	{
		var info = new IndomitableBroncoSoulInfo();
		info.Initialize(G_SklUseID, G_SklHitID);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
		StartCoroutine(_PhaseSPIndomitableBroncoSoul(info));
	}

	/// <summary>
	/// Runs the steps in order with fixed pauses between them. After the branding step, the
	/// receiver's offsets are reset before the damage is settled.
	/// </summary>
	private IEnumerator _PhaseSPIndomitableBroncoSoul(IndomitableBroncoSoulInfo execInfo)
	{
		_IndomitableBroncoSoul_Preparation(execInfo);
		yield return WaitForFixedSeconds(0.3f);
		yield return _IndomitableBroncoSoul_Approach(execInfo);
		yield return WaitForFixedSeconds(0.2f);
		yield return _IndomitableBroncoSoul_KnuckleBarrage(execInfo);
		yield return WaitForFixedSeconds(0.3f);
		yield return _IndomitableBroncoSoul_KingkongKneeDrop(execInfo);
		yield return WaitForFixedSeconds(0.2f);
		yield return StartToEndCutinCo();
		yield return WaitForFixedSeconds(0.3f);
		yield return _IndomitableSoul_CalfBranding(execInfo);
		execInfo.rcvBall.SetOffsetRotZ(0);
		execInfo.rcvBall.SetOffsetPos(Vector3.zero);
		// totalDamage is overwritten here, not added to, because none of the earlier hits in this
		// move accumulate into it.
		execInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false);
		yield return spMobAnaStart(execInfo.totalDamage);
		_IndomitableBroncoSoul_CleanUp(execInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// The weak-point check runs once, and every later hit reuses isWeakPoint and skillDmg.
	/// </summary>
	private void _IndomitableBroncoSoul_Preparation(IndomitableBroncoSoulInfo execInfo)
	{
		execInfo.atkStatus.ToggleAllEffects(false);
		execInfo.rcvStatus.ToggleAllEffects(false);
		execInfo.isWeakPoint = ChkHitWeak(execInfo.rcvId, execInfo.atkId);
		execInfo.skillDmg = GetSkillDamageWeakCheck(execInfo.rcvId, execInfo.isWeakPoint);
	}

	/// <summary>
	/// The gap from the receiver is atkSize plus 1.5 rcvSize, with its side flipped by
	/// directionModifier. For example, with rcv.x 0, atkSize 40 and rcvSize 60, the end is x -130
	/// for a modifier of 1 and x +130 for -1. Both the status and the ball are moved.
	/// </summary>
	private IEnumerator _IndomitableBroncoSoul_Approach(IndomitableBroncoSoulInfo execInfo)
	{
		var atkStartPos = execInfo.atkStatus.nowpos2;
		var atkEndPos = execInfo.rcvStatus.nowpos2 + Vector2.left * (execInfo.atkSize + execInfo.rcvSize * 1.5f) * execInfo.directionModifier;
		yield return Fade.FloatFade((_t) =>
		{
			Vector3 nowpos = NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.QuadOut);
			execInfo.atkStatus.setNowPos(nowpos);
			execInfo.atkBall.SetPos(nowpos);
		}, 0.1f);
	}

	private IEnumerator _IndomitableBroncoSoul_KnuckleBarrage(IndomitableBroncoSoulInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForEndOfFrame;
		execInfo.KnuckleCombo.localPosition = execInfo.atkStatus.nowpos;
		execInfo.KnuckleCombo.SetActive(true);
		// The callback handles the effect, sound, knockback and damage for one punch.
		yield return execInfo.KnuckleCombo.script.PunchCombo(5, (hitPos)=>
        {
			_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, hitPos, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus, 0.5f, 0.5f);
			Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);
			execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
			execInfo.rcvBall.SetKnockBack();
			int damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage, true);
        });
	}

	/// <summary>
	/// Each of the two loop passes jumps to a fixed point at y 440, waits, then dives onto the
	/// receiver's head, hits and shakes it. The side alternates, so the passes go to x 300 and then
	/// x -300. After two flips rightAttack is true again, so the final jump goes back to x 300 and
	/// has no dive.
	/// </summary>
	private IEnumerator _IndomitableBroncoSoul_KingkongKneeDrop(IndomitableBroncoSoulInfo execInfo)
	{
		// 金剛膝打ち開始
		bool rightAttack = true;
		for (int i = 0; i < 2; i ++)
		{
			var atkStartPos = execInfo.atkStatus.nowpos2;
			float atkFlyX = rightAttack ? 300 : -300;
			var atkFlyPos = new Vector2(atkFlyX, 440);
			// The spin direction is the opposite of the jump side, so each jump tilts toward the
			// centre.
			int rotationDirection = rightAttack ? -1 : 1;
			RingCamera.ZoomInFree(atkFlyPos.x, atkFlyPos.y);
			yield return Fade.FloatFade((_t) =>
			{
				Vector3 nowpos = NikuEase.Lerp(atkStartPos, atkFlyPos, _t, NikuEase.EASING.QuadOut);
				execInfo.atkStatus.setNowPos(nowpos);
				float zRot = NikuEase.Lerp(0, SD_ROT_RETURNJUMP * rotationDirection, _t, NikuEase.EASING.QuadIn);
				execInfo.atkBall.SetOffsetRotZ(zRot);
				float hight = NikuEase.LerpWave(0, 100f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f);
				execInfo.atkBall.SetOffsetPos(Vector2.up * hight);
			}, 0.3f);

			yield return WaitForFixedSeconds(0.2f);

			// The target is the receiver's position raised by the attacker's size, so the knee
			// lands on top.
			var targetPos = execInfo.rcvStatus.nowpos2 + Vector2.up * execInfo.atkSize;
			RingCamera.ZoomOUT(0.2f);
			yield return Fade.FloatFade((_t) =>
			{
				Vector3 nowpos = NikuEase.Lerp(atkFlyPos, targetPos, _t, NikuEase.EASING.QuadIn);
				execInfo.atkStatus.setNowPos(nowpos);
				float zRot = NikuEase.Lerp(0, KUMO_ROT_DOWNPC * rotationDirection, _t, NikuEase.EASING.QuadOut);
				execInfo.atkBall.SetOffsetRotZ(zRot);
				float hight = NikuEase.LerpWave(0, 100f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f);
				execInfo.atkBall.SetOffsetPos(Vector2.up * hight);
			}, 0.2f);

			// The hit effect appears one rcvSize along x, with its side set by directionModifier.
			_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + Vector2.right * execInfo.rcvSize * execInfo.directionModifier, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus);
			Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
			int damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 2, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage, false);
			execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
			execInfo.rcvBall.SetKnockBack();
			G_BoundEffect.SetBoundEx(100, DEVIL_WAIT_TIME, false, 5);

			yield return Fade.FloatFade((_t) => 
			{
				float hit = NikuEase.LerpWave(0, 20f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 5f);
				execInfo.rcvBall.SetOffsetPos(Vector2.down * hit);
			}, 0.2f);

			rightAttack = !rightAttack;
		}
		
		var atkFinalStartPos = execInfo.atkStatus.nowpos2;
		float atkFinalJumpX = rightAttack ? 300 : -300;
		var atkFinalJumpPos = new Vector2(atkFinalJumpX, 440);
		int finalRotationDirection = rightAttack ? -1 : 1;
		RingCamera.ZoomInFree(atkFinalJumpPos.x, atkFinalJumpPos.y);
		yield return Fade.FloatFade((_t) =>
		{
			Vector3 nowpos = NikuEase.Lerp(atkFinalStartPos, atkFinalJumpPos, _t, NikuEase.EASING.QuadOut);
			execInfo.atkStatus.setNowPos(nowpos);
			float zRot = NikuEase.Lerp(0, SD_ROT_RETURNJUMP * finalRotationDirection, _t, NikuEase.EASING.QuadIn);
			execInfo.atkBall.SetOffsetRotZ(zRot);
			float hight = NikuEase.LerpWave(0, 100f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f);
			execInfo.atkBall.SetOffsetPos(Vector2.up * hight);
		}, 0.3f);
	}

	/// <summary>
	/// Sets SortFlag to the opposite of show, then waits one frame before toggling the arm effect.
	/// When shown, the left arm is given the higher render queue so it draws after the right arm,
	/// and the receiver is given a higher priority value than the attacker. Hiding does not restore
	/// these values.
	/// </summary>
	private IEnumerator _IndomitableSoul_ShowEffect(IndomitableBroncoSoulInfo execInfo, bool show)
	{
		SortFlag = !show;
		yield return YieldInstructionCache.WaitForEndOfFrame;
		execInfo.ArmEffect.SetActive(show);
		if (show)
		{
			execInfo.ArmEffect.script.LeftArmRenderQueue = 3700;
			execInfo.rcvBall.SetPriority(570);
			execInfo.atkBall.SetPriority(530);
			execInfo.ArmEffect.script.RightArmRenderQueue = 3600;
		}
	}
}
