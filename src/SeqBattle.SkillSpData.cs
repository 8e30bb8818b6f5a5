/*
 * Runs the timed coroutines for two special moves inside the battle class. For 口八丁, one coroutine
 * squashes the receiver in three steps with hits and shake. A finish coroutine restores and
 * launches the receiver and applies the final damage, while a parallel coroutine flies the
 * attacker back and shrinks the effect object. For 腕ひしぎ十字固め, a start method prepares a shared info
 * object, sets the phase to SKLEXECWAIT and chains step coroutines in a fixed order up to TURNEND.
 * Every step reads and writes that same info object, and the draw-order steps toggle the shared
 * SortFlag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;

partial class SeqBattle
{

    #region 必殺技：口八丁
    /// <summary>
    /// 必殺技：「口八丁」のコルーチン。
    /// </summary>
    /// <param name="_sklInfo">スキル情報</param>
    private IEnumerator MouthOfFalsehoodRcvPress(MouthOfFalsehoodInfo _sklInfo)
    {
        // Waits one fixed step before moving anything, so the first position change starts on a
        // physics tick.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Sprite index passed to the effect, counted down after each press: 3, then 2, then 1.
        int moaiAnimationNum = 3;
        // The receiver's scale is captured once, and each press scales this original value rather
        // than the current one: y becomes 0.8, then 0.5, then 0 of it.
        Vector2 rcvChrScale = _sklInfo.rcvBall.GetBodyScale();

        Vector3 rcvPos = _sklInfo.rcvPos;

        //Status移動
        _sklInfo.rcvStatus.setNowPos(rcvPos + Vector3.up * (_sklInfo.rcvStatus.sizeH * 0.8f));

        // The following calls read nowpos2 for the hit effect, so the relative position is given a
        // fixed step to catch up with setNowPos.
        yield return YieldInstructionCache.WaitForFixedUpdate; //相対位置の更新

        if (_sklInfo.MoaiEffectScript)
        {
            // Calls on the effect script only when it is assigned, so the press still runs without
            // it.
            _sklInfo.MoaiEffectScript.SetMoaiSprite(moaiAnimationNum);
        }

        _sklInfo.rcvBall.SetBodyScale(new Vector2(rcvChrScale.x, rcvChrScale.y * 0.8f));

        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, (Vector2)_sklInfo.rcvStatus.nowpos2,
            0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);

        _StartSkillOnomatopoeia(_sklInfo.atkId, 130f, 150f);

        // The first press uses the BKUP variant with count 5 and HIT_COUNT_TYPE.LAST, and the
        // value it returns is what the popup shows.
        int dispDamage = BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, dispDamage, true, false, false);

        G_BoundEffect.SetBoundEx(25.0d, 0.3f, false, 10);

        SoundManagerUI.Instance.PlaySE(SeId.SE_29);

        // Unscaled pause of 0.5 s before the second press; the gap before the third press is only
        // 0.075 s.
        yield return this.WaitForFixedSeconds(0.5f);

        moaiAnimationNum--;

        //Status移動
        _sklInfo.rcvStatus.setNowPos(rcvPos + Vector3.up * (_sklInfo.rcvStatus.sizeH));

        yield return YieldInstructionCache.WaitForFixedUpdate; //相対位置の更新

        if (_sklInfo.MoaiEffectScript)
        {
            _sklInfo.MoaiEffectScript.SetMoaiSprite(moaiAnimationNum);
        }

        // The second press plays only sound and squash, with no hit effect or damage; only the
        // first and third presses deal damage.
        _sklInfo.rcvBall.SetBodyScale(new Vector2(rcvChrScale.x, rcvChrScale.y * 0.5f));

        SoundManagerUI.Instance.PlaySE(SeId.SE_29);

        yield return this.WaitForFixedSeconds(0.075f);

        moaiAnimationNum--;

        //Status移動
        _sklInfo.rcvStatus.setNowPos(NIKU.RING_CENTER_POS3);

        // Same catch-up wait as above, here after the receiver is moved to the ring centre for the
        // last press.
        yield return YieldInstructionCache.WaitForFixedUpdate; //相対位置の更新

        if (_sklInfo.MoaiEffectScript)
        {
            _sklInfo.MoaiEffectScript.SetMoaiSprite(moaiAnimationNum);
        }

        // Y scale 0 flattens the receiver completely; the finish coroutine restores it from
        // rcvDefaultScale.
        _sklInfo.rcvBall.SetBodyScale(new Vector2(rcvChrScale.x, 0f));

        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, (Vector2)_sklInfo.rcvStatus.nowpos2,
            0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);

        // The final press repeats the BKUP damage call with the same arguments as the first one.
        dispDamage = BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, dispDamage, true, false, false);

        G_BoundEffect.SetBoundEx(25.0d, 0.3f, false, 10);

        SoundManagerUI.Instance.PlaySE(SeId.SE_29);
    }

    /// <summary>
    /// 必殺技：「口八丁」のコルーチン。
    /// </summary>
    /// <param name="_sklInfo">スキル情報</param>
    private IEnumerator MouthOfFalsehoodFinishDamage(MouthOfFalsehoodInfo _sklInfo)
    {
        // Ends the pressed state: the attacker may move again and the receiver's priority is no
        // longer held fixed.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _sklInfo.atkStatus.clrStatusFlag(NIKU_ENUMS.STATUSFLAG.MOVE_STOP);
        _sklInfo.rcvStatus.clrStatusFlag(NIKU_ENUMS.STATUSFLAG.PRIOTITY_FIX);

        SoundManagerUI.Instance.PlaySE(SeId.SE_33);

        G_BoundEffect.SetBoundEx(25.0d, 0.3f, false, 10);

        // The attacker's return jump runs in parallel with the receiver's launch, and it is
        // awaited only at the end.
        Coroutine cr = StartCoroutine(MouthOfFalsehoodAtkReturnJump(_sklInfo));

        // Resets the receiver to its stored default scale, undoing the zero Y scale left by the
        // press.
        _sklInfo.rcvBall.SetBodyScale(_sklInfo.rcvDefaultScale);
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, (Vector2)_sklInfo.rcvStatus.nowpos2,
            0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);

        // 360 × 2 + 90 = 810 degrees, so the receiver makes two full turns plus a quarter turn
        // during the 0.3 s launch.
        float jumpAngle = 360f * 2 + 90f;
        float jumpHeight = 200;
        StartCoroutine(_sklInfo.rcvBall.ShadowScaleIn(0.3f));

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            // LerpWave drives the vertical offset over t with 200 as the height argument, while
            // the rotation grows linearly from 0 to 810 degrees.
            _sklInfo.rcvBall.SetOffsetPos((Vector3)new Vector2(0, NikuMath.LerpWave(0.0f, jumpHeight, _t)));
            _sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0.0f, jumpAngle, _t, (NikuEase.EASING.Linear)));
        }, 0.3f, false));

        //ライフ追加
        _sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

        // Reads the skill damage already recorded before the final hit, so the popup below can
        // show only what this hit adds.
        int backupDamage = _sklInfo.rcvStatus.getSklDmage();

        //末尾は最大全ヒット
        _sklInfo.allDamage = ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        // Shows the difference, not the total. Example: if 300 was recorded before and allDamage
        // comes back as 1000, the popup shows 700.
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.allDamage - backupDamage, false, false, true);

        // Turns the 口八丁 effects back on for the receiver only.
        MouthOfFalsehoodAllEffectsOnOff(true, _sklInfo.rcvId);

        // Holds the finish until the attacker's return jump has also ended.
        yield return cr;
    }

    /// <summary>
    /// Moves the attacker from atkPos back to atkInitialPos over 0.5 s, spinning as it goes. In
    /// parallel, a 0.25 s rise to 200 up is followed by a 0.25 s fall, so the arc and the
    /// horizontal move end together.
    /// </summary>
    private IEnumerator MouthOfFalsehoodAtkReturnJump(MouthOfFalsehoodInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector3 _stpos = _sklInfo.atkPos;
        Vector3 _edpos = _sklInfo.atkInitialPos;

        float jumpEdAngle = 360 * 2;
        // Spin direction depends on which side the attacker returns to: an end x ≤ 0 gives −720
        // degrees, otherwise 720.
        if (_edpos.x <= 0f) jumpEdAngle *= -1f;

        // crList collects the parts that must all finish before the return ends. crList2 collects
        // only the rise and the effect shrink, which gate the middle step.
        List<Coroutine> crList = new List<Coroutine>();

        crList.Add(StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                _sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0.0f, jumpEdAngle, _t, (NikuEase.EASING.Linear)));
                _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(_stpos, _edpos, _t, NikuEase.EASING.Linear));
            }, 0.5f, isScaledTime: false)));

        List<Coroutine> crList2 = new List<Coroutine>();

        //真上に飛ばす
        crList2.Add(StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                _sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, Vector2.up * 200f, _t, NikuEase.EASING.QuartOut));
            }, 0.25f, isScaledTime: false)));

        //でかぶつ建造物を消す
        if (_sklInfo.MoaiEffectObj)
        {
            Transform effectTrans = _sklInfo.MoaiEffectObj.transform;
            Vector3 effectStScale = effectTrans.localScale;
            // The effect object is scaled from its current size down to
            // MouthOfFalsehoodConst.MoaiMinScale over the same 0.25 s as the rise.
            Vector3 effectEdScale = MouthOfFalsehoodConst.MoaiMinScale;
            crList2.Add(StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    effectTrans.localScale = NikuEase.Lerp(effectStScale, effectEdScale, _t, NikuEase.EASING.Linear);
                }, 0.25f, isScaledTime: false)));
        }

        // Waits for the rise and the shrink before restoring the attacker's display and hiding the
        // effect object.
        yield return this.WaitForCoroutineGroup(crList2);

        _sklInfo.atkBall.BackFireReStart();
        _sklInfo.atkBall.SetCharaDispON();
        _sklInfo.atkBall._DispBossFire(true);
        // Deactivates the effect object only after its shrink has finished, so the shrink stays
        // visible.
        if (_sklInfo.MoaiEffectObj)
            _sklInfo.MoaiEffectObj.SetActive(false);

        //本来の位置に戻す
        crList.Add(StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                // The fall starts from the same 200 offset where the rise stopped, which avoids a
                // jump in the sprite.
                _sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector2.up * 200f, Vector2.zero, _t, NikuEase.EASING.QuartIn));
            }, 0.25f, isScaledTime: false)));

        // Waits on both the horizontal move and the fall; the move was started first, so it may
        // already be done.
        yield return this.WaitForCoroutineGroup(crList);
    }

    /// <summary>
    /// 「口八丁」のエフェクトもろもろすべてを管理するメソッド
    /// </summary>
    /// <param name="_b">オンオフ</param>
    private void MouthOfFalsehoodAllEffectsOnOff(bool _b, params int[] _ids)
    {
        // Applies the same switch to each id given; with no ids, nothing happens.
        foreach (int id in _ids)
        {
            G_ChrBall[id].SetWeakStatus(_b);
            // On means the back fire restarts, off means it stops; the boss fire display follows
            // the same flag.
            if (_b) G_ChrBall[id].BackFireReStart();
            else G_ChrBall[id].BackFireStop();
            G_ChrBall[id]._DispBossFire(_b);

            // The aura effect is touched only in PVP; in other modes the loop moves straight to
            // the next id.
            if (GetBattleMode() != SessionMode.PVP) continue; //PVPじゃない場合はさらばー
            G_ChrBall[id].SetSpKkdAuraEffect(_b);
        }
    }
    #endregion



    #region 必殺技：腕ひしぎ十字固め
    /// <summary>
    /// Public entry point; all the work is done by the private start method.
    /// </summary>
    public void PhaseUdeHishigiJyuujiKatameStart()
    {
        _PhaseSP_UdeHishigiJyuujiKatame_Start();
    }

    /// <summary>
    /// Public hook that forwards the first-call flag to the target arrow update.
    /// </summary>
    public void UdeHishigiJyuujiKatameSkillArrow(bool _firstFlag)
    {
        _UpdateTagergetArrow(_firstFlag);
    }

    /// <summary>
    /// Builds a fresh info object for this use of the skill, so no state carries over from a
    /// previous run.
    /// </summary>
    private void _PhaseSP_UdeHishigiJyuujiKatame_Start()
    {
        UdeHishigiJyuujiKatameInfo execInfo = new UdeHishigiJyuujiKatameInfo();

        _UdeHishigiJyuujiKatame_Preparation(execInfo);

        // The phase is set to SKLEXECWAIT before the coroutine starts; the coroutine sets TURNEND
        // as its last step.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_UdeHishigiJyuujiKatame(execInfo));
    }

    private IEnumerator _PhaseSP_UdeHishigiJyuujiKatame(UdeHishigiJyuujiKatameInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return StartCoroutine(_UdeHishigiJyuujiKatame_JumpToRope(execInfo));

        yield return StartCoroutine(_UdeHishigiJyuujiKatame_RopePull(execInfo));

        yield return StartCoroutine(StartToEndCutinCo());

        // Puts the receiver in front (false) before the attacker flies in; later steps switch the
        // order on each move around the receiver.
        yield return StartCoroutine(_UdeHishigiJyuujiKatame_ChangePriority(false, execInfo));

        yield return StartCoroutine(_UdeHishigiJyuujiKatame_FlyToEnemy(execInfo));

        yield return StartCoroutine(_UdeHishigiJyuujiKatame_SpinAroundEnemy(execInfo));

        yield return StartCoroutine(_UdeHishigiJyuujiKatame_ArmLock(execInfo));

        yield return this.WaitForFixedSeconds(0.5f);

        yield return StartCoroutine(_UdeHishigiJyuujiKatame_Execute(execInfo));

        // Damage is applied here, after the execute animation, because it stores
        // execInfo.totalDamage, which the blackout step below reads.
        _UdeHishigiJyuujiKatame_Damage(execInfo);

        yield return this.WaitForFixedSeconds(0.75f);

        yield return StartCoroutine(_UdeHishigiJyuujiKatame_JumpDown(execInfo));

        RingCamera.ZoomOUT(0.25f);

        yield return this.WaitForFixedSeconds(0.25f);

        //暗転処理
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        // Draw order is handed back to sorting before cleanup clears the info object.
        yield return StartCoroutine(_UdeHishigiJyuujiKatame_ResetPriority(execInfo));

        _UdeHishigiJyuujiKatame_CleanUp(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }
    /// <summary>
    /// Initialize must run first, because every later line reads the attacker and receiver objects
    /// it sets from G_SklUseID and G_SklHitID.
    /// </summary>
    private void _UdeHishigiJyuujiKatame_Preparation(UdeHishigiJyuujiKatameInfo execInfo)
    {
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);

        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);

        execInfo.atkBall.SetOffsetRotZ(0.0f);

        // Hides the attacker's gauge and turns off its jump effect, the receiver's foot circle and
        // the back fire; cleanup turns the first three back on.
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();

        _DispSpChrEffectJump(false, execInfo.atkId);
        _DispPvpFootCircle(execInfo.rcvId, false);

        execInfo.atkBall.BackFireOFF();
    }

    /// <summary>
    /// Turns off automatic sorting, waits until the end of the frame, then sets the two priorities:
    /// the side chosen as front gets 856 and the other gets 848.
    /// </summary>
    private IEnumerator _UdeHishigiJyuujiKatame_ChangePriority(bool _isAtkInFront, UdeHishigiJyuujiKatameInfo execInfo)
    {
        SortFlag = false;

        yield return YieldInstructionCache.WaitForEndOfFrame;

        int frontPriority = 856;
        int backPriority = 848;

        if (_isAtkInFront)
        {
            execInfo.atkBall.SetPriority(frontPriority);
            execInfo.rcvBall.SetPriority(backPriority);
        }
        else
        {
            execInfo.atkBall.SetPriority(backPriority);
            execInfo.rcvBall.SetPriority(frontPriority);
        }

        yield return YieldInstructionCache.WaitForFixedUpdate; // 相対位置の更新
    }

    /// <summary>
    /// Sets SortFlag back and clears PRIOTITY_FIX on both characters, reversing what the priority
    /// changes held.
    /// </summary>
    private IEnumerator _UdeHishigiJyuujiKatame_ResetPriority(UdeHishigiJyuujiKatameInfo execInfo)
    {
        SortFlag = true;

        execInfo.atkStatus.clrStatusFlag(NIKU_ENUMS.STATUSFLAG.PRIOTITY_FIX);
        execInfo.rcvStatus.clrStatusFlag(NIKU_ENUMS.STATUSFLAG.PRIOTITY_FIX);

        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    private IEnumerator _UdeHishigiJyuujiKatame_JumpToRope(UdeHishigiJyuujiKatameInfo execInfo)
    {
        // The preliminary move finishes before the jump to RopePos, which uses 200 and 3.0 as its
        // arguments.
        yield return StartCoroutine(CommonOffsetJumpPreliminaryMove(execInfo.atkStatus));

        execInfo.atkBall.SetCommonJumpTo(execInfo.RopePos, 200.0f, 3.0f);

        RingCamera.ZoomInFree(execInfo.RopePos.x, execInfo.RopePos.y, 0.25f, false);

        yield return this.WaitForFixedSeconds(0.3f);

        // After a fixed 0.3 s the attacker also waits on WaitForConfReady before it turns to face
        // the rope.
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);

        // Faces 90 degrees when the receiver started at x > 0, otherwise KMO_TURN_ROT.
        execInfo.atkBall.SetOffsetRotZ(execInfo.rcvInitialPos.x > 0f ? 90f : KMO_TURN_ROT);

        yield return this.WaitForFixedSeconds(0.2f);
    }

    /// <summary>
    /// Pulls the attacker 17 units along −RopeToTarget over 0.3 s with QuadOut easing, starting
    /// from the position read before the fade.
    /// </summary>
    private IEnumerator _UdeHishigiJyuujiKatame_RopePull(UdeHishigiJyuujiKatameInfo execInfo)
    {
        Vector3 moveDirection = -execInfo.RopeToTarget;
        Vector3 curAtkPos = execInfo.AtkPos;

        yield return StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                float posDiff = Fade.Lerp(0.0f, 17.0f, _t, Easing.QuadOut);
                execInfo.atkStatus.nowpos = curAtkPos + moveDirection * posDiff;
            }, 0.3f, isScaledTime: false));
    }

    private IEnumerator _UdeHishigiJyuujiKatame_FlyToEnemy(UdeHishigiJyuujiKatameInfo execInfo)
    {
        Vector3 hitDir = -execInfo.RopeToTarget;

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.ChgChrIdleOFF();

        RingCamera.ShiftInToChr(execInfo.rcvId, execInfo.atkId);

        StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.5f));

        Vector3 curAtkPos = execInfo.AtkPos;
        // Keeps the attacker's current y and takes only the receiver's x, so the flight is
        // horizontal.
        Vector3 targetPos = new Vector3(execInfo.RcvPos.x, curAtkPos.y);

        SoundManagerUI.Instance.PlaySE(SeId.SE_58);

        yield return StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                Vector3 targetRingPos = NikuEase.Lerp(curAtkPos, targetPos, _t, (NikuEase.EASING.CubicOut));
                execInfo.atkStatus.nowpos = targetRingPos;
            }, 0.3f, isScaledTime: false));

        // The hit effect is placed half of the receiver's sizeH from its position, back along the
        // flight direction.
        Vector3 effectPos = execInfo.RcvPos + hitDir * execInfo.rcvStatus.sizeH * 0.5f;
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, (Vector2)effectPos,
            0.25f, false, false, execInfo.atkStatus, 0.5f, 0.5f);

        SoundManagerUI.Instance.PlaySE(SeId.SE_20);
    }

    private IEnumerator _UdeHishigiJyuujiKatame_SpinAroundEnemy(UdeHishigiJyuujiKatameInfo execInfo)
    {
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        List<UdeHishigiJyuujiKatameInfo.SquarePoint> path = execInfo.GetLuchalibrePath();

        for (int i = 0; i < path.Count; i++)
        {
            // Every step after the first plays SE_122; the first step is silent.
            if (i > 0) SoundManagerUI.Instance.PlaySE(SeId.SE_122);

            yield return StartCoroutine(_UdeHishigiJyuujiKatame_SpinAroundEnemy_OneAction(execInfo, i));
        }
    }

    private IEnumerator _UdeHishigiJyuujiKatame_SpinAroundEnemy_OneAction(UdeHishigiJyuujiKatameInfo execInfo, int targetPath)
    {
        List<UdeHishigiJyuujiKatameInfo.SquarePoint> path = execInfo.GetLuchalibrePath();
        // Even steps put the receiver in front and odd steps the attacker, so the order alternates
        // as the attacker circles.
        bool isAttackInFront = targetPath % 2 == 0 ? false : true;
        // Neighbouring indices wrap around. With 4 points and targetPath 0, beforePath is (0 + 4 −
        // 1) % 4 = 3 and afterPath is 1; with targetPath 3, afterPath wraps to 0.
        int beforePath = (targetPath + path.Count - 1) % path.Count;
        int afterPath = (targetPath + 1) % path.Count;

        NikuEase.EASING easing = targetPath == 0 ? NikuEase.EASING.QuintInOut : NikuEase.EASING.CubicIn;
        // The first step is a short 0.1 s QuintInOut move from the attacker's current position;
        // later steps take 0.2 s with CubicIn from the previous path point.
        float time = targetPath == 0 ? 0.1f : 0.2f;

        Vector3 _stPath = targetPath == 0 ? execInfo.AtkPos : execInfo.luchalibrePos[path[beforePath]];
        Vector3 _edPath = execInfo.luchalibrePos[path[targetPath]];

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.ChgChrIdleOFF();

        execInfo.atkBall.SetOffsetRotZ(execInfo.GetOffsetRotForMovement(path[beforePath], path[targetPath]));

        // The priority change is started but not awaited, so it runs alongside the movement fade.
        StartCoroutine(_UdeHishigiJyuujiKatame_ChangePriority(isAttackInFront, execInfo));

        float stAngle = execInfo.GetOffsetRotForMovement(path[beforePath], path[targetPath]);
        float edAngle = execInfo.GetOffsetRotForMovement(path[targetPath], path[afterPath]);

        yield return StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                Vector3 targetRingPos = NikuEase.Lerp(_stPath, _edPath, _t, easing);
                execInfo.atkStatus.nowpos = targetRingPos;

                // Only the last step turns the attacker during the move, toward the direction of
                // the wrap back to path[0].
                if (targetPath == path.Count - 1)
                {
                    float targetAngle = NikuEase.Lerp(stAngle, edAngle, _t, NikuEase.EASING.QuintIn);
                    execInfo.atkBall.SetOffsetRotZ(targetAngle);
                }
            }, time, isScaledTime: false));
    }

    private IEnumerator _UdeHishigiJyuujiKatame_ArmLock(UdeHishigiJyuujiKatameInfo execInfo)
    {
        Vector3 startingDir = -execInfo.RopeToTarget;
        List<UdeHishigiJyuujiKatameInfo.SquarePoint> luchalibrePath = execInfo.GetLuchalibrePath();

        Vector3 curPos = execInfo.AtkPos;
        // In two 0.1 s stages, the attacker backs off by a quarter of its sizeH and then closes to
        // a point 0.5 × receiver sizeH + 0.75 × attacker sizeH from the receiver.
        Vector3 midPos = curPos + startingDir * execInfo.atkStatus.sizeH * 0.25f;
        Vector3 targetPos = execInfo.RcvPos + startingDir * (execInfo.rcvStatus.sizeH * 0.5f + execInfo.atkStatus.sizeH * 0.75f);

        yield return StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                Vector3 targetRingPos = NikuEase.Lerp(curPos, midPos, _t, NikuEase.EASING.QuadOut);
                execInfo.atkStatus.nowpos = targetRingPos;
            }, 0.1f, isScaledTime: false));

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        // Faces along the last-to-first path segment, matching the angle the last spin step ended
        // on.
        execInfo.atkBall.SetOffsetRotZ(execInfo.GetOffsetRotForMovement(luchalibrePath[luchalibrePath.Count - 1], luchalibrePath[0]));
        execInfo.atkBall.ChgChrIdleOFF();

        yield return StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                Vector3 targetRingPos = NikuEase.Lerp(midPos, targetPos, _t, NikuEase.EASING.QuadIn);
                execInfo.atkStatus.nowpos = targetRingPos;
            }, 0.1f, isScaledTime: false));
    }

    private IEnumerator _UdeHishigiJyuujiKatame_Execute(UdeHishigiJyuujiKatameInfo execInfo)
    {
        Vector3 startingDir = -execInfo.RopeToTarget;
        Vector3 targetPos = execInfo.RcvPos + startingDir * (execInfo.rcvStatus.sizeH * 0.75f + execInfo.atkStatus.sizeH * 0.75f);

        SoundManagerUI.Instance.PlaySE(SeId.SE_31);

        execInfo.atkBall.SetCharaVibe(1.0f);
        execInfo.rcvBall.SetCharaVibe(1.0f);
        // Endless bound shake plus vibration on both characters last through the 1 s fade and are
        // stopped together afterwards.
        G_BoundEffect.SetBoundEndless(1.5d);

        Vector3 curAtkPos = execInfo.AtkPos;
        // Pivot one sizeH below the receiver's position; the receiver is swung around it by
        // placing it sizeH along "up" rotated by the current angle.
        Vector3 enemyPivot = execInfo.RcvPos + Vector3.down * execInfo.rcvStatus.sizeH;

        yield return StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                Vector3 targetRingPos = NikuEase.Lerp(curAtkPos, targetPos, _t, NikuEase.EASING.Linear);
                // Rotation runs linearly from 0 to PB_1ST_JUMP_HEIGHT, negated when the receiver
                // started at x ≤ 0.
                float targetRotZ = NikuEase.Lerp(0f, execInfo.rcvInitialPos.x > 0f ? PB_1ST_JUMP_HEIGHT : -PB_1ST_JUMP_HEIGHT, _t, NikuEase.EASING.Linear);
                execInfo.atkStatus.nowpos = targetRingPos;
                execInfo.rcvStatus.nowpos = enemyPivot + Vector3.up.GetZRotated(targetRotZ) * execInfo.rcvStatus.sizeH;
                execInfo.rcvBall.SetOffsetRotZ(targetRotZ); //倒れる
            }, 1f, isScaledTime: false));

        G_BoundEffect.SetBoundFinish();

        execInfo.atkBall.ClrCharaVibe();
        execInfo.rcvBall.ClrCharaVibe();

        yield return this.WaitForFixedSeconds(0.2f);

        // Pushes the attacker a further half sizeH out, then settles the receiver at ±20 degrees
        // on the same pivot and resets its body scale to one.
        execInfo.atkStatus.nowpos = targetPos + startingDir * execInfo.atkStatus.sizeH * 0.5f;
        execInfo.rcvBall.SetBodyScale(Vector2.one);
        float angle = execInfo.rcvInitialPos.x > 0f ? 20f : -20f; //倒れ過ぎない程度に揺らす
        execInfo.rcvBall.SetOffsetRotZ(angle);
        execInfo.rcvStatus.nowpos = enemyPivot + Vector3.up.GetZRotated(angle) * execInfo.rcvStatus.sizeH;

        yield return this.WaitForFixedSeconds(0.1f);

    }

    private IEnumerator _UdeHishigiJyuujiKatame_JumpDown(UdeHishigiJyuujiKatameInfo execInfo)
    {
        // The receiver is set upright only if it is still alive.
        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvBall.SetOffsetRotZ(0f);
        }

        Vector3 startingDir = -execInfo.RopeToTarget;
        // Aims 1.5 × (attacker sizeH + receiver sizeH) from the receiver along the rope direction,
        // then clamps that point around the ring.
        Vector3 targetPos = execInfo.RcvPos + startingDir * (execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH) * 1.5f;

        //技発生後の相手居ない位置に飛ばす
        targetPos = NikuMath.ClampPositionAroundRing(targetPos, startingDir, execInfo.RcvPos, -execInfo.atkStatus.sizeH);

        // The turn count is 2 when the receiver started at x > 0 and −2 otherwise.
        execInfo.atkBall.SetCommonJumpTurnTo(targetPos, 200.0f, 2.0f, 0f, execInfo.rcvInitialPos.x > 0f ? 2 : -2);

        StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.2f));

        yield return this.WaitForFixedSeconds(0.25f);

        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
    }

    private void _UdeHishigiJyuujiKatame_CleanUp(UdeHishigiJyuujiKatameInfo execInfo)
    {
        // The info object is cleared first, and the reads of its fields below still follow it.
        execInfo.CleanExecutionInfo();

        // Receiver pose and idle are reset only if it is still alive; the attacker's pose is
        // always reset.
        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvBall.SetOffsetRotZ(0f);
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            execInfo.rcvBall.ChgChrIdleON();
        }

        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f);
        // Turns back on the jump effect, foot circle and life gauge that preparation turned off.
        _DispSpChrEffectJump(true, execInfo.atkId);
        _DispPvpFootCircle(execInfo.rcvId, true);
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        execInfo.atkBall.ChgChrIdleON();
    }

    private void _UdeHishigiJyuujiKatame_Damage(UdeHishigiJyuujiKatameInfo execInfo)
    {
        HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true);

        SoundManagerUI.Instance.PlaySE(SeId.SE_30);
        G_BoundEffect.SetBoundEx(40.0d, 0.5f, false, 15);

        Vector2 effectPos = NikuMath.GetMedPoint(execInfo.AtkPos, execInfo.RcvPos);

        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, effectPos,
            0.25f, false, execInfo.isHitWeak, execInfo.atkStatus);

        _StartSkillOnomatopoeia(G_SklHitID, 30.0f, 50.0f);

        // Count −1 with HIT_COUNT_TYPE.LAST; the total is stored for the blackout step and shown
        // as the final damage popup.
        execInfo.totalDamage = ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, execInfo.totalDamage, false, false, true);

        // The receiver's life gauge is shown after the damage has been applied.
        execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
    }



    #endregion


    /// <summary>
    /// Starts the SkullStapler phase coroutine and returns at once without waiting for it.
    /// </summary>
    public void PhaseSP_SkullStapler()
    {
        StartCoroutine(_PhaseSP_SkullStapler());
    }
}
