/*
 * Runs several special-skill sequences as coroutines on this partial battle class. The sequences
 * are a shared return motion and cleanup for the ChoujinBall skill, a sand pit that pulls every
 * enemy in its radius into the attacker, a self-damaging charge whose damage multiplier grows with
 * the HP spent, and a jump attack with two dropping sabers. Each public Start method builds a
 * per-use info object from G_SklUseID (the saber also uses G_SklHitID) and sets the phase to
 * SKLEXECWAIT. The main coroutine it starts runs setup, the shared cut-in StartToEndCutinCo, the
 * motion and damage steps in strict order, then the mob reaction, and finally sets TURNEND. The
 * info object carries attacker and receiver state, spawned effects and running damage totals from
 * one step to the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    #region 超人ボール
    /// <summary>
    /// 超人ボール用：大地ボールが戻ってくる時の共通モーション
    /// </summary>
    private IEnumerator _ChoujinBall_EarthBallRunFinish(ChoujinBallInfo execInfo)
    {
        // The receiver's last move direction, cast to float, rotates Vector3.right around Z to
        // give the direction the receiver is thrown along.
        var finalMoveDir = execInfo.rcvStatus.getMoveDir();
        var fallDir = Vector3.right.GetZRotated((float)finalMoveDir);


        // The skill effect is switched off before the receiver's damage pose, its body and its
        // life gauge are shown again.
        execInfo.skillEfc.SetActive(false);
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.rcvBall.SetCharaDispON();
        execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

        // Damage is applied here as the LAST hit, before the alive check below, so a receiver this
        // hit knocks out skips the jump entirely.
        var dispDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, true, false, true);

        if (execInfo.rcvStatus.isEnemyAlive)
        {
            // The landing point is 100 units along fallDir, clamped inside x -300..300 and y
            // -260..440 shrunk by sizeH. For example, with RcvPos (280,0), fallDir right and sizeH
            // 40, the point is (380,0) and x clamps to 260.
            Vector3 jumpTarget = execInfo.RcvPos + fallDir * 100.0f;
            jumpTarget.x = Mathf.Clamp(jumpTarget.x, -300.0f + execInfo.rcvStatus.sizeH, 300.0f - execInfo.rcvStatus.sizeH);
            jumpTarget.y = Mathf.Clamp(jumpTarget.y, -260.0f + execInfo.rcvStatus.sizeH, 440.0f - execInfo.rcvStatus.sizeH);
            // The turn direction follows the horizontal sign of fallDir; Mathf.Sign returns 1 for
            // 0, so a straight vertical fall turns positive.
            var rotZ = Mathf.Sign(fallDir.x) > 0.0f ? KMO_TURN_ROT : -KMO_TURN_ROT;

            //大地ボールの落下位置へ近づき、ダメージエフェクトを出す
            execInfo.rcvBall.SetCommonJumpTurnTo(jumpTarget, 200.0f, 4.0f, rotZ, 2);

            // Waits for the receiver ball to report ready, so the caller can run
            // _ChoujinBall_CleanUp only after the jump has settled.
            yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());
        }
    }

    /// <summary>
    /// 超人ボール用：大地ボールが戻ってくる時の共通モーションで使った項目を後片付け
    /// </summary>
    private void _ChoujinBall_CleanUp(ChoujinBallInfo execInfo)
    {
        // The execution info is cleared first. Receiver rotation, pose, idle, back fire, boss fire
        // and life gauge are restored only while it is alive, while the attacker is reset in every
        // case.
        execInfo.CleanExecutionInfo();

        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvBall.SetOffsetRotZ(0.0f, false);
            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            execInfo.rcvBall.ChgChrIdleON();
            execInfo.rcvBall.BackFireReStart();
            execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
            execInfo.rcvBall.BackFireReStart();
            execInfo.rcvBall._DispBossFire(true);
        }
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0.0f, false);

        // Special character effects are switched back on for the receiver with the jump variant
        // and for the attacker with the default variant, each given as a one-element id array.
        _DispSpChrEffectJump(true, new int[] { execInfo.rcvId });
        _DispSpChrEffectDefaultChrId(true, new int[] { execInfo.atkId });
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        execInfo.atkBall.ChgChrIdleON();
    }

    #endregion

    #region オークル砂地獄
    /// <summary>
    /// Public entry for the sand pit skill; it only forwards to the private starter.
    /// </summary>
    public void PhaseSPSandHellStart()
    {
        _PhaseSPSandHellStart();
    }

    public void SandHellStartSkillArrow(bool _firstFlag)
    {
        // The aiming circle radius is hitAreaRadius divided by PHANTOM_FALL_SCALE, so a radius of
        // 200 with a scale of 2 would draw a circle of 100.
        float areaSize = SandHellInfo.hitAreaRadius / PHANTOM_FALL_SCALE;

        _InputAreaRadius(_firstFlag, SD_ROT_RETURNJUMP, areaSize);
    }

    private void _PhaseSPSandHellStart()
    {
        // Info is built for the current skill user G_SklUseID; it holds the attacker, the hit
        // list, start positions and totalDamage for the whole sequence.
        SandHellInfo execInfo = new SandHellInfo();
        execInfo.Initialize(G_SklUseID);

        // The phase is set to SKLEXECWAIT before the coroutine starts, so the battle waits until
        // _PhaseSPSandHell sets TURNEND at its end.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        execInfo.atkBall.ChgChrIdleOFF();

        StartCoroutine(_PhaseSPSandHell(execInfo));
    }

    private IEnumerator _PhaseSPSandHell(SandHellInfo execInfo)
    {
        // One fixed update passes before the effect is created and the rest of the sequence
        // begins.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The pit effect is created as a child of the attacker ball's gameObject and is destroyed
        // once the motion ends.
        execInfo.sandHellEffect = new SpSkillEffect<SandHellEffect>(execInfo.atkBall.gameObject, SpSkillEffectPrefabType.Main);

        // Called with the same hitAreaRadius that FindAllSandHellTargetId later uses for the hit
        // check.
        CommonDropToFilterBackOutsideOfCircle(execInfo, SandHellInfo.hitAreaRadius);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0.0f, false);

        // Damage is dealt only in the fall step, after the sink, the cut-in and the vacuum.
        // totalDamage is therefore unset until SandHellFallMotion runs.
        yield return StartCoroutine(SandHellSinkMotion(execInfo));
        yield return StartCoroutine(StartToEndCutinCo());
        yield return StartCoroutine(SandHellVacumeMotion(execInfo));
        yield return StartCoroutine(SandHellFallMotion(execInfo));

        yield return this.WaitForFixedSeconds(0.5f);

        // モーション終了
        execInfo.sandHellEffect.Destroy();

        // The attacker's pose, idle animation and rotation are restored and the camera zoomed out
        // before the mob reaction plays.
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.ChgChrIdleON();
        execInfo.atkBall.SetOffsetRotZ(0.0f, false);
        RingCamera.ZoomOUT();

        // totalDamage here is the sum stored by SandHellFallMotion.
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private IEnumerator SandHellSinkMotion(SandHellInfo _execInfo)
    {
        // The camera zooms in on the attacker's current x,y over 0.25 seconds, and the sink starts
        // half a second later.
        RingCamera.ZoomInFree(_execInfo.atkStatus.nowpos.x, _execInfo.atkStatus.nowpos.y, 0.25f);
        yield return this.WaitForFixedSeconds(0.5f);

        SoundManagerUI.Instance.PlaySE(SeId.SE_126);
        _StartSkillOnomatopoeia(_execInfo.atkId, 130.0f, 150.0f, false, 1.0f, 1.0f);

        _execInfo.sandHellEffect.script.Init();
        // The effect is reset with Init and placed sizeH below the attacker's center in local
        // space before it is shown.
        _execInfo.sandHellEffect.localPosition = Vector3.down * _execInfo.atkStatus.sizeH;
        _execInfo.sandHellEffect.SetActive(true);
        // The Show coroutine is started but awaited only after the sink movement, so the two play
        // at the same time.
        Coroutine co = StartCoroutine(_execInfo.sandHellEffect.script.Show());

        // An endless bound effect covers the sink and is finished only after the sink, the show
        // and a further half second have completed.
        G_BoundEffect.SetBoundEndless(1.0d);

        // Back fire, boss back fire, the attacker's special effect and its life gauge are hidden
        // while it sinks.
        _execInfo.atkBall.BackFireOFF();
        _execInfo.atkBall._BossBackFireOff();
        _DispSpChrEffectDefaultChrId(false, _execInfo.atkId);

        _execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();

        yield return StartCoroutine(_execInfo.atkBall.SetOffsetSinkMoveSandHell());
        yield return co;
        yield return this.WaitForFixedSeconds(0.5f);

        G_BoundEffect.SetBoundFinish();
    }

    private IEnumerator SandHellVacumeMotion(SandHellInfo _execInfo)
    {
        // The attacker's x and y map onto the effect's x and z, with y set to 0, for the vacuum
        // stage.
        _execInfo.sandHellEffect.localPosition = new Vector3(_execInfo.atkStatus.nowpos.x, 0.0f, _execInfo.atkStatus.nowpos.y);
        _execInfo.sandHellEffect.SetActive(true);
        // Vacuum runs alongside a 0.66 second shake of the character base transform; the burst
        // particle and sound come after the shake, then the code waits for Vacuum to finish.
        Coroutine co = StartCoroutine(_execInfo.sandHellEffect.script.Vacuum());

        yield return StartCoroutine(CommonVibrationTransform(10, 7.0f, 0.05f, 0.66f, ((Component)_execInfo.atkBall.G_TransChrBase).gameObject.transform));
        ParticleEffect.Instance.EffectBurstCreate(_execInfo.atkStatus);
        SoundManagerUI.Instance.PlaySE(SeId.SE_123);
        yield return co;
    }

    private IEnumerator SandHellFallMotion(SandHellInfo _execInfo)
    {
        // Targets are found and damaged before any pull animation, and the summed damage is stored
        // on the info for the mob reaction.
        int[] damageTargetIds = FindAllSandHellTargetId(_execInfo);
        _execInfo.totalDamage = GetSandHellTotalDamage(damageTargetIds);
        List<Coroutine> coroutine = new List<Coroutine>();

        // Every pull coroutine starts in the same frame, so all targets move together. The
        // following loop waits on each in turn and ends when the slowest one finishes.
        foreach (var damageTargetId in damageTargetIds)
        {
            coroutine.Add(StartCoroutine(SandHellAbsorbMove(_execInfo, damageTargetId)));
        }

        foreach (var co in coroutine)
        {
            yield return co;
        }
    }

    private IEnumerator SandHellAbsorbMove(SandHellInfo execInfo, int targetId)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Start position and body scale are captured first so they can be restored once the target
        // has been swallowed.
        ChrStatus targetStatus = G_Ring.ChrList[targetId];
        Vector3 targetPos = targetStatus.nowpos;
        Vector2 targetScale = targetStatus.chrBall.GetBodyScale();
        // The midpoint between attacker and target keeps the attacker's z. For example, attacker
        // (0,0) and target (100,40) give a center of (50,20).
        Vector3 centerPos = (execInfo.atkStatus.nowpos + targetPos) / 2.0f;
        centerPos.z = execInfo.atkStatus.nowpos.z;

        // Sets the NOT_LOCK status flag on the target before it is moved.
        SetCharaStatus(targetId, (ulong)(NIKU_ENUMS.ST_FLAG.NOT_LOCK));

        // アブソーブに巻き込まれる
        SoundManagerUI.Instance.PlaySE(SeId.SE_126);

        // For one second the target eases with QuadIn from its start position to the midpoint.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(value =>
        {
            Vector3 pos = NORVIRIX.Fade.Lerp(targetPos, centerPos, value, NORVIRIX.Easing.QuadIn);
            targetStatus.setNowPos(pos, false);
        }, 1.0f));

        Vector3 nowPos = targetStatus.nowpos;
        // Over 0.2 seconds the body shrinks from its saved scale to zero while moving from where
        // it now is into the attacker, both with SinIn easing.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(value =>
        {
            Vector2 setScale = NORVIRIX.Fade.Lerp(targetScale, Vector2.zero, value, NORVIRIX.Easing.SinIn);
            targetStatus.chrBall.SetBodyScale(setScale);

            Vector3 pos = NORVIRIX.Fade.Lerp(nowPos, execInfo.atkStatus.nowpos, value, NORVIRIX.Easing.SinIn);
            targetStatus.setNowPos(pos, false);
        }, 0.2f));

        // The logical position goes back to where the target started. Its ball is given a y offset
        // of 1000 and its scale is restored, so it is no longer drawn at that spot.
        targetStatus.setNowPos(targetPos, false);

        targetStatus.chrBall.SetOffsetPos(new Vector2(0f, 1000f));
        targetStatus.chrBall.SetBodyScale(targetScale);
    }

    // 砂地獄の範囲内にいる敵のIDを全て取得
    private int[] FindAllSandHellTargetId(SandHellInfo _execInfo)
    {
        // The hit list is stored on the info, and each hit character's position before the pull is
        // recorded in initialPosDict by chrid.
        _execInfo.hitChrList = SPCircleAreaHitCheck(_execInfo, _execInfo.atkStatus.nowpos, SandHellInfo.hitAreaRadius);
        _execInfo.hitChrList.ForEach(_sts => _execInfo.initialPosDict[_sts.chrid] = _sts.nowpos);
        // Ids are returned in the same order as the hit list.
        return _execInfo.hitChrList.ConvertAll(_sts => _sts.chrid).ToArray();
    }

    // 巻き込んだ敵にダメージを与え、その合計を返す
    private int GetSandHellTotalDamage(int[] _targetIds)
    {
        // Each target takes damage with a base value of 0 as a LAST hit from G_SklUseID. The
        // returned values are cast to int and summed; an empty target array returns 0.
        int total = 0;
        foreach (var targetId in _targetIds)
        {
            total += (int)ACTUAL_SP_UpdateDamageWithAddStatus(targetId, G_SklUseID, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(targetId, G_SklUseID, 0);
        }
        return total;
    }
    #endregion

    #region ガロル　豪槌の一突撃
    /// <summary>
    /// Public entry for the charge skill; it only forwards to the private starter.
    /// </summary>
    public void PhaseGoldenMaelstromPowerStart()
    {
        _PhaseSP_GoldenMaelstromPower_Start();
    }

    /// <summary>
    /// The aim indicator comes from _UpdateArea1 with both extra arguments set to 0.
    /// </summary>
    public void GoldenMaelstromPowerSkillArrow(bool _firstFlag)
    {
        _UpdateArea1(_firstFlag, 0, 0);
    }

    private void _PhaseSP_GoldenMaelstromPower_Start()
    {
        // Only the phase is set here; StartSP and all effect creation happen in
        // GoldenMaelstromPowerSetUp after the first fixed update of the coroutine.
        GoldenMaelstromePowerInfo sklInfo = new GoldenMaelstromePowerInfo(G_SklUseID);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        StartCoroutine(_PhaseSP_GoldenMaelstromPower(sklInfo));
    }

    /// <summary>
    /// ガロルSPの演出制御
    /// </summary>
    private IEnumerator _PhaseSP_GoldenMaelstromPower(GoldenMaelstromePowerInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Setup must run before the flash, because the flash uses the shine effect and the flash
        // object it creates.
        GoldenMaelstromPowerSetUp(_sklInfo);

        yield return StartCoroutine(GoldenMaelstromPowerChrFlash(_sklInfo));
        yield return StartCoroutine(StartToEndCutinCo());

        // The HP cost is worked out and taken as self-damage after the cut-in, and that amount
        // picks the damage multiplier used by every hit in the move.
        var hpReduceNum = (int)GoldenMaelstromPowerHpReduce(_sklInfo);
        _sklInfo.damageRate = (float)GoldenMaelstromPowerGetDamageRate(hpReduceNum);

        yield return YieldInstructionCache.WaitForFixedUpdate;

        _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        // Direction and speed are set before the move loop, which runs until the attacker's speed
        // reaches zero.
        GoldenMaelstromPowerSetStormEffect(_sklInfo);
        yield return StartCoroutine(GoldenMaelstromPowerMove(_sklInfo));
        yield return StartCoroutine(spMobAnaStart(_sklInfo.allDamage));

        // Exit runs after the mob reaction and destroys every effect created in setup before
        // TURNEND is set.
        GoldenMaelstromPowerExit(_sklInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void GoldenMaelstromPowerSetUp(GoldenMaelstromePowerInfo _sklInfo)
    {
        // Starts the one-versus-all special mode, puts the attacker in its wait pose, clears its
        // rotation and hides gauge, special effect, back fire and idle.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        _sklInfo.atkBall.SetOffsetRotZ(0.0f, false);

        _sklInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectDefault(false);
        _sklInfo.atkBall.BackFireStop();
        _sklInfo.atkBall._BossBackFireOff();
        _sklInfo.atkBall.ChgChrIdleOFF();

        // エフェクト作成
        _sklInfo.stormEffect = new SpSkillEffect<GameObject>(_sklInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
        // The shine and white-out effects are parented to the shared particle object, while the
        // storm and move effects follow the character base.
        _sklInfo.shineEffect = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "ShinePaticle");
        _sklInfo.moveEffect = new SpSkillEffect<GameObject>(_sklInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "MovePaticle");
        _sklInfo.whiteOutEffect = new SpSkillEffect<ColorObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Common, "WhiteOut");
        // The flash object is created only when the common CharaFlash prefab is found. It is put
        // on the character base layer, parented to the base, has its transform reset with Identify
        // and starts hidden.
        GameObject chrFlashEffectPrefab = _GetSpCommonEffectPrefab("CharaFlash");

        if (chrFlashEffectPrefab)
        {
            _sklInfo.chrFlashEffectObj = (GameObject)UnityEngine.Object.Instantiate(chrFlashEffectPrefab);
            NGUITools.SetLayer(_sklInfo.chrFlashEffectObj, _sklInfo.atkBall.G_TransChrBase.gameObject.layer);
            _sklInfo.chrFlashEffectObj.transform.parent = _sklInfo.atkBall.G_TransChrBase.gameObject.transform;
            _sklInfo.chrFlashEffectObj.transform.Identify();
            _sklInfo.chrFlashEffectObj.SetActive(false);
            _sklInfo.chrFlashEffectScript = _sklInfo.chrFlashEffectObj.GetComponent<CharaFlash>();

            if (_sklInfo.chrFlashEffectScript != null)
            {
                // The flash color is looked up in CharaFlashColorDic by the attacker's attribute,
                // which depends on isBreakOn.
                Color charaFlashColor =
                    GoldenMaelstromPowerConst.CharaFlashColorDic[RingCashManager.GetCharaAttribute(_sklInfo.atkId, _sklInfo.atkStatus.isBreakOn)];
                _sklInfo.chrFlashEffectScript.ShaderSet(_sklInfo.atkBall, "GoldenMaelstromPower", charaFlashColor);
            }
        }

        // All four effects start inactive; the flash and move steps switch them on when needed.
        _sklInfo.stormEffect.SetActive(false);
        _sklInfo.shineEffect.SetActive(false);
        _sklInfo.moveEffect.SetActive(false);
        _sklInfo.whiteOutEffect.SetActive(false);
    }

    private void GoldenMaelstromPowerExit(GoldenMaelstromePowerInfo _sklInfo)
    {
        // Destroys the four effect wrappers and the flash object, and nulls both references.
        _sklInfo.stormEffect.Destroy();
        _sklInfo.shineEffect.Destroy();
        _sklInfo.moveEffect.Destroy();
        _sklInfo.whiteOutEffect.Destroy();

        _sklInfo.chrFlashEffectScript = null;

        if (_sklInfo.chrFlashEffectObj != null)
        {
            GameObject.Destroy(_sklInfo.chrFlashEffectObj);
            _sklInfo.chrFlashEffectObj = null;
        }
        _DispSpChrEffectDefault(true);
        // Only isLBoss attackers get boss back fire turned back on, always with the Fire
        // attribute.
        if (_sklInfo.atkStatus.isLBoss)
        {
            _sklInfo.atkBall._BossBackFireOn(HeroAttribute.Fire);
        }
        _sklInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        _sklInfo.atkBall.ChgChrIdleON();
    }

    private IEnumerator GoldenMaelstromPowerChrFlash(GoldenMaelstromePowerInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //発動エフェクト（キャラの周りを光の球体が回る）
        _sklInfo.shineEffect.localPosition = _sklInfo.atkPos;
        // The body is hidden and the flash object shown while the shine plays; the body comes back
        // after LightsOut.
        _sklInfo.atkBall.SetBodyDispOFF();
        SoundManagerUI.Instance.PlaySE(SeId.SE_159);

        _sklInfo.shineEffect.SetActive(true);
        _sklInfo.chrFlashEffectObj.SetActive(true);

        // The glow takes 0.8 seconds, the shine is then hidden, and LightsOut takes 0.2 seconds.
        yield return _sklInfo.chrFlashEffectScript.Glow(0.8f);
        _sklInfo.shineEffect.SetActive(false);
        yield return _sklInfo.chrFlashEffectScript.LightsOut(0.2f);

        _sklInfo.atkBall.SetBodyDispON();
        _sklInfo.chrFlashEffectObj.SetActive(false);
    }

    private shielded_int GoldenMaelstromPowerHpReduce(GoldenMaelstromePowerInfo _sklInfo)
    {
        int hpDiminution = GoldenMaelstromPowerGetHpDiminution(_sklInfo);

        //自傷ダメージ
        UpdateDmage(_sklInfo.atkId, _sklInfo.atkId, hpDiminution, true, 1, 0, 0, NIKU_ENUMS.BOSS_KO_TYPE.DOWN, NIKU_ENUMS.HIT_COUNT_TYPE.SIMPLE);

        // The same HP amount dealt as self-damage is returned and converted to shielded_int.
        return hpDiminution;
    }

    private int GoldenMaelstromPowerGetHpDiminution(GoldenMaelstromePowerInfo _sklInfo)
    {
        // isNotPvpMode picks the PvE rule; every other mode uses the PvP rule.
        if (isNotPvpMode)
        {
            return GoldenMaelstromPowerGetHpDiminutionPvE(_sklInfo);
        }

        return GoldenMaelstromPowerGetHpDiminutionPvP(_sklInfo);
    }

    private int GoldenMaelstromPowerGetHpDiminutionPvE(GoldenMaelstromePowerInfo _sklInfo)
    {
        double atkHp;
        // A PvE computer character uses its own hitpoints; otherwise the shared life value is
        // used. Half is taken and truncated, so 45001 gives 22500.
        if (_sklInfo.atkStatus.isPVEComChara)
        {
            atkHp = _sklInfo.atkStatus.getHitpoint();
        }
        else
        {
            atkHp = (int)RingStatus.GetLifeVal();
        }

        return (int)(atkHp * 0.5);
    }

    private int GoldenMaelstromPowerGetHpDiminutionPvP(GoldenMaelstromePowerInfo _sklInfo)
    {
        double atkHp;
        // In PvP, an attacker on the client's enemy side uses the enemy life value, and any other
        // attacker uses the player's own; half is then taken as in PvE.
        if (_sklInfo.atkStatus.isMyClientEnemy)
        {
            atkHp = (int)RingStatus.GetLifeValPvPEN();
        }
        else
        {
            atkHp = (int)RingStatus.GetLifeVal();
        }

        return (int)(atkHp * 0.5);
    }

    private shielded_float GoldenMaelstromPowerGetDamageRate(int _hpReduceNum)
    {
        // 40000 or more gives 3.0, 20000 to 39999 gives 2.3, and anything lower gives 1.5. For
        // example, a life of 50000 costs 25000 and gives a rate of 2.3.
        if(_hpReduceNum >= 40000)
        {
            return 3.0f;
        }

        if (_hpReduceNum < 40000 && _hpReduceNum >= 20000)
        {
            return 2.3f;
        }

        return 1.5f;
    }

    private void GoldenMaelstromPowerSetStormEffect(GoldenMaelstromePowerInfo _sklInfo)
    {
        //スキル発動位置で角度算出できない場合
        if (G_VectED.x - G_VectST.x == 0.0f && G_VectED.y - G_VectST.y == 0.0f)
        {
            G_VectED = new Vector2(G_VectED.x, G_VectED.y - 1.0f);
        }
        var baseDeg = NikuMath.GetPoint2Ang(G_VectED, G_VectST);

        // pow is fixed at 1, so spd equals the character's base speed, since it is squared into
        // the result.
        var pow = 1.0f;
        _sklInfo.atkStatus.setSklDir(baseDeg);
        _sklInfo.atkStatus.setSklPow(pow);
        var baseSpd = RingCashManager.GetCharaBaseSpd(_sklInfo.atkId, _sklInfo.atkStatus.isBreakOn);
        var spd = baseSpd * pow * pow;
        _sklInfo.atkStatus.setMoveSpd(spd);
        // The displayed facing is updated only when setMoveDir reports a change.
        if (_sklInfo.atkStatus.setMoveDir(baseDeg))
        {
            _sklInfo.atkBall.ChgChrDir(_sklInfo.atkStatus.getDispDir());
        }
        // The ball is rotated to the move direction plus 90 degrees; the loop repeats this each
        // frame as bounces change the direction.
        _sklInfo.atkBall.SetOffsetRotZ((float)(_sklInfo.atkStatus.getMoveDir() + 90.0d), false);
        _sklInfo.stormEffect.SetActive(true);
        _sklInfo.moveEffect.SetActive(true);
        _chkFootGimmickHit();
    }

    private IEnumerator GoldenMaelstromPowerMove(GoldenMaelstromePowerInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Each fixed frame advances movement, runs the item, gimmick and object checks and the
        // character hits, bounces off walls, then re-aligns the rotation. The checks still run on
        // the frame in which speed drops to zero.
        var move_f = true;

        G_BoundEffect.SetBoundEndless(3.0d);
        _StartSkillOnomatopoeia(_sklInfo.atkId, 30.0f, 50.0f, false, 1.0f, 1.0f);

        while (move_f)
        {
            move_f = GoldenMaelstromPowerMove_Inner(_sklInfo);

            _ChkBoundItem(_sklInfo.atkStatus);
            _ChkPnixObj(_sklInfo.atkId, false, false, false);
            _ChkBoundExObj_Dmage(_sklInfo.atkStatus);
            _ChkBoundExObj_SlowDown(_sklInfo.atkStatus);
            _ChkBoundExObj_Bound(_sklInfo.atkStatus);
            _ChkBoundExObj_Stop(_sklInfo.atkStatus);
            _ChkBoundExObj_RoundGimmick(_sklInfo.atkStatus, false, false);
            _ChkBoundExObj_Warp(_sklInfo.atkStatus, false);
            _ChkBoundPlayerExObj_Dmage(_sklInfo.atkStatus);
            GoldenMaelstromPowerChrHitCheck(_sklInfo);

            _ChkBoundWall(_sklInfo.atkStatus, false);

            _sklInfo.atkBall.SetOffsetRotZ((float)(_sklInfo.atkStatus.getMoveDir() + 90.0d), false);

            yield return YieldInstructionCache.WaitForFixedUpdate;

        }

        // Once stopped, the white-out appears, the storm and trail are hidden and rotation is
        // reset. After 0.1 seconds the white-out fades to 0 alpha over 0.2 seconds.
        _sklInfo.whiteOutEffect.SetActive(true);
        _sklInfo.stormEffect.SetActive(false);
        _sklInfo.moveEffect.SetActive(false);
        _sklInfo.atkBall.SetOffsetRotZ(0.0f, false);
        G_BoundEffect.SetBoundFinish();

        yield return this.WaitForFixedSeconds(0.1f);
        _sklInfo.whiteOutEffect.script.ChangeAlpha(0.0f, 0.2f);
        yield return this.WaitForFixedSeconds(0.2f);
    }

    private bool GoldenMaelstromPowerMove_Inner(GoldenMaelstromePowerInfo _sklInfo)
    {
        // Speed is updated before position, and the loop continues only while the resulting speed
        // is above zero.
        _UpdateMoveSpeed(_sklInfo.atkId, false);
        _UpdateMovePosition(_sklInfo.atkId);

        if (_sklInfo.atkStatus.getMoveSpd() > 0.0f)
        {
            return true;
        }

        return false;
    }

    private void GoldenMaelstromPowerChrHitCheck(GoldenMaelstromePowerInfo _sklInfo)
    {
        // No character is hit while the attacker isInExDamage.
        if (_sklInfo.atkStatus.isInExDamage)
        {
            return;
        }

        // Checks character ids 0 to 19, skipping any that isTargetChr rejects.
        for (int rcvId = 0; rcvId < 20; rcvId++)
        {
            if (!isTargetChr(rcvId))
            {
                continue;
            }

            ChrStatus rcvStatus = G_Ring.ChrList[rcvId];

            //距離チェック
            if ((_sklInfo.atkPos - rcvStatus.nowpos).magnitude > _sklInfo.atkStatus.sizeH + rcvStatus.sizeH)
            {
                HitManager.clrHit(G_Ring.G_PhaseID, rcvId);
                continue;
            }

            //距離が近い場合
            var isImmediateLand = _sklInfo.atkBall.IsConfKnockBack() || HitManager.chkHit(_sklInfo.atkId, rcvId);

            if (isImmediateLand)
            {
                continue;
            }

            SoundManagerUI.Instance.PlaySE(SeId.SE_33);

            // The weak-point check picks the base damage, and the hit effect is placed at the
            // midpoint of attacker and receiver.
            bool bDmoneW = ChkHitWeak(rcvId, _sklInfo.atkId, -1);
            var hitDamage = GetSkillDamageWeakCheck(rcvId, bDmoneW);
            var hit_v = NikuMath.GetMedPoint(_sklInfo.atkPos, rcvStatus.nowpos2);
            _SetSkillHitEffect(_sklInfo.atkId, rcvId, hit_v, 0.2f, true, bDmoneW, _sklInfo.atkStatus);
            HitManager.setHit(_sklInfo.atkId, rcvId, _sklInfo.atkPos);

            // The base damage is scaled by damageRate, so 1000 at a rate of 2.3 gives 2300. The
            // applied value is added to totalDamage.
            hitDamage = (int)NikuMath.MulIntFloat(hitDamage, _sklInfo.damageRate);
            var dispDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(rcvId, _sklInfo.atkId, hitDamage);
            _sklInfo.totalDamage += dispDamage;
            SetHitDmagePos(rcvId, _sklInfo.atkId, dispDamage);

            // When CanStopMove allows it, both balls enter the stop attack and stop receive
            // states. Otherwise the receiver is knocked back and 0.8 is passed to the attacker's
            // updateMoveSpd.
            if (CanStopMove(_sklInfo.atkId, rcvId))
            {
                G_ChrBall[_sklInfo.atkId].SetStopAtk(rcvId, _sklInfo.atkId);
                G_ChrBall[rcvId].SetStopRcv(rcvId, _sklInfo.atkId);
                HitManager.setHit(_sklInfo.atkId, rcvId, _sklInfo.atkPos);
                _sklInfo.atkBall.PlayEvasionFlagAfterAttack();
            }
            else
            {
                G_ChrBall[rcvId].SetKnockBack();
                _sklInfo.atkStatus.updateMoveSpd(0.8f);

                // A receiver's stop ability counter is advanced by each knockback hit, and its
                // effect is cleared on the hit that ends the ability.
                if (rcvStatus.isStopAbilityActive)
                {
                    rcvStatus.updateAbilityStopCnt();
                    if(!rcvStatus.isStopAbilityActive)
                    {
                        ClrStopAbilityEffect(rcvId);
                    }
                }
            }
        }
    }
    #endregion

    #region ガイル　疾風一閃
    /// <summary>
    /// Public entry for the saber skill; it only forwards to the private starter.
    /// </summary>
    public void PhaseThunderSaberStart()
    {
        _PhaseSP_ThunderSaber_Start();
    }

    /// <summary>
    /// Aiming uses the target arrow for a single receiver.
    /// </summary>
    public void ThunderSaberSkillArrow(bool _firstFlag)
    {
        _UpdateTagergetArrow(_firstFlag);
    }

    /// <summary>
    /// Starts the one-versus-all mode and resets the user's pose and rotation before the phase
    /// waits on PhaseThunderSaberMain.
    /// </summary>
    private void _PhaseSP_ThunderSaber_Start()
    {
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);

        G_ChrBall[G_SklUseID].SetOffsetRotZ(0.0f, false);

        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(PhaseThunderSaberMain());
    }

    private IEnumerator PhaseThunderSaberMain()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The info is built after one fixed update from the skill user and G_SklHitID as the
        // single receiver.
        ThunderSaberInfo sklInfo = new ThunderSaberInfo(G_SklUseID, G_SklHitID);
        ThunderSaberSetUp(sklInfo);
        // Order matters: attacker jump, sabers drop, cut-in, first shot with damage (true),
        // receiver jump, second shot with damage (false), damage jump, damage update, mob
        // reaction, then exit.
        yield return StartCoroutine(ThunderSarberAtkJump(sklInfo));
        yield return StartCoroutine(ThunderSaberEffectSet(sklInfo));
        yield return StartCoroutine(StartToEndCutinCo());
        yield return StartCoroutine(ThunderSaberShoot(sklInfo, 0));
        ThunderSaberDamage(sklInfo, true);
        yield return StartCoroutine(ThunderSaberRcvJump(sklInfo));
        yield return StartCoroutine(ThunderSaberShoot(sklInfo, 1));
        ThunderSaberDamage(sklInfo, false);
        yield return StartCoroutine(ThunderSaberDamageJump(sklInfo));
        ThunderSaberUpdateDamage(sklInfo);
        yield return StartCoroutine(spMobAnaStart(sklInfo.allDamage));
        yield return StartCoroutine(ThunderSaberExit(sklInfo));
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void ThunderSaberSetUp(ThunderSaberInfo _sklInfo)
    {
        // Both life gauges, the jump special effects and both idle animations are hidden for the
        // whole attack.
        _sklInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        _sklInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
        _sklInfo.atkBall.ChgChrIdleOFF();
        _sklInfo.rcvBall.ChgChrIdleOFF();

        // Two saber effects are attached to the attacker's head transform and scaled by the
        // inverse of GetCharaSize, so a size of 2 gives 0.5. Both start hidden.
        for (int i = 0; i < 2; i++)
        {
            _sklInfo.thunderEffect.Add(new SpSkillEffect<GameObject>(_sklInfo.atkBall.G_BallHeadTrn.gameObject, SpSkillEffectPrefabType.Main));
            var localScale = 1.0f / RingCashManager.GetCharaSize(_sklInfo.atkId);
            _sklInfo.thunderEffect[i].localScale = new Vector3(localScale, localScale, 1.0f);
            _sklInfo.thunderEffect[i].SetActive(false);
        }

        // hitDamage is computed once here, before any shot runs.
        _sklInfo.hitDamage = (int)GetSkillDmage(_sklInfo.rcvId);
    }

    private IEnumerator ThunderSaberExit(ThunderSaberInfo _sklInfo)
    {
        // The attacker's offset is cleared and its position returned to the atkPos captured in the
        // info, which undoes the jump.
        _sklInfo.atkBall.SetOffsetPos(Vector2.zero);
        _sklInfo.atkStatus.setNowPos(_sklInfo.atkPos, false);
        _DispSpChrEffectJump(true, _sklInfo.atkId, _sklInfo.rcvId);
        _sklInfo.atkBall.ChgChrIdleON();
        _sklInfo.rcvBall.ChgChrIdleON();

        // The receiver's pose, rotation and gauges are reset only after its ball reports ready.
        yield return StartCoroutine(_sklInfo.rcvBall.WaitForConfReady());
        _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        _sklInfo.rcvBall.SetOffsetRotZ(0.0f, false);
        _sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        _sklInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

        // Destroys ThunderSaberConst.EffectNum entries, while setup adds two, so the two counts
        // must stay equal.
        for (int i = 0; i < ThunderSaberConst.EffectNum; i++)
        {
            _sklInfo.thunderEffect[i].Destroy();
        }
    }

    private IEnumerator ThunderSarberAtkJump(ThunderSaberInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The shared preliminary offset jump plays before the rise.
        yield return StartCoroutine(CommonOffsetJumpPreliminaryMove(_sklInfo.atkStatus));

        // The attacker rises to x 0, y 440 - (130 + 1.5 × sizeH). For example, a sizeH of 40 gives
        // y 250. The position moves linearly over 0.15 seconds while the ball offset eases with
        // QuadOut toward JumpOffsetPos.
        var stPos = _sklInfo.atkPos;
        var edPos = Vector3.up * (440.0f - (130.0f + _sklInfo.atkStatus.sizeH * 1.5f));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(value =>
        {
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, value, NikuEase.EASING.Linear), false);
            _sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector3.zero, (Vector3)ThunderSaberConst.JumpOffsetPos, value, NikuEase.EASING.QuadOut));
        }, 0.15f));
    }

    private IEnumerator ThunderSaberEffectSet(ThunderSaberInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The side offset is twice sizeH for chrScale of 1 or less, and sizeH otherwise. The sign
        // flips after each effect, so with sizeH 30 at scale 1 the sabers sit at +60 and -60.
        var sidePos = 0.0f;
        if(_sklInfo.atkStatus.chrScale <= 1.0f)
        {
            sidePos = _sklInfo.atkStatus.sizeH * 2.0f;
        }
        else
        {
            sidePos = _sklInfo.atkStatus.sizeH;
        }
        foreach (var thunderEffect in _sklInfo.thunderEffect)
        {
            // Both sabers start 500 units up in local space.
            var yPos = 500.0f;
            thunderEffect.localPosition = new Vector3(sidePos, yPos, 0.0f);
            sidePos *= -1;
            thunderEffect.SetActive(true);
        }

        //エフェクトの設置
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(value =>
        {
            // Over 0.2 seconds each saber's local y falls linearly from 500 to 0 while x and z are
            // kept.
            foreach (var thunderEffect in _sklInfo.thunderEffect)
            {
                var yPos = NikuEase.Lerp(500.0f, 0.0f, value, NikuEase.EASING.Linear);
                thunderEffect.localPosition = new Vector3(
                    thunderEffect.localPosition.x,
                    yPos,
                    thunderEffect.localPosition.z);
            }
        }, 0.2f));
        // The landing sound plays after the drop, followed by a one-second shake of the attacker
        // ball transform.
        SoundManagerUI.Instance.PlaySE(SeId.SE_121);

        //エフェクトの発生によるガイルの揺れ
        yield return StartCoroutine(
            CommonVibrationTransform(6, 7.0f, 0.03f, 1.0f, ((Component)_sklInfo.atkBall).gameObject.transform));
    }
    #endregion
}
