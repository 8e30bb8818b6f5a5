/*
 * Runs four special combo attacks for a character ball as Unity coroutines. Each one waits one
 * fixed update, moves the character by setting positions from Fade.FloatFade callbacks or an
 * effect's own animation, and applies hits through SeqBattle.Instance. Each ends by clearing the
 * combo attack and combo use flags, restoring the wait pattern, direction -90 and speed 0,
 * starting the idle animation, removing the SPABLON status and setting CONF_READY. Motor kick and
 * full throttle keep their per-run state in an execution data object. Power vacuum uses the G_
 * fields, and death cross uses a DeathCrossInfo.
 */
using System;
using System.Collections;
using UnityEngine;
using NORVIRIX;
using static NIKU_ENUMS;
using Beltelio;
using Niku.Models.Data;

public partial class ChrBall : UIPartsBase
{
	//******************************************************************
	//固有コンボ：モータードライバー用
	//******************************************************************
	IEnumerator _StartCombo_MotorKick(MotorKickExecutionData execData)
	{
		// 1フレーム待機して初期化タイミングを調整
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 準備フェーズ
		_MotorKick_Preparation(execData);

		// メイン攻撃アニメーション
		yield return StartCoroutine(_MotorKick_Animation(execData));

		// 終了処理
		_MotorKick_Finish(execData);
	}

	/// <summary>
	/// Must run before the animation, which reads myStatus, Motor and Direction from execData after
	/// Initialize fills them for this ball's index.
	/// </summary>
	void _MotorKick_Preparation(MotorKickExecutionData execData)
	{
		// 実行データの初期化
		execData.Initialize(G_ObjIndex);

		// 必要に応じて何らかの設定を行う
		G_MoveWait = 0f;
		G_AtkComCnt = 0;
		G_AtkComFrame = 0f;
		G_AtkComIndex = 1;
	}

	/// <summary>
	/// Waits AURA_BASE_TIME in fixed seconds and then stops the backfire. It is started without
	/// being awaited, so it runs alongside the jump.
	/// </summary>
	IEnumerator _MotorKick_BackfireStop(ChrBall myBall)
	{
		yield return this.WaitForFixedSeconds(AURA_BASE_TIME);

		myBall.BackFireStop();
	}

	/// <summary>
	/// Jumps to a landing point, shows the motor and hides the body, runs two attack passes and
	/// then jumps back. The passes reverse Direction in between. Because that happens twice,
	/// Direction ends with the value it started with.
	/// </summary>
	IEnumerator _MotorKick_Animation(MotorKickExecutionData execData)
	{
		// 状態の初期化
		ChrStatus atkSts = execData.myStatus;
		ChrBall atkBall = atkSts.chrBall;
		float midY = atkSts.nowpos.y;

		Vector3 atkStartPos = execData.myStatus.nowpos;
		// The landing point keeps the starting y, so only x moves along the line. The visible arc
		// comes from SetOffsetPos inside the fade.
		Vector3 jumpLandingPos = new Vector3(0, midY);
		// The character lands on the side opposite its Direction. For example, Direction 1 lands
		// at x -600 and Direction -1 lands at x 600.
		if (execData.Direction > 0)
		{
			jumpLandingPos.x = -600;
		}
		else
		{
			jumpLandingPos.x = 600;
		}

		// Neither coroutine is yielded, so the backfire stop and the shadow shrink run while the
		// jump plays.
		StartCoroutine(_MotorKick_BackfireStop(atkBall));
		StartCoroutine(atkBall.ShadowScaleOut(0.3f, 0, 0, 0, Easing.Linear));
		// 跳躍
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			Vector3 _pos = NikuEase.Lerp(atkStartPos, jumpLandingPos, _t, NikuEase.EASING.Linear);
			atkSts.setNowPos(_pos);
			atkBall.SetPos(_pos);

			// チャラずらし
			float easeT = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
			// The height offset is eased from easeT up to 2.5 × sizeH. It is applied as an offset,
			// so the status position stays on the straight line.
			float _offsetPosY = NikuEase.Lerp(0, atkSts.sizeH * 2.5f, easeT, NikuEase.EASING.QuadOut);
			atkBall.SetOffsetPos(Vector3.up * _offsetPosY);

		}, 0.3f, false));

		// モータースポーン系
		var motor = execData.Motor;
		ChrBall myBall = execData.myBall;

		motor.obj.SetActive(true);
		myBall.SetBodyDispOFF();

		SoundManagerUI.Instance.PlaySE(SeId.SE_156, 1.0f);

		// モーター攻撃
		int attackCount = 0;
		// Two passes. After each pass Direction is negated, and SeqBattle's hit manager for this
		// character is cleared before the next pass.
		while (attackCount < 2)
		{
			yield return StartCoroutine(_MotorKick_Attack(execData, midY));
			execData.Direction *= -1;
			SeqBattle.Instance._MotorKick_ClearHitManager(execData.myChrId);

			attackCount++;
		}

		// 終了処理
		motor.obj.SetActive(false);
		myBall.SetBodyDispON();

		StartCoroutine(atkBall.ShadowScaleIn(0.3f, 0, 0, 0, Easing.Linear));
		// Mirrors the opening jump, going from the landing point back to atkStartPos while the
		// shadow grows back.
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			Vector3 _pos = NikuEase.Lerp(jumpLandingPos, atkStartPos, _t, NikuEase.EASING.Linear);
			atkSts.setNowPos(_pos);
			atkBall.SetPos(_pos);

			// チャラずらし
			float easeT = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
			float _offsetPosZ = NikuEase.Lerp(0, atkSts.sizeH * 2.5f, easeT, NikuEase.EASING.QuadOut);
			atkBall.SetOffsetPos(Vector3.up * _offsetPosZ);

		}, 0.3f, false));
	}

	/// <summary>
	/// Each iteration asks SeqBattle for the next target from the current status at level midY, and
	/// Direction &lt; 0 is passed as a flag. With a target, the character attacks from its current
	/// ground or air state. Without one, it plays the matching exit animation and the loop ends.
	/// </summary>
	IEnumerator _MotorKick_Attack(MotorKickExecutionData execData, float midY)
	{
		bool isPlaying = true;
		do
		{
			ChrStatus nextTarget = SeqBattle.Instance._MotorKick_NextTarget(execData.myStatus, midY, execData.Direction < 0);
			// Yaw is 90 × (1 + Direction). Direction 1 gives 180 degrees and Direction -1 gives 0.
			execData.Motor.localRotation = Quaternion.Euler(Vector3.up * 90f * (1f + execData.Direction));

			// 次の攻撃対象がいない場合
			// ターゲット地点より後ろに移動して終了
			if (nextTarget == null)
			{
				isPlaying = false;
				switch (execData.currentState)
				{
					case MotorKickExecutionData.MotorKickState.Ground:
						yield return StartCoroutine(_MotorKick_GroundExitAnimation(execData));
						break;
					case MotorKickExecutionData.MotorKickState.Air:
						yield return StartCoroutine(_MotorKick_AirExitAnimation(execData));
						break;
					// isPlaying is already false here, so an unexpected state logs an error and
					// ends the pass.
					default:
						// それ以外はエラーログでいいと思われ
						Debug.LogError("エラー");
						break;
				}
			}
			// 次の攻撃対象がいる場合
			// そのままターゲットを目指して攻撃する
			else
			{
				// 現在の状態を考慮し、ターゲットに向かって遷移しながら攻撃している場合
				switch (execData.currentState)
				{
					case MotorKickExecutionData.MotorKickState.Ground:
						yield return StartCoroutine(_MotorKick_GroundAttack(execData, nextTarget));
						break;
					case MotorKickExecutionData.MotorKickState.Air:
						yield return StartCoroutine(_MotorKick_AirAttack(execData, nextTarget));
						break;
					default:
						// An unexpected state while a target exists ends the pass without logging.
						isPlaying = false;
						break;
				}
			}
		} while (isPlaying);
	}

	/// <summary>
	/// Slides along x to ±450 at the current y, with the sign taken from Direction. Duration comes
	/// from the distance. For example, Direction 1 starting at x 100 travels 350. Only the status
	/// position is set during the slide.
	/// </summary>
	IEnumerator _MotorKick_GroundExitAnimation(MotorKickExecutionData execData)
	{
		Vector3 startPos = execData.myStatus.nowpos;
		Vector3 endPos = Vector3.right * (execData.Direction >= 0 ? 450f : -450f) + Vector3.up * startPos.y;
		float xDistance = Mathf.Abs(endPos.x - startPos.x);
		float duration = execData.GetSequenceDuration(xDistance);

		// Tilt and offset are reset first, so no tilt or arc left over from an air state remains
		// during the ground slide.
		execData.myBall.SetOffsetRotZ(0f);
		execData.myBall.SetOffsetPos(Vector2.zero);

		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			Vector3 _pos = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);
			execData.myStatus.setNowPos(_pos);
		}, duration, false));

		// The pass ends in the Ground state, so the next pass starts with a ground attack or a
		// ground exit.
		execData.currentState = MotorKickExecutionData.MotorKickState.Ground;
	}

	/// <summary>
	/// Arcs to the same ±450 endpoint as the ground exit while the tilt swings from 45 × Direction
	/// to -45 × Direction. It finishes in the Ground state.
	/// </summary>
	IEnumerator _MotorKick_AirExitAnimation(MotorKickExecutionData execData)
	{
		Vector3 startPos = execData.myStatus.nowpos;
		Vector3 endPos = Vector3.right * (execData.Direction >= 0 ? 450f : -450f) + Vector3.up * startPos.y;
		float xDistance = Mathf.Abs(endPos.x - startPos.x);
		float duration = execData.GetSequenceDuration(xDistance);

		// Sets the starting tilt before the first fade frame, so the first frame shows the tilt
		// without a jump.
		execData.myBall.SetOffsetRotZ(45 * execData.Direction);

		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			Vector3 _pos = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);
			execData.myStatus.setNowPos(_pos);
			execData.myBall.SetPos(_pos);
			float easeT = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
			// The arc peaks at half the horizontal distance. For example, a distance of 350 gives
			// a peak offset of 175.
			float _offsetPosZ = NikuEase.Lerp(0, xDistance / 2f, easeT, NikuEase.EASING.QuadOut);
			execData.myBall.SetOffsetPos(Vector2.up * _offsetPosZ);

			// チャラの傾き
			float _offsetRotZ = NikuEase.Lerp(45 * execData.Direction, -45 * execData.Direction, _t, NikuEase.EASING.Linear);
			execData.myBall.SetOffsetRotZ(_offsetRotZ);
		}, duration, false));

		execData.currentState = MotorKickExecutionData.MotorKickState.Ground;
	}

	/// <summary>
	/// Snaps to the target's y, slides along x to a point one bike width short of the target, then
	/// plays the impact sound and applies the hit. After that it rises to the top of the target
	/// while tilting, and the state switches to Air.
	/// </summary>
	IEnumerator _MotorKick_GroundAttack(MotorKickExecutionData execData, ChrStatus target)
	{
		float startX = execData.myStatus.nowpos.x;
		// The stop point is measured back from the target. For example, target x 200, BikeWidth 50
		// and Direction 1 give jumpX 150.
		float jumpX = target.nowpos.x - execData.Motor.script.BikeWidth * execData.Direction;
		float xDistance = Mathf.Abs(jumpX - startX);
		float duration = execData.GetSequenceDuration(xDistance);

		// 地上攻撃状態に遷移
		// X軸のみ敵の方向に移動しながら
		// Y軸を敵のYに合わせる
		float startY = target.nowpos.y;
		Vector3 startPos = new Vector3(startX, startY);
		Vector3 jumpStartPos = new Vector3(jumpX, startY);
		execData.myStatus.setNowPos(startPos);
		execData.myBall.SetPos(startPos);
		execData.myBall.SetOffsetRotZ(0f);
		execData.myBall.SetOffsetPos(Vector2.zero);

		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			Vector3 _pos = NikuEase.Lerp(startPos, jumpStartPos, _t, NikuEase.EASING.Linear);
			execData.myStatus.setNowPos(_pos);
		}, duration, false));

		// モーター衝突音
		SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1f);
		// 敵にヒット！
		SeqBattle.Instance._MotorKick_ApplyHit(execData.myStatus, target);

		// The rise ends sizeH above the target's position as read after the hit was applied.
		Vector3 endPos = target.nowpos + Vector3.up * target.sizeH;
		xDistance = Mathf.Abs(endPos.x - jumpX);
		duration = execData.GetSequenceDuration(xDistance);

		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			Vector3 _pos = NikuEase.Lerp(jumpStartPos, endPos, _t, NikuEase.EASING.Linear);
			execData.myStatus.setNowPos(_pos);

			// チャラの傾き
			float _offsetRotZ = NikuEase.Lerp(0, 45 * execData.Direction, _t, NikuEase.EASING.Linear);
			execData.myBall.SetOffsetRotZ(_offsetRotZ);
		}, duration, false));

		// Later targets in this pass are reached with air attacks.
		execData.currentState = MotorKickExecutionData.MotorKickState.Air;
	}

	/// <summary>
	/// Arcs from the current position to sizeH above the target, with a peak of half the x distance
	/// and a fixed tilt. The hit lands on arrival, and the state stays Air.
	/// </summary>
	IEnumerator _MotorKick_AirAttack(MotorKickExecutionData execData, ChrStatus target)
	{
		// 空中攻撃状態に遷移
		Vector3 startPos = execData.myStatus.nowpos;
		Vector3 endPos = target.nowpos + Vector3.up * target.sizeH;
		float xDistance = Mathf.Abs(endPos.x - startPos.x);
		float duration = execData.GetSequenceDuration(xDistance);

		execData.myBall.SetOffsetRotZ(45 * execData.Direction);

		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			Vector3 _pos = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);
			execData.myStatus.setNowPos(_pos);
			execData.myBall.SetPos(_pos);
			float easeT = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
			float _offsetPosZ = NikuEase.Lerp(0, xDistance / 2f, easeT, NikuEase.EASING.QuadOut);
			execData.myBall.SetOffsetPos(Vector2.up * _offsetPosZ);
		}, duration, false));

		// モーター衝突音
		SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1f);
		// 敵にヒット！
		SeqBattle.Instance._MotorKick_ApplyHit(execData.myStatus, target);

		execData.currentState = MotorKickExecutionData.MotorKickState.Air;
	}

	/// <summary>
	/// The frame counter is zeroed before cleanup, and CONF_READY is set last, after every battle
	/// flag has been cleared.
	/// </summary>
	void _MotorKick_Finish(MotorKickExecutionData execData)
	{
		G_AtkComFrame = 0f;

		// クリーンアップ処理
		_MotorKick_CleanUp(execData);

		// 状態をリセット
		SetConf(CONF_STS.CONF_READY, false);
	}

	/// <summary>
	/// Clears this character's battle state first and only then releases the execution data.
	/// </summary>
	void _MotorKick_CleanUp(MotorKickExecutionData execData)
	{
		// 自分自身に関するクリーンアップ
		_MotorKick_CleanUpSelf();
		// 実行データのクリーンアップ
		execData.CleanExecutionData();
	}

	// コライダーがONになった際にFixedUpdateで、攻撃が起こらないようにクリーンナップです
	void _MotorKick_CleanUpSelf()
	{
		// コンボ終了時の処理（開始時の逆操作）
		SeqBattle.ClrComboAtack(G_ObjIndex);

		// 攻撃パターンを待機に戻す
		SeqBattle.SetCharaPat(G_ObjIndex, DISPPAT.WAIT);

		// 向きと移動速度をリセット
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);

		// キャラクターの回転を初期状態に戻す
		SetOffsetRotZ(0f);

		// キャラクター状態フラグを解除
		SeqBattle.ClrComboUse(G_ObjIndex);

		// モンスターボールアイドリング再生開始
		ChgChrIdleON();

		// 無敵解除(モータードライバー無敵を解除)
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);
	}
	//******************************************************************

	//******************************************************************
	//固有コンボ：掃除機をかける
	//******************************************************************

	public void SetCombo_PowerVacuum()
	{
		//技レベル最低1、最高4に
		G_AtcComLevel = RingCashManager.GetCharaComboValueB(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn);
		// Clamps the level to 1–4. For example, 0 becomes 1 and 7 becomes 4.
		if (G_AtcComLevel < 1)
		{
			G_AtcComLevel = 1;
		}
		else if (G_AtcComLevel > 4)
		{
			G_AtcComLevel = 4;
		}

		//攻撃前のウェイト
		G_MoveWait = 0;

		// Clears the combo wait flag, then starts the combo coroutine.
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
		StartCoroutine(_StartCombo_PowerVacuum());
	}

	/// <summary>
	/// Waits out G_MoveWait and picks a homing target, then builds the effect object from the combo
	/// prefab. It dashes next to the target, plays the attack with the character hidden, destroys
	/// the effect and returns to the saved position. Each early exit still calls
	/// _EndCombo_PowerVacuum.
	/// </summary>
	IEnumerator _StartCombo_PowerVacuum()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Read once here. Only the ElbowAttack type makes the setup loop fetch that component.
		ComboData.Type _combo_type = StageDataManager.Instance.GetCharaComboDataType(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn);
		// Counts down by Time.deltaTime once per fixed update. SetCombo_PowerVacuum sets the wait
		// to 0, so the loop is skipped on that path.
		while (G_MoveWait > 0f)
		{
			G_MoveWait -= Time.deltaTime;

			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// Saved before any movement. The final return goes back to this position.
		Vector3 _mystpos = G_Transform.localPosition;

		G_TargetID = SeqBattle.GetHomingAttackTarget();
		// With no target (-1), the combo waits 0.5 seconds and ends without attacking.
		if (G_TargetID == -1)
		{
			yield return this.WaitForFixedSeconds(0.5f);

			_EndCombo_PowerVacuum();
			yield break;
		}

		ChrStatus _mysts = SeqBattle.GetChrStatus(G_ObjIndex);
		ChrStatus _ensts = SeqBattle.GetChrStatus(G_TargetID);

		GameObject _ComboObj = _getComboPrefab(false);
		if (_ComboObj == null)
		{
			_EndCombo_PowerVacuum();
			yield break;
		}

		//待機時間
		float _G_MoveWait = PolaNailAttackRadius;

		GameObject _tmpObj = null;
		UnityEngine.Transform _tmpTrans = null;

		ElbowAttack _elbow_attack = null;
		// A failed Instantiate yields a fixed update and uses one unit of the PolaNailAttackRadius
		// budget. When the budget reaches 0, the combo ends. A success parents the object under
		// OverParticleEffect with matching layer, unit scale and the character's position, hides
		// it, and leaves the loop.
		while (true)
		{
			if (_tmpObj == null)
			{
				_tmpObj = Instantiate(_ComboObj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
				if (_tmpObj == null)
				{
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}
			}
			if (_tmpObj != null)
			{
				_tmpTrans = _tmpObj.transform;
				_tmpTrans.parent = OverParticleEffect.Instance.transform;
				_tmpTrans.localScale = new Vector3(1f, 1f, 1f);

				_tmpTrans.localPosition = SeqBattle.GetCharaPosi(G_ObjIndex);
				_tmpTrans.localEulerAngles = Vector3.zero;

				_tmpObj.SetActive(false);

				NGUITools.SetLayer(_tmpObj, OverParticleEffect.Instance.transform.gameObject.layer);

				if (_combo_type == ComboData.Type.ElbowAttack)
				{
					_elbow_attack = _tmpObj.GetComponent<ElbowAttack>();
				}

				break;
			}

			_G_MoveWait--;
			if (_G_MoveWait <= 0f)
			{
				_EndCombo_PowerVacuum();
				yield break;
			}

			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		//最初は相手に近づいて攻撃
		Vector3 _enpos = SeqBattle.GetCharaPosi(G_TargetID);
		Vector3 _stpos = G_Transform.localPosition;
		Vector3 _endpos = _enpos;

		// For x ≥ 0, the character stops short of the target by the sum of both sizeH values. For
		// example, target x 100 with sizes 40 and 30 gives 30.
		if(_enpos.x >= 0.0f)
		{
			//標的の右側にいる場合
			_endpos.x = _enpos.x - (_ensts.sizeH + _mysts.sizeH);
		}
		else
		{
			//標的の左側にいる場合
			var targetToMoveOffsetX = 38f;
			// For x < 0, it stops past the target, with 38 added to the sizeH sum. For example,
			// target x -100 with sizes 40 and 30 gives 8.
			_endpos.x = _enpos.x + (_ensts.sizeH + _mysts.sizeH) + targetToMoveOffsetX;
		}

		// The 0.35 second dash moves only the status position, linearly.
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			_mysts.setNowPos(Fade.Lerp(_stpos, _endpos, _t, Easing.Linear));
		}, 0.35f, false));

		// ターゲットがチャラから見て右側にいる時、エフェクトの向きを反転させる
		float _edlot = 60f;
		if (_enpos.x >= 0.0f)
		{
			_tmpTrans.localPosition = new Vector3(_mysts.nowpos.x, _mysts.nowpos.y + _mysts.sizeH / 3f, _tmpTrans.localPosition.z);
			_edlot *= -1f;
		}
		else
		{
			_tmpTrans.localPosition = new Vector3(_mysts.nowpos.x, _mysts.nowpos.y + _mysts.sizeH / 3f, _tmpTrans.localPosition.z);
		}

		// The effect is then reparented under the character base at local position zero and unit
		// scale, so it follows the character.
		NGUITools.SetLayer(_tmpObj, _mysts.chrBall.G_TransChrBase.gameObject.layer);
		_tmpObj.transform.parent = _mysts.chrBall.G_TransChrBase;
		_tmpObj.transform.localScale = Vector3.one;
		_tmpObj.transform.localPosition = Vector3.zero;

		// The character is hidden while the effect plays and shown again once the effect is
		// destroyed.
		_mysts.chrBall.SetCharaDispOFF();
		// Passes true as the attack side when the target's x is 0 or more.
		yield return StartCoroutine(_ExecCombo_PowerVacuumAttack(_tmpObj, 1, _enpos.x >= 0f ? true : false));

		if (_tmpObj != null)
		{
			_tmpObj.transform.SetParent(null);
			Destroy(_tmpObj);
			_tmpObj = null;
			_tmpTrans = null;
		}

		_mysts.chrBall.SetCharaDispON();

		//(次第)自分の元の位置に戻る
		_stpos = _mysts.nowpos;
		_endpos = _mystpos;
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			_mysts.setNowPos(Fade.Lerp(_stpos, _endpos, _t, Easing.Linear));
		}, 0.2f, false));

		_EndCombo_PowerVacuum();
	}

	/// <summary>
	/// Resets the same battle state as the motor kick cleanup, without resetting the z rotation,
	/// and then marks the character ready.
	/// </summary>
	void _EndCombo_PowerVacuum()
	{
		SeqBattle.ClrComboAtack(G_ObjIndex);

		SeqBattle.SetCharaPat(G_ObjIndex, DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
		SeqBattle.ClrComboUse(G_ObjIndex);

		//コンボ攻撃モーション終わったので、モンスターボールアイドリング再生開始
		ChgChrIdleON();

		//無敵解除(モータードライバー無敵を解除)
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);
		SetConf(CONF_STS.CONF_READY, false);
	}

	/// <summary>
	/// Activates the effect and plays its animation for the given side. The hit check fires 0.32
	/// seconds in (0.18 plus 0.14), with the vacuum sound between them. The coroutine then waits
	/// until the animation flag clears.
	/// </summary>
	IEnumerator _ExecCombo_PowerVacuumAttack(GameObject _syringeObj, int _attack_num, bool _attack_side)
	{
		_syringeObj.SetActive(true);

		Syringe _syringe_attack = _syringeObj.GetComponent<Syringe>();
		_syringe_attack.AnimationPlay(_attack_side, 1);

		yield return this.WaitForFixedSeconds(0.18f);

		//掃除機ブオーンっていう音出すのよ
		SoundManagerUI.Instance.PlaySE(SeId.SE_25, 1.0f);

		yield return this.WaitForFixedSeconds(0.14f);
		SeqBattle.Instance._PowerVacuumHitCheck(G_ObjIndex, G_TargetID);

		while (_syringe_attack.G_animeExecF)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield break;
	}

	//******************************************************************

	//******************************************************************
	//固有コンボ：全開走法
	//******************************************************************
	public void SetCombo_FullThrottle()
	{
		// A new execution data object is created for each use, so runs share no state.
		FullThrottleExecutionData execData = new FullThrottleExecutionData();
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
		StartCoroutine(_StartCombo_FullThrottle(execData));
	}

	IEnumerator _StartCombo_FullThrottle(FullThrottleExecutionData execData)
	{
		// 1フレーム待機して初期化タイミングを調整
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 準備フェーズ
		_FullThrottle_Preparation(execData);

		// メイン攻撃アニメーション
		yield return StartCoroutine(_FullThrottle_Animation(execData));

		// 終了処理
		_FullThrottle_Finish(execData);
	}

	void _FullThrottle_Preparation(FullThrottleExecutionData execData)
	{
		// 実行データの初期化
		execData.Initialize(G_ObjIndex);

		// 必要に応じて何らかの設定を行う
		G_MoveWait = 0f;
		G_AtkComCnt = 0;
		G_AtkComFrame = 0f;
		G_AtkComIndex = 1;
	}

	/// <summary>
	/// Shows the skill effect and yields its animation. Each position the animation reports at the
	/// 0.03 step is passed to SeqBattle for a hit check.
	/// </summary>
	IEnumerator _FullThrottle_Animation(FullThrottleExecutionData execData)
	{
		// エフェクトを表示
		execData.skillEffect.obj.SetActive(true);
		yield return execData.skillEffect.script.PlayAnimation(0.03f, (pos) =>
		{
			SeqBattle.Instance._FullThrottle_CheckHit(execData.myStatus, pos);
		});
	}

	/// <summary>
	/// キャラに電撃にあったかのようなエフェクトを一定時間付与する
	/// </summary>
	/// <param name="duration">Duration.</param>
	public IEnumerator _FullThrottle_ElectricEffect(float duration)
	{
		// When CheckBatStatusCnt reports ELECTRIC, nothing is applied, waited for or cleared.
		if(!chrStatus.CheckBatStatusCnt(CHR_STS_ICON_EFECT_TYPE.ELECTRIC))
		{
			SetBatStatusEffect(CHR_STS_ICON_EFECT_TYPE.ELECTRIC, 0, 0, false);
			yield return this.WaitForFixedSeconds(duration);
			ClrBatStatusEffect(CHR_STS_ICON_EFECT_TYPE.ELECTRIC);
		}
	}

	/// <summary>
	/// Mirrors the motor kick finish: the counter is zeroed, cleanup runs, and CONF_READY is set
	/// last.
	/// </summary>
	void _FullThrottle_Finish(FullThrottleExecutionData execData)
	{
		G_AtkComFrame = 0f;

		// クリーンアップ処理
		_FullThrottle_CleanUp(execData);

		// 状態をリセット
		SetConf(CONF_STS.CONF_READY, false);
	}

	/// <summary>
	/// Clears battle state first, then releases the execution data.
	/// </summary>
	void _FullThrottle_CleanUp(FullThrottleExecutionData execData)
	{
		// 自分自身に関するクリーンアップ
		_FullThrottle_CleanUpSelf();
		// 実行データのクリーンアップ
		execData.CleanExecutionData();
	}

	// コライダーがONになった際にFixedUpdateで、攻撃が起こらないようにクリーンナップです
	void _FullThrottle_CleanUpSelf()
	{
		// コンボ終了時の処理（開始時の逆操作）
		SeqBattle.ClrComboAtack(G_ObjIndex);

		// 攻撃パターンを待機に戻す
		SeqBattle.SetCharaPat(G_ObjIndex, DISPPAT.WAIT);

		// 向きと移動速度をリセット
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);

		// キャラクターの回転を初期状態に戻す
		SetOffsetRotZ(0f);

		// キャラクター状態フラグを解除
		SeqBattle.ClrComboUse(G_ObjIndex);

		// モンスターボールアイドリング再生開始
		ChgChrIdleON();

		// 無敵解除(モータードライバー無敵を解除)
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);
	}

	//******************************************************************

	//******************************************************************
	//固有コンボ：デッドクロス
	//******************************************************************
	public void SetCombo_DeathCross()
	{
		// The info object is built from this ball's index. HIGHPRI is set right away, and the jump
		// sets it again.
		DeathCrossInfo execInfo = new DeathCrossInfo(G_ObjIndex);

		//攻撃前のウェイト
		G_MoveWait = 0f;

		SeqBattle.SetCharaStatus(execInfo.myChrId, ChrStatus.CHR_USESTS_HIGHPRI);
		StartCoroutine(StartComboDeathCross(execInfo));
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	/// <summary>
	/// The sequence is jump, cross effect, target choice, a 0.4 second pause, dive, hit, retreat,
	/// return jump and cleanup.
	/// </summary>
	IEnumerator StartComboDeathCross(DeathCrossInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Created before the jump because DeathCrossAppearanceCross scales and shows it.
		_execInfo.crossEffectObj = new ComboSkillEffect<GameObject>(this.G_TransChara.gameObject, _execInfo.myBall, ComboSkillEffectPrefabType.Main);
		// キャラ上昇演出
		yield return StartCoroutine(DeathCrossAttackJump(_execInfo));
		// 十字エフェクト出現演出
		yield return StartCoroutine(DeathCrossAppearanceCross(_execInfo));

		// 突き刺す敵の決定
		_execInfo.targetID = SeqBattle.GetHomingAttackTarget();

		yield return this.WaitForFixedSeconds(0.4f);

		// どがーんキャラ突っ込み移動演出
		yield return StartCoroutine(DeathCrossDiveAttack(_execInfo));
		// どがーん演出が終わった時点で、攻撃をここで実行する
		SeqBattle.Instance.DeathCrossAttack_Hit(_execInfo.myChrId, _execInfo.targetID);

		// キャラ退避
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			// Recomputed every frame. The character sits 3 × sizeH back from the target, or from
			// the ring center when targetID is negative, along the angle from myPos. For example,
			// sizeH 40 gives 120.
			Vector2 targetPosition = _execInfo.targetID >= 0 ? SeqBattle.GetChrStatus(_execInfo.targetID).nowpos2 : NIKU.RING_CENTER_POS2;
			float angle = (float)NikuMath.GetPoint2Ang(_execInfo.myPos, targetPosition);
			_execInfo.myStatus.setNowPos((Vector2)((targetPosition) - NikuMath.GetAng2Vect(_execInfo.myStatus.sizeH * 3, angle)));
		}, 0.2f, false));

		yield return StartCoroutine(DeathCrossReturnJump(_execInfo));
		EndComboDeathCross(_execInfo);
	}

	/// <summary>
	/// Destroys both effects if present, resets the battle state, clears both SPABLON and HIGHPRI,
	/// and then marks the character ready.
	/// </summary>
	private void EndComboDeathCross(DeathCrossInfo _execInfo)
	{
		// 生成しているエフェクトを削除
		if (_execInfo.crossEffectObj != null)
		{
			_execInfo.crossEffectObj.Destroy();
		}
		// Uses Unity's object truth test, which is also false for an object that has been
		// destroyed.
		if (_execInfo.flashEffectObj)
		{
			Destroy(_execInfo.flashEffectObj);
			_execInfo.flashEffectObj = null;
		}

		SeqBattle.ClrComboAtack(_execInfo.myChrId);
		_execInfo.myStatus.SetCharaPat(DISPPAT.WAIT);
		SeqBattle.SetCharaDir(_execInfo.myChrId, -90);
		SeqBattle.SetCharaSpeed(_execInfo.myChrId, 0);
		SeqBattle.ClrComboUse(_execInfo.myChrId);
		//コンボ攻撃モーション終わったので、モンスターボールアイドリング再生開始
		ChgChrIdleON();
		//無敵解除(デッドクロス無敵を解除)
		SeqBattle.ClrCharaStatus(_execInfo.myChrId, ChrStatus.CHR_USESTS_SPABLON);

		//無敵解除(デッドクロス中フラグ解除)
		SeqBattle.ClrCharaStatus(_execInfo.myChrId, ChrStatus.CHR_USESTS_HIGHPRI);
		SetConf(CONF_STS.CONF_READY, false);
	}

	/// <summary>
	/// Squats, then jumps. The squat dips by up to 16 along a QuadWave over 0.2 seconds. The jump
	/// is then applied as a vertical offset over another 0.2 seconds.
	/// </summary>
	IEnumerator DeathCrossAttackJump(DeathCrossInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		SeqBattle.SetCharaStatus(_execInfo.myChrId, ChrStatus.CHR_USESTS_HIGHPRI);
		Vector3 chrPos = _execInfo.myPos;
		yield return StartCoroutine(Fade.FloatFade((_t) =>
			{
				// しゃがみ
				Vector3 squatDownPos = Vector3.up * NikuMath.LerpWave(0f, 16f, _t, NikuMath.EASINGWAVE.QuadWave);
				_execInfo.myStatus.setNowPos(chrPos - squatDownPos);
			}, 0.2f, false));
		yield return StartCoroutine(Fade.FloatFade((_t) =>
			{
				// ジャンプ
				float jumpPower = 700f;
				// Jump height is 700 + (-260 - y). For example, y = -100 gives 540 and y = -260
				// gives 700. The status position is left unchanged.
				SetOffsetPos(Vector2.up * NikuEase.Lerp(0f, jumpPower + (-260f - chrPos.y), _t, NikuEase.EASING.QuadOut));
			}, 0.2f, false));
	}

	/// <summary>
	/// Spawns the flash and switches to the attack pattern. It then scales the cross to the inverse
	/// of the character size, places it sizeH below and shows it. After 0.1 seconds the flash is
	/// hidden.
	/// </summary>
	IEnumerator DeathCrossAppearanceCross(DeathCrossInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		DeathCrossCreateFlashEffect(_execInfo);

		// 攻撃アニメに移行
		_execInfo.myStatus.SetCharaPat(DISPPAT.ATACK);

		if (_execInfo.crossEffectObj != null)
		{
			// 一応キャラのサイズに合わせて倍率調整
			float effectScale = 1f / RingCashManager.GetCharaSize(_execInfo.myChrId);
			// For example, a character size of 2 gives a scale of 0.5 on x and y.
			_execInfo.crossEffectObj.localScale = new Vector3(effectScale, effectScale, 1f);
			_execInfo.crossEffectObj.localPosition = Vector3.up * -_execInfo.myStatus.sizeH; 
			_execInfo.crossEffectObj.obj.SetActive(true);
		}
		yield return this.WaitForFixedSeconds(0.1f);

		if (_execInfo.flashEffectObj)
		{
			_execInfo.flashEffectObj.SetActive(false);
		}
	}

	/// <summary>
	/// Instantiates the flash prefab and returns if that gives null. Otherwise it parents the flash
	/// to this object with the same layer, resets its transform and places it at the current offset
	/// position, which after the jump holds the jump height.
	/// </summary>
	void DeathCrossCreateFlashEffect(DeathCrossInfo _execInfo)
	{
		if ((_execInfo.flashEffectObj = GameObject.Instantiate(ModelManager.Instance
			 .GetBattleGameObje(ModelManager.BATTLEOBJID.DHFLASH), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null)
		{
			return;
		}

		if (_execInfo.flashEffectObj != null)
		{
			NGUITools.SetLayer(_execInfo.flashEffectObj, this.gameObject.layer);
			_execInfo.flashEffectObj.transform.parent = this.transform;
			UnityEngine.Transform _tf = _execInfo.flashEffectObj.transform;
			_tf.Identify();
			_tf.localPosition = (Vector3)this.GetOffsetPos();
			_execInfo.flashEffectObj.SetActive(true);
		}

	}

}
