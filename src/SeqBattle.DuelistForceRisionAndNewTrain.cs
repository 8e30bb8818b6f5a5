/*
 * Stages two paired tag special moves in a battle as Unity coroutines that run frame by frame on
 * fixed updates. Both read the same shared battle state (G_SklUseID, G_TagRunID, G_SklHitID,
 * G_SkillType2, G_Ring.ChrList and G_ChrBall) and go through the same order of steps: start the
 * special, move the pair into place, play the cut-in, deal damage, run spMobAnaStart with the
 * damage total, return the pair, then set the phase to TURNEND. spDuelistForceRision does the dash
 * and the area hit itself. spRourkeSweetStart hands the charge to NewTrainMove, which polls hits
 * until the wall check succeeds and returns its damage sum through a callback.
 */
using Beltelio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Niku.Models.Data;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Coroutine for a paired special move: the hitter (hitterID) and its partner (partnerID) leap beside
	/// the target, the hitter dashes onto it, and every enemy in range is hit. Always ends by
	/// setting the phase to TURNEND.
	/// </summary>
	private IEnumerator spDuelistForceRision()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The prefab may be missing, so the fire effect is only built when this returns an object.
		GameObject asset2 = _GetSpOtherEffectPrefab("FIre", "1");
		int damageResult = 0;
		int totalResult = 0;
		int hitDamage = 0;
		int hitterID = this.G_SklUseID;
		int partnerID = this.G_TagRunID;
		// For this sub type the skill user and tag runner swap roles, so hitterID is always the one
		// that dashes and deals damage.
		if (this.G_SkillType2 == TagSpecialData.Type.JohnDoesArrowSub)
		{
			hitterID = this.G_TagRunID;
			partnerID = this.G_SklUseID;
		}
		SeqBattle.StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL, false);
		SeqBattle.SetCharaPat(hitterID, NIKU_ENUMS.DISPPAT.WAIT);
		this.G_ChrBall[hitterID].SetOffsetRotZ(0f, false);
		this.G_ChrBall[partnerID].SetOffsetRotZ(0f, false);
		this.AnotherEffectsDispOnOff(false, new List<int>
		{
			hitterID,
			partnerID
		}, true, false);
		// The partner's starting position is saved here and used as the target of its return jump
		// near the end.
		Vector2 nowpos = this.G_Ring.ChrList[partnerID].nowpos2;
		// Gauges are hidden only when ChkMyClientEnemy is true for the hitter, and they are shown
		// again later under the same check.
		if (SeqBattle.ChkMyClientEnemy(hitterID))
		{
			this.G_ChrLife[hitterID].SetGuageDispOFF();
			this.G_ChrLife[partnerID].SetGuageDispOFF();
		}
		SeqBattle.SetCharaPat(partnerID, NIKU_ENUMS.DISPPAT.WAIT);
		// Every one of the 20 character slots is stopped so nothing drifts while the pair is
		// staged.
		for (int k = 0; k < 20; k++)
		{
			this.G_Ring.ChrList[k].setMoveSpd(0.0);
		}
		float landX = 0f;
		float landY = 0f;
		// The pair lands on the side opposite the target. For example, a target at x = -100 gives
		// landX = 315, so the partner lands at (315, -240) and the hitter at 0.9 of that, (283.5,
		// -216), a little nearer the centre.
		if (this.G_Ring.ChrList[this.G_SklHitID].nowpos.x < 0f)
		{
			landX = 315f;
		}
		else
		{
			landX = -315f;
		}
		landY = -240f;
		this.G_ChrBall[hitterID].SetCommonJumpTurn(this.G_Ring.ChrList[hitterID].nowpos, new Vector2(landX * 0.9f, landY * 0.9f), SD_ROT_RETURNJUMP, 2.4f, 0f, 0f, 0);
		this.G_ChrBall[partnerID].SetCommonJumpTurn(this.G_Ring.ChrList[partnerID].nowpos, new Vector2(landX, landY), SD_ROT_RETURNJUMP, 2.4f, 0f, 0f, 0);
		// Waits until both jumps report CONF_READY.
		while (this.G_ChrBall[hitterID].GetConf() != ChrBall.CONF_STS.CONF_READY || this.G_ChrBall[partnerID].GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		SeqBattle.SetCharaPat(hitterID, NIKU_ENUMS.DISPPAT.ATACK);
		// The camera zooms toward 35% of the landing point, for example (110.25, -84) when landX
		// is 315.
		RingCamera.ZoomInFree(landX * 0.35f, landY * 0.35f, 0.1f, false, null);
		Vector3 targetPos = this.G_Ring.ChrList[this.G_SklHitID].nowpos;
		Vector3 pos = this.G_Ring.ChrList[partnerID].nowpos;
		// The direction is measured from the partner's position to the target, because the dash
		// below starts from the partner's spot.
		Vector3 force = new Vector3(targetPos.x - pos.x, targetPos.y - pos.y, 0f).normalized;
		// Atan2 gives radians from the +x axis, 57.29578 converts them to degrees, and -90 makes 0
		// point along +y. A target straight left gives 180 - 90 = 90, then 270 once 180 is added
		// below.
		float angle = Mathf.Atan2(force.y, force.x) * 57.29578f - 90f;
		this.G_ChrBall[hitterID].SetOffsetRotZ(angle + 180f, false);
		// _StartCutin is retried each fixed update until it accepts, then the loop below waits for
		// the cut-in to finish.
		while (!this._StartCutin(0, true))
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		while (!this._WaitCutinEnd())
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield return this.WaitForFixedSeconds(0.1f);
		// Sorting is switched off during the dash and switched back on only after both characters
		// are back in place.
		this.SortFlag = false;
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25, 1f);
		GameObject fireObj = null;
		ParticleSystem fireParticle = null;
		if (asset2)
		{
			// The fire is parented to the hitter and reset to its origin. Its particle system is
			// stopped, cleared and disabled for one fixed update, then enabled and replayed.
			fireObj = (UnityEngine.Object.Instantiate(asset2, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject);
			if (fireObj != null)
			{
				fireObj.transform.parent = this.G_ChrBall[hitterID].transform;
				fireObj.transform.localScale = Vector3.one;
				fireObj.transform.localPosition = Vector3.zero;
				fireParticle = fireObj.GetComponentInChildren<ParticleSystem>();
				fireParticle.Stop();
				fireParticle.Clear();
				fireParticle.gameObject.SetActive(false);
				yield return YieldInstructionCache.WaitForFixedUpdate;
				if (fireParticle != null)
				{
					fireParticle.gameObject.SetActive(true);
					fireParticle.Play();
					fireParticle.Clear();
				}
				fireObj.SetActive(true);
			}
		}
		RingCamera.ZoomOUT(0.15f);
		yield return this.WaitForFixedSeconds(0.2f);
		// The visual dash runs in a separate coroutine that is not awaited. It moves the ball from
		// the partner's position to the target over 0.25 s, while the logical position jumps to
		// the target at once.
		StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			this.G_ChrBall[hitterID].SetPos(NORVIRIX.Fade.Lerp(pos, targetPos, _t, NORVIRIX.Easing.Linear));
		}, 0.25f, false));
		this.G_Ring.ChrList[hitterID].setNowPos(targetPos, false);
		SeqBattle.SetCharaPat(hitterID, NIKU_ENUMS.DISPPAT.ATACK);
		this.G_ChrBall[hitterID].SetOffsetRotZ(angle + 180f, false);
		this.G_BoundEffect.SetBoundEx(40.0, KUMO_SPD_WAIT, false, 15, false);
		// 0.35 s covers the 0.25 s dash with some margin before the hit resolves.
		yield return this.WaitForFixedSeconds(0.35f);
		this._StartSkillOnomatopoeia(this.G_SklUseID, 30f, 50f, false, 1f, 1f);
		SeqBattle.SetCharaPat(hitterID, NIKU_ENUMS.DISPPAT.WAIT);
		this.G_ChrBall[hitterID].SetOffsetRotZ(0f, false);
		Vector2 nowPos = Vector2.zero;
		bool firstEffect = false;
		totalResult = 0;
		// The skill rank sets both the impact effect's scale and the hit radius.
		int charaSkillRank = StageDataManager.Instance.GetCharaSkillRank2(this.G_SklUseID);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
		GameObject effect = ParticleEffect.Instance.SetEffect(this.G_Ring.ChrList[this.G_SklHitID].nowpos.x, this.G_Ring.ChrList[this.G_SklHitID].nowpos.y, this.G_ChrBall[this.G_SklHitID].BallWidget, ParticleEffect.EFCNO.CNT, false, 0f, null, 1);
		if (effect)
		{
			GameObject gameObject = effect.transform.FindChild("base").gameObject;
			if (gameObject)
			{
				// Ranks 1 to 3 scale the effect to 1.0, 1.1 and 1.2, and rank 4 uses a shared
				// constant. Any other rank keeps the prefab's own scale.
				switch (charaSkillRank)
				{
				case 1:
					gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
					break;
				case 2:
					gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
					break;
				case 3:
					gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
					break;
				case 4:
					gameObject.transform.localScale = new Vector3(GOUKARIN_FIRE_FEATHER_WAIT_TIME, GOUKARIN_FIRE_FEATHER_WAIT_TIME, GOUKARIN_FIRE_FEATHER_WAIT_TIME);
					break;
				}
			}
			UnityEngine.Object.Destroy(effect, 5f);
		}
		if (fireParticle)
		{
			fireParticle.Stop();
		}
		List<int> list = new List<int>();
		ChrStatus chrStatus = this.G_Ring.ChrList[hitterID];
		// The radius is 70 unless _circlea_hit_area has an entry for this rank.
		float hitRadius = 70f;
		if (this._circlea_hit_area.ContainsKey(charaSkillRank))
		{
			hitRadius = this._circlea_hit_area[charaSkillRank];
		}
		// The candidates are every slot except the hitter that is not on the attacking team and is
		// in use, alive, not a summon and not invisible.
		for (int targetID = 0; targetID < 20; targetID++)
		{
			if (targetID != hitterID)
			{
				if (!SeqBattle.ChkTeamAtack(targetID))
				{
					ChrStatus chrStatus2 = this.G_Ring.ChrList[targetID];
					if (chrStatus2.chkUseChara())
					{
						if (chrStatus2.chkAliveChara(false))
						{
							if (!chrStatus2.chkSummonsChara())
							{
								if (!chrStatus2.IsInvisible)
								{
									Vector2 enemyPos = this.G_Ring.ChrList[targetID].nowpos;
									// Larger targets are easier to reach: for example, a radius of
									// 70 with sizeH 20 gives 70 + 30 = 100, measured from the
									// hitter's logical position, which is now the target's spot.
									float rad = hitRadius + this.G_Ring.ChrList[targetID].sizeH * 1.5f;
									if (NikuMath.ChkHitPosition(chrStatus.nowpos.x, chrStatus.nowpos.y, this.G_Ring.ChrList[targetID].nowpos.x, this.G_Ring.ChrList[targetID].nowpos.y, rad))
									{
										// SE_28 already played at impact, so it plays once more on
										// the first hit only.
										if (!firstEffect)
										{
											Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
											firstEffect = true;
										}
										// The weakness check and the hit effects use G_PhaseID as
										// the attacker, while the damage is credited to
										// G_SklUseID.
										bool bWeak = SeqBattle.ChkHitWeak(targetID, this.G_Ring.G_PhaseID, -1, true, false, false);
										damageResult = this.GetSkillDamageWeakCheck(targetID, bWeak);
										if (bWeak)
										{
											this._SetSkillEffectWeak(this.G_Ring.G_PhaseID, targetID, this.G_Ring.ChrList[this.G_Ring.G_PhaseID].nowpos2, enemyPos, nowPos, 0.2f);
										}
										else
										{
											this._SetSkillHitEffect(this.G_Ring.G_PhaseID, targetID, enemyPos, 0.2f, false, bWeak, this.G_Ring.ChrList[this.G_Ring.G_PhaseID], 1f, 1f, false);
										}
										this.G_ChrBall[targetID].SetKnockBack();
										// The main target and the bystanders call the damage
										// update with different third arguments, -1 and 3.
										if (targetID == this.G_SklHitID)
										{
											hitDamage = (int)this.ACTUAL_SP_UpdateDmage(targetID, this.G_SklUseID, damageResult, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
										}
										else
										{
											hitDamage = (int)this.ACTUAL_SP_UpdateDmage(targetID, this.G_SklUseID, damageResult, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
										}
										this.SetHitDmagePos(targetID, this.G_SklUseID, hitDamage, false, false, true);
										SeqBattle.SetCharaPat(targetID, NIKU_ENUMS.DISPPAT.DMAGE);
										this.G_ChrBall[targetID].ChgChrIdleON();
										// The hit IDs are kept so these characters can be put back
										// to WAIT once the move ends.
										list.Add(targetID);
										// The summed damage is passed to spMobAnaStart.
										totalResult += hitDamage;
									}
								}
							}
						}
					}
				}
			}
		}
		yield return this.WaitForFixedSeconds(0.15f);
		this.G_ChrBall[hitterID].SetOffsetRotZ(0f, false);
		// The speeds are zeroed again because the knockbacks above may have set them.
		for (int k = 0; k < 20; k++)
		{
			this.G_Ring.ChrList[k].setMoveSpd(0.0);
		}
		if (SeqBattle.ChkMyClientEnemy(hitterID))
		{
			// The gauge comes back only for a character that is not playing its death effect.
			if (!this.G_ChrBall[hitterID].G_DeadEffectFlg)
			{
				this.G_ChrLife[hitterID].SetGuageDispON();
			}
			if (!this.G_ChrBall[partnerID].G_DeadEffectFlg)
			{
				this.G_ChrLife[partnerID].SetGuageDispON();
			}
		}
		yield return this.StartCoroutine(this.spMobAnaStart(totalResult));
		this.AnotherEffectsDispOnOff(true, new List<int>
		{
			hitterID,
			partnerID
		}, true, false);
		this.G_ChrBall[hitterID].ChgChrIdleON();
		this.G_ChrBall[partnerID].ChgChrIdleON();
		SeqBattle.SetCharaPat(hitterID, NIKU_ENUMS.DISPPAT.WAIT);
		// Only the partner jumps back, to the position saved at the start, and the hitter stays at
		// the target spot.
		this.G_ChrBall[partnerID].SetCommonJump(this.G_Ring.ChrList[partnerID].nowpos, nowpos, 80f, 4f);
		while (this.G_ChrBall[hitterID].GetConf() != ChrBall.CONF_STS.CONF_READY || this.G_ChrBall[partnerID].GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		while (this.G_ChrBall[hitterID].GetConf() != ChrBall.CONF_STS.CONF_READY || this.G_ChrBall[partnerID].GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		this.SortFlag = true;
		foreach (int _chrID in list)
		{
			SeqBattle.SetCharaPat(_chrID, NIKU_ENUMS.DISPPAT.WAIT);
			this.G_ChrBall[_chrID].ChgChrIdleON();
		}
		// The same status flag is cleared on both the hitter and the partner.
		this.G_Ring.ChrList[hitterID].clrStatusFlag(134217728UL);
		this.G_Ring.ChrList[partnerID].clrStatusFlag(134217728UL);
		// The fire object lives until the move ends and is destroyed only if it was created.
		if (fireObj != null)
		{
			UnityEngine.Object.Destroy(fireObj);
		}
		this.SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
		yield break;
	}

	/// <summary>
	/// Runs the carried-charge special: the pair jumps, the carrier takes its partner, the cut-in
	/// plays, NewTrainMove charges, the mob animation plays, both return to their saved spots, and
	/// the phase is set to TURNEND.
	/// </summary>
	private IEnumerator spRourkeSweetStart()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		ChrLife _mainLife = this.G_ChrLife[this.G_SklUseID];
		ChrLife _subLife = this.G_ChrLife[this.G_TagRunID];
		// The starting positions are captured before any movement so that newTrainReturnJump can
		// bring both back to them.
		Vector2 _mainPos = this.G_Ring.ChrList[this.G_SklUseID].nowpos2;
		Vector2 _subPos = this.G_Ring.ChrList[this.G_TagRunID].nowpos2;
		SeqBattle.StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL, false);
		double _carryWaitMax = 0.0;
		// NewTrainPartnerJump reports a double through its callback, and that value is used both
		// for NewTrainCarrySub and as the charge direction.
		yield return base.StartCoroutine(this.NewTrainPartnerJump(this.G_SklUseID, this.G_TagRunID, delegate(double _t)
		{
			_carryWaitMax = _t;
		}));
		// IsMain decides whether the skill user or the tag runner becomes the carrier (_mainID).
		// The other character becomes _subID.
		bool _isSktTagRun = TagSpecialDataTypeExtensions.IsMain(this.G_SkillType2);
		int _mainID = _isSktTagRun ? this.G_SklUseID : this.G_TagRunID;
		int _subID = _isSktTagRun ? this.G_TagRunID : this.G_SklUseID;
		ChrStatus _mainCS = this.G_Ring.ChrList[_mainID];
		ChrStatus _subCS = this.G_Ring.ChrList[_subID];
		ChrBall _mainBall = this.G_ChrBall[_mainID];
		ChrBall _subBall = this.G_ChrBall[_subID];
		this.NewTrainCarrySub(_mainID, _subID, _carryWaitMax);
		yield return base.StartCoroutine(this.StartToEndCutinCo(null, null, null));
		int loseMobs = 0;
		// The value from the partner jump is passed as _tgtAng. The callback only fires after the
		// charge and its 0.5 s settle, giving the damage sum.
		yield return base.StartCoroutine(this.NewTrainMove(_mainID, _subID, _carryWaitMax, delegate(int _t)
		{
			loseMobs = _t;
		}));
		yield return base.StartCoroutine(this.spMobAnaStart(loseMobs));
		// The return jump takes the original skill user and tag runner IDs rather than main and
		// sub, paired with their saved positions.
		yield return base.StartCoroutine(this.newTrainReturnJump(this.G_SklUseID, this.G_TagRunID, _mainPos, _subPos));
		if (SeqBattle.ChkMyClientEnemy(this.G_SklUseID))
		{
			this.G_ChrLife[this.G_SklUseID].SetGuageDispON();
			this.G_ChrLife[this.G_TagRunID].SetGuageDispON();
		}
		this._DispSpChrEffectJump(true, new int[]
		{
			this.G_SklUseID,
			this.G_TagRunID
		});
		// Every character in ChrList is stopped before the closing wait.
		foreach (ChrStatus chrStatus in this.G_Ring.ChrList)
		{
			chrStatus.setMoveSpd(0.0);
		}
		yield return this.WaitForFixedSeconds(0.5f);
		this.G_ChrBall[this.G_SklUseID].ChgChrIdleON();
		this.G_ChrBall[this.G_TagRunID].ChgChrIdleON();
		// Clears the flag that NewTrainMove set on the carrier, plus a separate flag on the
		// partner.
		SeqBattle.ClrCharaStatus(_mainID, 268435456UL);
		SeqBattle.ClrCharaStatus(_subID, 134217728UL);
		this.SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
		yield break;
	}

	/// <summary>
	/// The carrying fighter charges along _tgtAng with its partner until the pair meets a rope
	/// (NewTrainWallCheck moves both), damaging every target it touches on the way. The damage
	/// total is handed to _callBack.
	/// </summary>
	private IEnumerator NewTrainMove(int _mainID, int _subID, double _tgtAng, Action<int> _callBack)
	{
		ChrStatus mainChr = this.G_Ring.ChrList[_mainID];
		ChrStatus subChr = this.G_Ring.ChrList[_subID];
		// The carrier is sorted by depth during the charge; the bit is cleared when the move ends.
		SeqBattle.SetCharaStatus(_mainID, 268435456UL);
		// Half the base speed, as in the other paired charges.
		mainChr.setMoveDir(_tgtAng);
		mainChr.setMoveSpd(GetBaseSpd() * 1d * 0.5);
		int dmageSum = 0;
		List<int> hitIDList = new List<int>();
		// The wall check runs before each hit check, so the frame of contact deals no damage.
		// dmageSum and hitIDList carry over from frame to frame.
		while (!this.NewTrainWallCheck(_mainID, _subID))
		{
			dmageSum = this.NewTrainHitCheck(_mainID, _subID, dmageSum, hitIDList, false);
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// On contact, the bound effect plays and both characters are halted.
		SetBoundEffect(30f, 0.5f, true);
		mainChr.setMoveSpd(0d);
		subChr.setMoveSpd(0d);
		// The callback runs only after this 0.5 s pause, so the caller's damage total stays 0
		// until then.
		yield return this.WaitForFixedSeconds(0.5f);
		_callBack(dmageSum);
	}
}
