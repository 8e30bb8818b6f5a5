/*
 * Runs three special-move battle sequences. The first is the area damage for a kick skill, which
 * hits every targetable character within a radius that depends on skill rank. The second is the
 * whole Judgement Penalty move, and the third is the Turtle Kill Shell move. The two public phase
 * entries each start a coroutine that builds one info object from G_SklUseID and G_SklHitID, then
 * awaits staged coroutines in order and hands that same object to each stage. That shared object
 * carries spawned effects, saved positions and precomputed damage between stages. Each sequence
 * passes its summed damage to spMobAnaStart and ends by setting the phase to TURNEND.
 */
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio;
using UnityEngine;

public partial class SeqBattle : UIBase {
	// *****************************	変数 衝撃波	***************************** //
	// *****************************	変数 テキサスコンドル蹴り	***************************** //

	private int TexasCondorKickDamage(TexasCondorKickInfo _sklInfo) {
		// totalDamage accumulates over every character hit, while damage only holds the latest
		// hit's value for its hit number.
		int totalDamage = 0;
		int damage = 0;

		SetupShockWaveEffect(_sklInfo);
		_StartSkillOnomatopoeia(G_SklUseID, 30f, 50f, false);
		SoundManagerUI.Instance.PlaySE(SeId.SE_28);

		// The default radius of 70 is used when the skill rank has no entry in _circlea_hit_area.
		float rad = 70f;
		if (_circlea_hit_area.ContainsKey(_sklInfo.skillRank)) rad = _circlea_hit_area[_sklInfo.skillRank];

		var atkPosX = _sklInfo.atkPos.x;
		var atkPosY = _sklInfo.atkPos.y;

		// Scans the fixed slots 0 to 19 of G_Ring.ChrList, skipping any slot that isTargetChr
		// rejects.
		for (int chrID = 0; chrID < 20; chrID++) {
			ChrStatus status = G_Ring.ChrList[chrID];
			if (!isTargetChr(chrID)) continue;

			var pos = status.nowpos;
			// The hit radius grows with the target's size, e.g. rad 70 and sizeH 20 give 70 + 20 *
			// 1.5 = 100 units from the attack position.
			var hitRadius = rad + status.sizeH * 1.5f;
			if (!NikuMath.ChkHitPosition(atkPosX, atkPosY, status.nowpos.x, status.nowpos.y, hitRadius)) continue;

			// The primary target rcvId takes the base damage through the three-argument overload,
			// and every other character in range goes through the overload with the extra argument
			// 3.
			int dmage = (int)GetSkillDmage(chrID);
			_SetSkillHitEffect(_sklInfo.atkId, chrID, (Vector2)pos, 0.25f, false, false, _sklInfo.atkStatus);

			G_ChrBall[chrID].SetKnockBack();
			if (chrID == _sklInfo.rcvId) {
				damage = (int)ACTUAL_SP_UpdateDmage(chrID, _sklInfo.atkId, dmage);
			} else {
				damage = (int)ACTUAL_SP_UpdateDmage(chrID, _sklInfo.atkId, dmage, 3);
			}
			SetHitDmagePos(chrID, _sklInfo.atkId, damage);
			totalDamage += damage;
		}

		return totalDamage;
	}

	private void SetupShockWaveEffect(TexasCondorKickInfo _sklInfo) {
		// エフェクト
		GameObject tmpEffectObj = ParticleEffect.Instance.SetEffect(_sklInfo.rcvPos.x, _sklInfo.rcvPos.y, _sklInfo.rcvBall.BallWidget, ParticleEffect.EFCNO.CNT);
		// SetEffect may return null, in which case no scale is applied and nothing is scheduled
		// for destruction; otherwise the effect is removed after 4 seconds.
		if (tmpEffectObj != null) {
			// AreaScale is indexed by the same skill rank that selects the hit radius.
			tmpEffectObj.transform.localScale = TexasCondorKickConst.AreaScale[_sklInfo.skillRank];
			tmpEffectObj.SetActive(true);
			Destroy(tmpEffectObj, 4f);
		}
	}

	//ジャッジメントペナルティ	↓	***************************************************

	public void PhaseSP_JudgementPenalty() {	//	phase_sp_judgementpenalty
		StartCoroutine(JudgementPenaltyMain());
	}

	IEnumerator JudgementPenaltyMain() {
		// Half a second passes before the info object is built and the camera zooms.
		yield return this.WaitForFixedSeconds(1 / 2f);	//	WAIT

		var sklInfo = new JudgementPenaltyInfo(G_SklUseID, G_SklHitID);
		RingCamera.ZoomINCHR(sklInfo.rcvId, sklInfo.atkId, 0.3f, null);
		JudgementPenaltySetup(sklInfo);

		yield return this.WaitForFixedSeconds(0.3f);	//	WAIT

		// Each stage is awaited, so they run strictly one after another and each sees the
		// positions left by the previous one.
		yield return StartCoroutine(JudgementPenaltyMoveBack(sklInfo));
		yield return StartCoroutine(JudgementPenaltyJump(sklInfo));
		yield return StartCoroutine(JudgementPenaltyJumpIn(sklInfo));
		yield return StartCoroutine(JudgementPenaltyFallOut(sklInfo));
		yield return StartCoroutine(JudgementPenaltyHit1st(sklInfo));
		// Damage is applied between the two hit stages, so the death or stun outcome is already
		// set before the second impact plays.
		var alldmg = JudgementPenaltyDamage(sklInfo);
		yield return StartCoroutine(JudgementPenaltyHit2nd(sklInfo));
		// Landing is started without being awaited so it runs alongside the one-second wait and
		// spMobAnaStart; the later yield on coStatus makes sure it has finished before Exit.
		var coStatus = StartCoroutine(JudgementPenaltyLanding(sklInfo));
		yield return this.WaitForFixedSeconds(1 / 1f);	//	WAIT
		yield return StartCoroutine(spMobAnaStart(alldmg));
		yield return coStatus;

		yield return StartCoroutine(JudgementPenaltyExit(sklInfo));
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	private void JudgementPenaltySetup(JudgementPenaltyInfo _sklInfo) {
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);

		// firstDamage is read before this skill applies any damage; JudgementPenaltyDamage
		// subtracts it from the applied amount before showing the number.
		_sklInfo.firstDamage = _sklInfo.rcvStatus.getSklDmage();
		// The weakness result is computed once: it sets hitDamage here and is reused for the hit
		// effect in Hit1st.
		_sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId);
		_sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);

		// 攻撃者の背景エフェクト
		GameObject tmpBGEffect = GetSkillEffect();
		if (tmpBGEffect != null) {
			// The background effect is created hidden under R3500 on the attacker's layer. JumpIn
			// activates it, FallOut reverts and hides it, and Exit destroys it.
			if ((_sklInfo.bgEffectObj = Instantiate(tmpBGEffect, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) != null) {
				NGUITools.SetLayer(_sklInfo.bgEffectObj, _sklInfo.atkBall.gameObject.layer);
				_sklInfo.bgEffectObj.transform.SetParent(G_Transform.Find("LayerMove/LayerTOP/R3500"));
				_sklInfo.bgEffectObj.transform.Identify();
				_sklInfo.bgEffectScript = _sklInfo.bgEffectObj.GetComponent<CommonBGChange>();
				_sklInfo.bgEffectObj.SetActive(false);
			}
		}

		// ヒット用の光演出
		var hitEffectPrefab = _GetSpOtherEffectPrefab("Particle", "1");
		if (hitEffectPrefab != null) {
			_sklInfo.hitEffectObj = ParticleEffect.Instance.SetOhertEffect(hitEffectPrefab);
			if (_sklInfo.hitEffectObj != null) {
				_sklInfo.hitEffectObj.transform.SetParent(_sklInfo.rcvBall.transform);
				_sklInfo.hitEffectObj.transform.localPosition = Vector3.zero;
				_sklInfo.hitEffectObj.SetActive(false);
			}
		}

		// ジャンプ技演出
		_DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
		if (ChkMyClientEnemy(_sklInfo.atkId)) G_ChrLife[_sklInfo.atkId].SetGuageDispOFF();
		if (ChkMyClientEnemy(_sklInfo.rcvId)) G_ChrLife[_sklInfo.rcvId].SetGuageDispOFF();
		_sklInfo.atkBall.ChgChrIdleOFF();
		_sklInfo.rcvBall.ChgChrIdleOFF();
	}

	private IEnumerator JudgementPenaltyExit(JudgementPenaltyInfo _sklInfo) {
		// Both effect references are cleared after Destroy so later null checks see them as gone.
		if (_sklInfo.bgEffectObj != null) {
			Destroy(_sklInfo.bgEffectObj);
			_sklInfo.bgEffectObj = null;
		}
		_sklInfo.bgEffectScript = null;

		if (_sklInfo.hitEffectObj != null) {
			Destroy(_sklInfo.hitEffectObj);
			_sklInfo.hitEffectObj = null;
		}

		_DispSpChrEffectJump(true, _sklInfo.atkId);

		// Only a surviving receiver is put back to the wait pose and jump-turned; the coroutine
		// waits until that ball reports ready.
		if (isChrAlive(_sklInfo.rcvId)) {
			SetCharaPat(_sklInfo.rcvId, NIKU_ENUMS.DISPPAT.WAIT);
			_sklInfo.rcvBall.SetCommonJumpTurn(_sklInfo.rcvStatus.nowpos2, _sklInfo.rcvStatus.nowpos2, 80f, 5f, 90f, 0f, 0);
			yield return StartCoroutine(_sklInfo.rcvBall.WaitForConfReady());
			_DispSpChrEffectJump(true, _sklInfo.rcvId);
		}

		_sklInfo.atkBall.ChgChrIdleON();
		_sklInfo.rcvBall.ChgChrIdleON();

		// The camera zooms back out, and half a second passes before the caller sets TURNEND.
		RingCamera.ZoomOUT(1 / 4f);
		yield return this.WaitForFixedSeconds(1 / 2f);	//	WAIT
	}

	private IEnumerator JudgementPenaltyMoveBack(JudgementPenaltyInfo _sklInfo) {
		var atkPos = (Vector2)_sklInfo.atkStatus.nowpos;
		var rcvPos = (Vector2)_sklInfo.rcvStatus.nowpos;
		// The attacker swings around the receiver from its current angle to 90 degrees while its
		// distance shrinks from rotLen to standWidth.
		float rotLen = (rcvPos - atkPos).magnitude;
		float startAng = (float)NikuMath.GetPoint2Ang(rcvPos, atkPos);

		// Duration scales with the angular gap, 0.1 * |90 - startAng| / 180, floored at 1/2/25 =
		// 0.02 s; e.g. startAng 0 gives 0.05 s. It uses the angle before the adjustment on the
		// next line.
		float moveTime = Mathf.Max(0.1f * Mathf.Abs(90 - startAng) / 180f, 1f / 2 / 25);
		if (startAng < KMO_TURN_ROT) startAng += SD_ROT_RETURNJUMP;

		// STS_GOD set here stays on through the jump and is cleared at the start of FallOut.
		_sklInfo.atkStatus.setStatusFlag(NIKU_ENUMS.CHR_STS_FLAG.STS_GOD);
		if (ChkMyClientEnemy(_sklInfo.atkId)) _sklInfo.atkStatus.chrLife.SetGuageDispOFF();
		if (ChkMyClientEnemy(_sklInfo.rcvId)) _sklInfo.rcvStatus.chrLife.SetGuageDispOFF();
		_sklInfo.rcvStatus.chrLife.HideDamageAnime();

		// Each frame places the attacker at rcvPos plus a vector of the interpolated length and
		// angle.
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			var ang = Fade.Lerp(startAng, 90f, _t);
			var rot = Fade.Lerp(rotLen, _sklInfo.standWidth, _t);
			var vec = NikuMath.GetAng2Vect(rot, ang);
			_sklInfo.atkStatus.setNowPos(rcvPos + vec);
		}, moveTime));
	}

	private IEnumerator JudgementPenaltyJump(JudgementPenaltyInfo _sklInfo) {
		yield return this.WaitForFixedSeconds(1f / 5f);	//	WAIT

		// 前進アニメ
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			// The receiver is spun 0 to 180 degrees over 0.15 s before switching to the damage
			// pose; LandingRcv later rotates it on from 180.
			_sklInfo.rcvBall.SetOffsetRotZ(Fade.Lerp(0f, 180f, _t));
		}, 0.15f));
		SetCharaPat(_sklInfo.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);

		var atkPos = _sklInfo.atkStatus.nowpos;
		var rcvPos = _sklInfo.rcvStatus.nowpos;
		// Offsets are applied to positions captured before the tween, so frames replace rather
		// than accumulate the wave.
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			var jumpUp = Vector3.up * NikuMath.LerpWave(0f, 16f, _t);
			_sklInfo.atkStatus.setNowPos(atkPos - jumpUp);
			_sklInfo.rcvStatus.setNowPos(rcvPos - jumpUp);
		}, 0.13f));

		SoundManagerUI.Instance.PlaySE(SeId.SE_58);
		// The shadow shrink is not awaited; it lasts 3/8 s, the same as the rise to 1000 below.
		StartCoroutine(_sklInfo.atkBall.ShadowScaleOut(3 / 8f, 0, 0, 0, Easing.Linear));
		StartCoroutine(_sklInfo.rcvBall.ShadowScaleOut(3 / 8f, 0, 0, 0, Easing.Linear));

		yield return StartCoroutine(Fade.FloatFade((_t) => {
			var jumpUp = Vector3.up * Fade.Lerp(0f, 1000f, _t);
			_sklInfo.atkBall.SetOffsetPos(jumpUp);
			_sklInfo.rcvBall.SetOffsetPos(jumpUp);
		}, 3 / 8f));
	}

	private IEnumerator JudgementPenaltyJumpIn(JudgementPenaltyInfo _sklInfo) {
		// The background swap needs both the object and its CommonBGChange script; ChangeBG is
		// awaited before the characters are moved.
		if (_sklInfo.bgEffectObj != null && _sklInfo.bgEffectScript != null) {
			_sklInfo.bgEffectObj.SetActive(true);
			_sklInfo.bgEffectObj.transform.localPosition = new Vector3(RingCamera.Instance.G_ScrValue.x, RingCamera.Instance.G_ScrValue.y, _sklInfo.bgEffectObj.transform.localPosition.z);
			yield return _sklInfo.bgEffectScript.ChangeBG();
		}

		// The receiver's ring position is saved so FallOut can return both characters there.
		_sklInfo.rcvSavePos = _sklInfo.rcvStatus.nowpos;

		// The pair are placed relative to the current screen scroll, with the attacker standWidth
		// above the receiver, and both start drawn 700 below before rising to offset 0.
		var outPos = JudgementPenaltyConst.CenterOffset + RingCamera.Instance.G_ScrValue;
		_sklInfo.rcvStatus.setNowPos(outPos);
		_sklInfo.rcvBall.SetPos(outPos);
		_sklInfo.rcvBall.SetOffsetPos(Vector2.up * -700f);

		outPos += Vector3.up * _sklInfo.standWidth;
		_sklInfo.atkStatus.setNowPos(outPos);
		_sklInfo.atkBall.SetPos(outPos);
		_sklInfo.atkBall.SetOffsetPos(Vector2.up * -700f);

		// One fixed update passes between repositioning and the rise tween.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return StartCoroutine(Fade.FloatFade((_t) => {
			var jumpUp = Vector3.up * Fade.Lerp(-700f, 0f, _t, Easing.QuadOut);
			_sklInfo.atkBall.SetOffsetPos(jumpUp);
			_sklInfo.rcvBall.SetOffsetPos(jumpUp);
		}, 2 / 5f));
	}

	private IEnumerator JudgementPenaltyFallOut(JudgementPenaltyInfo _sklInfo) {
		yield return this.WaitForFixedSeconds(0.3f);	//	WAIT

		// 攻撃演出
		_sklInfo.atkStatus.clrStatusFlag(NIKU_ENUMS.CHR_STS_FLAG.STS_GOD);
		SoundManagerUI.Instance.PlaySE(SeId.SE_25);
		SetCharaPat(_sklInfo.atkId, NIKU_ENUMS.DISPPAT.ATACK);
		_sklInfo.atkBall.SetCharaVibe(1.0f);

		yield return this.WaitForFixedSeconds(0.3f);	//	WAIT
		_sklInfo.atkBall.ClrCharaVibe();

		yield return this.WaitForFixedSeconds(1 / 5f);	//	WAIT

		// Both drop 750 below over 0.3 s, easing in.
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			var jumpUp = Vector3.up * Fade.Lerp(0f, -750f, _t, Easing.QuadIn);
			_sklInfo.atkBall.SetOffsetPos(jumpUp);
			_sklInfo.rcvBall.SetOffsetPos(jumpUp);
		}, 3 / 10f));

		// 背景戻し
		if (_sklInfo.bgEffectObj != null && _sklInfo.bgEffectScript != null) {
			yield return _sklInfo.bgEffectScript.RevertBG();
			_sklInfo.bgEffectObj.SetActive(false);
		}

		// Once the background is reverted, both return to the saved receiver position and are
		// drawn 750 above it, with the attacker a further standWidth higher. The cut-in plays, and
		// then they fall onto the ring.
		_sklInfo.atkBall.SetPos(_sklInfo.rcvSavePos);
		_sklInfo.rcvBall.SetPos(_sklInfo.rcvSavePos);
		_sklInfo.atkStatus.setNowPos(_sklInfo.rcvSavePos);
		_sklInfo.rcvStatus.setNowPos(_sklInfo.rcvSavePos);
		_sklInfo.atkBall.SetOffsetPos(Vector2.up * (750f + _sklInfo.standWidth));
		_sklInfo.rcvBall.SetOffsetPos(Vector2.up * 750f);

		yield return StartCoroutine(StartToEndCutinCo());

		StartCoroutine(_sklInfo.atkBall.ShadowScaleIn(3 / 10f, 0, 0, 0, Easing.Linear));
		StartCoroutine(_sklInfo.rcvBall.ShadowScaleIn(3 / 10f, 0, 0, 0, Easing.Linear));
		// This fall lasts 3/10 s, matching the shadow scale-in started above, and ends with the
		// attacker standWidth above the receiver.
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			_sklInfo.atkBall.SetOffsetPos(Vector3.up * (Fade.Lerp((750f + _sklInfo.standWidth), _sklInfo.standWidth, _t)));
			_sklInfo.rcvBall.SetOffsetPos(Vector3.up * (Fade.Lerp(750f, 0, _t)));
		}, 3 / 10f));

		// Gauges hidden for ChkMyClientEnemy characters in Setup and MoveBack are shown again, and
		// the receiver's damage animation is restored.
		if (ChkMyClientEnemy(_sklInfo.atkId)) _sklInfo.atkStatus.chrLife.SetGuageDispON();
		if (ChkMyClientEnemy(_sklInfo.rcvId)) _sklInfo.rcvStatus.chrLife.SetGuageDispON();
		_sklInfo.rcvStatus.chrLife.ShowDamageAnime();
	}

	private IEnumerator JudgementPenaltyHit1st(JudgementPenaltyInfo _sklInfo) {
		// The first impact adds screen bounce, a weakness-aware hit effect and a crack gimmick at
		// the receiver lasting 5.
		G_BoundEffect.SetBoundEx(50f, 0.3f);
		_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos2, 1 / 4f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);
		GimicManager.Instance.SetGimicPrefab(_sklInfo.rcvStatus.nowpos.x, _sklInfo.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_28);

		_StartSkillOnomatopoeia(_sklInfo.rcvId, 30f, 50f, false);
		yield return this.WaitForFixedSeconds(1);	//	WAIT
	}

	private IEnumerator JudgementPenaltyHit2nd(JudgementPenaltyInfo _sklInfo) {
		G_BoundEffect.SetBoundEx(80f, 0.5f, true, 15);
		if(_sklInfo.hitEffectObj != null) _sklInfo.hitEffectObj.SetActive(true);
		SoundManagerUI.Instance.PlaySE(SeId.SE_28);

		_sklInfo.atkBall.SetCharaVibe(1.0f);

		yield return this.WaitForFixedSeconds(0.3f);

		_sklInfo.atkBall.ClrCharaVibe();
	}

	/// <summary>
	/// The attacker always lands; the receiver's roll only runs if it is alive.
	/// WaitForCoroutineGroup returns once every started routine has ended.
	/// </summary>
	private IEnumerator JudgementPenaltyLanding(JudgementPenaltyInfo _sklInfo) {
		List<Coroutine> crList = new List<Coroutine>();

		crList.Add(StartCoroutine(JudgementPenaltyLandingAtk(_sklInfo)));
		if (isChrAlive(_sklInfo.rcvId)) crList.Add(StartCoroutine(JudgementPenaltyLandingRcv(_sklInfo)));

		yield return this.WaitForCoroutineGroup(crList);
	}

	private IEnumerator JudgementPenaltyLandingAtk(JudgementPenaltyInfo _sklInfo) {
		yield return this.WaitForFixedSeconds(MIXER_SCA_UP_MOVE);

		var startPos = _sklInfo.atkStatus.nowpos;
		// The attacker ends beside the receiver, offset by both sizes toward the side it came
		// from, e.g. sizes 20 + 25 and startPos.x 10 put it at rcv.x - 45.
		float offsetLen = _sklInfo.atkStatus.sizeH + _sklInfo.rcvStatus.sizeH;
		var endPos = _sklInfo.rcvStatus.nowpos + (Vector3.right * ((startPos.x > 0) ? -offsetLen : offsetLen));
		float startAngle = (startPos.x > 0) ? -180f : 180f;
		float endAngle = (startPos.x > 0) ? SD_ROT_RETURNJUMP : KUMO_ROT_DOWNPC;

		SetCharaPat(_sklInfo.atkId, NIKU_ENUMS.DISPPAT.WAIT);

		List<Coroutine> crList = new List<Coroutine>();

		// The 12/30 s slide and rotation run together with a hop of 4/30 s up to twice standWidth
		// and 8/30 s back to 0, so both finish together.
		crList.Add(StartCoroutine(Fade.FloatFade((_t) => {
			_sklInfo.atkStatus.setNowPos(Fade.Lerp(startPos, endPos, _t));
			_sklInfo.atkBall.SetOffsetRotZ(Fade.Lerp(startAngle, endAngle, _t));
		}, 12 / 30f)));

		yield return StartCoroutine(Fade.FloatFade((_t) => {
			_sklInfo.atkBall.SetOffsetPos(Vector2.up * Fade.Lerp(_sklInfo.standWidth, _sklInfo.standWidth * 2, _t, Easing.QuadOut));
		}, 4 / 30f));

		crList.Add(StartCoroutine(Fade.FloatFade((_t) => {
			_sklInfo.atkBall.SetOffsetPos(Vector2.up * Fade.Lerp(_sklInfo.standWidth * 2, 0, _t, Easing.SinOut));
		}, 8 / 30f)));

		yield return this.WaitForCoroutineGroup(crList);
	}

	private IEnumerator JudgementPenaltyLandingRcv(JudgementPenaltyInfo _sklInfo) {
		yield return this.WaitForFixedSeconds(1.85f);

		// The receiver finishes at 90 or 270 degrees depending on which side of x = 0 it lies.
		var endAngle = (_sklInfo.rcvStatus.nowpos.x > 0) ? 90f : 270f;
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			_sklInfo.rcvBall.SetOffsetRotZ(Fade.Lerp(180f, endAngle, _t));
		}, 7.5f / 30));

		yield return this.WaitForFixedSeconds(0.5f);
	}

	/// <summary>
	/// Applies the hitDamage fixed during setup. A receiver that isDownDead reports is flagged
	/// DOWNDEAD; otherwise it gets a stun icon with value 3.
	/// </summary>
	private int JudgementPenaltyDamage(JudgementPenaltyInfo _sklInfo) {
		var damage = (int)ACTUAL_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage);

		if (isDownDead(_sklInfo.rcvId)) {
			_sklInfo.rcvStatus.setStatusFlag(ChrStatus.CHR_USESTS_DOWNDEAD);
		} else {
			_sklInfo.rcvBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN, 3);
		}

		SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, damage - _sklInfo.firstDamage);

		return damage;
	}

	//ジャッジメントペナルティ	↑	***************************************************

	//	***************************	カメ殺し	***************************	
	public void PhaseTurtleKillShellStart() {
		StartCoroutine(_PhaseSP_TurtleKillShellStart());
	}
	IEnumerator _PhaseSP_TurtleKillShellStart() {
		var execInfo = new TurtleKillShellInfo();
		// Initialize takes the current user and hit IDs, and the resulting object is shared by
		// every Turtle Kill Shell stage.
		execInfo.Initialize(G_SklUseID, G_SklHitID);

		_TurtleKillShell_Init(execInfo);

		RingCamera.ZoomInFree(execInfo.rcvInitialPos.x, execInfo.rcvInitialPos.y, 1 / 4f);

		yield return StartCoroutine(_TurtleShellKill_Approach(execInfo));
		yield return StartCoroutine(_TurtleKillShell_Jump(execInfo));
		yield return StartCoroutine(StartToEndCutinCo());
		yield return StartCoroutine(_TurtleKillShell_Drop(execInfo));

		var totalDamage = 0;
		// Every id in HitTargets other than rcvId has its damage applied with base 0; the receiver
		// is handled separately after the finisher.
		execInfo.HitTargets.ForEach((targetID) => {
			if (targetID != execInfo.rcvId) {
				totalDamage += (int) ACTUAL_SP_UpdateDmage(targetID, execInfo.atkId, 0, 0);
				SetHitDmagePos(targetID, execInfo.atkId, 0);
			}
		});
		// The shell steps through frames 2 and 3, 0.1 s apart, before the somersault.
		execInfo.TurtleShell.SetFrame(2);

		yield return this.WaitForFixedSeconds(1f/10f);
		execInfo.TurtleShell.SetFrame(3);
		yield return this.WaitForFixedSeconds(1f/10f);

		yield return StartCoroutine(_TurtleKillShell_Sommersault(execInfo));
		yield return this.WaitForFixedSeconds(2f/10f);

		yield return StartCoroutine(_TurtleKillShell_Finisher(execInfo));
		totalDamage += (int)ACTUAL_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, 0, 0);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0);

		yield return StartCoroutine(spMobAnaStart(totalDamage));

		_TurtleKillShell_Cleanup(execInfo);

		yield return YieldInstructionCache.WaitForFixedUpdate;

		SetPhaseSts(PHASE_STS.TURNEND);
	}
	void _TurtleKillShell_Init (TurtleKillShellInfo execInfo) {
		// Stealth is set before anything else, so it applies even when the early returns below
		// skip the rest.
		execInfo.atkStatus.setStatusFlag(NIKU_ENUMS.CHR_STS_FLAG.STS_STEALTH);

		var tmpEffect = GetSkillEffect();
		// Without a skill effect, or if instantiation fails, the remaining setup (backfire stop,
		// idle and gauge off, shockwave) does not run.
		if (tmpEffect == null) return;
		if ((execInfo.TurtleShellObject = Instantiate(tmpEffect, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null) return;
		NGUITools.SetLayer(execInfo.TurtleShellObject, execInfo.atkBall.gameObject.layer);
		execInfo.TurtleShellObject.transform.SetParent(execInfo.atkBall.G_TransChrBase);
		execInfo.TurtleShellObject.transform.Identify();
		execInfo.TurtleShellObject.SetActive(false);
		execInfo.TurtleShell = execInfo.TurtleShellObject.GetComponent<WaniKameObject>();

		execInfo.atkBall.BackFireStop();
		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvLife.SetGuageDispOFF();
		_DispSpChrEffectJump(false, execInfo.atkId, execInfo.rcvId);

		GameObject shockwavePrefab = Instance._GetSpCommonEffectPrefab("Shockwave_White");
		if (shockwavePrefab == null) return;
		execInfo.shockwaveObject = GameObject.Instantiate(shockwavePrefab);
		if (execInfo.shockwaveObject == null) return;
		NGUITools.SetLayer(execInfo.shockwaveObject, execInfo.atkBall.gameObject.layer);
		execInfo.shockwaveObject.transform.SetParent(ParticleEffect.Instance.gameObject.transform);
		execInfo.shockwaveObject.transform.Identify();
		var shockwaveComponent = execInfo.shockwaveObject.GetComponent<Common_Shockwave>();
		if (shockwaveComponent != null) {
			// The shockwave radius is skillScale * 70, e.g. a scale of 1.5 gives 105.
			shockwaveComponent.SetRadius(execInfo.skillScale * 70f);
		}
		execInfo.shockwaveObject.SetActive(false);
	}

	/// <summary>
	/// Shows the shell at frame 1 in place of the attacker's sprite; HideSkillEffect reverses the
	/// swap.
	/// </summary>
	void _TurtleKillShell_ShowSkillEffect (TurtleKillShellInfo execInfo) {
		execInfo.TurtleShellObject.SetActive(true);
		execInfo.TurtleShell.SetFrame(1);
		execInfo.atkBall.SetCharaDispOFF();
	}

	void _TurtleKillShell_HideSkillEffect (TurtleKillShellInfo execInfo) {
		execInfo.TurtleShellObject.SetActive(false);
		execInfo.atkBall.SetCharaDispON();
	}

	IEnumerator _TurtleShellKill_Approach (TurtleKillShellInfo execInfo) {
		var atkStatus = execInfo.atkStatus;
		var rcvStatus = execInfo.rcvStatus;

		// The attacker stays on the line from the receiver toward its own position, closing from
		// the sum of both sizes to 70% of it over 0.1 s (45 to 31.5), and keeps its own z.
		double tmpdir = NikuMath.GetPoint2Ang(rcvStatus.nowpos2, atkStatus.nowpos2);
		var enpos = rcvStatus.nowpos;		// 敵の座標
		var mypos = atkStatus.nowpos;		// 攻撃者の座標

		RingCamera.ZoomInFree(enpos.x, enpos.y, 1 / 4f);

		yield return StartCoroutine(Fade.FloatFade((_t) => {
			var celLen = Fade.Lerp((atkStatus.sizeH + rcvStatus.sizeH), (atkStatus.sizeH + rcvStatus.sizeH) * 0.7f, _t);
			var vec = NikuMath.GetAng2Vect(celLen, tmpdir);
			atkStatus.setNowPos(new Vector3(enpos.x + vec.x, enpos.y + vec.y, mypos.z));
		}, 0.1f));

		yield return this.WaitForFixedSeconds(0.4f);
	}
}
