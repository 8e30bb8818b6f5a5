/*
 * Plays the animation, hit and damage steps of two special skills on the battle screen. One skill
 * uses KinnikuFlashInfo: it tests a three-line beam band against the targets, and it moves a meat
 * effect and the attacker through walk, pick-up, celebration and exit sequences. The other skill,
 * RagingOx2, runs from PhaseSP_RagingOx2 as one coroutine chain through approach, positioning,
 * rope bounce, cut-in, two dive attacks and a final attack, then the damage tally and a return
 * jump, and it ends by setting the phase to TURNEND. Each step reads and writes one info object
 * that is passed along. Each Fade.FloatFade callback receives t and writes positions, rotations
 * and offsets.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using NORVIRIX;
using System.Linq;

public partial class SeqBattle : UIBase {
	//必殺スキル　キン肉スグル　ビーム
	private void _KinnikuFlash_Suguru_Beam_HitCheck(KinnikuFlashInfo execInfo, int _hitNumber) {
		// The aim angle is in degrees and is converted to radians, so (dx, dy) has length
		// AS_SHOT_RANGE along the aim. For example, an angle of 90 gives dx about 0 and dy equal
		// to AS_SHOT_RANGE.
		float angle = ArrowVector.GetAngleZ();
		float dx = (float)(SeqBattle.AS_SHOT_RANGE * Math.Cos(((angle) / 180d) * Math.PI));
		float dy = (float)(SeqBattle.AS_SHOT_RANGE * Math.Sin(((angle) / 180d) * Math.PI)); ;

		Vector2 _st = new Vector2(execInfo.atkPos.x, execInfo.atkPos.y);
		Vector2 _ed = new Vector2(dx + _st.x, dy + _st.y);
		Vector2 arrowParallelPos = _ArrowParallelPos(_st, _ed, SeqBattle.SD_ROT_ATACKJUMP4, SeqBattle.SD_ROT_ATACKJUMP4);

		// The offset from _ArrowParallelPos is added to the start point and subtracted from it to
		// get right and left start points. Each side segment reuses dx and dy, so all three lines
		// have the same length and direction.
		Vector2 _stR = _st + arrowParallelPos;
		Vector2 _stL = _st - arrowParallelPos;
		Vector2 _edR = new Vector2(dx + _stR.x, dy + _stR.y);
		Vector2 _edL = new Vector2(dx + _stL.x, dy + _stL.y);
		
		// Only the first 20 slots of G_Ring.ChrList are scanned. A slot is skipped unless it is a
		// target and lies inside the band formed by the three segments.
		for (int cChrNo = 0; cChrNo < 20; cChrNo++) {
			ChrStatus status = G_Ring.ChrList[cChrNo];
			if (!status.isTargetChr()) {
				continue;	//ターゲットのみヒット
			}
			if (!_checkTrumpAtackArea(cChrNo, _st, _ed, _stR, _edR, _stL, _edL)) {
				continue;	//トランプ攻撃範囲外
			}
			// The list keeps each character once, even when this check runs for several hit
			// numbers. _KinnikuFlash_CleanUp later walks this list to return survivors to their
			// wait pose.
			if (!execInfo.hitChrList.Contains(status)) {
				execInfo.hitChrList.Add(status);
			}

			//カードが飛んでくる音の再生
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1f);


			//ヒット判定
			Vector2 hitPos = status.nowpos2;
			// weakchk becomes true only when at least one weak point qualifies. weakPos starts at
			// the default weak hit position and is replaced by the qualifying weak point closest
			// to the beam start _st.
			bool weakchk = false;
			Vector2 weakPos  = status.GetWeakHitPos();
			float weakDist = float.MaxValue;

			// A weak point qualifies only when ChkHitWeak passes for this character and the beam
			// band covers that particular point.
			status.AllWeakHitPos.ForEach((Vector2 _wPos) => {
				//弱点に当っているか
				if (ChkHitWeak(cChrNo, execInfo.atkId, -1, true) && _checkTrumpBossHitWeak(_st, _ed, _stR, _edR, _stL, _edL, _wPos)) {
					weakchk = true;
					float d = (float)NikuMath.GetPoint2Dist(_st, _wPos);
					if (d < weakDist) {
						weakPos = _wPos;
						weakDist = d;
					}
				}
			});


			//ダメージ計算
			int dmg = GetSkillDamageWeakCheck(cChrNo, weakchk);
			//ダメージ消費演出
			_SetSkillHitEffect(execInfo.atkId, cChrNo, hitPos, 0.2f, true, weakchk, execInfo.atkStatus);

			// The damage pose and idle-off are set before damage is applied. For characters that
			// are still alive, cleanup sets the wait pose and idle back on.
			status.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
			status.chrBall.ChgChrIdleOFF();
			// The damage passes through ACTUAL_SP_UpdateDamageWithAddStatus with this hit number
			// as LAST. The int result is shown at the character and added to the skill's running
			// total.
			int outdmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(cChrNo, execInfo.atkId, dmg, _hitNumber, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			SetHitDmagePos(cChrNo, execInfo.atkId, outdmg);
			execInfo.totalDamage += outdmg;
		}
	}
	
	/// <summary>
	/// The meat effect walks forward atkSize units from the attacker's position, bobbing and
	/// rocking as it goes.
	/// </summary>
	private IEnumerator _KinnikuFlash_Meat_Appear(KinnikuFlashInfo execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// While walking, the effect is mirrored against DirectionModifier. The original facing is
		// set back after the walk.
		execInfo.meatEff.localScale = new Vector3(-1 * execInfo.DirectionModifier, 1.0f);
		execInfo.meatEff.SetActive(true);

		yield return YieldInstructionCache.WaitForFixedUpdate;
		var startPos = execInfo.atkPos;
		var endOffset = Vector3.right * execInfo.DirectionModifier * execInfo.atkSize;
		var endPos = startPos + endOffset;

		var dist = execInfo.atkSize;
		// Speed is 300 units per second and there is one bob per 50 units. For example, an atkSize
		// of 150 gives a 0.5 second walk with 3 bobs.
		float _time = dist / 300.0f;
		float _loops = dist / 50.0f;

		yield return NORVIRIX.Fade.FloatFade((t) => {
			var nowPos = NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.Linear);
			// The bob is a 5-unit vertical wave. The rocking uses PB_1ST_JUMP_HEIGHT times
			// DirectionModifier as its peak angle in degrees, with the same number of waves as the
			// bob.
			var bouncePos = NikuEase.LerpWave(Vector3.zero, Vector3.up * 5.0f, t, NikuEase.EASINGWAVE.QuadInOutWave, _loops);
			execInfo.meatEff.localPosition = nowPos;
			execInfo.meatEff.script.MeatPosition = bouncePos;

			var rotZ = NikuEase.LerpWave(0, execInfo.DirectionModifier * PB_1ST_JUMP_HEIGHT, t, NikuEase.EASINGWAVE.QuadInOutWave, _loops);
			execInfo.meatEff.script.MeatRotation = Quaternion.AngleAxis(rotZ, Vector3.forward);
		}, _time);

		execInfo.meatEff.localScale = new Vector3(execInfo.DirectionModifier, 1.0f);
		// A render queue of 4000 is set once the walk has finished.
		execInfo.meatEff.script.MeatRenderQueue = 4000;
	}

	/// <summary>
	/// The attacker tilts down about its foot point toward the meat, then tilts back while pulling
	/// the meat along. Both then hop together, and finally the meat hops back to where it started.
	/// </summary>
	private IEnumerator _KinnikuFlash_Suguru_Happy(KinnikuFlashInfo execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The tilt is 45 degrees, against the facing direction.
		var pickUpAngle = 45f * -execInfo.DirectionModifier;

		var savedPos = execInfo.atkPos;
		// The foot point is atkSize below atkPos, and the body is placed at foot plus up rotated
		// by the angle times atkSize. At angle 0 this gives atkPos again, so the tilt starts and
		// ends at the attacker's own spot.
		var footPos = execInfo.atkPos + Vector3.down * execInfo.atkSize;
		var meatStartPos = execInfo.meatEff.localPosition;
		var meatEndPos = execInfo.atkPos + Vector3.right * execInfo.DirectionModifier * execInfo.atkSize;

		yield return NORVIRIX.Fade.FloatFade((t) => {
			var currAngle = NikuEase.Lerp(0, pickUpAngle, t, NikuEase.EASING.Linear);
			execInfo.atkBall.SetOffsetRotZ(currAngle, false);

			var nowPos = footPos + Vector3.up.GetZRotated(currAngle) * execInfo.atkSize;
			execInfo.atkStatus.nowpos = nowPos;
			execInfo.atkBall.SetPos(nowPos);
		}, 0.25f);

		// The tilt goes back from pickUpAngle to 0 while the meat slides to atkSize ahead of the
		// attacker and turns to -60 times DirectionModifier degrees.
		yield return NORVIRIX.Fade.FloatFade((t) => {
			var currAngle = NikuEase.Lerp(pickUpAngle, 0, t, NikuEase.EASING.Linear);
			var currMeatRotZ = NikuEase.Lerp(0, -60 * execInfo.DirectionModifier, t, NikuEase.EASING.Linear);
			var currMeatPos = NikuEase.Lerp(meatStartPos, meatEndPos, t, NikuEase.EASING.Linear);

			execInfo.atkBall.SetOffsetRotZ(currAngle, false);

			var nowPos = footPos + Vector3.up.GetZRotated(currAngle) * execInfo.atkSize;
			execInfo.atkStatus.nowpos = nowPos;
			execInfo.atkBall.SetPos(nowPos);

			execInfo.meatEff.localPosition = currMeatPos;
			execInfo.meatEff.localRotation = Quaternion.AngleAxis(currMeatRotZ, Vector3.forward);
		}, 0.25f);

		// The saved position and zero rotation are restored exactly, so rounding in the fade
		// leaves no drift.
		execInfo.atkStatus.nowpos = savedPos;
		execInfo.atkBall.SetPos(savedPos);
		execInfo.atkBall.ClearOffsetRotZ();

		execInfo.meatEff.script.ShowHappySprite();
		StartCoroutine(execInfo.skillEff.script.PlayWaiWai());
	
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The looped sound starts alongside the hop and is given 3 and 1.2, which match the three
		// waves over 1.2 seconds below.
		StartCoroutine(_KinnikuFlash_LoopSE(SeId.SE_141, 3, 1.2f));
		execInfo.meatEff.script.ShadowDisp(false);
		var savedMeatPos = execInfo.meatEff.localPosition;
		// The attacker and the meat share one offset, hopping three times to a height of atkSize.
		// The meat keeps its saved position as the base.
		yield return NORVIRIX.Fade.FloatFade((t) => {
			var offset = NikuEase.LerpWave(Vector3.zero, Vector3.up * execInfo.atkSize, t, NikuEase.EASINGWAVE.QuadInOutWave, 3.0f);
			execInfo.atkBall.SetOffsetPos(offset);
			execInfo.meatEff.localPosition = savedMeatPos + offset;
		}, 1.2f);

		execInfo.skillEff.SetActive(false);
		execInfo.atkBall.SetBodyDispON();
		
		yield return this.WaitForFixedSeconds(0.3f);

		// The meat is mirrored again and hops once, 20 units high, from meatEndPos back to
		// meatStartPos while its rotation returns from -60 times DirectionModifier to 0. Its
		// shadow is shown again at the end.
		execInfo.meatEff.localScale = new Vector3(-1 * execInfo.DirectionModifier, 1.0f);
		yield return NORVIRIX.Fade.FloatFade((t) => {
			var ballRot = NikuEase.Lerp(-60f * execInfo.DirectionModifier, 0.0f, t, NikuEase.EASING.Linear);
			var curreMeatPos = NikuEase.Lerp(meatEndPos, meatStartPos, t, NikuEase.EASING.Linear);
			var offset = NikuEase.LerpWave(Vector3.zero, Vector3.up * 20.0f, t, NikuEase.EASINGWAVE.QuadInOutWave);

			execInfo.meatEff.localPosition = curreMeatPos + offset;
			execInfo.meatEff.localRotation = Quaternion.AngleAxis(ballRot, Vector3.forward);
		}, 0.3f);
		execInfo.meatEff.script.ShadowDisp(true);
	}

	/// <summary>
	/// The meat walks 450 units in the facing direction. That gives dist 450, so the walk lasts 1.5
	/// seconds with 9 bobs.
	/// </summary>
	private IEnumerator _KinnikuFlash_Meat_GetOutRing(KinnikuFlashInfo execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var startPos = execInfo.meatEff.localPosition;
		var endPos = startPos + Vector3.right * execInfo.DirectionModifier * 450.0f;
		var dist = Vector2.Distance(startPos, endPos);
		float _time = dist / 300.0f;
		float _loops = dist / 50.0f;
		var intLoop = Mathf.CeilToInt(_loops);
		execInfo.meatEff.localPosition = startPos;
		execInfo.meatEff.SetActive(true);
		execInfo.meatEff.script.ShowWalkingSprite();

		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return NORVIRIX.Fade.FloatFade((t) => {
			var nowPos = NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.Linear);
			var bouncePos = NikuEase.LerpWave(Vector3.zero, Vector3.up * 5.0f, t, NikuEase.EASINGWAVE.QuadInOutWave, _loops);
			execInfo.meatEff.localPosition = nowPos;
			execInfo.meatEff.script.MeatPosition = bouncePos;

			var rotZ = NikuEase.LerpWave(0, execInfo.DirectionModifier * PB_1ST_JUMP_HEIGHT, t, NikuEase.EASINGWAVE.QuadInOutWave, _loops);
			execInfo.meatEff.script.MeatRotation = Quaternion.AngleAxis(rotZ, Vector3.forward);
		}, _time);
		// The end state is set explicitly and the inner bob offset and rotation are reset, so no
		// part of a wave is left over.
		execInfo.meatEff.localPosition = endPos;
		execInfo.meatEff.script.MeatPosition = Vector3.zero;
		execInfo.meatEff.script.MeatRotation = Quaternion.identity;
	}

	/// <summary>
	/// The execution info is cleared first. Then only characters that are still alive, both hit
	/// targets and the attacker, get the wait pose and idle. The attacker's effects are turned back
	/// on with atkParam.
	/// </summary>
	private void _KinnikuFlash_CleanUp(KinnikuFlashInfo execInfo) {
		execInfo.CleanExecutionInfo();

		foreach (var status in execInfo.hitChrList) {
			if (status.isEnemyAlive) {
				status.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
				status.chrBall.ChgChrIdleON();
			}
		}
		if (execInfo.atkStatus.isEnemyAlive) {
			execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			execInfo.atkBall.SetOffsetRotZ(0);
			execInfo.atkBall.ChgChrIdleON();
			execInfo.atkStatus.ToggleAllEffects(true, execInfo.atkParam);
		}
	}

	/// <summary>
	/// The phase is set to skill-wait and the 1-vs-1 special mode is started before the coroutine
	/// runs. The coroutine sets TURNEND at its end.
	/// </summary>
	public void PhaseSP_RagingOx2() {
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
		StartCoroutine(_PhaseSP_RagingOx2());
	}

	private IEnumerator _PhaseSP_RagingOx2() {
		RagingOx2Info execInfo = new RagingOx2Info();
		execInfo.Initialize(G_SklUseID, G_SklHitID);
		// The weak-point check and skillDmg are computed once. Every hit below reuses skillDmg.
		execInfo.isWeakPoint = ChkHitWeak(execInfo.rcvId, execInfo.atkId, -1, true);
		execInfo.skillDmg = GetSkillDamageWeakCheck(execInfo.rcvId, execInfo.isWeakPoint);

		execInfo.atkBall.BackFireOFF();
		execInfo.rcvBall.StopDamagedAnim();

		// The approach point is half the two sizes combined behind the receiver. For example,
		// atkSize 100, rcvSize 60 and a direction of 1 put it 80 units to the left.
		var atkAproachPos = execInfo.rcvStatus.nowpos2 + Vector2.left * execInfo.directionModifier * (execInfo.atkSize + execInfo.rcvSize) / 2.0f;
		yield return NORVIRIX.Fade.FloatFade((t) => {
			var newPos = (Vector2)NikuEase.Lerp(execInfo.atkInitialPos, atkAproachPos, t, NikuEase.EASING.Linear);
			execInfo.atkStatus.setNowPos(newPos);
		}, 0.3f);

		_RagingOx2_Preparation(execInfo);
		yield return _RagingOx2_GetToPosition(execInfo);

		yield return _RagingOx2_RopeAnimation(execInfo);
		
		yield return this.WaitForFixedSeconds(0.2f);

		yield return StartToEndCutinCo();

		yield return this.WaitForFixedSeconds(0.2f);
		yield return _RagingOx2_Attack(execInfo);

		yield return _RagingOx2_FinalAttack(execInfo);

		// After the per-hit damage, this call with 0 damage and hit number 0 gives the value
		// stored as totalDamage. That value is passed to spMobAnaStart.
		execInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0);

		yield return spMobAnaStart(execInfo.totalDamage);

		// The attacker does a turning return jump from where it stands, and the coroutine waits
		// until the ball is ready before finishing. TURNEND is set only after _RagingOx2_Finish.
		execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkStatus.nowpos2, 200f, 2.5f, SD_ROT_RETURNJUMP, 1);
		yield return execInfo.atkBall.WaitForConfReady();

		_RagingOx2_Finish(execInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Both fighters' effects are hidden, and the rope effect is activated and initialised before
	/// anything pulls the rope.
	/// </summary>
	private void _RagingOx2_Preparation(RagingOx2Info execInfo) {
		execInfo.atkStatus.ToggleAllEffects(false, null);
		execInfo.rcvStatus.ToggleAllEffects(false, null);
		execInfo.rcvBall.ChgChrIdleOFF();

		execInfo.RopeEfc.SetActive(true);
		execInfo.RopeEfc.script.Init();
	}

	/// <summary>
	/// The attacker body and the animation effect are shown exclusively: showing the effect hides
	/// the body, and the reverse.
	/// </summary>
	private void _RagingOx2_ShowEffect(RagingOx2Info execInfo, bool showEffect) {
		if (showEffect) {
			execInfo.atkBall.SetBodyDispOFF();
		} else {
			execInfo.atkBall.SetBodyDispON();
		}
		execInfo.AnimationEfc.SetActive(showEffect);
	}

	private IEnumerator _RagingOx2_GetToPosition(RagingOx2Info execInfo) {
		// This start point matches the approach point used by the caller, so the move continues
		// without a jump.
		var atkStartPos = execInfo.rcvStatus.nowpos2 + Vector2.left * (execInfo.atkSize + execInfo.rcvSize) / 2.0f * execInfo.directionModifier;
		var rcvStartPos = execInfo.rcvStatus.nowpos2;

		// Both fighters end up touching at RING_CENTER_POS2, each half its own size away on
		// opposite sides.
		var atkMidPos = NIKU.RING_CENTER_POS2 + Vector2.left * execInfo.atkSize / 2.0f * execInfo.directionModifier;
		var rcvMidPos = NIKU.RING_CENTER_POS2 + Vector2.right * execInfo.rcvSize / 2.0f * execInfo.directionModifier;

		yield return NORVIRIX.Fade.FloatFade((t) => {
			var newPos = (Vector2)NikuEase.Lerp(atkStartPos, atkMidPos, t, NikuEase.EASING.Linear);
			execInfo.atkStatus.setNowPos(newPos);

			var rcvPos = (Vector2)NikuEase.Lerp(rcvStartPos, rcvMidPos, t, NikuEase.EASING.Linear);
			execInfo.rcvStatus.setNowPos(rcvPos);

			// Both fighters hop together in a wave up to 200 units while they slide to the centre.
			var height = NikuEase.LerpWave(0, 200.0f, t, NikuEase.EASINGWAVE.QuadOutInWave);
			execInfo.atkBall.SetOffsetPos(Vector2.up * height);
			execInfo.rcvBall.SetOffsetPos(Vector2.up * height);
		}, 0.3f);

		yield return this.WaitForFixedSeconds(0.2f);


		// This spin-hop is started but not awaited, so it runs during the DEVIL_WAIT_TIME wait and
		// the hit that follows.
		StartCoroutine(NORVIRIX.Fade.FloatFade((t) => {
			var height = NikuEase.LerpWave(0, 200.0f, t, NikuEase.EASINGWAVE.QuadOutInWave);
			execInfo.atkBall.SetOffsetPos(Vector2.up * height);

			var rotZ = NikuEase.Lerp(0, SD_ROT_RETURNJUMP, t, NikuEase.EASING.QuadInOut) * execInfo.directionModifier;
			execInfo.atkBall.SetOffsetRotZ(rotZ);
		}, 0.3f));

		yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);

		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + Vector2.right * execInfo.rcvSize * execInfo.directionModifier, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
		// Each hit in this skill uses skillDmg through BKUP_SP_UpdateDmage with arguments 3 and
		// LAST. The cast result is shown at the receiver.
		var damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		execInfo.rcvBall.ChgChrIdleOFF();
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage);

		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		execInfo.rcvBall.ChgChrIdleOFF();
		// The receiver is thrown to x = 300 times the direction, and the attacker jumps to the
		// mirrored x = -300, both at height 85. They land on opposite sides.
		var rcvEndPos = new Vector2(300 * execInfo.directionModifier, 85f);
		yield return NORVIRIX.Fade.FloatFade((t) => {
			var currRotZ = NikuEase.Lerp(0, -45, t, NikuEase.EASING.ExpoOut) * execInfo.directionModifier;
			execInfo.rcvBall.SetOffsetRotZ(currRotZ);

			var currPos = (Vector2)NikuEase.Lerp(rcvMidPos, rcvEndPos, t, NikuEase.EASING.QuadOut);
			execInfo.rcvStatus.setNowPos(currPos);
			execInfo.rcvBall.SetPos(currPos);
		}, 0.3f);

		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		execInfo.rcvBall.ChgChrIdleOFF();

		var atkEndPos = new Vector2(-300 * execInfo.directionModifier, 85f);
		execInfo.atkBall.SetCommonJumpTo(atkEndPos, 250, 3.0f);
		yield return execInfo.atkBall.WaitForConfReady();
	}

	private IEnumerator _RagingOx2_RopeAnimation(RagingOx2Info execInfo) {
		execInfo.RopeEfc.SetActive(true);
		// The ring's LT and RT ropes are hidden while the rope effect stands in for them.
		RingRope.Instance.SetRopeDisp(NIKU_ENUMS.NIKUDIR.LT, false);
		RingRope.Instance.SetRopeDisp(NIKU_ENUMS.NIKUDIR.RT, false);
		// The attacker and receiver always take opposite rope sides. With a direction of at least
		// 0 the attacker gets LB and the receiver LT; with a negative direction it is the reverse.
		var atkRopeSide = execInfo.directionModifier < 0 ? CommonRope.RopeSide.LT : CommonRope.RopeSide.LB;
		var rcvRopeSide = execInfo.directionModifier >= 0 ? CommonRope.RopeSide.LT : CommonRope.RopeSide.LB;

		var atkStartPos = execInfo.atkStatus.nowpos2;
		var rcvStartPos = execInfo.rcvStatus.nowpos2;
		var impactPos = (Vector2)NIKU.RING_CENTER_POS3;
		// Both fighters are pulled by BackIn easing to RING_CENTER_POS3, with the rope following
		// each one. The receiver's -45 tilt from the throw unwinds to 0.
		yield return NORVIRIX.Fade.FloatFade((t) => {
			var currAtkPos = (Vector2)NikuEase.Lerp(atkStartPos, impactPos, t, NikuEase.EASING.BackIn);
			execInfo.atkStatus.setNowPos(currAtkPos);
			execInfo.atkBall.SetPos(currAtkPos);
			execInfo.RopeEfc.script.PullRope(atkRopeSide, currAtkPos);

			var currRcvPos = (Vector2)NikuEase.Lerp(rcvStartPos, impactPos, t, NikuEase.EASING.BackIn);
			execInfo.rcvStatus.setNowPos(currRcvPos);
			execInfo.rcvBall.SetPos(currRcvPos);
			execInfo.RopeEfc.script.PullRope(rcvRopeSide, currRcvPos);

			var rcvRotZ = NikuEase.Lerp(-45, 0, t, NikuEase.EASING.ExpoIn) * execInfo.directionModifier;
			execInfo.rcvBall.SetOffsetRotZ(rcvRotZ);
		}, 0.3f);

		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + Vector2.right * execInfo.rcvSize * execInfo.directionModifier, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
		var damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage);

		// The head and feet points lie half the receiver's size above and below its centre. They
		// are rotated with the spin so the two rope ends track them.
		var headRelativePos = Vector2.up * execInfo.rcvSize / 2.0f;
		var feetRelativePos = Vector2.down * execInfo.rcvSize / 2.0f;

		_RagingOx2_ShowEffect(execInfo, true);

		// The attacker's jump to the upper corner runs at the same time as the spin below and is
		// waited on after the damage animation is hidden.
		execInfo.atkBall.SetCommonJumpTo(new Vector2((300 - execInfo.atkSize) * execInfo.directionModifier, 440 - execInfo.atkSize), 250.0f, 2.5f);
		yield return NORVIRIX.Fade.FloatFade((t) => {
			var offset = Vector2.up * NikuEase.LerpWave(0, 100, t, NikuEase.EASINGWAVE.CubicOutInWave);
			execInfo.rcvBall.SetOffsetPos(offset);

			// The receiver turns -450 degrees, one and a quarter turns, times the direction, while
			// it bobs up to 100 units.
			var rcvRotZ = NikuEase.Lerp(0, -450, t, NikuEase.EASING.Linear) * execInfo.directionModifier;
			execInfo.rcvBall.SetOffsetRotZ(rcvRotZ);

			execInfo.RopeEfc.script.PullRope(rcvRopeSide, impactPos + offset + Vector2Extensions.GetRotated(headRelativePos, rcvRotZ));
			execInfo.RopeEfc.script.PullRope(atkRopeSide, impactPos + offset + Vector2Extensions.GetRotated(feetRelativePos, rcvRotZ));
		}, 0.3f);
		execInfo.rcvLife.HideDamageAnime();
		yield return execInfo.atkBall.WaitForConfReady();

		// The camera zoom factor is 2 divided by chrScale, so the attacker appears at the same
		// size on screen whatever its scale.
		yield return RingCamera.Instance.zoomInChrCoroutine(execInfo.atkId, execInfo.atkId, 0.25f, 2.0f / execInfo.atkStatus.chrScale);

		yield return this.WaitForFixedSeconds(0.1f);
		yield return execInfo.AnimationEfc.script.ChuckleAnimation(7, 1f);

		yield return RingCamera.Instance.zoomOutCoroutine(0.25f);

		_RagingOx2_ShowEffect(execInfo, false);
	}

	private IEnumerator _RagingOx2_Attack(RagingOx2Info execInfo) {
		// Two dives alternate sides. With a direction of at least 0, the first flies to x 300 and
		// the second to -300.
		var leftAttack = execInfo.directionModifier >= 0;

		for (var i=0; i<2; i++) {
			var atkStartPos = execInfo.atkStatus.nowpos2;
			var atkFlyX = leftAttack ? 300 : -300;
			var atkFlyPos = new Vector2(atkFlyX, 440);

			var startAngle = execInfo.atkBall.GetOffsetRotZ();
			var rotationDirection = leftAttack ? -1 : 1;

			RingCamera.ZoomInFree(atkFlyPos.x, 440, 0.25f);
			yield return NORVIRIX.Fade.FloatFade((t) => {
				var currPos = (Vector2)NikuEase.Lerp(atkStartPos, atkFlyPos, t, NikuEase.EASING.QuadOut);
				execInfo.atkStatus.setNowPos(currPos);

				var rotZ = NikuEase.Lerp(0, SD_ROT_RETURNJUMP * rotationDirection, t, NikuEase.EASING.QuadIn);
				execInfo.atkBall.SetOffsetRotZ(rotZ);

				var height = NikuEase.LerpWave(0, 100f, t, NikuEase.EASINGWAVE.QuadOutInWave);
				execInfo.atkBall.SetOffsetPos(Vector2.up * height);
			}, 0.3f);

			yield return this.WaitForFixedSeconds(0.2f);

			// The dive ends atkSize above the receiver's centre.
			var targetPos = execInfo.rcvStatus.nowpos2 + Vector2.up * execInfo.atkSize;
			RingCamera.ZoomOUT(0.2f);

			yield return NORVIRIX.Fade.FloatFade((t) => {
				var currPos = (Vector2)NikuEase.Lerp(atkFlyPos, targetPos, t, NikuEase.EASING.QuadIn);
				execInfo.atkStatus.setNowPos(currPos);

				var rotZ = NikuEase.Lerp(0, KUMO_ROT_DOWNPC * rotationDirection, t, NikuEase.EASING.QuadOut);
				execInfo.atkBall.SetOffsetRotZ(rotZ);

				var height = NikuEase.LerpWave(0, 100f, t, NikuEase.EASINGWAVE.QuadOutInWave);
				execInfo.atkBall.SetOffsetPos(Vector2.up * height);
			}, 0.2f);

			_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + Vector2.right * execInfo.rcvSize * execInfo.directionModifier, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus);
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
			var damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage);

			// After the hit, a bound effect plays and the receiver is pressed down in five 20-unit
			// waves over 0.2 seconds.
			G_BoundEffect.SetBoundEx(100.0, DEVIL_WAIT_TIME, false, 5);
			yield return NORVIRIX.Fade.FloatFade((t) => {
				var height = NikuEase.LerpWave(0, 20, t, NikuEase.EASINGWAVE.QuadOutInWave, 5.0f);
				execInfo.rcvBall.SetOffsetPos(Vector2.down * height);
			}, 0.2f);

			leftAttack = !leftAttack;
		}
	}
}
