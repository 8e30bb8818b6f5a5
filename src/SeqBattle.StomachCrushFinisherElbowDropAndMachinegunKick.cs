/*
 * Stages the battle animations for three special attacks on this partial SeqBattle: a stomach
 * crush sequence, an elbow-drop finisher and a machine-gun kick finisher. Each finisher begins
 * with a public PhaseSP_ method that starts a main coroutine. That coroutine builds an info object
 * from G_SklUseID and G_SklHitID, runs each stage in a fixed order, and ends by setting the phase
 * to TURNEND. The stages share state through the info object: setup writes the weak-point flag and
 * hit damage, later stages read them, and the damage stage writes totalDamage for the near-death
 * line. Movement comes from Fade.FloatFade callbacks, where a progress value _t moves atkStatus
 * positions and ball offsets, rotations and heights.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;

/// <summary>
/// バトルマネージャ　バトルの処理を行う
/// </summary>
public partial class SeqBattle : UIBase
{
	#region ストマッククラッシュ
	/// <summary>
	/// Swings the attacker over the receiver in a half-arc of radius standLength while the
	/// receiver's body tilts. After a 0.1s pause it hops the attacker to a fixed corner point, and
	/// the camera zooms in on that point at the same time.
	/// </summary>
	private IEnumerator StomachCrushJumpCorner(StomachCrushInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var coList = new List<Coroutine>();

		// Side-dependent angles: a left stand sweeps 0→180, a right stand sweeps 180→0, and the
		// attacker's own rotation unwinds from ±180 to 0 over the same 0.4s.
		var startAngle = (_sklInfo.isLeftStand) ? 0f : 180f;
		var endAngle = (_sklInfo.isLeftStand) ? 180f : 0f;
		var startAtkAngle = (_sklInfo.isLeftStand) ? -180f : 180f;

		coList.Add(StartCoroutine(Fade.FloatFade(_t => 
		{
			// The arc vector's x shifts the attacker horizontally from the receiver's position,
			// and its y becomes a height offset, so the attacker passes over the receiver. For a
			// left stand at _t = 0.5, the angle is 90.
			Vector2 moveVal = NikuMath.GetAng2Vect(_sklInfo.standLength, NikuEase.Lerp(startAngle, endAngle, _t, NikuEase.EASING.Linear));
			Vector3 move = _sklInfo.rcvStatus.nowpos + Vector3.right * moveVal.x;
			_sklInfo.atkStatus.setNowPos(move);
			_sklInfo.atkBall.SetPos(move);
			_sklInfo.atkBall.SetOffsetPos(Vector2.up * moveVal.y);
			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(startAtkAngle, 0f, _t, NikuEase.EASING.Linear));
		}, 0.4f)));

		// The receiver's tilt target depends on the side and runs for the same 0.4s as the arc.
		var endRcvAngle = (_sklInfo.isLeftStand) ? 40f : KUMO_POS_MOVERT2X;
		coList.Add(StartCoroutine(Fade.FloatFade(_t =>
		{
			_sklInfo.rcvBall.SetBodyOnlyAngle(NikuEase.Lerp(0f, endRcvAngle, _t, NikuEase.EASING.Linear));

		}, 0.4f)));

		// Both 0.4s fades must finish first, so the corner hop below starts from the arc's final
		// position.
		yield return this.WaitForCoroutineGroup(coList);
		yield return this.WaitForFixedSeconds(0.1f);

		// Captured after the arc, so the hop lerps from where the arc left the attacker.
		Vector3 startAtkPos = _sklInfo.atkStatus.nowpos;
		// The corner is mirrored by side, and its x/y also become the camera zoom target.
		Vector3 endAtkPos = new Vector3(_sklInfo.isLeftStand ? -315f : 315f, -240f, 0);
		float EndAtkAngel = _sklInfo.isLeftStand ? SD_ROT_RETURNJUMP : KUMO_ROT_DOWNPC;
		// The list is reused for the second parallel group.
		coList.Clear();

		coList.Add(StartCoroutine(Fade.FloatFade(_t =>
		{
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(startAtkPos, endAtkPos, _t, NikuEase.EASING.Linear));
			// The height offset follows a sine-wave shape between 0 and 200 over the 0.3s hop,
			// while the rotation lerps to a side-dependent end angle.
			_sklInfo.atkBall.SetOffsetPos(Vector2.up * NikuMath.LerpWave(0, 200, _t, NikuMath.EASINGWAVE.SinWave));
			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0, EndAtkAngel, _t, NikuEase.EASING.Linear));
		}, 0.3f)));

		coList.Add(StartCoroutine(RingCamera.Instance.zoomInFreeCoroutine(endAtkPos.x, endAtkPos.y, 0.25f)));

		yield return this.WaitForCoroutineGroup(coList);
	}
	/// <summary>
	/// Dive stage. The attacker rises 1000 units, the camera zooms out, and the attacker is moved
	/// to the ring centre upside down. It then falls to standLength height, triggers the explosion,
	/// bounces down and back up, and applies the final damage before the receiver's display is
	/// reset.
	/// </summary>
	private IEnumerator StomachCrushDiving(StomachCrushInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1.0f);

		Vector2 JumpHeight = Vector2.up * 1000f;
		//シャドー消去、ジャンプ
		_sklInfo.atkBall.ShadowScaleOut(0.25f, 0, 0, 0);
		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			_sklInfo.atkBall.SetOffsetPos((Vector2)NikuEase.Lerp(Vector3.zero, JumpHeight, _t, NikuEase.EASING.Linear));
		}, 0.25f));

		//カメラ戻りながら下に落下。
		yield return StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));
		// The move to the ring centre happens only after the zoom-out has finished. The 180
		// rotation makes the drop head-first.
		_sklInfo.atkStatus.setNowPos(NIKU.RING_CENTER_POS3);
		_sklInfo.atkBall.SetPos(NIKU.RING_CENTER_POS3);
		_sklInfo.atkBall.SetOffsetRotZ(180.0f);

		Vector2 DropHeight = Vector2.up * _sklInfo.standLength;
		_sklInfo.atkBall.ShadowScaleIn(0.25f, 0, 0, 0);
		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			_sklInfo.atkBall.SetOffsetPos((Vector2)NikuEase.Lerp(JumpHeight, DropHeight, _t, NikuEase.EASING.Linear));
		}, 0.25f));

		// The explosion object is activated at the moment of landing, together with the impact
		// sound, shake and onomatopoeia.
		_sklInfo.bombObject.SetActive(true);

		//着弾！爆発！
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1.0f);

		G_BoundEffect.SetBoundEx(50, 0.1f, false, 15, false);
		_StartSkillOnomatopoeia(_sklInfo.atkId, 30, 50, false);

		//攻撃元戻り
		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			// First the offset goes down to zero, then it goes back up to DropHeight. This leaves
			// the attacker at standLength height, which is where StomachCrushLanding reads its
			// starting height.
			_sklInfo.atkBall.SetOffsetPos((Vector2)NikuEase.Lerp(DropHeight, Vector2.zero, _t, NikuEase.EASING.Linear));
		}, 0.35f));

		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			_sklInfo.atkBall.SetOffsetPos((Vector2)NikuEase.Lerp(Vector3.zero, DropHeight, _t, NikuEase.EASING.Linear));
		}, 0.35f, false));

		// Final damage is applied only after the bounce has finished.
		StomachCrushDamageLast(_sklInfo);

		//転がされたヤツをもとに戻す。
		_sklInfo.rcvBall.SetOffsetPos(Vector2.zero);
		_sklInfo.rcvBall.ClearHeadPartDisp(UIBasicSprite.Type.Simple);
	}
	/// <summary>
	/// Landing stage. Over 0.15s the attacker travels 2×standLength horizontally, away for a left
	/// stand. It spins 540 degrees (180→720 or the mirror). Its height lerps from the current
	/// offset to 0, plus a sine bump of up to 150. Example: standLength 120 on a left stand gives
	/// endPos.x = start.x − 240.
	/// </summary>
	private IEnumerator StomachCrushLanding(StomachCrushInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector3 startPos = _sklInfo.atkStatus.nowpos;
		Vector3 endPos = startPos + Vector3.right * (_sklInfo.isLeftStand ? -(_sklInfo.standLength * 2) : (_sklInfo.standLength * 2));

		float startAngle = (_sklInfo.isLeftStand) ? 180f : -180f;
		float endAngle = (_sklInfo.isLeftStand) ? 720f : -720f;
		float offsetHeight = _sklInfo.atkBall.GetOffsetPos().y;

		yield return StartCoroutine(Fade.FloatFade(_t => 
		{
			var posHeight = Vector2.up * (NikuEase.Lerp(offsetHeight, 0f, _t, NikuEase.EASING.Linear) + NikuMath.LerpWave(0f, 150f, _t, NikuMath.EASINGWAVE.SinWave));
			_sklInfo.atkBall.SetOffsetPos(posHeight);
			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(startAngle, endAngle, _t, NikuEase.EASING.Linear));

			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear));
		}, 0.15f));
	}
	/// <summary>
	/// Plays a single intermediate hit: the hit sound and hit effect at the receiver, and a damage
	/// update with _count passed through as the hit count.
	/// </summary>
	private void StomachCrushDamage(StomachCrushInfo _sklInfo, int _count)
	{		
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1.0f);

		_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, (Vector2)_sklInfo.rcvStatus.nowpos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);
		BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, _count);
	}
	/// <summary>
	/// Final hit. It turns every HP display back on and places a crack gimmick under the receiver.
	/// It runs the shockwave check, stores totalDamage from the 14-hit update, and shows only the
	/// difference from firstDamage. Example: total 900 with firstDamage 300 shows a popup of 600.
	/// </summary>
	private void StomachCrushDamageLast(StomachCrushInfo _sklInfo)
	{
		CommonAllHpOnOff(true);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1.0f);

		GimicManager.Instance.SetGimicPrefab(_sklInfo.rcvStatus.nowpos.x, _sklInfo.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK);

		ShockWaveHitCheckAndDamageWithAddStatusVs1(_sklInfo, _sklInfo.rcvStatus.nowpos, 10000f, 3);

		_sklInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 14);

		SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, (_sklInfo.totalDamage - _sklInfo.firstDamage), false, false, true);

		_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, (Vector2)_sklInfo.rcvStatus.nowpos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);
	}
	#endregion

	#region フィニッシュ必殺:エルボードロップ
	/// <summary>
	/// Fire-and-forget entry point. The phase changes only when FinisherElbowDropMain reaches its
	/// end.
	/// </summary>
	public void PhaseSP_FinisherElbowDrop ()
	{
		StartCoroutine(FinisherElbowDropMain());
	}
	/// <summary>
	/// Stages are yielded as nested coroutines, so each one finishes before the next starts.
	/// </summary>
	IEnumerator FinisherElbowDropMain ()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var spInfo = new FinisherElbowDropInfo(G_SklUseID, G_SklHitID);

		yield return RingCamera.Instance.zoomInChrCoroutine(spInfo.rcvId, spInfo.atkId, 0.25f);

		//溜める
		yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);

		// Must run before the punches, because it sets hitDamage and isHitWeakPoint and creates
		// SpEffectObj, which the punch stages read.
		FinisherElbowDropSetup(spInfo);

		yield return FinisherElbowDropCircleMove(spInfo);

		yield return FinisherElbowDropStrongPunchAction(spInfo);

		yield return FinisherElbowDropToRope(spInfo);

		//カットイン
		yield return StartToEndCutinCo();

		yield return FinisherElbowDropElbowDropAction(spInfo);

		yield return FinisherElbowDropFinisheDamege(spInfo);

		//瀕死台詞
		yield return spMobAnaStart(spInfo.totalDamage);

		yield return FinisherElbowDropExit(spInfo);

		//フェイズ変更
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Computes the weak-point flag and damage, hides the usual displays for both fighters, starts
	/// 1-vs-1 SP mode, and attaches the effect prefab to the attacker's character base.
	/// </summary>
	void FinisherElbowDropSetup (FinisherElbowDropInfo _spInfo)
	{
		_spInfo.isHitWeakPoint = ChkHitWeak(_spInfo.rcvId, _spInfo.atkId);
		_spInfo.hitDamage = GetSkillDamageWeakCheck(_spInfo.rcvId, _spInfo.isHitWeakPoint);

		//他表示オフ
		_DispSpChrEffectDefault(false);
		FinisherElbowDropAllEffectsOnOff(false, _spInfo.atkId, _spInfo.rcvId);

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
		//エフェクトセッティング
		_spInfo.SpEffectObj = new SpSkillEffect<FinisherElbowDropAnime>(
			_spInfo.atkBall.G_TransChrBase.gameObject,
			SpSkillEffectPrefabType.Main
		);
	}

	/// <summary>
	/// For each id, indexes both G_Ring.ChrList and G_ChrBall. True restores the life gauge, idle
	/// animation and back fire; false stops all three.
	/// </summary>
	void FinisherElbowDropAllEffectsOnOff (bool _b, params int[] _ids)
	{
		foreach (int i in _ids)
		{
			var chr = G_Ring.ChrList[i];
			var ball = G_ChrBall[i];
			if (_b)
			{
				chr.ShowLifeGaugeIfMyClientEnemy();
				ball.ChgChrIdleON();
				ball.BackFireReStart();
			}
			else
			{
				chr.HideLifeGaugeIfMyClientEnemy();
				ball.ChgChrIdleOFF();
				ball.BackFireStop();
			}
		}
	}

	/// <summary>
	/// Orbits the attacker around the receiver at distance standWidth in four 90-degree steps of
	/// 0.15s each, and punches after the first three. Example: a start angle of 30 gives arcs
	/// 30→120, 120→210, 210→300 and 300→390.
	/// </summary>
	IEnumerator FinisherElbowDropCircleMove (FinisherElbowDropInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var startAngle = (float)NikuMath.GetPoint2Ang(_spInfo.rcvPos, _spInfo.atkPos);
		var endAngle = startAngle + 90f;

		int angle;
		for (angle = 0; angle < 4; angle++)
		{
			yield return Fade.FloatFade(_t =>
			{
				var gameTime = Fade.Lerp(startAngle, endAngle, _t, Easing.Linear);
				var moveVal = NikuMath.GetAng2Vect(_spInfo.standWidth, gameTime);
				// Reads the receiver's current position every frame, so the orbit follows the
				// receiver if it moves.
				_spInfo.atkStatus.setNowPos(_spInfo.rcvStatus.nowpos2 + moveVal);
			}, 0.15f);

			if (angle != 3)
			{
				yield return FinisherElbowDropPunchAction(_spInfo);
			}

			startAngle = endAngle;
			endAngle += 90;
		}
	}

	/// <summary>
	/// One punch. If the effect script exists, it shows the effect turned toward the receiver,
	/// starts its animation and waits 0.075s. In every case it sets the receiver's damage pose,
	/// shakes the screen, plays the hit sound and effect, applies the damage, shows the popup,
	/// waits 0.15s and hides the effect.
	/// </summary>
	IEnumerator FinisherElbowDropPunchAction (FinisherElbowDropInfo _spInfo, bool _isStrong = false)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		if (_spInfo.SpEffectObj != null && _spInfo.SpEffectObj.script != null)
		{//攻撃か画像準備されてなかったら普通に殴る
			//キックエフェクト表示
			_spInfo.SpEffectObj.SetActive(true);

			//回転の向き調整
			var rotZ = (float)NikuMath.GetPoint2Ang(_spInfo.atkPos, _spInfo.rcvPos) + 90f;
			_spInfo.SpEffectObj.localRotation = Quaternion.Euler(0, 0, rotZ);

			//あたる
			StartCoroutine(_spInfo.SpEffectObj.script.PunchAction(_isStrong));

			//ちょっとだけ間を置く
			yield return this.WaitForFixedSeconds(0.075f);
		}

		//パンチBGMはないので叩かれた音のみ
		SetCharaPat(_spInfo.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);
		if (!_isStrong)
		{//弱パンチ
			G_BoundEffect.SetBoundEx(15, 0.25f, true, 10, false);
		}
		else
		{//最後の強パンチ
			G_BoundEffect.SetBoundEx(20, 0.3f, true, 15, false);
		}
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1.0f);

		//ダメージや表示関係
	
		_SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, (Vector2)_spInfo.rcvPos, 0.1f, false, _spInfo.isHitWeakPoint, _spInfo.atkStatus);

		// A strong punch counts as 7 hits in the damage update; a normal punch counts as 1.
		var punchHitNum = _isStrong ? 7 : 1;

		int damage = (int)BKUP_SP_UpdateDmage(_spInfo.rcvId, _spInfo.atkId, _spInfo.hitDamage, punchHitNum);
		SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, damage, false, false, true);

		yield return this.WaitForFixedSeconds(0.15f);

		if (_spInfo.SpEffectObj != null)
		{
			//キックエフェクト非表示
			_spInfo.SpEffectObj.SetActive(false);
		}
	}

	/// <summary>
	/// Lunges 1.15× the attacker's sizeH along the orbit angle over 0.25s. It then starts returning
	/// to the lunge start while the strong punch fires, tilts the receiver, and waits for the punch
	/// to finish.
	/// </summary>
	IEnumerator FinisherElbowDropStrongPunchAction (FinisherElbowDropInfo _spInfo)
	{
		yield return this.WaitForFixedSeconds(0.1f);

		//突っ込むための情報
		var angle = (float)NikuMath.GetPoint2Ang(_spInfo.rcvPos, _spInfo.atkPos);
		var dist = _spInfo.atkStatus.sizeH * 1.15f;

		//突っ込む移動
		var startPos = _spInfo.atkPos;
		var endPos = _spInfo.atkPos + (Vector3)NikuMath.GetAng2Vect(dist, angle);

		yield return Fade.FloatFade(_t => 
		{
			_spInfo.atkStatus.setNowPos(Fade.Lerp(startPos, endPos, _t, Easing.CubicOut));
		}, 0.25f);

		//強パンチと同時に戻る
		var returnStartPos = _spInfo.atkPos;

		var push = StartCoroutine(Fade.FloatFade(_t =>
		{
			_spInfo.atkStatus.setNowPos(Fade.Lerp(returnStartPos, startPos, _t, Easing.CubicOut));
		}, 0.15f));

		//ほんの少し溜める
		yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);

		//パンチ
		var punch = StartCoroutine(FinisherElbowDropPunchAction(_spInfo, true));

		//戻り終わるのを待つ
		yield return push;

		//最後にちょっと受け側が回るのと同時に
		var endRot = (_spInfo.atkPos.x > _spInfo.rcvPos.x) ? 90f : KMO_TURN_ROT;
		yield return Fade.FloatFade(_t =>
		{
			_spInfo.rcvBall.SetOffsetRotZ(Fade.Lerp(0f, endRot, _t, Easing.SinIn));
		}, 0.15f);

		//パンチも終わるのをちゃんと待つ
		yield return punch;
	}

	/// <summary>
	/// Moves the attacker to x = ±300, opposite the receiver's starting side, while the camera
	/// follows. The height is 100·sin(ang) with ang eased 0→180, so it peaks at 100 mid-way (ang
	/// 90) and returns to 0.
	/// </summary>
	IEnumerator FinisherElbowDropToRope (FinisherElbowDropInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//ロープに移動する
		var atkPos = _spInfo.atkPos;
		var onRopePos = new Vector3(_spInfo.IsRcvOnRightAtStart ? -300f : 300f, _spInfo.atkPos.y);

		var camera = StartCoroutine(RingCamera.Instance.zoomInFreeCoroutine(onRopePos.x, onRopePos.y, 0.25f));

		yield return Fade.FloatFade(_t =>
		{
			var gameTime = Fade.Lerp(atkPos, onRopePos, _t, Easing.QuadOut);

			var ang = Fade.Lerp(0f, 180f, _t, Easing.QuadOut);
			var height = 100f * (float)System.Math.Sin(ang / 180 * System.Math.PI);

			var heigPos = Vector3.up * height;

			_spInfo.atkStatus.setNowPos(gameTime);
			_spInfo.atkBall.SetOffsetPos(heigPos);
		}, INFPOW_TIM_SLIDEIN);

		yield return camera;
	}

	/// <summary>
	/// Jumps the attacker to a point beside and above the receiver. The width is 0.45 and the
	/// height 0.35 of the two sizeH values combined; for sizes 100 + 120 that gives 99 and 77. The
	/// jump runs through SetCommonJumpTurn, and the stage waits until the ball reports it is ready.
	/// </summary>
	IEnumerator FinisherElbowDropElbowDropAction (FinisherElbowDropInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var camera = StartCoroutine(RingCamera.Instance.zoomInFreeCoroutine(_spInfo.rcvPos.x, _spInfo.rcvPos.y, 0.25f));

		var startPos = _spInfo.atkPos;

		var dir = _spInfo.rcvPos - startPos;
		var dirAngle = Vector3Extensions.GetAngleZ(dir);

		var width = (_spInfo.rcvStatus.sizeH + _spInfo.atkStatus.sizeH) * 0.45f;
		var height = (_spInfo.rcvStatus.sizeH + _spInfo.atkStatus.sizeH) * 0.35f;

		// When the attacker is on the right, the landing point is to the receiver's right.
		var rotVal = _spInfo.isAtkOnRight ? Vector3.right : Vector3.left;
		var targetPos = _spInfo.rcvPos + rotVal * width + Vector3.up * height;

		if (_spInfo.SpEffectObj != null && _spInfo.SpEffectObj.script != null)
		{
			//決めエフェクト発射
			_spInfo.SpEffectObj.localRotation = Quaternion.Euler(Vector3.zero);
			_spInfo.SpEffectObj.SetActive(true);

			//左右によってエフェクトのscaleやらなんやら反転させる
			_spInfo.SpEffectObj.script.ElbowAction(_spInfo.isAtkOnRight);
		}

		var endAngle =  (_spInfo.isAtkOnRight) ? 45f : -45f;

		_spInfo.atkBall.SetCommonJumpTurn(
			startPos,
			targetPos,
			180f,
			4.65f,
			0f,
			endAngle);

		yield return _spInfo.atkBall.WaitForConfReady();

		//これがないとスキルが早く終わっちゃううううう
		yield return camera;
	}

	/// <summary>
	/// Impact effects, then a 1s wait, after which the gauge is shown and the final damage is
	/// applied. The popup shows totalDamage minus the skill damage recorded before the update; for
	/// example, 1000 after and 400 before shows 600.
	/// </summary>
	IEnumerator FinisherElbowDropFinisheDamege (FinisherElbowDropInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, (Vector2)_spInfo.rcvPos, 0.25f, false, _spInfo.isHitWeakPoint, _spInfo.rcvStatus);
		_StartSkillOnomatopoeia(_spInfo.atkId, 30, 50, false);
		GimicManager.Instance.SetGimicPrefab(_spInfo.rcvPos.x, _spInfo.rcvPos.y, GimicManager.GIMIC_OBJ_ID.CRACK);

		G_BoundEffect.SetBoundEx(30, 0.5f, false, 15, false);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1.0f);

		yield return this.WaitForFixedSeconds(1f);

		_spInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

		// Must be read before the update on the next line changes the stored skill damage.
		var backupDamage = _spInfo.rcvStatus.getSklDmage();
		_spInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_spInfo.rcvId, _spInfo.atkId, _spInfo.hitDamage);
		SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, (_spInfo.totalDamage - backupDamage), false, false, true);

		yield return this.WaitForFixedSeconds(0.35f);
	}

	/// <summary>
	/// The zoom-out is only created here and is not started; it runs when yielded at the end, after
	/// the effect is destroyed and the displays are restored.
	/// </summary>
	IEnumerator FinisherElbowDropExit (FinisherElbowDropInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var camera = RingCamera.Instance.zoomOutCoroutine(0.25f);
		if (_spInfo.SpEffectObj != null)
		{
			_spInfo.SpEffectObj.Destroy();
		}

		_DispSpChrEffectDefault(true);
		FinisherElbowDropAllEffectsOnOff(true, _spInfo.atkId);

		//一応デフォは初期化する
		_spInfo.atkBall.SetOffsetRotZ(0f);
		// The receiver's pose, rotation and displays are restored only if it survived.
		if (isChrAlive(_spInfo.rcvId))
		{
			SetCharaPat(_spInfo.rcvId, NIKU_ENUMS.DISPPAT.WAIT);

			_spInfo.rcvBall.SetOffsetRotZ(0f);
			FinisherElbowDropAllEffectsOnOff(true, _spInfo.rcvId);
		}

		yield return camera;
	}
	#endregion

	#region フィニッシュ必殺:マシンガンキック
	/// <summary>
	/// Fire-and-forget entry point. The phase changes at the end of MachinegunKickMain.
	/// </summary>
	public void PhaseSP_MachinegunKick()
	{
		StartCoroutine(MachinegunKickMain());
	}
	private IEnumerator MachinegunKickMain()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var spInfo = new MachinegunKickInfo(G_SklUseID, G_SklHitID);

		yield return StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(spInfo.rcvId, spInfo.atkId, 0.25f));

		// Setup runs in parallel with the approach. Both are awaited before the kicks, which need
		// the damage values that setup writes.
		var setUp = StartCoroutine(MachinegunKickSetup(spInfo));
		yield return StartCoroutine(MachinegunKickMove(spInfo));

		yield return setUp;

		yield return StartCoroutine(MachinegunKickContinuousKick(spInfo));

		yield return StartCoroutine(MachinegunKickSomerSault(spInfo));

		//カットイン
		yield return StartCoroutine(StartToEndCutinCo());

		yield return StartCoroutine(MachinegunKickDropKick(spInfo));

		yield return StartCoroutine(MachinegunKickDownDamage(spInfo));

		yield return StartCoroutine(MachinegunKickReturnJump(spInfo));

		// The present pickup runs in parallel with the near-death line, and both must end before
		// exit.
		var present = StartCoroutine(MachinegunKickCircularOrbit(spInfo));

		yield return StartCoroutine(spMobAnaStart(spInfo.totalDamage));

		yield return present;

		yield return StartCoroutine(MachinegunKickExit(spInfo));

		//フェイズ変更
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// 散らばったプレゼントを決まった順に回って拾い、最後に射出した位置へ戻る
	/// </summary>
	IEnumerator MachinegunKickCircularOrbit(MachinegunKickInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Visits the presents in list order. Each target is saveAtkPos plus that index's base
		// position scaled by presentBaseWidth.
		foreach (int moveIndex in _spInfo.PresentPositionIndexList)
		{
			Vector3 endPos = _spInfo.saveAtkPos + _spInfo.GetPresentBasePostion(moveIndex) * _spInfo.presentBaseWidth;
			yield return StartCoroutine(MachinegunKickAToBMotion(_spInfo, 0.25f, endPos));
			MachinegunKickPresentContact(_spInfo, moveIndex);
		}

		// Ends back at saveAtkPos, which MachinegunKickMove set.
		yield return StartCoroutine(MachinegunKickAToBMotion(_spInfo, 0.25f, _spInfo.saveAtkPos));
	}

	/// <summary>
	/// Computes the weak-point flag and damage, hides the displays and starts SP mode. It then
	/// looks up the child R3500 and, if found, creates ten present effects keyed 1 to 10, one per
	/// fixed frame, before a final 0.5s wait.
	/// </summary>
	IEnumerator MachinegunKickSetup(MachinegunKickInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_spInfo.isHitWeakPoint = ChkHitWeak(_spInfo.rcvId, _spInfo.atkId);
		_spInfo.hitDamage = GetSkillDamageWeakCheck(_spInfo.rcvId, _spInfo.isHitWeakPoint);

		//他表示オフ
		_DispSpChrEffectJump(false, _spInfo.atkId, _spInfo.rcvId);
		MachinegunKickAllEffectsOnOff(false, _spInfo.atkId, _spInfo.rcvId);

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);

		//設定済みのプレゼントエフェクトの取得
		var Target = G_Transform.FindChild("LayerMove/LayerTOP/R3500");
		yield return this.WaitForFixedSeconds(0.1f);

		if(Target != null)
		{
			int i;

			for (i = 1; i <= 10; i++)
			{
				var present = new MachinegunKickInfo.PresentInfo(
					new SpSkillEffect<MachinegunKickAnime>(
						Target.gameObject, 
						SpSkillEffectPrefabType.Main
					)
				);

				_spInfo.presentObjList.Add(i, present);

				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}

		//ここ待たせないととまれタイミングがおかしい
		yield return this.WaitForFixedSeconds(0.5f);
	}

	/// <summary>
	/// Same on/off switching as the elbow-drop version. For the skill user it also sets the head
	/// and body sprite pivots: Top when hidden, Center when restored.
	/// </summary>
	private void MachinegunKickAllEffectsOnOff(bool _b, params int[] _ids)
	{
		foreach (int i in _ids)
		{
			var chr = G_Ring.ChrList[i];
			var ball = G_ChrBall[i];
			if (_b)
			{
				chr.ShowLifeGaugeIfMyClientEnemy();
				ball.ChgChrIdleON();
				ball.BackFireReStart();

				if (i == G_SklUseID)
				{
					ball.headSprite.pivot = UIWidget.Pivot.Center;
					ball.bodySprite.pivot = UIWidget.Pivot.Center;
				}
			}
			else
			{
				chr.HideLifeGaugeIfMyClientEnemy();
				ball.ChgChrIdleOFF();
				ball.BackFireStop();

				if (i == G_SklUseID)
				{
					ball.headSprite.pivot = UIWidget.Pivot.Top;
					ball.bodySprite.pivot = UIWidget.Pivot.Top;
				}
			}
		}
	}

	/// <summary>
	/// Moves the attacker next to the receiver on the attacker's side over 0.2s. The gap is 0.75×
	/// the attacker's sizeH plus the receiver's sizeH; for 80 and 100 that is 160. The endpoint is
	/// saved as saveAtkPos, the home point for the present orbit.
	/// </summary>
	IEnumerator MachinegunKickMove(MachinegunKickInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//すぐ近くに移動
		var startPos = _spInfo.atkPos;

		var sizeWidth = _spInfo.atkStatus.sizeH * 0.75f + _spInfo.rcvStatus.sizeH;
		var endPos = _spInfo.isEnemyOnRight ? _spInfo.rcvPos + Vector3.left * sizeWidth : _spInfo.rcvPos + Vector3.right * sizeWidth;
		_spInfo.saveAtkPos = endPos;

		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			_spInfo.atkStatus.setNowPos(Fade.Lerp(startPos, endPos, _t, Easing.QuadOut));

		}, 0.2f));
	}
	#endregion
}
