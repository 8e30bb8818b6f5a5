/*
 * Runs three attack skills inside the battle sequence: the PowerfulSwing hit and landing helpers,
 * and the full MuscleRevenger2 and MeteorPushka2 turns. Each full skill has a public Start that
 * builds its info object, prepares effect objects, sets the phase to SKLEXECWAIT and starts a
 * coroutine chain. That chain hands the accumulated totalDamage to spMobAnaStart, cleans up and
 * sets TURNEND. The info object carries the attacker and receiver references, hit lists and damage
 * totals between steps. Damage is staged during the animation by BKUP_SP_UpdateDmage and later
 * committed by ACTUAL_SP_UpdateDmage called with zero damage and a zero count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    #region PowerfulSwing
    /// <summary>
    /// After 0.4 s this clears the status bits, puts the receiver in its damage pose and flips it
    /// 180 degrees. It then slides the receiver's offset from JumpOffsetPos toward zero over 0.2 s.
    /// Only after that slide finishes does it play the hit feedback and commit the damage through
    /// PowerfulSwingDamageLast.
    /// </summary>
    private IEnumerator PowerfulSwingStrikeAttack(PowerfulSwingInfo _sklInfo)
    {
        yield return this.WaitForFixedSeconds(0.4f);
        ClrCharaStatus(_sklInfo.atkId, 0x18000000UL);
        ClrCharaStatus(_sklInfo.rcvId, 0x20000UL);
        _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        // Started without yield, so the shadow scaling runs alongside the offset slide below
        // instead of before it.
        this.StartCoroutine(_sklInfo.rcvBall.ShadowScaleIn(0.2f, 0, 0, 0, Easing.Linear));
        _sklInfo.rcvBall.SetOffsetRotZ(180);
        yield return StartCoroutine(Fade.FloatFade(_t =>
            {
                _sklInfo.rcvBall.SetOffsetPos(Fade.Lerp(PowerfulSwingConst.JumpOffsetPos, Vector2.zero, _t, Easing.Linear));
            }, 0.2f));
        _sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        // Pairs with HideDamageAnime in PowerfulSwingAreaHit, so the receiver's damage animation
        // reappears at the final strike.
        _sklInfo.rcvStatus.chrLife.ShowDamageAnime();
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        G_BoundEffect.SetBoundEx(40f, 0.5f);
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos2, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);
        // Leaves a crack gimmick at the receiver's map position for 5 seconds.
        GimicManager.Instance.SetGimicPrefab(_sklInfo.rcvStatus.nowpos.x, _sklInfo.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f);
        PowerfulSwingDamageLast(_sklInfo);
    }

    /// <summary>
    /// Restores the attacker after a 0.3 s wait: shadow, wait pose, body display, zero rotation,
    /// then an offset slide back to zero. The head scale is copied from headScale, so that value
    /// must already hold the scale to return to.
    /// </summary>
    private IEnumerator PowerfulSwingLanding(PowerfulSwingInfo _sklInfo)
    {
        yield return this.WaitForFixedSeconds(0.3f);
        StartCoroutine(_sklInfo.atkBall.ShadowScaleIn(0.2f, 0, 0, 0, Easing.Linear));
        _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        _sklInfo.atkBall.SetBodyDispON();
        _sklInfo.atkBall.G_BallHeadTrn.localScale = _sklInfo.headScale;
        _sklInfo.atkBall.SetOffsetRotZ(0);
        yield return StartCoroutine(Fade.FloatFade(_t =>
            {
                _sklInfo.atkBall.SetOffsetPos(Fade.Lerp(PowerfulSwingConst.JumpOffsetPos, Vector2.zero, _t, Easing.Linear));
            }, 0.2f));
    }

    /// <summary>
    /// Stages one hit through BKUP_SP_UpdateDmage, shows the number and adds it to allDamage. The
    /// result is cast to int, so any fraction is dropped before it is summed.
    /// </summary>
    private void PowerfulSwingDamage(int _atkId, int _rcvId, int _count, int _damage, PowerfulSwingInfo _sklInfo)
    {
        var tmpDamage = (int)BKUP_SP_UpdateDmage(_rcvId, _atkId, _damage, _count);
        SetHitDmagePos(_rcvId, _atkId, tmpDamage, true, false, true);

        _sklInfo.allDamage += tmpDamage;
    }

    /// <summary>
    /// Final settlement: it commits every bystander in hitList, then commits the receiver and
    /// reports only the part not already shown.
    /// </summary>
    private void PowerfulSwingDamageLast(PowerfulSwingInfo _sklInfo)
    {
        // 飛ばされているキャラのバックアップ分を反映
        for (int i = 0; i < _sklInfo.hitList.Count; i++)
        {
            var hitId = _sklInfo.hitList[i];
            // Zero damage and a zero count: this call only applies what the earlier BKUP calls
            // staged for this id.
            ACTUAL_SP_UpdateDmage(hitId, _sklInfo.atkId, 0, 0);
        }

        // 最後に殴った敵のバックアップ分を減算して反映
        var tmpBackupDamage = _sklInfo.rcvStatus.getSklDmage();
        // getSklDmage is read before this call, and that earlier value is subtracted from the
        // result. For example, a returned 1000 with 300 already staged shows and adds 700.
        var tmpLastDamage = (int)ACTUAL_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 10);
        tmpLastDamage -= tmpBackupDamage;

        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, tmpLastDamage, true, false, true);

        _sklInfo.allDamage += tmpLastDamage;
    }

    /// <summary>
    /// Every id in hitList gets a hit effect at the midpoint between the attacker and that
    /// character, staged damage with the given hit count, and a knockback. Ids from
    /// PowerfulSwingMakeHitList are used directly as indices into both ChrList and G_ChrBall.
    /// </summary>
    private void PowerfulSwingRollHit(PowerfulSwingInfo _sklInfo, int _hitCnt)
    {
        foreach (var hitid in _sklInfo.hitList)
        {
            var hitStatus = G_Ring.ChrList[hitid];
            var med = NikuMath.GetMedPoint(_sklInfo.atkStatus.nowpos2, hitStatus.nowpos2);

            _SetSkillHitEffect(_sklInfo.atkId, hitid, med, 0.2f, false, false, _sklInfo.atkStatus);
            PowerfulSwingDamage(_sklInfo.atkId, hitid, _hitCnt, (int)GetSkillDmage(hitid), _sklInfo);
            G_ChrBall[hitid].SetKnockBack();
        }
    }

    /// <summary>
    /// Stages one round of damage on the bystanders, then one hit of hitDamage on the receiver. It
    /// then hides the receiver's damage animation until the strike shows it again.
    /// </summary>
    private void PowerfulSwingAreaHit(PowerfulSwingInfo _sklInfo)
    {
        PowerfulSwingRollHit(_sklInfo, 1);

        PowerfulSwingDamage(_sklInfo.atkId, _sklInfo.rcvId, 1, _sklInfo.hitDamage, _sklInfo);

        _sklInfo.rcvStatus.chrLife.HideDamageAnime();
    }

    /// <summary>
    /// Fills hitList with ids 0 to 19 that pass isTargetChr, are not the receiver, and lie close to
    /// the attacker. It appends without clearing, so it must run before PowerfulSwingRollHit and
    /// PowerfulSwingDamageLast read the list.
    /// </summary>
    private void PowerfulSwingMakeHitList(PowerfulSwingInfo _sklInfo)
    {
        // 衝突判定
        var r = _sklInfo.atkStatus.sizeH + _sklInfo.rcvStatus.sizeH * 2.0f;
        var atkpos = _sklInfo.atkStatus.nowpos2;

        for (int i = 0; i < 20; i++)
        {
            // 飛べない相手
            if (false == isTargetChr(i)) continue;

            if (i == _sklInfo.rcvId) continue;

            ChrStatus targetStatus = G_Ring.ChrList[i];

            // 距離で判定
            var dist = (atkpos - targetStatus.nowpos2).magnitude;

            if (dist > r + targetStatus.sizeH) continue;
            _sklInfo.hitList.Add(i);
        }
    }
    #endregion
    #region MuscleRevenger

    #region Collaborator API
    /// <summary>
    /// Public entry that starts the MuscleRevenger2 turn.
    /// </summary>
    public void PhaseMuscleRevenger2Start()
    {
        _PhaseSP_MuscleRevenger2_Start();
    }

    public void MuscleRevenger2SkillArrow(bool _firstFlag)
    {
        // The rank is clamped to 1..4 so that rank-1 is always a valid index of
        // ExplosionRadiusList. A rank of 0 uses entry 0, and a rank of 7 uses entry 3.
        var tmpSkillRank = Mathf.Clamp(StageDataManager.Instance.GetCharaSkillRank1(G_Ring.G_PhaseID), 1, 4);
        var tmpRadius = MuscleRevenger2Info.ExplosionRadiusList[tmpSkillRank - 1] / PHANTOM_FALL_SCALE;
        _UpdateSingleTargetArrowWithArea(_firstFlag, tmpRadius);
    }
    #endregion Collaborator API

    #region Phara SP
    /// <summary>
    /// Preparation runs synchronously, so all effect objects and target flags are set before the
    /// phase becomes SKLEXECWAIT and the coroutine starts.
    /// </summary>
    private void _PhaseSP_MuscleRevenger2_Start()
    {
        var tmpExecInfo = new MuscleRevenger2Info();

        _MuscleRevenger2_Preparation(tmpExecInfo);

        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        this.StartCoroutine(_PhaseSP_MuscleRevenger2(tmpExecInfo));
    }

    private IEnumerator _PhaseSP_MuscleRevenger2(MuscleRevenger2Info execInfo)
    {
        // Waits one fixed update before the first animation step.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return StartCoroutine(_MuscleRevenger2_BeforeJump(execInfo));
        yield return StartCoroutine(_NiseMuscleRevenger_Jump(execInfo));
        yield return StartCoroutine(_MuscleRevenger2_Headbutt(execInfo));
        // Committed only after the headbutt loop ends. Each SubDamage coroutine does its hit check
        // 0.1 s after it starts, while the loop waits at least 0.85 s after starting the last one,
        // so subTargets is complete here.
        _MuscleRevenger2_ApplyDamage(execInfo);
        yield return StartCoroutine(_NiseMuscleRevenger_Finishing(execInfo));

        // スキル演出用オブジェクト回収
        execInfo.skillObj.SetActive(false);

        // After the skill object is hidden, the camera zooms out and the code waits 0.2 s before
        // the total is handed on.
        RingCamera.ZoomOUT(0.25f);
        yield return this.WaitForFixedSeconds(0.2f);

        // 演出手動補完
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        _NiseMuscleRevenger_CleanUp(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void _MuscleRevenger2_Preparation(MuscleRevenger2Info execInfo)
    {
        // Initialize must come first, because every later step reads atkBall, rcvStatus and the
        // other fields it fills from the use and hit ids.
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        _MuscleRevenger2_PrepareAnimation(execInfo);
        _MuscleRevenger2_PrepareOtherEffect(execInfo);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0);

        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectJump(false, new[] { execInfo.atkId });

        // アンチ予測用対象絞り込み
        _MuscleRevenger2_FilterArea(execInfo.rcvStatus.nowpos, execInfo.ExplosionRadius);
    }

    /// <summary>
    /// When the prefab is missing or fails to instantiate, skillObj stays null and
    /// _MuscleRevenger2_BeforeJump skips its animation. Otherwise the object is parented under the
    /// attacker's character base on the attacker's layer, and its animation is reset.
    /// </summary>
    private void _MuscleRevenger2_PrepareAnimation(MuscleRevenger2Info execInfo)
    {
        var _souce = GetSkillEffect();
        if (_souce == null) return;

        if ((execInfo.skillObj = Instantiate(_souce, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null)
            return;

        NGUITools.SetLayer(execInfo.skillObj, execInfo.atkBall.gameObject.layer);
        execInfo.skillObj.transform.parent = execInfo.atkBall.G_TransChrBase;
        execInfo.skillEff = execInfo.skillObj.GetComponent<AbstractAnimatedObject>();

        execInfo.skillObj.transform.Identify();
        execInfo.skillEff.Reset();
    }

    /// <summary>
    /// The explosion is placed under ParticleEffect.Instance at RcvPos and starts inactive until
    /// the headbutts begin. When it cannot be created, _MuscleRevenger2_SubDamage exits at once.
    /// </summary>
    private void _MuscleRevenger2_PrepareOtherEffect(MuscleRevenger2Info execInfo)
    {
        var explzSource = _GetSpOtherEffectPrefabByNameOnly("Explosion");
        if (explzSource == null) return;

        if ((execInfo.explosionObj = Instantiate(explzSource, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null)
            return;

        NGUITools.SetLayer(execInfo.explosionObj, execInfo.atkBall.gameObject.layer);
        execInfo.explosionObj.transform.parent = ParticleEffect.Instance.transform;
        execInfo.explosionEff = execInfo.explosionObj.GetComponent<AbstractAnimatedObject>();

        execInfo.explosionObj.transform.Identify();
        execInfo.explosionObj.transform.localPosition = execInfo.RcvPos;
        execInfo.explosionEff.Reset();

        execInfo.explosionObj.SetActive(false);
    }

    /// <summary>
    /// A character is inside when its centre distance minus its sizeH is within the radius. With a
    /// radius of 100 and sizeH 20, a distance of 115 gives 95 (inside) and 125 gives 105 (outside).
    /// </summary>
    private void _MuscleRevenger2_FilterArea(Vector3 _center, float _radius)
    {
        var tmpCollection = new List<ChrStatus>();
        // 範囲内チャラを回収
        G_Ring.ChrList.ForEach(chrStatus =>
        {
            if (false == chrStatus.isTargetChr()) return;
            var tmpDistance = (_center - chrStatus.nowpos).magnitude - chrStatus.sizeH;
            if (tmpDistance > _radius) return;
            tmpCollection.Add(chrStatus);
        });

        // 範囲外チャラを回収
        var tmpRejects = G_Ring.ChrList.FindAll(chrStatus => !tmpCollection.Contains(chrStatus));

        // 範囲外チャラのフラグを下げて、押し出しで出てくる面積計算を妨害するのを防ぐ。
        tmpRejects.ForEach(chrStatus => chrStatus.clrStatusFlag(0x2000000UL));
    }

    /// <summary>
    /// Plays the wind-up animation and waits for it to end, but only when the skill object exists.
    /// </summary>
    private IEnumerator _MuscleRevenger2_BeforeJump(MuscleRevenger2Info execInfo)
    {
        if (!execInfo.skillObj)
            yield break;

        execInfo.atkBall.BackFireOFF();

        SoundManagerUI.Instance.PlaySE(SeId.SE_111);
        execInfo.skillEff.AnimateForward();
        yield return execInfo.skillEff.WaitForAnimation();
    }

    /// <summary>
    /// Zooms in and snaps the attacker onto the receiver's position. Each of NumberOfHeadbutt
    /// cycles drops the attacker, buries the receiver a little deeper, stages main damage, fires an
    /// explosion, sinks the attacker and lifts it again. The lift is skipped on the last cycle.
    /// </summary>
    private IEnumerator _MuscleRevenger2_Headbutt(MuscleRevenger2Info execInfo)
    {
        RingCamera.ZoomINCHR(G_SklHitID, G_SklUseID, 0.25f);
        yield return this.WaitForFixedSeconds(0.5f);

        execInfo.atkBall.SetOffsetRotZ(180);
        execInfo.atkStatus.nowpos = execInfo.rcvStatus.nowpos;

        // 頭突き開始
        var _connectpos1 = Vector2.up * execInfo.rcvStatus.sizeH;
        var _edpos1 = Vector2.up * 1000f;

        execInfo.explosionObj.SetActive(true);
        for (int headbutt = 0; headbutt < execInfo.NumberOfHeadbutt; headbutt++)
        {
            // 大いに飛び降りる
            execInfo.atkBall.SetOffsetMove(_edpos1, _connectpos1, 4);
            StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.1f, 0, 0, 0, Easing.Linear));
            yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
            execInfo.atkBall.ChgChrIdleOFF();

            // 頭埋まる　斬撃エフェクト
            GimicManager.Instance.SetGimicPrefab(execInfo.rcvStatus.nowpos.x, execInfo.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f);
            SoundManagerUI.Instance.PlaySE(SeId.SE_28);
            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos, 0.25f, false, execInfo.isHitWeak, execInfo.atkStatus);
            // The depth comes from GetBurriedDepth for this headbutt index, so each impact can
            // bury the receiver further.
            execInfo.rcvBall.SetOffsetBuried(execInfo.GetBurriedDepth(headbutt), false);
            execInfo.rcvBall.ChgChrIdleOFF();
            var givenDamage = 0;

            // バウンド
            if (headbutt < execInfo.NumberOfHeadbutt - 1)
                G_BoundEffect.SetBoundEx(20f, 0.25f);
            else
                G_BoundEffect.SetBoundEx(40f, 0.5f);

            _StartSkillOnomatopoeia(execInfo.atkId, 30f, 50f);
            // Staged with MainHitNum and added to totalDamage, which is later passed to
            // spMobAnaStart. The actual commit waits for _MuscleRevenger2_ApplyDamage.
            givenDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, execInfo.MainHitNum);
            SetHitDmagePos(execInfo.rcvId, execInfo.atkId, givenDamage, true, false, true);

            execInfo.totalDamage += givenDamage;

            // Not yielded: the explosion and its area check run while the attacker sinks.
            StartCoroutine(_MuscleRevenger2_SubDamage(execInfo));

            // 下がる演出
            var atkPos = execInfo.AtkPos;
            execInfo.rcvBall.ChgChrIdleOFF();
            yield return StartCoroutine(Fade.FloatFade(_t =>
            {
                var atkDown = Fade.Lerp(Vector3.zero, Vector3.down * 5f, _t, Easing.Linear);
                execInfo.atkStatus.nowpos = atkPos + atkDown;
            }, 0.35f));

            // 再び持ち上げる
            if (headbutt < execInfo.NumberOfHeadbutt - 1)
            {
                execInfo.atkBall.SetOffsetMove(_connectpos1, _edpos1, 4);
                StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.1f, 0, 0, 0, Easing.Linear));
                yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());

                // 1発毎に位置をずらしてやる
                _connectpos1 -= new Vector2(0, 5f);
            }

            yield return this.WaitForFixedSeconds(0.5f);
        }
    }

    /// <summary>
    /// Plays the explosion once per headbutt and, after 0.1 s, stages area damage within
    /// ExplosionRadius of RcvPos. Each hit id is merged into subTargets only once, even though it
    /// may be hit on every headbutt.
    /// </summary>
    private IEnumerator _MuscleRevenger2_SubDamage(MuscleRevenger2Info execInfo)
    {
        if (!execInfo.explosionObj)
            yield break;

        execInfo.explosionEff.AnimateForward();
        yield return this.WaitForFixedSeconds(0.1f);
        var hitList = ShockWaveHitCheckAndBkupDamageVs1(execInfo, execInfo.RcvPos, execInfo.ExplosionRadius, execInfo.SubHitNum);
        hitList.ForEach(id => { if (!execInfo.subTargets.Contains(id)) execInfo.subTargets.Add(id); });
        yield return execInfo.explosionEff.WaitForAnimation();
    }

    /// <summary>
    /// Commits the staged damage for the receiver and each sub target with zero damage and a zero
    /// count. It then calls SetHitDmagePos with zero and all flags false.
    /// </summary>
    private void _MuscleRevenger2_ApplyDamage(MuscleRevenger2Info execInfo)
    {
        ACTUAL_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, 0, 0);
        execInfo.subTargets.ForEach(id => ACTUAL_SP_UpdateDmage(id, execInfo.atkId, 0, 0));
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, false);
    }
    #endregion
    #endregion

    #region MeteorPushka2
    #region Collaborator API
    /// <summary>
    /// Public entry that starts the MeteorPushka2 turn.
    /// </summary>
    public void PhaseMeteorPushka2Start()
    {
        _PhaseSP_MeteorPushka2_Start();
    }

    /// <summary>
    /// Uses the plain arrow, with no area radius shown.
    /// </summary>
    public void MeteorPushka2SkillArrow(bool _firstFlag)
    {
        _UpdateArrow(_firstFlag);
    }
    #endregion Collaborator API

    #region Phase SP
    private void _PhaseSP_MeteorPushka2_Start()
    {
        // The info object is built from the skill user's id only; the first target is decided
        // later, on contact.
        var execInfo = new MeteorPushka2Info(this.G_SklUseID);

        _MeteorPushka2_Preparation(execInfo);

        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        this.StartCoroutine(_PhaseSP_MeteorPushka2(execInfo));
    }

    /// <summary>
    /// Ignites and moves first. The jump attack and turn back run only when atkStatus.isEnemyAlive;
    /// otherwise the camera zooms out, the character is shown again and the fire ball is hidden.
    /// Both paths then report totalDamage and end the turn.
    /// </summary>
    private IEnumerator _PhaseSP_MeteorPushka2(MeteorPushka2Info _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return StartCoroutine(_MeteorPushka2_Ignition(_sklInfo));
        yield return StartCoroutine(_MeteorPushka2_Movement(_sklInfo));

        if (_sklInfo.atkStatus.isEnemyAlive)
        {
            yield return StartCoroutine(_MeteorPushka2_JumpAttack(_sklInfo));
            yield return StartCoroutine(_MeteorPushka2_TurnBack(_sklInfo));
        }
        else
        {
            RingCamera.ZoomOUT(0.25f);
            _sklInfo.atkBall.SetCharaDispON();
            if (_sklInfo.BallObject != null)
                _sklInfo.BallObject.SetActive(false);
        }

        yield return StartCoroutine(spMobAnaStart(_sklInfo.totalDamage));

        _MeteorPushka2_CleanUp(_sklInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void _MeteorPushka2_Preparation(MeteorPushka2Info _sklInfo)
    {
        // The heading is the angle from G_VectED to G_VectST, in that argument order.
        var targetAngle = NikuMath.GetPoint2Ang(G_VectED, G_VectST);
        _sklInfo.atkStatus.setMoveDir(targetAngle);

        const float MOVE_SPEED = 1.2f;
        // Launch speed is 1.2 times the base speed, so a base of 1000 starts at 1200.
        var atkSpeed = RingCashManager.GetCharaBaseSpd(_sklInfo.atkId, _sklInfo.atkStatus.isBreakOn) * MOVE_SPEED;
        _sklInfo.atkStatus.setMoveSpd(atkSpeed);

        _MeteorPushka2_UpdateBallAngle(_sklInfo);
        _MeteorPushka2_PrepareAnimation(_sklInfo);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

        _sklInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectJump(false, new[] { _sklInfo.atkId });
    }

    /// <summary>
    /// The ball sprite is rotated 90 degrees past the move direction, so a direction of 30 gives
    /// 120.
    /// </summary>
    private void _MeteorPushka2_UpdateBallAngle(MeteorPushka2Info _sklInfo)
    {
        _sklInfo.atkBall.SetOffsetRotZ((float)(_sklInfo.atkStatus.getMoveDir() + 90.0f));
    }

    /// <summary>
    /// BallScript can end up null even when BallObject exists. _MeteorPushka2_Ignition checks each
    /// of them separately.
    /// </summary>
    private void _MeteorPushka2_PrepareAnimation(MeteorPushka2Info _sklInfo)
    {
        var _souce = GetSkillEffect();
        if (_souce == null) return;

        if ((_sklInfo.BallObject = Instantiate(_souce, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null)
            return;

        NGUITools.SetLayer(_sklInfo.BallObject, _sklInfo.atkBall.gameObject.layer);
        _sklInfo.BallObject.transform.parent = _sklInfo.atkBall.G_TransChrBase;

        _sklInfo.BallObject.transform.Identify();

        if ((_sklInfo.BallScript = _sklInfo.BallObject.GetComponent<MeteorPushkaFire>()) != null)
            _sklInfo.BallScript.Reset();

        _sklInfo.BallObject.SetActive(false);
    }

    /// <summary>
    /// Hides the character and shows the fire ball with an endless shake of 15. With a
    /// MeteorPushkaFire script, the wrap callback lowers the shake to 5 and the trail starts after
    /// 0.5 s; without one there is no wait.
    /// </summary>
    private IEnumerator _MeteorPushka2_Ignition(MeteorPushka2Info _sklInfo)
    {
        _sklInfo.atkBall.SetCharaDispOFF();
        _sklInfo.atkBall.BackFireStop();

        if (_sklInfo.BallObject != null)
            _sklInfo.BallObject.SetActive(true);

        SoundManagerUI.Instance.PlaySE(SeId.SE_44);
        G_BoundEffect.SetBoundEndless(15.0f);

        if (_sklInfo.BallScript != null)
        {
            _sklInfo.BallScript.FireWrap(() => { G_BoundEffect.SetBoundValue(5.0f); });

            yield return this.WaitForFixedSeconds(0.5f);
            _sklInfo.BallScript.FireTrailOn();
        }
    }

    /// <summary>
    /// Runs one movement step before each fixed-update wait and continues while the step returns
    /// true. At speeds under 2000 the shake drops to 2.5, and after the loop it eases to 1, then
    /// finishes 0.5 s later.
    /// </summary>
    private IEnumerator _MeteorPushka2_Movement(MeteorPushka2Info _sklInfo)
    {
        while (_MeteorPushka2_Movement_Inner(_sklInfo))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
            if (_sklInfo.atkStatus.getMoveSpd() < 2000.0)
                G_BoundEffect.SetBoundValue(2.5f);
        }

        G_BoundEffect.SetBoundValue(1f);
        yield return this.WaitForFixedSeconds(0.5f);
        G_BoundEffect.SetBoundFinish();
    }

    /// <summary>
    /// One frame of movement: positions and speeds update first, then each non-excluded character
    /// resolves bounces against its sorted partners. Only the attacker checks items, and every
    /// character checks extra objects and walls. _PhaseSmashStopCheck decides whether the loop goes
    /// on.
    /// </summary>
    private bool _MeteorPushka2_Movement_Inner(MeteorPushka2Info _sklInfo)
    {
        // 移動・減速処理
        _MeteorPushka2_PhaseSmashMoveUpdate(_sklInfo);

        // バウンド処理
        foreach (var chrStatus in G_Ring.ChrList)
        {
            if (_ChkNonTargetChara(chrStatus)) continue;
            // Both calls share G_SortIdWork, so the list must be rebuilt for this character right
            // before its bounce check reads it.
            _MeteorPushka2_Movement_CreateBoundCheckList(chrStatus, _sklInfo);
            _MeteorPushka2_Movement_BoundCheck(chrStatus, _sklInfo);

            if (chrStatus.chrid == _sklInfo.atkId)
                _ChkBoundItem(chrStatus);

            _ChkBoundExObj(chrStatus, false);
            _ChkBoundWall(chrStatus, false);
        }

        _MeteorPushka2_UpdateBallAngle(_sklInfo);

        return _PhaseSmashStopCheck();
    }

    /// <summary>
    /// Skipped while G_BossKoAnimeFlag is set; otherwise it advances every character in use that is
    /// not leaving.
    /// </summary>
    private void _MeteorPushka2_PhaseSmashMoveUpdate(MeteorPushka2Info _sklInfo)
    {
        if (G_BossKoAnimeFlag) return;

        for (int i = 0; i < G_Ring.ChrList.Count; ++i)
        {
            var chrStatus = G_Ring.ChrList[i];
            if (!chrStatus.chkUseChara() || chrStatus.chkLeaveChara())
                continue;

            _UpdateMoveSpeed(i);
            _UpdateMovePosition(i, 0);
        }

        // リングスパイクが非表示で
        // かつ移動速度がデフォルト値の最大値より大きいならば減速
        if (!GimicManager.Instance.GimicActive &&
            _sklInfo.atkStatus.getMoveSpd() > NIKU_DATA.G_NomalSpeed2MovTbl[0].Range)
        {
            // A clamp, not a gradual slowdown: each frame the attacker's speed is set straight
            // down to the first table entry's Range whenever it exceeds that value.
            _sklInfo.atkStatus.setMoveSpd(NIKU_DATA.G_NomalSpeed2MovTbl[0].Range);
        }
    }

    private void _MeteorPushka2_Movement_CreateBoundCheckList(ChrStatus chkStatus1, MeteorPushka2Info _sklInfo)
    {
        //ソートリスト作成（距離が近い順
        G_SortIdWork.Clear();
        // Only ids above the checking character's id are taken, so each pair is tested once per
        // frame. The list index is treated as the chrid.
        for (int intCnt2 = chkStatus1.getChrid() + 1; intCnt2 < G_Ring.ChrList.Count; ++intCnt2)
        {
            ChrStatus chkStatus2 = G_Ring.ChrList[intCnt2];
            // The attacker is always kept; any other character is dropped when excluded or on the
            // attacker's team.
            if (chkStatus2.getChrid() != _sklInfo.atkId && (_ChkNonTargetChara(chkStatus2) || chkStatus2.team == _sklInfo.atkStatus.team))
                continue;

            float chkDist2 = (float)NikuMath.GetPoint2Dist(chkStatus1.getLastPos2(), chkStatus2.getLastPos2());
            G_SortIdWork.Add(new NikuValueSort(intCnt2, chkDist2));
        }
        G_SortIdWork.Sort();
    }

    /// <summary>
    /// Walks the sorted partners. Non-overlapping pairs have their hit records cleared both ways,
    /// so a later overlap counts as a new contact in HitManager.chkHit. Overlapping pairs get
    /// reflection, a possible attack hit that zeroes both speeds, hit records, and new speeds and
    /// directions.
    /// </summary>
    private void _MeteorPushka2_Movement_BoundCheck(ChrStatus chkStatus1, MeteorPushka2Info _sklInfo)
    {
        // チェック側情報収集
        int intID1 = chkStatus1.getChrid();
        ChrBall ball1 = chkStatus1.chrBall;

        // 並び替えリストを使って、近い順に当たり処理/はじき処理
        for (int intCnt1 = 0; intCnt1 < G_SortIdWork.Count; ++intCnt1)
        {
            int intID2 = G_SortIdWork[intCnt1].BallID;

            ChrStatus chkStatus2 = G_Ring.ChrList[intID2];
            ChrBall ball2 = chkStatus2.chrBall;

            // 相手除け者なら飛ばす
            if (_ChkNonTargetChara(chkStatus2) || _ChkCounterPass(intID1, intID2))
                continue;

            if (!_ChkBoundHit(chkStatus1, chkStatus2))
            {
                // 当たっていない情報を記録(全てをリセット）
                HitManager.clrHit(intID1, intID2);
                HitManager.clrHit(intID2, intID1);
            }
            else
            {
                // 同時ヒットイベントを停止する
                _MuscleRollingChkOverlapClear(chkStatus1, chkStatus2);

                // はじき処理
                double tmpSpd1 = chkStatus1.getMoveSpd();
                double tmpDir1 = chkStatus1.getMoveDir();

                double tmpSpd2 = chkStatus2.getMoveSpd();
                double tmpDir2 = chkStatus2.getMoveDir();

                // 反射処理
                if (ChkTeamDefence(intID1) || ChkTeamDefence(intID2))
                    ChkReflectForceBound(intID1, intID2, chkStatus1, chkStatus2, ref tmpSpd1, ref tmpDir1, ref tmpSpd2, ref tmpDir2);

                if (intID1 == _sklInfo.atkId || intID2 == _sklInfo.atkId)
                {
                    // True when the attacker is the second of the pair; the attacker id is always
                    // passed to the hit check first.
                    var useChara = intID2 == _sklInfo.atkId;
                    var hitChara = useChara ? chkStatus2 : chkStatus1;
                    var checking = (!hitChara.isInKnockback && ChkTeamEnemy(intID1, intID2));
                    var butsukaru = false;
                    if (checking)
                    {
                        if (useChara)
                        {
                            butsukaru = _MeteorPushka2_ChkHit_AtkToEnemy(intID2, intID1, _sklInfo);
                        }
                        else
                        {
                            butsukaru = _MeteorPushka2_ChkHit_AtkToEnemy(intID1, intID2, _sklInfo);
                        }
                    }

                    if (butsukaru)
                    {
                        tmpSpd1 = tmpSpd2 = 0.0;
                    }
                }

                // 当たった情報を記録
                HitManager.setHit(intID1, intID2, chkStatus1.nowpos2);
                HitManager.setHit(intID2, intID1, chkStatus2.nowpos2);

                // あとで配列へ反映させる
                chkStatus1.setMoveSpd(tmpSpd1);
                chkStatus2.setMoveSpd(tmpSpd2);

                // The ball is re-rotated only when setMoveDir returns true and the character is in
                // its attack pose.
                if (chkStatus1.setMoveDir(tmpDir1) && chkStatus1.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK)
                {
                    ball1.SetOffsetRotZ((float)(chkStatus1.getMoveDir() + 90.0f), true);
                }

                if (chkStatus2.setMoveDir(tmpDir2) && chkStatus2.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK)
                {
                    ball2.SetOffsetRotZ((float)(chkStatus2.getMoveDir() + 90.0f), true);
                }
            }
        }
    }

    /// <summary>
    /// The first enemy touched becomes FirstTarget, gets a homing aim when one is idle, and sets
    /// hitWeak and hitDamage. Each new contact (no hit record yet) deals damage: staged for
    /// FirstTarget, applied at once for others. It returns true only when CanStopMove allows a hit
    /// stop; otherwise the target is knocked back.
    /// </summary>
    private bool _MeteorPushka2_ChkHit_AtkToEnemy(int _atkid, int _hitid, MeteorPushka2Info _sklInfo)
    {
        var atkStatus = G_Ring.ChrList[_atkid];
        var hitStatus = G_Ring.ChrList[_hitid];

        var atkBall = G_ChrBall[_atkid];
        var hitBall = G_ChrBall[_hitid];

        var butsukaru = false;

        // 一番目の対象
        if (_sklInfo.FirstTarget == -1)
        {
            // 対象設定
            _sklInfo.FirstTarget = _hitid;

            if (TargetAimManager.HasIdleObj)
            {
                // 当たった相手のターゲットエイム
                G_TargetAim = TargetAimManager.GetIdleObj(_atkid);
                G_TargetAim.Homing(G_ChrBall[_hitid].transform);
            }


            _sklInfo.hitWeak = ChkHitWeak(_sklInfo.FirstTarget, _sklInfo.atkId, -1, true);
            _sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.FirstTarget, _sklInfo.hitWeak);
        }

        // ここから戦闘処理
        if (!HitManager.chkHit(_atkid, _hitid))
        {
            // 弱点処理
            var hitWeak = ChkHitWeak(_hitid, _atkid);
            var damage = GetSkillDamageWeakCheck(_hitid, hitWeak);
            var med = NikuMath.GetMedPoint(atkStatus.nowpos2, hitStatus.nowpos2);

            // 吹き飛ばしSE
            var se = atkStatus.isPVEComChara ? SeId.SE_19 : SeId.SE_01;
            SoundManagerUI.Instance.PlaySE(se);

            var tmpDamage = 0;

            if (_hitid == _sklInfo.FirstTarget)
                tmpDamage = (int)BKUP_SP_UpdateDmage(_hitid, _atkid, damage, 3);
            else
                tmpDamage = (int)ACTUAL_SP_UpdateDmage(_hitid, _atkid, damage, 3);

            SetHitDmagePos(_hitid, _atkid, tmpDamage, false, false, true);

            // ヒットストップを送る
            if (CanStopMove(_atkid, _hitid))
            {
                atkBall.SetStopAtk(_hitid, _atkid);
                hitBall.SetStopRcv(_hitid, _atkid);

                // 回避の行き違いを解消する
                atkBall.PlayEvasionFlagAfterAttack();

                // 肉弾戦終了
                butsukaru = true;
            }
            else
            {
                hitBall.SetKnockBack();
            }

            // 肉弾戦エフェクト
            _SetSkillHitEffect(_atkid, _hitid, med, 0.25f, false, hitWeak, atkStatus);

            // 当たった情報を記録
            HitManager.setHit(_atkid, _hitid, atkStatus.nowpos2);

            // Each hit lowers the stop-ability count. The effect is removed only when this hit
            // makes the ability inactive.
            if (G_Ring.ChrList[_hitid].isStopAbilityActive)
            {
                G_Ring.ChrList[_hitid].updateAbilityStopCnt();
                if (!G_Ring.ChrList[_hitid].isStopAbilityActive)
                {
                    ClrStopAbilityEffect(_hitid);
                }
            }
        }

        return butsukaru;
    }
    #endregion Phase SP
    #endregion
}
