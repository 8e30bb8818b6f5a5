/*
 * Plays a special attack in which the attacker's sprite gives way to a horn effect that headbutts
 * the receiver eight times, lifts it, spins it and tosses it, then ends the turn.
 * PhaseSP_BullDockingHeadlockAttack starts BullDockingHeadlockAttackMain, which awaits each stage
 * coroutine in turn. All stages share one BullDockingHeadlockAttackInfo that carries ids,
 * statuses, ball objects, damage and flags between them. Setup must create a horn effect with a
 * script before any stage runs, because later stages drive hornObject.script. Exit restores
 * visibility, life gauges and idle state after a failed setup and at the end of a normal run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;

public partial class SeqBattle : UIBase {
	public void PhaseSP_BullDockingHeadlockAttack()
	{
		StartCoroutine(BullDockingHeadlockAttackMain());
	}

	IEnumerator BullDockingHeadlockAttackMain()
	{
		// Waits one fixed update, then builds the shared info from the current skill-use and hit
		// ids.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		BullDockingHeadlockAttackInfo sklInfo = new BullDockingHeadlockAttackInfo(G_SklUseID, G_SklHitID);

        if (sklInfo == null)
        {
            SetPhaseSts(PHASE_STS.TURNEND);
            yield break;
        }

        // Setup sets setupSafeF only after it gets a horn effect with a script. If every retry
        // fails, the sequence restores the fighters and ends the turn without playing any
        // animation.
        yield return StartCoroutine(BullDockingHeadlockAttackSetup(sklInfo));
		if (!sklInfo.setupSafeF)
		{
			BullDockingHeadlockAttackExit(sklInfo);
			SetPhaseSts(PHASE_STS.TURNEND);
			yield break;
		}
		yield return RingCamera.Instance.zoomInChrCoroutine(sklInfo.atkId, sklInfo.rcvId, .25f);
		yield return this.WaitForFixedSeconds(.3f);
		yield return StartCoroutine(BullDockingHeadlockAttackHeadButt(sklInfo));
		yield return StartCoroutine(BullDockingHeadlockAttackPickedUp(sklInfo));
		yield return StartCoroutine(StartToEndCutinCo());
		yield return StartCoroutine(BullDockingHeadlockAttackPostDrop(sklInfo));
		yield return StartCoroutine(BullDockingHeadlockAttackAtkLanding(sklInfo));
		yield return StartCoroutine(BullDockingHeadlockAttackThrownUp(sklInfo));
		// DamageLast is a plain call, so it runs as soon as the toss stage finishes. The
		// one-second pause then comes before spMobAnaStart, which receives the totalDamage
		// gathered on the info.
		BullDockingHeadlockAttackDamageLast(sklInfo);
		yield return this.WaitForFixedSeconds(1f);
		yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));
		yield return RingCamera.Instance.zoomOutCoroutine(.2f);
		// Exit runs before TURNEND so both fighters are visible and idle again when the turn
		// passes on.
		BullDockingHeadlockAttackExit(sklInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}
	IEnumerator BullDockingHeadlockAttackSetup(BullDockingHeadlockAttackInfo _sklInfo)
	{
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
		// The weak-hit result is stored first because the damage lookup on the next line takes it
		// as input.
		_sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId);
		_sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);

		_sklInfo.rcvStatus.chrLife.HideDamageAnime();

		//	升天エフェクト残りを削除.
		_DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);

		// Hides life gauges and stops idle motion and back fire for both fighters for the whole
		// attack. Exit later reverses this.
		BullDockingHeadlockAttackChange(false, _sklInfo.atkId, _sklInfo.rcvId);


		// The retry budget is KIZUNA_DROPITEM_ROTVAL. The post-decrement means a value of 3 gives
		// exactly three attempts, with a fixed-update wait after each failed one.
		int retryCnt = KIZUNA_DROPITEM_ROTVAL;

		while (retryCnt-- > 0)
		{
			// The horn effect is parented to the attacker's head transform, so it follows the
			// attacker's position.
			_sklInfo.hornObject = new SpSkillEffect<BullDockingHeadlockAttackEffect>(
				_sklInfo.atkBall.G_BallHeadTrn.gameObject, SpSkillEffectPrefabType.Main);

			if (_sklInfo.hornObject.script != null)
			{
				_sklInfo.hornObject.localPosition = Vector2.up * KUMO_POS_MOVERT2X;

				//	get ok!
				_sklInfo.setupSafeF = true;
				yield break;
			}
			else
			{
				// A failed effect is destroyed before the next attempt so unused instances do not
				// pile up.
				_sklInfo.hornObject.Destroy();
			}

			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}
	void BullDockingHeadlockAttackExit(BullDockingHeadlockAttackInfo _sklInfo)
	{
		_sklInfo.atkBall.SetCharaDispON();
		_sklInfo.hornObject.Destroy();
		_DispSpChrEffectJump(true, _sklInfo.atkId, _sklInfo.rcvId);
		// The attacker is always restored. The receiver only gets its rotation, pose and idle
		// state back if it is still alive.
		BullDockingHeadlockAttackChange(true, _sklInfo.atkId);
		//	蹴られ側が生きているなら、元に戻す.
		if (isChrAlive(_sklInfo.rcvId))
		{
			_sklInfo.rcvBall.SetOffsetRotZ(0);
			_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			BullDockingHeadlockAttackChange(true, _sklInfo.rcvId);
		}
	}
	/// <summary>
	/// With _b false, suspends life gauge, idle motion and back fire for each given id; with true,
	/// restores them. ChrList and G_ChrBall are indexed directly by id, and passing no ids does
	/// nothing.
	/// </summary>
	void BullDockingHeadlockAttackChange(bool _b, params int[] _ids)
	{
		foreach (int id in _ids)
		{
			var e = this.G_Ring.ChrList[id];
			var ball = G_ChrBall[id];
			if (_b)
			{
				e.ShowLifeGaugeIfMyClientEnemy();
				ball.ChgChrIdleON();
				ball.BackFireReStart();
			}
			else
			{
				e.HideLifeGaugeIfMyClientEnemy();
				ball.ChgChrIdleOFF();
				ball.BackFireStop();
			}

			ball._DispBossFire(_b);
		}
	}
	IEnumerator BullDockingHeadlockAttackHeadButt(BullDockingHeadlockAttackInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// From here on only the attacker's shadow and the horn effect are visible.
		_sklInfo.atkBall.SetCharaDispOFF();
		_sklInfo.atkBall.SetShadowON();
		_sklInfo.hornObject.SetActive(true);

		// Places the attacker half a standLength to the receiver's stand side and one fifth below
		// it. Example: standLength 200 with isLeftStand gives an offset of (-100, -40, 0) from the
		// receiver.
		Vector3 atkPos = new Vector3(
								 (_sklInfo.isLeftStand ? -_sklInfo.standLength : _sklInfo.standLength) / 2
								, -_sklInfo.standLength / 5
								, 0)
							 + _sklInfo.rcvStatus.nowpos;
		_sklInfo.atkStatus.setNowPos(atkPos);

		//	角を開く
		_sklInfo.hornObject.script.StartAnime(BullDockingHeadlockAttackEffect.HORN_ANIME.ATTACK);
		yield return this.WaitForFixedSeconds(.5f);

		_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		_sklInfo.rcvBall.ChgChrIdleOFF();
		// The break flag and endless bound keep the ring shaking for all eight headbutts until
		// SetBoundFinish.
		G_BoundEffect.G_BoundBreakFlag = true;
		yield return YieldInstructionCache.WaitForFixedUpdate;
		float shake = 1;
		G_BoundEffect.SetBoundEndless(shake);

		// The first headbutt lasts 0.61 s. Each of the first three passes shortens the next one by
		// KUMO_TIM_MOVELT1, and the next three by DEVIL_WAIT_TIME. The seventh and eighth
		// headbutts therefore share the same, shortest duration.
		float headbuttTime = 0.61f;
		for (int i = 0; i < 8; i++)
		{
			yield return StartCoroutine(BullDockingHeadlockAttackHeadButtOnce(_sklInfo, headbuttTime, 0, SeId.SE_22));
			if (i < 3)
			{
				headbuttTime -= KUMO_TIM_MOVELT1;
			}
            else if (i < 6)
            {
                headbuttTime -= DEVIL_WAIT_TIME;
            }
			// Shake rises by 1 after each headbutt. It reaches 5 after the fourth and stays there.
			if (shake < 5)
			{
				shake += 1;
				G_BoundEffect.SetBoundValue(shake);
			}
		}

		G_BoundEffect.SetBoundFinish();
	}
	/// <summary>
	/// Splits _time into thirds: swing back, swing into the hit, then return to 0. Damage lands the
	/// moment the horn reaches hitAng, followed by a pause of _time / PB_1ST_JUMP_HEIGHT. Both
	/// angles are mirrored by isLeftStand.
	/// </summary>
	IEnumerator BullDockingHeadlockAttackHeadButtOnce(BullDockingHeadlockAttackInfo _sklInfo, float _time, float _gul, SeId _se)
	{
		// Back
		float backAng = _sklInfo.isLeftStand ? PB_1ST_JUMP_HEIGHT : -PB_1ST_JUMP_HEIGHT;
		float hitAng = _sklInfo.isLeftStand ? KUMO_ROT_MOVERT2Z : -KUMO_ROT_MOVERT2Z;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
		{
			_sklInfo.hornObject.script.BodyAngleZ = NikuEase.Lerp(0, backAng, t, NikuEase.EASING.QuadOut);
		}, _time / 3f));

		// Shock
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
		{
			_sklInfo.hornObject.script.BodyAngleZ = NikuEase.Lerp(backAng, hitAng, t, NikuEase.EASING.QuadOut);
		}, _time / 3f));
		BullDockingHeadlockAttackDamageOther(_sklInfo, 1, _se, _gul: _gul, _time: 0.07f);
		yield return this.WaitForFixedSeconds(_time / PB_1ST_JUMP_HEIGHT);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
		{
			_sklInfo.hornObject.script.BodyAngleZ = NikuEase.Lerp(hitAng, 0, t, NikuEase.EASING.QuadOut);
		}, _time / 3f));
	}
	IEnumerator BullDockingHeadlockAttackPickedUp(BullDockingHeadlockAttackInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return this.WaitForFixedSeconds(.2f);
		// moveLen is the attacker's sizeH, so the grab dips the attacker diagonally down toward
		// its stand side by its own height.
		Vector3 startPos = _sklInfo.atkStatus.nowpos;
		float moveLen = _sklInfo.atkStatus.sizeH;
		Vector3 endPos = startPos + new Vector3(
													 (_sklInfo.isLeftStand ? -moveLen : moveLen)
													, -moveLen
													, 0);
		float catchAngle = _sklInfo.isLeftStand ? -45f : 45f;

		_sklInfo.hornObject.script.StartAnime(BullDockingHeadlockAttackEffect.HORN_ANIME.ANM_CLOSE);
		// The horn closes while rotating to ±45°. The reverse move further down swings it through
		// to the opposite angle.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
		{
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.Linear));
			_sklInfo.hornObject.script.BodyAngleZ = NikuEase.Lerp(0, catchAngle, t, NikuEase.EASING.Linear);
		}
			, 0.15f));

		_sklInfo.rcvBall.SetCharaVibe(1);
		yield return this.WaitForFixedSeconds(.5f);
		_sklInfo.rcvBall.ClrCharaVibe();
		List<Coroutine> coList = new List<Coroutine>();

		bool soundCheckFlag = false;
		_sklInfo.hornObject.script.StartAnime(BullDockingHeadlockAttackEffect.HORN_ANIME.ANM_OPEN);
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
		{
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(endPos, startPos, t, NikuEase.EASING.Linear));
			_sklInfo.hornObject.script.BodyAngleZ = NikuEase.Lerp(catchAngle, -catchAngle, t, NikuEase.EASING.Linear);
			// SE_33 plays in the first frame where t exceeds 0.01875 (0.075 / 4). The flag keeps
			// later frames of the same fade from replaying it.
			if (!soundCheckFlag && t > 0.075f / 4f)
			{
				Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_33, 1f );
				soundCheckFlag = true; // 一度だけ鳴らす
			}
		}
			, 0.15f)));

		_sklInfo.rcvLife.HideDamageAnime();

		// The flag is set before the spin coroutine starts because that coroutine loops only while
		// it is true.
		_sklInfo.isEnemyRotating = true;
		StartCoroutine(BullDockingHeadlockAttackEnemyRotation(_sklInfo));
		// Lift height scales with the attacker's chrScale: at scale 1 the receiver rises 120
		// units.
		float JumpHeight = 120 * _sklInfo.atkStatus.chrScale;
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
		{
			float height = NikuEase.Lerp(0, JumpHeight, t, NikuEase.EASING.QuadOut);
			_sklInfo.rcvBall.SetOffsetPos(Vector2.up * height);
		}
		, 0.25f)));
		// Waits for both the attacker's return (0.15 s) and the receiver's rise (0.25 s). The spin
		// keeps running past this point.
		yield return this.WaitForCoroutineGroup(coList);

		// 首スナップ
		_sklInfo.hornObject.script.StartAnime(BullDockingHeadlockAttackEffect.HORN_ANIME.ANM_ATTACK2);
		// This neck-snap fade is not awaited, so Main moves on to the next stage while it plays.
		StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
		{
			_sklInfo.hornObject.script.BodyAngleZ = NikuEase.Lerp(-catchAngle, 0, t, NikuEase.EASING.Linear);
		}
			, 0.05f));
	}
	IEnumerator BullDockingHeadlockAttackEnemyRotation(BullDockingHeadlockAttackInfo _sklInfo)
	{
		// Spins the receiver 1080° (three turns) per 0.25 s, with the direction set by side.
		// Elapsed time wraps by subtracting 0.25, so 0.30 s is treated as 0.05 s. Because 1080 is
		// a multiple of 360, the restart shows no jump.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		float JumpAngle = 1080;
		JumpAngle = _sklInfo.isLeftStand ? -JumpAngle : JumpAngle;
		float elapsedTime = 0;
		while (_sklInfo.isEnemyRotating)
		{
			float tmpAngle = NikuEase.Lerp(0, JumpAngle, elapsedTime / 0.25f);
			_sklInfo.rcvBall.SetOffsetRotZ(tmpAngle);
			yield return YieldInstructionCache.WaitForFixedUpdate;
			elapsedTime += Time.fixedDeltaTime;
			if (elapsedTime > 0.25f)
			{
				elapsedTime -= 0.25f;
			}
		}
	}
}
