/*
 * Plays a one-target special move as a coroutine chain. Setup creates one effect on the attacker's
 * head and one on the target's head. A slap sequence, a lift-spin-and-drop sequence and a return
 * hop then run in order before Exit and TURNEND. A StrangleholdDropInfo built from the user and
 * hit IDs carries positions, damage values and the effects between these steps. If setup fails,
 * Exit runs at once. Exit destroys both effects and restores the attacker, but restores the target
 * only if it is still alive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region　しめあげどろっぷ 03  

public partial class SeqBattle {
	#region Constant

	#endregion

	#region Field

	#endregion

	#region 03 しめあげドロップ

	public void PhaseSP_StrangleholdDrop() {
		StartCoroutine(StrangleholdDropMain());
	}

	//ビジュアル側のフェーズまとめ制御
	private IEnumerator StrangleholdDropMain() {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		StrangleholdDropInfo sklInfo = new StrangleholdDropInfo(G_SklUseID, G_SklHitID);
		if (sklInfo == null) {
			SetPhaseSts(PHASE_STS.TURNEND);
			yield break;
		}

		StrangleholdDropSetup(sklInfo);

		// setupSafeF is false when either effect came back without a script.
		if (sklInfo.setupSafeF == false) {
			StrangleholdDropExit(sklInfo);
			SetPhaseSts(PHASE_STS.TURNEND);
			yield break;
		}

		yield return StartCoroutine(StrangleholdDropHarite(sklInfo));

		yield return StartCoroutine(StrangleholdDropNodowa(sklInfo));

		yield return this.WaitForFixedSeconds(1.0f);

		// The return hop runs while the enemy reaction plays, and the yield on the saved Coroutine
		// waits for the hop before zooming out.
		Coroutine tmpStatus = StartCoroutine(StrangleholdDropReturn(sklInfo));
		// てきの「いてえ」
		yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));

		yield return tmpStatus;

		yield return StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.2f));

		StrangleholdDropExit(sklInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	//初期化
	private void StrangleholdDropSetup(StrangleholdDropInfo _sklInfo) {
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

		// Both damage values and the weakness check are fixed here, before any animation runs.
		_sklInfo.firstDamage = _sklInfo.rcvStatus.getSklDmage();
		_sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId, -1, true, false, false);
		_sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);

		_sklInfo.rcvStatus.chrLife.HideDamageAnime();

		_DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);

		//-------------------------------
		StrangleholdDropAuraChange(false, _sklInfo.atkId, _sklInfo.rcvId);
		// The slap effect is parented to the attacker's head and the throat effect to the target's
		// head.
		_sklInfo.hariteObject = new SpSkillEffect<StrangleholdDropEffect>(_sklInfo.atkBall.G_BallHeadTrn.gameObject, SpSkillEffectPrefabType.Main);
		if (_sklInfo.hariteObject.script == null) {
			_sklInfo.setupSafeF = false;
			return;
		}
		_sklInfo.hariteObject.script.Setup(true, _sklInfo.isLeftStand, 1f);
		_sklInfo.nodowaObject = new SpSkillEffect<StrangleholdDropEffect>(_sklInfo.rcvBall.G_BallHeadTrn.gameObject, SpSkillEffectPrefabType.Main);
		if (_sklInfo.nodowaObject.script == null) {
			_sklInfo.setupSafeF = false;
			return;
		}
		// The throat effect is scaled by the size ratio, so an attacker at 1.5 against a target at
		// 1.0 gives 1.5.
		float scale = _sklInfo.atkStatus.chrScale / _sklInfo.rcvStatus.chrScale;
		_sklInfo.nodowaObject.script.Setup(false, _sklInfo.isLeftStand, scale);
		_sklInfo.setupSafeF = true;
	}

	//終了処理
	private void StrangleholdDropExit(StrangleholdDropInfo _sklInfo) {
		_sklInfo.hariteObject.SafeDestroy();
		_sklInfo.nodowaObject.SafeDestroy();

		_DispSpChrEffectJump(true, _sklInfo.atkId, _sklInfo.rcvId);
		// The attacker is always restored, while the target is only restored when it is alive.
		StrangleholdDropAuraChange(true, _sklInfo.atkId);
		//死んでたら戻さない
		if (isChrAlive(_sklInfo.rcvId)) {
			_sklInfo.rcvBall.SetOffsetRotZ(0.0f, false);
			_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			StrangleholdDropAuraChange(true, _sklInfo.rcvId);
		}
	}

	/// <summary>
	/// This toggles the same gauge, idle and fire state as the other move's helper, and
	/// additionally sets the weak-status display.
	/// </summary>
	private void StrangleholdDropAuraChange(bool _b, params int[] _ids) {
		foreach (int ii in _ids) {
			ChrStatus chrStatus = G_Ring.ChrList[ii];
			ChrBall chrBall = G_ChrBall[ii];
			if (_b) {
				chrStatus.ShowLifeGaugeIfMyClientEnemy();
				chrBall.ChgChrIdleON();
				chrBall.BackFireReStart();
			} else {
				chrStatus.HideLifeGaugeIfMyClientEnemy();
				chrBall.ChgChrIdleOFF();
				chrBall.BackFireStop();
			}
			chrBall._DispBossFire(_b);
			chrBall.SetWeakStatus(_b);
		}
	}

	private IEnumerator StrangleholdDropHarite(StrangleholdDropInfo _sklInfo) {
		yield return this.WaitForFixedSeconds(0.5f);
		yield return StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(_sklInfo.rcvId, _sklInfo.atkId, 0.5f));

		// The attacker stands standLength to the left or right of the target and a quarter of that
		// lower. With standLength 100 and a left stand, the offset is (-100, -25).
		Vector3 atkPos = _sklInfo.rcvStatus.nowpos + new Vector3(_sklInfo.isLeftStand ? -_sklInfo.standLength : _sklInfo.standLength, -_sklInfo.standLength * 0.25f, 0.0f);
		_sklInfo.atkStatus.setNowPos(atkPos);
		yield return this.WaitForFixedSeconds(0.2f);

		_sklInfo.hariteObject.SetActive(true);
		_sklInfo.hariteObject.script.AnimationPlay(_sklInfo.isLeftStand, 6);

		_sklInfo.rcvBall.SetCharaVibe(1.2f);

		G_BoundEffect.SetBoundEndless(BoundEffect.BOUNDPAT.HAGESHII2);

		// Six hits land 0.2 s apart, matching the 6 passed to AnimationPlay.
		for (int ii = 0; ii < 6; ii++) {
			_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
			StrangleholdDropDamageHarite(_sklInfo);

			yield return this.WaitForFixedSeconds(0.2f);
		}

		_sklInfo.rcvBall.ClrCharaVibe();
		G_BoundEffect.SetBoundFinish();
	}

	private IEnumerator StrangleholdDropNodowa(StrangleholdDropInfo _sklInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_sklInfo.nodowaObject.SetActive(true);

		Vector3 startAppearPos = _sklInfo.atkStatus.nowpos;
		// Over 0.2 s the attacker steps half of standLength toward the target while the target is
		// lifted by standLength.
		Vector3 endAppearPos = startAppearPos + new Vector3(_sklInfo.isLeftStand ? (_sklInfo.standLength / 2.0f) : -(_sklInfo.standLength / 2.0f), 0.0f, 0.0f);

		Vector2 RiftHeight = Vector2.up * _sklInfo.standLength;
		Action<float> action0 = (_t) => {
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(startAppearPos, endAppearPos, _t, NikuEase.EASING.Linear));

			Vector2 offsetPos = NikuEase.Lerp(Vector2.zero, RiftHeight, _t, NikuEase.EASING.Linear);
			_sklInfo.rcvBall.SetOffsetPos(offsetPos);
		};
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(action0, 0.2f));

		_sklInfo.rcvBall.SetCharaVibe(1.2f);
		yield return this.WaitForFixedSeconds(1.0f);
		_sklInfo.rcvBall.ClrCharaVibe();

		yield return StartCoroutine(StartToEndCutinCo(null, null));


		// Both characters rise 250 units together, and the target keeps its extra lift above the
		// attacker.
		Vector2 JumpHeight = Vector2.up * 250.0f;
		Action<float> action3 = (_t) => {
			Vector2 midMove = NikuEase.Lerp(Vector2.zero, JumpHeight, _t, NikuEase.EASING.Linear);
			_sklInfo.atkBall.SetOffsetPos(midMove);
			_sklInfo.rcvBall.SetOffsetPos(midMove + RiftHeight);
		};
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(action3, 0.15f));

		yield return YieldInstructionCache.WaitForFixedUpdate;

		//回転の基点を決める。
		Vector2 initAtkPos = _sklInfo.atkStatus.nowpos2 + _sklInfo.atkBall.GetOffsetPos();
		Vector2 initRcvPos = _sklInfo.rcvStatus.nowpos2 + _sklInfo.rcvBall.GetOffsetPos();
		// The spin orbits the target around the attacker, using the current angle and distance
		// between them; the start angle is normalized with ModRotVal and shifted by 360.
		double startOrbitAngle = NikuMath.GetPoint2Ang(initAtkPos, initRcvPos);
		double orbitLength = (initAtkPos - initRcvPos).magnitude;
		startOrbitAngle = NikuMath.ModRotVal(startOrbitAngle, 1) + 360.0f;
		// The swing is 120 degrees, with its direction set by which side the attacker stands on.
		double endOrbitAngle = _sklInfo.isLeftStand ? -120.0f : 120.0f;

		Action<float> action5 = (_t) => {
			double tmpAngle = startOrbitAngle + NikuEase.Lerp(0.0f, (float)endOrbitAngle, _t, NikuEase.EASING.Linear);

			Vector2 orbitPos = initAtkPos + NikuMath.GetAng2Vect(orbitLength, tmpAngle);

			// The target's base x follows the orbit while its base y stays at rcvInitialPos.y. The
			// rest of the height goes into its display offset, so the drawn position still lands
			// on the orbit point.
			Vector2 fixPos = new Vector3(orbitPos.x, _sklInfo.rcvInitialPos.y, 0);
			Vector2 FixRcvPosition = Vector2.up * (orbitPos.y - fixPos.y);

			float charaRotZ = NikuEase.Lerp(0.0f, (float)endOrbitAngle, _t, NikuEase.EASING.Linear);
			_sklInfo.atkBall.SetOffsetRotZ(charaRotZ, false);
			_sklInfo.rcvBall.SetOffsetRotZ(charaRotZ, false);
			_sklInfo.rcvBall.SetOffsetPos(FixRcvPosition);
			_sklInfo.rcvBall.SetPos(fixPos);
			_sklInfo.rcvStatus.setNowPos(fixPos);
		};
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(action5, 0.12f));

		yield return this.WaitForFixedSeconds(0.1f);

		// Both offsets shrink by the target's offset, so the target lands at zero offset and the
		// attacker keeps the same gap above it.
		Vector2 atkStartOffset = _sklInfo.atkBall.GetOffsetPos();
		Vector2 rcvStartOffset = _sklInfo.rcvBall.GetOffsetPos();
		Action<float> action = (_t) => {
			Vector2 fixPos = NikuEase.Lerp(Vector2.zero, rcvStartOffset, _t, NikuEase.EASING.Linear);
			_sklInfo.atkBall.SetOffsetPos(atkStartOffset - fixPos);
			_sklInfo.rcvBall.SetOffsetPos(rcvStartOffset - fixPos);
		};
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(action, 0.08f));

		// The drop damage is applied once, after the landing.
		StrangleholdDropDamageNodowa(_sklInfo);
	}

	private IEnumerator StrangleholdDropReturn(StrangleholdDropInfo _sklInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_sklInfo.nodowaObject.SetActive(false);

		float StartHeight = _sklInfo.atkBall.GetOffsetPos().y;
		// The attacker spins from 485 degrees back to zero, negated for a left stand, while its
		// height eases to zero with a 200-unit arc added.
		float startAngle = _sklInfo.isLeftStand ? -(360.0f + 125.0f) : (360.0f + 125.0f);
		//もどる
		Action<float> action = (_t) => {
			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(startAngle, 0.0f, _t, NikuEase.EASING.Linear), false);
			//高さ
			float fixHeight = NikuEase.Lerp(StartHeight, 0.0f, _t, NikuEase.EASING.Linear);
			fixHeight += NikuMath.LerpWave(0.0f, 200.0f, _t, NikuMath.EASINGWAVE.QuadWave);
			_sklInfo.atkBall.SetOffsetPos(Vector2.up * fixHeight);
		};

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(action, 0.3f));
	}
	#endregion
}
#endregion
