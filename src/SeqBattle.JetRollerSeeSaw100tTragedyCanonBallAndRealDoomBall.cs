/*
 * Drives three special-skill battle sequences as Unity coroutines on the battle class. The first
 * is a see-saw routine that throws the receiving ball up and smashes it. The second is a rocket
 * barrage on an area around the main target. The third is a giant rolling ball that damages the
 * characters it touches. Each sequence keeps its per-use state in an info object (balls,
 * positions, target lists, damage totals) that its steps read and update in order. The rocket and
 * giant-ball starters set the phase status, start SP mode and run a master coroutine that yields
 * each step in turn, passes the summed total damage to spMobAnaStart, cleans up and sets TURNEND.
 */
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio;
using UnityEngine;

public partial class SeqBattle : UIBase {

	#region JetRollerSeeSaw
	/// <summary>
	/// Applies the roof-hit damage through BKUP_SP_UpdateDmage, passing _count as the hit count
	/// with the LAST hit-count type, then plays the hit sound and the screen bounce. Smash2nd calls
	/// this with 10.
	/// </summary>
	void JetRollerSeeSaw100tRoofHitDamage(JetRollerSeeSaw100tInfo _spInfo, int _count)
	{
		BKUP_SP_UpdateDmage(_spInfo.rcvId, _spInfo.atkId, _spInfo.oneHitSkillDamage, _count, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SoundManagerUI.Instance.PlaySE(SeId.SE_29);
		G_BoundEffect.SetBoundEx(70, 0.3f);
	}

	/// <summary>
	/// The receiver drops from 800 units above onto the raised left plate over 0.7 s while rotating
	/// to SD_ROT_RETURNJUMP. At _t = 0 its offset is rcvEndOffset plus (0, 800), and at _t = 1 it
	/// is rcvEndOffset, so it comes to rest at the height difference between the up and down plate
	/// positions.
	/// </summary>
	IEnumerator JetRollerSeeSaw100tReverse(JetRollerSeeSaw100tInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		float frm = 0.7f;
		Vector2 JumpOffset = Vector2.up * 800f;
		Vector2 rcvEndOffset = JetRollerSeeSaw100tInfo.PlateLeftUP - JetRollerSeeSaw100tInfo.PlateLeftDW;


		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			//ボールの見た目上のオフセット座標を変える
			_spInfo.rcvBall.SetOffsetPos(rcvEndOffset + (Vector2)NikuEase.Lerp(JumpOffset, Vector2.zero, _t, NikuEase.EASING.Linear));
			//ボールの見た目上の回転角を変える
			_spInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, SD_ROT_RETURNJUMP, _t, NikuEase.EASING.Linear));
		}, frm));

		// A 0.04 s gap separates the landing from the swing.
		yield return WaitForFixedSeconds(0.04f);
		_spInfo.seesawObject.script.SeeSawSwingReverse();
		Vector2 AtkJumpOffset = Vector2.up * 600f;

		// The receiver's offset is cleared at the same moment the plate flips, so it goes back to
		// its base position with the lowered plate.
		_spInfo.rcvBall.ClrOffsetPos();
		SoundManagerUI.Instance.PlaySE(SeId.SE_58);

		// The attacker is thrown up to a 600 offset with a QuadOut ease over 0.2 s and stays
		// there, because Smash2nd begins its fall from this same 600 offset.
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			//ボールの見た目上のオフセット座標を変える
			_spInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, AtkJumpOffset, _t, NikuEase.EASING.QuadOut));
		}, 0.2f));
	}

	/// <summary>
	/// The attacker falls from the 600 offset onto the raised right plate with an accelerating
	/// QuadIn ease, and the see-saw swings back. Then, in 0.1 s, the receiver is launched: its
	/// scale goes from 1 to 2, its offset rises to 300 and it rotates to a random negative angle.
	/// After that come the onomatopoeia, the crack effect, the vibration and the roof-hit damage.
	/// </summary>
	IEnumerator JetRollerSeeSaw100tSmash2nd(JetRollerSeeSaw100tInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		float frm = 0.4f;

		Vector2 AtkFallOffset = Vector2.up * 600f;
		Vector2 atkEndOffset = JetRollerSeeSaw100tInfo.PlateRightUP - JetRollerSeeSaw100tInfo.PlateRightDW;
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			//ボールの見た目上のオフセット座標を変える
			_spInfo.atkBall.SetOffsetPos(NikuEase.Lerp(AtkFallOffset, atkEndOffset, _t, NikuEase.EASING.QuadIn));
		}, frm));

		yield return WaitForFixedSeconds(0.04f);
		_spInfo.seesawObject.script.SeeSawSwingNormal();
		_spInfo.atkBall.ClrOffsetPos();
		_spInfo.atkBall.DispShadow(true);
		Vector2 RcvJumpOffset = Vector2.up * 300f;
		Vector3 startPos = _spInfo.rcvPos;
		Vector2 moveOffset = Vector2.left * 48f;
		// The value from NikuMath.GetRandF(60f, 40f) is negated to give the receiver's jump
		// rotation.
		double drand = NikuMath.GetRandF(60f, 40f);
		float JumpAngle = -(float)(drand);

		yield return StartCoroutine(Fade.FloatFade(delegate(float _t) {
			float newScale = NikuEase.Lerp(1f, 2f, _t, NikuEase.EASING.QuadIn);
			_spInfo.rcvBall.SetBodyScale(Vector2.one * newScale);
			_spInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, RcvJumpOffset, _t, NikuEase.EASING.Linear));
			_spInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, JumpAngle, _t, NikuEase.EASING.QuadIn));

			// 少し左にずらす
			Vector3 tmpTargetPos = startPos + NikuEase.LerpWave(Vector2.zero, moveOffset, _t, NikuEase.EASINGWAVE.QuadOutInWave);
			_spInfo.rcvStatus.setNowPos(tmpTargetPos);
			_spInfo.rcvBall.SetPos(tmpTargetPos);
		}, 0.1f));
		_StartSkillOnomatopoeia(_spInfo.rcvId, 70f, 70f);

		_spInfo.crackObject.SetActive(true);
		// The crack appears at the top of the receiver's jump (rcvPos plus the 300 jump offset)
		// and is scaled by the receiver's character scale.
		StartCoroutine(_spInfo.crackObject.script.CrackDispON((Vector2)_spInfo.rcvPos + RcvJumpOffset, _spInfo.rcvStatus.chrScale, 0.8f));
		StartCoroutine(_spInfo.rcvBall.SetCharaVibeTime(0.5f, 0.2f));

		JetRollerSeeSaw100tRoofHitDamage(_spInfo, 10);

		yield return WaitForFixedSeconds(0.5f);
	}

	/// <summary>
	/// The see-saw object is deactivated only after its 0.25 s exit animation has been awaited.
	/// </summary>
	IEnumerator JetRollerSeeSaw100tSlideOut(JetRollerSeeSaw100tInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		float frm = 0.25f;

		yield return StartCoroutine(_spInfo.seesawObject.script.SeeSawOut(frm));
		_spInfo.seesawObject.SetActive(false);
	}

	/// <summary>
	/// Undoes what Smash2nd left behind over 0.7 s: scale goes from 2 to 1 and the offset from 300
	/// to 0, while the shadow scales in at the same time. Rotation runs from the current angle to
	/// -450. For example, a start of -50 turns through 400 degrees. The final damage is applied on
	/// landing.
	/// </summary>
	IEnumerator JetRollerSeeSaw100tDropEnemy(JetRollerSeeSaw100tInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		float frm = 0.7f;
		Vector2 fallOffset = Vector2.up * 300f;
		float startAngle = _spInfo.rcvBall.GetOffsetRotZ();
		StartCoroutine(_spInfo.rcvBall.ShadowScaleIn(0.7f, 0, 0, 0, Easing.Linear));

		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			float newScale = NikuEase.Lerp(2f, 1f, _t, NikuEase.EASING.Linear);
			_spInfo.rcvBall.SetBodyScale(Vector2.one * newScale);

			//ボールの見た目上のオフセット座標を変える
			_spInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(fallOffset, Vector2.zero, _t, NikuEase.EASING.Linear));
			//ボールの見た目上の回転角を変える
			
			_spInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(startAngle, -360f - 90f, _t, NikuEase.EASING.Linear));
		}, frm));

		JetRollerSeeSaw100tLastDamage(_spInfo);
	}

	/// <summary>
	/// The damage call returns a value with hit count 5. The popup shows that value minus
	/// firstDamage, and totalDamage is overwritten with the full value. For example, with
	/// firstDamage 300 and a returned 1000, the popup shows 700 and totalDamage becomes 1000.
	/// </summary>
	void JetRollerSeeSaw100tLastDamage(JetRollerSeeSaw100tInfo _spInfo)
	{
		_SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, _spInfo.rcvPos, 0.25f, false, _spInfo.isHitWeak, _spInfo.atkStatus);
		_spInfo.atkLife.DispDamageAnime(true);
		_spInfo.rcvLife.DispDamageAnime(true);
		int lastDmage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_spInfo.rcvId, _spInfo.atkId, _spInfo.oneHitSkillDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, lastDmage - _spInfo.firstDamage, false, false, true);

		_spInfo.totalDamage = lastDmage;
		SoundManagerUI.Instance.PlaySE(SeId.SE_29);
		G_BoundEffect.SetBoundEx(70, 0.3f);
	}
	#endregion

	#region TragedyCanonBall

	public void PhaseSP_TragedyCanonBall_Start()
	{
		_PhaseSP_TragedyCanonBall_Start();
	}

	/// <summary>
	/// The skill rank is clamped to 1..4, so a rank of 0 reads as 1 and 6 reads as 4. The rank's
	/// hit radius is divided by PHANTOM_FALL_SCALE before it sizes the targeting arrow's area.
	/// </summary>
	public void TragedyCanonBallSkillArrow(bool _firstFlag)
	{
		//ランク取得
		int skillRank = Mathf.Clamp(StageDataManager.Instance.GetCharaSkillRank1(G_Ring.G_PhaseID), 1, 4);
		float hitAreaRadius = TragedyCanonBallExecutionData.GetHitAreaRadiusByRank(skillRank) / PHANTOM_FALL_SCALE;
		_UpdateSingleTargetArrowWithArea(_firstFlag, hitAreaRadius);
	}

	/// <summary>
	/// The execution data is built from the skill user and hit IDs before SP mode starts, and the
	/// coroutine receives that same object.
	/// </summary>
	void _PhaseSP_TragedyCanonBall_Start()
	{
		TragedyCanonBallExecutionData execInfo = new TragedyCanonBallExecutionData();
		execInfo.Initialize(G_SklUseID, G_SklHitID);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_TragedyCanonBall(execInfo));
	}

	/// <summary>
	/// TragedyCanonBall_Explosion reads RocketList entries 0 to 2 and the last entry, so it depends
	/// on TragedyCanonBall_LaunchRocket having already created its four rockets.
	/// </summary>
	IEnumerator _PhaseSP_TragedyCanonBall(TragedyCanonBallExecutionData execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		TragedyCanonBall_Preparation(execInfo);

		yield return StartCoroutine(StartToEndCutinCo(null, null, null));
		yield return StartCoroutine(TragedyCanonBall_LaunchRocket(execInfo));

		yield return StartCoroutine(TragedyCanonBall_Explosion(execInfo));

		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

		TragedyCanonBall_CleanUp(execInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Resets the attacker's pose and idle effects, hides its life gauge when needed, then collects
	/// the characters caught in the blast area into TargetEnemy.
	/// </summary>
	void TragedyCanonBall_Preparation(TragedyCanonBallExecutionData execInfo)
	{
		execInfo.atkBall.SetOffsetRotZ(0f);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.BackFireOFF();
		execInfo.atkBall.ChgChrIdleOFF();
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();

		_DispSpChrEffectJump(false, new int[] { execInfo.atkId });

		// 範囲攻撃の対象の敵キャラを絞り込み
		float skillRadius = TragedyCanonBallExecutionData.GetHitAreaRadiusByRank(execInfo.skillRank);
		// Scans the first 20 character slots, skipping the skill user and any character that is
		// not a valid target.
		for (int i = 0; i < 20; ++i)
		{
			if (i == G_SklUseID)
			{
				continue;
			}
			ChrStatus eInfo = G_Ring.ChrList[i];
			if (!eInfo.isTargetChr())
			{
				continue;
			}
			// 必殺技に巻き込まれる対象に「巻き込まれ中」ステータスを付与する
			float hitRadius = skillRadius + eInfo.sizeH * 0.5f;
			float distance = Vector2.Distance(execInfo.rcvStatus.nowpos2, eInfo.nowpos2);
			if (distance > hitRadius)
			{
				continue;
			}
			execInfo.TargetEnemy.Add(eInfo);
			eInfo.setStatusFlag(33554432ul);
		}

		CommonDropOtherToFilterBack(execInfo, execInfo.TargetEnemy);
	}

	/// <summary>
	/// ロケットを生成して発射。上の方に飛んでいく。
	/// </summary>
	void TragedyCanonBall_CreateAndLaunchRocket(TragedyCanonBallExecutionData execInfo,float Multiplier = 1,float recoil = 10f)
	{
		// Rockets spawn above the attacker at a height scaled by its chrScale and
		// SD_ROT_ATACKJUMP4, and fly 2000 units further up.
		Vector2 spawnPos = execInfo.atkStatus.nowpos2 + Vector2.up * (execInfo.atkStatus.chrScale * SD_ROT_ATACKJUMP4);
		Vector2 endPos = spawnPos + Vector2.up * 2000f;

		// ロケットをBattleScene直下に追加する
		SpSkillEffect<GameObject> temp = new SpSkillEffect<GameObject>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "Rocket");
		temp.localPosition = spawnPos;
		temp.localScale *= (execInfo.atkStatus.chrScale * Multiplier);
		temp.SetActive(true);
		execInfo.RocketList.Add(temp);

		StartCoroutine(Fade.FloatFade(delegate (float _t)
		{
			float T = NikuEase.Lerp(0, 1, _t, NikuEase.EASING.QuadOut);
			// Progress is eased with QuadOut and then run through a wave between -recoil and
			// +recoil. This shakes the attacker vertically for 0.3 s. The final rocket passes 40
			// instead of the default 10 for a stronger kick.
			float R = NikuEase.LerpWave(recoil * (-1), recoil, T, NikuEase.EASING.QuadOut,NikuEase.EASING.QuadOut);
			execInfo.atkBall.SetOffsetPos(Vector2.down * R);
		}, 0.3f));

		// With the two recoil values used (10 and 40), only the final rocket gets SE_28, and only
		// if PB_1ST_JUMP_HEIGHT lies in [10, 40).
		if(recoil > PB_1ST_JUMP_HEIGHT)
		{
			SoundManagerUI.Instance.PlaySE(SeId.SE_28);
		}
		else
		{
			SoundManagerUI.Instance.PlaySE(SeId.SE_25);
		}

		// The 1.75 s flight is not awaited, so it runs on while the caller moves on to its next
		// 0.4 s wait.
		StartCoroutine(Fade.FloatFade(delegate (float _t)
		{
			Vector3 newPos = NikuEase.Lerp(spawnPos, endPos, _t, NikuEase.EASING.QuadOut);
			temp.localPosition = newPos;
		}, 1.75f));

	}

	/// <summary>
	/// ロケットを発射
	/// </summary>
	IEnumerator TragedyCanonBall_LaunchRocket(TragedyCanonBallExecutionData execInfo)
	{
		// The 0.25 s wait matches the zoom duration.
		RingCamera.ZoomINCHR(execInfo.atkId, execInfo.atkId, 0.25f, MIXER_SCA_UP_MOVE);
		yield return WaitForFixedSeconds(0.25f); //ズームが終わるまで待つ

		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);

		execInfo.atkBall.SetOffsetRotZ(180f);

		yield return WaitForFixedSeconds(0.5f);

		// 3-cutsロケットを発射する。
		for (int i = 0; i < 3; ++i)
		{
			// Three default rockets go up 0.4 s apart, then a fourth at 1.8 scale with recoil 40.
			// RocketList ends with four entries, and the last is the large one.
			TragedyCanonBall_CreateAndLaunchRocket(execInfo);
			yield return WaitForFixedSeconds(0.4f);
		}

		// ロケットを発射する。
		yield return WaitForFixedSeconds(0.4f);
		TragedyCanonBall_CreateAndLaunchRocket(execInfo, 1.8f, 40);

		yield return WaitForFixedSeconds(0.4f);
		// The camera moves onto the receiver before the explosion step begins.
		RingCamera.ZoomInFree(execInfo.rcvStatus.nowpos2.x, execInfo.rcvStatus.nowpos2.y, 0.25f, true);

		yield return WaitForFixedSeconds(0.5f);
		// Undoes the 180-degree flip applied while firing.
		execInfo.atkBall.SetOffsetRotZ(0f);

		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

		execInfo.atkBall.ChgChrIdleON();
	}

	/// <summary>
	/// 敵キャラの一定範囲で爆発を起こす
	/// </summary>
	IEnumerator TragedyCanonBall_Explosion(TragedyCanonBallExecutionData execInfo)
	{
		yield return WaitForFixedSeconds(0.5f);

		for (int i = 0; i < 3; ++i)
		{
			// Each impact point is offset from the receiver by a random amount within
			// ±KIZUNA_DROPITEM_ROTVAL on each axis, truncated to a whole number.
			float randOffsetX = (int)NikuMath.GetRand(KIZUNA_DROPITEM_ROTVAL, -KIZUNA_DROPITEM_ROTVAL, true);
			float randOffsetY = (int)NikuMath.GetRand(KIZUNA_DROPITEM_ROTVAL, -KIZUNA_DROPITEM_ROTVAL, true);
			Vector2 edPos = execInfo.rcvStatus.nowpos2 +Vector2.left * randOffsetX +Vector2.up * randOffsetY;
			Vector2 stPos = edPos + Vector2.up * 1500f;
			// Rockets 0 to 2 fall from 1500 above their points. Each fall is started without
			// waiting, so the three overlap at 0.4 s intervals.
			StartCoroutine(TragedyCanonBall_RocketExplode(execInfo, stPos, edPos, execInfo.RocketList[i], 1f, false, 0.4f));
			yield return WaitForFixedSeconds(0.4f);
		}

		//４発目ボス直撃
		yield return WaitForFixedSeconds(KUMO_SPD_WAIT);
		Vector2 ed = execInfo.rcvStatus.nowpos2;
		Vector2 st = ed + Vector2.up * 2000f;
		// The last rocket falls from 2000 above straight onto the receiver. bFinal switches it to
		// the final explosion and the blow-away damage.
		StartCoroutine(TragedyCanonBall_RocketExplode(execInfo, st, ed, execInfo.RocketList[execInfo.RocketList.Count -1], 4f,true, KUMO_SPD_WAIT));

		// 吹き飛ばしが終わるまで待つ
		yield return WaitForFixedSeconds(2.0f);
	}

	/// <summary>
	/// Points the rocket downward, drops it with an accelerating ease and then only hides it, since
	/// it is destroyed later in cleanup. An ordinary rocket damages and knocks back the main
	/// receiver. The final one instead blows away every collected target. Every explosion effect is
	/// stored for cleanup.
	/// </summary>
	IEnumerator TragedyCanonBall_RocketExplode(TragedyCanonBallExecutionData execInfo, Vector2 startPos,Vector2 targetPos,SpSkillEffect<GameObject> temp,float multiPlier = 1,bool bFinal = false, float dropSpeed = KUMO_SPD_WAIT)
	{
		temp.localEulerAngles = new Vector3(0, 0, 180);
		SoundManagerUI.Instance.PlaySE(SeId.SE_152);
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			Vector3 newPos = NikuEase.Lerp(startPos, targetPos, _t, NikuEase.EASING.QuadIn);
			temp.localPosition = newPos;
		}, dropSpeed));
		temp.SetActive(false);
        string explosionString;
		if (!bFinal)
		{
            explosionString = "Explosion";
			_SetSkillHitEffect(G_SklUseID, execInfo.rcvId, execInfo.rcvStatus.nowpos, 0.25f, false, false, execInfo.atkStatus);
			execInfo.rcvStatus.chrBall.SetKnockBack();
			int skillDamage = (int)GetSkillDmage(execInfo.rcvStatus.chrid);
			// Hit count 3 is used for each ordinary hit. totalDamage is not changed here; only
			// TragedyCanonBall_flying adds to it.
			int hitDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvStatus.chrid, G_SklUseID, skillDamage, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			G_BoundEffect.SetBoundEx(100, KUMO_SPD_WAIT, false);
        } else
		{
            explosionString = "FinalExplosion";
        }
		SpSkillEffect<TragedyCanonBall_SpaceExplosion> exp = new SpSkillEffect<TragedyCanonBall_SpaceExplosion>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, explosionString);
        exp.localPosition = targetPos;
		// The explosion size grows with skill rank: rank 1 gives 1.0 and rank 4 gives 1.75.
		exp.localScale *= (0.75f + 0.25f * execInfo.skillRank);
        exp.SetActive(true);
        if (!bFinal)
        {
            exp.script.BombAnimationPlay();
			SoundManagerUI.Instance.PlaySE(SeId.SE_28);
		}
        else
		{
            exp.script.BombAnimationPlay(true);
			SoundManagerUI.Instance.PlaySE(SeId.SE_28);
			G_BoundEffect.SetBoundEx(200, 0.5f, true);
            TragedyCanonBall_DoDamage(execInfo);
        }
        execInfo.ExplosionEffectList.Add(exp);
    }

	/// <summary>
	/// 飛んでくる敵キャラダメージ算出
	/// </summary>
	IEnumerator TragedyCanonBall_flying(TragedyCanonBallExecutionData execInfo, ChrStatus target, int dir)
	{
		Vector2 startPos = target.nowpos2;
		Vector2 endPos = startPos + Vector2.right * dir * 150;
		endPos = new Vector2(Mathf.Clamp(endPos.x, -300f, 300f), endPos.y);
		target.chrBall.SetCommonJumpTurnTo(endPos, 200, 3, -90 * dir,2);
		yield return StartCoroutine(target.chrBall.WaitForConfReady());
		SetCharaPat(target.chrid, NIKU_ENUMS.DISPPAT.DMAGE);
		_SetSkillHitEffect(G_SklUseID, target.chrid, target.nowpos, 0.25f, false, false, execInfo.atkStatus);
		SoundManagerUI.Instance.PlaySE(SeId.SE_22);
		int skillDamage = (int)GetSkillDmage(target.chrid);
		int hitDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(target.chrid, G_SklUseID, skillDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(target.chrid, G_SklUseID, hitDamage, false, false, true);

		execInfo.totalDamage += hitDamage;
	}

	void TragedyCanonBall_DoDamage(TragedyCanonBallExecutionData execInfo)
	{
		// 対象の敵を全て吹き飛ばす
		foreach (ChrStatus eInfo in execInfo.TargetEnemy)
		{
			// Targets to the left of the receiver fly left. Those at the same x or further right,
			// including the receiver itself, fly right.
			int dir = (execInfo.rcvStatus.nowpos2.x > eInfo.nowpos2.x) ? -1 : 1;
			StartCoroutine(TragedyCanonBall_flying(execInfo, eInfo, dir));
		}
	}

	/// <summary>
	/// 後処理
	/// </summary>
	void TragedyCanonBall_CleanUp(TragedyCanonBallExecutionData execInfo)
	{
		// Zooms out and resets the attacker. It destroys every rocket and explosion effect and
		// returns each collected target to its wait pose with zero rotation.
		RingCamera.ZoomOUT(0.25f);
		execInfo.atkBall.SetOffsetPos(Vector3.zero);
		execInfo.atkBall.SetOffsetRotZ(0f);
		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

		_DispSpChrEffectJump(true, new int[] { execInfo.atkId });

		//ロケット・爆発のエフェクトを破棄
		foreach(SpSkillEffect<GameObject> eft in execInfo.RocketList)
        {
			eft.Destroy();
        }

		foreach (SpSkillEffect<TragedyCanonBall_SpaceExplosion> eft in execInfo.ExplosionEffectList)
		{
			eft.Destroy();
		}

		foreach (ChrStatus eInfo in execInfo.TargetEnemy) 
		{
			eInfo.chrBall.SetOffsetRotZ(0f);
			SetCharaPat(eInfo.chrid, NIKU_ENUMS.DISPPAT.WAIT);
		}
	}

	#endregion

	#region RealDoomBall

	/// <summary>
	/// The extra true argument to StartSP is used only by this skill among those shown.
	/// </summary>
	public void PhaseSP_RealDoomBall_Start()
	{
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		RealDoomBallInfo info = new RealDoomBallInfo(G_SklUseID);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);
		StartCoroutine(_PhaseSP_RealDoomBall(info));
	}

	IEnumerator _PhaseSP_RealDoomBall(RealDoomBallInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 事前準備
		RealDoomBallSetUp(_sklInfo);

		// 変形演出
		yield return StartCoroutine(RealDoomBallTransformMotion(_sklInfo));

		// SPスキル開始演出
		yield return StartCoroutine(StartToEndCutinCo(null, null, null));

		// ボールが横に動いて敵を衝突判定しながら、どんどん敵がどっか飛んでいく
		yield return StartCoroutine(RealDoomBallFlyingMove(_sklInfo));

		// たっくんもとに戻る
		yield return StartCoroutine(RealDoomBallAtkReturnMove(_sklInfo));

		// スキル終わり
		yield return StartCoroutine(spMobAnaStart(_sklInfo.totalDamage));

		// 終処理
		RealDoomBallExit(_sklInfo);
	}

	/// <summary>
	/// The doom-ball effect is created under the ball's head transform but stays inactive until the
	/// transform motion. The attacker's idling and back fire are switched off until
	/// RealDoomBallExit turns them back on.
	/// </summary>
	void RealDoomBallSetUp(RealDoomBallInfo _sklInfo)
	{
		_sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		_sklInfo.atkBall.ClearOffsetRotZ();
		_DispSpChrEffectJump(false, new int[] { _sklInfo.atkId });
		RealDoomBallAllEffectsOnOff(false, _sklInfo.atkBall);
		_sklInfo.DoomBallEffect = new SpSkillEffect<GameObject>(_sklInfo.atkBall.G_BallHeadTrn.gameObject, SpSkillEffectPrefabType.Main);
	}

	/// <summary>
	/// HitCharaIDDict holds every ID hit by RealDoomBallHitCheck. Only the keys are read here, to
	/// return living hit characters to their wait pose.
	/// </summary>
	void RealDoomBallExit(RealDoomBallInfo _sklInfo)
	{
		_sklInfo.DoomBallEffect.SafeDestroy();
		_DispSpChrEffectJump(true, new int[] { _sklInfo.atkId });
		RealDoomBallAllEffectsOnOff(true, _sklInfo.atkBall);
		foreach (int atkID in _sklInfo.HitCharaIDDict.Keys)
		{
			// 死んでたらしない
			if (isChrAlive(atkID))
			{
				G_Ring.ChrList[atkID].SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			}
		}
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	void RealDoomBallAllEffectsOnOff(bool _b, ChrBall _chrBall)
	{
		_chrBall.ControlCharacterIdling(_b);
		_chrBall.DispBackFire(_b);
	}

	IEnumerator RealDoomBallTransformMotion(RealDoomBallInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//　震動して見えるやつ
		Coroutine vibeCo = StartCoroutine(_sklInfo.atkBall.SetCharaVibeTime(1.2f, 0.3f));
		// ちょっと溜める
		yield return WaitForFixedSeconds(0.15f);

		// 巨大ボール発生
		_sklInfo.DoomBallEffect.SetActive(true);
		// たつくんを見えなくする
		_sklInfo.atkBall.SetCharaDispOFF();
		yield return vibeCo;

		// ボール横移動の目標角度
		float startAngle = _sklInfo.atkBall.GetOffsetRotZ();
		// 回転させすぎて逆に近づいちゃうことがあるので、近い方にだけ回転しないために足す
		float endAngle = Vector3Extensions.GetAngle(NIKU.RING_CENTER_POS3 - _sklInfo.atkPos) + (_sklInfo.firstAtkPosRingLeftFlg ? 180 : 0);

		// ボールを上げて
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			float angle = NikuEase.Lerp(startAngle, endAngle, _t, NikuEase.EASING.Linear);
			float up = NikuEase.Lerp(0f, 50f, _t, NikuEase.EASING.Linear);
			_sklInfo.atkBall.SetOffsetRotZ(angle);
			// Over 1 s the ball rises 50 units above atkInitialPos while turning to endAngle.
			_sklInfo.atkStatus.setNowPos(_sklInfo.atkInitialPos + Vector3.up * up);
		}, 1.0f));
		yield return WaitForFixedSeconds(0.2f);
	}

	IEnumerator RealDoomBallFlyingMove(RealDoomBallInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_StartSkillOnomatopoeia(_sklInfo.atkId, 70f, 70f);
		yield return StartCoroutine(_SSE_RealDoomBall(_sklInfo));
	}

	/// <summary>
	/// Scans 20 slots, skipping non-targets and IDs already in HitCharaIDDict. A hit is registered
	/// when the distance between centres is at most sizeH + atkSize; for example, sizes 40 and 60
	/// hit within 100. HitManager.chkHit adds a second guard against repeat collisions.
	/// </summary>
	void RealDoomBallHitCheck(RealDoomBallInfo _sklInfo)
	{
		// 敵との距離を見る（ヒットチェック）
		for (int i = 0; i < 20; i++)
		{
			ChrStatus tarChr = G_Ring.ChrList[i];
			if (!tarChr.isTargetChr())
			{
				continue;
			}
			// もうすでに攻撃受けてるならスルー
			if (_sklInfo.HitCharaIDDict.ContainsKey(i))
			{
				continue;
			}
			// 自分とのあたり判定を取る
			// - 自分の半径+相手の半径=自分の体。に当たってそう。
			double distance = Vector2.Distance(tarChr.nowpos, _sklInfo.atkPos);
			if (distance <= tarChr.sizeH + _sklInfo.atkSize)
			{
				// 当たってたら

				// 衝突済かチェックする
				// ループ中に同じ対象が当たっても
				// 例え「時間差をつけて」ヒットする攻撃だとしても
				// 衝突済だったら当たり判定を消す
				if (HitManager.chkHit(_sklInfo.atkId, i))
				{
					continue;
				}
				// 天敵判定
				bool isHitWeak = ChkHitWeak(i, _sklInfo.atkId, (int)_sklInfo.atkSize, true);
				// ヒットダメージ計算 // 天敵判定含む
				int Damage = GetSkillDamageWeakCheck(i, isHitWeak);
				G_BoundEffect.SetBoundEx(25, 0.5f, false);
				Damage = (int)BKUP_SP_UpdateDmage(i, _sklInfo.atkId, Damage, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
				SetCharaPat(i, NIKU_ENUMS.DISPPAT.DMAGE);
				// The hit effect appears at the midpoint between the two centres.
				Vector3 hitpos = (tarChr.nowpos + _sklInfo.atkPos) / 2;
				_SetSkillHitEffect(_sklInfo.atkId, i, hitpos, 0.25f, false, isHitWeak, _sklInfo.atkStatus);
				SetHitDmagePos(i, _sklInfo.atkId, Damage, true, false, true);
				_sklInfo.totalDamage += Damage;

				SoundManagerUI.Instance.PlaySE(SeId.SE_34);
				// The entry makes later checks skip this character and lets RealDoomBallExit reset
				// its pose.
				_sklInfo.HitCharaIDDict[i] = false;
			}
		}
	}

	/// <summary>
	/// The caught character is snapped onto the ball's position, then pushed back inside the ring
	/// bounds.
	/// </summary>
	void RealDoomBallIvolvedInEnemyMove(RealDoomBallInfo _sklInfo, int _moveChrID)
	{
		// ボールに巻き込まれてあっち飛んでく処理
		ChrStatus tarChr = G_Ring.ChrList[_moveChrID];
		// ボールの位置に合わせる
		tarChr.setNowPos(_sklInfo.atkPos);
		// 衝突判定
		RealDoomBallWallCheck(_moveChrID);
	}

	/// <summary>
	/// The bounds are x from -300 to 300 and y from -260 to 440. A character whose edge touches or
	/// crosses a bound is placed sizeH + 2 inside it. For example, sizeH 40 at x = 280 gives 320 ≥
	/// 300, so x becomes 258. The position is written only when clamped, and the method returns
	/// true if either axis was clamped.
	/// </summary>
	bool RealDoomBallWallCheck(int chrID)
	{
		ChrStatus tarChr = G_Ring.ChrList[chrID];
		Vector3 targetPos = tarChr.nowpos;
		bool isHitX = false;
		if (targetPos.x - tarChr.sizeH <= -300f)
		{
			targetPos.x = -300f + tarChr.sizeH + 2;
			isHitX = true;
		}
		if (targetPos.x + tarChr.sizeH >= 300f)
		{
			targetPos.x = 300f - tarChr.sizeH - 2;
			isHitX = true;
		}

		bool isHitY = false;
		if (targetPos.y - tarChr.sizeH <= -260f)
		{
			targetPos.y = -260f + tarChr.sizeH + 2;
			isHitY = true;
		}
		if (targetPos.y + tarChr.sizeH >= 440f)
		{
			targetPos.y = 440f - tarChr.sizeH - 2;
			isHitY = true;
		}
		if (isHitX || isHitY)
		{
			tarChr.setNowPos(targetPos);
		}
		return (!(!isHitX && !isHitY));
	}

	#endregion
}
