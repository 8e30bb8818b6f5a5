/*
 * Drives the later steps of one special skill and the early steps of a second one as Unity
 * coroutines on the battle sequencer, each step taking a per-use info object that carries targets,
 * effect handles and accumulated damage. In the first skill, side hands strike, a head effect
 * drops in while every target rocks out of step, top hands slam in alternation with squashing
 * hits, targets pop back up, and the attacker returns. In the second, effects are created and
 * circle-hit targets are collected, then a book opens and floats while a spinning effect grows and
 * catches targets by radius. Steps run in order when yielded one after another, and mostly wait on
 * fixed updates and Fade.FloatFade tweens. Some steps start coroutines in parallel and wait for
 * the whole group before going on.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio;

public partial class SeqBattle : UIBase
{
    #region Constants
    #endregion
    #region Reference Variables
    #endregion
    #region Attach Variables
    #endregion
   
    /// <summary>
    /// One beat of a repeated step: screen shake strength comes from GetBound(_index) and jump
    /// height from GetJump(_index). The onomatopoeia lands at a random point within 250 units of
    /// the origin, since insideUnitCircle has length at most 1 before scaling by 100..250; e.g.
    /// (0.5, 0) scaled by 200 gives (100, 0).
    /// </summary>
    IEnumerator _RockingKoushienStadium_OneStep(RockingKoushienStadiumInfo execInfo, int _index)
    {
        yield return new WaitForFixedUpdate();

        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        G_BoundEffect.SetBoundEx(execInfo.GetBound(_index));

		Vector2 onomatopePos = (Vector2)UnityEngine.Random.insideUnitCircle * (float)NikuMath.GetRandFloat(100f,250f);

        _StartSkillOnomatopoeiaPosAssign(onomatopePos, 0, 0);

        yield return _RockingKoushienStadium_AllJump(execInfo, execInfo.GetJump(_index), NIKU_ENUMS.DISPPAT.WAIT);
    }
    
    /// <summary>
    /// Gives every target the face pattern, then starts one 0.3 s LerpWave tween per target between
    /// rest and _jumpHeight, all in parallel.
    /// </summary>
    IEnumerator _RockingKoushienStadium_AllJump(RockingKoushienStadiumInfo execInfo, float _jumpHeight, NIKU_ENUMS.DISPPAT _facePat = NIKU_ENUMS.DISPPAT.DMAGE)
    {
        yield return new WaitForFixedUpdate();

        List<Coroutine> coList = new List<Coroutine>();

        execInfo.targetList.ForEach(
            (_cs) =>
            {
                _cs.SetCharaPat(_facePat);
                coList.Add(StartCoroutine(Fade.FloatFade(
                    (t) => _cs.chrBall.SetOffsetPos((Vector2)NikuEase.LerpWave(
                        Vector3.zero, 
                        Vector3.up * _jumpHeight, 
                        t, 
                        NikuEase.EASING.QuadOut, 
                        NikuEase.EASING.Linear)), 0.3f, ignoreTimeScale: false)));
            });

        // Offsets are cleared only after every tween has finished; clearing earlier would let a
        // tween still running write a new offset afterwards.
        yield return this.WaitForCoroutineGroup(coList);

        execInfo.targetList.ForEach(
            (_cs) =>
            {
                _cs.chrBall.ClrOffsetPos();
            });
    }

    /// <summary>
    /// Left strike, 0.3 s pause, right strike, then 0.5 s before the caller continues.
    /// </summary>
    IEnumerator _RockingKoushienStadium_HitRing(RockingKoushienStadiumInfo execInfo)
    {
        yield return new WaitForFixedUpdate();

        yield return _RockingKoushienStadium_HitRingOnce(execInfo, true);
        yield return this.WaitForFixedSeconds(0.3f);
        yield return _RockingKoushienStadium_HitRingOnce(execInfo, false);
        yield return this.WaitForFixedSeconds(0.5f);
    }

    IEnumerator _RockingKoushienStadium_HitRingOnce(RockingKoushienStadiumInfo execInfo, bool _isLeftHand)
    {
        yield return new WaitForFixedUpdate();

        // Both hands end 300 units from the centre at height 85, the left hand at +300 and the
        // right hand at -300.
        var usedHand = _isLeftHand ? execInfo.leftHandFromSide : execInfo.rightHandFromSide;

        Vector3 endPos = _isLeftHand ? new Vector3(300, 85f) : new Vector3(-300, 85f);

        // Start is ARROW_LX3 further outward, so the hand slides toward the centre. The momentum
        // point is 30 units past the end in the direction of travel; e.g. for the left hand:
        // 300+ARROW_LX3 → 300, then a recoil toward 270.
        Vector3 startPos = endPos + (_isLeftHand ? Vector3.right : Vector3.left) * ARROW_LX3;
        Vector3 momentumPos = endPos + (_isLeftHand ? Vector3.left : Vector3.right) * 30;

        usedHand.localPosition = startPos;
        usedHand.SetActive(true);

        // The camera zooms to the impact x before the hand moves, so the slide plays in the zoomed
        // view.
        yield return RingCamera.Instance.zoomInFreeCoroutine(endPos.x, 0, 0.25f);

        yield return Fade.FloatFade(
            (t) => usedHand.localPosition = NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.QuadIn), 
            0.2f, 
            ignoreTimeScale: false);

        // Not yielded, so the 0.1 s recoil wave plays while the sound, hit effect, shake and jump
        // go ahead.
        StartCoroutine(Fade.FloatFade(
            (t) => usedHand.localPosition = NikuEase.LerpWave(endPos, momentumPos, t, NikuEase.EASINGWAVE.LinearWave), 
            0.1f, 
            ignoreTimeScale: false));

        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        HitEffectManager.Instance.SetHitEffectPos(
            HitEffectManager.HIT_TYPE_STS.HITEFFECT_SP, 
            endPos.x, 
            endPos.y, 
            0.25f, 
            _scaleX: MIXER_SCA_UP_MOVE, 
            _scaleY: MIXER_SCA_UP_MOVE);

        G_BoundEffect.SetBoundEx(100);

        _StartSkillOnomatopoeiaPosAssign(endPos, 0, 0);

        // The hand is left active at endPos; _RockingKoushienStadium_ReleaseRingOnce later slides
        // it back out and hides it.
        yield return _RockingKoushienStadium_AllJump(execInfo, 70f, NIKU_ENUMS.DISPPAT.DMAGE);

        yield return RingCamera.Instance.zoomOutCoroutine(0.25f);
    }

    IEnumerator _RockingKoushienStadium_ShowHead(RockingKoushienStadiumInfo execInfo)
    {
        yield return new WaitForFixedUpdate();

        // A boss slot of -1 means there is no boss, and the HP bar is hidden and later restored
        // only when one exists.
        if(RingCashManager.GetBossSlot()!=-1)
        {
            G_IngameUIManager.HideBossHpBar();
        }

        // Two offsets move the head. The effect's own position goes from (0, 740) to headPos (0,
        // 540), and the inner HeadPos goes from 500 up down to zero.
        execInfo.headEff.script.HeadPos = Vector3.up * 500;
        Vector3 headPos = new Vector3(0, 440) + Vector3.up * 100;
        execInfo.headEff.localPosition = headPos + Vector3.up * 200;
        execInfo.headEff.SetActive(true);
        
        yield return RingCamera.Instance.zoomInFreeCoroutine(0, 100, 0.25f);

        // The container slides in first (0.3 s linear), then HeadPos eases down (0.5 s); the exit
        // below runs the same two tweens in reverse order.
        yield return Fade.FloatFade(
            (t) => execInfo.headEff.localPosition = NikuEase.Lerp(headPos + Vector3.up * 200f, 
                                                           headPos, 
                                                           t, 
                                                           NikuEase.EASING.Linear), 
            0.3f, 
            ignoreTimeScale: false);

        yield return Fade.FloatFade(
            (t) => execInfo.headEff.script.HeadPos = NikuEase.Lerp(Vector3.up * 500, 
                                                            Vector3.zero, 
                                                            t, 
                                                            NikuEase.EASING.QuadOut), 
            0.5f, 
            ignoreTimeScale: false);

        yield return _RockingKoushienStadium_AllJump(execInfo, 140f, NIKU_ENUMS.DISPPAT.DMAGE);

        yield return this.WaitForFixedSeconds(1f);

        yield return Fade.FloatFade(
            (t) => execInfo.headEff.script.HeadPos = NikuEase.Lerp(Vector3.zero, 
                                                            Vector3.up * 500, 
                                                            t, 
                                                            NikuEase.EASING.QuadIn), 
            0.3f, 
            ignoreTimeScale: false);

        yield return Fade.FloatFade(
            (t) => execInfo.headEff.localPosition = NikuEase.Lerp(headPos, 
                                                           headPos + Vector3.up * 200, 
                                                           t, 
                                                           NikuEase.EASING.Linear), 
            0.3f, 
            ignoreTimeScale: false);

        // Hidden only after both exit tweens, so it is not seen vanishing mid-motion.
        execInfo.headEff.SetActive(false);

        yield return RingCamera.Instance.zoomOutCoroutine(0.25f);
        if(RingCashManager.GetBossSlot()!=-1)
        {
            G_IngameUIManager.ShowBossHpBar(false);
        }

        SoundManagerUI.Instance.PlayLoopSE(SeId.SE_42);

        // Rocking runs in parallel with the endless bound call. Yielding co afterward makes sure
        // the rocking has ended and offsets are cleared before the loop sound stops.
        Coroutine co = StartCoroutine(_RockingKoushienStadium_RockAllEnemy(execInfo));
        yield return G_BoundEffect.CallBoundEndless(20, 2.5f);

        yield return co;

        SoundManagerUI.Instance.StopLoopSE();

        // Both hands left active by the strikes retract at once, and the step waits for both.
        List<Coroutine> coList = new List<Coroutine>();
        coList.Add(StartCoroutine(_RockingKoushienStadium_ReleaseRingOnce(execInfo, true)));
        coList.Add(StartCoroutine(_RockingKoushienStadium_ReleaseRingOnce(execInfo, false)));

        yield return this.WaitForCoroutineGroup(coList);

        yield return this.WaitForFixedSeconds(0.3f);
    }

    IEnumerator _RockingKoushienStadium_RockAllEnemy(RockingKoushienStadiumInfo execInfo)
    {
        yield return new WaitForFixedUpdate();

        // Phase offset for target i is (i² mod 100) / 100; for indices 0..4 this gives 0, 0.01,
        // 0.04, 0.09, 0.16, and i = 11 gives 0.21. Repeats are possible; i = 10 gives 0 again.
        // Shuffling spreads these over the targets.
        List<float> adjustmentValues = (from _i in Enumerable.Range(0, execInfo.targetList.Count) 
                                              select Mathf.Pow(_i, 2) % 100 / 100).ToList();
        adjustmentValues.Shuffle(false);

        yield return Fade.FloatFade(
            (t) =>
            {
                for (int i = 0; i < execInfo.targetList.Count; i++)
                {
                    // Wraps each target's time into [0, 1) so they sway out of step. E.g. t = 0.95
                    // with offset 0.21 gives 0.16.
                    float adjustedTime = (t + adjustmentValues[i])%1;
                    var _cs = execInfo.targetList[i];
                    // Sways each target between -8 and +8 on x for the 2.5 s tween.
                    _cs.chrBall.SetOffsetPos((Vector2)NikuEase.LerpWave(-Vector3.right*8,Vector3.right*8,adjustedTime,NikuEase.EASINGWAVE.LinearWave,20));
                }
            },2.5f,ignoreTimeScale: false);

        execInfo.targetList.ForEach(
            (_cs) =>
            {
                _cs.chrBall.ClrOffsetPos();
            });
    }

    /// <summary>
    /// Undoes a strike: the hand moves from its resting endPos back out to the same startPos used
    /// on entry, then is hidden. It expects that hand to be active and at endPos.
    /// </summary>
    IEnumerator _RockingKoushienStadium_ReleaseRingOnce(RockingKoushienStadiumInfo execInfo, bool _isLeftHand)
    {
        yield return new WaitForFixedUpdate();

        var usedHand = _isLeftHand ? execInfo.leftHandFromSide : execInfo.rightHandFromSide;

        Vector3 endPos = _isLeftHand ? new Vector3(300, 85f) : new Vector3(-300, 85f);
        Vector3 startPos = endPos + (_isLeftHand ? Vector3.right : Vector3.left) * ARROW_LX3;

        yield return Fade.FloatFade(
            (t) => usedHand.localPosition = NikuEase.Lerp(endPos, startPos, t, NikuEase.EASING.QuadIn), 
            0.3f, 
            ignoreTimeScale: false);

        usedHand.SetActive(false);
    }

    IEnumerator _RockingKoushienStadium_Slam(RockingKoushienStadiumInfo execInfo)
    {
        yield return new WaitForFixedUpdate();

        // Random first hand. Each hand gets its own shuffled order of slam positions 0, 1 and 2.
        bool slammingHand = NikuMath.GetRandBoolLogic();

        List<int> leftSlamList = (from _i in Enumerable.Range(0, 3)
                                 select _i).ToList();
        leftSlamList.Shuffle(true);

        List<int> rightSlamList = (from _i in Enumerable.Range(0, 3)
                                 select _i).ToList();
        rightSlamList.Shuffle(true);

        // Each iteration slams once with each hand, so the starting hand leads every pair. E.g.
        // left first with NumberOfIndex 2 gives L(left[0]), R(right[0]), L(left[1]), R(right[1]).
        // Both lists hold three entries, so usedList[i] is in range only while NumberOfIndex is at
        // most 3.
        for (int i = 0; i < execInfo.NumberOfIndex; i++)
        {
            var usedList = slammingHand ? leftSlamList : rightSlamList;
            yield return _RockingKoushienStadium_Slam_Single(execInfo, slammingHand, usedList[i]);
            yield return this.WaitForFixedSeconds(0.1f);

            slammingHand = !slammingHand;

            usedList = slammingHand ? leftSlamList : rightSlamList;
            yield return _RockingKoushienStadium_Slam_Single(execInfo, slammingHand, usedList[i]);
            yield return this.WaitForFixedSeconds(0.1f);

            slammingHand = !slammingHand;
        }

        yield return this.WaitForFixedSeconds(1f);
    }

    IEnumerator _RockingKoushienStadium_Slam_Single(RockingKoushienStadiumInfo execInfo, bool _isLeftHand, int _slamIndex)
    {
        yield return new WaitForFixedUpdate();

        // One top-down slam: the hand appears transparent at scale 2 and shrinks to 1 while fading
        // in. It then hits every target that SlamHitCheck accepts, and grows back while fading
        // out.
        var hand = _isLeftHand ?  
            execInfo.leftHandFromTop : 
            execInfo.rightHandFromTop;

        Vector3 slamPos = execInfo.GetSlamPos(_isLeftHand, _slamIndex);

        // Negating x on both scale ends mirrors the right hand's sprite.
        Vector3 scaleMin = Vector3.one * 1;
        scaleMin.x *= _isLeftHand ? 1f : -1f;
        Vector3 scaleMax = Vector3.one * 2;
        scaleMax.x *= _isLeftHand ? 1f : -1f;

        hand.script.alpha = 0;
        hand.localPosition = slamPos;
        // Set unmirrored here, but the first tween frame replaces it with the signed scaleMax.
        hand.localScale = Vector3.one * 2;
        hand.SetActive(true);

        yield return new WaitForFixedUpdate();

        yield return Fade.FloatFade(
            (t) => 
                {
                    hand.localScale = NikuEase.Lerp(
                        scaleMax, 
                        scaleMin, 
                        t, 
                        NikuEase.EASING.QuadIn);
                    hand.script.alpha = NikuEase.Lerp(0f, 1,t, NikuEase.EASING.QuadIn);
                }, 
            0.15f, 
            ignoreTimeScale: false);
        
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        G_BoundEffect.SetBoundEx(150, 0.5f,true);

        _StartSkillOnomatopoeiaPosAssign(slamPos+Vector3.one*50, 0, 0);

        ShowCommonShockWaveEffect(slamPos, 150);

        execInfo.targetList.ForEach(
            (_cs) =>
            {
                // Returning from the lambda skips only this target; the others are still checked.
                if(execInfo.SlamHitCheck(_cs.nowpos,_isLeftHand,_slamIndex) == false)
                {
                    return;
                }

                _SetSkillHitEffect(execInfo.atkId, _cs.chrid, (Vector2)_cs.nowpos, 0.25f, false, false, execInfo.atkStatus);

                // Damage from GetSkillDmage goes through BKUP_SP_UpdateDmage, and the returned
                // amount is added to execInfo.totalDamage.
                int dmg = (int)SeqBattle.Instance.GetSkillDmage(_cs.chrid);
                int realDmage = (int)BKUP_SP_UpdateDmage(
                    _cs.chrid, 
                    execInfo.atkId, 
                    dmg, 
                    (int)_GetSkillHitNum(), 
                    NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

                execInfo.totalDamage += realDmage;

                // A hit target is tilted by ±KMO_TURN_ROT, squashed to 0.3 width and pushed down
                // by 0.7 of its height. _RockingKoushienStadium_EnemyPop undoes this.
                _cs.chrBall.SetOffsetRotZ(NikuMath.GetRandBool()? KMO_TURN_ROT : -KMO_TURN_ROT);

                _cs.chrBall.SetBodyScale(new Vector2(0.3f,1f));
                _cs.chrBall.SetOffsetPos(Vector2.down * _cs.sizeH * 0.7f);
            });

        yield return Fade.FloatFade(
            (t) => 
                {
                    hand.localScale = NikuEase.Lerp(
                        scaleMin, 
                        scaleMax, 
                        t, 
                        NikuEase.EASING.QuadIn);
                    hand.script.alpha = NikuEase.Lerp(1f, 0,t, NikuEase.EASING.QuadIn);
                }, 
            0.15f, 
            ignoreTimeScale: false);
    }

    /// <summary>
    /// After 0.3 s, every target jumps up, passing its tilt with the sign flipped, while its width
    /// returns from 0.3 to 1 over 0.2 s. The step waits for every jump and tween, then gives each
    /// target a closing zero-amount damage update with the LAST count type, shows the numbers, and
    /// marks down-dead targets DEAD.
    /// </summary>
    IEnumerator _RockingKoushienStadium_EnemyPop(RockingKoushienStadiumInfo execInfo)
    {
        yield return new WaitForFixedUpdate();

        yield return this.WaitForFixedSeconds(0.3f);

        List<Coroutine> coList = new List<Coroutine>();

        execInfo.targetList.ForEach(
            (_cs) =>
            {
                float curRotZ = _cs.chrBall.GetOffsetRotZ() * -1;
                _cs.chrBall.SetCommonJumpTurnTo((Vector2)_cs.nowpos,70,4,curRotZ);
                // Waiting on WaitForConfReady, along with the scale tween, keeps the damage pass
                // from starting mid-jump.
                coList.Add(StartCoroutine(_cs.chrBall.WaitForConfReady()));

                coList.Add(StartCoroutine(Fade.FloatFade(
                    (t) => _cs.chrBall.SetBodyScale(
                        new Vector2(
                            NikuEase.Lerp(0.3f, 1f, t, NikuEase.EASING.Linear),
                            1f)
                    ), 0.2f, ignoreTimeScale: false)));
            });

        yield return this.WaitForCoroutineGroup(coList);

        execInfo.targetList.ForEach(
            (_cs)=>
            {
                _cs.ShowLifeGaugeIfMyClientEnemy();

                shielded_int dmg = ACTUAL_SP_UpdateDamageWithAddStatus(
                    _cs.chrid, 
                    execInfo.atkId, 
                    0, 
                    0, 
                    NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                SetHitDmagePos(
                    _cs.chrid, 
                    execInfo.atkId, 
                    (int)dmg, false, false, true);

                if (isDownDead(_cs.chrid))
                {
                    _cs.setStatusFlag(ChrStatus.NEWSTS.DEAD);
                }
            });
    }

    /// <summary>
    /// Resets the attacker's pose and drops it from 1000 units above to rest over 0.3 s, while its
    /// shadow scales in on a parallel coroutine. Bottom smoke is then turned on.
    /// </summary>
    IEnumerator _RockingKoushienStadium_ReturnToRing(RockingKoushienStadiumInfo execInfo)
    {
        yield return new WaitForFixedUpdate();

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.ControlCharacterIdling(false);
        execInfo.atkBall.ClearOffsetRotZ();

        StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.3f));

        yield return Fade.FloatFade(
            (t) => execInfo.atkBall.SetOffsetPos(
                (Vector2) 
                NikuEase.Lerp(
                    Vector3.up * 1000f, 
                    Vector3.zero, 
                    t, 
                    NikuEase.EASING.Linear)), 
            0.3f, 
            ignoreTimeScale: false);

        execInfo.atkBall.G_BottomSmoke.SetActive(true);

        yield return this.WaitForFixedSeconds(0.3f);
    }

    /// <summary>
    /// Returns the scene to idle. Surviving targets get rotation, face, idle and effects back. Dead
    /// targets are left as they are. The attacker's effects are toggled back on with mainParam.
    /// </summary>
    void _RockingKoushienStadium_CleanUp(RockingKoushienStadiumInfo execInfo)
    {
        execInfo.CleanExecutionInfo();

        execInfo.targetList.ForEach(
            (_cs)=>
            {
                if(_cs.isEnemyAlive)
                {
                    _cs.chrBall.SetOffsetRotZ(0);
                    _cs.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
                    _cs.chrBall.ChgChrIdleON();
                    _cs.ToggleAllEffects(true, execInfo.subParam);
                }
            });

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.ChgChrIdleON();
        execInfo.atkBall.SetOffsetRotZ(0);

        execInfo.atkBall.G_BossBottomSmoke.SetActive(false);
        execInfo.atkBall.G_BottomSmoke.SetActive(false);

        execInfo.atkStatus.ToggleAllEffects(true, execInfo.mainParam);
    }
    
    public void PhasePsychicStart()
    {
        _PhaseSP_Psychic_Start();
    }

    /// <summary>
    /// The skill rank is clamped to 1..4, so the radius passed grows linearly with rank: rank 3
    /// passes three times the rank 1 value, and a rank of 7 is treated as 4.
    /// </summary>
    public void PsychicSkillArrow(bool _firstFlag)
    {   
        int rank = Mathf.Clamp(StageDataManager.Instance.GetCharaSkillRank1(G_Ring.G_PhaseID),1,4);
        _InputAreaRadius(_firstFlag,SD_ROT_RETURNJUMP,( SD_ROT_ATACKJUMP4 * rank)/PHANTOM_FALL_SCALE);
    }

    /// <summary>
    /// A fresh info object per use. Preparation runs at once, and the phase is set to SKLEXECWAIT
    /// before the coroutine starts; the coroutine sets TURNEND when it finishes.
    /// </summary>
    void _PhaseSP_Psychic_Start()
    {
        PsychicInfo execInfo = new PsychicInfo();

        _Psychic_Preparation(execInfo);

        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_Psychic(execInfo));
    }

    /// <summary>
    /// Book, cut-in, start, pull-in, close, take and drop run strictly in order. The closing damage
    /// pass, the spMobAnaStart with the accumulated totalDamage, and the cleanup only follow the
    /// drop.
    /// </summary>
    IEnumerator _PhaseSP_Psychic(PsychicInfo execInfo)
    {
        yield return new WaitForFixedUpdate();

        yield return this.WaitForFixedSeconds(0.3f);
        
        yield return _Psychic_PrepareBook(execInfo);

        yield return StartCoroutine(StartToEndCutinCo());

        yield return _Psychic_Start(execInfo);

        yield return _Psychic_PullIn(execInfo);

        yield return _Psychic_CloseBook(execInfo);

        yield return _Psychic_TakeBook(execInfo);
        
        yield return _Psychic_DropEnemy(execInfo);

        execInfo.rcvList.ForEach(
            (_tup)=>
            {
                var _cs = _tup.Item1;

                _cs.ShowLifeGaugeIfMyClientEnemy();

                // A zero-amount update with the LAST count type, used as the closing damage pass
                // for each caught target after the drop, as in the enemy pop step.
                int dmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(
                    _cs.chrid, 
                    execInfo.atkId, 
                    0, 
                    0, 
                    NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

                SetHitDmagePos(
                    _cs.chrid, 
                    execInfo.atkId, 
                    dmg, 
                    false, 
                    false, 
                    true);

                if (isDownDead(_cs.chrid))
                {
                    _cs.setStatusFlag(ChrStatus.NEWSTS.DEAD);
                }
            });

        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        _Psychic_CleanUp(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Creates the three effects: the aura is parented to the attacker's character base and scaled
    /// by chrScale; the book sits under the particle root; the spinning effect sits under a layer
    /// found by path. It then starts 1-vs-all mode, collects targets and turns off their effects.
    /// </summary>
    void _Psychic_Preparation(PsychicInfo execInfo)
    {
        execInfo.Initialize(G_SklUseID);

        execInfo.minceEff = new SpSkillEffect<PsychicMince>(
            execInfo.atkBall.G_TransChrBase.gameObject,
            SpSkillEffectPrefabType.Main);
        execInfo.minceEff.script.ScaleAura(execInfo.atkStatus.chrScale);

        execInfo.bookEff = new SpSkillEffect<PsychicBook>(
            ParticleEffect.Instance.gameObject,
            SpSkillEffectPrefabType.Other,"Book");
        execInfo.bookEff.script.SetScale(Vector3.one * execInfo.atkStatus.chrScale);

        execInfo.mafuubaEff = new SpSkillEffect<PsychicMafuuba>(
            Instance.G_Transform.FindChild("LayerMove/LayerBOT/R3000").gameObject,
            SpSkillEffectPrefabType.Other,"Mafuuba");

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
        
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0);
        execInfo.atkStatus.ToggleAllEffects(false,execInfo.mainParam);
        
        // Targets are the ones inside a circle of HitArea around the attacker.
        var hitList = SPCircleAreaHitCheck(
            execInfo,
            execInfo.atkPos,
            execInfo.HitArea);

        // Each target is paired with its nowpos2 as it is at this moment.
        execInfo.rcvList = (from _cs in hitList
                            select SimpleTuple.Create(_cs,_cs.nowpos2))
                                .ToList();

        CommonDropOtherToFilterBack(execInfo,hitList);

        execInfo.rcvList.ForEach(
            (_tup)=>
            {
                var _cs = _tup.Item1;
                _cs.ToggleAllEffects(false,execInfo.subParam);
            });
    }

    /// <summary>
    /// The book grows from zero with BackOut and bounces once to PB_1ST_JUMP_HEIGHT. Floating
    /// starts, the attacker rises by 0.75 of its height, the aura appears with eyes closed, the
    /// attacker body is hidden and the book opens.
    /// </summary>
    IEnumerator _Psychic_PrepareBook(PsychicInfo execInfo)
    {
        yield return new WaitForFixedUpdate();

        yield return RingCamera.Instance.zoomInChrCoroutine(execInfo.atkId, execInfo.atkId, 0.3f);

        execInfo.bookEff.localPosition = execInfo.atkPos;
        execInfo.bookEff.localScale = Vector3.zero;
        execInfo.bookEff.SetActive(true);

        yield return new WaitForFixedUpdate();
        
        execInfo.bookEff.script.CloseBook(false);
        
        yield return Fade.FloatFade(
            (t) =>
            {
                execInfo.bookEff.localScale =
                    NikuEase.Lerp(Vector3.zero, Vector3.one,	t, NikuEase.EASING.BackOut);

                execInfo.bookEff.script.BookPos = NikuEase.LerpWave(
                    Vector3.zero, Vector3.up * PB_1ST_JUMP_HEIGHT, t,
                    NikuEase.EASINGWAVE.QuadOutInWave);
            },
            0.3f,
            ignoreTimeScale: false);

        yield return this.WaitForFixedSeconds(0.3f);
        // The flag must be set before the float coroutine starts, or its loop would exit at once.
        execInfo.isBookFloating = true;
        StartCoroutine(_Psychic_FloatingBook(execInfo));

        Vector3 startpos = execInfo.atkPos;
        Vector3 endPos = startpos + Vector3.up * execInfo.atkStatus.sizeH * 0.75f;

        yield return Fade.FloatFade((t) => execInfo.atkStatus.nowpos = NikuEase.Lerp(startpos, endPos, t, NikuEase.EASING.Linear), 0.3f, ignoreTimeScale: false);

        execInfo.minceEff.SetActive(true);        

        yield return new WaitForFixedUpdate();
        
        execInfo.minceEff.script.CloseEyes();          
        execInfo.atkBall.SetBodyDispOFF();
        execInfo.bookEff.script.OpenBook(true);

        yield return this.WaitForFixedSeconds(0.5f);
    }

    /// <summary>
    /// Bobs the book ±5 around the BookPos it had on entry, one cycle every 3 s, until
    /// isBookFloating is cleared. On exit it puts BookPos back to that base, overwriting anything
    /// written meanwhile.
    /// </summary>
    IEnumerator _Psychic_FloatingBook(PsychicInfo execInfo)
    {
        yield return new WaitForFixedUpdate();

        float elapsed = 0;
        Vector3 curBookPos = execInfo.bookEff.script.BookPos;
        while(execInfo.isBookFloating)
        {
            // E.g. elapsed 1.5 gives normalizedTime 0.5 on the wave.
            float normalizedTime = elapsed /3f;

            Vector3 amplitude = NikuEase.LerpWave(
               Vector3.down * 5f,
                Vector3.up * 5f, normalizedTime,
                NikuEase.EASINGWAVE.LinearWave);

            execInfo.bookEff.script.BookPos = curBookPos + amplitude;

            yield return new WaitForFixedUpdate();

            // Time advances by the fixed step each fixed update and wraps by subtracting 3 so
            // normalizedTime stays in [0, 1].
            elapsed += K_FIXED_DELTA_TIME;
            if(elapsed > 3)
            {
                elapsed -= 3;
            }
        }

        execInfo.bookEff.script.BookPos = curBookPos;
    }

    /// <summary>
    /// After the page flip, power-up follows at 1 s and eyes open at 1.5 s. Floating then stops and
    /// the camera moves to the book. The spinning effect grows from zero to MafuubaMaxScale over 1
    /// s and catches targets as its radius reaches them.
    /// </summary>
    IEnumerator _Psychic_Start(PsychicInfo execInfo)
    {
        yield return new WaitForFixedUpdate();

        // The last argument is 2 divided by chrScale, so chrScale 2 passes 1.
        yield return RingCamera.Instance.zoomInFreeCoroutine(execInfo.atkPos.x, execInfo.atkPos.y, 0.3f,true,2/ execInfo.atkStatus.chrScale);

        execInfo.bookEff.script.FlipPages(true);

        yield return this.WaitForFixedSeconds(1f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_26,1f);

        execInfo.minceEff.script.PlayPowerUp();
        
        yield return this.WaitForFixedSeconds(0.5f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_159,1f);

        execInfo.minceEff.script.OpenEyes();

        // Clearing the flag ends the float loop, which resets BookPos to its base on its next
        // fixed update.
        execInfo.isBookFloating = false;
        execInfo.bookEff.script.OpenBook(true);
            
        yield return this.WaitForFixedSeconds(1f);
        
        yield return RingCamera.Instance.zoomInFreeCoroutine(execInfo.bookEff.localPosition.x, execInfo.bookEff.localPosition.y,0.3f,true,1);

        execInfo.mafuubaEff.localScale = Vector3.zero;
        execInfo.mafuubaEff.localPosition = execInfo.bookEff.localPosition;
        execInfo.mafuubaEff.SetActive(true);

        // Holds targets already caught so that each target is set vibrating only once.
        HashSet<ChrStatus> vibratingSet = new HashSet<ChrStatus>();

        execInfo.mafuubaEff.script.StartSpin(1f);

        yield return Fade.FloatFade(
            (t) =>
                {
                    execInfo.mafuubaEff.localScale = NikuEase.Lerp(
                        Vector3.zero, execInfo.MafuubaMaxScale,
                        t, NikuEase.EASING.Linear);

                    // Radius follows the growing scale; e.g. scale.x 0.5 gives 65.
                    float currentRadius = (execInfo.mafuubaEff.localScale.x * 130f);

                    execInfo.rcvList.ForEach(
                        (_tup)=>
                        {
                            var _cs = _tup.Item1;
                            if(vibratingSet.Contains(_cs))
                            {
                                return;
                            }
                            
                            float distance = Vector2.Distance((Vector2)_cs.nowpos, (Vector2)execInfo.bookEff.localPosition);
                            // Subtracting sizeH lets a target's edge count. E.g. a target 100 away
                            // with sizeH 40 is caught once the radius reaches 60; one never
                            // reached by MafuubaMaxScale × 130 is left untouched here.
                            if (distance - _cs.sizeH > currentRadius)
                            {
                                return;
                            }

                            vibratingSet.Add(_cs);
                            _cs.chrBall.SetCharaVibe(0.5f);
                            _cs.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
                            _cs.chrBall.SetWeakOFF();
                        });
                }, 1f, ignoreTimeScale: false);
        

        yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);
    }
}
