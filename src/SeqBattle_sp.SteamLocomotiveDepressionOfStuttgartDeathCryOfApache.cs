/*
 * Drives three special-skill sequences on the battle sequencer. For the steam locomotive, one
 * coroutine plays a landing squash. One helper collects the characters inside a long strip along
 * the train's heading, and another applies damage once per character as the train front reaches
 * them. The Stuttgart skill builds one DepressionOfStuttgartExecutionData that every step reads
 * and updates, including ids, balls, pull count and total damage. Its steps run strictly in
 * sequence between SKLEXECWAIT and TURNEND. The Apache skill spends a share of the user's own HP,
 * turns the amount spent into a damage rate, and hits a 90-degree fan in the skill direction.
 */
using System;
using UnityEngine;
using System.Collections;
using NORVIRIX;
using System.Collections.Generic;
using Beltelio;

public partial class SeqBattle {

	//スチームロコモティブ

	private IEnumerator SteamLocomotiveRingLanding(SteamLocomotiveModelParames _parames)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 myPos = _parames.myStatus.nowpos;
		// The ball is lifted by jumpHeight while the shadow scales in alongside it without being
		// awaited. WaitForConfReady then holds until the ball reports that the offset move is
		// ready.
		_parames.myBall.SetOffsetMove(SteamLovomotiveModelConstant.jumpHeight, Vector2.zero, 4f);
		StartCoroutine(_parames.myBall.ShadowScaleIn(0.15f, 0f, 0f, 0f, Easing.Linear));
		yield return _parames.myBall.WaitForConfReady();
		// myPos is captured before the squash so the rebound returns exactly to it: the body is
		// squashed to 0.75 height and pushed 17 units down over 0.1 s, then restored over another
		// 0.1 s.
		yield return StartCoroutine(Fade.FloatFade((t) =>
		{
			_parames.myBall.SetBodyScale(new Vector2(1f, Fade.Lerp(1f, 0.75f, t, Easing.QuadOut)));
			_parames.myStatus.setNowPos(Fade.Lerp(myPos, myPos + (- Vector3.up * 17), t, Easing.QuadOut), false);
		}, 0.1f));
		yield return StartCoroutine(Fade.FloatFade((t) =>
		{
			_parames.myBall.SetBodyScale(new Vector2(1f, Fade.Lerp(0.75f, 1f, t, Easing.QuadOut)));
			_parames.myStatus.setNowPos(Fade.Lerp(myPos + (- Vector3.up * 17), myPos, t, Easing.QuadOut), false);
		}, 0.1f));

		// Once landed, the skill user's special effect is switched back on. The life gauge is
		// shown again only when ChkMyClientEnemy holds.
		_DispSpChrEffectJump(true, new int[] { G_SklUseID } );
		if (ChkMyClientEnemy(G_SklUseID))
		{
			_parames.myLife.SetGuageDispON();
		}
		_parames.myBall.ChgChrIdleON();
	}

	/// <summary>
	/// Returns the slots of target characters inside the train strip, in ascending slot order, or
	/// an empty list. v1 and v2 are the start point shifted either way by the _ArrowParallelPos
	/// offset, which depends on the hit length and each character's sizeH. v3 and v4 are the same
	/// points pushed 3000 units along _trainAng.
	/// </summary>
	private List<int> SteamLocomotiveHitChrList(Vector2 _trainStPos, Vector2 _trainEdPos, double _trainAng, float _trainHitLen, SteamLocomotiveModelParames _parames)
	{
		List<int> _retList = new List<int>();

		// Scans the fixed slot range 0 to 19 of G_Ring.ChrList and skips anything isTargetChr
		// rejects.
		for (int p = 0; p < 20; ++p)
		{
			if ( isTargetChr(p) == false ) continue;

			ChrStatus _chr = G_Ring.ChrList[ p ];

			Vector2 baseV = _ArrowParallelPos(_trainStPos, _trainEdPos, _trainHitLen, _chr.sizeH);
			Vector2 _v1 = _trainStPos + baseV;
			Vector2 _v2 = _trainStPos - baseV;
			// Quaternion.Euler(0,0,a)*right is the unit vector at a degrees. For a=90 it is (0,1),
			// so v3 = v1 + (0,3000).
			Vector2 _v3 = (Vector2)(Quaternion.Euler (0, 0, (float)_trainAng) * Vector3.right * 3000) + _v1;
			Vector2 _v4 = (Vector2)(Quaternion.Euler (0, 0, (float)_trainAng) * Vector3.right * 3000) + _v2;


			if ( _checkTrumpAtackArea(p, _trainStPos, _trainEdPos,
				_v1, _v3, _v2, _v4) == false ) continue;

			_retList.Add(p);
		}

		return _retList;
	}

	/// <summary>
	/// Sums the damage of every character hit in this call. _trainRight is the point _trainHitLen
	/// from the train position at the heading toward the end minus 90 degrees. The line from the
	/// train to that point decides who is reached. The list is not modified, so a skipped character
	/// can still be hit if the method is called again with the same list.
	/// </summary>
	private int SteamLocomotiveHitCheck(List<int> _hitChrIDList,
	                                    Transform _trainTrans,
	                                    Vector2 _trainEdPos,
	                                    double _trainAng,
	                                    float _trainHitLen,
	                                    SteamLocomotiveModelParames _parames)
	{
		int damageSum = 0;
		Vector2 _trainStPos = (Vector2)_trainTrans.localPosition;

		Vector2 _trainRight = _trainStPos + NikuMath.GetAng2Vect(_trainHitLen,
			NikuMath.GetPoint2Ang(_trainStPos, _trainEdPos) - 90);

		foreach (var hit_chrID in _hitChrIDList)
		{
			// Together with setHit below, this makes each character take damage at most once per
			// skill use, however often the check runs.
			if(HitManager.chkHit(G_SklUseID, hit_chrID)) continue;
			ChrStatus _hitChar = G_Ring.ChrList[ hit_chrID ];

			// Characters on the positive side of the line through the train position and
			// _trainRight are not yet hit in this call.
			if (NikuMath.ChkSide(_hitChar.nowpos2, _trainStPos, _trainRight) > 0) continue;

			_DispSpChrEffectJump(false, new int[]{hit_chrID});
			
			Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);

			_StartSkillOnomatopoeiaPosAssign(_trainStPos.x, _trainStPos.y,
				130, 150, 1f, 1f);

			// The weak-point flag feeds both the damage value and the hit effect, so they always
			// agree.
			bool _flgHitWeak = ChkHitWeakBullet(hit_chrID, G_SklUseID, _trainStPos, (int)_trainHitLen, true);
			int trueDamage = GetSkillDamageWeakCheck(hit_chrID, _flgHitWeak);

			Vector2 _medPos = NikuMath.GetMedPoint(_trainStPos, _hitChar.nowpos2);
			Vector2 _weakPos = _GetNearestWeakHitPos(hit_chrID, _trainStPos, _trainHitLen, true);
			_SetSkillObjectHitEffect(G_SklUseID, hit_chrID, _medPos, 0.2f, true, _flgHitWeak, (float)_trainAng, _weakPos);

			HitManager.setHit(G_SklUseID, hit_chrID, _trainStPos);

			// The result is truncated to int and used both for the running sum and for the damage
			// balloon.
			int _atk = (int)ACTUAL_SP_UpdateDmage( hit_chrID, 
			                                       G_SklUseID, 
			                                       trueDamage, 
			                                       -1, 
			                                       NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
			damageSum += _atk;
			SetHitDmagePos(hit_chrID, G_SklUseID, (int)_atk, true, false, true);


			// A boss slot already playing its death effect gets no bounce or hurricane animation,
			// but its damage is still counted above.
			if (hit_chrID == RingCashManager.GetBossSlot() && G_ChrBall[hit_chrID].G_DeadEffectFlg) continue;
			G_BoundEffect.SetBoundEx(30f, 0.5f, true, 15, false);
			G_ChrBall[hit_chrID].SetHurricaneDamage();

		}
		return damageSum;
	}
	
	//シュトルムゲシュヴィンミヒカイト

	/// <summary>
	/// シュトルムゲシュヴィンミヒカイトの開始。
	/// </summary>
	public void PhaseDepressionOfStuttgartStart()
	{
		_PhaseSP_DepressionOfStuttgart_Start();
	}

	/// <summary>
	/// シュトルムゲシュヴィンミヒカイトの内容。
	/// </summary>
	private void _PhaseSP_DepressionOfStuttgart_Start()
	{
		// 発動者と対象者を確認.
		DepressionOfStuttgartExecutionData execData = new DepressionOfStuttgartExecutionData();
		// Preparation must run first: it fills execData with the ids, balls and statuses, and
		// creates the cloth that every later step reads.
		_DepressionOfStuttgart_Preparation(execData);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_DepressionOfStuttgart(execData));
	}

	private IEnumerator _PhaseSP_DepressionOfStuttgart(DepressionOfStuttgartExecutionData execData)
	{
		// Each stage is awaited before the next one starts. They share only execData.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// スキル発動の演出をすませる.
		yield return StartCoroutine(_DepressionOfStuttgart_SetPosition(execData));

		// 掴んで滞空する演出(投げる演出を引っ込める場合はここから)
		// 発動者を対象者よりZ方向の手前に出す演出
		yield return StartCoroutine(_DepressionOfStuttgart_ChangePriority(true, execData));

		// ズームイン
		RingCamera.ZoomINCHR(execData.rcvId, execData.atkId, 0.25f);

		yield return this.WaitForFixedSeconds(0.4f);
		yield return StartCoroutine(_DepressionOfStuttgart_CatchWithCloth(execData));
		yield return this.WaitForFixedSeconds(0.4f);

		// ジャンプしてターゲットの頭上へ移動.
		yield return StartCoroutine(_DepressionOfStuttgart_JumpToTargetTop(execData));
		
		// The cut-in plays between the jump and the pulls, so the pulls start only after it ends.
		yield return StartCoroutine(StartToEndCutinCo());
		// 引っ張るやつ.
		yield return StartCoroutine(_DepressionOfStuttgart_Pull(execData));
		yield return this.WaitForFixedSeconds(0.3f);
		// 以前いた位置へ戻る.
		yield return StartCoroutine(_DepressionOfStuttgart_Finishing(execData));


		//フィールドへ戻る演出.
		yield return StartCoroutine(_DepressionOfStuttgart_ChangePriority(false, execData));

		//	ズームアウト
		RingCamera.ZoomOUT(0.25f);

		// 15.アナウンス開始
		yield return StartCoroutine(spMobAnaStart(execData.totalDamage));

		// クリーンアップ.
		_DepressionOfStuttgart_CleanUp(execData);
		// The phase becomes TURNEND only after the announcement and cleanup have finished.
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// 演出とは別に、優先度変更を行う.
	/// </summary>
	/// <param name="applyChange"></param>
	/// <param name="execData"></param>
	/// <returns></returns>
	private IEnumerator _DepressionOfStuttgart_ChangePriority(bool applyChange, DepressionOfStuttgartExecutionData execData)
	{
		// With applyChange, sorting is switched off and the two priorities are set after end of
		// frame. Without it, sorting and the SKLSTART flags are restored only when the receiver is
		// not an LBoss or is still alive. For a defeated LBoss they are left as they are.
		if (applyChange)
		{
			SortFlag = false;
			// ！！これがないとダメものは激ヤバ原因不明魔法時空バグになる
			yield return YieldInstructionCache.WaitForEndOfFrame;

			//Status上の優先順位を変える.
			//Z座標を下げて発動者を手前に出す.
			execData.atkBall.SetPriority(844);
			execData.rcvBall.SetPriority(860);
		}
		else if (!execData.rcvStatus.isLBoss || execData.rcvStatus.isEnemyAlive)
		{
			// 元に戻す.
			SortFlag = true;
			execData.atkStatus.clrStatusFlag(NIKU_ENUMS.CHR_STATUS.SKLSTART);
			execData.rcvStatus.clrStatusFlag(NIKU_ENUMS.CHR_STATUS.SKLSTART);
		}

		// Both branches end on a fixed update, so the caller resumes on a physics step.
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	private void _DepressionOfStuttgart_Preparation(DepressionOfStuttgartExecutionData execData)
	{
		// Initialize takes the current user and hit ids. PrepareAnimation relies on the balls and
		// statuses it fills.
		execData.Initialize(G_SklUseID, G_SklHitID);
		_DepressionOfStuttgart_PrepareAnimation(execData);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);

		//味方or敵HP表示
		if (execData.atkStatus.isMyClientEnemy)
		{
			// The attacker's gauge is hidden here and shown again in CleanUp under the same
			// isMyClientEnemy test.
			execData.atkLife.SetGuageDispOFF();
		}
		execData.rcvBall.ChgChrIdleOFF();
		_DispSpChrEffectDefaultChrId(false, new int[] { execData.atkId } );
	}

	/// <summary>
	/// クロスの布を準備.
	/// </summary>
	/// <param name="execData"></param>
	private void _DepressionOfStuttgart_PrepareAnimation(DepressionOfStuttgartExecutionData execData)
	{
		// The cloth uses the receiver's layer and is parented to the receiver's base transform, so
		// it moves with the receiver. It stays inactive until CatchWithCloth.
		GameObject skObj = GetSkillEffect();
		if (skObj == null) return;
		execData.atkSkillObj = Instantiate(skObj, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		if (execData.atkSkillObj == null) return;
		NGUITools.SetLayer(execData.atkSkillObj, execData.rcvBall.gameObject.layer);
		execData.atkSkillObj.transform.parent = execData.rcvBall.G_TransChrBase;
		execData.atkSkillAnim = execData.atkSkillObj.GetComponent<DoSCloth>();
		execData.atkSkillAnim.SetStatus(execData.atkStatus, execData.rcvStatus);
		execData.atkSkillObj.transform.Identify();
		execData.atkSkillObj.SetActive(false);
	}
	
	/// <summary>
	/// 相対的な位置変動.
	/// </summary>
	/// <param name="execData"></param>
	/// <returns></returns>
	private IEnumerator _DepressionOfStuttgart_SetPosition(DepressionOfStuttgartExecutionData execData)
	{
		SetCharaPat(execData.atkId, NIKU_ENUMS.DISPPAT.ATACK);
		// 「クロスをとめた場所から対象者の方までジャンプ」移動時の追加位置.
		// 「3つ目の円+多少余裕」くらいで。
		float startingOffsetValue = (execData.atkStatus.sizeH + execData.rcvStatus.sizeH) * 0.75f;
		Vector3 startingPosOffset = execData.RightLeftAdjustment * Vector3.right * startingOffsetValue;

		// 発動者位置移動.
		Vector3 startPos = execData.AtkPos; // クロスをとめた位置.
		Vector3 targetPos = execData.RcvPos + startingPosOffset;
		float angleAtkToTarget = (float)NikuMath.GetPoint2Ang(execData.AtkPos, targetPos);
		// The ball is tilted to face the dash direction only while moving, and reset to 0 once it
		// arrives.
		execData.atkBall.SetOffsetRotZ((angleAtkToTarget + 90), false);
		yield return StartCoroutine
		(
			Fade.FloatFade((t) =>
			{
				Vector3 pos = Fade.Lerp(startPos, targetPos, t, Easing.QuadOut);
				execData.atkStatus.setNowPos(pos);
			}
			, 0.1f
			)
		);
		SetCharaPat(execData.atkId, NIKU_ENUMS.DISPPAT.WAIT);
		execData.atkBall.ChgChrIdleOFF();
		execData.atkBall.SetOffsetRotZ(0, false);
		execData.atkBall.SetWaitJump();
		// Holds until the waiting jump set just above reports ready.
		yield return StartCoroutine(execData.atkBall.WaitForConfReady());
	}

	/// <summary>
	/// クロスの布にキャラを包む。
	/// </summary>
	/// <param name="execData"></param>
	/// <returns></returns>
	private IEnumerator _DepressionOfStuttgart_CatchWithCloth(DepressionOfStuttgartExecutionData execData)
	{
		SetCharaPat(execData.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);
		execData.rcvBall.ChgChrIdleOFF();

		execData.atkSkillObj.SetActive(true);
		// Wrap is yielded so the rope is updated only after the wrap finishes.
		yield return execData.atkSkillAnim.Wrap();
		execData.atkSkillAnim.UpdateRope();
	}

	/// <summary>
	/// 敵の頭上へTeleport。
	/// </summary>
	/// <param name="execData"></param>
	/// <returns></returns>
	private IEnumerator _DepressionOfStuttgart_JumpToTargetTop(DepressionOfStuttgartExecutionData execData)
	{
		SetCharaPat(execData.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);
		execData.rcvBall.ChgChrIdleOFF();
		execData.rcvLife.HideDamageAnime();
		
		// The target is the receiver position plus (-RL*rcvSize*0.75, (atkSize+rcvSize)*0.75). For
		// RL 1 and sizes 40 and 60, that is (-45, 75).
		Vector3 atkJumpStart 	= execData.AtkPos;
		Vector3 rightOffset		= - execData.RightLeftAdjustment * Vector3.right * execData.rcvStatus.sizeH * 0.75f;
		Vector3 upOffset		= Vector3.up * (execData.atkStatus.sizeH + execData.rcvStatus.sizeH) * 0.75f;
		Vector3 targetOffset 	= rightOffset + upOffset;
		Vector3 atkJumpTarget 	= execData.RcvPos + targetOffset;
		// The shadow fades out without being awaited. Finishing scales it back in.
		StartCoroutine(execData.atkBall.ShadowScaleOut(0.3f, 0f, 0f, 0f, Easing.Linear));
		
		// 半円移動. 最初に少し上に上がって、半円状に移動して、ターゲットの少し上に移動する.
		yield return StartCoroutine
		(
			Fade.FloatFade((t) =>
			{
				// The arc height 100*sin(pi*t) is 0 at both ends and 100 at t=0.5. It is applied
				// as an offset while the base position eases. Meanwhile the receiver swings from 0
				// to RL*120 degrees, which is where the first pull starts.
				float height = 100f * (float)System.Math.Sin(t * System.Math.PI);
				float hurikoAngle = execData.RightLeftAdjustment * 120f;
				float laggedHurikoAngle = Fade.Lerp(0f, hurikoAngle, t, Easing.QuadOut);
				Vector3 pos = Fade.Lerp(atkJumpStart, atkJumpTarget, t, Easing.QuadOut);
				execData.atkStatus.setNowPos(pos);
				execData.atkBall.SetOffsetPos(Vector2.up * height);
				execData.rcvBall.SetOffsetRotZ(laggedHurikoAngle, false);
			}
			, 0.25f
			)
		);
	}

	/// <summary>
	/// 引っ張る処理. ターゲットを剛体の重さを無視してブンブン動かす演出.
	/// </summary>
	/// <param name="execData"></param>
	/// <returns></returns>
	private IEnumerator _DepressionOfStuttgart_Pull(DepressionOfStuttgartExecutionData execData)
	{
		// 吹っ飛んでからのブンブン.
		yield return StartCoroutine(_DepressionOfStuttgart_Pull_Inner(execData));

		// There are three swings in total. The first two deal only the light pull hit. The last is
		// shorter and is followed by the real damage.
		yield return this.WaitForFixedSeconds(0.3f);

		yield return StartCoroutine(_DepressionOfStuttgart_Pull_Inner(execData));

		yield return this.WaitForFixedSeconds(0.5f);
		
		// 最後.
		yield return StartCoroutine(_DepressionOfStuttgart_Pull_Inner(execData, true));
		
		// ダメージ.
		_DepressionOfStuttgart_ApplyDamage(execData);
	}

	private IEnumerator _DepressionOfStuttgart_Pull_Inner(DepressionOfStuttgartExecutionData execData, bool isLast = false)
	{
		// The start angles grow with pullNumber, so each swing continues from further round than
		// the last. atkPivot lies sizeH below the attacker along its current rotation, and the
		// attacker orbits it at that radius.
		float atkInitialRot = execData.RightLeftAdjustment * execData.pullNumber * PB_1ST_JUMP_HEIGHT;
		Vector3 atkPivot = execData.AtkPos - (execData.atkBall.G_TransChara.localRotation * Vector3.up * execData.atkStatus.sizeH);
		float rcvInitialRot = execData.RightLeftAdjustment * (120f + (execData.pullNumber * PB_1ST_JUMP_HEIGHT));
		float pullTime = isLast ? 0.1f : 0.25f;
		float pullAngle = isLast ? 30f : PB_1ST_JUMP_HEIGHT;

		// The bind tightens over the same duration as the swing.
		execData.atkSkillAnim.TightenBind(pullTime);
		
		yield return StartCoroutine
		(
			Fade.FloatFade((t) =>
			{
				// normalVal runs from 0 to roundCount. For normal pulls (2), values above 1.5 are
				// folded back by 2.5-v: t=0.75 gives 1.5, and t=1 gives 2, which folds to 0.5, so
				// the swing overshoots and comes back. For the last pull (1), it never folds.
				float roundCount = isLast ? 1f : 2f;
				float normalVal = Fade.Lerp(0f, roundCount, t, Easing.Linear);
				if (normalVal > 1.5f)
				{
					normalVal = 2.5f - normalVal;
				}
				float moveAng = execData.RightLeftAdjustment * pullAngle * normalVal;
				float totalAtkAng = atkInitialRot + moveAng;
				Vector2 prevAtkOffsetPos = Vector2Extensions.GetRotated(Vector2.up, totalAtkAng) * execData.atkStatus.sizeH;
				execData.atkStatus.setNowPos((Vector2)atkPivot + prevAtkOffsetPos);
				execData.atkBall.SetOffsetRotZ(totalAtkAng, false);
				execData.rcvBall.SetOffsetRotZ(rcvInitialRot + moveAng, false);
			}
			, pullTime
			)
		);
		
		if (isLast == false)
		{
			_DepressionOfStuttgart_PullDamage(execData);
		}

		// Incremented after every swing, including the last. The first swing uses 0.
		++ execData.pullNumber;
	}

	// 引っ張る時に発生するダメージ処理
	private void _DepressionOfStuttgart_PullDamage(DepressionOfStuttgartExecutionData execData)
	{
		// Same hit effect as the final blow, but with 0.3 scales instead of 1.0 and a smaller
		// bounce.
		_SetSkillHitEffect(execData.atkId, execData.rcvId, execData.rcvStatus.nowpos2, 0.2f,
		                   false, execData.isHitWeak,
		                   execData.atkStatus, 0.3f, 0.3f);

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_31, 1f);
		G_BoundEffect.SetBoundEx(10f, 0.4f, false, 15, false);
	}
	
	/// <summary>
	/// ダメージ処理、演出等.
	/// </summary>
	/// <param name="execData"></param>
	private void _DepressionOfStuttgart_ApplyDamage(DepressionOfStuttgartExecutionData execData)
	{
		// The power-down is applied before the damage is computed.
		_SetPowerDownStatus(execData.rcvId, 3/*3撃目*/, /*単体の半分*/0.5f);

		int dmgBallonNum = (int)ACTUAL_SP_UpdateDmage( execData.rcvId,
		                                               execData.atkId,
		                                               execData.oneHitDamage,
		                                               -1,
		                                               NIKU_ENUMS.HIT_COUNT_TYPE.LAST );

		_SetSkillHitEffect(execData.atkId, execData.rcvId, execData.rcvStatus.nowpos2, 0.2f,
		                   false, execData.isHitWeak,
		                   execData.atkStatus, 1.0f, 1.0f);
		
		_StartSkillOnomatopoeia(execData.rcvId, 30f, 50f);
		
		G_BoundEffect.SetBoundEx(40f, 0.4f, false, 15, false);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_30, 1f);
		HitStop.Instance.SetHitStop(execData.rcvId, NIKU_ENUMS.HITTYPE.SKILL, true);
		// The balloon shows the returned value minus the previous totalDamage, and totalDamage
		// then takes the returned value. For example, a previous total of 0 and a return of 1200
		// show 1200. This total is what the announcement receives.
		SetHitDmagePos(execData.rcvId, execData.atkId, (int)dmgBallonNum - execData.totalDamage, true, false, true);
		execData.totalDamage = (int)dmgBallonNum;
	}

	private IEnumerator _DepressionOfStuttgart_Finishing(DepressionOfStuttgartExecutionData execData)
	{
		// The receiver's fall rotation from RL*130 to RL*90 runs only for a non-LBoss or a living
		// receiver. The attacker always jumps back to atkStartPos, and both moves are awaited
		// together.
		execData.atkSkillAnim.Reset();

		float rcvInitialAngle = execData.RightLeftAdjustment * 130f;
		float rcvFallAngle = 90f * execData.RightLeftAdjustment;

		List<Coroutine> coList = new List<Coroutine>();
		if (execData.rcvStatus.isLBoss == false || execData.rcvStatus.isEnemyAlive)
		{
			coList.Add(StartCoroutine
			(
				Fade.FloatFade((t) =>
				{
					float rcvAngle = Fade.Lerp(rcvInitialAngle, rcvFallAngle, t, Easing.Linear);
					execData.rcvBall.SetOffsetRotZ(rcvAngle, false);
				}
				, 0.3f
				)
			));
		}
		execData.atkBall.SetCommonJumpTurnTo(execData.atkStartPos, 200, 3, 0, 2);
		// The shadow scale-in is not part of the awaited group.
		StartCoroutine(execData.atkBall.ShadowScaleIn(0.3f, 0f, 0f, 0f, Easing.Linear));
		coList.Add(StartCoroutine(execData.atkBall.WaitForConfReady()));

		yield return this.WaitForCoroutineGroup(coList);
	}

	private void _DepressionOfStuttgart_CleanUp(DepressionOfStuttgartExecutionData execData)
	{
		// Afterwards, the receiver's rotation and idle state are reset only if it is still alive.
		// The attacker is always reset.
		execData.CleanExecutionData();

		if (execData.rcvStatus.isEnemyAlive)
		{
			execData.rcvBall.SetOffsetRotZ(0, false);
			SetCharaPat(execData.rcvId, NIKU_ENUMS.DISPPAT.WAIT);
			execData.rcvBall.ChgChrIdleON();
		}

		SetCharaPat(execData.atkId, NIKU_ENUMS.DISPPAT.WAIT);
		execData.atkBall.ChgChrIdleON();
		execData.atkBall.SetOffsetRotZ(0, false);
		_DispSpChrEffectDefaultChrId(true, new int[] { execData.atkId } );
		if ( execData.atkStatus.isMyClientEnemy )
		{
			execData.atkLife.SetGuageDispON();
		}
	}

	/// <summary>
	/// アパッチの死の断末魔の開始。
	/// </summary>
	public void PhaseDeathCryOfApacheStart()
	{
		_PhaseDeathCryOfApacheStart();
	}

	/// <summary> アパッチの死の断末魔のスキル矢印の調整。 </summary>
	public void DeathCryOfApacheSkillArrow(bool _firstFlag)
	{
		// The rank is clamped to 1 to 4. If the rank has no entry in skillArrowScale, the scale
		// stays 1.
		int charaSkillRank = Mathf.Clamp(StageDataManager.Instance.GetCharaSkillRank1(G_Ring.G_PhaseID), 1, 4);
		float areaScale = 1f;
		if (DeathCryOfApacheConstant.skillArrowScale.ContainsKey(charaSkillRank))
			areaScale = DeathCryOfApacheConstant.skillArrowScale[charaSkillRank];

		_InputAreaScale(_firstFlag, 90f, areaScale);
	}

	/// <summary>
	/// アパッチの死の断末魔の内容。
	/// </summary>
	private void _PhaseDeathCryOfApacheStart()
	{
		// The skill user is the character whose phase it is.
		G_SklUseID = G_Ring.G_PhaseID;
		G_ChrBall[G_SklUseID].SetOffsetRotZ(0, false);
		SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

		Vector2 endPos   = new Vector2(G_VectED.x, G_VectED.y);
		Vector2 startPos = new Vector2(G_VectST.x, G_VectST.y);
		// Identical points would give no direction, so the start is nudged 1 unit down. For
		// example, both at (0,0) gives a start of (0,-1).
		if (endPos == startPos)
		{
			startPos -= Vector2.up * 1f;
		}
		double angle = NikuMath.GetPoint2Ang(startPos, endPos);

		if((angle += 90d) >= 360) angle %= 360;
		// The skill direction points from the end point back to the start point, with power fixed
		// at 1.
		G_Ring.ChrList[G_SklUseID].setSklDir(NikuMath.GetPoint2Ang(endPos, startPos));
		G_Ring.ChrList[G_SklUseID].setSklPow(1d);

		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_DeathCryOfApache());
	}

	/// <summary> アパッチの死の断末魔のコルーチン。 </summary>
	private IEnumerator _PhaseSP_DeathCryOfApache()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// パラメター取得.
		DeathCryOfApacheParames _parames = new DeathCryOfApacheParames();

		// 味方or敵HP表示
		DeathCryOfApacheDispSpCharaEffect(false);

		_parames.myBall.ChgChrIdleOFF();

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_126, 1f);

		// オノマトペ表示.
		Vector2 startPos   = _parames.myStatus.nowpos;
		Vector2 onomatopoeiapos = 
			NikuMath.GetMedPoint(startPos, NIKU.RING_CENTER_POS2);
		// The onomatopoeia appears halfway between the user and the ring centre, with no offset.
		_StartSkillOnomatopoeiaPosAssign(onomatopoeiapos.x, onomatopoeiapos.y, 0f/*offset*/, 0f/*offset*/, 1f, 1f);

		// スキルエフェクト.
		Coroutine DeathCryOfApacheSkillEffectCouroutine =
			StartCoroutine(DeathCryOfApacheSkillEffect(_parames));

		// 壱秒待って、計算
		yield return this.WaitForFixedSeconds(1f);
		// The HP cost is taken one second into the effect, and it alone decides the damage rate.
		int hpReduceNum = (int)DeathCryOfApacheHpReduce();
		float damageRate = (float)DeathCryOfApacheGetDamageRate(hpReduceNum);

		//エフェクト終了待つ.
		yield return DeathCryOfApacheSkillEffectCouroutine;

		//攻撃範囲決定.
		double angC = _parames.myStatus.getSklDir();
		// A negative direction is shifted by 360. For example, -30 becomes 330, giving L=375 and
		// R=285, and GetAng2Vect reduces 375 to 15.
		if (angC < 0) angC += 360;
		double angL = angC + 45;
		double angR = angC - 45;
		Vector2 endL = DeathCryOfApacheGetAng2Vect(angL, startPos, AS_SHOT_RANGE);
		Vector2 endR = DeathCryOfApacheGetAng2Vect(angR, startPos, AS_SHOT_RANGE);

		//攻撃開始
		int damageSum = DeathCryOfApacheAttackDamage( damageRate, endL, endR );

		//HPゲージ増減.
		yield return StartCoroutine(DeathCryOfApacheKickHpBarAnime());


		//15.アナウンス開始
		yield return StartCoroutine(spMobAnaStart(damageSum));

		// 待機
		yield return this.WaitForFixedSeconds(0.3f);

		// 味方or敵HP表示
		DeathCryOfApacheDispSpCharaEffect(true);

		// Pairs with the ChgChrIdleOFF at the start of the coroutine.
		_parames.myBall.ChgChrIdleON();

		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// アパッチの死の断末魔の演出フラグをセットし戻し。
	/// </summary>
	/// <param name="_flag">エフェクト表示フラグ</param>
	private void DeathCryOfApacheDispSpCharaEffect(bool _flag)
	{
		_DispSpChrEffectDefault(_flag);
	}

	/// <summary>
	/// アパッチの死の断末魔の敵側HP減算。
	/// </summary>
	/// <returns>減算HP量</returns>
	private shielded_int DeathCryOfApacheHpReduce()
	{
		// Only a computer-controlled user that is not in the boss slot gets its own gauge shown
		// for the self-damage.
		if (ChkCharaCom(G_SklUseID) && RingCashManager.GetBossSlot() != G_SklUseID)
		{
			G_ChrLife[G_SklUseID].SetGaugeDisp(true);
		}

		int charaHPInitialValue = DeathCryOfApacheGetHpDiminution();
		// The user is both target and source, so the cost comes out of its own life.
		UpdateDmage(G_SklUseID, G_SklUseID, charaHPInitialValue, true, 1, 0, 0, NIKU_ENUMS.BOSS_KO_TYPE.DOWN, NIKU_ENUMS.HIT_COUNT_TYPE.SIMPLE);

		return (shielded_int)charaHPInitialValue;
	}

	/// <summary>
	/// アパッチの死の断末魔の敵減少HP取得。
	/// </summary>
	/// <returns>HP減少量</returns>
	private int DeathCryOfApacheGetHpDiminution()
	{
		// Both branches scale the chosen HP by LifeReduceValue and truncate to int.
		if (isNotPvpMode)
		{
			return DeathCryOfApacheGetHpDiminutionPvE();
		}
		else
		{
			return DeathCryOfApacheGetHpDiminutionPvP();
		}
	}

	/// <summary>
	/// アパッチの死の断末魔の敵減少HP取得. (CP戦時)
	/// </summary>
	/// <returns>HP減少量</returns>
	private int DeathCryOfApacheGetHpDiminutionPvE()
	{
		double hpValue;
		// A computer user pays from its own hitpoint. Otherwise the shared life value from
		// RingStatus is used.
		if (ChkCharaCom(G_SklUseID))
		{
			hpValue = G_Ring.ChrList[G_SklUseID].getHitpoint();
		}
		else
		{
			hpValue = (int)RingStatus.GetLifeVal();
		}

		return (int)(hpValue * DeathCryOfApacheConstant.LifeReduceValue);
	}

	/// <summary>
	/// アパッチの死の断末魔の敵減少HP取得. (PvP戦時)
	/// </summary>
	/// <returns>HP減少量</returns>
	private int DeathCryOfApacheGetHpDiminutionPvP()
	{
		double hpValue;
		// In PvP, a user on another team than this client pays from the enemy-side life value, and
		// otherwise from this client's.
		if (GetCharaTeam(G_SklUseID) != GetMyClientTeam())
		{
			hpValue = (int)RingStatus.GetLifeValPvPEN();
		}
		else
		{
			hpValue = (int)RingStatus.GetLifeVal();
		}

		return (int)(hpValue * DeathCryOfApacheConstant.LifeReduceValue);
	}

	/// <summary>
	/// アパッチの死の断末魔の与ダメージ倍率取得。
	/// </summary>
	/// <param name="_hpReduceNum">HP減少量</param>
	/// <returns>与ダメージ倍率</returns>
	private shielded_float DeathCryOfApacheGetDamageRate(int _hpReduceNum)
	{
		// Tiers: 40000 or more gives 3, 20000 to 39999 gives 2.3, and anything lower gives 1.5.
		// For example, 25000 gives 2.3.
		if (_hpReduceNum >= 40000)
		{
			return (shielded_float)3f;
		}
		else if(_hpReduceNum < 40000 && _hpReduceNum >= 20000)
		{
			return (shielded_float)2.3f;
		}

		return (shielded_float)1.5f;
	}

	/// <summary>
	/// アパッチの死の断末魔の光弾エフェクト表示。
	/// </summary>
	/// <param name="_parames">キャラ情報</param>
	private IEnumerator DeathCryOfApacheSkillEffect(DeathCryOfApacheParames _parames)
	{
		// Rendererの調整を入れるので。
		yield return YieldInstructionCache.WaitForFixedUpdate;

		GameObject skillEffect = ParticleEffect.Instance.SetEffect( _parames.myStatus.nowpos.x,
		                                                            _parames.myStatus.nowpos.y,
		                                                            _parames.myBall.BallWidget,
		                                                            ParticleEffect.EFCNO.CNT,
		                                                            false,
		                                                            0f,
		                                                            null,
		                                                            1);
		// The effect's rotation is the skill direction minus 90. Negative results are shifted by
		// SD_ROT_RETURNJUMP.
		float effectAngle = (float)_parames.myStatus.getSklDir() - 90f;
		if (effectAngle < 0f)
		{
			effectAngle += SD_ROT_RETURNJUMP;
		}
		// SetEffect can return null, so both the rotation and the destroy are guarded.
		if (skillEffect != null)
		{
			skillEffect.transform.localRotation = Quaternion.Euler( 0f,
			                                                        0f,
			                                                        effectAngle );
		}
		
		yield return this.WaitForFixedSeconds(1.5f);

		if (skillEffect != null)
		{
			GameObject.Destroy(skillEffect);
		}
	}

	/// <summary>
	/// アパッチの死の断末魔の角度と始点から終点取得。
	/// </summary>
	/// <param name="_ang">角度</param>
	/// <param name="_startPos">始点</param>
	/// <param name="_range">半径</param>
	/// <returns>終点</returns>
	private Vector2 DeathCryOfApacheGetAng2Vect(double _ang, Vector2 _startPos, double _range)
	{
		// The angle is folded into (-180, 180] before conversion. Because C# % keeps the sign, 375
		// becomes 15 while -60 stays -60. With range 100 from (0,0), 90 gives about (0,100).
		_ang %= 360;
		if (_ang > 180) _ang -= 360;

		return new Vector2( (float)(_range * Math.Cos(_ang / 180 * Math.PI)) + _startPos.x, 
		                    (float)(_range * Math.Sin(_ang / 180 * Math.PI)) + _startPos.y);
	}

	/// <summary>
	/// アパッチの死の断末魔のHPバー増減アニメ。
	/// </summary>
	private IEnumerator DeathCryOfApacheKickHpBarAnime()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 敵VS味方
		if (isNotPvpMode)
		{
			DeathCryOfApacheKickHpBarAnimePvE();
		}
		else
		{
			DeathCryOfApacheKickHpBarAnimePvP();
		}

		yield return this.WaitForFixedSeconds(0.1f);
		
		// Polls endHpBarAnime on each fixed step while it returns true, for at most
		// KIZUNA_DROPITEM_ROTVAL steps, so a bar that never finishes cannot hold the sequence
		// forever.
		int wait = KIZUNA_DROPITEM_ROTVAL;
		while(endHpBarAnime() && wait -- > 0)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}
	
	/// <summary>
	/// アパッチの死の断末魔のHPバー増減アニメ。 (CP戦時)
	/// </summary>
	private void DeathCryOfApacheKickHpBarAnimePvE()
	{
		// Computer users animate the boss bar when they are in the boss slot and their own life
		// bar otherwise. Player users animate the player bar.
		if (ChkCharaCom(G_SklUseID))
		{
			if (RingCashManager.GetBossSlot() == G_SklUseID)
			{
				G_IngameUIManager.PlayBossHpBarAnime();
			}
			else
			{
				G_ChrLife[G_SklUseID].PlayHpBar();
			}
		}
		else
		{
			G_IngameUIManager.G_PlayerHpBar.Play();
		}
	}

	/// <summary>
	/// アパッチの死の断末魔のHPバー増減アニメ。
	/// </summary>
	private void DeathCryOfApacheKickHpBarAnimePvP()
	{
		// The team test here matches the one used when the HP cost was taken, so the animated bar
		// matches the life that was reduced.
		if (GetCharaTeam(G_SklUseID) != GetMyClientTeam())
		{
			G_IngameUIManager.G_EnemyHpBar2.Play();
		}
		else
		{
			G_IngameUIManager.G_PlayerHpBar2.Play();
		}
	}
}
