/*
 * Runs staged battle-skill animations as coroutines on the battle sequence class. One group plays
 * a one-against-all throw: kick-up, a slam with an area shockwave, bystanders blown outward, then
 * landing and cleanup. The other chains a special move built from meat, onion, beam and cut-in
 * steps. Each step reads and writes one shared info object (NemesisDriverKaiInfo or
 * KinnikuFlashInfo) that holds positions, balls, statuses, effects and a running totalDamage.
 * Steps run in sequence by yielding nested IEnumerators. Parallel pieces are started with
 * StartCoroutine and, where needed, awaited by yielding the returned Coroutine handle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// メインコード内にまだ、移動されていないバトルスキルの実行コルーチンです。
/// </summary>
public partial class SeqBattle : UIBase
{
    #region ネムの1対全の行動

    /// <summary>
    /// Slides the receiver horizontally to the attacker's x while the attacker squashes and springs
    /// back, lands one damage hit, then raises both balls 1000 units by offset over 0.3 s as their
    /// shadows shrink.
    /// </summary>
    private IEnumerator _NemesisDriverKai_KickUp(NemesisDriverKaiInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector3 rcvStartPos = execInfo.rcvPos;
        Vector3 rcvEndPos = new Vector3(execInfo.atkPos.x, execInfo.rcvPos.y);

        // Slide speed is 1000 units per second with a 0.2 s floor. A 500-unit gap gives 0.5 s; a
        // 100-unit gap gives 0.1 s, raised to 0.2 s.
        float _rcvTime = Vector2.Distance(rcvStartPos, rcvEndPos) / 1000f;
        _rcvTime = Mathf.Max(_rcvTime, 0.2f);

        // The free camera zoom runs only when the receiver and attacker stand on different sides.
        if (execInfo.isRcvOnRight != execInfo.isAtkOnRight)
        {
            RingCamera.ZoomInFree(execInfo.atkPos.x, execInfo.atkPos.y, _rcvTime);
        }

        // Started rather than yielded so the squash below runs at the same time; the handle is
        // yielded further down to wait for the slide. The tilt eases from 20 × DirectionModifier
        // degrees back to 0.
        Coroutine boundCo = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector3 stepPos = NikuEase.Lerp(rcvStartPos, rcvEndPos, _t, NikuEase.EASING.QuadIn);
            float stepRot = NikuEase.Lerp(20f * (execInfo.DirectionModifier), 0, _t, NikuEase.EASING.Linear);
            execInfo.rcvStatus.nowpos = stepPos;
            execInfo.rcvBall.SetPos(stepPos);
            execInfo.rcvBall.SetOffsetRotZ(stepRot);
        }, _rcvTime));

        // The squash takes _rcvTime minus 0.1 s and the rebound takes 0.1 s, so together they span
        // the slide. At 0.5 s that is 0.4 + 0.1; at the 0.2 s floor it is 0.1 + 0.1.
        yield return NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector3 scale = NikuEase.Lerp(Vector3.one, new Vector3(1f, 0.8f), _t, NikuEase.EASING.QuadIn);
            Vector3 pos = NikuEase.Lerp(Vector3.zero, Vector3.down * execInfo.atkSize / 2, _t, NikuEase.EASING.QuadIn);
            execInfo.atkBall.SetBodyScale(scale);
            execInfo.atkBall.SetOffsetPos(pos);
        }, _rcvTime - 0.1f);

        yield return NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector3 scale = NikuEase.Lerp(new Vector3(1f, 0.8f), Vector3.one, _t, NikuEase.EASING.QuadOut);
            Vector3 pos = NikuEase.Lerp(Vector3.down * execInfo.atkSize / 2, Vector3.zero, _t, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetBodyScale(scale);
            execInfo.atkBall.SetOffsetPos(pos);
        }, 0.1f);

        // If the squash and rebound finish first, this still waits until the slide has ended
        // before the hit is applied.
        yield return boundCo;

        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvPos, 0.25f, false, execInfo.isHitWeak, execInfo.atkStatus);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1);
        // The damage result is truncated to int and added to totalDamage, which later steps keep
        // adding to.
        int dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        execInfo.totalDamage += dmg;

        SimpleTuple<Vector3, Vector3> offset = SimpleTuple.Create(Vector3.zero, Vector3.up * 1000f);
        StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.3f, 0f, 0f, 0f));
        StartCoroutine(execInfo.rcvBall.ShadowScaleOut(0.3f, 0f, 0f, 0f));
        yield return NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector3 stepPos = NikuEase.Lerp(offset.Item1, offset.Item2, _t, NikuEase.EASING.Linear);
            execInfo.atkBall.SetOffsetPos(stepPos);
            execInfo.rcvBall.SetOffsetPos(stepPos);
        }, 0.3f);
    }

    /// <summary>
    /// After the zoom, the two swap places: the receiver is set to atkPos upside down, and the
    /// attacker is set atkSize above rcvPos. Both then drop in, and the impact triggers effects,
    /// damage, a shockwave and blowing away of the characters it caught.
    /// </summary>
    private IEnumerator _NemesisDriverKai_Execute(NemesisDriverKaiInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return RingCamera.Instance.zoomInFreeCoroutine(execInfo.rcvPos.x, execInfo.rcvPos.y, 0.25f);
        execInfo.rcvStatus.nowpos = execInfo.atkPos;
        execInfo.rcvBall.SetOffsetRotZ(180);

        execInfo.atkStatus.nowpos = execInfo.rcvPos + Vector3.up * execInfo.atkSize;
        execInfo.atkBall.ClearOffsetRotZ();
        // Called before the drop, with the receiver's new nowpos as centre and AreaDamageRadius as
        // radius. The shockwave below uses the same centre and radius.
        CommonDropToFilterBackOutsideOfCircle(execInfo, execInfo.rcvStatus.nowpos, execInfo.AreaDamageRadius);

        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The drop starts from an 800-unit offset and eases to zero in 0.2 s, while the shadows
        // grow back over the same 0.2 s.
        SimpleTuple<Vector3, Vector3> offset = SimpleTuple.Create(Vector3.up * 800, Vector3.zero);
        StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.2f, 0f, 0f, 0f));
        StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.2f, 0f, 0f, 0f));
        yield return NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector3 stepPos = NikuEase.Lerp(offset.Item1, offset.Item2, _t, NikuEase.EASING.Linear);
            execInfo.atkBall.SetOffsetPos(stepPos);
            execInfo.rcvBall.SetOffsetPos(stepPos);
        }, 0.2f);

        execInfo.skillEff.localPosition = execInfo.rcvPos;
        execInfo.lightningEff.localPosition = execInfo.rcvPos;
        execInfo.skillEff.SetActive(true);
        execInfo.lightningEff.SetActive(true);

        yield return YieldInstructionCache.WaitForFixedUpdate;
        GimicManager.Instance.SetGimicPrefab(execInfo.rcvPos.x, execInfo.rcvPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f);
        G_BoundEffect.SetBoundEx(100, 0.5f, false, 15);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvPos, 0.25f, false, execInfo.isHitWeak, execInfo.atkStatus, 1f, 1f, false);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1); //ライトニングエフェクト発動中
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_158, 1); //一撃必殺技の地割れ
        _StartSkillOnomatopoeia(execInfo.rcvId, 30f, 50f);

        // The receiver takes its hit before the shockwave, so its damage is counted ahead of any
        // bystander's.
        int dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 15, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        execInfo.totalDamage += dmg;

        ShowCommonShockWaveEffect(execInfo, execInfo.rcvStatus.nowpos, execInfo.AreaDamageRadius,
            new Color(1f, 1f, 1f, 0.3f), true);
        // The returned ids index G_Ring.ChrList and become ChrStatus entries that the blow-away
        // step moves and damages.
        List<int> idList = ShockWaveHitCheckAndBkupDamageWithAddStatusVs1(execInfo, execInfo.rcvStatus.nowpos, execInfo.AreaDamageRadius,
            execInfo.DerivedHitNumber, true);

        // A repeated id adds the same character twice, but the blow-away step skips any character
        // already in its blown list, so each character is still hit once.
        execInfo.derivedHitList.AddRange(idList.Select(_id => G_Ring.ChrList[_id]));

        yield return _NemesisDriverKai_BlowOthers(execInfo);
        yield return this.WaitForFixedSeconds(1f);
    }

    /// <summary>
    /// Works in two passes. It first computes a start point, end point and travel time for every
    /// caught character. A fixed-step loop then moves each one along its path and applies its hit
    /// when its own time is reached.
    /// </summary>
    private IEnumerator _NemesisDriverKai_BlowOthers(NemesisDriverKaiInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        List<SimpleTuple<ChrStatus, Vector3, Vector3, float>> blowAnimList = new List<SimpleTuple<ChrStatus, Vector3, Vector3, float>>();
        float maxWaitTime = 0f;
        for (int i = 0; i < execInfo.derivedHitList.Count; i++)
        {
            ChrStatus _cs = execInfo.derivedHitList[i];

            Vector3 startPos = _cs.nowpos;
            // The direction is taken in 2D from rcvPos outward, so each character is pushed
            // straight away from the impact point.
            Vector2 blowDir = startPos - execInfo.rcvPos;
            blowDir.Normalize();
            Vector3 endPos = startPos + (Vector3)(blowDir * 1000f);
            endPos = NikuMath.ClampPositionAroundRing(endPos, blowDir, startPos, -_cs.sizeH);

            // Travel speed is 1200 units per second, so a full 1000-unit path takes about 0.83 s.
            // maxWaitTime keeps the longest travel time so the loop below knows when to stop.
            float _time = Vector2.Distance(startPos, endPos) / 1200f;
            if (maxWaitTime < _time)
            {
                maxWaitTime = _time;
            }

            blowAnimList.Add(SimpleTuple.Create(_cs, startPos, endPos, _time));
        }

        yield return YieldInstructionCache.WaitForFixedUpdate;
        List<ChrStatus> blownList = new List<ChrStatus>();
        float elapsedTime = 0f;
        // The loop runs one fixed step past the longest time so the slowest character also reaches
        // elapsedTime >= its time. With maxWaitTime 0.5 and a 0.02 s step, it runs while elapsed <
        // 0.52.
        while (elapsedTime < (maxWaitTime + Time.fixedDeltaTime))
        {
            for (int i = 0; i < blowAnimList.Count; i++)
            {
                SimpleTuple<ChrStatus, Vector3, Vector3, float> _tuple = blowAnimList[i];
                ChrStatus _cs = _tuple.Item1;

                // On the frame a hit lands, the position below is still written with _t clamped to
                // 1. Each character therefore stops exactly at its end point before being skipped.
                if (blownList.Contains(_cs))
                    continue;

                if (elapsedTime >= _tuple.Item4)
                {
                    _SetSkillHitEffect(execInfo.atkId, _cs.chrid, _cs.nowpos, 0.25f, false, false, execInfo.atkStatus);
                    Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1); // 雷ダメージ音再生
                    // Bystander damage comes from GetSkillDmage for that character, not from the
                    // receiver's oneHitDamage, and each amount is shown at the character.
                    int oneHitDmg = (int)GetSkillDmage(_cs.chrid);
                    int dmg = (int)BKUP_SP_UpdateDmage(_cs.chrid, execInfo.atkId, oneHitDmg,execInfo.DerivedHitNumber, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                    SetHitDmagePos(_cs.chrid, execInfo.atkId, dmg, false);

                    execInfo.totalDamage += dmg;
                    blownList.Add(_cs);
                }

                float _t = Mathf.Clamp01(elapsedTime / _tuple.Item4);
                Vector3 pos = NikuEase.Lerp(_tuple.Item2, _tuple.Item3, _t, NikuEase.EASING.QuadOut);
                _cs.nowpos = pos;
                _cs.chrBall.SetPos(pos);
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
            elapsedTime += Time.fixedDeltaTime;
        }
    }

    /// <summary>
    /// The landing point is one atkSize below atkPos, shifted sideways by rcvSize + atkSize: to the
    /// left when the attacker is on the right, otherwise to the right. The turn argument is 1 or -1
    /// by the same side.
    /// </summary>
    private IEnumerator _NemesisDriverKai_JumpDown(NemesisDriverKaiInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Vector3 landPos = execInfo.atkPos + (Vector3.down * execInfo.atkSize) +
            (execInfo.isAtkOnRight ? Vector3.left : Vector3.right) * (execInfo.rcvSize + execInfo.atkSize); // 着地点
        execInfo.atkBall.SetCommonJumpTurnTo(landPos, 100, 3, 0f, execInfo.isAtkOnRight ? 1 : -1);

        yield return execInfo.atkBall.WaitForConfReady();
    }

    /// <summary>
    /// The receiver's rotation, pose, idle state and effects are restored only if it is still
    /// alive. The attacker is always reset.
    /// </summary>
    private void _NemesisDriverKai_CleanUp(NemesisDriverKaiInfo execInfo)
    {
        execInfo.CleanExecutionInfo();
        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvBall.SetOffsetRotZ(0);
            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            execInfo.rcvBall.ChgChrIdleON();
            execInfo.rcvStatus.ToggleAllEffects(true, execInfo.skillParam);
        }

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0);
        execInfo.atkStatus.ToggleAllEffects(true, execInfo.skillParam);
    }

    #endregion

    #region 次期教官の行動

    #region 最高に輝く超筋肉フラッシュ

    /// <summary>
    /// Public entry point for the special move; it delegates to the private start.
    /// </summary>
    public void PhaseKinnikuFlashStart()
    {
        _PhaseSP_KinnikuFlash_Start();
    }

    private void _PhaseSP_KinnikuFlash_Start()
    {
        KinnikuFlashInfo execInfo = new KinnikuFlashInfo();

        _KinnikuFlash_Preparation(execInfo);

        // The phase becomes SKLEXECWAIT before the coroutine starts. The sequence itself sets
        // TURNEND only after cleanup has run.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_KinnikuFlash(execInfo));
    }

    /// <summary>
    /// Steps run strictly in this order, each waiting for the previous one. The cut-in plays
    /// between the power-up and the meat leaving. totalDamage is handed to spMobAnaStart before
    /// cleanup.
    /// </summary>
    private IEnumerator _PhaseSP_KinnikuFlash(KinnikuFlashInfo execInfo)
    {
        yield return new WaitForFixedUpdate();

        yield return _KinnikuFlash_Meat_GetInRing(execInfo);
        yield return _KinnikuFlash_Meat_GiveOnion(execInfo);
        yield return _KinnikuFlash_Suguru_PowerUp(execInfo);
        yield return StartCoroutine(StartToEndCutinCo());
        yield return _KinnikuFlash_Meat_Hide(execInfo);
        yield return _KinnikuFlash_Suguru_Charge(execInfo);
        yield return _KinnikuFlash_Suguru_Beam(execInfo);
        yield return _KinnikuFlash_Meat_Appear(execInfo);
        yield return _KinnikuFlash_Suguru_Happy(execInfo);
        yield return _KinnikuFlash_Meat_GetOutRing(execInfo);

        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        _KinnikuFlash_CleanUp(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void _KinnikuFlash_Preparation(KinnikuFlashInfo execInfo)
    {
        // Initialize must run first, because the effect built next is parented to atkBall's
        // character base. The other three effects hang under BulletManager and are looked up by
        // the given names.
        execInfo.Initialize(G_SklUseID);
        execInfo.skillEff = new SpSkillEffect<KinnikuFlashMiniChar>(execInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
        execInfo.beamEff = new SpSkillEffect<KinnikuFlashBeam>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "Beam");
        execInfo.meatEff = new SpSkillEffect<KinnikuFlashMeat>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "Meat");
        execInfo.onionEff = new SpSkillEffect<GameObject>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "Onion");

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0);
        // The attacker is reset to WAIT, upright, with its effects switched off using atkParam for
        // the duration of the move.
        execInfo.atkStatus.ToggleAllEffects(false, execInfo.atkParam);
    }

    /// <summary>
    /// Plays _se _loops times spaced evenly over _time. For example, _time 1.17 with 7 loops gives
    /// one play about every 0.167 s. With 0 loops nothing plays, and the divided-by-zero interval
    /// is never used.
    /// </summary>
    private IEnumerator _KinnikuFlash_LoopSE(SeId _se, int _loops, float _time)
    {
        float _interval = _time / _loops;
        for (int i = 0; i < _loops; i++)
        {
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(_se); // 肉が入ってくる音
            yield return this.WaitForFixedSeconds(_interval);
        }
    }

    /// <summary>
    /// The meat walks in from 450 units beside the attacker to atkSize + 39.2 units beside it, on
    /// the side set by DirectionModifier. It moves at 300 units per second and bobs and tilts once
    /// per 50 units travelled.
    /// </summary>
    private IEnumerator _KinnikuFlash_Meat_GetInRing(KinnikuFlashInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return RingCamera.Instance.zoomInChrCoroutine(execInfo.atkId, execInfo.atkId, 0.25f);
        Vector3 startOffset = Vector3.right * execInfo.DirectionModifier * 450f;
        Vector3 endOffset = Vector3.right * execInfo.DirectionModifier * (execInfo.atkSize + 39.2f);
        execInfo.meatEff.localScale = new Vector3(execInfo.DirectionModifier, 1f);

        Vector3 startPos = execInfo.atkPos + startOffset;
        Vector3 endPos = execInfo.atkPos + endOffset;
        // With atkSize 60 the end offset is 99.2, so dist is 350.8, the walk takes about 1.17 s,
        // _loops is about 7.02 and 7 step sounds play.
        float dist = Vector2.Distance(endOffset, startOffset);
        float _time = dist / 300f;
        float _loops = dist / 50;
        int intLoop = (int)Mathf.Floor(_loops);

        execInfo.meatEff.localPosition = startPos;
        execInfo.meatEff.SetActive(true);
        execInfo.meatEff.script.ShowWalkingSprite();
        // This value is lowered to 3500 when the meat walks back, so that it is then drawn below
        // the character.
        execInfo.meatEff.script.MeatRenderQueue = 4000;

        yield return YieldInstructionCache.WaitForFixedUpdate; // Awake_CscriptName()の終了待ち
        Coroutine seCo = StartCoroutine(_KinnikuFlash_LoopSE(SeId.SE_141, intLoop, _time));
        yield return NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector3 stepPos = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);
            Vector3 pos = NikuEase.LerpWave(Vector3.zero, Vector3.up * 5, _t, NikuEase.EASINGWAVE.QuadInOutWave, _loops);

            execInfo.meatEff.localPosition = stepPos;
            execInfo.meatEff.script.MeatPosition = pos;

            float stepRot = NikuEase.LerpWave(0, PB_1ST_JUMP_HEIGHT * execInfo.DirectionModifier, _t, NikuEase.EASINGWAVE.QuadInOutWave, _loops);
            execInfo.meatEff.script.MeatRotation = Quaternion.AngleAxis(stepRot, Vector3.forward);
        }, _time);
        // The sound loop spreads its plays over the same _time as the walk, so the two end
        // together.
        yield return seCo;

        // The end point is snapped exactly and the bob and tilt are cleared, so the next step
        // starts with the meat at rest.
        execInfo.meatEff.localPosition = endPos;
        execInfo.meatEff.script.MeatPosition = Vector3.zero;
        execInfo.meatEff.script.MeatRotation = Quaternion.identity;
        yield return this.WaitForFixedSeconds(0.2f);
    }


    /// <summary>
    /// The onion appears at the meat at zero scale, grows in 0.2 s and arcs 100 units high to
    /// atkPos over 0.5 s, while the meat tilts over 0.3 s. The 0.4 s wait plus the 0.1 s shrink end
    /// with the arc.
    /// </summary>
    private IEnumerator _KinnikuFlash_Meat_GiveOnion(KinnikuFlashInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        execInfo.onionEff.localScale = Vector3.zero;
        execInfo.onionEff.localPosition = execInfo.meatEff.localPosition;
        execInfo.onionEff.SetActive(true);

        yield return YieldInstructionCache.WaitForFixedUpdate; // onionEff.Awake()の終了待ち

        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            float stepRot = NikuEase.LerpWave(0, 20, _t, NikuEase.EASINGWAVE.QuadInOutWave);
            execInfo.meatEff.localRotation = Quaternion.AngleAxis(stepRot, Vector3.forward);
        }, 0.3f));
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            execInfo.onionEff.localScale = NikuEase.Lerp(Vector3.zero, Vector3.one, _t, NikuEase.EASING.QuadOut);
        }, 0.2f));
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // The arc start reads the meat's position each frame; the meat only rotates during
            // this step, so that start stays fixed.
            Vector3 move = NikuEase.Lerp(execInfo.meatEff.localPosition, execInfo.atkPos, _t, NikuEase.EASING.Linear);
            Vector3 wave = NikuEase.LerpWave(Vector3.zero, Vector3.up * 100, _t, NikuEase.EASINGWAVE.QuadInOutWave);
            execInfo.onionEff.localPosition = move + wave;
        }, 0.5f));

        yield return this.WaitForFixedSeconds(0.4f);

        yield return NORVIRIX.Fade.FloatFade((_t) =>
        {
            execInfo.onionEff.localScale = NikuEase.Lerp(Vector3.one, Vector3.zero, _t, NikuEase.EASING.QuadIn);
        }, 0.1f);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_162, 1f);
        execInfo.onionEff.SetActive(false);
    }

    private IEnumerator _KinnikuFlash_Suguru_PowerUp(KinnikuFlashInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The mini character effect replaces the attacker's body, which is hidden once the effect
        // has had a frame to wake.
        execInfo.skillEff.SetActive(true);
        yield return YieldInstructionCache.WaitForFixedUpdate; // Awake_CscriptName()の終了待ち

        execInfo.atkBall.SetBodyDispOFF();
        execInfo.skillEff.script.StayPose();
        // The zoom scale is 3 divided by chrScale, so a larger character gets a smaller zoom. A
        // chrScale of 1.5 gives a scale of 2.
        yield return RingCamera.Instance.zoomInFreeCoroutine(execInfo.atkPos.x, execInfo.atkPos.y, 0.25f, _zoomScale: 3f / execInfo.atkStatus.chrScale); // カメラを十分に近づける
        yield return this.WaitForFixedSeconds(0.2f);

        yield return execInfo.skillEff.script.PowerUp(0.5f);
        yield return this.WaitForFixedSeconds(0.2f);
    }

    private IEnumerator _KinnikuFlash_Meat_Hide(KinnikuFlashInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Vector3 startPos = execInfo.meatEff.localPosition;
        Vector3 endPos = execInfo.atkPos;
        float dist = Vector2.Distance(endPos, startPos);
        float _time = dist / 300f;
        float _loops = dist / 50;

        execInfo.meatEff.script.MeatRenderQueue = 3500; // スグルのキャラより下に表示させる

        yield return YieldInstructionCache.WaitForFixedUpdate;
        Beltelio.Singleton<SoundManagerUI>.Instance.PlayLoopSE(SeId.SE_141);
        // The walk back to atkPos is started without waiting. The step instead waits on the camera
        // zoom-out over the same _time, then hides the meat.
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector3 stepPos = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);
            Vector3 pos = NikuEase.LerpWave(Vector3.zero, Vector3.up * 5, _t, NikuEase.EASINGWAVE.QuadInOutWave, _loops);

            execInfo.meatEff.localPosition = stepPos;
            execInfo.meatEff.script.MeatPosition = pos;

            float stepRot = NikuEase.LerpWave(0, PB_1ST_JUMP_HEIGHT * execInfo.DirectionModifier, _t, NikuEase.EASINGWAVE.QuadInOutWave, _loops);
            execInfo.meatEff.script.MeatRotation = Quaternion.AngleAxis(stepRot, Vector3.forward);
        }, _time));
        Beltelio.Singleton<SoundManagerUI>.Instance.StopLoopSE();
        yield return RingCamera.Instance.zoomOutCoroutine(_time);
        execInfo.meatEff.SetActive(false);
    }

    private IEnumerator _KinnikuFlash_Suguru_Charge(KinnikuFlashInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The aim angle sets the move direction and the beam rotation. The attacker's ball is
        // turned 90 degrees further than the beam.
        float angle = ArrowVector.GetAngleZ();
        execInfo.atkStatus.setMoveDir(angle);

        execInfo.skillEff.script.AttackPose();
        execInfo.atkBall.SetOffsetRotZ(angle + 90);
        execInfo.beamEff.localPosition = execInfo.atkPos;
        execInfo.beamEff.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
        execInfo.beamEff.SetActive(true);

        yield return YieldInstructionCache.WaitForFixedUpdate; // Awake_CscriptName()の終了待ち

        yield return execInfo.beamEff.script.PlayCharge(execInfo.atkStatus.chrScale);
        yield return this.WaitForFixedSeconds(0.2f);

        // 超揺れる
        Vector3 beamPos = execInfo.beamEff.localPosition;
        SimpleTuple<Vector3, Vector3> amplitude = SimpleTuple.Create(Vector3.left * 5, Vector3.right * 5);


        // Five shake cycles of ±5 units run over 0.5 s. The beam is offset by the opposite amount,
        // so body and beam shake against each other. Both are restored afterwards.
        yield return NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector3 offset = NikuEase.LerpWave(amplitude.Item1, amplitude.Item2, _t, NikuEase.EASINGWAVE.LinearWave, 5);
            execInfo.atkBall.SetOffsetPos(offset);
            execInfo.beamEff.localPosition = beamPos - offset;
        }, 0.5f);

        execInfo.atkBall.SetOffsetPos(Vector3.zero);
        execInfo.beamEff.localPosition = beamPos;

        yield return this.WaitForFixedSeconds(0.2f);
    }

    private IEnumerator _KinnikuFlash_Suguru_Beam(KinnikuFlashInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_61, 1f);
        yield return execInfo.beamEff.script.PlayBeam();

        // スグルのミニマムキャラがワチャワチャします
        StartCoroutine(execInfo.skillEff.script.PowerDown(1.5f));

        // ヒット判定は必殺技発動の1秒後から始まる
        yield return this.WaitForFixedSeconds(1f);

        // Hits are checked 1 s after the beam starts. The bound effect plays only if the check
        // added at least one character to hitChrList.
        _KinnikuFlash_Suguru_Beam_HitCheck(execInfo, 5);

        if (execInfo.hitChrList.Count > 0)
        {
            G_BoundEffect.SetBoundEx(50, 0.5f, true, 20);
        }

        yield return this.WaitForFixedSeconds(0.5f);

        yield return execInfo.beamEff.script.StopBeam();

        // The pose and the rotation set while charging are cleared, then the attacker jumps back
        // to its wait state and the step waits until it is ready.
        execInfo.skillEff.script.StayPose();
        execInfo.atkBall.ClearOffsetRotZ();
        execInfo.atkBall.SetWaitJump();
        yield return execInfo.atkBall.WaitForConfReady();
    }
    #endregion
#endregion
}
