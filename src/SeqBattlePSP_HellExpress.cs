/*
 * Plays the Hell Express special move as a chain of coroutines on the shared battle sequence.
 * PhaseSP_HellExpress starts HellExpressMain, which builds one HellExpressInfo from the current
 * skill user and target and runs setup. It then awaits each stage in turn: grab, side run, turn,
 * run back, return, jump, cut-in and smash. Landing and the camera zoom-out run alongside the
 * follow-up turn before cleanup. Each stage reads the positions the previous stage left in the
 * info, and bystander damage accumulates in its totalDamage. HellExpressExit restores the display
 * and sets the turn-end phase on both the failed-setup and normal paths.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public partial class SeqBattle : UIBase{
	
	#region "コマンド：ヘルエクスプレス"
	public void PhaseSP_HellExpress()
	{
		// Returns at once; the battle phase only advances when HellExpressExit sets TURNEND at the
		// end of the coroutine.
		StartCoroutine(HellExpressMain());
	}
	
	// ヘルエクスプレス
	private IEnumerator HellExpressMain()
	{
		yield return new WaitForFixedUpdate();
		
		// 初期化
		var sklInfo = new HellExpressInfo(G_SklUseID, G_SklHitID);
		
		// 事前準備
		if (!HellExpressSetup(sklInfo)) {
			// A failed setup still goes through the exit routine so the phase still reaches
			// TURNEND.
			yield return StartCoroutine(HellExpressExit(sklInfo));
			yield break;
		}
		// カメラ始点移動
		yield return StartCoroutine(
			RingCamera.Instance.zoomInFreeCoroutine(0,sklInfo.rcvPos.y, 0.25f, false, null)
		);

		// 攻撃開始
		yield return StartCoroutine(HellExpressReady(sklInfo));
		
		// 横方向に走る
		yield return StartCoroutine(HellExpressSideRun(sklInfo));
		
		// 折返し
		yield return StartCoroutine(HellExpressTurn(sklInfo));
		
		// 横方向に走る（逆）
		yield return StartCoroutine(HellExpressSideRun(sklInfo));

		// さっきの距離に戻る
		yield return StartCoroutine(HellExpressReturn(sklInfo));
		
		// 上方向にジャンプ、投げつける頂点まで
		yield return StartCoroutine(HellExpressJump(sklInfo));
		
		// The cut-in plays after the target is lifted to its peak and before the slam.
		yield return StartCoroutine(StartToEndCutinCo());
		
		// 叩きつける～～
		yield return StartCoroutine(HellExpressSmash(sklInfo));
		
		// （誰も居なかった時用）十分長い溜め
		yield return this.WaitForFixedSeconds(1.0f);
		
		// 着地
		var coList = new List<Coroutine>();
		// Landing and zoom-out are started without waiting, so they overlap spMobAnaStart;
		// WaitForCoroutineGroup below joins them before the exit routine.
		coList.Add(StartCoroutine(HellExpressLanding(sklInfo)));
		
		// カメラズームアウト
		coList.Add(StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f)));

		// 巫女さんのターン
		yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));
		
		// 終了処理
		yield return this.WaitForCoroutineGroup(coList);
		yield return StartCoroutine(HellExpressExit(sklInfo));
	}
	
	// 事前準備
	private bool HellExpressSetup(HellExpressInfo _sklInfo)
	{
		// Collision candidates are targetable, non-summoned characters other than the grabbed one;
		// an empty list simply makes every hit check below find nothing.
		if ((_sklInfo.targetChrList = G_Ring.ChrList.FindAll(aChrStatus => 
		                                                     aChrStatus.isTargetChr() && !aChrStatus.chkSummonsChara() && aChrStatus.chrid != _sklInfo.rcvId)
		    ) == null) {
			return false;
		}
		
		// The slam effect hangs off the ParticleEffect object at the target's x and height 0, and
		// setup aborts if its script component is missing.
		_sklInfo.effectObject = new SpSkillEffect<HellExpressEffect>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Main);
		if (_sklInfo.effectObject.script == null) {
			return false;
		}
		_sklInfo.effectObject.localPosition = new Vector3(_sklInfo.rcvPos.x, 0, 0);
		
		_sklInfo.armObjectH = new SpSkillEffect<GameObject>(_sklInfo.rcvBall.gameObject, SpSkillEffectPrefabType.Other, "armH");
		// The arm scale is 0.56 times the attacker's chrScale, so chrScale 1.5 gives 0.84 on x and
		// y while z stays 1.
		const float armScale = 0.28F * 2.0F;
		_sklInfo.armObjectH.localScale = new Vector3(armScale * _sklInfo.atkStatus.chrScale, armScale * _sklInfo.atkStatus.chrScale, 1.0f);
		
		_sklInfo.armObjectV = new SpSkillEffect<GameObject>(_sklInfo.rcvBall.gameObject, SpSkillEffectPrefabType.Other, "armV");
		_sklInfo.armObjectV.localScale = new Vector3(armScale * _sklInfo.atkStatus.chrScale, armScale * _sklInfo.atkStatus.chrScale, 1.0f);
		
		// SP初期化
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
		
		// ダメージセット
		_sklInfo.firstDamage = _sklInfo.rcvStatus.getSklDmage();
		// Weakness and the weakness-adjusted damage are computed once here and reused for the
		// five-hit blow in HellExpressSideHitDamage.
		_sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId, -1, true);
		_sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);
		
		// ダメージ表示を隠す
		_sklInfo.atkLife.HideDamageAnime();
		_sklInfo.rcvLife.HideDamageAnime();
		_DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
		// Passing false turns off the gauge, idling, fires and weak status for both characters
		// until the exit routine turns them back on.
		HellExpressChange(false, _sklInfo.atkId, _sklInfo.rcvId);
		
		return true;
	}

	// 事後処理
	private IEnumerator HellExpressExit(HellExpressInfo _sklInfo)
	{
		yield return new WaitForFixedUpdate();
		// Restores the sorting flag that HellExpressReady cleared.
		SortFlag = true;
		
		// 掴みエフェクト非表示
		_sklInfo.effectObject.SafeDestroy();
		_sklInfo.armObjectH.SafeDestroy();
		_sklInfo.armObjectV.SafeDestroy();
		_DispSpChrEffectJump(true, _sklInfo.atkId, _sklInfo.rcvId);
		
		// 表示等初期化
		HellExpressChange(true, _sklInfo.atkId);
		// The attacker is always restored, but the target only while alive: its 180 to 270 degree
		// flip is reset, and it returns to the wait pose with effects on.
		if (isChrAlive(_sklInfo.rcvId)) {
			_sklInfo.rcvBall.SetOffsetRotZ(0f);
			_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			HellExpressChange(true, _sklInfo.rcvId);
		}
		
		SetPhaseSts(PHASE_STS.TURNEND);
	}
	
	// キャラ関連反転
	private void HellExpressChange(bool _b, params int[] _ids)
	{
		// Each id indexes both G_Ring.ChrList and G_ChrBall, so it must be valid in both.
		foreach (var id in _ids) {
			var chrStatus = G_Ring.ChrList[id];
			var chrBall = G_ChrBall[id];
			chrStatus.ControlLifeGaugeIfMyClientEnemy(_b);
			chrBall.ControlCharacterIdling(_b);
			chrBall.DispBackFire(_b);
			chrBall.SetWeakStatus(_b);
			chrBall._DispBossFire(_b);
		}
	}
	
	// ヘルエクスプレス　ダメージ受け前兆
	private IEnumerator HellExpressReady(HellExpressInfo _sklInfo)
	{
		// ノックバック中への衝突はやめる
		yield return StartCoroutine(_sklInfo.rcvBall.WaitKnockBack());
		
		// 何じゃこれ
		SortFlag = false;
		
		// コライダ移動を待つ
		yield return new WaitForEndOfFrame();
		
		// プライオリティ調整
		_sklInfo.atkBall.SetPriority(856);
		// The attacker's 856 draws it over the target's 852 during the grab; HellExpressSmash
		// swaps the two values for the slam.
		_sklInfo.rcvBall.SetPriority(852);
		
		// 移動子の掴み演出表示
		_sklInfo.armObjectH.SetActive(true);
		_sklInfo.SetArmDirH(!_sklInfo.isLeftStand);
		// The horizontal arm starts 50 units out on the attacker's side and slides to zero while
		// the attacker closes in.
		var armStartPos = (_sklInfo.isLeftStand ? Vector3.left : Vector3.right) * 50;
		_sklInfo.armObjectH.localPosition = armStartPos;
		
		// 掴む
		var atkStartPos = _sklInfo.atkPos;
		// The attacker settles standLength times GOUKARIN_FIRE_FEATHER_WAIT_TIME away from the
		// target, on the side it stands.
		var atkEndPos = _sklInfo.rcvPos + (_sklInfo.isLeftStand ? Vector3.left : Vector3.right) * (_sklInfo.standLength * GOUKARIN_FIRE_FEATHER_WAIT_TIME);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStartPos, atkEndPos, _t), false);
			_sklInfo.armObjectH.localPosition = NikuEase.Lerp(armStartPos, Vector3.zero, _t);
		}, 0.3f));
		
		// ひるみモーション
		_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		SoundManagerUI.Instance.PlaySE(SeId.SE_30);
		// Flinch pose, sound and a shake on the target before the run begins.
		yield return StartCoroutine(_sklInfo.rcvBall.SetCharaVibeTime(0.7f, 0.4f));
		
		// 加速
		yield return this.WaitForFixedSeconds(0.1f);
	}
	
	// ヘルエクスプレス　放り出しヒット
	private IEnumerator HellExpressSideRun(HellExpressInfo _sklInfo)
	{
		yield return new WaitForFixedUpdate();
		
		// The direction comes from the target's current side, so the second call runs back the
		// other way; x above 0 runs left, x of 0 or less runs right.
		bool dirLeft = _sklInfo.rcvPos.x > 0 ? true : false;
		var rcvStartPos = _sklInfo.rcvPos;
		// The end point is 315 minus the target's size from centre on the far side: rcvSize 40
		// starting at x 120 ends at x -275.
		var rcvEndPosX = dirLeft ? 
			-(315f - _sklInfo.rcvSize) 
			: 315f - _sklInfo.rcvSize;
		var rcvEndPos = new Vector3(rcvEndPosX, _sklInfo.rcvPos.y, _sklInfo.rcvPos.z);
		// 移動
		_sklInfo.SetArmDirH(dirLeft);
		// The attacker keeps a fixed offset on the trailing side and moves in step with the
		// target, pushing it.
		var atkOffset = (dirLeft ? Vector3.right : Vector3.left) * (_sklInfo.standLength * GOUKARIN_FIRE_FEATHER_WAIT_TIME);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			var rcvPos = NikuEase.Lerp(rcvStartPos, rcvEndPos, _t);
			_sklInfo.rcvStatus.setNowPos(rcvPos);
			_sklInfo.rcvBall.SetPos(rcvPos);
			// 連動
			var atkPos = rcvPos + atkOffset;
			_sklInfo.atkStatus.setNowPos(atkPos);
			_sklInfo.atkBall.SetPos(atkPos);
			// 他ターゲットとヒット処理
			HellExpressOtherHitCheck(_sklInfo, _sklInfo.atkPos);
		}, 0.3f));
		
		// 到達
		SoundManagerUI.Instance.PlaySE(SeId.SE_28);
		// On arrival the grabbed target takes five hits of the damage computed in setup.
		HellExpressSideHitDamage(_sklInfo);
		G_BoundEffect.SetBoundEx(30d, 0.5F);
		
		// 待つ
		yield return this.WaitForFixedSeconds(0.7f);
		
	}
		
	private IEnumerator HellExpressTurn(HellExpressInfo _sklInfo)
	{
		yield return new WaitForFixedUpdate();
		
		// 掴みエフェクト非表示
		_sklInfo.armObjectH.SetActive(false);
		
		yield return new WaitForFixedUpdate(); // 表示を待つかな
		
		// 距離調整
		bool dirLeft = _sklInfo.rcvPos.x < 0 ? true : false;
		// The attacker swaps sides around the target in 0.15 seconds: a target at x -275 has the
		// attacker start on its right and end on its left.
		var atkStartPos = _sklInfo.rcvPos + (dirLeft ? Vector3.right : Vector3.left) * (_sklInfo.standLength * GOUKARIN_FIRE_FEATHER_WAIT_TIME);
		var atkEndPos = _sklInfo.rcvPos + (dirLeft ? Vector3.left : Vector3.right) * (_sklInfo.standLength * GOUKARIN_FIRE_FEATHER_WAIT_TIME);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			var atkPos = NikuEase.Lerp(atkStartPos, atkEndPos, _t);
			_sklInfo.atkStatus.setNowPos(atkPos);
			_sklInfo.atkBall.SetPos(atkPos);
		}, 0.15f));
		
		// 掴みエフェクト表示
		_sklInfo.SetArmDirH(!dirLeft);
		_sklInfo.armObjectH.SetActive(true);
		yield return this.WaitForFixedSeconds(0.2f);
	}
	/// <summary>
	/// Pulls the attacker to half the stand distance, then carries both back to the target's
	/// recorded starting position with a shared hop.
	/// </summary>
	private IEnumerator HellExpressReturn(HellExpressInfo _sklInfo)
	{
		yield return this.WaitForFixedSeconds(0.1f);
		
		// 掴みエフェクト非表示
		_sklInfo.armObjectH.SetActive(false);

		// 戻り
		bool dirLeft = _sklInfo.rcvPos.x < 0 ? true : false;
		// Half of standLength here, against the wider distance used during the runs.
		var atkOffset = (dirLeft ? Vector3.right : Vector3.left) * (_sklInfo.standLength * 0.5f);
		var atkStartPos = _sklInfo.atkPos;
		var atkEndPos = _sklInfo.rcvPos + atkOffset;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			var atkPos = NikuEase.Lerp(atkStartPos, atkEndPos, _t);
			_sklInfo.atkStatus.setNowPos(atkPos);
		}, 0.1f));
		
		// リフト
		var rcvStartPos = _sklInfo.rcvPos;
		var rcvEndPos = _sklInfo.rcvInitialPos;
		atkStartPos = _sklInfo.atkPos;
		atkEndPos = rcvEndPos + atkOffset;
		// The hop offset comes from a QuadOutInWave between zero and 100 up and is applied to both
		// balls, so they rise and fall together.
		var JumpOffset = Vector2.up * 100;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			var atkPos = NikuEase.Lerp(atkStartPos, atkEndPos, _t);
			var rcvPos = NikuEase.Lerp(rcvStartPos, rcvEndPos, _t);
			var offset = NikuEase.LerpWave(Vector2.zero, JumpOffset, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0);
			
			_sklInfo.atkStatus.setNowPos(atkPos);
			_sklInfo.atkBall.SetPos(atkPos);
			_sklInfo.atkBall.SetOffsetPos(offset);
			
			_sklInfo.rcvStatus.setNowPos(rcvPos);
			_sklInfo.rcvBall.SetPos(rcvPos);
			_sklInfo.rcvBall.SetOffsetPos(offset);
		}, 0.2f));
	}
	/// <summary>
	/// Moves the attacker under the target and turns the target upside down, then dips slightly and
	/// lifts both higher.
	/// </summary>
	private IEnumerator HellExpressJump(HellExpressInfo _sklInfo)
	{
		yield return this.WaitForFixedSeconds(0.2f);
		
		// 上に飛ぶ
		var RiftHeight = Vector2.up * (_sklInfo.standLength * 2);
		var atkStartPos = _sklInfo.atkPos;
		// The attacker ends 0.3 of its own size to the right of the target.
		var atkEndPos = _sklInfo.rcvPos + Vector3.right * (_sklInfo.atkSize * 0.3f);

		// 発射
		_sklInfo.armObjectV.SetActive(true);
		// The vertical arm slides from 30 above to 40 below, scaled by the target's chrScale, on
		// top of the lift offset.
		var armStartPos = Vector3.up * 30 * _sklInfo.rcvStatus.chrScale;
		var armEndPos = Vector3.down * 40 * _sklInfo.rcvStatus.chrScale;
		_sklInfo.armObjectV.localPosition = armStartPos;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			var atkPos = NikuEase.Lerp(atkStartPos, atkEndPos, _t);
			_sklInfo.atkStatus.setNowPos(atkPos);
			_sklInfo.atkBall.SetPos(atkPos);
			// 相手体の向きを調整
			_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0, 180, _t));
			// 相手体を持ち上げ
			var offset = (Vector2)NikuEase.Lerp(Vector2.zero, RiftHeight, _t);
			_sklInfo.rcvBall.SetOffsetPos(offset);
			_sklInfo.armObjectV.localPosition = (Vector3)offset + NikuEase.Lerp(armStartPos, armEndPos, _t);
		}, 0.3f));
		
		// 微ディレイ
		var PushOffset = Vector2.down * 16;
		atkStartPos = _sklInfo.atkPos;
		var rcvStartPos = _sklInfo.rcvPos;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			// A brief 16-unit downward wave moves only the status positions, before the final
			// lift.
			var offset = NikuEase.LerpWave(Vector3.zero, PushOffset, _t, NikuEase.EASINGWAVE.LinearWave, 1.0f, 0.0f);
			_sklInfo.atkStatus.setNowPos(atkStartPos + offset);
			_sklInfo.rcvStatus.setNowPos(rcvStartPos + offset);
		}, 0.1f));
		
		var jumpHeight = 150.0f;
		// Lift height is 150 unless the attacker is above 290; then it is 440 minus its height,
		// clamped to 50..150: y 350 gives 90, y 420 gives 50.
		if (_sklInfo.atkPos.y > 290f) {
			// 上役職が底より高いならば高さ調整
			// 高さが変わらないようにする
			jumpHeight = Mathf.Clamp(440f - _sklInfo.atkPos.y, 50, jumpHeight);
		}
		var jumpOffsetTop = Vector2.up * jumpHeight;
		// 更に持ち上げ
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			// 微かに慣性を加える（リフト直後に僅かに上に加速し、ラスト間際に減速する）
			var offset = (Vector2)NikuEase.Lerp(Vector2.zero, jumpOffsetTop, _t, NikuEase.EASING.SinOut);
			_sklInfo.atkBall.SetOffsetPos(offset);
			// The target's offset stacks on RiftHeight so it stays held above the attacker during
			// the lift.
			_sklInfo.rcvBall.SetOffsetPos(RiftHeight + offset);
			_sklInfo.armObjectV.localPosition = (Vector3)RiftHeight + armEndPos + (Vector3)offset;
		}, 0.3f));
	}
	private IEnumerator HellExpressSmash(HellExpressInfo _sklInfo)
	{
		yield return this.WaitForFixedSeconds(0.2f);

		
		// 振り上げる
		var rcvOffsetPos = _sklInfo.rcvBall.GetOffsetPos();
		// The current target and arm offsets become the base for the swing up and the wind-up.
		var armOffsetPos = _sklInfo.armObjectV.localPosition;
		var SwingupOffsetTop = Vector2.up * 30;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			var offset = (Vector2)NikuEase.Lerp(Vector2.zero, SwingupOffsetTop, _t, NikuEase.EASING.SinOut);
			_sklInfo.rcvBall.SetOffsetPos(rcvOffsetPos + offset);
			_sklInfo.armObjectV.localPosition = armOffsetPos + (Vector3)offset;
		}, 0.5f));
		
		// 微ディレイ
		yield return this.WaitForFixedSeconds(0.2f);

		// 溜め
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			var offset = (Vector2)NikuEase.Lerp(SwingupOffsetTop, Vector2.zero, _t);
			_sklInfo.rcvBall.SetOffsetPos(rcvOffsetPos + offset);
			_sklInfo.armObjectV.localPosition = armOffsetPos + (Vector3)offset;
		}, DEVIL_WAIT_TIME));
		
		// 移動子の掴み演出非表示
		_sklInfo.armObjectV.SetActive(false);
		
		// プライオリティ調整
		_sklInfo.atkBall.SetPriority(852);
		// The target now draws above the attacker as it is slammed down.
		_sklInfo.rcvBall.SetPriority(856);
		
		// 引き戻して……
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			// Easing the target's offset back to zero is the slam itself.
			_sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(rcvOffsetPos, Vector2.zero, _t));
		}, DEVIL_WAIT_TIME));
		
		// 直後振動
		G_BoundEffect.SetBoundEx(50d, 0.4F);
		SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1.0f);
		// Shake, sound and onomatopoeia land together at impact.
		_StartSkillOnomatopoeia(_sklInfo.atkId, 30, 50, false);
		yield return this.WaitForFixedSeconds(0.1f);
		
		// 終エフェクト＋接触判定
		var coList = new List<Coroutine>();
		_sklInfo.effectObject.SetActive(true);
		// The smash animation and the hit check run at once, the check starting 0.1 seconds later;
		// the final damage follows only when both are done.
		coList.Add(StartCoroutine(_sklInfo.effectObject.script.SmashAnime()));
		// 接触判定　その前に、演出把握……
		yield return this.WaitForFixedSeconds(0.1f);
		coList.Add(StartCoroutine(HellExpressSmashHitCheck(_sklInfo)));
		yield return this.WaitForCoroutineGroup(coList);

		HellExpressLastDamage(_sklInfo);
	}

	private IEnumerator HellExpressLanding(HellExpressInfo _sklInfo)
	{
		yield return new WaitForFixedUpdate();
		
		// 戻る
		var coList = new List<Coroutine>();
		if (isChrAlive(_sklInfo.rcvId)) {
			coList.Add(StartCoroutine(
				NORVIRIX.Fade.FloatFade(_t => {
					// Continues the target's rotation from the 180 degrees left by the jump to
					// 270.
					var angle = NikuEase.Lerp(180, 270, _t);
					_sklInfo.rcvBall.SetOffsetRotZ(angle);
				}, 0.15f)
			));
		}

		var startPos = _sklInfo.atkPos;
		// The attacker steps back 1.5 stand lengths in a direction chosen by isLeftStand.
		var endPos = startPos + (_sklInfo.isLeftStand ? Vector3.right : Vector3.left) * (_sklInfo.standLength * 1.5f);
		var offsetHeight = _sklInfo.atkBall.GetOffsetPos().y;
		coList.Add(StartCoroutine(
			NORVIRIX.Fade.FloatFade(_t => {
				// Height eases from the current offset to zero, with SinWave output from 0 to 150
				// added on top.
				var offsetTop = Vector2.up * (NikuEase.Lerp(offsetHeight, 0, _t) + NikuMath.LerpWave(0, 150, _t, NikuMath.EASINGWAVE.SinWave));
				_sklInfo.atkBall.SetOffsetPos(offsetTop);
				_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t));
			}, 0.15f)
		));

		yield return this.WaitForCoroutineGroup(coList);
	}
	
	// 叩きつけ時の接触判定
	private IEnumerator HellExpressSmashHitCheck(HellExpressInfo _sklInfo)
	{
		yield return new WaitForFixedUpdate();
		
		// The slam hit area is a beam pointing straight down from height 440 at the target's x, as
		// wide as the attacker's size.
		var beamStartPos = new Vector2(_sklInfo.rcvPos.x, 440f);
		bool hitFlag = false;
		foreach (var targetChr in _sklInfo.targetChrList) {
			if (NikuMath.ChkBeamHit(beamStartPos, targetChr.nowpos2, -90, _sklInfo.atkSize, targetChr.sizeH)) {
				// ダメージ実施
				HellExpressOtherDamage(_sklInfo, targetChr.getChrid());
				hitFlag = true;
				// otherHitChrList gets each character at most once, even when it is hit in several
				// stages.
				if (!_sklInfo.otherHitChrList.Contains(targetChr)
				    && targetChr.getChrid() != _sklInfo.rcvId) {
					_sklInfo.otherHitChrList.Add(targetChr);
				}
				continue;
			}
		}
		// The sound plays once per slam, however many characters are hit.
		if (hitFlag) SoundManagerUI.Instance.PlaySE(SeId.SE_29);
	}
	
	// ヘルエクスプレス：横移動中の衝突判定
	private void HellExpressOtherHitCheck(HellExpressInfo _sklInfo, Vector2 atkPos)
	{
		foreach (var targetChr in _sklInfo.targetChrList) {
			int chrid = targetChr.getChrid();
			
			// コライダー内部にいるか
			if ((targetChr.nowpos2 - atkPos).magnitude <= targetChr.sizeH + _sklInfo.atkSize) {
				// ヒット済み判定
				if (HitManager.chkHit(_sklInfo.atkId, chrid)) {
					// HitManager keeps a character from being hit again every frame while it stays
					// inside the overlap.
					continue;
				}
				
				// ヒット処理
				HitManager.setHit(_sklInfo.atkId, chrid, atkPos);
				SoundManagerUI.Instance.PlaySE(SeId.SE_29);
				HellExpressOtherDamage(_sklInfo, chrid);
				if (!_sklInfo.otherHitChrList.Contains(targetChr)
				    && targetChr.getChrid() != _sklInfo.rcvId) {
					_sklInfo.otherHitChrList.Add(targetChr);
				}
			} else {
				// ヒット解除
				HitManager.clrHit(_sklInfo.atkId, chrid);
			}
		}
	}
	
	// ヘルエクスプレス：距離衝突
	private void HellExpressOtherDamage(HellExpressInfo _sklInfo, int _rcvId)
	{
		var rcvStatus = G_Ring.ChrList[_rcvId];
		
		// ヒットエフェクト
		_SetSkillHitEffect(_sklInfo.atkId, _rcvId, rcvStatus.nowpos, 0.25f, false, false, _sklInfo.atkStatus);
		// One hit at the character's skill damage; the returned amount goes into totalDamage,
		// which later feeds spMobAnaStart.
		int difDamage = (int)BKUP_SP_UpdateDmage(_rcvId, _sklInfo.atkId, (int)GetSkillDmage(_rcvId), 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(_rcvId, _sklInfo.atkId, difDamage, true);
		_sklInfo.totalDamage += difDamage;
		rcvStatus.chrBall.SetKnockBack();
	}
	
	// ヘルエクスプレス：放り出し時の横衝突
	private void HellExpressSideHitDamage(HellExpressInfo _sklInfo)
	{
		// ヒットエフェクト
		_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);
		// This result is not added to totalDamage, which only counts bystanders.
		BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
	}

	#endregion

}
