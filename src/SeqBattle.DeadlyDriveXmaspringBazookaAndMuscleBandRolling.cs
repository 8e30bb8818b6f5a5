/*
 * Runs the coroutine steps of three special skills inside the battle sequence. DeadlyDrive steps
 * lift, throw and damage a receiver, then restore the ring. XmaspringBazooka is one chain started
 * by its phase-start method. It sets the phase to SKLEXECWAIT and then runs the setup, jumps,
 * cut-in, the shooting loop, the return, the present fade-out and the exit, ending in TURNEND.
 * MuscleBandRolling follows the same start, steps and TURNEND pattern. The skills share state
 * through globals such as G_AtkSpWait, G_AtkSpCnt and SortFlag, and through status flag
 * 134217728uL, which is set during a skill and cleared at its end.
 */
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Waits one fixed update, then over 0.15 seconds moves the receiver ball's display offset from
	/// zero to LiftUpPos; its logical position stays unchanged.
	/// </summary>
	private IEnumerator DeadlyDriveLiftUp(DeadlyDriveInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector2 endOffset = _spInfo.LiftUpPos;
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			_spInfo.rcvMainBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, endOffset, _t));
		}, 0.15f));
	}

	/// <summary>
	/// Both attackers' preparatory moves run in parallel and are awaited together. The receiver is
	/// then carried from its lifted spot to the position returned by CommonSerchOtherBlockPos while
	/// the camera zooms there.
	/// </summary>
	private IEnumerator DeadlyDriveThrowing(DeadlyDriveInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		List<Coroutine> coList = new List<Coroutine>();
		coList.Add(StartCoroutine(CommonOffsetJumpPreliminaryMove(_spInfo.atkMainStatus)));
		coList.Add(StartCoroutine(CommonOffsetJumpPreliminaryMove(_spInfo.atkSubStatus)));
		yield return this.WaitForCoroutineGroup(coList);
		// The throw starts at the position plus the lift offset, so it continues from where
		// DeadlyDriveLiftUp left the ball visually. The offset is cleared just below so that the
		// lift is not applied twice.
		Vector3 startPos = _spInfo.rcvMainPos + _spInfo.LiftUpPos;
		Vector3 endPos = CommonSerchOtherBlockPos(startPos);
		// The free zoom takes coordinates relative to the ring centre, not absolute ring
		// coordinates.
		Vector2 zoomPos = endPos - NIKU.RING_CENTER_POS3;
		Coroutine camera = StartCoroutine(RingCamera.Instance.zoomInFreeCoroutine(zoomPos.x, zoomPos.y, 0.25f));
		// Start and end are the same position, so each attacker jumps in place.
		_spInfo.atkMainBall.SetCommonJump(_spInfo.atkMainPos, _spInfo.atkMainPos, 20f, 6f);
		_spInfo.atkSubBall.SetCommonJump(_spInfo.atkSubPos, _spInfo.atkSubPos, 20f, 6f);
		_spInfo.rcvMainBall.ClrOffsetPos();
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			_spInfo.rcvMainStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t), _forceF: false);
			// Adds an upward offset from LerpWave between 0 and 200 with QuadWave easing, which
			// gives the carried receiver an arc over the straight path.
			_spInfo.rcvMainBall.SetOffsetPos(Vector2.up * NikuMath.LerpWave(0f, 200f, _t, NikuMath.EASINGWAVE.QuadWave));
		}, 0.2f));
		// Both attacker jumps must report ready before their idle is turned off; the camera
		// coroutine started earlier is awaited last.
		yield return StartCoroutine(_spInfo.atkMainBall.WaitForConfReady());
		yield return StartCoroutine(_spInfo.atkSubBall.WaitForConfReady());
		_spInfo.atkMainBall.ChgChrIdleOFF();
		_spInfo.atkSubBall.ChgChrIdleOFF();
		yield return camera;
	}

	/// <summary>
	/// Shows the hit effects, sound and crack first, then applies damage only after a one-second
	/// pause.
	/// </summary>
	private IEnumerator DeadlyDriveFinishDamage(DeadlyDriveInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		G_BoundEffect.SetBoundEx(30.0, 0.5f);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
		_StartSkillOnomatopoeia(_spInfo.rcvMainId, 60f, 90f, false, 1f);
		ShowCommonShockWaveEffect(_spInfo.rcvMainPos, _spInfo.shockWaveRadius);
		_SetSkillHitEffect(G_SklUseID, _spInfo.rcvMainId, _spInfo.rcvMainPos, 0.25f, false, _spInfo.isHitWeakPoint, _spInfo.atkMainStatus);
		GimicManager.Instance.SetGimicPrefab(_spInfo.rcvMainPos.x, _spInfo.rcvMainPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f);
		yield return this.WaitForFixedSeconds(1f);
		_spInfo.rcvMainStatus.ShowLifeGaugeIfMyClientEnemy();
		ShockWaveHitCheckAndDamageWithAddStatusTagVs1(_spInfo, _spInfo.rcvMainPos, _spInfo.shockWaveRadius);
		// The stored skill damage is read before the update so the popup shows only this hit's
		// increase. For example, if it held 300 and the update returns 800, the popup shows 500
		// while totalDamage grows by 800.
		int backupDamage = _spInfo.rcvMainStatus.getSklDmage();
		int damage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_spInfo.rcvMainId, G_SklUseID, _spInfo.hitDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(_spInfo.rcvMainId, G_SklUseID, damage - backupDamage, false, false, true);
		_spInfo.totalDamage += damage;
		yield return this.WaitForFixedSeconds(0.35f);
	}

	/// <summary>
	/// The camera zoom-out and the priority reset run in parallel and are awaited together at the
	/// end, after effects and rotations are restored.
	/// </summary>
	private IEnumerator DeadlyDriveExit(DeadlyDriveInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		List<Coroutine> coList = new List<Coroutine>();
		coList.Add(StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f)));
		_DispSpChrEffectJump(_b: true, _spInfo.atkMainId, _spInfo.atkSubId, _spInfo.rcvMainId);
		coList.Add(StartCoroutine(DeadlyDriveResetPriority(_spInfo)));
		DeadlyDriveAllEffectsOnOff(true, _spInfo.atkMainId, _spInfo.atkSubId);
		_spInfo.atkMainBall.SetOffsetRotZ(0f, _centerF: false);
		_spInfo.atkSubBall.SetOffsetRotZ(0f, _centerF: false);
		// The receiver's pose, rotation and effects are restored only if it is still alive after
		// the damage.
		if (isChrAlive(_spInfo.rcvMainId))
		{
			SetCharaPat(_spInfo.rcvMainId, NIKU_ENUMS.DISPPAT.WAIT);
			_spInfo.rcvMainBall.SetOffsetRotZ(0f, _centerF: false);
			DeadlyDriveAllEffectsOnOff(true, _spInfo.rcvMainId);
		}
		yield return this.WaitForCoroutineGroup(coList);
	}

	/// <summary>
	/// Clears flag 134217728uL on all three characters and sets SortFlag so that normal sorting
	/// resumes; it then waits for the end of the frame.
	/// </summary>
	private IEnumerator DeadlyDriveResetPriority(DeadlyDriveInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_spInfo.atkMainStatus.clrStatusFlag(134217728uL);
		_spInfo.atkSubStatus.clrStatusFlag(134217728uL);
		_spInfo.rcvMainStatus.clrStatusFlag(134217728uL);
		SortFlag = true;
		yield return YieldInstructionCache.WaitForEndOfFrame;
	}

	/// <summary>
	/// Builds the skill info from the current global skill ids and resets the user's pose. It marks
	/// the phase as SKLEXECWAIT before starting the main coroutine, which sets TURNEND when it
	/// finishes.
	/// </summary>
	public void PhaseXmaspringBazookaStart()
	{
		XmaspringBazookaInfo xmaspringBazookaInfo = new XmaspringBazookaInfo(G_SklUseID, G_TagRunID, G_SkillType2);
		SetCharaPat(xmaspringBazookaInfo.skillUseId, NIKU_ENUMS.DISPPAT.WAIT);
		xmaspringBazookaInfo.skillUseBall.SetOffsetRotZ(0f, _centerF: false);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(XmaspringBazookaMain(xmaspringBazookaInfo));
	}

	/// <summary>
	/// The aiming display for this skill is delegated to _UpdateArea1.
	/// </summary>
	public void XmaspringBazookaSkillArrow(bool _firstFlag)
	{
		_UpdateArea1(_firstFlag);
	}

	/// <summary>
	/// The steps run strictly in sequence, except for asset loading and the first present throw,
	/// which run alongside the others.
	/// </summary>
	private IEnumerator XmaspringBazookaMain(XmaspringBazookaInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		XmaspringBazookaSetUp(_spInfo);
		// The present pool is built in parallel with the jumps and the cut-in. It is awaited just
		// before the first throw, which is the first step that reads the pool.
		Coroutine asset = StartCoroutine(XmaspringBazookaAssetSetUp(_spInfo));
		yield return StartCoroutine(XmaspringBazookaBeforeMainMove(_spInfo));
		yield return StartCoroutine(XmaspringBazookaSpringJump(_spInfo));
		yield return StartCoroutine(StartToEndCutinCo());
		yield return asset;
		// The first throw uses the angle from G_VectST to G_VectED, while SetUp computes
		// targetAngle with the points in the opposite order.
		double pointAngle = NikuMath.GetPoint2Ang(G_VectST, G_VectED);
		// This throw is not awaited, so it overlaps the start of the shot.
		StartCoroutine(XmaspringBazookaThrowPresent(_spInfo, _spInfo.atkSubPos, pointAngle, 3));
		yield return StartCoroutine(XmaspringBazookaSpringShoot(_spInfo));
		yield return StartCoroutine(XmaspringBazookaReturnMove(_spInfo));
		// totalDamage holds every hit summed by XmaspringBazookaAtackMovement by this point.
		yield return StartCoroutine(spMobAnaStart(_spInfo.totalDamage));
		// Presents must fade out before XmaspringBazookaExit destroys them.
		yield return StartCoroutine(XmaspringBazookPresentFadeOut(_spInfo));
		XmaspringBazookaExit(_spInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Starts the special in 2-vs-all mode and hides the gauges and idle of both attackers. It
	/// resets the bounce pause and counter, then aims and powers the sub attacker along the target
	/// angle.
	/// </summary>
	private void XmaspringBazookaSetUp(XmaspringBazookaInfo _spInfo)
	{
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL);
		_spInfo.atkSubStatus.setStatusFlag(134217728uL);
		_DispSpChrEffectDefault(_b: false);
		XmaspringBazookaAllEffectsOnOff(_b: false, _spInfo.atkMainId, _spInfo.atkSubId);
		G_AtkSpWait = 0f;
		G_AtkSpCnt = 0;
		// Equal start and end points would leave no direction. For example, ST = ED = (100, 200)
		// moves ED to (100, 199).
		if (G_VectED - G_VectST == Vector2.zero)
		{
			G_VectED = new Vector2(G_VectED.x, G_VectED.y - 1f);
		}
		_spInfo.targetAngle = NikuMath.GetPoint2Ang(G_VectED, G_VectST);
		_spInfo.atkSubStatus.setSklDir(_spInfo.targetAngle);
		_spInfo.atkSubStatus.setSklPow(1.0);
		_spInfo.atkSubStatus.setMoveSpd(BLK_MOVE_SPEED);
		// The displayed facing is updated only when setMoveDir reports true.
		if (_spInfo.atkSubStatus.setMoveDir(_spInfo.targetAngle))
		{
			_spInfo.atkSubBall.ChgChrDir(_spInfo.atkSubStatus.getDispDir());
		}
	}

	/// <summary>
	/// After a 0.1-second wait it creates up to 20 present effects keyed 1 to 20, one per fixed
	/// update. These keys are the presentTypeNo values that ThrowPresent looks up. If the layer is
	/// not found, the pool stays empty.
	/// </summary>
	private IEnumerator XmaspringBazookaAssetSetUp(XmaspringBazookaInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Transform Target = G_Transform.FindChild("LayerMove/LayerTOP/R3500");
		yield return this.WaitForFixedSeconds(0.1f);
		if (Target != null)
		{
			for (int i = 1; i <= 20; i++)
			{
				SpSkillEffect<XmaspringBazookaAnime> spEffect = new SpSkillEffect<XmaspringBazookaAnime>(Target.gameObject, SpSkillEffectPrefabType.Main);
				_spInfo.presentObjList.Add(i, spEffect);
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}
	}

	/// <summary>
	/// For each id, _b true shows the life gauge and turns idle on; _b false hides the gauge and
	/// turns idle off.
	/// </summary>
	private void XmaspringBazookaAllEffectsOnOff(bool _b, params int[] _ids)
	{
		foreach (int id in _ids)
		{
			ChrStatus chrStatus = G_Ring.ChrList[id];
			ChrBall chrBall = G_ChrBall[id];
			if (_b)
			{
				chrStatus.ShowLifeGaugeIfMyClientEnemy();
				chrBall.ChgChrIdleON();
			}
			else
			{
				chrStatus.HideLifeGaugeIfMyClientEnemy();
				chrBall.ChgChrIdleOFF();
			}
		}
	}

	/// <summary>
	/// Only when the skill user is not the main attacker does the main jump onto the sub's position
	/// and wait to land.
	/// </summary>
	private IEnumerator XmaspringBazookaBeforeMainMove(XmaspringBazookaInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		if (!_spInfo.isMain)
		{
			_spInfo.atkMainBall.SetCommonJump(_spInfo.atkMainPos, _spInfo.atkSubPos, 160f, 4f);
			yield return StartCoroutine(_spInfo.atkMainBall.WaitForConfReady());
			_spInfo.atkMainBall.ChgChrIdleOFF();
		}
	}

	/// <summary>
	/// The sub jumps beside the main, offset by (-32, -32) plus 32 units along the target angle,
	/// turning to face it. It is then squashed to scale (0.5, 1.2) over 0.15 seconds while
	/// vibrating for 0.33 seconds.
	/// </summary>
	private IEnumerator XmaspringBazookaSpringJump(XmaspringBazookaInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector2 endPos = new Vector2(_spInfo.atkMainPos.x + -32f, _spInfo.atkMainPos.y + -32f) + NikuMath.GetAng2Vect(32.0, _spInfo.targetAngle);
		float endAngle = (float)NikuMath.GetRot2RotVal(90.0, _spInfo.targetAngle);
		_spInfo.atkSubBall.SetCommonJumpTurn(_spInfo.atkSubPos, endPos, 160f, 4f, 0f, endAngle);
		yield return StartCoroutine(_spInfo.atkSubBall.WaitForConfReady());
		_spInfo.atkSubBall.ChgChrIdleOFF();
		Coroutine extend = StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			Vector2 localScale = new Vector2(NikuEase.Lerp(1f, 0.5f, _t), NikuEase.Lerp(1f, 1.2f, _t));
			_spInfo.atkSubBall.SetBodyScale(localScale);
		}, 0.15f));
		_spInfo.atkSubBall.SetCharaVibe(0.33f);
		yield return this.WaitForFixedSeconds(0.33f);
		// The squash is shorter than the vibration, so this wait normally finishes at once but
		// keeps the order safe.
		yield return extend;
		_spInfo.atkSubBall.ClrCharaVibe();
	}

	/// <summary>
	/// Throws _num presents one after another from _startPos, each 65 units out at a fanned angle
	/// over 0.1 seconds with a 15-unit hop. Pooled effects are used while presentTypeNo has a key;
	/// after that, new effects go into secondsPresentObjList so the exit can destroy them.
	/// </summary>
	private IEnumerator XmaspringBazookaThrowPresent(XmaspringBazookaInfo _spInfo, Vector3 _startPos, double _angle, int _num)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		double tmpAngle = _angle;
		SpSkillEffect<XmaspringBazookaAnime> spEffect = null;
		for (int i = 0; i < _num; i++)
		{
			if (_spInfo.presentObjList.ContainsKey(_spInfo.presentTypeNo))
			{
				spEffect = _spInfo.presentObjList[_spInfo.presentTypeNo];
				spEffect.SetActive(value: true);
				spEffect.script.ChangeSprite(_spInfo.GetPresentTypeNo);
			}
			else
			{
				Transform Target = G_Transform.FindChild("LayerMove/LayerTOP/R3500");
				spEffect = new SpSkillEffect<XmaspringBazookaAnime>(Target.gameObject, SpSkillEffectPrefabType.Main);
				spEffect.SetActive(value: true);
				spEffect.script.ChangeSprite(_spInfo.GetPresentTypeNo);
				_spInfo.secondsPresentObjList.Add(spEffect);
			}
			// With two presents from angle A, the angles are A+45 and A-45. With three, they are
			// A+45, A and A-45.
			if (_num == 2)
			{
				tmpAngle = ((i != 0) ? (tmpAngle - 90.0) : (tmpAngle + 45.0));
			}
			else
			{
				tmpAngle = ((i != 0) ? (tmpAngle - 45.0) : (tmpAngle + 45.0));
			}
			Vector3 endPos = _startPos + (Vector3)NikuMath.GetAng2Vect(65.0, tmpAngle);
			// presentTypeNo is shared by every concurrent throw, so the pool is used up after 20
			// presents in total, across all calls.
			_spInfo.presentTypeNo++;
			if (spEffect != null)
			{
				yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
				{
					spEffect.localPosition = Fade.Lerp(_startPos, endPos, _t, Easing.QuadOut);
					spEffect.script.BaseTransform.localPosition = NikuEase.LerpWave(Vector3.zero, Vector3.up * 15f, _t, NikuEase.EASING.Linear, NikuEase.EASING.Linear, 1f, 0f);
				}, 0.1f));
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}

	/// <summary>
	/// The sub springs back 32 units along the target angle while unsquashing, fires, then calls
	/// XmaspringBazookaAtackMovement each fixed update until it returns false.
	/// </summary>
	private IEnumerator XmaspringBazookaSpringShoot(XmaspringBazookaInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector2 tmpvect = NikuMath.GetAng2Vect(32.0, _spInfo.targetAngle);
		Vector3 startPos = _spInfo.atkSubPos;
		Vector3 endPos = _spInfo.atkSubPos + (Vector3)tmpvect;
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			_spInfo.atkSubStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t));
			Vector2 localScale = new Vector2(NikuEase.Lerp(0.5f, 1f, _t), NikuEase.Lerp(1.2f, 1f, _t));
			_spInfo.atkSubBall.SetBodyScale(localScale);
		}, 0.15f));
		_spInfo.atkSubBall.ShotFireON();
		_StartSkillOnomatopoeia(_spInfo.skillUseId, 130f, 150f);
		while (XmaspringBazookaAtackMovement(_spInfo, 4))
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}

	/// <summary>
	/// Advances the shot by one fixed step and returns false once it has stopped. While G_AtkSpWait
	/// is positive after a wall bounce, the sub only pauses; otherwise it moves, counts bounces and
	/// checks hits.
	/// </summary>
	private bool XmaspringBazookaAtackMovement(XmaspringBazookaInfo _spInfo, int _boundNum)
	{
		bool result = true;
		if (G_AtkSpWait > 0f)
		{
			G_AtkSpWait -= Time.fixedDeltaTime;
			// When the pause ends, the sub turns to its move direction minus 90 and throws three
			// presents. The fire is relit only if fewer than _boundNum bounces have happened.
			if (G_AtkSpWait <= 0f)
			{
				G_AtkSpWait = 0f;
				_spInfo.atkSubBall.ShotFireOFF();
				float angle = (float)_spInfo.atkSubStatus.getMoveDir() - 90f;
				_spInfo.atkSubBall.SetOffsetRotZ(angle, _centerF: true);
				if (G_AtkSpCnt < _boundNum)
				{
					_spInfo.atkSubBall.ShotFireON();
				}
				StartCoroutine(XmaspringBazookaThrowPresent(_spInfo, _spInfo.atkSubPos, angle, 3));
			}
		}
		else
		{
			double moveSpeed = _spInfo.atkSubStatus.getMoveSpd();
			// After the bounce limit, speed drops by 10 percent per step scaled by fixedDeltaTime
			// / 0.01656659. For example, with fixedDeltaTime at that value, a speed of 20 becomes
			// 18.
			if (G_AtkSpCnt >= _boundNum)
			{
				moveSpeed -= (moveSpeed - moveSpeed * 0.9) * (Time.fixedDeltaTime / 0.01656659f);
				_spInfo.atkSubStatus.setMoveSpd(moveSpeed);
			}
			// At a speed of 1 or less the shot ends; the speed is zeroed so the final step adds no
			// movement.
			if (moveSpeed > 1.0)
			{
				result = true;
			}
			else
			{
				moveSpeed = 0.0;
				if (_spInfo.atkSubStatus.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK)
				{
					SetCharaPat(_spInfo.atkSubId, NIKU_ENUMS.DISPPAT.WAIT);
					_spInfo.atkSubBall.SetOffsetRotZ(0f, _centerF: false);
				}
				result = false;
			}
			Vector2 ang2Vect = NikuMath.GetAng2Vect(moveSpeed, GetCharaDir(_spInfo.atkSubId));
			// While G_BossKoAnimeFlag is set, the step is cut to a tenth.
			if (G_BossKoAnimeFlag)
			{
				ang2Vect *= 0.1f;
			}
			AddCharaPosi(_spInfo.atkSubId, ang2Vect);
			// Any non-zero wall result counts a bounce and starts a 0.08-second pause.
			if (ChkWallBoundNonBreak(_spInfo.atkSubId) != 0)
			{
				G_AtkSpCnt++;
				G_AtkSpWait = 0.08f;
			}
			if (result)
			{
				// Checks the 20 character slots against the sub by the sum of their sizeH radii.
				for (int i = 0; i < 20; i++)
				{
					if (!isTargetChr(i))
					{
						continue;
					}
					ChrStatus chrStatus = G_Ring.ChrList[i];
					ChrBall chrBall = G_ChrBall[i];
					// The hit record is cleared once a target is out of range, so the same target
					// can be hit again after they separate. A target that is in range is skipped
					// if it is already knocked back or already recorded.
					if ((chrStatus.nowpos2 - (Vector2)_spInfo.atkSubPos).magnitude > chrStatus.sizeH + _spInfo.atkSubStatus.sizeH)
					{
						HitManager.clrHit(_spInfo.atkSubId, i);
					}
					else
					{
						if (chrBall.GetConf() == ChrBall.CONF_STS.CONF_KNOCKBACK || HitManager.chkHit(_spInfo.atkSubId, i))
						{
							continue;
						}
						Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33);
						bool isMyClientBlock = ChkHitWeak(i, _spInfo.atkSubId);
						int skillDamageWeakCheck = GetSkillDamageWeakCheck(i, isMyClientBlock);
						Vector2 medPoint = NikuMath.GetMedPoint(_spInfo.atkSubPos, chrStatus.nowpos2);
						_SetSkillHitEffect(_spInfo.skillUseId, i, medPoint, 0.2f, true, isMyClientBlock, _spInfo.atkSubStatus);
						HitManager.setHit(_spInfo.atkSubId, i, _spInfo.atkSubPos);
						int damage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(i, _spInfo.skillUseId, skillDamageWeakCheck);
						SetHitDmagePos(i, _spInfo.atkSubId, damage, true, false, true);
						_spInfo.totalDamage += damage;
						G_ChrBall[i].SetKnockBack();
						double tmpAngle = _spInfo.atkSubStatus.getMoveDir();
						// Each hit also throws two presents along the current move direction.
						StartCoroutine(XmaspringBazookaThrowPresent(_spInfo, _spInfo.atkSubPos, tmpAngle, 2));
					}
				}
			}
		}
		if (!result)
		{
			_spInfo.atkSubBall.ShotFireOFF();
		}
		return result;
	}

	/// <summary>
	/// Both attackers jump back to their initial positions, the main only when it moved in
	/// BeforeMainMove, and both are awaited.
	/// </summary>
	private IEnumerator XmaspringBazookaReturnMove(XmaspringBazookaInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		if (!_spInfo.isMain)
		{
			_spInfo.atkMainBall.SetCommonJump(_spInfo.atkMainPos, _spInfo.atkMainInitialPos, 160f, 4f);
		}
		_spInfo.atkSubBall.SetOffsetRotZ(0f, _centerF: false);
		_spInfo.atkSubBall.SetCommonJump(_spInfo.atkSubPos, _spInfo.atkSubInitialPos, 160f, 4f);
		yield return StartCoroutine(_spInfo.atkSubBall.WaitForConfReady());
		yield return StartCoroutine(_spInfo.atkMainBall.WaitForConfReady());
	}

	/// <summary>
	/// 投げて出ているプレゼントを一斉にフェードアウトし、全部消えるまで待つ(破棄はExitで行う)
	/// </summary>
	private IEnumerator XmaspringBazookPresentFadeOut(XmaspringBazookaInfo _spInfo)
	{
		// The pooled presents and the extra ones made after the pool ran out are collected into
		// one list.
		List<SpSkillEffect<XmaspringBazookaAnime>> presents = new List<SpSkillEffect<XmaspringBazookaAnime>>(_spInfo.presentObjList.Values);
		presents.AddRange(_spInfo.secondsPresentObjList);
		List<Coroutine> crList = new List<Coroutine>();
		foreach (SpSkillEffect<XmaspringBazookaAnime> present in presents)
		{
			// 使われずに非表示のままのプールは飛ばす
			if (present.obj != null && present.obj.activeSelf)
			{
				crList.Add(StartCoroutine(present.script.FadeOut()));
			}
		}
		// Waits until every started fade has finished; this finishes at once if nothing was
		// active.
		yield return this.WaitForCoroutineGroup(crList);
	}

	/// <summary>
	/// Destroys every pooled and extra present, then undoes the SetUp changes. It restores the
	/// display effects, clears flag 134217728uL on the sub, shows gauges and idle again, and resets
	/// both rotations.
	/// </summary>
	private void XmaspringBazookaExit(XmaspringBazookaInfo _spInfo)
	{
		foreach (KeyValuePair<int, SpSkillEffect<XmaspringBazookaAnime>> keyValuePair in _spInfo.presentObjList)
		{
			if (keyValuePair.Value != null)
			{
				keyValuePair.Value.Destroy();
			}
		}
		if (_spInfo.secondsPresentObjList.Count > 0)
		{
			foreach (SpSkillEffect<XmaspringBazookaAnime> seconds in _spInfo.secondsPresentObjList)
			{
				if (seconds != null)
				{
					seconds.Destroy();
				}
			}
		}
		_DispSpChrEffectDefault(_b: true);
		_spInfo.atkSubStatus.clrStatusFlag(134217728uL);
		XmaspringBazookaAllEffectsOnOff(_b: true, _spInfo.atkMainId, _spInfo.atkSubId);
		_spInfo.atkMainBall.SetOffsetRotZ(0f, _centerF: false);
		_spInfo.atkSubBall.SetOffsetRotZ(0f, _centerF: false);
	}

	/// <summary>
	/// The public entry only delegates to the internal start.
	/// </summary>
	public void PhaseMuscleBandRollingStart()
	{
		_PhaseSP_MuscleBandRolling_Start();
	}

	/// <summary>
	/// The aiming display for this skill is delegated to _UpdateArrow.
	/// </summary>
	public void MuscleBandRollingSkillArrow(bool _firstFlag)
	{
		_UpdateArrow(_firstFlag);
	}

	/// <summary>
	/// The info is prepared and the phase set to SKLEXECWAIT before the coroutine starts; the
	/// coroutine sets TURNEND at its end.
	/// </summary>
	private void _PhaseSP_MuscleBandRolling_Start()
	{
		MuscleBandRollingInfo execInfo = new MuscleBandRollingInfo();
		_MuscleBandRolling_Preparation(execInfo);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_MuscleBandRolling(execInfo));
	}

	/// <summary>
	/// Each step is yielded as an IEnumerator, which Unity runs as a nested coroutine, so the steps
	/// run strictly one after another.
	/// </summary>
	private IEnumerator _PhaseSP_MuscleBandRolling(MuscleBandRollingInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return _MuscleBandRolling_Unite(execInfo);
		yield return _MuscleBandRolling_PrepareToPull(execInfo);
		yield return StartCoroutine(StartToEndCutinCo());
		yield return _MuscleBandRolling_YoiDehanaika(execInfo);
		yield return _MuscleBandRolling_Aaree(execInfo);
		yield return _MuscleBandRolling_WearObi(execInfo);
		yield return _MuscleBandRolling_ResetPriority(execInfo);
		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
		_MuscleBandRolling_CleanUp(execInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Binds the skill ids and creates two effects: one under the sub's body and an "Obi" effect on
	/// the top layer, sized to the main's sizeH. It then starts 2-vs-all mode and, for the
	/// attackers, sets the wait pose, idle off, rotation zero, hidden gauges and fires stopped.
	/// </summary>
	private void _MuscleBandRolling_Preparation(MuscleBandRollingInfo execInfo)
	{
		execInfo.Initialize(G_SklUseID, G_TagRunID, G_SkillType2);
		execInfo.skillEff = new SpSkillEffect<MachiMusume>(execInfo.atkSubBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
		execInfo.odaikanEff = new SpSkillEffect<OdaikanSama>(G_Transform.FindChild("LayerMove/LayerTOP/R3500").gameObject, SpSkillEffectPrefabType.Other, "Obi");
		execInfo.odaikanEff.script.SubScale = execInfo.atkSubStatus.chrScale;
		Vector3 localScale = execInfo.odaikanEff.localScale;
		// The effect is mirrored when the arrow points right. For example, scale x of 1 becomes -1
		// when ArrowVector.x is positive.
		localScale.x *= ((!(ArrowVector.x > 0f)) ? 1 : (-1));
		execInfo.odaikanEff.localScale = localScale;
		execInfo.odaikanEff.script.SetUserSize(execInfo.atkMainStatus.sizeH);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL);
		execInfo.ApplyToAtk(delegate(ChrStatus chrStatus)
		{
			chrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			chrStatus.chrBall.ChgChrIdleOFF();
		});
		execInfo.ApplyToAtk(delegate(ChrStatus chrStatus)
		{
			chrStatus.chrBall.SetOffsetRotZ(0f, _centerF: false);
		});
		execInfo.ApplyToAtk(delegate(ChrStatus chrStatus)
		{
			chrStatus.HideLifeGaugeIfMyClientEnemy();
		});
		execInfo.ApplyToAtk(delegate(ChrStatus _chrStatus)
		{
			_chrStatus.chrBall.BackFireStop();
			_chrStatus.chrBall._DispBossFire(_b: false);
		});
		_DispSpChrEffectDefaultChrId(_b: false, execInfo.atkMainId, execInfo.atkSubId);
	}

	/// <summary>
	/// SortFlag is turned off and the code waits for the end of the frame before it sets fixed
	/// priorities. The front character gets 856 and the other 848.
	/// </summary>
	private IEnumerator _MuscleBandRolling_ChangePriority(bool _isMainInFront, MuscleBandRollingInfo execInfo)
	{
		SortFlag = false;
		yield return new WaitForEndOfFrame();
		if (_isMainInFront)
		{
			execInfo.atkMainBall.SetPriority(856);
			execInfo.atkSubBall.SetPriority(848);
		}
		else
		{
			execInfo.atkMainBall.SetPriority(848);
			execInfo.atkSubBall.SetPriority(856);
		}
		yield return new WaitForFixedUpdate();
	}

	/// <summary>
	/// Turns sorting back on and clears flag 134217728uL on both attackers.
	/// </summary>
	private IEnumerator _MuscleBandRolling_ResetPriority(MuscleBandRollingInfo execInfo)
	{
		SortFlag = true;
		execInfo.atkMainStatus.clrStatusFlag(134217728uL);
		execInfo.atkSubStatus.clrStatusFlag(134217728uL);
		yield return new WaitForFixedUpdate();
	}

	/// <summary>
	/// Zooms to the skill user and brings both attackers together. The main jumps beside a partner
	/// position, moved by the sum of both sizeH values to the side away from the arrow.
	/// </summary>
	private IEnumerator _MuscleBandRolling_Unite(MuscleBandRollingInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		RingCamera.ZoomInFree(execInfo.skillUseStatus.nowpos.x, execInfo.skillUseStatus.nowpos.y, 0.25f);
		List<Coroutine> coList = new List<Coroutine>();
		Vector3 mainJump;
		if (execInfo.isMainExecuting)
		{
			// For example, with the arrow pointing right and sizes 40 and 30, the target is 70
			// units to the left of the main's own position.
			mainJump = execInfo.atkMainStatus.nowpos + ((ArrowVector.x > 0f) ? Vector3.left : Vector3.right) * (execInfo.atkMainStatus.sizeH + execInfo.atkSubStatus.sizeH);
		}
		else
		{
			mainJump = execInfo.atkSubStatus.nowpos + ((ArrowVector.x > 0f) ? Vector3.left : Vector3.right) * (execInfo.atkMainStatus.sizeH + execInfo.atkSubStatus.sizeH);
		}
		execInfo.atkMainBall.SetCommonJumpTurnTo(mainJump, 200f, 3f, 0f, 1);
		coList.Add(StartCoroutine(execInfo.atkMainBall.WaitForConfReady()));
		if (execInfo.isMainExecuting)
		{
			// When the main executes, the sub also jumps to the main's position and both jumps are
			// awaited together.
			Vector3 subJump = execInfo.atkMainStatus.nowpos;
			execInfo.atkSubBall.SetCommonJumpTurnTo(subJump, 200f, 3f, 0f, 1);
			coList.Add(StartCoroutine(execInfo.atkSubBall.WaitForConfReady()));
		}
		yield return this.WaitForCoroutineGroup(coList);
		// A 0.3-second pause follows after both have landed.
		yield return this.WaitForFixedSeconds(0.3f);
	}
}
