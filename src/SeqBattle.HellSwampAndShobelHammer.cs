/*
 * Runs the staged special-skill sequences of the battle: the Hell Swamp area attack, the Shobel
 * Hammer single-target attack, and a meteorite fall helper for Hot Rock Gyro. Each public entry
 * builds a per-use info object from the current skill IDs and hands it to a coroutine, which
 * chains smaller coroutines with yield so each stage finishes before the next starts. The info
 * object carries all shared state between stages, such as saved positions, spawned effect objects,
 * and damage totals. Each full sequence ends by setting the phase to TURNEND, and the Shobel
 * Hammer stages depend on positions saved by earlier stages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// モンスターの攻撃状態を制御するクラス
/// </summary>
public partial class SeqBattle : UIBase
{
    #region Sp methode

    #region SpPhase ヘルスワンプ
    public void PhaseSPHellSwampStart()
    {
        // Forwards to the private starter, which sets up the phase and launches the Hell Swamp
        // coroutine.
        _PhaseSPHellSwampStart();
    }
    #endregion ヘルスワンプ


    #region スキル演出 ショベルハンマー

    public void PhaseSP_ShobelHammer()
    {
        // A fresh info object per use reads the global use and hit IDs once, so later changes to
        // G_SklUseID or G_SklHitID do not affect a run already in progress.
        var execInfo = new ShobelHammerInfo();
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        StartCoroutine(_PhaseSP_ShobelHammer(execInfo));
    }

    #endregion スキル演出　ショベルハンマー

    #endregion

    #region Hot rock gyro
    /// <summary>
    /// Drops both meteorites straight down from y 440 to y 85 (plus their left/right offsets), both
    /// shifted by (100, 80). For example, the arm starts at (100, 520) + left offset and ends at
    /// (100, 165) + left offset. One shake of the attacker is triggered near the end of the fall.
    /// </summary>
    IEnumerator _HotRockGyro_FallMeteo(HotRockGyroInfo execInfo)
    {
        execInfo.BottomMeteoriteArm.script.gameObject.SetActive(true);
        execInfo.BottomMeteoriteLeg.script.gameObject.SetActive(true);
        execInfo.BottomMeteoriteArm.localPosition = new Vector3(0f, 440f, 0f) + HotRockGyroInfo.OFF_SET_POS_METEO_LEFT;
        execInfo.BottomMeteoriteLeg.localPosition = new Vector3(0f, 440f, 0f) + HotRockGyroInfo.OFF_SET_POS_METEO_RIGHT;

        var movePosStart = new Vector3(100f, 80f, 0f);
        var posStartFallArm = execInfo.BottomMeteoriteArm.localPosition + movePosStart;
        var posStartFallLeg = execInfo.BottomMeteoriteLeg.localPosition + movePosStart;
        var posEndFallArm = new Vector3(0f, 85f, 0f) + HotRockGyroInfo.OFF_SET_POS_METEO_LEFT + movePosStart;
        var posEndFallLeg = new Vector3(0f, 85f, 0f) + HotRockGyroInfo.OFF_SET_POS_METEO_RIGHT + movePosStart;

        var flagVibe = true;
        // The fade is started without yield so the movement runs on its own; the while loop below
        // is what makes this coroutine wait for it.
        StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            var posArm = NikuEase.Lerp(posStartFallArm, posEndFallArm, _t, NikuEase.EASING.ExpoOut);
            var posLeg = NikuEase.Lerp(posStartFallLeg, posEndFallLeg, _t, NikuEase.EASING.ExpoOut);
            execInfo.BottomMeteoriteArm.localPosition = posArm;
            execInfo.BottomMeteoriteLeg.localPosition = posLeg;

            // flagVibe makes the shake fire only on the first frame past 90% of the fall, not on
            // every later frame.
            if (flagVibe && _t > 0.9f)
            {
                flagVibe = false;
                var vibePower = 1.7f;
                execInfo.atkBall.SetCharaVibe(vibePower);
            }
        }
                                               , 1f, false));

        // The loop waits on the same flag the fade clears, so this coroutine resumes only after
        // the shake has started.
        while (flagVibe)
        {
            yield return null;
        }
        // Gives the shake 0.15 s before clearing it.
        yield return new WaitForSeconds(0.15f);
        execInfo.atkBall.ClrCharaVibe();
    }
    #endregion

    #region Hell swamp
    public void HellSwampStartSkillArrow(bool _firstFlag)
    {
        // The scaled radius and SD_ROT_RETURNJUMP are passed on, and _firstFlag is forwarded
        // unchanged.
        var radiusFallPhantom = HellSwampInfo.hitAreaRadius / PHANTOM_FALL_SCALE; //今見えている敵キャラクターの中心を目指しているので、縮小
        _InputAreaRadius(_firstFlag, SD_ROT_RETURNJUMP, radiusFallPhantom);
    }

    void _PhaseSPHellSwampStart()
    {
        // Only the use ID is passed here. Targets come from the area instead of a single hit ID.
        var execInfo = new HellSwampInfo();
        execInfo.Initialize(G_SklUseID);
        // Phase becomes SKLEXECWAIT before the coroutine starts, and the coroutine sets TURNEND at
        // its very end. The phase therefore stays in the waiting state for the whole sequence.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);

        // Idle is switched off so the attacker's idle motion does not fight the skill poses. The
        // coroutine switches it back on after the effect is destroyed.
        execInfo.atkBall.ChgChrIdleOFF();

        StartCoroutine(_PhaseSPHellSwamp(execInfo));
    }
    IEnumerator _PhaseSPHellSwamp(HellSwampInfo execInfo)
    {
        // Waits one physics step before spawning anything.
        yield return new WaitForFixedUpdate();

        // The effect is created on the attacker's object and stored in execInfo so the show stage
        // can reach it.
        var hellSwampEffect = new SpSkillEffect<HellSwampEffect>(execInfo.atkBall.gameObject
                                                                 , SpSkillEffectPrefabType.Main);
        execInfo.hellSwampEffect = hellSwampEffect;


        // ポジション設定 中央に呼ぶ

        CommonDropToFilterBackOutsideOfCircle(execInfo, HellSwampInfo.hitAreaRadius);


        //攻撃者の設定
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        // Clears any leftover rotation before the swamp appears.
        execInfo.atkBall.SetOffsetRotZ(0f);


        // Stages run strictly in order: swamp appears, cut-in plays, then characters sink.
        yield return StartCoroutine(HellSwampShowSwampMotion(execInfo));


        yield return StartCoroutine(StartToEndCutinCo());


        //　沈んで、
        yield return StartCoroutine(spHellSwamp(execInfo));
        // 演出待ち
        yield return this.WaitForFixedSeconds(0.5f);

        // Destroyed only after the sink stage and a 0.5 s pause, so the effect stays visible for
        // the whole sinking.
        hellSwampEffect.Destroy();

        // プレイヤーモーション戻し
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        // Restores the idle motion turned off in the starter and resets rotation and camera.
        execInfo.atkBall.ChgChrIdleON();
        execInfo.atkBall.SetOffsetRotZ(0f);
        RingCamera.ZoomOUT(0.25f);

        // execInfo.totalDamage is the sum HellSwampPopAndDamageMotion adds to. The phase moves to
        // TURNEND only after this final step returns.
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
        SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Zooms on the attacker, then waits for the swamp's Show coroutine to finish before hiding
    /// back fire and the life gauge, then pauses 0.5 s.
    /// </summary>
    IEnumerator HellSwampShowSwampMotion(HellSwampInfo _execInfo)
    {
        RingCamera.ZoomInFree(_execInfo.atkStatus.nowpos.x, _execInfo.atkStatus.nowpos.y, 0.25f);

        SoundManagerUI.Instance.PlaySE(SeId.SE_124, 1f);
        // Init runs before activation so Show starts from a reset state.
        _execInfo.hellSwampEffect.script.Init();
        _execInfo.hellSwampEffect.SetActive(true);
        yield return StartCoroutine(_execInfo.hellSwampEffect.script.Show());

        _execInfo.atkBall.BackFireOFF();
        _execInfo.atkBall._BossBackFireOff();

        _execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();

        yield return this.WaitForFixedSeconds(0.5f);

    }

    /// <summary>
    /// Works in three passes over hitChrList. The first launches every jump, the second waits for
    /// all of them, and the third restores displays. Damage is applied last, after everyone has
    /// landed. With an empty list nothing yields and totalDamage stays unchanged.
    /// </summary>
    IEnumerator HellSwampPopAndDamageMotion(HellSwampInfo _execInfo)
    {
        foreach (var aChrStatus in _execInfo.hitChrList)
        {
            // 座標設定
            aChrStatus.chrBall.SetOffsetSurfaceMoveHellSwamp();

            // Display, shadow and weak flags are turned on before the jump so the character is
            // visible as it pops out.
            aChrStatus.chrBall.SetCharaDispON();
            aChrStatus.chrBall.SetShadowON();
            aChrStatus.chrBall.SetWeakON();

            // The end angle is randomly 90 or KMO_TURN_ROT, and the loop count is randomly 3 or
            // -3, so characters spin different ways.
            var endAndle = NikuMath.GetRandBoolLogic() ? 90f : KMO_TURN_ROT;
            var loopCount = NikuMath.GetRandBoolLogic() ? 3 : -3;
            // Each chrid must have an entry in initialPosDict; the jump returns the character to
            // that recorded position.
            var targetPosVectors = (Vector2)_execInfo.initialPosDict[aChrStatus.chrid];

            aChrStatus.chrBall.SetCommonJumpTurnTo(targetPosVectors, 180f, 2.5f, endAndle, loopCount);

        }

        // All jumps were started in the first pass, so waiting one by one here ends when the
        // slowest character is ready.
        foreach (var aChrStatus in _execInfo.hitChrList)
        {
            yield return StartCoroutine(aChrStatus.chrBall.WaitForConfReady());
        }

        foreach (var aChrStatus in _execInfo.hitChrList)
        {
            aChrStatus.chrBall.ChgChrIdleOFF();
            _DispSpChrEffectJump(true, aChrStatus.chrid);
            aChrStatus.ShowLifeGaugeIfMyClientEnemy();
        }

        _execInfo.hitChrList.ForEach(aChrStatus =>
        {
            // The base skill damage goes through the add-status update using hit type LAST and -1
            // as the hit index. The result is shown as a popup and summed into totalDamage.
            var skillDmg = (int)GetSkillDmage(aChrStatus.chrid);
            var dmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(aChrStatus.chrid, _execInfo.atkId, skillDmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            aChrStatus.ShowLifeGaugeIfMyClientEnemy();
            SetHitDmagePos(aChrStatus.chrid, -1, dmg, false, false, true);
            _execInfo.totalDamage += dmg;

            // The power-down (args 3 and 0.5) applies only to survivors whose battle data category
            // is 1.
            if (aChrStatus.isEnemyAlive)
            {
                var category = stageDataManager.GetBattleCharacterData(aChrStatus.chrid).category;
                if (category == 1)
                {
                    Instance._SetPowerDownStatus(aChrStatus.chrid, 3, 0.5f);
                }
            }
        });
    }

    #endregion

    #region Shobel hammer

    /// <summary>
    /// Runs the hammer stages in a fixed order. Each stage depends on positions or objects left by
    /// the previous one, for example RevertBG restoring the positions saved in CanvasHead.
    /// </summary>
    IEnumerator _PhaseSP_ShobelHammer(ShobelHammerInfo execInfo)
    {
        // The weak-point result is computed once up front and reused for the damage value and both
        // hit effects.
        execInfo.isWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
        execInfo.skillDmg = GetSkillDamageWeakCheck(G_SklHitID, execInfo.isWeakPoint);
        // Waits one physics step before the stages start.
        yield return new WaitForFixedUpdate();

        _ShobelHammer_Preparation(execInfo);
        yield return StartCoroutine(_ShobelHammer_CanvasHead(execInfo));
        yield return StartCoroutine(_ShobelHammer_Jump(execInfo));
        yield return StartCoroutine(_ShobelHammer_ChangeBG(execInfo));
        yield return StartCoroutine(_ShobelHammer_JumpInBG(execInfo));

        // Both background animations start in parallel and are not awaited, so they play alongside
        // the head attack.
        StartCoroutine(execInfo.Background.script.PlayEnterAnimation(1.5f));
        StartCoroutine(execInfo.Background.script.PlayExitAnimation(1.5f));

        yield return StartCoroutine(_ShobelHammerHeadAttack(execInfo));
        yield return StartCoroutine(_ShobelHammer_FallOutBG(execInfo));
        yield return StartCoroutine(_ShobelHammer_RevertBG(execInfo));
        yield return StartCoroutine(_ShobelHammer_Fall(execInfo));

        // Called with 0 skill damage, and the popup below shows 0. The actual hit damage was
        // already applied in _ShobelHammer_Fall from execInfo.skillDmg.
        var totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, true);
        yield return StartCoroutine(spMobAnaStart(totalDamage));

        // Cleanup runs after the ending step, and the phase becomes TURNEND last.
        _ShobelHammer_Cleanup(execInfo);
        SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
    }

    void _ShobelHammer_Preparation(ShobelHammerInfo execInfo)
    {

        // Hides back fire, idle motion and both life gauges so they do not show during the
        // sequence.
        execInfo.atkBall.BackFireOFF();
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkLife.SetGuageDispOFF();
        execInfo.rcvLife.SetGuageDispOFF();
        execInfo.rcvLife.HideDamageAnime();

        // Stores the attacker's position before anything moves it.
        execInfo.posHitInitReturn = execInfo.atkStatus.nowpos;

        // Boss fire is turned off only for isLBoss receivers. Cleanup turns it back on if the
        // receiver survives.
        if (execInfo.rcvStatus.isLBoss) SetBossFireOFF(execInfo.rcvId);

        _DispSpChrEffectJump(false, execInfo.rcvId, execInfo.atkId);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
    }
    /// <summary>
    /// Turns off SortFlag, waits for the end of the frame, then gives the attacker depth 540 and
    /// the receiver 520 so the attacker draws above. Cleanup sets SortFlag back to true.
    /// </summary>
    IEnumerator _ShobelHammer_SetRenderQueue(ShobelHammerInfo execInfo)
    {
        SortFlag = false;
        yield return new WaitForEndOfFrame();
        var highPriorityDepth = 500;
        execInfo.atkBall.SetPriority(highPriorityDepth + 40);
        execInfo.rcvBall.SetPriority(highPriorityDepth + 20);
    }

    IEnumerator _ShobelHammer_CanvasHead(ShobelHammerInfo execInfo)
    {

        var atkBall = execInfo.atkBall;
        var atkStartPos = execInfo.atkStatus.nowpos;
        var atkSize = execInfo.atkStatus.sizeH;

        var rcvPos = execInfo.rcvStatus.nowpos;

        yield return this.WaitForFixedSeconds(0.3f);
        // Zooms on the receiver, turns idle off for both characters, and holds the receiver in the
        // damage pose.
        RingCamera.ZoomInFree(execInfo.rcvStatus.nowpos.x, execInfo.rcvStatus.nowpos.y, 0.25f);
        execInfo.rcvBall.ChgChrIdleOFF();
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        // Closes in on the receiver in 0.1 s. When the receiver is at x <= 0, only the attacker
        // moves, to a point two attacker half-widths to the receiver's right. Otherwise the
        // attacker moves onto the receiver's spot and the receiver is pushed left by the same
        // amount. For example, with sizeH 30 and the receiver at (100, 0), the attacker ends at
        // (100, 0) and the receiver at (40, 0).
        if (execInfo.rcvStatus.nowpos.x <= 0) //敵キャラクターが左にいるとき
        {
            var posMoveStart = execInfo.atkStatus.nowpos;
            var posMoveEnd = execInfo.rcvStatus.nowpos + new Vector3(execInfo.atkStatus.sizeH * 2, 0);

            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
            {
                // The damage pose is set every frame so nothing else can overwrite it while
                // moving.
                execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
                var _posT1 = NikuEase.Lerp(posMoveStart, posMoveEnd, _t, NikuEase.EASING.QuadOut);
                execInfo.atkStatus.nowpos = _posT1;
            }
                                                  , 0.1f, false)); //トントン拍子
        }
        else //敵キャラクターが右にいるとき
        {
            var posStartAtk = execInfo.atkStatus.nowpos;
            var posEndAtk = execInfo.rcvStatus.nowpos;
            var posStartRcv = execInfo.rcvStatus.nowpos;
            var posEndRcv = execInfo.rcvStatus.nowpos + new Vector3(execInfo.atkStatus.sizeH * -2, 0);
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
            {
                execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
                var _posT1 = NikuEase.Lerp(posStartAtk, posEndAtk, _t, NikuEase.EASING.QuadOut);
                execInfo.atkStatus.nowpos = _posT1;

                var _posT3 = NikuEase.Lerp(posStartRcv, posEndRcv, _t, NikuEase.EASING.QuadOut);
                execInfo.rcvStatus.nowpos = _posT3;
            }
                                                  , 0.1f, false)); //トントン拍子
        }


        yield return StartCoroutine(StartToEndCutinCo());


        // Wind-up: the canvas turns from -110 to 30 degrees, while its orbit angle around the
        // attacker goes from 70 to 210. The swing back runs the same ranges in reverse.
        var rotStartCanvasReady = -110f;
        var rotEndCanvasReady = 30f;

        var rotStartCanvasOffSetReady = 70f;
        var rotEndCanvasOffSetReady = rotStartCanvasOffSetReady + 140f;

        var hitLateHammer = 0.5f;
        var hitFlag = true;

        execInfo.CanvasObject.obj.SetActive(true);

        // The positions saved here are what _ShobelHammer_RevertBG restores after the background
        // sequence.
        execInfo.CanvasObject.localPosition = execInfo.atkStatus.nowpos;
        execInfo.posRetFallDownAtk = execInfo.atkStatus.nowpos;
        execInfo.posRetFallDownRcv = execInfo.rcvStatus.nowpos;



        // Kept so the attacker can be put back after the swing's dip.
        var curAtkPos = execInfo.atkStatus.nowpos;


        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {

            var diffRot = NikuEase.Lerp(rotStartCanvasReady, rotEndCanvasReady, _t, NikuEase.EASING.QuadOut);
            var diffRotOffSet = NikuEase.Lerp(rotStartCanvasOffSetReady, rotEndCanvasOffSetReady, _t, NikuEase.EASING.QuadOut);

            execInfo.CanvasObject.localRotation = Quaternion.Euler(0, 0, diffRot);


            // The canvas sits distanceCanvas away from the attacker at the orbit angle, so it
            // circles as the angle changes.
            var tmpV2 = NikuMath.GetAng2Vect(execInfo.distanceCanvas, diffRotOffSet);
            execInfo.CanvasObject.localPosition = execInfo.atkStatus.nowpos + new Vector3(tmpV2.x, tmpV2.y);

        }
                                              , 0.12f, false));

        // Holds the raised pose 0.2 s before swinging down.
        yield return new WaitForSeconds(0.2f);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {

            var diffRot = NikuEase.Lerp(rotEndCanvasReady, rotStartCanvasReady, _t, NikuEase.EASING.QuadOut);
            var diffRotOffSet = NikuEase.Lerp(rotEndCanvasOffSetReady, rotStartCanvasOffSetReady, _t, NikuEase.EASING.QuadOut);

            // t_dowm comes from LerpWave over _t and scales a 0–17 downward offset of the attacker
            // during the swing.
            var t_dowm = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
            var t3y = NORVIRIX.Fade.Lerp(0f, 17f, t_dowm, NORVIRIX.Easing.QuadOut);
            execInfo.atkStatus.nowpos = curAtkPos - Vector3.up * t3y;

            execInfo.CanvasObject.localRotation = Quaternion.Euler(0, 0, diffRot);


            var tmpV2 = NikuMath.GetAng2Vect(execInfo.distanceCanvas, diffRotOffSet);
            execInfo.CanvasObject.localPosition = execInfo.atkStatus.nowpos + new Vector3(tmpV2.x, tmpV2.y);

            // hitFlag makes the hit fire once, on the first frame past halfway (hitLateHammer 0.5)
            // of the 0.2 s swing.
            if (hitFlag)
                if (_t > hitLateHammer)
                {
                    SoundManagerUI.Instance.PlaySE(SeId.SE_25, 1f);

                    _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2
                                       , 0.5f, false, execInfo.isWeakPoint, G_Ring.ChrList[execInfo.atkId]);
                    hitFlag = false;

                    //演出

                    StartCoroutine(execInfo.rcvBall.ShadowScaleOut(KUMO_SPD_WAIT));
                    // The receiver is flipped upside down and launched upward by 0 to 1000 units
                    // over KUMO_SPD_WAIT. This launch is not awaited, so it overlaps the rest of
                    // the swing.
                    execInfo.rcvBall.SetOffsetRotZ(180f);
                    StartCoroutine(NORVIRIX.Fade.FloatFade(_tt =>
                    {
                        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
                        var t3x5 = NikuEase.Lerp(0f, 1000f, _tt, NikuEase.EASING.QuadOut);

                        var tmpV4Kumo = Vector3.up * t3x5;

                        execInfo.rcvBall.SetOffsetPos(tmpV4Kumo);
                    }
                                                          , KUMO_SPD_WAIT, false));
                }
        }
                                              , 0.2f, false));

        // Removes whatever dip offset the last frame left on the attacker.
        execInfo.atkStatus.nowpos = curAtkPos;
    }

    IEnumerator _ShobelHammer_Jump(ShobelHammerInfo execInfo)
    {
        var atkBall = execInfo.atkBall;
        var atkStartPos = execInfo.atkStatus.nowpos;
        var atkSize = execInfo.atkStatus.sizeH;

        var rcvToBunPos = Vector3.up * execInfo.rcvStatus.sizeH;
        var rcvPos = execInfo.rcvStatus.nowpos;

        execInfo.atkBall.SetHeadOnlyAngle(0f);
        // After a 0.3 s pause and the shared preliminary move, the attacker jumps 1000 units up
        // while spinning twice.
        yield return this.WaitForFixedSeconds(0.3f);
        // atk
        yield return StartCoroutine(CommonOffsetJumpPreliminaryMove(execInfo.atkStatus));

        StartCoroutine(execInfo.atkBall.ShadowScaleOut(KUMO_SPD_WAIT));
        SoundManagerUI.Instance.PlaySE(SeId.SE_58, 1f);


        var rotStartCanvas = KMO_TURN_ROT;
        var rotEndCanvas = rotStartCanvas + 720f;

        var rotStartCanvasOffSet = 90f;
        var rotEndCanvasOffSet = rotStartCanvasOffSet + 720f;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            // Body height scales from 0.75 to 1 using _t times PB_1ST_JUMP_HEIGHT. The lost
            // height, (1 - scale) * atkSize, is taken off the upward offset to match the squash.
            var tmptT2Atk1 = NikuEase.Lerp(0.75f, 1f, _t * PB_1ST_JUMP_HEIGHT, NikuEase.EASING.QuadIn);

            var _diffSizeAtk1 = (1f - tmptT2Atk1) * atkSize;
            atkBall.SetBodyScale(new Vector2(1f, tmptT2Atk1));

            var t3x = NikuEase.Lerp(0f, 1000f, _t, NikuEase.EASING.QuadOut);
            var tmpV4Atk1 = Vector3.up * (t3x - _diffSizeAtk1);

            execInfo.atkBall.SetOffsetPos(tmpV4Atk1);

            // Spins two full turns, 0 to 720 degrees, linearly over the jump.
            var t2ROtZAtk1 = NikuEase.Lerp(0f, 720f, _t, NikuEase.EASING.Linear);
            execInfo.atkBall.SetOffsetRotZ(t2ROtZAtk1);


            // The canvas turns 720 degrees and its orbit angle runs from 90 to 810 degrees. Its
            // position adds the jump height t3x so it travels with the attacker.
            var diffRotCh = NikuEase.Lerp(rotStartCanvas, rotEndCanvas, _t, NikuEase.EASING.QuadOut);
            var diffRotCHOffSet = NikuEase.Lerp(rotStartCanvasOffSet, rotEndCanvasOffSet, _t, NikuEase.EASING.QuadOut);
            execInfo.CanvasObject.localRotation = Quaternion.Euler(0, 0, diffRotCh);


            var tmpVCv4 = NikuMath.GetAng2Vect(execInfo.distanceCanvas, diffRotCHOffSet);
            execInfo.CanvasObject.localPosition = execInfo.atkStatus.nowpos + new Vector3(0, t3x, 0) + new Vector3(tmpVCv4.x, tmpVCv4.y);

        }
                                              , KUMO_SPD_WAIT, false));

    }

    IEnumerator _ShobelHammer_ChangeBG(ShobelHammerInfo execInfo)
    {
        //カメラの動きを（ズームを）
        RingCamera.ZoomOUT(0.01f);
        // The background is reset before it is shown. Yielding the IEnumerator directly makes this
        // coroutine wait for ChangeBG to finish.
        execInfo.Background.script.Reset();
        execInfo.Background.obj.SetActive(true);
        yield return execInfo.Background.script.ChangeBG();
    }
    IEnumerator _ShobelHammer_JumpInBG(ShobelHammerInfo execInfo)
    {


        yield return new WaitForEndOfFrame();
        var rotStartCanvas = KMO_TURN_ROT;
        var rotEndCanvas = rotStartCanvas + 720f;

        var rotStartCanvasOffSet = 90f;
        var rotEndCanvasOffSet = rotStartCanvasOffSet + 720f;



        // Saves the receiver's position before it is moved to the scene's fixed spot.
        execInfo.rcvSavePos = execInfo.rcvStatus.nowpos;


        //飛んでいく位置
        var atkStartPosAtk = new Vector3(0, 85f) + new Vector3(execInfo.atkStatus.sizeH * 2, 0);
        // In the switched background, the receiver is placed at (0, 85) and the attacker two
        // half-widths to its right.
        var atkStartPos = new Vector3(0, 85f);

        execInfo.atkStatus.setNowPos(atkStartPosAtk, true);
        execInfo.rcvStatus.setNowPos(atkStartPos, true);


        execInfo.CanvasObject.localPosition = execInfo.atkStatus.nowpos;
        // The receiver stays upside down and rises from -920 to 100 over 1 s. This is not awaited,
        // so it runs under the attacker's jump.
        execInfo.rcvBall.SetOffsetRotZ(180f);
        //演出
        StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            //ボス
            var t3x = NikuEase.Lerp(-920f, 100f, _t, NikuEase.EASING.QuadOut);

            var tmpV4 = new Vector3(0, t3x);
            execInfo.rcvBall.SetOffsetPos(tmpV4);

        }
                                               , 1f, false));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            // The progress is scaled by 0.5 * (1 + sqrt(0.2)), about 0.7236, so at _t = 1 the wave
            // input only reaches about 0.72.
            var t_wave = NikuMath.LerpWave(0f, 1f, _t * (0.5f * (1f + Mathf.Pow(0.2f, 0.5f))) //調整してある
                                           , NikuMath.EASINGWAVE.LinearWave);
            //プレイヤー
            var t3y2 = NikuEase.Lerp(-920f, SD_OFS_JUMPHEIGHT, t_wave, NikuEase.EASING.QuadOut);
            var tmpV4y = new Vector3(0, t3y2);

            execInfo.atkBall.SetOffsetPos(tmpV4y);

            // Spins two turns again. The canvas here follows linear easing instead of QuadOut, and
            // its position adds the attacker's height t3y2.
            var t3ROtZ = NikuEase.Lerp(0f, 720f, _t, NikuEase.EASING.Linear);
            execInfo.atkBall.SetOffsetRotZ(t3ROtZ);


            var diffRot = NikuEase.Lerp(rotStartCanvas, rotEndCanvas, _t, NikuEase.EASING.Linear);
            var diffRotOffSet = NikuEase.Lerp(rotStartCanvasOffSet, rotEndCanvasOffSet, _t, NikuEase.EASING.Linear);
            execInfo.CanvasObject.localRotation = Quaternion.Euler(0, 0, diffRot);


            var tmpV2 = NikuMath.GetAng2Vect(execInfo.distanceCanvas, diffRotOffSet);
            execInfo.CanvasObject.localPosition = execInfo.atkStatus.nowpos + new Vector3(0, t3y2) + new Vector3(tmpV2.x, tmpV2.y);

        }
                                              , KUMO_SPD_WAIT, false));

        // Holds the top of the jump 0.12 s before the head attack.
        yield return new WaitForSeconds(0.12f);


    }

    IEnumerator _ShobelHammer_FallOutBG(ShobelHammerInfo execInfo)
    {
        #region movingBG


        var movePosStart = new Vector3(0, 80f, 0);
        var movePosEnd = new Vector3(0, -920f, 0);
        // Only the y of the receiver's current offset is used. The drop below rebuilds the offset
        // with x = 0.
        var offsetPosStart = execInfo.rcvBall.GetOffsetPos();

        var offsetPosStartRcv = offsetPosStart;
        var offsetPosEndRcv = offsetPosStart;
        offsetPosEndRcv.y -= 1000f;
        // The receiver sinks 1000 units below its offset in 0.15 s. This is not awaited, and the
        // attacker starts falling 0.06 s later.
        StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            var t3y = NikuEase.Lerp(offsetPosStartRcv.y, offsetPosEndRcv.y, _t, NikuEase.EASING.SinIn);
            var tmpV4 = new Vector3(0, t3y);
            execInfo.rcvBall.SetOffsetPos(tmpV4);
        }
                                               , 0.15f, false));
        var tmpWaitTime = 0.06f;
        yield return new WaitForSeconds(tmpWaitTime);
        // The canvas rotation is fixed at KMO_TURN_ROT and its orbit angle is held at 90 for the
        // whole fall.
        execInfo.CanvasObject.localRotation = Quaternion.Euler(0, 0, KMO_TURN_ROT);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            // The attacker's offset falls from 80 to -920 over 0.5 s, speeding up (QuadIn), and
            // the canvas moves with it.
            var t3y = NikuEase.Lerp(movePosStart.y, movePosEnd.y, _t, NikuEase.EASING.QuadIn);
            var tmpV4 = new Vector3(0, t3y);

            execInfo.atkBall.SetOffsetPos(tmpV4);

            var tmpV2 = NikuMath.GetAng2Vect(execInfo.distanceCanvas, 90f);
            execInfo.CanvasObject.localPosition = execInfo.atkStatus.nowpos + new Vector3(0f, t3y, 0f) + new Vector3(tmpV2.x, tmpV2.y);

        }
                                              , 0.5f, false));
        #endregion movingBG        
    }

    IEnumerator _ShobelHammer_RevertBG(ShobelHammerInfo execInfo)
    {
        // Restores the positions saved in _ShobelHammer_CanvasHead, before the background was
        // changed.
        execInfo.atkStatus.setNowPos(execInfo.posRetFallDownAtk, false);
        execInfo.rcvStatus.setNowPos(execInfo.posRetFallDownRcv, false);
        // Waits for RevertBG to finish before hiding the background.
        yield return execInfo.Background.script.RevertBG();
        execInfo.Background.obj.SetActive(false);
    }
    IEnumerator _ShobelHammer_Fall(ShobelHammerInfo execInfo)
    {
        yield return new WaitForFixedUpdate();

        // Zooms on the receiver at its restored position and shows it upside down for the final
        // drop.
        RingCamera.ZoomInFree(execInfo.rcvStatus.nowpos.x, execInfo.rcvStatus.nowpos.y, 0.25f);
        execInfo.rcvBall.SetCharaDispON();

        execInfo.rcvBall.SetOffsetRotZ(180);

        StartCoroutine(execInfo.atkBall.ShadowScaleIn(KUMO_SPD_WAIT));
        var isFallAtk = true;
        var TimeLateFallAtk = INFPOW_TIM_SLIDEIN;
        // The receiver falls from 1000 to 0 in 0.2 s. Once _t passes INFPOW_TIM_SLIDEIN, the
        // attacker's own 0.5 s fall starts once (guarded by isFallAtk). That fall is not awaited,
        // and the 0.9 s wait at the end covers it.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            var t3y3x = NikuEase.Lerp(1000f, 0f, _t, NikuEase.EASING.Linear);
            var tmpV4Rcv = new Vector3(0, t3y3x);

            execInfo.rcvBall.SetOffsetPos(tmpV4Rcv);

            if (isFallAtk)
                if (_t > TimeLateFallAtk)
                {
                    isFallAtk = false;
                    StartCoroutine(NORVIRIX.Fade.FloatFade(_tt =>
                    {
                        var t3y3x2 = NikuEase.Lerp(1000f, 0f, _tt, NikuEase.EASING.CubicIn);
                        var tmpV4Atk = new Vector3(0, t3y3x2);

                        execInfo.atkBall.SetOffsetPos(tmpV4Atk);
                    }
                                                          , 0.5f, false));
                }
        }
                                              , 0.2f, false));


        // The onomatopoeia, hit effect, sound and damage all happen after the receiver's fall has
        // finished.
        _StartSkillOnomatopoeia(execInfo.atkId, 30f, 50f, false, 1f, 1f);


        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.5f
                           , false, execInfo.isWeakPoint, G_Ring.ChrList[execInfo.atkId]);
        SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1f);
        // The actual damage of the skill: it uses the skillDmg and weak-point result from the
        // start, with the hit count from _GetSkillHitNum.
        var dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg);
        G_BoundEffect.SetBoundEx(100f, 0.5f);
        yield return new WaitForSeconds(0.9f); //演出を見て
    }

    void _ShobelHammer_Cleanup(ShobelHammerInfo execInfo)
    {
        // Undoes the preparation: camera zoom-out, attacker gauge and effects.
        RingCamera.ZoomOUT(0.25f);

        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

        _DispSpChrEffectJump(true, execInfo.atkId);

        // The receiver's shadow, rotation, gauge, effects and boss fire are restored only if it
        // survived. A defeated receiver keeps the 180-degree flip.
        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
            _DispSpChrEffectJump(true, execInfo.rcvId);

            execInfo.rcvBall.SetShadowON();
            execInfo.rcvBall.SetOffsetRotZ(0);
            if (execInfo.rcvStatus.isLBoss) SetBossFireON(execInfo.rcvId);
        }
        execInfo.atkBall.SetOffsetRotZ(0);

        // Both spawned objects are destroyed here, and SortFlag is set back to true as the last
        // step.
        execInfo.Background.Destroy();
        execInfo.CanvasObject.Destroy();
        SortFlag = true;
    }
    #endregion

}
