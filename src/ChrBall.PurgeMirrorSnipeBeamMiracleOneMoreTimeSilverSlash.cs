/*
 * Runs several combo attacks for this character as coroutines. Each public SetCombo_ entry builds
 * a fresh per-run data object, sets the config to general combo wait, and starts a coroutine. That
 * coroutine moves through preparation, eased animation steps driven by Fade.FloatFade and
 * NikuEase, and damage calls into SeqBattle. A cleanup step then clears the combo flags, sets the
 * wait pattern, direction -90 and speed 0, turns idle back on, and sets the config to ready. The
 * per-run objects hold the effects and hit lists, so each run tears down only what it created,
 * while G_MoveWait and the G_AtkCom fields are shared on the component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;

public partial class ChrBall : UIPartsBase {
	// [ｺﾝﾎﾞ_螺旋ドライバー]
	// 螺旋ドライバーコンボアニメーション
	private IEnumerator _TornadoScrewdriver_Animation(TornadoScrewdriverExecutionData execData)
	{
		// Hides the ball body and shows the screwdriver. Both are reversed after the shockwave, so
		// the final settle step shows the normal ball again.
		execData.myBall.SetBodyDispOFF();			//	靴を非表示に
		execData.Screwdriver.SetActive(true);		//	ドライバを表示.
		// The backfire stop must finish before the G_MoveWait countdown starts.
		yield return StartCoroutine(_TornadoScrewdriver_BackfireStop(execData.myBall));

		// Subtracts Time.deltaTime from G_MoveWait on each fixed-update step. A value of 0 or less
		// skips the loop entirely.
		while (this.G_MoveWait > 0)
		{
			this.G_MoveWait -= Time.deltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		
		// The center is captured once, because the fades below keep moving myStatus. The spiral
		// therefore stays anchored to where the ball started.
		Vector2 centerPos = execData.myStatus.nowpos2;
		// Subtracts sizeH so the ball's edge stays inside Radius. For example, Radius 300 and
		// sizeH 50 give maxRadius 250.
		float maxRadius = execData.Radius - execData.myStatus.sizeH;

		//	一つ目のライン描画.
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			// 半径と角度の算出.
			float nowRadius = NikuEase.Lerp(0.0f, maxRadius, _t, NikuEase.EASING.ExpoOut);
			// Over 1 s the radius grows ExpoOut from 0 while the angle sweeps linearly to
			// SPREAD_BULLET_ANGLE. The position is Vector2.left rotated by that angle and scaled
			// by the radius, so at t=0 the ball sits exactly on centerPos.
			float nowAngle = NikuEase.Lerp(0.0f, SPREAD_BULLET_ANGLE, _t, NikuEase.EASING.Linear);
			
			// 位置・回転の設定.
			Vector2 nowPos = centerPos + (Vector2.left.GetRotated(nowAngle) * nowRadius);
			// Status position, drawn position and rotation are all set before the hit check, so
			// hits are tested at the point just drawn.
			execData.myStatus.setNowPos(nowPos);
			execData.myBall.SetPos(nowPos);
			execData.myBall.SetOffsetRotZ(nowAngle);

			SeqBattle.Instance._TornadoScrewdriver_CheckHit(execData.myStatus, nowPos);
		}, 1.0f));

		//	二つ目のライン描画.
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			// 半径と角度の算出.
			float nowRadius = NikuEase.Lerp(maxRadius, 0.0f, _t, NikuEase.EASING.ExpoIn);
			// The second pass shrinks the radius ExpoIn from maxRadius back to 0 over 0.5 s, so it
			// ends on centerPos. Its angle restarts at 0 and sweeps toward NKB_ROT_JUMP.
			float nowAngle = NikuEase.Lerp(0.0f, NKB_ROT_JUMP, _t, NikuEase.EASING.Linear);

			// 位置・回転の設定.
			Vector2 nowPos = centerPos + (Vector2.left.GetRotated(nowAngle) * nowRadius);
			execData.myStatus.setNowPos(nowPos);
			execData.myBall.SetPos(nowPos);
			execData.myBall.SetOffsetRotZ(nowAngle);

			SeqBattle.Instance._TornadoScrewdriver_CheckHit(execData.myStatus, nowPos);
		}, 0.5f));

		//	自身を上にずらしながらドライバ回転開始.
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			// Only the display offset rises here, shaped by LerpWave between 0 and 400. The status
			// position stays at the center, which is where the shockwave fires next.
			float nowVertical = NikuEase.LerpWave(0.0f, 400.0f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1.0f);
			execData.myBall.SetOffsetPos(Vector2.up * nowVertical);

			// While rising, the screwdriver turns linearly from 180 toward SPREAD_BULLET_ANGLE
			// over 0.5 s.
			float nowAngle = NikuEase.Lerp(180.0f, SPREAD_BULLET_ANGLE, _t, NikuEase.EASING.Linear);
			execData.myBall.SetOffsetRotZ(nowAngle);
		}, 0.5f));

		//	衝撃波発射.
		SeqBattle.Instance.ShowCommonShockWaveEffect(null, execData.myStatus.nowpos, execData.Radius, null, true);
		// The shockwave visual uses nowpos and the damage area uses nowpos2, both with Radius.
		// This happens once, between the rise and the nail step.
		SeqBattle.Instance.ComboDamageAreaWithAddStatus(execData.myChrId, execData.myStatus.nowpos2, execData.Radius, true, SeId.SE_29);

		//	中心にくっついて終了.
		//	釘が飛び出る.
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			// Over 0.2 s the offset climbs to PolaNailAttackRadius with QuadOut while the rotation
			// goes from 0 to 180.
			float nowVertical = NikuEase.Lerp(0.0f, PolaNailAttackRadius, _t, NikuEase.EASING.QuadOut);
			execData.myBall.SetOffsetPos(Vector2.up * nowVertical);

			float nowAngle = NikuEase.Lerp(0.0f, 180.0f, _t, NikuEase.EASING.Linear);
			execData.myBall.SetOffsetRotZ(nowAngle);
		}, 0.2f));

		//	ボールを元どおりにしておく.
		execData.myBall.SetBodyDispON();
		// The screwdriver is hidden and the rotation cleared before the last drop, so only the
		// plain ball is seen settling.
		execData.Screwdriver.SetActive(false);
		execData.myBall.SetOffsetRotZ(0.0f);

		//	くっつく.
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			// Brings the vertical offset back to zero with QuadIn over 0.2 s, leaving no residual
			// offset after the combo.
			float nowVertical = NikuEase.Lerp(PolaNailAttackRadius, 0.0f, _t, NikuEase.EASING.QuadIn);
			execData.myBall.SetOffsetPos(Vector2.up * nowVertical);
		}, 0.2f));
	}

	// 螺旋ドライバーコンボ終了処理
	private void _TornadoScrewdriver_Finish(TornadoScrewdriverExecutionData execData)
	{
		// 攻撃フレーム初期化
		this.G_AtkComFrame = 0f;

		// Cleanup runs after the frame reset and before the config returns to ready, so no new
		// combo can start mid-cleanup.
		_TornadoScrewdriver_CleanUp(execData);

		// 次のモードへ
		// ゲージ停止
		SetConf(CONF_STS.CONF_READY);
	}
	
	// 螺旋ドライバーコンボ.
	private void _TornadoScrewdriver_CleanUp(TornadoScrewdriverExecutionData execData)
	{
		// The character state is reset first, then the execution data is cleared.
		_TornadoScrewdriver_CleanUpSelf();
		execData.CleanExecutionData();
	}

	// 螺旋ドライバーコンボ_自身お片付け.
	private void _TornadoScrewdriver_CleanUpSelf()
	{
		// ｺﾝﾎﾞ攻撃終了
		SeqBattle.ClrComboAtack(this.G_ObjIndex);
		// 静止ﾊﾟﾀﾝを設定
		SeqBattle.SetCharaPat(this.G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		// Direction -90 and speed 0 are the resting values that every cleanup in this file sets.
		SeqBattle.SetCharaDir(this.G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(this.G_ObjIndex, 0);
		// Clears any rotation the animation left on the ball.
		SetOffsetRotZ(0.0f);
		// ｽｷﾙ使用終了
		SeqBattle.ClrComboUse(this.G_ObjIndex);
		// IDLE状態に戻す.
		ChgChrIdleON();
		// 止まっていることにする.
		SeqBattle.ClrCharaStatus(this.G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);
	}

	// [ポラ釘]
	// コンボ開始.
	public void SetCombo_Purge()
	{
		// A new data object is made per activation, so nothing carries over between runs.
		var execData = new PurgeExecutionData();

		//	使用不可.
		 SetConf(CONF_STS.CONF_GENERALCOMBOWAIT);

		// 開始処理.
		StartCoroutine(_StartCombo_Purge(execData));
	}
	
	// 特技実行.
	private IEnumerator _StartCombo_Purge(PurgeExecutionData execData)
	{
		// Preparation runs synchronously before the first wait. Initialize must happen here,
		// because every later step reads myBall, myStatus and Radius from execData.
		_Purge_Preparation(execData);
		
		// 0.1秒待つ	.
		yield return this.WaitForFixedSeconds(0.1f);

		// The animation runs all its hits before the finish step is allowed to clean up.
		yield return StartCoroutine(_Purge_Animation(execData));
		
		_Purge_Finish(execData);
	}
	// 特技開始時の前処理.
	private void _Purge_Preparation(PurgeExecutionData execData)
	{
		// Binds execData to this character's object index before any of its members are read.
		execData.Initialize(G_ObjIndex);

		//	アイドルモーション止める.
		execData.myBall.ChgChrIdleOFF();

		// ディレクション変更時の移動待ち時間を初期化しておく.
		this.G_MoveWait	= 0;
		// 特技時間/回数の初期化.
		this.G_AtkComCnt	= 0;
		// Resets the attack counters so the combo starts from count 0, frame 0 and index 1.
		this.G_AtkComFrame	= 0f;
		this.G_AtkComIndex = 1;
	}

	// アニメーション.
	private IEnumerator _Purge_Animation(PurgeExecutionData execData)
	{
		execData.AnimationEffect.SetActive(true);

		// Computed once before the loop, so changes to status during the hits don't affect it.
		// With sizeH 50, Radius 250 and chrScale 1, size is 150 / 0.392, about 382.7, and the
		// local y position is 100 / 0.392, about 255.1.
		float size = (execData.myStatus.sizeH + execData.Radius) / 2.0f / (0.392f * execData.myStatus.chrScale);
		execData.AnimationEffect.localPosition = Vector2.up * (execData.Radius - execData.myStatus.sizeH) / 2 / (0.392f * execData.myStatus.chrScale);
		// Runs HitCount times, each time playing the hit animation with a 0.25 argument, then a
		// shockwave, damage, and a 0.4 s pause. A HitCount of 0 or less skips straight to the
		// finish.
		for (int i = 0; i < execData.HitCount; i++)
		{
			// エフェクト.
			yield return StartCoroutine(execData.AnimationEffect.script.PlayHitAnimation(
				size,
				0.25f
			));
			
			// 衝撃波発射.
		    SeqBattle.Instance.ShowCommonShockWaveEffect(null, execData.myStatus.nowpos + Vector3.down * execData.myStatus.sizeH, execData.Radius, null, false);
	        // The shockwave visual is drawn sizeH below nowpos, while the damage area stays
	        // centered on nowpos2 with the same Radius.
	        SeqBattle.Instance.ComboDamageAreaWithAddStatus(execData.myChrId, execData.myStatus.nowpos2, execData.Radius, true, SeId.SE_29);
			
			// The pause after each hit spaces out the damage ticks.
			yield return this.WaitForFixedSeconds(0.4f);
		}
	}
	// 特技終了時の後処理.
	private void _Purge_Finish(PurgeExecutionData execData)
	{
		// 攻撃フレーム初期化
		this.G_AtkComFrame = 0f;
		// Cleanup destroys the effect before the config returns to ready.
		_Purge_CleanUp(execData);

		// 次のモードへ
		// ゲージ停止
		SetConf(CONF_STS.CONF_READY);
	}
	// 後始末.
	private void _Purge_CleanUp(PurgeExecutionData execData)
	{
		// The hit-animation effect is owned by this run and is destroyed here.
		execData.AnimationEffect.Destroy();

		// ｺﾝﾎﾞ攻撃終了
		SeqBattle.ClrComboAtack(this.G_ObjIndex);
		// 静止ﾊﾟﾀﾝを設定
		SeqBattle.SetCharaPat(this.G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(this.G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(this.G_ObjIndex, 0);
		SetOffsetRotZ(0.0f);
		// ｽｷﾙ使用終了
		SeqBattle.ClrComboUse(this.G_ObjIndex);
		// IDLE状態に戻す.
		ChgChrIdleON();
		// 止まっていることにする.
		SeqBattle.ClrCharaStatus(this.G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);
	}

	// コンボ_ミラースナイプキャノンビーム.
	public void SetCombo_MirrorSnipeBeam()
	{
		// The info object is built from G_ObjIndex, and myPos, myChrId and TargetAngle are later
		// read from it.
		var execInfo = new MirrorSnipeBeamInfo(G_ObjIndex);

		ChgChrIdleOFF();
		// Sets the delay the coroutine counts down before choosing a target, so the beam starts
		// AURA_BASE_TIME later.
		G_MoveWait = AURA_BASE_TIME;
		// 弾生成
		for (int i = 0; i < SHOOT_MAX_CNT; i++)
		{
			// Creates SHOOT_MAX_CNT bullets of type COMBOSHARE before the combo coroutine starts.
			BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
		}

		// The coroutine's first statement yields, so SetConf below runs before any combo step
		// does.
		StartCoroutine(StartCombo_MirrorSnipeBeam(execInfo));
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT);
	}
	
	// [ｺﾝﾎﾞ_ﾐﾗｰｽﾅｲﾌﾟｷｬﾉﾝ]
	private IEnumerator StartCombo_MirrorSnipeBeam(MirrorSnipeBeamInfo _execInfo)
	{
		// The first yield defers all work until after this frame's setup calls return.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//	移動とか待ち.
		while (G_MoveWait > 0)
		{
			// Counts down G_MoveWait set at entry. A value of 0 or less means no delay.
			G_MoveWait -= Time.deltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// ﾀｰｹﾞｯﾄを追加.
		_execInfo.TargetId = SeqBattle.GetNearestAttackTarget(_execInfo.myPos);

		// エフェクトの生成.
		MirrorSnipeBeamCreateEffect(_execInfo);
		// Without a beam effect the combo ends at once and skips every sweep. EndCombo tolerates
		// the null effect.
		if (_execInfo.beamEffect == null)
		{
			EndCombo_MirrorSnipeBeam(_execInfo);
			yield break;
		}

		// エフェクトの移動.
		yield return StartCoroutine(MirrorSnipeBeamMoveEffect(_execInfo));

		// 終了処理
		EndCombo_MirrorSnipeBeam(_execInfo);
	}

	// エフェクトの生成.
	private void MirrorSnipeBeamCreateEffect(MirrorSnipeBeamInfo _execInfo)
	{
        // The effect starts at myPos, rotated to TargetAngle, and is switched on in the move step.
        _execInfo.beamEffect = new ComboSkillEffect<GameObject>(
            ParticleEffect.Instance.gameObject, this, ComboSkillEffectPrefabType.Main);
        _execInfo.beamEffect.localPosition = _execInfo.myPos;
		_execInfo.beamEffect.localRotation = Quaternion.Euler(Vector3.forward * _execInfo.TargetAngle);
	}

	// エフェクトの移動.
	private IEnumerator MirrorSnipeBeamMoveEffect(MirrorSnipeBeamInfo _execInfo)
	{
		// Defers the attack pose by one fixed update after the effect is made.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// ﾊﾟﾀﾝを攻撃その1に変更
		_execInfo.myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		// The character's rotation always equals the beam angle plus 90, here and in every sweep
		// below.
		SetOffsetRotZ(_execInfo.TargetAngle + 90.0f);

		_execInfo.beamEffect.SetActive(true);

		//	ビームがハネる.
		float stAngle = _execInfo.TargetAngle + 60.0f;
		float edAngle = _execInfo.TargetAngle - 60.0f;
		Vector2 stAnglePos = NikuMath.GetAng2Vect(1000, stAngle);
		Vector2 edAnglePos = NikuMath.GetAng2Vect(1000, edAngle);

		if (_execInfo.TargetId != -1)
		{
			// Gives an immediate hit to the chosen target only, inside the ±60 wedge around
			// TargetAngle. The hit still goes through every area check; a TargetId of -1 skips it.
			MirrorSnipeBeamDamage(_execInfo, SeqBattle.GetChrStatus(_execInfo.TargetId), stAnglePos, edAnglePos, true);
		}
		yield return this.WaitForFixedSeconds(0.1f);

		// Sweep 1 goes from TargetAngle up to TargetAngle+60 over 0.3 s.
		stAngle = _execInfo.TargetAngle;
		edAngle = _execInfo.TargetAngle + 60.0f;
		stAnglePos = NikuMath.GetAng2Vect(1000, stAngle);
		edAnglePos = NikuMath.GetAng2Vect(1000, edAngle);

		// These angle variables are shared by the lambdas of all three sweeps.
		float nowChrAngle = 0.0f;
		float nowEffectAngle = 0.0f;
		// The character fade starts 0.1 s before the beam fade, so the body leads the beam. Both
		// fades are collected so they can be awaited together.
		List<Coroutine> crList = new List<Coroutine>();
		crList.Add(StartCoroutine(Fade.FloatFade((_t) => {
			//	人.
			nowChrAngle = NikuEase.Lerp(stAngle, edAngle, _t, NikuEase.EASING.Linear);
			SetOffsetRotZ(nowChrAngle + 90.0f);
		}, 0.3f)));

		yield return this.WaitForFixedSeconds(0.1f);
		
		crList.Add(StartCoroutine(Fade.FloatFade((_t) => {
			//	エフェクト.
			nowEffectAngle = NikuEase.Lerp(stAngle, edAngle, _t, NikuEase.EASING.Linear);
            _execInfo.beamEffect.localRotation = Quaternion.Euler(Vector3.forward * nowEffectAngle);

			//	ダメージ判定.
			MirrorSnipeBeamHitCheck(_execInfo, stAnglePos, edAnglePos, true);
		}, 0.3f)));

		// Waits until both the character fade and the beam fade have finished.
		yield return this.WaitForCoroutineGroup(crList);
		yield return this.WaitForFixedSeconds(0.1f);
		
		// Sweep 2 goes from +60 down to -60 over AURA_BASE_TIME and passes false as the direction
		// flag. Sweeps 1 and 3 increase the angle and pass true.
		stAngle = _execInfo.TargetAngle + 60.0f;
		edAngle = _execInfo.TargetAngle - 60.0f;
		stAnglePos = NikuMath.GetAng2Vect(1000, stAngle);
		edAnglePos = NikuMath.GetAng2Vect(1000, edAngle);
		
		// The list is cleared so only this sweep's coroutines are awaited.
		crList.Clear();
		crList.Add(StartCoroutine(Fade.FloatFade((_t) => {
			//	人.
			nowChrAngle = NikuEase.Lerp(stAngle, edAngle, _t, NikuEase.EASING.Linear);
			SetOffsetRotZ(nowChrAngle + 90.0f);
		}, AURA_BASE_TIME)));

		yield return this.WaitForFixedSeconds(0.1f);
		
		crList.Add(StartCoroutine(Fade.FloatFade((_t) => {
			//	エフェクト.
			nowEffectAngle = NikuEase.Lerp(stAngle, edAngle, _t, NikuEase.EASING.Linear);
            _execInfo.beamEffect.localRotation = Quaternion.Euler(Vector3.forward * nowEffectAngle);

			//	ダメージ判定.
			MirrorSnipeBeamHitCheck(_execInfo, stAnglePos, edAnglePos, false);
		}, AURA_BASE_TIME)));

		yield return this.WaitForCoroutineGroup(crList);
		yield return this.WaitForFixedSeconds(0.1f);
		
		// Sweep 3 goes from -60 back to TargetAngle over 0.3 s, ending aimed at the target.
		stAngle = _execInfo.TargetAngle - 60.0f;
		edAngle = _execInfo.TargetAngle;
		stAnglePos = NikuMath.GetAng2Vect(1000, stAngle);
		edAnglePos = NikuMath.GetAng2Vect(1000, edAngle);

		crList.Clear();
		crList.Add(StartCoroutine(Fade.FloatFade((_t) => {
			//	人.
			nowChrAngle = NikuEase.Lerp(stAngle, edAngle, _t, NikuEase.EASING.Linear);
			SetOffsetRotZ(nowChrAngle + 90.0f);
		}, 0.3f)));
		
		yield return this.WaitForFixedSeconds(0.1f);
		
		crList.Add(StartCoroutine(Fade.FloatFade((_t) => {
			//	エフェクト.
			nowEffectAngle = NikuEase.Lerp(stAngle, edAngle, _t, NikuEase.EASING.Linear);
            _execInfo.beamEffect.localRotation = Quaternion.Euler(Vector3.forward * nowEffectAngle);

			//	ダメージ判定.
			MirrorSnipeBeamHitCheck(_execInfo, stAnglePos, edAnglePos, true);
		}, 0.3f)));

		yield return this.WaitForCoroutineGroup(crList);
	}

	// ビーム攻撃判定を行うか.
	private bool MirrorSnipeBeamHitAreaCheck(MirrorSnipeBeamInfo _execInfo, ChrStatus _checkStatus, Vector2 _stAnglePos, Vector2 _edAnglePos, bool _moveLeftFlg)
	{
		// ﾀｰｹﾞｯﾄでなければ終了
		if (!_checkStatus.isTargetChr())
		{
			// Characters for which isTargetChr is false are never hit.
			return false;
		}

		//	当たっても無敵中は終了.
		if (_checkStatus.isInCounterExe)
		{
			// A character whose isInCounterExe is set is skipped even when it is inside the wedge.
			return false;
		}

		// 高さが一定以上離れていたら終了.
		float aHeight = COMBO_SHOUT_HEIGHT + _checkStatus.sizeH;
		// Rejects targets farther from myPos than COMBO_SHOUT_HEIGHT plus their sizeH. If that
		// constant were 800, a target with sizeH 50 would be hit up to 850 units away and rejected
		// at 900.
		float targetParamHeight = Vector2.Distance(_execInfo.myPos, _checkStatus.nowpos2);
		if (aHeight < targetParamHeight)
		{
			return false;
		}

		// 範囲内に入っていたらダメージの可能性
		if (_moveLeftFlg)
		{
			// With the flag true, the target must be on the >= 0 side of the line to the start
			// point and on the <= 0 side of the line to the end point. With false, both signs
			// flip. A result of exactly 0 counts as inside.
			if (NikuMath.ChkSide(_checkStatus.nowpos2, _execInfo.myPos, _stAnglePos) >= 0 &&
				NikuMath.ChkSide(_checkStatus.nowpos2, _execInfo.myPos, _edAnglePos) <= 0)
			{
				return true;
			}
		}
		else
		{
			if (NikuMath.ChkSide(_checkStatus.nowpos2, _execInfo.myPos, _stAnglePos) <= 0 &&
				NikuMath.ChkSide(_checkStatus.nowpos2, _execInfo.myPos, _edAnglePos) >= 0)
			{
				return true;
			}
		}
		
		return false;
	}

	// ﾐﾗｰｽﾅｲﾌﾟｷｬﾉﾝのビームに当たってるかチェック.
	private void MirrorSnipeBeamHitCheck(MirrorSnipeBeamInfo _execInfo, Vector2 _stAnglePos, Vector2 _edAnglePos, bool _moveLeftFlg)
	{
		// Tests status indices 0 to 19 on every fade step. The hit list keeps repeated steps from
		// hitting the same character twice.
		for (int i = 0; i < 20; i++)
		{
			ChrStatus targetStatus = SeqBattle.GetChrStatus(i);
			MirrorSnipeBeamDamage(_execInfo, targetStatus, _stAnglePos, _edAnglePos, _moveLeftFlg);
		}
	}

	// ﾐﾗｰｽﾅｲﾌﾟｷｬﾉﾝのビームに当たってるかチェック_ﾀｰｹﾞｯﾄ指定版.
	private void MirrorSnipeBeamDamage(MirrorSnipeBeamInfo _execInfo, ChrStatus _checkStatus, Vector2 _stAnglePos, Vector2 _edAnglePos, bool _moveLeftFlg)
	{
		if (!MirrorSnipeBeamHitAreaCheck(_execInfo, _checkStatus, _stAnglePos, _edAnglePos, _moveLeftFlg))
		{
			return;
		}

		// 当たり判定
		// ﾀｰｹﾞｯﾄのﾀｲﾌﾟによっては当たり判定を取らない
		// ﾘｽｽﾄに存在しないものだけ当たり判定を取る
		if (!_execInfo.hitIDList.Contains(_checkStatus.getChrid()))
		{
			// An id is recorded only when the hit call does not return -1. A -1 leaves that
			// character open to be hit on later steps.
			if (SeqBattle.Instance.ComboMirrorSnipeBeamHitCheck(_execInfo.myChrId, _checkStatus.getChrid()) != -1)
			{
				_execInfo.hitIDList.Add(_checkStatus.getChrid());
			}
		}
	}

	// コンボ_ミラースナイプキャノンビーム終了処理.
	private void EndCombo_MirrorSnipeBeam(MirrorSnipeBeamInfo _execInfo)
	{
		//	エフェクトを破壊.
		if (_execInfo.beamEffect != null)
		{
			// The effect may be null when the combo ended early at creation.
			_execInfo.beamEffect.Destroy();
		}

		// 当たり判定リストを初期化する.
		_execInfo.hitIDList.Clear();

		// ｺﾝﾎﾞ攻撃終了
		SeqBattle.ClrComboAtack(_execInfo.myChrId);
		// 静止ﾊﾟﾀﾝを設定
		SeqBattle.SetCharaPat(_execInfo.myChrId, NIKU_ENUMS.DISPPAT.WAIT);
		// After resetting the character, the list is cleared and the config returns to ready, so
		// the next run starts empty.
		SeqBattle.SetCharaDir(_execInfo.myChrId, -90);
		SeqBattle.SetCharaSpeed(_execInfo.myChrId, 0);
		SetOffsetRotZ(0.0f);
		SeqBattle.ClrComboUse(_execInfo.myChrId);
		// IDLE状態に戻す.
		ChgChrIdleON();
		// 止まっていることにする.
		SeqBattle.ClrCharaStatus(_execInfo.myChrId, ChrStatus.CHR_USESTS_SPABLON);

		// 次のモードへ
		SetConf(CONF_STS.CONF_READY);
	}

	// [ｺﾝﾎﾞ_見えざる手]
	// コンボ開始
	public void SetCombo_MiracleOneMoreTime()
	{
		// Builds a fresh per-run info object from this object's index.
		var execInfo = new MiracleOneMoreTimeInfo(this.G_ObjIndex);

		ChgChrIdleOFF();

		// 開始処理
		StartCoroutine(StartCombo_MiracleOneMoreTime(execInfo));
		// ｹﾞｰｼﾞ停止
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT);
	}

	// 見えざる手コンボ
	private IEnumerator StartCombo_MiracleOneMoreTime(MiracleOneMoreTimeInfo _execInfo)
	{
		// The first yield defers the combo until after SetConf in the caller has run.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		//	エフェクトつくるよ.
		yield return StartCoroutine(
			MiracleOneMoreTimeCreateEffect(_execInfo)
		);

		// The target is chosen only after the effect exists and may be -1. Hit checks are skipped
		// then, but the area shockwave still fires.
		_execInfo.TargetId = SeqBattle.GetHomingAttackTarget();

		//	ターゲットのもとまで移動する.
		yield return StartCoroutine(
			MiracleOneMoreTimeMovetoTarget(_execInfo)
		);

		yield return StartCoroutine(
			MiracleOneMoreTimeDamage(_execInfo)
		);

		yield return StartCoroutine(
			MiracleOneMoreTimeReturnPos(_execInfo)
		);

		//	コンボ終了.
		EndCombo_MiracleOneMoreTime(_execInfo);
	}

	// エフェクトを生成する.
	private IEnumerator MiracleOneMoreTimeCreateEffect(MiracleOneMoreTimeInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		// ｴﾌｪｸﾄ発生
        _execInfo.ArmEffect = new ComboSkillEffect<GameObject>(
            ParticleEffect.Instance.gameObject, this, ComboSkillEffectPrefabType.Main);
    }

	// ターゲットまでの移動.
	private IEnumerator MiracleOneMoreTimeMovetoTarget(MiracleOneMoreTimeInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector3 stPos = _execInfo.myPos;
		// Stops attackDistance short of the target on the side facing the character. For example,
		// a target at x=500 on the right with attackDistance 100 gives x=400.
		Vector3 edPos = _execInfo.TargetPos + Vector3.right * (_execInfo.IsTargetOnRight ? -_execInfo.attackDistance : _execInfo.attackDistance);

		yield return StartCoroutine(Fade.FloatFade((_t) => {
			// Moves linearly over 0.3 s by setting the status position.
			_execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear));
		}, 0.3f));
	}

	// ダメージ処理
	private IEnumerator MiracleOneMoreTimeDamage(MiracleOneMoreTimeInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		// ｴﾌｪｸﾄ位置&方向
		if (_execInfo.ArmEffect != null)
		{
			// Mirrors the arm by giving x a negative scale when the target is on the left. The
			// start angle is 90 on the right and 270 on the left.
			_execInfo.ArmEffect.localPosition = _execInfo.myPos;
			float chrScale = _execInfo.myStatus.chrScale;
			_execInfo.ArmEffect.localScale = new Vector3((_execInfo.IsTargetOnRight ? chrScale : -chrScale), chrScale, 1.0f);
			_execInfo.ArmEffect.localRotation = Quaternion.Euler(Vector3.forward * (_execInfo.IsTargetOnRight ? 90.0f : 270.0f));
			
			_execInfo.ArmEffect.SetActive(true);
		}

		// 2回振り下ろす.
		int nowArmBringDownCount = 0;
		// Two swings are made, and the arm is raised again only between them. It therefore ends at
		// the swing-end angle.
		while (nowArmBringDownCount < 2)
		{
			yield return StartCoroutine(MiracleOneMoreTimeArmAttack(_execInfo));

			yield return this.WaitForFixedSeconds(0.1f);
			
			++nowArmBringDownCount;
			
			if( nowArmBringDownCount != 2 )
			{
				yield return StartCoroutine(MiracleOneMoreTimeArmReturn(_execInfo));
			}
		}

		// ｴﾌｪｸﾄ消去
		_execInfo.ArmEffect.SetActive(false);
	}

	// 振り下ろし.
	private IEnumerator MiracleOneMoreTimeArmAttack(MiracleOneMoreTimeInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		// The start angle is read back from the arm's current rotation: 90 on the right or 270 on
		// the left, after either setup or ArmReturn. The swing then runs 90 to 0 or 270 to 360.
		float stAngle = _execInfo.ArmEffect.localRotation.eulerAngles.z;
		float edAngle = ((_execInfo.IsTargetOnRight) ? 0.0f : 360.0f);

		yield return StartCoroutine(Fade.FloatFade((_t) => {
			// The character is pinned to the attack point on every step, so it keeps its place
			// beside TargetPos during the swing.
			_execInfo.myStatus.setNowPos(_execInfo.TargetPos + Vector3.right * (_execInfo.IsTargetOnRight ? -_execInfo.attackDistance : _execInfo.attackDistance));
			SetPos(_execInfo.myPos);

			// ｴﾌｪｸﾄ位置&方向
			if (_execInfo.ArmEffect != null)
			{
				_execInfo.ArmEffect.localPosition = _execInfo.myPos;
				// The swing angle eases QuadIn over 0.1 s, so it speeds up into the strike.
				_execInfo.ArmEffect.localRotation = Quaternion.Euler(Vector3.forward * NikuEase.Lerp(stAngle, edAngle, _t, NikuEase.EASING.QuadIn));
			}
		}, 0.1f));
		
		// ﾊﾞｲﾌﾞ
		SeqBattle.Instance.InstanceG_BoundEffect.SetBoundEx(25.0f, 0.3f, false, 15, false);

		// ﾀｰｹﾞｯﾄの設定
		if (_execInfo.TargetId != -1)
		{
			// 打撃音
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);

			// 当たり判定
			SeqBattle.Instance._MiracleOneMoreTimeHitCheck(_execInfo.myChrId, _execInfo.TargetId);
		}
		
		// 衝撃波発射.
		SeqBattle.Instance.ShowCommonShockWaveEffect(null, _execInfo.TargetPos, _execInfo.ShockwaveRadius, null, true);
		// Area damage at TargetPos with ShockwaveRadius fires on every swing, whether or not a
		// target was found.
		SeqBattle.Instance._MiracleOneMoreTimeAreaHitCheck(_execInfo.myChrId, _execInfo.TargetPos, _execInfo.ShockwaveRadius);
	}

	// 振り下ろしから振り上げまでの補間.
	private IEnumerator MiracleOneMoreTimeArmReturn(MiracleOneMoreTimeInfo _execInfo)
	{
		// This is the reverse of the swing, with QuadOut: 0 to 90 on the right, 360 to 270 on the
		// left.
		float stAngle = ((_execInfo.IsTargetOnRight) ? 0.0f : 360.0f);
		float edAngle = _execInfo.IsTargetOnRight ? 90.0f : 270.0f;

		yield return StartCoroutine(Fade.FloatFade((_t) => {
			_execInfo.myStatus.setNowPos(_execInfo.TargetPos + Vector3.right * (_execInfo.IsTargetOnRight ? -_execInfo.attackDistance : _execInfo.attackDistance));
			SetPos(_execInfo.myPos);
			
			// ｴﾌｪｸﾄ位置&方向
			if (_execInfo.ArmEffect != null)
			{
				_execInfo.ArmEffect.localPosition = _execInfo.myPos;
				_execInfo.ArmEffect.localRotation = Quaternion.Euler(Vector3.forward * NikuEase.Lerp(stAngle, edAngle, _t, NikuEase.EASING.QuadOut));
			}
		}, 0.1f));
	}

	// 初期位置へ戻る.
	private IEnumerator MiracleOneMoreTimeReturnPos(MiracleOneMoreTimeInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		Vector3 stPos = _execInfo.myPos;
		Vector3 edPos = _execInfo.initialPos;

		yield return StartCoroutine(Fade.FloatFade((_t) => {
			// Walks back linearly over 0.3 s from the current position to the initialPos stored in
			// the info object.
			_execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear));
		}, 0.3f));
	}

	// コンボ終了処理
	private void EndCombo_MiracleOneMoreTime(MiracleOneMoreTimeInfo _execInfo)
	{
		// ｴﾌｪｸﾄ削除
		if (_execInfo.ArmEffect != null)
		{
			// Destroys the arm effect only if it was created.
			_execInfo.ArmEffect.Destroy();
		}

		// ｺﾝﾎﾞ攻撃終了
		SeqBattle.ClrComboAtack(_execInfo.myChrId);
		// 静止ﾊﾟﾀﾝを設定
		SeqBattle.SetCharaPat(_execInfo.myChrId, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(_execInfo.myChrId, -90);
		SeqBattle.SetCharaSpeed(_execInfo.myChrId, 0);
		SeqBattle.ClrComboUse(_execInfo.myChrId);
		// IDLE状態に戻す.
		ChgChrIdleON();
		// 止まっていることにする.
		SeqBattle.ClrCharaStatus(_execInfo.myChrId, ChrStatus.CHR_USESTS_SPABLON);

		// 次のモードへ
		SetConf(CONF_STS.CONF_READY);
	}

	// [ｺﾝﾎﾞ_見えざる手]
	// [ｺﾝﾎﾞ_シルバースラッシュ]
	// コンボ開始
	public void SetCombo_SilverSlash()
	{
		// Builds a fresh per-run info object for this activation.
		var execInfo = new SilverSlashInfo(G_ObjIndex);

		ChgChrIdleOFF();

		// 開始処理
		StartCoroutine(StartCombo_SilverSlash(execInfo));
		// ｹﾞｰｼﾞ停止
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT);
	}

	// シルバースラッシュコンボ
	private IEnumerator StartCombo_SilverSlash(SilverSlashInfo _execInfo)
	{
		// The first yield defers the combo until after SetConf in the caller has run.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//	コンボ失敗したら終わる.
		if (!SilverSlashCreateEffect(_execInfo))
		{
			// When effect creation fails, the combo still waits 0.4 s, then runs the normal
			// cleanup, which also destroys any effects made before the failure.
			yield return this.WaitForFixedSeconds(0.4f);
			EndCombo_SilverSlash(_execInfo);

			yield break;
		}

		// The target is chosen only after all effects exist.
		_execInfo.TargetId = SeqBattle.GetHomingAttackTarget();

		// ターゲットのもとまで移動する.
		yield return StartCoroutine(
			SilverSlashMovetoTarget(_execInfo)
		);

		// ダメージ処理.
		yield return StartCoroutine(
			SilverSlashAttack(_execInfo)
		);

		// 初期位置に戻る.
		yield return StartCoroutine(
			SilverSlashReturnPos(_execInfo)
		);

		// コンボ終了.
		EndCombo_SilverSlash(_execInfo);
	}

	// シルバースラッシュ用エフェクト作成.
	private bool SilverSlashCreateEffect(SilverSlashInfo _execInfo)
	{
		// ｴﾌｪｸﾄ発生
        _execInfo.SwordEffect = new ComboSkillEffect<SilverSlash>(
            ParticleEffect.Instance.gameObject, this, ComboSkillEffectPrefabType.Main);
		// A missing script on the main sword aborts creation. SwordEffect stays set, so EndCombo
		// still destroys it.
		if (_execInfo.SwordEffect.script == null)
		{
			return false;
		}

		// ｴﾌｪｸﾄ発生
		for (int i = 0; i < _execInfo.SlashMaxNum; i++)
		{
			// Creates SlashMaxNum slash effects. If one fails, creation stops, and the effects
			// already added stay in the list for EndCombo.
			var swordEffect = new ComboSkillEffect<SilverSlash>(
                ParticleEffect.Instance.gameObject, this, ComboSkillEffectPrefabType.Main);
			if (swordEffect == null || swordEffect.script == null)
			{
				return false;
			}

			_execInfo.SlashEffectList.Add(swordEffect);
		}

		return true;
	}

	// コンボ終了処理.
	private void EndCombo_SilverSlash(SilverSlashInfo _execInfo)
	{
		// 剣ｴﾌｪｸﾄ削除
		if (_execInfo.SwordEffect != null)
		{
			// The sword effect is destroyed only if it was created.
			_execInfo.SwordEffect.Destroy();
		}
		
		// ｿﾞｸｿﾞｸｴﾌｪｸﾄ削除
		foreach (var slashEffect in _execInfo.SlashEffectList)
		{
			// Destroys every slash effect that was created, including a partial list from a failed
			// start.
			slashEffect.Destroy();
		}
		
		// ｺﾝﾎﾞ攻撃終了
		SeqBattle.ClrComboAtack(_execInfo.myChrId);
		// 静止ﾊﾟﾀﾝを設定
		SeqBattle.SetCharaPat(_execInfo.myChrId, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(_execInfo.myChrId, -90);
		SeqBattle.SetCharaSpeed(_execInfo.myChrId, 0);
		SeqBattle.ClrComboUse(_execInfo.myChrId);
		// IDLE状態に戻す.
		ChgChrIdleON();
		// 止まっていることにする.
		SeqBattle.ClrCharaStatus(_execInfo.myChrId, ChrStatus.CHR_USESTS_SPABLON);

		// 次のモードへ
		SetConf(CONF_STS.CONF_READY);
	}

	// シルバースラッシュの移動.
	private IEnumerator SilverSlashMovetoTarget(SilverSlashInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		Vector3 stPos = _execInfo.myPos;
		// The angle is stored on the info object, and each lunge in SilverSlashAttack reuses it to
		// rebuild the same standoff point.
		_execInfo.TargetAngle = NikuMath.GetPoint2AngF(_execInfo.TargetPos, _execInfo.myPos);

		yield return StartCoroutine(Fade.FloatFade((_t) => {
			// The end point is rebuilt every step as TargetPos plus attackDistance along
			// TargetAngle, so it follows TargetPos if that moves.
			Vector3 aMargin = NikuMath.GetAng2Vect(_execInfo.attackDistance, _execInfo.TargetAngle);

			Vector3 edPos = aMargin + _execInfo.TargetPos;
			_execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear), false);
		}, 0.3F));
	}

	// [ｺﾝﾎﾞ_シルバースラッシュ]

	////////////////////////
	//シルバースラッシュ
	IEnumerator SilverSlashAttack(SilverSlashInfo _execInfo) {

		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The sword starts aimed along the angle from myPos toward TargetPos, scaled to chrScale.
		float AttackAngle = NikuMath.GetPoint2AngF( _execInfo.myPos, _execInfo.TargetPos );
		_execInfo.SwordEffect.localPosition = _execInfo.myPos;
		_execInfo.SwordEffect.localRotation = Quaternion.Euler( Vector3.forward * AttackAngle );
		_execInfo.SwordEffect.localScale    = new Vector3( _execInfo.myStatus.chrScale, _execInfo.myStatus.chrScale, 1.0f );
		_execInfo.SwordEffect.SetActive(true);
		int cnt = 0;
		int SilverSlashAnimNo = 1;
		var coroutineGroup = new List<Coroutine>();

		// Runs SlashMaxNum slashes, and each waits for its animation and lunge before the next
		// begins.
		while(cnt < _execInfo.SlashMaxNum) {
			// The sword animation runs 0.2 s and is mirrored when the target is on the left.
			coroutineGroup.Add(StartCoroutine(_execInfo.SwordEffect.script.SwordAnimationStart(0.2f, !_execInfo.IsTargetOnRight)));

			// Guards the index, because the list can be shorter than SlashMaxNum.
			if(cnt < _execInfo.SlashEffectList.Count) {
				_execInfo.SlashEffectList[cnt].localPosition = _execInfo.TargetPos;
				_execInfo.SlashEffectList[cnt].localRotation = Quaternion.Euler( Vector3.forward * AttackAngle );
				_execInfo.SlashEffectList[cnt].localScale    = new Vector3( _execInfo.myStatus.chrScale, _execInfo.myStatus.chrScale, 1.0f );
				_execInfo.SlashEffectList[cnt].SetActive(true);
				// The animation number cycles through 1 to 5. With SlashMaxNum 7, the numbers are
				// 1, 2, 3, 4, 5, 1, 2.
				_execInfo.SlashEffectList[cnt].script.SlashAnimationStart(SilverSlashAnimNo);
			}
			// Damage is applied once per slash, at its start, before the lunge.
			SilverSlashUpdateDamage(_execInfo);

			// Captures the start point of each lunge before the fade moves the character.
			var startPos = _execInfo.myPos;

			coroutineGroup.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((t) => {
				// TargetAngle does not change after the move step, so each lunge heads to the same
				// standoff point beside the target.
				var endPos = (Vector3)(NikuMath.GetAng2Vect(_execInfo.attackDistance, _execInfo.TargetAngle)) + _execInfo.TargetPos;
				_execInfo.myStatus.setNowPos(NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.Linear));
				SetPos(_execInfo.myPos);
				// This reassigns the outer AttackAngle, so the next slash's effect uses the last
				// angle computed here.
				AttackAngle = NikuMath.GetPoint2AngF( _execInfo.myPos, _execInfo.TargetPos );
				_execInfo.SwordEffect.localPosition = _execInfo.myPos;
				_execInfo.SwordEffect.localRotation = Quaternion.Euler( Vector3.forward * AttackAngle );
				// The lambda reads cnt by reference. The group wait below finishes this fade
				// before cnt increments, so the index stays on the current slash.
				if(cnt < _execInfo.SlashEffectList.Count) {
					_execInfo.SlashEffectList[cnt].localPosition = _execInfo.TargetPos;
					_execInfo.SlashEffectList[cnt].localRotation = Quaternion.Euler( Vector3.forward * AttackAngle );
				}
			}, 0.2f)));

			// Waits for both the sword animation and the lunge before counting the slash as done.
			yield return this.WaitForCoroutineGroup(coroutineGroup);

			cnt++;
			SilverSlashAnimNo++;
			if(SilverSlashAnimNo > 5) {
				SilverSlashAnimNo = 1;
			}
			// The group is cleared so the next slash waits only on its own coroutines.
			coroutineGroup.Clear();
		}

		// 剣を鞘に戻す
		_execInfo.SwordEffect.SetActive(false);

		// スラッシュエフェクトを非表示
		foreach(var it in _execInfo.SlashEffectList) {
			// The slash effects are hidden, not destroyed; EndCombo destroys them.
			it.SetActive(false);
		}
	}
}
