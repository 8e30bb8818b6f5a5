/*
 * Stages two special-skill animations in the battle sequence as Unity coroutines that wait on
 * fixed-update ticks. The Muscle Spark 2 helpers share one MuscleSpark2Info, which holds both
 * characters' status, ball views, positions, tilt and a running damage total. They move the two
 * balls through offsets and angles tweened by FloatFade, apply hits, and _MuscleSpark2_CleanUp
 * restores the characters afterwards. PhaseThunderBeatStart runs its coroutine in a fixed order:
 * build a ThunderBeatInfo and its effects, prepare, kick, jump, change the background, hit, revert
 * the background, fall, run the damage summary, clean up, and end the turn.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Beltelio;

public partial class SeqBattle : UIBase
{
	#region Utility Methods

	#region Muscle Spark2 (花火大会) 実装.

	/// <summary>
	/// フィニッシュにたどり着いていない場合にのみ使う、汎用後処理.
	/// </summary>
	/// <returns>The ms2 leave.</returns>
	/// <param name="execInfo">Exec info.</param>
	private IEnumerator _MuscleSpark2_ExecuteSky(MuscleSpark2Info execInfo)
	{
		// Both characters are reset to the ring center with the attacker stacked one attacker
		// height (sizeH) above the receiver, so the later orbit math starts from the stacked pose
		// with an angle of zero.
		execInfo.rcvStatus.nowpos = NIKU.RING_CENTER_POS3;
		execInfo.atkStatus.nowpos = NIKU.RING_CENTER_POS3 + Vector3.up * execInfo.atkStatus.sizeH;
		
		// Both balls start 800 units below their positions. They then slide up to zero offset one
		// at a time: the receiver first, the attacker after the cut-in.
		Vector2 initialOffset = Vector2.down * 800f;
		execInfo.atkBall.SetOffsetPos(initialOffset);
		execInfo.rcvBall.SetOffsetPos(initialOffset);
		
		// Idle animation is turned off for the receiver, so it stays off while the scripted
		// offsets and angles are applied.
		execInfo.rcvBall.ChgChrIdleOFF();
		
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		// Priority is raised here and lowered with false near the end of the method, so the two
		// calls must stay paired.
		yield return StartCoroutine(_MuscleSpark2_ChangePriority( true , execInfo));
		
		yield return StartCoroutine
			( NORVIRIX.Fade.FloatFade
				( _t => execInfo.rcvBall.SetOffsetPos
					( NikuEase.Lerp
						( initialOffset 
							, Vector2.zero
							, _t
							, NikuEase.EASING.CubicOut
							)
						)
				 , 0.4f
				 )
			);
		
		// The cut-in, called with all-null arguments, plays between the receiver's slide-in and
		// the attacker's slide-in.
		yield return StartCoroutine
			(this.StartToEndCutinCo
				(null, null, null)
			);
		
		yield return StartCoroutine
			( NORVIRIX.Fade.FloatFade
				( _t => execInfo.atkBall.SetOffsetPos
					( NikuEase.Lerp
							( initialOffset 
							, Vector2.zero
							, _t
							, NikuEase.EASING.CubicOut
							)
						)
				 , 0.4f
				 )
			);
		
		// Both balls vibrate together for 0.3 s, and then both vibrations are cleared.
		execInfo.rcvBall.SetCharaVibe(0.5f);
		execInfo.atkBall.SetCharaVibe(0.5f);
		yield return this.WaitForFixedSeconds(0.3f);
		execInfo.rcvBall.ClrCharaVibe();
		execInfo.atkBall.ClrCharaVibe();
		
		
		// The tilt is mirrored by side. For example, a TiltAngle of 30 gives -30 when the enemy is
		// on the right and 30 otherwise.
		var finalAngle = execInfo.IsEnemyOnRight ? -execInfo.TiltAngle : execInfo.TiltAngle;
		yield return StartCoroutine
			( NORVIRIX.Fade.FloatFade
					(_t =>
					 {
						var a = NikuEase.Lerp(0f, finalAngle, _t, NikuEase.EASING.CubicIn);
						// The attacker orbits the receiver's position at a radius of its own
						// height. At a = 0 it sits straight above, which matches the stacking set
						// above. At the final angle it is tipped sideways, while its own rotation
						// and the receiver's head follow the same angle.
						var npos = execInfo.RcvPos + Vector3.up.GetZRotated(a) * execInfo.atkStatus.sizeH;
						execInfo.rcvBall.SetHeadOnlyAngle(a);
						execInfo.atkStatus.nowpos = npos;
						execInfo.atkBall.SetPos(npos);
						execInfo.atkBall.SetOffsetRotZ(a);
					}
						 , 0.3f)
			);						
		
		
		// クリティカルエフェクト設定
		_SetSkillHitEffect	(execInfo.atkId
							, execInfo.rcvId
							, execInfo.RcvPos
							, 0.25f
							, false
							, execInfo.isHitWeak
							, execInfo.atkStatus
							, 1.0f
							, 1.0f
							, true
							);	
		
		SoundManagerUI.Instance.PlaySE(SeId.SE_30, 1f);
		// This is a single hit flagged as the last one. The int value of the result is added to
		// totalDamage, and the same number is shown as the hit popup.
		shielded_int dmg = BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		execInfo.totalDamage += (int)dmg;
		
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)dmg, false );

		// The receiver is switched to its damage pattern before priority is lowered and the
		// half-second hold begins.
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		
		yield return StartCoroutine(_MuscleSpark2_ChangePriority( false , execInfo));
		yield return this.WaitForFixedSeconds(0.5f);
		
	}

	/// <summary>
	/// フィニッシュ直前の地面カチワリ起こす前処理.
	/// </summary>
	/// <returns>The ms2 enter.</returns>
	/// <param name="execInfo">Exec info.</param>
	private IEnumerator _MuscleSpark2_PrepareEarth(MuscleSpark2Info execInfo)
	{
		// One fixed-update tick passes before any pose changes.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		const float BODY_ROT_ANGLE = KMO_TURN_ROT;
		// The attacker starts at the mirrored tilt left by the sky phase and turns to
		// KMO_TURN_ROT, or to KMO_TURN_ROT plus 180 when the enemy is on the right, which flips it
		// upside down over the receiver.
		var atkStartAngle = execInfo.IsEnemyOnRight ? -execInfo.TiltAngle : execInfo.TiltAngle;
		var atkFinalAngle = execInfo.IsEnemyOnRight ? BODY_ROT_ANGLE + 180f : BODY_ROT_ANGLE;

		var rcvStartHeadAngle = execInfo.IsEnemyOnRight ? -execInfo.TiltAngle : execInfo.TiltAngle;
		// The receiver's head eases from the full tilt to half of it, and its body turns the
		// opposite way. For example, with a tilt of 30 and the enemy on the left, the head goes
		// from 30 to 15 and the body from 0 to -15.
		var rcvFinalHeadAngle = execInfo.IsEnemyOnRight ? -execInfo.TiltAngle / 2f : execInfo.TiltAngle / 2f;
		var rcvFinalBodyAngle = -rcvFinalHeadAngle;
		
		yield return StartCoroutine
			( NORVIRIX.Fade.FloatFade
					(_t =>
					 {
						var a = NikuEase.Lerp(atkStartAngle, 0f, _t, NikuEase.EASING.Linear);
						var b = NikuEase.Lerp(atkStartAngle, atkFinalAngle, _t, NikuEase.EASING.Linear);
						// hr raises the attacker from its own height to the sum of both heights,
						// while a brings its orbit angle back to 0, so it ends straight above the
						// receiver with room to drop. The attacker's head and body use the body
						// angle with opposite signs.
						var hr = NikuEase.Lerp(execInfo.atkStatus.sizeH, execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH, _t, NikuEase.EASING.Linear);
						var c = NikuEase.Lerp(rcvStartHeadAngle, rcvFinalHeadAngle, _t, NikuEase.EASING.QuadOut);
						var d = NikuEase.Lerp(0, rcvFinalBodyAngle, _t, NikuEase.EASING.QuadOut);
						var npos = execInfo.RcvPos + Vector3.up.GetZRotated(a) * hr;
						execInfo.atkStatus.nowpos = npos;
						execInfo.atkBall.SetPos(npos);
						execInfo.atkBall.SetOffsetRotZ(b);
						execInfo.atkBall.SetHeadOnlyAngle(d);
						execInfo.atkBall.SetBodyOnlyAngle(-d);
						execInfo.rcvBall.SetHeadOnlyAngle(c);
						execInfo.rcvBall.SetBodyOnlyAngle(d);
					}
						 , 0.3f
						 )
			);			
		// Priority is raised only after the 0.3 s turn and before the drop.
		yield return StartCoroutine(_MuscleSpark2_ChangePriority( true , execInfo));
		yield return this.WaitForFixedSeconds(0.2f);
		
		var atkStartPos = execInfo.AtkPos;
		
		// The receiver's head now swings from half the tilt to its negative, for example from 15
		// to -15, with the body set opposite, as the attacker comes down.
		rcvStartHeadAngle = execInfo.IsEnemyOnRight ? -execInfo.TiltAngle / 2f : execInfo.TiltAngle / 2f;
		rcvFinalHeadAngle = -rcvStartHeadAngle;
		yield return StartCoroutine
			( NORVIRIX.Fade.FloatFade
					(_t =>
					 {
						// Over 0.15 s with QuadIn, the attacker's height drops back from the sum
						// of both heights to its own height above the receiver. Only the status
						// position is written in this step.
						var a = NikuEase.Lerp(execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH,  execInfo.atkStatus.sizeH , _t, NikuEase.EASING.QuadIn);
						var c = NikuEase.Lerp(rcvStartHeadAngle, rcvFinalHeadAngle, _t, NikuEase.EASING.QuadIn);
						execInfo.atkStatus.nowpos = execInfo.RcvPos + Vector3.up * a;
						execInfo.rcvBall.SetHeadOnlyAngle(c);
						execInfo.rcvBall.SetBodyOnlyAngle(-c);
					}
						 , 0.15f
						 )
			);		
		
		yield return this.WaitForFixedSeconds(0.3f);
		
		// The receiver's damage animation is hidden first. Then both balls sink together from zero
		// to 800 below with CubicIn. _MuscleSpark2_ExecuteEarth later brings them in from 800
		// above.
		execInfo.rcvLife.HideDamageAnime();
		Vector2 startOffset = Vector2.zero;
		Vector2 finalOffset = Vector2.down * 800f;
		yield return StartCoroutine
			( NORVIRIX.Fade.FloatFade
				( _t => 
				  {
					 var os  = NikuEase.Lerp(startOffset
					                       ,finalOffset
					                       ,_t
					                       ,NikuEase.EASING.CubicIn
					                       );
					execInfo.rcvBall.SetOffsetPos(os);
					execInfo.atkBall.SetOffsetPos(os);
		  		  }
				 , 0.4f
				 )
			);
	}

	/// <summary>
	/// フィニッシュから微妙に戻した時にやる元位置に戻す処理.
	/// </summary>
	/// <returns>The ms2 revert b.</returns>
	/// <param name="execInfo">Exec info.</param>
	private IEnumerator _MuscleSpark2_RevertBG(MuscleSpark2Info execInfo)
	{
		// One fixed-update tick passes before the positions are reset.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Both characters are restacked at DropPos, with the attacker one attacker height above
		// the receiver.
		execInfo.rcvStatus.nowpos = execInfo.DropPos;
		execInfo.atkStatus.nowpos = execInfo.DropPos + Vector3.up * execInfo.atkStatus.sizeH;
		// Yielding the returned IEnumerator runs the background revert as a nested coroutine. The
		// callback zooms the ring camera onto the receiver and attacker.
		yield return execInfo.skillEfc.script.RevertBG
			(()=>{
					RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId);
				}
			);
		
	}

	/// <summary>
	/// 一磁球の、地球カチワリ。
	/// </summary>
	/// <returns>The ms2 execute b.</returns>
	/// <param name="execInfo">Exec info.</param>
	private IEnumerator _MuscleSpark2_ExecuteEarth(MuscleSpark2Info execInfo)
	{
		// Both balls start 800 above and descend together linearly in 0.3 s.
		Vector2 initialOffset = Vector2.up * 800f;
		execInfo.atkBall.SetOffsetPos(initialOffset);
		execInfo.rcvBall.SetOffsetPos(initialOffset);
		
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		// The receiver's shadow scale-in is started but not awaited, so its 0.1 s runs alongside
		// the descent.
		StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		yield return StartCoroutine
			(NORVIRIX.Fade.FloatFade
				( _t =>
				  {
					var op = NikuEase.Lerp(initialOffset
					    			,Vector2.zero
								,_t
								,NikuEase.EASING.Linear
								);
					execInfo.rcvBall.SetOffsetPos(op);
					execInfo.atkBall.SetOffsetPos(op);
				  }
				 , 0.3f
				 )
			);
		
		// A hit index of -1 is passed here, unlike the hit count of 1 used in the sky phase.
		shielded_int dmg = ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, -1);
		
		// 最終ダメージ減算補正で表示したいダメージを調整
		var showDamage = (int)dmg - execInfo.rcvStatus.getSklDmage();
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, showDamage, false);
		execInfo.totalDamage += showDamage;
		
		// A bound effect plays at the moment of impact.
		G_BoundEffect.SetBoundEx(100f, 0.5f, false, 15, false);
		
		// The crack spawns half a receiver height below its position, and the hit effect spawns a
		// full height below it.
		var crackPos = execInfo.RcvPos + Vector3.down * (execInfo.rcvStatus.sizeH / 2f);
		GimicManager.Instance.SetGimicPrefab(crackPos.x, crackPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f );
		
		// クリティカルエフェクト設定
		var hitEffPos = execInfo.RcvPos + Vector3.down * execInfo.rcvStatus.sizeH;
		_SetSkillHitEffect	(execInfo.atkId
							, execInfo.rcvId
							, hitEffPos
							, 0.25f
							, false
							, execInfo.isHitWeak
							, execInfo.atkStatus
							, 1.0f
							, 1.0f
							, false
							);	
		
		// A skill-type hit stop is applied for the attacker.
		HitStop.Instance.SetHitStop(execInfo.atkId , NIKU_ENUMS.HITTYPE.SKILL, true );

		execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
		SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1f);
		_StartSkillOnomatopoeia	(execInfo.rcvId
								, 30f
								, 50f
								, false, 1f, 1f);
		// One tick passes before life is checked. If the receiver is no longer alive, its head and
		// body are straightened, because _MuscleSpark2_Finishing only resets them for a living
		// receiver.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		if (!execInfo.rcvStatus.isEnemyAlive)
		{
			execInfo.rcvBall.SetHeadOnlyAngle(0f);
			execInfo.rcvBall.SetBodyOnlyAngle(0f);
		}
		
		// A KUMO_SPD_WAIT hold follows the impact.
		yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);
		
	}
	
	private IEnumerator _MuscleSpark2_Finishing(MuscleSpark2Info execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		// The attacker jumps away from its side: it goes left if it is right of x = 0. For
		// example, with heights of 40 and 60 and the receiver at x 0, the target is x = -150. The
		// clamp keeps it within ±(300 − attacker height), here ±260.
		var atkJumpDir = execInfo.AtkPos.x > 0f ? Vector3.left : Vector3.right;
		var atkJumpTarget = execInfo.RcvPos + atkJumpDir * (execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH) * 1.5f;
		atkJumpTarget.x = Mathf.Clamp(atkJumpTarget.x, -300f + execInfo.atkStatus.sizeH, 300f - execInfo.atkStatus.sizeH);
		
		execInfo.atkBall.SetHeadOnlyAngle(0f);
		execInfo.atkBall.SetBodyOnlyAngle(0f);
		StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		// The last argument is 2 or -2, chosen by the same side test as the jump direction.
		execInfo.atkBall.SetCommonJumpTurnTo(atkJumpTarget, 200f, 3f, 0f, execInfo.AtkPos.x > 0f ? 2 : -2);
		
		// Only a living receiver is straightened, hopped in place and awaited. The attacker's jump
		// is awaited in every case.
		if (execInfo.rcvStatus.isEnemyAlive)
		{
			execInfo.rcvBall.SetHeadOnlyAngle(0f);
			execInfo.rcvBall.SetBodyOnlyAngle(0f);
			execInfo.rcvBall.SetCommonJumpTo(execInfo.RcvPos, 20f, 4f);
			yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());
		}
		yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
	}
	
	private void _MuscleSpark2_CleanUp(MuscleSpark2Info execInfo)
	{
		// Execution info is cleared first. Then a living receiver gets its rotation, pattern,
		// idle, life gauge and effects back, and the attacker is restored in every case.
		execInfo.CleanExecutionInfo();
		if (execInfo.rcvStatus.isEnemyAlive)
		{
			execInfo.rcvBall.SetOffsetRotZ(0f);
			execInfo.rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
			execInfo.rcvBall.ChgChrIdleON();
			
			execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
			_DispSpChrEffectJump(true  , execInfo.rcvId);
			execInfo.rcvBall._DispBossFire(true);
		}
		
		execInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
		execInfo.atkBall.SetOffsetRotZ(0f);
		
		_DispSpChrEffectJump(true, execInfo.atkId);
		execInfo.atkBall._DispBossFire(true);
		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
		execInfo.atkBall.ChgChrIdleON();
	}
	#endregion
	#endregion

	/// <summary>
	/// Public entry point that starts the Thunder Beat coroutine without waiting for it.
	/// </summary>
	public void PhaseThunderBeatStart()
	{
		StartCoroutine (PhaseThunderBeatStartCo ());
	}

	private IEnumerator PhaseThunderBeatStartCo()
	{
		// Initialize takes the skill user and target IDs. The atk, rcv, status and ball fields
		// used below are read from execInfo after this call.
		ThunderBeatInfo execInfo = new ThunderBeatInfo();
		execInfo.Initialize(G_SklUseID, G_SklHitID);

		// The background-change effect is anchored to the LayerMove/LayerTOP/R3500 child of
		// G_Transform.
		execInfo.bgChangeEffect = new SpSkillEffect<CommonBGChange>(
			G_Transform.FindChild("LayerMove/LayerTOP/R3500").gameObject
			, SpSkillEffectPrefabType.Common
			, "CommonBgChange");
		
		// The spin and rope effects are both attached to the attacker's head transform.
		execInfo.spinEffect = new SpSkillEffect<GameObject>(
			execInfo.atkBall.G_BallHeadTrn.gameObject
			, SpSkillEffectPrefabType.Other
			, "Spin");

		execInfo.ropeEffect = new SpSkillEffect<GameObject>(
			execInfo.atkBall.G_BallHeadTrn.gameObject
			, SpSkillEffectPrefabType.Other
			, "Rope");

		StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VS1 );
		// The weak-point result is stored once and read by the kick step when it computes skill
		// damage.
		execInfo.isHitWeakPoint = ChkHitWeak(execInfo.rcvId, execInfo.atkId, -1, true);

		ThunderBeatPreparation(execInfo);

		// One second passes between preparation and the kick.
		yield return this.WaitForFixedSeconds (1f);

		yield return StartCoroutine (ThunderBeatKickMotion (execInfo));

		yield return StartCoroutine (ThunderBeatJumpToRopeAndShotSky (execInfo));

		yield return this.WaitForFixedSeconds (KUMO_SPD_WAIT);

		// The effect is activated before ChangeBG. The hit motion then plays between the
		// background change and the revert, with KUMO_SPD_WAIT holds around it.
		execInfo.bgChangeEffect.SetActive (true);
		execInfo.bgChangeEffect.script.ChangeBG ();
		yield return this.WaitForFixedSeconds (KUMO_SPD_WAIT);
		yield return StartCoroutine (ThunderBeatHitMotion (execInfo));
		yield return this.WaitForFixedSeconds (KUMO_SPD_WAIT);

		execInfo.bgChangeEffect.script.RevertBG ();

		yield return this.WaitForFixedSeconds (KUMO_SPD_WAIT);

		yield return StartCoroutine (ThunderBeatFallMotion (execInfo));

		//--------------------------------------------------------------------------
		//  SPスキルまとめて後処理
		//--------------------------------------------------------------------------
		yield return StartCoroutine (spMobAnaStart (execInfo.totalDamage));

		// Cleanup runs only after the damage summary, which receives the totalDamage the steps
		// accumulated. The turn ends after cleanup.
		yield return StartCoroutine (ThunderBeatCleanup (execInfo));

		SetPhaseSts (PHASE_STS.TURNEND);

		yield break;
	}

	private void ThunderBeatPreparation(ThunderBeatInfo execInfo)
	{
		// Special character effects are hidden for both fighters. Then idle animation and back
		// fires are stopped for each, so nothing ambient plays during the scripted motion.
		_DispSpChrEffectJump(false, execInfo.atkId, execInfo.rcvId);

		execInfo.atkBall.ChgChrIdleOFF();
		execInfo.atkBall.BackFireStop();
		execInfo.atkBall._BossBackFireOff();

		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvBall.BackFireStop();
		execInfo.rcvBall._BossBackFireOff();
	}

	private IEnumerator ThunderBeatKickMotion(ThunderBeatInfo execInfo)
	{
		// Positions are captured once. Comparing their x values chooses between two mirrored
		// branches, and the same test is repeated for the launch.
		Vector3 mypos = execInfo.atkStatus.nowpos;
		Vector3 enpos = execInfo.rcvStatus.nowpos;
		
		StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
		
		int skillDamage = GetSkillDamageWeakCheck(execInfo.rcvId, execInfo.isHitWeakPoint);
		
		// With the enemy to the right, the attacker leans to -15 while squashing to 0.8 height. It
		// holds 0.1 s, then swings to 50 over 0.08 s while the receiver tips to -10 and rises 30.
		// The other branch uses the same numbers with the signs flipped.
		if (enpos.x > mypos.x)
		{
			yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
				(_t)=>
				{
					execInfo.atkBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f,-15f,_t,NORVIRIX.Easing.QuadOut));
					execInfo.atkBall.SetBodyScale(new Vector2(1f,NORVIRIX.Fade.Lerp(1f,0.8f,_t,NORVIRIX.Easing.QuadOut)));
					execInfo.atkBall.SetOffsetPos(new Vector2(0f,NORVIRIX.Fade.Lerp(0f,KUMO_ROT_MOVERT2Z,_t,NORVIRIX.Easing.QuadOut)));
				}
				,0.15f));

			yield return this.WaitForFixedSeconds (0.1f);

			yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
				(_t)=>
				{
					execInfo.atkBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(-15f,50f,_t,NORVIRIX.Easing.QuadOut));
					execInfo.atkBall.SetBodyScale(new Vector2(1f,NORVIRIX.Fade.Lerp(0.8f,1f,_t,NORVIRIX.Easing.QuadOut)));
					execInfo.atkBall.SetOffsetPos(NORVIRIX.Fade.Lerp(	new Vector2(0, KUMO_ROT_MOVERT2Z)	,new Vector2(15, 20) ,_t ,NORVIRIX.Easing.QuadOut));

					execInfo.rcvBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f,-10f	,_t ,NORVIRIX.Easing.QuadOut));
					execInfo.rcvBall.SetOffsetPos(new Vector2(0f,NORVIRIX.Fade.Lerp(0f,30, _t, NORVIRIX.Easing.QuadOut)));
				}
				,0.08f));
			// The sound and hit effect fire at the receiver's status position once the 0.08 s
			// swing ends.
			SoundManagerUI.Instance.PlaySE(SeId.SE_20, 1.0f);
			
			HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_SP
                                          ,execInfo.rcvStatus.nowpos.x
                                          ,execInfo.rcvStatus.nowpos.y
										  ,0.25f
										  ,0.0f
										  ,0.0f
										  ,MIXER_SCA_UP_MOVE
										  ,MIXER_SCA_UP_MOVE
										  ,HitEffect.HIT_REGIST_MODE.COMMON
										 );

			// The 0.5 s follow-through carries the attacker to 60 and the receiver to -15 at an
			// offset height of 50.
			yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
				(_t)=>
				{
					execInfo.atkBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(50f	,60f,_t ,NORVIRIX.Easing.QuadOut));
					execInfo.atkBall.SetOffsetPos(NORVIRIX.Fade.Lerp(new Vector2(15	,20),new Vector2(20, SD_HIT_PHOTOSIZE) ,_t ,NORVIRIX.Easing.QuadOut));

					execInfo.rcvBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(-10, -15	,_t ,NORVIRIX.Easing.QuadOut));
					execInfo.rcvBall.SetOffsetPos(new Vector2(0,NORVIRIX.Fade.Lerp(30, 50, _t, NORVIRIX.Easing.QuadOut)));
				}
				,0.5f));
		}
		else
		{
			yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
				(_t)=>
				{
					execInfo.atkBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f,15f,_t,NORVIRIX.Easing.QuadOut));
					execInfo.atkBall.SetBodyScale(new Vector2(1f,NORVIRIX.Fade.Lerp(1f,0.8f,_t,NORVIRIX.Easing.QuadOut)));
					execInfo.atkBall.SetOffsetPos(new Vector2(0f,NORVIRIX.Fade.Lerp(0f,KUMO_ROT_MOVERT2Z,_t,NORVIRIX.Easing.QuadOut)));
				}
				,0.15f));

			yield return this.WaitForFixedSeconds (0.1f);

			yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
				(_t)=>
				{
					execInfo.atkBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(15f			,-50f	,_t ,NORVIRIX.Easing.QuadOut));
					execInfo.atkBall.SetBodyScale(new Vector2(1f,NORVIRIX.Fade.Lerp(0.8f,1f		,_t ,NORVIRIX.Easing.QuadOut)));
					execInfo.atkBall.SetOffsetPos(NORVIRIX.Fade.Lerp(new Vector2(0, KUMO_ROT_MOVERT2Z), new Vector2(-15f, 20f) ,_t ,NORVIRIX.Easing.QuadOut));

					execInfo.rcvBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f,10f	,_t ,NORVIRIX.Easing.QuadOut));
					execInfo.rcvBall.SetOffsetPos(new Vector2(0f,NORVIRIX.Fade.Lerp(0f,30, _t, NORVIRIX.Easing.QuadOut)));
				}
				,0.08f));
			SoundManagerUI.Instance.PlaySE(SeId.SE_20, 1.0f);

			HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_SP
			                                          ,execInfo.rcvStatus.nowpos.x
			                                          ,execInfo.rcvStatus.nowpos.y
			                                          ,0.25f
			                                          ,0.0f
			                                          ,0.0f
			                                          ,MIXER_SCA_UP_MOVE
			                                          ,MIXER_SCA_UP_MOVE
			                                          ,HitEffect.HIT_REGIST_MODE.COMMON
			                                          );
			
			yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
				(_t)=>
				{
					execInfo.atkBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(-50f				,-60f				,_t ,NORVIRIX.Easing.QuadOut));
					execInfo.atkBall.SetOffsetPos(NORVIRIX.Fade.Lerp(new Vector2(-15, 20f),new Vector2(-20, SD_HIT_PHOTOSIZE)	,_t ,NORVIRIX.Easing.QuadOut));

					execInfo.rcvBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(10f	,15f		,_t ,NORVIRIX.Easing.QuadOut));
					execInfo.rcvBall.SetOffsetPos(new Vector2(0,NORVIRIX.Fade.Lerp(30, 50, _t, NORVIRIX.Easing.QuadOut)));
				}
				,0.5f));
		}
		//--------------------------------------------------------------------------
		//  対象吹き飛ばし
		//--------------------------------------------------------------------------
		Vector2 _stpos = new Vector2( 0f, 0);
		// The receiver is launched by an offset move from zero to 1000 up. Its idle is turned off,
		// its life gauge is hidden, and its shadow fades out in parallel.
		Vector2 _edpos = new Vector2( 0f, 1000f);
		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvBall.SetOffsetMove(_stpos, _edpos, 4f);
		execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
		StartCoroutine(execInfo.rcvBall.ShadowScaleOut(0.5f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		
		// cr holds the receiver's 0.1 s spin, which runs alongside the attacker's two-step return.
		// It is awaited after the landing.
		Coroutine cr;
		
		if (enpos.x > mypos.x)
		{
			cr = StartCoroutine( NORVIRIX.Fade.FloatFade(
				(_t) =>
				{
					// The receiver spins from its tipped -10 to -180. The mirrored branch goes
					// from 10 to 180.
					execInfo.rcvBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(-10f, -180f, _t, NORVIRIX.Easing.Linear));
				}
				, 0.1f));

			yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
				(_t)=>
				{
					execInfo.atkBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(60f	,70f		,_t ,NORVIRIX.Easing.QuadOut));
					// The attacker rises to SD_HIT_PHOTOSIZE and SD_ROT_ATACKJUMP4, then eases
					// back to zero rotation and zero offset in two 0.1 s steps.
					execInfo.atkBall.SetOffsetPos(NORVIRIX.Fade.Lerp(new Vector2(20, SD_HIT_PHOTOSIZE)	,new Vector2(SD_HIT_PHOTOSIZE, SD_ROT_ATACKJUMP4) ,_t ,NORVIRIX.Easing.QuadOut));
				}
				,0.1f));

			yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
				(_t)=>
				{
					execInfo.atkBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(70f	,0f		,_t ,NORVIRIX.Easing.QuadOut));
					execInfo.atkBall.SetOffsetPos(NORVIRIX.Fade.Lerp(new Vector2(SD_HIT_PHOTOSIZE, SD_ROT_ATACKJUMP4)	,Vector2.zero ,_t ,NORVIRIX.Easing.QuadOut));
				}
				,0.1f));
		}
		else
		{
			cr = StartCoroutine( NORVIRIX.Fade.FloatFade(
				(_t) =>
				{
					execInfo.rcvBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(10f, 180f, _t, NORVIRIX.Easing.Linear));
				}
				, 0.1f));


			yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
				(_t)=>
			    {
					execInfo.atkBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(-60f	,JRS_ATKSTAND1_X	,_t ,NORVIRIX.Easing.QuadOut));
					execInfo.atkBall.SetOffsetPos(NORVIRIX.Fade.Lerp(new Vector2(-20, SD_HIT_PHOTOSIZE)	,new Vector2(-25, SD_ROT_ATACKJUMP4) ,_t ,NORVIRIX.Easing.QuadOut));
				}
				,0.1f));

			yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
				(_t)=>
				{
					execInfo.atkBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(JRS_ATKSTAND1_X	,0f	,_t ,NORVIRIX.Easing.QuadOut));
					execInfo.atkBall.SetOffsetPos(NORVIRIX.Fade.Lerp(new Vector2(-25, SD_ROT_ATACKJUMP4)	,Vector2.zero ,_t ,NORVIRIX.Easing.QuadOut));
				}
				,0.1f));
		}

		// Landing squash: the body snaps to 0.75 height with a -5 body offset, then the scale and
		// offset position ease back over 0.125 s.
		execInfo.atkBall.SetBodyScale(new Vector2(1f,0.75f));
		execInfo.atkBall.SetBodyOffset(new Vector2(0f,-5.0f));
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
			(_t)=>
			{
				execInfo.atkBall.SetBodyScale(new Vector2(1f,NORVIRIX.Fade.Lerp(0.75f, 1f 	,_t ,NORVIRIX.Easing.QuadOut)));
				execInfo.atkBall.SetOffsetPos(new Vector2(0,NORVIRIX.Fade.Lerp(-5f, 0f,_t ,NORVIRIX.Easing.QuadOut)));
			}
			,0.125f));
		
		// Both the parallel spin and the receiver's readiness are awaited before its state is
		// changed.
		yield return cr;
		yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());
		
		// The receiver's damage animation is hidden and its status position is set to the ring
		// center while its offset still keeps it launched, and its body offset is cleared.
		execInfo.rcvLife.HideDamageAnime();
		enpos = NIKU.RING_CENTER_POS3;
		execInfo.rcvStatus.setNowPos(enpos);
		
		execInfo.rcvBall.SetBodyOffset(Vector2.zero);
	}
}
