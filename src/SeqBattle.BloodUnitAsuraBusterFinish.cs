/*
 * Coroutine stages for the later part of a skill sequence, all sharing one
 * BloodUnitAsuraBusterInfo that carries the attacker and receiver ids, statuses, balls, sizes,
 * initial positions and damage values. The steps cover four things: sinking both characters out of
 * a background scene, restoring the background and camera, and dropping both back into the ring
 * with a crack, shockwave and final hit. They also cover shaking the receiver, and restoring
 * effects afterwards. Each step moves the balls through offsets over their status positions, so a
 * step that resets positions also drives the offsets back to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using RC = RingCashManager;

using static NIKU_ENUMS;

using NORVIRIX;

public partial class SeqBattle :UIBase
{

	/// <summary>我が目に傷 咲く 愚者の一人舞台</summary>
	IEnumerator _BloodUnitAsuraBuster_ExitBG (BloodUnitAsuraBusterInfo execInfo)
	{
		// Waits for the spin animation on the skill effect to finish before the short pause and
		// the bound effect.
		yield return execInfo.skillEfc.script.SpinningAnimation(5, 1.5f);

		yield return this.WaitForFixedSeconds(0.4f);

		this.G_BoundEffect.SetBoundEx(80d, 0.1f, true, 10, false);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_159, 1.0f);
		this._BloodUnitAsuraBuster_ShowBodyEffect(execInfo, true);
		execInfo.atkBall.DispBackFire(true);

		// Holds the pose for 1.2 seconds so the body effect and back fire stay visible before the
		// damage image is hidden.
		yield return this.WaitForFixedSeconds(1.2f);

		// ダメージイメージ消滅
		execInfo.rcvLife.HideDamageAnime();

		// Both balls get the same offset each step, so they sink together. The offset goes from 0
		// to -800 with QuadIn, slow at first and then faster; halfway through it is about -200.
		yield return Fade.FloatFade( (_t) => {
			var _fadeOutY = NikuEase.Lerp(0f, -800, _t, NikuEase.EASING.QuadIn);
			execInfo.atkBall.SetOffsetPos( Vector2.up * _fadeOutY );
			execInfo.rcvBall.SetOffsetPos( Vector2.up * _fadeOutY );
		}, 0.4f );
	}

	/// <summary>我が目に傷 咲く 愚者の一人舞台</summary>
	IEnumerator _BloodUnitAsuraBuster_RevertBG (BloodUnitAsuraBusterInfo execInfo)
	{
		// The callback snaps the camera onto the receiver's initial position in 0.01 seconds. The
		// background object is deactivated only after the revert coroutine has finished.
		yield return execInfo.Background.script.RevertBG( () => {
			RingCamera.ZoomInFree(execInfo.rcvInitialPos.x,execInfo.rcvInitialPos.y,0.01f,true,1f);
		});
		execInfo.Background.obj.SetActive(false);
	}

	/// <summary>我が目に傷 咲く 愚者の一人舞台</summary>
	IEnumerator _BloodUnitAsuraBuster_Fall (BloodUnitAsuraBusterInfo execInfo)
	{
		execInfo.rcvStatus.setNowPos( execInfo.rcvInitialPos );
		// Places the attacker straight below the receiver at a distance equal to the sum of both
		// sizes. For example, atkSize 40 and rcvSize 60 put it 100 units below rcvInitialPos.
		execInfo.atkStatus.setNowPos( (Vector2)execInfo.rcvInitialPos + Vector2.down * (execInfo.atkSize + execInfo.rcvSize) );

		// Lets the frame end after the position change before the shadow animations start.
		yield return YieldInstructionCache.WaitForEndOfFrame;
		// The shadow scale-ins are started without waiting for them. They run for the same 0.4
		// seconds as the fall below, so they finish together.
		this.StartCoroutine( execInfo.atkBall.ShadowScaleIn( 0.4f, 0,0,0, Easing.QuadIn ) );
		this.StartCoroutine( execInfo.rcvBall.ShadowScaleIn( 0.4f, 0,0,0, Easing.QuadIn ) );

		// The offset goes from 1000 to 0 with QuadIn, so the fall speeds up and ends exactly on
		// the positions set above.
		yield return Fade.FloatFade( (_t) => {
			var _fallY = NikuEase.Lerp(1000f, 0f, _t, NikuEase.EASING.QuadIn);
			execInfo.atkBall.SetOffsetPos( Vector2.up * _fallY );
			execInfo.rcvBall.SetOffsetPos( Vector2.up * _fallY );
		}, 0.4f );

		this.CommonDropToFilterBackOutsideOfCircle(execInfo, execInfo.rcvStatus.nowpos2, execInfo.shockWaveRadius);
		yield return YieldInstructionCache.WaitForEndOfFrame;
		this.G_BoundEffect.SetBoundEx(100d, 0.5f, false, 15, false);
		// ヒットストップ
		HitStop.Instance.SetHitStop( G_SklUseID,HITTYPE.SKILL,true,0f );
		// 亀裂がドカンってする
		GimicManager.Instance.SetGimicPrefab(execInfo.rcvStatus.nowpos.x,execInfo.rcvStatus.nowpos.y,
											 GimicManager.GIMIC_OBJ_ID.CRACK,
											 5f,1f,1f,null);

		//--- しっかりヒット
		this._SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.5f, false, execInfo.isWeakPoint, execInfo.atkStatus, 1f, 1f, false);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1.0f);
		this._StartSkillOnomatopoeia(execInfo.rcvId,execInfo.rcvSize,0f,true,1f,1f);
		// ダメージ演出
		var _dmg = (int) this.BKUP_SP_UpdateDmage( execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 15, HIT_COUNT_TYPE.LAST );
		SetHitDmagePos( execInfo.rcvId, execInfo.atkId, _dmg, false, false, true );

		// The shockwave effect and its hit check are centred on rcvPos with the same radius used
		// for the drop filter above.
		this.ShowCommonShockWaveEffect(execInfo, execInfo.rcvPos, execInfo.shockWaveRadius);
		this.ShockWaveHitCheckAndDamageVs1(execInfo, execInfo.rcvPos, execInfo.shockWaveRadius, 5);
	}

	/// <summary>我が目に傷 咲く 愚者の一人舞台</summary>
	IEnumerator _BloodUnitAsuraBuster_Stagger (BloodUnitAsuraBusterInfo execInfo)
	{
		// Two stagger cycles, each a 0.4 second pause followed by a 0.3 second wobble, about 1.4
		// seconds in total.
		for( int i=0; i<2; i++ ){
			yield return this.WaitForFixedSeconds(0.4f);

			yield return Fade.FloatFade( (_t) => {
				var _t2 = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.QuadOut);
				var _stag = NikuEase.LerpWave(-5, 5, _t2, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadOut, 2, (1 - Mathf.Sqrt(0.5f))/2 );
				// Only the receiver is offset; the attacker stays still while the receiver shakes
				// between -5 and 5.
				execInfo.rcvBall.SetOffsetPos( Vector2.down * _stag );
			}, 0.3f );
		}
	}

	/// <summary>我が目に傷 咲く 愚者の一人舞台</summary>
	void _BloodUnitAsuraBuster_Finish (BloodUnitAsuraBusterInfo execInfo)
	{
		execInfo.ClearEffects();	// ← 効果エフェクト類などは先にクリアしておく

		execInfo.atkStatus.ToggleAllEffects( true );
		// A defeated receiver keeps its effects hidden and its rotation unchanged; only a living
		// one is restored.
		if( execInfo.rcvStatus.isEnemyAlive ){
			execInfo.rcvStatus.ToggleAllEffects( true );
			execInfo.rcvBall.SetOffsetRotZ(0f);
		}
	}

}
