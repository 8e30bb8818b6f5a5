/*
 * Drives special-skill attacks in a battle sequence: one skill's final and area-damage hits, the
 * Powerful Narayama Backbreaker, and the Death Penalty combo. Each skill starts from a public
 * entry point that builds a per-use info object from G_SklUseID and G_SklHitID. That object
 * carries the attacker and receiver status, balls, positions and spawned effects through a chain
 * of coroutines. Each step is awaited with yield return unless it is deliberately started
 * alongside the next. Damage is committed near the end through the SP damage update, then a damage
 * popup and spMobAnaStart play, and the phase is set to TURNEND once cleanup is done.
 */
using System.Collections;
using UnityEngine;

public partial class SeqBattle {

    private void KillerCoilHeadAttackDamageLast(KillerCoilHeadAttackInfo _sklInfo) {
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
        G_BoundEffect.SetBoundEx(50, 0.2f, false);
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1, 1);
        _sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        // The receiver's skill damage is read before the update, so the popup shows only what this
        // hit added. For example, 300 before and 420 returned by the update gives a popup of 120.
        int backupDamage = _sklInfo.rcvStatus.getSklDmage();
        // Hit count 11 is passed with HIT_COUNT_TYPE.LAST, and the returned total is kept in
        // allDamage on the info object.
        _sklInfo.allDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 11, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.allDamage - backupDamage);
    }

    private void KillerCoilHeadAttackDamageArea(KillerCoilHeadAttackInfo _sklInfo) {
        ShowCommonShockWaveEffect(_sklInfo, _sklInfo.rcvStatus.nowpos, _sklInfo.shockWaveRadius);
        ShockWaveHitCheckAndDamageWithAddStatusVs1(_sklInfo, _sklInfo.rcvStatus.nowpos, _sklInfo.shockWaveRadius, 3, false);
        _StartSkillOnomatopoeia(_sklInfo.atkId, 30, 50);
        // A crack gimmick is left at the receiver's position.
        GimicManager.Instance.SetGimicPrefab(_sklInfo.rcvStatus.nowpos.x, _sklInfo.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f);
    }


    // === POWERFUL_NARAYAMA_BACKBREAKER SKILL BASE PHASES AND COROUTINES ===

    public void PhaseSPPowerfulNarayamaBackBreaker() {
        // Only launches the coroutine. The turn ends when PhaseSPPowerfulNarayamaBackBreakerCo
        // sets PHASE_STS.TURNEND.
        StartCoroutine(PhaseSPPowerfulNarayamaBackBreakerCo());
    }

    IEnumerator PhaseSPPowerfulNarayamaBackBreakerCo() {
        PowerfulNarayamaBackBreakerInfo execInfo = new PowerfulNarayamaBackBreakerInfo();
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        // The outcome is drawn once per use, before any visuals. It is true only when the value
        // drawn between 0 and 1 is above 0.7. Later it picks the cut-in and tells the aura and
        // flash whether to show success.
        execInfo.isSuccess = (NikuMath.GetRandFloatLogic(0f, 1f) > 0.7f);
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Create the flash effect
        execInfo.flashEffect = new SpSkillEffect<CharaFlash>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Flash");
        // The flash is placed at the attacker but stays inactive until
        // PowerfulNarayamaBackBreakerAuraIN enables it on success.
        execInfo.flashEffect.localPosition = execInfo.atkStatus.nowpos;

        execInfo.atkBall.BackFireOFF();
        execInfo.atkBall._BossBackFireOff();

        bool tmpweak = ChkHitWeak(execInfo.rcvId, execInfo.atkId);
        // The weak-hit result is computed once and reused. It scales the base damage here and
        // picks the hit effect in PowerfulNarayamaBackBreakerDamage.
        int skldamage = GetSkillDamageWeakCheck(execInfo.rcvId, tmpweak);
        // The attack rate scales the damage. For example, 1000 at rate 1.5 becomes 1500.
        skldamage = (int)NikuMath.MulIntFloat(skldamage, execInfo.attackRate);
        // Setup must run before AuraIN, because it creates the AuraScript that AuraIN and AuraOUT
        // test for null.
        PowerfulNarayamaBackBreakerSetup(execInfo);

        // Pull the attacker close to the opponent.
        yield return StartCoroutine(PowerfulNarayamaBackBreakerNearRcvChara(execInfo));
        // Lift the opponent onto the attacker.
        yield return StartCoroutine(PowerfulNarayamaBackBreakerCharryRcvChara(execInfo));
        // Play the aura in.
        yield return StartCoroutine(PowerfulNarayamaBackBreakerAuraIN(execInfo));

        // The camera zooms onto the receiver, which by this point sits on the attacker's shoulder.
        RingCamera.ZoomInFree(execInfo.rcvStatus.nowpos.x, execInfo.rcvStatus.nowpos.y, 0.25f);
        yield return this.WaitForFixedSeconds(1.0f);
        // A successful roll plays the sub cut-in with argument 1. Otherwise the standard cut-in
        // plays.
        if (execInfo.isSuccess) {
            yield return StartCoroutine(StartToEndSubCutinCo(1));
        } else {
            yield return StartCoroutine(StartToEndCutinCo());
        }

        yield return this.WaitForFixedSeconds(0.2f);

        yield return this.WaitForFixedSeconds(0.2f);
        yield return StartCoroutine(TowerBridgeNakedArchedRcvChara(execInfo));
        int alldamage = 0;
        // The callback writes the total into the local alldamage before the damage coroutine
        // finishes, so spMobAnaStart below receives the committed value.
        yield return StartCoroutine(PowerfulNarayamaBackBreakerDamage(execInfo, skldamage, tmpweak, (_t)=>{ alldamage = _t; }));
        yield return StartCoroutine(PowerfulNarayamaBackBreakerAuraOUT(execInfo));
        yield return StartCoroutine(spMobAnaStart(alldamage));
        yield return StartCoroutine(PowerfulNarayamaBackBreakerExit(execInfo));
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    IEnumerator PowerfulNarayamaBackBreakerNearRcvChara(TowerBridgeNakedInfo _param) {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // This is the angle from the receiver toward the attacker. The attacker is then placed
        // along it, so it approaches from its own side.
        double tmpdir = NikuMath.GetPoint2Ang(_param.rcvPos, _param.atkPos);
        var enpos = _param.rcvPos;
        var mypos = _param.atkPos;
        float chrsize = _param.atkStatus.sizeH + _param.rcvStatus.sizeH;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            // The gap shrinks from the sum of both half-heights to 70% of it over 0.1 s. For
            // example, 40 + 30 = 70 closes to 49.
            float dist = NORVIRIX.Fade.Lerp(chrsize, chrsize * 0.7f, _t, NORVIRIX.Easing.Linear);
            _param.atkStatus.setNowPos(enpos + (Vector3)NikuMath.GetAng2Vect(dist, tmpdir));
        }, 0.1f, false));
        yield return this.WaitForFixedSeconds(1.0f);
    }

    IEnumerator PowerfulNarayamaBackBreakerCharryRcvChara(TowerBridgeNakedInfo _param) {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The damage pose is set and the receiver's gauge and shadow are hidden while it is
        // carried.
        SetCharaPat(_param.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);
        if (ChkMyClientEnemy(_param.rcvId)) {
            _param.rcvLife.SetGuageDispOFF();
        }
        _param.rcvBall.SetShadowOFF();

        var enpos = _param.rcvPos;
        var mypos = _param.atkPos;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            _param.rcvBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, 60f, _t, NORVIRIX.Easing.Linear));
            // The receiver slides to a point above and beside the attacker, scaled by 1.7 times
            // the attacker's height. With sizeH 40 the offset is (0.5, 0.8) × 68 = (34, 54.4). It
            // tilts from 0 to 60 degrees over 0.15 s.
            _param.rcvStatus.setNowPos(NORVIRIX.Fade.Lerp(enpos, mypos + new Vector3(0.5f, 0.8f) * (_param.atkStatus.sizeH * 1.7f), _t, NORVIRIX.Easing.Linear));
        }, 0.15f, false));
    }

    void PowerfulNarayamaBackBreakerSetup(PowerfulNarayamaBackBreakerInfo execInfo) {
        // Starts SP in 1-vs-1 mode and hides the jump effects of both characters.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
        _DispSpChrEffectJump(false, execInfo.atkId, execInfo.rcvId);

        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.rcvBall.ChgChrIdleOFF();
        // Create the aura effect on the attacker.
        GameObject mdl = GetSkillEffect();
        // If no skill effect prefab exists, AuraObject and AuraScript stay unset. AuraIN and
        // AuraOUT then return at once, and the attacker is never hidden.
        if (mdl != null) {
            execInfo.AuraObject = Instantiate(mdl, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
            if (execInfo.AuraObject != null) {
                NGUITools.SetLayer(execInfo.AuraObject, execInfo.atkBall.gameObject.layer);
                // Parenting to the head's parent makes the aura follow the attacker's ball.
                execInfo.AuraObject.transform.parent = execInfo.atkBall.G_BallHeadTrn.parent;
                execInfo.AuraObject.transform.Identify();
                execInfo.AuraScript = execInfo.AuraObject.GetComponent<PowerfulNarayamaEffect>();
                // The aura is told the rolled outcome so its animation can match the cut-in.
                execInfo.AuraScript.SetIsSuccess(execInfo.isSuccess);
            }
        }
    }

    IEnumerator PowerfulNarayamaBackBreakerExit(PowerfulNarayamaBackBreakerInfo execInfo) {
        // Destroy in-play objects.
        execInfo.PowerfulNarayamaBackBreakerClean();
        execInfo.flashEffect.Destroy();
        execInfo.atkBall.ChgChrIdleON();

        // Return effects and sprite settings to work as normal.
        _DispSpChrEffectJump(true, execInfo.atkId);
        // Only a receiver still alive is returned to the wait pose, unrotated and idle. A defeated
        // receiver keeps its final pose.
        if (isChrAlive(execInfo.rcvId)) {
            SetCharaPat(execInfo.rcvId, NIKU_ENUMS.DISPPAT.WAIT);
            _DispSpChrEffectJump(true, execInfo.rcvId);
            execInfo.rcvBall.SetOffsetRotZ(0);
            execInfo.rcvBall.ChgChrIdleON();
        }

        RingCamera.ZoomOUT(0.25f);
        // The wait matches the 0.25 s zoom-out, so the turn ends after the camera settles.
        yield return this.WaitForFixedSeconds(0.25f);
    }

    IEnumerator PowerfulNarayamaBackBreakerAuraIN(PowerfulNarayamaBackBreakerInfo execInfo) {
        if (execInfo.AuraScript == null) {
            yield break;
        }

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_159, 1f);

        execInfo.AuraScript.PlayAuraAnimeIN();
        // Polls once per fixed update until the aura's IN animation reports finished.
        while (execInfo.AuraScript.IsAuraAnime) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // The attacker is hidden behind the aura here. PowerfulNarayamaBackBreakerAuraOUT shows it
        // again before playing the OUT animation.
        execInfo.atkBall.SetCharaDispOFF();

        if (execInfo.isSuccess) {
            execInfo.flashEffect.SetActive(true);
        }

        yield return this.WaitForFixedSeconds(1.0f);
        yield break;
    }

    IEnumerator PowerfulNarayamaBackBreakerAuraOUT(PowerfulNarayamaBackBreakerInfo _sklInfo) {
        if (_sklInfo.AuraScript == null) {
            yield break;
        }
        _sklInfo.atkBall.SetCharaDispON();

        _sklInfo.AuraScript.PlayAuraAnimeOUT();
        while (_sklInfo.AuraScript.IsAuraAnime) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        yield break;
    }

    IEnumerator PowerfulNarayamaBackBreakerDamage(PowerfulNarayamaBackBreakerInfo _sklInfo, int _skldamage, bool _tmpweak, System.Action<int /* allDamage */> _callback) {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        _StartSkillOnomatopoeia(_sklInfo.rcvId, 100, 120);
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.25f, false, _tmpweak, _sklInfo.rcvStatus, 1, 1);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_30, 1f);
        G_BoundEffect.SetBoundEx(40, 0.5f, true, 15, false);

        _sklInfo.rcvBall.SetShadowON();
        // The receiver lands on the far side from the attacker's half of the ring. If the attacker
        // is at x < 0, the offset points right by sizeH × 1.7, for example 68 for sizeH 40.
        // Otherwise it points left.
        Vector3 endPos = (_sklInfo.atkPos.x < 0 ? Vector3.right : Vector3.left) * _sklInfo.atkStatus.sizeH * 1.7f;
        // From the 90-degree start, 450 gives exactly one full turn. An attacker on the left side
        // uses KMO_TURN_ROT instead.
        float endAng = _sklInfo.atkPos.x < 0 ? KMO_TURN_ROT : 450f;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            _sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(_sklInfo.rcvPos, _sklInfo.atkPos + endPos, _t, NikuEase.EASING.Linear));
            _sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(90, endAng, _t, NikuEase.EASING.Linear));
            // The vertical offset follows LerpWave between 0 and 100 over the same 0.4 s as the
            // move and spin.
            _sklInfo.rcvBall.SetOffsetPos(new Vector2(0f, NikuMath.LerpWave(0f, 100f, _t, NikuMath.EASINGWAVE.LinearWave)));
        }, 0.4f, false));

        if(ChkMyClientEnemy(_sklInfo.rcvId)) {
            _sklInfo.rcvLife.SetGuageDispON();
        }
        // The damage is committed with hit count -1, after the throw animation ends and the gauge
        // is shown again.
        int allDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _skldamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        int backupDamage = _sklInfo.rcvStatus.getSklDmage();
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, allDamage - backupDamage);
        // Hands the total back to PhaseSPPowerfulNarayamaBackBreakerCo for spMobAnaStart.
        _callback(allDamage);
    }


    // === MAIN DEATH PENALTY SKILL BASE PHASES AND COROUTINES ===

    public void PhaseDeathPenaltyStart() {
        _PhaseDeathPenaltyStart();
    }

    public void DeathPenaltySkillArrow(bool _firstFlag) {
        _UpdateTagergetArrow(_firstFlag);
    }

    void _PhaseDeathPenaltyStart() {
        DeathPenaltyInfo execInfo = new DeathPenaltyInfo();
        execInfo.Initialize(G_SklUseID,G_SklHitID);
        // Starts SP without the flag Setup passes as true. The phase is set to SKLEXECWAIT before
        // the coroutine starts, and the coroutine sets TURNEND at the end.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1,false);

        // The attacker is reset to the wait pose with no rotation before the sequence moves it.
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        StartCoroutine(PhaseDeathPenaltyStartCo(execInfo));
    }

    IEnumerator PhaseDeathPenaltyStartCo(DeathPenaltyInfo execInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _DeathPenalty_Preparation(execInfo);
        // The steps run strictly in order. The attacker jumps to TechStartPos, black holes and
        // body copies appear, the receiver moves to the ring centre, the cut-in plays, and then
        // the combo runs.
        yield return StartCoroutine(_DeathPenalty_SetupPosition(execInfo));
        yield return StartCoroutine(_DeathPenalty_SpreadBlackholes(execInfo));
        yield return StartCoroutine(_DeathPenalty_MoveShadow(execInfo));
        yield return StartCoroutine(StartToEndCutinCo());
        yield return StartCoroutine(_DeathPenalty_Combo(execInfo));
        yield return this.WaitForFixedSeconds(0.2f);

        execInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0);

        yield return StartCoroutine(_DeathPenalty_Resolve(execInfo));
        // The total returned by the update feeds the crowd animation.
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        _DeathPenalty_Cleanup(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    void _DeathPenalty_Preparation(DeathPenaltyInfo execInfo) {
        // Prepare beginning of throw
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.atkBall.BackFireOFF();
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.rcvBall.BackFireOFF();
        // Both characters' back fire, idle motion, weak marker and, for an LBoss receiver, boss
        // fire are turned off so the staged sprites are not overlaid.
        execInfo.rcvBall.BackFireStop();
        if (execInfo.rcvStatus.isLBoss) {
            execInfo.rcvBall._DispBossFire(false);
        }
        execInfo.rcvBall.SetWeakOFF();
        execInfo.rcvBall.ChgChrIdleOFF();
        _DispSpChrEffectJump(false, execInfo.atkId, execInfo.rcvId);
    }

    IEnumerator _DeathPenalty_SetupPosition(DeathPenaltyInfo execInfo) {
        execInfo.atkBall.SetCommonJumpTo(execInfo.TechStartPos, 200, 3f);
        // Waits for the jump to report ready before zooming onto both characters.
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
        yield return this.WaitForFixedSeconds(0.2f);

        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.25f);

        Vector2 targetFeetPos = execInfo.rcvStatus.nowpos2 + Vector2.down * execInfo.rcvStatus.sizeH;
        yield return StartCoroutine(execInfo.rcvBall.ShadowScaleOut(0.5f, 2.5f, 2.5f, 1f, NORVIRIX.Easing.QuadOut));

        // The receiver's shadow widens, then the receiver sinks over 0.2 s before the camera zooms
        // back out.
        yield return StartCoroutine(execInfo.rcvBall.SetOffsetSinkMoveDeathPenalty(0.2f));
        RingCamera.ZoomOUT(0.25f);
    }

    IEnumerator _DeathPenalty_SpreadBlackholes(DeathPenaltyInfo execInfo) {
        float duration = 0.4f;
        float atkSize = execInfo.atkStatus.sizeH;
        float rcvSize = execInfo.rcvStatus.sizeH;
        float atkBoundDistance = atkSize + PB_1ST_JUMP_HEIGHT;
        float blackholeScale = execInfo.atkStatus.chrScale;
        Vector2 originPos = execInfo.atkStatus.nowpos2;
        // The left black hole sits at (-300, 85), pushed right by the attacker's height plus
        // PB_1ST_JUMP_HEIGHT and down by its height.
        Vector2 leftEndPos = new Vector2(-300, 85) + Vector2.right * atkBoundDistance + Vector2.down * atkSize;
        // The right black hole sits at (300, -260), pulled left and raised by the same bound
        // distance.
        Vector2 rightEndPos = new Vector2(300, -260) + Vector2.left * atkBoundDistance + Vector2.up * atkBoundDistance;

        execInfo.BlackHoles[1].localPosition = leftEndPos;
        execInfo.BlackHoles[2].localPosition = rightEndPos;
        execInfo.BlackHoles[1].SetActive(true);
        execInfo.BlackHoles[2].SetActive(true);

        // Scale in the black holes at the left and right positions
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            float scale = NikuEase.Lerp(0f, 1.5f * blackholeScale, _t, NikuEase.EASING.BackOut);
            execInfo.BlackHoles[1].localScale = Vector3.one * scale;
            execInfo.BlackHoles[2].localScale = Vector3.one * scale;
        }, duration, false));

        // Bring out the left body...
        Vector2 targetFeetPos = execInfo.atkStatus.nowpos2 + Vector2.down * execInfo.atkStatus.sizeH;
        execInfo.LeftBody.localPosition = leftEndPos + Vector2.up * atkSize;
        execInfo.LeftBody.script.Initialize(execInfo.atkStatus, true);
        execInfo.LeftBody.SetActive(true);
        // The left body's surfacing is not awaited. It runs alongside the right body's, which is
        // awaited.
        StartCoroutine(execInfo.LeftBody.script.SetOffsetSurfaceMoveDeathPenalty(0.2f));
        // ... and the right body
        execInfo.RightBody.localPosition = (rightEndPos + Vector2.up * atkSize);
        execInfo.RightBody.script.Initialize(execInfo.atkStatus, true);
        execInfo.RightBody.SetActive(true);
        yield return StartCoroutine(execInfo.RightBody.script.SetOffsetSurfaceMoveDeathPenalty(0.2f));

        // Shrink the black holes back down.
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            float curScale = NikuEase.Lerp(blackholeScale * 1.5f, 1f * blackholeScale, _t, NikuEase.EASING.BackIn);
            // ForEach rescales every entry in BlackHoles, not only indices 1 and 2, down to 1× the
            // character scale over 0.5 s. The shrink is not awaited.
            execInfo.BlackHoles.ForEach((obj) => { obj.localScale = Vector3.one * curScale; });
        }, 0.5f, false));

        // Reparenting makes each hole travel with its body when that body moves later in the
        // combo.
        execInfo.BlackHoles[1].obj.transform.parent = execInfo.LeftBody.obj.transform;
        execInfo.BlackHoles[2].obj.transform.parent = execInfo.RightBody.obj.transform;

        // Show the dummy body in place of the attacker
        execInfo.DummyBody.localPosition = execInfo.atkStatus.nowpos;
        execInfo.DummyBody.script.Initialize(execInfo.atkStatus, true);
        execInfo.DummyBody.SetActive(true);
        yield return YieldInstructionCache.WaitForEndOfFrame;

        execInfo.atkBall.headSprite.alpha = 0f;
        execInfo.atkBall.bodySprite.alpha = 0f;
    }

    IEnumerator _DeathPenalty_MoveShadow(DeathPenaltyInfo execInfo) {
        var startPos = execInfo.rcvStatus.nowpos2;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            // The receiver's status and ball are both moved to the ring centre over 0.5 s with
            // QuadOut easing.
            var nowPos = NikuEase.Lerp(startPos, NIKU.RING_CENTER_POS2, _t, NikuEase.EASING.QuadOut);
            execInfo.rcvStatus.setNowPos(nowPos);
            execInfo.rcvBall.SetPos(nowPos);
        }, 0.5f, false));
    }

    IEnumerator _DeathPenalty_ThrowOutEnemy(DeathPenaltyInfo execInfo) {
        float rcvSize = execInfo.rcvStatus.sizeH;
        execInfo.rcvBall.SetShadowON();
        yield return StartCoroutine(execInfo.rcvBall.ShadowScaleOut(0.3f, 2.5f, 2.5f, 1f, NORVIRIX.Easing.QuadOut));

        execInfo.rcvBall.ChgChrIdleOFF();
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        // The receiver surfaces over DEVIL_WAIT_TIME. The shadow shrink back to scale 1 that
        // follows is not awaited and runs during the rise.
        yield return StartCoroutine(execInfo.rcvBall.SetOffsetSurfaceMoveDeathPenalty(DEVIL_WAIT_TIME));
        StartCoroutine(execInfo.rcvBall.ShadowScaleOut(0.5f, 1f, 1f, 1f, NORVIRIX.Easing.QuadOut));

        // Animate spinning and raise up into the air.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            // Fly up high
            float dist = NikuEase.Lerp(0f, ARROW_LX3, _t, NikuEase.EASING.QuadOut);
            execInfo.rcvBall.SetOffsetPos(Vector2.up * dist);
            // Spin once
            float rot = NikuEase.Lerp(0f, -360f, _t, NikuEase.EASING.QuadInOut);
            execInfo.rcvBall.SetOffsetRotZ(rot);
        }, 0.5f, false));
    }

    IEnumerator _DeathPenalty_Combo(DeathPenaltyInfo execInfo) {
        // Begin adjacent throw animation
        yield return StartCoroutine(_DeathPenalty_ThrowOutEnemy(execInfo));
        yield return this.WaitForFixedSeconds(0.2f);

        // Pull back the left body
        StartCoroutine(_DeathPenalty_Pullback(execInfo));
        yield return this.WaitForFixedSeconds(0.1f);
        
        // Drop the enemy
        StartCoroutine(_DeathPenalty_EnemyFall(execInfo));
        yield return this.WaitForFixedSeconds(0.2f);

        yield return StartCoroutine(_DeathPenalty_FirstStrike(execInfo));
        // The knockback of 150 over 0.4 s is not awaited. It runs alongside the wait and the
        // uppercut that follow.
        StartCoroutine(_DeathPenalty_Knockback(execInfo.rcvStatus, 150f, 0.4f));

        yield return this.WaitForFixedSeconds(0.1f);
        yield return StartCoroutine(_DeathPenalty_Uppercut(execInfo));
        yield return StartCoroutine(_DeathPenalty_EnemyKnockedUp(execInfo));
        yield return StartCoroutine(_DeathPenalty_GrabEnemy(execInfo));
        yield return StartCoroutine(_DeathPenalty_DropKick(execInfo));
    }

    IEnumerator _DeathPenalty_Pullback(DeathPenaltyInfo execInfo) {
        Vector2 leftStartPos = execInfo.LeftBody.localPosition;
        var leftEndPos = new Vector2(-300, 85);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            execInfo.LeftBody.localPosition = NikuEase.Lerp(leftStartPos, leftEndPos, _t, NikuEase.EASING.QuadOut);
        }, 0.3f, false));
    }

    IEnumerator _DeathPenalty_EnemyFall(DeathPenaltyInfo execInfo) {
        execInfo.rcvBall.ChgChrIdleOFF();
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            // Fly back down faster
            float dist = NikuEase.Lerp(ARROW_LX3, 0f, _t, NikuEase.EASING.QuadIn);
            execInfo.rcvBall.SetOffsetPos(Vector2.up * dist);
            // Spin 3.25 times
            float rot = NikuEase.Lerp(0f, 1170f, _t, NikuEase.EASING.Linear);
            execInfo.rcvBall.SetOffsetRotZ(rot);
        }, 0.4f, false));
    }

    IEnumerator _DeathPenalty_FirstStrike(DeathPenaltyInfo execInfo) {
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        execInfo.LeftBody.script.Initialize(execInfo.atkStatus, true);
        // The left body is rotated 90 degrees and driven toward a point one attacker height left
        // of the ring centre. The hit lands 0.2 s into that 0.4 s lunge.
        execInfo.LeftBody.localRotation = Quaternion.Euler(Vector3.forward * 90f);
        Vector2 leftStartPos = execInfo.LeftBody.localPosition;
        Vector2 leftEndPos = NIKU.RING_CENTER_POS2 + Vector2.left * (execInfo.atkStatus.sizeH);
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            execInfo.LeftBody.localPosition = NikuEase.Lerp(leftStartPos, leftEndPos, _t, NikuEase.EASING.QuadIn);
        }, 0.4f, false));
        yield return this.WaitForFixedSeconds(0.2f);

        SetCharaPat(execInfo.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, false, execInfo.atkStatus, 1, 1);

        // This strike records damage through BKUP_SP_UpdateDmage with hit count 5 and its result,
        // not a difference, goes to the popup.
        int dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, G_SklUseID, (int)GetSkillDmage(execInfo.rcvId), 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg);

        Vector2 jumpBackPos = new Vector2(-200, 85);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.LeftBody.script.Initialize(execInfo.atkStatus, true);
        execInfo.LeftBody.localRotation = Quaternion.Euler(Vector3.forward * 0f);
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            execInfo.LeftBody.localPosition = NikuEase.Lerp(leftEndPos, jumpBackPos, _t, NikuEase.EASING.QuadIn);
            // The jump back to (-200, 85) adds a hop from LerpWave between 0 and 100 over 0.3 s.
            // The coroutine returns without waiting for it.
            float hop = NikuEase.LerpWave(0f, 100f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0);
            execInfo.LeftBody.script.SetOffsetPos(Vector2.up * hop);
        }, 0.3f, false));
    }

    IEnumerator _DeathPenalty_Knockback(ChrStatus targetStatus, float horizontalOffset, float duration) {
        ChrBall targetBall = targetStatus.chrBall;
        var startPos = targetStatus.nowpos;
        var endPos = startPos + Vector3.right * horizontalOffset;
        // The spin direction follows the push. A positive offset such as 150 spins to -450
        // degrees, one and a quarter turns, and a negative offset spins to +450.
        float endAngle = horizontalOffset >= 0 ? -450f : 450f;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) => {
            var nowPos = NORVIRIX.Fade.Lerp(startPos, endPos, t, NORVIRIX.Easing.QuadOut);
            // Only the status position is moved here, and the rotation goes through the ball's Z
            // offset.
            targetStatus.setNowPos(nowPos);
            var nowAngle = NORVIRIX.Fade.Lerp(0f, endAngle, t, NORVIRIX.Easing.QuadInOut);
            targetBall.SetOffsetRotZ(nowAngle);
        }, duration, false));
    }
}
