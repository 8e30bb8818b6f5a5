/*
 * Runs a multi-stage skill sequence as a chain of coroutines that all share one MuscleSpark2Info.
 * The public entry prepares that info, sets the phase to skill-execution wait and starts the main
 * coroutine, which yields each stage in a fixed order, then zooms the camera out, passes
 * totalDamage to spMobAnaStart, cleans up and ends the turn. Stages hand data forward through the
 * info object, such as DropPos recorded before the background change. ChangePriority turns
 * SortFlag off so fixed draw priorities hold between the two balls, and ResetPriority turns it
 * back on near the end.
 */
using System.Collections;
using UnityEngine;

public partial class SeqBattle
{
    public void PhaseMuscleSpark2Start()
    {
        _PhaseSP_MuscleSpark2_Start();
    }

    private void _PhaseSP_MuscleSpark2_Start()
    {
        // Preparation must fill the info before the coroutine starts, since every stage reads its
        // balls, statuses and IDs.
        var execInfo = new MuscleSpark2Info();
        //! 初期化
        _MuscleSpark2_Preparation(execInfo);

        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_MuscleSpark2(execInfo));
    }

    private IEnumerator _PhaseSP_MuscleSpark2(MuscleSpark2Info execInfo)
    {
        yield return new WaitForFixedUpdate();
        yield return StartCoroutine(_MuscleSpark2_Hold(execInfo));
        yield return StartCoroutine(_MuscleSpark2_Pull(execInfo));
        yield return StartCoroutine(_MuscleSpark2_Bridges(execInfo));
        yield return StartCoroutine(_MuscleSpark2_LaunchEnemy(execInfo));
        yield return StartCoroutine(_MuscleSpark2_ChangeBG(execInfo));
        yield return StartCoroutine(_MuscleSpark2_ExecuteSky(execInfo));
        yield return StartCoroutine(_MuscleSpark2_PrepareEarth(execInfo));
        yield return StartCoroutine(_MuscleSpark2_RevertBG(execInfo));
        yield return StartCoroutine(_MuscleSpark2_ExecuteEarth(execInfo));
        yield return StartCoroutine(_MuscleSpark2_Finishing(execInfo));
        yield return StartCoroutine(_MuscleSpark2_ResetPriority(execInfo));

        // Runs after every stage has ended, including the priority reset, so normal sorting is
        // back before zooming out.
        yield return StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        _MuscleSpark2_CleanUp(execInfo);

        // TURNEND is set only after cleanup, so the phase does not advance while skill state is
        // still live.
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void _MuscleSpark2_Preparation(MuscleSpark2Info execInfo)
    {
        // Initialize with the skill use and hit IDs comes first; the lines after it read
        // atkStatus, rcvStatus and the balls it fills in.
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        execInfo.skillEfc = new SpSkillEffect<CommonBGChange>(G_Transform.FindChild("LayerMove/LayerTOP/R3500").gameObject);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0.0f, false);
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();

        // Boss fire and special character effects for both fighters are hidden while the skill
        // plays.
        execInfo.atkBall._DispBossFire(false);
        execInfo.rcvBall._DispBossFire(false);
        _DispSpChrEffectJump(false, new int[] { execInfo.atkId, execInfo.rcvId });
    }

    private IEnumerator _MuscleSpark2_ChangePriority(bool _isAtkInFront, MuscleSpark2Info execInfo)
    {
        // Disabling SortFlag stops automatic sorting from overwriting the manual priorities set
        // below.
        SortFlag = false;
        yield return new WaitForEndOfFrame(); // これがないと、次のフレームに強制的に更新されてしまう。
        if (_isAtkInFront)
        {
            // The ball chosen by _isAtkInFront gets 856 and the other 848; calling with false
            // swaps them.
            execInfo.atkBall.SetPriority(856);
            execInfo.rcvBall.SetPriority(848);
        }
        else
        {
            execInfo.atkBall.SetPriority(848);
            execInfo.rcvBall.SetPriority(856);
        }
        yield return new WaitForFixedUpdate();
    }

    private IEnumerator _MuscleSpark2_ResetPriority(MuscleSpark2Info execInfo)
    {
        SortFlag = true;
        // Clearing both TO_TOP flags along with SortFlag hands draw order back to normal sorting.
        execInfo.atkStatus.clrStatusFlag(NikuDefine.STS_FLAG.TO_TOP);
        execInfo.rcvStatus.clrStatusFlag(NikuDefine.STS_FLAG.TO_TOP);

        // 念のため
        yield return new WaitForFixedUpdate();
    }

    private IEnumerator _MuscleSpark2_Hold(MuscleSpark2Info execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var mypos = execInfo.atkStatus.nowpos;
        // The attacker stops short of the receiver by 1.5 of its own half-width on its own side,
        // e.g. sizeH 40 leaves 60 units.
        var enpos = execInfo.rcvStatus.nowpos + (execInfo.IsEnemyOnRight ? Vector3.left : Vector3.right) * (execInfo.atkStatus.sizeH * 1.5f);

        // Camera zoom runs in parallel with the 0.1 s approach and is awaited after it.
        var cameraCo = StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(execInfo.rcvId, execInfo.atkId, 0.25f));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                var now = NORVIRIX.Fade.Lerp(mypos, enpos, _t, NORVIRIX.Easing.Linear);
                execInfo.atkStatus.setNowPos(now, false);
            },
            0.1f));
        execInfo.atkBall.ChgChrIdleOFF();

        yield return cameraCo;
    }

    private IEnumerator _MuscleSpark2_Pull(MuscleSpark2Info execInfo)
    {
        // ダメージアニメが入るので、先に消して置く
        execInfo.rcvLife.HideDamageAnime();
        execInfo.rcvBall.ChgChrIdleOFF();
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // false puts the receiver in front for the pull.
        yield return StartCoroutine(_MuscleSpark2_ChangePriority(false, execInfo));

        // テンポ用の下に下がるポジション
        var atkDownOffset = Vector3.down * execInfo.atkStatus.sizeH * 0.75f;
        // Both balls rotate together to ±90 by the receiver's side.
        var finalRotation = execInfo.IsEnemyOnRight ? 90.0f : -90.0f;

        var rcvStartPos = execInfo.RcvPos;
        // The receiver is pulled onto the attacker's position and raised by half the combined
        // heights, e.g. 40 and 60 give 50 units.
        var rcvFinalPos = execInfo.AtkPos;
        var rcvFinalOffsetPos = Vector3.up * (execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH) * 0.5f;

        execInfo.rcvBall.SetShadowOFF();
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                // The attacker sinks by 0.75 of its half-width with QuadOut while the receiver
                // arcs over with CubicOut.
                var mycentral = NikuEase.Lerp(Vector3.zero, atkDownOffset, _t, NikuEase.EASING.QuadOut);
                var rcvLeap = NikuEase.Lerp(rcvStartPos, rcvFinalPos, _t, NikuEase.EASING.Linear);
                var rcvCurve = NikuEase.Lerp(Vector3.zero, rcvFinalOffsetPos, _t, NikuEase.EASING.CubicOut);
                var rotZ = NikuEase.Lerp(0.0f, finalRotation, _t, NikuEase.EASING.Linear);

                execInfo.atkBall.SetOffsetPos(mycentral);
                execInfo.atkBall.SetOffsetRotZ(rotZ, false);

                execInfo.rcvStatus.nowpos = rcvLeap;
                execInfo.rcvBall.SetPos(rcvLeap);
                execInfo.rcvBall.SetOffsetPos(rcvCurve);
                execInfo.rcvBall.SetOffsetRotZ(rotZ, false);
            },
            0.3f));

        yield return this.WaitForFixedSeconds(0.2f);
    }

    private IEnumerator _MuscleSpark2_Bridges(MuscleSpark2Info execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //! バウンドしつつ引き寄せて、行く。
        for (int curCircle = 0; curCircle < execInfo.NumberOfBridgeBeforeLaunch; ++curCircle)
        {
            // Each pass the attacker bounces and the receiver is tossed higher: the peak is 150
            // units times the pass number plus one, so 150, 300 and so on.
            execInfo.rcvBall.ChgChrIdleOFF();
            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            var atkStartOffset = Vector3.down * execInfo.atkStatus.sizeH * 0.75f;
            var atkFinalOffset = Vector3.up * 100.0f;
            var rcvStartOffsetPos = Vector3.up * (execInfo.atkStatus.sizeH * 0.5f + execInfo.rcvStatus.sizeH) * 0.8f;
            var rcvFinalOffsetPos = Vector3.up * 150.0f * (1 + curCircle);

            bool curSoundPlayed = false;

            var bridgeCo = StartCoroutine(NORVIRIX.Fade.FloatFade(
                (_t) =>
                {
                    // The first pass only rises back to zero in 0.2 s; later passes rise to 100
                    // units up in 0.4 s.
                    var atkMove = NikuEase.LerpWave(atkStartOffset, curCircle == 0 ? Vector3.zero : atkFinalOffset, _t, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadOut);

                    execInfo.atkBall.SetOffsetPos(atkMove);

                    // Sound and hit effect fire once per pass at the tween's midpoint; the flag is
                    // declared inside the loop, so each pass gets a fresh one.
                    if (!curSoundPlayed && _t > 0.5f)
                    {
                        SoundManagerUI.Instance.PlaySE(SeId.SE_25);
                        HitEffectManager.Instance.SetHitEffectPos(
                            HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, (Vector2)execInfo.AtkPos + execInfo.atkBall.GetOffsetPos(), 0.2f);
                        curSoundPlayed = true;
                    }
                },
                curCircle == 0 ? 0.2f : 0.4f));

            // Receiver toss time grows 0.3 s per pass: 0.5, 0.8, 1.1.
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
                (_t) =>
                {
                    var rcvCurve = NikuEase.LerpWave(rcvStartOffsetPos, rcvFinalOffsetPos, _t, NikuEase.EASINGWAVE.QuadOutInWave);

                    execInfo.rcvBall.SetOffsetPos(rcvCurve);
                },
                0.5f + curCircle * 0.3f));

            // Both tweens end before the loop increments; this matters because the lambdas read
            // curCircle live rather than a copy.
            yield return bridgeCo;
        }
    }

    private IEnumerator _MuscleSpark2_LaunchEnemy(MuscleSpark2Info execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var atkStartOffset = Vector3.down * execInfo.atkStatus.sizeH * 0.75f;
        var atkFinalOffset = Vector3.up * 100.0f;
        var rcvStartOffsetPos = Vector3.up * (execInfo.atkStatus.sizeH * 0.5f + execInfo.rcvStatus.sizeH) * 0.8f;
        // The final toss sends the receiver 1000 units up over 0.3 s, in parallel with the
        // attacker's push.
        var rcvFinalOffsetPos = Vector3.up * 1000.0f;

        //! 先に敵を浮かすことで、持ち上げ開始のもっさり感を調整
        var bridgeCo = StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                var atkMove = NikuEase.Lerp(atkStartOffset, atkFinalOffset, _t, NikuEase.EASING.QuadOut);
                execInfo.atkBall.SetOffsetPos(atkMove);
            },
            0.15f));

        var launchCo = StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                var rcvCurve = NikuEase.Lerp(rcvStartOffsetPos, rcvFinalOffsetPos, _t, NikuEase.EASING.Linear);

                execInfo.rcvBall.SetOffsetPos(rcvCurve);
            },
            0.3f));

        // The hit sound and effect fire at the top of the 0.15 s push; the 0.2 s lowering that
        // follows outlasts the 0.3 s launch, so launchCo has normally ended when awaited.
        yield return bridgeCo;
        SoundManagerUI.Instance.PlaySE(SeId.SE_25);
        HitEffectManager.Instance.SetHitEffectPos(
            HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, (Vector2)execInfo.AtkPos + execInfo.atkBall.GetOffsetPos(), 0.2f);

        //! 下げる
        bridgeCo = StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                var atkMove = NikuEase.Lerp(atkFinalOffset, atkStartOffset, _t, NikuEase.EASING.QuadOut);
                execInfo.atkBall.SetOffsetPos(atkMove);
            },
            0.2f));

        yield return bridgeCo;

        yield return launchCo;

        yield return this.WaitForFixedSeconds(0.2f);

        // Head, body and spin angles are reset before the wait jump so the attacker leaves
        // upright.
        execInfo.atkBall.SetHeadOnlyAngle(0.0f);
        execInfo.atkBall.SetBodyOnlyAngle(0.0f);
        execInfo.atkBall.SetOffsetRotZ(0.0f, false);
        execInfo.atkBall.SetWaitJump();
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
        execInfo.atkBall.ChgChrIdleOFF();
        // Shadow fades out over 0.15 s in parallel as the attacker jumps off screen.
        StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.15f, 0.0f, 0.0f, 0.0f, NORVIRIX.Easing.Linear)); //! 本作では影を消しているぽいので
        yield return CommonOffsetJumpOutOfScreen(execInfo.atkStatus);
    }

    private IEnumerator _MuscleSpark2_ChangeBG(MuscleSpark2Info execInfo)
    {
        execInfo.rcvLife.HideDamageAnime();
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //! 行く先を教える
        execInfo.DropPos = execInfo.RcvPos;

        // The effect object is activated before its ChangeBG coroutine runs; the callback zooms
        // the camera out during the change.
        execInfo.skillEfc.obj.SetActive(true);
        yield return execInfo.skillEfc.script.ChangeBG(() =>
        {
            RingCamera.ZoomOUT(0.01f);
        });
    }
}
