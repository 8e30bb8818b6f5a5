/*
 * Runs a one-on-one arm-lock special. It prepares a StraightArmBarInfo, marks the phase as waiting
 * on the skill, then plays a coroutine of cut-in, camera zoom, grapple moves and one combined
 * damage hit before ending the turn.
 */
using System.Collections;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Entry point that creates fresh state for each use of the move.
	/// </summary>
	public void PhaseStraightArmBarStart()
	{
		StraightArmBarInfo execInfo = new StraightArmBarInfo();

		// Initialize must run first, because every later step reads the attacker, the target and
		// the damage from execInfo.
		_StraightArmBar_Preparation(execInfo);

		// The phase is set before the coroutine starts. Because the coroutine's first step is a
		// yield, its TURNEND always comes after this value.
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

		StartCoroutine(_PhaseSP_StraightArmBare(execInfo));
	}

	private void _StraightArmBar_Preparation(StraightArmBarInfo execInfo)
	{
		execInfo.Initialize(G_SklUseID, G_SklHitID);
		// One-on-one mode, unlike the left-straight move, which uses one-versus-all.
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);
		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0);
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		_DispSpChrEffectJump(false, execInfo.atkId);
		_DispPvpFootCircle(execInfo.rcvId, false);
		execInfo.atkBall.BackFireOFF();
	}

	private IEnumerator _PhaseSP_StraightArmBare(StraightArmBarInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//カットイン
		yield return StartCoroutine(StartToEndCutinCo(null, null, null));

		//カメラズーム
		yield return RingCamera.Instance.zoomInChrCoroutine(execInfo.rcvId, execInfo.atkId, 0.25f, 1.5f);
		// Short pause after the zoom, before the draw order of the two characters is changed.
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);

		//優先順位付け直し
		yield return StartCoroutine(_UdeHishigiJyuujiKatame_ChangePriority(false, execInfo));

		//味方を中心に回る
		yield return StartCoroutine(_UdeHishigiJyuujiKatame_SpinAroundEnemy(execInfo));

		//腕固め
		yield return StartCoroutine(_UdeHishigiJyuujiKatame_ArmLock(execInfo));
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

		//腕固め実行
		yield return StartCoroutine(_UdeHishigiJyuujiKatame_Execute(execInfo));

		//ダメージ与える
		_StraightArmBare_Damage(execInfo);
		// The delay of 0.5 times 1.5 lets the impact effects play before the attacker jumps down.
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f * 1.5f);

		yield return StartCoroutine(_UdeHishigiJyuujiKatame_JumpDown(execInfo));
		// The camera zooms back out after the jump-down and gets 0.25 s before the ending sequence
		// starts.
		RingCamera.ZoomOUT(0.25f);
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.25f);

		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

		_UdeHishigiJyuujiKatame_CleanUp(execInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// 一斉にダメージ
	/// </summary>
	private void _StraightArmBare_Damage(StraightArmBarInfo execInfo)
	{
		HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_30);
		G_BoundEffect.SetBoundEx(40, 0.5f, false, 15, false);

		// Hit effects are placed halfway between the stored attacker and target positions.
		Vector2 pos = NikuMath.GetMedPoint(execInfo.AtkPos,execInfo.RcvPos);
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, pos, 0.25f, false, execInfo.isHitWeak, execInfo.atkStatus);
		_StartSkillOnomatopoeia(G_SklHitID, 30f, 50f, false);
		// totalDamage is replaced here rather than added to. It is the result of the last-hit
		// update using oneHitDamage.
		execInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

		// The popup shows totalDamage minus firstDamage. For example, a total of 500 with a first
		// value of 120 shows 380.
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, execInfo.totalDamage - execInfo.firstDamage, false);

		execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
	}
}
