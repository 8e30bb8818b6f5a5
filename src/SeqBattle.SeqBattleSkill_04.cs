/*
 * Plays out three special-skill phases of a turn-based ring battle as Unity coroutines on the
 * shared SeqBattle state. The acting fighter is indexed by G_Ring.G_PhaseID, the tag partner by
 * G_TagRunID, and the targets by G_SklHitID and G_SklHitIDSub. Each phase zooms the camera in and
 * hides gauges and status overlays. It then lifts the fighters by an offset, plays a cut-in, drops
 * them back, applies damage, and restores the overlays. The fighters jump home and the phase
 * status is set to TURNEND. Waits poll GetConf() until a ball reports CONF_READY, so each step
 * starts only after the previous animation has settled.
 */
using System.Collections;
using NORVIRIX;
using Beltelio;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Runs the two-on-one skill in which the tag partner joins the acting fighter against one
    /// target (G_SklHitID). It is a coroutine, so it must be started with StartCoroutine, and it
    /// ends the turn itself through SetPhaseSts.
    /// </summary>
    private IEnumerator _PhaseNikuLapStart()
    {
        // Waits one fixed step so that nothing below runs in the same frame as the StartCoroutine
        // call that launched it.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        // The partner's position is captured here, before any movement, so that the final
        // SetCommonJump can return the partner to where it stood.
        ChrStatus mSubSts = this.G_Ring.ChrList[this.G_TagRunID];

        // dmage_sum collects the damage of every hit and is later passed to spMobAnaStart; here
        // there is one hit, so it ends equal to alldmg.
        int dmage_sum = 0;
        int skldmg    = 0;
        int alldmg    = 0;
        bool weakchk  = false;

        GameObject mSkillEffect = null;

        Vector2 tmpVec = mSubSts.nowpos2;

        // The camera zooms between the target and the skill user over 0.25; ZoomOUT at the end of
        // the method reverses this.
        RingCamera.ZoomINCHR(
            this.G_SklHitID,this.G_SklUseID,
            0.25f ,null);

        // Hides life gauges for the side that ChkMyClientEnemy reports: the target alone, or
        // otherwise the user and the partner. Only the first matching branch runs.
        if (ChkMyClientEnemy(this.G_SklHitID) == true)
        {
            this.G_ChrLife[this.G_SklHitID].SetGuageDispOFF();
        }
        else if (ChkMyClientEnemy(this.G_SklUseID) == true)
        {
            this.G_ChrLife[this.G_SklUseID].SetGuageDispOFF();
            this.G_ChrLife[this.G_TagRunID].SetGuageDispOFF();
        }

        // Starts the special-skill presentation in two-versus-one mode.
        StartSP(
            NIKU_ENUMS.SP_STARTMODE.MODE2VS1,
            false);

        // Sends the partner on a return jump toward the target. The loop further down waits for
        // this jump to report CONF_READY before anything lifts off.
        this.G_ChrBall[this.G_TagRunID].SetReturnJump(
            this.G_SklHitID,
            0,
            24.0f);

        // Icons and status overlays of all three fighters are hidden here and switched back on
        // near the end of the method, so any change to one side must be mirrored on the other.
        this.SetSpKkdIconOFF(
            this.G_Ring.G_PhaseID);
        this.SetSpKkdIconOFF(
            this.G_TagRunID);
        this.SetSpKkdIconOFF(
            this.G_SklHitID);

        //base uifunc
        G_ChrBall[G_Ring.G_PhaseID].SetStatusEffectBaseDisp(false);
        G_ChrBall[G_TagRunID].SetStatusEffectBaseDisp(false);
        G_ChrBall[G_SklHitID].SetStatusEffectBaseDisp(false);

        G_ChrBall[G_Ring.G_PhaseID].SetBatStatusEffectBaseDisp(false, true);
        G_ChrBall[G_TagRunID].SetBatStatusEffectBaseDisp(false, true);
        G_ChrBall[G_SklHitID].SetBatStatusEffectBaseDisp(false, true);

        G_ChrBall[G_Ring.G_PhaseID].SetStatusIconEffectBaseDisp(false);
        G_ChrBall[G_TagRunID].SetStatusIconEffectBaseDisp(false);
        G_ChrBall[G_SklHitID].SetStatusIconEffectBaseDisp(false);

        // Polls once per fixed step until the partner's return jump has finished.
        while (this.G_ChrBall[this.G_TagRunID].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // Each of the three fighters stops idling, has its offset moved from (0,0) to (0,1000),
        // and has its shadow shrunk by a separate coroutine. The shadow coroutines are not awaited
        // and run alongside the moves.
        Vector2 _stpos1 = new Vector2(0f, 0f);
        Vector2 _edpos1 = new Vector2(0f, 1000f);
        this.G_ChrBall[this.G_Ring.G_PhaseID].ChgChrIdleOFF();
        this.G_ChrBall[this.G_Ring.G_PhaseID].SetOffsetMove(_stpos1, _edpos1, 4);
        StartCoroutine(this.G_ChrBall[this.G_Ring.G_PhaseID].ShadowScaleOut(0.15f, 0f, 0f, 0f, Easing.Linear));
        
        Vector2 _stpos3 = new Vector2(0f, 0f);
        Vector2 _edpos3 = new Vector2(0f, 1000f);
        this.G_ChrBall[this.G_SklHitID].ChgChrIdleOFF();
        this.G_ChrBall[this.G_SklHitID].SetOffsetMove(_stpos3, _edpos3, 4);
        StartCoroutine(this.G_ChrBall[this.G_SklHitID].ShadowScaleOut(0.15f, 0f, 0f, 0f, Easing.Linear));

        this.G_ChrBall[this.G_TagRunID].BottomFireOFF();
        Vector2 _stpos2 = new Vector2(0f, 0f);
        Vector2 _edpos2 = new Vector2(0f, 1000f);
        this.G_ChrBall[this.G_TagRunID].ChgChrIdleOFF();
        this.G_ChrBall[this.G_TagRunID].SetOffsetMove(_stpos2, _edpos2, 4);
        StartCoroutine(this.G_ChrBall[this.G_TagRunID].ShadowScaleOut(0.15f, 0f, 0f, 0f, Easing.Linear));

        // Only the acting fighter's move is awaited, because all three moves were started in the
        // same step with the same parameters.
        while (this.G_ChrBall[this.G_Ring.G_PhaseID].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }


        // _StartCutin is retried each fixed step until it reports true, and only then does the
        // wait for the cut-in's end begin.
        while (!this._StartCutin(0, true))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        while (!this._WaitCutinEnd())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }


        // Reverses the lift: offsets go from (0,1000) back to (0,0) and the shadows grow back. The
        // target is also turned 180 degrees on the way down.
        _stpos1 = new Vector2(0f, 1000f);
        _edpos1 = new Vector2(0f, 0f);
        this.G_ChrBall[this.G_Ring.G_PhaseID].SetOffsetMove(_stpos1, _edpos1, 4);
        StartCoroutine(this.G_ChrBall[this.G_Ring.G_PhaseID].ShadowScaleIn(0.1f, 0f, 0f, 0f, Easing.Linear));
        
        _stpos3 = new Vector2(0f, 1000f);
        _edpos3 = new Vector2(0f, 0f);
        this.G_ChrBall[this.G_SklHitID].SetOffsetRotZ(
            180.0f,
            true);
        this.G_ChrBall[this.G_SklHitID].SetOffsetMove(_stpos3, _edpos3, 4);
        StartCoroutine(this.G_ChrBall[this.G_SklHitID].ShadowScaleIn(0.1f, 0f, 0f, 0f, Easing.Linear));

        _stpos2 = new Vector2(0f, 1000f);
        _edpos2 = new Vector2(0f, 0f);
        this.G_ChrBall[this.G_TagRunID].SetOffsetMove(_stpos2, _edpos2, 4);
        StartCoroutine(this.G_ChrBall[this.G_TagRunID].ShadowScaleIn(0.1f, 0f, 0f, 0f, Easing.Linear));

        // The landing is awaited on the acting fighter only, for the same reason as the lift.
        while (this.G_ChrBall[this.G_Ring.G_PhaseID].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // At landing, the code fires the bound effect, places a crack gimmick at the target's
        // position, and spawns a particle effect at the skill user.
        this.G_BoundEffect.SetBoundEx(
            40d, 
            0.5f);

        GimicManager.Instance.SetGimicPrefab(
            this.G_Ring.ChrList[this.G_SklHitID].nowpos.x,
            this.G_Ring.ChrList[this.G_SklHitID].nowpos.y,
            GimicManager.GIMIC_OBJ_ID.CRACK,
            5.0f,
            1f,
            1f,
            null);

        mSkillEffect = ParticleEffect.Instance.SetEffect(
            G_Ring.ChrList[G_SklUseID].nowpos.x,
            G_Ring.ChrList[G_SklUseID].nowpos.y,
            G_ChrBall[G_SklUseID].BallWidget,
            ParticleEffect.EFCNO.CNT);

        // Turns the particle effect to match the skill direction less 90 degrees. For example, a
        // direction of 90 gives no rotation and a direction of 180 gives a rotation of 90.
        mSkillEffect.transform.localRotation = 
            Quaternion.Euler(
                0f,
                0f,
                (float)(G_Ring.ChrList[G_SklUseID].getSklDir() - 90.0));

        HitStop.Instance.SetHitStop(this.G_Ring.G_PhaseID);

        // Shows the gauges again by a separate check on the acting fighter first, then on the
        // target.
        if (ChkMyClientEnemy(this.G_Ring.G_PhaseID) == true)
        {
            this.G_ChrLife[this.G_Ring.G_PhaseID].SetGuageDispON();
            this.G_ChrLife[this.G_TagRunID].SetGuageDispON();
        }
        else if (ChkMyClientEnemy(this.G_SklHitID) == true)
        {
            this.G_ChrLife[this.G_SklHitID].SetGuageDispON();
        }

        SoundManagerUI.Instance.PlaySE(
            SeId.SE_28,
            1f);
        this._StartSkillOnomatopoeia(
            this.G_SklHitID,
            30.0f,
            50.0f);

        // The target shows its damage pose. The weak-hit check then decides both the skill damage
        // and, below, the style of the hit effect.
        SetCharaPat(
            this.G_SklHitID,
            NIKU_ENUMS.DISPPAT.DMAGE);

        weakchk = ChkHitWeak(
            this.G_SklHitID,
            this.G_Ring.G_PhaseID,
            -1,
            true,
            false,
            false);

        skldmg = this.GetSkillDamageWeakCheck(
            this.G_SklHitID,
            weakchk);


        yield return this.WaitForFixedSeconds(0.1f);

        // Applies the damage as a single hit marked LAST. The returned value is truncated to int
        // and is what gets summed and shown.
        alldmg = (int)this.ACTUAL_SP_UpdateDmage(
            this.G_SklHitID,
            this.G_Ring.G_PhaseID,
            skldmg,
            -1,
            NIKU_ENUMS.HIT_COUNT_TYPE.LAST);


        this._SetSkillHitEffect(
            this.G_Ring.G_PhaseID,
            this.G_SklHitID,
            this.G_Ring.ChrList[this.G_SklHitID].nowpos,
            0.25f,
            false,
            weakchk,
            this.G_Ring.ChrList[this.G_Ring.G_PhaseID]);

        // The popup shows the applied damage less the target's stored skill damage. For example,
        // 120 applied with 20 stored shows 100.
        int _bkupDamage = this.G_Ring.ChrList[this.G_SklHitID].getSklDmage();
        this.SetHitDmagePos(
            this.G_SklHitID,
            this.G_Ring.G_PhaseID,
            alldmg - _bkupDamage,
            false,
            false,
            true);

        dmage_sum += alldmg;

        yield return this.WaitForFixedSeconds(0.4f);

        // Zeroes the move speed of ChrList entries 0 to 19, so ChrList must hold at least 20
        // entries.
        int i = 0;
        while (i < 20)
        {
            this.G_Ring.ChrList[i].setMoveSpd(0f);
            i++;
        }

        // Yielding the started coroutine suspends this phase until spMobAnaStart, fed the summed
        // damage, has run to its end.
        yield return StartCoroutine(this.spMobAnaStart(dmage_sum));

        // The particle effect spawned at landing is owned by this method and is destroyed here
        // once the follow-up has finished.
        if (mSkillEffect != null)
        {
            Destroy(mSkillEffect);
            mSkillEffect = null;
        }

        // Only a target that is not playing its death effect is turned upright, set to the wait
        // pose, and put back to idling.
        if (this.G_ChrBall[
            this.G_SklHitID].G_DeadEffectFlg == false)
        {
            this.G_ChrBall[this.G_SklHitID].SetOffsetRotZ(0f, false);
            SetCharaPat(
                this.G_SklHitID,
                NIKU_ENUMS.DISPPAT.WAIT);
            this.G_ChrBall[this.G_SklHitID].ChgChrIdleON();
        }

        //base uifunc
        G_ChrBall[G_Ring.G_PhaseID].SetStatusEffectBaseDisp(true);
        G_ChrBall[G_TagRunID].SetStatusEffectBaseDisp(true);
        G_ChrBall[G_SklHitID].SetStatusEffectBaseDisp(true);

        G_ChrBall[G_Ring.G_PhaseID].SetBatStatusEffectBaseDisp(true, true);
        G_ChrBall[G_TagRunID].SetBatStatusEffectBaseDisp(true, true);
        G_ChrBall[G_SklHitID].SetBatStatusEffectBaseDisp(true, true);

        G_ChrBall[G_Ring.G_PhaseID].SetStatusIconEffectBaseDisp(true);
        G_ChrBall[G_TagRunID].SetStatusIconEffectBaseDisp(true);
        G_ChrBall[G_SklHitID].SetStatusIconEffectBaseDisp(true);

        //original uifunc
        SeqBattle.Instance.SetSpKkdIconON(this.G_Ring.G_PhaseID);
        SeqBattle.Instance.SetSpKkdIconON(this.G_TagRunID);
        SeqBattle.Instance.SetSpKkdIconON(this.G_SklHitID);



        // Both attackers resume idling and then jump home along a curve: the acting fighter to
        // G_MainSmashStartPos and the partner to the position saved at the start.
        this.G_ChrBall[this.G_Ring.G_PhaseID].ChgChrIdleON();
        this.G_ChrBall[this.G_TagRunID].ChgChrIdleON();

        this.G_ChrBall[this.G_Ring.G_PhaseID].SetCommonJump(
            this.G_Ring.ChrList[this.G_Ring.G_PhaseID].nowpos,
            this.G_MainSmashStartPos,
            160.0f,
            4.0f);

        this.G_ChrBall[this.G_TagRunID].SetCommonJump(
            this.G_Ring.ChrList[this.G_TagRunID].nowpos,
            tmpVec,
            160.0f,
            4.0f);

        // The turn does not end until both jumps have reported CONF_READY.
        while (this.G_ChrBall[this.G_Ring.G_PhaseID].GetConf() != ChrBall.CONF_STS.CONF_READY || 
               this.G_ChrBall[this.G_TagRunID].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        RingCamera.ZoomOUT(
            0.25f);
        // Setting TURNEND is the last step, after the camera zooms out, which hands control back
        // to the turn sequence.
        this.SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Public entry point for the two-versus-two skill; it only forwards to the private setup.
    /// </summary>
    public void PhaseJikiArashiStart()
    {
        this._PhaseJikiArashiStart();
    }

    /// <summary>
    /// Aim update for this skill, delegated to the shared tag-target aim routine with the
    /// first-call flag passed through.
    /// </summary>
    public void JikiarashiDriverSkillArrow(bool _firstFlag)
    {
        this._UpdateTagTargetAim(_firstFlag);
    }

    /// <summary>
    /// Points both attackers at their own targets and sets their skill power and speed. It then
    /// marks the phase as waiting on skill execution and starts the animated sequence.
    /// </summary>
    private void _PhaseJikiArashiStart()
    {
        // Records the acting fighter as the skill user before the presentation starts.
        this.G_SklUseID = this.G_Ring.G_PhaseID;
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VS2, false);
        Vector2 mVec1 = new Vector2(
            this.G_Ring.ChrList[this.G_Ring.G_PhaseID].nowpos.x,
            this.G_Ring.ChrList[this.G_Ring.G_PhaseID].nowpos.y);
        Vector2 mVec2 = new Vector2(
            this.G_Ring.ChrList[this.G_SklHitID].nowpos.x,
            this.G_Ring.ChrList[this.G_SklHitID].nowpos.y);
        // Takes the angle from the acting fighter's position to the main target's and uses it as
        // both skill and move direction.
        double mOutAng = NikuMath.GetPoint2Ang(
            mVec1,
            mVec2);

        this.G_Ring.ChrList[this.G_Ring.G_PhaseID].setSklDir(mOutAng);

        // The displayed facing of the ball found through getChrid() is updated only when
        // setMoveDir returns true.
        if (this.G_Ring.ChrList[this.G_Ring.G_PhaseID].setMoveDir(mOutAng) == true)
        {
            this.G_ChrBall[this.G_Ring.ChrList[this.G_Ring.G_PhaseID].getChrid()].ChgChrDir(
                this.G_Ring.ChrList[this.G_Ring.G_PhaseID].getDispDir());
        }

        this.G_Ring.ChrList[this.G_Ring.G_PhaseID].setSklPow(1.0f);
        // Move speed is two thirds of the base speed; for example, a base of 6 gives 4.
        this.G_Ring.ChrList[this.G_Ring.G_PhaseID].setMoveSpd(GetBaseSpd() * 2.0 / 3.0);
        this.G_ChrBall[this.G_Ring.G_PhaseID].SetOffsetRotZ(
            0f,
            false);

        SetCharaPat(
            this.G_Ring.G_PhaseID,
            NIKU_ENUMS.DISPPAT.WAIT);
        

        // The partner gets the same setup, aimed at the second target G_SklHitIDSub instead of the
        // main target.
        Vector2 mVec3 = new Vector2(
            this.G_Ring.ChrList[this.G_TagRunID].nowpos.x,
            this.G_Ring.ChrList[this.G_TagRunID].nowpos.y);
        Vector2 mVec4 = new Vector2(
            this.G_Ring.ChrList[this.G_SklHitIDSub].nowpos.x,
            this.G_Ring.ChrList[this.G_SklHitIDSub].nowpos.y);
        double mOutAng2 = NikuMath.GetPoint2Ang(
            mVec3,
            mVec4);

        this.G_Ring.ChrList[this.G_TagRunID].setSklDir(mOutAng2);

        if (this.G_Ring.ChrList[this.G_TagRunID].setMoveDir(mOutAng2) == true)
        {
            this.G_ChrBall[this.G_Ring.ChrList[this.G_TagRunID].getChrid()].ChgChrDir(
                this.G_Ring.ChrList[this.G_TagRunID].getDispDir());
        }

        this.G_Ring.ChrList[this.G_TagRunID].setSklPow(1.0f);
        this.G_Ring.ChrList[this.G_TagRunID].setMoveSpd(GetBaseSpd() * 2.0 / 3.0);
        this.G_ChrBall[this.G_TagRunID].SetOffsetRotZ(
            0f,
            false);

        SetCharaPat(
            this.G_TagRunID,
            NIKU_ENUMS.DISPPAT.WAIT);

        // The status is set before the coroutine starts. The coroutine yields first, so none of
        // its steps run inside this call.
        this.SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);
        StartCoroutine(this._PhaseSP_JikiArashi());
    }

    /// <summary>
    /// Two-versus-two version of the sequence above: the acting fighter hits G_SklHitID and the
    /// partner hits G_SklHitIDSub, with both hits summed into one follow-up.
    /// </summary>
    private IEnumerator _PhaseSP_JikiArashi()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        int dmage_sum = 0;
        int skldmg    = 0;
        int alldmg    = 0;
        bool weakchk = false;

        // Both attackers' positions are saved before they move, so that each can jump back to its
        // own spot at the end.
        Vector2 mStartPos = this.G_Ring.ChrList[this.G_Ring.G_PhaseID].nowpos2;
        Vector2 mStartPos2 = this.G_Ring.ChrList[this.G_TagRunID].nowpos2;

        SetCharaPat(
            this.G_Ring.G_PhaseID,
            NIKU_ENUMS.DISPPAT.WAIT);
        this.G_ChrBall[this.G_Ring.G_PhaseID].SetOffsetRotZ(
            0f,
            false);

        // Each attacker return-jumps toward its own target. Only the acting fighter's jump is
        // awaited below before the gauges are hidden.
        this.G_ChrBall[this.G_Ring.G_PhaseID].SetReturnJump(
            this.G_SklHitID,
            0,
            24.0f);

        this.G_ChrBall[this.G_TagRunID].SetReturnJump(
            this.G_SklHitIDSub,
            0,
            24.0f);

        //base uifunc
        G_ChrBall[G_Ring.G_PhaseID].SetStatusEffectBaseDisp(false);
        G_ChrBall[G_TagRunID].SetStatusEffectBaseDisp(false);
        G_ChrBall[G_SklHitID].SetStatusEffectBaseDisp(false);
        G_ChrBall[G_SklHitIDSub].SetStatusEffectBaseDisp(false);

        G_ChrBall[G_Ring.G_PhaseID].SetBatStatusEffectBaseDisp(false, true);
        G_ChrBall[G_TagRunID].SetBatStatusEffectBaseDisp(false, true);
        G_ChrBall[G_SklHitID].SetBatStatusEffectBaseDisp(false, true);
        G_ChrBall[G_SklHitIDSub].SetBatStatusEffectBaseDisp(false, true);

        G_ChrBall[G_Ring.G_PhaseID].SetStatusIconEffectBaseDisp(false);
        G_ChrBall[G_TagRunID].SetStatusIconEffectBaseDisp(false);
        G_ChrBall[G_SklHitID].SetStatusIconEffectBaseDisp(false);
        G_ChrBall[G_SklHitIDSub].SetStatusIconEffectBaseDisp(false);

        while (this.G_ChrBall[this.G_Ring.G_PhaseID].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        
        // Hides the gauges of the attacking pair or of the target pair, whichever side
        // ChkMyClientEnemy picks first.
        if (ChkMyClientEnemy(this.G_Ring.G_PhaseID) == true)
        {
            this.G_ChrLife[this.G_Ring.G_PhaseID].SetGuageDispOFF();
            this.G_ChrLife[this.G_TagRunID].SetGuageDispOFF();
        }
        else if (ChkMyClientEnemy(this.G_SklHitID) == true)
        {
            this.G_ChrLife[this.G_SklHitID].SetGuageDispOFF();
            this.G_ChrLife[this.G_SklHitIDSub].SetGuageDispOFF();
        }

        SetCharaPat(
            this.G_TagRunID,
            NIKU_ENUMS.DISPPAT.WAIT);

        // After a 0.2 pause and a sound effect, all four fighters lift by an offset of (0,1000)
        // with shrinking shadows.
        yield return this.WaitForFixedSeconds(0.2f);

        SoundManagerUI.Instance.PlaySE(
            SeId.SE_58,
            1f);

        Vector2 _stpos1 = new Vector2(0f, 0f);
        Vector2 _edpos1 = new Vector2(0f, 1000f);
        this.G_ChrBall[this.G_Ring.G_PhaseID].ChgChrIdleOFF();
        this.G_ChrBall[this.G_Ring.G_PhaseID].SetOffsetMove(_stpos1, _edpos1, 4);
        StartCoroutine(this.G_ChrBall[this.G_Ring.G_PhaseID].ShadowScaleOut(0.15f, 0f, 0f, 0f, Easing.Linear));
        
        Vector2 _stpos3 = new Vector2(0f, 0f);
        Vector2 _edpos3 = new Vector2(0f, 1000f);
        this.G_ChrBall[this.G_SklHitID].ChgChrIdleOFF();
        this.G_ChrBall[this.G_SklHitID].SetOffsetMove(_stpos3, _edpos3, 4);
        StartCoroutine(this.G_ChrBall[this.G_SklHitID].ShadowScaleOut(0.15f, 0f, 0f, 0f, Easing.Linear));

        this.G_ChrBall[this.G_TagRunID].BottomFireOFF();
        Vector2 _stpos2 = new Vector2(0f, 0f);
        Vector2 _edpos2 = new Vector2(0f, 1000f);
        this.G_ChrBall[this.G_TagRunID].ChgChrIdleOFF();
        this.G_ChrBall[this.G_TagRunID].SetOffsetMove(_stpos2, _edpos2, 4);
        StartCoroutine(this.G_ChrBall[this.G_TagRunID].ShadowScaleOut(0.15f, 0f, 0f, 0f, Easing.Linear));

        Vector2 _stpos4 = new Vector2(0f, 0f);
        Vector2 _edpos4 = new Vector2(0f, 1000f);
        this.G_ChrBall[this.G_SklHitIDSub].ChgChrIdleOFF();
        this.G_ChrBall[this.G_SklHitIDSub].SetOffsetMove(_stpos4, _edpos4, 4);
        StartCoroutine(this.G_ChrBall[this.G_SklHitIDSub].ShadowScaleOut(0.15f, 0f, 0f, 0f, Easing.Linear));

        // Unlike the lift in the two-on-one skill, this waits on both attackers.
        while (this.G_ChrBall[this.G_Ring.G_PhaseID].GetConf() != ChrBall.CONF_STS.CONF_READY ||
               this.G_ChrBall[this.G_TagRunID].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }


        // The cut-in is started and then waited out, each by polling once per fixed step.
        while (!this._StartCutin(0, true))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        while (!this._WaitCutinEnd())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // All four fighters come back down to a zero offset; both targets are also turned 180
        // degrees.
        _stpos1 = new Vector2(0f, 1000f);
        _edpos1 = new Vector2(0f, 0f);
        this.G_ChrBall[this.G_Ring.G_PhaseID].SetOffsetMove(_stpos1, _edpos1, 4);
        StartCoroutine(this.G_ChrBall[this.G_Ring.G_PhaseID].ShadowScaleIn(0.1f, 0f, 0f, 0f, Easing.Linear));

        _stpos3 = new Vector2(0f, 1000f);
        _edpos3 = new Vector2(0f, 0f);
        this.G_ChrBall[this.G_SklHitID].SetOffsetRotZ(
            180.0f,
            true);
        this.G_ChrBall[this.G_SklHitID].SetOffsetMove(_stpos3, _edpos3, 4);
        StartCoroutine(this.G_ChrBall[this.G_SklHitID].ShadowScaleIn(0.1f, 0f, 0f, 0f, Easing.Linear));

        _stpos2 = new Vector2(0f, 1000f);
        _edpos2 = new Vector2(0f, 0f);
        this.G_ChrBall[this.G_TagRunID].SetOffsetMove(_stpos2, _edpos2, 4);
        StartCoroutine(this.G_ChrBall[this.G_TagRunID].ShadowScaleIn(0.1f, 0f, 0f, 0f, Easing.Linear));

        _stpos4 = new Vector2(0f, 1000f);
        _edpos4 = new Vector2(0f, 0f);
        this.G_ChrBall[this.G_SklHitIDSub].SetOffsetRotZ(
            180.0f,
            true);
        this.G_ChrBall[this.G_SklHitIDSub].SetOffsetMove(_stpos4, _edpos4, 4);
        StartCoroutine(this.G_ChrBall[this.G_SklHitIDSub].ShadowScaleIn(0.1f, 0f, 0f, 0f, Easing.Linear));

        // Landing is awaited on the acting fighter only.
        while (this.G_ChrBall[this.G_Ring.G_PhaseID].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        this.G_BoundEffect.SetBoundEx(
            40d, 
            0.5f);

        // Places one crack gimmick under each target.
        GimicManager.Instance.SetGimicPrefab(
            this.G_Ring.ChrList[this.G_SklHitID].nowpos.x,
            this.G_Ring.ChrList[this.G_SklHitID].nowpos.y,
            GimicManager.GIMIC_OBJ_ID.CRACK,
            5.0f,
            1f,
            1f,
            null);

        GimicManager.Instance.SetGimicPrefab(
            this.G_Ring.ChrList[this.G_SklHitIDSub].nowpos.x,
            this.G_Ring.ChrList[this.G_SklHitIDSub].nowpos.y,
            GimicManager.GIMIC_OBJ_ID.CRACK,
            5.0f,
            1f,
            1f,
            null);

        HitStop.Instance.SetHitStop(this.G_Ring.G_PhaseID);

        SoundManagerUI.Instance.PlaySE(
            SeId.SE_28,
            1f);
        // One hit-stop, one sound effect and two onomatopoeia mark both impacts at the same
        // moment.
        this._StartSkillOnomatopoeia(
            this.G_SklHitID,
            30.0f,
            50.0f);
        this._StartSkillOnomatopoeia(
            this.G_SklHitIDSub,
            30.0f,
            50.0f);

        SetCharaPat(
            this.G_SklHitID,
            NIKU_ENUMS.DISPPAT.DMAGE);

        // First hit, on the main target: weak check, damage computed from it, a 0.1 pause, and
        // then the damage is applied and credited to the acting fighter.
        weakchk = ChkHitWeak(
            this.G_SklHitID,
            this.G_Ring.G_PhaseID,
            -1,
            true,
            false,
            false);

        skldmg = this.GetSkillDamageWeakCheck(
            this.G_SklHitID,
            weakchk);


        yield return this.WaitForFixedSeconds(0.1f);

        alldmg = (int)this.ACTUAL_SP_UpdateDmage(
            this.G_SklHitID,
            this.G_Ring.G_PhaseID,
            skldmg,
            -1,
            NIKU_ENUMS.HIT_COUNT_TYPE.LAST);


        this._SetSkillHitEffect(
            this.G_Ring.G_PhaseID,
            this.G_SklHitID,
            this.G_Ring.ChrList[this.G_SklHitID].nowpos,
            0.25f,
            false,
            weakchk,
            this.G_Ring.ChrList[this.G_Ring.G_PhaseID]);

        // Here the popup shows the full applied damage, with no stored skill damage subtracted.
        this.SetHitDmagePos(
            this.G_SklHitID,
            this.G_Ring.G_PhaseID,
            alldmg,
            false,
            false,
            true);

        dmage_sum += alldmg;


        // Second hit, on G_SklHitIDSub, after a further 0.1 pause. The damage is still credited to
        // the acting fighter, but the hit effect is drawn from the partner.
        SetCharaPat(
            this.G_SklHitIDSub,
            NIKU_ENUMS.DISPPAT.DMAGE);

        weakchk = ChkHitWeak(
            this.G_SklHitIDSub,
            this.G_Ring.G_PhaseID,
            -1,
            true,
            false,
            false);

        skldmg = this.GetSkillDamageWeakCheck(
            this.G_SklHitIDSub,
            weakchk);


        yield return this.WaitForFixedSeconds(0.1f);

        alldmg = (int)this.ACTUAL_SP_UpdateDmage(
            this.G_SklHitIDSub,
            this.G_Ring.G_PhaseID,
            skldmg,
            -1,
            NIKU_ENUMS.HIT_COUNT_TYPE.LAST);


        this._SetSkillHitEffect(
            this.G_TagRunID,
            this.G_SklHitIDSub,
            this.G_Ring.ChrList[this.G_SklHitIDSub].nowpos,
            0.25f,
            false,
            weakchk,
            this.G_Ring.ChrList[this.G_TagRunID]);

        this.SetHitDmagePos(
            this.G_SklHitIDSub,
            this.G_Ring.G_PhaseID,
            alldmg,
            false,
            false,
            true);

        dmage_sum += alldmg;

        // Zeroes the speed of ChrList entries 0 to 19, which again assumes at least 20 entries.
        int i = 0;
        while (i < 20)
        {
            this.G_Ring.ChrList[i].setMoveSpd(0f);
            i++;
        }

        // Waits for the follow-up fed with the total of both hits before restoring anything.
        yield return StartCoroutine(this.spMobAnaStart(dmage_sum));

        // Gauges come back for the attackers, or for whichever targets are not playing a death
        // effect.
        if (ChkMyClientEnemy(this.G_Ring.G_PhaseID) == true)
        {
            this.G_ChrLife[this.G_Ring.G_PhaseID].SetGuageDispON();
            this.G_ChrLife[this.G_TagRunID].SetGuageDispON();
        }
        else if (ChkMyClientEnemy(this.G_SklHitID) == true)
        {
            // Each target is checked on its own, so one can be defeated while the other keeps its
            // gauge.
            if (this.G_ChrBall[this.G_SklHitID].G_DeadEffectFlg == false)
            {
                this.G_ChrLife[this.G_SklHitID].SetGuageDispON();
            }

            if (this.G_ChrBall[this.G_SklHitIDSub].G_DeadEffectFlg == false)
            {
                this.G_ChrLife[this.G_SklHitIDSub].SetGuageDispON();
            }
        }

        if (this.G_ChrBall[
            this.G_SklHitID].G_DeadEffectFlg == false)
        {
            this.G_ChrBall[this.G_SklHitID].SetOffsetRotZ(0f, false);
            SetCharaPat(
                this.G_SklHitID,
                NIKU_ENUMS.DISPPAT.WAIT);
            this.G_ChrBall[this.G_SklHitID].ChgChrIdleON();
        }

        // The second target is straightened and returned to idle under the same rule as the main
        // target.
        if (this.G_ChrBall[
            this.G_SklHitIDSub].G_DeadEffectFlg == false)
        {
            this.G_ChrBall[this.G_SklHitIDSub].SetOffsetRotZ(0f, false);
            SetCharaPat(
                this.G_SklHitIDSub,
                NIKU_ENUMS.DISPPAT.WAIT);
            this.G_ChrBall[this.G_SklHitIDSub].ChgChrIdleON();
        }

        //base uifunc
        G_ChrBall[G_Ring.G_PhaseID].SetStatusEffectBaseDisp(true);
        G_ChrBall[G_TagRunID].SetStatusEffectBaseDisp(true);
        G_ChrBall[G_SklHitID].SetStatusEffectBaseDisp(true);
        G_ChrBall[G_SklHitIDSub].SetStatusEffectBaseDisp(true);

        G_ChrBall[G_Ring.G_PhaseID].SetBatStatusEffectBaseDisp(true, true);
        G_ChrBall[G_TagRunID].SetBatStatusEffectBaseDisp(true, true);
        G_ChrBall[G_SklHitID].SetBatStatusEffectBaseDisp(true, true);
        G_ChrBall[G_SklHitIDSub].SetBatStatusEffectBaseDisp(true, true);

        G_ChrBall[G_Ring.G_PhaseID].SetStatusIconEffectBaseDisp(true);
        G_ChrBall[G_TagRunID].SetStatusIconEffectBaseDisp(true);
        G_ChrBall[G_SklHitID].SetStatusIconEffectBaseDisp(true);
        G_ChrBall[G_SklHitIDSub].SetStatusIconEffectBaseDisp(true);


        this.G_ChrBall[this.G_Ring.G_PhaseID].ChgChrIdleON();
        this.G_ChrBall[this.G_TagRunID].ChgChrIdleON();

        // Both attackers jump back to the positions saved at the start, and the turn ends after
        // both report CONF_READY and the camera zooms out.
        this.G_ChrBall[this.G_Ring.G_PhaseID].SetCommonJump(
            this.G_Ring.ChrList[this.G_Ring.G_PhaseID].nowpos,
            mStartPos,
            160.0f,
            4.0f);

        this.G_ChrBall[this.G_TagRunID].SetCommonJump(
            this.G_Ring.ChrList[this.G_TagRunID].nowpos,
            mStartPos2,
            160.0f,
            4.0f);

        while (this.G_ChrBall[this.G_Ring.G_PhaseID].GetConf() != ChrBall.CONF_STS.CONF_READY ||
               this.G_ChrBall[this.G_TagRunID].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        RingCamera.ZoomOUT(
            0.25f);
        this.SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Public entry point for the bazooka skill; it only forwards to the private setup.
    /// </summary>
    public void PhaseBazookaStart()
    {
        this._PhaseBazookaStart();
    }

    /// <summary>
    /// Aim update for this skill, delegated to the area routine with the first-call flag and two
    /// zero arguments.
    /// </summary>
    public void SpringBazookaSkillArrow(bool _firstFlag)
    {
        this._UpdateArea1(_firstFlag, 0, 0);
    }

    /// <summary>
    /// Puts the acting fighter in the wait pose with no rotation before the bazooka sequence runs.
    /// </summary>
    private void _PhaseBazookaStart()
    {
        SetCharaPat(
            this.G_Ring.G_PhaseID,
            NIKU_ENUMS.DISPPAT.WAIT);
        this.G_ChrBall[this.G_Ring.G_PhaseID].SetOffsetRotZ(0f, false);

        // Marks the phase as waiting on skill execution and then starts the bazooka coroutine.
        this.SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);
        StartCoroutine(this._PhaseSP_Bazooka());
    }
}
