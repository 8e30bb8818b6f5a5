/*
 * Plays the Halloween backdrop throw, its impact and the cleanup afterwards. The throw squashes
 * the attacker, lifts the attacker and the receiver 120 units together, swings the receiver over
 * in an arc while both rotate, then lands both and puts the receiver in the damage pose. The
 * impact step plays effects at rcvPos, damages characters inside the shock-wave radius, then
 * applies the direct hit and stores its result in totalDamage. The exit runs a camera zoom-out
 * alongside restoring the attacker, and a receiver that is still alive jumps back upright.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using NORVIRIX;
using static NIKU_ENUMS;

/// <summary>
/// SP「ハロウィンバックドロップ」のルーティンをまとめたクラス
/// </summary>
public partial class SeqBattle : UIBase
{
	#region SP:ハロウィンバックドロップ

	/// <summary>
	/// 相手を持ち上げて後ろへ投げるパート
	/// </summary>
	IEnumerator HalloweenBackDropThrow(HalloweenBackDropInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 溜め
		yield return this.StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				t => {
					// Squash before the jump: Y scale eases from 1 to 0.9 over 0.1 seconds, while
					// X stays at 1.
					_spInfo.atkBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.9f, t, NORVIRIX.Easing.QuadOut)));
				},
				0.1f
			)
		);

		yield return this.WaitForFixedSeconds(0.2f);

		// 二人で跳び上がる
		yield return this.StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				t => {
					// Y scale springs from 1.1 back to 1 while both characters rise the same 120
					// units, so they move as a pair.
					_spInfo.atkBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1.1f, 1f, t, NORVIRIX.Easing.QuadOut)));
					_spInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector3.zero, Vector3.up * 120f, t, NikuEase.EASING.QuadOut));
					_spInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(Vector3.zero, Vector3.up * 120f, t, NikuEase.EASING.QuadOut));
				},
				0.25f
			)
		);

		// leftSideFlg sets the direction of the whole throw. With false, both bodies rotate from 0
		// to 180 and the throw angle runs from 0 to 180; with true, the signs and the start and
		// end angles are mirrored.
		float endOffsetAngle   = _spInfo.leftSideFlg ? -180f : 180f;
		float startThrowAngle  = _spInfo.leftSideFlg ? 180f : 0f;
		float endThrowAngle    = _spInfo.leftSideFlg ? 0f : 180f;
		// Radius of the receiver's arc. For example, if both sizeH values are 40, the radius is 40
		// × 0.5 + 80 × 0.25 = 40.
		float rcvThrowLen      = _spInfo.atkStatus.sizeH * 0.5f + (_spInfo.atkStatus.sizeH + _spInfo.rcvStatus.sizeH) * 0.25f;
		Vector2 startOffset    = Vector2.up * 120f;
		// The arc's pivot is shifted by one radius to the side that leftSideFlg chooses.
		Vector2 rcvCenterPos   = _spInfo.rcvStatus.nowpos2 + (_spInfo.leftSideFlg ? Vector2.right * rcvThrowLen : Vector2.right * -rcvThrowLen);

		// 弧を描いて投げる
		yield return this.StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				t => {
					// Both bodies share one linear rotation, so they stay aligned through the
					// turn.
					float offsetAngle = NORVIRIX.Fade.Lerp(0f, endOffsetAngle, t, NORVIRIX.Easing.Linear);
					_spInfo.atkBall.SetOffsetRotZ(offsetAngle, _centerF: false);
					_spInfo.rcvBall.SetOffsetRotZ(offsetAngle, _centerF: false);

					float throwAngle = NORVIRIX.Fade.Lerp(startThrowAngle, endThrowAngle, t, NORVIRIX.Easing.Linear);
					Vector2 throwVec = NikuMath.GetAng2Vect(rcvThrowLen, throwAngle);
					// Adds a SinWave term, from 0 up to half the attacker's height, to raise the
					// arc in the middle of the throw.
					float waveHeight = NikuMath.LerpWave(0f, _spInfo.atkStatus.sizeH * 0.5f, t, NikuMath.EASINGWAVE.SinWave);

					// The vertical part goes into the display offset, above the 120-unit lift,
					// while setNowPos below changes only the horizontal position.
					_spInfo.rcvBall.SetOffsetPos(startOffset + Vector2.up * (throwVec.y + waveHeight));
					_spInfo.rcvStatus.setNowPos((Vector3)(rcvCenterPos + Vector2.right * throwVec.x), false);
				},
				0.15f
			)
		);

		// 着地
		yield return this.StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				t => {
					// QuadIn makes both bodies speed up as they fall back to an offset of zero.
					_spInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector3.up * 120f, Vector3.zero, t, NikuEase.EASING.QuadIn));
					_spInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(Vector3.up * 120f, Vector3.zero, t, NikuEase.EASING.QuadIn));
				},
				0.25f
			)
		);

		SetCharaPat(_spInfo.rcvId, DISPPAT.DMAGE);
	}

	/// <summary>
	/// 叩きつけ時のエフェクトとダメージ処理
	/// </summary>
	IEnumerator HalloweenBackDropDameged(HalloweenBackDropInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The effect is placed and played only when its script exists.
		if (_spInfo.BackDropEffect.script) {
			_spInfo.BackDropEffect.localPosition = _spInfo.rcvPos;
			_spInfo.BackDropEffect.SetActive(true);
			_spInfo.BackDropEffect.script.AnimationPlay();
		}

		// The shock wave is drawn and damages others at the same point and radius, so what is
		// shown matches what is hit.
		ShowCommonShockWaveEffect(_spInfo, _spInfo.rcvPos, _spInfo.shockWaveRadius, null, true);
		_SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, _spInfo.rcvPos, 0.25f, false, _spInfo.hitWeak, _spInfo.rcvStatus, 1f, 1f, false);
		_StartSkillOnomatopoeia(_spInfo.atkId, 30f, 50f);
		GimicManager.Instance.SetGimicPrefab(_spInfo.rcvPos.x, _spInfo.rcvPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f, null);
		G_BoundEffect.SetBoundEx(30.0, 0.5f, false, 15, false);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);

		_spInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

		// 衝撃波の範囲内のキャラにダメージ
		ShockWaveHitCheckAndDamageWithAddStatusVs1(_spInfo, _spInfo.rcvPos, _spInfo.shockWaveRadius, 3, false);

		// The skill damage is read before the update, so the number shown is only the increase
		// from this hit. For example, 500 before and 1200 after shows 700.
		int backupDamage = _spInfo.rcvStatus.getSklDmage();
		_spInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_spInfo.rcvId, _spInfo.atkId, _spInfo.hitDamage, -1, HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, _spInfo.totalDamage - backupDamage);

		if (isDownDead(_spInfo.rcvId)) {
			// When isDownDead reports the receiver as down, the status flag with value 1024ul is
			// set.
			_spInfo.rcvStatus.setStatusFlag(1024ul);
		}

		yield return this.WaitForFixedSeconds(0.35f);
	}

	/// <summary>
	/// 後処理：元の状態に戻す
	/// </summary>
	IEnumerator HalloweenBackDropExit(HalloweenBackDropInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The zoom-out starts at once and is awaited at the end, so it runs alongside the restore
		// and the receiver's jump.
		Coroutine zoomOut = this.StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));

		// The backdrop effect is destroyed before the characters are restored.
		_spInfo.BackDropEffect.SafeDestroy();

		HalloweenBackDropAllEffectsOnOff(true, new int[]{ _spInfo.atkId });
		_spInfo.atkBall.SetOffsetRotZ(0f, _centerF: false);

		// Only a living receiver gets the wait pose, a jump that turns it from its current
		// rotation back to 0, and its effects back. The effects wait until the jump is ready.
		if (isChrAlive(_spInfo.rcvId)) {
			SetCharaPat(_spInfo.rcvId, DISPPAT.WAIT);
			float stAngle = _spInfo.rcvBall.GetOffsetRotZ();
			_spInfo.rcvBall.SetCommonJumpTurn(_spInfo.rcvPos, _spInfo.rcvPos, 80f, 5f, stAngle, 0f, 0);
			yield return this.StartCoroutine(_spInfo.rcvBall.WaitForConfReady());
			HalloweenBackDropAllEffectsOnOff(true, new int[]{ _spInfo.rcvId });
		}

		yield return zoomOut;
	}

	#endregion
}
