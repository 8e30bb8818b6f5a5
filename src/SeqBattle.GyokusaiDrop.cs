/*
 * Plays a one-on-one special attack as a chain of coroutines that all share one GyokusaiDropInfo.
 * After preparation, a punch combo launches the target. The attacker then jumps off screen and the
 * background is swapped, and in the new background the target falls, the attacker dives into it
 * and grabs it. Both then fall out, the background is restored, and the pair drops back onto the
 * ring before jumping home. Each hit applies damage through BKUP_SP_UpdateDmage followed by
 * SetHitDmagePos, and a final total is computed after the resolve step for the mob presentation.
 * SortFlag is switched off while draw priorities are set by hand and switched back on in the
 * resolve and finish steps.
 */
using NORVIRIX;
using Beltelio;
using System.Collections;
using UnityEngine;

public partial class SeqBattle
{
    private IEnumerator _PhaseSPGyokusaiDrop(GyokusaiDropInfo execInfo)
    {
        /** 基本情報のセットアップ [発動バルーンのロードまで] */
        yield return execInfo.rcvBall.WaitForConfReady();
        // Runs only once the receiver ball reports ready; the weak-point result and skill damage
        // computed here are reused by every later hit.
        _GyokusaiDrop_Preparation(execInfo);

        /** パンチラッシュ */
        yield return _GyokusaiDrop_PunchCombo(execInfo);
        // Short fixed pauses separate each stage so that one animation settles before the next
        // begins.
        yield return this.WaitForFixedSeconds(0.25f);

        /** カット開始 */
        yield return CommonOffsetJumpOutOfScreen(execInfo.atkStatus, NIKU_ENUMS.DISPPAT.ATACK, true);

        /** 舞台をリポジションする */
        yield return _GyokusaiDrop_ChangeBG(execInfo);
        yield return this.WaitForFixedSeconds(0.2f);

        /** 地球上部まで上がる */
        yield return _GyokusaiDrop_EnterBG(execInfo);
        yield return this.WaitForFixedSeconds(0.3f);

        /** 地球に着陸して掴みかかる */
        yield return _GyokusaiDrop_Grapple(execInfo);
        yield return this.WaitForFixedSeconds(0.2f);

        /** カットイン演出 */
        yield return StartToEndCutinCo();
        yield return this.WaitForFixedSeconds(0.2f);

        /** 上に落下して除外 */
        yield return _GyokusaiDrop_FallOutBG(execInfo);

        /** 舞台を復元する */
        yield return _GyokusaiDrop_RevertBG(execInfo);
        yield return this.WaitForFixedSeconds(0.2f);

        /** 相手を地面に落とす */
        yield return _GyokusaiDrop_FallToRing(execInfo);
        yield return this.WaitForFixedSeconds(0.2f);

        /** 締め処理 */
        yield return _GyokusaiDrop_Resolve(execInfo);
        // Called with zero damage and the LAST hit type after all hits have landed; the returned
        // value becomes totalDamage for the mob presentation, while the damage display here is
        // given 0.
        execInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0);

        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        // Effects are restored only after the mob presentation, and the phase advances last.
        _GyokusaiDrop_Finish(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void _GyokusaiDrop_Preparation(GyokusaiDropInfo execInfo)
    {
        // The weak-point check is done once, and skillDmg depends on its result.
        execInfo.isWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
        execInfo.skillDmg    = GetSkillDamageWeakCheck(G_SklHitID, execInfo.isWeakPoint);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);

        execInfo.AtkEffectsParam = new ChrStatus.ToggleEffectsParam();
        // The attacker's parameter disables back fire, and BackFireOFF stops it directly; both
        // parameter objects are kept so the finish step can turn the same effects back on.
        execInfo.AtkEffectsParam.BackFire = false;

        execInfo.atkStatus.ToggleAllEffects(false, execInfo.AtkEffectsParam);
        execInfo.atkBall.BackFireOFF();

        execInfo.RcvEffectsParam = new ChrStatus.ToggleEffectsParam();

        // The receiver uses a default parameter object, so its effects are turned off and later
        // restored with the same settings.
        execInfo.rcvStatus.ToggleAllEffects(false, execInfo.RcvEffectsParam);
    }

    private IEnumerator _GyokusaiDrop_PunchCombo(GyokusaiDropInfo execInfo)
    {
        // Turns automatic sorting off and waits for the end of the frame before setting priorities
        // by hand, which keeps the attacker drawn in front during the combo.
        SortFlag = false;
        yield return YieldInstructionCache.WaitForEndOfFrame;

        /** オブジェクトの Z インデックスを揃える */
        execInfo.atkBall.SetPriority(execInfo.FrontChrPriority);
        execInfo.rcvBall.SetPriority(execInfo.BackChrPriority);

        /** カメラ演出 */
        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId);

        /** 牛をアタックポイントに配置する */
        float      initialDistance = (execInfo.atkSize + execInfo.rcvSize) / 2f;
        // Places the attacker half the summed sizes away from the receiver. For example, sizes 100
        // and 60 give 80, so with directionModifier 1 the attacker stands 80 units to the left,
        // and with -1 it stands 80 units to the right.
        Vector2    attackingPos    = execInfo.rcvStatus.nowpos2 + Vector2.left * initialDistance * (float)execInfo.directionModifier;

        execInfo.atkBall.SetCommonJumpTo(attackingPos, 50, 3f);
        // Waits until the jump has finished before showing the arms.
        yield return execInfo.atkBall.WaitForConfReady();

        // Both arms start invisible and the arm rig is pre-rotated by -60 times the direction,
        // which is the starting angle of the wind-up below.
        execInfo.BuffaloArm.script.LeftArmSprite.alpha  = 0;
        execInfo.BuffaloArm.script.RightArmSprite.alpha = 0;

        execInfo.BuffaloArm.localRotation = Quaternion.Euler(Vector3.forward * -60f * execInfo.directionModifier);
        execInfo.BuffaloArm.SetActive(true);

        /** パンチを繰り返す */
        UISprite     firstArmSprite   = execInfo.directionModifier >= 0 ?                                    execInfo.BuffaloArm.script.LeftArmSprite    : execInfo.BuffaloArm.script.RightArmSprite;
        // A direction of zero or more punches with the left arm first and the right arm second,
        // while a negative direction swaps the two.
        Transform    firstArmTransform= execInfo.directionModifier >= 0 ? execInfo.BuffaloArm.script.LeftArmTransform : execInfo.BuffaloArm.script.RightArmTransform;
        UISprite     secondArmSprite  = execInfo.directionModifier <  0 ?                                    execInfo.BuffaloArm.script.LeftArmSprite    : execInfo.BuffaloArm.script.RightArmSprite;
        Transform    secondArmTransform=execInfo.directionModifier <  0 ? execInfo.BuffaloArm.script.LeftArmTransform : execInfo.BuffaloArm.script.RightArmTransform;

        // 手を構える
        yield return Fade.FloatFade(
            _t =>
            {
                // Time is scaled by 3 and 2 so that the fade and the scale-up run faster than the
                // rotation, which uses the plain time.
                firstArmSprite.alpha           = NikuEase.Lerp(0f, 1f, _t * 3f, NikuEase.EASING.QuadOut);
                firstArmTransform.localScale   = Vector3.one * NikuEase.Lerp(1f, 1.5f, _t * 2f, NikuEase.EASING.QuadOut);

                // Rotates the arm rig from the -60 set before activation back to 0, mirrored by
                // the direction.
                float ballAngle = NikuEase.Lerp(-60f, 0,    _t, NikuEase.EASING.QuadIn) * execInfo.directionModifier;
                execInfo.BuffaloArm.localRotation = Quaternion.Euler(Vector3.forward * ballAngle);

                float armAngle  = NikuEase.Lerp(0, -KMO_TURN_ROT,    _t, NikuEase.EASING.QuadIn) * execInfo.directionModifier;
                firstArmTransform.localRotation = Quaternion.Euler(Vector3.forward * armAngle);
            },
            0.3f
        );

        // パンチ1
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);

        // The first punch passes 3 as the count argument, the rush hits below pass 1, and the
        // later dive, grapple and ground hits pass 3, 5 and 5.
        int damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 3);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage);

        // 敵のキャラに押された演出
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.rcvBall.ChgChrIdleOFF();

        /** パンチ回転 */
        StartCoroutine(Fade.FloatFade(
            _t =>
            {
                // Runs alongside the arm swing without being awaited, spinning the receiver and
                // bobbing it vertically over KUMO_SPD_WAIT.
                float angle = NikuEase.Lerp(0f, SD_ROT_RETURNJUMP, _t, NikuEase.EASING.QuadOut) * execInfo.directionModifier;
                execInfo.rcvBall.SetOffsetRotZ(angle, false);

                float ypos  = NikuEase.LerpWave(0f, 300f, _t, NikuEase.EASINGWAVE.QuadOutInWave);
                execInfo.rcvBall.SetOffsetPos(Vector2.up * ypos);

            },
            KUMO_SPD_WAIT
        ));

        // This swing is awaited, so the attacker's spin below starts only after it has finished.
        yield return Fade.FloatFade(
            _t =>
            {
                float angle = NikuEase.Lerp(0, -KMO_TURN_ROT,    _t, NikuEase.EASING.QuadIn) * execInfo.directionModifier;
                execInfo.BuffaloArm.localRotation = Quaternion.Euler(Vector3.forward * angle);
            },
            0.2f
        );

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        execInfo.BuffaloArm.localRotation = Quaternion.Euler(Vector3.forward * (270f + execInfo.directionModifier));

        // The attacker is snapped to -180 and then spins over two fades, from -180 to 30 and from
        // 30 to 180; the second arm fades in during the second fade.
        execInfo.atkBall.SetOffsetRotZ(-180, false);
        yield return Fade.FloatFade(
            _t =>
            {
                float ballAngle = NikuEase.Lerp(-180f, 30f,                      _t, NikuEase.EASING.QuadOut) * execInfo.directionModifier;
                execInfo.atkBall.SetOffsetRotZ(ballAngle, false);

                float armAngle  = NikuEase.Lerp(270, 270 - KMO_TURN_ROT,         _t, NikuEase.EASING.QuadOut) * execInfo.directionModifier;
                execInfo.BuffaloArm.localRotation = Quaternion.Euler(Vector3.forward * armAngle);
            },
            0.4f
        );
        yield return Fade.FloatFade(
            _t =>
            {
                secondArmSprite.alpha       = NikuEase.Lerp(0f,   1f,               _t * 3f, NikuEase.EASING.QuadOut);
                secondArmTransform.localScale = Vector3.one * NikuEase.Lerp(1f,   1.5f, _t * 2f, NikuEase.EASING.QuadOut);

                float ballAngle = NikuEase.Lerp(30f, 180f,                       _t, NikuEase.EASING.QuadIn) * execInfo.directionModifier;
                execInfo.atkBall.SetOffsetRotZ(ballAngle, false);

                float armAngle  = NikuEase.Lerp(-180f, KMO_TURN_ROT,    _t, NikuEase.EASING.QuadIn) * execInfo.directionModifier;
                secondArmTransform.localRotation = Quaternion.Euler(Vector3.forward * armAngle);
            },
            0.3f
        );

        // パンチ連打
        HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true);

        // Starts the rush: each of the four hits triggers a hit stop, an effect, a sound and
        // damage, then lifts both balls together in 0.04 second steps through 0,
        // SD_ROT_ATACKJUMP4, 125 and 150.
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);

        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.rcvBall.ChgChrIdleOFF();
        
        damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 1);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage);

        yield return Fade.FloatFade(
            _t =>
            {
                float ypos  = NikuEase.Lerp(0, SD_ROT_ATACKJUMP4, _t, NikuEase.EASING.QuadOut);
                execInfo.atkBall.SetOffsetPos(Vector2.up * ypos);
                execInfo.rcvBall.SetOffsetPos(Vector2.up * ypos);
            },
            0.04f
        );

        HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true);

        // The effect position adds the same upward offset that was just applied to both balls, so
        // the spark stays on the lifted receiver.
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + Vector2.up * SD_ROT_ATACKJUMP4, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);

        damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 1);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage);

        yield return Fade.FloatFade(
            _t =>
            {
                float ypos  = NikuEase.Lerp(SD_ROT_ATACKJUMP4, 125f, _t, NikuEase.EASING.QuadOut);
                execInfo.atkBall.SetOffsetPos(Vector2.up * ypos);
                execInfo.rcvBall.SetOffsetPos(Vector2.up * ypos);
            },
            0.04f
        );

        HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true);

        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + Vector2.up * 125f, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);

        damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 1);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage);

        yield return Fade.FloatFade(
            _t =>
            {
                float ypos  = NikuEase.Lerp(125f, 150f, _t, NikuEase.EASING.QuadOut);
                execInfo.atkBall.SetOffsetPos(Vector2.up * ypos);
                execInfo.rcvBall.SetOffsetPos(Vector2.up * ypos);
            },
            0.04f
        );

        HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true);

        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + Vector2.up * 150f, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);

        damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 1);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage);

        // The damage animation is hidden after the last rush hit, before the receiver is launched.
        execInfo.rcvLife.HideDamageAnime();

        /** 高く打ち上げる */
        StartCoroutine(execInfo.rcvBall.ShadowScaleOut(0.2f));
        // The receiver's offset is eased from 150 to 1000 while its shadow scales out alongside;
        // the attacker bobs up and back and spins from -180 to 180.
        yield return Fade.FloatFade(
            _t =>
            {
                float upY = NikuEase.Lerp(150, 1000, _t, NikuEase.EASING.QuadOut);
                execInfo.rcvBall.SetOffsetPos(Vector2.up * upY);

                float atkY = NikuEase.LerpWave(0, 200, _t, NikuEase.EASINGWAVE.QuadOutInWave, 0.75f, 0.25f);
                execInfo.atkBall.SetOffsetPos(Vector2.up * atkY);

                float atkAngle = NikuEase.Lerp(-180, 180, _t, NikuEase.EASING.QuadIn) * execInfo.directionModifier;
                execInfo.atkBall.SetOffsetRotZ(atkAngle, false);
            },
            0.15f
        );

        // カメラ演出
        RingCamera.ZoomOUT();
    }

    private IEnumerator _GyokusaiDrop_ChangeBG(GyokusaiDropInfo execInfo)
    {
        // The background object is activated before its change is awaited; RevertBG later
        // deactivates it.
        execInfo.Background.obj.SetActive(true);
        yield return execInfo.Background.script.ChangeBG();
    }

    private IEnumerator _GyokusaiDrop_EnterBG(GyokusaiDropInfo execInfo)
    {
        // The receiver starts 900 units above the ring centre and eases down to the centre over
        // 0.4 seconds, turning from 0 to 90 degrees times the direction.
        const float INITIAL_OFFSET = 900;

        ChrStatus   rcvStatus = execInfo.rcvStatus;
        ChrBall     rcvBall   = rcvStatus.chrBall;

        Vector3     centerPos      = NIKU.RING_CENTER_POS3;
        Vector3     rcvStartPos    = centerPos + Vector3.up * INITIAL_OFFSET;

        /** 相手が真上から落ちてくる */
        rcvStatus.setNowPos(rcvStartPos, false);
        // The status position and the ball position are set together at the start and on every
        // frame of the fall.
        rcvBall.SetPos(rcvStartPos);
        // Clears the 1000-unit upward offset left from the launch, so the receiver appears at the
        // position just set.
        rcvBall.SetOffsetPos(Vector2.zero);
        rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        yield return Fade.FloatFade(
            _t =>
            {
                var pos = NikuEase.Lerp(rcvStartPos, centerPos, _t, NikuEase.EASING.QuadOut);
                rcvStatus.setNowPos(pos, false);
                rcvBall.SetPos(pos);

                var angle = NikuEase.Lerp(0, 90 * execInfo.directionModifier, _t, NikuEase.EASING.Linear);
                execInfo.rcvBall.SetOffsetRotZ(angle, false);
            },
            0.4f
        );

        /** メテオ牛が牛ナラダイブで地球アンテナ中心を目指して真上から落ちてくる */
        var atkStartPos = (Vector3)new Vector2(0, -410);
        // The attacker eases from y -410 to 590 in 0.3 seconds and passes the ring centre on the
        // way.
        var atkEndPos   = (Vector3)new Vector2(0,  590);

        execInfo.atkBall.SetOffsetPos(Vector2.zero);
        // The flag limits the dive to one hit. For example, sizes 100 and 60 trigger the hit once
        // the attacker is 160 units or less from the centre; after that the receiver spins from 90
        // to 540 degrees without being awaited.
        bool checkHit = true;
        yield return Fade.FloatFade(
            _t =>
            {
                var pos = NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.QuadOut);
                execInfo.atkStatus.setNowPos(pos, false);
                execInfo.atkBall.SetPos(pos);

                if (checkHit)
                {
                    var distance = Vector2.Distance((Vector2)pos, (Vector2)centerPos);
                    if (execInfo.atkSize + execInfo.rcvSize >= distance) /* 交点判定 */
                    {
                        StartCoroutine(Fade.FloatFade(
                            __t =>
                            {
                                float angle = NikuEase.Lerp(90, 540, __t, NikuEase.EASING.Linear) * execInfo.directionModifier;
                                execInfo.rcvBall.SetOffsetRotZ(angle, false);
                            },
                            0.5f
                        ));

                        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus);

                        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);

                        int damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 3);
                        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage);
                        checkHit = false;
                    }
                }
            },
            0.3f
        );
    }

    private IEnumerator _GyokusaiDrop_Grapple(GyokusaiDropInfo execInfo)
    {
        SortFlag = false;
        yield return YieldInstructionCache.WaitForEndOfFrame;

        /** オブジェクトの Z インデックスを揃える */
        execInfo.atkBall.SetPriority(execInfo.BackChrPriority);
        // The priorities are swapped compared with the punch combo, so the receiver is drawn in
        // front of the attacker during the grab.
        execInfo.rcvBall.SetPriority(execInfo.FrontChrPriority);

        // The attacker starts at 590, where the dive ended, and accelerates down to the ring
        // centre over 0.6 seconds.
        var atkStartPos = (Vector3)new Vector2(0, 590);
        var atkEndPos   = NIKU.RING_CENTER_POS3;
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.ChgChrIdleOFF();

        // Scales the arms up to match the larger character. For example, an attacker scale of 1
        // and a receiver scale of 1.5 give 1.5, and if the attacker is the larger one the result
        // is 1 and the arms keep their size.
        float armFinalScale = Mathf.Max(execInfo.atkStatus.chrScale, execInfo.rcvStatus.chrScale) / execInfo.atkStatus.chrScale;

        yield return Fade.FloatFade(
            _t =>
            {
                var pos = NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.QuadIn);
                execInfo.atkStatus.setNowPos(pos, false);
                execInfo.atkBall.SetPos(pos);

                float armScale = NikuEase.Lerp(1f, armFinalScale, _t, NikuEase.EASING.QuintIn);
                execInfo.BuffaloArm.localScale = Vector3.one * armScale;
            },
            0.6f
        );

        /** 牛掴み */
        bool hasPlayedSFX = false;
        // The two arms close with mirrored angles that ease elastically from 90 to 0; the flag
        // plays the grab sound only once, even if the elastic ease crosses zero more than once.
        yield return Fade.FloatFade(
            _t =>
            {
                float angle = NikuEase.Lerp(90, 0, _t, NikuEase.EASING.ElasticOut);
                execInfo.BuffaloArm.script.LeftArmTransform.localRotation  = Quaternion.Euler(Vector3.forward * angle);
                execInfo.BuffaloArm.script.RightArmTransform.localRotation = Quaternion.Euler(Vector3.forward * -angle);

                if (!hasPlayedSFX && angle <= 0)
                {
                    Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);
                    hasPlayedSFX = true;
                }
            },
            0.5f
        );

        // Grab damage is applied after the closing animation finishes.
        int damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 5);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage);
    }

    private IEnumerator _GyokusaiDrop_FallOutBG(GyokusaiDropInfo execInfo)
    {
        // Hides the damage animation, then moves both offsets from 0 to -1000 together over 0.5
        // seconds.
        execInfo.rcvLife.HideDamageAnime();

        yield return StartCoroutine(Fade.FloatFade(
            _t =>
            {
                float offset = NikuEase.Lerp(0f, -1000, _t, NikuEase.EASING.QuadIn);
                execInfo.atkBall.SetOffsetPos(Vector2.up * offset);
                execInfo.rcvBall.SetOffsetPos(Vector2.up * offset);
            },
            0.5f
        ));
    }

    private IEnumerator _GyokusaiDrop_RevertBG(GyokusaiDropInfo execInfo)
    {
        // The restore is awaited before the background object is deactivated.
        yield return execInfo.Background.script.RevertBG();
        execInfo.Background.obj.SetActive(false);
    }

    private IEnumerator _GyokusaiDrop_FallToRing(GyokusaiDropInfo execInfo)
    {
        Vector2 atkStartPos = new Vector2(0, 555);
        Vector2 atkEndPos   = Vector2.zero;

        // Both logical positions are reset to the receiver's original spot so that the pair lands
        // together, and their offsets then fall from 555 to 0.
        execInfo.rcvStatus.setNowPos(execInfo.rcvInitialPos, false);
        execInfo.atkStatus.setNowPos(execInfo.rcvInitialPos, false);

        /** 相手を地面に落とす */
        StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.3f, 0));
        // The shadows scale in alongside the fall without being awaited.
        StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.3f, 0));
        yield return StartCoroutine(
            Fade.FloatFade(
                _t =>
                {
                    Vector2 pos = NikuEase.Lerp((Vector3)atkStartPos, (Vector3)atkEndPos, _t, NikuEase.EASING.QuadIn);
                    execInfo.atkBall.SetOffsetPos(pos);
                    execInfo.rcvBall.SetOffsetPos(pos);
                },
                0.3f
            )
        );
        /** 相手地面激突 */
        _StartSkillOnomatopoeia(G_SklHitID);
        // On impact, a hit stop, a crack gimmick at the receiver's original position with the
        // value 5, an effect, a sound and damage all fire together.
        HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true);

        GimicManager.Instance.SetGimicPrefab(
            execInfo.rcvInitialPos.x,
            execInfo.rcvInitialPos.y,
            GimicManager.GIMIC_OBJ_ID.CRACK,
            5f
        );

        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.5f, false, execInfo.isWeakPoint, execInfo.atkStatus);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);

        int dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 5);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg);

        // Starts the bound effect after the impact damage has been applied.
        G_BoundEffect.SetBoundEx(100, 0.5f, false, 15, false);
    }

    private IEnumerator _GyokusaiDrop_Resolve(GyokusaiDropInfo execInfo)
    {
        // Sorting is turned back on and the arm rig is hidden before both characters jump home.
        SortFlag = true;
        execInfo.BuffaloArm.SetActive(false);

        execInfo.rcvBall.SetCommonJumpTurnTo((Vector2)execInfo.rcvInitialPos, 100, 2.5f, 90, 2);
        // Both jumps start at the same time, so the two sequential waits together last only as
        // long as the slower jump.
        execInfo.atkBall.SetCommonJumpTurnTo((Vector2)execInfo.atkInitialPos, 300, 2.5f,  0, 1);

        yield return execInfo.rcvBall.WaitForConfReady();
        yield return execInfo.atkBall.WaitForConfReady();
    }

    private void _GyokusaiDrop_Finish(GyokusaiDropInfo execInfo)
    {
        SortFlag = true;

        // Clears the skill effects, then turns the attacker's effects back on using the same
        // parameter object that turned them off.
        execInfo.ClearEffects();

        execInfo.atkStatus.ToggleAllEffects(true, execInfo.AtkEffectsParam);

        if (execInfo.rcvStatus.isEnemyAlive)
        {
            // The receiver's effects are restored and its rotation offset reset only while it is
            // still alive.
            execInfo.rcvStatus.ToggleAllEffects(true, execInfo.RcvEffectsParam);
            execInfo.rcvBall.SetOffsetRotZ(0);
        }
    }
}
