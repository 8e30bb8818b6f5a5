/*
 * Runs four ball-character combo attacks as Unity coroutines, and starts a fifth. Each public
 * SetCombo_ method creates a fresh execution-data object, sets the configuration status to
 * general-combo-wait and starts a driver coroutine. The driver waits one fixed update, prepares
 * state, runs the approach and hit steps, jumps home, clears combo status and finally reports
 * CONF_READY. Motion comes from timed float fades whose per-frame callbacks write position,
 * offset, scale and rotation, while SeqBattle runs hit checks and applies damage. The BigTuskUTurn
 * steps share one BigTuskUTurnInfo object, which carries the rope side and head-turn angles from
 * step to step.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// キャラクター (ボール)
/// </summary>
public partial class ChrBall : UIPartsBase {
	#region BigTuskUTurn
	/// <summary>
	/// Moves the ball over 0.28 s to a rope point on the side opposite its current x, level with
	/// the target. It records which side it chose in ropePosStartKind, which AttackWait and
	/// TurnAttack read later.
	/// </summary>
	private IEnumerator _BigTuskUTurn_ToRope(BigTuskUTurnInfo execInfo) {
		Vector3 atkPos = execInfo.myStatus.nowpos;
		// An attacker at x = 0 or to the left goes to the right rope. For example, from x = -50
		// the rope point is (300, TargetPos.y) and the side is Right. From x = 20 the rope point
		// is (-300, TargetPos.y) and the side is Left.
		if (execInfo.myStatus.nowpos.x <= 0f) {
			execInfo.onRopePos = new Vector3(300f, execInfo.TargetPos.y);
			execInfo.ropePosStartKind = BigTuskUTurnInfo.RopePosStartKind.Right;
		} else {
			execInfo.onRopePos = new Vector3(-300f, execInfo.TargetPos.y);
			execInfo.ropePosStartKind = BigTuskUTurnInfo.RopePosStartKind.Left;
		}
		Vector3 ropeToTarget = execInfo.TargetPos - execInfo.onRopePos;
		// Turns the ball to face along the line from the rope point to the target, adding 90° to
		// the vector angle. NikuMath.ModRotValF normalises the result before it is applied.
		execInfo.myBall.SetOffsetRotZ(NikuMath.ModRotValF(ropeToTarget.GetAngleZ() + 90f, 0), false);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float t) => {
			Vector3 pos = NORVIRIX.Fade.Lerp(atkPos, execInfo.onRopePos, t, NORVIRIX.Easing.QuadOut);
			execInfo.myStatus.setNowPos(pos, false);
			// The hit check runs on every fade frame, so anything the ball passes through on the
			// way to the rope can be struck.
			SeqBattle.Instance._BigTuskUTurn_HitCheck(execInfo.myChrId);
		}, 0.28f, false));
	}

	/// <summary>
	/// Winds the head around the body while the skill object is shown, then resets the head angle,
	/// body angle and offset. The sweep direction mirrors the rope side: from the right rope the
	/// head angle goes from 0 down to -2.25 × SPREAD_BULLET_ANGLE, and from the left rope it goes
	/// up by the same amount.
	/// </summary>
	private IEnumerator _BigTuskUTurn_AttackWait(BigTuskUTurnInfo execInfo) {
		execInfo.myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.myBall.ChgChrIdleOFF();
		float turnCountChr = 2.25f;
		execInfo.AngleStartHeadTurn = 0f;
		// The offset angle starts at 270°, so the head's circle of offset begins straight below or
		// above the centre, depending on NikuMath.GetAng2Vect's convention. It then turns by the
		// same amount as the head angle, which keeps the head and its orbit in step.
		execInfo.AngleStartHeadTurnOffset = 270f;
		if (execInfo.ropePosStartKind == BigTuskUTurnInfo.RopePosStartKind.Right) {
			execInfo.AngleEndHeadTurn = -SPREAD_BULLET_ANGLE * turnCountChr;
			execInfo.AngleEndHeadTurnOffset = execInfo.AngleStartHeadTurnOffset - SPREAD_BULLET_ANGLE * turnCountChr;
			execInfo.myBall.SetBodyOnlyAngle(AR_BULLET_ANGLE);
		} else {
			execInfo.AngleEndHeadTurn = SPREAD_BULLET_ANGLE * turnCountChr;
			execInfo.AngleEndHeadTurnOffset = execInfo.AngleStartHeadTurnOffset + SPREAD_BULLET_ANGLE * turnCountChr;
			execInfo.myBall.SetBodyOnlyAngle(-AR_BULLET_ANGLE);
		}
		execInfo.skillObject.SetActive(true);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122, 1f);
		// Tracks which SPREAD_BULLET_ANGLE step the head angle is in. Casting to int truncates
		// toward zero, so during a 2.25-step sweep the quotient runs 0, ±1, ±2. The sound
		// therefore plays once before the fade and once at each of the two whole-step crossings.
		int sePlayQuotient = 0;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float t) => {
			float headAngle = NikuEase.Lerp(execInfo.AngleStartHeadTurn, execInfo.AngleEndHeadTurn, t, NikuEase.EASING.Linear);
			float offsetAngle = NikuEase.Lerp(execInfo.AngleStartHeadTurnOffset, execInfo.AngleEndHeadTurnOffset, t, NikuEase.EASING.Linear);
			// The orbit radius is read again on every frame from sizeH, so a size change during
			// the wind-up is reflected at once.
			float radius = execInfo.myStatus.sizeH;
			Vector2 offset = NikuMath.GetAng2Vect(radius, offsetAngle);
			execInfo.myBall.SetOffsetPos(offset);
			execInfo.myBall.SetOffsetRotZ(headAngle, false);
			int quotient = (int)(headAngle / SPREAD_BULLET_ANGLE);
			if (sePlayQuotient != quotient) {
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122, 1f);
			}
			sePlayQuotient = quotient;
		}, AURA_BASE_TIME, false));
		execInfo.myBall.SetHeadOnlyAngle(0f);
		execInfo.myBall.SetBodyOnlyAngle(0f);
		execInfo.myBall.SetOffsetPos(Vector2.zero);
		execInfo.skillObject.SetActive(false);
	}

	/// <summary>
	/// Waits one fixed update, takes an idle aim marker for this character and places it on the
	/// ball. It then tweens the marker to TargetPos over 0.1 s. Removal is started without waiting,
	/// so this coroutine returns at once while the marker stays up for 0.2 s.
	/// </summary>
	private IEnumerator _BigTuskUTurn_MoveAim(BigTuskUTurnInfo execInfo) {
		yield return new WaitForFixedUpdate();
		TargetAim tmpTargetAim = TargetAimManager.GetIdleObj(execInfo.myChrId);
		tmpTargetAim.ManualActive();
		tmpTargetAim.transform.localPosition = G_Transform.localPosition;
		G_AimTransform = tmpTargetAim.transform;
		if (G_AimTransform != null) {
			Vector3 fromVec = G_Transform.localPosition;
			Vector3 toVec = execInfo.TargetPos;
			TweenPosition tmpTween = G_AimTransform.GetComponent<TweenPosition>();
			if (tmpTween != null) {
				// The tween endpoints drop z to 0 and keep only x and y from the ball and the
				// target.
				tmpTween.from = new Vector3(fromVec.x, fromVec.y, 0f);
				tmpTween.to = new Vector3(toVec.x, toVec.y, 0f);
				tmpTween.duration = 0.1f;
				tmpTween.ResetToBeginning();
				tmpTween.PlayForward();
			}
		}
		StartCoroutine(_BigTuskUTurn_RemoveAim(execInfo));
	}

	/// <summary>
	/// Hides the marker and clears G_AimTransform, so a later aim step starts from null. The null
	/// check makes a second call do nothing.
	/// </summary>
	private IEnumerator _BigTuskUTurn_RemoveAim(BigTuskUTurnInfo execInfo) {
		yield return this.WaitForFixedSeconds(0.2f);
		if (G_AimTransform != null) {
			G_AimTransform.gameObject.SetActive(false);
			G_AimTransform = null;
		}
	}

	/// <summary>
	/// Jumps back to initialPos and completes when the ball reports CONF_READY.
	/// </summary>
	private IEnumerator _BigTuskUTurn_Return(BigTuskUTurnInfo execInfo) {
		execInfo.myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		// The arc must clear the vertical gap plus PolaNailAttackRadius. For example, with
		// nowpos.y = 100 and initialPos.y = -40 the height is 140 + PolaNailAttackRadius.
		float jumpHeight = Math.Abs(execInfo.myStatus.nowpos.y - execInfo.initialPos.y) + PolaNailAttackRadius;
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);
		execInfo.myBall.SetCommonJumpTurnTo(execInfo.initialPos, jumpHeight, 3f, 0f, 2);
		yield return StartCoroutine(execInfo.myBall.WaitForConfReady());
	}

	/// <summary>
	/// Uses the same return jump as _BigTuskUTurn_Return, but with no sound and no pattern change.
	/// It runs one hit check after landing, at the home position.
	/// </summary>
	private IEnumerator _BigTuskUTurn_AttackJump(BigTuskUTurnInfo execInfo) {
		float jumpHeight = Math.Abs(execInfo.myStatus.nowpos.y - execInfo.initialPos.y) + PolaNailAttackRadius;
		execInfo.myBall.SetCommonJumpTurnTo(execInfo.initialPos, jumpHeight, 3f, 0f, 2);
		yield return StartCoroutine(execInfo.myBall.WaitForConfReady());
		SeqBattle.Instance._BigTuskUTurn_HitCheck(execInfo.myChrId);
	}

	/// <summary>
	/// Dashes at the target's height from the chosen rope to the opposite rope (x ±300) in 0.35 s
	/// with a SinOut ease. The ball is rotated ±90° to face its direction of travel. A hit check
	/// runs on every frame along the sweep.
	/// </summary>
	private IEnumerator _BigTuskUTurn_TurnAttack(BigTuskUTurnInfo execInfo) {
		Vector3 startPos;
		Vector3 targetPos;
		if (execInfo.ropePosStartKind == BigTuskUTurnInfo.RopePosStartKind.Right) {
			startPos = new Vector3(300f, execInfo.TargetPos.y);
			targetPos = new Vector3(-300f, execInfo.TargetPos.y);
			execInfo.myBall.SetOffsetRotZ(-90f, false);
		} else {
			startPos = new Vector3(-300f, execInfo.TargetPos.y);
			targetPos = new Vector3(300f, execInfo.TargetPos.y);
			execInfo.myBall.SetOffsetRotZ(90f, false);
		}
		execInfo.myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float t) => {
			Vector3 pos = NORVIRIX.Fade.Lerp(startPos, targetPos, t, NORVIRIX.Easing.SinOut);
			execInfo.myStatus.setNowPos(pos, false);
			SeqBattle.Instance._BigTuskUTurn_HitCheck(execInfo.myChrId);
		}, 0.35f, false));
	}

	/// <summary>
	/// Clears the combo frame and status before announcing CONF_READY, so anything that reacts to
	/// ready sees a reset character.
	/// </summary>
	private void _BigTuskUTurn_Finish(BigTuskUTurnInfo execInfo) {
		G_AtkComFrame = 0f;
		_BigTuskUTurn_CleanUp(execInfo);
		SetConf(CONF_STS.CONF_READY, false);
	}

	private void _BigTuskUTurn_CleanUp(BigTuskUTurnInfo execInfo) {
		_BigTuskUTurn_CleanUpSelf();
		execInfo.CleanExecutionData();
	}

	/// <summary>
	/// Returns the character to the waiting pattern, direction -90 and speed 0, and re-enables the
	/// idle animation. It also clears two status bits in SeqBattle.
	/// </summary>
	private void _BigTuskUTurn_CleanUpSelf() {
		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90d);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0d);
		SeqBattle.ClrComboUse(G_ObjIndex);
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, 0x800000ul);
		SeqBattle.ClrCharaStatus(G_ObjIndex, 0x20000ul);
	}
	#endregion

	#region RainOfChop
	/// <summary>
	/// Builds new data for each call, so repeated combos do not share state. The new data is not
	/// initialised until the coroutine's Preparation step runs one fixed update later.
	/// </summary>
	public void SetCombo_RainOfChop() {
		RainOfChopExecutionData execData = new RainOfChopExecutionData();
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
		StartCoroutine(_StartCombo_RainOfChop(execData));
	}

	private IEnumerator _StartCombo_RainOfChop(RainOfChopExecutionData execData) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_RainOfChop_Preparation(execData);
		yield return StartCoroutine(_RainOfChop_Animation(execData));
		// Hides the chop object on both branches. When no target was found it was never shown.
		execData.Chop.SetActive(false);
		// Jumps home with height 200 and the value 4, then waits for CONF_READY before Finish
		// runs.
		execData.myBall.SetCommonJumpTo(execData.initialPos, 200f, 4f);
		yield return StartCoroutine(execData.myBall.WaitForConfReady());
		_RainOfChop_Finish(execData);
	}

	/// <summary>
	/// Initialize must run first because every later step reads myStatus, myBall and initialPos
	/// from execData. The G_ counters are reset so the combo starts from index 1.
	/// </summary>
	private void _RainOfChop_Preparation(RainOfChopExecutionData execData) {
		execData.Initialize(G_ObjIndex);
		G_MoveWait = 0f;
		G_AtkComCnt = 0;
		G_AtkComFrame = 0f;
		G_AtkComIndex = 1;
	}

	private IEnumerator _RainOfChop_Animation(RainOfChopExecutionData execData) {
		// If no target is found, the result is negative. The ball then idles for AURA_BASE_TIME
		// and stops its back-fire effect instead of attacking.
		int nearestTarget = SeqBattle.GetShootAttackTarget(execData.myStatus.nowpos);
		if (nearestTarget >= 0) {
			execData.SetRcv(nearestTarget);
			yield return StartCoroutine(_RainOfChop_Approach(execData));
			execData.Chop.SetActive(true);
			// The chop animation runs for 1.2 s with the count 6. The callback applies damage
			// through SeqBattle each time the animation reports a hit.
			yield return execData.Chop.script.Anim(1.2f, 6, execData.myBall, execData.HorizontalModifier, () => {
				SeqBattle.Instance._RainOfChop_ApplyHit(execData.myStatus, execData.rcvStatus);
			});
		} else {
			yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
			execData.myBall.BackFireStop();
		}
	}

	private IEnumerator _RainOfChop_Approach(RainOfChopExecutionData execData) {
		ChrStatus atkStatus = execData.myStatus;
		ChrStatus rcvStatus = execData.rcvStatus;
		Vector2 atkStartPos = execData.myStatus.nowpos2;
		Vector2 rcvPos = execData.rcvStatus.nowpos2;
		// Stops beside the receiver on the side given by HorizontalModifier, with the centres
		// apart by the sum of both sizeH values. For example, with the receiver at (100, 0),
		// HorizontalModifier 1 and sizes 20 and 30, the end point is (50, 0).
		Vector2 atkEndPos = rcvPos + Vector2.left * execData.HorizontalModifier * (atkStatus.sizeH + rcvStatus.sizeH);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float t) => {
			Vector3 pos = NikuEase.Lerp((Vector3)atkStartPos, (Vector3)atkEndPos, t, NikuEase.EASING.QuadOut);
			atkStatus.setNowPos(pos, false);
		}, 0.5f, false));
	}

	private void _RainOfChop_Finish(RainOfChopExecutionData execData) {
		G_AtkComFrame = 0f;
		_RainOfChop_CleanUp(execData);
		SetConf(CONF_STS.CONF_READY, false);
	}

	/// <summary>
	/// Resets the character first, then clears the execution data.
	/// </summary>
	private void _RainOfChop_CleanUp(RainOfChopExecutionData execData) {
		_RainOfChop_CleanUpSelf();
		execData.CleanExecutionData();
	}

	private void _RainOfChop_CleanUpSelf() {
		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90d);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0d);
		// Unlike the BigTuskUTurn reset, this one also zeroes the offset rotation, undoing any
		// turn left by the chop animation.
		SetOffsetRotZ(0f, false);
		SeqBattle.ClrComboUse(G_ObjIndex);
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, 0x800000ul);
	}
	#endregion

	#region ScarfaceRevenge
	public void SetCombo_ScarfaceRevenge() {
		ScarfaceRevengeExecutionData execData = new ScarfaceRevengeExecutionData();
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
		StartCoroutine(_StartCombo_ScarfaceRevenge(execData));
	}

	private IEnumerator _StartCombo_ScarfaceRevenge(ScarfaceRevengeExecutionData execData) {
		yield return new WaitForFixedUpdate();
		_ScarfaceRevenge_Preparation(execData);
		yield return StartCoroutine(_ScarfaceRevenge_Animation(execData));
		_ScarfaceRevenge_Finish(execData);
	}

	private void _ScarfaceRevenge_Preparation(ScarfaceRevengeExecutionData execData) {
		execData.Initialize(G_ObjIndex);
		G_MoveWait = 0f;
		G_AtkComCnt = 0;
		G_AtkComFrame = 0f;
		G_AtkComIndex = 1;
	}

	/// <summary>
	/// Pauses 0.2 s, hops to the ring post and waits DH_SCA_1STDOWN. It then picks the nearest
	/// target and starts the aim marker without waiting for it, while the swallow-tail attack runs.
	/// </summary>
	private IEnumerator _ScarfaceRevenge_Animation(ScarfaceRevengeExecutionData execData) {
		yield return this.WaitForFixedSeconds(0.2f);
		yield return StartCoroutine(_ScarfaceRevenge_MoveToRingPost(execData));
		yield return this.WaitForFixedSeconds(DH_SCA_1STDOWN);
		int nearestTarget = SeqBattle.GetShootAttackTarget(execData.myStatus.nowpos);
		execData.SetTarget(nearestTarget);
		StartCoroutine(_ScarfaceRevenge_Aim(execData));
		yield return StartCoroutine(_ScarfaceRevenge_SwallowTail(execData, nearestTarget));
	}

	/// <summary>
	/// Reaches the ring post in two 0.3 s hops through the midpoint. Together they give a full
	/// flip: 0 to -180° × HorizontalModifier, then on to -360°. Hit checks run on every frame of
	/// both hops.
	/// </summary>
	private IEnumerator _ScarfaceRevenge_MoveToRingPost(ScarfaceRevengeExecutionData execData) {
		Vector3 startPos = execData.myStatus.nowpos;
		Vector3 midPos = (execData.RingPostPosition + startPos) / 2f;
		Vector3 endPos = execData.RingPostPosition;
		float sizeH = execData.myStatus.sizeH;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float t) => {
			Vector3 pos = NikuEase.Lerp(startPos, midPos, t, NikuEase.EASING.Linear);
			execData.myStatus.setNowPos(pos, false);
			float rot = NikuEase.Lerp(0f, execData.HorizontalModifier * -180f, t, NikuEase.EASING.Linear);
			execData.myBall.SetOffsetRotZ(rot, false);
			// The ease parameter 5t - 4 only enters the 0–1 range at t = 0.8, so the squash to 0.7
			// height is timed for the last fifth of the first hop.
			float scaleY = NikuEase.Lerp(1f, 0.7f, 5f * t - 4f, NikuEase.EASING.QuadOut);
			execData.myBall.SetBodyScale(new Vector2(1f, scaleY));
			// Shifts the body down by the height lost to the squash. For example, with scaleY 0.7
			// and sizeH 40 the shift is 12.
			Vector2 squashOffset = Vector2.down * (1f - scaleY) * sizeH;
			float height = NikuEase.LerpWave(0f, PolaNailAttackRadius, t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
			execData.myBall.SetOffsetPos(Vector2.up * height + squashOffset);
			SeqBattle.Instance._ScarfaceRevenge_HitCheck(execData.myStatus);
		}, 0.3f, false));
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float t) => {
			// Here t × 5 reaches 1 at t = 0.2, so the squash recovers during the first fifth of
			// the second hop. This hop's arc peaks at 300 instead of PolaNailAttackRadius.
			float scaleY = NikuEase.Lerp(0.7f, 1f, t * 5f, NikuEase.EASING.QuadIn);
			execData.myBall.SetBodyScale(new Vector2(1f, scaleY));
			Vector2 squashOffset = Vector2.down * (1f - scaleY) * sizeH;
			Vector3 pos = NikuEase.Lerp(midPos, endPos, t, NikuEase.EASING.Linear);
			float height = NikuEase.LerpWave(0f, 300f, t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
			execData.myStatus.setNowPos(pos, false);
			execData.myBall.SetOffsetPos(Vector2.up * height + squashOffset);
			float rot = NikuEase.Lerp(execData.HorizontalModifier * -180f, execData.HorizontalModifier * -360f, t, NikuEase.EASING.Linear);
			execData.myBall.SetOffsetRotZ(rot, false);
			SeqBattle.Instance._ScarfaceRevenge_HitCheck(execData.myStatus);
		}, 0.3f, false));
	}

	/// <summary>
	/// Places an idle marker on the ball and slides it over 0.5 s to the receiver, or to the ring
	/// centre when rcvId is -1. When there is a receiver, the marker then homes on its transform.
	/// The marker stays stored in execData.target so SwallowTail can stop it.
	/// </summary>
	private IEnumerator _ScarfaceRevenge_Aim(ScarfaceRevengeExecutionData execData) {
		Vector3 startPos = G_Transform.localPosition;
		execData.target = TargetAimManager.GetIdleObj(execData.myChrId);
		execData.target.transform.localPosition = startPos;
		execData.target.ManualActive();
		Vector3 endPos;
		if (execData.rcvId == -1) {
			endPos = NIKU.RING_CENTER_POS3;
		} else {
			endPos = execData.rcvStatus.nowpos;
		}
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float t) => {
			Vector3 pos = NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.QuadOut);
			execData.target.transform.localPosition = pos;
		}, 0.5f, false));
		if (execData.rcvId != -1) {
			execData.target.Homing(execData.rcvBall.G_Transform);
		}
	}

	/// <summary>
	/// Starts the flight to the receiver without waiting for it. The coroutine's own timing comes
	/// from the two 0.3 s shadow scale steps. The end point falls back to the ring centre when
	/// there is no target or the target is not alive.
	/// </summary>
	private IEnumerator _ScarfaceRevenge_SwallowTail(ScarfaceRevengeExecutionData execData, int rcvId) {
		Vector3 startPos = execData.myStatus.nowpos;
		Vector3 endPos = NIKU.RING_CENTER_POS3;
		if (rcvId >= 0 && execData.rcvStatus.isEnemyAlive) {
			endPos = execData.rcvStatus.nowpos;
		}
		StartCoroutine(NORVIRIX.Fade.FloatFade((float t) => {
			Vector3 pos = NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.QuadOut);
			float height = NikuEase.LerpWave(0f, NKB_OFS_JUMPY, t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
			execData.myStatus.setNowPos(pos, false);
			execData.myBall.SetOffsetPos(Vector2.up * height);
			// The CubicIn ease makes the tilt toward SPREAD_BULLET_ANGLE grow mostly near the end
			// of the flight.
			float rot = NikuEase.Lerp(0f, execData.HorizontalModifier * SPREAD_BULLET_ANGLE, t, NikuEase.EASING.CubicIn);
			execData.myBall.SetOffsetRotZ(rot, false);
		}, AURA_BASE_TIME, false));
		yield return execData.myBall.ShadowScaleOut(0.3f, 0.5f, 0.5f, 0.5f, NORVIRIX.Easing.Linear);
		yield return execData.myBall.ShadowScaleIn(0.3f, 0.5f, 0.5f, 0.5f, NORVIRIX.Easing.Linear);
		// Damage is applied only when a receiver was set, after the shadow has scaled back in.
		// When there is no target, the ball just lands at the ring centre.
		execData.target.Stop();
		if (execData.rcvId >= 0) {
			SeqBattle.Instance._ScarfaceRevenge_ApplyHit(execData.myStatus, execData.rcvStatus);
		}
		// The return flight of 0.4 s also runs without waiting. The coroutine ends after the two
		// 0.2 s shadow steps, so the return can still be moving when Finish runs.
		StartCoroutine(NORVIRIX.Fade.FloatFade((float t) => {
			Vector3 pos = NikuEase.Lerp(endPos, execData.initialPos, t, NikuEase.EASING.QuadOut);
			float height = NikuEase.LerpWave(0f, 300f, t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
			execData.myStatus.setNowPos(pos, false);
			execData.myBall.SetOffsetPos(Vector2.up * height);
		}, 0.4f, false));
		yield return execData.myBall.ShadowScaleOut(0.2f, 0.7f, 0.7f, 0.7f, NORVIRIX.Easing.Linear);
		yield return execData.myBall.ShadowScaleIn(0.2f, 0.7f, 0.7f, 0.7f, NORVIRIX.Easing.Linear);
	}

	private void _ScarfaceRevenge_Finish(ScarfaceRevengeExecutionData execData) {
		G_AtkComFrame = 0f;
		_ScarfaceRevenge_CleanUp(execData);
		SetConf(CONF_STS.CONF_READY, false);
	}

	private void _ScarfaceRevenge_CleanUp(ScarfaceRevengeExecutionData execData) {
		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90d);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0d);
		SetOffsetRotZ(0f, false);
		SeqBattle.ClrComboUse(G_ObjIndex);
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, 0x800000ul);
	}
	#endregion

	#region OverheadKick
	/// <summary>
	/// Follows the same start pattern as the other combos: fresh data, general-combo-wait, then the
	/// coroutine.
	/// </summary>
	public void SetCombo_OverheadKick() {
		OverheadKickExecutionData execData = new OverheadKickExecutionData();
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
		StartCoroutine(_StartCombo_OverheadKick(execData));
	}

	private IEnumerator _StartCombo_OverheadKick(OverheadKickExecutionData execData) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_OverheadKick_Preparation(execData);
		yield return StartCoroutine(_OverheadKick_Animation(execData));
		// A 0.2 s pause after the kick, before the jump home with the same height-200 jump as
		// RainOfChop.
		yield return this.WaitForFixedSeconds(0.2f);
		execData.myBall.SetCommonJumpTo(execData.initialPos, 200f, 4f);
		yield return StartCoroutine(execData.myBall.WaitForConfReady());
		_OverheadKick_Finish(execData);
	}

	private void _OverheadKick_Preparation(OverheadKickExecutionData execData) {
		execData.Initialize(G_ObjIndex);
		// Turns the idle animation off here, before the kick poses the head. CleanUpSelf turns it
		// back on.
		execData.myBall.ChgChrIdleOFF();
		G_MoveWait = 0f;
		G_AtkComCnt = 0;
		G_AtkComFrame = 0f;
		G_AtkComIndex = 1;
	}

	private IEnumerator _OverheadKick_Animation(OverheadKickExecutionData execData) {
		yield return this.WaitForFixedSeconds(0.1f);
		int nearestTarget = SeqBattle.GetShootAttackTarget(execData.myStatus.nowpos);
		if (nearestTarget >= 0) {
			execData.SetRcv(nearestTarget);
			yield return StartCoroutine(_OverheadKick_Approach(execData));
			yield return StartCoroutine(_OverheadKick_Kick(execData));
		} else {
			yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
			execData.myBall.BackFireStop();
		}
	}

	/// <summary>
	/// Hops over 0.3 s to a point above and beside the receiver, with an arc of
	/// PolaNailAttackRadius. For example, with the receiver at (0, 0), HorizontalModifier 1,
	/// receiver sizeH 30 and attacker sizeH 20, the end point is (-40, 10).
	/// </summary>
	private IEnumerator _OverheadKick_Approach(OverheadKickExecutionData execData) {
		ChrStatus atkStatus = execData.myStatus;
		ChrStatus rcvStatus = execData.rcvStatus;
		ChrBall atkBall = execData.myBall;
		Vector2 atkStartPos = execData.myStatus.nowpos2;
		Vector2 rcvPos = execData.rcvStatus.nowpos2;
		Vector2 atkEndPos = rcvPos + Vector2.left * execData.HorizontalModifier * (atkStatus.sizeH / 2f + rcvStatus.sizeH) + Vector2.up * (rcvStatus.sizeH - atkStatus.sizeH);
		float jumpHeight = PolaNailAttackRadius;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float t) => {
			Vector3 pos = NikuEase.Lerp((Vector3)atkStartPos, (Vector3)atkEndPos, t, NikuEase.EASING.Linear);
			atkStatus.setNowPos(pos, false);
			// Both the status position and the ball's own position are set on every frame, so the
			// view follows without waiting for a status sync.
			atkBall.SetPos(pos);
			float height = NikuEase.LerpWave(0f, jumpHeight, t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
			atkBall.SetOffsetPos(Vector2.up * height);
		}, 0.3f, false));
	}

	private IEnumerator _OverheadKick_Kick(OverheadKickExecutionData execData) {
		float rcvSize = execData.rcvStatus.sizeH;
		float mySize = execData.myStatus.sizeH;
		// The spin pivots on a point half the ball's size above its centre. At angle 0 the offset
		// is (0, r) + (0, -r) = 0, so the kick starts with no jump in offset.
		float spinRadius = mySize / 2f;
		Vector2 headCenterPoint = Vector2.up * spinRadius;
		float startAngle = 0f;
		float impactAngle = -225f * execData.HorizontalModifier;
		float endAngle = -360f * execData.HorizontalModifier;
		// Turns the impact angle into a head tilt past the half-turn. With impactAngle -225 and
		// HorizontalModifier 1, the tilt is (225 - 180) × 1 = 45.
		float headTiltAngle = (Mathf.Abs(impactAngle) - 180f) * execData.HorizontalModifier;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float t) => {
			// The position is recomputed on every frame from the receiver's current position, so
			// the kick stays anchored to the receiver if it moves.
			Vector2 pos = execData.rcvStatus.nowpos2 + Vector2.left * execData.HorizontalModifier * (mySize / 2f + rcvSize) + Vector2.up * (rcvSize - mySize);
			execData.myStatus.setNowPos(pos, false);
			execData.myBall.SetPos(pos);
			float angle = NikuEase.Lerp(startAngle, impactAngle, t, NikuEase.EASING.QuadIn);
			execData.myBall.SetOffsetRotZ(angle, false);
			Vector2 offset = headCenterPoint + (Vector2.down * spinRadius).GetRotated(angle);
			execData.myBall.SetOffsetPos(offset);
			float headAngle = NikuEase.Lerp(0f, headTiltAngle, t, NikuEase.EASING.QuadIn);
			execData.myBall.SetHeadOnlyAngle(headAngle);
		}, 0.2f, false));
		SeqBattle.Instance._OverheadKick_ApplyHit(execData.myStatus, execData.rcvStatus);
		// Saves the spin offset at impact. The shake is then added on top of it, from ±20 down to
		// ±10 over 0.3 s, and ends back on this offset.
		Vector2 neutralOffset = execData.myBall.GetOffsetPos();
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float t) => {
			float wave = NikuEase.LerpWave(-1f, 1f, t, NikuEase.EASING.QuadInOut, NikuEase.EASING.QuadInOut, 3f, 0.5f);
			float amplitude = NikuEase.Lerp(20f, 10f, t, NikuEase.EASING.QuadOut);
			Vector2 shake = Vector2.right * wave * amplitude;
			execData.myBall.SetOffsetPos(neutralOffset + shake);
		}, 0.3f, false));
		// Finishes the full turn to -360° × HorizontalModifier and eases the head tilt back to 0.
		// At -360° the rotated vector points down again, so the offset returns to zero.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float t) => {
			float angle = NikuEase.Lerp(impactAngle, endAngle, t, NikuEase.EASING.QuadOut);
			execData.myBall.SetOffsetRotZ(angle, false);
			Vector2 offset = headCenterPoint + (Vector2.down * spinRadius).GetRotated(angle);
			execData.myBall.SetOffsetPos(offset);
			float headAngle = NikuEase.Lerp(headTiltAngle, 0f, t, NikuEase.EASING.QuadOut);
			execData.myBall.SetHeadOnlyAngle(headAngle);
		}, 0.12f, false));
	}

	private void _OverheadKick_Finish(OverheadKickExecutionData execData) {
		G_AtkComFrame = 0f;
		_OverheadKick_CleanUp(execData);
		SetConf(CONF_STS.CONF_READY, false);
	}

	/// <summary>
	/// Only resets the character here; it does not clear execData.
	/// </summary>
	private void _OverheadKick_CleanUp(OverheadKickExecutionData execData) {
		_OverheadKick_CleanUpSelf();
	}

	private void _OverheadKick_CleanUpSelf() {
		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90d);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0d);
		SetOffsetRotZ(0f, false);
		SeqBattle.ClrComboUse(G_ObjIndex);
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, 0x800000ul);
	}
	#endregion

	#region KajibaElbowBarrage
	/// <summary>
	/// Starts the elbow-barrage combo in the same way as the others: new data, general-combo-wait
	/// status, then its driver coroutine.
	/// </summary>
	public void SetCombo_KajibaElbowBarrage() {
		KajibaElbowBarrageExecutionData execData = new KajibaElbowBarrageExecutionData();
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
		StartCoroutine(_StartCombo_KajibaElbowBarrage(execData));
	}
	#endregion
}
