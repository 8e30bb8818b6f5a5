/*
 * Plays a scripted special attack in which the attacker pulls back a ring rope, a spring appears
 * between the rope strands, and the attacker lifts the enemy onto it. The spring then launches the
 * enemy and afterwards the attacker, before a background change, a cut-in and the damage step.
 * _PhaseSP_TortureSlash2 runs the phase coroutines strictly in order, and they all share one
 * TortureSlash2Info holding the participants, rope, spring, brace and background. Each animated
 * step is a Fade.FloatFade that receives a progress value _t, and it sets the status position
 * (setNowPos) and the ball position (SetPos) together so the two stay in step. Spring coroutines
 * are started without waiting while a fade of matching length re-pins the four rope strands to the
 * coil fill points every frame.
 */
using System.Collections;
using UnityEngine;
using Beltelio;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
    //全員かまいたち
    private IEnumerator _PhaseSP_TortureSlash2()
    {
        // One execInfo instance carries all state between phases, so every phase below must
        // receive this same object.
        TortureSlash2Info execInfo = new TortureSlash2Info();
        execInfo.Initialize(G_SklUseID, G_SklHitID);
       
        yield return this.WaitForFixedSeconds(0.5f);

        // Preparation is synchronous and runs before any animation, because it computes weak-point
        // and skill damage and hides effects before the rope scene starts.
        _TortureSlash2_Preparation(execInfo);
        yield return _TortureSlash2_PullRope(execInfo);

        yield return this.WaitForFixedSeconds(0.2f);
        yield return _TortureSlash2_CreateSpring(execInfo);

        yield return this.WaitForFixedSeconds(0.2f);
        yield return _TortureSlash2_LiftEnemy(execInfo);

       // Sprung runs in parallel and is not awaited, while the 0.4s fade below re-pins the ropes
       // to the moving coils for the same duration.
       StartCoroutine(execInfo.Spring.script.Sprung(0.4f));
        // The four RopeType values used here are Side*4 + 0..3, with offsets 0 and 2 tied to the
        // upper coil and 1 and 3 to the bottom coil; for example, Side 1 gives types 4 to 7.
        int sideIndex = (int)execInfo.Side * 4;
        yield return Fade.FloatFade(_t =>
        {
            var p = execInfo.Spring.localPosition + (Vector3)execInfo.Spring.script.GetUpperCoilFillPoint() * 1.0f;
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 0, p);
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 2, p);

            var p2 = execInfo.Spring.localPosition + (Vector3)execInfo.Spring.script.GetBottomCoilFillPoint() * 1.0f;
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 1, p2);
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 3, p2);

        }, 0.4f);
        yield return _TortureSlash2_SpringAttack(execInfo);

        yield return this.WaitForFixedSeconds(0.2f);
        yield return _TortureSlash2_SpringJump(execInfo);
       
        yield return _TortureSlash2_ChangeBG(execInfo);
        yield return this.WaitForFixedSeconds(0.2f);
        yield return _TortureSlash2_EnterBG(execInfo);
        yield return this.WaitForFixedSeconds(0.8f);

        // Waits for the cut-in coroutine to finish before the background fall-out steps run.
        yield return StartCoroutine(StartToEndCutinCo());

        yield return this.WaitForFixedSeconds(0.5f);

        yield return _TortureSlash2_FalloutBG(execInfo);
        yield return _TortureSlash2_RevertBG(execInfo);
        yield return _TortureSlash2_FallMotion(execInfo);

        // Damage is applied only after all motion has finished; the returned value is truncated to
        // int and drives spMobAnaStart.
        int totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, true);

        yield return StartCoroutine(spMobAnaStart(totalDamage));

        // Cleanup runs before the phase is switched to TURNEND, so the turn ends only after Finish
        // has completed.
        _TortureSlash2_Finish(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }
    private void _TortureSlash2_Preparation(TortureSlash2Info execInfo)
    {
        // 弱点チェック開始
        execInfo.isWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);

        // 属性ダメージ判定
        execInfo.skillDmg = GetSkillDamageWeakCheck(G_SklHitID, execInfo.isWeakPoint);

        // Resets the pose and rotation so that later rotation lerps start from 0.
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f);

        //スーパープレイ戦闘開始
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);

        //攻撃側のエフェクトを非表示にする
        execInfo.AtkEffectsParam = new ChrStatus.ToggleEffectsParam();
        // BackFire is disabled in the toggle parameters, and BackFireOFF is also called on the
        // ball directly.
        execInfo.AtkEffectsParam.BackFire = false;
        execInfo.atkStatus.ToggleAllEffects(false, execInfo.AtkEffectsParam);
        execInfo.atkBall.BackFireOFF();
       
        // Both parameter objects are kept on execInfo rather than in locals, so other phases that
        // share execInfo can reach them.
        execInfo.RcvEffectsParam = new ChrStatus.ToggleEffectsParam();
        execInfo.rcvStatus.ToggleAllEffects(false, execInfo.RcvEffectsParam);
    }
    
    private IEnumerator _TortureSlash2_PullRope(TortureSlash2Info execInfo)
    {
        // The rope is activated and initialized before any PullRope call in the fade below.
        execInfo.RingRope.SetActive(true);
        execInfo.RingRope.script.Init();

        // With directionModifier 1, startPos is 300 left of RING_CENTER_POS2, endPos is 80 back
        // toward the center (220 left), and endAtkPos is a further sizeH to the right; a modifier
        // of -1 mirrors all three.
        var startPos = NIKU.RING_CENTER_POS2 + Vector2.right * -300 * execInfo.directionModifier;
        var endPos = startPos + Vector2.right * 80 * execInfo.directionModifier;
        var endAtkPos = endPos + Vector2.right * execInfo.atkStatus.sizeH * execInfo.directionModifier;

        // The jump ends tilted 45 degrees toward the pull direction, and the code waits for the
        // ball to be ready plus 0.2s before pulling.
        execInfo.atkBall.SetCommonJumpTurnTo(startPos, 300, 2.5f, 45 * execInfo.directionModifier);
        yield return execInfo.atkBall.WaitForConfReady();
        yield return this.WaitForFixedSeconds(0.2f);

        // The direction is 2 + directionModifier, which gives 3 for a modifier of 1 and 1 for -1;
        // this hides that regular ring rope while execInfo.RingRope is shown.
        RingRope.Instance.SetRopeDisp((NIKU_ENUMS.NIKUDIR)(2 + execInfo.directionModifier), false);

        yield return Fade.FloatFade(_t =>
        {
            // Both lerps use BackOut, so the rope point and the attacker overshoot together, with
            // the attacker kept sizeH beyond the rope point.
            var p = (Vector2)NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.BackOut);
            execInfo.RingRope.script.PullRope(execInfo.Side, p);

            var p2 = (Vector2)NikuEase.Lerp(startPos, endAtkPos, _t, NikuEase.EASING.BackOut);
            execInfo.atkStatus.setNowPos(p2);
            execInfo.atkBall.SetPos(p2);

            // Unwinds the 45-degree jump tilt back to 0 with the same overshoot.
            var radV = NikuEase.Lerp(45f, 0f, _t, NikuEase.EASING.BackOut) * execInfo.directionModifier;
            execInfo.atkBall.SetOffsetRotZ(radV);


        }, 1f);
    }

    private IEnumerator _TortureSlash2_CreateSpring(TortureSlash2Info execInfo)
    {
        // The x value of -220 matches the 300 - 80 offset where PullRope left the rope.
        var centerPos = new Vector2(-220 * execInfo.directionModifier, 85);
        var height = execInfo.Spring.script.GetCurrentSpringHeight() * 1f;
        // The height is read before Init on the next lines, and the spring is lowered by half of
        // it; for example, a height of 100 gives y = 85 - 50 = 35.
        var newPos = centerPos +  Vector2.down * height / 2;

        execInfo.Spring.localPosition = newPos;
        execInfo.Spring.localScale = Vector2.one * 1f;
        execInfo.Spring.script.Init();
        execInfo.Spring.SetActive(true);

        execInfo.PiranianBrace.SetActive(true);
        // A negative x scale mirrors the brace when directionModifier is -1.
        execInfo.PiranianBrace.localScale = new Vector3(execInfo.directionModifier, 1);

        // FillAnimation and the fade both last 0.8s, so the ropes follow the fill points for the
        // whole growth.
        StartCoroutine(execInfo.Spring.script.FillAnimation(.8f));

        int sideIndex = (int)execInfo.Side * 4;
        int PiranianSFXIndex = 0;
        yield return Fade.FloatFade(_t =>
        {
            var p = newPos + execInfo.Spring.script.GetUpperCoilFillPoint() * 1f;
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 0, p);
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 2, p);

            var p2 = newPos + execInfo.Spring.script.GetBottomCoilFillPoint() * 1f;
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 1, p2);
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 3, p2);

            // QuadIn spins the brace from 0 to 1260 degrees (3.5 turns), signed by the direction.
            float degree = NikuEase.Lerp(0, 360 * 3.5f, _t, NikuEase.EASING.QuadIn) * execInfo.directionModifier;
            execInfo.PiranianBrace.localRotation = Quaternion.Euler(Vector3.forward * degree);

            // Multiplying by directionModifier again makes the angle positive on both sides. The
            // SE fires at 60 degrees, then at each further SD_ROT_RETURNJUMP, and plays at most
            // once per frame.
            if (degree * execInfo.directionModifier >= (60 + SD_ROT_RETURNJUMP * PiranianSFXIndex))
            {
                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
                PiranianSFXIndex++;
            }

        }, .8f);

        execInfo.PiranianBrace.SetActive(false);
    }
    private IEnumerator _TortureSlash2_LiftEnemy(TortureSlash2Info execInfo)
    {
        var atkSize = execInfo.atkStatus.sizeH;
        var rcvSize = execInfo.rcvStatus.sizeH;

        // The jump target is the enemy's initial position moved back toward the attacker's side by
        // the sum of both sizeH values.
        var jumpPos = (Vector2)execInfo.rcvInitialPos + Vector2.left * (atkSize + rcvSize) * execInfo.directionModifier;
        execInfo.atkBall.SetCommonJumpTo(jumpPos, 300, 4f);
        yield return execInfo.atkBall.WaitForConfReady();

        yield return Fade.FloatFade(_t =>
        {
            var atkRadV = NikuEase.Lerp(0, -45f, _t, NikuEase.EASING.QuadOut) * execInfo.directionModifier;
            execInfo.atkBall.SetOffsetRotZ(atkRadV);
        }, 0.3f);

        // The pivot is captured once, after the lean, and stays fixed while the enemy swings.
        var rcvPivotPos = (Vector2)execInfo.atkStatus.nowpos2;
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.rcvBall.ChgChrIdleOFF();

        yield return Fade.FloatFade(_t =>
        {
            var atkRadV = NikuEase.Lerp(-45f, 0f, _t, NikuEase.EASING.BackOut) * execInfo.directionModifier;
            execInfo.atkBall.SetOffsetRotZ(atkRadV);

            // The enemy rotates from 0 to 90 degrees. The rotated offset's x moves its base
            // position away from the pivot, and its y is applied as a display offset, so ground
            // position and height are driven separately.
            var rcvV = NikuEase.Lerp(0, 90f, _t, NikuEase.EASING.BackOut) * execInfo.directionModifier;
            execInfo.rcvBall.SetOffsetRotZ(rcvV);

            var localOffsetPos = Vector2Extensions.GetRotated(Vector2.right, rcvV) * (atkSize + rcvSize) * execInfo.directionModifier;
            var rcvPos = rcvPivotPos + Vector2.right * localOffsetPos.x;

            execInfo.rcvStatus.setNowPos(rcvPos);
            execInfo.rcvBall.SetPos(rcvPos);
            execInfo.rcvBall.SetOffsetPos(localOffsetPos.y * Vector2.up);

        }, 0.4f);
    }

    private IEnumerator _TortureSlash2_SpringAttack(TortureSlash2Info execInfo)
    {
        var  atkSize = execInfo.atkStatus.sizeH;
        var  rcvSize = execInfo.rcvStatus.sizeH;
        var atkRcvDistance = atkSize + rcvSize;

        var springPos = (Vector2)execInfo.Spring.localPosition;

        var startPos = (Vector2)execInfo.atkStatus.nowpos2;
        // Both characters travel to the upper coil point raised by rcvSize.
        var endPos = springPos + Vector2.up * rcvSize + execInfo.Spring.script.GetUpperCoilFillPoint() * 1f;

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            // Both characters share one base position, and their separation comes only from the
            // offsets below.
            var p = (Vector2)NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);
            execInfo.atkStatus.setNowPos(p);
            execInfo.atkBall.SetPos(p);

            execInfo.rcvStatus.setNowPos(p);
            execInfo.rcvBall.SetPos(p);

            var radV = NikuEase.Lerp(0, 180f, _t, NikuEase.EASING.Linear) * execInfo.directionModifier;
            execInfo.atkBall.SetOffsetRotZ(radV);
            // The enemy keeps a 90-degree lead over the attacker's rotation through the 0 to 180
            // flip.
            execInfo.rcvBall.SetOffsetRotZ(radV + 90f * execInfo.directionModifier);

            float upOffset = 0;

            // The arc rises 0→500 (QuadOut) in the first half and falls 500→atkRcvDistance
            // (QuadIn) in the second. At _t = 1 the attacker therefore sits atkRcvDistance above
            // the base; for example, a sizeH of 60 plus 60 ends at 120.
            if (_t <= 0.5f)
            {
                upOffset = NikuEase.Lerp(0, 500f, _t * 2f, NikuEase.EASING.QuadOut);
            }
            else
            {
                upOffset = NikuEase.Lerp(500f, atkRcvDistance, (_t - 0.5f) * 2, NikuEase.EASING.QuadIn);
            }

            var atkOffsetPos = Vector2.up * upOffset;
            execInfo.atkBall.SetOffsetPos(atkOffsetPos);

            // The enemy offset is the attacker offset plus an up vector rotated by radV and scaled
            // by atkRcvDistance, which holds the pair a fixed distance apart while flipping.
            var rcvOffsetPos = atkOffsetPos + (Vector2)(Vector2Extensions.GetRotated(Vector2.up, radV) * atkRcvDistance);
            execInfo.rcvBall.SetOffsetPos(rcvOffsetPos);

        }, .4f));

        int sideIndex = (int)execInfo.Side * 4;
        // PullBack and the fade both last 0.3s; the riders' base follows the compressing top coil,
        // and their offsets keep the last values from the flip.
        StartCoroutine(execInfo.Spring.script.PullBack(0.3f));
        yield return Fade.FloatFade(_t =>
        {
            var p = springPos + execInfo.Spring.script.GetUpperCoilFillPoint() * 1f;
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 0, p);
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 2, p);

            var p2 = springPos + execInfo.Spring.script.GetBottomCoilFillPoint() * 1f;
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 1, p2);
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 3, p2);

            var pos = p + Vector2.up * rcvSize;

            execInfo.atkStatus.setNowPos(pos);
            execInfo.atkBall.SetPos(pos);

            execInfo.rcvStatus.setNowPos(pos);
            execInfo.rcvBall.SetPos(pos);

        }, 0.3f);

        yield return this.WaitForFixedSeconds(0.2f);

        // The attacker's hop off the spring is not awaited; 0.15s later the spring fires while the
        // 0.3s hop is still running.
        var landingPos = springPos + Vector2.right * atkRcvDistance * execInfo.directionModifier;
        StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            var p = (Vector2)NikuEase.Lerp(endPos, landingPos, _t, NikuEase.EASING.Linear);
            execInfo.atkStatus.setNowPos(p);
            execInfo.atkBall.SetPos(p);

            var radV = NikuEase.Lerp(180f, 0f, _t, NikuEase.EASING.Linear) * execInfo.directionModifier;
            execInfo.atkBall.SetOffsetRotZ(radV);

            float upOffset = atkRcvDistance;

            if (_t <= 0.5f)
            {
                // The hop starts at atkRcvDistance, where the flip ended, so the height does not
                // jump, then peaks at 250 and lands at 0.
                upOffset = NikuEase.Lerp(atkRcvDistance, 250f, _t * 2f, NikuEase.EASING.QuadOut);
            }
            else
            {
                upOffset = NikuEase.Lerp(250f, 0, (_t - 0.5f) * 2, NikuEase.EASING.QuadIn);
            }

            var atkOffsetPos = Vector2.up * upOffset;
            execInfo.atkBall.SetOffsetPos(atkOffsetPos);

        }, .3f));

        yield return this.WaitForFixedSeconds(0.15f);

        // Only the enemy is launched: its offset is replaced by a pure rise of 0→800 while its
        // base stays on the spring, and its shadow scales out over the same span.
        StartCoroutine(execInfo.Spring.script.Sprung(0.4f));
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);
        SetBoundEffect(50f, 0.5f, false);

        StartCoroutine(execInfo.rcvBall.ShadowScaleOut(0.4f, 0, 0, 0,NORVIRIX.Easing.QuadOut));
        yield return Fade.FloatFade(_t =>
        {
            float addYpos = NikuEase.Lerp(0, 800f, _t, NikuEase.EASING.QuadOut);
            
            var p = springPos + execInfo.Spring.script.GetUpperCoilFillPoint() * 1f;
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 0, p);
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 2, p);

            var p2 = springPos + execInfo.Spring.script.GetBottomCoilFillPoint() * 1f;
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 1, p2);
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 3, p2);

            execInfo.rcvBall.SetOffsetPos(Vector2.up * addYpos);

        }, .5f);
    }

    /// <summary>
    /// The attacker alone repeats the spring cycle: it hops onto the top coil, rides it down during
    /// PullBack, and is launched to an offset of 800.
    /// </summary>
    private IEnumerator _TortureSlash2_SpringJump(TortureSlash2Info execInfo)
    {
        var startPos = (Vector2)execInfo.atkStatus.nowpos2;
        var springPos = (Vector2)execInfo.Spring.localPosition;
        var endPos = springPos + execInfo.Spring.script.GetUpperCoilFillPoint() * 1f;

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            var p = (Vector2)NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);
            execInfo.atkStatus.setNowPos(p);
            execInfo.atkBall.SetPos(p);

            // The factor is 0 at _t = 0.75 and 1 at _t = 1, aiming the 1→0.8 squash at the last
            // quarter of the hop.
            float bodyScale = NikuEase.Lerp(1f, 0.8f, (_t - 0.75f) * 4f, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetBodyScale(new Vector2(1f, bodyScale));

            float upOffset = NikuEase.LerpWave(0, 300, _t, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadInOut, 1, 0);
            // Subtracting sizeH*(1-bodyScale) lowers the squashed body onto the surface; for
            // example, a sizeH of 100 at scale 0.8 lowers it by 20.
            execInfo.atkBall.SetOffsetPos(Vector2.up * (upOffset - (execInfo.atkStatus.sizeH * (1 - bodyScale))));

        }, .3f));

        int sideIndex = (int)execInfo.Side * 4;
        StartCoroutine(execInfo.Spring.script.PullBack(0.3f));
        yield return Fade.FloatFade(_t =>
        {
            var p = springPos + execInfo.Spring.script.GetUpperCoilFillPoint() * 1f;
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 0, p);
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 2, p);

            var p2 = springPos + execInfo.Spring.script.GetBottomCoilFillPoint() * 1f;
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 1, p2);
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 3, p2);

            execInfo.atkStatus.setNowPos(p);
            execInfo.atkBall.SetPos(p);

        }, 0.3f);

        yield return this.WaitForFixedSeconds(0.1f);

        StartCoroutine(execInfo.Spring.script.Sprung(0.4f));
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);
        SetBoundEffect(50f, 0.5f, false);

        StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.4f, 0, 0, 0, NORVIRIX.Easing.QuadOut ));
        yield return Fade.FloatFade(_t =>
        {
            var p = springPos + execInfo.Spring.script.GetUpperCoilFillPoint() * 1f;
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 0, p);
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 2, p);

            var p2 = springPos + execInfo.Spring.script.GetBottomCoilFillPoint() * 1f;
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 1, p2);
            execInfo.RingRope.script.PullIndividualRope((TortureSlash2Rope.RopeType)sideIndex + 3, p2);

            // With _t*4, the body rebounds from 0.8 to 1 during the first quarter of the launch.
            float bodyScale = NikuEase.Lerp(0.8f, 1f, (_t) * 4f, NikuEase.EASING.BackOut);
            execInfo.atkBall.SetBodyScale(new Vector2(1f, bodyScale));

            float upOffset = NikuEase.Lerp(0, 800f,_t , NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetOffsetPos(Vector2.up * (upOffset - (execInfo.atkStatus.sizeH * (1 - bodyScale))));

        }, 0.5f);
    }

    private IEnumerator _TortureSlash2_ChangeBG(TortureSlash2Info execInfo)
    {
        execInfo.Background.obj.SetActive(true);
        // The background is activated before its ChangeBG coroutine runs, and the callback passed
        // in zooms the camera out.
        yield return execInfo.Background.script.ChangeBG(()=> {
            RingCamera.ZoomOUT(0.01f);
        });

        // SortFlag is cleared and the end of the frame awaited before the fixed priorities are
        // set, with the enemy at 510 and the attacker at 500.
        SortFlag = false;
        yield return YieldInstructionCache.WaitForEndOfFrame;

        execInfo.rcvBall.SetPriority(510);
        execInfo.atkBall.SetPriority(500);
    
    }
}
