/*
 * Runs two attack animations on the battle sequence. The Dog Ear Crash helpers slide and tilt two
 * balls and settle a final damage figure. The Choujin Encyclopedia phase builds a
 * ChoujinEncyclopediaInfo, sets the phase to SKLEXECWAIT and starts a coroutine that runs in a
 * fixed order: preparation, camera zoom and effect, throw, cut-in, fall and damage, return jump,
 * cleanup. That coroutine ends the turn by setting TURNEND. The coroutine steps pass state only
 * through the shared info object and the ring camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	#region Dog Ear Crash

	/// <summary>
	/// Both motions run at the same time for 0.15 s, and the method returns only when every started
	/// coroutine has finished.
	/// </summary>
	private IEnumerator DogEarCrashLanding(DogEarCrashInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		List<Coroutine> coList = new List<Coroutine>();
		
		if (isChrAlive(_sklInfo.rcvId))
		{
			// The receiver is only tilted while alive. The final angle depends on which side the
			// attacker stands: 90° or KMO_TURN_ROT.
			float endAngle = _sklInfo.isLeftStand ? 90f : KMO_TURN_ROT;
			
			coList.Add(StartCoroutine(
				NORVIRIX.Fade.FloatFade
				(
					(_t) =>
					{
						_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, endAngle, _t, NikuEase.EASING.Linear));
					}
					, 0.15f
				)
			));
		}
		
		Vector3 startPos = _sklInfo.atkPos;
		// The attacker travels twice standLength past its start, to the right when isLeftStand is
		// set. For example, standLength 80 moves it 160 units.
		Vector3 endPos = startPos + (_sklInfo.isLeftStand ? Vector3.right : Vector3.left) * (_sklInfo.standLength * 2f);
		float offsetHeight = _sklInfo.atkBall.GetOffsetPos().y;
		
		coList.Add(StartCoroutine(
			NORVIRIX.Fade.FloatFade
			(
				(_t) =>
				{
					// The height falls linearly from the current offset to 0, plus a sine hop of
					// up to 150. The attacker arcs and still lands at offset 0 when _t reaches 1.
					float height = NikuEase.Lerp(offsetHeight, 0f, _t, NikuEase.EASING.Linear) + NikuMath.LerpWave(0f, 150f, _t, NikuMath.EASINGWAVE.SinWave);
					_sklInfo.atkBall.SetOffsetPos(Vector2.up * height);
					_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear));
				}
				, 0.15f
			)
		));
		
		yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, coList);
	}
	
	/// <summary>
	/// Reveals the receiver's gauge and plays the damage animation on both sides. It then books the
	/// last hit and shows only the part not already shown by the first hit.
	/// </summary>
	private void DogEarCrashLastDamage(DogEarCrashInfo _sklInfo)
	{
		_sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
		_sklInfo.rcvLife.DispDamageAnime(true);
		_sklInfo.atkLife.DispDamageAnime(true);
		
		_sklInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 12, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		// For example, a total of 500 with a firstDamage of 120 shows 380.
		SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.totalDamage - _sklInfo.firstDamage, false, false, true);
	}

	#endregion

	#region Phase Attack

	/// <summary>
	/// Uses the generic single-target arrow. No hit area is given to it.
	/// </summary>
	public void ChoujinEncyclopediaSkillArrow(bool _firstFlag)
	{
		_UpdateTagergetArrow(_firstFlag);
	}

	public void PhaseSP_ChoujinEncyclopedia()
	{
		ChoujinEncyclopediaInfo execInfo = new ChoujinEncyclopediaInfo();
		execInfo.Initialize(G_SklUseID, G_SklHitID);
		
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
		
		// The phase status is set before the coroutine starts, so the battle waits until the
		// coroutine sets TURNEND.
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		
		StartCoroutine(_PhaseSP_ChoujinEncyclopedia(execInfo));
	}
	
	private IEnumerator _PhaseSP_ChoujinEncyclopedia(ChoujinEncyclopediaInfo execInfo)
	{
		#region Preparation
		
		_ChoujinEncyclopedia_Preparation(execInfo);

		#endregion
		
		yield return YieldInstructionCache.WaitForEndOfFrame;
		
		#region Zoom In
		
		_ChoujinEncyclopedia_ShowEffect(execInfo);
		yield return this.WaitForFixedSeconds(0.2f);
		
		Vector2 cameraStartPos = MainSystem.G_RingCamera.transform.localPosition;
		// The camera moves relative to the ring centre, so subtracting RING_CENTER_POS2 frames the
		// attacker.
		Vector2 cameraEndPos = execInfo.atkStatus.nowpos2 - NIKU.RING_CENTER_POS2;

		StartCoroutine(
			NORVIRIX.Fade.FloatFade
			(
				(_t) =>
				{
					// The zoom goes from 1 to 2/chrScale, and orthographicSize is its inverse.
					// With chrScale 1, the size ends at 0.5. With chrScale 0.5, the zoom is 4 and
					// the size is 0.25.
					float targetZoom = NikuEase.Lerp(1f, 2f / execInfo.atkStatus.chrScale, _t, NikuEase.EASING.Linear);
					
					MainSystem.G_RingCamera.orthographicSize = 1f / targetZoom;
					MainSystem.G_RingCamera.transform.localPosition = NikuEase.Lerp(cameraStartPos, cameraEndPos, _t, NikuEase.EASING.Linear);
				}
				, 0.25f
			)
		);
		// The zoom fade is not awaited. This 0.5 s wait covers its 0.25 s run plus a hold.
		yield return this.WaitForFixedSeconds(0.5f);
		
		#endregion
		
		#region Splitting
		
		// Animation relies on the Init call made by _ChoujinEncyclopedia_ShowEffect just above.
		yield return execInfo.effect.script.Animation();
		yield return this.WaitForFixedSeconds(0.5f);
		
		#endregion
		
		#region Thrown
		
		yield return _ChoujinEncyclopedia_Throw(execInfo);

		#endregion
		
		yield return StartToEndCutinCo();
		
		yield return this.WaitForFixedSeconds(0.2f);
		
		#region Falling
		
		yield return _ChoujinEncyclopedia_Fall(execInfo);
		
		#region Effects and Damage
		
		// The final damage is booked with zero damage and zero hits, because
		// _ChoujinEncyclopedia_Fall has already applied the skill damage. The value returned here
		// feeds the mob reaction.
		execInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, true);
		yield return spMobAnaStart(execInfo.totalDamage);

		#endregion
		
		#endregion
		
		#region Finishing
		
		RingCamera.ZoomOUT(0.25f);
		
		// The attacker jumps back to where it started while the camera zooms out.
		execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 300f, 2.5f, 0f, 1);
		
		_ChoujinEncyclopedia_ShowEffect(execInfo, show: false);
		// The effect is hidden and the body shown before waiting, so the jump home is visible.
		yield return execInfo.atkBall.WaitForConfReady();

		#endregion
		
		#region Cleanup
		
		_ChoujinEncyclopedia_Cleanup(execInfo);

		#endregion
		
		SetPhaseSts(PHASE_STS.TURNEND);
	}
	
	#endregion
	
	#region Preparation
	
	private void _ChoujinEncyclopedia_Preparation(ChoujinEncyclopediaInfo execInfo)
	{
		// Weak-point status decides the damage that _ChoujinEncyclopedia_Fall applies later.
		execInfo.isWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID);
		execInfo.skillDmg = GetSkillDamageWeakCheck(execInfo.rcvId, execInfo.isWeakPoint);
		
		execInfo.atkBall.SetOffsetRotZ(0f);
		// Status effects are hidden on both sides during the animation. Cleanup re-enables them.
		execInfo.atkStatus.ToggleAllEffects(false);
		execInfo.rcvStatus.ToggleAllEffects(false);
	}
	
	#endregion
	
	#region Effects
	
	/// <summary>
	/// With show set, the attacker's body is swapped for the effect object. With show cleared, the
	/// body comes back and the effect is hidden.
	/// </summary>
	private void _ChoujinEncyclopedia_ShowEffect(ChoujinEncyclopediaInfo execInfo, bool show = true)
	{
		if (show)
		{
			execInfo.atkBall.SetBodyDispOFF();
			execInfo.effect.script.Init();
			execInfo.effect.SetActive(true);
		}
		else
		{
			execInfo.atkBall.SetBodyDispON();
			execInfo.effect.SetActive(false);
		}
	}
	
	#endregion
	
	#region Throwing
	
	private IEnumerator _ChoujinEncyclopedia_Throw(ChoujinEncyclopediaInfo execInfo)
	{
		Vector2 cameraStartPos = MainSystem.G_RingCamera.transform.localPosition;
		Vector2 cameraEndPos = Vector2.zero;
		
		StartCoroutine
		(
			NORVIRIX.Fade.FloatFade
			(
				(_t) =>
				{
					// This is the reverse of the zoom-in: from 2/chrScale back to 1, with the
					// camera returning to the origin.
					float targetZoom = NikuEase.Lerp(2f / execInfo.atkStatus.chrScale, 1f, _t, NikuEase.EASING.Linear);
					
					MainSystem.G_RingCamera.orthographicSize = 1f / targetZoom;
					
					MainSystem.G_RingCamera.transform.localPosition = NikuEase.Lerp(cameraStartPos, cameraEndPos, _t, NikuEase.EASING.Linear);
				}
				, 0.25f
			)
		);
		
		// The attacker lands rcvSize away from the receiver on the side chosen by
		// directionModifier. For example, with a modifier of 1 and rcvSize 60, it lands 60 units
		// to the receiver's left.
		Vector2 atkStartPos = execInfo.rcvStatus.nowpos2 + Vector2.left * (execInfo.rcvSize * (float)execInfo.directionModifier);
		execInfo.atkBall.SetCommonJumpTo(atkStartPos, 200f, 2.5f);
		yield return execInfo.atkBall.WaitForConfReady();
		yield return this.WaitForFixedSeconds(0.2f);
		
		// Adding the foot offset to the rotated body-centre offset pivots the sprite around its
		// feet. At 0° the two offsets cancel.
		Vector2 atkFootOffsetPos = Vector2.down * execInfo.atkSize;
		Vector2 bodyCenterOffsetPos = Vector2.up * execInfo.atkSize;
		
		yield return NORVIRIX.Fade.FloatFade
		(
			(_t) =>
			{
				// The attacker leans back to -60° (mirrored by directionModifier) with QuadOut,
				// which slows into the wind-up.
				float angle = NikuEase.Lerp(0f, -60f, _t, NikuEase.EASING.QuadOut) * (float)execInfo.directionModifier;
				
				execInfo.atkBall.SetOffsetRotZ(angle);
				
				Vector2 footOffsetPos = atkFootOffsetPos + (bodyCenterOffsetPos.GetRotated(angle));
				execInfo.atkBall.SetOffsetPos(footOffsetPos);
			}
			, 0.2f
		);
		
		// The receiver is knocked off screen between the lean back and the swing forward. Its
		// launch is not awaited.
		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		CommonOffsetJumpOutOfScreen(execInfo.rcvStatus);
		
		yield return NORVIRIX.Fade.FloatFade
		(
			(_t) =>
			{
				// The attacker swings forward with BackOut, overshooting upright before settling
				// at 0°.
				float angle = NikuEase.Lerp(-60f, 0f, _t, NikuEase.EASING.BackOut) * (float)execInfo.directionModifier;
				
				execInfo.atkBall.SetOffsetRotZ(angle);
				
				Vector2 footOffsetPos = atkFootOffsetPos + (bodyCenterOffsetPos.GetRotated(angle));
				execInfo.atkBall.SetOffsetPos(footOffsetPos);
			}
			, 0.2f
		);
		
		yield return this.WaitForFixedSeconds(0.1f);
		
		RingCamera.ZoomINCHR(execInfo.atkId, execInfo.atkId, 0.25f);
		yield return this.WaitForFixedSeconds(0.2f);
		
		// The attacker follows off screen. Here the launch is awaited, so the fall starts only
		// after it is gone.
		yield return CommonOffsetJumpOutOfScreen(execInfo.atkStatus);
	}
	
	#endregion
	
	#region Falling
	
	private IEnumerator _ChoujinEncyclopedia_Fall(ChoujinEncyclopediaInfo execInfo)
	{
		// Both characters are placed 1000 units above the receiver's original spot before they
		// drop.
		execInfo.rcvBall.SetOffsetPos(Vector2.up * 1000f);
		execInfo.rcvStatus.setNowPos(execInfo.rcvInitialPos);
		execInfo.rcvBall.SetPos(execInfo.rcvInitialPos);
		// The receiver falls tilted 135° (mirrored by directionModifier), and the attacker is
		// stacked atkSize above it.
		execInfo.rcvBall.SetOffsetRotZ(135f * (float)execInfo.directionModifier);

		execInfo.atkBall.SetOffsetPos(Vector2.up * 1000f);
		Vector2 atkPos = execInfo.rcvStatus.nowpos2 + Vector2.up * execInfo.atkSize;
		execInfo.atkStatus.setNowPos(atkPos);
		
		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

		// The shadows grow over 0.5 s, longer than the 0.3 s drop, so they keep growing briefly
		// after impact.
		StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.5f, 0f, 0f, 0f, NORVIRIX.Easing.QuadIn));
		StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.5f, 0f, 0f, 0f, NORVIRIX.Easing.QuadIn));
		yield return NORVIRIX.Fade.FloatFade
		(
			(_t) =>
			{
				// QuadIn makes both characters accelerate downward together.
				float targetHeight = NikuEase.Lerp(1000f, 0f, _t, NikuEase.EASING.QuadIn);
				Vector2 offsetPos = Vector2.up * targetHeight;
				execInfo.atkBall.SetOffsetPos(offsetPos);
				execInfo.rcvBall.SetOffsetPos(offsetPos);
			}
			, 0.3f
		);
		
		#region Effects and Damage
		
		_StartSkillOnomatopoeia(G_SklHitID, 0f, 0f, false, 1f, 1f);
		
		HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL);
		
		GimicManager.Instance.SetGimicPrefab(execInfo.rcvInitialPos.x, execInfo.rcvInitialPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f);
		
		// The hit effect is placed at the receiver's drawn position, which includes its current
		// offset.
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(), 0.5f,
			false, execInfo.isWeakPoint, execInfo.atkStatus);
		
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
		
		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		
		// This call applies the real skill damage and hit count, and its result is shown as the
		// popup.
		int dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, false, false, true);
		
		G_BoundEffect.SetBoundEx(100d, 0.5f, false, 15, false);
		
		#endregion
	}
	
	#endregion
	
	#region Cleanup
	
	/// <summary>
	/// Attacker rotation and effects are always restored. The receiver's are restored only while it
	/// is alive, so a defeated foe keeps its 135° pose.
	/// </summary>
	private void _ChoujinEncyclopedia_Cleanup(ChoujinEncyclopediaInfo execInfo)
	{
		execInfo.ClearEffects();
		
		execInfo.atkStatus.ToggleAllEffects(true);
		
		execInfo.atkBall.SetOffsetRotZ(0f);
		if (execInfo.rcvStatus.isEnemyAlive)
		{
			execInfo.rcvBall.SetOffsetRotZ(0f);
			execInfo.rcvStatus.ToggleAllEffects(true);
		}
	}
	
	#endregion
}
