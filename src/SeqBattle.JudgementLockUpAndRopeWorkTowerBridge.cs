/*
 * Coroutines for two special-skill animations in the battle sequence, each moving characters with
 * eased tweens, aura scaling and per-fixed-update position checks. One skill's steps (rope push,
 * check, ready move, launch, movement, finish) all share one info object: AttackUpFlg,
 * QuarrelBomberAngle, QuarrelBomberHitWait, hitIDList and totalDamage carry results from one step
 * to the next. Movement advances a character only through JudgementLockUpWallCheck, and each hit
 * target is appended to hitIDList by JudgementLockUpBlowAction and then carried along. The other
 * skill's entry point runs setup, ring-out, rope jump, cut-in, charge, damage, return and EX
 * damage in order, and runs its exit step whether or not setup succeeded; that exit step ends the
 * turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public partial class SeqBattle : UIBase
{
#region SkillAnimation_SpecialCases

	#region JudgementLockUp->隻鐵封印

	/// <summary>
	/// skill_id:126 隻鐵封印
	/// 徐々に縄を締めてから、引き寄せ攻撃
	/// </summary>
	IEnumerator JudgementLockUpPushOneAnother(JudgementLockUpInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_sklInfo.rcvStatus.setStatusFlag(131072ul);

		G_BoundEffect.SetBoundEndless(5);

		Vector3 stAtkPos = _sklInfo.atkPos;
		Vector3 stRcvPos = _sklInfo.rcvPos;

		// Rope X positions are inset by the receiver's size from the ±300 walls that
		// JudgementLockUpWallCheck also clamps to; e.g. rcvSize 40 gives ropes at -260 and 260.
		float leftRopePos = -300f + _sklInfo.rcvSize;
		float rightRopePos = 300f - _sklInfo.rcvSize;

		// On the chosen rope the attacker stops StandDistance inside it and the receiver
		// StandDistance beyond it; e.g. left rope -260, StandDistance 30 gives attacker x -230 and
		// receiver x -290.
		Vector3 edAtkPos = new Vector3(_sklInfo.TargetLeftFlg ? leftRopePos + _sklInfo.StandDistance : rightRopePos - _sklInfo.StandDistance,
										stAtkPos.y + _sklInfo.StandDistance,
										stAtkPos.z);
		Vector3 edRcvPos = new Vector3(_sklInfo.TargetLeftFlg ? leftRopePos - _sklInfo.StandDistance : rightRopePos + _sklInfo.StandDistance,
										stRcvPos.y + _sklInfo.StandDistance,
										stRcvPos.z);

		// The two auras swap between their max and min scales at the start of each leg, so the
		// larger aura alternates between attacker and receiver.
		_sklInfo.AtkAuraEffect.localScale = _sklInfo.MaxAtkAuraScale;
		_sklInfo.RcvAuraEffect.localScale = _sklInfo.MinRcvAuraScale;

		//下に移動
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stAtkPos, edAtkPos, _t, NikuEase.EASING.QuintOut), false);
			_sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(stRcvPos, edRcvPos, _t, NikuEase.EASING.QuintOut), false);
		}, 0.5f));


		_sklInfo.AtkAuraEffect.localScale = _sklInfo.MinAtkAuraScale;
		_sklInfo.RcvAuraEffect.localScale = _sklInfo.MaxRcvAuraScale;

		//上に移動
		stAtkPos = _sklInfo.atkPos;
		stRcvPos = _sklInfo.rcvPos;

		// The second leg crosses to the opposite rope at a fixed Y of 85 minus StandDistance, and
		// the receiver now ends on the inner side with the attacker outside.
		edAtkPos = new Vector3(_sklInfo.TargetLeftFlg ? rightRopePos + _sklInfo.StandDistance : leftRopePos - _sklInfo.StandDistance,
								85 - _sklInfo.StandDistance,
								stAtkPos.z);
		edRcvPos = new Vector3(_sklInfo.TargetLeftFlg ? rightRopePos - _sklInfo.StandDistance : leftRopePos + _sklInfo.StandDistance,
								85 - _sklInfo.StandDistance,
								stRcvPos.z);

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stAtkPos, edAtkPos, _t, NikuEase.EASING.QuartOut), false);
			_sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(stRcvPos, edRcvPos, _t, NikuEase.EASING.QuartOut), false);
		}, 0.5f));


		_sklInfo.AtkAuraEffect.localScale = _sklInfo.MaxAtkAuraScale;
		_sklInfo.RcvAuraEffect.localScale = _sklInfo.MinRcvAuraScale;

		//下に移動(元の位置)
		stAtkPos = _sklInfo.atkPos;
		stRcvPos = _sklInfo.rcvPos;

		// The third leg returns to the first rope at Y 85 plus StandDistance, restoring the first
		// leg's inner and outer sides.
		edAtkPos = new Vector3(_sklInfo.TargetLeftFlg ? leftRopePos + _sklInfo.StandDistance : rightRopePos - _sklInfo.StandDistance,
								85 + _sklInfo.StandDistance,
								stAtkPos.z);
		edRcvPos = new Vector3(_sklInfo.TargetLeftFlg ? leftRopePos - _sklInfo.StandDistance : rightRopePos + _sklInfo.StandDistance,
								85 + _sklInfo.StandDistance,
								stRcvPos.z);

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stAtkPos, edAtkPos, _t, NikuEase.EASING.QuartOut), false);
			_sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(stRcvPos, edRcvPos, _t, NikuEase.EASING.QuartOut), false);
		}, 0.5f));
	}

	/// <summary>
	/// skill_id:126 隻鐵封印
	/// 体力の高い方を持ち上げて、吹っ飛ばす
	/// </summary>
	IEnumerator JudgementLockUpCheckAtkUp(JudgementLockUpInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector3 stAtkPos = _sklInfo.atkPos;
		Vector3 stRcvPos = _sklInfo.rcvPos;

		// Both end StandDistance from the ring centre on opposite sides; when TargetLeftFlg is set
		// the attacker goes right and the receiver left.
		Vector3 edAtkPos = NIKU.RING_CENTER_POS3 + (_sklInfo.TargetLeftFlg ? Vector3.right : Vector3.left) * _sklInfo.StandDistance;
		Vector3 edRcvPos = NIKU.RING_CENTER_POS3 + (_sklInfo.TargetLeftFlg ? Vector3.left : Vector3.right) * _sklInfo.StandDistance;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stAtkPos, edAtkPos, _t, NikuEase.EASING.QuartOut), false);
			_sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(stRcvPos, edRcvPos, _t, NikuEase.EASING.QuartOut), false);
		}, 0.4f));


		// Ends the endless bound effect that the rope push step started.
		G_BoundEffect.SetBoundFinish();

		// In PvP the flag is set when the attacker's attack power is not above the receiver's;
		// otherwise it is set when the receiver has at least 100000 hit points. A set flag doubles
		// damage in JudgementLockUpBlowAction.
		if(isPvpMode)
		{
			_sklInfo.AttackUpFlg = (_sklInfo.atkStatus.getAtkPow() <= _sklInfo.rcvStatus.getAtkPow());
		}
		else
		{
			_sklInfo.AttackUpFlg = (_sklInfo.rcvStatus.getHitpoint() >= 100000);
		}

		if(_sklInfo.AttackUpFlg)
		{
			// The attacker's aura grows to 1.6 times its control scale while the receiver's
			// shrinks to zero over 0.2 s, then the receiver's aura is hidden.
			Vector3 stAtkAuraScale = _sklInfo.AtkAuraEffect.localScale;
			Vector3 stRcvAuraScale = _sklInfo.RcvAuraEffect.localScale;
			Vector3 edAtkAuraScale = new Vector3(1.6f * _sklInfo.AtkAuraControlScale, 1.6f * _sklInfo.AtkAuraControlScale, 1);
			Vector3 edRcvAuraScale = Vector3.zero;
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
			{
				_sklInfo.AtkAuraEffect.localScale = NikuEase.Lerp(stAtkAuraScale, edAtkAuraScale, _t);
				_sklInfo.RcvAuraEffect.localScale = NikuEase.Lerp(stRcvAuraScale, edRcvAuraScale, _t);
			}, 0.2f));
			_sklInfo.RcvAuraEffect.SetActive(false);

			yield return this.WaitForFixedSeconds(0.15f);

			// The vibration and the aura shrink back to control scale run at the same time; both
			// are collected so the branch waits for them after the star animation ends.
			List<Coroutine> coList = new List<Coroutine>();

			coList.Add(StartCoroutine(_sklInfo.atkBall.SetCharaVibeTime(1.2f, KUMO_SPD_WAIT)));

			_sklInfo.StarEffect.localPosition = _sklInfo.atkPos + new Vector3(_sklInfo.atkSize, _sklInfo.atkSize * 0.35f, 1);
			_sklInfo.StarEffect.SetActive(true);

			Vector3 stAuraScale = _sklInfo.AtkAuraEffect.localScale;
			Vector3 edAuraScale = new Vector3(_sklInfo.AtkAuraControlScale, _sklInfo.AtkAuraControlScale, 1);

			coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
			{
				_sklInfo.AtkAuraEffect.localScale = NikuEase.Lerp(stAuraScale, edAuraScale, _t);
			}, 0.4f)));

			// A Unity object tests false when null or destroyed, in which case the star is hidden
			// without waiting; otherwise isPlaying is polled once per fixed update.
			if(_sklInfo.StartEffectAnimation)
			{
				while(_sklInfo.StartEffectAnimation.isPlaying)
				{
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}
			}

			_sklInfo.StarEffect.SetActive(false);

			yield return this.WaitForCoroutineGroup(coList);
		}
		else
		{
			//この中にデュエルロック使われた時用の演出
			List<Coroutine> coList = new List<Coroutine>();

			coList.Add(StartCoroutine(_sklInfo.atkBall.SetCharaVibeTime(0.8f, 0.5f)));
			coList.Add(StartCoroutine(_sklInfo.rcvBall.SetCharaVibeTime(0.8f, 0.5f)));

			Vector3 stAtkAuraScale = _sklInfo.AtkAuraEffect.localScale;
			Vector3 stRcvAuraScale = _sklInfo.RcvAuraEffect.localScale;
			Vector3 edAtkAuraScale = new Vector3(1.6f * _sklInfo.AtkAuraControlScale, 1.6f * _sklInfo.AtkAuraControlScale, 1);
			Vector3 edRcvAuraScale = new Vector3(1.6f * _sklInfo.RcvAuraControlScale, 1.6f * _sklInfo.RcvAuraControlScale, 1);

			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
			{
				_sklInfo.AtkAuraEffect.localScale = NikuEase.Lerp(stAtkAuraScale, edAtkAuraScale, _t);
				_sklInfo.RcvAuraEffect.localScale = NikuEase.Lerp(stRcvAuraScale, edRcvAuraScale, _t);
			}, 0.2f));

			stAtkAuraScale = _sklInfo.AtkAuraEffect.localScale;
			stRcvAuraScale = _sklInfo.RcvAuraEffect.localScale;

			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
			{
				_sklInfo.AtkAuraEffect.localScale = NikuEase.Lerp(stAtkAuraScale, Vector3.zero, _t);
				_sklInfo.RcvAuraEffect.localScale = NikuEase.Lerp(stRcvAuraScale, Vector3.zero, _t);
			}, 0.3f));

			yield return this.WaitForCoroutineGroup(coList);

			_sklInfo.AtkAuraEffect.SetActive(false);
			_sklInfo.RcvAuraEffect.SetActive(false);
		}
	}

	/// <summary>
	/// skill_id:126 隻鐵封印
	/// 吹っ飛ばしと当たり判定のワーク用意
	/// </summary>
	IEnumerator JudgementLockUpQuarrelBomberReadyMove(JudgementLockUpInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector3 stAtkPos = _sklInfo.atkPos;
		Vector3 stRcvPos = _sklInfo.rcvPos;

		// The shot angle comes from the initial positions, not the current ones, so the line does
		// not depend on where the rope push left them.
		float shootAngle = NikuMath.GetPoint2AngF(_sklInfo.atkInitialPos, _sklInfo.rcvInitialPos);

		// Each character is placed on the shot line near its own initial position, then the
		// attacker is moved back and the receiver forward by 1.5 times the attacker's size, which
		// puts 3 × atkSize of extra space between them along the line.
		Vector3 edAtkPos = JudgementLockUpPointPerpendicularToLine(shootAngle, _sklInfo.atkInitialPos, _sklInfo.atkPos)
							- (Vector3)NikuMath.GetAng2Vect(_sklInfo.atkSize * 1.5f, shootAngle);

		Vector3 edRcvPos = JudgementLockUpPointPerpendicularToLine(shootAngle, _sklInfo.rcvInitialPos, _sklInfo.rcvPos)
							+ (Vector3)NikuMath.GetAng2Vect(_sklInfo.atkSize * 1.5f, shootAngle);

		// Both balls receive the same vertical offset wave peaking at 100 during the 0.4 s move,
		// followed by a 0.7 s pause.
		Vector2 jumpOffsetPos = Vector2.up * 100;

		_sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

		_sklInfo.atkBall.ClearOffsetRotZ();
		_sklInfo.rcvBall.ClearOffsetRotZ();

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stAtkPos, edAtkPos, _t), false);
			_sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(stRcvPos, edRcvPos, _t), false);

			Vector2 offsetPos = NikuEase.LerpWave(Vector2.zero, jumpOffsetPos, _t, NikuEase.EASINGWAVE.QuadOutInWave);
			_sklInfo.atkBall.SetOffsetPos(offsetPos);
			_sklInfo.rcvBall.SetOffsetPos(offsetPos);
		}, 0.4f));

		yield return this.WaitForFixedSeconds(0.7f);
	}

	/// <summary>
	/// Tries the line from _initialPos in the shot direction at AS_SHOT_RANGE first, then the line
	/// drawn toward -AS_SHOT_RANGE; whenever the projected point of _nowPos falls outside the ring,
	/// the next option is used, and _initialPos is the last fallback.
	/// </summary>
	private Vector3 JudgementLockUpPointPerpendicularToLine(float _shootAngle, Vector3 _initialPos, Vector3 _nowPos)
	{
		Vector3 retPos = Vector3.zero;

		//--------------------
		//noter:攻撃者の右側の判定を判断する
		//--------------------
		Vector3 ChecPos = _initialPos + (Vector3)NikuMath.GetAng2Vect(AS_SHOT_RANGE, _shootAngle);

		retPos = NikuMath.PointPerpendicularToLine(_initialPos, ChecPos, _nowPos);

		//もしリングに当たらない場合左側を判断する
		if(!NikuMath.IsInRing(retPos))
		{
			ChecPos = _initialPos + (Vector3)NikuMath.GetAng2Vect(-AS_SHOT_RANGE, _shootAngle);

			retPos = NikuMath.PointPerpendicularToLine(_initialPos, ChecPos, _nowPos);

			//もし左側にもリングに当たらない場合は高確率で当たった位置が出るはずなので出してあげる。
			if(!NikuMath.IsInRing(retPos))
			{
				retPos = _initialPos;
			}
		}

		return retPos;
	}

	/// <summary>
	/// skill_id:126 隻鐵封印
	/// 吹っ飛ばす
	/// </summary>
	IEnumerator JudgementLockUpQuarrelBomber(JudgementLockUpInfo _sklinfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The angle is taken from the current attacker position to the receiver and stored, so
		// JudgementLockUpBlowAction sends every hit target along the same direction.
		_sklinfo.QuarrelBomberAngle = NikuMath.GetPoint2AngF(_sklinfo.atkPos, _sklinfo.rcvPos);

		_sklinfo.atkStatus.setMoveDir(_sklinfo.QuarrelBomberAngle);
		// The same launch speed is also given to each target in JudgementLockUpBlowAction, so hit
		// characters travel with the attacker.
		_sklinfo.atkStatus.setMoveSpd(3364.7998046875);
		 _sklinfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);

		// This rotation stays until JudgementLockUpMoving clears it after the first phase stops.
		_sklinfo.atkBall.SetOffsetRotZ(_sklinfo.QuarrelBomberAngle + 90f);

		yield return StartCoroutine(JudgementLockUpMoving(_sklinfo));
	}

	/// <summary>
	/// skill_id:126 隻鐵封印
	/// 移動
	/// </summary>
	IEnumerator JudgementLockUpMoving(JudgementLockUpInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		bool moveFlg = true;
		bool enemyHitFlg = false;
		// A 100-second budget shared by both loops, decremented by fixedDeltaTime in each loop
		// condition; at a step of 0.02 s that allows about 5000 iterations in total.
		float maxWait = 100;
		while(moveFlg && !enemyHitFlg && (maxWait -= Time.fixedDeltaTime) > 0)
		{
			// While a hit stop is counting down, no wall check runs, and since
			// JudgementLockUpWallCheck is what advances the position, the attacker stays still
			// during it.
			if(_sklInfo.QuarrelBomberHitWait > 0)
			{
				_sklInfo.QuarrelBomberHitWait -= Time.fixedDeltaTime;
			}
			else
			{
				// The first phase ends on a wall contact, on any enemy hit, or when the budget
				// runs out.
				moveFlg = !JudgementLockUpWallCheck(_sklInfo.atkStatus);
				enemyHitFlg = JudgementLockUpEnemyHitCheck(_sklInfo, _sklInfo.atkStatus);
			}

			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		_sklInfo.atkStatus.setMoveSpd(0);
		_sklInfo.atkBall.ClearOffsetRotZ();
		_sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

		// With no hits recorded the skill stops here and the second phase is skipped.
		if(_sklInfo.hitIDList.Count <= 0)
			yield break;

		_StartSkillOnomatopoeia(_sklInfo.atkId, 130, 120, false);

		// Clears the hit stop set by the last blow so the carried targets start moving on the next
		// fixed update.
		_sklInfo.QuarrelBomberHitWait = 0;

		moveFlg = true;
		// Only the first target hit is used for further collision tests, while every entry in
		// hitIDList is advanced.
		var mainMoveStatus = G_Ring.ChrList[_sklInfo.hitIDList[0]];
		while(moveFlg && (maxWait -= Time.fixedDeltaTime) > 0)
		{
			if (_sklInfo.QuarrelBomberHitWait > 0)
			{
				_sklInfo.QuarrelBomberHitWait -= Time.fixedDeltaTime;
			}
			else
			{
				foreach (var blowChara in _sklInfo.hitIDList)
				{
					ChrStatus blowStatus = G_Ring.ChrList[blowChara];
					moveFlg = !JudgementLockUpWallCheck(blowStatus);
				}
				// The return value is ignored, so new hits extend hitIDList and join the movement
				// but do not end the loop; only walls or the budget do.
				JudgementLockUpEnemyHitCheck(_sklInfo, mainMoveStatus);
			}

			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}

	/// <summary>
	/// Advances the character one velocity step and clamps it 2 units inside the walls (X ±300, Y
	/// -260 to 440, padded by sizeH), returning true if any axis was clamped. Example: x 280, sizeH
	/// 30, step +5 gives 285 + 30 ≥ 300, so x becomes 268 and true is returned.
	/// </summary>
	bool JudgementLockUpWallCheck(ChrStatus _checkStatus)
	{
		float posX = _checkStatus.nowpos.x;
		float posY = _checkStatus.nowpos.y;

		double moveSpd = _checkStatus.getMoveSpd2Val(0, 0);
		double moveDir = _checkStatus.getMoveDir();

		Vector2 ang2vecVal = NikuMath.GetAng2Vect(moveSpd, moveDir);

		bool moveXFlg = false;
		bool moveYFlg = false;

		posX += ang2vecVal.x;

		if (posX - _checkStatus.sizeH <= -300f)
		{
			posX = -300f + _checkStatus.sizeH + 2;
			moveXFlg = true;
		}

		if (posX + _checkStatus.sizeH >= 300f)
		{
			posX = 300f - _checkStatus.sizeH - 2;
			moveXFlg = true;
		}

		posY += ang2vecVal.y;

		if (posY - _checkStatus.sizeH <= -260f)
		{
			posY = -260f + _checkStatus.sizeH + 2;
			moveYFlg = true;
		}

		if (posY + _checkStatus.sizeH >= 440f)
		{
			posY = 440f - _checkStatus.sizeH - 2;
			moveYFlg = true;
		}

		// The rope reaction is triggered only for a character that is still moving, even when no
		// wall was touched.
		if(_checkStatus.getMoveSpd() != 0)
		{
			SetHitRope(posX, posY, moveXFlg, moveYFlg, false);
		}

		_checkStatus.setNowPos(new Vector3(posX, posY, _checkStatus.nowpos.z), false);

		return moveXFlg || moveYFlg;
	}

	bool JudgementLockUpEnemyHitCheck(JudgementLockUpInfo _sklInfo, ChrStatus _hitMainStatus)
	{
		bool enemyHitFlg = false;

		// Ids 0 to 19 are scanned, skipping already-hit and non-target characters; a hit is a
		// circle overlap where the distance is within the sum of both sizeH values.
		for (int rcverId = 0; rcverId < 20; rcverId++)
		{
			if (_sklInfo.hitIDList.Contains(rcverId))
			{
				continue;
			}

			ChrStatus rcverStatus = G_Ring.ChrList[rcverId];

			if (!rcverStatus.isTargetChr())
			{
				continue;
			}

			float pos2ang = Vector2.Distance(_hitMainStatus.nowpos2, rcverStatus.nowpos2);

			if (pos2ang <= (rcverStatus.sizeH + _hitMainStatus.sizeH))
			{
				enemyHitFlg = true;

				// Every overlapping character gets its own blow, so several can be hit in the same
				// fixed update.
				JudgementLockUpBlowAction(_sklInfo, _hitMainStatus, rcverStatus);
			}
		}

		return enemyHitFlg;
	}

	/// <summary>
	/// The target takes the stored launch angle and speed, takes weak-checked damage that is
	/// doubled when AttackUpFlg is set, shows an effect at the midpoint of the two characters,
	/// starts a hit stop and is appended to hitIDList, which excludes it from later hit checks and
	/// makes it move in the second phase.
	/// </summary>
	void JudgementLockUpBlowAction(JudgementLockUpInfo _sklInfo, ChrStatus _shotBallStatus, ChrStatus _targetStatus)
	{
		int rcver = _targetStatus.chrid;

		//ダメージの受け側のＰＡＴを向く
		_targetStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

		_targetStatus.setMoveDir(_sklInfo.QuarrelBomberAngle);
		_targetStatus.setMoveSpd(3364.7998046875);

		//ダメージ受けキャラのアニメを止める
		_targetStatus.chrBall.ControlCharacterIdling(false);

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);

		bool hit_weak_flg = ChkHitWeak(rcver, _shotBallStatus.chrid);

		int skill_hit_damage = GetSkillDamageWeakCheck(rcver, hit_weak_flg);

		// Example: a weak-checked base of 1200 becomes 2400 when AttackUpFlg is set.
		skill_hit_damage *= _sklInfo.AttackUpFlg ? 2 : 1;

		int skill_damage = (int)BKUP_SP_UpdateDmage(rcver,
													_sklInfo.atkId,
													skill_hit_damage,
													(int)_GetSkillHitNum(),
													NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		//ダメージポップ表示
		SetHitDmagePos(rcver, _sklInfo.atkId, skill_damage, false, true);

		Vector2 pos_med = NikuMath.GetMedPoint(_shotBallStatus.nowpos2, _targetStatus.nowpos2);

		_SetSkillHitEffect( _sklInfo.atkId,
							rcver,
							pos_med,
							0.2f,
							false,
							hit_weak_flg,
							_targetStatus);

		_sklInfo.QuarrelBomberHitWait = 0.06626636f;

		_sklInfo.hitIDList.Add(rcver);
	}

	/// <summary>
	/// Visits targets in the order they were hit, applying a final hit with zero damage arguments,
	/// a zero damage pop, a stop and a knockback; the damage value returned for each is summed into
	/// totalDamage.
	/// </summary>
	void JudementLockUpMoveFinish(JudgementLockUpInfo _sklInfo)
	{
		foreach(var hitid in _sklInfo.hitIDList)
		{
			ChrStatus hitStatus = G_Ring.ChrList[hitid];

			bool hit_weak_flg = false;

			_SetSkillHitEffect( _sklInfo.atkId,
								hitid,
								hitStatus.nowpos,
								0.5f,
								false,
								hit_weak_flg,
								hitStatus);

			int skill_damage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(hitid,
																		_sklInfo.atkId,
																		0,
																		0,
																		NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

			//ダメージポップ表示
			SetHitDmagePos(hitid, _sklInfo.atkId, 0, false, true);

			hitStatus.setMoveSpd(0);

			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_34);
			hitStatus.chrBall.SetKnockBack();

			_sklInfo.totalDamage += skill_damage;
		}
	}

	#endregion //JudgementLockUp

	#region RopeWorkTowerBridge->羊兜倒立

	public void PhaseSP_RopeWorkTowerBridge()
	{
		// The coroutine is started but not awaited, so the caller returns at once.
		StartCoroutine(_PhaseSP_RopeWorkTowerBridge());
	}

	private IEnumerator _PhaseSP_RopeWorkTowerBridge()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		RopeWorkTowerBridgeInfo sklInfo = new RopeWorkTowerBridgeInfo(G_SklUseID, G_SklHitID);

		//SetUpに失敗したら、Exitして終了
		if (!RopeWorkTowerBridgeSetUp(sklInfo))
		{
			yield return StartCoroutine(RopeWorkTowerBridgeExit(sklInfo));
			yield break;
		}

		//リングの外にだされる演出
		yield return StartCoroutine(RopeWorkTowerBridgeRcvRingOut(sklInfo));

		//ロープジャンプカットイン
		yield return StartCoroutine(RopeWorkTowerBridgeAtkJumpRope(sklInfo));

		yield return StartCoroutine(StartToEndCutinCo(null, null, null));

		//リングの外から攻撃者が突っ込んでくる
		yield return StartCoroutine(RopeWorkTowerBridgeAtkCharge(sklInfo));

		//ダメージ時の演出及びダメージの決定
		yield return StartCoroutine(RopeWorkTowerBridgeDamage(sklInfo));

		//攻撃者がリングの上にもどってくる
		yield return StartCoroutine(RopeWorkTowerBridgeReturnJump(sklInfo));

		//EXダメージ演出
		yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));

		//SPスキルの終了時の処理(コルーチン内でターン終了時の処理を行う)
		yield return StartCoroutine(RopeWorkTowerBridgeExit(sklInfo));
	}

	/// <summary>
	/// skill_id:132 羊兜倒立
	/// ＳＰスキル演出の初期セット
	/// </summary>
	private bool RopeWorkTowerBridgeSetUp(RopeWorkTowerBridgeInfo _sklInfo)
	{
		// The weak flag and first-hit damage are fixed once here, before any animation runs.
		_sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId);
		_sklInfo.firstHitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);

		_sklInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		_sklInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();

		//補正ジャンプ移動を行うキャラクター以外に演出を掛けない
		_DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);

		RopeWorkTowerBridgeAllEffectsOnOff(false, _sklInfo.atkId, _sklInfo.rcvId);

		//グレンの残像を取得
		_sklInfo.AfterImageEffect = new SpSkillEffect<AfterImageChara>(_sklInfo.atkBall.transform.FindChild("Layer1").gameObject,
																		SpSkillEffectPrefabType.Main);
		// A missing after-image script makes setup fail before the shine line effect is created.
		if (_sklInfo.AfterImageEffect.script == null)
		{
			//残像生成に失敗したら、SPスキルの終了時の処理を行う
			return false;
		}

		_sklInfo.shineLineEffect = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject,
																 SpSkillEffectPrefabType.Other,
																 "ShineLine");


		return true;
	}

	/// <summary>
	/// skill_id:132 羊兜倒立
	/// ＳＰスキルの終了時の処理(コルーチン内でターン終了時の処理を行う)
	/// </summary>
	private IEnumerator RopeWorkTowerBridgeExit(RopeWorkTowerBridgeInfo _sklInfo)
	{
		// Cleanup order: destroy the created effects, show both ropes again, restore the
		// attacker's effects and gauge, then restore the receiver and each caught character only
		// if they are alive, and finally zoom the camera out before setting TURNEND.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//終了時、作ったオブジェクトを破棄
		_sklInfo.shineLineEffect.SafeDestroy();
		_sklInfo.AfterImageEffect.SafeDestroy();

		//攻撃者のエフェクト類の後始末
		RingRope.Instance.SetRopeDisp(NIKU_ENUMS.NIKUDIR.LT, true);
		RingRope.Instance.SetRopeDisp(NIKU_ENUMS.NIKUDIR.RT, true);
		_sklInfo.ReplaceRopeObj.SafeDestroy();

		_DispSpChrEffectJump(true, _sklInfo.atkId, _sklInfo.rcvId);
		RopeWorkTowerBridgeAllEffectsOnOff(true, _sklInfo.atkId);
		_sklInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

		//被弾者がまだ生きてたら、ステータスをもどす
		if (isChrAlive(_sklInfo.rcvId))
		{
			_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			float stAngle = _sklInfo.rcvBall.GetOffsetRotZ();
			Vector2 edPos = _sklInfo.rcvPos;
			// Start and end points are the same, so the receiver jumps in place while turning from
			// its current offset rotation back to 0.
			_sklInfo.rcvBall.SetCommonJumpTurn(_sklInfo.rcvPos, edPos, 80f,
											   5f, stAngle, 0);
			yield return StartCoroutine(_sklInfo.rcvBall.WaitForConfReady());

			RopeWorkTowerBridgeAllEffectsOnOff(true, _sklInfo.rcvId);
		}

		//巻き込んだ人たちのステータスをもどす
		foreach (int hitID in _sklInfo.hitIDList)
		{
			ChrStatus hitCharaStatus = G_Ring.ChrList[hitID];
			ChrBall hitCharaBall = G_ChrBall[hitID];

			_DispSpChrEffectJump(true, hitID);

			if (isChrAlive(hitID))
			{
				hitCharaStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
				hitCharaBall.ChgChrIdleON();
				float stAngle = hitCharaBall.GetOffsetRotZ();
				Vector2 edPos = hitCharaStatus.nowpos2;
				hitCharaBall.SetCommonJumpTurn(hitCharaStatus.nowpos2, edPos,
						80f, 5f, stAngle,
						0);
				// Each surviving caught character is awaited in turn, so their jumps run one after
				// another rather than together.
				yield return StartCoroutine(hitCharaBall.WaitForConfReady());
			}
		}

		// ターン終了時の処理だよ▽
		yield return StartCoroutine(RingCamera.Instance.zoomOutCoroutine());
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// 表示するものと非表示にするものを固める.
	/// </summary>
	private void RopeWorkTowerBridgeAllEffectsOnOff(bool _b, params int[] _ids)
	{
		// Accepts any number of ids; the exit step calls it separately for the attacker and, only
		// when alive, for the receiver.
		foreach (int chrid in _ids)
		{
			ChrBall chrBall = G_ChrBall[chrid];
			ChrStatus chrStatus = G_Ring.ChrList[chrid];
			chrBall.ControlCharacterIdling(_b);
			chrStatus.ControlLifeGaugeIfMyClientEnemy(_b);
			chrBall.DispBackFire(_b);
			chrBall._DispBossFire(_b);
		}
	}

	/// <summary>
	/// 羊兜倒立：リングアウト演出
	/// </summary>
	private IEnumerator RopeWorkTowerBridgeRcvRingOut(RopeWorkTowerBridgeInfo _sklInfo)
	{
		//前戯として被弾キャラがノックバックされてるのを待つ
		yield return StartCoroutine(_sklInfo.rcvBall.WaitKnockBack());

		//攻撃者が上に登ってくる
		float edAngle = _sklInfo.atkPos.x <= _sklInfo.rcvPos.x ? 90f : KMO_TURN_ROT;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0, edAngle, _t));
		}, 0.1f));

		G_BoundEffect.SetBoundEx(30, 0.3f, false, 7);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25);

		// The shadow fade is not awaited and runs alongside the push-away tween.
		StartCoroutine(_sklInfo.rcvBall.ShadowScaleOut(0.4f, 0, 0, 0, NORVIRIX.Easing.Linear));

		//ひたすら奥へはじかれる
		Vector2 offsetPos = Vector2.up * 1000f;
		// The receiver's offset rises linearly to 1000 over 0.4 s before it switches to its damage
		// pattern and stops idling.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			_sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, offsetPos, _t));
		}, 0.4f));

		_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

		_sklInfo.rcvBall.ChgChrIdleOFF();
	}

	/// <summary>
	/// 羊兜倒立：ダメージ時の演出及びダメージの決定
	/// </summary>
	private IEnumerator RopeWorkTowerBridgeDamage(RopeWorkTowerBridgeInfo _sklInfo)
	{
		//ロープ際で止めて押し出し、ダメージを与える
		yield return StartCoroutine(_StopAtkChr(_sklInfo));

		//ロープに跳ね返されて吹っ飛ぶ
		yield return StartCoroutine(_SetRopeWorkTowerBridgeStan(_sklInfo));
	}
	#endregion //RopeWorkTowerBridge

#endregion //SkillAnimation_SpecialCases
}
