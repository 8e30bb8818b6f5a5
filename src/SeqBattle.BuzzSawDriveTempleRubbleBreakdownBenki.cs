/*
 * Runs several special-skill sequences on the battle ring as coroutines that move characters frame
 * by frame, play hits and hand back to the turn flow. The buzz-saw attack drives the attacker
 * along a straight run, a vertical loop and a drop. It feeds the bike tires the distance travelled
 * so far and starts a parallel shake for each hit; a separate cleanup then destroys the spawned
 * ring and bike objects and restores poses and gauges. The rubble skill spawns three pooled
 * bullets, swings them out and back on a fixed-step timer while checking hits against every
 * character slot, and passes the summed damage to the mob animation. The swallowing skill spirals
 * the target into the user, drops it from above and applies damage after it lands; it and the
 * rubble coroutine finish by setting the phase status to TURNEND.
 */
using Beltelio;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static NIKU_ENUMS;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Each tire call gets an absolute value, either a rev-up angle or a path length. totalDistance
	/// carries the length of finished segments, so later segments add their own length on top
	/// instead of restarting the spin. Hits come at the loop entry, at each loop threshold, after
	/// the drop and after the second rev-up.
	/// </summary>
	IEnumerator _BuzzSawDrive_Attack(global::SeqBattle.BuzzSawDriveInfo execInfo)
	{
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_156);
		// The spin-up runs from 0 to 3200 over 0.8 seconds while the attacker stays in place. It
		// does not use totalDistance.
		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			float rot = Fade.Lerp(0f, 3200f, _t, Easing.CircuIn);
			execInfo.BuzzSawBike.SetTireRotation(rot);
		}, 0.8f));

		float totalDistance = 0f;
		var atkStartPos = execInfo.atkStatus.nowpos;

		// The loop entrance is a fixed point 175 units above the origin, wherever the attacker
		// starts.
		var loopStartPos = Vector3.zero + Vector3.up * 175;
		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			var pos = Fade.Lerp(atkStartPos, loopStartPos, _t, Easing.Linear);
			execInfo.atkStatus.setNowPos(pos);
			// This is the distance from the start point, not a per-frame step. At t=1 it equals
			// the whole straight run, which becomes the base for the loop.
			totalDistance = Vector3.Distance(atkStartPos, pos);
			execInfo.BuzzSawBike.SetTireRotation(totalDistance);
		}, 0.2f));

		var loopDistance = 0f;
		// Loopã¸ã®å¥ã
		float ringRadius = 240;
		// The center sits one radius above the entrance, so the entrance is the bottom of the
		// circle.
		var ringCenterPoint = loopStartPos + Vector3.up * ringRadius;
		// The first hit lands on loop entry. The shake coroutine is started without waiting, so it
		// runs alongside the movement.
		G_BoundEffect.SetBoundEx(50, DEVIL_WAIT_TIME, true, 1);
		StartCoroutine(_BuzzSawDrive_DamageAnimation(execInfo));

		_SetSkillHitEffect(
			execInfo.atkId,
			execInfo.rcvId,
			execInfo.rcvStatus.nowpos2,
			0.25f,
			false,
			execInfo.isWeakPoint,
			execInfo.rcvStatus);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
		// Damage is recomputed for every hit and narrowed to int only for the popup.
		long targetDamage = BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 3);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)targetDamage, false, false, true);
		// Starts at 1 because the entry hit above already fired.
		int hitIndex = 1;
		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			// -1890 degrees is 5.25 turns. The attacker ends a quarter turn off the bottom, at the
			// height of the ring center, which is where the climb starts.
			float rotAngle = Fade.Lerp(0, -1890f, _t, Easing.Linear);
			execInfo.atkBall.SetOffsetRotZ(rotAngle, true);
			// At rotAngle 0 this gives center minus one radius straight up, which is loopStartPos.
			// Other angles rotate that offset around the center.
			Vector3 circlePos = ringCenterPoint + Vector3.up.GetZRotated(rotAngle) * -ringRadius;
			execInfo.atkStatus.setNowPos(circlePos);
			// This is reassigned each step rather than accumulated, so after the fade it holds the
			// value at the final angle. That value is added to totalDistance once the loop ends.
			loopDistance = (rotAngle / KUMO_ROT_DOWNPC) * Mathf.PI * ringRadius;
			execInfo.BuzzSawBike.SetTireRotation(totalDistance + loopDistance);

			// Only one hit can fire per frame, because this is an if and not a loop. Incrementing
			// hitIndex moves the threshold on, so each threshold fires once.
			if (rotAngle < (hitIndex * KUMO_ROT_DOWNPC))
			{
				G_BoundEffect.SetBoundEx(50, DEVIL_WAIT_TIME, true, 1);
				StartCoroutine(_BuzzSawDrive_DamageAnimation(execInfo));

				_SetSkillHitEffect(
					execInfo.atkId,
					execInfo.rcvId,
					execInfo.rcvStatus.nowpos2,
					0.25f,
					false,
					execInfo.isWeakPoint,
					execInfo.rcvStatus);
				Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
				long damage = BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 3);
				SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)damage, false, false, true);
				hitIndex++;
			}
		}, 2.5f));
		totalDistance += loopDistance;

		// The climb starts from wherever the loop left the attacker and rises 800 units.
		Vector3 suspendedPos = execInfo.atkStatus.nowpos;
		Vector3 peak = suspendedPos + Vector3.up * 800;
		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			Vector3 pos = Fade.Lerp(suspendedPos, peak, _t, Easing.QuadOut);
			execInfo.atkStatus.setNowPos(pos);
			float dist = Vector3.Distance(suspendedPos, peak);
			execInfo.BuzzSawBike.SetTireRotation(totalDistance + dist);
		}, 0.5f));

		// åªã§ãªã³ã°
		yield return execInfo.ElectricRing.HideRing();

		// åãå½ãããè§åº¦ãæå¤ã«æ»ã
		execInfo.atkBall.SetOffsetRotZ(0f, true);

		// åä¸ã¸ã®èª­ã¿è¾¼ã¿
		peak = loopStartPos + Vector3.up * 1000;
		// The drop starts from a fresh peak 1000 units above the entrance, not from the climb's
		// end point, and eases down onto the entrance.
		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			Vector3 pos = Fade.Lerp(peak, loopStartPos, _t, Easing.QuadIn);
			execInfo.atkStatus.setNowPos(pos);
			float dist = Vector3.Distance(pos, peak);
			execInfo.BuzzSawBike.SetTireRotation(totalDistance + dist);
		}, 0.7f));

		_StartSkillOnomatopoeia(G_SklHitID, Vector3.down * 100, true);
		// The landing hit uses a stronger, repeated bound and passes 5 instead of 3 to the damage
		// update.
		G_BoundEffect.SetBoundEx(150, 0.125f, true, 5); // æçµæå»ã¯ãªãã·ã§ã³ãªã®ãã£ã«ãã¨åæ°
		StartCoroutine(_BuzzSawDrive_DamageAnimation(execInfo));

		_SetSkillHitEffect(
			execInfo.atkId,
			execInfo.rcvId,
			execInfo.rcvStatus.nowpos2,
			0.25f,
			false,
			execInfo.isWeakPoint,
			execInfo.rcvStatus);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
		targetDamage = BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 5);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)targetDamage, false, false, true);

		// The second rev-up again sets an absolute angle from 0 to 1600 and ignores totalDistance.
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_156);
		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			float rot = Fade.Lerp(0f, 1600f, _t, Easing.CircuIn);
			execInfo.BuzzSawBike.SetTireRotation(rot);
		}, 0.4f));

		G_BoundEffect.SetBoundEx(50, DEVIL_WAIT_TIME, true, 1);
		StartCoroutine(_BuzzSawDrive_DamageAnimation(execInfo));

		_SetSkillHitEffect(
			execInfo.atkId,
			execInfo.rcvId,
			execInfo.rcvStatus.nowpos2,
			0.25f,
			false,
			execInfo.isWeakPoint,
			execInfo.rcvStatus);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
		targetDamage = BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 3);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)targetDamage, false, false, true);

		// æçµéå§ä½ç½®
		Vector3 atkEndPos = loopStartPos + Vector3.right * -500f;
		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			//ç§»åä¸­ã«æªãåãã«ãã
			float rotAngle = Fade.Lerp(0, -75f, _t, Easing.CubicOut);
			execInfo.atkBall.SetOffsetRotZ(rotAngle, false);

			Vector3 pos = Fade.Lerp(loopStartPos, atkEndPos, _t, Easing.CircuIn);
			execInfo.atkStatus.setNowPos(pos);
			float dist = Vector3.Distance(pos, loopStartPos);
			execInfo.BuzzSawBike.SetTireRotation(dist + totalDistance);
		}, 0.5f));
		// The bike is only hidden here; cleanup destroys it. The body is shown so the attacker
		// stays visible without it.
		execInfo.BikeObject.SetActive(false);
		execInfo.atkBall.SetBodyDispON();

		yield return this.WaitForFixedSeconds(1.5f);

		// Jumps back to 200 units left of the entrance, then waits until the ball reports ready
		// before the coroutine ends.
		execInfo.atkBall.SetCommonJumpTurnTo(
			(Vector2)loopStartPos + Vector2.right * -200,
			ARROW_LX3, 2f, SD_ROT_RETURNJUMP, 2);
		yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
	}

	/// <summary>
	/// Shakes the target along x: 0 to +15, to -15, to +15 and back to 0, over 0.24 seconds. The
	/// elastic curves reshape _t before the Linear lerp. Overlapping runs from rapid hits all write
	/// the same offset.
	/// </summary>
	IEnumerator _BuzzSawDrive_DamageAnimation(global::SeqBattle.BuzzSawDriveInfo execInfo)
	{
		ChrBall rcvBall = execInfo.rcvBall;
		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			var pos = Fade.Lerp(Vector3.zero, Vector3.right * 15, _3DCrush_EaseOutElastic(_t), Easing.Linear);
			rcvBall.SetOffsetPos(pos);
		}, 0.04f));

		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			var pos = Fade.Lerp(Vector3.right * 15, Vector3.right * -15, _3DCrush_EaseInOutElastic(_t), Easing.Linear);
			rcvBall.SetOffsetPos(pos);
		}, 0.08f));

		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			var pos = Fade.Lerp(Vector3.right * -15, Vector3.right * 15, _3DCrush_EaseInOutElastic(_t), Easing.Linear);
			rcvBall.SetOffsetPos(pos);
		}, 0.08f));

		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			var pos = Fade.Lerp(Vector3.right * 15, Vector3.zero, _3DCrush_EaseOutElastic(_t), Easing.Linear);
			rcvBall.SetOffsetPos(pos);
		}, 0.04f));
	}

	/// <summary>
	/// The ring and bike references are cleared before their objects are destroyed. The target is
	/// reset and its effects jumped only while isEnemyAlive holds, and each gauge comes back only
	/// for a character that is isMyClientEnemy.
	/// </summary>
	void _BuzzSawDrive_Cleanup(global::SeqBattle.BuzzSawDriveInfo execInfo)
	{
		// ã«ã¡ã©æ»ã
		RingCamera.ZoomOUT(0.25f);

		// ãªã¼ããªãã¿ã¼ã³é ã«ä¸¦ãç´ã
		SortFlag = true;

		// èªç´èº«
		execInfo.ElectricRing = null;
		NGUITools.Destroy(execInfo.RingObject);
		execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
		execInfo.atkBall.ChgChrIdleON();
		execInfo.atkBall.SetOffsetRotZ(0f, false);
		execInfo.atkBall.SetBodyDispON();

		// åãåãæ»ã
		execInfo.BuzzSawBike = null;
		NGUITools.Destroy(execInfo.BikeObject);

		// ä½ã¬ã¤ã¤ã¼ãã¹ã­ã«æ­»äº¡ã¢ã¼ã·ã§ã³
		_DispSpChrEffectJump(true, new[] { G_SklUseID });
		if (execInfo.atkStatus.isMyClientEnemy)
		{
			execInfo.atkLife.SetGuageDispON();
		}

		if (execInfo.rcvStatus.isEnemyAlive)
		{
			execInfo.rcvBall.SetOffsetRotZ(0f, false);
			execInfo.rcvStatus.SetCharaPat(DISPPAT.WAIT);
			execInfo.rcvBall.ChgChrIdleON();
			_DispSpChrEffectJump(true, new[] { G_SklHitID });
			if (execInfo.rcvStatus.isMyClientEnemy)
			{
				execInfo.rcvLife.SetGuageDispON();
			}
		}
	}

	/// <summary>
	/// This is a public entry that forwards to the private phase setup.
	/// </summary>
	public void PhaseTempleRubbleBreakdown()
	{
		_PhaseTempleRubbleBreakdown();
	}

	public void TempleRubbleBreakdownSkillArrow(bool _firstFlag)
	{
		_UpdateTagergetArrow(_firstFlag);
	}

	/// <summary>
	/// The info is built from the current G_SklUseID. The phase is set to SKLEXECWAIT before the
	/// coroutine starts, and the coroutine's first step waits one fixed update.
	/// </summary>
	private void _PhaseTempleRubbleBreakdown()
	{
		TempleRubbleBreakdownInfo execInfo = new TempleRubbleBreakdownInfo();
		execInfo.Initialize(G_SklUseID);

		StartSP(SP_STARTMODE.MODE1VSALL);
		execInfo.atkBall.SetOffsetRotZ(0f, false);
		execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSPTempleRubbleBreakdown(execInfo));
	}

	private IEnumerator _PhaseSPTempleRubbleBreakdown(TempleRubbleBreakdownInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 mypos = execInfo.atkStatus.nowpos;
		execInfo.atkBall.ChgChrIdleOFF();
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		_DispSpChrEffectDefault(false);

		// This flag is set for the whole skill and cleared only after the mob animation.
		execInfo.atkStatus.setStatusFlag(128 * 1024 * 1024);
		yield return StartCoroutine(TempleRubbleBreakdownShowGareki(execInfo));
		yield return StartCoroutine(StartToEndCutinCo());

		_StartSkillOnomatopoeia(G_SklUseID, 100f, 120f);
		// Every bullet object must carry a ShindenGarekiEffect in its children for this call.
		execInfo.bulletIdList.ForEach(aBulletId => BulletManager.GetBulletObj(aBulletId).GetComponentInChildren<ShindenGarekiEffect>().BoostGareki());
		G_BoundEffect.SetBoundEndless(5);
		float _animframe = 0;  // ã¢ãã¡ã¼ã·ã§ã³å³æ¼ç¯ç®¡çç¨
		bool ropeBoundFlag = false;

		// Each fixed step moves and hit-checks all three bullets. Every 0.1 seconds the direction
		// flips. Outward to back sets ropeBoundFlag; back to outward spends one bound and picks
		// new angles. With boundCount 3 and a 0.02 step, the flag flips every 5 steps and the loop
		// runs about 30 steps.
		int remainBoundCount = execInfo.boundCount;
		while (remainBoundCount > 0)
		{
			for (int i = 0; i < 3; i++)
			{
				// The count of 3 here must match BULLET_NUM in TempleRubbleBreakdownShowGareki,
				// since rotAngles and bulletIdList are indexed directly.
				GarekiBulletMove(execInfo.bulletIdList[i], execInfo.rotAngles[i], ropeBoundFlag);
				GarekiBulletHitCheck(execInfo, execInfo.bulletIdList[i]);
			}

			_animframe += Time.fixedDeltaTime;
			if (_animframe >= 0.1f)
			{
				if (!ropeBoundFlag)
				{
					ropeBoundFlag = true;
					Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25, 1.0f);
				}
				else
				{
					remainBoundCount--;
					ropeBoundFlag = false;
					for (int i = 0; i < 3; i++)
					{
						// remainBoundCount % 2 alternates between the first two rows of
						// FirstRotDataList on successive bounds. Each bullet also gets its own
						// random base angle, and the sum is wrapped into 0 to 360.
						execInfo.fiastAngle = global::SeqBattle.TempleRubbleBreakdownInfo.FirstRotDataList[
							remainBoundCount % 2][i];
						float rotAngle = GetGarekiBulletAngle() + execInfo.fiastAngle;
						execInfo.rotAngles[i] = FWMath.RoundAngle0To360(rotAngle);
					}
				}
				_animframe = 0;
			}

			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		G_BoundEffect.SetBoundFinish();
		for (int i = 0; i < 3; i++)
		{
			BulletManager.StopBullet(execInfo.bulletIdList[i]);
		}

		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
		execInfo.atkBall.SetBodyDispON();

		// All characters' move speed is set to zero before the mob animation consumes totalDamage.
		G_Ring.ChrList.ForEach(aChrStatus => aChrStatus.setMoveSpd(0));
		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

		execInfo.atkStatus.clrStatusFlag(128 * 1024 * 1024);
		_DispSpChrEffectDefault(true);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Three bullets are created, then the pool is polled each fixed step until three free IDs are
	/// collected. If none free up, this keeps waiting.
	/// </summary>
	private IEnumerator TempleRubbleBreakdownShowGareki(TempleRubbleBreakdownInfo execInfo)
	{
		execInfo.atkBall.SetCharaVibe(1.2f);
		yield return this.WaitForFixedSeconds(0.5f);
		execInfo.atkBall.ClrCharaVibe();
		execInfo.atkBall.SetCharaDispHeadOnly();

		const int BULLET_NUM = 3;
		for (int i = 0; i < BULLET_NUM; i++)
		{
			BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
		}
		GameObject effectPrefab = GetSkillEffect();

		while (execInfo.bulletIdList.Count < BULLET_NUM)
		{
			int id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_SklUseID);
			if (id != -1)
				execInfo.bulletIdList.Add(id);

			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		execInfo.bulletIdList.ForEach(aBulletId => BulletManager.SetComboGameObject(aBulletId, effectPrefab));

		for (int i = 0; i < BULLET_NUM; i++)
		{
			int bulletId = execInfo.bulletIdList[i];
			GameObject _checkBulletObj = BulletManager.GetBulletObj(bulletId);

			// All bullets start at the attacker, take its scale and stay stopped until activated
			// below.
			BulletManager.SetBulletPos(bulletId, execInfo.atkStatus.nowpos2);
			BulletManager.SetBulletScale(bulletId, execInfo.atkBall.G_TransChara.localScale);
			BulletManager.StopBullet(bulletId);
		}

		for (int i = 0; i < BULLET_NUM; i++)
		{
			int bulletId = execInfo.bulletIdList[i];
			// The first launch always uses row 0 of FirstRotDataList. Each bullet is pushed out by
			// the attacker's sizeH along its angle so it does not start on the attacker's center.
			execInfo.fiastAngle = global::SeqBattle.TempleRubbleBreakdownInfo.FirstRotDataList[0][i];
			float rotAngle = GetGarekiBulletAngle() + execInfo.fiastAngle;
			execInfo.rotAngles[i] = FWMath.RoundAngle0To360(rotAngle);
			BulletManager.Instance.SetBulletActive(bulletId);
			Vector2 nowpos = BulletManager.GetBulletPos(bulletId);
			BulletManager.SetBulletPos(bulletId, nowpos + Vector2.up.GetRotated(rotAngle) * execInfo.atkStatus.sizeH);
		}

		yield return this.WaitForFixedSeconds(1.2f);
	}

	/// <summary>
	/// Moves a bullet one IRG_ICEMOVE_SPEED step along its angle, or along the opposite angle when
	/// ropeFlag is set. That lets the same angle carry a bullet out and then back.
	/// </summary>
	void GarekiBulletMove(int bulletId, float bulletAngle, bool ropeFlag)
	{
		Vector2 moveSpd = Vector2.zero;

		Vector2 pos = BulletManager.GetBulletPos(bulletId);

		if (!ropeFlag)
		{
			moveSpd = NikuMath.GetAng2Vect(IRG_ICEMOVE_SPEED, bulletAngle);
		}
		else
		{
			// For example, an angle of 30 becomes 210, and an angle of 90 becomes 270.
			float rotAngle = FWMath.RoundAngle0To360(bulletAngle - 180);
			moveSpd = NikuMath.GetAng2Vect(IRG_ICEMOVE_SPEED, rotAngle);
		}

		BulletManager.SetBulletPos(bulletId, new Vector2(moveSpd.x + pos.x, moveSpd.y + pos.y));
	}

	/// <summary>
	/// For non-negative bullet IDs, 20 + bulletId falls outside the 0–19 slots scanned here, so
	/// bullet hit keys do not collide with character IDs.
	/// </summary>
	void GarekiBulletHitCheck(TempleRubbleBreakdownInfo execInfo, int bulletId)
	{
		//å½ãå¤å®ç¨ID
		int atkId = 20 + bulletId;

		for (int id = 0; id < 20; id++)
		{
			//ãã¹ã­ã«æ§ã¯å­ãã©ã¯ã¿ã¼ã¨ã¯æ¬¡ã«åãã®ã§å½ãå¤å®ããªãã
			if (id == G_SklHitID)
				continue;

			// Slot G_SklHitID is skipped before the lookup.
			ChrStatus rcvStatus = G_Ring.ChrList[id];

			if (!rcvStatus.isTargetChr()) //å¯¾è±¡åãã©ã¯ã¿ã¼
				continue;

			Vector2 pos = BulletManager.GetBulletPos(bulletId);
			double len = UnityEngine.Vector2.Distance(rcvStatus.nowpos, pos);

			//å½ãå³å®
			if (len <= (rcvStatus.sizeH + execInfo.atkStatus.sizeH)) 
			{
				//å½ã£ã¦ããæ¢ã«å½ãå¤å®ä¸­ã®å ´åã¯ç¡è¦ãã
				if (HitManager.chkHit(atkId, id))
					continue;

				int _skldmg = (int)GetSkillDmage(id);
				HitManager.setHit(atkId, id, pos);  //å½ãå¤å®ãä¸­ã¨ãã¦è¡¨ç¤ºãã
				_skldmg = (int)ACTUAL_SP_UpdateDmage(id, G_SklUseID, _skldmg, -1);
				SetCharaPat(id, NIKU_ENUMS.DISPPAT.DMAGE); // å½ãæããåå¿
				bool _weak = false;
				_SetSkillHitEffect(G_SklUseID, id, (Vector2)rcvStatus.nowpos, 0.25f, false, _weak, G_Ring.ChrList[G_SklUseID]);
				SetHitDmagePos(id, -1, (int)_skldmg);
				rcvStatus.chrBall.SetKnockBack();
				// The sum collected here is passed to spMobAnaStart once the bounds end.
				execInfo.totalDamage += _skldmg;

				Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_22);
			}
			else
			{
				HitManager.clrHit(atkId, id);
			}
		}
	}

	float GetGarekiBulletAngle()
	{
		// The random result is cast to an index into RandRotDataList.
		int rnd = (int)NikuMath.GetRandLogic(
			global::SeqBattle.TempleRubbleBreakdownInfo.RandRotDataList.Length);
		return global::SeqBattle.TempleRubbleBreakdownInfo.RandRotDataList[rnd];
	}

	public void PhaseSP_Benki()
	{
		StartCoroutine(_PhaseSP_Benki());
	}

	/// <summary>
	/// The target and user slots are bound first. Weakness is checked once before the animation,
	/// and that result feeds both the hit effect and the damage.
	/// </summary>
	private IEnumerator _PhaseSP_Benki()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// ãã¬ã¤ã¤ã¼IDãè¨­å®
		G_SklUseID = G_Ring.G_PhaseID;

		// bind
		ChrBall EneBall = G_ChrBall[G_SklHitID];
		ChrLife EneLife = G_ChrLife[G_SklHitID];
		ChrStatus BenSts = G_Ring.ChrList[G_SklUseID];
		ChrStatus EneSts = G_Ring.ChrList[G_SklHitID];

		G_SklUseID = G_Ring.G_PhaseID;

		bool tmpweak = false;
		if (ChkHitWeak(G_SklHitID, G_Ring.G_PhaseID))
		{
			tmpweak = true;
		}

		StartSP(SP_STARTMODE.MODE1VS1, true);

		// ã«ã¡ã©å¯ã
		RingCamera.ZoomINCHR(G_SklHitID, G_SklUseID);

		// æ§ãã«ãããå¾æ©
		while (!_StartCutin(0, true)) yield return YieldInstructionCache.WaitForFixedUpdate;
		while (!_WaitCutinEnd()) yield return YieldInstructionCache.WaitForFixedUpdate;

		// SEåçã»ãã¯ã·ã§ã³
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_115);
		_StartSkillOnomatopoeia(G_SklUseID, 30, 50f);

		// ç¸æãç»é£æ»æ­»è¡¨ç¾ã«ãã
		SetCharaStatus(G_SklHitID, 128 * 1024 * 1024);	// ãã¼ã¸ã¢ã¼ã·ã§ã³ä¸­
		EneBall.ChgChrFace(DISPPAT.DMAGE);
		if (ChkMyClientEnemy(G_SklHitID))
		{
			EneLife.SetGuageDispOFF();	// ã²ã¼ã¸éè¡¨ç¤º
		}
		EneBall.SetShadowOFF(); // æ¿æ
		EneBall.SetStatusEffectBaseDisp(false);
		EneBall.SetBatStatusEffectBaseDisp(false);
		EneBall.SetStatusIconEffectBaseDisp(false);

		// For the spiral, the radius goes from ene_len to 0 while the angle adds 2160 degrees,
		// which is six turns. At t=1 the offset is zero, so the target sits on the user. Meanwhile
		// the body shrinks to zero and spins ten times.
		double ene_len = NikuMath.GetPoint2Dist(BenSts.nowpos2, EneSts.nowpos2);
		double ene_ang = NikuMath.ModRotVal(NikuMath.GetPoint2Ang(BenSts.nowpos2, EneSts.nowpos2), 1);

		Vector2 ene_scl = EneBall.GetBodyScale();
		// ããã«å¸ãè¾¼ã¿
		Vector2 ene_ofs;
		// å¸ã¾ã
		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			double len = Fade.Lerp(0f, (float)ene_len, _t, Easing.SinOut);
			double aValue = Fade.Lerp(0f, 2160f, _t, Easing.SinOut);
			ene_ofs = NikuMath.GetAng2Vect(ene_len - len, (ene_ang + aValue) % 360);
			EneSts.setNowPos(new Vector3(BenSts.nowpos.x + ene_ofs.x,
				BenSts.nowpos.y + ene_ofs.y,
				BenSts.nowpos.z));

			double angle = Fade.Lerp(0f, 360 * 10f, _t, Easing.Linear); // extra rotation
			EneBall.SetOffsetRotZ((float)(angle % 360), true);
			Vector2 temp = Fade.Lerp(ene_scl, Vector2.zero, _t, Easing.SinIn);
			EneBall.SetBodyScale(temp);
		}, 1.5f));

		// ä½ç½®ããã¾ã
		Vector3 _ene_pos = BenSts.nowpos;
		// The real position is moved to y=1000 and drawn upside down. Scale is restored one step
		// later, while the target is away from the user.
		EneSts.setNowPos(new Vector3(EneSts.nowpos.x, 1000, EneSts.nowpos.z));
		EneBall.SetOffsetRotZ(180, true);

		yield return YieldInstructionCache.WaitForFixedUpdate;

		EneBall.SetBodyScale(ene_scl);
		yield return this.WaitForFixedSeconds(0.5f);
		
		Vector2 _stpos1 = new Vector2(0, 0);
		Vector2 _edpos1 = new Vector2(0, _ene_pos.y - 1000);
		EneBall.SetOffsetMove(_stpos1, _edpos1, 4);
		StartCoroutine(EneBall.ShadowScaleIn(0.1f, 0, 0, 0));

		while (G_ChrBall[G_SklHitID].GetConf() != ChrBall.CONF_STS.CONF_READY) yield return YieldInstructionCache.WaitForFixedUpdate;
		
		EneSts.setNowPos(_ene_pos);
		G_BoundEffect.SetBoundEx(40, 0.5f, false, 15);
		// The landing adds a bound effect, a crack gimmick at the spot and a sound.
		GimicManager.Instance.SetGimicPrefab(EneSts.nowpos.x, EneSts.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);

		// 15å¤¢ãã¨ãåéãå¾©å¸°
		EneBall.SetCommonJumpTurn(EneSts.nowpos2, EneSts.nowpos2, 50, 3, -180, 0);
		while (G_ChrBall[G_SklHitID].GetConf() != ChrBall.CONF_STS.CONF_READY) yield return YieldInstructionCache.WaitForFixedUpdate;

		SetCharaStatus(G_SklHitID, 128 * 1024 * 1024);	// ãã¼ã¸ã¢ã¼ã·ã§ã³ä¸­
		if (ChkMyClientEnemy(G_SklHitID))
		{
			EneLife.SetGuageDispON();	// ã²ã¼ã¸è¡¨ç¤º
		}
		EneBall.SetOffsetRotZ(0, true);
		EneBall.SetShadowON(); // æ¿æ
		EneBall.SetStatusEffectBaseDisp(true);
		EneBall.SetBatStatusEffectBaseDisp(true);
		EneBall.SetStatusIconEffectBaseDisp(true);

		// ç¸æãã¡ã¼ã¸å¦ç
		int _skldmgct = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);
		_SetSkillHitEffect(
			G_Ring.G_PhaseID,
			G_SklHitID,
			(Vector2)G_Ring.ChrList[G_SklHitID].nowpos,
			0.25f,
			false,
			tmpweak,
			G_Ring.ChrList[G_Ring.G_PhaseID]);
		int alldmg = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, _skldmgct, -1);
		// The popup shows the updated total minus the skill damage already stored on the target.
		int _bkupDamage = G_Ring.ChrList[G_SklHitID].getSklDmage();
		SetHitDmagePos(G_SklHitID, G_SklUseID, alldmg - _bkupDamage);

		ClrCharaStatus(G_SklHitID, 128 * 1024 * 1024);	// ãã¼ã¸ã¢ã¼ã·ã§ã³å®äº

		// æ­¢ã¾ã£ã¦ãããã©ã¯ã¿ã¼ãåãåºã
		for (int ii = 0; ii < 20; ii++)
		{
			G_Ring.ChrList[ii].setMoveSpd(0);
		}
		yield return StartCoroutine(spMobAnaStart(alldmg));

		// The target returns to WAIT only if it is alive and neither dead nor gone.
		if (G_Ring.ChrList[G_SklHitID].chkAliveChara() && !G_Ring.ChrList[G_SklHitID].chkDeadChara() && !G_Ring.ChrList[G_SklHitID].chkLeaveChara())
		{
			SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
		}

		RingCamera.ZoomOUT(0.25f);
		SetPhaseSts(PHASE_STS.TURNEND);
		yield break;
	}

	public void PhaseBlackStart()
	{
		_PhaseBlackStart();
	}

	public void BlackHoleKickSkillArrow(bool _firstFlag)
	{
		_UpdateTagergetArrow(_firstFlag);
	}

	
	/// <summary>
	/// G_SklUseID falls back to the phase ID only when it is -1, so a preset user is kept.
	/// </summary>
	private void _PhaseBlackStart()
	{
		if (G_SklUseID == -1) {
			G_SklUseID = G_Ring.G_PhaseID;
		}

		G_ChrBall[G_SklUseID].SetOffsetRotZ(0, false);
		SetCharaPat(G_SklUseID, DISPPAT.WAIT);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_BlackHole());
	}
}
