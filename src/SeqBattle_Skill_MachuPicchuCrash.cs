/*
 * Runs a side-attack combined skill against G_SklHitID as one long coroutine in which each step
 * waits for the previous one. The main and tag roles come from the skill type. Weakness damage is
 * computed first, and its weak flag is stored in the parameters for the later hit effect. The sub
 * jumps and rises out of view, the cut-in plays, and the sub reappears upside down above the
 * target and falls onto it. Gauges are then restored, the damage is applied, the damage animation
 * runs, and the turn ends after the camera and display priorities are reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;
using Beltelio;

public partial class SeqBattle : UIBase
{
    #region -----MachuPicchuCrash------------------------------------
    #region ---Phase関連
    /// <summary>
    ///--------------------
    ///マチュピチュ横やり必殺初期
    ///--------------------
    /// </summary>
    public void PhaseMachuPicchuCrashStart()
    {
        //--------------------
        StartCoroutine(_PhaseMachuPicchuCrashStart());
    }

    /// <summary>
    /// The public start only launches this coroutine, and the turn ends inside it by setting
    /// TURNEND after a final 0.3 s wait.
    /// </summary>
    IEnumerator _PhaseMachuPicchuCrashStart()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //----
        var isMain = G_SkillType2.IsMain();
        // If the skill type is main, the skill user is the main and the partner is the tag;
        // otherwise the two roles are swapped.
        var mainId = isMain ? G_SklUseID : G_TagRunID;
        var tagId = isMain ? G_TagRunID : G_SklUseID;
        var parames = new SeqBattle.MachuPicchuCrashParames(mainId, tagId);

        //----SPコンビネ関連
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VS1, true);

        //----横槍必殺の弱点チェック
        int skillDamage = MachuPicchuCrashWeaknessHit(parames);

        //----
        MachuPicchuCrashDispSpCharaEffect(false);

        //----
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);

        //----
        MachuPicchuCrashDispLifeGuage(false);

        //----
        RingCamera.ZoomINCHR(G_SklHitID, G_SklUseID, 0.25f);

        //----
        yield return StartCoroutine(_MachuPicchuCrashSideTurn(parames));

        //----
        ControlSpCharaPriority(true, mainId, G_SklHitID, tagId);

        //----
        yield return StartCoroutine(MachuPicchuCrashEnemyLiftUpTwist(parames));

        //----
        yield return StartCoroutine(MachuPicchuCrashSubBadyJump(parames));

        //----
        yield return StartCoroutine(MachuPicchuCrashSubSkyHigh(parames));

        //----カットイン
        yield return StartCoroutine(StartToEndCutinCo());

        //----カメラをズームアップ
        RingCamera.ZoomINCHR(G_SklHitID, G_SklUseID, 0.25f);

        //----
        MachuPicchuCrashPriority(parames);

        //----
        yield return StartCoroutine(MachuPicchuCrashSubFall(parames));

        //----
        yield return StartCoroutine(MachuPicchuCrashFallOutActions(parames));

        //----
        yield return StartCoroutine(MachuPicchuCrashEnemyFallDown(parames));

        //----
        yield return StartCoroutine(MachuPicchuCrashSubLand(parames));

        //----
        MachuPicchuCrashDispLifeGuage(true);

        //----
        int damageSum = MachuPicchuCrashDamage(skillDamage);

        //----
        yield return StartCoroutine(MachuPicchuCrashDeadEnd(parames));

        //----
        yield return StartCoroutine(spMobAnaStart(damageSum));

        //----カメラをズームアウト
        RingCamera.ZoomOUT(0.25f);

        //----
        ControlSpCharaPriority(false, mainId, tagId, G_SklHitID);

        //----
        yield return StartCoroutine(MachuPicchuCrashAfterAction(parames));

        //----
        MachuPicchuCrashDispSpCharaEffect(true);

        //----
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);

        //----
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Computes the weakness-adjusted damage before any animation and keeps the weak flag for the
    /// hit effect in MachuPicchuCrashFallOutActions. The returned value is applied only later,
    /// through MachuPicchuCrashDamage.
    /// </summary>
    int MachuPicchuCrashWeaknessHit(MachuPicchuCrashParames _parames)
    {
        bool fWeakHit = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true);
        int rDamage = GetSkillDamageWeakCheck(G_SklHitID, fWeakHit);

        _parames.weakHitFlag = fWeakHit;

        return rDamage;
    }

    void MachuPicchuCrashDispSpCharaEffect(bool _flag)
    {
        _DispSpChrEffectJump(_flag, G_SklUseID, G_TagRunID, G_SklHitID);
    }

    /// <summary>
    /// The attackers' gauges are toggled only when ChkMyClientEnemy holds for the skill user. The
    /// target's gauge is toggled only when the same test holds for the target and it is still
    /// alive.
    /// </summary>
    void MachuPicchuCrashDispLifeGuage(bool _flag)
    {
        if (ChkMyClientEnemy(G_SklUseID))
        {
            G_ChrLife[G_SklUseID].SetGaugeDisp(_flag);
            G_ChrLife[G_TagRunID].SetGaugeDisp(_flag);
        }
        if (ChkMyClientEnemy(G_SklHitID) && isChrAlive(G_SklHitID))
        {
            G_ChrLife[G_SklHitID].SetGaugeDisp(_flag);
        }
    }

    IEnumerator MachuPicchuCrashEnemyLiftUpTwist(MachuPicchuCrashParames _parames)
    {
        //----
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //----
        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);

        //----
        yield return StartCoroutine(_MachuPicchuCrash_LiftUp(_parames));

        //----
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.15f
        );
        // Idle animation is turned off only after the lift-up and the 0.15 s pause.
        _parames.rcvMainBall.ChgChrIdleOFF();
    }

    IEnumerator MachuPicchuCrashSubBadyJump(MachuPicchuCrashParames _parames)
    {
        //----
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //----バドレー横槍必殺共通アニメ止め
        _parames.atkSubBall.ChgChrIdleOFF();

        //----
        yield return StartCoroutine(CommonOffsetJumpPreliminaryMove(_parames.atkSubStatus));

        //----
        Vector2 posTargetJumpTo = (Vector2)_parames.atkMainStatus.nowpos;
        // The sub aims for a point one main sizeH below the main's position. For example, a y of
        // 200 with a sizeH of 60 gives y 140.
        posTargetJumpTo.y -= _parames.atkMainStatus.sizeH * 1.0f;
        _parames.atkSubBall.SetCommonJump((Vector2)_parames.atkSubStatus.nowpos, posTargetJumpTo,
            100f, 4f);
        yield return StartCoroutine(_parames.atkSubBall.WaitForConfReady());
    }

    IEnumerator MachuPicchuCrashSubSkyHigh(MachuPicchuCrashParames _parames)
    {
        //----
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //----バドレー横槍必殺1段目ジャンプ
        yield return StartCoroutine(CommonOffsetJumpPreliminaryMove(_parames.atkSubStatus));
        SoundManagerUI.Instance.PlaySE(SeId.SE_58);
        // Moves the sub's offset from zero to jumpPos. MachuPicchuCrashSubFall later moves it from
        // jumpPos back to zero.
        _parames.atkSubBall.SetOffsetMove(Vector2.zero, MachuPicchuCrashConstant.jumpPos, 4f);
        //----
        StartCoroutine(_parames.atkSubBall.ShadowScaleOut(
            0.15f, 0f,
            0f, 0f));
        // Only the jump is awaited, while the shadow scale-out runs in the background.
        yield return StartCoroutine(_parames.atkSubBall.WaitForConfReady());
    }

    /// <summary>
    /// Places the sub above the target at 0.95 × the target's sizeH, flips it upside down, and runs
    /// the offset back from jumpPos to zero so that it drops onto the target. For example, a sizeH
    /// of 80 puts it 76 units up.
    /// </summary>
    IEnumerator MachuPicchuCrashSubFall(MachuPicchuCrashParames _parames)
    {
        //----
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //----バドレー横槍必殺落下１段目
        float sizeHRate = _parames.rcvMainStatus.sizeH * 0.95f;

        //----
        Vector3 subPos = _parames.rcvMainStatus.nowpos;
        subPos += Vector3.up * sizeHRate;
        _parames.atkSubBall.SetPos(subPos);
        // The ball and the character position are both set so that the two stay in agreement.
        SetCharaPosi(_parames.atkSubId, subPos);

        //----バドレーを上下逆さまに
        _parames.atkSubBall.SetOffsetRotZ(180.0f, false);

        //----
        _parames.atkSubBall.SetOffsetMove(MachuPicchuCrashConstant.jumpPos, Vector2.zero, 4f);
        yield return StartCoroutine(_parames.atkSubBall.WaitForConfReady());
    }

    IEnumerator MachuPicchuCrashFallOutActions(MachuPicchuCrashParames _parames)
    {
        //----
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //----
        _StartSkillOnomatopoeia(G_SklHitID, 30f, 50f);

        //----
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);

        //----
        Vector2 hitEffectPos = (Vector2)(_parames.rcvMainStatus.nowpos + Vector3.up * _parames.rcvMainStatus.sizeH);
        // The hit effect uses the weak flag stored by MachuPicchuCrashWeaknessHit at the start.
        _SetSkillHitEffect(G_SklUseID, G_SklHitID, hitEffectPos, 0.25f, false, _parames.weakHitFlag, G_Ring.ChrList[G_SklUseID]);

        //----
        G_BoundEffect.SetBoundEndless(10.0f);

        //----
        yield return StartCoroutine(MachuPicchuCrashEnemyShakeMove(_parames));

        //----
        G_BoundEffect.SetBoundFinish();

        //----敵キャラの向きを元に戻す
        _parames.rcvMainBall.SetHeadOnlyAngle(0.0f);
        // The head and body angles are reset only after the shake and the bounce effect have
        // finished.
        _parames.rcvMainBall.SetBodyOnlyAngle(0);

        //----
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);
    }

    #endregion
    #endregion -----MachuPicchuCrash------------------------------------
}
