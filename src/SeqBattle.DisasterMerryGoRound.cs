/*
 * Runs a special skill phase as one coroutine. It plays lightning and thunder effects on the two
 * attackers and heals them, then shows the cut-in. The skill user rises while the tag partner
 * jumps up onto it, both attackers are hidden behind a spinning effect, and the user drops back
 * and travels along the arrow with bouncing enabled. Afterwards both attackers are moved to where
 * the user stopped and shown again, the all-enemy attack starts with the stored total damage, and
 * state is reset. The phase relies on the effect objects that _DisasterMerryGoRound_Preparation
 * creates on the same execInfo.
 */
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;
using UnityEngine;

public partial class SeqBattle : UIBase
{

	private IEnumerator _PhaseSP_DisasterMerryGoRound(DisasterMerryGoRoundInfo execInfo)
	{
		// Waits one fixed update before any effect starts.
		yield return YieldInstructionCache.WaitForFixedUpdate;

        // SPエフェクト表示: 全体回復
        yield return StartCoroutine(_DisasterMerryGoRound_HealSelf(execInfo));
        // Healing is applied only after both effect animations have finished, once per attacker,
        // with the same RecoverAmount for each.
        execInfo.ApplyToAtk((ChrStatus _chrStatus) =>
        {
            CommonChrRecover(_chrStatus, execInfo.RecoverAmount);
        });
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1.0f);

		// カットイン
        yield return StartCoroutine(StartToEndCutinCo());

		// キャラをまとめて飛ばして、往復
		double targetAngle = ArrowVector.GetAngleZ();
		// The direction is taken from the arrow here, before the combine animation, and
		// _DisasterMerryGoRound_Move reads the arrow again and sets it a second time.
		execInfo.skillUseStatus.setMoveDir(targetAngle);
		yield return StartCoroutine(_DisasterMerryGoRound_Combine(execInfo));
		// RollUp runs after the partner has landed on the raised user, so the bodies are hidden
		// only once both are stacked.
		_DisasterMerryGoRound_RollUp(execInfo);
        // The ball's rotation offset is the arrow angle plus 90 degrees; for example, an arrow
        // angle of 30 gives an offset of 120.
        execInfo.skillUseBall.SetOffsetRotZ((float)targetAngle + 90, false);
		yield return StartCoroutine(_DisasterMerryGoRound_Land(execInfo));
		_StartSkillOnomatopoeia(execInfo.skillUseId, 130f, 150f, false, 1f, 1f);
		// Bounce stays endless through the landing and the short wait, is set to 2.0 for the move,
		// and is finished only after the move completes.
		G_BoundEffect.SetBoundEndless(1.0);
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);
		
		// バウンド値を変更
		G_BoundEffect.SetBoundValue(2.0);

        // This start speed is set again inside _DisasterMerryGoRound_Move from the same call.
        double startSpeed = RingCashManager.GetCharaBaseSpd(execInfo.skillUseId, execInfo.skillUseStatus.isBreakOn);
        execInfo.skillUseStatus.setMoveSpd(startSpeed);
		yield return StartCoroutine(_DisasterMerryGoRound_Move(execInfo));

		G_BoundEffect.SetBoundFinish();
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);

		// 後片付け
		execInfo.atkMainStatus.nowpos = execInfo.skillUseStatus.nowpos;
		execInfo.atkSubStatus.nowpos = execInfo.skillUseStatus.nowpos;
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_DisasterMerryGoRound_Release(execInfo);
        yield return StartCoroutine(TagSpecialReturnJumpMotion(execInfo));

		// 全敵攻撃開始
		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

		// 変更した値を戻す
		_DisasterMerryGoRound_CleanUp(execInfo);

		// SPの処理終了
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// [準備]
	/// 回転加速災禍の回転木馬
	/// </summary>
	private void _DisasterMerryGoRound_Preparation(DisasterMerryGoRoundInfo execInfo)
	{
		// 実行情報を格納
		execInfo.Initialize(G_SklUseID, G_TagRunID, G_SkillType2);

		// SPエフェクト
        execInfo.skillEfc = new SpSkillEffect<GameObject>(execInfo.skillUseBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
		// Lightning is attached to the main attacker and Thunder to the sub attacker; HealSelf
		// later drives their DisasterMerryGoRoundCharaAnim scripts.
		execInfo.lightningEff = new SpSkillEffect<DisasterMerryGoRoundCharaAnim>(
			execInfo.atkMainBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Lightning");
		execInfo.thunderEff = new SpSkillEffect<DisasterMerryGoRoundCharaAnim>(
			execInfo.atkSubBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Thunder");

        // 必殺サイズ
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL, false);

		// 状態調節
		execInfo.ApplyToAtk((ChrStatus chrStatus) =>
		{
			// キャラのモーションを攻撃待機状態にする
			chrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			// アイドルモーションの強制OFF
			chrStatus.chrBall.ChgChrIdleOFF();
		});
		// Clears any rotation offset so the later lift and spin start from upright.
		execInfo.ApplyToAtk((ChrStatus chrStatus) => {
			chrStatus.chrBall.SetOffsetRotZ(0);
		});
		execInfo.ApplyToAtk((ChrStatus chrStatus) =>
		{
			// キャラのライフゲージ非表示
			chrStatus.HideLifeGaugeIfMyClientEnemy();
		});
		execInfo.ApplyToAtk((ChrStatus chrStatus) =>
		{
			// Back fire is stopped for the whole phase; CleanUp does not switch it back on.
			chrStatus.chrBall.BackFireStop();
			chrStatus.chrBall._BossBackFireOff();
		});

		// 【回復アニメ】のために外側キャラIDを伝え渡し
		_DispSpChrEffectDefaultChrId(false, execInfo.atkMainId, execInfo.atkSubId);
	}

	/// <summary>
	/// [SPエフェクト: 全体回復]
	/// 回転加速災禍の回転木馬
	/// </summary>
    private IEnumerator _DisasterMerryGoRound_HealSelf(DisasterMerryGoRoundInfo execInfo)
	{
		// SPエフェクト表示
        execInfo.lightningEff.SetActive(true);
        execInfo.thunderEff.SetActive(true);
        // Both animations are started before either is awaited, so they play together.
        execInfo.lightningEff.script.AnimateForward();
        execInfo.thunderEff.script.AnimateForward();

		// SPエフェクト終了待ち
		List<Coroutine> coList = new List<Coroutine>();
        coList.Add(execInfo.lightningEff.script.WaitForAnimation());
        coList.Add(execInfo.thunderEff.script.WaitForAnimation());
		// Continues only once both wait coroutines have ended.
		yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, coList);
	}

	/// <summary>
	/// [combine]
	/// 回転加速災禍の回転木馬
	/// </summary>
    private IEnumerator _DisasterMerryGoRound_Combine(DisasterMerryGoRoundInfo execInfo)
	{
		// 移動情報
		Vector3 skillUsePos = execInfo.skillUseStatus.nowpos;
		Vector3 partnerPos = execInfo.tagRunStatus.nowpos;
		// This sits 200 units above the user, the same height the user's lift offset ends at. A
		// user at (0,0) therefore has its partner land at (0,200) on top of it.
		Vector3 combinePosition = execInfo.skillUseStatus.nowpos + Vector3.up * 200f;

		// キャラを上に移動
		List<Coroutine> coList = new List<Coroutine>();
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			Vector3 pos = NikuEase.Lerp(Vector3.zero, Vector3.up * 200f, _t, NikuEase.EASING.CubicOut);
			execInfo.skillUseBall.SetOffsetPos(pos);
		}, 0.2f)));
		// The shadow fade is started but not awaited.
		StartCoroutine(execInfo.tagRunBall.ShadowScaleOut(0.2f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		execInfo.tagRunBall.SetCommonJumpTo(combinePosition, 150f, 3f);
		// Only the lift fade and the partner's jump are waited on together.
		coList.Add(StartCoroutine(execInfo.tagRunBall.WaitForConfReady()));

		yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, coList);
	}

	/// <summary>
	/// [rollUp]
	/// 回転加速災禍の回転木馬
	/// </summary>
	private void _DisasterMerryGoRound_RollUp(DisasterMerryGoRoundInfo execInfo)
	{
		// 回転エフェクトを表示
		execInfo.skillEfc.SetActive(true);

		// エフェクト解除
		execInfo.lightningEff.SetActive(false);
		execInfo.thunderEff.SetActive(false);

		// キャラを非表示に
		execInfo.atkMainBall.SetBodyDispOFF();
		execInfo.atkSubBall.SetBodyDispOFF();
	}

	/// <summary>
	/// [着陸]
	/// 回転加速災禍の回転木馬
	/// </summary>
	private IEnumerator _DisasterMerryGoRound_Land(DisasterMerryGoRoundInfo execInfo)
	{
		// キャラクターを下に降らせる
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			// Mirrors the lift: it takes the offset from 200 back to 0 over 0.4 seconds with a
			// bounce ease.
			Vector3 pos = NikuEase.Lerp(Vector3.up * 200, Vector3.zero, _t, NikuEase.EASING.BounceOut);
			execInfo.skillUseBall.SetOffsetPos(pos);
		}, 0.4f));
	}

	/// <summary>
	/// [移動]
	/// 回転加速災禍の回転木馬
	/// </summary>
	private IEnumerator _DisasterMerryGoRound_Move(DisasterMerryGoRoundInfo execInfo)
	{
		// 矢印方向に移動
		double targetAngle = ArrowVector.GetAngleZ();
		execInfo.skillUseStatus.setMoveDir(targetAngle);

		// 初速
		double startSpeed = RingCashManager.GetCharaBaseSpd(execInfo.skillUseId, execInfo.skillUseStatus.isBreakOn);
		execInfo.skillUseStatus.setMoveSpd(startSpeed);

		// Moves only the skill user as a normal attack, with SP ball pickup and extra-object
		// effects turned off, and uses a 0.2 value for _TagMovement.
		var tagMoveInfo = new TagMovementInfo();
		tagMoveInfo.ExecInfo = execInfo;
		tagMoveInfo.MovingChrStatus = execInfo.skillUseStatus;
		tagMoveInfo.UsedAttackType = AttackType.Normal;
		tagMoveInfo.CanGetSpBall = false;
		tagMoveInfo.IsAffectedByExObject = false;
		yield return StartCoroutine(_TagMovement(tagMoveInfo, 0.2f));
	}

	/// <summary>
	/// [開放]
	/// 回転加速災禍の回転木馬
	/// </summary>
	private void _DisasterMerryGoRound_Release(DisasterMerryGoRoundInfo execInfo)
	{
		// 回転エフェクト非表示
		execInfo.skillEfc.SetActive(false);

		// 攻撃キャラを表示に戻す
		execInfo.ApplyToAtk((ChrStatus chrStatus) =>
		{
			// Shows the bodies that RollUp hid.
			chrStatus.chrBall.SetBodyDispON();
		});
		execInfo.ApplyToAtk((ChrStatus chrStatus) =>
		{
			// Clears the rotation left by SetOffsetRotZ during the move phase.
			chrStatus.chrBall.SetOffsetRotZ(0);
		});

        // TAGキャラの影を表示に戻す
        execInfo.tagRunBall.SetShadowON();
	}

	/// <summary>
	/// [変数片付け]
	/// 回転加速災禍の回転木馬
	/// </summary>
	private void _DisasterMerryGoRound_CleanUp(DisasterMerryGoRoundInfo execInfo)
	{
		// 実行情報をクリア
		execInfo.CleanExecutionInfo();

		// 攻撃キャラの値を戻す
		execInfo.ApplyToAtk((ChrStatus chrStatus) =>
		{
			// Resets the motion pattern and rotation for every attacker a second time, after the
			// execution info has been cleared.
			chrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			chrStatus.chrBall.SetOffsetRotZ(0);

			// キャラのライフゲージ表示
			chrStatus.ShowLifeGaugeIfMyClientEnemy();

			// Turns idle motion back on, undoing ChgChrIdleOFF from preparation.
			chrStatus.chrBall.ChgChrIdleON();
		});

		// 【回復アニメ】のために外側キャラIDリセット
		_DispSpChrEffectDefaultChrId(true, execInfo.atkMainId, execInfo.atkSubId);
	}
}
