/*
 * Scripts two special attacks as chains of timed coroutine steps on the battle sequence. The
 * MuscleSparkChi helpers each run one stage of a larger move and share one MuscleSparkChiInfo. The
 * stages drop both fighters into a background scene, play a face cut-in, land two hits, fall away,
 * restore positions, slam both into the ground, and then reset effects and rotations. The
 * MiracleSuplex phase builds its own MiracleSuplexInfo and runs its steps strictly in order: a
 * jump kick, a rope rebound, a flipping lift, a crash that sets the final damage, and a recovery.
 * Most motion comes from FloatFade delegates that ease offsets, rotations and positions over a
 * given time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Plays two large, faded body doubles that cross the screen in opposite directions. The
	/// receiver's double comes down from above and the attacker's double comes up from below. The
	/// two then hold for 0.3 s and leave together, continuing the same way they came in. The whole
	/// cut-in takes about 1.8 s, and both doubles are destroyed at the end.
	/// </summary>
	private System.Collections.IEnumerator _MuscleSparkChi_FaceCutIn(SeqBattle.MuscleSparkChiInfo execInfo)
	{
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		execInfo.rcvBall.ChgChrIdleOFF();
		SeqBattle.SpSkillEffect<CommonBodyDouble> rcvDouble = new SeqBattle.SpSkillEffect<CommonBodyDouble>(BulletManager.Instance.gameObject, SeqBattle.SpSkillEffectPrefabType.Common, "BodyDouble", null, null);
		rcvDouble.script.Initialize(execInfo.rcvStatus, true);
		rcvDouble.localScale = UnityEngine.Vector3.one * 3f;
		rcvDouble.localRotation = UnityEngine.Quaternion.Euler(UnityEngine.Vector3.forward * 180f);
		rcvDouble.script.ChangeAlpha(0f);
		rcvDouble.SetActive(true);
		UnityEngine.Vector2 rcvCutinMidPos = NIKU.RING_CENTER_POS2 + UnityEngine.Vector2.right * 300f * (float)execInfo.DirectionModifier + UnityEngine.Vector2.up * 70f * 3f * 0.56f;
		// The start and end points sit 1000 units above and below the resting point. The double
		// therefore enters and exits along a single vertical line.
		UnityEngine.Vector2 rcvCutinStartPos = rcvCutinMidPos + UnityEngine.Vector2.up * 1000f;
		UnityEngine.Vector2 rcvCutinEndPos = rcvCutinMidPos + UnityEngine.Vector2.down * 1000f;
		// Each entry fade lasts 0.5 s and ends with alpha at 0.9, not 1, so the doubles stay
		// slightly see-through.
		yield return NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			UnityEngine.Vector2 v = NikuEase.Lerp(rcvCutinStartPos, rcvCutinMidPos, _t, NikuEase.EASING.QuadOut);
			rcvDouble.localPosition = v;
			rcvDouble.script.ChangeAlpha(NikuEase.Lerp(0f, 0.9f, _t, NikuEase.EASING.QuadOut));
		}, 0.5f, false);
		SeqBattle.SpSkillEffect<CommonBodyDouble> atkDouble = new SeqBattle.SpSkillEffect<CommonBodyDouble>(BulletManager.Instance.gameObject, SeqBattle.SpSkillEffectPrefabType.Common, "BodyDouble", null, null);
		atkDouble.script.Initialize(execInfo.atkStatus, true);
		atkDouble.localPosition = NIKU.RING_CENTER_POS2 + UnityEngine.Vector2.right * 300f;
		atkDouble.localScale = UnityEngine.Vector3.one * 3f;
		atkDouble.script.ChangeAlpha(0f);
		atkDouble.SetActive(true);
		UnityEngine.Vector2 atkCutinMidPos = NIKU.RING_CENTER_POS2 + UnityEngine.Vector2.left * 300f * (float)execInfo.DirectionModifier + UnityEngine.Vector2.down * 70f * 3f * 0.56f;
		UnityEngine.Vector2 atkCutinStartPos = atkCutinMidPos + UnityEngine.Vector2.down * 1000f;
		UnityEngine.Vector2 atkCutinEndPos = atkCutinMidPos + UnityEngine.Vector2.up * 1000f;
		yield return NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			UnityEngine.Vector2 v = NikuEase.Lerp(atkCutinStartPos, atkCutinMidPos, _t, NikuEase.EASING.QuadOut);
			atkDouble.localPosition = v;
			atkDouble.script.ChangeAlpha(NikuEase.Lerp(0f, 0.9f, _t, NikuEase.EASING.QuadOut));
		}, 0.5f, false);
		yield return this.WaitForFixedSeconds(0.3f);
		// Both doubles leave with QuadIn easing, so they speed up as they go out, and they share
		// one alpha value so they fade together.
		yield return NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			UnityEngine.Vector2 v = NikuEase.Lerp(atkCutinMidPos, atkCutinEndPos, _t, NikuEase.EASING.QuadIn);
			atkDouble.localPosition = v;
			UnityEngine.Vector2 v2 = NikuEase.Lerp(rcvCutinMidPos, rcvCutinEndPos, _t, NikuEase.EASING.QuadIn);
			rcvDouble.localPosition = v2;
			float alpha = NikuEase.Lerp(0.9f, 0f, _t, NikuEase.EASING.QuadOut);
			atkDouble.script.ChangeAlpha(alpha);
			rcvDouble.script.ChangeAlpha(alpha);
		}, 0.5f, false);
		atkDouble.SafeDestroy();
		rcvDouble.SafeDestroy();
		yield break;
	}

	/// <summary>
	/// Runs the opening of the background scene and lands two hits, each through
	/// BKUP_SP_UpdateDmage with skillDamage. The scene ends with the attacker's offset at rcvSize
	/// above the receiver, which is the starting point that _MuscleSparkChi_FallOffBG expects.
	/// </summary>
	private System.Collections.IEnumerator _MuscleSparkChi_EnterBG(SeqBattle.MuscleSparkChiInfo execInfo)
	{
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		execInfo.rcvBall.ChgChrIdleOFF();
		// The attacker is placed rcvSize to the side of the ring centre, mirrored by
		// DirectionModifier, and the receiver at the centre. Their offsets then hide them 1000
		// units below and above.
		execInfo.atkStatus.setNowPos(NIKU.RING_CENTER_POS3 + UnityEngine.Vector3.left * execInfo.rcvSize * (float)execInfo.DirectionModifier, false);
		execInfo.atkBall.SetOffsetPos(UnityEngine.Vector2.down * 1000f);
		execInfo.rcvStatus.setNowPos(NIKU.RING_CENTER_POS3, false);
		execInfo.rcvBall.SetOffsetPos(UnityEngine.Vector2.up * 1000f);
		// The receiver drops from 1000 to 0 over 0.8 s before the cut-in starts. The attacker
		// stays hidden until after the cut-in.
		yield return NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			float ofs = NikuEase.Lerp(1000f, 0f, _t, NikuEase.EASING.QuadOut);
			execInfo.rcvBall.SetOffsetPos(UnityEngine.Vector2.up * ofs);
		}, 0.8f, false);
		yield return this._MuscleSparkChi_FaceCutIn(execInfo);
		yield return NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			float ofs = NikuEase.Lerp(1000f, execInfo.atkSize, _t, NikuEase.EASING.QuadIn);
			execInfo.atkBall.SetOffsetPos(UnityEngine.Vector2.down * ofs);
		}, 0.7f, false);
		this._SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + UnityEngine.Vector2.left * execInfo.rcvSize * (float)execInfo.DirectionModifier, 0.25f, false, execInfo.isHitWeak, execInfo.atkStatus, 1f, 1f, true);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
		int iDmg = (int)this.BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		this.SetHitDmagePos(execInfo.rcvId, execInfo.atkId, iDmg, false, false, true);
		yield return NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			// The receiver bounces up by as much as 100 units. In the same 0.3 s it spins from 90°
			// to 450°, which is one full turn plus a quarter, with the direction set by
			// DirectionModifier.
			float ofs = NikuEase.LerpWave(0f, 100f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
			execInfo.rcvBall.SetOffsetPos(UnityEngine.Vector2.up * ofs);
			float angle = NikuEase.Lerp(90f, 450f, _t, NikuEase.EASING.Linear) * (float)execInfo.DirectionModifier;
			execInfo.rcvBall.SetOffsetRotZ(angle, false);
		}, 0.3f, false);
		yield return this.WaitForFixedSeconds(0.3f);
		// This is the attacker's final height above the receiver for the swing. For example, with
		// rcvSize 100 and atkSize 80, it is 100 + 40 = 140.
		float initialDistance = execInfo.rcvSize + execInfo.atkSize / 2f;
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);
		yield return NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			float angle = NikuEase.Lerp(0f, -270f, _t, NikuEase.EASING.QuadOut) * (float)execInfo.DirectionModifier;
			execInfo.atkBall.SetOffsetRotZ(angle, false);
			float scalar = NikuEase.Lerp(execInfo.atkSize, execInfo.rcvSize, _t, NikuEase.EASING.QuadOut);
			float ofs = NikuEase.Lerp(0f, initialDistance, _t, NikuEase.EASING.Linear);
			// The attacker swings 270° around the receiver. Its radius grows from atkSize to
			// rcvSize while a linear upward lift carries it from 0 to initialDistance.
			execInfo.atkBall.SetOffsetPos(Vector2Extensions.GetRotated(UnityEngine.Vector2.down, angle) * scalar + UnityEngine.Vector2.up * ofs);
		}, 0.4f, false);
		yield return this.WaitForFixedSeconds(0.3f);
		// The attacker's base position is snapped onto the receiver's. From here on, its placement
		// comes only from its offset, which eases from initialDistance down to rcvSize.
		execInfo.atkStatus.setNowPos(execInfo.rcvStatus.nowpos, false);
		execInfo.atkBall.SetPos(execInfo.rcvStatus.nowpos);
		yield return NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			float ofs = NikuEase.Lerp(initialDistance, execInfo.rcvSize, _t, NikuEase.EASING.QuadOut);
			execInfo.atkBall.SetOffsetPos(UnityEngine.Vector2.up * ofs);
			// BackOut easing overshoots slightly before settling at 15°. Head and body tilt in
			// opposite directions on both fighters, and _MuscleSparkChi_Finish resets these tilts
			// to zero.
			float angle = NikuEase.Lerp(0f, 15f, _t, NikuEase.EASING.BackOut) * (float)execInfo.DirectionModifier;
			execInfo.atkBall.SetHeadOnlyAngle(angle);
			execInfo.atkBall.SetBodyOnlyAngle(-angle);
			execInfo.rcvBall.SetHeadOnlyAngle(angle);
			execInfo.rcvBall.SetBodyOnlyAngle(-angle);
		}, 0.2f, false);
		this._SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + UnityEngine.Vector2.left * execInfo.rcvSize * (float)execInfo.DirectionModifier, 0.25f, false, execInfo.isHitWeak, execInfo.atkStatus, 1f, 1f, true);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
		int grappleDmg = (int)this.BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		this.SetHitDmagePos(execInfo.rcvId, execInfo.atkId, grappleDmg, false, false, true);
		yield break;
	}

	/// <summary>
	/// Drops both fighters 1000 units down over 0.5 s. The attacker's offset is always rcvSize less
	/// than the receiver's, so at t=0 it starts at up × rcvSize, where _MuscleSparkChi_EnterBG left
	/// it, and the pair falls as one stacked unit.
	/// </summary>
	private System.Collections.IEnumerator _MuscleSparkChi_FallOffBG(SeqBattle.MuscleSparkChiInfo execInfo)
	{
		execInfo.rcvLife.HideDamageAnime();
		yield return NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			float ofs = NikuEase.Lerp(0f, 1000f, _t, NikuEase.EASING.QuadIn);
			execInfo.atkBall.SetOffsetPos(UnityEngine.Vector2.down * (ofs - execInfo.rcvSize));
			execInfo.rcvBall.SetOffsetPos(UnityEngine.Vector2.down * ofs);
		}, 0.5f, false);
		yield break;
	}

	/// <summary>
	/// Waits one fixed update, then writes both positions directly. The receiver goes to DropPos
	/// and the attacker goes sizeH above it. The scene's RevertBG runs only after that, and the
	/// camera zooms in on the pair once it completes.
	/// </summary>
	private System.Collections.IEnumerator _MuscleSparkChi_RevertBG(SeqBattle.MuscleSparkChiInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		execInfo.rcvStatus.nowpos = execInfo.DropPos;
		execInfo.atkStatus.nowpos = execInfo.DropPos + UnityEngine.Vector3.up * execInfo.atkStatus.sizeH;
		yield return execInfo.skillEfc.script.RevertBG(null);
		RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.25f, null);
		yield break;
	}

	/// <summary>
	/// Drops both fighters from 800 units up onto the ring in 0.3 s, then applies the ground-impact
	/// damage, shake, crack, hit effect, sound and onomatopoeia, and holds for KUMO_SPD_WAIT.
	/// </summary>
	private System.Collections.IEnumerator _MuscleSparkChi_ExecuteEarth(SeqBattle.MuscleSparkChiInfo execInfo)
	{
		yield return this._MuscleSparkChi_ChangePriority(true, execInfo, true);
		UnityEngine.Vector2 initialOffset = UnityEngine.Vector2.up * 800f;
		execInfo.atkBall.SetOffsetPos(initialOffset);
		execInfo.rcvBall.SetOffsetPos(initialOffset);
		// The offsets are set one fixed update before the shadows scale in and the fall begins.
		// Both shadow coroutines run alongside the fall and are not awaited.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		base.StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		base.StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			UnityEngine.Vector3 v = NikuEase.Lerp(initialOffset, UnityEngine.Vector2.zero, _t, NikuEase.EASING.Linear);
			execInfo.rcvBall.SetOffsetPos(v);
			execInfo.atkBall.SetOffsetPos(v);
		}, 0.3f, false));
		shielded_int dmg = this.BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		this.SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)dmg, false, false, true);
		this.G_BoundEffect.SetBoundEx(100.0, 0.5f, false, 15, false);
		// The crack is placed half the receiver's height below RcvPos.
		UnityEngine.Vector3 crackPos = execInfo.RcvPos + UnityEngine.Vector3.down * execInfo.rcvStatus.sizeH / 2f;
		GimicManager.Instance.SetGimicPrefab(crackPos.x, crackPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f, null);
		UnityEngine.Vector3 hitEffPos = execInfo.RcvPos + UnityEngine.Vector3.down * execInfo.rcvStatus.sizeH;
		this._SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + UnityEngine.Vector2.left * execInfo.rcvSize * (float)execInfo.DirectionModifier, 0.25f, false, execInfo.isHitWeak, execInfo.atkStatus, 1f, 1f, false);
		HitStop.Instance.SetHitStop(execInfo.atkId, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);
		execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
		this._StartSkillOnomatopoeia(execInfo.rcvId, 30f, 50f, false, 1f, 1f);
		// Two crack directions are passed, CrackAngle and the angle 180° from it, so the ground
		// cracks run in opposite directions from the receiver.
		List<float> angleList = new List<float>();
		angleList.Add(execInfo.CrackAngle);
		angleList.Add(execInfo.CrackAngle + 180f);
		this.ShowCommonCrackInTheGroundEffect(execInfo, execInfo.rcvStatus.nowpos, 100f, 300f, 5, new List<int>(), angleList);
		yield return this.WaitForFixedSeconds(SeqBattle.KUMO_SPD_WAIT);
		yield break;
	}

	/// <summary>
	/// Ends the move. It zooms the camera out, sets SortFlag, clears the execution info and
	/// restores the attacker's effects. The receiver's effects, spin and head and body tilts are
	/// reset only while it is still alive.
	/// </summary>
	private void _MuscleSparkChi_Finish(SeqBattle.MuscleSparkChiInfo execInfo)
	{
		RingCamera.ZoomOUT(0.25f);
		this.SortFlag = true;
		execInfo.CleanExecutionInfo();
		execInfo.atkStatus.ToggleAllEffects(true, execInfo.atkEffectsParam);
		if (execInfo.rcvStatus.isEnemyAlive)
		{
			execInfo.rcvStatus.ToggleAllEffects(true, null);
			execInfo.rcvBall.SetOffsetRotZ(0f, false);
			execInfo.rcvBall.SetHeadOnlyAngle(0f);
			execInfo.rcvBall.SetBodyOnlyAngle(0f);
		}
	}

	/// <summary>
	/// Public entry that starts the MiracleSuplex phase as a coroutine on this component.
	/// </summary>
	public void PhaseSP_MiracleSuplex()
	{
		base.StartCoroutine(this._PhaseSP_MiracleSuplex());
	}

	/// <summary>
	/// Runs the steps one after another, each awaited before the next. MiracleSuplexFallDownDamage
	/// sets totalDamage, which is why spMobAnaStart runs after it. When everything is done, the
	/// phase moves to TURNEND.
	/// </summary>
	private IEnumerator _PhaseSP_MiracleSuplex()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		SeqBattle.MiracleSuplexInfo sklInfo = new SeqBattle.MiracleSuplexInfo(this.G_SklUseID, this.G_SklHitID);
		// The receiver's knock-back wait is started but not awaited, so it runs alongside the rest
		// of the sequence.
		base.StartCoroutine(sklInfo.rcvBall.WaitKnockBack());
		this.MiracleSuplexSetUp(sklInfo);
		yield return base.StartCoroutine(this.MiracleSuplexJumpTurnKick(sklInfo));
		yield return base.StartCoroutine(this.MiracleSuplexRcvRopeBound(sklInfo));
		yield return base.StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(sklInfo.rcvId, sklInfo.atkId, 0.25f, null));
		yield return base.StartCoroutine(this.StartToEndCutinCo(null, null, null));
		yield return base.StartCoroutine(this.MiracleSuplexReadyJump(sklInfo));
		yield return base.StartCoroutine(this.MiracleSuplexFallDownDamage(sklInfo));
		yield return base.StartCoroutine(this.MiracleSuplexReturnRot(sklInfo));
		yield return base.StartCoroutine(this.spMobAnaStart(sklInfo.totalDamage));
		this.MiracleSuplexExit(sklInfo);
		yield return base.StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));
		this.SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
		yield break;
	}

	/// <summary>
	/// Works out the weak-hit flag first, because GetSkillDamageWeakCheck depends on it. It then
	/// starts the 1-vs-1 special mode and hides the jump effects, fire, idle motion and life gauges
	/// of both fighters.
	/// </summary>
	private void MiracleSuplexSetUp(SeqBattle.MiracleSuplexInfo _sklInfo)
	{
		_sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId, -1, true, false, false);
		_sklInfo.hitDamage = this.GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
		this._DispSpChrEffectJump(false, new int[]
		{
			_sklInfo.atkId,
			_sklInfo.rcvId
		});
		this.MiracleSuplexAllEffectsOnOff(false, new int[]
		{
			_sklInfo.atkId,
			_sklInfo.rcvId
		});
	}

	/// <summary>
	/// Turns effects back on for the attacker in every case. The receiver's pose, rotation and
	/// effects are restored only if it is still alive.
	/// </summary>
	private void MiracleSuplexExit(SeqBattle.MiracleSuplexInfo _sklInfo)
	{
		this._DispSpChrEffectJump(true, new int[]
		{
			_sklInfo.atkId,
			_sklInfo.rcvId
		});
		this.MiracleSuplexAllEffectsOnOff(true, new int[]
		{
			_sklInfo.atkId
		});
		if (this.isChrAlive(_sklInfo.rcvId))
		{
			_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			_sklInfo.rcvBall.SetOffsetRotZ(0f, false);
			this.MiracleSuplexAllEffectsOnOff(true, new int[]
			{
				_sklInfo.rcvId
			});
		}
	}

	/// <summary>
	/// For each id, looks the character up in G_Ring.ChrList and G_ChrBall. When _b is true it
	/// shows the fire, life gauge, idle motion and back-fire, and when false it hides or stops
	/// them. An empty id list does nothing.
	/// </summary>
	private void MiracleSuplexAllEffectsOnOff(bool _b, params int[] _ids)
	{
		int[] array = _ids;
		for (int i = 0; i < array.Length; i++)
		{
			int id = array[i];
			ChrStatus chrStatus = this.G_Ring.ChrList[id];
			ChrBall ball = this.G_ChrBall[id];
			ball._DispBossFire(_b);
			if (_b)
			{
				chrStatus.ShowLifeGaugeIfMyClientEnemy();
				ball.ChgChrIdleON();
				ball.BackFireReStart();
			}
			else
			{
				chrStatus.HideLifeGaugeIfMyClientEnemy();
				ball.ChgChrIdleOFF();
				ball.BackFireStop();
			}
		}
	}

	/// <summary>
	/// After 0.2 s, the attacker travels in a straight line to standDintance beside the receiver.
	/// The side is chosen by ringLeftFlg.
	/// </summary>
	private IEnumerator MiracleSuplexJumpTurnKick(SeqBattle.MiracleSuplexInfo _sklInfo)
	{
		yield return this.WaitForFixedSeconds(0.2f);
		Vector3 stPos = _sklInfo.atkPos;
		Vector3 edPos = _sklInfo.rcvPos + ((!_sklInfo.ringLeftFlg) ? (UnityEngine.Vector3.right * _sklInfo.standDintance) : (UnityEngine.Vector3.left * _sklInfo.standDintance));
		Vector2 edJumpPos = UnityEngine.Vector2.up * _sklInfo.rcvSize * 1.5f;
		Vector2 edOffsetPos = UnityEngine.Vector2.up * _sklInfo.rcvSize * 0.7f;
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear), false);
			// The jump height adds two parts: a wave curve toward 1.5 × rcvSize, and a steady rise
			// to 0.7 × rcvSize. For example, with rcvSize 100 the steady part ends 70 units up.
			Vector2 a = NikuEase.LerpWave(UnityEngine.Vector2.zero, edJumpPos, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
			Vector2 b = NikuEase.Lerp(UnityEngine.Vector2.zero, edOffsetPos, _t, NikuEase.EASING.Linear);
			_sklInfo.atkBall.SetOffsetPos(a + b);
		}, 0.3f, false));
		// The final kick rotation is taken from one of two SeqBattle constants, chosen by
		// ringLeftFlg, and reached in 0.15 s.
		float edRot = (!_sklInfo.ringLeftFlg) ? SeqBattle.KUMO_ROT_DOWNPC : SeqBattle.SD_ROT_RETURNJUMP;
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0f, edRot, _t, NikuEase.EASING.Linear), false);
		}, 0.15f, false));
		_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		this.G_BoundEffect.SetBoundEx(25.0, 0.2f, false, 15, false);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25, 1f);
		this._SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.2f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1f, 1f, false);
		int tmpDamage = (int)this.BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		this.SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, tmpDamage, true, false, true);
		yield break;
	}

	/// <summary>
	/// Sends the receiver to the far rope and back while the attacker lands. The attacker then
	/// moves to standDintance beside the receiver, on the opposite side from the kick in
	/// MiracleSuplexJumpTurnKick.
	/// </summary>
	private IEnumerator MiracleSuplexRcvRopeBound(SeqBattle.MiracleSuplexInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector2 stAtkOffsetPos = _sklInfo.atkBall.GetOffsetPos();
		Coroutine atkLandingCo = base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(stAtkOffsetPos, UnityEngine.Vector2.zero, _t, NikuEase.EASING.Linear));
		}, 0.2f, false));
		// Stores the start position so the receiver can return to the exact spot where it was
		// kicked.
		Vector3 RcvBoundStPos = _sklInfo.rcvPos;
		// The receiver is kicked away from the attacker to the far rope, x = -300 + rcvSize when
		// it started on the right or x = 300 - rcvSize when it started on the left.
		Vector2 baseingOfs = (!_sklInfo.ringLeftFlg) ? new Vector3(-300f + _sklInfo.rcvSize, _sklInfo.rcvPos.y) : new Vector3(300f - _sklInfo.rcvSize, _sklInfo.rcvPos.y);
		Vector3 stRcvPos = _sklInfo.rcvPos;
		Vector3 edRcvPos = new Vector3(baseingOfs.x, baseingOfs.y, _sklInfo.rcvPos.z);
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(stRcvPos, edRcvPos, _t, NikuEase.EASING.SinOut), false);
		}, 0.3f, false));
		// rcvPos is read again after each step, so every stage eases from wherever the last stage
		// left the receiver.
		stRcvPos = _sklInfo.rcvPos;
		// Sinks one body size into the rope it was pushed to; the sign follows ringLeftFlg, so the
		// dip always points past that rope, away from the ring centre.
		edRcvPos = stRcvPos + UnityEngine.Vector3.right * ((!_sklInfo.ringLeftFlg) ? (-_sklInfo.rcvSize) : _sklInfo.rcvSize);
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			// SinOutInWave sends the receiver out toward edRcvPos and back, which gives the
			// rebound off the rope.
			_sklInfo.rcvStatus.setNowPos(NikuEase.LerpWave(stRcvPos, edRcvPos, _t, NikuEase.EASINGWAVE.SinOutInWave, 1f, 0f), false);
		}, 0.2f, false));
		stRcvPos = _sklInfo.rcvPos;
		edRcvPos = RcvBoundStPos;
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(stRcvPos, edRcvPos, _t, NikuEase.EASING.SinOut), false);
		}, 0.3f, false));
		yield return atkLandingCo;
		Vector3 stAtkPos = _sklInfo.atkPos;
		Vector3 edAtkPos = _sklInfo.rcvPos + ((!_sklInfo.ringLeftFlg) ? (UnityEngine.Vector3.left * _sklInfo.standDintance) : (UnityEngine.Vector3.right * _sklInfo.standDintance));
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stAtkPos, edAtkPos, _t, NikuEase.EASING.Linear), false);
		}, 0.15f, false));
		yield break;
	}

	/// <summary>
	/// Lifts both fighters 200 units and rotates them 180° in 0.2 s. The sign of the rotation is
	/// set by ringLeftFlg. Each frame, the receiver's position is placed at standDintance from the
	/// attacker along the current angle, so it flips over the attacker. The pose is then held for
	/// 0.2 s.
	/// </summary>
	private IEnumerator MiracleSuplexReadyJump(SeqBattle.MiracleSuplexInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector2 edOffsetPos = UnityEngine.Vector2.up * 200f;
		float edRot = (!_sklInfo.ringLeftFlg) ? 180f : -180f;
		float rcvStandDist = (!_sklInfo.ringLeftFlg) ? _sklInfo.standDintance : (-_sklInfo.standDintance);
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			Vector2 b = NikuEase.Lerp(UnityEngine.Vector2.zero, edOffsetPos, _t, NikuEase.EASING.QuadOut);
			_sklInfo.atkBall.SetOffsetPos(b);
			_sklInfo.rcvBall.SetOffsetPos(b);
			float angle = NikuEase.Lerp(0f, edRot, _t, NikuEase.EASING.Linear);
			_sklInfo.atkBall.SetOffsetRotZ(angle, false);
			_sklInfo.rcvBall.SetOffsetRotZ(angle, false);
			_sklInfo.rcvStatus.setNowPos(_sklInfo.atkPos + (Vector3)NikuMath.GetAng2Vect(rcvStandDist, angle), false);
		}, 0.2f, false));
		yield return this.WaitForFixedSeconds(0.2f);
		yield break;
	}

	private IEnumerator MiracleSuplexFallDownDamage(SeqBattle.MiracleSuplexInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The shared offset starts from the attacker's current offset, which
		// MiracleSuplexReadyJump left 200 units up. Both fighters fall to zero with QuadIn easing,
		// so they speed up into the impact.
		Vector2 stPos = _sklInfo.atkBall.GetOffsetPos();
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			Vector2 v = NikuEase.Lerp(stPos, UnityEngine.Vector2.zero, _t, NikuEase.EASING.QuadIn);
			_sklInfo.atkBall.SetOffsetPos(v);
			_sklInfo.rcvBall.SetOffsetPos(v);
		}, 0.15f, false));
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
		this.G_BoundEffect.SetBoundEndless(7.0);
		this._SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1f, 1f, false);
		GimicManager.Instance.SetGimicPrefab(_sklInfo.rcvPos.x, _sklInfo.rcvPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f, null);
		this._StartSkillOnomatopoeia(_sklInfo.rcvId, -100f, 50f, false, 1f, 1f);
		_sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
		// The value from getSklDmage is read before the update. Only the difference is then shown
		// as a number. For example, if getSklDmage returned 120 and totalDamage is 500, the number
		// shown is 380.
		int tmpDamage = _sklInfo.rcvStatus.getSklDmage();
		// The hit count comes from _GetSkillHitNum. The total is stored on the info object for
		// spMobAnaStart.
		_sklInfo.totalDamage = (int)this.ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, (int)this._GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		this.SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.totalDamage - tmpDamage, false, false, true);
		if (this.isDownDead(_sklInfo.rcvId))
		{
			_sklInfo.rcvStatus.setStatusFlag(1024UL);
		}
		yield return this.WaitForFixedSeconds(0.4f);
		this.G_BoundEffect.SetBoundFinish();
		yield break;
	}

	/// <summary>
	/// Eases the attacker's rotation to 0° or 360° while, if the receiver is alive, the receiver
	/// slides rcvSize sideways and turns to 270° or 90°. Both depend on ringLeftFlg. If the
	/// receiver is not alive, only the attacker turns.
	/// </summary>
	private IEnumerator MiracleSuplexReturnRot(SeqBattle.MiracleSuplexInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		float stAtkRot = _sklInfo.atkBall.GetOffsetRotZ();
		float edAtkRot = (!_sklInfo.ringLeftFlg) ? 0f : 360f;
		Coroutine cr = base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(stAtkRot, edAtkRot, _t, NikuEase.EASING.Linear), false);
		}, 0.2f, false));
		if (this.isChrAlive(_sklInfo.rcvId))
		{
			float stRcvRot = _sklInfo.rcvBall.GetOffsetRotZ();
			float edRcvRot = (!_sklInfo.ringLeftFlg) ? 270f : 90f;
			Vector3 stPos = _sklInfo.rcvPos;
			Vector3 edPos = _sklInfo.rcvPos + ((!_sklInfo.ringLeftFlg) ? (UnityEngine.Vector3.left * _sklInfo.rcvSize) : (UnityEngine.Vector3.right * _sklInfo.rcvSize));
			yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
			{
				_sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear), false);
				_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(stRcvRot, edRcvRot, _t, NikuEase.EASING.Linear), false);
			}, 0.2f, false));
		}
		// Waits for the attacker's rotation. It was started before the receiver's fade, so the two
		// ran at the same time.
		yield return cr;
		yield break;
	}
}
