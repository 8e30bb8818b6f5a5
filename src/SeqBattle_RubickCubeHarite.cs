/*
 * Runs the Rubick Cube Harite special move as a chain of coroutines led by RubickCubeHariteMain.
 * Each step is awaited in turn, and all of them share one RubickCubeHariteInfo built from the
 * skill user and hit IDs. After the camera zoom, the cut-in and the receiver's knock-back, setup
 * works out the weak-point damage, hides effects and gauges for both fighters, and creates the
 * slap and cube-face effects. The attacker then slaps from four directions and jumps back to the
 * smash start position. The receiver tips over, and damage is applied once. The exit destroys the
 * effects and restores the camera, gauges and idle state, but restores the receiver only if it is
 * still alive.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using NORVIRIX;


public partial class SeqBattle : UIBase {
    #region RubickCubeHarite

    public void PhaseSP_RubickCubeHarite() {
        StartCoroutine(RubickCubeHariteMain());
    }

    private IEnumerator RubickCubeHariteMain() {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        RubickCubeHariteInfo spInfo = new RubickCubeHariteInfo(G_SklUseID, G_SklHitID);

        yield return StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(spInfo.rcvId, spInfo.atkId));

        yield return StartCoroutine(StartToEndCutinCo());

        // Setup waits until the receiver has finished its knock-back.
        yield return StartCoroutine(spInfo.rcvBall.WaitKnockBack());

        RubickCubeHariteSetup(spInfo);

        yield return StartCoroutine(RubickCubeHariteHariteAction(spInfo));

        yield return StartCoroutine(RubickCubeHariteReturnMove(spInfo));

        yield return StartCoroutine(RubickCubeHariteEnemyDown(spInfo));

        yield return StartCoroutine(RubickCubeHariteDamageAction(spInfo));

        yield return StartCoroutine(spMobAnaStart(spInfo.totalDamage));

        yield return StartCoroutine(RubickCubeHariteExit(spInfo));

        SetPhaseSts(PHASE_STS.TURNEND);
        yield break;
    }

    private void RubickCubeHariteSetup(RubickCubeHariteInfo _spInfo) {

        _spInfo.isHitWeakPoint = ChkHitWeak(_spInfo.rcvId, _spInfo.atkId, -1, true, false);
        _spInfo.hitDamage = GetSkillDamageWeakCheck(_spInfo.rcvId, _spInfo.isHitWeakPoint);

        _DispSpChrEffectDefault(false);
        // Effects are turned off for both fighters here. The exit turns them back on one ID at a
        // time, so a dead receiver stays off.
        RubickCubeHariteAllEffectsOnOff(false, _spInfo.atkId, _spInfo.rcvId);

        _spInfo.atkLife.HideDamageAnime();
        _spInfo.rcvLife.HideDamageAnime();

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);

        // The slap effect is parented to the attacker's chr base with its scale normalized, and
        // the cube face is parented to the receiver's head.
        _spInfo.HariteEffect = new SpSkillEffect<RubickCubeHariteAnime>(_spInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
        _spInfo.HariteEffect.transform.NormalizeChrBaseScale();

        _spInfo.CubeFaceEffect = new SpSkillEffect<GameObject>(_spInfo.rcvBall.G_BallHeadTrn.gameObject, SpSkillEffectPrefabType.Other, "CubeFace");
    }

    /// <summary>
    /// For every listed ID this sets boss fire and weak status to the flag, and switches the life
    /// gauge, idle animation and back fire together. With no IDs it does nothing.
    /// </summary>
    private void RubickCubeHariteAllEffectsOnOff(bool _b, params int[] _ids) {

        foreach (int id in _ids) {

            ChrStatus rcvStatus = G_Ring.ChrList[id];
            ChrBall rcvBall = G_ChrBall[id];

            rcvBall._DispBossFire(_b);
            rcvBall.SetWeakStatus(_b);

            if (_b) {
                rcvStatus.ShowLifeGaugeIfMyClientEnemy();
                rcvBall.ChgChrIdleON();
                rcvBall.BackFireReStart();
            } else {
                rcvStatus.HideLifeGaugeIfMyClientEnemy();
                rcvBall.ChgChrIdleOFF();
                rcvBall.BackFireStop();
            }
        }
    }

    private IEnumerator RubickCubeHariteHariteAction(RubickCubeHariteInfo _spInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // i is cast to DirectionType, so the four passes follow that enum's first four values.
        // Each pass tweens the attacker from atkPos to that direction's end point in 0.15 s and
        // then plays the slap.
        for (int i = 0; i < 4; ++i) {

            Vector3 startPos = _spInfo.atkPos;
            Vector3 endPos = _spInfo.GetHariteEndPostion((RubickCubeHariteAnime.DirectionType)i);

            yield return StartCoroutine(Fade.FloatFade((_t) => {
                _spInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t));
            }, 0.15f, false));

            yield return StartCoroutine(RubickCubeHariteHariteAttack(_spInfo, i));
        }
    }

    private IEnumerator RubickCubeHariteHariteAttack(RubickCubeHariteInfo _spInfo, int _stepNum) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        RubickCubeHariteAnime.DirectionType direction = (RubickCubeHariteAnime.DirectionType)_stepNum;

        System.Collections.Generic.List<Coroutine> coList = new System.Collections.Generic.List<Coroutine>();

        _spInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        // Without the slap effect or its script, the step ends early and leaves the receiver in
        // its damage pose.
        if (_spInfo.HariteEffect == null || _spInfo.HariteEffect.script == null) {
            yield break;
        }

        // The Down slap adds a 0.25 s wind-up shake first and turns off the attacker's idle.
        if (direction == RubickCubeHariteAnime.DirectionType.Down) {
            _spInfo.atkBall.SetCharaVibe(0.6f);
            yield return this.WaitForFixedSeconds(0.25f);
            _spInfo.atkBall.ClrCharaVibe();
            _spInfo.atkBall.ChgChrIdleOFF();
        }

        if (direction == RubickCubeHariteAnime.DirectionType.Up) {
            // This flag is set only for the Up slap and is cleared once that slap's coroutines
            // finish.
            _spInfo.rcvStatus.setStatusFlag(0x08000000);
        }

        _spInfo.HariteEffect.SetActive(true);
        coList.Add(StartCoroutine(_spInfo.HariteEffect.script.AnimationPlay(direction)));
        // The sound runs unawaited. Down plays SE_28 once, and the other directions play SE_25
        // four times 0.08 s apart, all after DEVIL_WAIT_TIME.
        StartCoroutine(RubickCubeHariteHariteSe(direction == RubickCubeHariteAnime.DirectionType.Down ? true : false));

        _spInfo.rcvBall.SetCharaVibe(0.5f);
        // The head sway runs only on even steps, 0 and 2. It tilts to -20 degrees when the
        // direction is Left and to 20 otherwise.
        if ((_stepNum % 2) == 0) {
            coList.Add(StartCoroutine(RubickCubeHariteHeadVibration(_spInfo, (int)direction == (int)RubickCubeHariteAnime.DirectionType.Left ? true : false)));
        }

        if (direction == RubickCubeHariteAnime.DirectionType.Down) {
            coList.Add(StartCoroutine(RubickCubeHariteChangeFace(_spInfo)));
        }
        // Joins the slap animation, head sway and face change, but not the sound.
        yield return this.WaitForCoroutineGroup(coList);

        _spInfo.rcvBall.ClrCharaVibe();
        _spInfo.rcvBall.ChgChrIdleOFF();

        if (direction == RubickCubeHariteAnime.DirectionType.Up) {
            _spInfo.rcvStatus.clrStatusFlag(0x08000000);
        }
    }

    private IEnumerator RubickCubeHariteHariteSe(bool _isDown) {
        yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
        
        if (_isDown) {
             Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1.0f);
        }
        else {
            for (int i = 0; i < 4; ++i) {
                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25, 1.0f);
                yield return this.WaitForFixedSeconds(0.08f);
            }
        }
    }

    private IEnumerator RubickCubeHariteHeadVibration(RubickCubeHariteInfo _spInfo, bool _isLeft) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        float angle = _isLeft ? -20.0f : 20.0f;

        // Five sways, each lasting DEVIL_WAIT_TIME.
        for (int i = 0; i < 5; ++i) {
            yield return StartCoroutine(Fade.FloatFade((_t) => {
                _spInfo.rcvBall.SetHeadOnlyAngle(NikuEase.LerpWave(0, angle, _t, NikuEase.EASING.QuadOut, NikuEase.EASING.CircuOut));
            }, DEVIL_WAIT_TIME));
        }
    }

    private IEnumerator RubickCubeHariteChangeFace(RubickCubeHariteInfo _spInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

		_StartSkillOnomatopoeia(_spInfo.rcvId, 125, 30, false);

		_SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, _spInfo.rcvPos, 0.1f, false, _spInfo.isHitWeakPoint, _spInfo.atkStatus);
		G_BoundEffect.SetBoundEx(30, 0.4f, true, 15);

        yield return this.WaitForFixedSeconds(0.1f);
        
        // After 0.1 s the receiver shows only its body, and the cube face appears on its head.
        _spInfo.rcvBall.SetCharaDispBodyOnly();
        _spInfo.CubeFaceEffect.SetActive(true);
    }

    private IEnumerator RubickCubeHariteReturnMove(RubickCubeHariteInfo _spInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector3 endPos = G_MainSmashStartPos;

        // The jump back starts from atkPos and ends at G_MainSmashStartPos.
        _spInfo.atkBall.SetCommonJump(_spInfo.atkPos, endPos, 80, 4.0f);
        yield return StartCoroutine(_spInfo.atkBall.WaitForConfReady());
    }

    private IEnumerator RubickCubeHariteEnemyDown(RubickCubeHariteInfo _spInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return StartCoroutine(Fade.FloatFade((_t) => {
            // The receiver's ball tips from 0 to 90 degrees in 0.15 s.
            _spInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0, 90, _t, NikuEase.EASING.QuadOut));
        }, 0.15f, false));
    }

    private IEnumerator RubickCubeHariteDamageAction(RubickCubeHariteInfo _spInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _spInfo.rcvLife.ShowDamageAnime();
        _spInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

		// The popup shows the increase in the receiver's skill damage. For example, a backup of
		// 120 and a new total of 300 display 180.
		int backupDamage = _spInfo.rcvStatus.getSklDmage();
        _spInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_spInfo.rcvId, _spInfo.atkId, _spInfo.hitDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

		SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, _spInfo.totalDamage - backupDamage, false, false, true);

        yield return this.WaitForFixedSeconds(0.15f);

        // A living receiver shakes three times with 0.2 s and 0.5 s gaps. A defeated one starts
        // the blink loop without waiting for it.
        if (_spInfo.rcvStatus.isEnemyAlive) {
            _spInfo.rcvBall.SetCharaVibe(1.5f);
            yield return this.WaitForFixedSeconds(0.2f);
            _spInfo.rcvBall.ClrCharaVibe();
            _spInfo.rcvBall.ChgChrIdleOFF();

            yield return this.WaitForFixedSeconds(0.2f);

            _spInfo.rcvBall.SetCharaVibe(1.5f);
            yield return this.WaitForFixedSeconds(0.2f);
            _spInfo.rcvBall.ClrCharaVibe();
            _spInfo.rcvBall.ChgChrIdleOFF();

            yield return this.WaitForFixedSeconds(0.5f);

            _spInfo.rcvBall.SetCharaVibe(1.5f);
            yield return this.WaitForFixedSeconds(0.2f);
            _spInfo.rcvBall.ClrCharaVibe();
        }
        else {
            StartCoroutine(RubickCubeHariteDeadBlink(_spInfo));
        }
    }

    private IEnumerator RubickCubeHariteDeadBlink(RubickCubeHariteInfo _spInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (_spInfo.CubeFaceEffect == null) {
            yield break;
        }

        var sprite = _spInfo.CubeFaceEffect.obj.GetComponentInChildren<UISprite>();

        // Each fixed frame copies the body sprite's enabled state and alpha onto the cube face
        // sprite so the face blinks with the body. The loop ends when flag 0x00400000 is set or
        // the sprite is gone.
        while (!_spInfo.rcvStatus.chkStatusFlag(0x00400000)) {

            if (sprite) {

                sprite.enabled = _spInfo.rcvBall.bodySprite.enabled;
                sprite.alpha = _spInfo.rcvBall.bodySprite.alpha;
            }
            else {

                yield break;
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    private IEnumerator RubickCubeHariteExit(RubickCubeHariteInfo _spInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // For a defeated isLBoss receiver, waits up to 30 s of fixed time for the same flag before
        // the effects are removed.
        if (!_spInfo.rcvStatus.isEnemyAlive && _spInfo.rcvStatus.isLBoss) {
            float maxWait = 30;

            /// ★ 回収時のスローモーションが掛かる時間を見越して、親の存在を生存に見せる。
            while (_spInfo.rcvStatus.chkStatusFlag(0x00400000) == false) {
                maxWait -= Time.fixedDeltaTime;
                if (maxWait <= 0) break;
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }

        _spInfo.HariteEffect.SafeDestroy();
        _spInfo.CubeFaceEffect.SafeDestroy();
        // The zoom-out starts now and is awaited last, so the restores below happen while it
        // plays.
        var camera = StartCoroutine(RingCamera.Instance.zoomOutCoroutine());

        _DispSpChrEffectDefault(true);

        RubickCubeHariteAllEffectsOnOff(true, _spInfo.atkId);

        _spInfo.atkLife.ShowDamageAnime();

        _spInfo.atkBall.SetOffsetRotZ(0);

        // The receiver's pose, rotation and effects are restored only if isChrAlive says it is
        // alive.
        if (isChrAlive(_spInfo.rcvId)) {
            _spInfo.rcvBall.SetBodyDispON();
            _spInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            _spInfo.rcvBall.SetOffsetRotZ(0);

            RubickCubeHariteAllEffectsOnOff(true, _spInfo.rcvId);
        }

        yield return camera;
    }

    #endregion
}
