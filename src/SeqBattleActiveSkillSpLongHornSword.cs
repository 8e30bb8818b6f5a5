/*
 * Runs a one-on-one special attack as a fixed chain of coroutines. The attacker slides under the
 * receiver and tilts back to launch it spinning upward. A horn effect then grows, the receiver
 * drops onto it and bleeds, and the attacker recovers HP. Finally the receiver slides off and
 * tumbles to the ring. Weakness and damage are resolved once at the start and passed to every
 * step, and the backed-up total comes back through a callback for the fall and the final count. A
 * separate cleanup routine resets both balls and gauges from another skill's execution data.
 */
using Beltelio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle
{
	/// <summary>
	/// Restores poses after the clutch. The receiver's rotation, pattern and idle are reset only
	/// while it is alive. The attacker is always reset, and its gauge is shown again only when it
	/// is on the enemy side of this client.
	/// </summary>
	private void _StandingCamelClutch_CleanUp(StandingCamelClutchExecutionData execData)
	{
		execData.CleanExecutionData();
		if (execData.rcvStatus.isEnemyAlive)
		{
			execData.rcvBall.SetOffsetRotZ(0f, false);
			SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
			execData.rcvBall.ChgChrIdleON();
		}
		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		execData.atkBall.SetOffsetRotZ(0f, false);
		_DispSpChrEffectDefaultChrId(true, new int[1] { G_SklUseID });
		if (execData.atkStatus.isMyClientEnemy)
		{
			execData.atkLife.SetGuageDispON();
		}
		execData.atkBall.ChgChrIdleON();
		execData.atkStatus.clrStatusFlag(134217728uL);
	}

	/// <summary>
	/// Returns at once; the coroutine owns the whole sequence and sets TURNEND itself when it
	/// finishes.
	/// </summary>
	public void PhaseSP_LongHornSword()
	{
		StartCoroutine(_PhaseSP_LongHornSword());
	}

	private IEnumerator _PhaseSP_LongHornSword()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		GameObject bloodEffect = _GetSpCommonEffectPrefab(_blood_effect_name);
		LongHornSwordInfo param = new LongHornSwordInfo(G_SklUseID, G_SklHitID);
		// tmpweak and skldmg are computed once, before any animation, and the same values feed the
		// hit effects, the backed-up damage and the actual damage, so all three agree.
		bool tmpweak = ChkHitWeak(param.rcvId, param.atkId, -1, true, false, false);
		int skldmg = GetSkillDamageWeakCheck(param.rcvId, tmpweak);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
		RingCamera.ZoomINCHR(param.rcvId, param.atkId, 0.25f, null);
		_DispSpChrEffectDefault(false);
		// The gauge is hidden only for the enemy side of this client, and the same check shows it
		// again at the end. Both balls leave idle mode for the scripted poses and are switched
		// back on later.
		if (ChkMyClientEnemy(param.atkId))
		{
			param.atkLife.SetGuageDispOFF();
		}
		param.atkBall.ChgChrIdleOFF();
		param.rcvBall.ChgChrIdleOFF();
		// mypos is captured before the fade so the slide runs from a fixed start to the receiver's
		// position lowered by its height. For example, a receiver at (0,100) with sizeH 40 gives a
		// target of (0,60).
		Vector3 mypos = param.atkStatus.nowpos;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			param.atkStatus.setNowPos(NORVIRIX.Fade.Lerp(mypos, param.rcvStatus.nowpos - Vector3.up * param.rcvStatus.sizeH, _t, NORVIRIX.Easing.Linear), false);
		}, 0.1f, false));
		yield return StartCoroutine(StartToEndCutinCo(null, null, null));
		yield return StartCoroutine(LongHornSwordEnemyPushJump(param, tmpweak));
		yield return this.WaitForFixedSeconds(0.2f);
		// The horn is spawned where the attacker stands after the launch, then shifted by
		// longHornPos times the attacker's size over 0.56. A size of 0.84 gives chrscale 1.5 and
		// pushes the horn 1.5 times as far.
		GameObject effectObj = ParticleEffect.Instance.SetEffect(param.atkStatus.nowpos2, (UIWidget)null, ParticleEffect.EFCNO.CNT, false, 0f, null, 1);
		float chrscale = RingCashManager.GetCharaSize(param.atkId) / 0.56f;
		effectObj.transform.localPosition += (Vector3)(LongHornSwordConstant.longHornPos * chrscale);
		LongHornSword longHornSwordEffect = effectObj.GetComponent<LongHornSword>();
		// alldamage receives the backed-up total through the callback, then goes to the ring fall
		// for the damage number and to spMobAnaStart.
		int alldamage = 0;
		yield return StartCoroutine(LongHornSwordDamageAndRecover(param, longHornSwordEffect, bloodEffect, tmpweak, skldmg, delegate(int _t)
		{
			alldamage = _t;
		}));
		yield return StartCoroutine(LongHornSwordEnemyRingFall(param, longHornSwordEffect, skldmg, alldamage));
		yield return StartCoroutine(spMobAnaStart(alldamage));
		// The ring fall leaves the receiver at 450 degrees, which is 90 plus a full turn. A living
		// receiver is therefore eased from 90 back to 0 before idle resumes.
		if (isChrAlive(param.rcvId))
		{
			SetCharaPat(param.rcvId, NIKU_ENUMS.DISPPAT.WAIT);
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
			{
				param.rcvBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(90f, 0f, _t, NORVIRIX.Easing.Linear), false);
			}, 0.1f, false));
			_DispSpChrEffectJump(true, new int[1] { param.rcvId });
			param.rcvBall.ChgChrIdleON();
		}
		if (effectObj != null)
		{
			// The horn effect must outlive the ring fall, because its end animation runs there; it
			// is destroyed only after that step.
			UnityEngine.Object.Destroy(effectObj);
			effectObj = null;
		}
		_DispSpChrEffectDefault(true);
		if (ChkMyClientEnemy(param.atkId))
		{
			param.atkLife.SetGuageDispON();
		}
		param.atkBall.ChgChrIdleON();
		RingCamera.ZoomOUT(0.25f);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// The attacker tilts back to -60, then swings to 40 in cr. 0.1 s into the swing, the receiver
	/// takes the hit and is sent to jumpPos with a 1080-degree spin (three turns) in cr2. The
	/// attacker settles to 30 once its swing ends. It settles to 0 only after the receiver has
	/// reached the jump offset and its spin coroutine has finished.
	/// </summary>
	private IEnumerator LongHornSwordEnemyPushJump(LongHornSwordInfo _param, bool _weakHitFlg)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_param.atkBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, -60f, _t, NORVIRIX.Easing.Linear), false);
		}, 0.2f, false));
		yield return this.WaitForFixedSeconds(0.15f);
		float endRot = 40f;
		Coroutine cr = StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_param.atkBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(-60f, endRot, _t, NORVIRIX.Easing.QuadOut), false);
		}, 0.2f, false));
		yield return this.WaitForFixedSeconds(0.1f);
		_param.rcvBall.ChgChrIdleOFF();
		_DispSpChrEffectJump(false, new int[1] { _param.rcvId });
		if (ChkMyClientEnemy(_param.rcvId))
		{
			_param.rcvLife.SetGuageDispOFF();
		}
		// The hit effect sits half the attacker's height above it; a sizeH of 60 puts it 30 up.
		Vector2 effectPos = _param.atkStatus.nowpos + Vector3.up * (_param.atkStatus.sizeH * 0.5f);
		// The global ids match param's ids, because param was built from G_SklUseID and
		// G_SklHitID.
		_SetSkillHitEffect(G_SklUseID, G_SklHitID, effectPos, 0.25f, false, _weakHitFlg, G_Ring.ChrList[G_SklUseID], 1f, 1f, false);
		SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
		G_BoundEffect.SetBoundEx(20.0, 0.2f, false, 8, false);
		// The receiver rises from zero to jumpPos at speed 4 while its shadow shrinks away; the
		// shadow is scaled back in on impact.
		_param.rcvBall.SetOffsetMove(Vector2.zero, LongHornSwordConstant.jumpPos, 4f);
		StartCoroutine(_param.rcvBall.ShadowScaleOut(0.15f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		float rcvEndRot = 1080f;
		Coroutine cr2 = StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_param.rcvBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, rcvEndRot, _t, NORVIRIX.Easing.QuadOut), false);
		}, 0.2f, false));
		// Only the attacker's swing is awaited here; the receiver's spin keeps running alongside
		// the next settle.
		yield return cr;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_param.atkBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(endRot, 30f, _t, NORVIRIX.Easing.Linear), false);
		}, 0.15f, false));
		while (!_param.rcvBall.IsConfReady())
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield return cr2;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_param.atkBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(30f, 0f, _t, NORVIRIX.Easing.Linear), false);
		}, 0.15f, false));
	}

	/// <summary>
	/// The horn grows, the launched receiver drops onto it lying at ReceiveRot, bleeds and shakes,
	/// and the attacker recovers HP; the damage is only backed up here and shown on the ring fall.
	/// </summary>
	private IEnumerator LongHornSwordDamageAndRecover(LongHornSwordInfo _param, LongHornSword _longHornSword, GameObject _bloodPrefab, bool _weakHitFlg, int _skldmg, System.Action<int> _callback)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		if (_longHornSword != null)
		{
			yield return StartCoroutine(_longHornSword.StartAnimationPlay());
		}
		// This is the resting point on the horn, corrected by the size helper. The ring fall
		// recomputes the same sum as its start point.
		Vector2 stickPos = LongHornSwordConstant.stickPos + LongHornSwordCharaScaleAdjustPos(_param);
		// The receiver turns to lie across the horn while it drops onto it.
		float rotZ = LongHornSwordConstant.ReceiveRot;
		// The turn to ReceiveRot and the drop to stickPos run together. Waiting on both coroutines
		// in the list makes the impact happen only after the rotation has finished and the ball
		// has arrived.
		List<Coroutine> coroutineList = new List<Coroutine>();
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_param.rcvBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, rotZ, _t, NORVIRIX.Easing.QuadOut), false);
		}, 0.2f, false)));
		_param.rcvBall.SetOffsetMove(LongHornSwordConstant.jumpPos, stickPos, 8f);
		coroutineList.Add(StartCoroutine(_param.rcvBall.WaitForConfReady()));
		foreach (Coroutine coroutine in coroutineList)
		{
			yield return coroutine;
		}
		StartCoroutine(_param.rcvBall.ShadowScaleIn(0.15f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		// The hit effect and the blood are both placed at the receiver's position plus stickPos,
		// where it lies on the horn.
		_SetSkillHitEffect(_param.atkId, _param.rcvId, (Vector2)_param.rcvStatus.nowpos + stickPos, 0.25f, false, _weakHitFlg, _param.atkStatus, 1f, 1f, false);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1f);
		G_BoundEffect.SetBoundEx(40.0, 0.5f, true);
		// The blood is parented to the ball's parent rather than the ball, so it stays where it
		// was placed. It is destroyed after 2 s, independent of the sequence.
		var bloodEffect = Instantiate(_bloodPrefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		if (bloodEffect != null)
		{
			bloodEffect.transform.parent = _param.rcvBall.transform.parent;
			bloodEffect.transform.localScale = Vector3.one;
			bloodEffect.transform.localPosition = (Vector2)_param.rcvStatus.nowpos + stickPos;
			bloodEffect.transform.localEulerAngles = Vector3.forward * 180f;
			bloodEffect.SetActive(true);
			Destroy(bloodEffect, 2f);
		}
		SetCharaPat(_param.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);
		_param.rcvBall.SetCharaVibe(1.5f);
		// The impact total is taken here and handed out through the callback. HP recovery follows
		// while the receiver shakes for 0.9 s.
		int alldamage = (int)BKUP_SP_UpdateDmage(_param.rcvId, _param.atkId, _skldmg, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		LongHornSwordRecover(_param);
		yield return this.WaitForFixedSeconds(0.9f);
		_param.rcvBall.ClrCharaVibe();
		_callback(alldamage);
	}

	/// <summary>
	/// Only one branch applies, and the attacker is checked first; scales are sizes over 0.56. A
	/// larger attacker raises the offset by three quarters of the receiver's height. Otherwise a
	/// larger receiver lowers it by that much, and with both at or below 1 it stays zero. For
	/// example, attacker size 0.7 (scale 1.25) with receiver sizeH 80 gives 60 up, whatever the
	/// receiver's size.
	/// </summary>
	private Vector2 LongHornSwordCharaScaleAdjustPos(LongHornSwordInfo _param)
	{
		Vector2 adjustPos = Vector2.zero;
		float atkScale = RingCashManager.GetCharaSize(_param.atkId) / 0.56f;
		float rcvScale = RingCashManager.GetCharaSize(_param.rcvId) / 0.56f;
		if (atkScale > 1f)
		{
			adjustPos += Vector2.up * (_param.rcvStatus.sizeH * 0.75f);
		}
		else if (rcvScale > 1f)
		{
			adjustPos -= Vector2.up * (_param.rcvStatus.sizeH * 0.75f);
		}
		return adjustPos;
	}

	/// <summary>
	/// The amount comes from the attacker's skill rank; a rank missing from RecoverHPList gives no
	/// recovery in either mode.
	/// </summary>
	private void LongHornSwordRecover(LongHornSwordInfo _param)
	{
		if (GetBattleMode() == SessionMode.PVP)
		{
			LongHornSwordChrRecoverPVP(_param);
		}
		else
		{
			LongHornSwordChrRecover(_param);
		}
	}

	/// <summary>
	/// Outside PvP only the boss slot or a non-computer attacker recovers; a computer attacker that
	/// is not the boss gets nothing.
	/// </summary>
	private void LongHornSwordChrRecover(LongHornSwordInfo _param)
	{
		int skillRank = StageDataManager.Instance.GetCharaSkillRank1(_param.atkId);
		if (!LongHornSwordConstant.RecoverHPList.ContainsKey(skillRank))
		{
			return;
		}
		if (RingCashManager.GetBossSlot() == _param.atkId)
		{
			UpdateBOSSLife(LongHornSwordConstant.RecoverHPList[skillRank], false);
		}
		else if (!ChkCharaCom(_param.atkId))
		{
			UpdatePlayerLife(LongHornSwordConstant.RecoverHPList[skillRank], _param.atkId, SeqBattle_LogConst.RecoverType.SpecialAttack, false);
		}
	}

	/// <summary>
	/// In PvP the team decides which life is raised. An attacker on a team other than this client's
	/// updates the enemy life; otherwise the player life for that id is updated.
	/// </summary>
	private void LongHornSwordChrRecoverPVP(LongHornSwordInfo _param)
	{
		int skillRank = StageDataManager.Instance.GetCharaSkillRank1(_param.atkId);
		if (!LongHornSwordConstant.RecoverHPList.ContainsKey(skillRank))
		{
			return;
		}
		if (GetCharaTeam(_param.atkId) != GetMyClientTeam())
		{
			UpdateEnemyLifePvP(LongHornSwordConstant.RecoverHPList[skillRank], false);
		}
		else
		{
			UpdatePlayerLife(LongHornSwordConstant.RecoverHPList[skillRank], _param.atkId, SeqBattle_LogConst.RecoverType.SpecialAttack, false);
		}
	}

	/// <summary>
	/// The horn's end animation plays while the receiver slides from the horn offset back to zero,
	/// and both must finish. The receiver then hops one body height while moving left by the
	/// attacker's height and spinning from 90 to 450. Only after that is the damage applied for
	/// real and the impact total shown. A down-dead receiver then gets a status flag set.
	/// </summary>
	private IEnumerator LongHornSwordEnemyRingFall(LongHornSwordInfo _param, LongHornSword _longHornSword, int _skldmg, int _alldmg)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Coroutine cr = null;
		if (_longHornSword != null)
		{
			cr = StartCoroutine(_longHornSword.EndAniamtionPlay());
		}
		yield return this.WaitForFixedSeconds(0.1f);
		Vector2 adjustPos = LongHornSwordCharaScaleAdjustPos(_param);
		_param.rcvBall.SetOffsetMove(LongHornSwordConstant.stickPos + adjustPos, Vector2.zero, 8f);
		while (!_param.rcvBall.IsConfReady())
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// With no horn component cr stays null, and yielding it only waits one frame.
		yield return cr;
		Vector3 stpos = _param.rcvStatus.nowpos;
		Vector3 edpos = stpos - Vector3.right * _param.atkStatus.sizeH;
		float endrot = 450f;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_param.rcvBall.SetOffsetPos(new Vector2(0f, NikuMath.LerpWave(0f, _param.rcvStatus.sizeH, _t, NikuMath.EASINGWAVE.LinearWave)));
			// stpos and edpos are captured before the fade, so the move has fixed ends even though
			// setNowPos changes nowpos every step.
			_param.rcvStatus.setNowPos(NORVIRIX.Fade.Lerp(stpos, edpos, _t, NORVIRIX.Easing.Linear), false);
			_param.rcvBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(90f, endrot, _t, NORVIRIX.Easing.Linear), false);
		}, 0.2f, false));
		if (ChkMyClientEnemy(_param.rcvId))
		{
			_param.rcvLife.SetGuageDispON();
		}
		// This applies the same skldmg that the impact step only backed up, so the shown number
		// and the real HP change come from one value.
		ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, _skldmg, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(G_SklHitID, G_SklUseID, _alldmg, false, false, true);
		if (isDownDead(_param.rcvId))
		{
			_param.rcvStatus.setStatusFlag(1024uL);
		}
	}
}
