/*
 * Runs two special-skill sequences as chains of coroutines. For each skill, a synchronous entry
 * method builds an info object, sets the phase to SKLEXECWAIT and starts a driver coroutine. The
 * driver awaits its steps in a fixed order and finishes with spMobAnaStart on the info object's
 * totalDamage, then sets the phase to TURNEND. The info object is the only state the steps share:
 * it holds the attacker and receiver, the effect holders, flags and accumulated damage. Some steps
 * are started without waiting, so they run beside the driver; the onomatopoeia loop stops only
 * through a flag on the info object.
 */
using UnityEngine;
using System.Collections.Generic;
public partial class SeqBattle : UIBase
{
	void _PhaseConductiveMagnetPowerStart()
	{
		// The info object is initialized from the current skill user and hit IDs before any of its
		// character fields are read below.
		ConductiveMagnetPowerInfo execInfo = new ConductiveMagnetPowerInfo();
		execInfo.Initialize(G_SklUseID, G_SklHitID);
		// The magnet effect is created here but stays inactive until after the cut-in, when the
		// driver coroutine initializes it with the ring side.
		execInfo.magnetPowerEffect = new SpSkillEffect<DendouMagnetPowerEffect>(((Component)ParticleEffect.Instance).gameObject, SpSkillEffectPrefabType.Main, null, null, null);
		execInfo.magnetPowerEffect.localPosition = NIKU.RING_CENTER_POS2;
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0.0f, false);
		// SKLEXECWAIT stays in force until the driver coroutine sets TURNEND as its last step.
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(PhaseConductiveMagnetPowerStartCo(execInfo));
	}

	System.Collections.IEnumerator PhaseConductiveMagnetPowerStartCo(ConductiveMagnetPowerInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return this.WaitForFixedSeconds(0.20f);
		yield return StartCoroutine(ConductiveMagnetPowerJumpToRopeMotion(execInfo));
		yield return StartCoroutine(StartToEndCutinCo());
		execInfo.magnetPowerEffect.script.Initialize(execInfo.isInitRingRight);
		execInfo.magnetPowerEffect.SetActive(true);
		// The onomatopoeia loop is not awaited; it keeps spawning during the effect animation and
		// the strikes, and stops only when ConductiveMagnetPowerStopOnomatopeia clears its flag.
		StartCoroutine(ConductiveMagnetPowerStartOnomatopeia(execInfo));
		yield return this.WaitForFixedSeconds(0.5f);
		yield return StartCoroutine(execInfo.magnetPowerEffect.script.StartAnimationExec(execInfo.rcvStatus));
		yield return StartCoroutine(ConductiveMagnetPowerHitToRopeMotion(execInfo));
		execInfo.magnetPowerEffect.script.Hide();
		ConductiveMagnetPowerStopOnomatopeia(execInfo);
		// The wake-up motion is not awaited, so it plays alongside the crowd animation below.
		StartCoroutine(ConductiveMagnetPowerWakeUpIfEnemyAlive(execInfo));
		// Sets the move speed of every character in the ring to zero before the crowd animation.
		G_Ring.ChrList.ForEach((ChrStatus aChrStatus) => {
			aChrStatus.setMoveSpd(0.0d);
		});
		// totalDamage here is the value written by the final isMain strike; the two earlier
		// strikes do not add to it.
		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
		execInfo.magnetPowerEffect.Destroy();
		execInfo.atkBall.ChgChrIdleON();
		execInfo.atkBall.SetOffsetRotZ(0.0f, false);
		// Passes true for the same two IDs that the jump-to-rope step passed false.
		_DispSpChrEffectJump(true, new int[] { execInfo.atkId, execInfo.rcvId });
		// The receiver's wait pattern is restored only if it survived; otherwise its current
		// pattern is left as it is.
		if (execInfo.rcvStatus.isEnemyAlive) {
			execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		}
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Takes the attacker out of idle, hides both life gauges, and jumps the attacker to the ring
	/// middle on the side given by isInitRingRight. One sound plays at takeoff and another once
	/// WaitForConfReady reports the jump finished.
	/// </summary>
	System.Collections.IEnumerator ConductiveMagnetPowerJumpToRopeMotion(ConductiveMagnetPowerInfo execInfo)
	{
		execInfo.atkBall.ChgChrIdleOFF();
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
		_DispSpChrEffectJump(false, new int[] { execInfo.atkId, execInfo.rcvId });
		yield return this.WaitForFixedSeconds(0.20f);
		Vector2 jumpPos = (execInfo.isInitRingRight) ? NIKU.RingMiddleRight : NIKU.RingMiddleLeft;
		execInfo.atkBall.SetCommonJumpTo(jumpPos, 60.0f, 4.0f);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_65);
		yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_57);
		yield return this.WaitForFixedSeconds(0.20f);
	}

	/// <summary>
	/// Moves the receiver through three strikes that chain end to end: center, then
	/// center+(x,-210), then center+(x,210), then the ring middle opposite the attacker's side.
	/// With isInitRingRight true, x is 100 and the final point is RingMiddleLeft. Only the third
	/// strike is isMain.
	/// </summary>
	System.Collections.IEnumerator ConductiveMagnetPowerHitToRopeMotion(ConductiveMagnetPowerInfo execInfo)
	{
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		Vector2 startPos = NIKU.RING_CENTER_POS3;
		float targetX = (execInfo.isInitRingRight) ? 100.0f : JRS_RCVSTAND_X;
		Vector2 targetPos1 = new Vector3(targetX, -210.0f) + NIKU.RING_CENTER_POS3;
		Vector2 targetPos2 = new Vector3(targetX, 210.0f) + NIKU.RING_CENTER_POS3;
		Vector2 targetPos3 = (execInfo.isInitRingRight) ? NIKU.RingMiddleLeft : NIKU.RingMiddleRight;
		// Each strike's pull target is the previous strike's landing point, so the second strike's
		// pull phase changes only lift and rotation, not position.
		yield return StartCoroutine(ConductiveMagnetPowerStrikeMotion(execInfo, startPos, targetPos1, false, 0.50f));
		yield return StartCoroutine(ConductiveMagnetPowerStrikeMotion(execInfo, targetPos1, targetPos2, false, 0.10f));
		yield return StartCoroutine(ConductiveMagnetPowerStrikeMotion(execInfo, targetPos2, targetPos3, true, 0.50f));
		// Gauges hidden in the jump step are shown again only after all three strikes.
		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
		execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
		yield return this.WaitForFixedSeconds(0.1f);
		// The wall-bound direction is the opposite of the starting side: a right start bounces LT,
		// a left start bounces RT.
		if (execInfo.isInitRingRight) {
			ChkWallBound(execInfo.rcvId, true, true, NIKU_ENUMS.NIKUDIR.LT);
		} else {
			ChkWallBound(execInfo.rcvId, true, true, NIKU_ENUMS.NIKUDIR.RT);
		}
		yield return this.WaitForFixedSeconds(0.50f);
	}

	/// <summary>
	/// Runs one strike in two eased phases, then applies the hit. The pull phase raises the
	/// receiver's visual offset from 0 to 150, moves it from its current position to pullPos and
	/// turns it, all over floatDuration. The fall phase drops the offset back to 0 and moves it to
	/// fallPos with BackIn easing over 0.3 s.
	/// </summary>
	System.Collections.IEnumerator ConductiveMagnetPowerStrikeMotion(ConductiveMagnetPowerInfo execInfo, Vector3 pullPos, Vector3 fallPos, bool isMain, float floatDuration)
	{
		// The start is read from the receiver's live position, not from an argument, so the pull
		// begins wherever the previous motion left it.
		Vector2 startPos = execInfo.rcvStatus.nowpos;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			float pullDepth = NikuEase.Lerp(0.0f, 150.0f, _t, NikuEase.EASING.Linear);
			Vector2 futBallPos = NikuEase.Lerp(startPos, pullPos, _t, NikuEase.EASING.Linear);
			// The rotation restarts from 0 on every strike and ends at 90 or KMO_TURN_ROT
			// depending on the side.
			float roteateFutBall = NikuEase.Lerp(0.0f, (execInfo.isInitRingRight) ? 90.0f : KMO_TURN_ROT, _t, NikuEase.EASING.Linear);
			execInfo.rcvBall.SetOffsetPos(Vector2.up * pullDepth);
			execInfo.rcvStatus.setNowPos(futBallPos, true);
			execInfo.rcvBall.SetOffsetRotZ(roteateFutBall, false);
		}, floatDuration, false));
		// The fade above is already awaited, so this wait holds the receiver at full lift for
		// another floatDuration before the fall.
		yield return this.WaitForFixedSeconds(floatDuration);
		// Re-read because the pull phase moved the receiver.
		startPos = execInfo.rcvStatus.nowpos;
		Vector2 targetPos = (execInfo.isInitRingRight) ? NIKU.RingMiddleLeft : NIKU.RingMiddleRight;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			float pullDepth = NikuEase.Lerp(150.0f, 0.0f, _t, NikuEase.EASING.BackIn);
			Vector2 futBallPos = NikuEase.Lerp(startPos, fallPos, _t, NikuEase.EASING.BackIn);
			execInfo.rcvBall.SetOffsetPos(Vector2.up * pullDepth);
			execInfo.rcvStatus.setNowPos(futBallPos, true);
		}, 0.3f, false));
		G_BoundEffect.SetBoundEx(40.0, 0.5f, false, 15, false);
		HitStop.Instance.SetHitStop(execInfo.atkId, NIKU_ENUMS.HITTYPE.SKILL, true, 0.0f);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
		int skillDamage = (int)GetSkillDmage(execInfo.rcvId);
		// Fixed at false, so the hit effect below never uses its weak-point variant in this skill.
		bool isHitWeakPoint = false;
		_SetSkillHitEffect(
			execInfo.atkId,
			execInfo.rcvId,
			execInfo.rcvStatus.nowpos,
			0.25f,
			false,
			isHitWeakPoint,
			execInfo.atkStatus);
		// For the main strike, the computed damage overwrites totalDamage, and the shown number is
		// that damage minus the receiver's getSklDmage. Other strikes also fire a 140-radius
		// shockwave at the landing point and show their full damage.
		if (isMain) {
			int damage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, skillDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			execInfo.totalDamage = damage;
			SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (damage - execInfo.rcvStatus.getSklDmage()));
		} else {
			int damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, skillDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			ShowCommonShockWaveEffect(fallPos, 140.0f);
			ShockWaveHitCheckAndDamageWithAddStatusVs1(execInfo, fallPos, 140.0f, 5, false);
			SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage);
		}
	}

	/// <summary>
	/// Does nothing if the receiver is dead. Otherwise, after 0.1 s, the receiver jump-turns in
	/// place to the side's angle, waits 1 s, then jump-turns back to 0 so it ends upright.
	/// </summary>
	System.Collections.IEnumerator ConductiveMagnetPowerWakeUpIfEnemyAlive(ConductiveMagnetPowerInfo execInfo)
	{
		if (execInfo.rcvStatus.isEnemyAlive) {
			yield return this.WaitForFixedSeconds(0.1f);
			execInfo.rcvBall.SetCommonJumpTurnTo(execInfo.rcvStatus.nowpos, 60.0f, 4.0f, (execInfo.isInitRingRight) ? 90.0f : KMO_TURN_ROT, 2);
			yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());
			yield return this.WaitForFixedSeconds(1.0f);
			execInfo.rcvBall.SetCommonJumpTurnTo(execInfo.rcvStatus.nowpos, 60.0f, 4.0f, 0.0f, 1);
			yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());
		}
	}

	/// <summary>
	/// Spawns an onomatopoeia every 0.5 s at a random spot, with x between -50 and 100 and y
	/// between 50 and 150. The flag is checked only after each wait, so the loop can run up to 0.5
	/// s past a stop request but never spawns after it.
	/// </summary>
	System.Collections.IEnumerator ConductiveMagnetPowerStartOnomatopeia(ConductiveMagnetPowerInfo execInfo)
	{
		execInfo.isPlayingOnomatopeia = true;
		while (execInfo.isPlayingOnomatopeia) {
			Vector3 pos = new Vector3(Random.Range(-50.0f, 100.0f), Random.Range(50.0f, 150.0f));
			_StartSkillOnomatopoeia(G_SklUseID, pos.x, pos.y, true, 1, 1);
			yield return this.WaitForFixedSeconds(0.5f);
		}
	}

	void ConductiveMagnetPowerStopOnomatopeia(ConductiveMagnetPowerInfo execInfo)
	{
		execInfo.isPlayingOnomatopeia = false;
	}

	/// <summary>
	/// Public entry point; all the setup happens in _PhaseSP_DeathCrossDrop_Start.
	/// </summary>
	public void PhaseDeathCrossDropStart()
	{
		_PhaseSP_DeathCrossDrop_Start();
	}

	void _PhaseSP_DeathCrossDrop_Start()
	{
		DeathCrossDropInfo execInfo = new DeathCrossDropInfo();
		_DeathCrossDrop_Preparation(execInfo);
		// SKLEXECWAIT is set before the driver starts, and the driver sets TURNEND only after
		// cleanup.
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_DeathCrossDrop(execInfo));
	}

	/// <summary>
	/// Steps are yielded as nested enumerators, so each one finishes before the next starts; only
	/// the fixed waits between them add extra timing.
	/// </summary>
	System.Collections.IEnumerator _PhaseSP_DeathCrossDrop(DeathCrossDropInfo execInfo)
	{
		yield return new WaitForFixedUpdate();
		yield return this.WaitForFixedSeconds(0.5f);
		yield return _DeathCrossDrop_JumpOutOfScreen(execInfo);
		yield return _DeathCrossDrop_JumpInToScreen(execInfo);
		yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);
		yield return _DeathCrossDrop_CallThunder(execInfo);
		yield return this.WaitForFixedSeconds(0.2f);
		yield return _DeathCrossDrop_ThunderFall(execInfo);
		yield return this.WaitForFixedSeconds(0.4f);
		yield return _DeathCrossDrop_SetupCross(execInfo);
		yield return this.WaitForFixedSeconds(0.3f);
		yield return _DeathCrossDrop_DropOutOfScreen(execInfo);
		yield return _DeathCrossDrop_DropInToScreen(execInfo);
		yield return _DeathCrossDrop_Explosion(execInfo);
		yield return this.WaitForFixedSeconds(0.3f);
		yield return _DeathCrossDrop_Finish(execInfo);
		yield return RingCamera.Instance.zoomOutCoroutine(0.25f);
		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
		// Cleanup runs after the crowd animation, so the effects remain available until then.
		_DeathCrossDrop_CleanUp(execInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Creates seven effect holders under different parents: background under a named transform
	/// path, backlight under the attacker's character base, two rakurai effects under the particle
	/// effect, and two Thunder holders plus a Lightning holder under the bullet manager. It then
	/// starts the sequence in 1VS1 mode, which the drop-out step later switches to 1VSALL.
	/// </summary>
	void _DeathCrossDrop_Preparation(DeathCrossDropInfo execInfo)
	{
		execInfo.Initialize(G_SklUseID, G_SklHitID);
		Transform BGParent = Instance.G_Transform.FindChild("LayerMove/LayerTOP/R3500");
		execInfo.backgroundEff = new SpSkillEffect<DeathCrossDropBackground>(BGParent.gameObject, SpSkillEffectPrefabType.Main, null, null, null);
		execInfo.backlightEff = new SpSkillEffect<DeathCrossDropBacklight>(((Component)execInfo.atkBall.G_TransChrBase).gameObject, SpSkillEffectPrefabType.Other, "Backlight", null, null);
		execInfo.rakuraiEff = new SpSkillEffect<DeathCrossDropRakurai>(((Component)ParticleEffect.Instance).gameObject, SpSkillEffectPrefabType.Other, "Rakurai", null, null);
		execInfo.rakuraiPointEff = new SpSkillEffect<DeathCrossDropRakuraiPoint>(((Component)ParticleEffect.Instance).gameObject, SpSkillEffectPrefabType.Other, "RakuraiPoint", null, null);
		execInfo.lThunder = new SpSkillEffect<GameObject>(((Component)BulletManager.Instance).gameObject, SpSkillEffectPrefabType.Other, "Thunder", null, null);
		execInfo.rThunder = new SpSkillEffect<GameObject>(((Component)BulletManager.Instance).gameObject, SpSkillEffectPrefabType.Other, "Thunder", null, null);
		execInfo.lightningEff = new SpSkillEffect<DeathCrossDropLightning>(((Component)BulletManager.Instance).gameObject, SpSkillEffectPrefabType.Other, "Lightning", null, null);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0.0f, false);
		execInfo.atkBall.BackFireStop();
		execInfo.atkBall._DispBossFire(false);
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
		// Attacker and receiver go through different effect-display calls; both are given false
		// here.
		_DispSpChrEffectJump(false, new int[] { execInfo.atkId });
		_DispSpChrEffectDefaultChrId(false, new int[] { execInfo.rcvId });
	}

	/// <summary>
	/// The attacker leaves the screen first. The receiver's damage animation and one status flag
	/// are then cleared, and the background swap is awaited.
	/// </summary>
	System.Collections.IEnumerator _DeathCrossDrop_JumpOutOfScreen(DeathCrossDropInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return CommonOffsetJumpOutOfScreen(execInfo.atkStatus);
		execInfo.rcvLife.HideDamageAnime();
		execInfo.rcvStatus.clrStatusFlag(33554432UL);
		execInfo.backgroundEff.SetActive(true);
		yield return execInfo.backgroundEff.script.ChangeBG(null);
	}

	/// <summary>
	/// Places the attacker at the ring center with its visual offset 1000 below, then eases the
	/// offset to zero over 0.4 s. The background's GoesUp fires 0.15 s into that fall, and the fade
	/// is awaited afterwards so the step lasts about 0.4 s.
	/// </summary>
	System.Collections.IEnumerator _DeathCrossDrop_JumpInToScreen(DeathCrossDropInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		execInfo.atkStatus.nowpos = NIKU.RING_CENTER_POS3;
		execInfo.atkBall.SetPos(NIKU.RING_CENTER_POS3);
		execInfo.atkBall.SetOffsetPos(Vector2.down * 1000.0f);
		Coroutine co = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			execInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector2.down * 1000.0f, Vector2.zero, _t, NikuEase.EASING.QuadOut));
		}, 0.4f, false));
		yield return this.WaitForFixedSeconds(0.15f);
		execInfo.backgroundEff.script.GoesUp();	
		yield return co;
	}

	System.Collections.IEnumerator _DeathCrossDrop_CallThunder(DeathCrossDropInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		execInfo.backlightEff.SetActive(true);
		// The background darkening starts without waiting and runs while the backlight animation
		// is awaited.
		StartCoroutine(execInfo.backgroundEff.script.DarkenBg(0.3f));
		yield return execInfo.backlightEff.script.PlayAnimation();
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_157);
		yield return execInfo.backgroundEff.script.Darken(0.8f);
		yield return this.WaitForFixedSeconds(0.30f);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_158);
		execInfo.rakuraiEff.SetActive(true);
		yield return execInfo.rakuraiEff.script.Rakurai(() => {});
	}

	/// <summary>
	/// Places the two thunders at the attacker's position plus or minus atkSize horizontally. Each
	/// is pushed out along the up vector rotated by the same angle with opposite signs, then slides
	/// back to its base point over 0.1 s. The right thunder moves first and the left after a wait;
	/// both fades are then awaited together.
	/// </summary>
	System.Collections.IEnumerator _DeathCrossDrop_ThunderFall(DeathCrossDropInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 lPos = execInfo.AtkPos + Vector3.left * execInfo.atkSize;
		Vector3 rPos = execInfo.AtkPos + Vector3.right * execInfo.atkSize;
		execInfo.lThunder.SetActive(true);
		execInfo.lThunder.localPosition = lPos + Vector3Extensions.GetZRotated(Vector3.up, PB_1ST_JUMP_HEIGHT) * ARROW_LX3;
		execInfo.lThunder.localRotation = Quaternion.AngleAxis(PB_1ST_JUMP_HEIGHT, Vector3.forward);
		execInfo.rThunder.SetActive(true);
		execInfo.rThunder.localPosition = rPos + Vector3Extensions.GetZRotated(Vector3.up, - PB_1ST_JUMP_HEIGHT) * ARROW_LX3;
		execInfo.rThunder.localRotation = Quaternion.AngleAxis(- PB_1ST_JUMP_HEIGHT, Vector3.forward);
		// 落雷1
		List<Coroutine> coList = new List<Coroutine>();
		Vector3 curRPos = execInfo.rThunder.localPosition;
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
				execInfo.rThunder.localPosition = NikuEase.Lerp(curRPos, rPos, _t, NikuEase.EASING.QuadOut);
			}, 0.1f, false)));
		yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
		// 落雷2
		Vector3 curLPos = execInfo.lThunder.localPosition;
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
				execInfo.lThunder.localPosition = NikuEase.Lerp(curLPos, lPos, _t, NikuEase.EASING.QuadOut);
			}, 0.1f, false)));	
		yield return this.WaitForCoroutineGroup(coList);
	}

	/// <summary>
	/// Slides both thunders to a point 1.5 atkSize below the attacker and turns the left one to 90
	/// and the right one to 0, so they meet at right angles. For example, an atkSize of 40 puts the
	/// meeting point 60 below the attacker.
	/// </summary>
	System.Collections.IEnumerator _DeathCrossDrop_SetupCross(DeathCrossDropInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 lPos = execInfo.lThunder.localPosition;
		Vector3 rPos = execInfo.rThunder.localPosition;
		Vector3 footPos = execInfo.AtkPos + Vector3.down * execInfo.atkSize * 1.5f;
		Coroutine co = StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
				execInfo.lThunder.localPosition = NikuEase.Lerp(lPos, footPos, _t, NikuEase.EASING.QuadOut);
				execInfo.lThunder.localRotation = Quaternion.AngleAxis(NikuEase.Lerp(PB_1ST_JUMP_HEIGHT, 90.0f, _t, NikuEase.EASING.Linear), Vector3.forward);
				execInfo.rThunder.localPosition = NikuEase.Lerp(rPos, footPos, _t, NikuEase.EASING.QuadOut);
				execInfo.rThunder.localRotation = Quaternion.AngleAxis(NikuEase.Lerp(- PB_1ST_JUMP_HEIGHT, 0.0f, _t, NikuEase.EASING.Linear), Vector3.forward);
			}, 0.3f, false));
		yield return this.WaitForFixedSeconds(0.2f);
		// The attack pattern switches 0.2 s into the 0.3 s fade, before the cross is complete.
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		yield return co;
		execInfo.lightningEff.localPosition = footPos;
		execInfo.lightningEff.SetActive(true);
		// The lightning animation is not awaited; the fixed 0.4 s wait below paces the step
		// instead.
		StartCoroutine(execInfo.lightningEff.script.PlayAnimation());
		yield return this.WaitForFixedSeconds(0.4f);
	}

	/// <summary>
	/// Moves the attacker's offset and both thunders down 1000 with the same per-frame offset, so
	/// the cross stays aligned with the attacker as it leaves. The background's GoesDown fires 0.15
	/// s in, and the camera zoom runs in the RevertBG callback.
	/// </summary>
	System.Collections.IEnumerator _DeathCrossDrop_DropOutOfScreen(DeathCrossDropInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 lPos = execInfo.lThunder.localPosition;
		Vector3 rPos = execInfo.rThunder.localPosition;
		Coroutine co = StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
				Vector3 futPos = NikuEase.Lerp(Vector2.zero, Vector2.down * 1000.0f, _t, NikuEase.EASING.QuadIn);
				execInfo.atkBall.SetOffsetPos(futPos);
				execInfo.lThunder.localPosition = lPos + futPos;
				execInfo.rThunder.localPosition = rPos + futPos;
			}, 0.4f, false));
		yield return this.WaitForFixedSeconds(0.15f);
		execInfo.backgroundEff.script.GoesDown();
		yield return co;
		yield return this.WaitForFixedSeconds(0.1f);
		yield return execInfo.backgroundEff.script.RevertBG(() => {
			execInfo.backgroundEff.script.RemoveFilter();
			RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.01f);
		});
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
	}

	/// <summary>
	/// Sets the attacker's logical position above the receiver by 0.8 of their combined sizes, for
	/// example 80 units for sizes 40 and 60. It draws the ball at the receiver's position with a
	/// 1000-unit upward offset.
	/// </summary>
	System.Collections.IEnumerator _DeathCrossDrop_DropInToScreen(DeathCrossDropInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		execInfo.atkStatus.nowpos = execInfo.RcvPos + Vector3.up * (execInfo.atkSize + execInfo.rcvSize) * 0.8f;
		execInfo.atkBall.SetPos(execInfo.RcvPos);
		execInfo.atkBall.SetOffsetPos(Vector2.up * 1000.0f);
		Vector3 thunderOffset = Vector3.down * execInfo.atkSize * 1.5f;
		// The thunders start at the attacker's position plus its current offset, then follow the
		// same easing offset as the attacker, so they drop with it.
		Vector3 thunderPos = execInfo.AtkPos + (Vector3)execInfo.AtkOffsetPos + thunderOffset;
		execInfo.lThunder.localPosition = thunderPos;
		execInfo.rThunder.localPosition = thunderPos;
		Vector3 lPos = execInfo.AtkPos + thunderOffset;
		Vector3 rPos = execInfo.AtkPos + thunderOffset;
		yield return NORVIRIX.Fade.FloatFade(
			(_t) => {
				Vector3 futPos = NikuEase.Lerp(Vector2.up * 1000.0f, Vector2.zero, _t, NikuEase.EASING.QuadIn);
				execInfo.atkBall.SetOffsetPos(futPos);
				execInfo.lThunder.localPosition = lPos + futPos;
				execInfo.rThunder.localPosition = rPos + futPos;
			}, 0.4f, false);
		// The receiver switches to its damage pattern only after the drop lands.
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
	}

	System.Collections.IEnumerator _DeathCrossDrop_Explosion(DeathCrossDropInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The blast effect below is started without waiting; the 0.4 s wait separates the flash
		// from the crack, bound and area damage.
		HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true);
		_StartSkillOnomatopoeia(execInfo.rcvId, 50.0f, 80.0f, true, 1, 1);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33);
		execInfo.rakuraiPointEff.localPosition = execInfo.RcvPos;
		execInfo.rakuraiPointEff.SetActive(true);
		StartCoroutine(execInfo.rakuraiPointEff.script.RakuraiBlast());
		yield return this.WaitForFixedSeconds(0.40f);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
		GimicManager.Instance.SetGimicPrefab(execInfo.RcvPos.x, execInfo.RcvPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5.0f);
		G_BoundEffect.SetBoundEx(100.0, 0.5f, true, AS_ANGLE_2ND, false);
		ShowCommonShockWaveEffect(execInfo.RcvPos, 175.0f);
		// Every character inside the 175-radius circle at the receiver is damaged.
		List<ChrStatus> targetList = SPCircleAreaHitCheck(execInfo, execInfo.RcvPos, 175.0f);
		targetList.ForEach((_cs) => {
			int damage;
			// The direct target uses -1 and the weak-hit flag, and its shown number subtracts
			// getSklDmage. Others use 3, never show the weak variant, and show their full damage.
			if (_cs.chrid == execInfo.rcvId) {
				damage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_cs.chrid, execInfo.atkId, execInfo.oneHitDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
				_SetSkillHitEffect(
					execInfo.atkId,
					_cs.chrid,
					_cs.nowpos,
					0.50f,
					false,
					execInfo.isHitWeak,
					execInfo.atkStatus);
				SetHitDmagePos(_cs.chrid, execInfo.atkId, (damage - _cs.getSklDmage()));
				// Each hit is added to totalDamage; hits of 300, 120 and 120 add 540 to what the
				// driver passes to spMobAnaStart.
				execInfo.totalDamage += damage;
			} else {
				damage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_cs.chrid, execInfo.atkId, execInfo.oneHitDamage, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
				_SetSkillHitEffect(
					execInfo.atkId,
					_cs.chrid,
					_cs.nowpos,
					0.50f,
					false,
					false,
					execInfo.atkStatus);
				SetHitDmagePos(_cs.chrid, execInfo.atkId, damage);
				execInfo.totalDamage += damage;
			}
			// Knockback applies only to targets still alive after their damage.
			if (_cs.isEnemyAlive) {
				_cs.chrBall.SetKnockBack();
			}
		});
		yield return this.WaitForFixedSeconds(0.50f);
	}
}
