/*
 * Plays two special moves for the battle UI as chains of coroutines. The garlic-cologne steps
 * share one GarlicCologneInfo: positions, effect transforms, the list of already-hit characters
 * and a running totalDamage that each hit adds to. The saint-raging-ox move is started by
 * PhaseSP_SaintRagingOx, which sets the phase to SKLEXECWAIT and runs _PhaseSP_SaintRagingOx; that
 * coroutine runs its steps in order and sets TURNEND at the end. Most animation goes through
 * NORVIRIX.Fade.FloatFade, whose callback gets a progress _t and eases positions, scales or
 * rotations with NikuEase. Each hit shows an effect, computes damage with BKUP_SP_UpdateDmage and
 * displays it with SetHitDmagePos.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// 固定秒数待つ: the extension MonoBehaviourExtensions.WaitForFixedSeconds, callable without "this.".
	/// </summary>
	Coroutine WaitForFixedSeconds(float duration)
	{
		return MonoBehaviourExtensions.WaitForFixedSeconds(this, duration);
	}

	/// <summary>
	/// Runs the show step and then the eat step. Each is yielded through StartCoroutine, so eating
	/// only starts after the show step has finished.
	/// </summary>
	IEnumerator GarlicCologneGarlicAction(GarlicCologneInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return StartCoroutine(GarlicCologneShowGarlic(_spInfo));
		yield return StartCoroutine(GarlicCologneEatGarlic(_spInfo));
	}

	IEnumerator GarlicCologneShowGarlic(GarlicCologneInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The pop-up peak is three quarters of the attacker size above the hand. For example, an
		// atkSize of 40 puts it 30 units up.
		Vector3 popPos = _spInfo.HandPos + Vector3.up * _spInfo.atkSize * .75f;
		_spInfo.GarlicEffect.localPosition = _spInfo.HandPos;
		// Scale starts at zero so the first fade grows the garlic from nothing while it rises. The
		// second fade brings it back down with QuadIn but leaves the scale at one.
		_spInfo.GarlicEffect.transform.localScale = Vector3.zero;
		_spInfo.GarlicEffect.SetActive(true);

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => 
		{
			_spInfo.GarlicEffect.localPosition = NikuEase.Lerp(_spInfo.HandPos, popPos, _t, NikuEase.EASING.QuadOut);
			_spInfo.GarlicEffect.localScale = NikuEase.Lerp(Vector3.zero, Vector3.one, _t, NikuEase.EASING.QuadOut);
		}, .15f));
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => 
		{
			_spInfo.GarlicEffect.localPosition = NikuEase.Lerp(popPos, _spInfo.HandPos, _t, NikuEase.EASING.QuadIn);
		}, .15f));

        // The garlic dips 17 units below the hand. The same rate drives the squash toward (1.2,
        // 0.8), so it flattens as it drops.
        Vector3 scalePos = _spInfo.HandPos + Vector3.down * 17f;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => 
		{
			float rate = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
			_spInfo.GarlicEffect.localPosition = NikuEase.Lerp(_spInfo.HandPos, scalePos, rate, NikuEase.EASING.QuadOut);
			_spInfo.GarlicEffect.localScale = NikuEase.Lerp(Vector3.one, new Vector3(1.2f, .8f, 1f), rate, NikuEase.EASING.QuadOut);
		}, .2f));
	}

	IEnumerator GarlicCologneEatGarlic(GarlicCologneInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// パラメーター決定
		Vector3 throwPrepPos = _spInfo.HandPos + Vector3.down * PB_1ST_JUMP_HEIGHT;
		// The attacker swings around a pivot one atkSize below atkPos. At rotate 0, pivot plus up
		// times atkSize equals atkPos, so the sway starts from the attacker's current spot and
		// tilts up to 15 degrees.
		Vector3 atkPivot = _spInfo.atkPos + Vector3.down * _spInfo.atkSize;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => 
		{
			float rate = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
			float rotate = NikuEase.Lerp(0f, 15f, rate, NikuEase.EASING.QuadOut);
			_spInfo.GarlicEffect.localPosition = NikuEase.Lerp(_spInfo.HandPos, throwPrepPos, rate, NikuEase.EASING.QuadOut);
			_spInfo.atkStatus.nowpos = atkPivot + Vector3Extensions.GetZRotated(Vector3.up, rotate) * _spInfo.atkSize;
			_spInfo.atkBall.SetOffsetRotZ(rotate);
		}, .3f));
		
		// Collects the throw and eat coroutines, which overlap, so that they can be awaited
		// together later.
		List<Coroutine> coList = new List<Coroutine>();
		// ニンニクを投げる
		float throwHeight = _spInfo.atkSize * 3f;
		// Not awaited. Sideways motion runs linearly in _t from the hand to atkPos, and on top of
		// that a vertical offset of up to three atkSize is added.
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => 
		{
			float rate = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
			Vector3 jumpPos = Vector3.up * NikuEase.Lerp(0f, throwHeight, rate, NikuEase.EASING.QuadOut);
			Vector3 startPos = NikuEase.Lerp(_spInfo.HandPos, _spInfo.atkPos, _t, NikuEase.EASING.Linear);
			_spInfo.GarlicEffect.localPosition = startPos + jumpPos;
		}, .5f)));

		// Waiting only 0.37s lets the eat animation start before the 0.5s throw has finished.
		yield return WaitForFixedSeconds(.37f);

		// 食う
		Vector3 curAtkPos = _spInfo.atkPos;
		// curAtkPos is a copy taken before the fade starts, so the lambda lerps from a fixed start
		// even while it rewrites atkStatus.nowpos.
		Vector3 jumpPos2 = curAtkPos + Vector3.up * _spInfo.atkSize;
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => 
		{
			float rate = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
			// The scale uses _t directly, so the garlic shrinks to zero over the full 0.3s while
			// the attacker hops.
			Vector3 scale = NikuEase.Lerp(Vector3.one, Vector3.zero, _t, NikuEase.EASING.QuadOut);
			Vector3 atkPos = NikuEase.Lerp(curAtkPos, jumpPos2, rate, NikuEase.EASING.QuadOut);
			_spInfo.GarlicEffect.localScale = scale;
			_spInfo.atkStatus.nowpos = atkPos;

		}, .3f)));
		yield return WaitForFixedSeconds(.15f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_162);
		// The sound plays 0.15s into the eat. Both coroutines in coList are then awaited, plus
		// 0.2s of settle time.
		yield return WaitForFixedSeconds(DEVIL_WAIT_TIME);
		yield return this.WaitForCoroutineGroup(coList);
		yield return WaitForFixedSeconds(.2f);
	}

	IEnumerator GarlicCologneJumpToTarget(GarlicCologneInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// エフェクト再生
		_spInfo.SmellEffect.SetActive(true);

		// ジャンプ開始
		Vector2 startPos = (Vector2)_spInfo.atkPos;
		// The landing point is FirstStandWidth away from rcvPos, along the angle computed between
		// the receiver and the attacker. The attacker therefore stops on the line through both
		// characters.
		double angle = NikuMath.GetPoint2Ang(_spInfo.rcvPos, _spInfo.atkPos);
		Vector2 endPos = (Vector2)_spInfo.rcvPos + NikuMath.GetAng2Vect(_spInfo.FirstStandWidth, angle);
		_spInfo.atkBall.SetCommonJump(startPos, endPos, 60f, 4f);
		// Control does not continue until the attacker's ball reports it is ready, meaning the
		// jump has ended.
		yield return StartCoroutine(_spInfo.atkBall.WaitForConfReady());

		// 最初はおまけ
		_spInfo.atkBall.ChgChrIdleOFF();
		yield return WaitForFixedSeconds(.2f);
		_SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, (Vector2)_spInfo.rcvPos, .25f, false, false, _spInfo.atkStatus, 1f, 1f, false);

		// ダメージ
		int damage = (int)BKUP_SP_UpdateDmage(_spInfo.rcvId, _spInfo.atkId, _spInfo.skillDamage, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, damage, false, false, true);
		_spInfo.totalDamage += damage;
		// Knockdown is started without a yield, so it plays during the following 0.35s wait.
		StartCoroutine(GarlicCologneKnockDown(_spInfo, _spInfo.rcvStatus));

		yield return WaitForFixedSeconds(.35f);
	}

	IEnumerator GarlicCologneKnockDown(GarlicCologneInfo _spInfo, ChrStatus _target)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 吹っ飛びアニメーション
		_target.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		int targetId = _target.chrid;
		ChrBall targetBall = _target.chrBall;
		// The target shakes for 0.25s, then the shake is cleared and idle is switched off before
		// it spins to KMO_TURN_ROT.
		targetBall.SetCharaVibe(KUMO_SPD_WAIT);
		yield return WaitForFixedSeconds(.25f);
		targetBall.ClrCharaVibe();
		targetBall.ChgChrIdleOFF();

		// 吹っ飛び開始
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => 
		{
			float angle = NikuEase.Lerp(0f, KMO_TURN_ROT, _t, NikuEase.EASING.QuadOut);
			targetBall.SetOffsetRotZ(angle);
		}, .25f));

		// ダウンした後
		targetBall.SetCharaVibe(.5f);
		yield return WaitForFixedSeconds(.2f);
		targetBall.ClrCharaVibe();
		targetBall.ChgChrIdleOFF();
		yield return WaitForFixedSeconds(.2f);
		targetBall.SetCharaVibe(.3f);
		yield return WaitForFixedSeconds(.2f);
		targetBall.ClrCharaVibe();
		targetBall.ChgChrIdleOFF();
	}

	IEnumerator GarlicCologneJumpRandom(GarlicCologneInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		List<int> AroundHitList = new List<int>();
		// Seven hops. Each one lands at CommonSerchOtherBlockPos of the current attack position
		// and then releases gas around the landing spot.
		for (int _i = 0; _i < 7; ++_i)
		{
			// ジャンプ開始
			Vector3 startPos = _spInfo.atkPos;
			Vector3 endPos = CommonSerchOtherBlockPos(_spInfo.atkPos);
			SoundManagerUI.Instance.PlaySE(SeId.SE_170);
			_spInfo.atkBall.SetCommonJump(startPos, endPos, 60f, 5f);
			yield return StartCoroutine(_spInfo.atkBall.WaitForConfReady());

			// 最初ちょっと待ち
			_spInfo.atkBall.ChgChrIdleOFF();
			yield return WaitForFixedSeconds(.2f);
			// Holds only the characters newly hit on this hop, because GarlicCologneGassAroundHit
			// skips anyone already in HitCharaIdList.
			AroundHitList = GarlicCologneGassAroundHit(_spInfo);
			AroundHitList.ForEach(aChrId => {
				ChrStatus target = G_Ring.ChrList[aChrId];
				// Knockdowns for all new hits run in parallel and are not awaited.
				StartCoroutine(GarlicCologneKnockDown(_spInfo, target));
			});
			yield return WaitForFixedSeconds(.35f);
		}

		// 最後も待ち
		yield return WaitForFixedSeconds(.35f);

		// 臭いエフェクトが消えます
		_spInfo.SmellEffect.SetActive(false);
	}

	List<int> GarlicCologneGassAroundHit(GarlicCologneInfo _spInfo)
	{
		List<int> returnList = new List<int>();
		// Scans character ids 0 to 19 of G_Ring.ChrList, so that list must hold at least 20
		// entries.
		for (int _i = 0; _i < 20; ++_i)
		{
			// Skipping earlier hits and the main receiver means each character takes gas damage at
			// most once across all hops.
			if (_spInfo.HitCharaIdList.Contains(_i) || _spInfo.rcvId == _i)
				continue;

			ChrStatus target = G_Ring.ChrList[_i];
			if (!target.isTargetChr())
				continue;

			// The reach grows with the target's height. For sizeH 40, anyone within 142 units in
			// 2D is hit.
			float range = 102f + target.sizeH;
			float distance = Vector2.Distance(_spInfo.atkStatus.nowpos2, target.nowpos2);
			if (distance > range)
				continue;

			_SetSkillHitEffect(_spInfo.atkId, _i, (Vector2)target.nowpos, .25f, false, false, _spInfo.atkStatus, 1f, 1f, false);
			int baseDamage = (int)GetSkillDmage(_i);
			// Gas damage starts from GetSkillDmage for that target and uses hit count 3, unlike
			// the count of 10 used on the main receiver.
			int resDamage = (int)BKUP_SP_UpdateDmage(_i, _spInfo.atkId, baseDamage, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			SetHitDmagePos(_i, _spInfo.atkId, resDamage, false, false, true);
			_spInfo.totalDamage += resDamage;
			returnList.Add(_i);
			// Recording the id here prevents repeat hits on later hops. It also puts the character
			// in the rolling list used by GarlicCologneSquirm.
			_spInfo.HitCharaIdList.Add(_i);
		}
		return returnList;
	}

	IEnumerator GarlicCologneGassStandbyJump(GarlicCologneInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector2 startPos = (Vector2)_spInfo.atkPos;
		// The attacker lands LastStandWidth from the receiver, along the angle between the
		// receiver and the ring centre.
		double angle = NikuMath.GetPoint2Ang(_spInfo.rcvPos, NIKU.RING_CENTER_POS2);
		Vector2 endPos = (Vector2)_spInfo.rcvPos + NikuMath.GetAng2Vect(_spInfo.LastStandWidth, angle);
		_spInfo.atkBall.SetCommonJump(startPos, endPos, 60f, 4f);
		yield return StartCoroutine(_spInfo.atkBall.WaitForConfReady());
		_spInfo.atkBall.ChgChrIdleOFF();
	}

	IEnumerator GarlicCologneGassRelease(GarlicCologneInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The gas effect is turned by the angle between attacker and receiver minus 90 degrees,
		// and it is placed at the attacker.
		float angle = (float)NikuMath.GetPoint2Ang((Vector2)_spInfo.atkPos, (Vector2)_spInfo.rcvPos) - 90f;
		_spInfo.GassEffect.localPosition = _spInfo.atkPos;
		_spInfo.GassEffect.localEulerAngles = Vector3.forward * angle;
		_StartSkillOnomatopoeia(_spInfo.atkId, 30f, 50f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_171);

		_spInfo.GassEffect.SetActive(true);
		// The effect blows, holds for 0.45s, then fades. Each part is awaited in turn.
		yield return _spInfo.GassEffect.script.Blow();
		yield return WaitForFixedSeconds(.45f);
		yield return _spInfo.GassEffect.script.Fade();
		yield return WaitForFixedSeconds(.2f);
	}
	
	IEnumerator GarlicCologneSquirm(GarlicCologneInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 攻撃ヒット
		SoundManagerUI.Instance.PlaySE(SeId.SE_29);
		_SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, (Vector2)_spInfo.rcvPos, .25f, false, false, _spInfo.atkStatus, 1f, 1f, false);

		// ダメージ計算
		int damage = (int)BKUP_SP_UpdateDmage(_spInfo.rcvId, _spInfo.atkId, _spInfo.skillDamage, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, damage, false, false, true);
		_spInfo.totalDamage += damage;

		// 吹っ飛ばす
		G_BoundEffect.SetBoundEx(45d, .5f, false, 15, false);
		
		// 吹っ飛んでいく
		List<Coroutine> coList = new List<Coroutine>();
		// A new list, copied from HitCharaIdList with the receiver appended, so HitCharaIdList
		// itself is not changed.
		List<int> rollingList = new List<int>(_spInfo.HitCharaIdList) { _spInfo.rcvId };
		// Every hit character rolls at once. The step ends only when all rolling coroutines are
		// done.
		rollingList.ForEach(aId => 
		{
			ChrStatus target = G_Ring.ChrList[aId];
			coList.Add(StartCoroutine(GarlicCologneRollingMove(_spInfo, target)));
		});
		yield return this.WaitForCoroutineGroup(coList);
	}

	IEnumerator GarlicCologneRollingMove(GarlicCologneInfo _spInfo, ChrStatus _target)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// パラメーター設定
		Vector3 startPos = _target.nowpos;
		// The target sways half its height to each side of where it started.
		float widthRate = _target.sizeH * .5f;
		Vector3 rightEndPos = _target.nowpos + Vector3.right * widthRate;
		Vector3 leftEndPos = _target.nowpos + Vector3.left * widthRate;
		ChrBall targetBall = _target.chrBall;
		
		// Two cycles. The 0.4s spin runs alongside the right and left moves, which take 0.2s each,
		// and yielding the spin keeps the cycles from overlapping.
		for (int _i = 0; _i < 2; ++_i)
		{
			Coroutine rolling = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
			{
				float angle = NikuEase.LerpWave(KMO_TURN_ROT, -270f, _t, NikuEase.EASINGWAVE.LinearWave, 1f, 0f);
				targetBall.SetOffsetRotZ(angle);
			}, .4f));
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => 
			{
				Vector3 pos = NikuEase.LerpWave(startPos, rightEndPos, _t, NikuEase.EASINGWAVE.LinearWave, 1f, 0f);
				_target.setNowPos(pos);
			}, .2f));
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
			{
				Vector3 pos = NikuEase.LerpWave(startPos, leftEndPos, _t, NikuEase.EASINGWAVE.LinearWave, 1f, 0f);
				_target.setNowPos(pos);
			}, .2f));
			yield return rolling;
		}
	}

	IEnumerator GarlicCologneReturnJump(GarlicCologneInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// ジャンプ開始
		Vector2 startPos = (Vector2)_spInfo.atkPos;
		Vector2 endPos = (Vector2)_spInfo.atkInitialPos;
		_spInfo.atkBall.SetCommonJump(startPos, endPos, 60f, 4f);
		yield return _spInfo.atkBall.WaitForConfReady();
	}

	void GarlicCologneDamageAction(GarlicCologneInfo _spInfo)
	{
		// Only targets whose getSklDmage is above zero get the final damage call and the
		// zero-value damage display.
		_spInfo.TargetCharaIds.ForEach(aId => 
		{
			ChrStatus target = G_Ring.ChrList[aId];
			if (target.getSklDmage() > 0)
			{
				target.ShowLifeGaugeIfMyClientEnemy();
				ACTUAL_SP_UpdateDamageWithAddStatus(aId, _spInfo.atkId, 0, 0);
				SetHitDmagePos(aId, _spInfo.atkId, 0, false, false, true);
			}
		});
	}

	void GarlicCologneAssetDestroy(GarlicCologneInfo _spInfo)
	{
		_spInfo.GassEffect.SafeDestroy();
		_spInfo.SmellEffect.SafeDestroy();
		_spInfo.GarlicEffect.SafeDestroy();
	}

	/// <summary>
	/// Destroys the effects first, then restores effects for the attacker. Living targets also get
	/// the WAIT pattern and zero rotation, which undoes the tilt left by knockdown or rolling; dead
	/// targets are skipped.
	/// </summary>
	void GarlicCologneExit(GarlicCologneInfo _spInfo)
	{
		GarlicCologneAssetDestroy(_spInfo);
		_DispSpChrEffectDefault(true);
		GarlicCologneAllEffectsOnOff(true, _spInfo.atkId);
		foreach (ChrStatus _t in _spInfo.TargetCharaList)
		{
			int chrId = _t.chrid;
			if (!isChrAlive(chrId))
				continue;

			ChrBall targetBall = _t.chrBall;
			_t.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			_t.chrBall.SetOffsetRotZ(0f);
			GarlicCologneAllEffectsOnOff(true, chrId);
		}
	}

	public void PhaseSP_SaintRagingOx()
	{
		// The phase is set and SP mode is started before the coroutine begins.
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);
		StartCoroutine(_PhaseSP_SaintRagingOx());
	}

	IEnumerator _PhaseSP_SaintRagingOx()
	{
		SaintRagingOxInfo execInfo = new SaintRagingOxInfo();
		execInfo.Initialize(G_SklUseID, G_SklHitID);
		// The weak-point result decides the skill damage and is reused later for the hit effect.
		execInfo.isWeakPoint = ChkHitWeak(execInfo.rcvId, execInfo.atkId);
		execInfo.skillDmg = GetSkillDamageWeakCheck(execInfo.rcvId, execInfo.isWeakPoint);
		execInfo.atkBall.BackFireOFF();
		execInfo.rcvBall.StopDamagedAnim();
		// The approach spot puts the attacker beside the receiver, half their combined sizes apart
		// on x. For sizes 100 and 80 with modifier 1, that is 90 units to the left.
		Vector2 atkAproachPos = execInfo.rcvStatus.nowpos2 + Vector2.left * execInfo.directionModifier * (execInfo.atkSize + execInfo.rcvSize) / 2f;

		// 智に乗っかって近づく
		yield return NORVIRIX.Fade.FloatFade(
			_t =>
			{
				Vector2 pos = NikuEase.Lerp(execInfo.atkInitialPos, atkAproachPos, _t, NikuEase.EASING.Linear);
				execInfo.atkStatus.setNowPos(pos);
			}, .3f);

		// リング中心に向かって、現在の相対位置を維持して移動
		_SaintRagingOx_Preparation(execInfo);
		yield return _SaintRagingOx_GetToPosition(execInfo);

		// 光の輪を繋ぐ演出
		yield return _SaintRagingOx_RopeAnimation(execInfo);

		// 智を隠して巨大な牛に差し替え
		_SaintRagingOx_ShowEffect(execInfo, true);
		yield return WaitForFixedSeconds(.5f);

		// 羽を生やしながら上空へ
		yield return execInfo.Body.script.ShowWings();
		yield return WaitForFixedSeconds(.3f);

		// カットイン
		yield return StartToEndCutinCo();
		yield return WaitForFixedSeconds(.2f);

		// 飛び回ったり
		yield return _SaintRagingOx_FlyingAttack(execInfo);

		// 落下して攻撃
		yield return _SaintRagingOx_FinalAttack(execInfo);

		// ダメージ
		execInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, true);
		yield return spMobAnaStart(execInfo.totalDamage);

		// 戻ってくる
		execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkStatus.nowpos2, 200f, 2.5f, SD_ROT_RETURNJUMP);
		_SaintRagingOx_ShowEffect(execInfo, false);
		yield return execInfo.atkBall.WaitForConfReady();
		_SaintRagingOx_Finish(execInfo);

		// ターン終了
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	void _SaintRagingOx_Preparation(SaintRagingOxInfo execInfo)
	{
		execInfo.atkStatus.ToggleAllEffects(false);
		execInfo.rcvStatus.ToggleAllEffects(false);
		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.RopeEfc.SetActive(true);
		execInfo.RopeEfc.script.Init();
	}

	void _SaintRagingOx_ShowEffect(SaintRagingOxInfo execInfo, bool showEff)
	{
		if (showEff)
		{
			execInfo.Body.script.Init();
			execInfo.atkBall.SetBodyDispOFF();
			execInfo.atkBall.SetShadowOFF();
		}
		else
		{
			execInfo.atkBall.SetBodyDispON();
			execInfo.atkBall.SetShadowON();
		}
		execInfo.Body.SetActive(showEff);
	}

	IEnumerator _SaintRagingOx_GetToPosition(SaintRagingOxInfo execInfo)
	{
		// Both characters slide to the ring centre, each offset by half its own size, so they meet
		// there. Both are lifted by the same height curve.
		Vector2 atkStartPos = execInfo.rcvStatus.nowpos2 + Vector2.left * (execInfo.atkSize + execInfo.rcvSize) / 2f * execInfo.directionModifier;
		Vector2 rcvStartPos = execInfo.rcvStatus.nowpos2;
		Vector2 atkMidPos = NIKU.RING_CENTER_POS2 + Vector2.left * execInfo.atkSize / 2f * execInfo.directionModifier;
		Vector2 rcvMidPos = NIKU.RING_CENTER_POS2 + Vector2.right * execInfo.rcvSize / 2f * execInfo.directionModifier;
		yield return NORVIRIX.Fade.FloatFade(
			_t =>
			{
				Vector2 atkPos = NikuEase.Lerp(atkStartPos, atkMidPos, _t, NikuEase.EASING.Linear);
				execInfo.atkStatus.setNowPos(atkPos);
				Vector2 rcvPos = NikuEase.Lerp(rcvStartPos, rcvMidPos, _t, NikuEase.EASING.Linear);
				execInfo.rcvStatus.setNowPos(rcvPos);
				float height = NikuEase.LerpWave(0f, 200f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
				execInfo.atkBall.SetOffsetPos(Vector2.up * height);
				execInfo.rcvBall.SetOffsetPos(Vector2.up * height);
			}, .3f);
		yield return WaitForFixedSeconds(.2f);
		// The second hop is not awaited. The DEVIL_WAIT_TIME wait times the hit to land partway
		// through it.
		StartCoroutine(NORVIRIX.Fade.FloatFade(
			_t =>
			{
				float height = NikuEase.LerpWave(0f, 200f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
				execInfo.atkBall.SetOffsetPos(Vector2.up * height);
				float rotZ = NikuEase.Lerp(0f, SD_ROT_RETURNJUMP, _t, NikuEase.EASING.QuadInOut) * execInfo.directionModifier;
				execInfo.atkBall.SetOffsetRotZ(rotZ);
			}, .3f));
		yield return WaitForFixedSeconds(DEVIL_WAIT_TIME);
		// The hit effect is placed one rcvSize past the receiver, on the side given by
		// directionModifier.
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + Vector2.right * execInfo.rcvSize * execInfo.directionModifier, .25f, false, execInfo.isWeakPoint, execInfo.atkStatus, 1f, 1f, false);
		SoundManagerUI.Instance.PlaySE(SeId.SE_29);
		int damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		execInfo.rcvBall.ChgChrIdleOFF();
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage, false, false, true);
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		execInfo.rcvBall.ChgChrIdleOFF();
		// Fixed landing spots at x = ±300, y = 85. The receiver and attacker end up mirrored about
		// the centre, with sides set by directionModifier.
		Vector2 rcvEndPos = new Vector2(300f * execInfo.directionModifier, 85f);
		yield return NORVIRIX.Fade.FloatFade(
			_t =>
			{
				// The receiver tilts up to 45 degrees with ExpoOut while flying outward with
				// QuadOut.
				float animRot = NikuEase.Lerp(0f, -45f, _t, NikuEase.EASING.ExpoOut) * execInfo.directionModifier;
				execInfo.rcvBall.SetOffsetRotZ(animRot);
				Vector2 rcvPos = NikuEase.Lerp(rcvMidPos, rcvEndPos, _t, NikuEase.EASING.QuadOut);
				execInfo.rcvStatus.setNowPos(rcvPos);
				execInfo.rcvBall.SetPos(rcvPos);
			}, .3f);
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		execInfo.rcvBall.ChgChrIdleOFF();
		Vector2 atkEndPos = new Vector2(-300f * execInfo.directionModifier, 85f);
		// The attacker jumps to the mirrored spot, and the step ends once its ball reports ready.
		execInfo.atkBall.SetCommonJumpTo(atkEndPos, 250f, 3f);
		yield return execInfo.atkBall.WaitForConfReady();
	}
}
