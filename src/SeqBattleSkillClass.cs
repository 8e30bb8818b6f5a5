/*
 * Runs battle skill sequences for the SeqBattle class: the final attack and finish of RagingOx2,
 * the tire loop skill and the StrawHatRevolution SP skill. The tire and StrawHatRevolution entry
 * points build an info object from G_SklUseID and G_SklHitID, set the phase to SKLEXECWAIT and
 * start a coroutine. That coroutine chains steps by yielding FloatFade tweens, fixed-time waits
 * and nested coroutines, and its last act sets TURNEND. Each tween calls a lambda with a
 * normalized _t that drives positions, angles, scales or alpha. The info object carries positions,
 * effects and the running totalDamage between steps, and totalDamage is passed to spMobAnaStart
 * before cleanup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;

//---------------------------------------------------
public partial class SeqBattle : UIBase {

	//--------------------------------------------------

	#region RagingOx2

	private IEnumerator _RagingOx2_FinalAttack(RagingOx2Info execInfo)
	{
		// Jump up to the corner of the ring.
		Vector2 atkStartPos = execInfo.atkStatus.nowpos2;
		// The corner depends on the sign of directionModifier: zero or positive goes to x = 300,
		// negative to x = -300, always at y = 440. rotationDirection takes the opposite sign and
		// mirrors every tilt and spin that follows.
		float atkCornerX = execInfo.directionModifier >= 0 ? 300f : -300f;
		Vector2 atkCornerPos = new Vector2(atkCornerX, 440f);
		int rotationDirection = execInfo.directionModifier >= 0 ? -1 : 1;

		// The camera targets the corner raised by atkSize and uses the same 0.3s as the jump
		// tween, so both arrive together.
		RingCamera.ZoomInFree(atkCornerPos.x, atkCornerPos.y + execInfo.atkSize, 0.3f, true);
		// Ground position and visual hop are separate: setNowPos moves the character along the
		// floor, while the ball offset carries the LerpWave height.
		yield return NORVIRIX.Fade.FloatFade((_t) => {
			Vector2 newPos = NikuEase.Lerp(atkStartPos, atkCornerPos, _t, NikuEase.EASING.QuadOut);
			execInfo.atkStatus.setNowPos(newPos);
			float newAngle = NikuEase.Lerp(0f, SD_ROT_RETURNJUMP * rotationDirection, _t, NikuEase.EASING.QuadIn);
			execInfo.atkBall.SetOffsetRotZ(newAngle);
			float newHeight = NikuEase.LerpWave(0f, 100f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
			execInfo.atkBall.SetOffsetPos(Vector2.up * newHeight);
		}, 0.3f);

		// Pause on the corner before the crouch.
		yield return this.WaitForFixedSeconds(0.2f);

		// Crouch before jumping off the corner.
		Vector2 landingPos = execInfo.rcvStatus.nowpos2;
		// The peak sits one third of the way from corner to target. For a corner at (300, 440) and
		// a target at (0, 200), the peak is (200, 360).
		Vector2 peakPos = atkCornerPos + (landingPos - atkCornerPos) / 3f;
		// Squash to 70% height. The downward offset of 70 × (1 − scaleY) reaches 21 units when the
		// crouch ends.
		yield return NORVIRIX.Fade.FloatFade((_t) => {
			float newScaleY = NikuEase.Lerp(1f, 0.7f, _t, NikuEase.EASING.QuadOut);
			execInfo.atkBall.SetBodyScale(new Vector2(1f, newScaleY));
			execInfo.atkBall.SetOffsetPos(Vector2.down * 70f * (1f - newScaleY));
		}, 0.1f);

		// Jump to the peak while spinning.
		RingCamera.ZoomInFree(peakPos.x, peakPos.y + 200f, 0.4f, true, 2f / execInfo.atkStatus.chrScale);
		// The aim is taken from the raised peak, offset by 200 to match the jump height, toward
		// the landing point. Five full turns (1800°) against rotationDirection and a 90° offset
		// are then added, so the spin ends on that aim.
		float kickAngle = Vector2Extensions.GetAngle(landingPos - (peakPos + Vector2.up * 200f));
		kickAngle += -1800f * rotationDirection;
		kickAngle += 90f;
		yield return NORVIRIX.Fade.FloatFade((_t) => {
			Vector2 newPos = NikuEase.Lerp(atkCornerPos, peakPos, _t, NikuEase.EASING.Linear);
			execInfo.atkStatus.setNowPos(newPos);
			float newHeight = NikuEase.Lerp(0f, 200f, _t, NikuEase.EASING.QuadOut);
			execInfo.atkBall.SetOffsetPos(Vector2.up * newHeight);
			float newAngle = NikuEase.Lerp(0f, kickAngle, _t, NikuEase.EASING.Linear);
			execInfo.atkBall.SetOffsetRotZ(newAngle);
			// Scaling _t by 4 makes the stretch back from 0.7 reach its input of 1 at _t = 0.25,
			// which is the first 0.1s of this 0.4s jump.
			float newScaleY = NikuEase.Lerp(0.7f, 1f, _t * 4f, NikuEase.EASING.QuadOut);
			execInfo.atkBall.SetBodyScale(new Vector2(1f, newScaleY));
		}, 0.4f);

		yield return this.WaitForFixedSeconds(0.2f);

		// Show the kick effect.
		execInfo.Kick.script.alpha = 0f;
		execInfo.Kick.SetActive(true);
		// This fade is started rather than yielded, so it runs alongside the waits below; the
		// sound plays 0.2s into its 0.4s.
		StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			execInfo.Kick.script.alpha = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.QuadOut);
		}, 0.4f));

		yield return this.WaitForFixedSeconds(0.2f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_159, 1f);
		yield return this.WaitForFixedSeconds(0.2f);
		// The camera zoom-out starts 0.1s before the dive and overlaps it.
		RingCamera.ZoomOUT(0.19f);
		yield return this.WaitForFixedSeconds(0.1f);

		// Dive down onto the target.
		yield return NORVIRIX.Fade.FloatFade((_t) => {
			// Unlike the earlier steps, the dive sets both the status position and the ball
			// position. The height offset falls from the peak's 200 to 0.
			Vector3 newPos = NikuEase.Lerp(peakPos, landingPos, _t, NikuEase.EASING.QuadIn);
			execInfo.atkStatus.setNowPos(newPos);
			execInfo.atkBall.SetPos(newPos);
			float newHeight = NikuEase.Lerp(200f, 0f, _t, NikuEase.EASING.QuadIn);
			execInfo.atkBall.SetOffsetPos(Vector2.up * newHeight);
		}, 0.1f);

		// Impact.
		SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1f);
		// All impact feedback fires in the same frame the dive ends: bounce, onomatopoeia, hit
		// stop, hit effect and damage.
		G_BoundEffect.SetBoundEx(150d, 0.1f, false, 5, false);
		_StartSkillOnomatopoeia(execInfo.atkId, execInfo.rcvSize + 120f, execInfo.rcvSize, true, 1f, 1f);
		HitStop.Instance.SetHitStop(execInfo.atkId, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);
		// The hit effect is placed rcvSize ahead of the target on the attack side, mirrored by
		// directionModifier.
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + Vector2.right * execInfo.rcvSize * execInfo.directionModifier, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus, 1f, 1f, false);
		// The damage count of 8 and the LAST hit type are passed with skillDmg; the returned value
		// is cast to int for the damage popup.
		int damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 8, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage);

		// Press the target into the mat.
		yield return NORVIRIX.Fade.FloatFade((_t) => {
			// The target is pressed down by up to 20 units in a LerpWave, with PB_1ST_JUMP_HEIGHT
			// as a wave parameter.
			float newDepth = NikuEase.LerpWave(0f, 20f, _t, NikuEase.EASINGWAVE.QuadOutInWave, PB_1ST_JUMP_HEIGHT, 0f);
			execInfo.rcvBall.SetOffsetPos(Vector2.down * newDepth);
		}, 0.25f);

		// Spin the target and pull the ropes.
		StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			float newAngle = NikuEase.Lerp(KMO_TURN_ROT, -450f, _t, NikuEase.EASING.Linear) * execInfo.directionModifier;
			execInfo.rcvBall.SetOffsetRotZ(newAngle);
			float ropeOffset = NikuEase.Lerp(execInfo.rcvSize / 2f, 305f, _t, NikuEase.EASING.ElasticOut);
			execInfo.RopeEfc.script.PullRope(CommonRope.RopeSide.Left, NIKU.RING_CENTER_POS2 + Vector2.left * ropeOffset);
			execInfo.RopeEfc.script.PullRope(CommonRope.RopeSide.Right, NIKU.RING_CENTER_POS2 + Vector2.right * ropeOffset);
		}, 0.2f));

		// Jump back to the initial position.
		execInfo.Kick.SetActive(false);
		// The jump back is not awaited, so this coroutine returns while the jump and the rope
		// tween may still be running.
		execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 250f, 2.5f, 720f * execInfo.directionModifier, 0);
	}

	/// <summary>
	/// Restores camera, both rope sides and effects. The receiver's effects and rotation are reset
	/// only if it is still alive.
	/// </summary>
	private void _RagingOx2_Finish(RagingOx2Info execInfo)
	{
		RingCamera.ZoomOUT(0.25f);
		RingRope.Instance.SetRopeDisp(NIKU_ENUMS.NIKUDIR.LT, true);
		RingRope.Instance.SetRopeDisp(NIKU_ENUMS.NIKUDIR.RT, true);
		execInfo.ClearEffects();
		execInfo.atkStatus.ToggleAllEffects(true);

		if (execInfo.rcvStatus.isEnemyAlive)
		{
			execInfo.rcvStatus.ToggleAllEffects(true);
			execInfo.rcvBall.SetOffsetRotZ(0f);
		}
	}

	#endregion

	#region けんたトライポッドスキル

	public void PhaseControlLoopTireStart()
	{
		// Public wrapper over the private start.
		_PhaseControlLoopTireStart();
	}

	public void ControlLoopTireSkillArrow(bool _firstFlag)
	{
		// Public wrapper that updates the target arrow.
		_UpdateTagergetArrow(_firstFlag);
	}

	private void _PhaseControlLoopTireStart()
	{
		ControlLoopTireInfo execInfo = new ControlLoopTireInfo();
		execInfo.Initialize(G_SklUseID, G_SklHitID);

		// Start the SP logic.
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

		// Idle the attacker.
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0f);

		// Lock the turn structure on the skill execution phase until it's done.
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(PhaseControlLoopTireStartCo(execInfo));
	}

	private IEnumerator PhaseControlLoopTireStartCo(ControlLoopTireInfo execInfo)
	{
		// Preparation runs only after the end of the current frame.
		yield return YieldInstructionCache.WaitForEndOfFrame;
		_ControlLoopTire_Preparation(execInfo);
		yield return _ControlLoopTire_LaunchTire(execInfo);
		yield return _ControlLoopTire_TireAttack(execInfo);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		// Resets the attacker pose after the tire attack, before the camera pulls out.
		execInfo.atkBall.SetOffsetRotZ(0f);

		yield return this.WaitForFixedSeconds(0.2f);
		RingCamera.ZoomOUT(0.25f);

		// totalDamage has been accumulated by every hit check during launch and loop. Cleanup
		// follows, so effects stay alive through spMobAnaStart.
		yield return spMobAnaStart(execInfo.totalDamage);
		_ControlLoopTire_Cleanup(execInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	private void _ControlLoopTire_Preparation(ControlLoopTireInfo execInfo)
	{
		// Attacker effects are hidden here and turned back on in _ControlLoopTire_Cleanup.
		execInfo.atkStatus.ToggleAllEffects(false);
	}

	private IEnumerator _ControlLoopTire_LaunchTire(ControlLoopTireInfo execInfo)
	{
		// Figure out the initial positions of the tires.
		Vector2 startPos = execInfo.atkPos;
		Vector2 targetPos = execInfo.rcvPos;
		Vector2 direction = (targetPos - startPos).normalized;
		// Both tires share this facing. Their start offsets use angle + 90 and angle − 90, which
		// are 180° apart, placing them half of rcvSize on opposite sides of the attacker.
		float angle = Vector2Extensions.GetAngleZ(direction) - 90f;
		// Left Tire
		Vector2 leftStartPos = startPos + Vector2Extensions.GetRotated(Vector2.up, angle + 90f) * execInfo.rcvSize / 2f;
		execInfo.Tires[0].localPosition = leftStartPos;
		execInfo.Tires[0].localRotation = Quaternion.Euler(Vector3.forward * angle);
		execInfo.Tires[0].SetActive(true);
		// Right Tire
		Vector2 rightStartPos = startPos + Vector2Extensions.GetRotated(Vector2.up, angle - 90f) * execInfo.rcvSize / 2f;
		execInfo.Tires[1].localPosition = rightStartPos;
		execInfo.Tires[1].localRotation = Quaternion.Euler(Vector3.forward * angle);
		execInfo.Tires[1].SetActive(true);

		// From initial positions, calculate final positions.
		float distance = Vector2.Distance(startPos, targetPos);
		// Both tires converge on one end point that overshoots the target by Radius, and duration
		// is path length over Speed. For example, distance 300, Radius 100 and Speed 800 give a
		// 400-unit path lasting 0.5s.
		Vector2 endPos = startPos + direction * (distance + execInfo.Radius);
		float duration = (distance + execInfo.Radius) / execInfo.Speed;

		// Camera zoom uses the same duration as the launch.
		RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, duration);
		yield return NORVIRIX.Fade.FloatFade((_t) => {
			// Move the left tire.
			Vector2 newLeftPos = NikuEase.Lerp(leftStartPos, endPos, _t, NikuEase.EASING.QuadIn);
			execInfo.Tires[0].localPosition = newLeftPos;

			// Move the right tire.
			Vector2 newRightPos = NikuEase.Lerp(rightStartPos, endPos, _t, NikuEase.EASING.QuadIn);
			execInfo.Tires[1].localPosition = newRightPos;

			// Check player hit.
			_ControlLoopTire_HitCheck(execInfo);
		}, duration);
	}

	private IEnumerator _ControlLoopTire_TireAttack(ControlLoopTireInfo execInfo)
	{
		// Do pre-calculation for the loop.
		float leftStartRadius = execInfo.Radius;
		float rightStartRadius = execInfo.Radius;
		// Start angles are measured from the target's current nowpos, but the loop positions below
		// orbit rcvInitialPos.
		float leftStartAngle = Vector3Extensions.GetAngleZ(execInfo.Tires[0].localPosition - execInfo.rcvStatus.nowpos) - 90f;
		float rightStartAngle = Vector3Extensions.GetAngleZ(execInfo.Tires[1].localPosition - execInfo.rcvStatus.nowpos) - 90f;
		float duration = 0.3f;

		// Movement.
		for (int i = 0; i < execInfo.loopNum * 4; ++i)
		{
			float leftEndAngle = leftStartAngle - 90f;
			float rightEndAngle = rightStartAngle + 90f;
			// Each quarter turn draws a fresh radius from GetRandFloatLogic(rcvSize, Radius) per
			// tire, so the orbit wobbles in and out.
			float leftEndRadius = (float)NikuMath.GetRandFloatLogic(execInfo.rcvSize, execInfo.Radius);
			float rightEndRadius = (float)NikuMath.GetRandFloatLogic(execInfo.rcvSize, execInfo.Radius);

			yield return NORVIRIX.Fade.FloatFade((_t) => {
				// Update left tire.
				float newLeftAngle = NikuEase.Lerp(leftStartAngle, leftEndAngle, _t, NikuEase.EASING.Linear);
				float newLeftRadius = NikuEase.Lerp(leftStartRadius, leftEndRadius, _t, NikuEase.EASING.Linear);
				Vector2 oldLeftPos = execInfo.Tires[0].localPosition;
				Vector2 newLeftPos = (Vector2)execInfo.rcvInitialPos + Vector2Extensions.GetRotated(Vector2.up, newLeftAngle) * newLeftRadius;
				// The tire faces its motion: the angle of its displacement since the last update,
				// minus 90 to match the launch facing.
				float newLeftTireAngle = Vector2Extensions.GetAngleZ(newLeftPos - oldLeftPos) - 90f;
				execInfo.Tires[0].localRotation = Quaternion.Euler(Vector3.forward * newLeftTireAngle);
				execInfo.Tires[0].localPosition = newLeftPos;

				// Update right tire.
				float newRightAngle = NikuEase.Lerp(rightStartAngle, rightEndAngle, _t, NikuEase.EASING.Linear);
				float newRightRadius = NikuEase.Lerp(rightStartRadius, rightEndRadius, _t, NikuEase.EASING.Linear);
				Vector2 oldRightPos = execInfo.Tires[1].localPosition;
				Vector2 newRightPos = (Vector2)execInfo.rcvInitialPos + Vector2Extensions.GetRotated(Vector2.up, newRightAngle) * newRightRadius;
				float newRightTireAngle = Vector2Extensions.GetAngleZ(newRightPos - oldRightPos) - 90f;
				execInfo.Tires[1].localRotation = Quaternion.Euler(Vector3.forward * newRightTireAngle);
				execInfo.Tires[1].localPosition = newRightPos;

				// Check player hit.
				_ControlLoopTire_HitCheck(execInfo);
			}, duration);

			// Each end value becomes the next start, keeping the path continuous between quarter
			// turns.
			leftStartRadius = leftEndRadius;
			leftStartAngle = leftEndAngle;
			rightStartRadius = rightEndRadius;
			rightStartAngle = rightEndAngle;

			// Each quarter turn is 5% faster: 0.3, 0.285, 0.27075 and so on. For loopNum = 1 the
			// four turns total about 1.11s.
			duration *= 0.95f;
		}

		// Pre-calculate before getting off.
		float leftTireDirection = execInfo.Tires[0].localRotation.eulerAngles.z;
		float rightTireDirection = execInfo.Tires[1].localRotation.eulerAngles.z;
		Vector2 leftTireStartPos = execInfo.Tires[0].localPosition;
		Vector2 rightTireStartPos = execInfo.Tires[1].localPosition;

		yield return NORVIRIX.Fade.FloatFade((_t) => {
			// Move the tires forward, away from the screen.
			float newDistance = NikuEase.Lerp(0f, 800f, _t, NikuEase.EASING.QuadOut);
			execInfo.Tires[0].localPosition = leftTireStartPos + Vector2Extensions.GetRotated(Vector2.up, leftTireDirection) * newDistance;
			execInfo.Tires[1].localPosition = rightTireStartPos + Vector2Extensions.GetRotated(Vector2.up, rightTireDirection) * newDistance;

			// Fade out.
			float newAlpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuartIn);
			execInfo.Tires[0].script.alpha = newAlpha;
			execInfo.Tires[1].script.alpha = newAlpha;

			// Check player hit.
			_ControlLoopTire_HitCheck(execInfo);
		}, 0.4f);
	}

	/// <summary>
	/// Checks every character accepted by isTargetChr against each tire. Each tire uses hit slot 20
	/// + j, so one tire hits a given character once while overlapping. Leaving range clears the
	/// slot, so a later pass hits again.
	/// </summary>
	private void _ControlLoopTire_HitCheck(ControlLoopTireInfo execInfo)
	{
		for (int i = 0; i < G_Ring.ChrList.Count; ++i)
		{
			ChrStatus currentChr = G_Ring.ChrList[i];

			// Don't do anything if it's the attacker.
			if (!currentChr.isTargetChr())
				continue;
			
			for (int j = 0; j < execInfo.Tires.Count; ++j)
			{
				// Despite its name, sqrDistance holds the plain Vector2.Distance, and it is
				// compared with sizeH + HitRadius.
				float sqrDistance = Vector2.Distance(currentChr.nowpos2, execInfo.Tires[j].localPosition);
				int chrid = currentChr.chrid;

				// No hit, clear.
				if (sqrDistance > currentChr.sizeH + execInfo.HitRadius)
				{
					// Out of range clears the slot, allowing a fresh hit on the next overlap.
					HitManager.clrHit(20 + j, chrid);
				}
				// Hit!
				else
				{
					// Check if already hit.
					if (HitManager.chkHit(20 + j, chrid))
						continue;
					
					// Knockback.
					currentChr.chrBall.SetKnockBack();

					// Calculate damage.
					int damage = (int)GetSkillDmage(chrid);
					// Base damage comes per character from GetSkillDmage. The adjusted value is
					// the one shown and summed.
					int adjDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(chrid, execInfo.atkId, damage, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

					// Spawn impact effect on the hit character.
					_SetSkillHitEffect(execInfo.atkId, chrid, currentChr.nowpos2, 0.1f, false, false, currentChr, 1f, 1f, false);

					// Play damaged derp and SE.
					currentChr.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
					SoundManagerUI.Instance.PlaySE(SeId.SE_29);

					// Floating number.
					SetHitDmagePos(chrid, execInfo.atkId, adjDamage);

					// Report damage and hit.
					execInfo.totalDamage += adjDamage;
					HitManager.setHit(20 + j, chrid, currentChr.nowpos2);
				}
			}
		}
	}
	
	private void _ControlLoopTire_Cleanup(ControlLoopTireInfo execInfo)
	{
		// Destroys the tire effects and re-enables the attacker effects hidden in preparation.
		execInfo.DestroyEffects();
		execInfo.atkStatus.ToggleAllEffects(true);
	}

	#endregion
	
	#region ル「SP_StrawHatRevolution」
	
	/// <summary>
	/// SP専用スキル
	/// ル「クロスフォア-SP_StrawHatRevolution」
	/// </summary>
	public void PhaseSP_StrawHatRevolution()
	{
		StrawHatRevolutionHeadInfo execInfo = new StrawHatRevolutionHeadInfo();
		// The attacker comes from G_SklUseID and the receiver from G_SklHitID.
		execInfo.Initialize(G_SklUseID, G_SklHitID);
		
		// Lock the turn structure on the skill execution phase until it's done.
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_StrawHatRevolution(execInfo));
	}
	
	public void StrawHatRevolution_SkillArrow(bool _firstFlag)
	{
		_UpdateTagergetArrow(_firstFlag);
	}
	
	private IEnumerator _PhaseSP_StrawHatRevolution(StrawHatRevolutionHeadInfo execInfo)
	{
		// skillDmg is computed once here and consumed by the hat hit in
		// StrawHatRevolution_GoToEnemyPos.
		execInfo.skillDmg = (int)GetSkillDmage(G_SklHitID);
		
		yield return YieldInstructionCache.WaitForFixedUpdate;
		StrawHatRevolution_Preparation(execInfo);
		yield return this.WaitForFixedSeconds(0.3f);
		
		//1.分身ルさんを敵の近くへ移動させる
		yield return  StartCoroutine( StrawHatRevolution_JumpToEnemy(execInfo) );
		
		//2.ルさんが帽子を回してジャンプする
		yield return StartCoroutine( StrawHatRevolution_StartRotatingHat(execInfo) );
		
		//3.ルさんが帽子を回しながら敵に近付く
		yield return StartCoroutine( StrawHatRevolution_GoToEnemyPos(execInfo) );
		
		//4.敵が帽子撃ちされた勢いで（少し）飛ぶ
		yield return StartCoroutine( StrawHatRevolution_EnemyFly(execInfo) );
		
		//5.キャラがボールになって画面端に吸い込まれる演出
		yield return StartCoroutine( StrawHatRevolution_EnemyBecomeBall(execInfo) );
		
		//6.敵キャラクターが背景に向かって飛んでいく演出
		yield return StartCoroutine( StrawHatRevolution_OutFromScreen(execInfo) );
		
		//7.背景でジェット機の戦闘シーン
		yield return StartCoroutine( StrawHatRevolution_OnBackground(execInfo) );
		
		// Cutin with null arguments between the background scene and the return from it.
		yield return StartCoroutine( StartToEndCutinCo(null, null, null)); //カットイン
		
		yield return StartCoroutine( StrawHatRevolution_OutFromBackground(execInfo) );
		
		//9. ルさんの攻撃
		yield return StartCoroutine( StrawHatRevolution_FinalBlow(execInfo) );
		
		// A last damage update with 0 damage and count 0 is added to totalDamage, then a 0 popup
		// is placed.
		execInfo.totalDamage += (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		
		// The jump back is not awaited; spMobAnaStart starts while it plays.
		execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 300f, 3f, 0f, 1);
		
		yield return StartCoroutine( spMobAnaStart(execInfo.totalDamage) );
		StrawHatRevolution_Cleanup(execInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Hides effects and gauges for both characters, stops idle and damage animations, starts SP in
	/// MODE1VSALL with the extra flag, and passes only these two characters to
	/// CommonDropOtherToFilterBack.
	/// </summary>
	private void StrawHatRevolution_Preparation(StrawHatRevolutionHeadInfo execInfo)
	{
		execInfo.atkBall.SetOffsetRotZ(0f);
		execInfo.atkStatus.ToggleAllEffects(false);
		execInfo.rcvStatus.ToggleAllEffects(false);
		
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.ChgChrIdleOFF();
		
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
		
		execInfo.rcvBall.StopDamagedAnim();
		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvLife.HideDamageAnime();
		
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);
		
		CommonDropOtherToFilterBack(execInfo, new List<ChrStatus>(){
			execInfo.atkStatus,
			execInfo.rcvStatus
		});
	}
	
	private IEnumerator StrawHatRevolution_JumpToEnemy(StrawHatRevolutionHeadInfo execInfo)
	{
		//敵の近くまで近づいてくる演出
		Vector3 dir = execInfo.rcvStatus.nowpos.x > NIKU.RingMiddleCenter.x ? Vector3.left : Vector3.right; //キャラ左側か右側か（ルの画像は左向きのため画像のままジャンプ演出するとずれるため）
		// isPlayerOnLeft is true when the target is right of the ring middle; it later picks the
		// tilt sign.
		execInfo.isPlayerOnLeft = execInfo.rcvStatus.nowpos.x > NIKU.RingMiddleCenter.x ? true : false;
		
		Vector3 jumpPos = execInfo.rcvStatus.nowpos +dir*200f;
		
		RingCamera.ZoomInFree(NIKU.RingMiddleCenter.x, jumpPos.y, 0.25f, true);
		
		//クロスフォアスキルのジャンプ（プレイヤー、分身テスト）と同じモーション
		yield return CommonOffsetJumpPreliminaryMove(execInfo.atkStatus);
		
		execInfo.atkBall.SetCommonJumpTurnTo( jumpPos, 200f, 3f, 0f, 0);
		
		//移動待ち
		yield return StartCoroutine( execInfo.atkBall.WaitForConfReady() );
	}
	
	private IEnumerator StrawHatRevolution_StartRotatingHat(StrawHatRevolutionHeadInfo execInfo)
	{
		execInfo.strawHat.SetActive(true);
		// init runs before HatBiggerAnimation and startAnimation use the hat.
		execInfo.strawHat.script.init();
		yield return this.WaitForFixedSeconds(0.5f);
		
		SoundManagerUI.Instance.PlaySE(SeId.SE_118, 1f);
		//帽子現れる演出（ふっくら）
		yield return StartCoroutine( execInfo.strawHat.script.HatBiggerAnimation() );
		yield return this.WaitForFixedSeconds(0.5f);
		
		//くるくる+膨らむ
		execInfo.strawHat.script.startAnimation();
		SoundManagerUI.Instance.PlaySE(SeId.SE_56, 1f);
		yield return this.WaitForFixedSeconds(1f);
	}
	
	private IEnumerator StrawHatRevolution_GoToEnemyPos(StrawHatRevolutionHeadInfo execInfo)
	{
		// Tilt is −20° when isPlayerOnLeft is true, +20° otherwise.
		float targetAngle = execInfo.isPlayerOnLeft ? -20 : 20; //ルさんの構え角度
		Vector2 targetPos = execInfo.rcvStatus.nowpos2;  //につつく先は相手の位置
		
		Vector2 startPos = execInfo.atkStatus.nowpos2;
		// The 0.1s tilt is not awaited; it finishes during the DEVIL_WAIT_TIME pause.
		StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			float newAngle = NORVIRIX.Fade.Lerp(0f, targetAngle, _t, NORVIRIX.Easing.Linear); 	// ３で帽子を回した後に帽子回転させたまま向きに合わせてキャラ回転
			execInfo.atkBall.SetOffsetRotZ(newAngle);
		},0.1f));
		
		yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>{ //帽子カマエル演出.
			// The lunge reaches the target's position with QuadIn over 0.15s, and the hit follows
			// immediately.
			Vector2 newPos = NORVIRIX.Fade.Lerp(startPos, targetPos, _t, NORVIRIX.Easing.QuadIn); //敵の位置までキャラ本体移動
			execInfo.atkStatus.setNowPos( newPos );
		},0.15f));

		SoundManagerUI.Instance.PlaySE(SeId.SE_25, 1f);
		// The hit effect includes the receiver ball's offset, so it lands where the body is drawn.
		// The damage count here is 4.
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(), 0.01f, false, false, execInfo.rcvStatus, 1f, 1f, true);
		int damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg,
			4,
			NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage);
		execInfo.rcvLife.ShowDamageAnime();
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
	}
	
	private IEnumerator StrawHatRevolution_EnemyFly(StrawHatRevolutionHeadInfo execInfo)
	{
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		//回転をもとに戻す
		float startAngle = execInfo.atkBall.GetOffsetRotZ();
		StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			float newAngle = NORVIRIX.Fade.Lerp(startAngle, 0f, _t, NORVIRIX.Easing.Linear);
			execInfo.atkBall.SetOffsetRotZ(newAngle);
		},DEVIL_WAIT_TIME));
		
		// 帽子撃ちされて敵が飛んでいく
		Vector2 jumpEndPos = execInfo.atkStatus.nowpos2 + Vector2.up*execInfo.atkStatus.sizeH + Vector2.up*execInfo.rcvStatus.sizeH;
	
		execInfo.rcvBall.SetCommonJumpTurnTo( jumpEndPos, PHANTOM_JUMP_MOVE, 2f, 180f, 1);
		
		yield return StartCoroutine( execInfo.rcvBall.WaitForConfReady() );
	}
	
	private IEnumerator StrawHatRevolution_EnemyBecomeBall(StrawHatRevolutionHeadInfo execInfo)
	{
		execInfo.rcvLife.HideDamageAnime();
		Vector2 headOffsetPos = Vector2.down*50f;
		
		#region 頭を下げて行く演出
		// The head sinks 50 units over 1.2s, unawaited, while the ball hops below play.
		Coroutine headSinking = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			Vector2 newHeadPos = NORVIRIX.Fade.Lerp(Vector2.zero, headOffsetPos, _t, NORVIRIX.Easing.Linear);
			execInfo.rcvBall.SetHeadOnlyOffset(newHeadPos);
		}, 1.2f));
		#endregion
		
		//頭が下がる演出の間にボールポーズ
		const float RANGE = 60f; //ボールポーズの振れ幅
		
		float range = RANGE;
		// The hop points lie 60 units left and right of the target, scaled by the attacker's
		// chrScale; a chrScale of 1.5 gives ±90.
		Vector2 jumpStartPos1 = execInfo.rcvStatus.nowpos2 + Vector2.left*range*execInfo.atkStatus.chrScale;
		Vector2 jumpStartPos2 = execInfo.rcvStatus.nowpos2 + Vector2.right*range*execInfo.atkStatus.chrScale;
		
		//1.手前
		SoundManagerUI.Instance.PlaySE(SeId.SE_153, 1f);
		// Four hops alternate between the two sides with heights 120 and 100. Each waits for the
		// ball to be ready, and the last argument is 2 for the first pair and 3 for the second.
		execInfo.rcvBall.SetCommonJumpTurnTo( jumpStartPos1, 120f, 3f, 180f, 2);
		yield return StartCoroutine( execInfo.rcvBall.WaitForConfReady() );
		
		//2.奥
		SoundManagerUI.Instance.PlaySE(SeId.SE_153, 1f);
		execInfo.rcvBall.SetCommonJumpTurnTo( jumpStartPos2, 100f, 3f, 180f, 2);
		yield return StartCoroutine( execInfo.rcvBall.WaitForConfReady() );
		
		//3.手前
		SoundManagerUI.Instance.PlaySE(SeId.SE_153, 1f);
		execInfo.rcvBall.SetCommonJumpTurnTo( jumpStartPos1, 120f, 3f, 180f, 3);
		yield return StartCoroutine( execInfo.rcvBall.WaitForConfReady() );
		
		//4.奥
		SoundManagerUI.Instance.PlaySE(SeId.SE_153, 1f);
		execInfo.rcvBall.SetCommonJumpTurnTo( jumpStartPos2, 100f, 3f, 180f, 3);
		yield return StartCoroutine( execInfo.rcvBall.WaitForConfReady() );
		
		// Waits for the head tween in case the hops finished before its 1.2s.
		yield return headSinking;
	}
	#endregion
}
