/*
 * Runs two scripted special moves of the battle sequence as coroutines. The first is built from a
 * DemonicFightInfo and the second from a ReversalPileDriverInfo, each holding the attacker and
 * receiver. The demonic fight sets SKLEXECWAIT, then awaits its stages in a fixed order with fixed
 * waits between them. Each stage starts from the positions the previous one left, so reordering
 * them moves the characters. Both moves end by running spMobAnaStart with the total damage,
 * restoring effects and setting TURNEND. SortFlag is shared state: the priority helper waits a
 * frame only while it is set, and the demonic finish sets it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NORVIRIX;
using Beltelio;
using Niku;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Battle/n_seq スペシャル関数
/// </summary>
public partial class SeqBattle : UIBase
{
	#region 必殺technique

	/// <summary>
	/// Returns as soon as the coroutine starts. The phase stays SKLEXECWAIT until the coroutine
	/// sets TURNEND at its end. The info is initialized before the coroutine, which reads atkId and
	/// rcvId from it.
	/// </summary>
	public void PhaseSP_DemonicFight()
	{
		var execInfo = new DemonicFightInfo();
		execInfo.Initialize(
			G_SklUseID,
			G_SklHitID);

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

		StartCoroutine(_PhaseSP_DemonicFight(execInfo));

	}
	private IEnumerator _PhaseSP_DemonicFight(DemonicFightInfo execInfo)
	{
		// The weak-point result and skillDmg are computed once here. Every later hit effect and
		// damage update reuses them.
		execInfo.isWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
		execInfo.skillDmg = GetSkillDamageWeakCheck(execInfo.rcvId, execInfo.isWeakPoint);

		// Effects must be hidden before the Zanzou effect is shown.
		_DemonicFight_Preparation(execInfo);
		execInfo.Zanzou.SetActive(true);
		execInfo.Zanzou.script.Play();
		RingCamera.ZoomINCHR(execInfo.atkId, execInfo.atkId, 0.25f);
		// The fixed waits between stages add up to 2.9 s, on top of each stage's own fade
		// durations.
		yield return this.WaitForFixedSeconds(0.5f);
		yield return _DemonicFight_InnerDemon(execInfo);

		yield return this.WaitForFixedSeconds(0.4f);
		yield return _DemonicFight_HeadbuttAttack(execInfo);

		yield return this.WaitForFixedSeconds(0.1f);
		yield return _DemonicFight_Sommersault(execInfo);
		yield return this.WaitForFixedSeconds(0.2f);
		yield return _DemonicFight_HelmetStab(execInfo);

		yield return this.WaitForFixedSeconds(0.5f);
		yield return _DemonicFight_Buster(execInfo);


		yield return this.WaitForFixedSeconds(0.7f);
		yield return _DemonicFight_LetGo(execInfo);

		yield return this.WaitForFixedSeconds(0.5f);
		// All per-hit damage has already been applied by the stages. This call passes zero damage
		// with hit type LAST to get the final total, and the total is cast to int for
		// spMobAnaStart.
		execInfo.totalDamage =
			(int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId,execInfo.atkId,0,false,false,true);
		// The Zanzou effect stops only after the last throw, so it spans every stage.
		execInfo.Zanzou.script.Stop(false);
		RingCamera.ZoomOUT(_zoomspd: 0.25f);

		yield return spMobAnaStart(execInfo.totalDamage);

		// Effects are restored before TURNEND is set.
		_DemonicFight_Finish(execInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}
	/// <summary>
	/// The attacker's effects are hidden with AtkEffectsParam. _DemonicFight_Finish shows them
	/// again with the same option. The receiver uses no option on either side.
	/// </summary>
	private void _DemonicFight_Preparation(DemonicFightInfo execInfo)
	{
		execInfo.atkStatus.ToggleAllEffects(showEffect: false, option: execInfo.AtkEffectsParam);
		execInfo.atkBall.BackFireStop();
		execInfo.atkBall.ChgChrIdleOFF();

		execInfo.rcvStatus.ToggleAllEffects(showEffect: false);
	}
	/// <summary>
	/// DemonicFightInfo is passed here through its SpAttackVar1vs1 type. The side in front gets
	/// priority 710 and the other 700. Only the first call while SortFlag is set clears the flag
	/// and waits for end of frame. Later calls set priorities in the same frame until
	/// _DemonicFight_Finish sets SortFlag again.
	/// </summary>
	private IEnumerator _DemonicFight_SortPriority(SpAttackVar1vs1 execInfo, bool isAtkInFront)
	{
		// フレームを飛ばしてプライオリティを変更しようとすると問題があるため、これで対応してます
		if (SortFlag)
		{
			SortFlag = false;
			yield return YieldInstructionCache.WaitForEndOfFrame;
		}
		execInfo.atkBall.SetPriority(isAtkInFront ? 710 : 700);
		execInfo.rcvBall.SetPriority(!isAtkInFront ? 710 : 700);
	}
	/// <summary>
	/// Runs four steps in order: a 1 s spin-in that grows and fades up, a 0.5 s tint from black to
	/// white, a 0.5 s hold, and a 0.5 s return to the origin while it shrinks and fades out.
	/// </summary>
	private IEnumerator _DemonicFight_InnerDemon(DemonicFightInfo execInfo)
	{
		execInfo.Akuma.SetActive(true);

		// The direction is 1 when the attacker starts left of the receiver and -1 otherwise,
		// including when their x values are equal.
		int akumaDirection = execInfo.atkInitialPos.x < execInfo.rcvInitialPos.x ? 1 : -1;

		// The local origin is (0, -105).
		var AkumaOriginPos = Vector2.down * 70f * 1.5f;
		SoundManagerUI.Instance.PlaySE(seId: SeId.SE_175);
		yield return Fade.FloatFade(
			_value =>
			{
				// The spin goes from 180 to 0 degrees, mirrored by akumaDirection. The position
				// orbits AkumaOriginPos by the same angle shifted by 180 and scaled by
				// KUMO_SPD_WAIT. With direction 1, the orbit starts with zero rotation.
				float angle = NikuEase.Lerp(180, 0, _value, NikuEase.EASING.QuadIn) * akumaDirection;

				execInfo.Akuma.localRotation = Quaternion.Euler(Vector3.forward * angle);
				execInfo.Akuma.localPosition = AkumaOriginPos.GetRotated((angle - 180) * KUMO_SPD_WAIT * akumaDirection);
				// BackOut can overshoot 1.5 before it settles.
				var scale = NikuEase.Lerp(0f, 1.5f, _value, NikuEase.EASING.BackOut);
				execInfo.Akuma.localScale = Vector3.one * scale;
				execInfo.Akuma.script.Alpha = NikuEase.Lerp(0f, 0.7f, _value, NikuEase.EASING.QuadOut);
			},
			1f);

		yield return Fade.FloatFade(
			_value =>
			{
				execInfo.Akuma.script.Tint = NikuEase.Lerp(
					Color.black, Color.white, _value, NikuEase.EASING.QuadOut);
			},
			0.5f);

		yield return this.WaitForFixedSeconds(0.5f);

		// Captures where the orbit ended, so the last fade eases from there back to
		// AkumaOriginPos.
		Vector2 AkumaPos = execInfo.Akuma.localPosition;
		yield return Fade.FloatFade(
			_value =>
			{
				execInfo.Akuma.localPosition = NikuEase.Lerp(
					AkumaPos, AkumaOriginPos, _value, NikuEase.EASING.QuadOut);
				var scale = NikuEase.Lerp(1.5f, 1f, _value, NikuEase.EASING.QuadOut);
				execInfo.Akuma.localScale = Vector3.one * scale;
				execInfo.Akuma.script.Alpha = NikuEase.Lerp(0.7f, 0f, _value, NikuEase.EASING.QuadIn);
			},
			0.5f);

	}

	/// <summary>
	/// The attacker slides in over 0.3 s until the bodies touch, then headbutts ten times with
	/// shrinking durations.
	/// </summary>
	private IEnumerator _DemonicFight_HeadbuttAttack(DemonicFightInfo execInfo)
	{
		yield return _DemonicFight_SortPriority(
			execInfo:execInfo,
			isAtkInFront: true);

		float distance = execInfo.atkSize + execInfo.rcvSize;

		Vector2 atkStartPos = execInfo.atkStatus.nowpos2;
		// With DirectionModifier 1, the end point is the receiver's x minus (atkSize + rcvSize).
		Vector2 atkEndPos = execInfo.rcvStatus.nowpos2 + distance * Vector2.left * execInfo.DirectionModifier;

		yield return Fade.FloatFade(
			_value =>
			{
				Vector2 pos = NikuEase.Lerp(atkStartPos, atkEndPos,
					_value,
					NikuEase.EASING.QuadOut);
				execInfo.atkStatus.setNowPos(pos);
			},
			0.3f);

		RingCamera.ZoomINCHR(execInfo.atkId, execInfo.atkId, 0.25f);

		yield return this.WaitForFixedSeconds(0.4f);
		// The tilt pivots on the attacker's feet. At angle 0, the offset is (0, -size) + (0,
		// size), which is zero.
		Vector2 atkFeetPos = Vector2.down * execInfo.atkSize;

		const int TIMES = 10;
		for(int i = 0; i < TIMES; ++i)
		{
			// For i = 0 the duration is 0.8 s, and for i = 9 it is about 0.107 s. The total is
			// about 3.57 s. The 0.1 floor only applies when i reaches 10 or more.
			float duration = 0.8f * Mathf.Pow(0.8f, i);
			if (duration < 0.1f)
				duration = 0.1f;
			yield return Fade.FloatFade(
				_value =>
				{
					float angle = NikuEase.Lerp(0, -60, _value, NikuEase.EASING.QuadIn) * execInfo.DirectionModifier;
					execInfo.atkBall.SetOffsetRotZ(angle);
					execInfo.atkBall.SetOffsetPos(atkFeetPos + Vector2.up.GetRotated(angle) * execInfo.atkSize);
				},
				duration / 2);

			// Each iteration leans back to -60 degrees in half its duration, lands the hit and
			// applies damage, then swings back in the other half.
			_SetSkillHitEffect(
				execInfo.atkId,
				execInfo.rcvId,
				execInfo.rcvStatus.nowpos2,
				0.25f,
				false,
				execInfo.isWeakPoint,
				execInfo.atkStatus,
				0.5f,
				0.5f);
			SoundManagerUI.Instance.PlaySE(seId: SeId.SE_29);
			execInfo.rcvBall.ChgChrIdleOFF();
			execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
			// Each headbutt applies skillDmg as one hit with type LAST, and the returned value is
			// the one shown.
			var dispDamage = (int)BKUP_SP_UpdateDmage(
				execInfo.rcvId,
				execInfo.atkId,
				execInfo.skillDmg,
				_hitcnt: 1,
				_hitCntType: NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			SetHitDmagePos(
				execInfo.rcvId,
				execInfo.atkId,
				(int)dispDamage,
				true,
				false,
				true);
			yield return Fade.FloatFade(
				_value =>
				{
					float angle = NikuEase.Lerp(-60, 0, _value, NikuEase.EASING.QuadOut) * execInfo.DirectionModifier;
					execInfo.atkBall.SetOffsetRotZ(angle);
					execInfo.atkBall.SetOffsetPos(atkFeetPos + Vector2.up.GetRotated(angle) * execInfo.atkSize);

					// Knocks the receiver along the unnormalized diagonal (DirectionModifier, -1).
					// Each axis peaks at PB_1ST_JUMP_HEIGHT and then returns.
					Vector2 rcvPos = (Vector2.right * execInfo.DirectionModifier + Vector2.down) *
					                 NikuEase.LerpWave(0, PB_1ST_JUMP_HEIGHT, _value, NikuEase.EASINGWAVE.QuadOutInWave);
					execInfo.rcvBall.SetOffsetPos(rcvPos);
				},
				duration / 2);
		}

	}

	/// <summary>
	/// The attacker's 0.75 s flip is started without waiting for it. The hit, the damage and the
	/// receiver's flight to the rope all run while it plays.
	/// </summary>
	private IEnumerator _DemonicFight_Sommersault(DemonicFightInfo execInfo)
	{
		StartCoroutine(Fade.FloatFade(
			_value =>
			{
				float angle = NikuEase.Lerp(0, SD_ROT_RETURNJUMP, _value, NikuEase.EASING.QuadOut) * execInfo.DirectionModifier;
				execInfo.atkBall.SetOffsetRotZ(angle);

				float height = NikuEase.LerpWave(0, 100, _value, NikuEase.EASINGWAVE.QuadOutInWave);
				Vector2 pos = Vector2.up * height;
				// Multiplying by 3 maps the first third of the flip onto a full 0 to 1 wave. The
				// sideways lunge ends while the vertical arc continues.
				if (_value <= 0.33333334f)
				{
					pos += Vector2.right * NikuEase.LerpWave(0, execInfo.atkSize, _value * 3, NikuEase.EASINGWAVE.QuadOutInWave) *
					       execInfo.DirectionModifier;
				}
				execInfo.atkBall.SetOffsetPos(pos);
			},
			0.75f));

		SoundManagerUI.Instance.PlaySE(seId: SeId.SE_28);
		G_BoundEffect.SetBoundEx(120, 0.1f, true, 3);
		_SetSkillHitEffect(
			execInfo.atkId,
			execInfo.rcvId,
			execInfo.rcvStatus.nowpos2,
			0.5f,
			false,
			execInfo.isWeakPoint,
			G_Ring.ChrList[execInfo.atkId],
			1f,
			1f);
		// This hit passes 5 as its hit count, where each headbutt passed 1.
		int dmg = (int)BKUP_SP_UpdateDmage(
			execInfo.rcvId,
			execInfo.atkId,
			execInfo.skillDmg,
			5,
			NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, false, false, true);

		Vector2 rcvStartPos = execInfo.rcvStatus.nowpos2;
		// The rope x is fixed at 300 or -300 by the sign of DirectionModifier, and zero counts as
		// positive. A receiver at (0, 50) is 300 away, so it flies for 0.5 s, and the return arc
		// takes twice that, 1 s.
		float ropeImpactX = execInfo.DirectionModifier >= 0 ? 300 : -300;
		Vector2 ropeImpactPos = new Vector2(ropeImpactX, rcvStartPos.y);
		float impactDuration = Vector2.Distance(ropeImpactPos, rcvStartPos) / 600f;

		yield return Fade.FloatFade(
			_value =>
			{
				Vector2 pos =
					NikuEase.Lerp(rcvStartPos, ropeImpactPos,
						_value,
						NikuEase.EASING.Linear);
				execInfo.rcvStatus.setNowPos(pos);

				float angle = NikuEase.Lerp(0f, KUMO_ROT_DOWNPC, _value, NikuEase.EASING.Linear) * execInfo.DirectionModifier;
				execInfo.rcvBall.SetOffsetRotZ(angle);
			},
			impactDuration);

		// After bouncing off the rope, the receiver is drawn in front of the attacker for the
		// landing on its head.
		yield return _DemonicFight_SortPriority(
			execInfo:execInfo,
			isAtkInFront: false);

		// The landing spot is directly above the attacker by the sum of both sizes, so the
		// receiver ends up stacked on top.
		Vector2 rcvEndPos = execInfo.atkStatus.nowpos2 + Vector2.up * (execInfo.atkSize + execInfo.rcvSize);
		yield return Fade.FloatFade(
			_value =>
			{
				Vector2 pos = NikuEase.Lerp(ropeImpactPos, rcvEndPos, _value, NikuEase.EASING.Linear);
				execInfo.rcvStatus.setNowPos(pos);

				float height = NikuEase.LerpWave(0, 300, _value, NikuEase.EASINGWAVE.QuadOutInWave);
				execInfo.rcvBall.SetOffsetPos(Vector2.up * height);

				// The receiver spins 450 degrees, one full turn plus 90.
				float angle = NikuEase.Lerp(0, 360 + 90, _value, NikuEase.EASING.Linear) * execInfo.DirectionModifier;
				execInfo.rcvBall.SetOffsetRotZ(angle);
			},
			2 * impactDuration);
	}

	private IEnumerator _DemonicFight_HelmetStab(DemonicFightInfo execInfo)
	{
		float distance = execInfo.atkSize + execInfo.rcvSize;
		// The receiver sinks by half the smaller size. For sizes 40 and 30, distance is 70 and
		// stabDistance is 55.
		float stabDistance = distance - Mathf.Min(execInfo.atkSize, execInfo.rcvSize) / 2;

		Vector2 atkOriginPos = execInfo.atkStatus.nowpos2;

		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		yield return Fade.FloatFade(
			_value =>
			{
				// The same offset is applied to both balls, so they shake together for 0.9 s.
				float shaking = NikuEase.LerpWave(-5f, 5f, _value, NikuEase.EASINGWAVE.LinearWave, 30, 0.25f);
				execInfo.atkBall.SetOffsetPos(Vector2.right * shaking);
				execInfo.rcvBall.SetOffsetPos(Vector2.right * shaking);
			},
			0.9f);

		yield return Fade.FloatFade(
			_value =>
			{
				// Head and body turn in opposite directions by the same angle.
				float angle = NikuEase.Lerp(0, KMO_TURN_ROT + 110, _value, NikuEase.EASING.BackOut) * execInfo.DirectionModifier;
				execInfo.rcvBall.SetHeadOnlyAngle(angle);
				execInfo.rcvBall.SetBodyOnlyAngle(-angle);

				float dist = NikuEase.Lerp(distance, stabDistance, _value, NikuEase.EASING.BackOut);
				Vector2 pos = atkOriginPos + Vector2.up * dist;
				execInfo.rcvStatus.setNowPos(pos);
				// Both the status position and the ball position are written each frame, here and
				// in the later throws.
				execInfo.rcvBall.SetPos(pos);

			},
			0.1f);

		G_BoundEffect.SetBoundEx(100, 0.3f, false, 15);
		_SetSkillHitEffect(
			execInfo.atkId,
			execInfo.rcvId,
			execInfo.rcvStatus.nowpos2,
			0.25f,
			false,
			execInfo.isWeakPoint,
			execInfo.atkStatus,
			0.5f,
			0.5f);
		SoundManagerUI.Instance.PlaySE(seId: SeId.SE_29);

		var dispDamage = (int)BKUP_SP_UpdateDmage(
			execInfo.rcvId,
			execInfo.atkId,
			execInfo.skillDmg,
			5,
			NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(
			execInfo.rcvId,
			execInfo.atkId,
			(int)dispDamage,
			true,
			false,
			true);

		// The blood particle is parented under the receiver's character base and destroyed after
		// 0.8 s. BloodTrail keeps playing until _DemonicFight_LetGo stops it.
		var blood = new SpSkillEffect<GameObject>(
			execInfo.rcvBall.G_TransChrBase.gameObject,
			SpSkillEffectPrefabType.Common,
			"Particle_Blood_L");
		blood.localRotation = Quaternion.Euler(Vector3.forward * KMO_TURN_ROT * execInfo.DirectionModifier);
		blood.localScale = Vector3.one * 0.56f;
		blood.SetActive(true);

		execInfo.BloodTrail.SetActive(true);
		execInfo.BloodTrail.script[0].Play();

		yield return this.WaitForFixedSeconds(0.8f);
		blood.SafeDestroy();
	}

	private IEnumerator _DemonicFight_Buster(DemonicFightInfo execInfo)
	{
		yield return Fade.FloatFade(
			_value =>
			{
				// The crouch squashes the body's y-scale to 0.8 and shifts it down by atkSize × (1
				// - scale) so the feet stay put. For atkSize 40, the shift is 8. The receiver gets
				// the same offset so it stays on top.
				float scale = NikuEase.Lerp(1f, 0.8f, _value, NikuEase.EASING.QuadOut);
				execInfo.atkBall.SetBodyOnlyScale(new Vector2(1, scale));
				Vector2 pos = Vector2.down * execInfo.atkSize * (1f - scale);
				execInfo.atkBall.SetOffsetPos(pos);
				execInfo.rcvBall.SetOffsetPos(pos);
			},
			0.2f);

		// Same value as in _DemonicFight_HelmetStab, so the receiver keeps the spacing the stab
		// left.
		float stabDistance = execInfo.atkSize + execInfo.rcvSize - Mathf.Min(execInfo.atkSize, execInfo.rcvSize) / 2;
		Vector2 atkOriginPos = execInfo.atkStatus.nowpos2;
		Vector2 atkEndPos = NIKU.RING_CENTER_POS2;
		// The rise covers origin to midpoint and the fall covers midpoint to ring center, with the
		// cut-in played at the top.
		Vector2 atkMidPos = (atkOriginPos + atkEndPos) / 2;

		execInfo.rcvLife.HideDamageAnime();
		SoundManagerUI.Instance.PlaySE(seId: SeId.SE_58);
		StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.3f, 0.0f, 0.0f, 0.0f, Easing.QuadOut));
		yield return Fade.FloatFade(
			_value =>
			{
				// The _value * 4 factor makes the un-crouch run four times faster than the rise.
				float scale = NikuEase.Lerp(0.8f, 1f, _value * 4, NikuEase.EASING.QuadOut);
				execInfo.atkBall.SetBodyOnlyScale(new Vector2(1, scale));
				Vector2 pos = Vector2.down * execInfo.atkSize * (1f - scale);

				float height = NikuEase.Lerp(0, ARROW_LX3, _value, NikuEase.EASING.QuadOut);
				execInfo.atkBall.SetOffsetPos(pos + Vector2.up * height);
				execInfo.rcvBall.SetOffsetPos(pos + Vector2.up * height);

				{
					Vector2 atkPos = NikuEase.Lerp(atkOriginPos, atkMidPos, _value, NikuEase.EASING.Linear);
					execInfo.atkStatus.setNowPos(atkPos);
					execInfo.atkBall.SetPos(atkPos);
					Vector2 rcvPos = atkPos + Vector2.up * stabDistance;
					execInfo.rcvStatus.setNowPos(rcvPos);
					execInfo.rcvBall.SetPos(rcvPos);
				}
			},
			0.3f);

		yield return StartToEndCutinCo();

		RingCamera.ZoomOUT(_zoomspd: 0.25f);
		yield return this.WaitForFixedSeconds(0.2f);

		// Both shadows scale back in while the pair drops, the reverse of the scale-out at
		// takeoff.
		StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.3f, 0.0f, 0.0f, 0.0f, Easing.QuadIn));
		StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.3f, 0.0f, 0.0f, 0.0f, Easing.QuadIn));
		yield return Fade.FloatFade(
			_value =>
			{
				float height = NikuEase.Lerp(ARROW_LX3, 0f, _value, NikuEase.EASING.QuadIn);
				execInfo.atkBall.SetOffsetPos(Vector2.up * height);
				execInfo.rcvBall.SetOffsetPos(Vector2.up * height);

				Vector2 atkPos = NikuEase.Lerp(atkMidPos, atkEndPos, _value, NikuEase.EASING.Linear);
				execInfo.atkStatus.setNowPos(atkPos);
				execInfo.atkBall.SetPos(atkPos);
				Vector2 rcvPos = atkPos + Vector2.up * stabDistance;
				execInfo.rcvStatus.setNowPos(rcvPos);
				execInfo.rcvBall.SetPos(rcvPos);
			},
			0.3f);

		// The landing impact: damage pose, sound, bounce, a crack gimmick at the receiver's
		// position, hit stop, onomatopoeia, hit effect and damage.
		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		SoundManagerUI.Instance.PlaySE(seId: SeId.SE_28);
		G_BoundEffect.SetBoundEx(120, 0.5f, false, 15);
		GimicManager.Instance.SetGimicPrefab(execInfo.rcvStatus.nowpos.x, execInfo.rcvStatus.nowpos.y,
			GimicManager.GIMIC_OBJ_ID.CRACK, 5, 1, 1, null);
		HitStop.Instance.SetHitStop(
			G_SklUseID,
			NIKU_ENUMS.HITTYPE.SKILL, true);

		_StartSkillOnomatopoeia(
			execInfo.rcvId,
			0f,
			0f,
			false,
			1f,
			1f
			);
		_SetSkillHitEffect(
			execInfo.atkId,
			execInfo.rcvId,
			execInfo.rcvStatus.nowpos2,
			0.5f,
			false,
			execInfo.isWeakPoint,
			G_Ring.ChrList[execInfo.atkId],
			1f,
			1f);
		int dmg = (int)BKUP_SP_UpdateDmage(
			execInfo.rcvId,
			execInfo.atkId,
			execInfo.skillDmg,
			5,
			NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, false, false, true);
	}

	private IEnumerator _DemonicFight_LetGo(DemonicFightInfo execInfo)
	{
		// Throws the receiver from its stacked position to 150 units beside ring center, on the
		// DirectionModifier side, in 0.6 s.
		Vector2 rcvStartPos = execInfo.rcvStatus.nowpos2;
		Vector2 rcvEndPos = NIKU.RING_CENTER_POS2 + Vector2.right * 150 * execInfo.DirectionModifier;
		yield return Fade.FloatFade(
			_value =>
			{
				// The body spins from KMO_TURN_ROT + 180 to -450, mirrored by DirectionModifier.
				float bodyAngle = NikuEase.Lerp(KMO_TURN_ROT + 180, -360 - 90, _value, NikuEase.EASING.Linear) *
				                  execInfo.DirectionModifier;
				execInfo.rcvBall.SetOffsetRotZ(bodyAngle);
				// The head/body counter-angle eases from 20 to 0 at twice the throw's speed.
				float keyAngle = NikuEase.Lerp(20f, 0f, _value * 2, NikuEase.EASING.BackOut) * execInfo.DirectionModifier;
				execInfo.rcvBall.SetHeadOnlyAngle(keyAngle);
				execInfo.rcvBall.SetBodyOnlyAngle(-keyAngle);

				Vector2 pos = NikuEase.Lerp(rcvStartPos, rcvEndPos, _value,
					NikuEase.EASING.Linear);
				execInfo.rcvStatus.setNowPos(pos);
				execInfo.rcvBall.SetPos(pos);

				float height = NikuEase.LerpWave(0f, 300, _value, NikuEase.EASINGWAVE.QuadOutInWave);
				execInfo.rcvBall.SetOffsetPos(Vector2.up * height);
			},
			0.6f);
		// Stops the trail started in _DemonicFight_HelmetStab once the throw lands.
		execInfo.BloodTrail.script[0].Stop();
	}

	private void _DemonicFight_Finish(DemonicFightInfo execInfo)
	{
		// Setting SortFlag makes the next priority change wait a frame again.
		SortFlag = true;
		execInfo.ClearEffects();
		execInfo.atkStatus.ToggleAllEffects(showEffect: true, option: execInfo.AtkEffectsParam);
		// The receiver's effects and rotation are restored only while it is alive.
		if (execInfo.rcvStatus.isEnemyAlive)
		{
			execInfo.rcvStatus.ToggleAllEffects(showEffect: true);
			execInfo.rcvBall.SetOffsetRotZ(0);
		}
	}

	#endregion

	#region スペシャル

	/// <summary>
	/// リバーサルパイルドライバーのスタート
	/// </summary>
	public void PhaseSP_ReversalPileDriver()
	{
		// No phase status is set before the coroutine starts. StartSP runs later, inside
		// ReversalPileDriverFilterBackOutsideOfCircle.
		StartCoroutine(_PhaseSP_ReversalPileDriver());
	}

	/// <summary>
	/// 本体実行
	/// </summary>
	/// <returns></returns>
	private IEnumerator _PhaseSP_ReversalPileDriver()
	{
		// ここではまだ初期化をしていない
		// ぶちキレタイミング
		yield return this.WaitForFixedSeconds(0.5f);
		// The info is built only after the 0.5 s wait, so it takes positions and IDs from that
		// moment.
		ReversalPileDriverInfo sklInfo = new ReversalPileDriverInfo(G_SklUseID, G_SklHitID);
		ReversalPileDriverSetUp(sklInfo);

		//攻撃側と受け側をリングの中央へジャンプさせる
		yield return StartCoroutine(ReversalPileDriverJumpToRingCenter(sklInfo));
		//ドロップキック
		yield return StartCoroutine(ReversalPileDriverDropKick(sklInfo));
		//受け側がロープから跳ね返る
		yield return StartCoroutine(ReversalPileDriverRcvRopeBound(sklInfo));
		//カットイン
		yield return StartCoroutine(StartToEndCutinCo());
		//ダメージ値更新
		yield return StartCoroutine(ReversalPileDriverUpdateDamage(sklInfo));
		// The return jump runs alongside spMobAnaStart. Yielding cr afterwards waits for whichever
		// of the two ends last.
		Coroutine cr = StartCoroutine(ReversalPileDriverReturnJump(sklInfo));
		yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));
		yield return cr;

		ReversalPileDriverExit(sklInfo);

		SetPhaseSts(PHASE_STS.TURNEND);
	}


	/// <summary>
	/// Must run before the jump: it stores the weak flag and the damage the later steps use, and it
	/// calls StartSP inside the filtering.
	/// </summary>
	private void ReversalPileDriverSetUp(ReversalPileDriverInfo _sklInfo)
	{
		//弱点攻撃有無
		_sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId, -1, true, false, false);
		//ダメージ値格納
		_sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);
		//おそとぶちキレ
		ReversalPileDriverFilterBackOutsideOfCircle(_sklInfo);

		// 受け側は数値を出さない
		_sklInfo.rcvLife.DispDamageAnime(false);
		// スペシャルを行うキャラクターだけをバトル用レイヤに
		_DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
		// 攻撃側/受け側を無敵エフェクトの対象から外す
		InvincibleAllEffectsOnOff(false, _sklInfo.atkId, _sklInfo.rcvId);
	}

	/// <summary>
	/// The attacker is always restored. The receiver's pose, rotation and invincible-effect state
	/// are restored only when isChrAlive is true.
	/// </summary>
	private void ReversalPileDriverExit(ReversalPileDriverInfo _sklInfo)
	{
		//スペシャルを行うキャラクターをバトル用レイヤに
		_DispSpChrEffectJump(true, _sklInfo.atkId, _sklInfo.rcvId);
		//攻撃側エフェクトの無敵エフェクト対象に
		InvincibleAllEffectsOnOff(true, _sklInfo.atkId);
		_sklInfo.atkStatus.clrStatusFlag(268435456ul);
		_sklInfo.rcvStatus.clrStatusFlag(134217728ul);
		if (isChrAlive(_chrid:_sklInfo.rcvId))
		{
			// 元に戻す
			_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			_sklInfo.rcvBall.SetOffsetRotZ(0);
			InvincibleAllEffectsOnOff(true, _sklInfo.rcvId);
		}
	}



	private void ReversalPileDriverFilterBackOutsideOfCircle(ReversalPileDriverInfo _sklInfo)
	{
		// Keeps target characters whose distance from ring center is less than shockWaveRadius +
		// sizeH, and always keeps the receiver. With radius 100 and sizeH 30, anyone within 130 is
		// kept.
		var list = G_Ring.ChrList.FindAll(aChrStatus => aChrStatus.isTargetChr());
		List<ChrStatus> Targets = list.FindAll(
			aChrStatus =>
			{
				float range = _sklInfo.shockWaveRadius + aChrStatus.sizeH;
				if (aChrStatus.getChrid() == _sklInfo.rcvId)
					return true;
				return NikuMath.GetPoint2Dist(NIKU.RING_CENTER_POS3, aChrStatus.nowpos) < range;
			});
		// Switches to one-vs-all mode before the chosen targets are handed to
		// CommonDropOtherToFilterBack.
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);
		CommonDropOtherToFilterBack(_sklInfo, Targets);
	}

	/// <summary>
	/// 攻撃側と受け側がジャンプしてリングの中央へ移動
	/// </summary>
	/// <param name="_sklInfo"></param>
	/// <returns></returns>
	private IEnumerator ReversalPileDriverJumpToRingCenter(ReversalPileDriverInfo _sklInfo)
	{
		// Waits one fixed update, then hops both over 0.4 s and pauses 0.2 s.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The hop peaks 200 units above the feet.
		Vector2 edJumpPos = Vector2.up * 200;
		Vector3 stAtkPos = _sklInfo.atkPos;
		Vector3 stRcvPos = _sklInfo.rcvPos;
		// The receiver lands on ring center. The attacker lands standDintance to its left when
		// firstHitLeftFlg is set and to its right otherwise.
		Vector3 edAtkPos = NIKU.RING_CENTER_POS3 +
		                   Vector3.right *
		                   (_sklInfo.firstHitLeftFlg ? -_sklInfo.standDintance : _sklInfo.standDintance);
		Vector3 edRcvPos = NIKU.RING_CENTER_POS3;

		yield return StartCoroutine(Fade.FloatFade(

			_value =>
			{
				Vector2 _nowJumpPos =
					NikuEase.LerpWave(Vector2.zero, edJumpPos, _value, NikuEase.EASINGWAVE.QuadOutInWave);

				_sklInfo.atkBall.SetOffsetPos(_nowJumpPos);
				_sklInfo.rcvBall.SetOffsetPos(_nowJumpPos);
				_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stAtkPos, edAtkPos, _value, NikuEase.EASING.Linear));
				_sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(stRcvPos, edRcvPos, _value, NikuEase.EASING.Linear));
			},
			0.4f));
		yield return this.WaitForFixedSeconds(0.2f);
	}



	#endregion
}
