/*
 * Plays a special-attack sequence in which the attacker pins the receiver against a ring corner
 * and slams it back and forth between two corners before the closing stages.
 * PhaseSP_CrowsBombsAway builds a CrowsBombsAwayHeadInfo from the current skill IDs and hands it
 * to the main coroutine. That coroutine runs each stage in turn and waits on it, so stages do not
 * overlap; only the feather particle coroutines run alongside. The info object is the shared
 * state. The corner index picked in _CrowsBombsAway_BringToCorner is read back by
 * _CrowsBombsAway_RepeatHitToCorner, and every corner hit reuses the weak-point flag and skill
 * damage computed once at the start.
 */
using System.Collections;

public partial class SeqBattle : UIBase
{
	public void PhaseSP_CrowsBombsAway()
	{
		CrowsBombsAwayHeadInfo execInfo = new CrowsBombsAwayHeadInfo();
		// The skill IDs are read here, at call time, and stored in the info object that every
		// stage shares.
		execInfo.Initialize(G_SklUseID, G_SklHitID);
		base.StartCoroutine(_PhaseSP_CrowsBombsAway(execInfo));
	}

	private IEnumerator _PhaseSP_CrowsBombsAway(CrowsBombsAwayHeadInfo execInfo)
	{
		// Weak-point status and per-hit damage are fixed once here; each later corner hit reuses
		// execInfo.skillDmg and isWeakPoint rather than recomputing them.
		execInfo.isWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
		execInfo.skillDmg = GetSkillDamageWeakCheck(G_SklHitID, execInfo.isWeakPoint);
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_CrowsBombsAway_Preparation(execInfo);
		yield return this.WaitForFixedSeconds(0.3f);

		yield return StartCoroutine(_CrowsBombsAway_BringToCorner(execInfo));

		yield return StartCoroutine(_CrowsBombsAway_RepeatHitToCorner(execInfo));

		yield return StartCoroutine(_CrowsBombsAway_swing(execInfo));

		execInfo.rcvLife.HideDamageAnime();

		yield return StartCoroutine(_CrowsBombsAway_Flying(execInfo));

		yield return StartCoroutine(StartToEndCutinCo());

		yield return StartCoroutine(_CrowsBombsAway_FinalBlow(execInfo));

		execInfo.rcvLife.HideDamageAnime();

		// Called with zero damage and a zero count after all hits; its result, cast to int, is
		// what spMobAnaStart receives, while the popup at the receiver is set with 0.
		int totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, true);

		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 150f, 3f, 0f, 1);

		yield return StartCoroutine(spMobAnaStart(totalDamage));

		// Cleanup waits until spMobAnaStart has finished, and the phase moves to TURNEND only
		// after that, so the turn does not advance mid-animation.
		_CrowsBombsAway_Cleanup(execInfo);

		SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
	}

	private void _CrowsBombsAway_Preparation(CrowsBombsAwayHeadInfo execInfo)
	{
		// エフェクト系はリセットしておく
		execInfo.atkBall.BackFireOFF();
		execInfo.atkBall.ChgChrIdleOFF();
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
		execInfo.rcvBall.StopDamagedAnim();
		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvLife.HideDamageAnime();
		execInfo.Zanzou.SetActive(true);
		execInfo.Zanzou.script.Play();
		_DispSpChrEffectJump(false, new int[] { execInfo.atkId });
		_DispSpChrEffectJump(false, new int[] { execInfo.rcvId });
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
		CommonDropOtherToFilterBack(execInfo, new System.Collections.Generic.List<ChrStatus>() { execInfo.atkStatus, execInfo.rcvStatus });
	}

	private IEnumerator _CrowsBombsAway_BringToCorner(CrowsBombsAwayHeadInfo execInfo)
	{
		// The chosen index is kept in execInfo.LastChoosenCorner because
		// _CrowsBombsAway_RepeatHitToCorner reads Corner and CornerB at that same index.
		execInfo.LastChoosenCorner = _CrowsBombsAway_getCorner(execInfo);
		UnityEngine.Vector2 Corner = execInfo.Corner[execInfo.LastChoosenCorner];
		UnityEngine.Vector2 dirToRing = NIKU.RING_CENTER_POS2 - Corner;

		// The attacker stops 50 units short of the corner on the line toward the ring center,
		// ending just in front of the receiver pinned there.
		UnityEngine.Vector2 atkTarget = Corner + (dirToRing.normalized * 50);

		float atkXSize = execInfo.atkBall.GetBodySize().x;
		float atkYSize = execInfo.atkBall.GetBodySize().y;
		UnityEngine.Vector2 dirToCorner = Corner - NIKU.RING_CENTER_POS2;
		// The receiver is first placed a quarter of the attacker's body height from the attacker
		// toward the corner; a body height of 200 puts it 50 units from the attacker's current
		// position.
		UnityEngine.Vector2 rcvBallNewPos = (UnityEngine.Vector2)execInfo.atkBall.GetPos() + (dirToCorner.normalized * atkYSize * 0.25f);
		// The angle from the grab spot to the corner, minus 90, orients the receiver along its
		// path; the attacker later takes this angle minus 180, the opposite way.
		float zRotTarget = (Corner - rcvBallNewPos).GetAngleZ() - 90;

		// First 0.2 s fade: only the receiver moves, linearly, from rcvInitialPos into the grab
		// spot while turning from 0 to zRotTarget.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			delegate (float _t)
			{
				float rot = NikuEase.Lerp(0f, zRotTarget, _t, NikuEase.EASING.Linear);
				UnityEngine.Vector3 rcvPos = NikuEase.Lerp(execInfo.rcvInitialPos, (UnityEngine.Vector3)rcvBallNewPos, _t, NikuEase.EASING.Linear);
				execInfo.rcvStatus.setNowPos(rcvPos);
				execInfo.rcvBall.SetPos(rcvPos);
				execInfo.rcvBall.SetOffsetRotZ(rot);
			},
		0.2f));

		yield return this.WaitForFixedSeconds(0.2f);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		execInfo.atkBall.SetOffsetRotZ(zRotTarget - 180);
		// Second fade: both slide together with QuadIn easing, slow then fast, the attacker from
		// atkInitialPos to atkTarget and the receiver from the grab spot into the corner.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			delegate (float _t)
			{
				UnityEngine.Vector3 atkPos = NikuEase.Lerp(execInfo.atkInitialPos, (UnityEngine.Vector3)atkTarget, _t, NikuEase.EASING.QuadIn);
				UnityEngine.Vector2 rcvPos = NikuEase.Lerp(rcvBallNewPos, Corner, _t, NikuEase.EASING.QuadIn);
				execInfo.atkStatus.setNowPos(atkPos);
				execInfo.atkBall.SetPos(atkPos);
				execInfo.rcvStatus.setNowPos(rcvPos);
				execInfo.rcvBall.SetPos(rcvPos);
			},
		0.2f));
		HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.COMBO1, true, 0f);

		SoundManagerUI.Instance.PlaySE(SeId.SE_29);
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		_SetSkillHitEffect(
			execInfo.atkId,
			execInfo.rcvId,
			execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(),
			0.01f,
			false,
			execInfo.isWeakPoint,
			execInfo.rcvStatus,
			1.0f,
			1.0f,
			true
		);
		G_BoundEffect.SetBoundEx(45.0, 0.1f, false, 15, false);
		// The first impact records skillDmg with a hit count of 2, the same call each repeated
		// corner hit makes; the result is what the popup shows.
		int damage = (int)BKUP_SP_UpdateDmage(
			execInfo.rcvId,
			execInfo.atkId,
			execInfo.skillDmg,
			2,
			NIKU_ENUMS.HIT_COUNT_TYPE.LAST
		);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage, false, false, true);
		execInfo.rcvLife.ShowDamageAnime();
		yield return this.WaitForFixedSeconds(0.3f);
		execInfo.rcvLife.HideDamageAnime();
	}

	private IEnumerator _CrowsBombsAway_RepeatHitToCorner(CrowsBombsAwayHeadInfo execInfo)
	{
		// Both corners use the index chosen when bringing the receiver in, so the bounces stay on
		// one pair of corners.
		UnityEngine.Vector2 Corner = execInfo.Corner[execInfo.LastChoosenCorner];
		UnityEngine.Vector2 CornerB = execInfo.CornerB[execInfo.LastChoosenCorner];

		float atkXSize = execInfo.atkBall.GetBodySize().x;
		float atkYSize = execInfo.atkBall.GetBodySize().y;

		UnityEngine.Vector2 dirToRing = NIKU.RING_CENTER_POS2 - Corner;
		UnityEngine.Vector2 dirToRingB = NIKU.RING_CENTER_POS2 - CornerB;

		UnityEngine.Vector2 atkTarget = Corner + (dirToRing.normalized * 50);
		UnityEngine.Vector2 atkBackTarget = CornerB + (dirToRingB.normalized * 50);
		UnityEngine.Vector2 rcvBackTarget = atkBackTarget - (dirToRing.normalized * (atkYSize * 0.25f));

		// Six smacks alternate CornerB and Corner, starting from the receiver resting at Corner;
		// move time shrinks from 0.2 to 0.1 s and the pause after each hit from 0.3 to 0.12 s
		// before a closing 0.35 s hold, so the bounces speed up.
		yield return StartCoroutine(_CrowsBombsAway_SmackToCorner(execInfo, CornerB, 0.2f, 0.3f));
		// Feather particle coroutines are started without yield, so they play alongside the next
		// smack instead of delaying it.
		StartCoroutine(_CrowsBombsAway_playFeatherParticle(execInfo, 0.9f, 2, 3));
		StartCoroutine(_CrowsBombsAway_playFeatherParticle(execInfo, 0.13f, 2, 3));
		StartCoroutine(_CrowsBombsAway_playFeatherParticle(execInfo, 0.1f, 2, 3));

		yield return StartCoroutine(_CrowsBombsAway_SmackToCorner(execInfo, Corner, 0.175f, 0.2f));
		StartCoroutine(_CrowsBombsAway_playFeatherParticle(execInfo, 0.1f, 2, 3));
		StartCoroutine(_CrowsBombsAway_playFeatherParticle(execInfo, 0.07f, 2, 3));
		StartCoroutine(_CrowsBombsAway_playFeatherParticle(execInfo, DEVIL_WAIT_TIME, 2, 3));
		StartCoroutine(_CrowsBombsAway_playFeatherParticle(execInfo, 0.03f, 2, 3));

		yield return StartCoroutine(_CrowsBombsAway_SmackToCorner(execInfo, CornerB, 0.15f, 0.15f));
		StartCoroutine(_CrowsBombsAway_playFeatherParticle(execInfo, 0.1f, 2, 3));
		StartCoroutine(_CrowsBombsAway_playFeatherParticle(execInfo, 0.075f, 2, 3));
		StartCoroutine(_CrowsBombsAway_playFeatherParticle(execInfo, DEVIL_WAIT_TIME, 2, 3));
		StartCoroutine(_CrowsBombsAway_playFeatherParticle(execInfo, 0.04f, 2, 3));
		StartCoroutine(_CrowsBombsAway_playFeatherParticle(execInfo, 0.03f, 2, 3));

		yield return StartCoroutine(_CrowsBombsAway_SmackToCorner(execInfo, Corner, 0.125f, 0.14f));
		StartCoroutine(_CrowsBombsAway_playFeatherParticle(execInfo, 0.1f, 1, 2));
		// One more particle burst is started per 0.01 step of delay up to the bound.
		for (float delay = 0.01f; delay <= 0.07f; delay += 0.01f)
		{
			StartCoroutine(_CrowsBombsAway_playFeatherParticle(execInfo, delay, 1, 2));
		}

		yield return StartCoroutine(_CrowsBombsAway_SmackToCorner(execInfo, CornerB, 0.12f, 0.12f));
		for (float delay = 0.01f; delay <= 0.08f; delay += 0.01f)
		{
			StartCoroutine(_CrowsBombsAway_playFeatherParticle(execInfo, delay, 1, 2));
		}

		yield return StartCoroutine(_CrowsBombsAway_SmackToCorner(execInfo, Corner, 0.1f, 0.35f));

		yield return this.WaitForFixedSeconds(0.5f);
	}

	/// <summary>
	/// speed is the move fade's length in seconds, so smaller is faster; delay is the pause after
	/// impact before the damage animation is hidden. With speed 0.2 and delay 0.3 the waits add up
	/// to 0.5 s.
	/// </summary>
	private IEnumerator _CrowsBombsAway_SmackToCorner(CrowsBombsAwayHeadInfo execInfo, UnityEngine.Vector2 target, float speed, float delay)
	{
		float atkXSize = execInfo.atkBall.GetBodySize().x;
		float atkYSize = execInfo.atkBall.GetBodySize().y;

		// Start positions are read from the balls at call time, so each smack continues from where
		// the previous one left both characters.
		UnityEngine.Vector2 atkStartPos = execInfo.atkBall.GetPos();
		UnityEngine.Vector2 rcvStartPos = execInfo.rcvBall.GetPos();

		// Both characters are turned before moving, the receiver toward the target and the
		// attacker the opposite way, so nothing rotates during the fade.
		float zRotTarget = (target - rcvStartPos).GetAngleZ() - 90;
		execInfo.rcvBall.SetOffsetRotZ(zRotTarget);
		execInfo.atkBall.SetOffsetRotZ(zRotTarget - 180);

		UnityEngine.Vector2 dirToRing = (NIKU.RING_CENTER_POS2 - target).normalized;
		UnityEngine.Vector2 atkTarget = target + (dirToRing.normalized * 50);

		// Hiding the previous hit's damage animation first keeps it from lingering into this move.
		execInfo.rcvLife.HideDamageAnime();

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			delegate (float _t)
			{
				UnityEngine.Vector2 atkPos = NikuEase.Lerp(atkStartPos, atkTarget, _t, NikuEase.EASING.QuadIn);
				UnityEngine.Vector2 rcvPos = NikuEase.Lerp(rcvStartPos, target, _t, NikuEase.EASING.QuadIn);
				execInfo.atkStatus.setNowPos(atkPos);
				execInfo.atkBall.SetPos(atkPos);
				execInfo.rcvStatus.setNowPos(rcvPos);
				execInfo.rcvBall.SetPos(rcvPos);
			},
		speed));
		HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.COMBO1, true, 0f);

		SoundManagerUI.Instance.PlaySE(SeId.SE_29);
		G_BoundEffect.SetBoundEx(45.0, 0.1f, false, 15, false);
		_SetSkillHitEffect(
			execInfo.atkId,
			execInfo.rcvId,
			execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(),
			0.01f,
			false,
			execInfo.isWeakPoint,
			execInfo.rcvStatus,
			1.0f,
			1.0f,
			true
		);

		// Every smack records the same skillDmg with hit count 2, so damage per hit stays the same
		// as the bounces speed up.
		int damage = (int)BKUP_SP_UpdateDmage(
			execInfo.rcvId,
			execInfo.atkId,
			execInfo.skillDmg,
			2,
			NIKU_ENUMS.HIT_COUNT_TYPE.LAST
		);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage, false, false, true);
		execInfo.rcvLife.ShowDamageAnime();
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

		yield return this.WaitForFixedSeconds(delay);
		execInfo.rcvLife.HideDamageAnime();
	}
}
