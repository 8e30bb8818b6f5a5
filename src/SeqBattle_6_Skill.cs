/*
 * Runs three skill sequences for the battle screen as coroutines: the second half of a meteor jump
 * attack, an X-ray scan, and a buzz-saw charge. Each skill keeps its per-use state in one info
 * object (MeteorPushka2Info, XrayVisionInfo or BuzzSawDriveInfo), which is handed to every step.
 * The steps run one after another through yield return StartCoroutine, so later steps depend on
 * objects and values set up by earlier ones. XrayVision and BuzzSawDrive set the phase to
 * SKLEXECWAIT when they start and to TURNEND after their cleanup.
 */
using NORVIRIX;
using Beltelio;
using static NIKU_ENUMS;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Battleシーケンス。
/// スキル処理。
/// </summary>
public partial class SeqBattle : UIBase
{
    #region メテオパシュカ 2
    //# メテオパシュカ跳躍攻撃
    IEnumerator _MeteorPushka2_JumpAttack(MeteorPushka2Info _sklInfo)
    {
        // Ends the coroutine before any sound, camera or movement when the gimmick system is
        // inactive, so none of the steps below run.
        if (!GimicManager.Instance.GimicActive)
        {
            yield break;
        }
        // A FirstTarget of -1 stops the attack here, because the value is later used as an index
        // into G_Ring.ChrList and as the damage target.
        if (_sklInfo.FirstTarget == -1)
        {
            yield break;
        }

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58);

        //隕石の浮上演出いれかえ
        _sklInfo.atkBall.SetOffsetRotZ(180);
        StartCoroutine(_sklInfo.atkBall.ShadowScaleOut());

        // Rise: the upward offset grows linearly from 0 to 1000 over 0.375s, for example 500 at _t
        // = 0.5, so the meteor is far above its spot before the cut-in plays.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var direction = Vector3.up * NORVIRIX.Fade.Lerp(0f, 1000f, _t, NORVIRIX.Easing.Linear);
            _sklInfo.atkBall.SetOffsetPos(direction);
        }, 0.375f));

        yield return StartCoroutine(StartToEndCutinCo());

        // The zoom and the wait after it both use 0.3s, so the camera has settled on the target
        // before the meteor is moved.
        RingCamera.ZoomINCHR(_sklInfo.FirstTarget, _sklInfo.atkId, 0.3f);
        yield return this.WaitForFixedSeconds(0.3f);

        // While the offset is still 1000, the rotation is reset and the base position jumps onto
        // the target, so the relocation is not seen. The fixed-update wait lets the new position
        // apply before the drop starts.
        _sklInfo.atkBall.SetOffsetRotZ(0);
        _sklInfo.atkStatus.setNowPos(G_Ring.ChrList[_sklInfo.FirstTarget].nowpos);
        yield return YieldInstructionCache.WaitForFixedUpdate;

        StartCoroutine(_sklInfo.atkBall.ShadowScaleIn());
        // The drop is the reverse of the rise (1000 down to 0 over 0.375s). The impact effects
        // below run only after it lands.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var direction = Vector3.up * NORVIRIX.Fade.Lerp(1000f, 0f, _t, NORVIRIX.Easing.Linear);
            _sklInfo.atkBall.SetOffsetPos(direction);
        }, 0.375f));

        _StartSkillOnomatopoeia(_sklInfo.atkId, 30, 50);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);

        // The attacker now stands on the target, so its nowpos2 is where the hit effect appears,
        // and the crack gimmick is placed at its nowpos.
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.FirstTarget, _sklInfo.atkStatus.nowpos2, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);
        GimicManager.Instance.SetGimicPrefab(_sklInfo.atkStatus.nowpos.x, _sklInfo.atkStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f);

        _MeteorPushka2_LastDamage(_sklInfo);

        G_BoundEffect.SetBoundEx(80d, 0.5f, true);
        yield return this.WaitForFixedSeconds(0.3f);

        _sklInfo.atkBall.ClrCharaVibe();
    }

    void _MeteorPushka2_LastDamage(MeteorPushka2Info _sklInfo)
    {
        // The target's skill damage is read before ACTUAL_SP_UpdateDmage, so only the difference
        // is displayed. For example, 120 before and 300 after shows 180.
        var preTargetDamage = G_Ring.ChrList[_sklInfo.FirstTarget].getSklDmage();
        var targetDamage = (int)ACTUAL_SP_UpdateDmage(_sklInfo.FirstTarget, _sklInfo.atkId, _sklInfo.hitDamage, AS_ANGLE_2ND, HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_sklInfo.FirstTarget, _sklInfo.atkId, (targetDamage - preTargetDamage), true, false);
    }

    //# メテオパシュカ跳躍ターン処理
    IEnumerator _MeteorPushka2_TurnBack(MeteorPushka2Info _sklInfo)
    {
        // Waits 0.4s after the impact before the camera zooms out and the attacker returns.
        yield return this.WaitForFixedSeconds(0.4f);
        RingCamera.ZoomOUT(0.25f);

        //# おわりためにこーど
        _sklInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);    //# 画像を通常状態に戻して
        _sklInfo.atkBall.SetCharaDispON();
        // BallObject can be null, so it is deactivated only when present.
        if (_sklInfo.BallObject != null)
        {
            _sklInfo.BallObject.SetActive(false);
        }

        // Jumps from the landing spot (nowpos2) back to atkInitialPos. The coroutine does not
        // finish until WaitForConfReady completes.
        _sklInfo.atkBall.SetCommonJumpTurn(_sklInfo.atkStatus.nowpos2, _sklInfo.atkInitialPos, 200f, 2f, 180f, 0f, 3);
        yield return StartCoroutine(_sklInfo.atkBall.WaitForConfReady());
    }

    void _MeteorPushka2_CleanUp(MeteorPushka2Info _sklInfo)
    {
        // The info is cleaned first in every case. The pose, rotation, particles and life gauge
        // are restored only when the attacker is still alive.
        _sklInfo.MeteorPushka2InfoClean();
        if (_sklInfo.atkStatus.isEnemyAlive)
        {
            _sklInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);    //# 画像を通常状態に戻して
            _sklInfo.atkBall.ChgChrIdleON();
            _sklInfo.atkBall.SetOffsetRotZ(0);

            //# パーティクルも戻す
            _DispSpChrEffectJump(true, _sklInfo.atkId);

            _sklInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        }
    }
    #endregion メテオパシュカ 2

    #region XrayVision Skill
    /// <summary>
    /// Public entry point for the X-ray skill phase.
    /// </summary>
    public void PhaseXrayVisionStart()
    {
        _PhaseSP_XrayVision_Start();
    }

    public void XrayVisionSkillArrow(bool _firstFlag)
    {
        // The 30f is the same fan width that _XrayVision_Preparation passes to SPFanAreaHitCheck.
        this._InputAreaScale(_firstFlag, 30f, 2.35f);
    }

    void _PhaseSP_XrayVision_Start()
    {
        var execInfo = new XrayVisionInfo();

        // Preparation runs synchronously before the coroutine starts, so hitTargets and the effect
        // objects already exist when the timeline begins.
        this._XrayVision_Preparation(execInfo);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        StartCoroutine(_PhaseSP_XrayVision(execInfo));
    }

    IEnumerator _PhaseSP_XrayVision(XrayVisionInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _XrayVision_FaceAttackDirection(execInfo);
        yield return this.WaitForFixedSeconds(0.5f);

        _XrayVision_EmitXray(execInfo);
        // The onomatopoeia coroutine is not awaited. It plays three times, 1.5s apart, alongside
        // the scan.
        this.StartCoroutine(_XrayVision_PlayOnomatope(execInfo));
        // The looping sound runs from emission until StopLoopSE below, covering the 1.0s wait, the
        // 0.5s fade-in and the 2.0s hold.
        Beltelio.Singleton<SoundManagerUI>.Instance.PlayLoopSE(SeId.SE_103);
        yield return this.WaitForFixedSeconds(1.0f);

        // With true, the target sprites fade out and the "Scanned" overlays fade in. The false
        // call after the hold reverses both.
        yield return StartCoroutine(_XrayVision_ToggleScanning(execInfo, true));
        yield return this.WaitForFixedSeconds(2.0f);

        Beltelio.Singleton<SoundManagerUI>.Instance.StopLoopSE();
        execInfo.skillEff.StopEmitting();
        yield return StartCoroutine(_XrayVision_ToggleScanning(execInfo, false));

        // Damage is applied only after the scan has faded back out, and it adds to
        // execInfo.totalDamage, which spMobAnaStart later receives.
        _XrayVision_ApplyDamage(execInfo);
        yield return this.WaitForFixedSeconds(0.5f);

        yield return StartCoroutine(_XrayVision_ApplyWeakPoint(execInfo));
        yield return this.WaitForFixedSeconds(0.5f);

        yield return StartCoroutine(this.spMobAnaStart(execInfo.totalDamage));

        _XrayVision_CleanUp(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    void _XrayVision_Preparation(XrayVisionInfo execInfo)
    {
        execInfo.Initialize(G_SklUseID);
        // The hit test uses the attacker position and ArrowVector at the moment of preparation.
        // Both effect setups below need hitTargets, so this assignment has to come first.
        execInfo.hitTargets = this.SPFanAreaHitCheck(execInfo.atkId, execInfo.AtkPos, this.ArrowVector, 30f, ARROW_LX3);

        this._XrayVision_PrepareAnimation(execInfo);
        this._XrayVision_PrepareOtherEffect(execInfo);

        // StartSP runs after the effect objects are created, and the attacker's gauge and particle
        // effect are hidden for the length of the skill.
        StartSP(SP_STARTMODE.MODE1VSALL, false);

        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectDefaultChrId(false, execInfo.atkId);
    }

    void _XrayVision_PrepareAnimation(XrayVisionInfo execInfo)
    {
        var skillPrefab = GetSkillEffect();
        if (skillPrefab == null) { return; }

        // The emitter is layered like the attacker, parented under ParticleEffect and kept
        // inactive until _XrayVision_EmitXray places and shows it.
        if ((execInfo.skillObj = Instantiate(skillPrefab, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null) { return; }
        NGUITools.SetLayer(execInfo.skillObj, execInfo.atkBall.gameObject.layer);
        execInfo.skillObj.transform.parent = ParticleEffect.Instance.transform;
        execInfo.skillEff = execInfo.skillObj.GetComponent<XrayEmitter>();
        execInfo.skillObj.transform.Identify();
        execInfo.skillObj.SetActive(false);
    }

    void _XrayVision_PrepareOtherEffect(XrayVisionInfo execInfo)
    {
        // One overlay is created per hit target, parented to that target's G_TransChrBase. The
        // return inside the lambda skips only the current target, so otherObj can hold fewer
        // entries than hitTargets.
        GameObject tmpgo = this._GetSpOtherEffectPrefabByNameOnly("Scanned");
        if (tmpgo == null) { return; }

        execInfo.hitTargets.ForEach(_hi =>
        {
            GameObject go;
            if ((go = Instantiate(tmpgo, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null) { return; }
            NGUITools.SetLayer(go, _hi.HitBall.gameObject.layer);
            go.transform.parent = _hi.HitBall.G_TransChrBase;
            go.transform.Identify();

            go.SetActive(false);
            execInfo.otherObj.Add(go);
        });
    }

    void _XrayVision_FaceAttackDirection(XrayVisionInfo execInfo)
    {
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkStatus.SetCharaPat(DISPPAT.ATACK);

        // The attacker sprite is turned by the arrow angle plus 90, while the emitter in
        // _XrayVision_EmitXray uses the arrow angle alone.
        execInfo.atkBall.SetOffsetRotZ(this.ArrowVector.GetAngle() + 90f);
    }

    void _XrayVision_EmitXray(XrayVisionInfo execInfo)
    {
        execInfo.skillObj.transform.localPosition = execInfo.AtkPos;
        execInfo.skillObj.transform.localRotation = Quaternion.AngleAxis(this.ArrowVector.GetAngle(), Vector3.forward);
        execInfo.skillObj.SetActive(true);
    }

    IEnumerator _XrayVision_ToggleScanning(XrayVisionInfo execInfo, bool isScanning)
    {
        // Every fade is started at once and collected here. WaitForCoroutineGroup then holds until
        // all of them finish, so the whole toggle takes about 0.5s.
        var coList = new List<Coroutine>();

        execInfo.hitTargets.ForEach(_hi =>
        {
            _hi.HitBall.ChgChrIdleOFF();
            coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
            {
                // When isScanning is true, the sprite alpha is 1 - _t, for example 0.75 at _t =
                // 0.25. When it is false, the alpha is _t, so the sprites fade back in.
                _hi.HitBall.headSprite.alpha = (isScanning ? 1f - _t : _t);
                _hi.HitBall.bodySprite.alpha = (isScanning ? 1f - _t : _t);
            }, 0.5f)));
        });

        execInfo.otherObj.ForEach(go =>
        {
            go.SetActive(isScanning);
            var co = go.SafeGetComponent<ColorObject>();
            co.alpha = 0;

            coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
            {
                co.alpha = (isScanning ? _t : 1f - _t);
            }, 0.5f)));
        });

        yield return this.WaitForCoroutineGroup(coList);
    }

    void _XrayVision_ApplyDamage(XrayVisionInfo execInfo)
    {
        execInfo.hitTargets.ForEach(_hi =>
        {
            // Targets that are not isTargetChr are skipped entirely, with no hit stop, damage,
            // effect or sound.
            if (!_hi.HitStatus.isTargetChr()) { return; }

            HitStop.Instance.SetHitStop(_hi.HitId, HITTYPE.SKILL, true);

            // Damage is worked out for each target, with its own WeakHit flag, and the converted
            // result is added to the running total.
            var rawDamage = GetSkillDamageWeakCheck(_hi.HitId, _hi.WeakHit);
            var actualDamage = (int)ACTUAL_SP_UpdateDmage(_hi.HitId, G_SklUseID, rawDamage, -1, HIT_COUNT_TYPE.LAST);

            SetCharaPat(_hi.HitId, DISPPAT.DMAGE);
            _SetSkillHitEffect(execInfo.atkId, _hi.HitId, _hi.HitStatus.nowpos, 0.25f, false, _hi.WeakHit, execInfo.atkStatus);

            SetHitDmagePos(_hi.HitId, -1, actualDamage, false, false);
            execInfo.totalDamage += actualDamage;

            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
        });
    }

    /// <summary>
    /// An alive target qualifies in PvP only when it has a special ball or a KKD ball; outside PvP
    /// only bosses qualify. All qualifying animations run at the same time.
    /// </summary>
    IEnumerator _XrayVision_ApplyWeakPoint(XrayVisionInfo execInfo)
    {
        var coList = new List<Coroutine>();
        execInfo.hitTargets.ForEach(_hi =>
        {
            if (!_hi.HitStatus.isEnemyAlive) { return; }

            if (isPvpMode)
            {
                if (!_hi.HitStatus.chkSpecialBall() && !_hi.HitStatus.chkKKDBall()) { return; }
            }
            else
            {
                if (!_hi.HitStatus.isBoss) { return; }
            }

            coList.Add(StartCoroutine(_XrayVision_ApplyWeakPointAnimation(_hi)));
        });

        yield return this.WaitForCoroutineGroup(coList);
    }

    IEnumerator _XrayVision_ApplyWeakPointAnimation(SPHitInfo _hitInfo)
    {
        // Adds three weak entries at Jump offsets 2, 4 and 6 from the current weak ID, each with
        // first argument 3. The entries are 0.4s apart, so the whole step takes 1.2s per target.
        var curWeakId = _hitInfo.HitStatus.GetWeakID();

        _hitInfo.HitStatus.AddAdditionalWeak(3, curWeakId.Jump(2));
        _hitInfo.HitBall.SetWeakON();
        yield return this.WaitForFixedSeconds(0.4f);

        _hitInfo.HitStatus.AddAdditionalWeak(3, curWeakId.Jump(4));
        _hitInfo.HitBall.SetWeakON();
        yield return this.WaitForFixedSeconds(0.4f);

        _hitInfo.HitStatus.AddAdditionalWeak(3, curWeakId.Jump(6));
        _hitInfo.HitBall.SetWeakON();
        yield return this.WaitForFixedSeconds(0.4f);
    }

    IEnumerator _XrayVision_PlayOnomatope(XrayVisionInfo execInfo)
    {
        // Three onomatopoeia at random positions, 1.5s apart, spanning about 4.5s in total.
        for (int i = 0; i < 3; ++i)
        {
            float x = (float)NikuMath.GetRandF(100, JRS_RCVSTAND_X);
            float y = (float)NikuMath.GetRandF(140, 60);
            _StartSkillOnomatopoeia(execInfo.atkId, x, y);
            yield return this.WaitForFixedSeconds(1.5f);
        }
    }

    void _XrayVision_CleanUp(XrayVisionInfo execInfo)
    {
        // The info is cleaned first. Then each target that is still alive gets its rotation, pose
        // and idle back, before the attacker is restored.
        execInfo.CleanExecutionInfo();

        execInfo.hitTargets.ForEach(_hi =>
        {
            if (_hi.HitStatus.isEnemyAlive)
            {
                _hi.HitBall.SetOffsetRotZ(0);
                SetCharaPat(_hi.HitId, DISPPAT.WAIT);
                _hi.HitBall.ChgChrIdleON();
            }
        });

        SetCharaPat(G_SklUseID, DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0);
        _DispSpChrEffectDefaultChrId(true, execInfo.atkId);
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        execInfo.atkBall.ChgChrIdleON();
    }
    #endregion XrayVision Skill

    #region BuzzSaw Drive
    /// <summary>
    /// Public entry point for the buzz-saw phase.
    /// </summary>
    public void PhaseSP_BuzzSawDrive()
    {
        StartCoroutine(_PhaseSP_BuzzSawDrive());
    }
    IEnumerator _PhaseSP_BuzzSawDrive()
    {
        // The phase is set before the KUMO_SPD_WAIT delay, so it already reads SKLEXECWAIT during
        // that wait.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);

        var execInfo = new BuzzSawDriveInfo();
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        // The weak check and the skill damage are computed once, up front.
        // _BuzzSawDrive_ReadyPosition reuses skillDmg at the impact.
        execInfo.isWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true);
        execInfo.skillDmg = GetSkillDamageWeakCheck(G_SklHitID, execInfo.isWeakPoint);

        _BuzzSawDrive_Setup(execInfo);

        StartSP(SP_STARTMODE.MODE1VS1, true);

        yield return StartCoroutine(_BuzzSawDrive_ReadyPosition(execInfo));
        yield return StartCoroutine(_BuzzSawDrive_ShowRing(execInfo));
        yield return this.WaitForFixedSeconds(0.3f);

        yield return StartCoroutine(_BuzzSawDrive_Transform(execInfo));
        yield return StartCoroutine(StartToEndCutinCo());

        yield return StartCoroutine(_BuzzSawDrive_Attack(execInfo));
        yield return this.WaitForFixedSeconds(0.2f);

        // This call passes 0 damage. The skill damage was already sent through BKUP_SP_UpdateDmage
        // at the impact, and the value returned here is what spMobAnaStart receives.
        int totalDamage = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, 0, 0, HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false);
        yield return StartCoroutine(spMobAnaStart(totalDamage));

        _BuzzSawDrive_Cleanup(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    void _BuzzSawDrive_Setup(BuzzSawDriveInfo execInfo)
    {
        execInfo.atkBall.BackFireOFF();
        execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkBall.SetOffsetRotZ(0);
        // Life gauges are hidden only for sides where isMyClientEnemy is true.
        if (execInfo.atkStatus.isMyClientEnemy) { execInfo.atkLife.SetGuageDispOFF(); }

        execInfo.rcvBall.ChgChrIdleOFF();
        if (execInfo.rcvStatus.isMyClientEnemy) { execInfo.rcvLife.SetGuageDispOFF(); }

        _DispSpChrEffectJump(false, G_SklHitID, G_SklUseID);

        // BuzzSaw bike
        var skillPrefab = GetSkillEffect();
        // If the bike prefab is missing, the method returns here, so the ring is not created
        // either.
        if (skillPrefab == null) { return; }
        if ((execInfo.BikeObject = Instantiate(skillPrefab, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null) { return; }
        NGUITools.SetLayer(execInfo.BikeObject, execInfo.atkBall.gameObject.layer);
        execInfo.BikeObject.transform.parent = execInfo.atkBall.G_TransChrBase;
        execInfo.BikeObject.transform.Identify();
        // The bike sits under the attacker's character base at three times its size and stays
        // inactive until _BuzzSawDrive_Transform.
        execInfo.BikeObject.transform.localScale = Vector3.one * 3f;
        execInfo.BuzzSawBike = execInfo.BikeObject.GetComponentInChildren<BuzzSawBikeObject>();
        execInfo.BikeObject.SetActive(false);

        // ElecRing
        var ringPrefab = this._GetSpOtherEffectPrefab("ElectricRing", "1");
        if (ringPrefab == null) { return; }
        if ((execInfo.RingObject = Instantiate(ringPrefab, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null) { return; }
        NGUITools.SetLayer(execInfo.RingObject, ParticleEffect.Instance.gameObject.layer);
        // The ring is parented to this sequence at the origin, scaled by 4 and kept inactive until
        // _BuzzSawDrive_ShowRing.
        execInfo.RingObject.transform.parent = this.transform;
        execInfo.RingObject.transform.localPosition = Vector3.zero;
        execInfo.RingObject.transform.localScale = Vector3.one * 4f;
        execInfo.ElectricRing = execInfo.RingObject.GetComponentInChildren<ElectricRingObject>();
        execInfo.RingObject.SetActive(false);

    }

    IEnumerator _BuzzSawDrive_ReadyPosition(BuzzSawDriveInfo execInfo)
    {
        var atkStatus = execInfo.atkStatus;
        var atkBall = execInfo.atkBall;

        var rcvStatus = execInfo.rcvStatus;
        var rcvBall = execInfo.rcvBall;

        Vector3 rcvStartPos = rcvStatus.nowpos;
        Vector3 atkStartPos = atkStatus.nowpos;
        // Both characters are moved to the same point, 120 above the origin.
        Vector3 atkLandingPos = (Vector3.zero + Vector3.up * 120f);
        Vector3 rcvLandingPos = (Vector3.zero + Vector3.up * 120f);

        // attacker squash on ground
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            // The vertical body scale follows a linear wave starting at 1 with 0.75 as its other
            // end. The position is lowered by (1 - p) * sizeH; for example, p = 0.75 with sizeH 40
            // lowers it by 10.
            var p = NikuMath.LerpWave(1f, 0.75f, _t, NikuMath.EASINGWAVE.LinearWave);

            atkBall.SetBodyScale(new Vector2(1.0f, p));
            atkStatus.setNowPos(new Vector3(atkStartPos.x, atkStartPos.y - ((1f - p) * atkStatus.sizeH)));

        }, 0.2f));

        // attacker jump to sky
        RingCamera.ZoomInFree(execInfo.centerPos.x, execInfo.centerPos.y + 100f, 0.25f);

        bool hasSwitchPose = false;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            // The height offset is eased with QuadOut on the wave value, reaching at most 800.
            // Both characters share it while their base positions slide linearly to the landing
            // point.
            var p = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
            var offset = NORVIRIX.Fade.Lerp(0f, 800f, p, NORVIRIX.Easing.QuadOut);

            var atkPos = NORVIRIX.Fade.Lerp(atkStartPos, atkLandingPos, _t, NORVIRIX.Easing.Linear);
            atkStatus.setNowPos(atkPos);
            atkBall.SetOffsetPos(Vector2.up * offset);

            // recoiler
            var rcvPos = NORVIRIX.Fade.Lerp(rcvStartPos, rcvLandingPos, _t, NORVIRIX.Easing.Linear);
            rcvStatus.setNowPos(rcvPos);
            rcvBall.SetOffsetPos(Vector2.up * offset);

            if (_t > 0.5f && !hasSwitchPose)
            {
                atkStatus.SetCharaPat(DISPPAT.ATACK);
            }

            // The receiver turns linearly from 0 to 90 degrees over the 0.5s jump.
            var rot = NORVIRIX.Fade.Lerp(0f, 90f, _t, NORVIRIX.Easing.Linear);
            rcvBall.SetOffsetRotZ(rot, true);

        }, 0.5f));

        // recoiler impact on ground
        G_BoundEffect.SetBoundEx(150d, DEVIL_WAIT_TIME, false, 1);

        rcvStatus.SetCharaPat(DISPPAT.DMAGE);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);

        // The damage number is shown at the moment the receiver hits the ground, using the
        // skillDmg stored at the start of the skill.
        var targetDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 1, HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, targetDamage, false, false);
        yield return this.WaitForFixedSeconds(0.2f);

        atkStatus.SetCharaPat(DISPPAT.WAIT);
    }

    IEnumerator _BuzzSawDrive_ShowRing(BuzzSawDriveInfo execInfo)
    {
        execInfo.RingObject.SetActive(true);

        // Sorting is turned off and 0.1s is allowed to pass before fixed priorities are set. With
        // priority 852, the ring's render queue is 3952, the receiver's priority is 862 and the
        // attacker's is 872.
        SortFlag = false;
        yield return this.WaitForFixedSeconds(0.1f);

        var priority = 852;
        execInfo.ElectricRing.RenderQueue = 3100 + priority;
        execInfo.rcvBall.SetPriority(priority + 10);
        execInfo.atkBall.SetPriority(priority + 20);

        // The enumerator returned by BuildRing is yielded directly instead of being wrapped in
        // StartCoroutine.
        yield return execInfo.ElectricRing.BuildRing();
    }

    IEnumerator _BuzzSawDrive_Transform(BuzzSawDriveInfo execInfo)
    {
        var atkStatus = execInfo.atkStatus;
        var atkBall = execInfo.atkBall;

        var atkLandingPos = (Vector2.zero + Vector2.right * 200f + Vector2.up * 175f);
        // The attacker jumps to (200, 175) and the coroutine waits until it is ready. Only then is
        // its body hidden and the bike shown in its place.
        atkBall.SetCommonJumpTurnTo(atkLandingPos, 300f, 2f, 0f, 1);
        yield return StartCoroutine(atkBall.WaitForConfReady());

        atkBall.SetBodyDispOFF();
        execInfo.BikeObject.SetActive(true);

        yield return this.WaitForFixedSeconds(0.2f);
    }
    #endregion BuzzSaw Drive
}
