/*
 * Plays the Pursuit Western Lariat special move as one coroutine chain.
 * PhaseSPPursuitWesternLariat builds a PursuitWesternLariatInfo from the current skill user and
 * hit IDs, starts 1-vs-1 special mode and launches the sequence. Every stage reads and writes that
 * shared execInfo, and each movement sets setNowPos and SetPos together so the status position and
 * the drawn ball stay in step. The stages must run in order because each one starts from where the
 * previous one left the fighters: kick, arm display, pull back, cut-in, lariat, follow-up and
 * ending. Two hits apply damage on the way, the total is recomputed at the end, and then the turn
 * ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using NORVIRIX;


public partial class SeqBattle : UIBase
{
	#region PursuitWesternLariat

	public void PhaseSPPursuitWesternLariat()
	{
		PursuitWesternLariatInfo execInfo = new PursuitWesternLariatInfo();
		// Every later stage reads the IDs, sizes, rope X positions and directionModifier from this
		// object.
		execInfo.Initialize(this.G_SklUseID, this.G_SklHitID);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);

	    StartCoroutine(_PhaseSPPursuitWesternLariat(execInfo));
	}

	IEnumerator _PhaseSPPursuitWesternLariat(PursuitWesternLariatInfo execInfo)
	{
		// Waits for the receiver to settle before any of its positions are read.
		yield return execInfo.rcvBall.WaitForConfReady();

		_PursuitWesternLariat_Preparation(execInfo);

		yield return _PursuitWesternLariat_Kick(execInfo);

		yield return _PursuitWesternLariat_ShowArm(execInfo);

		yield return this.WaitForFixedSeconds(0.2f);

		yield return _PursuitWesternLariat_Pullback(execInfo);

		yield return this.WaitForFixedSeconds(0.2f);

		yield return StartToEndCutinCo();

		yield return this.WaitForFixedSeconds(0.2f);

		yield return _PursuitWesternLariat_Lariat(execInfo);

		yield return _PursuitWesternLariat_FollowUp(execInfo);

		yield return _PursuitWesternLariat_Ending(execInfo);

		// The final total is taken with zero extra damage after both hits have already been
		// applied, and the damage popup below is given zero.
		execInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, true);

		yield return spMobAnaStart(execInfo.totalDamage);

		execInfo.MuscleArm.SetActive(false);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		// Sends the attacker back to atkInitialPos with the SD_ROT_RETURNJUMP spin.
		execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 300, 2.5f, SD_ROT_RETURNJUMP);

		_PursuitWesternLariat_Cleanup(execInfo);

		SetPhaseSts(PHASE_STS.TURNEND);
	}

	void _PursuitWesternLariat_Preparation(PursuitWesternLariatInfo execInfo)
	{
		// The weak-point result sets skillDmg and is also passed to both hit effects.
		execInfo.isWeakPoint = ChkHitWeak(this.G_SklHitID, this.G_SklUseID, -1, true, false);

		execInfo.skillDmg = GetSkillDamageWeakCheck(this.G_SklHitID, execInfo.isWeakPoint);

		execInfo.AtkEffectsParam = new ChrStatus.ToggleEffectsParam();
		// BackFire is left out of the effect toggle and is switched off through BackFireOFF on the
		// next line instead.
		execInfo.AtkEffectsParam.BackFire = false;

		execInfo.atkStatus.ToggleAllEffects(false, execInfo.AtkEffectsParam);
		execInfo.atkBall.BackFireOFF();

		execInfo.rcvStatus.ToggleAllEffects(false);
	}

	IEnumerator _PursuitWesternLariat_Kick(PursuitWesternLariatInfo execInfo)
	{
		/// キック & ちょい吹っ飛び 
		// Attacker Move To Target

		Vector2 atkStartPos = execInfo.rcvStatus.nowpos2 + (Vector2.right * (execInfo.atkSize + execInfo.rcvSize) * execInfo.directionModifier);

		// The attacker lands beside the receiver at a distance equal to both sizes added, on the
		// side chosen by directionModifier. With the receiver at x 100, sizes 40 and 60 and a
		// modifier of 1, it lands at x 200.
		execInfo.atkBall.SetCommonJumpTo(atkStartPos, 200, 2.5f);
		yield return execInfo.atkBall.WaitForConfReady();

		yield return this.WaitForFixedSeconds(0.2f);

		// Do Kick Anim
		StartCoroutine(Fade.FloatFade((_t) => {
			float jumpScale = NikuEase.LerpWave(0, 200, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0);
			execInfo.atkBall.SetOffsetPos(Vector2.up * jumpScale);

			float angle = NikuEase.Lerp(0, KUMO_ROT_DOWNPC, _t, NikuEase.EASING.QuadInOut) * execInfo.directionModifier;
			execInfo.atkBall.SetOffsetRotZ(angle);
		}, 0.3f));

        // The hit lands 0.1 s into the 0.3 s kick tween, which is not awaited and keeps running.
        yield return this.WaitForFixedSeconds(0.1f);

		// Ennemy Damage

		// Hit Effect
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + (Vector2.right * execInfo.rcvSize * execInfo.directionModifier), 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus, 1f);

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
		// The kick applies skillDmg with 3 as the count argument, and the lariat hit uses 7.
		int damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage, false, false, true);

		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		execInfo.rcvBall.ChgChrIdleOFF();

		// kuma返しアニメ
		var rcvStartPos = execInfo.rcvStatus.nowpos2;
		// The receiver slides only along X to its rope, keeping its Y, and tilts up to 45 degrees
		// in the attack direction.
		var rcvEndPos = new Vector2(execInfo.RcvRopeXPos, rcvStartPos.y);
		yield return Fade.FloatFade((_t) => {
			float rotAngle = NikuEase.Lerp(0, 45, _t, NikuEase.EASING.ExpoOut) * execInfo.directionModifier;
			execInfo.rcvBall.SetOffsetRotZ(rotAngle);

			Vector2 currentPos = NikuEase.Lerp(rcvStartPos, rcvEndPos, _t, NikuEase.EASING.QuadOut);
			execInfo.rcvStatus.setNowPos(currentPos);
			execInfo.rcvBall.SetPos(currentPos);
		}, 0.3f);

		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		execInfo.rcvBall.ChgChrIdleOFF();
	}

	IEnumerator _PursuitWesternLariat_ShowArm(PursuitWesternLariatInfo execInfo)
	{
        RingCamera.ZoomINCHR(execInfo.atkId, execInfo.atkId, 0.1f);
        yield return this.WaitForFixedSeconds(0.1f);

		// 両腕だす
		execInfo.MuscleArm.SetActive(true);

		List<Coroutine> crList = new List<Coroutine>();
		// The two arm coroutines get opposite flags from directionModifier, so their roles swap
		// when the facing is mirrored. Both are collected so they can be joined at the end.
		crList.Add(StartCoroutine(execInfo.MuscleArm.script.ArmOnHip(0.8f, 0.4f, 0.3f, 1, execInfo.directionModifier >= 0)));
		crList.Add(StartCoroutine(execInfo.MuscleArm.script.OpenArm(0.8f, 0.4f, 0.3f, 1, execInfo.directionModifier < 0)));
		// Waits only GOUKARIN_BOMB_WAIT_TIME, so the hop below can start while the arms are still
		// animating. WaitForCoroutineGroup joins them afterwards.
		yield return this.WaitForFixedSeconds(GOUKARIN_BOMB_WAIT_TIME);

		yield return Fade.FloatFade((_t) => {
			float jumpScale = NikuEase.LerpWave(0, 200, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0);
			execInfo.atkBall.SetOffsetPos(Vector2.up * jumpScale);

			float angle = NikuEase.Lerp(0, -45, _t, NikuEase.EASING.QuadOut) * execInfo.directionModifier;
			execInfo.atkBall.SetOffsetRotZ(angle);

		}, 0.4f);

		yield return this.WaitForCoroutineGroup(crList);
	}

	IEnumerator _PursuitWesternLariat_Pullback(PursuitWesternLariatInfo execInfo)
	{
		// 持ち上げ直してラリアット
		var atkStartPos = execInfo.atkStatus.nowpos2;
		// The end point is one atkSize back from the attacker's rope X, on the side set by
		// directionModifier, and two atkSize lower in Y.
		var atkEndPos = new Vector2(execInfo.AtkRopeXPos - execInfo.atkSize * execInfo.directionModifier, atkStartPos.y - execInfo.atkSize * 2);
		// The spin sign follows the travel direction: moving right, or not moving at all, gives
		// -1.
		int jumpRotationDirection = atkEndPos.x >= atkStartPos.x ? -1 : 1;

		// changePose makes the switch to the attack pose happen once, on the first frame where _t
		// reaches 0.5.
		bool changePose = false;

		yield return Fade.FloatFade((_t) => {
			Vector2 currentPos = NikuEase.Lerp(atkStartPos, atkEndPos, _t);
			execInfo.atkStatus.setNowPos(currentPos);
			execInfo.atkBall.SetPos(currentPos);

			// The angle starts at -45 times directionModifier, which is where ShowArm left it. It
			// ends at the return-jump spin plus a 90-degree lean.
			float angle = NikuEase.Lerp(-45 * execInfo.directionModifier, SD_ROT_RETURNJUMP  * jumpRotationDirection -90 * execInfo.directionModifier, _t, NikuEase.EASING.Linear);
			execInfo.atkBall.SetOffsetRotZ(angle);

			float jumpScale = NikuEase.LerpWave(0, 300, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0);
			execInfo.atkBall.SetOffsetPos(Vector2.up * jumpScale);

			if(_t >= 0.5f && changePose == false) {
				execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
				changePose = true;
			}

		}, 0.3f);
	}

	IEnumerator _PursuitWesternLariat_Lariat(PursuitWesternLariatInfo execInfo)
	{
		// ロープに引き寄せ	
		var atkStartPos = execInfo.atkStatus.nowpos2;
		// First pulls the attacker along X onto its own rope, keeping its Y.
		var atkPullPos = new Vector2(execInfo.AtkRopeXPos, atkStartPos.y);

		RingCamera.ZoomOUT(0.2f);

		yield return Fade.FloatFade((_t) => {
			var currentPos = NikuEase.Lerp(atkStartPos, atkPullPos, _t, NikuEase.EASING.QuadOut);
			execInfo.atkStatus.setNowPos(currentPos);
			execInfo.atkBall.SetPos(currentPos);
		}, 0.2f);

		// ラリアット！
		Vector2 atkEndPos = new Vector2(execInfo.RcvRopeXPos + execInfo.atkSize * execInfo.directionModifier, atkStartPos.y);

		var rcvStartPos = execInfo.rcvStatus.nowpos2;
		// The receiver is swept to x 0 on its current Y while the attacker charges to one size
		// past the receiver's rope.
		var rcvEndPos = new Vector2(0, rcvStartPos.y);

		// The attacker's 0.2 s tween is not awaited, but the receiver's 0.1 s tween is, so the hit
		// fires halfway through the charge.
		StartCoroutine(Fade.FloatFade((_t) => {
			Vector2 currentPos = NikuEase.Lerp(atkPullPos, atkEndPos, _t, NikuEase.EASING.QuadInOut);
			execInfo.atkStatus.setNowPos(currentPos);
			execInfo.atkBall.SetPos(currentPos);
		}, 0.2f));

		yield return Fade.FloatFade((_t) => {
			Vector2 currentPos = NikuEase.Lerp(rcvStartPos, rcvEndPos, _t, NikuEase.EASING.QuadInOut);
			execInfo.rcvStatus.setNowPos(currentPos);
			execInfo.rcvBall.SetPos(currentPos);

			// 移動中に降り始める
			float angle = NikuEase.Lerp(45, 0, _t, NikuEase.EASING.QuadOut) * execInfo.directionModifier;
			execInfo.rcvBall.SetOffsetRotZ(angle);
		}, 0.1f);

		// Ennemy Damage

		// Bound Effect
		G_BoundEffect.SetBoundEx(100, 0.5f, true, 5);

		// Hit Effect
		HitStop.Instance.SetHitStop(this.G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL);
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + (Vector2.right * execInfo.rcvSize * execInfo.directionModifier), 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus, 1f);

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
		int damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 7, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage, false, false, true);

		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvLife.HideDamageAnime();

		yield return Fade.FloatFade((_t) => {
			// After the hit, the receiver is thrown from x 0 to RING_CENTER_POS2 over 0.8 s. It
			// spins 1350 degrees, which is 3.75 turns, while jumping by PHANTOM_JUMP_MOVE.
			var currentPos = NikuEase.Lerp(rcvEndPos, NIKU.RING_CENTER_POS2, _t, NikuEase.EASING.Linear);
			execInfo.rcvStatus.setNowPos(currentPos);
			execInfo.rcvBall.SetPos(currentPos);

			float jumpScale = NikuEase.LerpWave(0, PHANTOM_JUMP_MOVE, _t, NikuEase.EASING.QuintOut, NikuEase.EASING.BounceOut, 1, 0);
			execInfo.rcvBall.SetOffsetPos(Vector2.up * jumpScale);

			float rotAngle = NikuEase.Lerp(0, 1350, _t, NikuEase.EASING.QuadOut) * execInfo.directionModifier;
			execInfo.rcvBall.SetOffsetRotZ(rotAngle);
		}, 0.8f);
	}

	#endregion
}
