/*
 * Animates two special skills as Unity coroutines that mostly advance one fixed-update step at a
 * time. The tomahawk coroutines shake a character in place, spin it up off screen, then drop it
 * back and apply and show skill damage. PhaseSP_MIXER runs one long sequence: the attacker
 * (G_Ring.G_PhaseID) walks up to the target (G_SklHitID), both crouch, the target is thrown up and
 * falls into a head effect, a cut-in plays, ten flash hits deal damage, the target is spat out,
 * and the total damage is shown before the turn ends. _SetMixerHead must run before
 * _MixerShakeDamage, because it fills SMPunchEfcObj, which the shake reads by index 0 to 9 and
 * which is cleared near the end. A status flag, SortFlag and draw priorities are changed during
 * the sequence and restored at cleanup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class SeqBattle : UIBase
{
	// Shakes the character left and right before it jumps
	private IEnumerator _TomahawkReadyMove(int _id)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		G_ChrBall[_id].ChgChrIdleOFF();
		if (ChkMyClientEnemy(_id))
		{
			G_ChrLife[_id].SetGuageDispOFF();
		}
		// The start position is kept so each shake step is an offset from it and the last line can
		// put the character back exactly.
		Vector3 _nowpos = G_Ring.ChrList[_id].nowpos;
		float ReadyMoveTime = 1.5f;
		// GulTime counts up to 0.01 s and then arms _gulflg, and the next step moves the
		// character. With Unity's default 0.02 s fixed step, one step arms and the next moves, so
		// every second step moves the character. That gives about 37 moves in the 1.5 s.
		float GulTime = 0f;
		bool _gulflg = false;
		// _side_flg starts false, so the first move is 8 units left. After that the character
		// jumps between x-8 and x+8 and never rests at the centre until the loop ends.
		bool _side_flg = false;
		while (ReadyMoveTime > 0f)
		{
			if (_gulflg)
			{
				if (_side_flg)
				{
					G_Ring.ChrList[_id].setNowPos(new Vector3(_nowpos.x + 8f, _nowpos.y, _nowpos.z), false);
				}
				else
				{
					G_Ring.ChrList[_id].setNowPos(new Vector3(_nowpos.x - 8f, _nowpos.y, _nowpos.z), false);
				}
				_side_flg = !_side_flg;
				_gulflg = false;
			}
			else
			{
				GulTime += Time.fixedDeltaTime;
				if (GulTime >= 0.01f)
				{
					_gulflg = true;
					GulTime = 0f;
				}
			}
			// The timer drops on every step, whether that step armed a move or made one, so the
			// loop lasts 1.5 s of fixed time.
			ReadyMoveTime -= Time.fixedDeltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		G_Ring.ChrList[_id].setNowPos(_nowpos, false);
	}

	// Spins the character up out of the screen
	private IEnumerator _TomahawkUpMove(int _id)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector2 _stpos1 = new Vector2(0f, 0f);
		Vector2 _edpos1 = new Vector2(0f, 1000f);
		// The ball's offset is lifted from 0 to 1000, which moves the sprite out of view while its
		// ring position stays unchanged.
		G_ChrBall[_id].SetOffsetMove(_stpos1, _edpos1, 2f);
		// Rotates the sprite from 0 to 1080 degrees, three full turns, over 0.5 s, at the same
		// time as the lift.
		Coroutine cr = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			G_ChrBall[_id].SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, 1080f, _t, NORVIRIX.Easing.Linear), false);
		}, 0.5f, false));
		// The shadow faded here belongs to G_Ring.G_PhaseID's ball, not to _id's.
		StartCoroutine(G_ChrBall[G_Ring.G_PhaseID].ShadowScaleOut(0.15f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		yield return cr;
		// After the spin ends, the coroutine keeps polling until the ball reports CONF_READY. A
		// caller that waits on it therefore resumes only when the ball reports it is done.
		while (G_ChrBall[_id].GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}

	// Drops the character back down and applies the skill damage
	private IEnumerator _TomahawkDamage(int _id)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The skill user's status is read here and is needed only for the hit effect further down.
		ChrStatus Mysts = G_Ring.ChrList[G_SklUseID];
		Vector2 _stpos3 = new Vector2(0f, 1000f);
		Vector2 _edpos3 = new Vector2(0f, 0f);
		// Reverses the lift, bringing the offset from 1000 back to 0, with a half turn of 180
		// degrees.
		G_ChrBall[_id].SetOffsetMove(_stpos3, _edpos3, 2f);
		Coroutine cr = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			G_ChrBall[_id].SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, 180f, _t, NORVIRIX.Easing.Linear), false);
		}, 0.5f, false));
		StartCoroutine(G_ChrBall[G_SklUseID].ShadowScaleIn(0.1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		yield return cr;
		while (G_ChrBall[_id].GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// Damage is applied only after the ball reports ready, so the hit stop, bounce, effect and
		// number all appear as it lands.
		HitStop.Instance.SetHitStop(_id, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);
		G_BoundEffect.SetBoundEx(40.0, 0.2f, false, 15, false);
		bool tmpweak = ChkHitWeak(_id, G_Ring.G_PhaseID, -1, true, false, false);
		// The base skill damage depends on the weak-hit check. ACTUAL_SP_UpdateDmage then adjusts
		// it for the last hit, and the result is cast to int before it is shown and added to
		// tt_damage_sum.
		int dmage = GetSkillDamageWeakCheck(_id, tmpweak);
		dmage = (int)ACTUAL_SP_UpdateDmage(_id, G_SklUseID, dmage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetCharaPat(_id, NIKU_ENUMS.DISPPAT.DMAGE);
		_SetSkillHitEffect(G_SklUseID, _id, (Vector2)G_Ring.ChrList[_id].nowpos, 0.25f, false, tmpweak, Mysts, 1f, 1f, false);
		SetHitDmagePos(_id, -1, dmage, false, false, true);
		tt_damage_sum += dmage;
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
		// Uses the same condition that hid the gauge at the start of the ready move, so the gauge
		// comes back only where it was hidden.
		if (ChkMyClientEnemy(_id))
		{
			G_ChrLife[_id].SetGuageDispON();
		}
	}

	public void PhaseSP_MIXER()
	{
		// Only starts the sequence, so the caller returns at once while the animation runs over
		// many frames.
		StartCoroutine(_PhaseSP_MIXER());
	}

	private IEnumerator _PhaseSP_MIXER()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		GameObject tmpgo = null;
		GameObject _ghostChr = null;
		// Holds up to four fades that run in parallel. Each group is waited on in full before the
		// next group starts, and the array is reused for every group.
		Coroutine[] retwk = new Coroutine[4];
		ChrBall EnBall = G_ChrBall[G_SklHitID];
		ChrBall MyBall = G_ChrBall[G_Ring.G_PhaseID];
		ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];
		ChrStatus MySts = G_Ring.ChrList[G_Ring.G_PhaseID];
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
		// Sets the bit 134217728 (1 << 27) on both fighters for the whole sequence. It is cleared
		// from both at cleanup.
		MySts.setStatusFlag(134217728UL);
		EnSts.setStatusFlag(134217728UL);
		int _mixer_alldmg = 0;
		// The weak check and base damage are worked out once here. The same skldmg is passed to
		// both the shake hits and the final hit.
		bool tmpweak = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
		int skldmg = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);
		RingCamera.ZoomINCHR(G_SklUseID, G_SklUseID, 0.25f, null);
		G_ChrBall[G_SklUseID].SetBatStatusEffectBaseDisp(false, true);
		AnotherEffectsDispOnOff(false, new List<int>() { G_SklHitID }, true, false);
		// The head effect and ten flash objects are created now but left inactive until the head
		// opens and the shake starts.
		tmpgo = _SetMixerHead();
		_ghostChr = EnBall.CloneMyChrImg();
		// The angle from the target to the attacker fixes the side from which the attacker
		// approaches.
		double tmpdir = NikuMath.GetPoint2Ang(EnSts.nowpos2, MySts.nowpos2);
		Vector3 enpos = EnSts.nowpos;
		Vector3 mypos = MySts.nowpos;
		RingCamera.ZoomInFree(enpos.x, enpos.y, 0.25f, false, null);

		// Move next to the target
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			// The distance between centres shrinks from the sum of both sizeH values to 70% of it.
			// Two fighters of sizeH 50 close from 100 to 70 units in 0.1 s, placed along tmpdir
			// from the target.
			float distance = NORVIRIX.Fade.Lerp(MySts.sizeH + EnSts.sizeH, (MySts.sizeH + EnSts.sizeH) * 0.7f, _t, NORVIRIX.Easing.Linear);
			Vector2 offset = NikuMath.GetAng2Vect(distance, tmpdir);
			MySts.setNowPos(new Vector3(enpos.x + offset.x, enpos.y + offset.y, mypos.z), false);
		}, 0.1f, false));
		MyBall.ChgChrIdleOFF();
		yield return this.WaitForFixedSeconds(0.4f);
		// Positions are read again after the approach, so each later crouch offset is measured
		// from where the fighters now stand.
		enpos = EnSts.nowpos;
		mypos = MySts.nowpos;

		// Both crouch
		retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			MyBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
		}, 0.1f, false));
		retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			EnBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
		}, 0.1f, false));
		retwk[2] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadOut), mypos.z), false);
		}, 0.1f, false));
		retwk[3] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			EnSts.setNowPos(new Vector3(enpos.x, enpos.y - NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadOut), enpos.z), false);
		}, 0.1f, false));
		MyBall.ChgChrIdleOFF();
		foreach (Coroutine cr in retwk)
		{
			yield return cr;
		}
		retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			MyBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(0.75f, 1f, _t, NORVIRIX.Easing.QuadOut)));
		}, 0.1f, false));
		retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			EnBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(0.75f, 1f, _t, NORVIRIX.Easing.QuadOut)));
		}, 0.1f, false));
		retwk[2] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(17f, 0f, _t, NORVIRIX.Easing.QuadIn), mypos.z), false);
		}, 0.1f, false));
		retwk[3] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			EnSts.setNowPos(new Vector3(enpos.x, enpos.y - NORVIRIX.Fade.Lerp(17f, 0f, _t, NORVIRIX.Easing.QuadIn), enpos.z), false);
		}, 0.1f, false));
		foreach (Coroutine cr in retwk)
		{
			yield return cr;
		}
		MyBall.ChgChrIdleOFF();
		EnBall.ChgChrIdleOFF();

		// Throw the target up
		EnBall.SetOffsetMove(new Vector2(0f, 0f), new Vector2(0f, 1000f), 3f);
		if (ChkMyClientEnemy(G_SklHitID))
		{
			G_ChrLife[G_SklHitID].SetGuageDispOFF();
		}
		StartCoroutine(EnBall.ShadowScaleOut(0.15f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, 720f, _t, NORVIRIX.Easing.Linear), false);
		}, 0.15f, false));
		EnBall.ChgChrIdleOFF();
		MyBall.SetCommonJump(MySts.nowpos2, MySts.nowpos2, 28f, 6f);
		yield return this.WaitForFixedSeconds(0.3f);
		while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// The target's ring position moves to 1.6 times the attacker's sizeH above the attacker,
		// 80 units for sizeH 50. The fall below starts its offset at 1000, where the throw ended,
		// so the target comes down onto this spot.
		Vector3 _MoveEdPos = new Vector3(MyBall.GetPos().x, MyBall.GetPos().y + MySts.sizeH * 1.6f, EnBall.GetPos().z);
		EnSts.setNowPos(_MoveEdPos, false);
		EnBall.ChgChrIdleOFF();
		retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			MyBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
		}, 0.1f, false));
		retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadOut), mypos.z), false);
		}, 0.1f, false));
		MyBall.ChgChrIdleOFF();
		foreach (Coroutine cr in retwk)
		{
			yield return cr;
		}
		retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			MyBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(0.75f, 1f, _t, NORVIRIX.Easing.QuadOut)));
		}, 0.1f, false));
		retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(17f, 0f, _t, NORVIRIX.Easing.QuadIn), mypos.z), false);
		}, 0.1f, false));
		MyBall.ChgChrIdleOFF();
		// SortFlag is turned off while fixed priorities are set: the target (852) is drawn over
		// the attacker (844) as it drops in. The two values are swapped after the spit-out, and
		// SortFlag is turned back on at cleanup.
		SortFlag = false;
		MyBall.SetPriority(844);
		EnBall.SetPriority(852);
		_OpenMixerHead(tmpgo);
		foreach (Coroutine cr in retwk)
		{
			yield return cr;
		}
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_90, 2f);
		yield return this.WaitForFixedSeconds(0.4f);

		// The target falls into the open head
		StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, 540f, _t, NORVIRIX.Easing.Linear), false);
		}, 0.2f, false));
		Vector2 _endFallPos = new Vector2(0f, 0f);
		EnBall.SetOffsetMove(new Vector2(0f, 1000f), _endFallPos, 4f);
		EnBall.ChgChrIdleOFF();
		while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// While the target is inside, its sprite, fire and each shown ability effect are hidden.
		// The same three checks turn them back on after the spit-out, so the two blocks must stay
		// matched.
		EnBall.SetCharaDispOFF();
		EnBall._DispBossFire(false);
		if (EnSts.ChkArmor())
		{
			DispArmorEffect(G_SklHitID, false);
		}
		if (EnSts.isStopAbility)
		{
			DispStopAbilityEffect(G_SklHitID, false);
		}
		if (StageDataManager.Instance.CheckAbilityCounterWithFixedDisplay(EnSts))
		{
			DispCounterAbilityEffect(G_SklHitID, false);
		}
		// The attacker stretches to MIXER_SCA_UP_MOVE and rises, then goes back to normal scale as
		// the head closes. This gives a swallowing motion.
		retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			MyBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1f, MIXER_SCA_UP_MOVE, _t, NORVIRIX.Easing.QuadOut)));
		}, 0.1f, false));
		retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			MySts.setNowPos(new Vector3(mypos.x, mypos.y + NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadIn), mypos.z), false);
		}, 0.1f, false));
		MyBall.ChgChrIdleOFF();
		foreach (Coroutine cr in retwk)
		{
			yield return cr;
		}
		retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			MyBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(MIXER_SCA_UP_MOVE, 1f, _t, NORVIRIX.Easing.QuadOut)));
		}, 0.1f, false));
		retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadOut), mypos.z), false);
		}, 0.1f, false));
		MyBall.ChgChrIdleOFF();
		_CloseMixerHead(tmpgo);
		foreach (Coroutine cr in retwk)
		{
			yield return cr;
		}
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_90, 1.8f);
		yield return this.WaitForFixedSeconds(0.4f);

		// Cut-in, then the shaking damage
		while (!_StartCutin(0, true))
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		while (!_WaitCutinEnd())
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		_StartSkillOnomatopoeia(G_Ring.G_PhaseID, 30f, 50f, false, 1f, 1f);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_119, 1.8f);
		// The body shake is started without waiting. Its length does not control the sequence,
		// which waits only on the flash hits.
		StartCoroutine(MyBall.MixerShake(24, 5.0));
		// The shake coroutine reports its damage through the callback, and the callback adds it to
		// the running total.
		yield return StartCoroutine(_MixerShakeDamage(skldmg, (int r) =>
		{
			_mixer_alldmg += r;
		}));
		retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			MyBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
		}, 0.1f, false));
		retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadOut), mypos.z), false);
		}, 0.1f, false));
		MyBall.ChgChrIdleOFF();
		foreach (Coroutine cr in retwk)
		{
			yield return cr;
		}
		retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			MyBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(0.75f, 1f, _t, NORVIRIX.Easing.QuadOut)));
		}, 0.1f, false));
		retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(17f, 0f, _t, NORVIRIX.Easing.QuadIn), mypos.z), false);
		}, 0.1f, false));
		MyBall.ChgChrIdleOFF();
		_OpenMixerHead(tmpgo);
		foreach (Coroutine cr in retwk)
		{
			yield return cr;
		}
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_89, 1.8f);
		MyBall.ChgChrIdleOFF();

		// The ghost image flies out
		if (_ghostChr != null)
		{
			_ghostChr.SetActive(true);
			Vector3 _startGhostPos = new Vector3(0f, 0f, 0f);
			Vector3 _endGhostPos = Vector3.zero;
			Quaternion _startGhostRot = Quaternion.Euler(0f, 0f, 0f);
			Quaternion _endGhostRot = Quaternion.Euler(0f, 0f, 0f);
			if (MySts.nowpos.x < 0f)
			{
				_endGhostPos = new Vector3(180f, -500f, 0f);
				_startGhostRot = Quaternion.Euler(0f, 0f, 0f);
				_endGhostRot = Quaternion.Euler(0f, 0f, 180f);
				yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
				{
					_ghostChr.transform.localPosition = NORVIRIX.Fade.Lerp(_startGhostPos, _endGhostPos, _t, NORVIRIX.Easing.Linear);
					_ghostChr.transform.localRotation = NORVIRIX.Fade.Lerp(_startGhostRot, _endGhostRot, _t, NORVIRIX.Easing.Linear);
				}, 0.3f, false));
			}
			else
			{
				_endGhostPos = new Vector3(-180f, -500f, 0f);
				_startGhostRot = Quaternion.Euler(0f, 0f, 0f);
				_endGhostRot = Quaternion.Euler(0f, 0f, -180f);
				yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
				{
					_ghostChr.transform.localPosition = NORVIRIX.Fade.Lerp(_startGhostPos, _endGhostPos, _t, NORVIRIX.Easing.Linear);
					_ghostChr.transform.localRotation = NORVIRIX.Fade.Lerp(_startGhostRot, _endGhostRot, _t, NORVIRIX.Easing.Linear);
				}, 0.3f, false));
			}
			_ghostChr.SetActive(false);
		}
		yield return this.WaitForFixedSeconds(0.4f);

		// Spit the target out
		EnBall.SetCharaDispON();
		EnBall._DispBossFire(true);
		if (EnSts.ChkArmor())
		{
			DispArmorEffect(G_SklHitID, true);
		}
		if (EnSts.isStopAbility)
		{
			DispStopAbilityEffect(G_SklHitID, true);
		}
		if (StageDataManager.Instance.CheckAbilityCounterWithFixedDisplay(EnSts))
		{
			DispCounterAbilityEffect(G_SklHitID, true);
		}
		SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
		// The target is thrown 1.5 times the attacker's sizeH sideways, toward the ring centre
		// from the attacker's side, and lands at the attacker's ball height. For sizeH 40 that is
		// 60 units.
		if (MySts.nowpos.x < 0f)
		{
			EnBall.SetCommonJumpTurn(EnSts.nowpos2, new Vector2(EnSts.nowpos2.x + MySts.sizeH * 1.5f, MyBall.GetPos().y), 90f, 2.5f, -180f, KMO_TURN_ROT, 2);
		}
		else
		{
			EnBall.SetCommonJumpTurn(EnSts.nowpos2, new Vector2(EnSts.nowpos2.x - MySts.sizeH * 1.5f, MyBall.GetPos().y), 90f, 2.5f, 180f, 90f, 2);
		}
		while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		SortFlag = false;
		MyBall.SetPriority(852);
		EnBall.SetPriority(844);
		EnBall.ChgChrIdleOFF();
		EnBall.ChgChrIdleOFF();
		yield return this.WaitForFixedSeconds(0.4f);
		retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			MyBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1f, MIXER_SCA_UP_MOVE, _t, NORVIRIX.Easing.QuadOut)));
		}, 0.1f, false));
		retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			MySts.setNowPos(new Vector3(mypos.x, mypos.y + NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadIn), mypos.z), false);
		}, 0.1f, false));
		MyBall.ChgChrIdleOFF();
		foreach (Coroutine cr in retwk)
		{
			yield return cr;
		}
		retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			MyBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(MIXER_SCA_UP_MOVE, 1f, _t, NORVIRIX.Easing.QuadOut)));
		}, 0.1f, false));
		retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadOut), mypos.z), false);
		}, 0.1f, false));
		MyBall.ChgChrIdleOFF();
		_CloseMixerHead(tmpgo);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_90, 1.8f);
		if (ChkMyClientEnemy(G_Ring.G_PhaseID))
		{
			G_ChrLife[G_Ring.G_PhaseID].SetGuageDispON();
		}
		if (ChkMyClientEnemy(G_SklHitID))
		{
			G_ChrLife[G_SklHitID].SetGuageDispON();
		}

		// Total damage
		_mixer_alldmg += (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		// The target's stored skill damage is taken off the total before it is shown. A total of
		// 1200 with 200 stored shows 1000. The stored value is also passed on to spMobAnaStart.
		int _bkupDamage = G_Ring.ChrList[G_SklHitID].getSklDmage();
		SetHitDmagePos(G_SklHitID, G_Ring.G_PhaseID, _mixer_alldmg - _bkupDamage, false, false, true);
		yield return this.WaitForFixedSeconds(0.1f);
		// Sets the move speed of list entries 0 to 19 to zero, so ChrList must hold at least 20
		// entries.
		int ii = 0;
		while (ii < 20)
		{
			G_Ring.ChrList[ii].setMoveSpd(0.0);
			ii++;
		}
		yield return StartCoroutine(spMobAnaStart(_bkupDamage));
		// Waits for the last stretch-and-return group to finish before the attacker goes back to
		// idle.
		foreach (Coroutine cr in retwk)
		{
			yield return cr;
		}
		MyBall.ChgChrIdleON();
		// Emptying the list lets the next _SetMixerHead fill indices 0 to 9 again.
		SMPunchEfcObj.Clear();
		// Only a target that is still alive, not dead and not gone is powered down and does a
		// recovery hop. The hop height is 64 times its chara size.
		if (EnSts.chkAliveChara(false) && !EnSts.chkDeadChara(false) && !EnSts.chkLeaveChara())
		{
			_SetPowerDownStatus(G_SklHitID, 3, 0.5f);
			SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
			EnBall.SetCommonJumpTurn(EnSts.nowpos2, EnSts.nowpos2, 64f * RingCashManager.GetCharaSize(G_SklHitID), 5f, 90f, 0f, 0);
			while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			yield return this.WaitForFixedSeconds(0.2f);
		}

		// Clean up
		RingCamera.ZoomOUT(0.25f);
		G_ChrBall[G_SklUseID].SetBatStatusEffectBaseDisp(true, true);
		AnotherEffectsDispOnOff(true, new List<int>() { G_SklHitID }, true, false);
		if (tmpgo != null)
		{
			Object.Destroy(tmpgo);
			tmpgo = null;
		}
		if (_ghostChr != null)
		{
			Object.Destroy(_ghostChr);
			_ghostChr = null;
		}
		SortFlag = true;
		MySts.clrStatusFlag(134217728UL);
		EnSts.clrStatusFlag(134217728UL);
		yield return this.WaitForFixedSeconds(0.2f);
		SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
	}

	// Creates the head effect and the hidden flash effects around the attacker
	private GameObject _SetMixerHead()
	{
		// The head effect is parented next to the attacker's head transform with its local
		// transform reset, so it sits and scales with the ball. It starts inactive.
		GameObject headEffect = null;
		GameObject flashObj = null;
		Vector3 headPos = new Vector3(G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y, 0f);
		headEffect = GetSkillEffect();
		if (headEffect != null)
		{
			headEffect = Object.Instantiate(headEffect, headPos, Quaternion.LookRotation(Vector3.forward)) as GameObject;
			NGUITools.SetLayer(headEffect, G_ChrBall[G_Ring.G_PhaseID].gameObject.layer);
			headEffect.transform.parent = G_ChrBall[G_Ring.G_PhaseID].G_BallHeadTrn.parent;
			headEffect.transform.localScale = Vector3.one;
			headEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
			headEffect.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
			headEffect.SetActive(false);
		}
		// Ten flash objects are placed around the attacker. Each gets an x offset from a random
		// float between 40 and KUMO_POS_MOVERT2X and a y offset within ±20. Each is parented under
		// ParticleEffect.Instance, left inactive and appended to SMPunchEfcObj.
		for (int i = 0; i < 10; i++)
		{
			flashObj = Object.Instantiate(ModelManager.Instance.GetBattleGameObje(ModelManager.BATTLEOBJID.SMPUNCHFLASH), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
			if (flashObj != null)
			{
				float offsetX = (float)NikuMath.GetRandFloat(40f, KUMO_POS_MOVERT2X);
				float posX = G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x + offsetX;
				float offsetY = (float)NikuMath.GetRandFloat(20f, -20f);
				float posY = G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y + offsetY;
				NGUITools.SetLayer(flashObj, ParticleEffect.Instance.gameObject.layer);
				flashObj.transform.parent = ParticleEffect.Instance.transform;
				flashObj.transform.localScale = Vector3.one;
				flashObj.transform.localPosition = new Vector3(posX, posY, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.z);
				flashObj.SetActive(false);
				SMPunchEfcObj.Add(flashObj);
			}
		}
		// Returns null when GetSkillEffect gives nothing. The flash list is still filled in that
		// case.
		return headEffect;
	}

	/// <summary>
	/// The attacker is drawn body only while the head effect is shown. _CloseMixerHead reverses
	/// both, so the two calls alternate.
	/// </summary>
	private void _OpenMixerHead(GameObject _tmpgo)
	{
		G_ChrBall[G_Ring.G_PhaseID].SetCharaDispBodyOnly();
		_tmpgo.SetActive(true);
	}

	private void _CloseMixerHead(GameObject _tmpgo)
	{
		G_ChrBall[G_Ring.G_PhaseID].SetCharaDispON();
		_tmpgo.SetActive(false);
	}

	// Flashes the hit effects one after another and reports the damage
	private IEnumerator _MixerShakeDamage(int skldmg, System.Action<int> callback)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		int _damage = 0;
		// The damage is worked out once, before any flash appears, using BKUP_SP_UpdateDmage with
		// 10 and the last-hit type. The flashes themselves are only visual.
		_damage += (int)BKUP_SP_UpdateDmage(G_SklHitID, G_Ring.G_PhaseID, skldmg, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		int _i = 0;
		// The flashes show one at a time, each for KUMO_TIM_MOVELT1 seconds, so the coroutine
		// lasts ten times that value. It reads indices 0 to 9 of SMPunchEfcObj.
		while (_i < 10)
		{
			SMPunchEfcObj[_i].SetActive(true);
			yield return this.WaitForFixedSeconds(KUMO_TIM_MOVELT1);
			SMPunchEfcObj[_i].SetActive(false);
			_i++;
		}
		// The callback runs once, after the last flash, with the damage worked out at the start.
		callback(_damage);
	}
}
