/*
 * Runs several combo attacks for a battle character as Unity coroutines, driven by fixed updates.
 * They include a tracking dive with an aim marker, a return jump, branching tusks, a drop kick,
 * body manipulation, twister antenna, a somersault with a spike effect, and a U-turn tusk
 * sequence. Most public SetCombo_ entry points build a per-run info or data object, set
 * CONF_GENERALCOMBOWAIT and start a coroutine. That coroutine eases position, offset or rotation
 * through NORVIRIX.Fade.FloatFade lambdas and hands hit checks to SeqBattle. Ending paths clear
 * the combo flags and pose, then set CONF_READY, or CONF_COMBORETST for the drop kick. Shared
 * fields such as G_MoveWait, the G_AtkCom counters, G_AimTransform and
 * SwingObjBulletIDTwisterAntenna carry state between the steps of one run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Beltelio;
using Niku.Models.Data;

public partial class ChrBall : UIPartsBase {

	/// <summary>
	/// Aims at the target, or at the ring center when targetID is -1, shows the aim marker, then
	/// dives for 0.1 s with SinIn easing while the visual offset eases to zero. Inside the fade the
	/// target position, angle and end point are recomputed on every step, so the dive follows a
	/// moving target. Because the lambda captures the locals edPos and targetAngle, the updated
	/// values are used from the next step onward.
	/// </summary>
	private IEnumerator DeathCrossDiveAttack(DeathCrossInfo _execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector2 targetPos = NIKU.RING_CENTER_POS2;
		if(_execInfo.targetID != -1) {
			targetPos = SeqBattle.GetChrStatus(_execInfo.targetID).nowpos2;
		}
		// The angle is measured from the drawn position, which is the stored position plus the
		// visual offset, not from the stored position alone.
		float targetAngle = (float)NikuMath.GetPoint2Ang((Vector2)_execInfo.myPos + GetOffsetPos(), targetPos);
		SetOffsetRotZ(targetAngle + 90, false);

		// 前方にターゲットを指示
		yield return StartCoroutine(DeahtCross_MoveAim(_execInfo, targetPos));

		Vector3 stPos = _execInfo.myPos;
		// The end point stops three times sizeH short of the target along the approach angle; with
		// sizeH 40 the ball halts 120 units before the target position.
		Vector3 edPos = targetPos - NikuMath.GetAng2Vect(_execInfo.myStatus.sizeH * 3.0f, targetAngle);
		Vector2 stOffsetPos = GetOffsetPos();
	
		// stPos and stOffsetPos are fixed before the fade starts, so only the end point moves
		// while the dive is under way.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			_execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.SinIn), false);
			SetPos(_execInfo.myPos);
			SetOffsetPos((Vector2)NikuEase.Lerp((Vector3)stOffsetPos, (Vector3)Vector2.zero, _t, NikuEase.EASING.SinIn));
			SetOffsetRotZ(targetAngle + 90, false);
			if(_execInfo.targetID != -1) {
				targetPos = SeqBattle.GetChrStatus(_execInfo.targetID).nowpos2;
				targetAngle = (float)NikuMath.GetPoint2Ang((Vector2)_execInfo.myPos + GetOffsetPos(), targetPos);
				edPos = targetPos - NikuMath.GetAng2Vect(_execInfo.myStatus.sizeH * 3.0f, targetAngle);
			}
		}, 0.1f, false));

		// The removal coroutine waits 0.2 s before hiding the marker, so the marker stays visible
		// just after the dive lands.
		yield return StartCoroutine(DeathCross_RemoveAim(_execInfo));
	}

	// 前方にターゲットを指示
	private IEnumerator DeahtCross_MoveAim(DeathCrossInfo _execInfo, Vector2 _targetVec) {
		// Takes an idle aim object for this character, activates it at the drawn position and
		// stores its transform in G_AimTransform, which DeathCross_RemoveAim later reads to hide
		// it.
		TargetAim tmpTargetAim = TargetAimManager.GetIdleObj(_execInfo.myChrId);
		tmpTargetAim.ManualActive();
		tmpTargetAim.transform.localPosition = _execInfo.myPos + (Vector3)GetOffsetPos();
		G_AimTransform = tmpTargetAim.transform;

		if(G_AimTransform != null) {
			Vector2 fromVec = _execInfo.myPos + (Vector3)GetOffsetPos();
			Vector2 toVec = _targetVec;

			// ResetToBeginning before PlayForward makes a reused tween restart from the new from
			// value and slide to the target in 0.1 s.
			TweenPosition tmpTween = G_AimTransform.GetComponent<TweenPosition>();
			if(tmpTween != null) {
				tmpTween.from = fromVec;
				tmpTween.to = toVec;
				tmpTween.duration = 0.1f;
				tmpTween.ResetToBeginning();
				tmpTween.PlayForward();
			}
		}

		// The 0.2 s wait is longer than the 0.1 s tween, so the marker has reached the target
		// before the caller starts the dive.
		yield return this.WaitForFixedSeconds(0.2f);
	}

	// 前方にターゲットを指示　消去
	private IEnumerator DeathCross_RemoveAim(DeathCrossInfo execInfo) {
		yield return this.WaitForFixedSeconds(0.2f);
		// The null check makes a repeated call do nothing, because the field is cleared after the
		// first one.
		if(G_AimTransform != null) {
			G_AimTransform.gameObject.SetActive(false);
			G_AimTransform = null;
		}
	}

	/// <summary>
	/// Hides the cross effect, sets the wait pose and clears rotation. It then moves linearly back
	/// to initialPos over 0.2 s while the vertical offset rises and falls in a QuadWave arc peaking
	/// at PolaNailAttackRadius.
	/// </summary>
	private IEnumerator DeathCrossReturnJump(DeathCrossInfo _execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		if(_execInfo.crossEffectObj != null) {
			_execInfo.crossEffectObj.obj.SetActive(false);
		}
		_execInfo.myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		SetOffsetRotZ(0.0f, false);

		Vector3 stPos = _execInfo.myPos;
		Vector3 edPos = _execInfo.initialPos;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			_execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear), false);
			SetOffsetPos(Vector2.up * NikuMath.LerpWave(0.0f, PolaNailAttackRadius, _t, NikuMath.EASINGWAVE.QuadWave));
		}, 0.2f, false));
	}

	//=============================================================================================================
	#region 先端突起

	// 先端突起
	public void SetCombo_BranchTusk() {
		// A fresh data object is built per run and passed down every step, so the steps share
		// state through it instead of through fields.
		var execData = new BranchTuskExecutionData();
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
		StartCoroutine(_StartCombo_BranchTusk(execData));
	}

	/// <summary>
	/// The steps run in order: one fixed-update wait, preparation, the tusk animation, then finish.
	/// Finish is the only place here that sets CONF_READY for this combo.
	/// </summary>
	private IEnumerator _StartCombo_BranchTusk(BranchTuskExecutionData execData) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_BranchTusk_Preparation(execData);
		yield return StartCoroutine(_BranchTusk_Animation(execData));
		_BranchTusk_Finish(execData);
	}

	/// <summary>
	/// Initialize must run before the animation step, because that step reads myStatus, myBall and
	/// Tusks from execData.
	/// </summary>
	private void _BranchTusk_Preparation(BranchTuskExecutionData execData) {
		execData.Initialize(G_ObjIndex);

		G_MoveWait = 0;
		G_AtkComCnt = 0;
		G_AtkComFrame = 0;
		G_AtkComIndex = 1;
	}

	private IEnumerator _BranchTusk_Animation(BranchTuskExecutionData execData) {
		// アニメーション開始

		// 敵を取得して、向きをその方向に設定
		int nearestTarget = SeqBattle.GetShootAttackTarget(execData.myStatus.nowpos);
		execData.targetPosition = NIKU.RING_CENTER_POS2;
		if(nearestTarget != -1) {
			execData.targetPosition = SeqBattle.GetChrStatus(nearestTarget).nowpos2;
		}
		execData.myBall.SetOffsetRotZ(execData.AngleToTarget, false);

		// The tusk script receives a 0.4 s duration, the maximum main and branch lengths, and two
		// callbacks that run the main and branch hit checks.
		execData.Tusks.SetActive(true);
		// Main Attack Start
		yield return execData.Tusks.script.PlayAnimation(0.4f, execData.maxMainLength, execData.maxBranchLength, () => _BranchTusk_MainCheck(execData), () => _BranchTusk_BranchCheck(execData));

		// 終了処理
		yield return this.WaitForFixedSeconds(0.2f);
		// After a 0.2 s hold the tusks are retracted with a 0.1 s reverse animation before the
		// coroutine returns.
		yield return execData.Tusks.script.PlayReverseAnimation(0.1f);
	}

	private void _BranchTusk_MainCheck(BranchTuskExecutionData execData) {
		var position = execData.myStatus.nowpos2;
		var OFFSET_DISTANCE = execData.TuskOffsetDistance;
		// The main hit check starts at the character and reaches HitRange plus TuskOffsetDistance
		// along the target direction; 70 is passed as the last argument.
		SeqBattle.Instance._BranchTusk_MainCheckHit(execData.myStatus, position, execData.DirectionToTarget, execData.HitRange + OFFSET_DISTANCE, 70f);
	}

	private void _BranchTusk_BranchCheck(BranchTuskExecutionData execData) {
		// Both branch checks start TuskOffsetDistance ahead, plus 30% of mainLength; with
		// mainLength 200 that adds 60 units. The two checks aim 45 degrees either side of the
		// target direction and use HitRange without the offset.
		var position = execData.myStatus.nowpos2 + (execData.DirectionToTarget * execData.TuskOffsetDistance);
		var rightDirection = position + (execData.DirectionToTarget * (execData.mainLength * 0.3f));
		SeqBattle.Instance._BranchTusk_BranchCheckHit(execData.myStatus, rightDirection, execData.DirectionToTarget.GetRotated(-45), execData.HitRange, 52.5f);
		SeqBattle.Instance._BranchTusk_BranchCheckHit(execData.myStatus, rightDirection, execData.DirectionToTarget.GetRotated(45), execData.HitRange, 52.5f);
	}

	/// <summary>
	/// CONF_READY is set last, after cleanup has cleared the combo flags and pose.
	/// </summary>
	private void _BranchTusk_Finish(BranchTuskExecutionData execData) {
		G_AtkComFrame = 0;

		_BranchTusk_CleanUp(execData);
		SetConf(CONF_STS.CONF_READY, false);
	}

	private void _BranchTusk_CleanUp(BranchTuskExecutionData execData) {
		_BranchTusk_CleanUpSelf();
		execData.CleanExecutionData();
	}

	/// <summary>
	/// Clears combo-attack and combo-use flags and sets the wait pose, facing -90, zero speed and
	/// zero offset rotation. It then turns idle back on and clears the SPABLON status.
	/// </summary>
	private void _BranchTusk_CleanUpSelf() {
		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);	//正面（１時方向）
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0f);
		SetOffsetRotZ(0f);
		SeqBattle.ClrComboUse(G_ObjIndex);
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);
	}

	#endregion
	//=============================================================================================================
	#region テイクウドロップキック2

	// テイクウドロップキック2
	public void SetCombo_TeikuuDropKick2() {
		// StartComboTeikuuDropKick2 runs before the coroutine starts, so direction and speed are
		// already set when it begins.
		var execInfo = new TeikuuDropKick2Info(G_ObjIndex);
		
		StartComboTeikuuDropKick2(execInfo);
		StartCoroutine(ComboTeikuuDropKick2Main(execInfo));
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}
	
	/// <summary>
	/// After the AURA_BASE_TIME charge, TeikuuDropKick2_Movement_Inner is called once per fixed
	/// update until it returns false. The coroutine then clears the combo-attack flag, waits 0.3 s
	/// and ends.
	/// </summary>
	private IEnumerator ComboTeikuuDropKick2Main(TeikuuDropKick2Info execInfo) {
		//キック方向を保存して、溜め状態に。
		yield return this.WaitForFixedSeconds(AURA_BASE_TIME);

		// ターゲットが消失するまで動き続ける
		//  or 終了地点に到着するまで
		while(SeqBattle.Instance.TeikuuDropKick2_Movement_Inner(execInfo)) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		//コンボに使用中フラグを解除
		SeqBattle.ClrComboAtack(execInfo.myChrId);

		//離れる時のリターンモーションが少し見えるための時間
		yield return this.WaitForFixedSeconds(0.3f);
		
		//戻り用のステータス設定
		EndComboTeikuuDropKick2(execInfo);
	}
	
	//コンボスキル発動時処理
	private void StartComboTeikuuDropKick2(TeikuuDropKick2Info execInfo) {

		G_MoveWait = 0;
		
		// ターゲットには一定量近づいたら切り替えていくのでここでては設定しない			
		// 追尾すると行き過ぎことがあるので、開始時に方向を固定する
		var tmpTargetID = SeqBattle.Instance.RingStatus.G_PhaseID;
		// The movement direction is copied once from the character whose id is
		// RingStatus.G_PhaseID, and speed is set to 1500; neither is updated during the kick.
		execInfo.myStatus.setMoveDir(SeqBattle.GetChrStatus(tmpTargetID).getMoveDir());
		execInfo.myStatus.setMoveSpd(1500);
	}
		
	//テイクウドロップキック２　終了
	private void EndComboTeikuuDropKick2(TeikuuDropKick2Info execInfo) {
		//回転情報消去
		execInfo.myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		// Resets the move direction to 90, facing to -90 and speed to zero, then stores initialPos
		// as G_StartPOS.
		execInfo.myStatus.setMoveDir(90);
		SetOffsetRotZ(0.0f, false);
		
		//向きを正面に戻す
		SeqBattle.SetCharaDir(execInfo.myChrId, -90);	//正面（１時方向）
		SeqBattle.SetCharaSpeed(execInfo.myChrId, 0f);

		//移動位置（スタート地点に戻ってくる）の座標を再設定
		G_StartPOS = execInfo.initialPos;
		// CONF_COMBORETST is set here instead of the CONF_READY used by the other combos in this
		// class, so the character goes on to a return state.
		SetConf(CONF_STS.CONF_COMBORETST, false);
	}

	#endregion
	//=============================================================================================================
	#region ボディマニピュレーション

	//ボディマニピュレーション
	public void SetCombo_BodyManipulation() {
		// Built like the branch tusk combo: a fresh data object, CONF_GENERALCOMBOWAIT, then the
		// coroutine.
		var execData = new BodyManipulationExecutionData();
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
		StartCoroutine(_StartCombo_BodyManipulation(execData));
	}

	/// <summary>
	/// The steps run in order: one fixed-update wait, preparation, an AURA_BASE_TIME wait followed
	/// by BackFireStop, the effect animation, then finish.
	/// </summary>
	private IEnumerator _StartCombo_BodyManipulation(BodyManipulationExecutionData execData) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_BodyManipulation_Preparation(execData);
		yield return StartCoroutine(_BodyManipulation_BackfireStop(execData.myBall));
		yield return StartCoroutine(_BodyManipulation_Animation(execData));
		_BodyManipulation_Finish(execData);
	}

	private void _BodyManipulation_Preparation(BodyManipulationExecutionData execData) {
		execData.Initialize(G_ObjIndex);

		G_MoveWait = 0;
		G_AtkComCnt = 0;
		G_AtkComFrame = 0;
		G_AtkComIndex = 1;
	}

	private IEnumerator _BodyManipulation_BackfireStop(ChrBall myBall) {
		yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
		myBall.BackFireStop();
	}

	/// <summary>
	/// The character is switched to head-only display while the effect plays. Each radius the
	/// effect script reports through the callback is passed to _BodyManipulation_ApplyHit, and 1.0
	/// is passed as the second argument.
	/// </summary>
	private IEnumerator _BodyManipulation_Animation(BodyManipulationExecutionData execData) {
		execData.myBall.SetCharaDispHeadOnly();
		execData.effect.SetActive(true);
		yield return execData.effect.script.Play(radius => {
			SeqBattle.Instance._BodyManipulation_ApplyHit(execData.myStatus, radius);
		}, 1.0f);
	}

	private void _BodyManipulation_Finish(BodyManipulationExecutionData execData) {
		G_AtkComFrame = 0;

		// Body display is restored first, because the animation step switched the character to
		// head-only.
		execData.myBall.SetBodyDispON();
		_BodyManipulation_CleanUp(execData);
		SetConf(CONF_STS.CONF_READY, false);
	}

	private void _BodyManipulation_CleanUp(BodyManipulationExecutionData execData) {
		_BodyManipulation_CleanUpSelf();
		execData.CleanExecutionData();
	}

	private void _BodyManipulation_CleanUpSelf() {
		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);	//正面（１時方向）
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0f);
		SetOffsetRotZ(0f);
		SeqBattle.ClrComboUse(G_ObjIndex);
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);
	}

	#endregion
	//=============================================================================================================
	#region ツイスターアンテナ

	// ツイスターアンテナ
	public void SetCombo_TwisterAntenna() {
		// This combo does not use an info object; its state lives in fields such as G_AtcComLevel,
		// G_MoveWait and SwingObjBulletIDTwisterAntenna.
		ChgChrIdleOFF();

		bool isBreak = SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn;
		// The level is clamped to 1..4, so a value of 6 becomes 4 and 0 becomes 1; the hit size
		// lookup later uses G_AtcComLevel - 1, an index of 0..3.
		G_AtcComLevel = Mathf.Clamp(RingCashManager.GetCharaComboValueB(G_ObjIndex, isBreak), 1, 4);

		BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
		// G_MoveWait first serves as the charge countdown that _StartCombo_TwisterAntenna runs
		// down.
		G_MoveWait = AURA_BASE_TIME;

		StartCoroutine(_StartCombo_TwisterAntenna());
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	private IEnumerator _StartCombo_TwisterAntenna() {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The countdown subtracts Time.deltaTime once per fixed update until it reaches zero or
		// below.
		while(G_MoveWait > 0) {
			G_MoveWait -= Time.deltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// G_MoveWait is then reused as a retry count for the bullet search, starting from
		// PolaNailAttackRadius and dropping by 1 per failed attempt.
		G_MoveWait = PolaNailAttackRadius;

		Vector3 _tmpVec3 = SCALE_SP_SKILL;
		
		// The scale factor is the character size divided by 0.56, so size 0.56 gives 1 and size
		// 0.84 gives 1.5. The x component is applied to both x and y, while z is kept.
		float tmpsca = RingCashManager.GetCharaSize(G_ObjIndex) / 0.56f;
		_tmpVec3 = new Vector3(_tmpVec3.x*tmpsca, _tmpVec3.x*tmpsca, _tmpVec3.z);
		//バレットを取得
		SwingObjBulletIDTwisterAntenna = -1;
		while(true) {
			int _id = -1;
			// The found id is stored in both _id and the field; -1 means no free COMBOSHARE bullet
			// exists for this character yet.
			if((_id = SwingObjBulletIDTwisterAntenna = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_ObjIndex)) != -1) {
				//バレットのスケールを決める
				//（バレット大きさがキャラ依存）
				BulletManager.SetBulletScale(SwingObjBulletIDTwisterAntenna, _tmpVec3);
				break;
			}
			G_MoveWait--;
			//否ムリの場合ログ出力後此の処理から抜ける
			if(G_MoveWait <= 0) {
				// When retries run out, an error is logged and the end routine restores flags and
				// sets CONF_READY, so the character does not stay in combo wait.
				Debug.LogError("対応プレハブがみつからない");
				_EndCombo_TwisterAntenna();
				yield break;
			}
			
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		
		//プレハブのセット
		GameObject _BulletObj = _getComboPrefab(false);
		if(_BulletObj == null) {
			_EndCombo_TwisterAntenna();
			yield break;
		}
		BulletManager.SetComboGameObject(SwingObjBulletIDTwisterAntenna, _BulletObj);
		
		//バレットの移動セット
		Vector3 _myPos = SeqBattle.GetCharaPosi(G_ObjIndex);
		//ランダムでオノマトペの水１を出す
		float _randF_1 = (float)NikuMath.GetRandFloat(-80, DH_SPD_BULLET2NDDOWN);
		float _onoX = _myPos.x + _randF_1;
		float _randF_2 = (float)NikuMath.GetRandFloat(-80, DH_SPD_BULLET2NDDOWN);
		float _onoY = _myPos.y + _randF_2;
		HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_07, _onoX, _onoY, 0.55f, 0, 0, 1, 1, HitEffect.HIT_REGIST_MODE.COMMON);
		Vector2 _myPos2 = new Vector2(_myPos.x, _myPos.y);
		BulletManager.SetBulletPos(SwingObjBulletIDTwisterAntenna, _myPos2);

		yield return StartCoroutine(_TwisterAntennaObjHitAnimation(SwingObjBulletIDTwisterAntenna));

		_EndCombo_TwisterAntenna();
	}

	// ツイスターアンテナ専用バレット定義
	private IEnumerator _TwisterAntennaObjHitAnimation(int _BulletId) {
		yield return YieldInstructionCache.WaitForFixedUpdate; // 1F待ちする、Transの情報が最初の1Fは古いままなので
		BulletManager.Instance.SetBulletActive(_BulletId);
		
		// 画面を揺らす
		SetCharaVibe(0.3f);

		// アニメーションを開始
		Combo_9101 AntenaObjAnim = BulletManager.GetBulletObj(SwingObjBulletIDTwisterAntenna).GetComponentInChildren<Combo_9101>();
		if(AntenaObjAnim != null) {
			AntenaObjAnim.AnimStart();
		}
		
		float tmpsca = RingCashManager.GetCharaSize(G_ObjIndex) / 0.56f;
		
		//ダメージ計算
		float _loop_time = 0.3f;
		float _anim_time = 1.2f;
		int _swingcnt = 3;
		while(_anim_time > 0) { // ツイスターアンテナ発動中
			// Hit Check for hit effect
			if(_swingcnt > 0) {
				if(_loop_time <= 0) {
					// The hit size comes from combo data for this level. When the scale factor
					// exceeds 1 it is scaled up and then cut to 90%; for example 100 at a factor
					// of 1.5 becomes 150 and then 135.
					int _hitlen = (int)SeqBattle.Instance.GetComboHitSize(ComboData.Type.TwisterAntenna, G_AtcComLevel - 1);
					if(tmpsca > 1) {
						int _hitInt = (int)NikuMath.MulIntFloat(_hitlen, tmpsca);
						// 外見がサイズアップしているが、当り判定までさいずあっぷさせるとい不公平なため少し削る
						_hitlen = (int)NikuMath.MulIntFloat(_hitInt, 0.9f);
					}
					// The sound plays only when the hit check reports true.
					if(SeqBattle.Instance._TwisterAntennaHitCheck(G_ObjIndex, _hitlen)) {
						SoundManagerUI.Instance.PlaySE(SeId.SE_27);
					}
					_swingcnt--;
					_loop_time = 0.3f;
				} else {
					_loop_time -= Time.fixedDeltaTime;
				}
			}

			_anim_time -= Time.fixedDeltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// After the timed loop, the coroutine keeps waiting until the antenna animation stops
		// playing, and only then stops the bullet and screen shake.
		while(AntenaObjAnim != null && AntenaObjAnim.isPlaying) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		BulletManager.StopBullet(_BulletId);
		ClrCharaVibe();
	}

	// ツイスターアンテナ専用攻撃後再計算
	private void _EndCombo_TwisterAntenna() {
		// This routine is both the normal end and the early-exit path. It restores body display,
		// pose, facing, speed and flags, then sets CONF_READY.
		SeqBattle.ClrComboAtack(G_ObjIndex);
		SetBodyDispON();
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);	//正面（１時方向）
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0f);
		SeqBattle.ClrComboUse(G_ObjIndex);
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);

		SetConf(CONF_STS.CONF_READY, false);
	}

	#endregion
	//=============================================================================================================
	#region MangaSommersault

	public void SetCombo_GanretsuSommersault() {
		// HIGHPRI is set here and cleared in EndComboGanretsuSommersault, which every exit path of
		// the coroutine reaches.
		var execInfo = new GanretsuSommersoultInfo(G_ObjIndex);
		G_MoveWait = 0;
		SeqBattle.SetCharaStatus(execInfo.myChrId, ChrStatus.CHR_USESTS_HIGHPRI);
		ChgChrIdleOFF();
		StartCoroutine(StartComboGanretsuSommersault(execInfo));
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	/// <summary>
	/// The effect is created first, so every end path has something to destroy. The target is
	/// looked up twice: with none at the start the coroutine waits 0.4 s and ends; if the target is
	/// gone after the effect appears, it waits 0.5 s, shrinks the effect and ends.
	/// </summary>
	private IEnumerator StartComboGanretsuSommersault(GanretsuSommersoultInfo _execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_execInfo.kenzanEffectObj = new ComboSkillEffect<GameObject>(G_TransChara.gameObject, this, ComboSkillEffectPrefabType.Main); // 剣山はメインで表示
		_execInfo.targetId = SeqBattle.GetHomingAttackTarget();
		if(_execInfo.targetId == -1) {
			yield return this.WaitForFixedSeconds(0.4f);
			EndComboGanretsuSommersault(_execInfo);
			yield break;
		}
		yield return StartCoroutine(GanretsuSommersaultDispEffect(_execInfo));
		yield return this.WaitForFixedSeconds(0.3f);
		_execInfo.targetId = SeqBattle.GetHomingAttackTarget();
		if(_execInfo.targetId == -1) {
			yield return this.WaitForFixedSeconds(0.5f);
			yield return StartCoroutine(GanretsuSommersaultFinishKenzanEffect(_execInfo));
			EndComboGanretsuSommersault(_execInfo);
			yield break;
		}
		yield return StartCoroutine(GanretsuSommersaultMove(_execInfo));
		yield return StartCoroutine(GanretsuSommersaultAttack(_execInfo));
		yield return StartCoroutine(GanretsuSommersaultReturnMove(_execInfo));

		EndComboGanretsuSommersault(_execInfo);
	}

	/// <summary>
	/// Destroys the spike effect if present, clears the combo flags together with the HIGHPRI and
	/// SPABLON statuses, restores pose, facing and speed, and sets CONF_READY.
	/// </summary>
	private void EndComboGanretsuSommersault(GanretsuSommersoultInfo _execInfo) {
		if(_execInfo.kenzanEffectObj != null) {
			_execInfo.kenzanEffectObj.Destroy();
		}
		SeqBattle.ClrComboAtack(_execInfo.myChrId);
		_execInfo.myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(_execInfo.myChrId, -90);	//正面（１時方向）
		SeqBattle.SetCharaSpeed(_execInfo.myChrId, 0f);
		SeqBattle.ClrComboUse(_execInfo.myChrId);
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(_execInfo.myChrId, ChrStatus.CHR_USESTS_HIGHPRI);
		SeqBattle.ClrCharaStatus(_execInfo.myChrId, ChrStatus.CHR_USESTS_SPABLON);
		SetConf(CONF_STS.CONF_READY, false);
	}

	private IEnumerator GanretsuSommersaultDispEffect(GanretsuSommersoultInfo _execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		if(_execInfo.kenzanEffectObj == null) {
			yield break;
		}
		// The scale starts at Vector3.forward, which is zero on x and y, and grows to one in 0.1
		// s. The effect sits sizeH/4 toward the enemy side, 10 units for sizeH 40, and is turned
		// 180 degrees when the enemy is on the left.
		_execInfo.kenzanEffectObj.localScale = Vector3.forward;
		_execInfo.kenzanEffectObj.localPosition = _execInfo.IsEnemyOnRight ? Vector3.right * (_execInfo.myStatus.sizeH / 4.0f) : Vector3.left * (_execInfo.myStatus.sizeH / 4.0f);
		_execInfo.kenzanEffectObj.localRotation = _execInfo.IsEnemyOnRight ?
				 Quaternion.Euler(Vector3.zero) :
				 Quaternion.Euler(Vector3.forward * 180.0f);
		_execInfo.kenzanEffectObj.SetActive(true);

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			_execInfo.kenzanEffectObj.localScale = NikuEase.Lerp(Vector3.forward, Vector3.one, _t, NikuEase.EASING.Linear);
		}, 0.1f, false));
		// The side is recorded only after the grow finishes, and the attack reads this recorded
		// side rather than IsEnemyOnRight.
		_execInfo.IsKenzanOnRight = _execInfo.IsEnemyOnRight;
	}

	private IEnumerator GanretsuSommersaultMove(GanretsuSommersoultInfo _execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 stPos = _execInfo.myPos;
		// Moves linearly to the spot beside the target over 0.2 s, then pauses 0.5 s.
		Vector3 edPos = _execInfo.MyPositionBesideTarget;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			_execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear), false);
			SetPos(_execInfo.myPos);
		}, 0.2f, false));

		yield return this.WaitForFixedSeconds(0.5f);
	}

	private IEnumerator GanretsuSommersaultAttack(GanretsuSommersoultInfo _execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The spin direction follows the recorded side of the spike effect. Over 0.5 s the
		// rotation eases out to SPREAD_BULLET_ANGLE while the offset arcs up to 2.5 times sizeH
		// and back.
		float rotEdAngle = _execInfo.IsKenzanOnRight ? SPREAD_BULLET_ANGLE : -SPREAD_BULLET_ANGLE;
		Coroutine cr = StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			SetOffsetRotZ(NikuEase.Lerp(0.0f, rotEdAngle, _t, NikuEase.EASING.CircuOut), false);
			SetOffsetPos(Vector2.up * NikuMath.LerpWave(0.0f, _execInfo.myStatus.sizeH * 2.5f, _t, NikuMath.EASINGWAVE.QuadWave));
		}, 0.5f, false));
		// The hit is applied right after the fade starts, not when it ends; the stored coroutine
		// is awaited afterwards.
		SeqBattle.Instance.GanretsuSommersaultAttack_Hit(_execInfo.myChrId, _execInfo.targetId);
		yield return cr;
		yield return this.WaitForFixedSeconds(0.2f);
		// After a 0.2 s pause the spike effect shrinks away before the return move.
		yield return StartCoroutine(GanretsuSommersaultFinishKenzanEffect(_execInfo));
	}

	private IEnumerator GanretsuSommersaultFinishKenzanEffect(GanretsuSommersoultInfo _execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The shrink is skipped when no effect object exists, but the one-frame wait still
		// happens.
		if(_execInfo.kenzanEffectObj != null) {
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
				_execInfo.kenzanEffectObj.localScale = NikuEase.Lerp(Vector3.one, Vector3.forward, _t, NikuEase.EASING.Linear);
			}, 0.1f, false));
		}
	}

	/// <summary>
	/// Moves linearly back to initialPos over 0.2 s.
	/// </summary>
	private IEnumerator GanretsuSommersaultReturnMove(GanretsuSommersoultInfo _execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 stPos = _execInfo.myPos;
		Vector3 edPos = _execInfo.initialPos;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			_execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear), false);
			SetPos(_execInfo.myPos);
		}, 0.2f, false));
	}

	#endregion
	//=============================================================================================================
	#region U ターンビッグ・タスク

	//ユーターンビッグ・タスク
	public void SetCombo_BigTuskUTurn() {
		// Preparation runs synchronously before the coroutine, so the prefab is instantiated and
		// HIGHPRI is set before any waiting.
		var execInfo = new BigTuskUTurnInfo();
		_BigTuskUTurn_Preparation(execInfo);
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
		StartCoroutine(_StartCombo_BigTuskUTurn(execInfo));
	}

	//ユーターンビッグ・タスク
	private IEnumerator _StartCombo_BigTuskUTurn(BigTuskUTurnInfo execInfo) {
		//溜め状態に。
		yield return this.WaitForFixedSeconds(AURA_BASE_TIME);

		int tmpTargetId = SeqBattle.GetHomingAttackTarget();
		execInfo.TargetId = tmpTargetId;
		if(tmpTargetId == -1) {
			yield return this.WaitForFixedSeconds(0.7f);
			_BigTuskUTurn_Finish(execInfo);
			yield break;
		}

		// 前進
		yield return StartCoroutine(_BigTuskUTurn_MoveAim(execInfo));
		// 近くのロープに移動し、ロープに引っかかる。
		yield return StartCoroutine(_BigTuskUTurn_ToRope(execInfo));
		// ロープを掴んて引っ張る
		// ロープから離れて攻撃開始
		// 回転しながらもう一つのロープへ向かう
		// ロープ掴んで引っ張る
		//もし次のロープが存在しない場合ですが、現地点から帰還するので大丈夫。
		yield return StartCoroutine(_BigTuskUTurn_AttackWait(execInfo));
		yield return StartCoroutine(_BigTuskUTurn_TurnAttack(execInfo));

		// 反対側のロープへ
		if(execInfo.ropePosStartKind == BigTuskUTurnInfo.RopePosStartKind.Left) {
			execInfo.ropePosStartKind = BigTuskUTurnInfo.RopePosStartKind.Right;
		} else {
			execInfo.ropePosStartKind = BigTuskUTurnInfo.RopePosStartKind.Left;
		}

		yield return StartCoroutine(_BigTuskUTurn_AttackWait(execInfo));
		yield return StartCoroutine(_BigTuskUTurn_TurnAttack(execInfo));

		yield return StartCoroutine(_BigTuskUTurn_Return(execInfo));

		_BigTuskUTurn_Finish(execInfo);
	}

    /// <summary>
    /// Initialize must run before the prefab step, which reads myBall and myStatus from execInfo.
    /// </summary>
    private void _BigTuskUTurn_Preparation(BigTuskUTurnInfo execInfo) {
        execInfo.Initialize(G_ObjIndex);
        BigTuskUTurn_PreparePrefabObject(execInfo);
        
        G_MoveWait = 0f;
        G_AtkComCnt = 0;
        G_AtkComFrame = 0;
        G_AtkComIndex = 1;
        SeqBattle.SetCharaStatus(execInfo.myChrId, ChrStatus.CHR_USESTS_HIGHPRI);
    }

    /// <summary>
    /// Sets isPreparationOk to false when the prefab or its instance is null. Otherwise the
    /// instance takes the ball's layer, is parented to G_TransChrBase, gets a 90 degree Z rotation
    /// and stays inactive.
    /// </summary>
    private void BigTuskUTurn_PreparePrefabObject(BigTuskUTurnInfo execInfo) {
        var comboObject = execInfo.myBall._getComboPrefab(false); // ユニークコンボ 浴衣以外版
        if(comboObject == null) {
            execInfo.isPreparationOk = false;
            return;
        }
        execInfo.skillObject = GameObject.Instantiate(comboObject);
        if(execInfo.skillObject == null) {
            execInfo.isPreparationOk = false;
            return;
        }
        NGUITools.SetLayer(execInfo.skillObject, execInfo.myBall.gameObject.layer);
        execInfo.skillObject.transform.parent = execInfo.myStatus.chrBall.G_TransChrBase;
        execInfo.skillObject.transform.Identify();
        execInfo.skillObject.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 90.0f);
        execInfo.skillObject.SetActive(false);
    }
	#endregion
}
