/*
 * Runs three special-move sequences in the battle scene as Unity coroutines: a clutch hold that
 * swings attacker and receiver around a shared pivot, a flip-and-throw move that slams the
 * receiver, and a charge move that jumps to the ropes and then rushes at the target. Each sequence
 * keeps its state in one per-execution object (execData, _sklInfo, execInfo), which its helper
 * coroutines read and change in turn. Most motion comes from FloatFade callbacks that get a
 * progress value _t and rewrite position, rotation or scale on every tick. The caller yields on
 * most of these, so steps run in order, and a few are started without waiting so they overlap. The
 * damage helpers show only the gain over a stored earlier value.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    //　アラニャクラッチ
    private IEnumerator _AlagnaClutch_Execute(AlagnaClutchExecutionData execData)
    {
        // Only the first two swings get this light hit, sound and 10.0 shake; the final swing is
        // called without a callback, so it ends without them.
        Action midHitEffect = delegate
        {
            this._SetSkillHitEffect(execData.atkId, execData.rcvId, execData.rcvStatus.nowpos2, 0.2f, false, execData.isHitWeak, execData.atkStatus, 0.3f, 0.3f, false);
            SoundManagerUI.Instance.PlaySE(SeId.SE_31, 1f);
            this.G_BoundEffect.SetBoundEx(10.0, 0.2f, false, 15, false);
        };

        // The pivot is one receiver height below the receiver. The inner swing puts the receiver
        // sizeH out from the pivot along its rotated up direction, so at zero rotation the
        // receiver lands back on its own position.
        execData.skillCenterPoint = execData.RcvPos + Vector3.down * execData.rcvStatus.sizeH;

        // Two 0.5 s swings with a 0.2 s pause after each, then 0.3 s more and a faster 0.2 s final
        // swing. Each inner call starts from the current rotations, so the three swings add up
        // instead of restarting from zero.
        for (int i = 0; i < 2; i++)
        {
            yield return base.StartCoroutine(_AlagnaClutch_Execute_Inner(execData, 0.5f, midHitEffect));
            yield return this.WaitForFixedSeconds(0.2f);
        }

        yield return this.WaitForFixedSeconds(0.3f);

        yield return base.StartCoroutine(_AlagnaClutch_Execute_Inner(execData, 0.2f));
    }

    //　アラニャクラッチの終了ポーズ
    private IEnumerator _AlagnaClutch_TriangleChoke(AlagnaClutchExecutionData execData)
    {
        // Idle is turned off so it can't fight the scripted pose.
        execData.atkBall.ChgChrIdleOFF();
        execData.rcvBall.ChgChrIdleOFF();

        // This is captured once, so the second fade can return the attacker to exactly this point.
        Vector3 atkCurPos = execData.AtkPos;

        // The target is one receiver height to the side, on the side opposite the sign of
        // PositionModifier.
        Vector3 targetPos = execData.RcvPos + (Vector3.right * execData.rcvStatus.sizeH * -execData.PositionModifier);

        // Peak tilt is 90 * 1.5 = 135 degrees, signed against RotationModifier; with a modifier of
        // 1 the attacker ends at -135.
        yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            execData.atkStatus.setNowPos(
                NORVIRIX.Fade.Lerp(atkCurPos, targetPos, _t, NORVIRIX.Easing.QuadOut), false);
            execData.atkBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(
                0f, 90f * 1.5f * -execData.RotationModifier, _t, NORVIRIX.Easing.QuadOut), false);
        }, 0.2f, false));


        // This runs between the lunge and the return, while the attacker holds the tilted pose at
        // targetPos.
        yield return base.StartCoroutine(_AlagnaClutch_ChangePriority(false, execData));

        // This mirrors the first fade, so position and rotation end back at atkCurPos and 0.
        yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            execData.atkStatus.setNowPos(
                NORVIRIX.Fade.Lerp(targetPos, atkCurPos, _t, NORVIRIX.Easing.QuadOut), false);
            execData.atkBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(
                90f * 1.5f * -execData.RotationModifier, 0f, _t, NORVIRIX.Easing.QuadOut), false);
        }, 0.2f, false));

        //　もう倒れている
        SetCharaPat(execData.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);

        yield return this.WaitForFixedSeconds(0.2f);
    }

    //　メインのアラニャクラッチ
    private IEnumerator _AlagnaClutch_Execute_Inner(AlagnaClutchExecutionData execData, float _executionTime, Action _hitEffect = null)
    {
        // The starting rotations are normalised once. Each swing then adds its fixed AtkRotation,
        // RcvRotation and RcvNeckRotation on top of them.
        float atkCurRotZ = NikuMath.ModRotValF(execData.atkBall.GetOffsetRotZ(), 0);
        float rcvCurRotZ = NikuMath.ModRotValF(execData.rcvBall.GetOffsetRotZ(), 0);
        float rcvCurNeckRotz = NikuMath.ModRotValF(execData.rcvBall.GetHeadOnlyAngle(), 0);

        yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            float atkRotZ = NORVIRIX.Fade.Lerp(atkCurRotZ, atkCurRotZ + execData.AtkRotation, _t, NORVIRIX.Easing.QuadOut);
            float rcvRotZ = NORVIRIX.Fade.Lerp(rcvCurRotZ, rcvCurRotZ + execData.RcvRotation, _t, NORVIRIX.Easing.QuadOut);
            float neckRotZ = NORVIRIX.Fade.Lerp(rcvCurNeckRotz, rcvCurNeckRotz + execData.RcvNeckRotation, _t, NORVIRIX.Easing.QuadOut);

            // Both directions are straight up rotated by their current angle, which places the
            // bodies along arcs around skillCenterPoint.
            Vector3 rcvDir = Vector3Extensions.GetZRotated(Vector3.up, rcvRotZ);
            Vector3 atkDir = Vector3Extensions.GetZRotated(Vector3.up, atkRotZ);

            Vector3 rcvPos = execData.skillCenterPoint + rcvDir * execData.rcvStatus.sizeH;
            // The receiver's top point reaches further out as it tilts: 0.5 sizeH plus 0.3 sizeH
            // per 45 degrees. At rcvRotZ = 45 that is 0.8 sizeH, at 90 it is 1.1 sizeH.
            Vector3 rcvUpPos = rcvPos + (rcvDir * execData.rcvStatus.sizeH * (0.5f + 0.3f * Mathf.Abs(rcvRotZ) / 45f));
            // The attacker stacks one attacker height beyond the receiver's top point, along its
            // own direction.
            Vector3 atkPos = rcvUpPos + atkDir * execData.atkStatus.sizeH;

            // Rotations are applied before positions within the same tick.
            execData.atkBall.SetOffsetRotZ(atkRotZ);
            execData.rcvBall.SetOffsetRotZ(rcvRotZ);
            execData.rcvBall.SetHeadOnlyAngle(neckRotZ);

            execData.rcvStatus.setNowPos(rcvPos);
            execData.atkStatus.setNowPos(atkPos);
        }, _executionTime));

        // This fires only after the whole swing fade has finished.
        _hitEffect.Call();
    }

    //　ダメージを当てる
    private void _AlagnaClutch_ApplyDamage(AlagnaClutchExecutionData execData)
    {
        //　相手をダウン状態に
        _SetPowerDownStatus(execData.rcvId, 3, 0.5f);

        //　ダメージ算出
        int dmageValue = (int)ACTUAL_SP_UpdateDmage(execData.rcvId, execData.atkId, execData.oneHitDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        //　ヒット演出
        _SetSkillHitEffect(execData.atkId, execData.rcvId, execData.rcvStatus.nowpos2, 0.2f, false, execData.isHitWeak, execData.atkStatus, 1f, 1f, false);

        //　オノマトペ表示
        _StartSkillOnomatopoeia(execData.rcvId, 30, 50, false, 1f, 1f);

        //　効果音
        SoundManagerUI.Instance.PlaySE(SeId.SE_30, 1f);
        // Hit stop is requested on the receiver with the skill hit type.
        HitStop.Instance.SetHitStop(execData.rcvId, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);

        G_BoundEffect.SetBoundEx(40.0, 0.4f, false, 15, false);

        // The returned value is treated as a running total. If totalDamage is 0 and the call
        // returns 120, the shown number is 120; a later call returning 200 shows 80.
        SetHitDmagePos(execData.rcvId, execData.atkId, dmageValue - execData.totalDamage, true, false, true);

        // This stores the new total so the next application shows only its increase.
        execData.totalDamage = dmageValue;
    }

    //　移動
    private IEnumerator _AlagnaClutch_FinishMovement(AlagnaClutchExecutionData execData)
    {
        // The head angle was changed by the swings, so it is reset before the final movement.
        execData.rcvBall.SetHeadOnlyAngle(0f);

        // This collects the coroutines that must all finish before the movement counts as done.
        var coList = new System.Collections.Generic.List<UnityEngine.Coroutine>();

        // Only a receiver still alive is tipped from 45 to 90 degrees (times RotationModifier)
        // over 0.1 s. It stays on the circle around skillCenterPoint, and this fade is started,
        // not waited on.
        if (execData.rcvStatus.isEnemyAlive)
        {
            coList.Add(base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
            {
                float rcvRotZ = NORVIRIX.Fade.Lerp(45f * 1f * execData.RotationModifier, 90f * 1f * execData.RotationModifier, _t, NORVIRIX.Easing.QuadOut);

                Vector3 rcvDir = Vector3Extensions.GetZRotated(Vector3.up, rcvRotZ);

                Vector3 rcvPos = execData.skillCenterPoint + rcvDir * execData.rcvStatus.sizeH;

                execData.rcvBall.SetOffsetRotZ(rcvRotZ);
                execData.rcvStatus.setNowPos(rcvPos);
            }, 0.1f, false)));
        }

        // The attacker is flipped upside down before the crouch.
        execData.atkBall.SetOffsetRotZ(180f);
        Vector3 curPos = execData.AtkPos;

        yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            // The squash and the offset share this t, so the 0.75 height scale and the 17-unit
            // offset follow the same curve.
            float t = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
            float scaleY = NORVIRIX.Fade.Lerp(1f, 0.75f, t, NORVIRIX.Easing.QuadOut);
            float jumpH = NORVIRIX.Fade.Lerp(0f, 17, t, NORVIRIX.Easing.QuadOut);

            execData.atkBall.SetBodyScale(new Vector2(1f, scaleY));
            // The offset is taken along negative y from the position captured before the fade.
            execData.atkStatus.setNowPos(curPos - Vector3.up * jumpH);
        }, 0.2f, false));

        // The landing point is two attacker heights to the left, scaled by RotationModifier.
        Vector3 atkJumpTarget = execData.AtkPos + (Vector3.left * execData.RotationModifier * execData.atkStatus.sizeH * 2f);
        // This keeps the attacker's body inside ±300. With x = 280, modifier -1 and sizeH 20, the
        // target is 320 and is clamped to 280.
        atkJumpTarget.x = Mathf.Clamp(atkJumpTarget.x, -300f + execData.atkStatus.sizeH, 300f - execData.atkStatus.sizeH);

        // Starting the jump here lets the list below wait on WaitForConfReady for the landing. The
        // shadow fade-in is not waited on.
        execData.atkBall.SetCommonJumpTurn(execData.AtkPos, atkJumpTarget, 150f, 2f, 180f, 0f, 1);
        StartCoroutine(execData.atkBall.ShadowScaleIn(0.1f));
        coList.Add(StartCoroutine(execData.atkBall.WaitForConfReady()));
        
        // This resumes only when the receiver's tip, if started, and the attacker's landing have
        // both finished.
        yield return this.WaitForCoroutineGroup(coList);
    }

    //　後始末
    private void _AlagnaClutch_CleanUp(AlagnaClutchExecutionData execData)
    {
        // The receiver's rotation, pose and idle are restored only if it is still alive.
        if (execData.rcvStatus.isEnemyAlive)
        {
            execData.rcvBall.SetOffsetRotZ(0f);
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            execData.rcvBall.ChgChrIdleON();
        }

        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        execData.atkBall.SetOffsetRotZ(0f);
        _DispSpChrEffectDefaultChrId(true, execData.atkId);
        // The attacker's gauge is shown again only when isMyClientEnemy is set.
        if (execData.atkStatus.isMyClientEnemy)
        {
            execData.atkLife.SetGuageDispON();
        }
        execData.atkBall.ChgChrIdleON();
    }




    /// <summary>
    /// This public entry point starts the sequence and returns at once.
    /// </summary>
    public void PhaseSP_ChaosSphereBottom()
    {
        // The coroutine runs alone; PhaseSP_ChaosSphereBottom does not wait for it.
        base.StartCoroutine(ChaosSphereBottomMain());
    }

    // スキル処理メイン
    private IEnumerator ChaosSphereBottomMain()
    {
        // One fixed update passes before the ids are read into the info object.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 必要な情報取得
        var sklInfo = new ChaosSphereBottomInfo(G_SklUseID, G_SklHitID);
        // 初期設定
        yield return StartCoroutine(this.ChaosSphereBottomSetup(sklInfo));

        // コマ切れ
        yield return StartCoroutine(StartToEndCutinCo(null, null, null));

        // 投げ動作前の移動
        yield return StartCoroutine(this.ChaosSphereBottomMoveAttackPos(sklInfo));

        // 投げ動作
        yield return StartCoroutine(this.ChaosSphereBottomThrow(sklInfo));

        // ダメージ
        int allDamage = this.ChaosSphereBottomDamage(sklInfo);

        // This pause after the damage comes before the announcement, which receives the damage
        // total.
        yield return this.WaitForFixedSeconds(0.5f);

        // 必殺アナウンス
        yield return StartCoroutine(this.spMobAnaStart(allDamage));

        // 戻り動作
        yield return StartCoroutine(this.ChaosSphereBottomReturn(sklInfo));

        // 終了処理
        this.ChaosSphereBottomExit(sklInfo);
    }

    private IEnumerator ChaosSphereBottomSetup(ChaosSphereBottomInfo _sklInfo)
    {
        // Setup waits 0.5 s before starting the one-on-one special mode.
        yield return this.WaitForFixedSeconds(0.5f);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);

        // This value is stored before any damage from this skill. ChaosSphereBottomDamage
        // subtracts it, so the popup shows only this skill's part.
        _sklInfo.firstDamage = _sklInfo.rcvStatus.getSklDmage();
        _sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId, -1, true, false, false);
        _sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);

        // The normalised skill direction picks dirFlag. Exactly ±90 uses the receiver's side: x ≥
        // 0 gives true. Values strictly between -90 and 90 give false, and anything else gives
        // true. For example, 30 gives false, 150 gives true, and 90 with the receiver at x = -10
        // gives false.
        double tmpDir = NikuMath.ModRotVal(_sklInfo.atkStatus.getSklDir(), 0);

        //　真横向きの時は相手の位置で判定
        if (tmpDir == 90 || tmpDir == -90)
        {
            // The comparison is an exact equality on a double, so only exact ±90 takes this
            // branch.
            _sklInfo.dirFlag = !(_sklInfo.rcvStatus.nowpos.x < 0f);
        }
        else if (90 > tmpDir && tmpDir > -90)
        {
            _sklInfo.dirFlag = false;
        }
        else
        {
            _sklInfo.dirFlag = true;
        }

        // Effects are hidden, and so is the gauge of each side for which ChkMyClientEnemy holds.
        // ChaosSphereBottomExit reverses both.
        _DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
        if (ChkMyClientEnemy(_sklInfo.atkId))
        {
            G_ChrLife[_sklInfo.atkId].SetGuageDispOFF();
        }
        if (ChkMyClientEnemy(_sklInfo.rcvId))
        {
            G_ChrLife[_sklInfo.rcvId].SetGuageDispOFF();
        }

        // ChrBaseが使われているため、ブレが発生するのを阻止
        _sklInfo.atkBall.ChgChrIdleOFF();
        // ChaosSphereBottomExit turns idle back on for both characters.
        _sklInfo.rcvBall.ChgChrIdleOFF();
    }

    private void ChaosSphereBottomExit(ChaosSphereBottomInfo _sklInfo)
    {
        // The receiver's effects and gauge come back only if it survived, but idle is turned back
        // on for both either way.
        _DispSpChrEffectJump(true, _sklInfo.atkId);
        if (ChkMyClientEnemy(_sklInfo.atkId))
        {
            G_ChrLife[_sklInfo.atkId].SetGuageDispON();
        }
        if (isChrAlive(_sklInfo.rcvId))
        {
            _DispSpChrEffectJump(true, _sklInfo.rcvId);
            if (ChkMyClientEnemy(_sklInfo.rcvId))
            {
                G_ChrLife[_sklInfo.rcvId].SetGuageDispON();
            }
        }
        _sklInfo.atkBall.ChgChrIdleON();
        _sklInfo.rcvBall.ChgChrIdleON();

        // Turn end is set only after every restore above.
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private IEnumerator ChaosSphereBottomMoveAttackPos(ChaosSphereBottomInfo _sklInfo)
    {
        var startPos = _sklInfo.atkStatus.nowpos;
        // The stop point is one standOffset from the receiver, on its negative-x side when dirFlag
        // is true and its positive-x side otherwise.
        var endPos = _sklInfo.rcvStatus.nowpos + Vector3.right * (_sklInfo.dirFlag ? -_sklInfo.standOffset : _sklInfo.standOffset);

        var jumpOffsetY = 120f * _sklInfo.atkStatus.chrScale;
        // 450 degrees is one and a quarter turns, and the throw continues from this value.
        var jumpRotZ = _sklInfo.dirFlag ? 450f : -450f;

        // Over 0.25 s the attacker slides in a straight line while its offset rises and falls with
        // LerpWave, up to 120 * chrScale.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            _sklInfo.atkStatus.setNowPos(
                NORVIRIX.Fade.Lerp(startPos, endPos, _t, NORVIRIX.Easing.Linear), false);

            _sklInfo.atkBall.SetOffsetPos(
                Vector3.up * NikuMath.LerpWave(0f, jumpOffsetY, _t, NikuMath.EASINGWAVE.LinearWave));

            _sklInfo.atkBall.SetOffsetRotZ(
                NORVIRIX.Fade.Lerp(0f, jumpRotZ, _t, NORVIRIX.Easing.Linear), false);

        }, 0.25f));

        // ダメージ受けポーズ
        SetCharaPat(_sklInfo.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);
    }

    private IEnumerator ChaosSphereBottomThrow(ChaosSphereBottomInfo _sklInfo)
    {
        yield return this.WaitForFixedSeconds(0.1f);

        // The attacker spins another half turn, from 450 to 630. The receiver flips from 0 to 180
        // degrees, signed by dirFlag.
        var atkStartRotZ = _sklInfo.dirFlag ? 450f : -450f;
        var atkEndRotZ = _sklInfo.dirFlag ? 630f : -630f;
        var rcvEndRotZ = _sklInfo.dirFlag ? 180f : -180f;
        var startThrowAngle = _sklInfo.dirFlag ? 0f : 180f;
        var endThrowAngle = _sklInfo.dirFlag ? 180f : 0f;

        var atkSizeH = _sklInfo.atkStatus.sizeH;
        var rcvSizeH = _sklInfo.rcvStatus.sizeH;
        var atkThrowLen = atkSizeH * 0.9f;
        // The receiver's arc radius is longer by standOffset, so it keeps its spacing from the
        // attacker along the same angle.
        var rcvThrowLen = atkThrowLen + _sklInfo.standOffset;

        // Each arc centre is set throwLen from the current position, so each body sweeps an arc
        // around its own centre.
        var atkCenterPos = _sklInfo.atkStatus.nowpos2 + (_sklInfo.dirFlag ? Vector2.right * -atkThrowLen : Vector2.right * atkThrowLen);
        var rcvCenterPos = _sklInfo.rcvStatus.nowpos2 + (_sklInfo.dirFlag ? Vector2.right * -rcvThrowLen : Vector2.right * rcvThrowLen);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            _sklInfo.atkBall.SetOffsetRotZ(
                NORVIRIX.Fade.Lerp(atkStartRotZ, atkEndRotZ, _t, NORVIRIX.Easing.Linear), false);

            _sklInfo.rcvBall.SetOffsetRotZ(
                NORVIRIX.Fade.Lerp(0f, rcvEndRotZ, _t, NORVIRIX.Easing.Linear), false);

            var lerpedThrowAngle = NORVIRIX.Fade.Lerp(startThrowAngle, endThrowAngle, _t, NORVIRIX.Easing.Linear);
            // The angle vector is split: its y goes into the visual offset with the sine push, and
            // its x moves the logical position.
            var atkSizeCorrectedPos = NikuMath.GetAng2Vect(atkThrowLen, lerpedThrowAngle);
            var rcvSizeCorrectPos = NikuMath.GetAng2Vect(rcvThrowLen, lerpedThrowAngle);
            var lerpedPushOffset = NikuMath.LerpWave(0f, atkSizeH, _t, NikuMath.EASINGWAVE.SinWave);

            _sklInfo.atkBall.SetOffsetPos(Vector2.up * (atkSizeCorrectedPos.y + lerpedPushOffset));
            _sklInfo.rcvBall.SetOffsetPos(Vector2.up * (rcvSizeCorrectPos.y + lerpedPushOffset));

            var atkThrowPos = atkCenterPos + Vector2.right * atkSizeCorrectedPos.x;
            var rcvThrowPos = rcvCenterPos + Vector2.right * rcvSizeCorrectPos.x;

            float flyOverEdgePos = 0f;
            Vector2 flyOverEdgeAdjust = Vector2.zero;
            // The receiver's outer edge, sizeH + 1 beyond its centre, is kept within ±300. With
            // dirFlag true, x = -290 and sizeH 20, the edge is -311, so both bodies shift by +11.
            if (_sklInfo.dirFlag)
            {
                flyOverEdgePos = rcvThrowPos.x - (rcvSizeH + 1f);
                if (flyOverEdgePos < -300f) // はみ出ている時
                {
                    flyOverEdgeAdjust = Vector2.right * (-300f - flyOverEdgePos);
                }
            }
            else
            {
                flyOverEdgePos = rcvThrowPos.x + (rcvSizeH + 1f);
                if (flyOverEdgePos > 300f) // はみ出ている時
                {
                    flyOverEdgeAdjust = Vector2.right * (300f - flyOverEdgePos);
                }
            }

            // The same correction goes on both bodies, so the distance between them is kept.
            _sklInfo.atkStatus.setNowPos(atkThrowPos + flyOverEdgeAdjust);
            _sklInfo.rcvStatus.setNowPos(rcvThrowPos + flyOverEdgeAdjust);

        }, 0.25f));

        // 壁演出
        G_BoundEffect.SetBoundEx(40.0, 0.5f, false, 15, false);
        // The impact shake, sound, onomatopoeia and hit effect come right after the throw fade
        // completes.
        SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1f);
        _StartSkillOnomatopoeia(_sklInfo.rcvId, 60, 90, false, 1f, 1f);
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos2, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1f, 1f, false);

        yield break;
    }

    private IEnumerator ChaosSphereBottomReturn(ChaosSphereBottomInfo _sklInfo)
    {
        // The camera zooms out while the return animations run.
        RingCamera.ZoomOUT(0.25f);

        var jumpOffsetY = 140f * _sklInfo.atkStatus.chrScale;
        // The attacker spins back from ±630 to 0 while its offset rises and falls, up to 140 *
        // chrScale.
        var jumpRotZ = _sklInfo.dirFlag ? 630f : -630f;

        // 戻り動作だけ完了を待機する
        var crList = new System.Collections.Generic.List<Coroutine>();
        crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            _sklInfo.atkBall.SetOffsetPos(Vector3.up * NikuMath.LerpWave(0f, jumpOffsetY, _t, NikuMath.EASINGWAVE.SinWave));
            _sklInfo.atkBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(jumpRotZ, 0f, _t, NORVIRIX.Easing.Linear), false);
        }, 0.25f)));

        if (isChrAlive(_sklInfo.rcvId))
        {
            var rcvStartRotZ = _sklInfo.dirFlag ? 180f : -180f;
            // With dirFlag true the receiver turns by KMO_TURN_ROT; otherwise it turns by 90
            // degrees from -180.
            var rcvEndRotZ = rcvStartRotZ + (_sklInfo.dirFlag ? KMO_TURN_ROT : 90f);
            crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
            {
                _sklInfo.rcvBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(rcvStartRotZ, rcvEndRotZ, _t, NORVIRIX.Easing.Linear), false);
            }, 0.15f)));
        }

        // This waits for the attacker's 0.25 s fade and, if started, the receiver's 0.15 s fade.
        yield return this.WaitForCoroutineGroup(crList);

        if (isChrAlive(_sklInfo.rcvId))
        {
            yield return this.WaitForFixedSeconds(0.3f);

            SetCharaPat(_sklInfo.rcvId, NIKU_ENUMS.DISPPAT.WAIT);
            // Start and end are the same point, so this is an in-place hop. The next line waits
            // until it reports ready.
            _sklInfo.rcvBall.SetCommonJumpTurn(_sklInfo.rcvStatus.nowpos2, _sklInfo.rcvStatus.nowpos2, 80f, 5f, 90f, 0f, 0);
            yield return StartCoroutine(_sklInfo.rcvBall.WaitForConfReady());
        }
    }

    private int ChaosSphereBottomDamage(ChaosSphereBottomInfo _sklInfo)
    {
        // The result is both the popup base and the return value used by the announcement.
        int dmageValue = (int)ACTUAL_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        if (isDownDead(_sklInfo.rcvId))
        {
            // A receiver that isDownDead reports gets the status flag; any other receiver gets the
            // power-down status instead.
            _sklInfo.rcvStatus.setStatusFlag(1024u);
        }
        else
        {
            _SetPowerDownStatus(_sklInfo.rcvId, 3, 0.5f);
        }
        // The shown number is the new value minus firstDamage.
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, dmageValue - _sklInfo.firstDamage, false, false, true);

        return dmageValue;
    }

    public void PhaseTexasTwister2Start()
    {
        // This public wrapper only forwards to the private start method.
        _PhaseTexasTwister2Start();
    }

    public void TexasTwister2SkillArrow(bool _firstFlag)
    {
        // This public wrapper forwards the first-call flag to the target-arrow update.
        _UpdateTagergetArrow(_firstFlag);
    }


    private void _PhaseTexasTwister2Start()
    {
        // The user id comes from the ring's current phase id, not from an argument.
        G_SklUseID = G_Ring.G_PhaseID;

        // 全体SP開始
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);

        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[G_SklUseID].SetOffsetRotZ(0f);

        // The phase is marked as waiting on skill execution; the coroutine later sets turn end.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        base.StartCoroutine(this._PhaseSP_TexasTwister2());
    }

    private IEnumerator _PhaseSP_TexasTwister2()
    {
        // One fixed update passes before the info object is built from the ids.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        TexasTwister2Info execInfo = new TexasTwister2Info();
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        //　ジャンプ
        TexasTwister2Preparation(execInfo);

        yield return StartCoroutine(TexasTwister2JumpToRope(execInfo));

        //　移動成分算出 + エフェクト生成
        TexasTwister2ShowEffect(execInfo);

        // The direction is taken after the rope jump, from the attacker's new position toward the
        // receiver.
        execInfo.moveVector = (execInfo.rcvStatus.nowpos2 - execInfo.atkStatus.nowpos2).normalized;
        float moveDir = Vector3Extensions.GetAngle(execInfo.moveVector);

        execInfo.atkStatus.setMoveDir(moveDir);
        // Movement uses the status object's direction and speed; TexasTwister2MoveMain is polled
        // below.
        execInfo.atkStatus.setMoveSpd(1500f);

        // One fixed step passes per iteration until TexasTwister2MoveMain returns false.
        while (TexasTwister2MoveMain(execInfo))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        //　ギミックが動いていなければ、当たらずに終了
        if (!GimicManager.Instance.GimicActive)
        {
            // With no gimmick active, the effect is hidden and the jump is reset. Turn end is then
            // set early, skipping the blow-off, announcement and cleanup.
            yield return StartCoroutine(TexasTwister2HideEffect(execInfo));
            yield return StartCoroutine(TexasTwister2ResetJump(execInfo));

            SetPhaseSts(PHASE_STS.TURNEND);
            yield break;
        }

        //　吹き飛ばし
        yield return StartCoroutine(TexasTwister2BlowOffMotion(execInfo));

        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        // The reset runs only when atkStatus reports isEnemyAlive.
        if (execInfo.atkStatus.isEnemyAlive)
        {
            yield return StartCoroutine(TexasTwister2EnemyReset(execInfo));
        }

        TexasTwister2Cleanup(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void TexasTwister2Preparation(TexasTwister2Info _execInfo)
    {
        // 自身にかかっているエフェクトを消す
        _DispSpChrEffectDefaultChrId(false, _execInfo.atkId);
        // Idle stays off until later cleanup.
        _execInfo.atkBall.ChgChrIdleOFF();
    }

    private IEnumerator TexasTwister2JumpToRope(TexasTwister2Info _execInfo)
    {
        //　ジャンプ移動

        var _targetPos = _execInfo.rcvStatus.nowpos;

        // The sound plays when the jump starts; a second sound plays on landing.
        SoundManagerUI.Instance.PlaySE(SeId.SE_58, 1f);

        Vector2 startPos = _execInfo.atkStatus.nowpos2;
        // backDir points from the receiver to the attacker, so moving along it takes the attacker
        // further away.
        Vector2 backDir = (_execInfo.atkStatus.nowpos2 - _execInfo.rcvStatus.nowpos2).normalized;
        Vector2 endPos = NikuMath.GetBackToRopePos(_execInfo.atkStatus.nowpos2, _execInfo.rcvStatus.nowpos2);

        _execInfo.atkBall.ChgChrIdleOFF();
        _execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);

        // The facing angle is taken from the direction toward the receiver, plus 90 degrees.
        float angleZ = Vector2Extensions.GetAngle(-backDir) + 90f;

        _execInfo.atkBall.SetCommonJumpTurn(startPos, endPos, 60f, 4f, 0f, angleZ, 0);
        // This waits until the jump reports ready before the wind-up.
        yield return StartCoroutine(_execInfo.atkBall.WaitForConfReady());

        SoundManagerUI.Instance.PlaySE(SeId.SE_39, 1f);
        yield return this.WaitForFixedSeconds(0.2f);

        //　ため。首をこころもち上げて、しならせる
        _execInfo.atkBall.ChgChrIdleOFF();

        startPos = endPos;
        // The wind-up pulls back FA_SHOT_OFSY along backDir while the body squashes to 0.75 height
        // over 0.3 s.
        endPos = startPos + (backDir * FA_SHOT_OFSY);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            _execInfo.atkStatus.setNowPos(NORVIRIX.Fade.Lerp(startPos, endPos, _t, NORVIRIX.Easing.Linear));
            _execInfo.atkBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
        }, 0.3f));

        yield return this.WaitForFixedSeconds(0.3f);

        // The un-squash is started without waiting and lasts DEVIL_WAIT_TIME, so it overlaps the
        // effect spawn and the charge.
        base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            _execInfo.atkBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(0.75f, 1f, _t, NORVIRIX.Easing.QuadOut)));
        }, DEVIL_WAIT_TIME));
    }

    // エフェクト表示
    private void TexasTwister2ShowEffect(TexasTwister2Info _execInfo)
    {
        // The y coordinate is passed negated. When an object comes back, it is re-parented under
        // the head's parent, its local transform is reset, and its effect component is scaled.
        GameObject obj = ParticleEffect.Instance.SetEffect(_execInfo.atkStatus.nowpos.x, -_execInfo.atkStatus.nowpos.y, _execInfo.atkBall.BallWidget, ParticleEffect.EFCNO.CNT, false, 0f, null, 1);
        if (obj)
        {
            GameObjectExtensions.SetParent(obj, (Component)_execInfo.atkBall.G_BallHeadTrn.parent);
            TransformExtensions.Identify(obj.transform);
            _execInfo.effect = obj.GetComponent<TexasTwister2Effect>();
            _execInfo.effect.SetScale(_execInfo.effectScale);
            // The back-fire effect is turned off only when the effect was created.
            _execInfo.atkBall.BackFireOFF();
        }
    }

    private IEnumerator TexasTwister2HideEffect(TexasTwister2Info _execInfo)
    {
        // With no effect spawned, the method does nothing. Otherwise its animation plays to the
        // end before the object is destroyed.
        if (_execInfo.effect != null)
        {
            yield return StartCoroutine(_execInfo.effect.StartAnimationCo());
            GameObject.Destroy(_execInfo.effect.gameObject);
        }
    }
}
