/*
 * Runs a special attack in which the attacker leaps beside one target, lands a rapid series of
 * punches, swings around a pivot at its own feet and ends with a final strike that launches the
 * target across the ring. _PhaseSP_LeftStraight is the only coroutine that drives the sequence,
 * and it runs each step strictly in order. Every step shares one LeftStraightHeadInfo, which
 * carries the two characters, the damage values, which side the target is on, the swing choice,
 * and the two effect objects that are destroyed at the end. Per-hit damage goes through
 * BKUP_SP_UpdateDmage, while totalDamage only receives the final
 * ACTUAL_SP_UpdateDamageWithAddStatus result before the phase moves to TURNEND.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	//繰り返しヒットの左ストレートの必殺技

	private IEnumerator _PhaseSP_LeftStraight(LeftStraightHeadInfo execInfo)
	{
		// 事前準備
		execInfo.isWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
		// The weak-point flag must be set first, because the per-hit damage here and every hit
		// effect later read it from execInfo.
		execInfo.skillDmg = GetSkillDamageWeakCheck(G_SklHitID, execInfo.isWeakPoint);
		// Waits one fixed step between computing the damage and starting any visual setup.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		LeftStraight_Preparation(execInfo);

		// 発生を待つ
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);

		// 敵にジャンプ
		yield return StartCoroutine(LeftStraight_JumpToTarget(execInfo));

		// 攻撃開始部分
		yield return StartCoroutine(LeftStraight_StartPunch(execInfo));

		// 二回目のパンチ
		yield return StartCoroutine(LeftStraight_StartSwing(execInfo));

		// とどめ
		yield return StartCoroutine(LeftStraight_FinalPunch(execInfo));

		// 与ダメージ（最終ヒット分の取得）
		execInfo.totalDamage += (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		// Shows a damage popup with a value of 0 at the target, after the last-hit value has been
		// added to the total.
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false);

		// 終了処理
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		// Sends the attacker back to the position stored in atkInitialPos before the ending
		// sequence plays.
		execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 150, 3.0f, 0f, 1);

		// The ending sequence receives only the accumulated totalDamage, so nothing in this method
		// adds to it before this point except the line above.
		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

		// Runs only after the ending sequence finishes, so the life gauges and idle animations are
		// not restored while it is still showing.
		LeftStraight_Cleanup(execInfo);

		// フェーズステートの遷移
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// 事前準備処理
	/// </summary>
	/// <param name="execInfo"></param>
	private void LeftStraight_Preparation(LeftStraightHeadInfo execInfo)
	{
		// Clears any leftover tilt on the attacker, because later steps rotate it and rely on
		// starting from 0.
		execInfo.atkBall.SetOffsetRotZ(0);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		// Idle animation is switched off for both characters so the scripted poses are not
		// overwritten; Cleanup switches it back on.
		execInfo.atkBall.ChgChrIdleOFF();
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();

		//脱力中なら、戻す
		execInfo.rcvBall.StopDamagedAnim();
		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvLife.HideDamageAnime();
		// The afterimage effect is shown for the whole move and is destroyed in Cleanup.
		execInfo.Zanzou.SetActive(true);
		execInfo.Zanzou.script.Play();
		_DispSpChrEffectJump(false, execInfo.atkId);
		_DispSpChrEffectJump(false, execInfo.rcvId);

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);
		// Only the attacker and the target stay in front; every other character is moved behind
		// the filter.
		CommonDropOtherToFilterBack(execInfo, new List<ChrStatus>() { execInfo.atkStatus, execInfo.rcvStatus });
	}

	/// <summary>
	/// Puts the attacker 80 units from the target on the side facing the ring centre. For example,
	/// a target at x = 120 with the centre at x = 0 gives dir left and a landing x of 40.
	/// </summary>
	private IEnumerator LeftStraight_JumpToTarget(LeftStraightHeadInfo execInfo)
	{
		//入る際は敵の近くに入る
		Vector3 dir = execInfo.rcvStatus.nowpos.x > NIKU.RingMiddleCenter.x ? Vector3.left : Vector3.right;
		// The name reads as the attacker ending up left of the target. It is true exactly when the
		// target is right of centre, and the later steps use it to pick their directions.
		execInfo.isPlayerOnLeft = execInfo.rcvStatus.nowpos.x > NIKU.RingMiddleCenter.x;
		Vector3 jumpPos = execInfo.rcvStatus.nowpos + dir * 80;

		yield return CommonOffsetJumpPreliminaryMove(execInfo.atkStatus);
		execInfo.atkBall.SetCommonJumpTurnTo(jumpPos, 200, 2f, 0f);
		// Waits until the jump reports it is ready, so the punches do not start in mid-air.
		yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());

	}

	private IEnumerator LeftStraight_StartPunch(LeftStraightHeadInfo execInfo)
	{
		// Short pause after landing before the punch effect appears.
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

		// The scale below flips the effect horizontally when the target is at or left of centre.
		// The flip multiplies the current x scale, so it relies on the effect being freshly set
		// up.
		execInfo.PunchEffect.SetActive(true);
		//プレイヤー位置で左右反転
		execInfo.PunchEffect.localScale = new Vector3(
			execInfo.PunchEffect.localScale.x * (execInfo.rcvStatus.nowpos.x > NIKU.RingMiddleCenter.x ? 1 : -1),
			execInfo.PunchEffect.localScale.y,
			execInfo.PunchEffect.localScale.z
		);

		// The callback runs for each hit the effect reports, with _v as an offset from the target.
		// It places the hit spark, knocks the target back, plays a sound and switches the target
		// to its damage pose.
		Coroutine co = StartCoroutine(execInfo.PunchEffect.script.StartPunch((Vector3 _v) =>
		{
			//被弾時処理
			Vector3 offsetPos = execInfo.rcvStatus.nowpos + _v;
			// Keeps the spark within half the attacker's height above or below the target's
			// centre, whatever offset the effect passes in.
			offsetPos.y = Mathf.Clamp(offsetPos.y, execInfo.rcvStatus.nowpos.y - execInfo.atkStatus.sizeH * 0.5f, execInfo.rcvStatus.nowpos.y + execInfo.atkStatus.sizeH * 0.5f);
			_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, offsetPos, 0.01f, false, execInfo.isWeakPoint, execInfo.rcvStatus, 0.5f, 0.5f, true);
			execInfo.rcvBall.SetKnockBack();
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
			execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		}));

		// Spreads LINK_CORE_SIZEY damage ticks over about 2 seconds. For example, 8 ticks give
		// 0.25 s between them.
		float delayTime = 2f / LINK_CORE_SIZEY;
		for (int i = 0; i < LINK_CORE_SIZEY; i++)
		{
			// Each tick shows its own popup but is not added to totalDamage.
			int damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage, false);
			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, delayTime);
		}

		// The punch effect is told to stop before its coroutine is awaited, so the wait below can
		// end.
		execInfo.PunchEffect.script.StopPunch();
		yield return co;
	}

	/// <summary>
	/// 攻撃開始準備ムーブ込み
	/// </summary>
	/// <param name="execInfo"></param>
	/// <returns></returns>
	private IEnumerator LeftStraight_StartSwing(LeftStraightHeadInfo execInfo)
	{
		// Switched off again in case a hit reaction restored the target's idle animation during
		// the punches.
		execInfo.rcvBall.ChgChrIdleOFF();
		// The random roll decides whether the circular swing below happens, and FinalPunch reads
		// the same flag to unwind it.
		execInfo.isLeftStrike = NikuMath.GetRandFloatLogic(0, PB_1ST_JUMP_HEIGHT) >= 4;
		Vector2 dir = (execInfo.isPlayerOnLeft ? Vector2.left : Vector2.right);
		// Moves the attacker 50 units further to the side given by isPlayerOnLeft before the
		// cut-in.
		Vector2 target = execInfo.atkStatus.nowpos2 + 50 * dir;

		//プレイヤーの近くまで降りる
		execInfo.atkBall.SetCommonJumpTurnTo(target, 20f, 8.0f, 0f);
		// Waits for this short drop to finish before the cut-in starts.
		yield return execInfo.atkBall.WaitForConfReady();

		//必殺カットイン
		yield return StartCoroutine(StartToEndCutinCo(null, null, null));

		//プレイヤーの足元を起点に回す
		Vector2 pivot = execInfo.atkStatus.nowpos2 + Vector2.down * execInfo.atkStatus.sizeH;
		// The pivot lies one attacker height below it and half a height to the side. Because of
		// this, a rotation of 0 in the swing below puts the attacker exactly back where it stands.
		pivot += (execInfo.isPlayerOnLeft ? Vector2.left : Vector2.right) * (execInfo.atkStatus.sizeH * 0.5f);

		// Started here and awaited at the end, so the swing motion runs alongside the punch
		// animation.
		Coroutine tPunch = StartCoroutine(execInfo.PunchEffect.script.StartPlayAnimationCircle(execInfo.isLeftStrike));

		//スイングを行う判定
		if (execInfo.isLeftStrike)
		{ //一部のアニメーションのコルーチンを待つ
			// Waits 1.5 s into the animation before moving, so the swing lines up with that point
			// of the animation.
			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f * 3);
			Coroutine tMove = StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
			{
				//プレイヤーが左にいる場合は、右回り、それ以外の場合は反対回り回転
				float rad = NikuEase.Lerp(0, AS_ANGLE_2ND * (execInfo.isPlayerOnLeft ? 1 : -1), t, NikuEase.EASING.Linear);
				// At rad 0 the up and sideways terms cancel the pivot's offset. As rad rises to
				// AS_ANGLE_2ND, the attacker is carried around the pivot and tilted by the same
				// angle.
				Vector2 movePos = pivot + Vector2Extensions.GetRotated(Vector2.up, rad) * execInfo.atkStatus.sizeH + Vector2Extensions.GetRotated(execInfo.isPlayerOnLeft ? Vector2.right : Vector2.left, rad) * (execInfo.atkStatus.sizeH * 0.5f);
				execInfo.atkStatus.setNowPos(movePos);
				execInfo.atkBall.SetOffsetRotZ(rad);
			}, 0.3f));

			// The swing is awaited before the animation, so neither one is cut short.
			yield return tMove;
		}

		yield return tPunch;

	}

	private IEnumerator LeftStraight_FinalPunch(LeftStraightHeadInfo execInfo)
	{
		// Lunges 50 units in the opposite direction to the earlier move in StartSwing.
		Vector2 dir = execInfo.isPlayerOnLeft ? Vector2.right : Vector2.left;
		Vector2 startPos = execInfo.atkStatus.nowpos2;
		Vector2 targetPos = startPos + 50 * dir;

		//プレイヤーの足元を起点に回す
		Vector2 pivot = execInfo.atkStatus.nowpos2 + Vector2.down * execInfo.atkStatus.sizeH;
		// The pivot is built the same way as in StartSwing, so the reverse swing below starts from
		// the pose that swing left.
		pivot += (execInfo.isPlayerOnLeft ? Vector2.left : Vector2.right) * (execInfo.atkStatus.sizeH * 0.5f);

		if (execInfo.isLeftStrike)
		{
			// Not awaited; it unwinds the swing from AS_ANGLE_2ND back to 0 over DEVIL_WAIT_TIME.
			// Both it and the 0.1 s lunge below write the attacker's position on each step they
			// run.
			StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
			{
				//プレイヤーが左にいる場合は、右回り、それ以外の場合は反対回り回転
				float rad = NikuEase.Lerp(AS_ANGLE_2ND * (execInfo.isPlayerOnLeft ? 1 : -1), 0, t, NikuEase.EASING.Linear);
				Vector2 movePos = pivot + Vector2Extensions.GetRotated(Vector2.up, rad) * execInfo.atkStatus.sizeH + Vector2Extensions.GetRotated(execInfo.isPlayerOnLeft ? Vector2.right : Vector2.left, rad) * (execInfo.atkStatus.sizeH * 0.5f);
				execInfo.atkStatus.setNowPos(movePos);
				execInfo.atkBall.SetOffsetRotZ(rad);
			}, DEVIL_WAIT_TIME));
		}
		StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
		{
			Vector2 offsetPos = NikuEase.Lerp(startPos, targetPos, t, NikuEase.EASING.Linear);
			execInfo.atkStatus.setNowPos(offsetPos);
		}, 0.1f));

		// Set only inside the callback and only on the final strike. If no final strike has
		// happened by the time it is awaited, it is still null and the yield just waits a frame.
		Coroutine temp = null;
		// The callback runs once for each strike the effect reports, and isFinalStrike marks the
		// blow that launches the target.
		StartCoroutine(execInfo.PunchEffect.script.FinalPunch(execInfo.isLeftStrike,
		(isFinalStrike) =>
		{
			_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(), 0.01f, false, execInfo.isWeakPoint, execInfo.rcvStatus);
			// Each strike's damage is shown but, as with the earlier punches, is not added to
			// totalDamage.
			int damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage, false);
			execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

			if (isFinalStrike)
			{
				// Launches the target along the line from the attacker to the target, turned by
				// 20, at speed 6000, while the attacker is held in place.
				execInfo.rcvStatus.setMoveDir(Vector2Extensions.GetAngle((execInfo.rcvStatus.nowpos2 - execInfo.atkStatus.nowpos2).normalized) + 20f);
				execInfo.rcvStatus.setMoveSpd(6000d);
				execInfo.atkStatus.setMoveSpd(0d);

				execInfo.rcvBall.NormalShotTrail();
				// Runs the launched target's flight with nearly every ring interaction switched
				// off. The exception is damage from hitting other characters, which stays on.
				temp = StartCoroutine(_SPMovement(new SPMovementInfo
				{
					ExecInfo = execInfo,
					MovingChrStatus = execInfo.rcvStatus,
					IsAffectedByRingFriction = false,
					IsAffectedByStopAbility = false,
					CanGetItem = false,
					CanGetSpBall = false,
					IsDamagedByPunishmentX = false,
					IsComConsidered = false,
					IsAffectedBySlowdownExObject = false,
					IsAffectedByDamageExObject = false,
					isAffectedByBoundExObject = false,
					isAffectedByStopExObject = false,
					isAffectedByKizunaExObject = false,
					isAffectedByWarpExObject = false,
					isAffectedByPlayerDamageExObject = false,
					IsDamagedByRope = false,
					IsImageDirectionChanged = false,
					IsApplyStatusWithDamage = false,
					UsedAttackType = AttackType.Normal,
					IsReceiveDamageOnChrImpact = true
				}));

				List<ChrStatus> targetList = new List<ChrStatus>();
				G_Ring.ChrList.ForEach(chrStatus =>
				{
					// Every character passing isTargetChr is given the status flag below and sent
					// behind the filter, which undoes the earlier focus on just the two fighters.
					if (chrStatus.isTargetChr())
					{
						targetList.Add(chrStatus);
						chrStatus.setStatusFlag(33554432ul);
					}
				});

				CommonDropOtherToFilterBack(execInfo, targetList);
			}
			else
			{
				StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
				{
					// On a strike that is not final, the target is tilted to SPEAR_BOUND_ANGLE
					// over 0.12 s, in the direction opposite to the swing's sign.
					float rad = NikuEase.Lerp(0, SPEAR_BOUND_ANGLE * (execInfo.isPlayerOnLeft ? -1 : 1), t, NikuEase.EASING.Linear);
					execInfo.rcvBall.SetOffsetRotZ(rad);
				}, 0.12f));
			}

			// The bound effect, sound and onomatopoeia play on every strike, final or not.
			G_BoundEffect.SetBoundEx(100, KUMO_SPD_WAIT, false, 15, false);
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
			_StartSkillOnomatopoeia(execInfo.atkId, 100f, 120f, false);
		}));

		// Fixed 2 s wait for the strikes to play out, then waits for the launched target's
		// movement if one was started.
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 2f);
		yield return temp;
	}

	/// <summary>
	/// 終了後処理
	/// </summary>
	/// <param name="execInfo"></param>
	private void LeftStraight_Cleanup(LeftStraightHeadInfo execInfo)
	{
		// Ring camera zoom-out with 0.25 passed.
		RingCamera.ZoomOUT(0.25f);

		execInfo.atkBall.ChgChrIdleON();
		// Offsets and tilt are reset here because several earlier steps left them changed.
		execInfo.atkBall.SetOffsetPos(Vector3.zero);
		execInfo.atkBall.SetOffsetRotZ(0);
		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

		_DispSpChrEffectJump(true, execInfo.atkId);
		// The target's gauge, effects, idle animation and offsets are restored only while it is
		// still alive.
		if (execInfo.rcvStatus.isEnemyAlive)
		{
			execInfo.rcvBall.SetOffsetRotZ(0);
			execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
			_DispSpChrEffectJump(true, execInfo.rcvId);
			execInfo.rcvBall.ChgChrIdleON();
			execInfo.rcvBall.SetOffsetPos(Vector3.zero);
		}

		// Both effect objects are destroyed, so execInfo must not be reused for another run.
		execInfo.Zanzou.Destroy();
		execInfo.PunchEffect.Destroy();
	}
}
