/*
 * Runs several battle skills inside SeqBattle: helpers for a biting skill (tooth and blood
 * effects, a spinning fall, damage), a skill that damages every targeted character at once, a
 * skill that turns the user's ball into an effect that travels and hits enemies it touches, and a
 * throw skill that lines up attacker and receiver and then lifts the receiver overhead. Public
 * entry methods forward to private starters. These set the phase to SKLEXECWAIT and then start a
 * coroutine that steps through the skill. Per-skill info objects carry the balls, statuses,
 * positions and running totalDamage between steps. The HenshinSappou and AtomicDrop coroutines
 * hand totalDamage to spMobAnaStart and finish by setting the phase to TURNEND.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio;
using static NIKU_ENUMS;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Moves the receiver's ball offset from the attack offset back to zero while spinning it from
	/// -45 to -630 degrees, a 585-degree turn; callers wait for the fall by yielding this
	/// coroutine.
	/// </summary>
	private IEnumerator MadDogToothDown(SeqBattle.MadDogToothInfo _sklInfo)
	{
		// The duration in seconds uses the same y > 240 test as _GetAttackOffset. For example, a
		// receiver at y 300 falls in 0.4 × 0.7 = 0.28 s.
		float DownAnimeFrame = 0.4f;
		if (_sklInfo.rcvStatus.nowpos.y > 240f)
		{
			DownAnimeFrame *= 0.7f;
		}
		yield return this.StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			// The start offset is recomputed every frame from the receiver's current position, so
			// it tracks any change to nowpos during the fall.
			_sklInfo.rcvBall.SetOffsetPos(Fade.Lerp(this._GetAttackOffset(_sklInfo), Vector2.zero, _t, Easing.Linear));
			_sklInfo.rcvBall.SetOffsetRotZ(Fade.Lerp(-45f, -630f, _t, Easing.Linear), false);
		}, DownAnimeFrame, false));
	}

	/// <summary>
	/// Spawns one tooth effect. The first bite goes under the parent of the character base on this
	/// UI's layer and takes the given scale and angle. Later bites go under the receiver ball at
	/// scale 0.7, on a ring of radius sizeH + 24 around the attack offset, with _side choosing the
	/// arc through _GetCircleOffset.
	/// </summary>
	private void _MadDogToothBite(SeqBattle.MadDogToothInfo _sklInfo, int _side, bool _firstF = false, float _firstScale = 1f, float _firstAngle = 0f)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(_sklInfo.toothPrefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		if (gameObject != null)
		{
			// The layer follows the chosen parent so the effect is drawn by the same camera as
			// what it is attached to.
			NGUITools.SetLayer(gameObject, (!_firstF) ? _sklInfo.rcvBall.gameObject.layer : base.gameObject.layer);
			gameObject.transform.parent = ((!_firstF) ? _sklInfo.rcvBall.transform : _sklInfo.rcvBall.G_TransChrBase.parent);
			gameObject.transform.Identify();
			if (_firstF)
			{
				gameObject.transform.localScale = new Vector3(_firstScale, _firstScale, 1f);
				gameObject.transform.eulerAngles = Vector3.forward * _firstAngle;
			}
			else
			{
				gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
				gameObject.transform.localPosition = this._GetAttackOffset(_sklInfo) + this._GetCircleOffset(_sklInfo.rcvStatus.sizeH + 24.0, _side);
				// The random tilt is negated for side 2, so the two sides lean in mirrored
				// directions.
				float tiltAngle = (float)NikuMath.GetRandF(20f, 0f);
				if (_side == 2)
				{
					tiltAngle *= -1f;
				}
				gameObject.transform.eulerAngles = Vector3.forward * tiltAngle;
			}
			// Each tooth removes itself after 2 s, so repeated bites do not pile up objects.
			UnityEngine.Object.Destroy(gameObject, 2f);
		}
	}

	/// <summary>
	/// Blood uses mode 0, so it can land at any angle on the same sizeH + 24 ring, turned 180
	/// degrees and removed after 1 s.
	/// </summary>
	private void _MadDogToothBlood(SeqBattle.MadDogToothInfo _sklInfo)
	{
		GameObject gameObject = null;
		gameObject = (UnityEngine.Object.Instantiate(_sklInfo.bloodPrefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject);
		if (gameObject != null)
		{
			NGUITools.SetLayer(gameObject, _sklInfo.rcvBall.gameObject.layer);
			gameObject.transform.parent = _sklInfo.rcvBall.transform;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = this._GetAttackOffset(_sklInfo) + this._GetCircleOffset(_sklInfo.rcvStatus.sizeH + 24.0, 0);
			gameObject.transform.eulerAngles = Vector3.forward * 180f;
			UnityEngine.Object.Destroy(gameObject, 1f);
		}
	}

	private void _MadDogToothOnomatope(float _size, Vector2 _pos, int _side)
	{
		// The distance is twice _size plus a random term from GetRandF(_size / 2, 0). For example,
		// with _size 10 the base distance is 20 before the random part is added.
		_size = _size * 2f + (float)NikuMath.GetRandF(_size / 2f, 0f);
		float wordAngle = (float)NikuMath.GetRandF(60f, 30f);
		if (_side == 2)
		{
			// For side 2 the 90-degree shift moves the word's random direction onto the other side
			// of the hit point.
			wordAngle += 90f;
		}
		Vector2 ang2Vect = NikuMath.GetAng2Vect((double)_size, (double)wordAngle);
		_pos += ang2Vect;
		HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPEIA_S, _pos.x, _pos.y, 1f, 0f, 0f, 0.5f, 0.5f, HitEffect.HIT_REGIST_MODE.COMMON);
	}

	/// <summary>
	/// Finalises the skill's damage through ACTUAL_SP_UpdateDmage with a zero base and sets status
	/// flag 1024 when isDownDead holds for G_SklHitID.
	/// </summary>
	private int MadDogToothDamage(SeqBattle.MadDogToothInfo _sklInfo)
	{
		int damage = (int)this.ACTUAL_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, 0, 0, HIT_COUNT_TYPE.LAST);
		if (this.isDownDead(this.G_SklHitID))
		{
			_sklInfo.rcvStatus.setStatusFlag(1024UL);
		}
		// The popup shows only the part beyond firstDamage, while the full value is returned. For
		// example, a total of 900 after a first hit of 300 shows 600.
		this.SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, damage - _sklInfo.firstDamage, false, false, true);
		return damage;
	}

	/// <summary>
	/// Returns a vector of length _Length at a random angle. Mode 0 draws from the full circle; any
	/// other mode uses the 90/270 range, and mode 2 adds 180 degrees to mirror that arc.
	/// </summary>
	private Vector2 _GetCircleOffset(double _Length, int _mode = 0)
	{
		float ang = 0f;
		if (_mode == 0)
		{
			ang = (float)NikuMath.GetRandF(360f, 0f);
		}
		else
		{
			ang = (float)NikuMath.GetRandF(270f, 90f);
			if (_mode == 2)
			{
				ang += 180f;
			}
		}
		return NikuMath.GetAng2Vect(_Length, (double)ang);
	}

	private Vector2 _GetAttackOffset(SeqBattle.MadDogToothInfo _sklInfo)
	{
		// The constant offset is reduced by LowOffsetParam when the receiver sits above y 240.
		// _GetLandingOffset applies the same rule.
		Vector2 attackOffsetPos = SeqBattle.MadDogToothConst.AttackOffsetPos;
		if (_sklInfo.rcvStatus.nowpos.y > 240f)
		{
			attackOffsetPos -= SeqBattle.MadDogToothConst.LowOffsetParam;
		}
		return attackOffsetPos;
	}

	private Vector2 _GetLandingOffset(SeqBattle.MadDogToothInfo _sklInfo)
	{
		Vector2 landingOffsetPos = SeqBattle.MadDogToothConst.LandingOffsetPos;
		if (_sklInfo.rcvStatus.nowpos.y > 240f)
		{
			landingOffsetPos -= SeqBattle.MadDogToothConst.LowOffsetParam;
		}
		return landingOffsetPos;
	}

	public void BranchPhaseSceneChangerStart()
	{
		this.PhaseSceneChangerStart();
	}

	public void SceneChangerSkillArrow(bool _firstFlag)
	{
		this._UpdateArea1(_firstFlag, 0, 0);
	}

	/// <summary>
	/// Resets the user's rotation and pose before the skill starts. The phase is set before the
	/// coroutine is launched, so the state already reads as waiting when the skill's first frame
	/// runs.
	/// </summary>
	private void PhaseSceneChangerStart()
	{
		this.G_ChrBall[this.G_SklUseID].SetOffsetRotZ(0f, false);
		SetCharaPat(this.G_SklUseID, DISPPAT.WAIT);
		StartSP(SP_STARTMODE.MODE1VSALL, false);
		this.SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		base.StartCoroutine(this._SceneChangerExec());
	}

	/// <summary>
	/// Checks slots 0 to 19 and returns those passing isTargetChr, switching off each one's idle
	/// animation as it is collected.
	/// </summary>
	private List<int> SceneChangeGetHitCharaList()
	{
		List<int> list = new List<int>();
		for (int i = 0; i < 20; i++)
		{
			if (isTargetChr(i))
			{
				list.Add(i);
				this.G_ChrBall[i].ChgChrIdleOFF();
			}
		}
		return list;
	}

	/// <summary>
	/// Plays the hit sound once, even when the list is empty and 0 is returned. For each target the
	/// base from GetSkillDmage is passed through ACTUAL_SP_UpdateDmage, added to the total, shown
	/// as an effect at the target and shown as a popup credited to G_SklUseID.
	/// </summary>
	private int SceneChangeGetDamage(SeqBattle.SceneChangerInfo _params, List<int> _hitCharaList)
	{
		int totalDamage = 0;
		SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1f);
		foreach (int current in _hitCharaList)
		{
			ChrStatus chrStatus = this.G_Ring.ChrList[current];
			int damage = (int)this.GetSkillDmage(current);
			damage = (int)this.ACTUAL_SP_UpdateDmage(current, _params.atkId, damage, -1, HIT_COUNT_TYPE.LAST);
			totalDamage += damage;
			this._SetSkillHitEffect(_params.atkId, current, (Vector2)chrStatus.nowpos, 0.25f, false, false, _params.atkStatus, 1f, 1f, false);
			this.SetHitDmagePos(current, this.G_SklUseID, damage, false, false, true);
		}
		return totalDamage;
	}

	public void PhaseHenshinSappouStart()
	{
		this._PhaseSP_HenshinSappouStart();
	}

	public void HenshinSappouSkillArrow(bool _firstFlag)
	{
		this._UpdateArea1(_firstFlag, 0, 0);
	}

	private void _PhaseSP_HenshinSappouStart()
	{
		// The skill user is taken from the ring's current phase character, so the info object,
		// pose and later speed caps all refer to that ball.
		this.G_SklUseID = this.G_Ring.G_PhaseID;
		SeqBattle.HenshinSappouInfo _execInfo = new SeqBattle.HenshinSappouInfo();
		_execInfo.Initialize(this.G_SklUseID);
		StartSP(SP_STARTMODE.MODE1VSALL, false);
		_execInfo.atkBall.BottomFireON();
		// When the two drag points coincide the angle between them is undefined; moving G_VectED
		// down one unit makes sure GetPoint2Ang gets two distinct points.
		if (this.G_VectED - this.G_VectST == Vector2.zero)
		{
			this.G_VectED -= Vector2.up;
		}
		double point2Ang = NikuMath.GetPoint2Ang(this.G_VectED, this.G_VectST);
		_execInfo.atkStatus.setMoveDir(point2Ang);
		SetCharaPat(this.G_Ring.G_PhaseID, DISPPAT.ATACK);
		// The sprite faces its travel direction with a +90 offset, the same convention used when
		// it is turned again after a hit.
		float z = (float)_execInfo.atkStatus.getMoveDir() + 90f;
		_execInfo.atkBall.SetOffsetRotZ(z, true);
		this._DispSpChrEffectDefault(false);
		this._chkFootGimmickHit();
		this.SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		base.StartCoroutine(this._PhaseSP_HenshinSappouStartCo(_execInfo));
	}

	/// <summary>
	/// First it waits one fixed step, reveals the effect ball and runs the endless bound effect.
	/// After 1 s it launches at speed 150 and steps HenshinSappouMoveMain once per fixed update
	/// until it returns false, then winds down, plays the announcer and restores the ball.
	/// </summary>
	private IEnumerator _PhaseSP_HenshinSappouStartCo(SeqBattle.HenshinSappouInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return this.StartCoroutine(this.HenshinSappouShowBall(_execInfo));
		this.G_BoundEffect.SetBoundEndless(1.0);
		yield return this.WaitForFixedSeconds(1f);
		_execInfo.atkStatus.setMoveSpd(150.0);
		while (this.HenshinSappouMoveMain(_execInfo))
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		this.G_BoundEffect.SetBoundFinish();
		this._DispSpChrEffectDefault(true);
		// Every character's speed is zeroed so nothing keeps sliding during the wrap-up and the
		// announcer.
		this.G_Ring.ChrList.ForEach(delegate(ChrStatus aStatus)
		{
			aStatus.setMoveSpd(0.0);
		});
		yield return this.StartCoroutine(this.spMobAnaStart(_execInfo.totalDamage));
		this.G_BoundEffect.SetBoundFinish();
		yield return this.StartCoroutine(this.HenshinSappouHideBall(_execInfo));
		this._PhaseSmashMoveUpdate();
		this.SetPhaseSts(PHASE_STS.TURNEND);
		yield break;
	}

	private IEnumerator HenshinSappouShowBall(SeqBattle.HenshinSappouInfo _execInfo)
	{
		// The effect is spawned at the attacker's position with y negated. If no effect or no
		// HenshinSappouEffect component results, the character stays visible and the bump-up is
		// skipped, but the onomatopoeia and the 0.4 s wait still run.
		GameObject effectObj = ParticleEffect.Instance.SetEffect(_execInfo.atkStatus.nowpos.x, (float)(-(float)_execInfo.atkStatus.nowpos.y), _execInfo.atkBall.BallWidget, ParticleEffect.EFCNO.CNT, false, 0f, null, 1);
		if (effectObj != null)
		{
			effectObj.SetParent(_execInfo.atkBall.G_BallHeadTrn.parent);
			effectObj.transform.Identify();
			_execInfo.ballEffect = effectObj.GetComponent<HenshinSappouEffect>();
			if (_execInfo.ballEffect != null)
			{
				// The character and its back fire are hidden only when a replacement effect
				// exists, so the ball never disappears without something shown in its place.
				_execInfo.atkBall.SetCharaDispOFF();
				_execInfo.atkBall.BackFireOFF();
				_execInfo.ballEffect.SetTargetScale(Vector3.one * _execInfo.ballScale);
				yield return this.StartCoroutine(_execInfo.ballEffect.bumpupAnimation());
			}
		}
		this._StartSkillOnomatopoeia(_execInfo.atkId, 130f, 150f, false, 1f, 1f);
		yield return this.WaitForFixedSeconds(0.4f);
		yield break;
	}

	private IEnumerator HenshinSappouHideBall(SeqBattle.HenshinSappouInfo _execInfo)
	{
		// The effect is destroyed only after its bump-down finishes. The character is shown again
		// even when no effect was created.
		if (_execInfo.ballEffect != null)
		{
			yield return this.StartCoroutine(_execInfo.ballEffect.bumpdownAnimation());
			UnityEngine.Object.Destroy(_execInfo.ballEffect.gameObject);
		}
		_execInfo.atkBall.SetCharaDispON();
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield break;
	}

	/// <summary>
	/// One fixed step: it moves the user, then for each targetable character it runs ball, item,
	/// extra-object and wall checks in that order. The result of _PhaseSmashStopCheck decides
	/// whether the loop keeps going.
	/// </summary>
	private bool HenshinSappouMoveMain(SeqBattle.HenshinSappouInfo _execInfo)
	{
		this.HenshinSappouSmashMoveUpdate(this.G_SklUseID);
		foreach (ChrStatus current in this.G_Ring.ChrList)
		{
			if (!this._ChkNonTargetChara(current, true))
			{
				this._MakeBoundChkCharList(current);
				this.HenshinSappouStartBoundCheck(_execInfo, current);
				this._ChkBoundItem(current);
				this._ChkBoundExObj(current, true);
				this.HenshinSappouChkBoundWall(_execInfo, current);
			}
		}
		return this._PhaseSmashStopCheck();
	}

	private void HenshinSappouSmashMoveUpdate(int chrId)
	{
		// While the boss knock-out animation plays, the user does not move at all.
		if (this.G_BossKoAnimeFlag)
		{
			return;
		}
		this._UpdateMovePosition(chrId, 0);
		if (!GimicManager.Instance.GimicActive)
		{
			ChrStatus chrStatus = this.G_Ring.ChrList[this.G_Ring.G_PhaseID];
			// Outside gimmicks, the phase character's speed is capped at the first table entry's
			// Range. For example, the launch speed of 150 is lowered when that Range is smaller.
			if (chrStatus.getMoveSpd() > NIKU_DATA.G_NomalSpeed2MovTbl[0].Range)
			{
				chrStatus.setMoveSpd((double)NIKU_DATA.G_NomalSpeed2MovTbl[0].Range);
			}
		}
	}

	/// <summary>
	/// Only pairs that include the phase character are handled, and that character is always
	/// treated as the attacker. Pairs farther apart than ballSize plus the other's sizeH have their
	/// hit records cleared both ways, so a later contact counts as a new hit.
	/// </summary>
	private void HenshinSappouStartBoundCheck(SeqBattle.HenshinSappouInfo _execInfo, ChrStatus checkStatus)
	{
		int chrid = checkStatus.getChrid();
		for (int i = 0; i < this.G_SortIdWork.Count; i++)
		{
			int ballID = this.G_SortIdWork[i].BallID;
			ChrStatus chrStatus = this.G_Ring.ChrList[ballID];
			if (!this._ChkNonTargetChara(chrStatus, false) && !this._ChkCounterPass(chrid, ballID))
			{
				if (chrid == this.G_Ring.G_PhaseID || ballID == this.G_Ring.G_PhaseID)
				{
					double moveDir = checkStatus.getMoveDir();
					double ballMoveSpd = chrStatus.getMoveSpd();
					double moveDir2 = chrStatus.getMoveDir();
					// Keeps the direction from before HenshinSappouChkHitAtkToEnemy, which may
					// change moveDir2 through its ref parameters.
					double ballMoveDirOld = moveDir2;
					bool isPhaseBall = ballID == this.G_Ring.G_PhaseID;
					int atkChrId = (!isPhaseBall) ? chrid : ballID;
					int recChrId = (!isPhaseBall) ? ballID : chrid;
					ChrStatus chrStatus2 = SeqBattle.G_instance.G_Ring.ChrList[atkChrId];
					ChrStatus chrStatus3 = SeqBattle.G_instance.G_Ring.ChrList[recChrId];
					double magnitude = (double)(chrStatus2.nowpos2 - chrStatus3.nowpos2).magnitude;
					if (magnitude > _execInfo.ballSize + chrStatus.sizeH)
					{
						HitManager.clrHit(chrid, ballID);
						HitManager.clrHit(ballID, chrid);
					}
					else
					{
						// Damage is dealt only to enemies that are not already in knockback. Hit
						// records are still written for any contact within range.
						if (!chrStatus3.isInKnockback && ChkTeamEnemy(chrid, ballID))
						{
							_execInfo.totalDamage += this.HenshinSappouChkHitAtkToEnemy(_execInfo, atkChrId, recChrId, ballMoveDirOld, ref moveDir2, ref ballMoveSpd);
						}
						HitManager.setHit(chrid, ballID, this.G_Ring.ChrList[chrid].nowpos2);
						HitManager.setHit(ballID, chrid, this.G_Ring.ChrList[ballID].nowpos2);
						// The sprite rotation is refreshed only when setMoveDir reports success
						// and the character is attacking, not in a combo and not showing its death
						// effect.
						if (checkStatus.setMoveDir(moveDir) && checkStatus.getDispPat() == DISPPAT.ATACK && !checkStatus.isInCombo && !this.G_ChrBall[chrid].G_DeadEffectFlg)
						{
							this.G_ChrBall[chrid].SetOffsetRotZ((float)(this.G_Ring.ChrList[chrid].getMoveDir() + 90.0), true);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Deals damage only when no hit is recorded yet for this attacker and receiver, so one contact
	/// damages once and returns 0 on later frames. Damage is weak-point checked, with ballSize as
	/// the hit radius, and then goes through ACTUAL_SP_UpdateDmage. The call also sets a 0.3 s hit
	/// stop on both characters and starts the effect coroutine at their midpoint.
	/// </summary>
	private int HenshinSappouChkHitAtkToEnemy(SeqBattle.HenshinSappouInfo _execInfo, int attackerId, int receiverId, double _atkdirold, ref double _atkdir, ref double _atkspd)
	{
		ChrStatus chrStatus = this.G_Ring.ChrList[attackerId];
		ChrStatus chrStatus2 = this.G_Ring.ChrList[receiverId];
		int result = 0;
		if (!HitManager.chkHit(attackerId, receiverId))
		{
			Vector3 nowpos = chrStatus.nowpos;
			bool isHitWeak = ChkHitWeakBullet(receiverId, attackerId, Vector3Extensions.ToVector2(nowpos), (int)_execInfo.ballSize, false);
			int skillDamageWeakCheck = this.GetSkillDamageWeakCheck(receiverId, isHitWeak);
			Vector2 medPoint = NikuMath.GetMedPoint(Vector3Extensions.ToVector2(nowpos), chrStatus2.nowpos2);
			base.StartCoroutine(this.HenshinSappouSetSkillHitEffect(attackerId, receiverId, medPoint, 0.1f, true, isHitWeak, _execInfo.atkStatus));
			this.G_ChrBall[receiverId].SetKnockBack();
			result = (int)this.ACTUAL_SP_UpdateDmage(receiverId, attackerId, skillDamageWeakCheck, -1, HIT_COUNT_TYPE.LAST);
			this.SetHitDmagePos(receiverId, attackerId, result, true, false, true);
			HitStop.Instance.SetHitStopRaw(attackerId, 0.3f);
			HitStop.Instance.SetHitStopRaw(receiverId, 0.3f);
			HitManager.setHit(attackerId, receiverId, chrStatus.nowpos2);
			// Both directions are recorded at the attacker's position so the bound check sees the
			// pair as already hit.
			HitManager.setHit(receiverId, attackerId, chrStatus.nowpos2);
			chrStatus.updateMoveSpd(0.800000011920929);
		}
		return result;
	}

	/// <summary>
	/// Plays three hit effects 0.1 s apart, each with a sound. The bound value is raised to 5 while
	/// they play and set back to 1 afterwards.
	/// </summary>
	private IEnumerator HenshinSappouSetSkillHitEffect(int _atkid, int _recid, Vector2 _pos, float _wait, bool _peneFlag = false, bool _weakFlag = false, ChrStatus _chrSts = null)
	{
		ChrStatus attackerStatus = this.G_Ring.ChrList[_atkid];
		ChrStatus receiverStatus = this.G_Ring.ChrList[_recid];
		yield return YieldInstructionCache.WaitForFixedUpdate;
		this.G_BoundEffect.SetBoundValue(5.0);
		for (int i = 0; i < 3; i++)
		{
			this.HenshinSappouStart_HitEffect(attackerStatus, receiverStatus, _pos, _weakFlag, _wait);
			SoundManagerUI.Instance.PlaySE(SeId.SE_20, 1f);
			yield return this.WaitForFixedSeconds(0.1f);
		}
		this.G_BoundEffect.SetBoundValue(1.0);
		yield break;
	}

	private void HenshinSappouChkBoundWall(SeqBattle.HenshinSappouInfo _execInfo, ChrStatus checkStatus)
	{
		// Any nonzero wall-bounce result stops the character dead rather than reflecting it.
		if (ChkWallBound(checkStatus.getChrid(), false, true, NIKUDIR.NONE) != 0)
		{
			checkStatus.setMoveSpd(0.0);
		}
	}

	private void HenshinSappouStart_HitEffect(ChrStatus atkStatus, ChrStatus rcvStatus, Vector2 hitPos, bool isHitWeak, float wait)
	{
		// The killer effect and the weak-point effect can both appear. The plain hit effect is
		// used only when neither applies.
		bool isKillerHit = RingCashManager.IsActiveAnyKiller(atkStatus.chrid, rcvStatus.chrid, atkStatus.isBreakOn, rcvStatus.isBreakOn);
		HitEffectHelper.ShowReductionHitEffectIfNeeded(atkStatus.chrid, rcvStatus.chrid, 0.5f);
		if (isKillerHit)
		{
			HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER, hitPos.x, hitPos.y, 0.5f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
		}
		if (isHitWeak)
		{
			this.CallWeakPointHitEffect(atkStatus.chrid, rcvStatus.chrid, hitPos.x, hitPos.y, wait, (float)(atkStatus.getMoveDir() - 90.0), 0f, 1f, 1f);
		}
		else if (!isKillerHit)
		{
			HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, hitPos.x, hitPos.y, wait, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
		}
	}

	public void PhaseAtomicDropStart()
	{
		this._PhaseSP_AtomicDrop_Start();
	}

	private void _PhaseSP_AtomicDrop_Start()
	{
		SeqBattle.AtomicDropExecutionInfo execInfo = new SeqBattle.AtomicDropExecutionInfo();
		this._AtomicDrop_Preparation(execInfo);
		this.SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		base.StartCoroutine(this._PhaseSP_AtomicDrop(execInfo));
	}

	/// <summary>
	/// Each step is awaited in turn: the two characters get into position, the cut-in plays, the
	/// receiver is shouldered, then after a 0.5 s pause come the execution and the receiver's
	/// aftermath, followed by a zoom-out, the announcer with totalDamage, cleanup and TURNEND.
	/// </summary>
	private IEnumerator _PhaseSP_AtomicDrop(SeqBattle.AtomicDropExecutionInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return this.StartCoroutine(this._AtomicDrop_GetInPosition(execInfo));
		yield return this.StartCoroutine(this.StartToEndCutinCo(null, null, null));
		yield return this.StartCoroutine(this._AtomicDrop_Shoulder(execInfo));
		yield return this.WaitForFixedSeconds(0.5f);
		yield return this.StartCoroutine(this._AtomicDrop_Execute(execInfo));
		yield return this.StartCoroutine(this._AtomicDrop_RcvAfter(execInfo));
		RingCamera.ZoomOUT(0.25f);
		yield return this.StartCoroutine(this.spMobAnaStart(execInfo.totalDamage));
		this._AtomicDrop_CleanUp(execInfo);
		this.SetPhaseSts(PHASE_STS.TURNEND);
		yield break;
	}

	private IEnumerator _AtomicDrop_ChangePriority(bool _isAtkInFront, SeqBattle.AtomicDropExecutionInfo execInfo)
	{
		// Automatic sorting is turned off and the frame is allowed to end first, so the fixed
		// priorities set below are not overwritten by the sorter. The front ball gets 856 and the
		// other gets 848.
		this.SortFlag = false;
		yield return YieldInstructionCache.WaitForEndOfFrame;
		if (_isAtkInFront)
		{
			execInfo.atkBall.SetPriority(856);
			execInfo.rcvBall.SetPriority(848);
		}
		else
		{
			execInfo.atkBall.SetPriority(848);
			execInfo.rcvBall.SetPriority(856);
		}
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield break;
	}

	private IEnumerator _AtomicDrop_ResetPriority(SeqBattle.AtomicDropExecutionInfo execInfo)
	{
		// Re-enables automatic sorting and clears status flag 134217728 on both characters.
		this.SortFlag = true;
		execInfo.atkStatus.clrStatusFlag(134217728UL);
		execInfo.rcvStatus.clrStatusFlag(134217728UL);
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield break;
	}

	private void _AtomicDrop_Preparation(SeqBattle.AtomicDropExecutionInfo execInfo)
	{
		// Binds the info object to the skill user and the hit target. Life gauges are hidden only
		// for characters flagged isMyClientEnemy.
		execInfo.Initialize(this.G_SklUseID, this.G_SklHitID);
		StartSP(SP_STARTMODE.MODE1VS1, false);
		SetCharaPat(this.G_SklUseID, DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0f, false);
		if (execInfo.atkStatus.isMyClientEnemy)
		{
			execInfo.atkLife.SetGuageDispOFF();
		}
		if (execInfo.rcvStatus.isMyClientEnemy)
		{
			execInfo.rcvLife.SetGuageDispOFF();
		}
		this._DispSpChrEffectJump(false, new int[]
		{
			execInfo.atkId,
			execInfo.rcvId
		});
	}

	private IEnumerator _AtomicDrop_GetInPosition(SeqBattle.AtomicDropExecutionInfo execInfo)
	{
		RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.25f, null);
		yield return this.WaitForFixedSeconds(0.6f);
		bool isRcvMoved = false;
		// The attacker's target spot is to the left of the receiver by 0.8 × the sum of their
		// sizes.
		Vector3 executeAtkPosition = execInfo.RcvPos + Vector3.left * (execInfo.rcvStatus.sizeH + execInfo.atkStatus.sizeH) * 0.8f;
		Vector3 executeRcvPosition = execInfo.RcvPos;
		// If the attacker would pass the left bound of -300 plus its size, both spots shift right
		// by the overshoot. For example, with receiver x -260, receiver size 40 and attacker size
		// 30, the attacker would stand at -316 against a bound of -270, so both shift 46: the
		// attacker to -270 and the receiver to -214.
		if (executeAtkPosition.x < -300f + execInfo.atkStatus.sizeH)
		{
			isRcvMoved = true;
			float overshoot = Mathf.Abs(-300f + execInfo.atkStatus.sizeH - executeAtkPosition.x);
			executeAtkPosition += Vector3.right * overshoot;
			executeRcvPosition += Vector3.right * overshoot;
		}
		float movAng = (float)NikuMath.GetPoint2Ang(execInfo.AtkPos, executeAtkPosition);
		Vector3 atkPos = execInfo.AtkPos;
		// The attacker slides to its spot over 0.1 s before any receiver movement.
		yield return this.StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			Vector3 position = Fade.Lerp(atkPos, executeAtkPosition, _t, Easing.Linear);
			execInfo.atkStatus.setNowPos(position, false);
		}, 0.1f, false));
		execInfo.atkBall.ChgChrIdleOFF();
		execInfo.atkBall.SetOffsetRotZ(0f, false);
		// Only when a shift was needed is the receiver pushed right over 0.2 s, tilting to -10
		// degrees and then settling back upright in 0.1 s.
		if (isRcvMoved)
		{
			Vector3 rcvPos = execInfo.RcvPos;
			List<Coroutine> coList = new List<Coroutine>();
			yield return this.StartCoroutine(Fade.FloatFade(delegate(float _t)
			{
				float roatz = Fade.Lerp(0f, -10f, _t, Easing.Linear);
				Vector3 position = Fade.Lerp(rcvPos, executeRcvPosition, _t, Easing.Linear);
				execInfo.rcvStatus.setNowPos(position, false);
				execInfo.rcvBall.SetOffsetRotZ(roatz, false);
			}, 0.2f, false));
			yield return this.StartCoroutine(Fade.FloatFade(delegate(float _t)
			{
				float roatz = Fade.Lerp(-10f, 0f, _t, Easing.Linear);
				execInfo.rcvBall.SetOffsetRotZ(roatz, false);
			}, 0.1f, false));
		}
		yield break;
	}

	private IEnumerator _AtomicDrop_Shoulder(SeqBattle.AtomicDropExecutionInfo execInfo)
	{
		execInfo.atkBall.BackFireOFF();
		execInfo.rcvBall.ChgChrIdleOFF();
		List<Coroutine> coList = new List<Coroutine>();
		// The attacker's lean and the receiver's squash run in parallel for 0.1 s, and
		// WaitForCoroutineGroup waits for both to finish.
		coList.Add(this.StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			float roatz2 = Fade.Lerp(0f, -20f, _t, Easing.Linear);
			execInfo.atkBall.SetOffsetRotZ(roatz2, false);
		}, 0.1f, false)));
		Vector3 rcvPos = execInfo.RcvPos;
		coList.Add(this.StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			float sclY = Fade.Lerp(1f, 0.8f, _t, Easing.QuadOut);
			float height = Fade.Lerp(0f, 15f, _t, Easing.QuadOut);
			Vector3 position = rcvPos - Vector3.up * height;
			execInfo.rcvStatus.setNowPos(position, false);
			execInfo.rcvBall.SetBodyScale(new Vector2(1f, sclY));
		}, 0.1f, false)));
		yield return this.WaitForCoroutineGroup(coList);
		yield return this.WaitForFixedSeconds(0.2f);
		// The lift target is above the attacker by the attacker's size plus half the receiver's
		// size. A receiver larger than twice the attacker plus its own half gets 1.5× the excess
		// added. For example, attacker 10 and receiver 60 give 40 plus 15, so 55.
		float overheadOffset = execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH * 0.5f;
		Vector3 overheadPos = execInfo.AtkPos + Vector3.up * overheadOffset;
		if (execInfo.atkStatus.sizeH * 2f + execInfo.rcvStatus.sizeH * 0.5f < execInfo.rcvStatus.sizeH)
		{
			overheadPos += Vector3.up * 1.5f * (execInfo.rcvStatus.sizeH - (execInfo.atkStatus.sizeH * 2f + execInfo.rcvStatus.sizeH * 0.5f));
		}
		// The height is measured from the receiver's current y, which is still lowered by 15 from
		// the squash.
		float jumpHeight = overheadPos.y - execInfo.rcvStatus.nowpos.y;
		SoundManagerUI.Instance.PlaySE(SeId.SE_132, 1f);
		yield return this.StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			// Feeding 1 - _t runs the squash in reverse, returning the receiver to scale 1 and
			// rcvPos.
			float sclY = Fade.Lerp(1f, 0.8f, 1f - _t, Easing.QuadOut);
			float height = Fade.Lerp(0f, 15f, 1f - _t, Easing.QuadOut);
			Vector3 position = rcvPos - Vector3.up * height;
			execInfo.rcvStatus.setNowPos(position, false);
			execInfo.rcvBall.SetBodyScale(new Vector2(1f, sclY));
		}, 0.1f, false));
		// Priorities are swapped before the jump so the attacker is drawn in front of the receiver
		// passing over it.
		yield return this.StartCoroutine(this._AtomicDrop_ChangePriority(true, execInfo));
		execInfo.rcvBall.SetCommonJumpTurnTo(overheadPos, jumpHeight * 1.2f, 3f, 180f, 2);
		yield return this.StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			float roatz2 = Fade.Lerp(-20f, 0f, _t, Easing.Linear);
			execInfo.atkBall.SetOffsetRotZ(roatz2, false);
		}, 0.1f, false));
		// The step ends only when the receiver ball reports it is ready, so the execution step
		// starts after the jump has finished.
		yield return this.StartCoroutine(execInfo.rcvBall.WaitForConfReady());
		yield break;
	}
}
