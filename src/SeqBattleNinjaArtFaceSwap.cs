/*
 * Runs the steps of two special-skill sequences inside the battle class. The
 * SwallowTailShovelShoot helpers share one info object: Setup must run first, because it computes
 * ShotAngle and creates the hole, ring and smoke effects that the dig, bump, move and landing
 * coroutines then animate. Its target and area methods apply damage, and Exit destroys the hole
 * and ring effects. CycloneBackBreaker starts from PhaseSP_CycloneBackBreaker, whose main
 * coroutine runs setup, lift, spin, jump, damage, return and exit in that order, then ends the
 * turn. The last two public methods only forward to other members.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Beltelio;

public partial class SeqBattle : UIBase
{
	//--------------------------------------------------
	private void SwallowTailShovelShootSetup(SwallowTailShovelShootInfo _sklInfo)
	{		
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
		// Rotation is reset to zero because the dig roll later lerps from 0 toward its target
		// angle.
		_sklInfo.atkBall.SetOffsetRotZ(0.0f, false);
		_sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		
		// Passing false hides the attacker's life gauge and stops its idle and back-fire for the
		// duration; Exit passes true to restore them.
		SwallowTailShovelShootChangeEffect(_sklInfo, false);
		
		// Raised by JumpOffset, the same offset BumpRing lifts the attacker to, so the throw angle
		// is measured from where the attacker will be in the air.
		Vector2 effectStaPos = _sklInfo.atkStatus.nowpos2 + SwallowTailShovelShootConst.JumpOffset;
		
		// 投げの角度を求める
		_sklInfo.ShotAngle = NikuMath.GetPoint2Ang(effectStaPos, _sklInfo.rcvStatus.nowpos2);
		
		// 投げる位置を求める
		float distAngle = 55.0f * _sklInfo.atkStatus.chrScale;
		// The throw point lies along ShotAngle from the raised point, at 55 scaled by chrScale;
		// with chrScale 1.2 that is 66 units.
		Vector3 shootPos = effectStaPos + NikuMath.GetAng2Vect(distAngle, _sklInfo.ShotAngle);
		
		// 穴エフェクトの座標を求める
		Vector3 holePos = shootPos - (Vector3)SwallowTailShovelShootConst.JumpOffset;
		
		// 煙エフェクトをセットしておく
		_sklInfo.smogEffect = new SpSkillEffect<GameObject>(_sklInfo.rcvBall.G_BallHeadTrn.gameObject);
		
		// 穴エフェクトをセットしておく
		_sklInfo.holeEffect = new SpSkillEffect<GameObject>(G_Transform.FindChild("LayerMove/LayerBOT/R3000/RingMat").gameObject, SpSkillEffectPrefabType.Other, "HolePrefab");
		
		// The same scale is shared by the hole and ring effects; z stays 1.
		Vector3 holeScale = new Vector3(_sklInfo.atkStatus.chrScale, _sklInfo.atkStatus.chrScale, 1f);
		_sklInfo.holeEffect.localScale = holeScale;
		_sklInfo.holeEffect.localPosition = holePos;
		
		// 投げエフェクトをセットしておく
		_sklInfo.ringEffect = new SpSkillEffect<SwallowTailShovelShootEffect>(_sklInfo.atkBall.GetTrans().gameObject, SpSkillEffectPrefabType.Other, "RingPrefab");
		
		_sklInfo.ringEffect.localScale = holeScale;
		// The ring is created under the attacker's ball, so its position is kept as an offset from
		// the attacker's nowpos; DugRing, BumpRing and MoveRing all work in this relative space.
		_sklInfo.ringEffect.localPosition = shootPos - _sklInfo.atkStatus.nowpos;
		
		// リングエフェクトの描画オフセットを設定
		_sklInfo.ringEffect.script.setDepth = ((180 >= _sklInfo.ShotAngle) && (_sklInfo.ShotAngle >= 0)) ? 100 : 150;
		
		// Setup leaves the phase waiting for skill execution.
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
	}

	//--------------------------------------------------
	private void SwallowTailShovelShootExit(SwallowTailShovelShootInfo _sklInfo)
	{
		// References are nulled after Destroy so a later step cannot touch a destroyed effect.
		_sklInfo.holeEffect.Destroy();
		_sklInfo.holeEffect = null;
		
		_sklInfo.ringEffect.Destroy();
		_sklInfo.ringEffect = null;
		
		// Restores the life gauge, idle and back-fire that Setup turned off.
		SwallowTailShovelShootChangeEffect(_sklInfo, true);
	}

	//--------------------------------------------------
	private void SwallowTailShovelShootChangeEffect(SwallowTailShovelShootInfo _sklInfo, bool _b)
	{
		// The jump effect is toggled with the same flag as the rest of this method.
		_DispSpChrEffectJump(_b, _sklInfo.atkId);
		
		// Setup calls this with false and Exit with true, so each suppression has a matching
		// restore.
		if (_b)
		{
			// ライフゲージを表示
			_sklInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

			_sklInfo.atkBall.ChgChrIdleON();
			
			_sklInfo.atkBall.BackFireReStart();
		}
		else
		{
			// ライフゲージを非表示
			_sklInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
			
			_sklInfo.atkBall.ChgChrIdleOFF();
			
			_sklInfo.atkBall.BackFireStop();
		}
	}

	//--------------------------------------------------
	private IEnumerator SwallowTailShovelShootDugRing(SwallowTailShovelShootInfo _sklInfo)
	{
		// 少し待ち
		yield return this.WaitForFixedSeconds(0.2f); // 土コロドロップ前に軽い待ち

        // 並列実行するコルーチンリスト
		List<Coroutine> coList = new List<Coroutine>();
		
		// 穴を掘る
		float rollAngle = (_sklInfo.atkStatus.nowpos.x < _sklInfo.rcvStatus.nowpos.x) ? SD_ROT_RETURNJUMP : KUMO_ROT_DOWNPC;
		// Roll angle depends on whether the attacker is left of the receiver; the roll runs in
		// parallel with the following waits.
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0.0f, rollAngle, _t));
		}, 0.3f)));
		
		// Waits while the roll coroutine keeps running.
		yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME); // 土コロドロップ前に軽い待ち
		
		// テンポア
		SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1.0f);
		
		// 画面をゆらす
		G_BoundEffect.SetBoundEx(30f, 0.25f, true, 15);
		
		// 穴を表示
		_sklInfo.holeEffect.SetActive(true);
		
		// リングを表示
		_sklInfo.ringEffect.SetActive(true);
		
		// The ring rises from JumpOffset below its setup position up to that position over 0.35 s.
		Vector3 endPos = _sklInfo.ringEffect.localPosition;
		Vector3 staPos = endPos - (Vector3)SwallowTailShovelShootConst.JumpOffset;
		
		// リングを投げる
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			_sklInfo.ringEffect.localPosition = NikuEase.Lerp(staPos, endPos, _t, NikuEase.EASING.QuadOut);
		}, 0.35f)));
		
		// Continues only after both the roll and the ring throw have finished.
		yield return this.WaitForCoroutineGroup(coList);
		
	}

	//--------------------------------------------------
	private IEnumerator SwallowTailShovelShootBumpRing(SwallowTailShovelShootInfo _sklInfo)
	{
		// 投にしん
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			// Lifts the attacker from zero to JumpOffset, the height that Setup assumed for the
			// throw origin.
			_sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector3.zero, (Vector3)SwallowTailShovelShootConst.JumpOffset, _t, NikuEase.EASING.QuadOut));
		}, 0.15f));
		
		yield return this.WaitForFixedSeconds(0.1f);
		
		// Base positions are captured once so the wave below is applied to fixed starts rather
		// than accumulating.
		Vector3 staPos = _sklInfo.atkStatus.nowpos;
		// A 100-unit vector along the throw angle sets the size of the shake.
		Vector3 ofsPos = NikuMath.GetAng2Vect(100.0f, _sklInfo.ShotAngle);
		
		Vector3 ringStaPos = _sklInfo.ringEffect.localPosition;
		
		// 震える
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			// The same bumpPos pushes attacker and ring in opposite directions: the attacker back
			// along the throw line, the ring forward.
			Vector3 bumpPos = NikuEase.LerpWave(Vector3.zero, ofsPos, _t, NikuEase.EASINGWAVE.LinearWave);
			_sklInfo.atkBall.SetPos(staPos - bumpPos);
			_sklInfo.ringEffect.localPosition = ringStaPos + bumpPos;
		}, 0.25f));
		
		// テンポア
		SoundManagerUI.Instance.PlaySE(SeId.SE_27, 1.0f);
		
		// オノマトペ
		_StartSkillOnomatopoeia(_sklInfo.atkId, 80f, 200f, false);
		
		// 画面をゆらす
		G_BoundEffect.SetBoundEx(30f, 0.25f, true, 15);
		
	}
	//--------------------------------------------------
	private IEnumerator SwallowTailShovelShootMoveRing(SwallowTailShovelShootInfo _sklInfo)
	{
		// Attacker position includes its jump offset; the ring's world position is rebuilt from
		// its attacker-relative offset.
		Vector3 staCharaPos = _sklInfo.atkStatus.nowpos + (Vector3)_sklInfo.atkBall.GetOffsetPos();
		Vector3 staRingPos = _sklInfo.atkStatus.nowpos + _sklInfo.ringEffect.localPosition;
		
		float flyTime = 0.0f;
		// The ring only flies if it is still nearer the attacker than the receiver is; otherwise
		// flyTime stays 0 and the flight is skipped.
		if (NikuMath.GetPoint2Dist(staCharaPos, staRingPos) < NikuMath.GetPoint2Dist(staCharaPos, _sklInfo.rcvStatus.nowpos2))
		{
			// Speed is 40 units per fixed step: a ring 400 units from the receiver flies for 10 ×
			// K_FIXED_DELTA_TIME.
			flyTime = (float)(K_FIXED_DELTA_TIME * (NikuMath.GetPoint2Dist(staRingPos, _sklInfo.rcvStatus.nowpos2) / 40.0f));
		}
		
		if (flyTime > 0.0f)
		{
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
				// Subtracting nowpos converts the lerped world position back into the ring's
				// attacker-relative space.
				_sklInfo.ringEffect.localPosition = NikuEase.Lerp(staRingPos, _sklInfo.rcvStatus.nowpos , _t, NikuEase.EASING.Linear) - _sklInfo.atkStatus.nowpos;
			}, flyTime));
		}
		
		// 土コロ消去
		_sklInfo.ringEffect.SetActive(false);
		
		// 土煙表示
		_sklInfo.smogEffect.SetActive(true);
		
		// ShockWave
		ShowCommonShockWaveEffect(_sklInfo, _sklInfo.rcvStatus.nowpos, SwallowTailShovelShootConst.ShockWaveHitSizeDict[_sklInfo.skillRank]);
		
	}

	//--------------------------------------------------
	private IEnumerator SwallowTailShovelShootLanding(SwallowTailShovelShootInfo _sklInfo)
	{
		// Returns the attacker's offset from JumpOffset to zero, undoing the BumpRing lift.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			_sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp((Vector3)SwallowTailShovelShootConst.JumpOffset, Vector3.zero, _t, NikuEase.EASING.Linear));
		}, 0.15f));
	}

	//--------------------------------------------------
	private int SwallowTailShovelShootTarget(SwallowTailShovelShootInfo _sklInfo)
	{
		// テンポア
		SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1.0f);
		
		// The hit effect is placed at the receiver before damage is computed and shown.
		_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos, 0.25f, false, false, _sklInfo.atkStatus);

		//PVPWin-39きずなの成長(累乗から連鎖につくりなおし、また組継承条件追加) HIT_COUNT_TYPEを追加
		int hitDmage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, (int)GetSkillDmage(_sklInfo.rcvId), -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		// Shows the computed damage, then knocks the receiver back; the value is returned for the
		// caller's total.
		SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, hitDmage);
		
		_sklInfo.rcvBall.SetKnockBack();
		
		return hitDmage;
	}

	//--------------------------------------------------
	private int SwallowTailShovelShootArea(SwallowTailShovelShootInfo _sklInfo)
	{
		// Sums damage over every other character caught in the shockwave.
		int hitSum = 0;
		
		// 当たり判定サイズを拡大補正
		float hitSize = 70f;
		// Ranks missing from the dictionary keep the 70 default.
		if(SwallowTailShovelShootConst.ShockWaveHitSizeDict.ContainsKey(_sklInfo.skillRank))
		{
			hitSize = SwallowTailShovelShootConst.ShockWaveHitSizeDict[_sklInfo.skillRank];
		}

		// Scans 20 character slots, skipping the main receiver, which takes its damage in the
		// target method.
		for (int i = 0; i < 20; i++)
		{
			if (i == _sklInfo.rcvId) continue; // 指定ターゲットは除く
			if (!isTargetChr(i)) continue; // 対象外
			
			ChrStatus target = G_Ring.ChrList[i];
			
			// 半径による衝突判定
			float dist = hitSize + _sklInfo.rcvStatus.sizeH + target.sizeH * 0.5f;
			// Distance is measured from the receiver, where the shockwave is shown.
			float len = Vector2.Distance(_sklInfo.rcvStatus.nowpos2, target.nowpos2);
			if (len > dist) continue;
			
			_SetSkillHitEffect(_sklInfo.atkId, i, target.nowpos, 0.25f, false, false, _sklInfo.atkStatus);
			
			//PVPWin-39きずなの成長(累乗から連鎖につくりなおし、また組継承条件追加) HIT_COUNT_TYPEを追加（STARTだと、2回なら通常スキルのダメージ2倍になる）
			int damage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(i, _sklInfo.atkId, (int)GetSkillDmage(i), 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			SetHitDmagePos(i, _sklInfo.atkId, damage);
			target.chrBall.SetKnockBack();
			
			hitSum += damage;
		}
		
		return hitSum;
	}
	
	//--------------------------------------------------
	// シクロン・バックブリーカー
	//--------------------------------------------------
	public void PhaseSP_CycloneBackBreaker()
	{
		// The skill runs as a coroutine so each stage can wait on timed animations.
		StartCoroutine(CycloneBackBreakerMain());
	}
	private IEnumerator CycloneBackBreakerMain()
	{
		// Waits one fixed update, then captures the attacker and receiver IDs into the info
		// object.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		CycloneBackBreakerInfo sklInfo = new CycloneBackBreakerInfo(G_SklUseID,G_SklHitID);
		
		// Setup must come first: it stores weakness, damage and the swirl effect that later stages
		// read.
		CycloneBackBreakerSetup(sklInfo);
		RingCamera.ZoomINCHR(sklInfo.atkId, sklInfo.atkId, 0.2f);
		
		yield return this.WaitForFixedSeconds(0.2f);
		
		// The cut-in plays in full before the lift begins.
		yield return StartCoroutine(StartToEndCutinCo());
		
		yield return StartCoroutine(CycloneBackBreakerLift(sklInfo));
		
		yield return StartCoroutine(CycloneBackBreakerRole(sklInfo));
		
		yield return StartCoroutine(CycloneBackBreakerJump(sklInfo));
		
		// 攻撃開始
		// ライフゲージを表示
		sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
		
		// Total damage is the main hit plus every area hit, passed on to spMobAnaStart.
		int allDamage = CycloneBackBreakerDamage(sklInfo);
		allDamage +=  CycloneBackBreakerDamageArea(sklInfo);
		
		yield return this.WaitForFixedSeconds(1.0f);
		
		// The return motion is started but not awaited, so it runs alongside the zoom-out and
		// spMobAnaStart.
		var tmpStatus = StartCoroutine(CycloneBackBreakerReturn(sklInfo));
		
		RingCamera.ZoomOUT(0.25f);

		yield return StartCoroutine(spMobAnaStart(allDamage));

		// Waits for the return motion before the exit step.
		yield return tmpStatus;
		
		yield return StartCoroutine(CycloneBackBreakerExit(sklInfo));
		
		
		// The turn ends only after exit has restored effects.
		SetPhaseSts(PHASE_STS.TURNEND);
	}
	//--------------------------------------------------
	private void CycloneBackBreakerSetup(CycloneBackBreakerInfo _sklInfo)
	{
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
		
		// Weakness is checked once here; CycloneBackBreakerDamage reuses the stored hitWeak and
		// hitDamage.
		_sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId, -1, true, false, false);
		_sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);
		
		// 全員のオーラをやめる
		CycloneBackBreakerAuraChange(false, _sklInfo.atkId, _sklInfo.rcvId);
		
		// ダメージアニメを抑制
		_sklInfo.rcvStatus.chrLife.HideDamageAnime();
		
		// 引きずり込むエフェクトセット
		_sklInfo.uzuObject = new SpSkillEffect<CycloneBackBreakerEffect>(_sklInfo.rcvBall.G_BallHeadTrn.gameObject);
		
	}
	//--------------------------------------------------
	private IEnumerator CycloneBackBreakerExit(CycloneBackBreakerInfo _sklInfo)
	{
		// エフェクト消去
		if(_sklInfo.uzuObject != null)
		{
			// The null check lets Exit run even if the swirl effect was already cleared.
			_sklInfo.uzuObject.Destroy();
			_sklInfo.uzuObject = null;
		}
		
		// 全員のオーラをもどす
		CycloneBackBreakerAuraChange(true, _sklInfo.atkId);
		
		// 落下してる可能性もあるので生存チェック
		if(isChrAlive(_sklInfo.rcvId))
		{
			// Resets the receiver's pose and rotation left over from the spin.
			SetCharaPat(_sklInfo.rcvId, NIKU_ENUMS.DISPPAT.WAIT);
			_sklInfo.rcvBall.SetOffsetRotZ(0, false);
			_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			CycloneBackBreakerAuraChange(true, _sklInfo.rcvId);
		}
		
		// Zooms out again, since exit may run while the camera is still zoomed.
		RingCamera.ZoomOUT(0.25f);
		
		yield return this.WaitForFixedSeconds(0.5f);

	}
	//--------------------------------------------------
	private void CycloneBackBreakerAuraChange(bool _b, params int[] _ids)
	{
		// Each ID given is switched on or off the same way.
		foreach (int chrID in _ids)
		{
			ChrStatus      chrstatus = G_Ring.ChrList[chrID];
			ChrBall        ball      = G_ChrBall[chrID];
		
			_DispSpChrEffectJump(_b, chrID);

			if (_b)
			{
				// ライフゲージを表示
				chrstatus.ShowLifeGaugeIfMyClientEnemy();

				ball.ChgChrIdleON();
				
				ball.BackFireReStart();
			}
			else
			{
				// ライフゲージを非表示
				chrstatus.HideLifeGaugeIfMyClientEnemy();
				
				ball.ChgChrIdleOFF();
			
				ball.BackFireStop();
			}

			// Weak status and boss fire follow the same flag for every character.
			ball.SetWeakStatus(_b);
		
			ball._DispBossFire(_b);

			// The special aura is toggled only in PVP mode.
			if (GetBattleMode() == SessionMode.PVP) {
				ball.SetSpKkdAuraEffect(_b);
			}

		}
	}
	//--------------------------------------------------
	private IEnumerator CycloneBackBreakerLift(CycloneBackBreakerInfo _sklInfo)
	{
		// 開始位置
		Vector3 atkStartPos = _sklInfo.atkStatus.nowpos;
		// Start positions are captured before the attacker's preliminary move, so the receiver is
		// pulled to where the attacker began.
		Vector3 rcvStartPos = _sklInfo.rcvStatus.nowpos;
		
		yield return StartCoroutine( CommonOffsetJumpPreliminaryMove(_sklInfo.atkStatus) );
		
		// This flag is cleared again with clrStatusFlag in CycloneBackBreakerJump after the drop.
		_sklInfo.rcvStatus.setStatusFlag(134217728ul);
		_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		
		// 引きずり込みされる
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			// Height is riftWidth reached linearly, plus a wave of up to 120, while the receiver
			// slides to the attacker and tips to 90 degrees.
			float rcvOffsetY = NikuEase.Lerp(0.0f, _sklInfo.riftWidth, _t, NikuEase.EASING.Linear);
			
			rcvOffsetY += NikuMath.LerpWave(0.0f, 120.0f, _t, NikuMath.EASINGWAVE.QuadWave);
			_sklInfo.rcvBall.SetOffsetPos(Vector2.up * rcvOffsetY);
			
			_sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(rcvStartPos, atkStartPos, _t), false);
			
			_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0.0f, 90f, _t));
		}, 0.4f));
		// The shadow stays off until the drop in CycloneBackBreakerJump.
		_sklInfo.rcvBall.SetShadowOFF();
		
		// テンポア
		SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1.0f);
		
		// 錐揉み準備
		yield return this.WaitForFixedSeconds(0.2f);

	}
	//--------------------------------------------------
	private IEnumerator CycloneBackBreakerRole(CycloneBackBreakerInfo _sklInfo)
	{
		// 振動開始
		G_BoundEffect.SetBoundEndless(8.0f);
		
		// 表示開始
		if( (_sklInfo.uzuObject != null) && (_sklInfo.uzuObject.obj != null) )
		{
			_sklInfo.uzuObject.obj.SetActive(true);
			
			// Swirl time scales inversely with receiver size: chrScale 0.5 gives 2.5 × 2 = 5.0.
			_sklInfo.uzuObject.script.UzuAnimationIN(2.5f * (1f / _sklInfo.rcvStatus.chrScale));
		}
		
		// テンポア
		SoundManagerUI.Instance.PlaySE(SeId.SE_122, 1.0f);
		
		// Each short fade sets rotation absolutely, so every one restarts from its own start
		// angle.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(90.0f, 0.0f, _t, NikuEase.EASING.Linear));
		}, 0.08f));
		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0.0f, KUMO_ROT_DOWNPC, _t, NikuEase.EASING.Linear));
		}, 0.24f));
		
		// テンポア
		SoundManagerUI.Instance.PlaySE(SeId.SE_122, 1.0f);
		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0.0f, KUMO_ROT_DOWNPC, _t, NikuEase.EASING.Linear));
		}, 0.16f));
		
		// -3960 degrees is 11 full turns; tmpcnt advances once per eleventh of the fade, and the
		// sound plays on even counts, about every other turn.
		int tmpcnt = 0;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0.0f, -3960.0f, _t, NikuEase.EASING.Linear));
			if( (_t / (1.0f / 11.0f)) > tmpcnt)
			{
				tmpcnt++;
				if( (tmpcnt % 2) == 0)
				{
					// テンポア
					SoundManagerUI.Instance.PlaySE(SeId.SE_122, 1.0f);
				}
			}
		}, 0.88f));
		
		// テンポア
		SoundManagerUI.Instance.PlaySE(SeId.SE_122, 1.0f);
		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0.0f, KUMO_ROT_DOWNPC, _t, NikuEase.EASING.Linear));
		}, 0.16f));
		
		// 表示終了
		if(_sklInfo.uzuObject.script != null)
		{
			_sklInfo.uzuObject.script.UzuAnimationOUT();
		}
		
		// テンポア
		SoundManagerUI.Instance.PlaySE(SeId.SE_122, 1.0f);
		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0.0f, KUMO_ROT_DOWNPC, _t, NikuEase.EASING.Linear));
		}, 0.24f));
		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0.0f, -180.0f, _t, NikuEase.EASING.Linear));
		}, 0.16f));
		
		// 振動終了
		G_BoundEffect.SetBoundFinish();
		
	}
	//--------------------------------------------------
	private IEnumerator CycloneBackBreakerJump(CycloneBackBreakerInfo _sklInfo)
	{
		// ワンクッション置く
		yield return this.WaitForFixedSeconds(0.1f);
		
		// 相手の体制を崩す
		Vector3 startPos = _sklInfo.atkStatus.nowpos;
		// The receiver dips 24 units below the attacker and back, using the wave lerp.
		Vector3 endPos = _sklInfo.atkStatus.nowpos - (Vector3.up * 24.0f);
		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			_sklInfo.rcvStatus.setNowPos(NikuEase.LerpWave(startPos, endPos, _t, NikuEase.EASINGWAVE.LinearWave), false);
		}, 0.1f));
		
		float JumpHight = 340f;
		float JumpMargin = 120f;
		
		float tmpPos = JumpHight + _sklInfo.atkStatus.nowpos.y;
		// Caps the peak at 440 + 120 = 560: at y = 300, 640 exceeds it by 80, so the height
		// becomes 260.
		if ( tmpPos >= (440f + JumpMargin) )
		{
			JumpHight -= tmpPos - (440f + JumpMargin);
		}
		
		// 巻き込み位置
		Vector2 atkEndOffset = Vector2.up * (JumpHight + _sklInfo.atkWidth);
		Vector2 rcvStaOffset = Vector2.up * _sklInfo.riftWidth;
		Vector2 rcvEndOffset = Vector2.up * JumpHight;
		
		List<Coroutine> coList = new List<Coroutine>();
		
		// 上昇準備
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0.0f, -180.0f, _t, NikuEase.EASING.QuadIn));
			_sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector3.zero, (Vector3)atkEndOffset, _t, NikuEase.EASING.QuadOut));
		}, 0.4f)));
		
		// 上昇
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			_sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp((Vector3)rcvStaOffset, (Vector3)rcvEndOffset, _t, NikuEase.EASING.QuadOut));
		}, 0.3f)));
		
		// Waits for both the attacker's flip and the receiver's rise.
		yield return this.WaitForCoroutineGroup(coList);
		
		// 硬直時間
		yield return this.WaitForFixedSeconds(0.3f);
		
		Vector2 downOffset = Vector2.up * _sklInfo.atkWidth;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			// Both fall together: the attacker to atkWidth above the ground, the receiver to zero
			// offset.
			_sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp((Vector3)atkEndOffset, (Vector3)downOffset, _t, NikuEase.EASING.Linear));
			_sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp((Vector3)rcvEndOffset, Vector3.zero, _t, NikuEase.EASING.Linear));
		}, 0.2f));
		
		// Clears the flag set in the lift.
		_sklInfo.rcvStatus.clrStatusFlag(134217728ul);
		
		// 落とす
		_sklInfo.rcvBall.SetShadowON();
		// The crack is placed at the attacker's position, where the receiver lands.
		GimicManager.Instance.SetGimicPrefab(_sklInfo.atkStatus.nowpos.x, _sklInfo.atkStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK);
		
		// ShockWave
		ShowCommonShockWaveEffect(_sklInfo, _sklInfo.rcvStatus.nowpos, CycloneBackBreakerConst.ShockWaveHitSizeDict[_sklInfo.skillRank]);
		
		// オノマトペ
		_StartSkillOnomatopoeia(_sklInfo.rcvId, 0f, 150f, true);
		
		// テンポア
		SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1.0f);
		
		// 画面をゆらす
		G_BoundEffect.SetBoundEx(40f, 0.3f, false, 15);
	}
	//--------------------------------------------------
	private IEnumerator CycloneBackBreakerReturn(CycloneBackBreakerInfo _sklInfo)
	{
		// 相手の体制を戻す
		Vector3 startPos = _sklInfo.atkStatus.nowpos;
		float standLen = _sklInfo.atkStatus.sizeH + _sklInfo.rcvStatus.sizeH;
		// Steps standLen toward the origin on each axis: start (200, -50) with standLen 60 ends at
		// (140, 10).
		Vector3 endPos = new Vector3((startPos.x > 0) ? -standLen : standLen, (startPos.y > 0) ? -standLen : standLen, 0f) + startPos;
		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear), false);
			// Undoes the -180 flip from the jump while arcing up to 200 on top of the falling
			// atkWidth offset.
			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(-180.0f, 0.0f, _t, NikuEase.EASING.Linear));
			
			float offsetY = NikuEase.Lerp(_sklInfo.atkWidth, 0f, _t, NikuEase.EASING.Linear);
			offsetY += NikuMath.LerpWave(0.0f, 200.0f, _t, NikuMath.EASINGWAVE.QuadWave);
			_sklInfo.atkBall.SetOffsetPos(Vector2.up * offsetY);
			
		}, 0.3f));
		
	}
	//--------------------------------------------------
	private int CycloneBackBreakerDamage(CycloneBackBreakerInfo _sklInfo)
	{
		// Read before the damage update, so the popup shows the difference between the two.
		int skillDmage = _sklInfo.rcvStatus.getSklDmage();
		int actualDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		
		// A down-dead receiver gets status flag 1024.
		if(isDownDead(_sklInfo.rcvId))
		{
			_sklInfo.rcvStatus.setStatusFlag(1024ul);
		}
		
		// Uses the stored weakness result so the effect matches the setup damage.
		_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.atkStatus.nowpos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);
		SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, actualDamage - skillDmage);
		
		return actualDamage;
	}
	//--------------------------------------------------
	private int CycloneBackBreakerDamageArea(CycloneBackBreakerInfo _sklInfo)
	{
		int hitSum = 0;
		
		float hitSize = 70f;
		if(CycloneBackBreakerConst.ShockWaveHitSizeDict.ContainsKey(_sklInfo.skillRank))
		{
			hitSize = CycloneBackBreakerConst.ShockWaveHitSizeDict[_sklInfo.skillRank];
		}
		
		for (int i = 0; i < 20; i++)
		{
			if (i == _sklInfo.rcvId) continue; // 指定ターゲットは除く
			if (!isTargetChr(i)) continue; // 対象外
			
			ChrStatus target = G_Ring.ChrList[i];
			
			// 半径による衝突判定
			float dist = hitSize + _sklInfo.rcvStatus.sizeH + target.sizeH * 0.5f;
			// Distance is measured from the attacker, where the receiver is dropped.
			float len = Vector2.Distance(_sklInfo.atkStatus.nowpos2, target.nowpos2);
			if (len > dist) continue;
			
			_SetSkillHitEffect(_sklInfo.atkId, i, target.nowpos, 0.25f, false, false, _sklInfo.atkStatus);
			
			//PVPWin-39きずなの成長(累乗から連鎖につくりなおし、また組継承条件追加) HIT_COUNT_TYPEを追加（STARTだと、2回なら通常スキルのダメージ2倍になる）
			int damage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(i, _sklInfo.atkId, (int)GetSkillDmage(i), 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			SetHitDmagePos(i, _sklInfo.atkId, damage);
			target.chrBall.SetKnockBack();
			
			hitSum += damage;
		}
		
		return hitSum;
	}
	//--------------------------------------------------
	public void PhaseNinjaArtFaceSwapStart()
	{
		// Forwards to the internal start routine.
		_PhaseNinjaArtFaceSwapStart();
	}
	public void NinjaArtFaceSwapSkillArrow(bool _firstFlag)
	{
		// Forwards the first-call flag to the target-arrow update.
		_UpdateTagergetArrow(_firstFlag);
	}
}
