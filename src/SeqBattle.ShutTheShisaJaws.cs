/*
 * Runs the orca-type special move. _PhaseSP_ShutTheShisaJaws_Start builds a ShutTheShisaJawsInfo
 * and prepares effects, gauges and fire. It then sets the phase to SKLEXECWAIT before starting the
 * coroutine. The coroutine awaits each stage in order, and every stage reads and updates the same
 * info. The target is spun up out of view, the attacker dashes to the bottom rope, and a whiteout
 * hides the switch to the orca stage. The target then drops back in and the rope is pulled before
 * the kick and finishing stages. The phase becomes TURNEND only after cleanup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 必殺技・シャチ
/// </summary>
public partial class SeqBattle : UIBase
{
	/// <summary>
	/// シャチ型準備処理
	/// </summary>
	public void PhaseShutTheShisaJawsStart()
	{
		_PhaseSP_ShutTheShisaJaws_Start();
	}

	public void ShutTheShisaJawsSkillArrow(bool _firstFlag)
	{
	}

	private void _PhaseSP_ShutTheShisaJaws_Start()
	{
		var execInfo = new ShutTheShisaJawsInfo();

		_ShutTheShisaJaws_Preparation(execInfo);

		// The phase is set before the coroutine starts, so it stays in its wait state until
		// TURNEND at the end of _PhaseSP_ShutTheShisaJaws.
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

		StartCoroutine(_PhaseSP_ShutTheShisaJaws(execInfo));
	}

	private IEnumerator _PhaseSP_ShutTheShisaJaws(ShutTheShisaJawsInfo execInfo)
	{
		//------------------------------------------------------------
		// ■コルーチン
		//------------------------------------------------------------
		//	・開始カットイン
		//	・相手を投げ飛ばす
		//	・シャチの部屋に切り替える 
		//	・落下する
		//	・ひっぱる
		//	・蹴り飛ばす挙動
		//	・ダメージ評価

		yield return new WaitForFixedUpdate();

		yield return StartToEndCutinCo();
		// ThrowEnemy leaves the target 1000 units up, and EnemyFall drops it from that same
		// offset, with ToRope and ChangeRing in between.
		yield return _ShutTheShisaJaws_ThrowEnemy(execInfo);
		yield return _ShutTheShisaJaws_ToRope(execInfo);
		yield return _ShutTheShisaJaws_ChangeRing(execInfo);
		yield return _ShutTheShisaJaws_EnemyFall(execInfo);
		yield return _ShutTheShisaJaws_PullRope(execInfo);
		yield return _ShutTheShisaJaws_RingKicks(execInfo);
		yield return _ShutTheShisaJaws_FinalKick(execInfo);
		yield return _ShutTheShisaJaws_Finishing(execInfo);
		yield return RingCamera.Instance.zoomOutCoroutine(0.25f);
		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

		_ShutTheShisaJaws_CleanUp(execInfo);

		SetPhaseSts(PHASE_STS.TURNEND);
	}


	private void _ShutTheShisaJaws_Preparation(ShutTheShisaJawsInfo execInfo)
	{
		execInfo.Initialize(G_SklUseID, G_SklHitID);

		execInfo.skillEfc = new SpSkillEffect<ShisaJaws>(Instance.transform.FindChild("LayerMove/LayerBOT/R3000").gameObject, SpSkillEffectPrefabType.Main);
		execInfo.whiteoutEff = new SpSkillEffect<ColorObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Common, "WhiteOut");
		// The whiteout starts fully transparent; ChangeRing fades it up and back down.
		execInfo.whiteoutEff.script.alpha = 0f;
		execInfo.ropeEff = new SpSkillEffect<KumoRope>(Instance.transform.FindChild("LayerMove/LayerTOP/R3500").gameObject, SpSkillEffectPrefabType.BattleObject, null, null, ModelManager.BATTLEOBJID.KUMOROPE);
		// SetupKumoRope is called only when the rope effect has a script.
		if (execInfo.ropeEff.script != null)
		{
			execInfo.ropeEff.script.SetupKumoRope();
		}
		execInfo.bloodEff = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Common, "Particle_Blood_S");
		// Both blood effects are turned 180 degrees around the z axis.
		execInfo.bloodEff.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
		execInfo.bloodLEff = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Common, "Particle_Blood_L");
		execInfo.bloodLEff.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
		execInfo.bloodRainEff = new SpSkillEffect<ParticleSystemAdapter>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "BloodRain");

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);

		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0f);

		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();

		// 炎を止める
		execInfo.rcvBall.BackFireStop();
		execInfo.rcvBall._DispBossFire(false);
		execInfo.rcvBall.SetWeakOFF();

		_DispSpChrEffectJump(false, execInfo.atkId, execInfo.rcvId);

		execInfo.atkStatus.setStatusFlag(0x8000000UL);
	}

	private IEnumerator _ShutTheShisaJaws_ThrowEnemy(ShutTheShisaJawsInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 移動

		var curPos = execInfo.AtkPos;
		// The attacker steps to the midpoint between itself and the target in 0.1 s.
		var targetPos = NikuMath.GetMedPoint(execInfo.AtkPos, execInfo.RcvPos);

		yield return NORVIRIX.Fade.FloatFade((_t) =>
		{
			execInfo.atkStatus.nowpos = NikuEase.Lerp(curPos, (Vector3)targetPos, _t);
		}, 0.1f);

		yield return this.WaitForFixedSeconds(0.2f);

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122, 1f);

		// ジャンプして戻る
		var co = StartCoroutine(CommonOffsetJumpPreliminaryMove(execInfo.atkStatus));

		yield return this.WaitForFixedSeconds(0.2f);

		StartCoroutine(execInfo.rcvBall.ShadowScaleOut(0.2f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));

		execInfo.rcvLife.HideDamageAnime();

		// 振り回し開始
		const float SPIN = 360f * 3f;
		// The target makes three full turns (1080 degrees) over KUMO_SPD_WAIT while its offset
		// rises from 0 to 1000 up with QuadOut.
		var targetOffset = Vector3.up * 1000f;
		yield return NORVIRIX.Fade.FloatFade((_t) =>
		{
			var t = NikuEase.Lerp(0f, SPIN, _t);
			var ofsPos = NikuEase.Lerp(Vector3.zero, targetOffset, _t, NikuEase.EASING.QuadOut);
			execInfo.rcvBall.SetOffsetRotZ(t);
			execInfo.rcvBall.SetOffsetPos(ofsPos);
		}, KUMO_SPD_WAIT);

		yield return this.WaitForFixedSeconds(0.4f);	// 基本待機
	}

    IEnumerator _ShutTheShisaJaws_ChangeRing(ShutTheShisaJawsInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // シャチの背景に切り替える準備をして、エフェクト開始
        execInfo.whiteoutEff.SetActive(true);
        // The screen goes white over 0.1 s. After the 0.1 s wait, the rope, ring rope and orca
        // effect are switched while it is fully white, then the white fades out over 0.2 s.
        execInfo.whiteoutEff.script.ChangeAlpha(1f, 0.1f, null, Holoville.HOTween.EaseType.Linear);

        yield return this.WaitForFixedSeconds(0.1f);

        execInfo.ropeEff.SetActive(true);
        RingRope.Instance.SetRopeDisp(NIKU_ENUMS.NIKUDIR.DW, false);

        execInfo.skillEfc.SetActive(true);
        execInfo.skillEfc.script.ForceOpenMouth();

        yield return this.WaitForFixedSeconds(0.2f);
        
        execInfo.whiteoutEff.script.ChangeAlpha(0f, 0.2f, null, Holoville.HOTween.EaseType.Linear);
        yield return this.WaitForFixedSeconds(0.4f);	// 基本待機
    }

	private IEnumerator _ShutTheShisaJaws_EnemyFall(ShutTheShisaJawsInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The target is moved to FallPos while still offset 1000 up from the throw, so the
		// position change is not seen before it drops.
		execInfo.rcvStatus.nowpos = execInfo.FallPos;

		yield return NORVIRIX.Fade.FloatFade((_t) =>
		{
			execInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(Vector3.up * 1000f, Vector3.zero, _t, NikuEase.EASING.QuadIn));
		}, KUMO_SPD_WAIT);

		execInfo.rcvBall.ShisaJawsInit(execInfo.FullOpenLowestPixelSize);

		// 巨体以外は少し段差を落とす
		if (!execInfo.rcvStatus.isBoss)
		{
			yield return NORVIRIX.Fade.FloatFade((_t) =>
			{
				execInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(Vector3.zero, Vector3.down * execInfo.rcvStatus.sizeH / 2f, _t, NikuEase.EASING.Linear));
			}, 0.1f);
		}

		execInfo.rcvBall.SetCharaVibe(0.8f);
		yield return this.WaitForFixedSeconds(0.3f);
		execInfo.rcvBall.ClrCharaVibe();
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

		yield return this.WaitForFixedSeconds(0.2f);
	}

	private IEnumerator _ShutTheShisaJaws_ToRope(ShutTheShisaJawsInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var moveTarget = execInfo.RopePos;

		// The direction from the attacker to RopePos, minus 270 degrees, becomes the attacker's
		// tilt during the 0.3 s dash. The tilt is reset to 0 on arrival.
		var dirToTarget = ((Vector2)moveTarget - execInfo.atkStatus.nowpos2).normalized;
		var angleToTarget = dirToTarget.GetAngleZ() - 270f;
		execInfo.atkBall.SetOffsetRotZ(angleToTarget);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);

		RingCamera.ZoomIN(NIKU_ENUMS.ROPEINF.ROPE_DW, execInfo.atkId);
		var curPos = execInfo.AtkPos;
		yield return NORVIRIX.Fade.FloatFade((_t) =>
		{
			execInfo.atkStatus.nowpos = NikuEase.Lerp(curPos, moveTarget, _t);
		}, 0.3f);

		execInfo.atkBall.SetOffsetRotZ(0f);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.ChgChrIdleOFF();

		yield return this.WaitForFixedSeconds(0.2f);
	}

	private IEnumerator _ShutTheShisaJaws_PullRope(ShutTheShisaJawsInfo execInfo)
	{
		var curPos = execInfo.AtkPos;
		var moveTarget = execInfo.RopePullPos;

        execInfo.atkBall.SetOffsetRotZ(180f);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.ChgChrIdleOFF();
		
		// 縄をひっぱって、引っ付ける
		yield return NORVIRIX.Fade.FloatFade((_t) =>
		{
            var mpos = NikuEase.Lerp(curPos, moveTarget, _t, NikuEase.EASING.QuadOut);
			execInfo.atkStatus.nowpos = mpos;
			// The rope end follows the attacker's interpolated position each frame, so it
			// stretches along the QuadOut pull to RopePullPos.
			execInfo.ropeEff.script.PullKumoRope(NIKU_ENUMS.NIKUDIR.DW, mpos);
		}, 0.15f);

        yield return this.WaitForFixedSeconds(0.5f);	// 基本待機
    }
}
