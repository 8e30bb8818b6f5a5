/*
 * Runs coroutine-driven animation and damage sequences for several special skills in the battle
 * scene. Each skill start builds a per-use info object from G_SklUseID (the last skill also uses
 * G_SklHitID), creates its effect objects, calls StartSP and sets the phase to SKLEXECWAIT. It
 * then runs a coroutine that plays the motions, applies damage, passes the accumulated totalDamage
 * to spMobAnaStart, cleans up and sets the phase to TURNEND. Tweened motions are Fade.FloatFade
 * callbacks that receive a progress value _t, and multiplying by DirectionMod mirrors angles and
 * horizontal offsets for the attacker's facing side.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NORVIRIX;
using Beltelio;
using UnityEngine;
public partial class SeqBattle : UIBase {
	/// <summary>
	/// Hold sequence: the attacker rears back, drags the receiver beside itself, shakes both, lands
	/// a hit, then throws the receiver above itself for a second hit. Priority 700 for the attacker
	/// and 600 for the receiver give the two balls distinct priorities for the whole sequence.
	/// </summary>
	private IEnumerator _TripleBeefcake_GoryEspecialHold(TripleBeefcakeInfo execInfo) {
		execInfo.atkBall.SetPriority(700);
		execInfo.rcvBall.SetPriority(600);
		yield return Fade.FloatFade(delegate(float _t) {
			// Phase one, 0.3 s: the attacker tilts toward 90 degrees and slides back by its own
			// size. With DirectionMod -1 the tilt ends at -90 and the slide goes right.
			execInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0f, 90f, _t, NikuEase.EASING.QuadOut) * (float)execInfo.DirectionMod, false);
			execInfo.atkBall.SetOffsetPos(Vector2.left * (NikuEase.Lerp(0f, execInfo.atkSize, _t, NikuEase.EASING.QuadOut) * (float)execInfo.DirectionMod));
			execInfo.atkBall.SetHeadOnlyAngle(NikuEase.Lerp(0f, 20f, _t, NikuEase.EASING.QuadOut) * (float)execInfo.DirectionMod);
		}, 0.3f);
		// Both positions are captured before phase two starts. rcvEndPos lies one attacker size
		// behind the attacker; with atkSize 50 and DirectionMod 1 it is 50 units left of the
		// attacker's nowpos2.
		Vector3 rcvOriginPos = execInfo.rcvStatus.nowpos2;
		Vector3 rcvEndPos = execInfo.atkStatus.nowpos2 + Vector2.left * execInfo.atkSize * (float)execInfo.DirectionMod;
		// Phase two undoes the attacker's tilt and slide while the receiver shares the same
		// rotation and is pulled from rcvOriginPos to rcvEndPos.
		yield return Fade.FloatFade(delegate(float _t) {
			float rotZ = NikuEase.Lerp(90f, 0f, _t, NikuEase.EASING.QuadOut) * (float)execInfo.DirectionMod;
			execInfo.atkBall.SetOffsetRotZ(rotZ, false);
			execInfo.rcvBall.SetOffsetRotZ(rotZ, false);
			execInfo.atkBall.SetOffsetPos(Vector2.left * (NikuEase.Lerp(execInfo.atkSize, 0f, _t, NikuEase.EASING.QuadOut) * (float)execInfo.DirectionMod));
			execInfo.atkBall.SetHeadOnlyAngle(NikuEase.Lerp(20f, 10f, _t, NikuEase.EASING.QuadOut) * (float)execInfo.DirectionMod);
			Vector2 rcvDragPos = (Vector2)NikuEase.Lerp(rcvOriginPos, rcvEndPos, _t, NikuEase.EASING.QuadOut);
			// setNowPos updates the status position and SetPos moves the ball, so both follow the
			// drag together.
			execInfo.rcvStatus.setNowPos(rcvDragPos, false);
			execInfo.rcvBall.SetPos(rcvDragPos);
			execInfo.rcvBall.SetOffsetPos(Vector2.down * NikuEase.Lerp(execInfo.rcvSize, 0f, _t, NikuEase.EASING.QuadOut));
			float bodyAngle = NikuEase.Lerp(0f, 10f, _t, NikuEase.EASING.QuadOut) * (float)execInfo.DirectionMod;
			execInfo.rcvBall.SetBodyOnlyAngle(bodyAngle);
			// The head is turned by the negative of the body angle, counter-rotating it against
			// the body's lean.
			execInfo.rcvBall.SetHeadOnlyAngle(0f - bodyAngle);
		}, 0.3f);
		yield return Fade.FloatFade(delegate(float _t) {
			// A 1.2 s shake between -5 and 5 is applied to both balls as the same offset, so they
			// move as one. It replaces the receiver's downward offset, which phase two has already
			// eased to zero.
			float shakeOffset = NikuEase.LerpWave(-5f, 5f, _t, NikuEase.EASINGWAVE.LinearWave, 40f, 0.25f);
			execInfo.atkBall.SetOffsetPos(Vector2.right * shakeOffset);
			execInfo.rcvBall.SetOffsetPos(Vector2.right * shakeOffset);
		}, 1.2f);
		// Impact: onomatopoeia, hit stop, hit effect, sound and screen bounce fire before the
		// first damage update.
		_StartSkillOnomatopoeia(execInfo.rcvId, 0f, 150f, true, 1f, 1f);
		HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, execInfo.isWeakHit, execInfo.atkStatus);
		SoundManagerUI.Instance.PlaySE(SeId.SE_30, 1f);
		G_BoundEffect.SetBoundEx(80.0, 0.2f, true, 15, false);
		// The damage value is truncated to int before SetHitDmagePos shows it at the receiver.
		int iDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 4, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, iDmg);
		execInfo.rcvBall.ChgChrIdleOFF();
		yield return Fade.FloatFade(delegate(float _t) {
			execInfo.atkBall.SetHeadOnlyAngle(NikuEase.Lerp(10f, 0f, _t, NikuEase.EASING.BackOut) * (float)execInfo.DirectionMod);
			float rcvAngle = NikuEase.Lerp(10f, 20f, _t, NikuEase.EASING.BackOut) * (float)execInfo.DirectionMod;
			execInfo.rcvBall.SetHeadOnlyAngle(0f - rcvAngle);
			execInfo.rcvBall.SetBodyOnlyAngle(rcvAngle);
		}, 0.2f);
		// The throw target sits above the attacker by the larger of the two sizes; with atkSize 40
		// and rcvSize 60 it is 60 units up.
		Vector3 rcvLiftPos = execInfo.atkStatus.nowpos2 + Vector2.up * Mathf.Max(execInfo.atkSize, execInfo.rcvSize);
		// The shadow fade is started without waiting, so it takes 0.3 s of the 0.6 s throw.
		StartCoroutine(execInfo.rcvBall.ShadowScaleOut(0.3f, 0f, 0f, 0f, NORVIRIX.Easing.QuadOut));
		yield return Fade.FloatFade(delegate(float _t) {
			// During the throw the receiver follows a wave-shaped lift between 0 and 200 and spins
			// -450 degrees, one and a quarter turns. Its position moves linearly from rcvEndPos to
			// rcvLiftPos.
			execInfo.rcvBall.SetOffsetPos(Vector2.up * NikuEase.LerpWave(0f, 200f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f));
			execInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, -450f, _t, NikuEase.EASING.QuadInOut) * (float)execInfo.DirectionMod, false);
			Vector2 rcvThrowPos = (Vector2)NikuEase.Lerp(rcvEndPos, rcvLiftPos, _t, NikuEase.EASING.Linear);
			execInfo.rcvStatus.setNowPos(rcvThrowPos, false);
			execInfo.rcvBall.SetPos(rcvThrowPos);
			float rcvAngle = NikuEase.Lerp(20f, 0f, _t, NikuEase.EASING.BackOut) * (float)execInfo.DirectionMod;
			execInfo.rcvBall.SetHeadOnlyAngle(0f - rcvAngle);
			execInfo.rcvBall.SetBodyOnlyAngle(rcvAngle);
		}, 0.6f);
		// The landing sound and a second damage update follow the throw, using 2 in place of the
		// first hit's 4.
		SoundManagerUI.Instance.PlaySE(SeId.SE_24, 1f);
		int catchDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 2, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, catchDmg);
	}

	/// <summary>
	/// Backflip sequence: the attacker squashes, flips while carrying the receiver over, and slams
	/// it down for one damage update.
	/// </summary>
	private IEnumerator _TripleBeefcake_Backflip(TripleBeefcakeInfo execInfo) {
		execInfo.atkBall.SetPriority(700);
		yield return Fade.FloatFade(delegate(float _t) {
			// Squash, 0.2 s: the body height eases to 0.8. Both balls drop by atkSize times the
			// lost height, so atkSize 100 gives 20 units down at the end.
			float scaleY = NikuEase.Lerp(1f, 0.8f, _t, NikuEase.EASING.QuadOut);
			execInfo.atkBall.SetBodyOnlyScale(new Vector2(1f, scaleY));
			Vector2 squashOffset = Vector2.down * execInfo.atkSize * (1f - scaleY);
			execInfo.atkBall.SetOffsetPos(squashOffset);
			execInfo.rcvBall.SetOffsetPos(squashOffset);
		}, 0.2f);
		// The carry radius is the larger size. atkEndPos is that far above where the receiver
		// started, so the attacker lands on top of it.
		float distance = Mathf.Max(execInfo.atkSize, execInfo.rcvSize);
		Vector3 atkOriginPos = execInfo.atkStatus.nowpos2;
		Vector3 atkEndPos = (Vector2)(execInfo.rcvInitialPos + Vector3.up * distance);
		execInfo.rcvLife.HideDamageAnime();
		// The 0.6 s flip is started without waiting, and the two 0.3 s waits below time the shadow
		// return and the impact against it.
		StartCoroutine(Fade.FloatFade(delegate(float _t) {
			// Scaling _t by 4 makes the un-squash input reach 1 when _t is 0.25, which is 0.15 s
			// into the flip.
			float scaleY = NikuEase.Lerp(0.8f, 1f, _t * 4f, NikuEase.EASING.QuadOut);
			execInfo.atkBall.SetBodyOnlyScale(new Vector2(1f, scaleY));
			Vector2 squashOffset = Vector2.down * execInfo.atkSize * (1f - scaleY);
			float jumpHeight = NikuEase.LerpWave(0f, 600f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
			execInfo.atkBall.SetOffsetPos(squashOffset + Vector2.up * jumpHeight);
			execInfo.rcvBall.SetOffsetPos(squashOffset + Vector2.up * jumpHeight);
			Vector2 atkFlipPos = (Vector2)NikuEase.Lerp(atkOriginPos, atkEndPos, _t, NikuEase.EASING.Linear);
			execInfo.atkStatus.setNowPos(atkFlipPos, false);
			execInfo.atkBall.SetPos(atkFlipPos);
			// The attacker turns toward -180 degrees while the receiver is kept 90 degrees further
			// round, mirrored by DirectionMod.
			float atkRotZ = NikuEase.Lerp(0f, -180f, _t, NikuEase.EASING.QuadInOut) * (float)execInfo.DirectionMod;
			execInfo.atkBall.SetOffsetRotZ(atkRotZ, false);
			execInfo.rcvBall.SetOffsetRotZ(atkRotZ - 90f * (float)execInfo.DirectionMod, false);
			// The receiver is held at the carry radius along the attacker's rotated up vector. At
			// the start it is directly above the attacker. At -180 the vector points down, so from
			// atkEndPos it lands back at rcvInitialPos.
			Vector2 rcvCarryPos = atkFlipPos + Vector2Extensions.GetRotated(Vector2.up, atkRotZ) * distance;
			execInfo.rcvStatus.setNowPos(rcvCarryPos, false);
			execInfo.rcvBall.SetPos(rcvCarryPos);
		}, 0.6f));
		yield return this.WaitForFixedSeconds(0.3f);
		// The shadow is restored over the second half of the flip, so it is back when the landing
		// hits.
		StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.3f, 0f, 0f, 0f, NORVIRIX.Easing.QuadIn));
		yield return this.WaitForFixedSeconds(0.3f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1f);
		G_BoundEffect.SetBoundEx(100.0, 0.2f, false, 5, false);
		// The crack is placed from nowpos x and y, while the hit effect below uses nowpos2.
		GimicManager.Instance.SetGimicPrefab(execInfo.rcvStatus.nowpos.x, execInfo.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f, null);
		HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.5f, false, execInfo.isWeakHit, G_Ring.ChrList[execInfo.atkId]);
		// Single landing damage update, passing 10 where the hold passes 4 and 2.
		int dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg);
	}

	/// <summary>
	/// The attacker's effects are re-enabled unconditionally. The receiver's rotation, offset and
	/// effects are reset only while it is still alive.
	/// </summary>
	private void _TripleBeefcake_Cleanup(TripleBeefcakeInfo execInfo) {
		RingCamera.ZoomOUT(0.25f);
		SortFlag = true;
		execInfo.atkStatus.ToggleAllEffects(true, execInfo.AtkParams);
		if (execInfo.rcvStatus.isEnemyAlive) {
			execInfo.rcvBall.SetOffsetRotZ(0f);
			execInfo.rcvBall.SetOffsetPos(Vector2.zero);
			execInfo.rcvStatus.ToggleAllEffects(true);
		}
	}

	public void PhaseTAMTAMTreeFallingStart() {
		_PhaseTAMTAMTreeFallingStart();
	}

	/// <summary>
	/// The aiming arrow for this skill uses _UpdateArea1 with both extra arguments zero, the same
	/// as FullThrottleApolonPower.
	/// </summary>
	public void TAMTAMTreeFallingArrow(bool _firstFlag) {
		_UpdateArea1(_firstFlag, 0, 0);
	}

	/// <summary>
	/// The effect is parented to the object named "LayerBOT" and placed at the ring centre. The
	/// phase is set to SKLEXECWAIT before the driving coroutine starts.
	/// </summary>
	private void _PhaseTAMTAMTreeFallingStart() {
		TAMTAMTreeFallingInfo tamtamInfo = new TAMTAMTreeFallingInfo();
		tamtamInfo.Initialize(G_SklUseID);
		tamtamInfo.tamtamEffect = new SpSkillEffect<TAMTAMTreeFallingEffect>(GameObject.Find("LayerBOT"));
		tamtamInfo.tamtamEffect.localPosition = NIKU.RING_CENTER_POS3;
		tamtamInfo.tamtamEffect.script.Init();
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
		tamtamInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		tamtamInfo.atkBall.SetOffsetRotZ(0f, false);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(PhaseTAMTAMTreeFallingStartCo(tamtamInfo));
	}

	private IEnumerator PhaseTAMTAMTreeFallingStartCo(TAMTAMTreeFallingInfo execInfo) {
		// One fixed update passes before setup runs.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		TAMTAMTreeFallingSetup(execInfo);
		yield return this.WaitForFixedSeconds(0.5f);
		// The attacker's motions and the effect's show animation run strictly one after the other,
		// because each is awaited.
		yield return StartCoroutine(TAMTAMTreeFallingTaneMakiMotion(execInfo));
		yield return StartCoroutine(execInfo.tamtamEffect.script.ShowAnimation());
		yield return this.WaitForFixedSeconds(1f);
		yield return StartCoroutine(TAMTAMTreeFallingJumpoutMotion(execInfo));
		yield return StartCoroutine(StartToEndCutinCo());
		// The cut animation is not awaited; the 1.5 s wait that follows covers it before the fall
		// starts.
		StartCoroutine(execInfo.tamtamEffect.script.DoCutAnimation(execInfo.atkStatus));
		yield return this.WaitForFixedSeconds(1.5f);
		yield return StartCoroutine(execInfo.tamtamEffect.script.DoFallAnimation());
		// The big-tree fall fills hitChrIdList. ToDamageFaceAllHitChr is called once after it and
		// again after the effect hides.
		yield return StartCoroutine(TAMTAMTreeFallingFallBigTreeMotion(execInfo));
		execInfo.ToDamageFaceAllHitChr();
		yield return this.WaitForFixedSeconds(1f);
		yield return StartCoroutine(execInfo.tamtamEffect.script.HideAnimation());
		execInfo.ToDamageFaceAllHitChr();
		yield return this.WaitForFixedSeconds(1f);
		yield return StartCoroutine(TAMTAMTreeFallingFallinMotion(execInfo));
		// Every character on the ring has its move speed zeroed before spMobAnaStart receives the
		// accumulated damage.
		G_Ring.ChrList.ForEach(delegate(ChrStatus aChrStatus) {
			aChrStatus.setMoveSpd(0.0);
		});
		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
		execInfo.atkBall.ChgChrIdleON();
		execInfo.atkBall.SetOffsetRotZ(0f, false);
		RingCamera.ZoomOUT(0.25f);
		TAMTAMTreeFallingCleanup(execInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	private void TAMTAMTreeFallingSetup(TAMTAMTreeFallingInfo execInfo) {
		execInfo.atkBall.ChgChrIdleOFF();
		_DispSpChrEffectDefaultChrId(false, execInfo.atkId);
	}

	/// <summary>
	/// The attacker jumps to the ring centre, then the effect is shown. It makes three jumps in
	/// place at its own current position, each with a sound, a wait for WaitForConfReady and 0.5 s,
	/// and then pauses 2 s.
	/// </summary>
	private IEnumerator TAMTAMTreeFallingTaneMakiMotion(TAMTAMTreeFallingInfo execInfo) {
		execInfo.atkBall.SetCommonJumpTo(NIKU.RING_CENTER_POS3, 40f, 4f);
		yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
		yield return this.WaitForFixedSeconds(0.5f);
		execInfo.tamtamEffect.SetActive(true);
		for (int i = 0; i < 3; i++) {
			SoundManagerUI.Instance.PlaySE(SeId.SE_65, 1f);
			execInfo.atkBall.SetCommonJumpTo(execInfo.atkStatus.nowpos, 40f, 4f);
			yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
			yield return this.WaitForFixedSeconds(0.5f);
		}
		yield return this.WaitForFixedSeconds(2f);
	}

	/// <summary>
	/// The attacker leaves the screen by offsetting 1000 units upward while its shadow fades out
	/// over 0.15 s. The coroutine ends once the ball reports ready.
	/// </summary>
	private IEnumerator TAMTAMTreeFallingJumpoutMotion(TAMTAMTreeFallingInfo execInfo) {
		execInfo.atkBall.ChgChrIdleOFF();
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		_DispSpChrEffectJump(false, execInfo.atkId);
		execInfo.atkBall.SetOffsetMove(Vector2.zero, Vector2.up * 1000f, 4f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_58, 1f);
		StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.15f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
	}

	/// <summary>
	/// Restores the default character effect display and destroys the effect object created at the
	/// start.
	/// </summary>
	private void TAMTAMTreeFallingCleanup(TAMTAMTreeFallingInfo execInfo) {
		_DispSpChrEffectDefaultChrId(true, execInfo.atkId);
		execInfo.tamtamEffect.SafeDestroy();
	}

	/// <summary>
	/// The visible shock wave uses radius 400 while the hit check uses 600. The characters it
	/// reports are stored for the later damage-face calls.
	/// </summary>
	private IEnumerator TAMTAMTreeFallingFallBigTreeMotion(TAMTAMTreeFallingInfo execInfo) {
		yield return this.WaitForFixedSeconds(1f);
		yield return StartCoroutine(execInfo.tamtamEffect.script.DoFallBigTreeAnimation());
		ShowCommonShockWaveEffect(NIKU.RING_CENTER_POS3, 400f);
		execInfo.hitChrIdList = ShockWaveHitCheckAndDamageWithAddStatusVsNone(execInfo, NIKU.RING_CENTER_POS3, 600f, 10);
		SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1f);
		BoundEffect.instance.SetBoundEx(60.0, 0.4f, false, 15, false);
	}

	/// <summary>
	/// Mirrors the jump-out: the offset returns from 1000 up to zero and the shadow scales back in
	/// over 0.1 s.
	/// </summary>
	private IEnumerator TAMTAMTreeFallingFallinMotion(TAMTAMTreeFallingInfo execInfo) {
		execInfo.atkBall.SetOffsetMove(Vector2.up * 1000f, Vector2.zero, 4f);
		StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
	}

	public void PhaseFullThrottleApolonPowerStart() {
		_PhaseFullThrottleApolonPowerStart();
	}

	public void FullThrottleApolonPowerArrow(bool _firstFlag) {
		_UpdateArea1(_firstFlag, 0, 0);
	}

	/// <summary>
	/// Every ring character for which isTargetChr holds has its id collected into hitChrIdList. The
	/// effect's Init then receives the info and its hitChrList.
	/// </summary>
	private void _PhaseFullThrottleApolonPowerStart() {
		FullThrottleApolonPowerInfo ftapInfo = new FullThrottleApolonPowerInfo();
		ftapInfo.Initialize(G_SklUseID);
		ftapInfo.apolonEffect = new SpSkillEffect<FullThrottleApolonPowerEffect>(GameObject.Find("LayerBOT"));
		ftapInfo.apolonEffect.localPosition = NIKU.RING_CENTER_POS3;
		ftapInfo.hitChrIdList = G_Ring.ChrList.FindAll((ChrStatus aStatus) => aStatus.isTargetChr()).Select((ChrStatus aStatus) => aStatus.chrid).ToList();
		ftapInfo.apolonEffect.script.Init(ftapInfo, ftapInfo.hitChrList);
		// Called with false before StartSP, this hides gauges, idle and back fire for the info's
		// chrIdList; the true call at the end of the coroutine reverses it.
		FullThrottleApolonPowerChangeEffect(ftapInfo, false);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
		ftapInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		ftapInfo.atkBall.SetOffsetRotZ(0f, false);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(PhaseFullThrottleApolonPowerStartCo(ftapInfo));
	}

	private IEnumerator PhaseFullThrottleApolonPowerStartCo(FullThrottleApolonPowerInfo execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		FullThrottleApolonPowerSetup(execInfo);
		yield return StartCoroutine(FullThrottleApolonPowerJumpToCenterMotion(execInfo));
		yield return this.WaitForFixedSeconds(0.5f);
		// The attacker ball is hidden while the effect plays and shown again after the damage
		// wait.
		execInfo.atkBall.SetCharaDispOFF();
		execInfo.apolonEffect.SetActive(true);
		yield return this.WaitForFixedSeconds(1f);
		yield return StartCoroutine(StartToEndCutinCo());
		_StartSkillOnomatopoeia(execInfo.atkId, 0f, 120f, true, 1f, 1f);
		yield return StartCoroutine(execInfo.apolonEffect.script.AttackAnimation());
		// After the attack animation, each character in hitChrList gets one damage update with
		// zero for both numeric arguments and LAST.
		execInfo.hitChrList.ForEach(delegate(ChrStatus aStatus) {
			ACTUAL_SP_UpdateDamageWithAddStatus(aStatus.chrid, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		});
		yield return this.WaitForFixedSeconds(1.5f);
		execInfo.atkBall.SetCharaDispON();
		execInfo.apolonEffect.SetActive(false);
		G_Ring.ChrList.ForEach(delegate(ChrStatus aChrStatus) {
			aChrStatus.setMoveSpd(0.0);
		});
		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
		execInfo.atkBall.ChgChrIdleON();
		execInfo.atkBall.SetOffsetRotZ(0f, false);
		FullThrottleApolonPowerChangeEffect(execInfo, true);
		RingCamera.ZoomOUT(0.25f);
		FullThrottleApolonPowerCleanup(execInfo);
		// The turn ends only after spMobAnaStart, the effect restore and cleanup have all run.
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	private void FullThrottleApolonPowerSetup(FullThrottleApolonPowerInfo execInfo) {
		execInfo.atkBall.ChgChrIdleOFF();
	}

	private IEnumerator FullThrottleApolonPowerJumpToCenterMotion(FullThrottleApolonPowerInfo execInfo) {
		execInfo.atkBall.SetCommonJumpTo(NIKU.RING_CENTER_POS3, 40f, 4f);
		yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
		yield return this.WaitForFixedSeconds(0.5f);
	}

	private void FullThrottleApolonPowerCleanup(FullThrottleApolonPowerInfo execInfo) {
		execInfo.apolonEffect.SafeDestroy();
	}

	/// <summary>
	/// Public wrapper that shows a skill hit effect with a fixed 0.25 and both flags false.
	/// </summary>
	public void FullThrottleApolonPowerHitEffect(int _atkid, int _recid, Vector2 _pos, ChrStatus _chrSts) {
		_SetSkillHitEffect(_atkid, _recid, _pos, 0.25f, false, false, _chrSts);
	}

	/// <summary>
	/// Loops over chrIdList, not the hit list. true shows the life gauge, resumes idle and restarts
	/// back fire; false does the reverse. _DispBossFire takes the flag in both cases.
	/// </summary>
	private void FullThrottleApolonPowerChangeEffect(FullThrottleApolonPowerInfo execInfo, bool val) {
		foreach (int chrId in execInfo.chrIdList) {
			ChrStatus chrStatus = G_Ring.ChrList[chrId];
			if (val) {
				chrStatus.ShowLifeGaugeIfMyClientEnemy();
				chrStatus.chrBall.ChgChrIdleON();
				chrStatus.chrBall.BackFireReStart();
			} else {
				chrStatus.HideLifeGaugeIfMyClientEnemy();
				chrStatus.chrBall.ChgChrIdleOFF();
				chrStatus.chrBall.BackFireStop();
			}
			chrStatus.chrBall._DispBossFire(val);
		}
	}

	/// <summary>
	/// Unlike the other skills, StartSP and SKLEXECWAIT are set inside the setup coroutine rather
	/// than before the coroutine starts.
	/// </summary>
	public void HellSeverePunishmentPartOneStart() {
		StartCoroutine(HellSeverePunishmentPartOneMain());
	}

	public void HellSeverePunishmentPartOneSkillArrow(bool _firstFlag) {
		_UpdateTagergetArrow(_firstFlag);
	}

	/// <summary>
	/// The info takes both the user id and the hit id. Setup reports success through a callback
	/// because a coroutine cannot return a value.
	/// </summary>
	private IEnumerator HellSeverePunishmentPartOneMain() {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		HellSeverePunishmentPartOneInfo sklInfo = new HellSeverePunishmentPartOneInfo(G_SklUseID, G_SklHitID);
		bool result = false;
		yield return StartCoroutine(HellSeverePunishmentPartOneSetup(sklInfo, delegate(bool rr) {
			result = rr;
		}));
		// When setup fails, the effects are torn down and the turn ends with no animation or
		// damage.
		if (!result) {
			HellSeverePunishmentPartOneExit(sklInfo);
			SetPhaseSts(PHASE_STS.TURNEND);
		} else {
			yield return StartCoroutine(HellSeverePunishmentPartOneLightning(sklInfo));
			yield return StartCoroutine(HellSeverePunishmentPartOneChokeJump(sklInfo));
			yield return this.WaitForFixedSeconds(0.1f);
			yield return StartCoroutine(StartToEndCutinCo());
			yield return this.WaitForFixedSeconds(0.1f);
			yield return StartCoroutine(HellSeverePunishmentPartOneChokeDrop(sklInfo));
			yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));
			HellSeverePunishmentPartOneExit(sklInfo);
			// The camera zoom-out is awaited here before TURNEND, whereas the other skills call
			// ZoomOUT without waiting.
			yield return StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));
			SetPhaseSts(PHASE_STS.TURNEND);
		}
	}

	private IEnumerator HellSeverePunishmentPartOneSetup(HellSeverePunishmentPartOneInfo _sklInfo, Action<bool> _callBack) {
		float tmpScale;
		yield return YieldInstructionCache.WaitForFixedUpdate;
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
		_sklInfo.atkBall.SetOffsetRotZ(0f, false);
		_sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		// The receiver's skill damage is truncated to int and stored before any animation runs.
		_sklInfo.targetDamage = (int)GetSkillDmage(_sklInfo.rcvId);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		_DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
		HellSeverePunishmentPartOneChangeEffect(false, _sklInfo.atkId, _sklInfo.rcvId);
		_sklInfo.atkBacklight = new SpSkillEffect<GameObject>(_sklInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Backlight", null, null);
		// Both backlights are scaled by the reciprocal of 0.392, about 2.55.
		_sklInfo.atkBacklight.localScale = Vector3.one / 0.392f;
		_sklInfo.rcvBacklight = new SpSkillEffect<GameObject>(_sklInfo.rcvBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Backlight", null, null);
		_sklInfo.rcvBacklight.localScale = Vector3.one / 0.392f;
		_sklInfo.LightningEffect = new SpSkillEffect<GrimReincarnationMagnet>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "Linelight", null, null);
		// If the lightning script is missing, the callback reports false and the hand effect is
		// never created.
		if (_sklInfo.LightningEffect.script == null) {
			_callBack(false);
		} else {
			_sklInfo.LightningEffect.script.RenderQueue = 3600;
			_sklInfo.HandEffect = new SpSkillEffect<HellSeverePunishmentPartOneEffect>(_sklInfo.rcvBall.G_BallHeadTrn.gameObject);
			if (_sklInfo.HandEffect.script == null) {
				_callBack(false);
			} else {
				// The hand effect is enlarged only when the attacker is larger; attacker 1.5 and
				// receiver 1.0 give a scale of 1.5, otherwise it keeps its default scale.
				if (_sklInfo.atkStatus.chrScale > _sklInfo.rcvStatus.chrScale) {
					tmpScale = _sklInfo.atkStatus.chrScale / _sklInfo.rcvStatus.chrScale;
					_sklInfo.HandEffect.localScale = new Vector3(tmpScale, tmpScale, 1f);
				}
				_callBack(true);
			}
		}
	}

	/// <summary>
	/// Destroys all four effects, restores jump display and resets the attacker. The receiver's
	/// offsets, pose and effects are restored only if it is still alive.
	/// </summary>
	private void HellSeverePunishmentPartOneExit(HellSeverePunishmentPartOneInfo _sklInfo) {
		_sklInfo.atkBacklight.SafeDestroy();
		_sklInfo.rcvBacklight.SafeDestroy();
		_sklInfo.LightningEffect.SafeDestroy();
		_sklInfo.HandEffect.SafeDestroy();
		_DispSpChrEffectJump(true, _sklInfo.atkId, _sklInfo.rcvId);
		_sklInfo.atkBall.SetOffsetRotZ(0f, false);
		_sklInfo.atkBall.SetOffsetPos(Vector2.zero);
		HellSeverePunishmentPartOneChangeEffect(true, _sklInfo.atkId);
		if (isChrAlive(_sklInfo.rcvId)) {
			_sklInfo.rcvBall.SetOffsetRotZ(0f, false);
			_sklInfo.rcvBall.SetOffsetPos(Vector2.zero);
			_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			HellSeverePunishmentPartOneChangeEffect(true, _sklInfo.rcvId);
		}
	}
}
