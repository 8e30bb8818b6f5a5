/*
 * Runs several special attack skills and the check for whether a skill's HP bar animation has
 * finished. Each skill reads the shared attacker slot G_SklUseID, the receiver slot G_SklHitID and
 * G_Ring.ChrList, and is driven by a coroutine that chains its steps with yield return
 * StartCoroutine. Damage goes through ACTUAL_SP_UpdateDmage, and the summed total is passed to
 * spMobAnaStart. Most skills then set the phase to TURNEND. Start methods that set SKLEXECWAIT do
 * so before launching their coroutine, and per-skill info objects carry ids, balls and statuses
 * between the steps.
 */
using UnityEngine;
using System.Collections;
using Beltelio;

public partial class SeqBattle : UIBase
{
	#region 攻撃スキル - 白い破壊者

	/// <summary>
	/// Hits each target slot 0..19 that is within reach of the attacker and between the rays
	/// startPos→_endL and startPos→_endR, and returns the sum of the damage actually applied. Each
	/// hit is weak-checked, scaled by _damageRate and knocked back.
	/// </summary>
	int DeathCryOfApacheAttackDamage(float _damageRate, Vector2 _endL, Vector2 _endR)
	{
		ChrStatus srcChr = G_Ring.ChrList[G_SklUseID];
		Vector2 startPos = srcChr.nowpos;

		// 貫通弾範囲調査
		int skillRank = Mathf.Clamp(StageDataManager.Instance.GetCharaSkillRank1(G_SklUseID), 1, 4);
		// The rank is clamped to 1..4 before lookup, so rank 6 reads entry 4. A rank missing from
		// hitArea falls back to a reach of 70.
		float range = SeqBattle.DeathCryOfApacheConstant.hitArea.ContainsKey(skillRank) ? SeqBattle.DeathCryOfApacheConstant.hitArea[skillRank] : 70f;


		// 被弾者チェック
		int allDamage = 0;
		bool firstHit = true;
		for (int ii = 0; ii < 20; ii++)
		{
			if (!isTargetChr(ii)) continue;

			ChrStatus rcvChr = G_Ring.ChrList[ii];
			Vector3 rcvPos = rcvChr.nowpos;

			bool withinArea = false;
			// The reach grows with the receiver's size. With range 70 and sizeH 20, the radius
			// passed is 70 + 20×1.5 = 100.
			withinArea = (NikuMath.ChkHitPosition(startPos.x, startPos.y, rcvPos.x, rcvPos.y, range + rcvChr.sizeH*1.5f))
				? true : false;
			if (!withinArea)
				continue;

			// A receiver passes only if ChkSide is not positive against the left ray and not
			// negative against the right ray, so a point exactly on either ray (result 0) still
			// counts as inside.
			withinArea = (NikuMath.ChkSide(rcvPos, startPos, _endL) > 0)
				? false : true;
			if (!withinArea)
				continue;

			withinArea = (NikuMath.ChkSide(rcvPos, startPos, _endR) < 0)
				? false : true;
			if (!withinArea)
				continue;

			// 初段は音を鳴らす
			if (firstHit)
			{
				Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1.0f );
				// Clearing the flag makes the sound play once per call however many targets are
				// hit, and not at all if nothing is hit.
				firstHit = false;
			}

			// ヒットエフェクト
			Vector2 weakPos = rcvChr.GetWeakHitPos();
			// weakPos starts as the receiver's default weak position and is kept when no weak
			// point passes the tests below.
			bool tmpweak = false;
			float _wDist = float.MaxValue;
			// Among the receiver's weak points that pass the same reach and side tests as the
			// body, the one nearest startPos is chosen, and tmpweak records that at least one
			// passed.
			rcvChr.AllWeakHitPos.ForEach( _wPos =>
				{
					if( ChkHitWeak(ii , G_SklUseID , -1 , true, false, false)
					   && NikuMath.ChkHitPosition(startPos.x, startPos.y, _wPos.x, _wPos.y, range + rcvChr.sizeH*1.5f)
					   && NikuMath.ChkSide(_wPos, startPos, _endL) <= 0
					   && NikuMath.ChkSide(_wPos, startPos, _endR) >= 0 )
					{
						tmpweak = true;
						float tmpdist = (float)NikuMath.GetPoint2Dist(startPos, _wPos);
						if(tmpdist < _wDist) {
							weakPos = _wPos;
							_wDist = tmpdist;
						}

					}
				}
			);

			// 1体目に当たった時にヒットストップがかかると
			// この攻撃によるスーパーアーマーパーフェクトローリングの発動回数がずれてしまう
			// そのためヒットストップを使わない
			int hitdmage = GetSkillDamageWeakCheck(ii, tmpweak);
			if (tmpweak)
			{
				_SetSkillEffectWeak(G_SklUseID, ii,	startPos, (Vector2)rcvPos, (Vector2)weakPos, 0.2f);
			}
			else
			{
				_SetSkillHitEffect(G_SklUseID, ii, (Vector2)rcvPos, 0.2f, false, tmpweak, G_Ring.ChrList[G_SklUseID], 1.0f, 1.0f, false);
			}

			// ダメージ補正
			hitdmage = (int)NikuMath.MulIntFloat (hitdmage, _damageRate);
			int dmage = (int)ACTUAL_SP_UpdateDmage(ii, G_SklUseID, hitdmage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

			// ダメージテロップ表示
			SetHitDmagePos(ii, G_SklUseID, dmage, false, false, true);
			// The total adds the values returned by ACTUAL_SP_UpdateDmage, not the pre-update
			// hitdmage.
			allDamage += dmage;

			G_ChrBall[ii].SetKnockBack();
		}

		return allDamage;
	}




	//
	// ----------------------------------------------------------------
	//      体力バーの演出が終了しているか？
	// ----------------------------------------------------------------

	private bool endHpBarAnime()
	{
		// The same question is answered from different HP bars depending on whether the battle is
		// PvP.
		if (SeqBattle.isNotPvpMode)
		{
			return endHpBarAnimePvE();
		}
		else
		{
			return endHpBarAnimePvP();
		}
	}

	/// <summary>
	/// Returns false while the bar tied to G_SklUseID is still animating. For a COM-controlled user
	/// this is the boss bar when the user holds the boss slot, otherwise that character's own
	/// gauge. For any other user it is the player bar.
	/// </summary>
	private bool endHpBarAnimePvE()
	{
		if (ChkCharaCom(G_SklUseID) == true)
		{
			if (RingCashManager.GetBossSlot() == G_SklUseID)
			{
				// ボスの場合は特殊処理
				if (G_IngameUIManager.BossHpBarIsPlaying == true)
				{
					return false;
				}
			}
			else
			{
				// それ以外は通常処理
				if (G_ChrLife[G_SklUseID].ChkHpBar() == true)
				{
					return false;
				}
			}
		}
		else
		{
			if (G_IngameUIManager.G_PlayerHpBar.NowPlaying)
			{
				return false;
			}
		}


		return true;
	}

	/// <summary>
	/// The bar is chosen by comparing the user's team with this client's team: the enemy bar for
	/// the other team, the player bar for our own.
	/// </summary>
	private bool endHpBarAnimePvP()
	{
		if (GetCharaTeam(G_SklUseID) != GetMyClientTeam())
		{
			if (G_IngameUIManager.G_EnemyHpBar2.NowPlaying)
			{
				return false;
			}
		}
		else
		{
			if (G_IngameUIManager.G_PlayerHpBar2.NowPlaying)
			{
				return false;
			}
		}

		return true;
	}
	#endregion

	#region 攻撃スキル - 神聖なる焔の骨

	/// <summary>
	/// Public entry point. All the work is in _PhaseFireBreathStart.
	/// </summary>
	public void PhaseFireBreathStart()
	{
		_PhaseFireBreathStart ();
	}

	/// <summary>
	/// Forwards the first-call flag to _InputAreaScale with this skill's fixed arguments.
	/// </summary>
	public void FireBreathSkillArrow(bool _firstFlag)
	{
		_InputAreaScale(_firstFlag, 45f, 2f);
	}

	private void _PhaseFireBreathStart()
	{
		G_ChrBall [G_Ring.G_PhaseID].SetOffsetRotZ (0, false);	// 念のため回転解除

		SetCharaPat (G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);

		G_SklUseID = G_Ring.G_PhaseID;

		StartSP (NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);

		// G_VectED and G_VectST are the two arrow points, and the skill direction is the angle
		// GetPoint2Ang gives from them.
		Vector2 tmpVec = G_VectED;
		Vector2 tmpSvc = G_VectST;

		// Equal points give no direction, so the start point is moved one unit to produce the
		// default direction.
		if (tmpSvc - tmpVec == Vector2.zero)
		{
			// 矢印の引っ張りがなかった時はデフォルト値で設定する
			// 上向きに飛ばす
			tmpSvc -= Vector2.up;
		}

		G_Ring.ChrList[G_Ring.G_PhaseID].setSklDir (NikuMath.GetPoint2Ang (tmpVec, tmpSvc));
		// The power is fixed at 1.0 and does not depend on how far the arrow was pulled.
		G_Ring.ChrList[G_Ring.G_PhaseID].setSklPow (1.0f);

		// このコルーチン終了前に、スキルの再チェックが走る為に
		// ここで開始状態を強制的に変更しなければならない
		SetPhaseSts (SeqBattle.PHASE_STS.SKLEXECWAIT);

		StartCoroutine (_PhaseSP_FireBreath ());
	}

	/// <summary>
	/// Waits one fixed update, then builds a cone 22.5 degrees either side of the skill direction
	/// (45 degrees total). It shows the breath effect and sound, waits
	/// GOUKARIN_FIRE_FEATHER_WAIT_TIME, applies FireBreathDamage with reach 560, and hands the
	/// total to spMobAnaStart before cleaning up and ending the turn.
	/// </summary>
	private IEnumerator _PhaseSP_FireBreath()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		ChrStatus mySts = G_Ring.ChrList[G_SklUseID];
		Vector2 stpos = mySts.nowpos2;
		float angC = (float)mySts.getSklDir();
		// A negative direction is wrapped up by SD_ROT_RETURNJUMP. Each edge angle is then reduced
		// modulo it, and any result above 180 is shifted down by it again.
		if (angC < 0)
		{
			angC += SeqBattle.SD_ROT_RETURNJUMP;
		}

		float angL = angC + 22.5f;
		angL %= SeqBattle.SD_ROT_RETURNJUMP;
		float angR = angC - 22.5f;
		angR %= SeqBattle.SD_ROT_RETURNJUMP;
		if (angL > 180)
		{
			angL -= SeqBattle.SD_ROT_RETURNJUMP;
		}
		if (angR > 180)
		{
			angR -= SeqBattle.SD_ROT_RETURNJUMP;
		}

		// The edge points lie 1000 units from the start along each boundary angle. Only their
		// direction matters to the ChkSide tests.
		Vector2 edL = ((Vector2)(((Quaternion.Euler (0, 0, angL)) * (Vector3.right)) * 1000)) + stpos;
		Vector2 edR = ((Vector2)(((Quaternion.Euler (0, 0, angR)) * (Vector3.right)) * 1000)) + stpos;

		_DispSpChrEffectDefault (false);

		ChrBall myBall = G_ChrBall [G_SklUseID];
		myBall.ChgChrIdleOFF ();

		GameObject effectInstance = ParticleEffect.Instance.SetEffect (stpos.x, stpos.y, myBall.BallWidget, ParticleEffect.EFCNO.CNT, false, 0, null, 1);
		if (effectInstance != null)
		{
			// The effect is turned to match the skill direction, offset by -90 degrees.
			effectInstance.transform.localEulerAngles = Vector3.forward * (float)(mySts.getSklDir () - 90);
		}

		Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_126, 1f);
		_StartSkillOnomatopoeia (G_SklUseID, 100f, 120f, false, 1f, 1f);

		// エフェクト出現の待ち時間
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, SeqBattle.GOUKARIN_FIRE_FEATHER_WAIT_TIME);

		// ダメージ処理
		int alldamage = FireBreathDamage(stpos, edL, edR, 560f);

		// ダメージ設定
		yield return StartCoroutine(spMobAnaStart(alldamage));

		if (effectInstance != null)
		{
			// SetEffect may have returned null, so the effect is destroyed only if it exists, and
			// only after the damage coroutine finishes.
			UnityEngine.Object.Destroy (effectInstance);
			effectInstance = null;
		}
		_DispSpChrEffectDefault (true);
		myBall.ChgChrIdleON ();

		SetPhaseSts (SeqBattle.PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Reach is measured from the attacker's nowpos, while the side tests use _stpos and the
	/// receiver's nowpos2. Every target inside takes plain skill damage, with no weak-point check
	/// and no rate, then knockback, hit effect and damage display.
	/// </summary>
	int FireBreathDamage(Vector2 _stpos, Vector2 _edL, Vector2 _edR, float _hitArea)
	{
		int allDamage = 0;

		// 対象は全体
		ChrStatus srcChr = G_Ring.ChrList[G_SklUseID];
		for( int ii = 0; ii < 20; ++ii )
		{
			if (!isTargetChr(ii)) continue;	// 攻撃対象のみ判定

			ChrStatus rcvChr = G_Ring.ChrList[ii];
			if (!NikuMath.ChkHitPosition(srcChr.nowpos.x, srcChr.nowpos.y, rcvChr.nowpos.x, rcvChr.nowpos.y, (_hitArea + rcvChr.sizeH*1.5f))) {
				continue;
			}
			if( NikuMath.ChkSide( rcvChr.nowpos2 , _stpos , _edL ) > 0 )
				continue;
			if( NikuMath.ChkSide( rcvChr.nowpos2 , _stpos , _edR ) < 0 )
				continue;

			int dmage = (int)GetSkillDmage(ii);
			dmage = (int)ACTUAL_SP_UpdateDmage(ii , G_SklUseID, dmage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			allDamage += dmage;

			G_ChrBall[ii].SetKnockBack ();

			_SetSkillHitEffect(G_SklUseID, ii, (Vector2)rcvChr.nowpos, 0.25f, false, false, srcChr, 1.0f, 1.0f, false);
			SetHitDmagePos(ii, G_SklUseID, dmage, false, false, true);
		}

		return allDamage;
	}

	#endregion

	#region 攻撃スキル - 悪魔殺しの妙手

	public void PhaseSP_DevilKillingMethod()
	{
		StartCoroutine(DevilKillingMethodMain());
	}

	/// <summary>
	/// The order is setup, cut-in, rolling around the receiver, then the finishing hit. The
	/// finishing hit's total reaches spMobAnaStart through a callback, and cleanup runs last.
	/// </summary>
	private IEnumerator DevilKillingMethodMain()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		DevilKillingMethodInfo sklInfo
			= new DevilKillingMethodInfo(G_SklUseID, G_SklHitID);

		// The blood prefab is fetched up front and used once by DevilKillingMethodBlood, which
		// then clears the reference.
		sklInfo.bloodPrefab = _GetSpCommonEffectPrefab("Particle_Blood_L");

		/* 事前処理 */
		yield return StartCoroutine(DevilKillingMethodSetup(sklInfo));

		/***** カットイン ******/
		yield return StartCoroutine(StartToEndCutinCo(null, null, null));

		/***** 転がされる演出 ******/
		_StartSkillOnomatopoeia(sklInfo.rcvId, 60f, 90f, false, 1f, 1f);
		yield return StartCoroutine(DevilKillingMethodRolling(sklInfo));

		// A coroutine cannot return a value, so the callback writes the total here. It is read
		// only after the coroutine has finished.
		int allDamage = 0;

		/***** 最後にぶつかる ******/
		yield return StartCoroutine(DevilKillingMethodLastHit(sklInfo, (int t) => { allDamage = t; }));

		// ダメージ設定
		yield return StartCoroutine(spMobAnaStart(allDamage));

		/* スキルの後始末 */
		DevilKillingMethodExit(sklInfo);
	}


	// 事前準備

	private IEnumerator DevilKillingMethodSetup(DevilKillingMethodInfo _sklInfo)
	{
		StartSP (NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);

		// 受け手側方向へカメラ移動
		RingCamera.ZoomINCHR (_sklInfo.rcvId, _sklInfo.atkId, 0.2f);

		// The wait matches the 0.2 second camera zoom started just before.
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);

		// firstDamage records the receiver's skill damage before any hit. LastHit subtracts it so
		// the shown number is the increase, for example 1200 - 200 = 1000.
		_sklInfo.firstDamage = _sklInfo.rcvStatus.getSklDmage ();
		_sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId, -1, true, false, false);
		// The weak check and damage are computed once here and reused for every rolling hit and
		// the final hit.
		_sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);

		DevilKillingMethodEffectsOnOff (_sklInfo, false);

		if (ChkMyClientEnemy (_sklInfo.atkId))
		{
			G_ChrLife [_sklInfo.atkId].SetGuageDispOFF ();
		}

		_sklInfo.atkBall.ChgChrIdleOFF ();
		_sklInfo.rcvBall.ChgChrIdleOFF ();

		GameObject uzuPrefab = GetSkillEffect ();
		// If the swirl prefab is missing or fails to instantiate, setup stops here. The attacker
		// then stays visible and uzuObject stays null, which LastHit allows for.
		if( uzuPrefab == null )
		{
			yield break;
		}
		if ((_sklInfo.uzuObject = Object.Instantiate (uzuPrefab, Vector3.zero, Quaternion.LookRotation (Vector3.forward))  as GameObject) == null )
		{
			yield break;
		}

		NGUITools.SetLayer(_sklInfo.uzuObject, this.gameObject.layer );

		_sklInfo.uzuObject.transform.parent = _sklInfo.atkBall.G_BallHeadTrn.parent;
		_sklInfo.uzuObject.transform.Identify ();

		// The attacker is hidden while the swirl plays and is shown again at the start of LastHit.
		_sklInfo.atkBall.SetCharaDispOFF ();
	}


	// スキルの後片づけ

	private void DevilKillingMethodExit(DevilKillingMethodInfo _sklInfo)
	{
		// Undoes the effect hiding done in setup, restoring the gauge and idle states the same
		// way.
		DevilKillingMethodEffectsOnOff (_sklInfo, true);

		if (ChkMyClientEnemy (_sklInfo.atkId))
		{
			G_ChrLife [_sklInfo.atkId].SetGuageDispON ();
		}

		_sklInfo.atkBall.ChgChrIdleON ();
		_sklInfo.rcvBall.ChgChrIdleON ();

		SetPhaseSts (SeqBattle.PHASE_STS.TURNEND);
	}


	// 転がす

	private IEnumerator DevilKillingMethodRolling(DevilKillingMethodInfo _sklInfo)
	{
		SetCharaPat (_sklInfo.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);

		int chkCnt = 0;
		int chkCntSe = 0;

		// The attacker orbits the receiver at its current distance, starting from the angle
		// between them.
		double targetDist = Vector2.Distance (_sklInfo.atkStatus.nowpos2, _sklInfo.rcvStatus.nowpos2);
		double firstAngle = NikuMath.GetPoint2Ang (_sklInfo.rcvStatus.nowpos2, _sklInfo.atkStatus.nowpos2);

		G_BoundEffect.SetBoundEndless (3.0f);

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade( (t) => {
			// 1800 degrees over 1.5 seconds is five full turns, recomputed from the receiver's
			// current position each frame.
			double ang = NORVIRIX.Fade.Lerp (0.0f, 1800f, t, NORVIRIX.Easing.Linear);
			Vector2 senter = NikuMath.GetAng2Vect (targetDist, firstAngle - ang);

			_sklInfo.atkStatus.setNowPos (_sklInfo.rcvStatus.nowpos + (Vector3)senter);

			// Turn hits fire when the angle first reaches 0, 360, 720, 1080 and 1440. The chkCnt
			// <= 5 cap stops a sixth at 1800, while the sound below still fires every 180 degrees.
			if ((int)(ang / 360d) >= chkCnt)
			{
				++chkCnt;
				if (chkCnt <= 5)
				{
					Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_143, 1f );

					BKUP_SP_UpdateDmage (_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 2);

					_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos2, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 0.7f, 0.7f, false);
				}
			}

			if ((int)(ang / 180d) >= chkCntSe)
			{
				++chkCntSe;
				{
					Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_143, 1f );
				}
			}
		}, 1.5f));

		// Ends the endless screen bound that was started before the rolling.
		G_BoundEffect.SetBoundFinish ();
	}


	// カットイン終了を待ってトドメ

	private IEnumerator DevilKillingMethodLastHit(DevilKillingMethodInfo _sklInfo, System.Action<int> _callback)
	{
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

		_sklInfo.atkBall.SetCharaDispON ();
		if (_sklInfo.uzuObject != null)
		{
			Destroy (_sklInfo.uzuObject);
			_sklInfo.uzuObject = null;
		}

		// The final update's return value is the total that goes to the callback. The display
		// shows only the part above firstDamage.
		int allDamage = (int)ACTUAL_SP_UpdateDmage (_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 5);
		SetHitDmagePos (_sklInfo.rcvId, _sklInfo.atkId, allDamage - _sklInfo.firstDamage, false, false, true);

		G_BoundEffect.SetBoundEx (50f, 0.5f, false);

		_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos2, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1.0f, 1.0f, false);

		Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_33, 1f );

		// 血しぶきエフェクト
		yield return StartCoroutine(DevilKillingMethodBlood(_sklInfo));

		// The camera zooms out only after the two-second blood effect has finished.
		RingCamera.ZoomOUT (0.25f);

		// The wait pose is restored only for a receiver that is still alive.
		if (isChrAlive (_sklInfo.rcvId))
		{
			SetCharaPat (_sklInfo.rcvId, NIKU_ENUMS.DISPPAT.WAIT);
		}

		_callback(allDamage);
	}


	// トドメ：血しぶきエフェクト

	private IEnumerator DevilKillingMethodBlood(DevilKillingMethodInfo _sklInfo)
	{
		// The prefab reference is cleared right after use, so a second call would instantiate from
		// null.
		var bloodEffect = Instantiate (_sklInfo.bloodPrefab, Vector3.zero, Quaternion.LookRotation (Vector3.forward)) as GameObject;
		_sklInfo.bloodPrefab = null;
		if (bloodEffect == null)
		{
			yield break;
		}

		bloodEffect.transform.parent = _sklInfo.rcvBall.transform.parent;
		bloodEffect.transform.localScale = Vector3.one;
		bloodEffect.transform.localPosition = _sklInfo.rcvStatus.nowpos;
		bloodEffect.transform.localEulerAngles = Vector3.forward * 180f;
		bloodEffect.SetActive (true);

		// The effect is scheduled for destruction after 2 seconds, and the coroutine waits the
		// same time, so the caller resumes as it disappears.
		Destroy (bloodEffect, 2f);

		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 2f);

		bloodEffect = null;
	}


	// エフェクトの ON OFF


	private void DevilKillingMethodEffectsOnOff(DevilKillingMethodInfo _sklInfo, bool _b)
	{
		// true restores and false hides the jump effects and back fire. The boss fire changes only
		// when a boss is in use and the attacker holds the boss slot, and the aura changes only in
		// PvP.
		_DispSpChrEffectJump (_b);

		if (_b)
		{
			_sklInfo.atkBall.BackFireReStart ();
		}
		else
		{
			_sklInfo.atkBall.BackFireStop ();
		}

		if (RingCashManager.ChkBossUse (-1) && RingCashManager.GetBossSlot () == _sklInfo.atkId)
		{
			_sklInfo.atkBall._DispBossFire (_b);
		}

		if (GetBattleMode () == SessionMode.PVP)
		{
			_sklInfo.atkBall.SetSpKkdAuraEffect (_b);
		}
	}

	#endregion

	#region 攻撃スキル - タワーブリッジ in nake

	public void PhaseSP_TowerBridgeNaked()
	{
		StartCoroutine(_PhaseSP_TowerBridgeNaked ()  );
	}

	/// <summary>
	/// Weak check and damage are fixed before any movement. The sequence is approach, drag, cut-in,
	/// arch, then throw with damage. Afterwards the total goes to spMobAnaStart, the attacker and
	/// receiver are restored, the camera zooms out and the turn ends.
	/// </summary>
	private IEnumerator _PhaseSP_TowerBridgeNaked()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		TowerBridgeNakedInfo param = new TowerBridgeNakedInfo();
		param.Initialize( G_SklUseID , G_SklHitID );

		bool tmpweak = ChkHitWeak(param.rcvId, param.atkId, -1, true, false, false);
		int skldamage = GetSkillDamageWeakCheck(param.rcvId, tmpweak);

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
		_DispSpChrEffectDefault(false); 							// エフェクト表示消す
		_DispSpChrEffectDefaultChrId(false,new int[]{ param.rcvId } ); 	 // それ以外のエフェクト表示消す
		param.atkBall.ChgChrIdleOFF();
		param.rcvBall.ChgChrIdleOFF();

		yield return StartCoroutine(TowerBridgeNakedNearRcvChara(param));		// 寄っていく

		yield return StartCoroutine(TowerBridgeNakedCharryRcvChara(param));	// 引きずる

		// カットイン
		yield return StartCoroutine(StartToEndCutinCo(null,null,null));

		yield return StartCoroutine(TowerBridgeNakedArchedRcvChara(param));	// ビヨーン

		int alldamage=0;
		yield return StartCoroutine(TowerBridgeNakedDamage(param,skldamage,tmpweak,(int _t)=>{alldamage=_t;}));	// ボコッ　打ち出す	-- ダメージ処理入り

		// ダメージ設定
		yield return StartCoroutine(spMobAnaStart(alldamage));

		// Only the attacker's idle is restored here. The receiver's is restored in
		// TowerBridgeNakedReversRcvChr, and only if it survived.
		param.atkBall.ChgChrIdleON();

		TowerBridgeNakedReversRcvChr(param);	// 吹っ飛んだキャラクターの画像向きを戻す

		_DispSpChrEffectDefault(true); 										// エフェクト表示戻す


		RingCamera.ZoomOUT(0.25f);

		SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
	}

	// 近づく

	private IEnumerator TowerBridgeNakedNearRcvChara(TowerBridgeNakedInfo _param)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The attacker is placed around the receiver along this angle, closing from the combined
		// size to 70 percent of it in 0.1 seconds. For example, sizes 40 and 40 start it 80 away
		// and end it 56 away.
		double tmpdir = NikuMath.GetPoint2Ang((Vector2)_param.rcvPos,(Vector2)_param.atkPos);

		Vector3 enpos = _param.rcvPos;
		Vector3 mypos = _param.atkPos;

		RingCamera.ZoomInFree(enpos.x,enpos.y,0.25f, false);

		float chrsize = _param.atkStatus.sizeH + _param.rcvStatus.sizeH;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
		{
			float dist = NORVIRIX.Fade.Lerp(chrsize,chrsize * 0.7f,t, NORVIRIX.Easing.Linear);
			_param.atkStatus.setNowPos(enpos + (Vector3)NikuMath.GetAng2Vect(dist,tmpdir));
		}, 0.1f));

		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1.0f);
	}

	// 横に引きずる

	private IEnumerator TowerBridgeNakedCharryRcvChara(TowerBridgeNakedInfo _param)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		SetCharaPat(_param.rcvId,NIKU_ENUMS.DISPPAT.DMAGE);

		if(ChkMyClientEnemy(_param.rcvId))
		{
			_param.rcvLife.SetGuageDispOFF();  // Hp-Gauge非表示
		}

		_param.rcvBall.SetShadowOFF();

		Vector3 enpos = _param.rcvPos;
		Vector3 mypos = _param.atkPos;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
		{
			// 攻撃者の方向
			_param.rcvBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0.0f,90.0f,t, NORVIRIX.Easing.Linear));
			// Over 0.15 seconds the receiver turns from 0 to 90 degrees and moves from its start
			// to a point 1.7 attacker heights above the attacker.
			_param.rcvStatus.setNowPos(NORVIRIX.Fade.Lerp(enpos,mypos + Vector3.up * (_param.atkStatus.sizeH * 1.7f),t, NORVIRIX.Easing.Linear));
		}, 0.15f,false));											// 敵の挙動

	}

	// 弓状に仰け反る

	private IEnumerator TowerBridgeNakedArchedRcvChara(TowerBridgeNakedInfo _param)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The vibration, head and body angles and position set during the arch are all reset after
		// the 0.4 second hold below.
		_param.rcvBall.SetCharaVibe (1.0f);

		Vector3 enpos = _param.rcvPos;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
		{
			_param.rcvBall.SetHeadOnlyAngle(NORVIRIX.Fade.Lerp(0.0f, 20.0f, t, NORVIRIX.Easing.Linear));
			_param.rcvBall.SetBodyOnlyAngle(NORVIRIX.Fade.Lerp(0.0f, -20.0f, t, NORVIRIX.Easing.Linear));
			// The receiver sinks by 0.3 attacker heights while bending, then snaps back to enpos
			// at the end.
			_param.rcvStatus.setNowPos(NORVIRIX.Fade.Lerp(enpos, enpos - Vector3.up * _param.atkStatus.sizeH * 0.3f, t, NORVIRIX.Easing.Linear));
		}, 0.2f));

		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.4f);

		_param.rcvBall.ClrCharaVibe ();
		_param.rcvBall.SetHeadOnlyAngle (0.0f);
		_param.rcvBall.SetBodyOnlyAngle (0.0f);
		_param.rcvStatus.setNowPos (enpos);
	}

	// ボコっと叩いて吹っ飛ばす

	private IEnumerator TowerBridgeNakedDamage(TowerBridgeNakedInfo _param, int _skldamage, bool _tmpweak , System.Action<int> _callback )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_StartSkillOnomatopoeia(_param.rcvId, 100f, 120f, false, 1f, 1f);
		_SetSkillHitEffect(_param.atkId, _param.rcvId, (Vector2)_param.rcvPos, 0.25f, false, _tmpweak, _param.rcvStatus, 1.0f, 1.0f, false);
		Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_30, 1f);

		// The receiver's shadow, hidden while it was dragged, is turned back on as it is thrown.
		G_BoundEffect.SetBoundEx (40f, 0.5f, true);
		_param.rcvBall.SetShadowON();

		Vector3 enpos = _param.rcvPos;
		Vector3 mypos = _param.atkPos;

		// An attacker left of x = 0 throws the receiver to its right, rotating toward
		// KMO_TURN_ROT. Otherwise the receiver is thrown left while spinning one full turn from 90
		// to 450. Both arcs lift it by up to 100 through LerpWave over 0.4 seconds.
		if( _param.atkPos.x < 0 ) {
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
			{
				_param.rcvBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(90.0f,KMO_TURN_ROT,t,NORVIRIX.Easing.Linear));
				_param.rcvStatus.setNowPos(NORVIRIX.Fade.Lerp(enpos,mypos + Vector3.right * _param.atkStatus.sizeH*1.7f,t,NORVIRIX.Easing.Linear));
				_param.rcvBall.SetOffsetPos(new Vector2(0, NikuMath.LerpWave(0.0f, 100f, t, NikuMath.EASINGWAVE.LinearWave)));
			}, 0.4f));
		}
		else
		{
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
			{
				_param.rcvBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(90.0f,90.0f + 360.0f,t,NORVIRIX.Easing.Linear));
				_param.rcvStatus.setNowPos(NORVIRIX.Fade.Lerp(enpos,mypos + Vector3.left * _param.atkStatus.sizeH*1.7f,t,NORVIRIX.Easing.Linear));
				_param.rcvBall.SetOffsetPos(new Vector2(0, NikuMath.LerpWave(0.0f, 100f, t, NikuMath.EASINGWAVE.LinearWave)));
			}, 0.4f));
		}
		if(ChkMyClientEnemy(_param.rcvId)) {
			_param.rcvLife.SetGuageDispON();  // Hp-Gauge
		}

		// Damage uses the shared G_SklHitID and G_SklUseID slots. The shown number is the returned
		// total minus the receiver's skill damage as read right after the update.
		int alldamage = (int)ACTUAL_SP_UpdateDmage(G_SklHitID ,G_SklUseID, _skldamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		int _bkupDamage = _param.rcvStatus.getSklDmage ();
		SetHitDmagePos (G_SklHitID, G_SklUseID, alldamage - _bkupDamage, false, false, true);


		_callback(alldamage);

	}

	/// <summary>
	/// A dead receiver is left as it landed. A living one gets a stun icon, the wait pose, its
	/// effects, zero rotation and idle back.
	/// </summary>
	private  void TowerBridgeNakedReversRcvChr(TowerBridgeNakedInfo _param)
	{
		if(  isChrAlive(_param.rcvId) )
		{
				_param.rcvBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN, 2);
				SetCharaPat(_param.rcvId,NIKU_ENUMS.DISPPAT.WAIT);
				_DispSpChrEffectDefaultChrId(true,new int[]{ _param.rcvId });	// それ以外のエフェクト表示戻す
				_param.rcvBall.SetOffsetRotZ(0);
				_param.rcvBall.ChgChrIdleON ();
		}
	}

	#endregion

	#region 攻撃スキル - 自機嵐ドライバー（死ぬまで）

	public void BranchPhaseJikiArashiDriverStart()
	{
		PhaseJikiArashiDriverStart();
	}

	public void JikiArashiDriverSkillArrow(bool _firstFlag)
	{
		_UpdateTagergetArrow(_firstFlag);
	}

	private void PhaseJikiArashiDriverStart()
	{
		// SP演出開始
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);

		// 身構え状態
		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT );

		G_ChrBall[G_SklUseID].SetOffsetRotZ(0);		// うつむき対策でローテさせているので念のため0で初期化する

		// The phase changes before the coroutine starts, as with the fire breath skill.
		SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);

		StartCoroutine (PhaseJikiArashiDriverMain());
	}

	/// <summary>
	/// The order is setup, thunder setup, jump and capture, zoom and cut-in, drop, damage,
	/// spMobAnaStart, return to position, then cleanup. The half-second wait before cleanup lines
	/// it up with the landing.
	/// </summary>
	private IEnumerator PhaseJikiArashiDriverMain()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		JikiArashiDriverInfo sklInfo
			= new JikiArashiDriverInfo(G_SklUseID, G_SklHitID);

		// The thunder prefab is fetched once and handed to the thunder setup step.
		GameObject thunderObj = _GetSpCommonEffectPrefab("MagnetPowerThunder");

		/* 事前処理 */
		PhaseJikiArashiDriverSetup(sklInfo);
		yield return StartCoroutine(PhaseJikiArashiDriverSetupThunder(sklInfo, thunderObj));

		/* ジャンプから掴みの前半 */
		yield return StartCoroutine(PhaseJikiArashiDriverAtkJump(sklInfo));
		yield return StartCoroutine(PhaseJikiArashiDriverCapture(sklInfo));

		// 敵を掴んで画面をズームイン
		RingCamera.ZoomINCHR (G_SklUseID, G_SklUseID, 0.25f);

		// The wait matches the 0.25 second zoom onto the attacker.
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.25f);

		// カットイン
		yield return StartCoroutine(StartToEndCutinCo(null, null, null));

		/* 落とす処理 */
		yield return StartCoroutine(PhaseJikiArashiDriverDown(sklInfo));

		/* ダメージ処理 */
		int allDamage = PhaseJikiArashiDriverDamage(sklInfo);

		/* 最後に敵にダメージ設定 */
		yield return StartCoroutine(spMobAnaStart(allDamage));

		/* 一定時間待って元の位置に戻ってくる処理 */
		yield return StartCoroutine(PhaseJikiArashiDriverReturn(sklInfo));

		/* 着地に上手く合わせられる魔法の時間 */
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

		/* スキルの後始末 */
		yield return StartCoroutine(PhaseJikiArashiDriverExit(sklInfo));
	}

	// スキルの事前処理をやる

	private void PhaseJikiArashiDriverSetup(JikiArashiDriverInfo _sklInfo)
	{
		// エフェクトのOFF
		_DispSpChrEffectJump (false, _sklInfo.atkId, _sklInfo.rcvId);

		// 攻撃者のゲージを隠す
		if (ChkMyClientEnemy (_sklInfo.atkId))
		{
			_sklInfo.atkLife.SetGuageDispOFF ();
		}


		// Both idle animations stop for the whole skill.
		_sklInfo.atkBall.ChgChrIdleOFF ();
		_sklInfo.rcvBall.ChgChrIdleOFF ();

		// 電撃状態に
		SetCharaStatus (G_SklUseID, 0x10000000);

		// 帯電状態に
		SetCharaStatus (G_SklUseID, 0x00020000);
		// The second status value is set on both the attacker and the receiver, while the first is
		// set on the attacker only.
		SetCharaStatus (G_SklHitID, 0x00020000);
	}

	#endregion
}
