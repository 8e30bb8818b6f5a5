/*
 * Runs a two-character special move in which the skill user and its tag partner travel together
 * along the aimed direction and then jump back home. The start method parks the phase in
 * SKLEXECWAIT and launches the main coroutine. That coroutine builds one BigFootExpressInfo from
 * the current skill user, tag partner and skill type, and every later step reads from it. The
 * steps run strictly in sequence: startup, cut-in, shot, a per-fixed-update movement loop, a
 * sound, the damage animation with the summed damage, the return, and finally TURNEND.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;
using Beltelio;

public partial class SeqBattle : UIBase
{
    #region -----BigFootExpress------------------------------------
    #region ---Phase関連
    /// <summary>
    ///--------------------
    ///もこもこ機関車必殺初期
    ///--------------------
    /// </summary>
    public void PhaseBigFootExpressStart()
    {
        //--------------------
        _PhaseBigFootExpressStart();
    }

    /// <summary>
    /// Aiming for this skill is handled by the shared _UpdateArea1, passing the first-call flag
    /// straight through.
    /// </summary>
    public void BigFootExpressSkillArrow(bool _firstFlag)
    {
        _UpdateArea1(_firstFlag);
    }

    void _PhaseBigFootExpressStart()
    {
        //----
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);

        //----SPコンビネ関連
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL, false);

        //----キャラの球を止める
        G_ChrBall[G_SklUseID].SetOffsetRotZ(0.0f, false);
        // The phase stays SKLEXECWAIT for the whole coroutine chain and only becomes TURNEND at
        // the end of _PhaseBigFootExpressMain.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        //----------------------

        StartCoroutine(_PhaseBigFootExpressMain());
    }

    /// <summary>
    /// もこもこ機関車必殺メインフェーズ
    /// </summary>
    public IEnumerator _PhaseBigFootExpressMain()
    {
        //----------
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //----
        BigFootExpressInfo sklInfo = new BigFootExpressInfo(G_SklUseID, G_TagRunID, G_SkillType2);

        //-----------------------------
        yield return StartCoroutine(PhaseBigFootExpressStartup(sklInfo));

        //----------
        yield return StartCoroutine(StartToEndCutinCo());

        //----------
        PhaseBigFootExpressShot(sklInfo);

        //----------
        int damageSum = 0;
        // _TrainMain is called once per fixed update and adds the damage it deals into damageSum
        // through ref. The loop keeps going while it returns true, and the final total is what
        // spMobAnaStart receives.
        while (_TrainMain(sklInfo.skillUseId, 2, ref damageSum))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        //----
        SetCharaPat(sklInfo.atkMainId, NIKU_ENUMS.DISPPAT.WAIT);

        //----
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);

        //----
        yield return StartCoroutine(spMobAnaStart(damageSum));

        //----
        yield return StartCoroutine(PhaseBigFootExpressReturn(sklInfo));

        //----------
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Gets both characters into position before the cut-in. The tag partner jumps onto the skill
    /// user, the sub character is attached at an offset, and both bodies are turned toward the aim
    /// angle, which is also stored as the skill direction used by the shot.
    /// </summary>
    IEnumerator PhaseBigFootExpressStartup(BigFootExpressInfo _sklInfo)
    {
        //----------
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //----------偽装、あやし重ね消し
        _DispSpChrEffectDefault(false);

        //----------
        if (ChkMyClientEnemy(_sklInfo.skillUseId))
        {
            // Gauges are hidden only when ChkMyClientEnemy holds for the skill user, and the
            // return phase restores them under the same test.
            _sklInfo.skillUseLife.SetGuageDispOFF();
            _sklInfo.tagRunLife.SetGuageDispOFF();
        }

        //----------
        double TgtAng = NikuMath.GetPoint2Ang(G_VectED, G_VectST);

        //----------
        _sklInfo.skillUseStatus.setSklDir(TgtAng);

        //----フェーズ主体でチェンジ
        _sklInfo.tagRunStatus.setStatusFlag(NIKU_ENUMS.STATUSFLAG.TAGRUN);
        // TAGRUN is set only for the duration of this jump and is cleared once WaitForConfReady
        // finishes, so the partner carries the flag only while it travels to the skill user.
        _sklInfo.tagRunBall.SetCommonJumpTurn(_sklInfo.tagRunStatus.nowpos2, _sklInfo.skillUseStatus.nowpos2,
            160f, 4f, 0f, 0f);
        // Waiting here matters because the sprite swaps and the sub placement below must happen
        // after the partner has landed.
        yield return StartCoroutine(_sklInfo.tagRunBall.WaitForConfReady());
        _sklInfo.tagRunStatus.clrStatusFlag(NIKU_ENUMS.STATUSFLAG.TAGRUN);

        //----親（列車）の絵切り替え
        SetCharaPat(_sklInfo.atkMainId, NIKU_ENUMS.DISPPAT.ATACK);

        //----子（煙）の描画カ
        SetCharaPat(_sklInfo.atkSubId, NIKU_ENUMS.DISPPAT.WAIT);

        //----親のアニメ止め
        _sklInfo.skillUseBall.ChgChrIdleOFF();
        // Idle animation is turned off for both travelling characters, and
        // PhaseBigFootExpressReturn turns it back on.
        _sklInfo.tagRunBall.ChgChrIdleOFF();

        //----子（煙）を親（列車）の後ろにくっつける
        _sklInfo.atkSubBall.SetOffsetRotZ(180f, false);
        // This TAGRUN flag stays set for the whole skill and is cleared in
        // PhaseBigFootExpressReturn.
        _sklInfo.atkSubStatus.setStatusFlag(NIKU_ENUMS.STATUSFLAG.TAGRUN);
        // The sub is placed (sub sizeH + main sizeH) × 0.8 along TgtAng from the skill user. For
        // example, with sizeH values of 50 and 70 that gives 120 × 0.8 = 96 units.
        Vector3 _tmppos = _sklInfo.skillUseStatus.nowpos2 + NikuMath.GetAng2Vect((_sklInfo.atkSubStatus.sizeH + _sklInfo.atkMainStatus.sizeH) * 0.8f, TgtAng);
        _sklInfo.atkSubBall.SetPos(_tmppos);
        // The ball and the character position are both set so the two stay in agreement.
        SetCharaPosi(_sklInfo.atkSubId, _tmppos);


        //----主キャラ（列車）身体移動
        _sklInfo.skillUseBall.SetOffsetRotZ((float)TgtAng + 90f, true);
        // Adding 90 degrees to the move angle matches the sprite rotation offset that other
        // movement code applies to moving characters.
        _sklInfo.tagRunBall.SetOffsetRotZ((float)TgtAng + 90f, true);
    }

    void PhaseBigFootExpressShot(BigFootExpressInfo _sklInfo)
    {
        //----
        _sklInfo.skillUseStatus.setMoveDir(_sklInfo.skillUseStatus.getSklDir());
        // Both characters receive the same direction, power and speed so that they travel as one
        // unit.
        _sklInfo.tagRunStatus.setMoveDir(_sklInfo.skillUseStatus.getSklDir());

        //----シュートパワー管理
        _sklInfo.skillUseStatus.setSklPow(1.0f);
        _sklInfo.tagRunStatus.setSklPow(1.0f);

        //----
        double sBallSpeed = GetBaseSpd() * 1.0 * 0.5;
        _sklInfo.skillUseStatus.setMoveSpd(sBallSpeed);
        _sklInfo.tagRunStatus.setMoveSpd(sBallSpeed);

        //----
        _StartSkillOnomatopoeia(_sklInfo.skillUseId, 130f, 150f, false, 1.0f);
    }

    /// <summary>
    /// Jumps both characters back to the start positions stored in the info, one wait after the
    /// other. It then restores gauges, effects and idle animation after 0.5 s, and clears the
    /// TAGRUN flags that startup left on main and sub.
    /// </summary>
    IEnumerator PhaseBigFootExpressReturn(BigFootExpressInfo _sklInfo)
    {
        //----
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //----
        _sklInfo.skillUseBall.SetOffsetRotZ(0.0f, false);
        _sklInfo.tagRunBall.SetOffsetRotZ(0.0f, false);
        _sklInfo.skillUseBall.SetCommonJump(_sklInfo.skillUseStatus.nowpos2, _sklInfo.skillUseInitialPos, 160f, 4f);
        _sklInfo.tagRunBall.SetCommonJump(_sklInfo.tagRunStatus.nowpos2, _sklInfo.tagRunInitialPos, 160f, 4f);
        yield return StartCoroutine(_sklInfo.skillUseBall.WaitForConfReady());
        yield return StartCoroutine(_sklInfo.tagRunBall.WaitForConfReady());

        //----
        if (ChkMyClientEnemy(_sklInfo.skillUseId))
        {
            _sklInfo.skillUseLife.SetGuageDispON();
            _sklInfo.tagRunLife.SetGuageDispON();
        }

        //----
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

        //----
        _DispSpChrEffectDefault(true);

        //----
        _sklInfo.skillUseBall.ChgChrIdleON();
        _sklInfo.tagRunBall.ChgChrIdleON();

        //----
        _sklInfo.atkMainStatus.clrStatusFlag(NIKU_ENUMS.STATUSFLAG.TAGRUN);
        // This clears the TAGRUN flag set on the sub during startup.
        _sklInfo.atkSubStatus.clrStatusFlag(NIKU_ENUMS.STATUSFLAG.TAGRUN);
    }

    #endregion
    #endregion -----BigFootExpress------------------------------------
}
