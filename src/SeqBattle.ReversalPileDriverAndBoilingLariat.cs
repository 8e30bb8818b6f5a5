/*
 * Plays two scripted special attacks in the battle sequence as chains of Unity coroutines. Each
 * step waits one fixed update, then yields on NORVIRIX.Fade.FloatFade tweens whose callback gets a
 * progress value _t and eases the attacker's and receiver's positions, ball offsets and rotations.
 * Sounds, hit effects and damage calls fire between tweens. Tweens meant to overlap are started
 * without waiting, kept as Coroutine handles, and awaited at the end of the step. The lariat flow
 * begins at PhaseBoilingLariatStart, which builds one BoilingLariatInfo shared by every step that
 * BoilingLariatMain runs in order, and it ends by setting the phase to TURNEND.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;

/// <summary>Battle シーケンスクラス</summary>
public partial class SeqBattle : UIBase
{
	/// <summary>
	/// The attacker slides sideways while its ball tilts and rises, then moves to the ring center.
	/// At that point the hit lands and a 0.25 s push sends the receiver toward the ropes. About 1/6
	/// s into the push, the attacker backs off over 1/12 s. Both tweens therefore end near the same
	/// moment, and the method waits for the push before it returns.
	/// </summary>
	IEnumerator ReversalPileDriverDropKick(ReversalPileDriverInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3	stAtkPos = _sklInfo.atkPos;
		// The slide is 0.8 of atkSize and goes left (negative x) when firstHitLeftFlg is set, so
		// an atkSize of 100 moves 80 units.
		Vector3 edAtkPos =  stAtkPos + Vector3.right * ((_sklInfo.firstHitLeftFlg) ? -_sklInfo.atkSize * 0.8f : _sklInfo.atkSize * 0.8f);
		Vector2 edAtkOffsetPos = Vector2.up *_sklInfo.atkSize * 0.5f;
		float edAtkAngle = (_sklInfo.firstHitLeftFlg) ? 90f : KMO_TURN_ROT;
		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade
			(
				(_t) =>
				{
					_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stAtkPos, edAtkPos, _t, NikuEase.EASING.Linear));
					_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0f, edAtkAngle, _t, NikuEase.EASING.Linear));
					_sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, edAtkOffsetPos, _t, NikuEase.EASING.Linear));
				},
				0.1f
			)
		);

		// Reassigning the locals captured by the first lambda cannot affect that tween, because it
		// was awaited to completion above.
		stAtkPos = _sklInfo.atkPos;
		edAtkPos = NIKU.RING_CENTER_POS3;
		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade
			(
				(_t) =>
				{
					_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stAtkPos, edAtkPos, _t, NikuEase.EASING.Linear));
				},
				0.1f
			)
		);
	
		_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
		_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.2f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);
		// The returned long is narrowed to int before it is passed to SetHitDmagePos.
		long tmpDamage = BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 5);
		SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, (int)tmpDamage, true, false, false);

		Vector3 stRcvPos = _sklInfo.rcvPos;
		// The target x is mirrored by firstHitLeftFlg, and y and z are kept. With an rcvSize of
		// 60, x becomes 240 when the flag is set and -240 when it is not.
		Vector3 edRcvPos = (_sklInfo.firstHitLeftFlg) ? new Vector3(300 - _sklInfo.rcvSize, _sklInfo.rcvPos.y, _sklInfo.rcvPos.z) : new Vector3(-300 + _sklInfo.rcvSize, _sklInfo.rcvPos.y, _sklInfo.rcvPos.z);
		// The handle is kept so the push runs alongside the attacker's back-off and is awaited at
		// the end.
		Coroutine cr = StartCoroutine(
			NORVIRIX.Fade.FloatFade
			(
				(_t) =>
				{
					_sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(stRcvPos, edRcvPos, _t, NikuEase.EASING.SinOut));
				},
				0.25f
			)
		);
		yield return this.WaitForFixedSeconds(0.16666667f);

		stAtkPos = _sklInfo.atkPos;
		// The attacker keeps moving in the same x direction as its first slide, by standDintance.
		edAtkPos = stAtkPos + Vector3.right * ((_sklInfo.firstHitLeftFlg) ? -_sklInfo.standDintance : _sklInfo.standDintance);
		float stAtkAngle = _sklInfo.atkBall.GetOffsetRotZ();
		Vector2	stAtkOffsetPos = _sklInfo.atkBall.GetOffsetPos();
		yield return StartCoroutine
		(
			NORVIRIX.Fade.FloatFade
			(
				(_t) =>
				{
					_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stAtkPos, edAtkPos, _t, NikuEase.EASING.Linear));
					_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(stAtkAngle, 0f, _t, NikuEase.EASING.Linear));
					// The offset eases back from the lift set in the first tween, and the rotation
					// returns to 0 from whatever value the ball holds now.
					_sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(edAtkOffsetPos, Vector2.zero, _t, NikuEase.EASING.Linear));
				},
				0.083333336f
			)
		);
		// 0.16666667 + 0.083333336 = 0.25 s, so the push normally ends just as the back-off does.
		yield return cr;
	}

	/// <summary>
	/// The receiver bounces off the ropes, then flies to the ring center over 0.4 s while rising
	/// 200 units and spinning 540 degrees, in a direction chosen by firstHitLeftFlg. The attacker
	/// joins in after 0.1333 s with a 0.2667 s tween, so both arrive together at 0.4 s.
	/// </summary>
	IEnumerator ReversalPileDriverRcvRopeBound(ReversalPileDriverInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 stRcvPos = _sklInfo.rcvPos;
		// The rebound distance is rcvSize, leftward when firstHitLeftFlg is set, eased with SinIn
		// over DEVIL_WAIT_TIME.
		Vector3 edRcvPos = stRcvPos + Vector3.right * ((_sklInfo.firstHitLeftFlg) ? -_sklInfo.rcvSize : _sklInfo.rcvSize);
		yield return StartCoroutine
		(
			NORVIRIX.Fade.FloatFade
			(
				(_t) =>
				{
					_sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(stRcvPos, edRcvPos, _t, NikuEase.EASING.SinIn));
				},
				DEVIL_WAIT_TIME
			)
		);

		stRcvPos = _sklInfo.rcvPos;
		edRcvPos = NIKU.RING_CENTER_POS3;
		Vector2 edRcvOffsetPos = Vector2.up * 200f;
		float edRcvAngle = _sklInfo.firstHitLeftFlg ? 540f : -540f;
		Coroutine cr = StartCoroutine
		(
			NORVIRIX.Fade.FloatFade
			(
				(_t) =>
				{
					_sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(stRcvPos, edRcvPos, _t, NikuEase.EASING.Linear));
					_sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, edRcvOffsetPos, _t, NikuEase.EASING.QuadOut));
					_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, edRcvAngle, _t, NikuEase.EASING.Linear));
				},
				0.4f
			)
		);
		yield return this.WaitForFixedSeconds(0.13333334f);
		// Bit flags are set on both characters partway through the receiver's flight, before the
		// attacker's tween starts.
		_sklInfo.atkStatus.setStatusFlag(0x10000000);
		_sklInfo.rcvStatus.setStatusFlag(0x08000000);
		
		Vector3 stAtkPos = _sklInfo.atkPos;
		Vector3 edAtkPos = NIKU.RING_CENTER_POS3;
		// The attacker ends standDintance above the receiver's 200-unit lift. With a standDintance
		// of 50 its offset reaches 250.
		Vector2 edAtkOffsetPos = Vector2.up * (200f + _sklInfo.standDintance);
		yield return StartCoroutine
		(
			NORVIRIX.Fade.FloatFade
			(
				(_t) =>
				{
					_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stAtkPos, edAtkPos, _t, NikuEase.EASING.QuadIn));
					_sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, edAtkOffsetPos, _t, NikuEase.EASING.QuadOut));
				},
				0.26666668f
			)
		);
		yield return cr;
	}

	/// <summary>
	/// Both balls drop over 0.2 s. The attacker's offset falls to standDintance and the receiver's
	/// falls to zero. The impact then triggers a shockwave, a sound, a screen bound, a hit effect,
	/// a crack object at rcvPos, onomatopoeia, a shockwave hit check and the damage update, and the
	/// step ends after a 0.4 s hold.
	/// </summary>
	IEnumerator ReversalPileDriverUpdateDamage(ReversalPileDriverInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector2	stAtkOffsetPos = _sklInfo.atkBall.GetOffsetPos();
		Vector2	stRcvOffsetPos = _sklInfo.rcvBall.GetOffsetPos();
		Vector2 edAtkOffsetPos = Vector2.up * _sklInfo.standDintance;
		yield return StartCoroutine
		(
			NORVIRIX.Fade.FloatFade
			(
				(_t) =>
				{
					_sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(stAtkOffsetPos, edAtkOffsetPos, _t, NikuEase.EASING.QuadIn));
					_sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(stRcvOffsetPos, Vector2.zero, _t, NikuEase.EASING.QuadIn));
				},
				0.2f
			)
		);
		ShowCommonShockWaveEffect(_sklInfo, _sklInfo.rcvPos, _sklInfo.shockWaveRadius, null, true);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
		G_BoundEffect.SetBoundEx(50f, 0.2f, false);
		_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);
		GimicManager.Instance.SetGimicPrefab(_sklInfo.rcvPos.x, _sklInfo.rcvPos.y, GimicManager.GIMIC_OBJ_ID.CRACK);
		_StartSkillOnomatopoeia(_sklInfo.rcvId, 30f, 50f);
		ShockWaveHitCheckAndDamageWithAddStatusVs1(_sklInfo, _sklInfo.rcvPos, _sklInfo.shockWaveRadius, -1);
		_sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
		_sklInfo.rcvLife.DispDamageAnime(true);

		// The skill damage is read before the update so that only the difference is shown. For
		// example, 300 before and a totalDamage of 1000 displays 700.
		int tmpDamage = _sklInfo.rcvStatus.getSklDmage();
		_sklInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, (int)_GetSkillHitNum());
		SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, (int)(_sklInfo.totalDamage - tmpDamage), false, false, true);

		// Flag 0x400 is set on the receiver only when isDownDead reports true for it.
		if (isDownDead(_sklInfo.rcvId))
		{
			_sklInfo.rcvStatus.setStatusFlag(0x400);
		}
		yield return this.WaitForFixedSeconds(0.4f);
	}

	/// <summary>
	/// The attacker hops back to atkInitialPos over 0.2 s. If the receiver is still alive, its ball
	/// turns in parallel to 90 or 270 degrees, picked at random.
	/// </summary>
	IEnumerator ReversalPileDriverReturnJump(ReversalPileDriverInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		List<Coroutine>	crList = new List<Coroutine>();
		if (isChrAlive(_sklInfo.rcvId))
		{
			float stAngle = _sklInfo.rcvBall.GetOffsetRotZ();
			float edAngle = ((int)NikuMath.GetRandLogic(2) == 0) ? 90f : 270f;
			crList.Add(
				StartCoroutine
				(
					NORVIRIX.Fade.FloatFade
					(
						(_t) => 
						{
							_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(stAngle, edAngle, _t, NikuEase.EASING.Linear));
						},
						0.2f
					)
				)
			);
		}

		Vector2 edJumpOffsetPos = Vector2.up * 150f;
		Vector2 stOffsetPos = _sklInfo.atkBall.GetOffsetPos();
		Vector3 stPos = _sklInfo.atkPos;
		Vector3 edPos = _sklInfo.atkInitialPos;
		yield return StartCoroutine
		(
			NORVIRIX.Fade.FloatFade
			(
				(_t) =>
				{
					// a is the wave-eased hop toward 150 units up, and b drains the offset left by
					// the previous step to zero. Their sum makes the hop ride on top of that
					// leftover offset.
					Vector2 a = NikuEase.LerpWave(Vector2.zero, edJumpOffsetPos, _t, NikuEase.EASINGWAVE.QuadOutInWave);
					Vector2 b = NikuEase.Lerp(stOffsetPos, Vector2.zero, _t, NikuEase.EASING.Linear);
					_sklInfo.atkBall.SetOffsetPos(a + b);
					_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear));
				},
				0.2f
			)
		);
		// When the receiver is not alive, crList is empty and nothing extra is awaited.
		yield return this.WaitForCoroutineGroup(crList);
	}

	/// <summary>
	/// Each id indexes both G_Ring.ChrList and G_ChrBall, so it must be valid in both. true
	/// restores the boss fire, the life gauge, idle animation and back fire, and false hides or
	/// stops them.
	/// </summary>
	void ReversalPileDriverAllEffectsOnOff(bool _b, params int[] _ids)
	{
		foreach(var i in _ids )
		{
			ChrStatus stat = G_Ring.ChrList[i];
			ChrBall ball = G_ChrBall[i];
			ball._DispBossFire(_b);
			if (_b)
			{
				stat.ShowLifeGaugeIfMyClientEnemy();
				ball.ChgChrIdleON();
				ball.BackFireReStart();
			}
			else
			{
				stat.HideLifeGaugeIfMyClientEnemy();
				ball.ChgChrIdleOFF();
				ball.BackFireStop();
			}
		}
	}

	public void PhaseBoilingLariatStart()
	{
		BoilingLariatStart();
	}

	/// <summary>
	/// The flag is passed straight to _UpdateTagergetArrow.
	/// </summary>
	public void BoilingLariatSkillArrow(bool _firstFlag)
	{
		_UpdateTagergetArrow(_firstFlag);
	}

	void BoilingLariatStart()
	{
		// -1 marks an unset user, in which case the current phase character becomes the attacker.
		if (G_SklUseID == -1)
		{
			G_SklUseID = G_Ring.G_PhaseID;
		}
		BoilingLariatInfo spInfo = new BoilingLariatInfo(G_SklUseID, G_SklHitID);
		spInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		spInfo.atkBall.SetOffsetRotZ(0f);
		// BoilingLariatMain yields before its setup runs, so SetPhaseSts(SKLEXECWAIT) below takes
		// effect first.
		StartCoroutine(BoilingLariatMain(spInfo));
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
	}

	IEnumerator BoilingLariatMain(BoilingLariatInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// If setup fails, the created assets are destroyed and the turn ends without playing any
		// animation.
		if (!BoilingLariatSetup(_spInfo))
		{
			BoilingLariatAssetDestory(_spInfo);
			SetPhaseSts(PHASE_STS.TURNEND);
			yield break;
		}
		yield return StartCoroutine(BoilingLariatPrepareMove(_spInfo));
		yield return StartCoroutine(BoilingLariatDropKick(_spInfo));
		yield return StartCoroutine(BoilingLariatBlastOff(_spInfo));
		yield return StartCoroutine(BoilingLariatRingFall(_spInfo));
		yield return StartCoroutine(BoilingLariatDamageAction(_spInfo));
		yield return StartCoroutine(BoilingLariatReturnToRing(_spInfo));
		yield return StartCoroutine(spMobAnaStart(_spInfo.totalDamage));
		yield return StartCoroutine(BoilingLariatExit(_spInfo));
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Prepares the lariat and returns false if the screen crack effect, its script, or its
	/// BoilingLariatParameterData component is missing. Every later step reads its timings and
	/// rates from that parameter component.
	/// </summary>
	bool BoilingLariatSetup(BoilingLariatInfo _spInfo)
	{
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
		_spInfo.screenCrack = new SpSkillEffect<UIPanel>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Main);
		if (_spInfo.screenCrack == null || _spInfo.screenCrack.script == null)
		{
			return false;
		}
		// Render queue 4600 is applied to the crack panel's starting render queue.
		_spInfo.screenCrack.script.startingRenderQueue = 4600;
		_spInfo.spParameter = _spInfo.screenCrack.obj.GetComponent<BoilingLariatParameterData>();
		if (_spInfo.spParameter == null)
		{
			return false;
		}
		_spInfo.screenCrack.localScale = _spInfo.spParameter.ScreenCrackScale;
		_spInfo.bloodEffect = new SpSkillEffect<GameObject>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Common, "Particle_Blood_S");
		// The standoff distance scales both characters' sizeH. With sizes 100 and 80 and a rate of
		// 0.5, standWidth is 90.
		_spInfo.standWidth = (_spInfo.atkStatus.sizeH + _spInfo.rcvStatus.sizeH) * _spInfo.spParameter.StandWidthRate;
		_spInfo.dropKickWidthRate = _spInfo.rcvStatus.sizeH * _spInfo.spParameter.DropKickWidthRate;

		DispSpChrEffectJump(false, _spInfo.atkId, _spInfo.rcvId);
		BoilingLariatAllEffectsOnOff(false, _spInfo.atkId, _spInfo.rcvId);
		_spInfo.atkLife.DispDamageAnime(false);
		_spInfo.rcvLife.DispDamageAnime(false);
		// The damage is cached once here and reused by each later BKUP_SP_UpdateDmage call.
		_spInfo.skillDamage = (int)GetSkillDmage(_spInfo.rcvId);
		return true;
	}

	void BoilingLariatAllEffectsOnOff(bool _b, params int[] _ids)
	{
		foreach(var i in _ids )
		{
			ChrStatus stat = G_Ring.ChrList[i];
			ChrBall ball = G_ChrBall[i];
			ball._DispBossFire(_b);
			if (_b)
			{
				stat.ShowLifeGaugeIfMyClientEnemy();
				ball.ChgChrIdleON();
				ball.BackFireReStart();
			}
			else
			{
				stat.HideLifeGaugeIfMyClientEnemy();
				ball.ChgChrIdleOFF();
				ball.BackFireStop();
			}
		}
	}

	/// <summary>
	/// The attacker moves linearly to a point standWidth away from the receiver, along the angle
	/// GetPoint2Ang returns for the receiver and attacker positions, over PrepareMoveTakeTime.
	/// </summary>
	IEnumerator BoilingLariatPrepareMove(BoilingLariatInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 startPos = _spInfo.atkPos;
		double angle = NikuMath.GetPoint2Ang(_spInfo.rcvPos, _spInfo.atkPos);
		Vector3 endPos = _spInfo.rcvPos + (Vector3)NikuMath.GetAng2Vect(_spInfo.standWidth, angle);
		yield return StartCoroutine
		(
			NORVIRIX.Fade.FloatFade
			(
				(_t) =>
				{
					_spInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear));
				},
				_spInfo.spParameter.PrepareMoveTakeTime
			)
		);
	}

	IEnumerator BoilingLariatDropKick(BoilingLariatInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3	startPos = _spInfo.atkPos;
		Vector3	targetPos = _spInfo.rcvPos;
		float angle = (float)NikuMath.GetPoint2Ang(_spInfo.atkPos, _spInfo.rcvPos);
		// endPos lies dropKickWidthRate beyond the receiver, along the attacker-to-receiver angle.
		Vector3	endPos = _spInfo.rcvPos + (Vector3)NikuMath.GetAng2Vect(_spInfo.dropKickWidthRate, angle);
		float	angleAtkToTarget = (float)NikuMath.GetPoint2Ang(_spInfo.atkPos, endPos);
		// The ball is tilted to the travel angle plus 90 for the whole kick.
		_spInfo.atkBall.SetOffsetRotZ(angleAtkToTarget + 90f);
		// The approach and the follow-through split DropKickMoveTakeTime, with the last 0.08 s
		// reserved for the follow-through. The total therefore matches the parameter whenever it
		// is at least 0.08.
		yield return StartCoroutine
		(
			NORVIRIX.Fade.FloatFade(
				(_t) =>
				{
					Vector3 pos = NikuEase.Lerp(startPos, targetPos, _t, NikuEase.EASING.Linear);
					_spInfo.atkStatus.setNowPos(pos);
				},
				_spInfo.spParameter.DropKickMoveTakeTime - 0.08f
			)
		);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25);
		_SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, _spInfo.rcvPos, 0.25f, false, false, _spInfo.rcvStatus);
		BKUP_SP_UpdateDmage(_spInfo.rcvId, _spInfo.atkId, _spInfo.skillDamage, 5);
		// The receiver's spin starts at the moment of impact and runs in parallel with the
		// follow-through and the fall-point move.
		Coroutine flick = StartCoroutine(BoilingLariatRotationalTransfer(_spInfo));
		yield return StartCoroutine
		(
			NORVIRIX.Fade.FloatFade(
				(_t) =>
				{
					Vector3 pos = NikuEase.Lerp(targetPos, endPos, _t, NikuEase.EASING.QuadOut);
					_spInfo.atkStatus.setNowPos(pos);
				},
				0.08f
			)
		);

		yield return StartCoroutine(BoilingLariatFallPointMove(_spInfo));
		yield return flick;
	}

	/// <summary>
	/// The receiver travels to (0, 85 - h) while spinning to -450 degrees. Its offset combines a
	/// wave toward GetMaxOffsetHeight with a linear rise to h, so the base y of 85 - h and the
	/// final lift of h sum to 85.
	/// </summary>
	IEnumerator BoilingLariatRotationalTransfer(BoilingLariatInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_spInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

		Vector3 startPos = _spInfo.rcvPos;
		Vector2 endPos = new Vector2(0f, 85f - _spInfo.GetOffsetHeight);
		Vector2 midEndOffsetPos = Vector2.up * _spInfo.GetMaxOffsetHeight;
		Vector2 endOffsetPos = Vector2.up * _spInfo.GetOffsetHeight;
		yield return StartCoroutine
		(
			NORVIRIX.Fade.FloatFade(
				(_t) =>
				{
					_spInfo.rcvStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear));
					_spInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, -450f, _t, NikuEase.EASING.Linear));
					Vector2 offset1 = NikuEase.LerpWave(Vector2.zero, midEndOffsetPos, _t, NikuEase.EASINGWAVE.QuartOutInWave);
					Vector2 offset2 = NikuEase.Lerp(Vector2.zero, endOffsetPos, _t, NikuEase.EASING.Linear);
					_spInfo.rcvBall.SetOffsetPos(offset1 + offset2);
				},
				_spInfo.spParameter.EnemyRotMoveTakeTime
			)
		);
	}

	/// <summary>
	/// The attacker goes to the same point (0, 85 - h) the receiver was sent to, after its tilt is
	/// reset to 0.
	/// </summary>
	IEnumerator BoilingLariatFallPointMove(BoilingLariatInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_spInfo.atkBall.SetOffsetRotZ(0);
		Vector3 startPos = _spInfo.atkPos;
		float offsetHeight = _spInfo.GetOffsetHeight;
		Vector2 endPos = new Vector2(0f, (85f - offsetHeight));
		yield return StartCoroutine
		(
			NORVIRIX.Fade.FloatFade(
				(_t) =>
				{
					_spInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear));
				},
				_spInfo.spParameter.FallPointMoveTakeTime
			)
		);
	}

	IEnumerator BoilingLariatBlastOff(BoilingLariatInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
				_spInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0f, KMO_TURN_ROT, _t, NikuEase.EASING.Linear));
			},
			_spInfo.spParameter.AttackerRotMoveTakeTime));

		// The bridge dips the ball downward by BridgeOffsetHeight along a wave curve.
		Vector2 endOffsetPos = Vector2.down * _spInfo.spParameter.BridgeOffsetHeight;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
				_spInfo.atkBall.SetOffsetPos(NikuEase.LerpWave(Vector2.zero, endOffsetPos, _t, NikuEase.EASINGWAVE.QuartOutInWave));
			},
			_spInfo.spParameter.AttackerBridgeTakeTime));

		_spInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		// After the flip to -180, the ball lifts to the same height h used for the receiver.
		_spInfo.atkBall.SetOffsetRotZ(-180f);
		float offsetHeight = _spInfo.GetOffsetHeight;
		endOffsetPos = Vector2.up * offsetHeight;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
				_spInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, endOffsetPos, _t, NikuEase.EASING.QuartOut));
			},
			_spInfo.spParameter.AttackerTackleTakeTime
		));

		
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
		_StartSkillOnomatopoeia(_spInfo.atkId, 30, 50);
		// The hit effect is placed where the receiver is drawn: its position plus its current ball
		// offset.
		Vector2 effectPos = (Vector2)_spInfo.rcvPos + _spInfo.rcvBall.GetOffsetPos();
		_SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, effectPos, 0.25f, false, false, _spInfo.rcvStatus);
		BKUP_SP_UpdateDmage(_spInfo.rcvId, _spInfo.atkId, _spInfo.skillDamage, 15);
		// The screen clash runs in parallel with the attacker's jump and is awaited at the end.
		Coroutine clash = StartCoroutine(BoilingLariatScreenClash(_spInfo));
		Vector3	startPos = _spInfo.atkPos;
		// The two-argument Vector3 constructor sets z to 0, and y rises by ARROW_LX3.
		Vector3	endPos = new Vector3(startPos.x, (startPos.y + ARROW_LX3));
		yield return StartCoroutine
		(
			NORVIRIX.Fade.FloatFade
			(
				(_t) =>
				{
					_spInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear));
				},
				_spInfo.spParameter.AttackerJumpTakeTime
			)
		);
		yield return clash;
	}

	/// <summary>
	/// The receiver is thrown along an arc toward the viewer, growing from scale 1 to 2 while
	/// rolling from KMO_TURN_ROT to 2115 degrees. Blood particles follow the receiver until they
	/// are switched off. A sound, a crack and a screen bound follow, then a wait of
	/// ScreenClashWaitTime.
	/// </summary>
	IEnumerator BoilingLariatScreenClash(BoilingLariatInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_spInfo.bloodEffect.localScale = Vector3.one * 0.392f;
		_spInfo.bloodEffect.SetActive(true);
		_spInfo.rcvBall.SetOffsetRotZ(0);
		float offsetHeight = _spInfo.GetOffsetHeight;
		Vector2 midPos = NikuMath.GetMedPoint(_spInfo.rcvPos, new Vector2(0f, 85f - offsetHeight));
		// The pivot starts CircleWidth above the receiver and moves toward midPos, the midpoint
		// between the receiver and the fall point.
		Vector2 startPivotPos = _spInfo.rcvPos + Vector3.up * _spInfo.spParameter.CircleWidth;
		float blowOffsetHeight = _spInfo.GetBlowOffsetHeight;
		Vector2 startOffsetPos = _spInfo.rcvBall.GetOffsetPos();
		Vector2 endOffsetPos = Vector2.up * blowOffsetHeight;
		NikuEase.EASING easingType = _spInfo.spParameter.ScreenClashMoveEasingType;
		// FloatFade is yielded as an IEnumerator rather than through StartCoroutine, and it is
		// still fully awaited before the next line.
		yield return NORVIRIX.Fade.FloatFade(
			(_t) => {
				float angle = NikuEase.Lerp(180f, 0f, _t, easingType);
				Vector2 pivotPoint = NikuEase.Lerp(startPivotPos, midPos, _t, easingType);
				// At _t = 0 the up vector turned by 180 points down, which cancels the pivot's
				// CircleWidth lift, so pos2d starts at the receiver's xy.
				Vector2 pos2d = pivotPoint + Vector2Extensions.GetRotated(Vector2.up, angle) * _spInfo.spParameter.CircleWidth;
				// The y value is halved and z is zeroed before the result is applied to both the
				// status and the ball.
				Vector3 pos3 = new Vector3(pos2d.x, pos2d.y * 0.5f, 0);
				_spInfo.rcvStatus.setNowPos(pos3, true);
				_spInfo.rcvBall.SetPos(pos3);
				_spInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(startOffsetPos, endOffsetPos, _t, easingType));
				float roll = NikuEase.Lerp(KMO_TURN_ROT, 2115f, _t, NikuEase.EASING.Linear);
				_spInfo.rcvBall.SetOffsetRotZ(roll);
				float zoom = NikuEase.Lerp(1f, 2f, _t, easingType);
				_spInfo.rcvBall.SetBodyScale(Vector2.one * zoom);
				_spInfo.bloodEffect.localPosition = pos3 + (Vector3)_spInfo.rcvBall.GetOffsetPos();
				_spInfo.bloodEffect.localRotation = Quaternion.Euler(Vector3.forward * roll);
				// Once _t passes BloodOffRateValue, the blood is deactivated on every remaining
				// frame.
				if (_t > _spInfo.spParameter.BloodOffRateValue)
				{
					_spInfo.bloodEffect.SetActive(false);
				}
			},
			_spInfo.spParameter.ScreenClashMoveTakeTime
		);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
		// The crack coroutine is not awaited, so it continues during the wait below.
		StartCoroutine(BoilingLariatShowCrack(_spInfo));
		G_BoundEffect.SetBoundEx(60d, 0.3f, true);
		yield return this.WaitForFixedSeconds(_spInfo.spParameter.ScreenClashWaitTime);
	}
}
