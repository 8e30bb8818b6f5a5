/*
 * Plays a two-versus-two special skill as one timed battle sequence: both attackers leap beside
 * their receivers, lift them up and out of view, drop back in and throw them, power up, press both
 * pairs together at the ring centre and then sink everyone downward. _PhaseSP_MuscleKingdom_Start
 * builds a MuscleKingdomInfo, fills it in _MuscleKingdom_Preparation, sets the phase to
 * SKLEXECWAIT and starts one coroutine that yields on each stage before starting the next. Every
 * stage reads and writes that one shared MuscleKingdomInfo: the four balls and statuses, their
 * positions and the effect handles. The phase becomes TURNEND only after cleanup, so the sequence
 * counts as running until its very last step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Holoville.HOTween;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;

public partial class SeqBattle : UIBase
{








    /// <summary>
    /// Public entry point that forwards straight to the private starter, which does the preparation
    /// and starts the coroutine.
    /// </summary>
    public void PhaseMuscleKingdomStart()
    {
        _PhaseSP_MuscleKingdom_Start();
    }

    /// <summary>
    /// Forwards the flag unchanged to _UpdateTagTargetAim and does nothing else.
    /// </summary>
    public void MuscleKingdomSkillArrow(bool _firstFlag)
    {
        _UpdateTagTargetAim(_firstFlag);
    }

    private void _PhaseSP_MuscleKingdom_Start()
    {
        // A new info object is made for every run, so no ball, position or effect handle carries
        // over from an earlier use of the skill.
        MuscleKingdomInfo execInfo = new MuscleKingdomInfo();
        _MuscleKingdom_Preparation(execInfo);

        // The phase is set to SKLEXECWAIT before the coroutine is started, and it stays there
        // until the coroutine ends with TURNEND.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_MuscleKingdom(execInfo));
    }

    /// <summary>
    /// Each stage is yielded in turn, so no stage overlaps the next; fixed waits between stages set
    /// the pacing, and KUMO_SPD_WAIT also sets how long the fall-out takes.
    /// </summary>
    private IEnumerator _PhaseSP_MuscleKingdom(MuscleKingdomInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // true puts both attackers in front of both receivers for the approach and the airborne
        // stages.
        yield return _MuscleKingdom_ChangePriority(true, execInfo);
        yield return _MuscleKingdom_ToTarget(execInfo);
        // The cut-in plays after the attackers have landed beside their targets and before the
        // pairs jump out.
        yield return StartCoroutine(StartToEndCutinCo());
        yield return _MuscleKingdom_JumpOut(execInfo);
        yield return _MuscleKingdom_JumpIn(execInfo);
        yield return this.WaitForFixedSeconds(0.2f);
        yield return _MuscleKingdom_PowerUp(execInfo);
        yield return this.WaitForFixedSeconds(0.4f);
        yield return _MuscleKingdom_Combine(execInfo);
        yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);
        yield return _MuscleKingdom_FallOut(execInfo);
        yield return _MuscleKingdom_FallIn(execInfo);
        yield return _MuscleKingdom_SmashRing(execInfo);
        // _MuscleKingdom_FallOut already resets the priorities and then puts the attackers in
        // front again, so this second reset is what finally sets SortFlag back to true.
        yield return _MuscleKingdom_ResetPriority(execInfo);
        // The damage total collected in execInfo is handed on only after every animation stage has
        // finished.
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
        // Cleanup runs before TURNEND is set, so the effects are released before the turn can move
        // on.
        _MuscleKingdom_CleanUp(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void _MuscleKingdom_Preparation(MuscleKingdomInfo execInfo)
    {
        // Initialize has to run first, because every line below reads the balls and atlas names
        // that it fills in.
        execInfo.Initialize(G_SklUseID, G_TagRunID, G_SklHitID, G_SklHitIDSub, G_SkillType2);
        // The main effect takes its parent from a fixed child path under this UI's transform;
        // skillEff.script later drives the background change and its revert.
        execInfo.skillEff = new SpSkillEffect<CommonBGChange>(G_Transform.FindChild("LayerMove/LayerTOP/R3500").gameObject, SpSkillEffectPrefabType.Main);
        execInfo.shineEff = new SpSkillEffect<GameObject>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "Shine");
        execInfo.kkdEff = new SpSkillEffect<GameObject>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "KKD");

        // The body-shine overlay hangs off the attacker's character base, so it follows that ball;
        // the image is set only when both the effect and its script exist.
        execInfo.mainShineEff = new SpSkillEffect<MuscleKingdomShineBody>(execInfo.atkMainBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "BodyShine");
        if (execInfo.mainShineEff != null && execInfo.mainShineEff.script != null)
        {
            execInfo.mainShineEff.script.ChrImageSet(execInfo.atkMainBall, execInfo.mainAtlasName);
        }

        execInfo.mpEff = new SpSkillEffect<GameObject>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "MP");

        execInfo.subShineEff = new SpSkillEffect<MuscleKingdomShineBody>(execInfo.atkSubBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "BodyShine");
        if (execInfo.subShineEff != null && execInfo.subShineEff.script != null)
        {
            execInfo.subShineEff.script.ChrImageSet(execInfo.atkSubBall, execInfo.subAtlasName);
        }

        execInfo.whiteOutEff = new SpSkillEffect<ColorObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Common, "WhiteOut");
        // The ring-crack effect is parented under a different layer and placed at the ring centre.
        execInfo.ringCrackEff = new SpSkillEffect<ParticleSystemAdapter>(Instance.transform.FindChild("LayerMove/LayerBOT/R3000").gameObject, SpSkillEffectPrefabType.Other, "RingCrack");
        execInfo.ringCrackEff.localPosition = NIKU.RING_CENTER_POS3;

        // Starts the special mode in its two-versus-two form.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VS2, false);

        // Only the two attackers get the wait pose and a zero Z rotation, so the later swings
        // start from an upright pose.
        execInfo.ApplyToAtk(chrStatus => {
            chrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            chrStatus.chrBall.SetOffsetRotZ(0.0f);
        });

        // All four fighters have their gauges hidden and their fire effects stopped, so nothing
        // extra shows during the sequence.
        execInfo.ApplyToAll(chrStatus => {
            chrStatus.HideLifeGaugeIfMyClientEnemy();
            chrStatus.chrBall.BackFireStop();
            chrStatus.chrBall._DispBossFire(false);
        });


        // The ids of all four fighters are gathered into one array so that a single call can turn
        // off their jump effect.
        var allId = new List<int>();
        execInfo.ApplyToAll(_cs => allId.Add(_cs.chrid));
        _DispSpChrEffectJump(false, allId.ToArray());
    }

    /// <summary>
    /// Clears SortFlag first, then waits for end of frame before writing fixed priorities. The
    /// front pair gets 868/864 and the back pair 860/856, and within each side the main ball stays
    /// 4 above the sub.
    /// </summary>
    private IEnumerator _MuscleKingdom_ChangePriority(bool _isAtkInFront, MuscleKingdomInfo execInfo)
    {
        SortFlag = false;
        yield return YieldInstructionCache.WaitForEndOfFrame;
        if (_isAtkInFront)
        {
            execInfo.atkMainBall.SetPriority(868);
            execInfo.atkSubBall.SetPriority(864);
            execInfo.rcvMainBall.SetPriority(860);
            execInfo.rcvSubBall.SetPriority(856);
        }
        else
        {
            execInfo.atkMainBall.SetPriority(860);
            execInfo.atkSubBall.SetPriority(856);
            execInfo.rcvMainBall.SetPriority(868);
            execInfo.rcvSubBall.SetPriority(864);
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    /// <summary>
    /// Sets SortFlag back to true and clears the same status bit on all four statuses before
    /// waiting for end of frame.
    /// </summary>
    private IEnumerator _MuscleKingdom_ResetPriority(MuscleKingdomInfo execInfo)
    {
        SortFlag = true;
        execInfo.atkMainStatus.clrStatusFlag(134217728UL);
        execInfo.atkSubStatus.clrStatusFlag(134217728UL);
        execInfo.rcvMainStatus.clrStatusFlag(134217728UL);
        execInfo.rcvSubStatus.clrStatusFlag(134217728UL);
        yield return YieldInstructionCache.WaitForEndOfFrame;
    }

    private IEnumerator _MuscleKingdom_ToTarget(MuscleKingdomInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Each attacker's landing spot is to the left of its receiver by 0.75 × the sum of the two
        // sizeH values; with sizes of 40 and 60 that is 75 units left.
        Vector3 atkMainTargetPos = execInfo.rcvMainPos + Vector3.left * (execInfo.atkMainStatus.sizeH + execInfo.rcvMainStatus.sizeH) * 0.75f;
        Vector3 atkSubTargetPos = execInfo.rcvSubPos + Vector3.left * (execInfo.atkSubStatus.sizeH + execInfo.rcvSubStatus.sizeH) * 0.75f;

        var coList = new List<Coroutine>();
        // Both preliminary hops run at the same time, and the group wait holds until both have
        // finished.
        coList.Add(StartCoroutine(CommonOffsetJumpPreliminaryMove(execInfo.atkMainStatus)));
        coList.Add(StartCoroutine(CommonOffsetJumpPreliminaryMove(execInfo.atkSubStatus)));
        yield return this.WaitForCoroutineGroup(coList);

        // Both jumps are issued back to back, then the code waits until both balls report ready,
        // plus 0.3 s.
        execInfo.atkMainBall.SetCommonJumpTurnTo(atkMainTargetPos, 200.0f, 3.0f, 0, 1);
        execInfo.atkSubBall.SetCommonJumpTurnTo(atkSubTargetPos, 200.0f, 3.0f, 0, 1);

        coList.Clear();
        coList.Add(StartCoroutine(execInfo.atkMainBall.WaitForConfReady()));
        coList.Add(StartCoroutine(execInfo.atkSubBall.WaitForConfReady()));
        yield return this.WaitForCoroutineGroup(coList);

        yield return this.WaitForFixedSeconds(0.3f);
    }

    private IEnumerator _MuscleKingdom_JumpOut(MuscleKingdomInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Idle animation is switched off for all four, so it cannot fight the offsets and
        // rotations set by hand below.
        execInfo.ApplyToAll(_cs => _cs.chrBall.ChgChrIdleOFF());

        var coList = new List<Coroutine>();
        // The main pair starts at once and the sub pair 0.2 s later, which staggers the two lifts;
        // the group wait covers both.
        coList.Add(StartCoroutine(_MuscleKingdom_JumpOut_Main(execInfo)));
        yield return this.WaitForFixedSeconds(0.2f);
        coList.Add(StartCoroutine(_MuscleKingdom_JumpOut_Sub(execInfo)));
        yield return this.WaitForCoroutineGroup(coList);

        // The skill background is switched on and changed only after both pairs have left the
        // view.
        execInfo.skillEff.SetActive(true);
        yield return execInfo.skillEff.script.ChangeBG(null);
    }

    /// <summary>
    /// After the attacker's hop, hides the receiver's damage animation and shrinks both shadows. It
    /// then raises both main balls from zero offset to 1000 units up over 0.3 s, with the same
    /// offset on each so they travel as one.
    /// </summary>
    private IEnumerator _MuscleKingdom_JumpOut_Main(MuscleKingdomInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return CommonOffsetJumpPreliminaryMove(execInfo.atkMainStatus);

        execInfo.rcvMainLife.HideDamageAnime();
        SoundManagerUI.Instance.PlaySE(SeId.SE_58);
        StartCoroutine(execInfo.atkMainBall.ShadowScaleOut(0.25f, 0.0f, 0.0f, 0.0f));
        StartCoroutine(execInfo.rcvMainBall.ShadowScaleOut(0.25f, 0.0f, 0.0f, 0.0f));

        yield return Fade.FloatFade(_t => {
            var _offsetPos = NikuEase.Lerp(Vector3.zero, Vector3.up * 1000.0f, _t);
            execInfo.atkMainBall.SetOffsetPos(_offsetPos);
            execInfo.rcvMainBall.SetOffsetPos(_offsetPos);
        }, 0.3f);
    }

    /// <summary>
    /// Same as the main version, applied to the sub attacker and sub receiver.
    /// </summary>
    private IEnumerator _MuscleKingdom_JumpOut_Sub(MuscleKingdomInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return CommonOffsetJumpPreliminaryMove(execInfo.atkSubStatus);

        execInfo.rcvSubLife.HideDamageAnime();
        SoundManagerUI.Instance.PlaySE(SeId.SE_58);
        StartCoroutine(execInfo.atkSubBall.ShadowScaleOut(0.25f, 0.0f, 0.0f, 0.0f));
        StartCoroutine(execInfo.rcvSubBall.ShadowScaleOut(0.25f, 0.0f, 0.0f, 0.0f));

        yield return Fade.FloatFade(_t => {
            var _offsetPos = NikuEase.Lerp(Vector3.zero, Vector3.up * 1000.0f, _t);
            execInfo.atkSubBall.SetOffsetPos(_offsetPos);
            execInfo.rcvSubBall.SetOffsetPos(_offsetPos);
        }, 0.3f);
    }

    /// <summary>
    /// While all four are still raised by their offsets, their base positions are moved to new
    /// spots and their offsets are switched to 1000 units down, so the relocation happens off view
    /// and each pair then rises back in from below.
    /// </summary>
    private IEnumerator _MuscleKingdom_JumpIn(MuscleKingdomInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var initOffset = Vector3.down * 1000.0f;

        // The main receiver is placed at a fixed point, and the main attacker uses the same 0.75 ×
        // size-sum spacing to its left as in the approach.
        execInfo.rcvMainStatus.nowpos = new Vector3(100.0f, 85.0f);
        execInfo.rcvMainBall.SetOffsetPos(initOffset);

        execInfo.atkMainStatus.nowpos = execInfo.rcvMainPos + Vector3.left * (execInfo.atkMainStatus.sizeH + execInfo.rcvMainStatus.sizeH) * 0.75f;
        execInfo.atkMainBall.SetOffsetPos(initOffset);

        // The sub receiver is placed up and to the left of a fixed standing point, and its
        // attacker below it; both offsets are scaled from the main pair's sizeH sum.
        execInfo.rcvSubStatus.nowpos = new Vector3(JRS_RCVSTAND_X, 85.0f) + (Vector3.left + Vector3.up) * (execInfo.atkMainStatus.sizeH + execInfo.rcvMainStatus.sizeH);
        execInfo.rcvSubBall.SetOffsetPos(initOffset);

        execInfo.atkSubStatus.nowpos = execInfo.rcvSubPos + Vector3.down * (execInfo.atkMainStatus.sizeH + execInfo.rcvMainStatus.sizeH) * 0.75f;
        execInfo.atkSubBall.SetOffsetPos(initOffset);

        // The sub pair's entry starts only when the main pair's callback fires, after the main
        // drop-in. co2 is assigned partway through co1, so it is already set when co1 finishes and
        // it can be awaited second.
        Coroutine co2 = null;
        var co1 = StartCoroutine(_MuscleKingdom_JumpIn_Main(execInfo, () => { co2 = StartCoroutine(_MuscleKingdom_JumpIn_Sub(execInfo)); }));

        yield return co1;
        yield return co2;
    }

    /// <summary>
    /// Brings both main balls from 1000 down back to zero offset over 0.4 s, signals the caller so
    /// the sub pair can start, and then plays the main throw.
    /// </summary>
    private IEnumerator _MuscleKingdom_JumpIn_Main(MuscleKingdomInfo execInfo, Action action)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return Fade.FloatFade(_t => {
            var _offsetPos = NikuEase.Lerp(Vector3.down * 1000.0f, Vector3.zero, _t);
            execInfo.atkMainBall.SetOffsetPos(_offsetPos);
            execInfo.rcvMainBall.SetOffsetPos(_offsetPos);
        }, 0.4f);

        action.Call();

        yield return _MuscleKingdom_MuscleSparkEarth(execInfo);
    }

    /// <summary>
    /// First step, 0.2 s: the attacker circles the receiver at radius atkRad from a quarter turn
    /// away to straight above it, rotating by KMO_TURN_ROT. The receiver's head eases to 15° and
    /// its body to -15° with QuadOut, and the attacker's head and body angles are copied to its
    /// shine overlay so the glow stays aligned.
    /// </summary>
    private IEnumerator _MuscleKingdom_MuscleSparkEarth(MuscleKingdomInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        execInfo.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        var atkStartAngle = 0.0f;
        var atkFinalAngle = KMO_TURN_ROT;

        var rcvStartHeadAngle = 0.0f;
        var rcvFinalHeadAngle = 15.0f;
        var rcvFinalBodyAngle = -rcvFinalHeadAngle;

        var atkRad = (execInfo.atkMainStatus.sizeH + execInfo.rcvMainStatus.sizeH) * 0.75f;
        yield return StartCoroutine(Fade.FloatFade(_t => {
            var _atkAngle = NikuEase.Lerp(atkStartAngle, atkFinalAngle, _t);
            var _atkUpDownAngle = NikuEase.Lerp(90.0f, 0.0f, _t);
            var _rcvhAngle = NikuEase.Lerp(rcvStartHeadAngle, rcvFinalHeadAngle, _t, NikuEase.EASING.QuadOut);
            var _rcvbAngle = NikuEase.Lerp(0.0f, rcvFinalBodyAngle, _t, NikuEase.EASING.QuadOut);

            // At t=0 the up vector is turned 90° about Z and at t=1 it is not turned, which moves
            // the attacker from the side to straight above the receiver.
            var atkNewPos = execInfo.rcvMainPos + Vector3.up.GetZRotated(_atkUpDownAngle) * atkRad;

            execInfo.atkMainStatus.nowpos = atkNewPos;
            execInfo.atkMainBall.SetPos(atkNewPos);
            execInfo.atkMainBall.SetOffsetRotZ(_atkAngle);

            execInfo.atkMainBall.SetHeadOnlyAngle(_rcvbAngle);
            execInfo.mainShineEff.script.SetHeadOnlyAngle(_rcvbAngle);

            execInfo.atkMainBall.SetBodyOnlyAngle(-_rcvbAngle);
            execInfo.mainShineEff.script.SetBodyOnlyAngle(-_rcvbAngle);

            execInfo.rcvMainBall.SetOffsetRotZ(_atkAngle);
            execInfo.rcvMainBall.SetHeadOnlyAngle(_rcvhAngle);
            execInfo.rcvMainBall.SetBodyOnlyAngle(_rcvbAngle);
        }, 0.2f));

        yield return this.WaitForFixedSeconds(0.1f);

        var atkStartPos = execInfo.atkMainPos;
        // Second step, 0.1 s, QuadIn: the attacker's distance above the receiver shrinks from
        // atkRad to the attacker's own sizeH, and the receiver's head swings from 15° to -15°
        // while its body mirrors it.
        rcvStartHeadAngle = 15.0f;
        rcvFinalHeadAngle = -rcvStartHeadAngle;
        yield return StartCoroutine(Fade.FloatFade(_t => {
            var _atkNewRad = NikuEase.Lerp(atkRad, execInfo.atkMainStatus.sizeH, _t, NikuEase.EASING.QuadIn);
            var _rcvhAngle = NikuEase.Lerp(rcvStartHeadAngle, rcvFinalHeadAngle, _t, NikuEase.EASING.QuadIn);

            var atkNewPos = execInfo.rcvMainPos + Vector3.up * _atkNewRad;

            execInfo.atkMainStatus.nowpos = atkNewPos;
            execInfo.rcvMainBall.SetHeadOnlyAngle(_rcvhAngle);
            execInfo.rcvMainBall.SetBodyOnlyAngle(-_rcvhAngle);
        }, 0.1f));

        // The hit sound and the hit effect at the receiver's position mark the moment of impact.
        SoundManagerUI.Instance.PlaySE(SeId.SE_30);
        _SetSkillHitEffect(execInfo.skillUseId, execInfo.rcvMainId, execInfo.rcvMainPos, 0.5f, false, execInfo.isHitWeak, execInfo.skillUseStatus, 1.0f, 1.0f, true);
    }

    /// <summary>
    /// Mirrors the main drop-in for the sub pair over the same 0.4 s, then plays the sub throw; it
    /// does not call back to anyone.
    /// </summary>
    private IEnumerator _MuscleKingdom_JumpIn_Sub(MuscleKingdomInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return Fade.FloatFade(_t => {
            var _offsetPos = NikuEase.Lerp(Vector3.down * 1000.0f, Vector3.zero, _t);
            execInfo.atkSubBall.SetOffsetPos(_offsetPos);
            execInfo.rcvSubBall.SetOffsetPos(_offsetPos);
        }, 0.4f);

        yield return _MuscleKingdom_BigBenEdge(execInfo);
    }

    /// <summary>
    /// Over 0.3 s the sub receiver orbits its attacker at atkRad, eased QuadOut from straight above
    /// to KMO_TURN_ROT, while spinning linearly from 0° to 180°. This runs as its own coroutine so
    /// the attacker's move below can overlap it.
    /// </summary>
    private IEnumerator _MuscleKingdom_BigBenEdge(MuscleKingdomInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        execInfo.rcvSubStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        var atkPos = execInfo.atkSubPos;
        var rcvPosAngle = SimpleTuple.Create(0.0f, KMO_TURN_ROT);
        var rcvRotAngle = SimpleTuple.Create(0.0f, 180.0f);

        var atkRad = (execInfo.atkSubStatus.sizeH + execInfo.rcvSubStatus.sizeH) * 0.75f;
        var co = StartCoroutine(Fade.FloatFade(_t => {
            var _rcvPosAngle = NikuEase.Lerp(rcvPosAngle.Item1, rcvPosAngle.Item2, _t, NikuEase.EASING.QuadOut);
            var _rotaAngle = NikuEase.Lerp(rcvRotAngle.Item1, rcvRotAngle.Item2, _t, NikuEase.EASING.Linear);

            execInfo.rcvSubStatus.nowpos = atkPos + Vector3.up.GetZRotated(_rcvPosAngle) * atkRad;
            execInfo.rcvSubBall.SetOffsetRotZ(_rotaAngle);
        }, 0.3f));

        // At 0.2 s the attacker begins a 0.2 s slide, so the two motions overlap by 0.1 s and the
        // orbit has already ended when co is awaited.
        yield return this.WaitForFixedSeconds(0.2f);
        var subFinalPos = atkPos + Vector3.right * atkRad;
        // The attacker slides toward atkRad to the right of its old spot, less the receiver's
        // sizeH. With atkRad 75 and sizeH 60 it ends 15 units right, leaning from 0° to 30°.
        var atkPosTuple = SimpleTuple.Create(execInfo.atkSubPos, subFinalPos + Vector3.left * execInfo.rcvSubStatus.sizeH);
        var bodyRot = SimpleTuple.Create(0.0f, 30.0f);
        yield return Fade.FloatFade(_t => {
            var _atkPos = NikuEase.Lerp(atkPosTuple.Item1, atkPosTuple.Item2, _t);
            var _bodyRot = NikuEase.Lerp(bodyRot.Item1, bodyRot.Item2, _t);

            execInfo.atkSubStatus.nowpos = _atkPos;
            execInfo.atkSubBall.SetBodyOnlyAngle(_bodyRot);
            execInfo.subShineEff.script.SetBodyOnlyAngle(_bodyRot);
        }, 0.2f);

        yield return co;

        // The receiver's body then tips over the same 0 to 30° range for DEVIL_WAIT_TIME, before
        // the hit sound and effect at its position.
        yield return Fade.FloatFade(_t => execInfo.rcvSubBall.SetBodyOnlyAngle(NikuEase.Lerp(bodyRot.Item1, bodyRot.Item2, _t)), DEVIL_WAIT_TIME);

        SoundManagerUI.Instance.PlaySE(SeId.SE_30);
        _SetSkillHitEffect(execInfo.skillUseId, execInfo.rcvSubId, execInfo.rcvSubPos, 0.5f, false, execInfo.isHitWeak, execInfo.skillUseStatus, 1.0f, 1.0f, true);
    }

    /// <summary>
    /// The main attacker's effect plays at its position, and 0.65 s later it turns yellow with its
    /// shine on. The sub attacker's effect starts at 0.4 s and its tint follows at 1.05 s, so both
    /// callbacks fire before the final wait ends at 1.1 s. The WaitAndCall coroutines are not
    /// awaited.
    /// </summary>
    private IEnumerator _MuscleKingdom_PowerUp(MuscleKingdomInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var coList = new List<Coroutine>();
        execInfo.kkdEff.localPosition = execInfo.atkMainPos;
        execInfo.kkdEff.SetActive(true);
        StartCoroutine(WaitAndCall(0.65f, () => {
            execInfo.atkMainBall.ChangeCharacterColor(Color.yellow);
            execInfo.mainShineEff.SetActive(true);
            SoundManagerUI.Instance.PlaySE(SeId.SE_159);
        }));
        yield return this.WaitForFixedSeconds(0.4f);

        execInfo.mpEff.localPosition = execInfo.atkSubPos;
        execInfo.mpEff.SetActive(true);

        StartCoroutine(WaitAndCall(0.65f, () => {
            execInfo.atkSubBall.ChangeCharacterColor(Color.yellow);
            execInfo.subShineEff.SetActive(true);
            SoundManagerUI.Instance.PlaySE(SeId.SE_159);
        }));
        yield return this.WaitForFixedSeconds(0.7f);
    }

    /// <summary>
    /// Over 0.3 s, with QuadIn, each receiver eases to the ring centre offset by half its own
    /// sizeH: the main to the right, the sub to the left. The main attacker orbits its receiver at
    /// its own sizeH from 0 to KMO_TURN_ROT, both main balls turn from KMO_TURN_ROT to -180°, and
    /// the sub attacker sits one receiver sizeH to the left of its receiver.
    /// </summary>
    private IEnumerator _MuscleKingdom_Combine(MuscleKingdomInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var atkMainPosRot = SimpleTuple.Create(0.0f, KMO_TURN_ROT);
        var rcvMainRot = SimpleTuple.Create(KMO_TURN_ROT, -180.0f);
        var rcvMainPos = SimpleTuple.Create(execInfo.rcvMainPos, NIKU.RING_CENTER_POS3 + Vector3.right * execInfo.rcvMainStatus.sizeH * 0.5f);
        var rcvSubPos = SimpleTuple.Create(execInfo.rcvSubPos, NIKU.RING_CENTER_POS3 + Vector3.left * execInfo.rcvSubStatus.sizeH * 0.5f);

        yield return Fade.FloatFade(_t =>
        {
            var _atkmPosAngle = NikuEase.Lerp(atkMainPosRot.Item1, atkMainPosRot.Item2, _t);
            var _rcvmRotAngle = NikuEase.Lerp(rcvMainRot.Item1, rcvMainRot.Item2, _t);
            var _rcvmPos = NikuEase.Lerp(rcvMainPos.Item1, rcvMainPos.Item2, _t, NikuEase.EASING.QuadIn);
            var _rcvsPos = NikuEase.Lerp(rcvSubPos.Item1, rcvSubPos.Item2, _t, NikuEase.EASING.QuadIn);

            execInfo.rcvMainStatus.nowpos = _rcvmPos;
            execInfo.atkMainStatus.nowpos = _rcvmPos + Vector3.up.GetZRotated(_atkmPosAngle) * execInfo.atkMainStatus.sizeH;
            execInfo.rcvMainBall.SetOffsetRotZ(_rcvmRotAngle);
            execInfo.atkMainBall.SetOffsetRotZ(_rcvmRotAngle);

            execInfo.rcvSubStatus.nowpos = _rcvsPos;
            execInfo.atkSubStatus.nowpos = _rcvsPos + Vector3.left * execInfo.rcvSubStatus.sizeH;
        }, 0.3f);

        // The shine effect appears at the ring centre once the pairs have come together.
        execInfo.shineEff.localPosition = NIKU.RING_CENTER_POS3;
        execInfo.shineEff.SetActive(true);

        // These positions are read after the merge and written back once the shake ends, so the
        // shake leaves no drift.
        var rcvMainPosSave = execInfo.rcvMainPos;
        var rcvSubPosSave = execInfo.rcvSubPos;

        // The main pair and the sub pair shake 5 units up and down in opposite phase for 1 s. The
        // attackers are rebuilt from their receivers every frame, so each pair moves together.
        rcvMainPos = SimpleTuple.Create(execInfo.rcvMainPos + Vector3.up * 5.0f, execInfo.rcvMainPos + Vector3.down * 5.0f);
        rcvSubPos = SimpleTuple.Create(execInfo.rcvSubPos + Vector3.down * 5.0f, execInfo.rcvSubPos + Vector3.up * 5.0f);

        yield return Fade.FloatFade(_t => {
            var _rcvmPos = NikuEase.LerpWave(rcvMainPos.Item1, rcvMainPos.Item2, _t, NikuEase.EASINGWAVE.LinearWave, 10.25f, 0.25f);
            var _rcvsPos = NikuEase.LerpWave(rcvSubPos.Item1, rcvSubPos.Item2, _t, NikuEase.EASINGWAVE.LinearWave, 10.25f, 0.25f);

            execInfo.rcvMainStatus.nowpos = _rcvmPos;
            execInfo.atkMainStatus.nowpos = _rcvmPos + Vector3.up.GetZRotated(KMO_TURN_ROT) * execInfo.atkMainStatus.sizeH;

            execInfo.rcvSubStatus.nowpos = _rcvsPos;
            execInfo.atkSubStatus.nowpos = _rcvsPos + Vector3.left * execInfo.rcvSubStatus.sizeH;
        }, 1.0f);

        // Restores the saved receiver positions, and places the attackers against them with the
        // final main angle and the sub's left offset.
        execInfo.rcvMainStatus.nowpos = rcvMainPosSave;
        execInfo.atkMainStatus.nowpos = rcvMainPosSave + Vector3.up.GetZRotated(KMO_TURN_ROT) * execInfo.atkMainStatus.sizeH;

        execInfo.rcvSubStatus.nowpos = rcvSubPosSave;
        execInfo.atkSubStatus.nowpos = rcvSubPosSave + Vector3.left * execInfo.rcvSubStatus.sizeH;
    }

    /// <summary>
    /// All four balls sink by ARROW_LX3 with a BackIn ease over KUMO_SPD_WAIT, and then the
    /// background is reverted; its callback hides the shine and turns the special filter off.
    /// </summary>
    private IEnumerator _MuscleKingdom_FallOut(MuscleKingdomInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return Fade.FloatFade(_t =>
        {
            var _posOffset = NikuEase.Lerp(Vector3.zero, Vector3.down * ARROW_LX3, _t, NikuEase.EASING.BackIn);
            execInfo.atkMainBall.SetOffsetPos(_posOffset);
            execInfo.rcvMainBall.SetOffsetPos(_posOffset);
            execInfo.atkSubBall.SetOffsetPos(_posOffset);
            execInfo.rcvSubBall.SetOffsetPos(_posOffset);
        }, KUMO_SPD_WAIT);

        yield return execInfo.skillEff.script.RevertBG(() => {
            execInfo.shineEff.SetActive(false);
            SetSpFilterOFF();
        });

        // The priorities are reset and then the attackers-in-front order is applied again, which
        // leaves SortFlag false until the sequence's final reset.
        yield return _MuscleKingdom_ResetPriority(execInfo);
        yield return _MuscleKingdom_ChangePriority(true, execInfo);
    }
}
