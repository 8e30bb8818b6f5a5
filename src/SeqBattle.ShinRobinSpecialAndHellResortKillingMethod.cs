/*
 * Runs scripted special-move sequences for the battle screen as chains of coroutines. One group of
 * steps shares a BaseRobinSpecialInfo: the receiver is lifted, spun and slammed by the attacker,
 * then final-hit damage and optional area damage are applied. The HellResortKillingMethod chain
 * goes through setup, throw up, bathtub, drop, two boil hits, a last hit, landing and exit, in
 * that order. Its total damage goes to spMobAnaStart before the phase becomes TURNEND. Most motion
 * comes from Fade.FloatFade callbacks that map a progress value t onto offsets and angles, and the
 * steps pass state such as leftSideFlg and bathTubObj through the info object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;


public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Lifts the receiver by twice standWidth while tilting it, slides the attacker onto the
	/// receiver's position, then lowers the receiver to one standWidth and shows its damage pose.
	/// It sets leftSideFlg, which RotShootUp, AtkJump and RcvReturnJump read, so it must run before
	/// them.
	/// </summary>
	private IEnumerator ShinRobinSpecialRcvShootUp(BaseRobinSpecialInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_sklInfo.rcvStatus.setStatusFlag(NIKU_ENUMS.CHR_STATUS_FLAG.SKILL_MOTION);
		// True when the attacker is left of or level with the receiver in x; e.g. atkPos.x = -50
		// and rcvPos.x = 30 give true, so the tilt ends at 90 degrees.
		_sklInfo.leftSideFlg = (_sklInfo.atkPos.x <= _sklInfo.rcvPos.x ? true : false);
		float edAngle = _sklInfo.leftSideFlg ? 90.0f : KMO_TURN_ROT;
		// The lift and tilt run concurrently; the cr handle lets the method join them later
		// instead of blocking here.
		Coroutine cr = StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, Vector2.up * _sklInfo.standWidth * 2.0f, _t, NikuEase.EASING.QuadOut));
			_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0.0f, edAngle, _t, NikuEase.EASING.SinIn));
		}, 0.2f));
		// The attacker's slide starts two thirds into the 0.2 s lift, about 0.133 s, so the two
		// motions overlap.
		yield return this.WaitForFixedSeconds(0.2f * 2.0f / 3.0f);
		Vector3 stPos = _sklInfo.atkPos;
		Vector3 edPos = _sklInfo.rcvPos;
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear));
		}, Effect38_WAIT));
		// Joining the lift here means the offset read next is its end value, twice standWidth up,
		// and the drop to one standWidth starts from there without a jump.
		yield return cr;
		Vector2 offsetStPos = _sklInfo.rcvBall.GetOffsetPos();
		Vector2 offsetEdPos = Vector2.up * _sklInfo.standWidth;
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(offsetStPos, offsetEdPos, _t, NikuEase.EASING.QuadIn));
		}, 0.15f));
		_sklInfo.rcvBall.ChgChrIdleOFF();
		_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
	}

	/// <summary>
	/// Spins the receiver from its current tilt toward ±720 degrees, first with CircuIn easing over
	/// 0.5 s and then linearly over 0.4 s, and lifts it to 200 units during the second half of that
	/// spin.
	/// </summary>
	private IEnumerator ShinRobinSpecialRotShootUp(BaseRobinSpecialInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Starts an endless bound and a looping sound; AtkJump ends both with SetBoundFinish and
		// StopLoopSE, so this step must be followed by that one.
		G_BoundEffect.SetBoundEndless(5.0d);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlayLoopSE(SeId.SE_145);
		float stAngle = _sklInfo.rcvBall.GetOffsetRotZ();
		// The spin direction mirrors leftSideFlg: it is negative when the attacker was on the
		// left.
		float edAngle = _sklInfo.leftSideFlg ? -720.0f : 720.0f;
		float rotTime = 0.5f;
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(stAngle, edAngle, _t, NikuEase.EASING.CircuIn));
		}, rotTime));
		stAngle = _sklInfo.rcvBall.GetOffsetRotZ();
		rotTime = 0.4f;
		Coroutine cr = StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(stAngle, edAngle, _t, NikuEase.EASING.Linear));
		}, rotTime));
		// Halfway through the 0.4 s spin, after 0.2 s, the receiver rises linearly from its
		// current offset over the remaining 0.2 s, so the rise and the spin end together.
		yield return this.WaitForFixedSeconds(rotTime / 2.0f);
		Vector2 stOffsetPos = _sklInfo.rcvBall.GetOffsetPos();
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(stOffsetPos, Vector2.up * 200.0f, _t, NikuEase.EASING.Linear));
		}, rotTime / 2.0f));
	}

	/// <summary>
	/// Turns the receiver to a side-dependent angle over DEVIL_WAIT_TIME, then starts a 1 s linear
	/// spin to ±540 degrees while the attacker flips 180 degrees and rises above it.
	/// </summary>
	private IEnumerator ShinRobinSpecialAtkJump(BaseRobinSpecialInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		float edAngle = _sklInfo.leftSideFlg ? KUMO_ROT_DOWNPC : SD_ROT_RETURNJUMP;
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0.0f, edAngle, _t, NikuEase.EASING.Linear));
		}, DEVIL_WAIT_TIME));
		edAngle = _sklInfo.leftSideFlg ? -540.0f : 540.0f;
		// This evaluates to 1 second; the attacker's jump below takes a third of it.
		float rotTime = 3.0f / 3.0f;
		Coroutine cr = StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0.0f, edAngle, _t, NikuEase.EASING.Linear));
		}, rotTime));
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0.0f, 180.0f, _t, NikuEase.EASING.Linear));
			// The rise height is 200 plus twice the receiver's sizeH; e.g. sizeH 60 gives 320
			// units up.
			_sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, Vector2.up * (200.0f + _sklInfo.rcvStatus.sizeH * 2.0f), _t, NikuEase.EASING.QuadOut));
		}, rotTime / 3.0f));
		// The endless bound ends when the attacker reaches the top, and the loop sound stops only
		// after the receiver's spin cr finishes.
		G_BoundEffect.SetBoundFinish();
		yield return cr;
		Beltelio.Singleton<SoundManagerUI>.Instance.StopLoopSE();
	}

	/// <summary>
	/// Clears SKILL_MOTION on the receiver, moves the attacker's offset over 0.15 s to 1.5 × the
	/// attacker's sizeH below the receiver's offset, then shakes the receiver's transform.
	/// </summary>
	private IEnumerator ShinRobinSpecialFallDownReady(BaseRobinSpecialInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_sklInfo.rcvStatus.clrStatusFlag(NIKU_ENUMS.CHR_STATUS_FLAG.SKILL_MOTION);
		Vector2 stOffsetPos = _sklInfo.atkBall.GetOffsetPos();
		// E.g. a receiver offset of (0, 200) and an attacker sizeH of 40 give an end offset of (0,
		// 140).
		Vector2 edOffsetPos = _sklInfo.rcvBall.GetOffsetPos() - Vector2.up * (_sklInfo.atkStatus.sizeH * 1.5f);
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(stOffsetPos, edOffsetPos, _t, NikuEase.EASING.Linear));
		}, 0.15f));
		yield return StartCoroutine(CommonVibrationTransform(10, 2.0f, DEVIL_WAIT_TIME, 1.0f, _sklInfo.rcvBall.transform));
		_sklInfo.rcvBall.ChgChrIdleOFF();
	}

	/// <summary>
	/// Drops both fighters over 0.1 s with QuadIn easing, so they speed up into the impact: the
	/// attacker to zero offset and the receiver to 1.5 × the attacker's sizeH. It then applies
	/// last-hit damage and, if enabled, area damage.
	/// </summary>
	private IEnumerator ShinRobinSpecialFallDownAttack(BaseRobinSpecialInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector2 stOffsetAtkPos = _sklInfo.atkBall.GetOffsetPos();
		Vector2 stOffsetRcvPos = _sklInfo.rcvBall.GetOffsetPos();
		Vector2 edOffsetRcvPos = Vector2.up * (_sklInfo.atkStatus.sizeH * 1.5f);
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(stOffsetAtkPos, Vector2.zero, _t, NikuEase.EASING.QuadIn));
			_sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(stOffsetRcvPos, edOffsetRcvPos, _t, NikuEase.EASING.QuadIn));
		}, 0.1f));
		G_BoundEffect.SetBoundEx(30.0d, 0.5f * 0.6f, false, 10);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
		_StartSkillOnomatopoeia(_sklInfo.atkId, 130.0f, 150.0f, true);
		_sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
		// The prior skill damage is read before the update so that the number shown is only the
		// increase, e.g. a return of 450 after 300 displays 150.
		int backupDamage = _sklInfo.rcvStatus.getSklDmage();
		_sklInfo.allDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(
			_sklInfo.rcvId,
			_sklInfo.atkId,
			_sklInfo.hitDamage,
			-1,
			NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.allDamage - backupDamage);
		if (isDownDead(_sklInfo.rcvId))
		{
			_sklInfo.rcvStatus.setStatusFlag(NIKU_ENUMS.CHR_STATUS_FLAG.LASTCOMMAND_DEAD);
		}
		// Area damage is added to allDamage only when IsAreaDamage is set.
		if (_sklInfo.IsAreaDamage)
		{
			_sklInfo.allDamage += ShinRobinSpecialDamageArea(_sklInfo);
		}
	}

	/// <summary>
	/// Shows a shockwave at rcvPos and damages each other target in range, returning the sum of the
	/// values applied.
	/// </summary>
	private int ShinRobinSpecialDamageArea(BaseRobinSpecialInfo _sklInfo)
	{
		int allDamage = 0;
		ShowCommonShockWaveEffect(null, _sklInfo.rcvPos, _sklInfo.shockWaveRadius);
		// Scans character slots 0 to 19; non-targets and the main receiver are skipped, so the
		// receiver is not hit a second time here.
		for (int i = 0; i < 20; ++i)
		{
			if (isTargetChr(i) == false ||
				i == _sklInfo.rcvId)
			{
				continue;
			}
			ChrStatus cs = G_Ring.ChrList[i];
			float len = (_sklInfo.rcvPos - cs.nowpos).magnitude;
			// A character is hit when its nowpos lies within shockWaveRadius plus its own sizeH of
			// rcvPos; e.g. radius 100 and sizeH 40 reach 140 units.
			if (len > _sklInfo.shockWaveRadius + cs.sizeH)
			{
				continue;
			}
			_SetSkillHitEffect(
				_sklInfo.atkId,
				i,
				cs.nowpos2,
				0.2f,
				false,
				false,
				_sklInfo.atkStatus,
				1.0f,
				1.0f,
				false
				);
			// Each bystander's damage uses its own GetSkillDmage value and AreaHitNum, not the
			// main hitDamage.
			int value = (int)ACTUAL_SP_UpdateDamageWithAddStatus(
				i,
				_sklInfo.atkId,
				(int)GetSkillDmage(i),
				_sklInfo.AreaHitNum,
				NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			SetHitDmagePos(i, _sklInfo.atkId, value);
			G_ChrBall[i].SetKnockBack();
			allDamage += value;
		}
		return allDamage;
	}

	/// <summary>
	/// Runs the attacker and receiver return jumps in parallel and ends when both coroutines are
	/// done.
	/// </summary>
	private IEnumerator ShinRobinSpecialReturnJump(BaseRobinSpecialInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		List<Coroutine> crList = new List<Coroutine>();
		crList.Add(StartCoroutine(ShinRobinSpecialAtkReturnJump(_sklInfo)));
		crList.Add(StartCoroutine(ShinRobinSpecialRcvReturnJump(_sklInfo)));
		yield return this.WaitForCoroutineGroup(crList);
	}

	private IEnumerator ShinRobinSpecialAtkReturnJump(BaseRobinSpecialInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 stPos = _sklInfo.atkPos;
		// The attacker moves 2 × the receiver's sizeH toward x = 0: right when atkPos.x ≤ 0, left
		// otherwise; e.g. x = -100 with sizeH 50 ends at x = 0.
		Vector3 edPos = _sklInfo.atkPos + ((_sklInfo.atkPos.x <= 0.0f) ?
			Vector3.right * _sklInfo.rcvStatus.sizeH * 2.0f :
			Vector3.left * _sklInfo.rcvStatus.sizeH * 2.0f);
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear));
			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(180.0f, 0.0f, _t, NikuEase.EASING.Linear));
			// The offset follows a wave curve toward 150 units, making the 0.2 s slide a hop while
			// the flip undoes the attacker's 180-degree turn from AtkJump.
			_sklInfo.atkBall.SetOffsetPos(NikuEase.LerpWave(Vector2.zero, Vector2.up * 150.0f * 1.0f, _t, NikuEase.EASINGWAVE.QuadInOutWave));
		}, 0.2f));
	}

	private IEnumerator ShinRobinSpecialRcvReturnJump(BaseRobinSpecialInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// A dead receiver keeps its fallen offset; only a living one returns to zero offset and
		// its side-dependent angle.
		if (!isChrAlive(_sklInfo.rcvId))
		{
			yield break;
		}
		Vector2 stPos = _sklInfo.rcvBall.GetOffsetPos();
		float edAngle = _sklInfo.leftSideFlg ? 90.0f : KMO_TURN_ROT;
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(stPos, Vector2.zero, _t, NikuEase.EASING.Linear));
			_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(180.0f, edAngle, _t, NikuEase.EASING.Linear));
		}, 0.2f));
	}

	/// <summary>
	/// Toggles each id's visual state: true restores the jump effect, weak status, boss fire, life
	/// gauge, idle and back fire, and false hides or stops them.
	/// </summary>
	private void ShinRobinSpecialAllEffectsOnOff(bool _b, params int[] _ids)
	{
		foreach (int id in _ids)
		{
			ChrStatus cs = G_Ring.ChrList[id];
			ChrBall cb = G_ChrBall[id];
			ChrLife cl = G_ChrLife[id];
			_DispSpChrEffectJump(_b, id);
			cb.SetWeakStatus(_b);
			cb._DispBossFire(_b);
			if (_b)
			{
				cs.ShowLifeGaugeIfMyClientEnemy();
				cb.ChgChrIdleON();
				cb.BackFireReStart();
			}
			else
			{
				cs.HideLifeGaugeIfMyClientEnemy();
				cb.ChgChrIdleOFF();
				cb.BackFireStop();
			}
		}
	}

	/// <summary>
	/// Public entry for this phase; it starts the main coroutine and returns at once.
	/// </summary>
	public void PhaseSP_HellResortKillingMethod()
	{
		StartCoroutine(HellResortKillingMethodMain());
	}

	/// <summary>
	/// Each step is awaited before the next, so fields that one step sets on sklInfo are ready when
	/// the next step reads them.
	/// </summary>
	private IEnumerator HellResortKillingMethodMain()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The ids come from G_SklUseID and G_SklHitID as they stand after one fixed update.
		HellResortKillingMethodInfo sklInfo = new HellResortKillingMethodInfo(G_SklUseID, G_SklHitID);
		HellResortKillingMethodSetup(sklInfo);
		yield return StartCoroutine(HellResortKillingMethodThrowUP(sklInfo));
		yield return StartCoroutine(HellResortKillingMethodChange(sklInfo));
		yield return StartCoroutine(HellResortKillingMethodThrowDW(sklInfo));
		yield return StartCoroutine(StartToEndCutinCo());
		yield return StartCoroutine(HellResortKillingMethodBoil(sklInfo));
		// The last hit lands after both boil hits, and its return value is the total passed to
		// spMobAnaStart.
		int allDamage = HellResortKillingMethodDamageLast(sklInfo);
		// Landing runs alongside the 1 s wait and spMobAnaStart; coStatus is joined before Exit,
		// so Exit does not reset the receiver while it is still animating.
		Coroutine coStatus = StartCoroutine(HellResortKillingMethodLanding(sklInfo));
		yield return this.WaitForFixedSeconds(1.0f);
		yield return StartCoroutine(spMobAnaStart(allDamage));
		yield return coStatus;
		HellResortKillingMethodExit(sklInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Computes the weak-hit result and damage once, and every later hit reuses them. It hides both
	/// fighters' effects, creates the water and bathtub effects, and sets SKLEXECWAIT.
	/// </summary>
	private void HellResortKillingMethodSetup(HellResortKillingMethodInfo _sklInfo)
	{
		// 地獄リゾートキリングメソッド
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);
		_sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId, -1, true, false, false);
		_sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);
		_sklInfo.atkBall.SetOffsetRotZ(0.0f);
		_sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		HellResortKillingMethodEffectChange(false, _sklInfo.atkId, _sklInfo.rcvId);
		_sklInfo.waterObj = new SpSkillEffect<GameObject>(
			ParticleEffect.Instance.gameObject,
			SpSkillEffectPrefabType.Main);
		_sklInfo.bathTubObj = new SpSkillEffect<BathtubEffect>(
			_sklInfo.atkBall.gameObject,
			SpSkillEffectPrefabType.Other,
			"Bathtub");
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
	}

	/// <summary>
	/// Destroys the bathtub and restores the attacker's effects; the receiver's rotation, pose and
	/// effects are reset only if it is still alive.
	/// </summary>
	private void HellResortKillingMethodExit(HellResortKillingMethodInfo _sklInfo)
	{
		_sklInfo.rcvStatus.clrStatusFlag(NIKU_ENUMS.CHR_STATUS_FLAG.SKILL_MOTION);
		_sklInfo.bathTubObj.Destroy();
		_sklInfo.bathTubObj = null;
		HellResortKillingMethodEffectChange(true, _sklInfo.atkId);
		if (_sklInfo.rcvStatus.isEnemyAlive)
		{
			_sklInfo.rcvBall.SetOffsetRotZ(0.0f);
			_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			HellResortKillingMethodEffectChange(true, _sklInfo.rcvId);
		}
	}

	/// <summary>
	/// Does the same per-id toggle as ShinRobinSpecialAllEffectsOnOff, without weak status, and
	/// also toggles the aura effect in PVP.
	/// </summary>
	private void HellResortKillingMethodEffectChange(bool _b, params int[] _ids)
	{
		foreach (int id in _ids)
		{
			ChrStatus cs = G_Ring.ChrList[id];
			ChrBall cb = G_ChrBall[id];
			_DispSpChrEffectJump(_b, id);
			cb._DispBossFire(_b);
			if (_b)
			{
				cs.ShowLifeGaugeIfMyClientEnemy();
				cb.ChgChrIdleON();
				cb.BackFireReStart();
			}
			else
			{
				cs.HideLifeGaugeIfMyClientEnemy();
				cb.ChgChrIdleOFF();
				cb.BackFireStop();
			}
			if (GetBattleMode() == SessionMode.PVP)
			{
				// 付加効果オーラ設定
				cb.SetSpKkdAuraEffect(_b);
			}
		}
	}


	/// <summary>
	/// After 0.3 s and the attacker's preliminary move, launches the receiver 800 units up with
	/// three full turns over 0.3 s while its shadow scales out; SKILL_MOTION is set only after the
	/// launch.
	/// </summary>
	private IEnumerator HellResortKillingMethodThrowUP(HellResortKillingMethodInfo _sklInfo)
	{
		yield return this.WaitForFixedSeconds(0.3f);
		yield return StartCoroutine(CommonOffsetJumpPreliminaryMove(_sklInfo.atkStatus));
		Vector3 JumpOffset = Vector3.up * 800.0f;
		StartCoroutine(_sklInfo.rcvBall.ShadowScaleOut(0.3f, 0.0f));
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			Vector3 pos3 = NikuEase.Lerp(Vector3.zero, JumpOffset, _t, NikuEase.EASING.Linear);
			_sklInfo.rcvBall.SetOffsetPos(pos3);
			float ang = NikuEase.Lerp(0.0f, 1080.0f, _t, NikuEase.EASING.Linear);
			_sklInfo.rcvBall.SetOffsetRotZ(ang);
		}, 0.3f));
		_sklInfo.rcvStatus.setStatusFlag(NIKU_ENUMS.CHR_STATUS_FLAG.SKILL_MOTION);
	}

	/// <summary>
	/// Moves the attacker to (0, 150, 0) over 0.5 s, hopping up to 300 units and spinning three
	/// turns, and the bathtub copies its offset and angle each frame.
	/// </summary>
	private IEnumerator HellResortKillingMethodChange(HellResortKillingMethodInfo _sklInfo)
	{
		Vector3 EndPos = Vector3.up * 150.0f;
		Vector3 StaPos = _sklInfo.atkStatus.nowpos;
		// The spin is positive when the attacker starts at x ≥ 0 and negative otherwise.
		float JumpAngle = (StaPos.x >= 0.0f) ? 1080.0f : -1080.0f;
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			// The bathtub turns on once t reaches the halfway point; the activeSelf check stops
			// SetActive from being called on every later frame.
			if (_t >= 0.5f && _sklInfo.bathTubObj.obj.activeSelf == false)
			{
				_sklInfo.bathTubObj.SetActive(true);
			}
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(StaPos, EndPos, _t, NikuEase.EASING.Linear));
			Vector2 offsetPos = Vector2.up * NikuMath.LerpWave(0.0f, 300.0f, _t, NikuMath.EASINGWAVE.QuadWave);
			_sklInfo.atkBall.SetOffsetPos(offsetPos);
			_sklInfo.bathTubObj.localPosition = offsetPos;

			float angle = NikuEase.Lerp(0.0f, JumpAngle, _t, NikuEase.EASING.Linear);
			_sklInfo.atkBall.SetOffsetRotZ(angle);
			_sklInfo.bathTubObj.localRotation = Quaternion.Euler(0.0f, 0.0f, angle);
		}, 0.5f));
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25);
		G_BoundEffect.SetBoundEx(40.0d, 0.1f, false, 15);
		yield return this.WaitForFixedSeconds(0.25f);
	}

	/// <summary>
	/// Places the receiver 32 units below ring centre, drops it from 800 units up with three
	/// reverse turns, then shows the water 48 units below that point.
	/// </summary>
	private IEnumerator HellResortKillingMethodThrowDW(HellResortKillingMethodInfo _sklInfo)
	{
		Vector3 dropCharaPos = NIKU.RING_CENTER_POS3 - Vector3.up * 32.0f;
		Vector3 dropWaterPos = dropCharaPos - Vector3.up * 48.0f;
		_sklInfo.rcvStatus.nowpos = dropCharaPos;
		_sklInfo.rcvBall.SetPos(dropCharaPos);
		Vector3 JumpOffset = Vector3.up * 800.0f;
		StartCoroutine(_sklInfo.rcvBall.ShadowScaleIn(0.3f, 0.0f));
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			Vector3 pos3 = NikuEase.Lerp(JumpOffset, Vector3.zero, _t, NikuEase.EASING.Linear);
			_sklInfo.rcvBall.SetOffsetPos(pos3);
			float ang = NikuEase.Lerp(-1080.0f, 0.0f, _t, NikuEase.EASING.Linear);
			_sklInfo.rcvBall.SetOffsetRotZ(ang);
		}, 0.3f));
		_sklInfo.rcvBall.SetShadowOFF();
		_sklInfo.waterObj.localPosition = dropWaterPos;
		_sklInfo.waterObj.SetActive(true);
		_sklInfo.rcvBall.ChgChrIdleOFF();
		// ClearBodyPartDisp in the boil step undoes this partial body display after the bathtub is
		// hidden.
		_sklInfo.rcvBall.ChgChrIdleReset();
		_sklInfo.rcvBall.SetBodyPartDisp(0.75f, true, UIBasicSprite.FillDirection.Vertical);
		G_BoundEffect.SetBoundEx(40.0d, 1.0f / 5.0f, false, 15);
		yield return this.WaitForFixedSeconds(0.4f);
	}

	/// <summary>
	/// Applies two boil hits, each followed by a 1 s fade of CoolButhAlpha (1 to 0.5, then 0.5 to
	/// 0). It then hides the tub and restores the receiver's body display and shadow.
	/// </summary>
	private IEnumerator HellResortKillingMethodBoil(HellResortKillingMethodInfo _sklInfo)
	{
		_StartSkillOnomatopoeia(_sklInfo.rcvId, 80.0f, 200.0f);
		_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		ThreeTonneShovelTwistDamageOther(_sklInfo);
		G_BoundEffect.SetBoundEx(40.0d, 1.0f / 5.0f, false, 15);
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.bathTubObj.script.CoolButhAlpha = NikuEase.Lerp(1.0f, 0.5f, _t, NikuEase.EASING.Linear);
		}, 1.0f));
		ThreeTonneShovelTwistDamageOther(_sklInfo);
		G_BoundEffect.SetBoundEx(40.0d, 1.0f / 5.0f, false, 15);
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.bathTubObj.script.CoolButhAlpha = NikuEase.Lerp(0.5f, 0.0f, _t, NikuEase.EASING.Linear);
		}, 1.0f));
		_sklInfo.bathTubObj.SetActive(false);
		_sklInfo.rcvBall.ClearBodyPartDisp();
		_sklInfo.rcvBall.SetShadowON();
	}

	/// <summary>
	/// The attacker returns to atkInitialPos with a 200-unit hop and two turns; only a living
	/// receiver hops 150 units and turns 450 degrees. The method waits for all started fades.
	/// </summary>
	private IEnumerator HellResortKillingMethodLanding(HellResortKillingMethodInfo _sklInfo)
	{
		List<Coroutine> coList = new List<Coroutine>();
		Vector3 atkStaPos = _sklInfo.atkStatus.nowpos;
		// The spin is positive when the attacker is at or right of its initial x, e.g. 50 against
		// 0 gives 720.
		float atkJumpAngle = (atkStaPos.x >= _sklInfo.atkInitialPos.x) ? 720.0f : -720.0f;
		coList.Add(StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStaPos, _sklInfo.atkInitialPos, _t, NikuEase.EASING.Linear));
			_sklInfo.atkBall.SetOffsetPos(Vector2.up * NikuMath.LerpWave(0.0f, 200.0f, _t, NikuMath.EASINGWAVE.QuadWave));
			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0.0f, atkJumpAngle, _t, NikuEase.EASING.Linear));
		}, 0.3f)));
		if (isChrAlive(_sklInfo.rcvId))
		{
			coList.Add(StartCoroutine(Fade.FloatFade((_t) =>
			{
				_sklInfo.rcvBall.SetOffsetPos(Vector2.up * NikuMath.LerpWave(0.0f, 150.0f, _t, NikuMath.EASINGWAVE.QuadWave));
				_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0.0f, 450.0f, _t, NikuEase.EASING.Linear));
			}, 0.3f)));
		}
		yield return this.WaitForCoroutineGroup(coList);
	}

	/// <summary>
	/// One boil hit: plays a sound, shows the hit effect at the receiver, applies hitDamage through
	/// BKUP_SP_UpdateDmage with 50 / 10 = 5, and shows the returned value as is.
	/// </summary>
	private void ThreeTonneShovelTwistDamageOther(HellResortKillingMethodInfo _sklInfo)
	{
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
		_SetSkillHitEffect(
			_sklInfo.atkId,
			_sklInfo.rcvId,
			_sklInfo.rcvStatus.nowpos,
			0.25f,
			false,
			_sklInfo.hitWeak,
			_sklInfo.atkStatus
			);
		int value = (int)BKUP_SP_UpdateDmage(
			_sklInfo.rcvId,
			_sklInfo.atkId,
			_sklInfo.hitDamage,
			50 / 10,
			NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, value);
	}

	/// <summary>
	/// Applies the final hit with 50 / 5 = 10, displays only the increase over the prior skill
	/// damage, and returns the full updated value.
	/// </summary>
	private int HellResortKillingMethodDamageLast(HellResortKillingMethodInfo _sklInfo)
	{
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33);
		G_BoundEffect.SetBoundEx(50.0d, 1.0f / 5.0f, false, 15);
		int backupDamage = _sklInfo.rcvStatus.getSklDmage();
		int lastDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(
			_sklInfo.rcvId,
			_sklInfo.atkId,
			_sklInfo.hitDamage,
			(50 / 5),
			NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, lastDamage - backupDamage);
		_sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
		_SetSkillHitEffect(
			_sklInfo.atkId,
			_sklInfo.rcvId,
			_sklInfo.rcvStatus.nowpos,
			0.25f,
			false,
			_sklInfo.hitWeak,
			_sklInfo.atkStatus
			);
		return lastDamage;
	}

	/// <summary>
	/// Public entry that starts SwallowTailShovelShootMain and returns at once.
	/// </summary>
	public void SwallowTailShovelShootStart()
	{
		StartCoroutine(SwallowTailShovelShootMain());
	}

	public void SwallowTailShovelShootSkillArrow(bool _firstFlag)
	{
		_UpdateTagergetArrow(_firstFlag);
	}

	/// <summary>
	/// Runs its steps in fixed order and sums the area and target damage; after a 0.5 s wait it
	/// passes that sum to spMobAnaStart, then lands, exits and ends the turn.
	/// </summary>
	private IEnumerator SwallowTailShovelShootMain()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		SwallowTailShovelShootInfo sklInfo = new SwallowTailShovelShootInfo(G_SklUseID, G_SklHitID);
		SwallowTailShovelShootSetup(sklInfo);
		yield return StartCoroutine(SwallowTailShovelShootDugRing(sklInfo));
		yield return StartCoroutine(StartToEndCutinCo());
		yield return StartCoroutine(SwallowTailShovelShootBumpRing(sklInfo));
		yield return StartCoroutine(SwallowTailShovelShootMoveRing(sklInfo));
		int allDamage = SwallowTailShovelShootArea(sklInfo);
		allDamage += SwallowTailShovelShootTarget(sklInfo);
		yield return this.WaitForFixedSeconds(0.5f);
		yield return StartCoroutine(spMobAnaStart(allDamage));
		yield return StartCoroutine(SwallowTailShovelShootLanding(sklInfo));
		SwallowTailShovelShootExit(sklInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}
}
