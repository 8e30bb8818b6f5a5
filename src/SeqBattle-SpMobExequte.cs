/*
 * Runs three special-move sequences as coroutines: the Alagna clutch, the hurricane mixer death
 * course and the double dragon clutch. Each sequence builds a data object from the skill user and
 * target IDs. It then chains staged coroutines with yield return StartCoroutine, so each stage
 * waits for the one before it. Effects that must overlap are started without waiting. Each
 * sequence passes its summed damage to spMobAnaStart and ends by setting the phase to TURNEND. In
 * the hurricane move, the bounce loop and the launch coroutines share the HitTargets dictionary,
 * which tells the main coroutine when every launched target has landed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	public void PhaseAlagnaClutchStart()
	{
		_PhaseSP_AlagnaClutch_Start();
	}

	/// <summary>
	/// Preparation must run before the coroutine starts, because Initialize fills the attacker and
	/// receiver fields that every later stage reads from execData.
	/// </summary>
	void _PhaseSP_AlagnaClutch_Start()
	{
		var execData = new AlagnaClutchExecutionData();
		_AlagnaClutch_Preparation(execData);
		// スキルの演出中はボタンを押させない
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_AlagnaClutch(execData));
	}

	/// <summary>
	/// The stages run strictly in order. Damage is applied right after the Execute stage, and
	/// priorities are restored only after cleanup. TURNEND is set last, after the camera has zoomed
	/// out.
	/// </summary>
	IEnumerator _PhaseSP_AlagnaClutch(AlagnaClutchExecutionData execData)
	{
		// Waits one physics step before the camera moves, so the setup from preparation has taken
		// effect first.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		RingCamera.ZoomINCHR(execData.rcvId, execData.atkId, 0.25f);
		yield return this.WaitForFixedSeconds(0.5f);
		
		yield return StartCoroutine(_AlagneClutch_JumpToFace(execData));
		
		yield return StartCoroutine(StartToEndCutinCo(null, null, null));

		yield return StartCoroutine(_AlagnaClutch_TriangleChoke(execData));

		yield return StartCoroutine(_AlagnaClutch_Execute(execData));
		// This runs synchronously between the Execute stage and the 0.3 s pause.
		// execData.totalDamage is read later, at the spMobAnaStart step.
		_AlagnaClutch_ApplyDamage(execData);
		yield return this.WaitForFixedSeconds(0.3f);
		
		yield return StartCoroutine(_AlagnaClutch_FinishMovement(execData));
		
		yield return StartCoroutine(spMobAnaStart(execData.totalDamage));
		
		RingCamera.ZoomOUT(0.25f);
		
		_AlagnaClutch_CleanUp(execData);

		yield return StartCoroutine(_AlagnaClutch_ResetPriority(execData));

		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Turns SortFlag off, waits for the end of the frame, then assigns fixed sort priorities.
	/// _AlagnaClutch_ResetPriority is the only place here that turns SortFlag back on. With
	/// isSetInFront true the attacker gets 860 and the receiver 844; with false the two values are
	/// swapped.
	/// </summary>
	IEnumerator _AlagnaClutch_ChangePriority(bool isSetInFront, AlagnaClutchExecutionData execData)
	{
		SortFlag = false;
		yield return YieldInstructionCache.WaitForEndOfFrame;
		
		if (isSetInFront)
		{
			execData.atkStatus.chrBall.SetPriority(860);
			execData.rcvStatus.chrBall.SetPriority(844);
		}
		else
		{
			execData.atkStatus.chrBall.SetPriority(844);
			execData.rcvStatus.chrBall.SetPriority(860);
		}
	
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	/// <summary>
	/// Counterpart of _AlagnaClutch_ChangePriority. It re-enables SortFlag and clears
	/// CHR_USESTS_EXPRI on both characters, but assigns no priorities itself.
	/// </summary>
	IEnumerator _AlagnaClutch_ResetPriority(AlagnaClutchExecutionData execData)
	{
		SortFlag = true;
		execData.atkStatus.clrStatusFlag(ChrStatus.CHR_USESTS_EXPRI);
		execData.rcvStatus.clrStatusFlag(ChrStatus.CHR_USESTS_EXPRI);
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	/// <summary>
	/// Initialize is called first because the following lines read atkBall, atkStatus, atkLife and
	/// atkId from execData. The attacker's gauge is hidden only when isMyClientEnemy is set.
	/// </summary>
	void _AlagnaClutch_Preparation(AlagnaClutchExecutionData execData)
	{
		execData.Initialize(G_SklUseID, G_SklHitID);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);
		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		execData.atkBall.SetOffsetRotZ(0);
		if (execData.atkStatus.isMyClientEnemy)
		{
			execData.atkLife.SetGuageDispOFF();
		}
		_DispSpChrEffectDefaultChrId(false, new int[] { execData.atkId });
	}

	IEnumerator _AlagneClutch_JumpToFace(AlagnaClutchExecutionData execData)
	{
		yield return StartCoroutine(_AlagnaClutch_ChangePriority(true, execData));
		// The target sits above the receiver by the attacker's full height plus half the
		// receiver's height. For example, receiver y 100, attacker sizeH 40 and receiver sizeH 30
		// give a target y of 100 + 40 + 15 = 155.
		var jumpTarget = execData.RcvPos + Vector3.up * (execData.atkStatus.sizeH + execData.rcvStatus.sizeH * 0.5f);
		execData.atkBall.SetCommonJumpTurnTo(jumpTarget, 150f, 2f, 0, 2);
		// The shadow fade is started without waiting, so it runs alongside the jump.
		StartCoroutine(execData.atkBall.ShadowScaleOut(0.1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		
		// The sequence resumes only when the ball reports ready, which is how the jump's end is
		// detected.
		yield return StartCoroutine(execData.atkBall.WaitForConfReady());
	}

	/// <summary>
	/// The attacker moves in a straight line, bouncing off the ring edges: x from -300 to 300, y
	/// from -260 to 440, each inset by sizeH. Targets it touches are launched as separate
	/// coroutines. After the loop, the coroutine waits until every launched target has landed and
	/// then totals the damage.
	/// </summary>
	IEnumerator _PhaseSP_HurricaneMixerDeathCourse()
	{
		var execInfo = new HurricaneMixerDeathCourseInfo();
		_HurricaneMixerDeathCourse_Preparation(execInfo);

		ChrStatus myStatus = execInfo.atkStatus;
		ChrBall myBall = execInfo.atkBall;
		float mySizeH = myStatus.sizeH;

		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.ATACK);
		// If boundHitRemaining is already 0 on entry, deceleration is timed from here. Otherwise
		// this value is reset when a bounce brings the counter to 0.
		float startDecellerateTime = Time.fixedTime;

		// The counter drops below 0 only in the deceleration branch. While it is 0, bounces no
		// longer decrement it, because both bounce blocks check for a value above 0.
		while (execInfo.boundHitRemaining > -1)
		{
			var moveSpeed = execInfo.speed;
			if (execInfo.boundHitRemaining <= 0)
			{
				// Speed eases out with the square root of the elapsed fraction. For example, with
				// decelerateTime 1 and 0.25 s elapsed, sqrt gives 0.5, so the speed is half.
				// Mathf.Lerp clamps at 1, so the speed reaches 0 at decelerateTime.
				moveSpeed = Mathf.Lerp(execInfo.speed, 0.0f, Mathf.Sqrt((Time.fixedTime - startDecellerateTime) / execInfo.decelerateTime));
				// Once the speed has fallen to execInfo.speed divided by PB_1ST_JUMP_HEIGHT or
				// less, the counter goes to -1 and the loop ends.
				if (moveSpeed <= execInfo.speed / PB_1ST_JUMP_HEIGHT)
				{
					--execInfo.boundHitRemaining;
				}
			}

			// 移動の実行
			var currentPos = myStatus.nowpos;
			// The position advances by moveDirection times moveSpeed on each fixed step, not
			// scaled by delta time, so the speed is in units per physics tick.
			var newX = currentPos.x + execInfo.moveDirection.x * moveSpeed;
			var newY = currentPos.y + execInfo.moveDirection.y * moveSpeed;
			// The test uses the body edge, centre plus or minus sizeH. For example, with sizeH 40
			// and newX 270, the edge is at 310, which is at least 300. The x direction flips and
			// newX is clamped to 260.
			if(newX - mySizeH <= -300.0f || newX + mySizeH >= 300.0f)
			{
				execInfo.moveDirection.x = -execInfo.moveDirection.x;// ベクトル反転
				// A wall on the left or right negates the model angle. The top and bottom walls
				// instead reflect it as 180 minus the angle, so 30 becomes 150.
				execInfo.atkAngle = -execInfo.atkAngle;// 3Dオブジェクト反転
				NIKU_ENUMS.NIKUDIR direction = (NIKU_ENUMS.NIKUDIR)((newX - mySizeH <= -300.0f) ? NIKU_ENUMS.NIKUDIR.LT : NIKU_ENUMS.NIKUDIR.RT);
				RingRope.Instance.ExtraRopeAnime(direction, 0.1f);// 擬似ロープアニメ
				newX = newX - mySizeH <= -300.0f ? -300.0f + mySizeH : 300.0f - mySizeH;

				// A corner hit can pass both the x and y tests in one step, lowering the counter
				// twice.
				if (execInfo.boundHitRemaining > 0)// 壁のヒット判定に成功したら
				{
					execInfo.boundHitRemaining -= 1;// 跳ね回数カウント減少
					if (execInfo.boundHitRemaining == 0)
					{
						startDecellerateTime = Time.fixedTime;// 減速開始時間のリセット
					}
				}
			}
			// The vertical limits are asymmetric: 440 at the top and -260 at the bottom.
			if(newY + mySizeH >= 440.0f || newY - mySizeH <= -260.0f)
			{
				execInfo.moveDirection.y = -execInfo.moveDirection.y;// ベクトル反転
				execInfo.atkAngle = 180.0f - execInfo.atkAngle;// 3Dオブジェクト反転
				NIKU_ENUMS.NIKUDIR direction = (NIKU_ENUMS.NIKUDIR)((newY + mySizeH >= 440.0f) ? NIKU_ENUMS.NIKUDIR.UP : NIKU_ENUMS.NIKUDIR.DW);
				RingRope.Instance.ExtraRopeAnime(direction, 0.1f);// 擬似ロープアニメ
				newY = newY + mySizeH >= 440.0f ? 440.0f - mySizeH : -260.0f + mySizeH;

				if (execInfo.boundHitRemaining > 0)// 壁のヒット判定に成功したら
				{
					execInfo.boundHitRemaining -= 1;// 跳ね回数カウント減少
					if (execInfo.boundHitRemaining == 0)
					{
						startDecellerateTime = Time.fixedTime;// 減速開始時間のリセット
					}
				}
			}

			myStatus.setNowPos(new Vector3(newX, newY, currentPos.z), false);
			myBall.SetOffsetRotZ(execInfo.atkAngle, false);
			_ChkBoundWall(myStatus, false);
		
			// ヒットしたか調べる
			if (moveSpeed >= execInfo.speed / 4.0f)
			{
				// Hits are checked only while moveSpeed is at least a quarter of the starting
				// speed, and only for IDs 0 to 19, excluding the skill user and the hit ID.
				for (int i = 0; i < 20; ++i)
				{
					if (i == G_SklHitID || i == G_SklUseID)
						continue;

					bool isNewTarget = true;
					bool isTargetable = false;
					// HitTargets maps an ID to a landed flag. The flag is false while the target
					// is in flight, so it is skipped here, and true once its launch coroutine has
					// finished. A landed entry stays in the dictionary until the loop ends, so the
					// same target can be hit and launched again.
					if (execInfo.HitTargets.TryGetValue(i, out isTargetable))
					{
						// 跳ね回っている最中はヒットしていない
						if (!isTargetable)
						{
							continue;
						}

						isNewTarget = false;
					}

					ChrStatus checkStatus = G_Ring.ChrList[i];
					if (!checkStatus.isTargetChr())
					{
						continue;
					}

					// Vector2.Distance drops the z value of nowpos. A hit is a circle overlap. For
					// example, sizeH values of 30 and 40 at a distance of 65 give 65 - 30 = 35,
					// which is no more than 40, so it counts as a hit.
					var checkDistance = Vector2.Distance(checkStatus.nowpos, execInfo.atkStatus.nowpos);
					if (checkDistance - checkStatus.sizeH <= execInfo.atkStatus.sizeH)
					{
						// ヒットしたので、予約
						if (isNewTarget)
						{
							execInfo.HitTargets.Add(i, false);
						}
						else
						{
							execInfo.HitTargets[i] = false;
						}

						// 弱点チェック
						bool isWeakPointHit = ChkHitWeak(i, execInfo.atkId, -1, true, false, false);

						// The launch is not waited on, so the bounce loop keeps running while the
						// target flies.
						StartCoroutine(_HurricaneMixerDeathCourse_LaunchEnemy(i, execInfo, isWeakPointHit));
					}
				}
			}

			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// Entries are removed through removeList after enumeration, because a Dictionary cannot be
		// changed while its foreach is running. The loop waits a frame between passes until every
		// entry has landed.
		int totalDamage = 0;
		while (execInfo.HitTargets.Count > 0)
		{
			List<int> removeList = new List<int>();

			foreach(var val in execInfo.HitTargets)
			{
				// 着弾した場合
				if (val.Value)
				{
					// ダメージを決める
					totalDamage += (int)ACTUAL_SP_UpdateDmage(val.Key, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

					//　ダメージ加算数値出す
					SetHitDmagePos(val.Key, execInfo.atkId, 0, true, false, true);
					// 予約者削除
					removeList.Add(val.Key);

					// ここでダウンしたキャラは反応させない
					if (!G_Ring.ChrList[val.Key].chkDeadChara())
					{
						// Only targets that survived the damage get their gauge, rotation and jump
						// effect restored.
						ChrStatus chkStatus = G_Ring.ChrList[val.Key];
						chkStatus.ShowLifeGaugeIfMyClientEnemy();
						chkStatus.chrBall.SetOffsetRotZ(0);
						_DispSpChrEffectJump(true, new int[] { val.Key });
					}
				}
			}

			// 予約分を削除する
			removeList.ForEach(removeID => { execInfo.HitTargets.Remove(removeID); });

			yield return YieldInstructionCache.WaitForEndOfFrame;
		}
		// Cleanup runs before the damage animation; TURNEND is set only after it finishes.
		_HurricaneMixerDeathCourse_Cleanup(execInfo);

		yield return StartCoroutine(spMobAnaStart(totalDamage));
		SetPhaseSts(PHASE_STS.TURNEND);
		yield break;
	}
	private void _HurricaneMixerDeathCourse_Preparation(HurricaneMixerDeathCourseInfo execInfo)
	{
		execInfo.Initialize(G_SklUseID);
		// The angle is in degrees. The move direction is its unit vector, and the model angle is
		// offset by 90. For example, ANG 0 gives direction (1, 0) and atkAngle 90.
		var ANG = (float)NikuMath.GetPoint2Ang(G_VectED, G_VectST);
		execInfo.atkAngle = ANG + 90.0f;
		execInfo.moveDirection = new UnityEngine.Vector2(Mathf.Cos(ANG * Mathf.Deg2Rad), Mathf.Sin(ANG * Mathf.Deg2Rad));
		
		// スキルの演出中はボタンを押させない
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
		// 発動者の体力ゲージを隠す
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		_DispSpChrEffectDefaultChrId(false, new int[] { execInfo.atkId });
	}
	/// <summary>
	/// Flies one target along an arc for flyDuration seconds and marks it landed at the end. Damage
	/// is split into two BKUP_SP_UpdateDmage calls: one at launch with _GetSkillHitNum() - 1 hits
	/// and one at landing with 1 hit.
	/// </summary>
	IEnumerator _HurricaneMixerDeathCourse_LaunchEnemy(int targetID, HurricaneMixerDeathCourseInfo execInfo, bool isWeakPoint)
	{
		ChrStatus targetStatus = G_Ring.ChrList[targetID];
		ChrBall targetBall = targetStatus.chrBall;
		_DispSpChrEffectJump(false, new int[] { targetID });
		_StartSkillOnomatopoeia(targetID, 0.0f, 0.0f, true, 1.0f, 1.0f);

		// 移動の事前計算
		var startPos = targetStatus.nowpos;
		// The rise goes to start y plus flyHeight, while the landing point is clamped inside the
		// same inset ring bounds that the attacker bounces off.
		var peakY = startPos.y + execInfo.flyHeight;
		var endX = Mathf.Clamp(startPos.x + execInfo.xDistanceModifier, -300.0f + targetStatus.sizeH, 300.0f - targetStatus.sizeH);
		var endY = Mathf.Clamp(startPos.y + execInfo.yDistanceModifier, -260.0f + targetStatus.sizeH, 440.0f - targetStatus.sizeH);
		// The spin sign is 1 when flying toward negative x and -1 otherwise. The total spin is
		// (rotationCount + 0.25) times SD_ROT_RETURNJUMP, times this sign.
		var rotateModifier = execInfo.xDistanceModifier < 0 ? 1 : -1;
		var startTime = Time.fixedTime;

		// 起動直前の設定
		targetBall.SetOffsetRotZ(0);
		targetStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		targetStatus.HideLifeGaugeIfMyClientEnemy();
		_SetSkillHitEffect(execInfo.atkId, targetID, targetStatus.nowpos2, 0.25f, true, isWeakPoint, targetStatus, 1f, 1f, false);
		SoundManagerUI.Instance.PlaySE(SeId.SE_29);

		int skillDamage = GetSkillDamageWeakCheck(targetID, isWeakPoint);
		int targetDamage = (int)BKUP_SP_UpdateDmage(targetID, execInfo.atkId, skillDamage, (int)_GetSkillHitNum() - 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(targetID, execInfo.atkId, targetDamage, false, false, true);

		// 飛行開始
		while (Time.fixedTime - startTime <= execInfo.flyDuration)
		{
			var timeNow = Time.fixedTime;
			// x moves linearly over the whole flight. y uses sqrt easing in each half, so it
			// changes fast at the ends and slowly near the peak.
			var currentX = Mathf.Lerp(startPos.x, endX, (Time.fixedTime - startTime) / execInfo.flyDuration);
			float currentY = 0.0f;
			if (timeNow - startTime <= execInfo.flyDuration / 2.0f)
			{
				// For example, at a quarter of the duration the half-fraction is 0.5, and sqrt
				// gives about 0.707, so a flyHeight of 200 puts the target about 141 above its
				// start.
				currentY = Mathf.Lerp(startPos.y, peakY, Mathf.Sqrt((timeNow - startTime) / (execInfo.flyDuration / 2.0f)));
			}
			else
			{
				// This mirrors the rise using the time left. At the midpoint the fraction is 1,
				// giving peakY, and at the end it is 0, giving endY.
				currentY = Mathf.Lerp(endY, peakY, Mathf.Sqrt((startTime + execInfo.flyDuration - timeNow) / (execInfo.flyDuration / 2.0f)));
			}
			var angle = Mathf.Lerp(0.0f, (execInfo.rotationCount + 0.25f) * SD_ROT_RETURNJUMP * rotateModifier, (timeNow - startTime) / execInfo.flyDuration);
			targetStatus.setNowPos(new Vector3(currentX, currentY, startPos.z), false);
			targetBall.SetOffsetRotZ(angle, false);
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// ぴったりの値によってあそこに着地しているわけでもないので、nowposを直接座標指定する
		targetStatus.setNowPos(new Vector3(endX, endY, startPos.z), false);
		// The target rests turned 90 degrees, with the sign taken from its flight direction.
		targetBall.SetOffsetRotZ(90.0f * rotateModifier);
		_SetSkillHitEffect(execInfo.atkId, targetID, targetStatus.nowpos2, 0.00f, false, isWeakPoint, targetStatus, 1f, 1f, false);
		SoundManagerUI.Instance.PlaySE(SeId.SE_29);

		G_BoundEffect.SetBoundFinish();
		G_BoundEffect.SetBoundEx(50, 0.005f, false, 1, false);

		// これ以下、着弾後に起動される
		targetDamage = (int)BKUP_SP_UpdateDmage(targetID, execInfo.atkId, skillDamage, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(targetID, execInfo.atkId, targetDamage, false, false, true);
		targetBall.SetKnockBack();
		// Only after this flag becomes true does the tally loop in the main coroutine count the
		// target's damage and remove it.
		execInfo.HitTargets[targetID] = true;
	}
	private void _HurricaneMixerDeathCourse_Cleanup(HurricaneMixerDeathCourseInfo execInfo)
	{
		// Puts the attacker back to rotation 0, the wait pattern, its gauge and its default effect
		// after all targets have landed.
		execInfo.atkBall.SetOffsetRotZ(0.0f);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
		_DispSpChrEffectDefaultChrId(true, new int[] { execInfo.atkId });
	}

	//ドラゴンクラッチ
	//====
	public void PhaseSP_DoubleDragonClutch()
	{
		StartCoroutine(_PhaseSP_DoubleDragonClutch());
	}

	IEnumerator _PhaseSP_DoubleDragonClutch()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The weak point and skill damage are computed once here, before anything moves, and
		// passed to the damage stage.
		DoubleDragonClutchInfo parames = new DoubleDragonClutchInfo(G_SklUseID,G_SklHitID);
		bool tmpweak = ChkHitWeak(parames.rcvId, parames.atkId, -1, true, false, false);//CT弱点チェック
		int skldamage = GetSkillDamageWeakCheck(parames.rcvId, tmpweak);

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
		parames.atkBall.ChgChrIdleOFF();
		parames.rcvBall.ChgChrIdleOFF();

		_DispSpChrEffectJump(false,new int[]{parames.atkId,parames.rcvId});

		RingCamera.ZoomINCHR(parames.rcvId, parames.atkId, 0.25f);
		yield return this.WaitForFixedSeconds(1.0f);

		yield return StartCoroutine(DoubleDragonClutchReadyMove(parames));

		GameObject DragonEffect = GetDragonEffect(parames);
		DoubleDragonClutch DragonEffectScript = null;
		// The init and animation stages need both the object and its component. The damage
		// animation needs only the component, and the damage update only the object. With no
		// effect object, alldamage stays 0 and spMobAnaStart receives 0.
		if (DragonEffect != null)
		{
			DragonEffectScript = DragonEffect.GetComponent<DoubleDragonClutch>();
		}

		if (DragonEffect != null && DragonEffectScript != null)
		{
			yield return StartCoroutine(DoubleDragonClutchAnimeInit(parames, DragonEffect, DragonEffectScript));
		}

		if (DragonEffect != null && DragonEffectScript != null)
		{
			yield return StartCoroutine(DoubleDragonClutchAnimation(parames, DragonEffect, DragonEffectScript));
		}

		yield return StartCoroutine(StartToEndCutinCo(null,null,null));

		if (DragonEffectScript != null)
		{
			yield return StartCoroutine(DoubleDragonClutchDamageAnimation(parames, DragonEffectScript));
		}

		int alldamage = 0;
		if (DragonEffect != null)
		{
			// A coroutine cannot return a value, so the total comes back through this callback.
			yield return StartCoroutine(DoubleDragonClutchUpdateDamage(parames, DragonEffect, tmpweak, skldamage, (_t) => { alldamage = _t; }));
		}

		yield return StartCoroutine(spMobAnaStart(alldamage));

		// The receiver is restored after the damage animation, then the effect object is
		// destroyed.
		DoubleDragonClutchReversRcvChr(parames);

		DragonEffectScript = null;
		if (DragonEffect != null)
		{
			Destroy(DragonEffect);
			DragonEffect = null;
		}

		RingCamera.ZoomOUT(0.25f);
		SetPhaseSts(PHASE_STS.TURNEND);
	}
	IEnumerator DoubleDragonClutchReadyMove(DoubleDragonClutchInfo _params)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector3 stPos = _params.atkPos;
		Vector3 edPos = Vector3.zero;
		Vector3 moveSizePos = Vector3.right * (_params.rcvStatus.sizeH * 1.5f);
		// The attacker ends 1.5 times the receiver's sizeH to one side, on the side nearer the
		// centre. For example, receiver x -100 and sizeH 40 give an end x of -40.
		edPos = (_params.rcvStatus.nowpos.x <= 0) ? _params.rcvPos + moveSizePos : _params.rcvPos - moveSizePos;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => { _params.atkStatus.setNowPos(NORVIRIX.Fade.Lerp(stPos, edPos, _t, NORVIRIX.Easing.Linear)); }, 0.1f));
	}

	GameObject GetDragonEffect(DoubleDragonClutchInfo _params)
	{
		// The effect is created inactive, moved to the receiver's layer and parented to its
		// character transform at the local origin.
		GameObject effectobj = Instantiate(GetSkillEffect(),Vector3.zero,Quaternion.LookRotation(Vector3.forward)) as GameObject;
		effectobj.SetActive(false);
		NGUITools.SetLayer(effectobj, _params.rcvBall.G_TransChara.gameObject.layer);
		effectobj.transform.parent = _params.rcvBall.G_TransChara;
		// Scale is 1 / receiver size times attacker size / 0.56. For example, a receiver size of
		// 0.4 and an attacker size of 0.56 give 2.5.
		float tmpscale = 1.0f / RingCashManager.GetCharaSize(_params.rcvId) * (RingCashManager.GetCharaSize(_params.atkId) / 0.56f);		//ボスサイズはとりあえず0.56
		effectobj.transform.localPosition = Vector3.zero;
		effectobj.transform.localScale = new Vector3(tmpscale, tmpscale, 1);
		return effectobj;
	}

	IEnumerator DoubleDragonClutchAnimeInit(DoubleDragonClutchInfo _params,GameObject _tmpObj,DoubleDragonClutch _tmpEffect)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The effect slides in local space toward the ring centre over 0.1 s. The boolean passed
		// to DoubleDragonStartInit is true when the receiver is on the left half.
		if (_params.rcvPos.x <= 0)
		{
			Vector3 stPos = Vector3.zero;
			Vector3 edPos = Vector3.right * (_params.rcvStatus.sizeH * 1.5f);
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => { _tmpObj.transform.localPosition = NORVIRIX.Fade.Lerp(stPos, edPos, _t, NORVIRIX.Easing.Linear); }, 0.1f));
			_tmpEffect.DoubleDragonStartInit(true, false);
		}
		else
		{
			Vector3 stPos = Vector3.zero;
			Vector3 edPos = Vector3.left * (_params.rcvStatus.sizeH * 1.5f);
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => { _tmpObj.transform.localPosition = NORVIRIX.Fade.Lerp(stPos, edPos, _t, NORVIRIX.Easing.Linear); }, 0.1f));
			_tmpEffect.DoubleDragonStartInit(false, false);
		}
	}

	/// <summary>
	/// The attacker is hidden while three coroutines run in parallel: the receiver shake, the
	/// effect's start move and the base offset. The method waits for all three, then 0.5 s more.
	/// </summary>
	IEnumerator DoubleDragonClutchAnimation(DoubleDragonClutchInfo _params, GameObject _tmpObj, DoubleDragonClutch _tmpEffect)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_params.atkBall.BackFireOFF();
		_params.atkBall.SetCharaDispOFF();
		_params.atkBall._DispBossFire(false);

		const float ShakeTime = 0.01f;

		List<Coroutine> crList = new List<Coroutine>();


		SetCharaPat(_params.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);//やられモーション

		crList.Add(StartCoroutine(CharaBaseMoveVibration(_params, 0.2f,3f, ShakeTime)));

		_tmpObj.SetActive(true);
		crList.Add(StartCoroutine(_tmpEffect.DoubleDragonStartMove()));

		if (ChkMyClientEnemy(_params.rcvId))
		{
			_params.rcvLife.SetGuageDispOFF();
		}
		 _params.rcvBall.ChgChrIdleOFF();//モーション止める

		Vector2 offsetPos = Vector2.zero;
		// The base offset depends on how the two character sizes compare, and its x is mirrored
		// when the receiver is on the right.
		if (RingCashManager.GetCharaSize(_params.atkId) > RingCashManager.GetCharaSize(_params.rcvId))
		{
			offsetPos = new Vector2(-180f, 210f);
		}
		else if (RingCashManager.GetCharaSize(_params.atkId) == RingCashManager.GetCharaSize(_params.rcvId))
		{
			offsetPos = new Vector2(-60f, 80f);
		}
		else
		{
			offsetPos = new Vector2(55f, 20f);	
		}

		if (_params.rcvPos.x > 0)
		{
			offsetPos.x *= -1f;
		}

		// The lambda ignores _t, so it sets the same offset on every step for DEVIL_WAIT_TIME.
		crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			_params.rcvBall.SetChrBasePos(offsetPos);
		}, DEVIL_WAIT_TIME)));

		yield return this.WaitForCoroutineGroup(crList);
		yield return this.WaitForFixedSeconds(0.5f);
	}

	IEnumerator DoubleDragonClutchDamageAnimation(DoubleDragonClutchInfo _params, DoubleDragonClutch _tmpEffect)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_StartSkillOnomatopoeia(_params.rcvId, 100f, 120f, false, 1f, 1f);

		List<Coroutine> crList = new List<Coroutine>();

		// This shake is not added to crList, so the group wait below does not wait for it.
		StartCoroutine(CharaBaseMoveVibration(_params, 0.5f, 5f, 0.01f));

		// Head and body bend 20 degrees in opposite directions over 0.4 s, with the sign flipped
		// when the receiver is on the left half.
		float archRot = 20f;

		if (_params.rcvPos.x <= 0)
		{
			archRot *= -1f;
		}

		crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			_params.rcvBall.SetHeadOnlyAngle(NORVIRIX.Fade.Lerp(0f, archRot, _t, NORVIRIX.Easing.Linear));
			_params.rcvBall.SetBodyOnlyAngle(NORVIRIX.Fade.Lerp(0f, -archRot, _t, NORVIRIX.Easing.Linear));
		}, 0.4f)));

		SoundManagerUI.Instance.PlayLoopSE(SeId.SE_30);

		crList.Add(StartCoroutine(_tmpEffect.DoubleDragonAttackMove()));

		yield return this.WaitForCoroutineGroup(crList);
		// The loop sound plays until both the bend and the effect's attack move have finished.
		SoundManagerUI.Instance.StopLoopSE();
		yield return this.WaitForFixedSeconds(0.5f);
	}

	IEnumerator DoubleDragonClutchUpdateDamage(DoubleDragonClutchInfo _params, GameObject _tmpObj, bool _tmpweak, int _skilldamage, Action<int> _callback)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_params.rcvBall.SetHeadOnlyAngle(0f);
		_params.rcvBall.SetBodyOnlyAngle(0f);
		_tmpObj.SetActive(false);
		_params.atkBall.BackFireReStart();
		_params.atkBall.SetCharaDispON();
		_params.atkBall._DispBossFire(true);

		_DispSpChrEffectJump(true, new int[] { _params.atkId });

		_params.atkBall.ChgChrIdleON();//モーション再開
		_SetSkillHitEffect(_params.atkId, _params.rcvId, _params.rcvPos + _params.rcvBall.G_TransChrBase.localPosition, 0.25f, false, _tmpweak, _params.rcvStatus, 1f, 1f, false);

		G_BoundEffect.SetBoundEx(40, 0.5f, true, 15, false);

		Vector2 stOffsetPos = _params.rcvBall.G_TransChrBase.localPosition;
		// The spin is -270 degrees, or +270 when the attacker is on the left half. It runs over
		// 0.2 s alongside a 50-unit rise lasting DEVIL_WAIT_TIME, and only the rise is waited on
		// before the 0.15 s return to offset (0, 0) starts.
		float rcvRotAngle = -270f;
		List<Coroutine> crList = new List<Coroutine>();

		if (_params.atkPos.x <= 0)
		{
			rcvRotAngle *= -1f;
		}

		crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			_params.rcvBall.SetChrBaseRot(NORVIRIX.Fade.Lerp(0f, rcvRotAngle, _t, NORVIRIX.Easing.Linear));
		}, 0.2f)));

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			_params.rcvBall.SetChrBasePos(new Vector2(stOffsetPos.x, NORVIRIX.Fade.Lerp(stOffsetPos.y, stOffsetPos.y + 50f, _t, NORVIRIX.Easing.Linear)));
		}, DEVIL_WAIT_TIME));

		crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			_params.rcvBall.SetChrBasePos(new Vector2(NORVIRIX.Fade.Lerp(stOffsetPos.x, 0f, _t, NORVIRIX.Easing.Linear), NORVIRIX.Fade.Lerp(stOffsetPos.y + 50f, 0f, _t, NORVIRIX.Easing.Linear)));
		}, 0.15f)));

		yield return this.WaitForCoroutineGroup(crList);

		// The final spin angle is moved from the base rotation to the offset rotation, so the
		// receiver stays turned after the base is reset.
		_params.rcvBall.SetChrBaseRot(0f);
		_params.rcvBall.SetOffsetRotZ(rcvRotAngle);

		if (ChkMyClientEnemy(_params.rcvId))
		{
			_params.rcvLife.SetGuageDispON();
		}

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);

		int alldamage = (int)ACTUAL_SP_UpdateDmage(_params.rcvId, _params.atkId, _skilldamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

		int _bkupDamage = _params.rcvStatus.getSklDmage();//ダメージ加算数値出すときに抜いて出すので元の数値を記憶
		// For example, an alldamage of 500 with a stored 200 shows 300.
		SetHitDmagePos(_params.rcvId, _params.atkId, alldamage - _bkupDamage, false, false, true);

		//1ターン目のスキルでダウンしたキャラにトキメキsetdown判定
		if (isDownDead(_params.rcvId))
		{
			_params.rcvStatus.setStatusFlag(ChrStatus.CHR_USESTS_DOWNDEAD);
		}

		// The callback receives the full alldamage, not the shown difference.
		_callback(alldamage);
	}

	void DoubleDragonClutchReversRcvChr(DoubleDragonClutchInfo _params)
	{
		// Characters that are no longer alive keep their damaged pose and rotation.
		if (isChrAlive(_params.rcvId))
		{
			Instance._SetSpeedDownStatus(_params.rcvId, 3, 0.1f);
			SetCharaPat(_params.rcvId, NIKU_ENUMS.DISPPAT.WAIT);

			_DispSpChrEffectJump(true, new int[] { _params.rcvId });

			//モーションリセット
			_params.rcvBall.SetOffsetRotZ(0);
			_params.rcvBall.ChgChrIdleON();
		}
	}

	/// <summary>
	/// Shifts the receiver's base offset alternately right and left by _gulMove, then restores the
	/// starting offset. The accumulated time is checked on one step and the move happens on the
	/// next. For example, with fixedDeltaTime 0.02 and _gulTime 0.01, the offset moves every other
	/// physics step, and a _moveTime of 0.2 lasts 10 steps.
	/// </summary>
	IEnumerator CharaBaseMoveVibration(DoubleDragonClutchInfo _params,float _moveTime, float _gulMove = 3f, float _gulTime = 0.01f)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector3 _nowoffsetpos = _params.rcvBall.G_TransChrBase.transform.localPosition;
		float GulTime = 0f;
		bool _gulflg = false;
		bool _side_flg = false;
		while (_moveTime > 0f)
		{
			if (_gulflg)
			{
				float movePos = _side_flg ? _nowoffsetpos.x + _gulMove : _nowoffsetpos.x - _gulMove;
				_params.rcvBall.SetChrBasePos(new Vector3(movePos, _nowoffsetpos.y, _nowoffsetpos.z));
				_side_flg = !_side_flg;
				_gulflg = false;
			}
			else
			{
				GulTime += Time.fixedDeltaTime;
				if (GulTime >= _gulTime)
				{
					_gulflg = true;
					GulTime = 0f;
				}
			}

			_moveTime -= Time.fixedDeltaTime; yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		_params.rcvBall.SetChrBasePos(_nowoffsetpos);
	}
}
