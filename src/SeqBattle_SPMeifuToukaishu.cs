/*
 * Runs a one-on-one special skill as a chain of coroutine stages that share one
 * MeifuToukaishuInfo. PhaseSPMeifuToukaishu fills in the weak-hit flag and damage and sets the
 * phase to SKLEXECWAIT. It then starts the main coroutine, which runs the stages in a fixed order:
 * hide effects, approach, grab with two swings and a throw, a background scene with a body double
 * and chop, a cut-in, return to the ring, and a landing that blows nearby enemies away. Damage
 * from the blown enemies is added to totalDamage, which is then used after the landing. The
 * coroutine ends by jumping the attacker home and setting the phase to TURNEND.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using RC = RingCashManager;

using static NIKU_ENUMS;

using NORVIRIX;
using Beltelio;

public partial class SeqBattle : UIBase
{
	/// <summary>冥府蕩開修</summary>
	public void PhaseSPMeifuToukaishu ()
	{
		MeifuToukaishuInfo _mtInfo = new MeifuToukaishuInfo();
		_mtInfo.Initialize(G_SklUseID, G_SklHitID);

		// The weak-hit check comes first because the damage lookup on the next line takes its
		// result.
		_mtInfo.isWeakHit = ChkHitWeak( G_SklHitID, G_SklUseID, -1, true, false, false );
		_mtInfo.skillDamage = GetSkillDamageWeakCheck( G_SklHitID, _mtInfo.isWeakHit );

		SetPhaseSts( PHASE_STS.SKLEXECWAIT );
		StartSP(SP_STARTMODE.MODE1VS1, true);

		// Returns at once; the whole sequence runs over later frames, and the phase stays
		// SKLEXECWAIT until the coroutine sets TURNEND.
		StartCoroutine( _PhaseSPMeifuToukaishu( _mtInfo ) );
	}

	/// <summary>冥府蕩開修</summary>
	IEnumerator _PhaseSPMeifuToukaishu (MeifuToukaishuInfo execInfo)
	{
		MeifuToukaishu_Preparation(execInfo);

		yield return MeifuToukaishu_Approach(execInfo);

		RingCamera.ZoomINCHR(
			execInfo.atkId,
			execInfo.atkId,
			0.25f
		);

		yield return this.WaitForFixedSeconds(0.3f);

		yield return MeifuToukaishu_Handshake(execInfo);

		yield return this.WaitForFixedSeconds(0.2f);

		yield return MeifuToukaishu_ShowBG(execInfo);

		yield return MeifuToukaishu_EnterBG(execInfo);

		yield return this.WaitForFixedSeconds(0.3f);

		yield return StartToEndCutinCo( null,null,null );

		yield return this._MeifuToukaishu_ExitBG(execInfo);

		yield return MeifuToukaishu_RevertBG(execInfo);

		yield return MeifuToukaishu_Fall(execInfo);

		yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);

		// BlowOthers has already added the damage dealt to other enemies to totalDamage. This adds
		// the receiver's result, so spMobAnaStart gets the combined sum.
		execInfo.totalDamage += (int) ACTUAL_SP_UpdateDamageWithAddStatus (
			execInfo.rcvId,
			execInfo.atkId,
			0,
			0,
			HIT_COUNT_TYPE.LAST
		);	// ここで取得
		SetHitDmagePos( execInfo.rcvId, execInfo.atkId, 0);

		// The body double is hidden only when the receiver is defeated; otherwise it stays active
		// here.
		if (execInfo.rcvStatus.isEnemyAlive == false)
		{
			execInfo.BodyDouble.SetActive(false);
		}

		yield return this.spMobAnaStart(execInfo.totalDamage);


		RingCamera.ZoomOUT(0.25f);


		execInfo.Chop.SetActive(false);
		// WaitForConfReady holds the coroutine until the jump back to atkInitialPos is done, so
		// the finish step and TURNEND come after the landing.
		execInfo.atkBall.SetCommonJumpTurnTo( execInfo.atkInitialPos , 200, 2.5f, 0f, 1 );
		yield return execInfo.atkBall.WaitForConfReady();

		MeifuToukaishu_Finish(execInfo);

		SetPhaseSts( PHASE_STS.TURNEND );
	}

	void MeifuToukaishu_Preparation ( MeifuToukaishuInfo execInfo )
	{
		execInfo.atkStatus.ToggleAllEffects(false);
		execInfo.rcvStatus.ToggleAllEffects(false);
	}

	IEnumerator MeifuToukaishu_Approach ( MeifuToukaishuInfo execInfo )
	{
		yield return this.WaitForFixedSeconds(0.2f);

		Vector2 atkStartPos = execInfo.atkStatus.nowpos2;
		// The end point lies one DefaultLength beside the receiver, on the side chosen by
		// DirectionMod. With the receiver at (500, 0), DefaultLength 200 and DirectionMod 1, it is
		// (300, 0); with DirectionMod -1 it is (700, 0).
		Vector2 atkEndPos = execInfo.rcvStatus.nowpos2 + Vector2.left * execInfo.DirectionMod * execInfo.skillEfc.script.DefaultLength ;

		// Moves the attacker's status position directly rather than an offset, easing out over 0.3
		// seconds.
		yield return Fade.FloatFade( (_t) => {
			var _movePos = NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.QuadOut );
			execInfo.atkStatus.setNowPos(_movePos);
		}, 0.3f );
	}

	IEnumerator MeifuToukaishu_Handshake ( MeifuToukaishuInfo execInfo )
	{
		Vector2 atkPos = execInfo.atkStatus.nowpos2;
		Vector2 handshakeRelativePos = Vector2.up * execInfo.skillEfc.script.DefaultLength / 2;
		// The hand sits half a DefaultLength from the attacker, rotated by KMO_TURN_ROT, and
		// mirrored through DirectionMod.
		Vector2 handshakePos = atkPos + handshakeRelativePos.GetRotated( KMO_TURN_ROT * execInfo.DirectionMod );

		var _ob_Flag = G_instance.G_Ring.ChrList[execInfo.rcvId].isBreakOn;
		// The hand is flipped when DirectionMod is -1. Its attribute comes from the receiver with
		// that receiver's isBreakOn flag.
		execInfo.skillEfc.script.SetupHand( execInfo.DirectionMod == -1, 1f, RingCashManager.GetCharaAttribute(execInfo.rcvId,_ob_Flag) );
		execInfo.skillEfc.localPosition = handshakePos ;
		execInfo.skillEfc.SetActive(true);

		// The callback runs at the grasp moment. It switches the receiver to its damage pose,
		// stops its idle motion, and shows the first hit and its damage number.
		yield return execInfo.skillEfc.script.StartGraspAnime(()=>{

			execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);
			execInfo.rcvBall.ChgChrIdleOFF();
			Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1.0f);
			this._SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.5f, false, execInfo.isWeakHit, execInfo.atkStatus);

			var _dmg = (int) this.BKUP_SP_UpdateDmage( execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 3, HIT_COUNT_TYPE.LAST );
			SetHitDmagePos( execInfo.rcvId, execInfo.atkId, _dmg);

		});

		yield return this.WaitForFixedSeconds(0.3f);

		G_BoundEffect.SetBoundEx(80d, 0.1f, true, 5, false);
		execInfo.atkBall.BackFireReStart();

		yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);

		float rcvStartAngle = KUMO_ROT_DOWNPC * execInfo.DirectionMod ;
		// Two swings. On j=0, mod is 1: the receiver turns from KUMO_ROT_DOWNPC to +KMO_TURN_ROT
		// and the hand from 0 to 180 degrees. On j=1, mod is -1: the receiver turns on to
		// -KMO_TURN_ROT and the hand back from 180 to 0.
		for( int j=0; j<2; j++ ){
			int mod = j % 2 == 0 ? 1 : -1;

			float rcvEndAngle =  KMO_TURN_ROT * execInfo.DirectionMod * mod;
			float startHandAngle = (mod == 1) ? 0f : 180f;
			float endHandAngle = (mod == -1) ? 0f : 180f;

			yield return Fade.FloatFade( (_t) => {
				float currentAngle = NikuEase.Lerp( rcvStartAngle, rcvEndAngle, _t, NikuEase.EASING.SinIn );
				execInfo.rcvBall.SetOffsetRotZ( currentAngle );

				// The receiver is kept on a circle of radius DefaultLength around atkPos, while
				// the hand follows at half that radius. The attacker ball turns a third of the
				// swing angle; for example, a swing angle of 90 gives the ball 30 degrees.
				float atkTurnAngle = NikuEase.Lerp( KMO_TURN_ROT, 90, _t, NikuEase.EASING.SinIn ) * execInfo.DirectionMod * mod;
				Vector2 currentPos = atkPos + Vector2Extensions.GetRotated( Vector2.up , atkTurnAngle ) * execInfo.skillEfc.script.DefaultLength;
				execInfo.rcvStatus.setNowPos(currentPos);
				execInfo.atkBall.SetOffsetRotZ( atkTurnAngle / 3 );
				execInfo.skillEfc.localPosition = atkPos + Vector2Extensions.GetRotated( handshakeRelativePos , atkTurnAngle );

				float handAngle = NikuEase.Lerp( startHandAngle, endHandAngle, _t, NikuEase.EASING.SinIn ) * execInfo.DirectionMod;
				execInfo.skillEfc.localRotation = Quaternion.Euler(Vector3.forward * handAngle);
			}, 0.2f );

			G_BoundEffect.SetBoundEx(80d, 0.1f, false, 5, false);

			// ダメージ演出
			Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1.0f);
			this._SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.5f, false, execInfo.isWeakHit, execInfo.atkStatus);
			var _dmg = (int) this.BKUP_SP_UpdateDmage( execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 3, HIT_COUNT_TYPE.LAST );
			SetHitDmagePos( execInfo.rcvId, execInfo.atkId, _dmg);

			// Each swing ends with a small shockwave at the receiver's new position. That
			// shockwave also hit-checks other enemies within smallShockWaveRadius.
			this.CommonDropToFilterBackOutsideOfCircle(execInfo, execInfo.rcvStatus.nowpos2, execInfo.smallShockWaveRadius);
			yield return YieldInstructionCache.WaitForEndOfFrame;
			this.ShowCommonShockWaveEffect(execInfo, execInfo.rcvStatus.nowpos, execInfo.smallShockWaveRadius, new Color(1,1,1,0.3f));
			this.ShockWaveHitCheckAndDamageWithAddStatusVs1(execInfo, execInfo.rcvStatus.nowpos, execInfo.smallShockWaveRadius, 2);

			yield return this.WaitForFixedSeconds(0.4f);

			// 次回転の開始地点を保存
			rcvStartAngle = rcvEndAngle;
		}

		execInfo.rcvLife.HideDamageAnime();

		// The receiver's shadow shrink and its fall are started without waiting. They keep running
		// while the hand retracts below. The receiver rises 1000 units while spinning from
		// KMO_TURN_ROT to -1080 degrees, three full turns past zero.
		this.StartCoroutine(execInfo.rcvBall.ShadowScaleOut( KUMO_SPD_WAIT, 0,0,0, Easing.Linear ));
		this.StartCoroutine(Fade.FloatFade( (_t) => {
			float rcvFallPos = NikuEase.Lerp(0f, 1000f, _t, NikuEase.EASING.QuadInOut );
			execInfo.rcvBall.SetOffsetPos( Vector2.up * rcvFallPos );
			float fallAngle = NikuEase.Lerp(  KMO_TURN_ROT, -360f * 3, _t, NikuEase.EASING.Linear ) * execInfo.DirectionMod ;
			execInfo.rcvBall.SetOffsetRotZ( fallAngle );
		}, 0.4f ));

		// BackOut overshoots slightly before the hand settles at angle 0. Over the same 0.2
		// seconds the hand's alpha fades to 0, and the hand is then deactivated.
		yield return Fade.FloatFade( (_t) => {
			float atkTurnAngle = NikuEase.Lerp(  KMO_TURN_ROT, 0, _t, NikuEase.EASING.BackOut ) * execInfo.DirectionMod;
			execInfo.atkBall.SetOffsetRotZ( atkTurnAngle / 3 );
			execInfo.skillEfc.localPosition = atkPos + Vector2Extensions.GetRotated( handshakeRelativePos , atkTurnAngle );

			float handAngle = NikuEase.Lerp(  0, 90, _t, NikuEase.EASING.BackOut ) * execInfo.DirectionMod;
			execInfo.skillEfc.localRotation = Quaternion.Euler(Vector3.forward * handAngle);

			execInfo.skillEfc.script.Alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadIn );

		}, 0.2f );
		execInfo.skillEfc.SetActive(false);

		// The 0.8 second wait also covers the rest of the 0.4 second receiver fall started above.
		yield return this.WaitForFixedSeconds(0.8f);
		RingCamera.ZoomOUT(0.25f);

		var mainStatus = new List<ChrStatus>();
		mainStatus.Add( execInfo.atkStatus );
		mainStatus.Add( execInfo.rcvStatus );
		CommonDropOtherToFilterBack(execInfo, mainStatus);

		// Jumps the attacker to a fixed point and waits until the jump completes before it flies
		// off.
		execInfo.atkBall.SetCommonJumpTurnTo( new Vector2( 300f, -235f ) , 300, 2.5f, 0f, 0 );
		yield return execInfo.atkBall.WaitForConfReady();

		yield return this.WaitForFixedSeconds(0.2f);

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1.0f);
		this.StartCoroutine(execInfo.atkBall.ShadowScaleOut( 0.3f, 0,0,0, Easing.Linear ));
		// The attacker rises 1000 units off screen with QuadOut, fast at first, while its shadow
		// fades over the same 0.3 seconds.
		yield return Fade.FloatFade( (_t) => {
			float atkFallPos = NikuEase.Lerp(0f, 1000f, _t, NikuEase.EASING.QuadOut );
			execInfo.atkBall.SetOffsetPos( Vector2.up * atkFallPos );
		}, 0.3f );


	}

	IEnumerator MeifuToukaishu_ShowBG ( MeifuToukaishuInfo execInfo )
	{
		// Init runs before the background object is activated. The callback zooms the camera out
		// almost instantly.
		execInfo.Background.script.Init();
		execInfo.Background.obj.SetActive(true);

		yield return execInfo.Background.script.ChangeBG( () => {
			RingCamera.ZoomOUT(0.01f);
		} );
	}

	IEnumerator MeifuToukaishu_EnterBG ( MeifuToukaishuInfo execInfo )
	{
		// The body double is built from the receiver's status and starts with a fill of 0.
		execInfo.BodyDouble.script.Initialize(execInfo.rcvStatus, true );
		execInfo.BodyDouble.script.SetBodyFill(0f, true);
		execInfo.BodyDouble.SetActive(true);

		execInfo.rcvStatus.setNowPos( NIKU.RING_CENTER_POS2 );
		// Inside the scene, the receiver sits at the ring centre and the attacker is placed at an
		// offset by the size sum and half the receiver size. For example, sizes of 40 and 60 put
		// the attacker at centre + (100, 30).
		execInfo.atkStatus.setNowPos( NIKU.RING_CENTER_POS2 + new Vector2(execInfo.atkSize + execInfo.rcvSize, execInfo.rcvSize/2) );

		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);

		// The spin covers 5.5 turns (1980 degrees) in 1.2 seconds and is not awaited. It continues
		// through the drop, the chop and the hit below.
		this.StartCoroutine(Fade.FloatFade( (_t) => {
			// 中心で回る
			float rcvSpinledPos = NikuEase.Lerp(0f, 360f * 5.5f, _t, NikuEase.EASING.Linear );
			execInfo.rcvBall.SetOffsetRotZ( rcvSpinledPos * execInfo.DirectionMod );
		}, 1.2f ));

		// The receiver comes in from 1000 units below and decelerates onto the centre.
		yield return Fade.FloatFade( (_t) => {
			float rcvFallPos = NikuEase.Lerp(-1000f, 0f, _t, NikuEase.EASING.QuadOut );
			execInfo.rcvBall.SetOffsetPos( Vector2.up * rcvFallPos );
		}, 0.4f );

		execInfo.BodyDouble.script.SetBodyFill(0.0f, true);
		execInfo.BodyDouble.SetActive(true);

		yield return this.WaitForFixedSeconds(0.2f);

		execInfo.Chop.SetActive(true);

		float atkStartPos = 300f;
		float skillY = 250f;
		// Over KUMO_SPD_WAIT, the attacker slides from x 300 to 0 and follows a wave from -1000 in
		// y. It also spins 1485 degrees, 4.125 turns, while the chop swings from -180 to -45
		// degrees.
		yield return Fade.FloatFade( (_t) => {
			var atkSpinledX = NikuEase.Lerp(atkStartPos, 0, _t, NikuEase.EASING.Linear );
			var atkSpinledY = NikuEase.LerpWave(-1000, skillY, _t, NikuEase.EASINGWAVE.QuadOutInWave, 0.5f + 0.5f * Mathf.Sqrt(0.2f), 0 );
			execInfo.atkBall.SetOffsetPos( new Vector2(atkSpinledX, atkSpinledY) );

			float atkRotZ = NikuEase.Lerp(0, 1485f , _t, NikuEase.EASING.Linear );
			execInfo.atkBall.SetOffsetRotZ( atkRotZ );

			float skillAngle = NikuEase.Lerp(  -180, -45, _t, NikuEase.EASING.Linear );
			execInfo.Chop.localRotation = Quaternion.Euler(Vector3.forward * skillAngle);
		}, KUMO_SPD_WAIT );

		this._SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.5f, false, execInfo.isWeakHit, execInfo.atkStatus);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1.0f);

		var _dmg = (int) this.BKUP_SP_UpdateDmage( execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 5, HIT_COUNT_TYPE.LAST );
		SetHitDmagePos( execInfo.rcvId, execInfo.atkId, _dmg);

		// A short shake of ±5 units applied to both balls after the hit.
		yield return Fade.FloatFade( (_t) => {
			var _fallenY = NikuEase.LerpWave(-5, 5, _t, NikuEase.EASINGWAVE.LinearWave, 4, 0.25f);
			execInfo.atkBall.SetOffsetPos( Vector2.down * _fallenY );
			execInfo.rcvBall.SetOffsetPos( Vector2.down * _fallenY );
		}, 0.3f );
	}

	/// <summary>
	/// Exits the scene: after 0.4 seconds, the damage image is hidden and both balls sink 800 units
	/// together with QuadIn.
	/// </summary>
	IEnumerator _MeifuToukaishu_ExitBG (MeifuToukaishuInfo execInfo)
	{
		yield return this.WaitForFixedSeconds(0.4f);
		execInfo.rcvLife.HideDamageAnime();

		yield return Fade.FloatFade( (_t) => {
			var _fadeOutY = NikuEase.Lerp(0f, -800, _t, NikuEase.EASING.QuadIn);
			execInfo.atkBall.SetOffsetPos( Vector2.up * _fadeOutY );
			execInfo.rcvBall.SetOffsetPos( Vector2.up * _fadeOutY );
		}, 0.4f );
	}

	IEnumerator MeifuToukaishu_RevertBG ( MeifuToukaishuInfo execInfo )
	{
		yield return execInfo.Background.script.RevertBG( () => {
			// The camera jumps back to the receiver's initial position, and the background is
			// deactivated once the revert is complete.
			RingCamera.ZoomInFree(execInfo.rcvInitialPos.x,execInfo.rcvInitialPos.y,0.01f,true,1f);
		} );
		execInfo.Background.obj.SetActive(false);
	}

	IEnumerator MeifuToukaishu_Fall ( MeifuToukaishuInfo execInfo )
	{
		execInfo.rcvStatus.setNowPos( execInfo.rcvInitialPos );
		// Restores the scene layout around rcvInitialPos, with the attacker offset by the size sum
		// and half the receiver size as in EnterBG.
		execInfo.atkStatus.setNowPos( (Vector2)execInfo.rcvInitialPos + new Vector2(execInfo.atkSize + execInfo.rcvSize, execInfo.rcvSize/2) );

		yield return YieldInstructionCache.WaitForEndOfFrame;
		this.StartCoroutine( execInfo.atkBall.ShadowScaleIn( 0.4f, 0,0,0, Easing.QuadIn ) );
		this.StartCoroutine( execInfo.rcvBall.ShadowScaleIn( 0.4f, 0,0,0, Easing.QuadIn ) );

		// Both balls fall 1000 units onto those positions over 0.4 seconds, while the shadows
		// scale in over the same time.
		yield return Fade.FloatFade( (_t) => {
			var _fallY = NikuEase.Lerp(1000f, 0f, _t, NikuEase.EASING.QuadIn);
			execInfo.atkBall.SetOffsetPos( Vector2.up * _fallY );
			execInfo.rcvBall.SetOffsetPos( Vector2.up * _fallY );
		}, 0.4f );

		this.CommonDropToFilterBackOutsideOfCircle(execInfo, execInfo.rcvStatus.nowpos2, execInfo.shockWaveRadius);
		yield return YieldInstructionCache.WaitForEndOfFrame;
		this._StartSkillOnomatopoeia(execInfo.rcvId,0f,0f,false,1f,1f);

		// しっかりヒット
		this.G_BoundEffect.SetBoundEx(100d, 0.5f, false, 15, false);
		// 亀裂がドカンってする
		GimicManager.Instance.SetGimicPrefab(execInfo.rcvStatus.nowpos.x,execInfo.rcvStatus.nowpos.y,
											GimicManager.GIMIC_OBJ_ID.CRACK,
											5f,1f,1f,null);

		this._SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.5f, false, execInfo.isWeakHit, execInfo.atkStatus);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1.0f);
		// ダメージ演出
		this._StartSkillOnomatopoeia(execInfo.rcvId,execInfo.rcvSize,0f,true,1f,1f);
		var _dmg = (int) this.BKUP_SP_UpdateDmage( execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 6, HIT_COUNT_TYPE.LAST );
		SetHitDmagePos( execInfo.rcvId, execInfo.atkId, _dmg);

		// Only the effect is shown here; the hits on other enemies are handled in BlowOthers.
		this.ShowCommonShockWaveEffect(execInfo, execInfo.rcvStatus.nowpos, execInfo.shockWaveRadius, new Color(1,1,1,0.3f));

		yield return MeifuToukaishu_BlowOthers( execInfo );
	}

	IEnumerator MeifuToukaishu_BlowOthers ( MeifuToukaishuInfo execInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		List<SimpleTuple<ChrStatus, Vector3, Vector3, float>> blowAnimList = new List<SimpleTuple<ChrStatus, Vector3, Vector3, float>>();
		float maxWaitTime = 0f;

		List<ChrStatus> derivedHitList = new List<ChrStatus>();
		// Collects every enemy inside the shockwave radius except the receiver itself.
		GetAllEnemyInRange(execInfo.rcvPos, execInfo.shockWaveRadius).ForEach(chkId =>
		{
			if (chkId != execInfo.rcvId)
			{
				derivedHitList.Add(G_Ring.ChrList[chkId]);
			}
		});

		for (int i = 0; i < derivedHitList.Count; i++)
		{
			var _cs = derivedHitList[i];
			var startPos = (Vector3)_cs.nowpos;
			// The blow direction points from the landing point outwards. Each enemy is pushed up
			// to 1000 units along it, and the end point is then clamped by
			// ClampPositionAroundRing.
			var blowDir = (Vector2)(startPos - execInfo.rcvPos);
			blowDir.Normalize();

			var endPos = startPos + (Vector3)blowDir * 1000;
			endPos = NikuMath.ClampPositionAroundRing(endPos, (Vector3)blowDir, startPos, -_cs.sizeH);

			// 移動速度を一定に保つ為に、距離から移動時間を導出
			float _time = Vector2.Distance(startPos, endPos) / 1200f;	//移動速度
			if (maxWaitTime < _time)
			{
				maxWaitTime = _time;
			}

			_cs.SetCharaPat(DISPPAT.DMAGE);

			// If clamping leaves the end at the start, the time is 0. That enemy gets the damage
			// pose but no movement, hit or damage.
			if (_time > 0f)
			{
				blowAnimList.Add( SimpleTuple.Create(_cs, startPos, endPos, _time) );
			}
		}

		yield return YieldInstructionCache.WaitForFixedUpdate;
		List<ChrStatus> blownList = new List<ChrStatus>();

		float elapsedTime = 0f;

		// The extra fixed step lets the longest entry reach its end. Each enemy is hit once, when
		// elapsed time reaches its own duration, and blownList skips it afterwards.
		while (elapsedTime < maxWaitTime + Time.fixedDeltaTime)
		{
			for (int i = 0; i < blowAnimList.Count; i++)
			{
				var _tuple = blowAnimList[i];
				var _cs = _tuple.Item1;
				if (blownList.Contains(_cs)) { continue; }

				if (elapsedTime >= _tuple.Item4)
				{
					// エフェクト出現し、ダメージ計算を行う。
					this._SetSkillHitEffect(execInfo.atkId, _cs.chrid, _cs.nowpos, 0.25f, false, false, execInfo.atkStatus);
					Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1.0f);

					int oneHitDmg = (int)GetSkillDmage(_cs.chrid);
					int dmg = (int)BKUP_SP_UpdateDmage(_cs.chrid, execInfo.atkId, oneHitDmg, 3, HIT_COUNT_TYPE.LAST);
					SetHitDmagePos(_cs.chrid, execInfo.atkId, dmg);
					execInfo.totalDamage += dmg;
					blownList.Add(_cs);
				}

				// Clamp01 holds an enemy at its end point once its time has passed, while longer
				// entries are still moving.
				var _t = Mathf.Clamp01( elapsedTime / _tuple.Item4 );
				var pos = NikuEase.Lerp(_tuple.Item2, _tuple.Item3, _t, NikuEase.EASING.QuadOut);
				_cs.nowpos = pos;
				_cs.chrBall.SetPos(pos);
			}

			yield return YieldInstructionCache.WaitForFixedUpdate;
			elapsedTime += Time.fixedDeltaTime;
		}

		// ほか敵にダメージ処理
		blownList.ForEach(_cs =>
		{
			ACTUAL_SP_UpdateDamageWithAddStatus(_cs.chrid, execInfo.atkId, 0, 0, HIT_COUNT_TYPE.LAST);	// ここで取得
			SetHitDmagePos(_cs.chrid, execInfo.atkId, 0);
		});
	}
}
