/*
 * Plays a special move as a chain of Unity coroutines on the partial SeqBattle class. The attacker
 * leaves the screen and a sea background fades in. A boat effect carrying the attacker then drops
 * in and crosses the ring along shuffled paths, damaging each target it touches. Finally the
 * background fades out and the attacker falls back to the ring. One DotouHokakeBuneInfo per use
 * carries the effects, positions, pass counter and total damage between the steps. Setup must
 * succeed before any other step runs, and Exit runs on both the failure and the normal path before
 * the phase is set to TURNEND.
 */
using Beltelio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region　どうとう直撃船 02

public partial class SeqBattle {
	#region Constant


	#endregion

	#region Field

	#endregion

	#region 02 どうとう直撃船        

	public void PhaseDotouHokakeBuneStart() {
		_PhaseDotouHokakeBuneStart();
	}

	//ビジュアル側のフェーズまとめ制御
	private void _PhaseDotouHokakeBuneStart() {
		// The user is put in its wait pose with no tilt before the coroutine starts; the coroutine
		// later moves the phase on to TURNEND.
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		G_ChrBall[G_SklUseID].SetOffsetRotZ(0.0f, false);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_DotouHokaeBune());
	}

	private IEnumerator _PhaseSP_DotouHokaeBune() {
		//必要
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The info object is the only state shared by the steps below, so each step reads what the
		// previous one left in it.
		DotouHokakeBuneInfo sklInfo = new DotouHokakeBuneInfo(G_SklUseID);

		//倒れたり死んでたら失敗
		if (DotouHokakeBuneSetUp(sklInfo) == false) {
			// Exit still runs on failure because Setup has already hidden the attacker's effects
			// and may have created some effect objects.
			DotouHokakeBuneExit(sklInfo);
			SetPhaseSts(PHASE_STS.TURNEND);
			yield break;
		}

		//画面外に抜けるジャンプ
		yield return CommonOffsetJumpOutOfScreen(sklInfo.atkStatus);

		//ふね乗り込み
		yield return StartCoroutine(DotouHokakeBuneRideBoat(sklInfo));

		//ふねおちてくる
		yield return StartCoroutine(DotouHokakeBuneBoatFallDown(sklInfo));

		//たいあたりカットイン：船が止まっている間に
		yield return StartCoroutine(StartToEndCutinCo(null, null));

		//突進開始
		while (sklInfo.boatPassNowNum < 5) {
			// Each BoatMove call ends by incrementing boatPassNowNum, which also indexes the five
			// plates and arrayIndex, so the loop stops before any index reaches 5.
			yield return StartCoroutine(DotouHokakeBuneBoatMove(sklInfo));
		}

		//リングに落ちて
		yield return StartCoroutine(DotouHokakeBuneRingInFallDown(sklInfo));

		// てきの「こんなもんか」
		yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));

		// Exit runs before TURNEND so the effect objects are gone and the attacker's display is
		// restored when the turn ends.
		DotouHokakeBuneExit(sklInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}


	// 戦闘開始
	private bool DotouHokakeBuneSetUp(DotouHokakeBuneInfo _sklInfo) {
		// The life gauge, idle animation and fire effects are turned off first; Exit turns them
		// back on with the same helper.
		DotouHokakeBuneAllEffectsOnOff(false, _sklInfo.atkId);

		// The boat and the additive background sit under the particle root, while the normal
		// background sits inside the ring's bottom layer.
		_sklInfo.boatEffect = new SpSkillEffect<BoatEffect>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Main);
		_sklInfo.bgEffectNormal = new SpSkillEffect<BGSeaEffect>(G_Transform.FindChild("LayerMove/LayerBOT/R3000").gameObject, SpSkillEffectPrefabType.Other, "BG");
		_sklInfo.bgEffectAdditive = new SpSkillEffect<BGSeaEffect>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "BG");

		// 生成されていなければ全てさよなら
		if ((_sklInfo.boatEffect.script == null) ||
			(_sklInfo.bgEffectNormal.script == null) ||
			(_sklInfo.bgEffectAdditive.script == null)) {
			// Returning here skips plate creation; the caller's Exit destroys whatever was built.
			return false;
		}

		// プレートは序盤に生成しても失敗で終わった時にゴミになるので
		for (int ii = 0; ii < 5; ii++) {
			// One plate is created per pass, and BoatMove shows the plate matching the current
			// pass index.
			_sklInfo.boatPlateEffectList.Add(new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Plate"));
		}

		// The normal layer gets true and the additive layer false, and the same pairing is passed
		// to BgTextureAlphaIn and BgTextureAlphaOut later.
		_sklInfo.bgEffectNormal.script.SetBgTexture(true);
		_sklInfo.bgEffectAdditive.script.SetBgTexture(false);

		//シャッフルしてもらって
		_sklInfo.arrayIndex = NikuMath.ShuffleLogic(_sklInfo.arrayIndex);

		// arrayIndex now holds the shuffled order in which StartEndPos picks a move pattern, one
		// entry per pass.
		return true;
	}

	//	行動終了
	private void DotouHokakeBuneExit(DotouHokakeBuneInfo _sklInfo) {
		// Destroy is called on every effect without a null check, so Exit relies on Setup having
		// constructed these wrappers.
		_sklInfo.boatEffect.Destroy();
		_sklInfo.bgEffectNormal.Destroy();
		_sklInfo.bgEffectAdditive.Destroy();

		foreach (var ee in _sklInfo.boatPlateEffectList) {
			ee.Destroy();
		}

		// This reverses the hiding done at the start of Setup.
		DotouHokakeBuneAllEffectsOnOff(true, _sklInfo.atkId);
	}

	//舟の発生
	private IEnumerator DotouHokakeBuneRideBoat(DotouHokakeBuneInfo _sklInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//BG-ON
		_sklInfo.bgEffectNormal.SetActive(true);
		_sklInfo.bgEffectAdditive.SetActive(true);
		List<Coroutine> crList = new List<Coroutine>();
		crList.Add(StartCoroutine(_sklInfo.bgEffectNormal.script.BgTextureAlphaIn(true)));
		crList.Add(StartCoroutine(_sklInfo.bgEffectAdditive.script.BgTextureAlphaIn(false)));
		// Both fades run in parallel, and the group wait resumes only after both finish.
		yield return this.WaitForCoroutineGroup(crList);

		// ボス本体消して、ボートに乗せる
		_sklInfo.atkBall.SetCharaDispOFF();
		//-------------------------------
		_sklInfo.boatEffect.script.ChrImageSet(_sklInfo.atkBall);
		// The boat appears at the attacker's base position plus the ball's current display offset,
		// with the character image copied onto it.
		_sklInfo.boatEffect.localPosition = _sklInfo.atkPos + (Vector3)_sklInfo.atkBall.GetOffsetPos();
		_sklInfo.boatEffect.localScale = new Vector3(_sklInfo.boatSize, _sklInfo.boatSize, 1.0f);
		_sklInfo.boatEffect.SetActive(true);

		//ちょいまち
		yield return this.WaitForFixedSeconds(0.4f);

		// The move points must exist before BoatFallDown, which reads them through StartEndPos.
		DotouHokakeBuneCreateMovePoints(_sklInfo);
	}

	//移動先
	private void DotouHokakeBuneCreateMovePoints(DotouHokakeBuneInfo _sklInfo) {
		// Each direction key gets its base point from BaseMovePat, shifted by up to 25 either way
		// on x and by 0 to 50 on y. For example, base (100, 200) with offsets -10 and 30 gives
		// (90, 230). Dictionary.Add throws on a repeated key, so this runs once per info object.
		foreach (var key in DevilMoveDirs) {
			float offsetX = (float)NikuMath.GetRandFLogic(-25.0f, 25.0f);
			float offsetY = (float)NikuMath.GetRandFLogic(50.0f, 0.0f);

			float x = BaseMovePat[key].x + offsetX;
			float y = BaseMovePat[key].y + offsetY;

			Vector2 vect = new Vector2(x, y);

			_sklInfo.BoatPassPatVec.Add(key, vect);
		}
	}

	//舟おちへん
	private IEnumerator DotouHokakeBuneBoatFallDown(DotouHokakeBuneInfo _sklInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The start and end points of the current pass are chosen here, before the drop uses
		// boatStartPos.
		DotouHokakeBuneStartEndPos(_sklInfo);

		//リセット
		_sklInfo.boatEffect.localScale = new Vector3(_sklInfo.boatSize, _sklInfo.boatSize, 1.0f);
		// The rotation is cleared so the boat falls upright; BoatMove applies the pass angle after
		// landing.
		_sklInfo.boatEffect.localRotation = Quaternion.Euler(Vector3.zero);
		//-------------------------------
		Vector3 stFallPos = _sklInfo.boatStartPos + _sklInfo.atkBall.GetOffsetPos();
		Vector3 edFallPos = _sklInfo.boatStartPos;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			_sklInfo.boatEffect.localPosition = NikuEase.Lerp(stFallPos, edFallPos, _t, NikuEase.EASING.QuadIn);
		}, 0.45f));

		// SE
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_128);
	}

	//移動
	private IEnumerator DotouHokakeBuneBoatMove(DotouHokakeBuneInfo _sklInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//２回目以降は船落とす
		if (_sklInfo.boatPassNowNum > 0) {
			// The first pass was already dropped by the main coroutine before the cut-in, so only
			// later passes drop here.
			yield return StartCoroutine(DotouHokakeBuneBoatFallDown(_sklInfo));
		}

		//リセット
		_sklInfo.boatEffect.localRotation = Quaternion.Euler(Vector3.forward * _sklInfo.boatAngle);
		// boatYScale is +1 or -1 per pattern, so a value of -1 mirrors the boat vertically along
		// its travel angle.
		_sklInfo.boatEffect.localScale = new Vector3(_sklInfo.boatSize, _sklInfo.boatSize * _sklInfo.boatYScale, 1.0f);
		//-------------------------------
		int boatListNum = _sklInfo.boatPassNowNum;
		// The plate for this pass is placed and rotated like the boat. It is not hidden again in
		// this file until Exit destroys it.
		_sklInfo.boatPlateEffectList[boatListNum].localPosition = _sklInfo.boatStartPos;
		_sklInfo.boatPlateEffectList[boatListNum].localRotation = Quaternion.Euler(Vector3.forward * _sklInfo.boatAngle);
		_sklInfo.boatPlateEffectList[boatListNum].SetActive(true);

		//舟の余韻
		G_BoundEffect.SetBoundEndless(BoundEffect.BOUNDPAT.HAGESHII2);

		// SE
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_132);

		//船が移動
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			// Boat and plate move together in a straight line over 0.35 s, and hits are checked on
			// every step of the fade.
			Vector3 pos = NikuEase.Lerp(_sklInfo.boatStartPos, _sklInfo.boatEndPos, _t, NikuEase.EASING.Linear);
			//ボートの移動
			_sklInfo.boatEffect.localPosition = pos;
			//プレートの移動
			_sklInfo.boatPlateEffectList[boatListNum].localPosition = pos;
			DotouHokakeBuneUpdateDamage(_sklInfo);
		}, 0.35f));

		//舟の余韻
		G_BoundEffect.SetBoundFinish();

		//外に跳ねる
		yield return StartCoroutine(DotouHokakeBuneRingOutJump(_sklInfo));

		// All 20 slots are scanned, and hit flags are cleared for every target so the next pass
		// can hit the same targets again.
		for (int ii = 0; ii < 20; ii++) {
			//テキ属性じゃない
			ChrStatus checkStatus = G_Ring.ChrList[ii];
			if (false == checkStatus.isTargetChr()) {
				continue;
			}

			HitManager.clrHit(_sklInfo.atkId, ii);
		}

		// This increment drives both the outer loop and the pattern chosen for the next drop.
		_sklInfo.boatPassNowNum++;
	}

	//リング外へジャンプ
	private IEnumerator DotouHokakeBuneRingOutJump(DotouHokakeBuneInfo _sklInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector3 stPos = _sklInfo.boatEndPos;
		// The boat keeps going 300 units past the end point along its travel angle, with a
		// vertical wave of up to 100 added for the jump.
		Vector3 edPos = _sklInfo.boatEndPos + NikuMath.GetAng2Vect(300.0, _sklInfo.boatAngle);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			Vector3 movePos = NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.QuadIn);
			Vector3 waveZ = Vector3.up * NikuEase.LerpWave(0.0f, 100.0f, _t, NikuEase.EASINGWAVE.QuartOutInWave);
			_sklInfo.boatEffect.localPosition = movePos + waveZ;
		}, 0.3f));
	}

	//リングに落ちて戻る
	private IEnumerator DotouHokakeBuneRingInFallDown(DotouHokakeBuneInfo _sklInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 舟を消して海の背景を引かせる (RideBoat の逆)
		_sklInfo.boatEffect.SetActive(false);
		List<Coroutine> crList = new List<Coroutine>();
		crList.Add(StartCoroutine(_sklInfo.bgEffectNormal.script.BgTextureAlphaOut(true)));
		crList.Add(StartCoroutine(_sklInfo.bgEffectAdditive.script.BgTextureAlphaOut(false)));
		yield return this.WaitForCoroutineGroup(crList);

		// 舟から降りたボスを画面外から元の位置へ落とす
		_sklInfo.atkBall.SetCharaDispON();
		// The character is shown again before the fall, since RideBoat had turned its display off.
		yield return CommonOffsetJumpFallToRing(_sklInfo.atkStatus);

		// SE
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_57);
		G_BoundEffect.SetBoundEx(40.0, 0.3f);
	}

	// 船の始点終点位置
	private void DotouHokakeBuneStartEndPos(DotouHokakeBuneInfo _sklInfo) {
		// The shuffled entry for the current pass selects the pattern. A value outside the ten
		// cases leaves the start, end and Y scale from the previous pass unchanged.
		DEVIL_MOVEPAT moveName = (DEVIL_MOVEPAT)_sklInfo.arrayIndex[_sklInfo.boatPassNowNum];
		switch (moveName) {
			case DEVIL_MOVEPAT.RULC:		// RU -> LC ==========
				_sklInfo.boatStartPos = _sklInfo.BoatPassPatVec["RU"];
				_sklInfo.boatEndPos = _sklInfo.BoatPassPatVec["LC"];
				_sklInfo.boatYScale = -1.0f;
				break;

			case DEVIL_MOVEPAT.LCRD:		// LC -> RD ==========
				_sklInfo.boatStartPos = _sklInfo.BoatPassPatVec["LC"];
				_sklInfo.boatEndPos = _sklInfo.BoatPassPatVec["RD"];
				_sklInfo.boatYScale = 1.0f;
				break;

			case DEVIL_MOVEPAT.RDCU:		// RD -> CU ==========
				_sklInfo.boatStartPos = _sklInfo.BoatPassPatVec["RD"];
				_sklInfo.boatEndPos = _sklInfo.BoatPassPatVec["CU"];
				_sklInfo.boatYScale = -1.0f;
				break;

			case DEVIL_MOVEPAT.CULD:		// CU -> LD ==========
				_sklInfo.boatStartPos = _sklInfo.BoatPassPatVec["CU"];
				_sklInfo.boatEndPos = _sklInfo.BoatPassPatVec["LD"];
				_sklInfo.boatYScale = -1.0f;
				break;

			case DEVIL_MOVEPAT.LDRC:      // LD -> RC ==========
				_sklInfo.boatStartPos = _sklInfo.BoatPassPatVec["LD"];
				_sklInfo.boatEndPos = _sklInfo.BoatPassPatVec["RC"];
				_sklInfo.boatYScale = 1.0f;
				break;

			case DEVIL_MOVEPAT.RCLU:      // RC -> LU ==========
				_sklInfo.boatStartPos = _sklInfo.BoatPassPatVec["RC"];
				_sklInfo.boatEndPos = _sklInfo.BoatPassPatVec["LU"];
				_sklInfo.boatYScale = -1.0f;
				break;

			case DEVIL_MOVEPAT.LUCD:      // LU -> CD ==========
				_sklInfo.boatStartPos = _sklInfo.BoatPassPatVec["LU"];
				_sklInfo.boatEndPos = _sklInfo.BoatPassPatVec["CD"];
				_sklInfo.boatYScale = 1.0f;
				break;

			case DEVIL_MOVEPAT.CDRU:      // CD -> RU ==========
				_sklInfo.boatStartPos = _sklInfo.BoatPassPatVec["CD"];
				_sklInfo.boatEndPos = _sklInfo.BoatPassPatVec["RU"];
				_sklInfo.boatYScale = 1.0f;
				break;      

			case DEVIL_MOVEPAT.CUCD:     // CU -> CD ==========
				_sklInfo.boatStartPos = _sklInfo.BoatPassPatVec["CU"];
				_sklInfo.boatEndPos = _sklInfo.BoatPassPatVec["CD"];
				_sklInfo.boatYScale = -1.0f;
				break;

			case DEVIL_MOVEPAT.LCRC:     // LC -> RC ==========
				_sklInfo.boatStartPos = _sklInfo.BoatPassPatVec["LC"];
				_sklInfo.boatEndPos = _sklInfo.BoatPassPatVec["RC"];
				_sklInfo.boatYScale = 1.0f;
				break;
		}
		// This angle is reused for the boat and plate rotation, the ring-out direction and the hit
		// effect direction.
		_sklInfo.boatAngle = NikuMath.GetPoint2AngF(_sklInfo.boatStartPos, _sklInfo.boatEndPos);
	}

	//当たり判定とダメージ
	private void DotouHokakeBuneUpdateDamage(DotouHokakeBuneInfo _sklInfo) {
		Vector3 shipPos = _sklInfo.boatEffect.localPosition;
		for (int ii = 0; ii < 20; ii++) {
			//テキ属性じゃない
			ChrStatus checkStatus = G_Ring.ChrList[ii];
			if (false == checkStatus.isTargetChr()) {
				continue;
			}

			double distance = Vector3.Distance(shipPos, checkStatus.nowpos);
			// A target is hit when the distance is at most 82.5 times the attacker's chrScale plus
			// the target's sizeH. With chrScale 2 and sizeH 40, that is 205 units.
			float fRadius = 82.5f * _sklInfo.atkStatus.chrScale;

			//距離外
			if (distance > fRadius + checkStatus.sizeH) {
				// Clearing the flag when out of range lets a target that leaves the hit circle and
				// re-enters be hit again.
				HitManager.clrHit(_sklInfo.atkId, ii);
				continue;
			}

			//ヒット済み
			if (HitManager.chkHit(_sklInfo.atkId, ii)) {
				// While a target stays inside the circle, it takes only one hit.
				continue;
			}

			// おと
			Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33);

			int hitDamage = (int)GetSkillDmage(ii);
			bool IsCriticalHit = false;
			// The hit effect is drawn at the midpoint between the boat and the target.
			Vector2 enemyPos = NikuMath.GetMedPoint(shipPos, checkStatus.nowpos2);
			_SetSkillObjectHitEffect(_sklInfo.atkId, ii, enemyPos, 0.2f, true, IsCriticalHit, _sklInfo.boatAngle, enemyPos);
			HitManager.setHit(_sklInfo.atkId, ii, shipPos);

			_StartSkillOnomatopoeiaPosAssign(shipPos, 130f, 150f, 1.0f, 1.0f);

			// ダメージ表記とか
			int tmpDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(ii, _sklInfo.atkId, hitDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			// The damage after status adjustments is what gets displayed and added to the running
			// total.
			SetHitDmagePos(ii, G_Ring.G_PhaseID, tmpDamage, true, false, true);

			G_ChrBall[ii].SetKnockBack();

			// totalDamage is later passed to spMobAnaStart for the enemy's reaction.
			_sklInfo.totalDamage += tmpDamage;
		}
	}

	/// <summary>
	/// true restores each listed character's gauge, idle animation and fire effects, and false
	/// hides them.
	/// </summary>
	private void DotouHokakeBuneAllEffectsOnOff(bool _b, params int[] _ids) {
		foreach (int ii in _ids) {
			ChrStatus chrStatus = G_Ring.ChrList[ii];
			ChrBall chrBall = G_ChrBall[ii];
			_DispSpChrEffectJump(_b, ii);
			chrBall._DispBossFire(_b);

			if (_b) {
				chrStatus.ShowLifeGaugeIfMyClientEnemy();
				chrBall.ChgChrIdleON();
				chrBall.BackFireReStart();
			} else {
				chrStatus.HideLifeGaugeIfMyClientEnemy();
				chrBall.ChgChrIdleOFF();
				chrBall.BackFireStop();
			}
		}
	}

	#endregion
}

#endregion
