/*
 * Coroutines for two special moves in the battle sequence, Muscle Inferno Phoenix and Australian
 * Suplex. Most steps run a Fade.FloatFade callback whose _t argument is used as progress from 0 to
 * 1, and on each tick the code writes a position both to a ChrStatus (setNowPos) and to its
 * ChrBall (SetPos or an offset). For the Phoenix, the attacker is placed each tick relative to the
 * receiver's rotated, scaled position, so the two move as one body. The suplex runs in one fixed
 * order: cutin, draw-priority swap, air catch, press, damage, then cleanup and TURNEND. SortFlag
 * is turned off while priorities are set by hand and is turned back on in cleanup.
 */
using System.Collections;
using UnityEngine;
using NORVIRIX;

public partial class SeqBattle : UIBase {

	/// <summary>
	/// Over 0.3 seconds the receiver moves linearly to EndPos while its rotation eases from -135 to
	/// KUMO_ROT_MOVERT2Z, mirrored by evilGodLRDirection. Its body and the attacker's body scale
	/// from 1 up to ScaleUp.
	/// </summary>
	private IEnumerator MuscleInfernoPhoenixAttackFromTop(MuscleInfernoPhoenixInfo execInfo) {
		float animationTime = 0.3f;

		UnityEngine.Vector2 startPos = execInfo.rcvStatus.nowpos2;
		UnityEngine.Vector2 endPos = execInfo.EndPos;
		float atkSize = execInfo.atkStatus.sizeH;
		float rcvSize = execInfo.rcvStatus.sizeH;
		float rcvEndHeight = rcvSize * execInfo.ScaleUp;

		yield return StartCoroutine(Fade.FloatFade(
			(_t) => {
				UnityEngine.Vector2 newPos = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);
				execInfo.rcvStatus.setNowPos(newPos);
				execInfo.rcvBall.SetPos(newPos);

				float newPosAngle = NikuEase.Lerp(-135.0f, KUMO_ROT_MOVERT2Z, _t, NikuEase.EASING.QuadIn) * execInfo.evilGodLRDirection;
				execInfo.rcvBall.SetOffsetRotZ(newPosAngle);

				// In the first half, _t / 0.5 rescales progress so the dip wave toward -50 uses
				// its whole 0..1 range. In the second half, (_t - 0.5) / 0.5 does the same for the
				// rise.
				if (_t < 0.5f) {
					float heightOffset = NikuEase.LerpWave(0.0f, -50.0f, _t / 0.5f, NikuEase.EASINGWAVE.QuadOutInWave, 1.0f, 0.0f);
					UnityEngine.Vector2 newPosOffset = UnityEngine.Vector2.up * heightOffset;
					execInfo.rcvBall.SetOffsetPos(newPosOffset);
				} else {
					// The rise ends at 550 minus the receiver's scaled height. For example, sizeH
					// 100 and ScaleUp 2 give rcvEndHeight 200, so the offset climbs to 350.
					float heightOffset = NikuEase.Lerp(0.0f, 550.0f - rcvEndHeight, (_t - 0.5f) / 0.5f, NikuEase.EASING.QuadIn);
					UnityEngine.Vector2 newPosOffset = UnityEngine.Vector2.up * heightOffset;
					execInfo.rcvBall.SetOffsetPos(newPosOffset);
				}

				float scale = NikuEase.Lerp(1.0f, execInfo.ScaleUp, _t, NikuEase.EASING.QuadIn);

				execInfo.rcvBall.SetBodyScale(UnityEngine.Vector2.one * scale);
				execInfo.atkBall.SetBodyScale(UnityEngine.Vector2.one * scale);

				// The offset is read back from the ball so the attacker follows the height offset
				// set just above in this same tick.
				UnityEngine.Vector2 realCenter = newPos + execInfo.rcvBall.GetOffsetPos();
				// Distance from the receiver's centre to the attacker's: half the attacker plus
				// the whole receiver, scaled. For example, atkSize 80, rcvSize 100 and scale 1.5
				// give (40 + 100) * 1.5 = 210.
				float scaledSize = (atkSize / 2.0f + rcvSize) * scale;
				// The attacker sits along the up vector rotated by the receiver's angle plus 90
				// degrees times the direction, and it is given that same angle below.
				UnityEngine.Vector2 atkNewPos = realCenter + UnityEngine.Vector2.up.GetRotated(newPosAngle + 90.0f * execInfo.evilGodLRDirection) * scaledSize;
				execInfo.atkStatus.setNowPos(atkNewPos);
				execInfo.atkBall.SetPos(atkNewPos);
				execInfo.atkBall.SetOffsetRotZ(newPosAngle + 90.0f * execInfo.evilGodLRDirection);
			}
		, animationTime));
	}

	/// <summary>
	/// Same layout as the top variant, but it takes 0.2 seconds, the rotation starts from
	/// KMO_TURN_ROT, and the height offset rises in one eased curve with no initial dip.
	/// </summary>
	private IEnumerator MuscleInfernoPhoenixAttackFromBottom(MuscleInfernoPhoenixInfo execInfo) {
		UnityEngine.Vector2 startPos = execInfo.rcvStatus.nowpos2;
		UnityEngine.Vector2 endPos = execInfo.EndPos;
		float atkSize = execInfo.atkStatus.sizeH;
		float rcvSize = execInfo.rcvStatus.sizeH;
		float rcvEndHeight = rcvSize * execInfo.ScaleUp;

		yield return StartCoroutine(Fade.FloatFade(
			(_t) => {
				UnityEngine.Vector2 newPos = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);
				execInfo.rcvStatus.setNowPos(newPos);
				execInfo.rcvBall.SetPos(newPos);

				float newPosAngle = NikuEase.Lerp(KMO_TURN_ROT, KUMO_ROT_MOVERT2Z, _t, NikuEase.EASING.QuadIn) * execInfo.evilGodLRDirection;
				execInfo.rcvBall.SetOffsetRotZ(newPosAngle);

				float heightOffset = NikuEase.Lerp(0.0f, 550.0f - rcvEndHeight, _t, NikuEase.EASING.QuadIn);
				UnityEngine.Vector2 newPosOffset = UnityEngine.Vector2.up * heightOffset;
				execInfo.rcvBall.SetOffsetPos(newPosOffset);

				float scale = NikuEase.Lerp(1.0f, execInfo.ScaleUp, _t, NikuEase.EASING.QuadIn);

				execInfo.rcvBall.SetBodyScale(UnityEngine.Vector2.one * scale);
				execInfo.atkBall.SetBodyScale(UnityEngine.Vector2.one * scale);

				// Uses the freshly computed offset directly instead of reading it back from the
				// ball, which gives the same value.
				UnityEngine.Vector2 realCenter = newPos + newPosOffset;
				float scaledSize = (atkSize / 2.0f + rcvSize) * scale;
				UnityEngine.Vector2 atkNewPos = realCenter + UnityEngine.Vector2.up.GetRotated(newPosAngle + 90.0f * execInfo.evilGodLRDirection) * scaledSize;
				execInfo.atkStatus.setNowPos(atkNewPos);
				execInfo.atkBall.SetPos(atkNewPos);
				execInfo.atkBall.SetOffsetRotZ(newPosAngle + 90.0f * execInfo.evilGodLRDirection);
			}
		, 0.2f));
	}

	/// <summary>
	/// The crack object is only hidden at the end, not destroyed, so it can be shown again.
	/// MuscleInfernoPhoenixCleanup destroys it.
	/// </summary>
	private IEnumerator MuscleInfernoPhoenixShowCrack(MuscleInfernoPhoenixInfo execInfo, UnityEngine.Vector2 location, float duration) {
		execInfo.ScreenCrack.localPosition = location;
		execInfo.ScreenCrack.SetActive(true);

		yield return StartCoroutine(Fade.FloatFade(
			(_t) => {
				// Alpha follows a LerpWave between 0 and 1 with ExpoOut and ExpoIn easing over the
				// given duration.
				execInfo.ScreenCrack.script.alpha = NikuEase.LerpWave(0.0f, 1.0f, _t, NikuEase.EASING.ExpoOut, NikuEase.EASING.ExpoIn, 1.0f, 0.0f);
			}
		, duration));

		execInfo.ScreenCrack.SetActive(false);
	}

	/// <summary>
	/// Unwinds the pose left by the attack methods over 0.4 seconds. The receiver's start height
	/// repeats their end formula, 550 - sizeH * ScaleUp, so its offset continues without a jump
	/// before falling to 0.
	/// </summary>
	private IEnumerator MuscleInfernoPhoenixResolve(MuscleInfernoPhoenixInfo execInfo) {
		UnityEngine.Vector2 atkStartPos = execInfo.atkStatus.nowpos2;
		float atkStartAngle = 60.0f * execInfo.evilGodLRDirection;

		UnityEngine.Vector2 rcvStartPos = execInfo.rcvStatus.nowpos2;
		float rcvStartAngle = KUMO_ROT_MOVERT2Z * execInfo.evilGodLRDirection;
		float rcvStartHeight = 550.0f - execInfo.rcvStatus.sizeH * execInfo.ScaleUp;

		// The shadow coroutines are started but not awaited, so they run alongside the 0.4 second
		// fade below, which has the same length.
		StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.4f, 0.0f, 0.0f, 0.0f, Easing.Linear));
		StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.4f, 0.0f, 0.0f, 0.0f, Easing.Linear));

		yield return StartCoroutine(Fade.FloatFade(
			(_t) => {
				// The attacker spins from 60 to 360 degrees and the receiver from
				// KUMO_ROT_MOVERT2Z to -810, both mirrored by evilGodLRDirection.
				float newAtkRot = NikuEase.Lerp(atkStartAngle, 360.0f * execInfo.evilGodLRDirection, _t, NikuEase.EASING.Linear);
				execInfo.atkBall.SetOffsetRotZ(newAtkRot);

				float newRcvRot = NikuEase.Lerp(rcvStartAngle, -810.0f * execInfo.evilGodLRDirection, _t, NikuEase.EASING.Linear);
				execInfo.rcvBall.SetOffsetRotZ(newRcvRot);

				float scale = NikuEase.Lerp(execInfo.ScaleUp, 1.0f, _t, NikuEase.EASING.QuadIn);

				execInfo.atkBall.SetBodyScale(UnityEngine.Vector2.one * scale);
				execInfo.rcvBall.SetBodyScale(UnityEngine.Vector2.one * scale);

				float rcvNewOffsetY = NikuEase.Lerp(rcvStartHeight, 0.0f, _t, NikuEase.EASING.QuadIn);
				execInfo.rcvBall.SetOffsetPos(UnityEngine.Vector2.up * rcvNewOffsetY);

				UnityEngine.Vector2 atkNewPos = NikuEase.Lerp(atkStartPos, NIKU.RING_CENTER_POS2, _t, NikuEase.EASING.QuadIn);
				execInfo.atkStatus.setNowPos(atkNewPos);

				// The attacker hops on a wave reaching 200 while its position eases to the ring
				// centre.
				float jump = NikuEase.LerpWave(0.0f, 200.0f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1.0f, 0.0f);
				execInfo.atkBall.SetOffsetPos(UnityEngine.Vector2.up * jump);
			}
		, 0.4f));
	}

	/// <summary>
	/// Returns both characters and the camera to normal play and stops every character's movement
	/// by setting its speed to 0.
	/// </summary>
	private IEnumerator MuscleInfernoPhoenixCleanup(MuscleInfernoPhoenixInfo execInfo) {
		// キャラリセット
		_DispSpChrEffectDefault(true);

		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
		_DispSpChrEffectJump(true, execInfo.atkId);

		execInfo.atkBall.ChgChrIdleON();
		RingCamera.ZoomOUT();

		G_Ring.ChrList.ForEach((ChrStatus aChrStatus) => {
				aChrStatus.setMoveSpd(0.0d);
			}
		);

		// Only a living receiver is restored to idle and jumped back to its own position. Its
		// effect is re-enabled only after its ball reports ready.
		if (execInfo.rcvStatus.isEnemyAlive) {
			execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			execInfo.rcvBall.ChgChrIdleON();
			execInfo.rcvBall.SetCommonJumpTurnTo(execInfo.rcvStatus.nowpos, 40, 4.0f);
			execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

			yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());
			_DispSpChrEffectJump(true, execInfo.rcvId);
		}

		// Removes the objects created for the move, including the crack that
		// MuscleInfernoPhoenixShowCrack only deactivates.
		execInfo.EvilGod.Destroy();
		execInfo.ScreenCrack.Destroy();
		execInfo.Trail.Destroy();

		// Re-enables automatic sorting, which _AustralianSuplex_ChangePriority turned off.
		SortFlag	= true;
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	public void PhaseSP_AustralianSuplex() {
		StartCoroutine ( _PhaseSP_AustralianSuplex () );
	}

	private IEnumerator _PhaseSP_AustralianSuplex(){

		// Waits one fixed update before reading the skill ids into the info object.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var execInfo = new AustralianSuplexInfo ();
		execInfo.Initialize ( G_SklUseID, G_SklHitID );

		// The weak-hit result is computed once and reused for the damage value, the info flag and
		// the hit effect.
		bool tmpweak = ChkHitWeak (G_SklHitID, G_SklUseID);
		int _dmg = GetSkillDamageWeakCheck (G_SklHitID, tmpweak);
		execInfo.isWeakHit = tmpweak;

		StartSP ( NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true );

		yield return StartCoroutine ( StartToEndCutinCo ( null, null, null ) );
		// Passing false gives the receiver the higher priority (856) and the attacker 848.
		yield return StartCoroutine ( _AustralianSuplex_ChangePriority (  false,  execInfo ) );

		execInfo.atkBall.BackFireStop();
		execInfo.atkBall.ChgChrIdleOFF();
		execInfo.rcvBall.ChgChrIdleOFF();

		_DispSpChrEffectJump ( false, G_SklHitID, G_SklUseID );
		execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();

		// tmpTargetX lies one full receiver height inside the target corner along the horizontal
		// side. For example, corner x 600, sizeH 100 and modifier 1 give hankeiR 50 and tmpTargetX
		// 500, and dirThrow is that minus the receiver's current x.
		execInfo.hankeiR = execInfo.rcvStatus.sizeH / 2.0f;
		execInfo.tmpTargetX = execInfo.TargetCornerPosition.x - ( 2.0f * execInfo.hankeiR * execInfo.HorizontalSideModifier );
		execInfo.dirThrow = execInfo.tmpTargetX - execInfo.rcvStatus.nowpos.x;

		yield return StartCoroutine ( _AustralianSuplex_AirCatch (  execInfo ) );

		_SetSkillHitEffect ( G_SklUseID, G_SklHitID, execInfo.rcvStatus.nowpos2, 0.25f, false, tmpweak, G_Ring.ChrList[G_SklUseID], 1.0f, 1.0f );
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE ( SeId.SE_28, 1f );
		_StartSkillOnomatopoeia ( G_SklHitID, 0, 0, false, 1f, 1.0f );
		execInfo.rcvStatus.SetCharaPat (NIKU_ENUMS.DISPPAT.DMAGE);

		// Damage is handled in two steps. The computed damage is passed through
		// BKUP_SP_UpdateDmage and displayed before the press. After the press,
		// ACTUAL_SP_UpdateDamageWithAddStatus is called with zeros and its result is passed to
		// spMobAnaStart.
		int totalDamage = (int)BKUP_SP_UpdateDmage ( G_SklHitID, G_SklUseID, _dmg, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos ( execInfo.rcvId, execInfo.atkId, totalDamage, false, false, true );
		yield return StartCoroutine ( _AustralianSuplex_Press ( execInfo ) );

		yield return YieldInstructionCache.WaitForFixedUpdate;

		totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus ( G_SklHitID, G_SklUseID, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos ( execInfo.rcvId, execInfo.atkId, 0, false, false, true );
		yield return StartCoroutine ( spMobAnaStart ( totalDamage ) );
		_DispSpChrEffectJump ( true, G_SklHitID, G_SklUseID );

		execInfo.rcvStatus.SetCharaPat (NIKU_ENUMS.DISPPAT.WAIT);
		_AustralianSuplex_Cleanup ( execInfo.rcvStatus );

		yield return StartCoroutine ( _AustralianSuplex_MyChr_Cleanup ( execInfo ) );

		SetPhaseSts( PHASE_STS.TURNEND );

	}

	/// <summary>
	/// Both start positions are captured once, so each tween offsets from the same base and the
	/// second tween returns the characters exactly to it.
	/// </summary>
	private IEnumerator _AustralianSuplex_Press ( AustralianSuplexInfo execInfo ) {

		ChrBall MyBall = execInfo.atkBall;
		ChrBall EnBall = execInfo.rcvBall;
		
		Vector3 enpos = execInfo.rcvStatus.nowpos;
		Vector3 mypos = execInfo.atkStatus.nowpos;

		MyBall.ResetSpShadowPos();		

		yield return StartCoroutine ( Fade.FloatFade ( delegate ( float _t ) {

			// The receiver squashes vertically to 0.8 while both characters sink together. For
			// example, sizeH 100 gives a drop of 100 * 0.8 / 2 = 40.
			EnBall.SetBodyScale ( new Vector2 ( 1.0f, Fade.Lerp ( 1.0f, 0.8f, _t, Easing.QuadOut ) ) );

			float tmpMove = Fade.Lerp( 0.0f,   (execInfo.rcvStatus.sizeH * 0.8f) / 2.0f, _t, Easing.QuadOut );
			execInfo.atkStatus.setNowPos ( new Vector3 ( mypos.x, mypos.y - tmpMove, mypos.z ) );
			execInfo.rcvStatus.setNowPos ( new Vector3 ( enpos.x, enpos.y - tmpMove, enpos.z ) );

		}, 0.25f ) );

		// The bounce effect and a 0.1 second pause sit between the squash and the stretch back to
		// full size.
		G_BoundEffect.SetBoundEx(100.0d, 0.5f, false, 15);
		yield return this.WaitForFixedSeconds ( 0.1f );

		yield return StartCoroutine ( Fade.FloatFade ( delegate ( float _t ) {

			EnBall.SetBodyScale ( new Vector2 ( 1.0f, Fade.Lerp ( 0.8f, 1.0f, _t, Easing.QuadIn ) ) );

			float tmpMove = Fade.Lerp ( (execInfo.rcvStatus.sizeH * 0.8f) / 2.0f, 0.0f, _t, Easing.QuadIn );
			execInfo.atkStatus.setNowPos ( new Vector3 ( mypos.x, mypos.y - tmpMove, mypos.z ) );
			execInfo.rcvStatus.setNowPos ( new Vector3 ( enpos.x, enpos.y - tmpMove, enpos.z ) );

		}, 0.25f ) );

		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

		// Horizontal landing points sit inside the target corner: 70 units for the receiver and
		// 120 for the attacker. For example, corner x 600 with modifier 1 gives 530 and 480.
		float EnLandingX		= execInfo.TargetCornerPosition.x - 70 * execInfo.HorizontalSideModifier;
		float EnLandingY		= execInfo.TargetCornerPosition.y - 70 * execInfo.VerticalSideModifier;
		float MyLandingX = execInfo.TargetCornerPosition.x - 120 * execInfo.HorizontalSideModifier;
		float MyLandingY = execInfo.TargetCornerPosition.y - 120 * execInfo.VerticalSideModifier;
		// Landing heights are taken from the current y, so both jumps end at the height they start
		// from.
		MyLandingY = execInfo.atkStatus.nowpos.y;
		EnLandingY = execInfo.rcvStatus.nowpos.y;

		EnBall.SetCommonJumpTurn ( execInfo.rcvStatus.nowpos2, new UnityEngine.Vector2( EnLandingX, EnLandingY ), PB_1ST_JUMP_HEIGHT, 2.5f, 180.0f * execInfo.HorizontalSideModifier, KMO_TURN_ROT * execInfo.HorizontalSideModifier );
		MyBall.SetCommonJumpTurn ( execInfo.atkStatus.nowpos2, new UnityEngine.Vector2( MyLandingX, MyLandingY ), 100.0f, 2.5f, -180.0f * execInfo.HorizontalSideModifier, SD_ROT_RETURNJUMP + KUMO_ROT_DOWNPC * execInfo.HorizontalSideModifier );

		// Only the attacker's ball is awaited; the receiver's jump may still be running.
		yield return StartCoroutine ( MyBall.WaitForConfReady () );
		
	}

	/// <summary>
	/// Puts the attacker back to an upright, idle pose after the same priority swap used at the
	/// start, then re-enables sorting.
	/// </summary>
	private IEnumerator _AustralianSuplex_MyChr_Cleanup ( AustralianSuplexInfo execInfo ) {

		yield return StartCoroutine ( _AustralianSuplex_ChangePriority (  false,  execInfo ) );

		execInfo.atkBall.SetHeadOnlyAngle ( 0.0f );
		execInfo.atkBall.SetBodyOnlyAngle ( 0.0f );
		execInfo.atkBall.SetOffsetRotZ(0.0f);
		
		execInfo.atkBall.ChgChrIdleON();
		RingCamera.ZoomOUT();
		yield return StartCoroutine ( execInfo.atkBall.WaitForConfReady () );
		SortFlag	= true;
	}

	/// <summary>
	/// Does nothing for a receiver that is no longer alive.
	/// </summary>
	private void _AustralianSuplex_Cleanup ( ChrStatus EnSts ) {
		if (EnSts.isEnemyAlive) {

			ChrBall EnBall = EnSts.chrBall;
			EnBall.SetOffsetRotZ(0);

			SetCharaPat ( EnSts.chrid, NIKU_ENUMS.DISPPAT.WAIT );
			EnSts.ShowLifeGaugeIfMyClientEnemy();
			EnBall.ChgChrIdleON();

			EnSts.chrBall.SetShadowON();

		}
	}


	/// <summary>
	/// Turns sorting off and waits for the end of the frame before setting priorities. This order
	/// keeps the manual values in place until a caller sets SortFlag back to true.
	/// </summary>
	private IEnumerator _AustralianSuplex_ChangePriority ( bool _isAtkInFront,  AustralianSuplexInfo _param ) {
		SortFlag	= false;
		yield return YieldInstructionCache.WaitForEndOfFrame;
		
		// The character in front gets 856 and the other gets 848.
		if ( _isAtkInFront ) {
			_param.atkBall.SetPriority	( 856 );
			_param.rcvBall.SetPriority	( 848 );
		} else {
			_param.atkBall.SetPriority	( 848 );
			_param.rcvBall.SetPriority	( 856 );
		}
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

}
