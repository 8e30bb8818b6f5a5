/*
 * Plays three special-skill attack sequences for the battle screen and sets up the aiming arrows
 * for two of them. Each public entry point builds a per-use info object from G_SklUseID (and
 * G_SklHitID where used) and starts a coroutine. For the two sequences whose coroutines are shown
 * here, that coroutine runs phase coroutines in a fixed order, and every phase reads and moves the
 * same info object's characters, effects and damage values. Those two sequences end by setting
 * PHASE_STS.TURNEND. A cleanup step at the end destroys the effect objects, so it must run after
 * every phase that touches them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Beltelio;
using NORVIRIX;

/// <summary>
/// Seq戦闘用
/// </summary>
public partial class SeqBattle : UIBase
{
	/// <summary>
	/// SP攻撃 ムキムキ鉄球ドガッ
	/// のシーケンス
	/// </summary>
	public void PhaseSP_MuscleStrongImpact()
	{
		// The info object carries the attacker and receiver ids, statuses, balls, effect objects
		// and knockback values that every phase below reads, so Initialize must run before the
		// coroutine starts.
		var execInfo = new MuscleStrongImpactHeadInfo();
		execInfo.Initialize(G_SklUseID, G_SklHitID);

		// The caller returns at once; the turn ends only when the coroutine reaches
		// SetPhaseSts(TURNEND).
		StartCoroutine(_PhaseSP_MuscleStrongImpact(execInfo));
	}

	#region Phase.SP4衝撃攻撃
	/// <summary>
	/// 衝撃攻撃 本体
	/// </summary>
	private IEnumerator _PhaseSP_MuscleStrongImpact(MuscleStrongImpactHeadInfo execInfo)
	{
		// ヒット判定
		execInfo.isWeakPoint = ChkHitWeak( G_SklHitID, G_SklUseID, -1, true, false, false );
		// The weak-point check and the base skill damage are computed once here, and every hit
		// below reuses execInfo.skillDmg.
		execInfo.skillDmg = GetSkillDamageWeakCheck( G_SklHitID, execInfo.isWeakPoint );

		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Preparation runs synchronously and starts Zanzou playing; MoveToSide stops it and
		// Cleanup destroys it.
		MuscleStrongImpact_Preparation(execInfo);
		// The order matters because each phase starts from the positions the previous one left,
		// e.g. ThirdAttack launches the receiver, Roll snaps the attacker onto it, and Falling
		// brings both to the ring center.
		yield return StartCoroutine( MuscleStrongImpact_MoveToSide( execInfo ) );
		yield return StartCoroutine( MuscleStrongImpact_FirstAttack(execInfo) );
		yield return StartCoroutine( MuscleStrongImpact_SecondAttack(execInfo) );
		yield return StartCoroutine( MuscleStrongImpact_ThirdAttack(execInfo) );
		yield return StartCoroutine( StartToEndCutinCo() );
		yield return StartCoroutine( MuscleStrongImpact_Roll( execInfo ) );
		yield return StartCoroutine( MuscleStrongImpact_Falling( execInfo ) );
		yield return StartCoroutine( MuscleStrongImpact_FinalBlow( execInfo ) );
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		// Jumps the attacker back to atkInitialPos, and WaitForConfReady holds the sequence until
		// the ball reports it is ready.
		execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 150f, 3f, 0f, 1);
		yield return execInfo.atkBall.WaitForConfReady();
		yield return this.WaitForFixedSeconds(0.5f);
		// ダメージ処理
		var totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, true);
		yield return StartCoroutine( MuscleStrongImpact_FinalPose(execInfo) );
		yield return StartCoroutine( spMobAnaStart(totalDamage) );
		// Cleanup destroys Zanzou, MiniBody, StarEffect and skillEffect, so it has to come after
		// FinalPose, which still uses MiniBody and StarEffect.
		MuscleStrongImpact_Cleanup(execInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	// 開始から片側に移動まで
	private void MuscleStrongImpact_Preparation(MuscleStrongImpactHeadInfo execInfo)
	{
		// 残像を止める
		execInfo.atkBall.BackFireOFF();
		// Idle animation is turned off here for both characters; Cleanup turns it back on for the
		// attacker always and for the receiver only if it is still alive.
		execInfo.atkBall.ChgChrIdleOFF();
		// ライフゲージを隠す
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
		// やられ後硬直を止める
		execInfo.rcvBall.StopDamagedAnim();
		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvLife.HideDamageAnime();
		execInfo.Zanzou.SetActive(true);
		execInfo.Zanzou.script.Play();
		
		// 切り抜き解除
		_DispSpChrEffectJump(false, execInfo.atkId);
		// The cut-out effect is switched off for both characters here and switched back on in
		// Cleanup.
		_DispSpChrEffectJump(false, execInfo.rcvId);

		// Starts the SP in one-versus-one mode, then pushes everyone except the attacker and
		// receiver behind the filter.
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
		
		// 他のすべてを画面の後ろへ
		CommonDropOtherToFilterBack(execInfo, new List<ChrStatus> { execInfo.atkStatus, execInfo.rcvStatus });
	}

	private IEnumerator MuscleStrongImpact_MoveToSide( MuscleStrongImpactHeadInfo execInfo )
	{
		// dir is +1 when the receiver's x is positive and -1 otherwise, so the attacker lands on
		// that side of the receiver.
		int dir = execInfo.rcvStatus.nowpos2.x > 0 ? 1 : -1;
		// Flips MiniBody's x scale when bOnLeft is false; FinalPose restores a positive scale with
		// Mathf.Abs.
		execInfo.MiniBody.localScale = new Vector3(execInfo.MiniBody.localScale.x * (execInfo.bOnLeft ? 1 : -1), execInfo.MiniBody.localScale.y, execInfo.MiniBody.localScale.z);
		
		// アタッカーの移動
		Vector2 atkStartPos = execInfo.atkStatus.nowpos2;
		// Example: receiver at x=100 with sizeH=40 gives dir=1 and an end x of 100+(60+40)=200,
		// with the same y.
		Vector2 atkEndPos = (Vector2)execInfo.rcvStatus.nowpos2 + (Vector2.right * (60f + execInfo.rcvStatus.sizeH) * dir);
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( (_t) => 
		{
			var atkPos = NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.Linear);
			execInfo.atkStatus.setNowPos(atkPos);
		}, 0.2f ) );
		execInfo.Zanzou.script.Stop();
		// The afterimage is stopped just before this pause, so it only shows during the 0.2 s
		// dash.
		yield return this.WaitForFixedSeconds(0.5f);
	}

	// 一撃目
	private IEnumerator MuscleStrongImpact_FirstAttack(MuscleStrongImpactHeadInfo execInfo )
	{
		// 鉄球にズーム
		RingCamera.ZoomInFree(execInfo.rcvStatus.nowpos2.x, execInfo.rcvStatus.nowpos2.y, 0.13f, true, GOUKARIN_FIRE_FEATHER_WAIT_TIME);
		
		// ずらし分を加味してあいている間に吹き飛びを入れる
		Vector2 dir = execInfo.bOnLeft ? Vector2.right : Vector2.left;
		Vector2 startPos = execInfo.atkStatus.nowpos2;
		// The attacker slides forward by KnockBackVal plus the receiver's sizeH over 0.15 s; this
		// coroutine is not waited on here but joins the group wait below.
		Vector2 endPos = execInfo.atkStatus.nowpos2 + dir * (execInfo.KnockBackVal + execInfo.rcvStatus.sizeH);
		
		// Collects the coroutines started in parallel so WaitForCoroutineGroup can wait on all of
		// them together.
		var colLis = new List<Coroutine>();
		colLis.Add(StartCoroutine(NORVIRIX.Fade.FloatFade( (_t) =>
		{
			var pos = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);
			execInfo.atkStatus.setNowPos(pos);
		}, 0.15f ) ));
		
		yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
		
		// ムキムキ君 戦闘画像停止 攻撃モーション
		execInfo.atkBall.SetBodyDispOFF();
		colLis.Add(StartCoroutine(execInfo.MiniBody.script.ChangePose(MuscleStrongImpactMiniBody.EPoseType.Pose1)));
		yield return this.WaitForFixedSeconds(0.08f);

		// The receiver's start is read after the 0.08 s wait and shifted by the same distance as
		// the attacker. Example: KnockBackVal=30 and sizeH=40 moving right shift both by 70 in x,
		// keeping the gap between them.
		var rcvStartPos = (Vector2)execInfo.rcvStatus.nowpos2;
		var rcvEndPos = rcvStartPos + dir * (execInfo.KnockBackVal + execInfo.rcvStatus.sizeH);
		
		// ヒットエフェクト
		_SetSkillHitEffect( G_SklUseID, G_SklHitID, execInfo.rcvStatus.nowpos, 0.25f, false, false, execInfo.atkStatus );
		// SE再生 パンチ
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
		// 集中線
		colLis.Add(StartCoroutine(execInfo.MiniBody.script.ShowComicLineEffect(0.55f)));
		
		// ノックバック
		colLis.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			var pos = NikuEase.Lerp(rcvStartPos, rcvEndPos, _t, NikuEase.EASING.Linear);
			execInfo.rcvStatus.setNowPos(pos);
		}, 0.08f ) ));
		
		// Waits for the dash, pose change, comic-line effect and knockback, all started above.
		yield return MonoBehaviourExtensions.WaitForCoroutineGroup( this, colLis );
		yield return this.WaitForFixedSeconds(0.5f);
		
		// ムキムキ君 攻撃モーション 戻る
		colLis.Add(StartCoroutine(execInfo.MiniBody.script.HideComicLineEffect()));
		// Applies this hit's share of damage from skillDmg, passing 3, and shows the returned
		// value cast to int at the receiver.
		var damage = BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)damage, false, false, true);	
	}

	// 二撃目
	private IEnumerator MuscleStrongImpact_SecondAttack(MuscleStrongImpactHeadInfo execInfo )
	{
		// 鉄球にズーム
		RingCamera.ZoomInFree(execInfo.rcvStatus.nowpos2.x, execInfo.rcvStatus.nowpos2.y, 0.13f, true, 1.5f);
		
		// ずらし分を加味してあいている間に吹き飛びを入れる
		Vector2 dir = execInfo.bOnLeft ? Vector2.right : Vector2.left;
		// Same steps as the first hit apart from a 1.5 s zoom, Pose2 and a 0.45 comic-line value;
		// the body stays hidden from the first hit.
		Vector2 startPos = execInfo.atkStatus.nowpos2;
		Vector2 endPos = startPos + dir * (execInfo.KnockBackVal + execInfo.rcvStatus.sizeH);
		
		var colLis = new List<Coroutine>();
		colLis.Add(StartCoroutine(NORVIRIX.Fade.FloatFade( (_t) =>
		{
			var pos = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);
			execInfo.atkStatus.setNowPos(pos);
		}, 0.15f ) ));
		
		yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
		
		// ムキムキ君 攻撃モーション
		colLis.Add(StartCoroutine(execInfo.MiniBody.script.ChangePose(MuscleStrongImpactMiniBody.EPoseType.Pose2)));
		yield return this.WaitForFixedSeconds(0.08f);

		var rcvStartPos = (Vector2)execInfo.rcvStatus.nowpos2;
		var rcvEndPos = rcvStartPos + dir * (execInfo.KnockBackVal + execInfo.rcvStatus.sizeH);
		
		// ヒットエフェクト
		_SetSkillHitEffect( G_SklUseID, G_SklHitID, execInfo.rcvStatus.nowpos, 0.25f, false, false, execInfo.atkStatus );
		// SE再生 2撃目
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
		// 集中線
		colLis.Add(StartCoroutine(execInfo.MiniBody.script.ShowComicLineEffect(0.45f)));
		
		// ノックバック
		colLis.Add(StartCoroutine(NORVIRIX.Fade.FloatFade( (_t) =>
		{
			var pos = NikuEase.Lerp(rcvStartPos, rcvEndPos, _t, NikuEase.EASING.Linear);
			execInfo.rcvStatus.setNowPos(pos);
		}, 0.08f ) ));
		
		yield return MonoBehaviourExtensions.WaitForCoroutineGroup( this, colLis );
		yield return this.WaitForFixedSeconds(0.5f);
		
		// ムキムキ君 攻撃モーション 戻る
		colLis.Add(StartCoroutine(execInfo.MiniBody.script.HideComicLineEffect()));
		var damage = BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)damage, false, false, true);
	}

	private IEnumerator MuscleStrongImpact_ThirdAttack(MuscleStrongImpactHeadInfo execInfo)
	{
		// 鉄球にズーム
		RingCamera.ZoomInFree(execInfo.rcvStatus.nowpos2.x, execInfo.rcvStatus.nowpos2.y, 0.13f, true, 1.7f);
		
		// ずらし分を加味してあいている間に吹き飛びを入れる
		Vector2 dir = execInfo.bOnLeft ? Vector2.right : Vector2.left;
		Vector2 startPos = execInfo.atkStatus.nowpos2;
		Vector2 endPos = startPos + dir * (execInfo.KnockBackVal + execInfo.rcvStatus.sizeH);
		
		var colLis = new List<Coroutine>();
		colLis.Add(StartCoroutine(NORVIRIX.Fade.FloatFade( (_t) =>
		{
			var pos = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);
			execInfo.atkStatus.setNowPos(pos);
		}, 0.15f ) ));
		
		yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
		
		// ムキムキ君 攻撃モーション
		colLis.Add(StartCoroutine(execInfo.MiniBody.script.ChangePose(MuscleStrongImpactMiniBody.EPoseType.Pose3)));
		yield return this.WaitForFixedSeconds(0.08f);

		var rcvStartPos = execInfo.rcvStatus.nowpos2;
		// Unlike the first two hits, the receiver's target is the ring's middle center raised by
		// PHANTOM_JUMP_MOVE rather than a knockback offset.
		var rcvEndPos = NIKU.RingMiddleCenter + Vector2.up * PHANTOM_JUMP_MOVE;
		
		// ヒットエフェクト
		_SetSkillHitEffect( G_SklUseID, G_SklHitID, execInfo.rcvStatus.nowpos, 0.25f, false, false, execInfo.atkStatus );
		// SE再生 3撃目。衝撃
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
		
		// Here damage is applied before the receiver is launched, while the first two hits apply
		// it at the end.
		var damage = BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)damage, false, false, true);
		
		// 集中線
		colLis.Add(StartCoroutine(execInfo.MiniBody.script.ShowComicLineEffect( 0.35f ) ) );
		
		// さらに吹き飛ぶ
		var x = 500f;
		// Launches the receiver toward rcvEndPos. The fourth argument is 180 with its sign taken
		// from bOnLeft, so the move mirrors for either side.
		execInfo.rcvBall.SetCommonJumpTurnTo(
			rcvEndPos,
			x,
			0.65f,
			180f * (execInfo.bOnLeft ? 1 : -1),
			10
			);
		yield return this.WaitForFixedSeconds( 0.8f );
		
		// ムキムキ君 攻撃モーション 戻る
		colLis.Add(StartCoroutine(execInfo.MiniBody.script.HideComicLineEffect()));
		yield return this.WaitForFixedSeconds( 0.3f );		
		
		// Swaps MiniBody back to the normal body before the attacker jumps after the receiver.
		execInfo.MiniBody.script.hideAll();
		execInfo.atkBall.SetBodyDispON();
		RingCamera.ZoomInFree(rcvEndPos.x, rcvEndPos.y, 0.25f, true, 1.1f);
		//飛んでいくアクションに移行する
		execInfo.atkBall.SetCommonJumpTurnTo(rcvEndPos + Vector2.up * 50,SD_OFS_JUMPHEIGHT
		                                     ,2f,0f,1);
		// Switching to the attack pattern waits until the jump reports it is ready.
		yield return execInfo.atkBall.WaitForConfReady();
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
	}

	private IEnumerator MuscleStrongImpact_Roll(MuscleStrongImpactHeadInfo execInfo)
	{
		// Snaps the attacker onto the receiver and hides both, so only skillEffect is visible for
		// MIXER_SCA_UP_MOVE seconds.
		execInfo.atkStatus.setNowPos(execInfo.rcvStatus.nowpos);
		execInfo.atkBall.SetCharaDispOFF();
		execInfo.rcvBall.SetCharaDispOFF();

		execInfo.skillEffect.SetActive(true);
		
		yield return this.WaitForFixedSeconds(MIXER_SCA_UP_MOVE);
	}
	
	private IEnumerator MuscleStrongImpact_Falling(MuscleStrongImpactHeadInfo execInfo)
	{
		var rcvStartPos = (Vector2)execInfo.rcvStatus.nowpos2;
		var atkStartPos = (Vector2)execInfo.atkStatus.nowpos2;
		
		var rcvEndPos = (Vector2)NIKU.RingMiddleCenter;
		// Both are eased with QuadOut over 0.15 s to the ring's middle center, with the attacker
		// kept 50 units above the receiver.
		var atkEndPos = rcvEndPos + Vector2.up * 50f;
		
		// 鉄球中心へズーム
		RingCamera.ZoomInFree(NIKU.RingMiddleCenter.x, NIKU.RingMiddleCenter.y, 0.15f, true, GOUKARIN_BOMB_WAIT_TIME);
		
		// バウンド移動 
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( (_t) => 
		{
			var atkPos = NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.QuadOut);
			execInfo.atkStatus.setNowPos(atkPos);
			
			var rcvPos = NikuEase.Lerp(rcvStartPos, rcvEndPos, _t, NikuEase.EASING.QuadOut);
			execInfo.rcvStatus.setNowPos(rcvPos);
		}, 0.15f ) );
	}

	private IEnumerator MuscleStrongImpact_FinalBlow( MuscleStrongImpactHeadInfo execInfo )
	{
		// Reverses Roll by showing both characters again and switching skillEffect off.
		execInfo.atkBall.SetCharaDispON();
		execInfo.rcvBall.SetCharaDispON();
		execInfo.skillEffect.SetActive(false);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		
		// Neither stored nor waited on; it is hidden again 0.8 s later in this method.
		StartCoroutine(execInfo.MiniBody.script.ShowComicLineEffect(0.45f));
		
		// ヒットストップ
		HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true);

		// リングにひび割れのギミックを出す
		GimicManager.Instance.SetGimicPrefab(
			0, 85,
			GimicManager.GIMIC_OBJ_ID.CRACK,
			5.0f, 1.0f, 1.0f
		);
		
		// ヒットエフェクト
		_SetSkillHitEffect( execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(), 0.5f, false, execInfo.isWeakPoint, execInfo.atkStatus );
		// SE再生 大きい衝撃
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
		
		// Same damage call as the earlier hits but passing 5 instead of 3.
		var damage = BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)damage, false, false, true);
		_StartSkillOnomatopoeia(execInfo.atkId, 100f, 120f);
		
		// リアクションの直前にバウンドをかける
		G_BoundEffect.SetBoundEx(60, 0.5f, false, 15);

		yield return this.WaitForFixedSeconds(0.8f);
		StartCoroutine(execInfo.MiniBody.script.HideComicLineEffect());
		
		yield return this.WaitForFixedSeconds(0.2f);
		// The camera is zoomed out here and again in Cleanup.
		RingCamera.ZoomOUT( 0.25f );
	}

	private IEnumerator MuscleStrongImpact_FinalPose(MuscleStrongImpactHeadInfo execInfo)
	{
		execInfo.atkBall.ChgChrIdleOFF();
		execInfo.atkBall.SetBodyDispOFF();
		// Forces a positive x scale so the final pose faces the same way whichever side was used,
		// undoing the flip from MoveToSide.
		execInfo.MiniBody.localScale = new Vector3(Mathf.Abs(execInfo.MiniBody.localScale.x), execInfo.MiniBody.localScale.y, execInfo.MiniBody.localScale.z);
		// Unlike the attack poses, this pose change is waited on before the pause.
		yield return StartCoroutine(execInfo.MiniBody.script.ChangePose(MuscleStrongImpactMiniBody.EPoseType.Pose4));
		yield return this.WaitForFixedSeconds(0.5f);
		
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_159, 1f);
		
		// The star effect is shown for 0.5 s, then MiniBody is hidden and the normal body is shown
		// again.
		execInfo.StarEffect.SetActive(true);
		yield return this.WaitForFixedSeconds(0.5f);
		execInfo.StarEffect.SetActive(false);
		
		yield return this.WaitForFixedSeconds(0.25f);
		execInfo.MiniBody.script.hideAll();
		execInfo.atkBall.SetCharaDispON();
	}
	
	// 終了処理
	private void MuscleStrongImpact_Cleanup(MuscleStrongImpactHeadInfo execInfo)
	{
		// Resets camera, idle, offsets and life gauge that the sequence changed on the attacker.
		RingCamera.ZoomOUT( 0.25f );
		execInfo.atkBall.ChgChrIdleON();
		execInfo.atkBall.SetOffsetPos(Vector2.zero);
		execInfo.atkBall.SetOffsetRotZ(0);
		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
		// 切り抜き解除(アタッカー)
		_DispSpChrEffectJump(true,execInfo.atkId);
		
		// レシーバーが生存していれば元に戻す
		if (execInfo.rcvStatus.isEnemyAlive)
		{
			execInfo.rcvBall.ChgChrIdleON(); 
			execInfo.rcvBall.SetOffsetRotZ(0);
			execInfo.rcvBall.SetOffsetPos(Vector2.zero);
			execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
			
			// 切り抜き解除(レシーバー)
			_DispSpChrEffectJump(true,execInfo.rcvId);
		}

		// After these four Destroy calls the info object's effects can no longer be used.
		execInfo.Zanzou.Destroy();
		execInfo.MiniBody.Destroy();
		execInfo.StarEffect.Destroy();
		execInfo.skillEffect.Destroy();
	}
	#endregion
	
	/// <summary>
	/// スキルアロー表示処理
	/// </summary>
	/// <param name="_firstFlag">ロックオンかどうか。最初にだけtrueで後はfalseでお願い</param>
	public void AnoaroCaneSkillArrow(bool _firstFlag)
	{
		// A 45-degree half-angle means a 90-degree fan; Preparation passes the same 45 to
		// SPFanAreaHitCheck.
		const float TARGET_RANGE_FAN = 45f;		// 扇範囲の「半」角度
		_InputAreaScale(_firstFlag, TARGET_RANGE_FAN, 2f);
	}

    #region イリュージョンケイン
    /// <summary>
    /// 『イリュージョンケイン』(SPスキル)
    /// 旧『アノアロケイン』　ちなみにエフェクトは『ドリームメイズ』のものを改変して使用。
    /// </summary>
    public void PhaseSP_AnoaroCane_Start()
    {
        var _sklInfo = new AnoaroCaneInfo(G_SklUseID);

        // Preparation runs before the coroutine so the phase status is SKLEXECWAIT and the target
        // list is fixed at once.
        _AnoaroCane_Preparation(_sklInfo);
        StartCoroutine(_PhaseSP_AnoaroCaneMain(_sklInfo));
    }

	// 本体
	private IEnumerator _PhaseSP_AnoaroCaneMain(AnoaroCaneInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The effect objects are created only after one fixed update.
		_AnoaroCane_PrefabSetup(_sklInfo);

		// 開始演出
		yield return StartCoroutine( StartToEndCutinCo() );

		// メイン演出
		yield return StartCoroutine( _AnoaroCane_FlameThrower(_sklInfo) );

		// ダメージ処理
		_AnoaroCane_ApplyDamage(_sklInfo);

		// The knockback runs in parallel with spMobAnaStart, and both are waited on before Exit
		// destroys the effects the knockback switches.
		yield return this.WaitForFixedSeconds( 0.3f );

		// バックステップのようなのさ
		var boundMove = StartCoroutine( _AnoaroCane_AttackerKnockBack(_sklInfo) );

		yield return StartCoroutine( spMobAnaStart(_sklInfo.totalDamage) );
		yield return boundMove;
		_PhaseSP_AnoaroCaneExit(_sklInfo);
	}

    private void _AnoaroCane_Preparation(AnoaroCaneInfo _sklInfo)
    {
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

        // Hits are checked in a fan from atkPos along the normalized ArrowVector with radius
        // AtkRadius; an empty list means no impact sound, no damage and an unchanged totalDamage.
        _sklInfo.targetList = SPFanAreaHitCheck(_sklInfo.atkId, _sklInfo.atkPos, ArrowVector.normalized, 45f, _sklInfo.AtkRadius);
        // Keeps only the hit targets in front of the filter.
        CommonDropOtherToFilterBack(_sklInfo, _sklInfo.targetList.Select(_hi => _hi.HitStatus).ToList());

        // 攻撃側準備
        _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        _sklInfo.atkBall.ClearOffsetRotZ();
        _sklInfo.atkBall.ChgChrIdleOFF();
        _DispSpChrEffectDefault(false);
    }

    private void _AnoaroCane_PrefabSetup(AnoaroCaneInfo _sklInfo)
    {
        // Builds the attack and down effects from the attacker's G_TransChrBase and the fire
        // effect from the ParticleEffect instance.
        _sklInfo.effectAttack = new SpSkillEffect<GameObject>(_sklInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
        _sklInfo.effectFire = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Fire");
        _sklInfo.effectDown = new SpSkillEffect<GameObject>(_sklInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Down");
    }

    private void _PhaseSP_AnoaroCaneExit(AnoaroCaneInfo _sklInfo)
    {
        // Exit runs after the knockback has finished using all three effects.
        _sklInfo.effectAttack.SafeDestroy();
        _sklInfo.effectFire.SafeDestroy();
        _sklInfo.effectDown.SafeDestroy();

        _sklInfo.atkBall.SetCharaDispON();
        _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        // Clears the move direction left from the knockback slide.
        _sklInfo.atkStatus.setMoveDir(0);
        _sklInfo.atkBall.ClearOffsetRotZ();
        _DispSpChrEffectDefault(true);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private IEnumerator _AnoaroCane_FlameThrower(AnoaroCaneInfo _sklInfo)
    {
        _sklInfo.atkBall.SetCharaDispOFF();
        _sklInfo.atkBall.SetShadowON();

        _sklInfo.effectAttack.SetActive(true);
        yield return this.WaitForFixedSeconds( 0.1f );
        _StartSkillOnomatopoeia( _sklInfo.atkId, 130f, 150f );

        // The fire is placed two attacker sizes along the arrow: with atkSize=50 and the arrow
        // pointing right, it sits 100 units to the right of atkPos.
        _sklInfo.effectFire.transform.localPosition = _sklInfo.atkPos + (Vector3)ArrowVector.normalized * _sklInfo.atkSize * 2f;
        // Rotates by the arrow's angle minus 90 about Z; for an arrow angle of 90 the rotation is
        // 0.
        _sklInfo.effectFire.transform.localRotation = Quaternion.AngleAxis(ArrowVector.GetAngleZ() - 90f, Vector3.forward);
		_sklInfo.effectFire.SetActive(true);

        // Targets switch to their damage pattern now, before damage is applied after this 2.1 s
        // wait.
        _sklInfo.targetList.ForEach(_hi => _hi.HitStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE));

        // Fireエフェクトは継続中なので、使用が終わったタイミングでExitを呼ぶ
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_126, 1f);
        yield return this.WaitForFixedSeconds(2.1f);
    }

    private IEnumerator _AnoaroCane_AttackerKnockBack(AnoaroCaneInfo _sklInfo)
    {
        // Four bounces, each 0.7 times the height and duration of the last: durations 0.3, 0.21,
        // 0.147 and about 0.103 add up to about 0.76 s, the MOVE_FLOAT_TIME of the slide.
        const int BOUND_CHR_CNT = 4;
        const float BOUND_CHR_TIME = 0.3f;
        const float BOUND_CHR_PER = 0.7f;

        yield return YieldInstructionCache.WaitForFixedUpdate;
        // 攻撃エフェクトOFF、体勢を戻すエフェクトON
        _sklInfo.effectFire.SetActive(false);
        _sklInfo.effectAttack.SetActive(false);
        _sklInfo.effectDown.SetActive(true);

        // 相手からベクトルの方向は逆向きなので、180度足して使用
        var knockBackDir = NikuMath.GetPoint2Ang(G_VectED, G_VectST) + 180;
        // The slide covers 1.5 times the attacker's size.
        var knockBackLength = _sklInfo.atkSize * 1.5f;
        Vector3 knockBackStartPos = _sklInfo.atkPos;
        Vector3 knockBackEndPos = knockBackStartPos + (Vector3)NikuMath.GetAng2Vect(knockBackLength, knockBackDir);

        // バックステップの移動時間は、最後の演出の待ち時間よりちょい長い
        const float MOVE_FLOAT_TIME = 0.76f;
        var boundMoveStatus = StartCoroutine(Fade.FloatFade((_t) =>
        {
            Vector3 boundMovePos = NikuEase.Lerp(knockBackStartPos, knockBackEndPos, _t, NikuEase.EASING.QuadOut);
            // _ChkWallHit may change knockBackDir and the position by ref before it is applied,
            // and the changed direction carries over to later frames.
            _ChkWallHit(_sklInfo.atkStatus, ref knockBackDir, ref boundMovePos.x, ref boundMovePos.y);
            _sklInfo.atkStatus.setNowPos(boundMovePos);
        }, MOVE_FLOAT_TIME));
        
        // ボンボンバウンド
        var BoundHeight = Vector2.up * _sklInfo.atkSize;
		var BoundTimeWork = BOUND_CHR_TIME;
		for (int bi = 0; bi < BOUND_CHR_CNT; bi++)
		{
			yield return StartCoroutine(Fade.FloatFade((_t) =>
			{
				// The bounce is an offset on the ball, so it stacks on top of the setNowPos slide
				// running at the same time.
				_sklInfo.atkBall.SetOffsetPos(NikuEase.LerpWave(Vector3.zero, BoundHeight, _t, NikuEase.EASINGWAVE.QuadOutInWave));
			}, BoundTimeWork));
			BoundHeight *= BOUND_CHR_PER;
			BoundTimeWork *= BOUND_CHR_PER;
		}
        
        // Waits 0.2 s after the bounces, then for the slide, which may already have finished.
        yield return this.WaitForFixedSeconds(0.2f);
        yield return boundMoveStatus;
    }

    private void _AnoaroCane_ApplyDamage(AnoaroCaneInfo _sklInfo)
    {
        // The impact sound plays once, and only if at least one target was hit.
        if (0 < _sklInfo.targetList.Count)
        {
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
        }
        
        // Fixed to false, so no hit effect in this skill shows a weak point.
        var isWeakPoint = false;

        foreach (var hitInfo in _sklInfo.targetList)
        {
            // Each target gets its own skill damage looked up by its HitId.
            var damage = (int)Instance.GetSkillDmage(hitInfo.HitId);
            var hitRes = ACTUAL_SP_UpdateDamageWithAddStatus(hitInfo.HitId, _sklInfo.atkId, damage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            hitInfo.HitBall.SetKnockBack();
            _SetSkillHitEffect(_sklInfo.atkId, hitInfo.HitId, hitInfo.HitStatus.nowpos, 0.25f, false, isWeakPoint, _sklInfo.atkStatus);
            SetHitDmagePos(hitInfo.HitId, _sklInfo.atkId, (int)hitRes, false, false, true);
            // Accumulates the int-cast results into totalDamage, which is handed to spMobAnaStart.
            _sklInfo.totalDamage += (int)hitRes;
        }
    }
    #endregion

	#region 零式孤月斬り
	/// <summary>
	/// SP攻撃 ズババ
	/// のシーケンス
	/// </summary>
	public void PhaseSP_LeftStraight()
	{
		var execInfo = new LeftStraightHeadInfo();
		execInfo.Initialize(G_SklUseID, G_SklHitID);
		// Sets SKLEXECWAIT before starting the coroutine, so the status is set before the
		// sequence's first frame.
		SetPhaseSts( PHASE_STS.SKLEXECWAIT );
		
		StartCoroutine(_PhaseSP_LeftStraight(execInfo));
	}
	/// <summary>
	/// SP攻撃 ズババ
	/// のスキルアロー表示処理
	/// </summary>
	public void LeftStraight_SkillArrow(bool _firstFlag)
	{
		// Uses the shared target-arrow update instead of the fan input area.
		_UpdateTagergetArrow(_firstFlag);
	}
	#endregion
}
