/*
 * Coroutines for a battle sequence that stage two skills: they move character balls, run squash,
 * recoil and fall tweens, apply damage and wait on animations between steps. RunAwayRandome picks
 * an attacker and a defender from the skill type. It throws the defender off toward a corner post,
 * slides it back into contact with the attacker, and then drives both forward. Any other target
 * they touch is carried along until the wall check passes, and damage is applied to every
 * character collected. The three FinaleOfClumblingJustice coroutines share one info object that
 * holds balls, statuses, positions and acceleration scripts, and Exec writes the summed damage
 * back into it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Ends by putting the phase in TURNEND, so every wait loop here must finish before the turn
	/// moves on. The ball and life gauge states switched off at the start are switched back on only
	/// at the end.
	/// </summary>
	private IEnumerator RunAwayRandome()
	{
		yield return new WaitForFixedUpdate();
		// Maps each carried character id to its weak-hit flag. Key lookup keeps a character from
		// being collected or damaged twice.
		Dictionary<int, bool> dicHitChrID = new Dictionary<int, bool>();
		bool zUndead = true;
		int _nTotalDamage = 0;
		bool zAttackMain = this.G_SkillType2.IsMain();
		// When the skill type is main, the skill user attacks and the tagged runner defends;
		// otherwise the two roles are swapped.
		int nAtkId = zAttackMain ? this.G_SklUseID : this.G_TagRunID;
		int nDefId = zAttackMain ? this.G_TagRunID : this.G_SklUseID;
		ChrBall atkBall = this.G_ChrBall[nAtkId];
		ChrBall defBall = this.G_ChrBall[nDefId];
		ChrLife atkLife = this.G_ChrLife[nAtkId];
		ChrLife defLife = this.G_ChrLife[nDefId];
		ChrStatus atkStatus = this.G_Ring.ChrList[nAtkId];
		ChrStatus defStatus = this.G_Ring.ChrList[nDefId];
		atkBall.ChgChrIdleOFF();
		defBall.ChgChrIdleOFF();
		// Positions are saved before any movement so both characters can jump back to them after
		// the skill.
		Vector2 pre_pos1 = atkStatus.nowpos2;
		Vector2 pre_pos2 = defStatus.nowpos2;
		this._DispSpChrEffectJump(false, new int[]
		{
			nAtkId,
			nDefId
		});
		SeqBattle.StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL, false);
		if (SeqBattle.ChkMyClientEnemy(atkStatus.getChrid()))
		{
			atkLife.SetGuageDispOFF();
			defLife.SetGuageDispOFF();
		}
		// SortFlag stays off for the whole skill and is set back to true just before the phase
		// ends.
		this.SortFlag = false;
		// A 0.15 s squash (10 units down, height scaled to 0.8) followed by a 0.15 s rebound plays
		// on both characters before the jump.
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			atkBall.SetOffsetPos(new Vector2(0f, NORVIRIX.Fade.Lerp(0f, -10f, _t, NORVIRIX.Easing.QuadOut)));
			atkBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.8f, _t, NORVIRIX.Easing.QuadOut)));
			defBall.SetOffsetPos(new Vector2(0f, NORVIRIX.Fade.Lerp(0f, -10f, _t, NORVIRIX.Easing.QuadOut)));
			defBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.8f, _t, NORVIRIX.Easing.QuadOut)));
		}, 0.15f, false));
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			atkBall.SetOffsetPos(new Vector2(0f, NORVIRIX.Fade.Lerp(-10f, 0f, _t, NORVIRIX.Easing.QuadOut)));
			atkBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(0.8f, 1f, _t, NORVIRIX.Easing.QuadOut)));
			defBall.SetOffsetPos(new Vector2(0f, NORVIRIX.Fade.Lerp(-10f, 0f, _t, NORVIRIX.Easing.QuadOut)));
			defBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(0.8f, 1f, _t, NORVIRIX.Easing.QuadOut)));
		}, 0.15f, false));
		// The stage block of the attacker's x picks the post. Block 10 or less uses post 0 with a
		// 90 degree turn, any other block uses post 1 with KMO_TURN_ROT. The landing point lies
		// 500 units from the post along the degree angle, which is converted to radians for Cos
		// and Sin.
		if (NikuMath.PostoStageBlockX(atkStatus.nowpos.x) <= 10)
		{
			double postAngle = NikuMath.GetPoint2Ang(defStatus.nowpos2, NIKU_DATA.ComboPostTop[0]);
			Vector2 value = new Vector2((float)(500.0 * Math.Cos(postAngle / 180.0 * 3.1415926535897931)) + NIKU_DATA.ComboPostTop[0].x, (float)(500.0 * Math.Sin(postAngle / 180.0 * 3.1415926535897931)) + NIKU_DATA.ComboPostTop[0].y);
			defBall.SetCommonJumpTurn(defStatus.nowpos2, value, 200f, 4f, 0f, 90f, 0);
		}
		else
		{
			double postAngle = NikuMath.GetPoint2Ang(defStatus.nowpos2, NIKU_DATA.ComboPostTop[1]);
			Vector2 value2 = new Vector2((float)(500.0 * Math.Cos(postAngle / 180.0 * 3.1415926535897931)) + NIKU_DATA.ComboPostTop[1].x, (float)(500.0 * Math.Sin(postAngle / 180.0 * 3.1415926535897931)) + NIKU_DATA.ComboPostTop[1].y);
			defBall.SetCommonJumpTurn(defStatus.nowpos2, value2, 200f, 4f, 0f, KMO_TURN_ROT, 0);
		}
		base.StartCoroutine(defBall.ShadowScaleOut(0.15f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		// point2Ang runs from G_VectED to G_VectST and becomes the travel direction of the strike.
		// turnRot is the rotation from -90 degrees to that angle, and it is reused later for the
		// return jumps.
		double point2Ang = NikuMath.GetPoint2Ang(this.G_VectED, this.G_VectST);
		atkStatus.setMoveDir(point2Ang);
		float turnRot = (float)NikuMath.GetRot2RotVal(-90.0, point2Ang);
		// A main attacker jumps in place. Otherwise the attacker lands where the defender stood,
		// with clamping applied when it sits in the boss slot.
		if (zAttackMain)
		{
			atkBall.SetCommonJumpTurn(atkStatus.nowpos2, atkStatus.nowpos2, 200f, 4f, 0f, turnRot, 0);
		}
		else if (RingCashManager.GetBossSlot() == nAtkId)
		{
			Vector2 landPos = pre_pos2;
			// Keeps the boss inside x -300..300 and y -260..440 with a 2-unit margin. For example,
			// with sizeH 40 and x -280, -320 is at or below -300, so x becomes -300 + 40 + 2 =
			// -258.
			if (landPos.x - atkStatus.sizeH <= -300f)
			{
				landPos.x = -300f + atkStatus.sizeH + 2f;
			}
			if (landPos.x + atkStatus.sizeH >= 300f)
			{
				landPos.x = 300f - atkStatus.sizeH - 2f;
			}
			if (landPos.y - atkStatus.sizeH <= -260f)
			{
				landPos.y = -260f + atkStatus.sizeH + 2f;
			}
			if (landPos.y + atkStatus.sizeH >= 440f)
			{
				landPos.y = 440f - atkStatus.sizeH - 2f;
			}
			atkBall.SetCommonJumpTurn(atkStatus.nowpos2, landPos, 200f, 4f, 0f, turnRot, 0);
		}
		else
		{
			atkBall.SetCommonJumpTurn(atkStatus.nowpos2, pre_pos2, 200f, 4f, 0f, turnRot, 0);
		}
		// Both jumps must report CONF_READY before the defender is repositioned; otherwise it
		// would be moved mid-flight.
		while (atkBall.GetConf() != ChrBall.CONF_STS.CONF_READY || defBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return new WaitForFixedUpdate();
		}
		yield return this.WaitForFixedSeconds(0.1f);
		// The defender is placed 500 units from the attacker, opposite to point2Ang. With
		// point2Ang 0 it appears at (atk.x - 500, atk.y).
		Vector2 defStartPos = new Vector2((float)(-500.0 * Math.Cos(point2Ang / 180.0 * 3.1415926535897931)) + atkStatus.nowpos2.x, (float)(-500.0 * Math.Sin(point2Ang / 180.0 * 3.1415926535897931)) + atkStatus.nowpos2.y);
		defStatus.setMoveDir(point2Ang);
		defBall.SetOffsetRotZ(turnRot, false);
		defStatus.setNowPos(new Vector3(defStartPos.x, defStartPos.y, defStatus.nowpos.z), false);
		defBall.SetPriority(856);
		// The slide ends at the sum of both radii from the attacker, so the two balls meet edge to
		// edge.
		Vector2 ang2Vect = NikuMath.GetAng2Vect(-(float)(atkStatus.sizeH + defStatus.sizeH), point2Ang);
		Vector2 _end = new Vector2(ang2Vect.x + atkStatus.nowpos2.x, ang2Vect.y + atkStatus.nowpos2.y);
		defBall.SetCommonMove(defStartPos, _end, 7f);
		base.StartCoroutine(defBall.ShadowScaleIn(0.15f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		while (defBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return new WaitForFixedUpdate();
		}
		// The recoil pushes both characters 20% of their summed radii along point2Ang and then
		// eases them back, each leg taking 0.15 s.
		Vector2 recoilOffset = NikuMath.GetAng2Vect((float)(atkStatus.sizeH + defStatus.sizeH) * 0.2f, point2Ang);
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			atkBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.85f, _t, NORVIRIX.Easing.QuadOut)));
			atkBall.SetOffsetPos(NORVIRIX.Fade.Lerp(Vector2.zero, recoilOffset, _t, NORVIRIX.Easing.QuadOut));
			defBall.SetOffsetPos(NORVIRIX.Fade.Lerp(Vector2.zero, recoilOffset, _t, NORVIRIX.Easing.QuadOut));
		}, 0.15f, false));
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			atkBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(0.85f, 1f, _t, NORVIRIX.Easing.QuadOut)));
			atkBall.SetOffsetPos(NORVIRIX.Fade.Lerp(recoilOffset, Vector2.zero, _t, NORVIRIX.Easing.QuadOut));
			defBall.SetOffsetPos(NORVIRIX.Fade.Lerp(recoilOffset, Vector2.zero, _t, NORVIRIX.Easing.QuadOut));
		}, 0.15f, false));
		// The first loop retries until the cut-in starts. The second waits until it ends.
		while (!this._StartCutin(0, true))
		{
			yield return new WaitForFixedUpdate();
		}
		while (!this._WaitCutinEnd())
		{
			yield return new WaitForFixedUpdate();
		}
		dicHitChrID.Clear();
		atkStatus.setSklPow(1.0);
		defStatus.setSklPow(1.0);
		// Both characters get the same speed, about 0.35 of the base speed (a base speed of 10
		// gives 3.5), so they move as one.
		double strikeSpeed = SeqBattle.GetBaseSpd() * 1.0 * 0.34999999403953552;
		atkStatus.setMoveSpd(strikeSpeed);
		defStatus.setMoveSpd(strikeSpeed);
		// The effect is spawned at the midpoint of the pair and placed under the layer of the
		// larger character. A tie goes to the attacker. It is then raised by half that body's
		// height and unrotated.
		GameObject obj = ParticleEffect.Instance.SetEffect(NikuMath.GetMedPoint(atkStatus.nowpos2, defStatus.nowpos2).x, NikuMath.GetMedPoint(atkStatus.nowpos2, defStatus.nowpos2).y, atkBall.BallWidget, ParticleEffect.EFCNO.CNT, false, 0f, null, 1);
		if (obj != null)
		{
			Vector3 localPosition = Vector3.zero;
			if (RingCashManager.GetCharaSize(nAtkId) >= RingCashManager.GetCharaSize(nDefId))
			{
				atkBall.SetChrBottomLayer(obj);
				localPosition = obj.transform.localPosition;
				Vector2 bodySize = atkBall.GetBodySize();
				localPosition = new Vector3(localPosition.x, localPosition.y + bodySize.y / 2f, localPosition.z);
			}
			else
			{
				defBall.SetChrBottomLayer(obj);
				localPosition = obj.transform.localPosition;
				Vector2 bodySize2 = defBall.GetBodySize();
				localPosition = new Vector3(localPosition.x, localPosition.y + bodySize2.y / 2f, localPosition.z);
			}
			obj.transform.localPosition = localPosition;
			obj.transform.localEulerAngles = Vector3.zero;
		}
		// The bound effect keeps running for the whole sweep and is replaced by a fixed value once
		// the wall is reached.
		SeqBattle.SetBoundEffectEndless(5f);
		while (zUndead)
		{
			// Scans all 20 slots except the pair itself, and only targets not already collected.
			for (int nChrId = 0; nChrId < 20; nChrId++)
			{
				ChrStatus target = this.G_Ring.ChrList[nChrId];
				if (nChrId != nAtkId && nChrId != nDefId)
				{
					if (SeqBattle.isTargetChr(nChrId))
					{
						if (!dicHitChrID.ContainsKey(nChrId))
						{
							float dx = target.nowpos.x - atkStatus.nowpos.x;
							float dy = target.nowpos.y - atkStatus.nowpos.y;
							// Contact is reached when the centre distance is at most the sum of
							// the radii. With sizes 30 and 20, dx 30 and dy 40 give 50, which
							// counts as a hit.
							if (Math.Sqrt((double)(dx * dx + dy * dy)) <= (double)atkStatus.sizeH + (double)target.sizeH)
							{
								// A caught character copies the attacker's direction and speed, so
								// it is pushed along with the pair.
								target.setMoveDir(atkStatus.getMoveDir());
								target.setMoveSpd(atkStatus.getMoveSpd());
								bool isWeak = false;
								if (SeqBattle.ChkHitWeak(nChrId, nAtkId, -1, true, false, false))
								{
									isWeak = true;
								}
								dicHitChrID.Add(nChrId, isWeak);
							}
						}
					}
				}
			}
			// The loop exits only when NejimawashiWallCheck succeeds. It then stops the pair and
			// every carried character; otherwise it waits one fixed step and scans again.
			zUndead = false;
			if (this.NejimawashiWallCheck(nAtkId, nDefId, dicHitChrID))
			{
				atkStatus.setMoveSpd(0.0);
				defStatus.setMoveSpd(0.0);
				foreach (int hitChrId in dicHitChrID.Keys)
				{
					this.G_Ring.ChrList[hitChrId].setMoveSpd(0.0);
				}
				SeqBattle.SetBoundEffectValue(SeqBattle.PB_1ST_JUMP_SPEED);
			}
			else
			{
				zUndead = true;
				yield return new WaitForFixedUpdate();
			}
		}
		// Damage from every carried character adds up into _nTotalDamage. zCheckWeak is left
		// holding the flag of the last entry enumerated, and the hit effect below uses that value.
		bool zCheckWeak = false;
		int damage = 0;
		Dictionary<int, bool>.Enumerator enumerator2 = dicHitChrID.GetEnumerator();
		try
		{
			while (enumerator2.MoveNext())
			{
				KeyValuePair<int, bool> keyValuePair = enumerator2.Current;
				zCheckWeak = keyValuePair.Value;
				int skillDamageWeakCheck = this.GetSkillDamageWeakCheck(keyValuePair.Key, zCheckWeak);
				HitManager.setHit(nAtkId, keyValuePair.Key, atkStatus.nowpos2);
				damage = (int)this.ACTUAL_SP_UpdateDmage(keyValuePair.Key, this.G_Ring.G_PhaseID, skillDamageWeakCheck, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
				_nTotalDamage += damage;
				this.SetHitDmagePos(keyValuePair.Key, nAtkId, damage, true, false, true);
				// The bound effect is finished for each hit, except when the target is the boss
				// slot and its dead effect flag is set.
				if (keyValuePair.Key != RingCashManager.GetBossSlot() || !this.G_ChrBall[keyValuePair.Key].G_DeadEffectFlg)
				{
					SeqBattle.SetBoudEffectFinish();
				}
			}
		}
		finally
		{
			enumerator2.Dispose();
		}
		// Only the first collected key gets the skill hit effect; with no hits, none is shown.
		if (dicHitChrID.Count > 0)
		{
			using (Dictionary<int, bool>.KeyCollection.Enumerator enumerator3 = dicHitChrID.Keys.GetEnumerator())
			{
				if (enumerator3.MoveNext())
				{
					int key = enumerator3.Current;
					this._SetSkillHitEffect(nAtkId, key, this.G_Ring.ChrList[key].nowpos2, 0.2f, true, zCheckWeak, atkStatus, 1f, 1f, false);
				}
			}
		}
		this._StartSkillOnomatopoeia(nAtkId, atkStatus.nowpos2.x, atkStatus.nowpos2.y, false, 1f, 1f);
		yield return this.WaitForFixedSeconds(1.5f);
		SeqBattle.SetBoudEffectFinish();
		UnityEngine.Object.Destroy(obj);
		// After 1.5 s the effect object is destroyed and every slot is stopped, including carried
		// characters still moving.
		for (int i = 0; i < 20; i++)
		{
			this.G_Ring.ChrList[i].setMoveSpd(0.0);
		}
		yield return this.WaitForFixedSeconds(0.5f);
		// The summed damage is passed on and awaited before the return jumps start.
		yield return base.StartCoroutine(this.spMobAnaStart(_nTotalDamage));
		// Both characters jump back to their pre-skill positions, unrotating from turnRot to 0.
		atkBall.SetCommonJumpTurn(atkStatus.nowpos2, pre_pos1, 200f, 4f, turnRot, 0f, 0);
		defBall.SetCommonJumpTurn(defStatus.nowpos2, pre_pos2, 200f, 4f, turnRot, 0f, 0);
		while (atkBall.GetConf() != ChrBall.CONF_STS.CONF_READY || defBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return new WaitForFixedUpdate();
		}
		// All speeds are zeroed again after the return jumps, before gauges, idle animations and
		// sorting are restored.
		for (int i = 0; i < 20; i++)
		{
			this.G_Ring.ChrList[i].setMoveSpd(0.0);
		}
		if (SeqBattle.ChkMyClientEnemy(atkStatus.getChrid()))
		{
			atkLife.SetGuageDispON();
			defLife.SetGuageDispON();
		}
		this._DispSpChrEffectJump(true, new int[]
		{
			nAtkId,
			nDefId
		});
		this.SortFlag = true;
		atkBall.ChgChrIdleON();
		defBall.ChgChrIdleON();
		this.SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
		yield break;
	}

	/// <summary>
	/// Places the main attacker half its radius left of ring centre and the sub attacker half its
	/// radius right. Both use the attack pose and are turned opposite ways. Every acceleration
	/// script is then animated in reverse, and its flag object is hidden only after all of them
	/// finish.
	/// </summary>
	private IEnumerator FinaleOfClumblingJusticePrepare(SeqBattle.FinaleOfClumblingJusticeInfo _sklInfo)
	{
		yield return new WaitForFixedUpdate();
		_sklInfo.atkMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		_sklInfo.atkSubStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		_sklInfo.atkMainStatus.setNowPos(NIKU.RING_CENTER_POS3 + Vector3.left * (_sklInfo.atkMainStatus.sizeH / 2f), false);
		_sklInfo.atkSubStatus.setNowPos(NIKU.RING_CENTER_POS3 + Vector3.right * (_sklInfo.atkSubStatus.sizeH / 2f), false);
		_sklInfo.atkMainBall.SetPos(NIKU.RING_CENTER_POS3 + Vector3.left * (_sklInfo.atkMainStatus.sizeH / 2f));
		_sklInfo.atkSubBall.SetPos(NIKU.RING_CENTER_POS3 + Vector3.right * (_sklInfo.atkSubStatus.sizeH / 2f));
		_sklInfo.atkMainBall.SetOffsetRotZ(KMO_TURN_ROT, false);
		_sklInfo.atkSubBall.SetOffsetRotZ(90f, false);
		// Collecting each wait coroutine lets WaitForCoroutineGroup block until the slowest
		// animation ends.
		List<UnityEngine.Coroutine> waitIDList = new List<UnityEngine.Coroutine>();
		foreach (CommonAcceleration item in _sklInfo.accelerationScriptList)
		{
			item.AnimateReverse();
			waitIDList.Add(item.WaitForAnimation());
		}
		yield return this.WaitForCoroutineGroup(waitIDList);
		foreach (CommonAcceleration item2 in _sklInfo.accelerationScriptList)
		{
			item2.SetFlagObjectDisplay(false);
		}
		_sklInfo.atkMainBall.ChgChrIdleOFF();
		_sklInfo.atkSubBall.ChgChrIdleOFF();
	}

	/// <summary>
	/// Clears one status flag bit on both attackers and a different bit on both receivers. Then it
	/// sets draw priorities after the end of the frame, in the order 853 for the sub attacker, 849
	/// for the main attacker, 848 for the main receiver and 844 for the sub receiver.
	/// </summary>
	private IEnumerator FinaleOfClumblingJusticeExec(SeqBattle.FinaleOfClumblingJusticeInfo _sklInfo)
	{
		yield return new WaitForFixedUpdate();
		_sklInfo.atkMainStatus.clrStatusFlag(134217728UL);
		_sklInfo.atkSubStatus.clrStatusFlag(134217728UL);
		_sklInfo.rcvMainStatus.clrStatusFlag(268435456UL);
		_sklInfo.rcvSubStatus.clrStatusFlag(268435456UL);
		this.SortFlag = false;
		yield return new WaitForEndOfFrame();
		_sklInfo.atkMainBall.SetPriority(849);
		_sklInfo.atkSubBall.SetPriority(853);
		_sklInfo.rcvMainBall.SetPriority(848);
		_sklInfo.rcvSubBall.SetPriority(844);
		// maxRcvSize is the larger receiver radius. It keeps the stacked sub attacker clear of whichever
		// receiver is bigger.
		float maxRcvSize = (_sklInfo.rcvMainStatus.sizeH < _sklInfo.rcvSubStatus.sizeH) ? _sklInfo.rcvSubStatus.sizeH : _sklInfo.rcvMainStatus.sizeH;
		// Both receivers sit stackHeight above atkMainPos, offset half their radius left and
		// right. The sub attacker sits higher again by maxRcvSize plus its own radius, and it is
		// upright while the receivers are flipped 180 degrees.
		float stackHeight = _sklInfo.atkMainStatus.sizeH * SeqBattle.PHANTOM_FALL_SCALE;
		_sklInfo.atkSubStatus.setNowPos(_sklInfo.atkMainPos + Vector3.up * maxRcvSize + Vector3.up * (stackHeight + _sklInfo.atkSubStatus.sizeH), false);
		_sklInfo.rcvMainStatus.setNowPos(_sklInfo.atkMainPos + Vector3.left * (_sklInfo.rcvMainStatus.sizeH / 2f) + Vector3.up * stackHeight, false);
		_sklInfo.rcvSubStatus.setNowPos(_sklInfo.atkMainPos + Vector3.right * (_sklInfo.rcvSubStatus.sizeH / 2f) + Vector3.up * stackHeight, false);
		_sklInfo.atkSubBall.SetOffsetRotZ(0f, false);
		_sklInfo.rcvMainBall.SetOffsetRotZ(180f, false);
		_sklInfo.rcvSubBall.SetOffsetRotZ(180f, false);
		List<UnityEngine.Coroutine> waitIDList = new List<UnityEngine.Coroutine>();
		waitIDList.Add(base.StartCoroutine(_sklInfo.atkSubBall.ShadowScaleIn(0.3f, 0f, 0f, 0f, NORVIRIX.Easing.Linear)));
		waitIDList.Add(base.StartCoroutine(_sklInfo.rcvMainBall.ShadowScaleIn(0.3f, 0f, 0f, 0f, NORVIRIX.Easing.Linear)));
		waitIDList.Add(base.StartCoroutine(_sklInfo.rcvSubBall.ShadowScaleIn(0.3f, 0f, 0f, 0f, NORVIRIX.Easing.Linear)));
		// Shadows grow in while a QuadIn tween drops the three stacked characters from the
		// ShootUpHeight offset to zero. All four coroutines take 0.3 s and are awaited together.
		waitIDList.Add(base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			Vector2 offsetPos = NikuEase.Lerp(SeqBattle.FinaleOfClumblingJusticeConst.ShootUpHeight, Vector2.zero, _t, NikuEase.EASING.QuadIn);
			_sklInfo.atkSubBall.SetOffsetPos(offsetPos);
			_sklInfo.rcvMainBall.SetOffsetPos(offsetPos);
			_sklInfo.rcvSubBall.SetOffsetPos(offsetPos);
		}, 0.3f, false)));
		yield return this.WaitForCoroutineGroup(waitIDList);
		this._StartSkillOnomatopoeia(_sklInfo.atkMainId, 100f, 120f, false, 1f, 1f);
		this._SetSkillHitEffect(_sklInfo.skillUseId, _sklInfo.rcvMainId, _sklInfo.rcvMainPos, 0.25f, false, false, _sklInfo.skillUseStatus, 0.7f, 0.7f, false);
		this._SetSkillHitEffect(_sklInfo.skillUseId, _sklInfo.rcvSubId, _sklInfo.rcvSubPos, 0.25f, false, false, _sklInfo.skillUseStatus, 0.7f, 0.7f, false);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
		this.G_BoundEffect.SetBoundEx(40.0, 0.5f, false, 15, false);
		// The two receivers take real skill damage. Each id in hitIDList is sent through the same
		// update with zero damage so that a hit still registers.
		int SKillDmage = (int)this.GetSkillDmage(_sklInfo.rcvMainId);
		int SKillDmage2 = (int)this.GetSkillDmage(_sklInfo.rcvSubId);
		int mainDamage = (int)this.ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvMainId, _sklInfo.skillUseId, SKillDmage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		int subDamage = (int)this.ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvSubId, _sklInfo.skillUseId, SKillDmage2, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		this.SetHitDmagePos(_sklInfo.rcvMainId, _sklInfo.skillUseId, mainDamage, false, false, true);
		this.SetHitDmagePos(_sklInfo.rcvSubId, _sklInfo.skillUseId, subDamage, false, false, true);
		using (List<int>.Enumerator enumerator = _sklInfo.hitIDList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				int hitId = enumerator.Current;
				this.ACTUAL_SP_UpdateDamageWithAddStatus(hitId, _sklInfo.skillUseId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
				this.SetHitDmagePos(hitId, _sklInfo.skillUseId, 0, true, false, true);
			}
		}
		// allDamage counts only the two receivers, because the hitIDList entries add zero.
		_sklInfo.allDamage = mainDamage + subDamage;
		_sklInfo.rcvMainStatus.ShowLifeGaugeIfMyClientEnemy();
		_sklInfo.rcvSubStatus.ShowLifeGaugeIfMyClientEnemy();
		yield return this.WaitForFixedSeconds(0.5f);
		yield break;
	}

	/// <summary>
	/// Restores the main attacker's rotation and wait pose, creates the finishing effect and
	/// toggles the acceleration scripts. After 0.7 s it stops backfire and hides the flag objects
	/// while animating them forward, then turns shadows off and plays a sound. It waits until every
	/// forward animation is done.
	/// </summary>
	private IEnumerator FinaleOfClumblingJusticeFinish(SeqBattle.FinaleOfClumblingJusticeInfo _sklInfo)
	{
		yield return new WaitForFixedUpdate();
		_sklInfo.atkMainBall.SetOffsetRotZ(0f, false);
		_sklInfo.atkMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		yield return this.WaitForFixedSeconds(0.2f);
		this.FinaleOfClumblingJusticeCrateEffect(_sklInfo);
		foreach (CommonAcceleration flagScript in _sklInfo.accelerationScriptList)
		{
			flagScript.ToggleON();
		}
		yield return this.WaitForFixedSeconds(0.7f);
		_sklInfo.atkMainBall.BackFireStop();
		_sklInfo.atkSubBall.BackFireStop();
		List<UnityEngine.Coroutine> waitIDList = new List<UnityEngine.Coroutine>();
		foreach (CommonAcceleration flagScript2 in _sklInfo.accelerationScriptList)
		{
			flagScript2.SetFlagObjectDisplay(false);
			flagScript2.AnimateForward();
			waitIDList.Add(flagScript2.WaitForAnimation());
		}
		_sklInfo.atkMainBall.SetShadowOFF();
		_sklInfo.atkSubBall.SetShadowOFF();
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);
		yield return this.WaitForCoroutineGroup(waitIDList);
		yield break;
	}
}
