/*
 * Runs two special-skill animations on the battle screen, both driven by coroutines that pass one
 * shared info object from step to step. The first group of helpers moves three character balls by
 * an offset. They drop out of view together, drop back in to land on the receiver with damage,
 * effects and a ground crack, then jump the attackers to their landing spots, and a cleanup
 * restores gauges and destroys the spawned objects. The second skill starts from a public entry
 * that launches a sequence of coroutines, each awaited in a fixed order. A charge throws both
 * receivers up, the attackers accelerate and drop back in, and the receivers fall to the ring
 * center. A timed swing then hits nearby characters, and the sequence ends with the finish moves
 * and a restore. The hit list is built in setup before anything moves, and the swing adds every
 * hit's damage to allDamage, which the later steps read.
 */
using NORVIRIX;
using Beltelio;
using Niku;
using Niku.Models;
using Niku.Models.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Slides attacker main, attacker sub and receiver main downward together by one shared offset,
    /// while the meteor's fire trail is already on.
    /// </summary>
    private IEnumerator _TempestOfSiberia_FallOutOfBG(TempestOfSiberiaInfo execInfo)
    {
        // The trail is turned on before the fade so it shows for the whole drop;
        // _TempestOfSiberia_RevertBG is where it is turned off again.
        execInfo.Meteor.script.FireTrailOn();
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
        {
            // 10f * 100f gives a 1000-unit drop: the offset is 0 at _t = 0 and 1000 at _t = 1, and
            // QuadIn makes the start slow and the end fast.
            float y = NikuEase.Lerp(0f, 10f * 100f, _t, NikuEase.EASING.QuadIn);
            // All three balls take the same y in the same callback, so they stay lined up with
            // each other through the whole drop.
            execInfo.atkMainBall.SetOffsetPos(Vector2.down * y);
            execInfo.atkSubBall.SetOffsetPos(Vector2.down * y);
            execInfo.rcvMainBall.SetOffsetPos(Vector2.down * y);
        }, 0.5f, false));
    }

    /// <summary>
    /// The yield holds the trail, the meteor and the background object as they are until the
    /// background's revert coroutine has finished; only then are the trail stopped, the meteor
    /// reset and the background hidden.
    /// </summary>
    private IEnumerator _TempestOfSiberia_RevertBG(TempestOfSiberiaInfo execInfo)
    {
        yield return execInfo.Background.script.RevertBG(null);
        execInfo.Meteor.script.FireTrailOff();
        execInfo.Meteor.script.Reset();
        execInfo.Background.obj.SetActive(false);
    }

    /// <summary>
    /// Brings the three balls back in from 1000 units above, then plays the impact on the receiver
    /// and applies its damage.
    /// </summary>
    private IEnumerator _TempestOfSiberia_Fall(TempestOfSiberiaInfo execInfo)
    {
        // The shadow coroutines are started but not awaited, so the shadows grow during the same
        // 0.5 second fall rather than before it.
        StartCoroutine(execInfo.atkMainBall.ShadowScaleIn(0.5f, 0f, 0f, 0f, Easing.Linear));
        StartCoroutine(execInfo.atkSubBall.ShadowScaleIn(0.5f, 0f, 0f, 0f, Easing.Linear));
        StartCoroutine(execInfo.rcvMainBall.ShadowScaleIn(0.5f, 0f, 0f, 0f, Easing.Linear));
        execInfo.Meteor.script.FireWrap(null);
        execInfo.Meteor.script.FireTrailOn();
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
        {
            // The lerp runs from 1000 down to 0 with QuadIn, so the offset shrinks slowly at first
            // and quickly at the end, and the balls reach zero offset at impact.
            float y = NikuEase.Lerp(10f * 100f, 0f, _t, NikuEase.EASING.QuadIn);
            execInfo.atkMainBall.SetOffsetPos(Vector2.up * y);
            execInfo.atkSubBall.SetOffsetPos(Vector2.up * y);
            execInfo.rcvMainBall.SetOffsetPos(Vector2.up * y);
        }, 0.5f, false));
        // The blood effect is optional; with no prefab the rest of the impact still plays.
        if (execInfo.bloodPrefab != null)
        {
            GameObject gameObject = null;
            // Instantiate is cast with as, so anything that is not a GameObject comes back null
            // and is skipped by the check below.
            gameObject = (UnityEngine.Object.Instantiate(execInfo.bloodPrefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject);
            if (gameObject != null)
            {
                // The effect takes the receiver's layer and is parented to the receiver, so it is
                // drawn with that character and follows it if it moves.
                NGUITools.SetLayer(gameObject, execInfo.rcvMainBall.gameObject.layer);
                gameObject.transform.parent = execInfo.rcvMainBall.transform;
                // Size follows the receiver's chrScale. The effect sits at 0.9 of the receiver's
                // sizeH above its origin, turned -180 degrees on z, and destroys itself after one
                // second.
                gameObject.transform.localScale = Vector3.one * execInfo.rcvMainStatus.chrScale;
                gameObject.transform.localPosition = Vector3.up * (execInfo.rcvMainStatus.sizeH * 0.9f);
                gameObject.transform.eulerAngles = Vector3.forward * -180f;
                UnityEngine.Object.Destroy(gameObject, 1f);
            }
        }
        // Hit effect on the receiver's current position, passing the weak-point flag from the info
        // object.
        _SetSkillHitEffect(execInfo.skillUseId, execInfo.rcvMainId, execInfo.rcvMainStatus.nowpos2, 0.25f, false, execInfo.isWeakPoint, G_Ring.ChrList[execInfo.skillUseId], 1f, 1f, false);
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
        // The crack is placed at the receiver's landing position, not at its current offset
        // position.
        GimicManager.Instance.SetGimicPrefab(execInfo.rcvMainLandingPos.x, execInfo.rcvMainLandingPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f);
        // Particle is only switched on if its object exists.
        if (execInfo.Particle.obj != null)
        {
            execInfo.Particle.obj.SetActive(true);
        }
        _StartSkillOnomatopoeia(execInfo.rcvMainId, 0f, 0f, false, 1f, 1f);
        // The receiver shows its damage pose before the damage number is set.
        execInfo.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        // Damage is worked out by BKUP_SP_UpdateDmage with the hit count from _GetSkillHitNum and
        // the LAST hit type; the result is truncated to int and then shown by SetHitDmagePos.
        int totalDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvMainId, execInfo.skillUseId, execInfo.skillDmg, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvMainId, execInfo.skillUseId, totalDamage, false, false, true);
        // Bound effect with strength 150 for 0.2, started after the damage so the shake comes with
        // the number.
        G_BoundEffect.SetBoundEx(150.0, 0.2f, false);
    }

    /// <summary>
    /// Attackers jump to points 100 units to either side of their landing spots. With
    /// HorizontalModifier 1, main lands at x + 100 and sub at x - 100, and -1 mirrors both.
    /// </summary>
    private IEnumerator _TempestOfSiberia_Resolve(TempestOfSiberiaInfo execInfo)
    {
        execInfo.atkMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkMainBall.SetCommonJumpTurnTo((Vector2)execInfo.atkMainLandingPos + Vector2.right * 100f * (float)execInfo.HorizontalModifier, 160f, 4f, 0f, 2);
        execInfo.atkSubBall.SetCommonJumpTurnTo((Vector2)execInfo.atkSubLandingPos + Vector2.left * 100f * (float)execInfo.HorizontalModifier, 160f, 4f, 0f, 2);
        // The wait coroutines are gathered so that WaitForCoroutineGroup can wait on all attackers
        // at once instead of one after another.
        List<Coroutine> crList = new List<Coroutine>();
        execInfo.ApplyToAtk(delegate(ChrStatus chrStatus)
        {
            crList.Add(StartCoroutine(chrStatus.chrBall.WaitForConfReady()));
        });
        // The meteor is hidden and the sub attacker's body is shown while the jumps are still
        // running.
        execInfo.Meteor.obj.SetActive(false);
        execInfo.atkSubBall.SetBodyDispON();
        yield return this.WaitForCoroutineGroup(crList);
        // The receiver's body and head angles are zeroed only after every attacker is ready; one
        // end-of-frame wait follows before the coroutine ends.
        execInfo.rcvMainBall.SetBodyOnlyAngle(0f);
        execInfo.rcvMainBall.SetHeadOnlyAngle(0f);
        yield return YieldInstructionCache.WaitForEndOfFrame;
    }

    /// <summary>
    /// Not a coroutine, so everything here happens in one call: attackers get their gauges and
    /// effects back, the receiver only if still alive, then the three spawned objects are
    /// destroyed.
    /// </summary>
    private void _TempestOfSiberiaCleanUp(TempestOfSiberiaInfo execInfo)
    {
        execInfo.atkMainStatus.ShowLifeGaugeIfMyClientEnemy();
        execInfo.atkSubStatus.ShowLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectJump(true, new int[]
        {
            execInfo.atkMainId,
            execInfo.atkSubId
        });
        // A receiver that is no longer alive keeps its gauge and effects hidden and its z rotation
        // unchanged.
        if (execInfo.rcvMainStatus.isEnemyAlive)
        {
            execInfo.rcvMainStatus.ShowLifeGaugeIfMyClientEnemy();
            _DispSpChrEffectJump(true, new int[]
            {
                execInfo.rcvMainId
            });
            execInfo.rcvMainBall.SetOffsetRotZ(0f, false);
        }
        // Each spawned object is null-checked on its own, so cleanup still runs if any of them was
        // never created.
        if (execInfo.Background != null)
        {
            execInfo.Background.Destroy();
        }
        if (execInfo.Meteor != null)
        {
            execInfo.Meteor.Destroy();
        }
        if (execInfo.Particle != null)
        {
            execInfo.Particle.Destroy();
        }
    }

    /// <summary>
    /// Public entry that starts the skill phase.
    /// </summary>
    public void PhaseFinaleOfClumblingJusticeStart()
    {
        this._PhaseFinaleOfClumblingJusticeStart();
    }

    /// <summary>
    /// Public hook that updates the tag target aim, passing on whether this is the first call.
    /// </summary>
    public void FinaleOfClumblingJusticeSkillArrow(bool _firstFlag)
    {
        this._UpdateTagTargetAim(_firstFlag);
    }

    /// <summary>
    /// Puts the skill user and tag partner into WAIT with zero rotation, marks the phase
    /// SKLEXECWAIT and starts the sequence, which sets TURNEND itself when done.
    /// </summary>
    private void _PhaseFinaleOfClumblingJusticeStart()
    {
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL, false);
        SetCharaPat(this.G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        SetCharaPat(this.G_TagRunID, NIKU_ENUMS.DISPPAT.WAIT);
        this.G_ChrBall[this.G_SklUseID].SetOffsetRotZ(0f, false);
        this.G_ChrBall[this.G_TagRunID].SetOffsetRotZ(0f, false);
        this.SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        base.StartCoroutine(this._PhaseSP_FinaleOfClumblingJustice());
    }

    private IEnumerator _PhaseSP_FinaleOfClumblingJustice()
    {
        // One fixed update passes before the info object is built, so it is filled from the G_ ids
        // as they stand at that point.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Holds the ids of user, tag partner and both hit targets plus the skill type; every later
        // step reads and writes this one object.
        SeqBattle.FinaleOfClumblingJusticeInfo sklInfo = new SeqBattle.FinaleOfClumblingJusticeInfo(this.G_SklUseID, this.G_TagRunID, this.G_SklHitID, this.G_SklHitIDSub, this.G_SkillType2);
        this.FinaleOfClumblingJusticeSetUp(sklInfo);
        // Each step is awaited, so the steps never overlap: a step only starts once the previous
        // coroutine has finished.
        yield return base.StartCoroutine(this.FinaleOfClumblingJusticeFirstAttack(sklInfo));
        yield return base.StartCoroutine(this.FinaleOfClumblingJusticeAcceleration(sklInfo));
        yield return base.StartCoroutine(this.FinaleOfClumblingJusticeAtcAppear(sklInfo));
        yield return base.StartCoroutine(this.FinaleOfClumblingJusticeFallDown(sklInfo));
        yield return base.StartCoroutine(this.FinaleOfClumblingJusticeGiantSwing(sklInfo));
        yield return base.StartCoroutine(this.FinaleOfClumblingJusticeAtkSubShootUp(sklInfo));
        // The cut-in plays between the shoot-up and the exec step, with all three arguments null.
        yield return base.StartCoroutine(this.StartToEndCutinCo(null, null, null));
        yield return base.StartCoroutine(this.FinaleOfClumblingJusticeExec(sklInfo));
        yield return base.StartCoroutine(this.FinaleOfClumblingJusticeFinishMove(sklInfo));
        // allDamage here is the sum built up by FinaleOfClumblingJusticeRollHit during the giant
        // swing.
        yield return base.StartCoroutine(this.spMobAnaStart(sklInfo.allDamage));
        yield return base.StartCoroutine(this.FinaleOfClumblingJusticeExit(sklInfo));
        // TURNEND is set only after Exit has waited for both receivers to be ready.
        this.SetPhaseSts(PHASE_STS.TURNEND);
        yield break;
    }

    /// <summary>
    /// Hides gauges and effects for all four fighters and turns their idle off. hitIDList is
    /// cleared before it is rebuilt, so no ids from an earlier use carry over, and the list uses
    /// positions as they are at setup, before anyone moves.
    /// </summary>
    private void FinaleOfClumblingJusticeSetUp(SeqBattle.FinaleOfClumblingJusticeInfo _sklInfo)
    {
        _sklInfo.atkMainStatus.HideLifeGaugeIfMyClientEnemy();
        _sklInfo.atkSubStatus.HideLifeGaugeIfMyClientEnemy();
        _sklInfo.rcvMainStatus.HideLifeGaugeIfMyClientEnemy();
        _sklInfo.rcvSubStatus.HideLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectJump(false, new int[]
        {
            _sklInfo.atkMainId,
            _sklInfo.atkSubId,
            _sklInfo.rcvMainId,
            _sklInfo.rcvSubId
        });
        _sklInfo.atkMainBall.ChgChrIdleOFF();
        _sklInfo.atkSubBall.ChgChrIdleOFF();
        _sklInfo.rcvMainBall.ChgChrIdleOFF();
        _sklInfo.rcvSubBall.ChgChrIdleOFF();
        _sklInfo.hitIDList.Clear();
        this.FinaleOfClumblingJusticeMakeHitList(_sklInfo);
    }

    /// <summary>
    /// Restores the attackers and tears down the acceleration effects, and sends any receiver that
    /// is still alive back to WAIT with a jump in place.
    /// </summary>
    private IEnumerator FinaleOfClumblingJusticeExit(SeqBattle.FinaleOfClumblingJusticeInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        _DispSpChrEffectJump(true, new int[]
        {
            _sklInfo.atkMainId,
            _sklInfo.atkSubId
        });
        _sklInfo.atkMainStatus.ShowLifeGaugeIfMyClientEnemy();
        _sklInfo.atkSubStatus.ShowLifeGaugeIfMyClientEnemy();
        _sklInfo.atkMainBall.ChgChrIdleON();
        _sklInfo.atkSubBall.ChgChrIdleON();
        // The script list is cleared first; those scripts sit on the objects destroyed just below.
        _sklInfo.accelerationScriptList.Clear();
        foreach (GameObject accelerationObj in _sklInfo.acceleraitonObjList)
        {
            // A destroyed Unity object tests false, so entries that are already gone are skipped
            // instead of destroyed twice.
            if (accelerationObj)
            {
                UnityEngine.Object.Destroy(accelerationObj);
            }
        }
        _sklInfo.acceleraitonObjList.Clear();
        if (this.isChrAlive(_sklInfo.rcvMainId))
        {
            _sklInfo.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            _DispSpChrEffectJump(true, new int[]
            {
                _sklInfo.rcvMainId
            });
            // Start and end are both rcvMainPos, so this is a jump in place with height 2 * sizeH;
            // main turns -90 and sub +90.
            _sklInfo.rcvMainBall.SetCommonJumpTurn(_sklInfo.rcvMainPos, _sklInfo.rcvMainPos, _sklInfo.rcvMainStatus.sizeH * 2f, 5f, -90f, 0f, 0);
        }
        if (this.isChrAlive(_sklInfo.rcvSubId))
        {
            _sklInfo.rcvSubStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            _DispSpChrEffectJump(true, new int[]
            {
                _sklInfo.rcvSubId
            });
            _sklInfo.rcvSubBall.SetCommonJumpTurn(_sklInfo.rcvSubPos, _sklInfo.rcvSubPos, _sklInfo.rcvSubStatus.sizeH * 2f, 5f, 90f, 0f, 0);
        }
        // Both waits run one after the other, main first, and the phase cannot end until both
        // return.
        yield return base.StartCoroutine(_sklInfo.rcvMainBall.WaitForConfReady());
        yield return base.StartCoroutine(_sklInfo.rcvSubBall.WaitForConfReady());
        yield break;
    }

    /// <summary>
    /// The attacker charges the nearer receiver first, then the other one. With main at 120 and sub
    /// at 80, the sub is first and the main second. A tie picks main first, and because the second
    /// test uses &gt;, the two ids always differ.
    /// </summary>
    private IEnumerator FinaleOfClumblingJusticeFirstAttack(SeqBattle.FinaleOfClumblingJusticeInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        _sklInfo.atkMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        double mainDist = Vector3.Distance(_sklInfo.atkMainPos, _sklInfo.rcvMainPos);
        double subDist = Vector3.Distance(_sklInfo.atkMainPos, _sklInfo.rcvSubPos);
        int firstTargetID = (mainDist <= subDist) ? _sklInfo.rcvMainId : _sklInfo.rcvSubId;
        int secondTargetID = (mainDist > subDist) ? _sklInfo.rcvMainId : _sklInfo.rcvSubId;
        this.FinaleOfClumblingJusticeTargetTurn(_sklInfo, firstTargetID);
        // TargetMove moves the attacker one step each fixed update until it reports contact with
        // the target.
        while (!this.FinaleOfClumblingJusticeTargetMove(_sklInfo, firstTargetID))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);
        List<Coroutine> crList = new List<Coroutine>();
        // The first shoot-up is started but not awaited, so the attacker turns toward the second
        // target while the first is still rising; both are awaited together at the end.
        crList.Add(base.StartCoroutine(this.FinaleOfClumblingJusticeTargetShootUp(_sklInfo, firstTargetID)));
        this.FinaleOfClumblingJusticeTargetTurn(_sklInfo, secondTargetID);
        while (!this.FinaleOfClumblingJusticeTargetMove(_sklInfo, secondTargetID))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);
        crList.Add(base.StartCoroutine(this.FinaleOfClumblingJusticeTargetShootUp(_sklInfo, secondTargetID)));
        yield return this.WaitForCoroutineGroup(crList);
        yield break;
    }

    /// <summary>
    /// Aims attacker main from its position toward the target, sets skill power 1.0 and a speed of
    /// half the base speed (base 10 gives 5), then tilts the ball by the move direction plus 90
    /// degrees.
    /// </summary>
    private void FinaleOfClumblingJusticeTargetTurn(SeqBattle.FinaleOfClumblingJusticeInfo _sklInfo, int _targetID)
    {
        ChrStatus chrStatus = this.G_Ring.ChrList[_targetID];
        double setAngle = NikuMath.GetPoint2Ang((Vector2)_sklInfo.atkMainPos, chrStatus.nowpos2);
        _sklInfo.atkMainStatus.setMoveDir(setAngle);
        _sklInfo.atkMainStatus.setSklPow(1.0);
        double setSpeed = (double)GetBaseSpd() * 1.0 * 0.5;
        _sklInfo.atkMainStatus.setMoveSpd(setSpeed);
        // ChgChrDir runs only when setMoveDir returns true for this angle.
        if (_sklInfo.atkMainStatus.setMoveDir(setAngle))
        {
            _sklInfo.atkMainBall.ChgChrDir(_sklInfo.atkMainStatus.getDispDir());
        }
        float z = (float)_sklInfo.atkMainStatus.getMoveDir() + 90f;
        _sklInfo.atkMainBall.SetOffsetRotZ(z, true);
    }

    /// <summary>
    /// Moves attacker main one step and returns true once the distance from atkMainPos to the
    /// target is at most the sum of both sizeH values.
    /// </summary>
    private bool FinaleOfClumblingJusticeTargetMove(SeqBattle.FinaleOfClumblingJusticeInfo _sklInfo, int _targetID)
    {
        double moveSpd = _sklInfo.atkMainStatus.getMoveSpd();
        // The speed is scaled by the frame time: a frame of exactly 0.01656659 s moves moveSpd
        // units, and a frame twice that long moves twice as far.
        moveSpd *= Time.deltaTime / 0.01656659f;
        double moveDir = _sklInfo.atkMainStatus.getMoveDir();
        Vector2 moveVec = NikuMath.GetAng2Vect(moveSpd, moveDir);
        Vector2 nextPos = _sklInfo.atkMainStatus.nowpos;
        nextPos += moveVec;
        _sklInfo.atkMainStatus.setNowPos(nextPos, false);
        ChrStatus chrStatus = this.G_Ring.ChrList[_targetID];
        if (Vector2.Distance(_sklInfo.atkMainPos, chrStatus.nowpos2) <= _sklInfo.atkMainStatus.sizeH + chrStatus.sizeH)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Scales the target's shadow out while the ball rises to ShootUpHeight with QuadOut and spins
    /// 3 * 360 = 1080 degrees, all over the 0.5 passed to FloatFade.
    /// </summary>
    private IEnumerator FinaleOfClumblingJusticeTargetShootUp(SeqBattle.FinaleOfClumblingJusticeInfo _sklInfo, int _targetID)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        ChrBall targetBall = this.G_ChrBall[_targetID];
        StartCoroutine(targetBall.ShadowScaleOut(0.5f, 0f, 0f, 0f, Easing.Linear));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
        {
            targetBall.SetOffsetPos(NikuEase.Lerp(Vector3.zero, SeqBattle.FinaleOfClumblingJusticeConst.ShootUpHeight, _t, NikuEase.EASING.QuadOut));
            targetBall.SetOffsetRotZ(NikuEase.Lerp(0f, 3f * 360f, _t, NikuEase.EASING.Linear), false);
        }, 0.5f, false));
        yield break;
    }

    /// <summary>
    /// Creates the acceleration effects, then jumps main 20 OFFSET_UNIT toward horizonModifier and
    /// sub 20 the other way, each with height 2 * sizeH. It waits for both moves to finish and both
    /// balls to be ready, zeroes their rotation, then starts a second jump out to 100 units.
    /// </summary>
    private IEnumerator FinaleOfClumblingJusticeAcceleration(SeqBattle.FinaleOfClumblingJusticeInfo _sklInfo)
    {
        this.FinaleOfClumblingJusticeCrateEffect(_sklInfo);
        _sklInfo.atkMainBall.SetCommonJumpTurn(_sklInfo.atkMainPos, (Vector2)_sklInfo.atkMainPos + new Vector2(20f * SeqBattle.FinaleOfClumblingJusticeConst.OFFSET_UNIT * (float)_sklInfo.horizonModifier, 0f), _sklInfo.atkMainStatus.sizeH * 2f, 5f, 90f * (float)_sklInfo.horizonModifier, 0f, 0);
        _sklInfo.atkSubBall.SetCommonJumpTurn(_sklInfo.atkSubPos, (Vector2)_sklInfo.atkSubPos + new Vector2(-20f * SeqBattle.FinaleOfClumblingJusticeConst.OFFSET_UNIT * (float)_sklInfo.horizonModifier, 0f), _sklInfo.atkSubStatus.sizeH * 2f, 5f, 90f * (float)_sklInfo.horizonModifier, 0f, 0);
        // Loops until both balls report their move finished; either one still moving keeps the
        // loop going.
        while (!_sklInfo.atkMainBall.IsCommonMoveFinish() || !_sklInfo.atkSubBall.IsCommonMoveFinish())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        List<Coroutine> crList = new List<Coroutine>();
        crList.Add(base.StartCoroutine(_sklInfo.atkMainBall.WaitForConfReady()));
        crList.Add(base.StartCoroutine(_sklInfo.atkSubBall.WaitForConfReady()));
        yield return this.WaitForCoroutineGroup(crList);
        _sklInfo.ApplyToAtk(delegate(ChrStatus chrStatus)
        {
            chrStatus.chrBall.SetOffsetRotZ(0f, false);
        });
        // The second jump is not awaited; AtcAppear begins with a 0.4 s wait that lets it play
        // out.
        _sklInfo.atkMainBall.SetCommonJumpTurn((Vector2)_sklInfo.atkMainPos + new Vector2(20f * SeqBattle.FinaleOfClumblingJusticeConst.OFFSET_UNIT * (float)_sklInfo.horizonModifier, 0f), (Vector2)_sklInfo.atkMainPos + new Vector2(100f * SeqBattle.FinaleOfClumblingJusticeConst.OFFSET_UNIT * (float)_sklInfo.horizonModifier, 0f), _sklInfo.atkMainStatus.sizeH * 2f, 5f, 90f * (float)_sklInfo.horizonModifier, 0f, 0);
        _sklInfo.atkSubBall.SetCommonJumpTurn((Vector2)_sklInfo.atkSubPos + new Vector2(-20f * SeqBattle.FinaleOfClumblingJusticeConst.OFFSET_UNIT * (float)_sklInfo.horizonModifier, 0f), (Vector2)_sklInfo.atkSubPos + new Vector2(-100f * SeqBattle.FinaleOfClumblingJusticeConst.OFFSET_UNIT * (float)_sklInfo.horizonModifier, 0f), _sklInfo.atkSubStatus.sizeH * 2f, 5f, 90f * (float)_sklInfo.horizonModifier, 0f, 0);
        yield break;
    }

    /// <summary>
    /// Spawns one acceleration effect on each attacker's G_TransChrBase and records each object,
    /// and each CommonAcceleration found on it, for Exit to destroy.
    /// </summary>
    private void FinaleOfClumblingJusticeCrateEffect(SeqBattle.FinaleOfClumblingJusticeInfo _sklInfo)
    {
        GameObject spCommonEffectPrefab = this._GetSpCommonEffectPrefab(SeqBattle.FinaleOfClumblingJusticeConst.AccelerationEffectName);
        GameObject gameObject;
        // If the first instantiation fails the method returns, and the sub attacker gets no effect
        // either.
        if ((gameObject = (UnityEngine.Object.Instantiate(spCommonEffectPrefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject)) == null) return;
        NGUITools.SetLayer(gameObject, _sklInfo.atkMainBall.G_TransChrBase.gameObject.layer);
        gameObject.transform.parent = _sklInfo.atkMainBall.G_TransChrBase;
        gameObject.transform.Identify();
        // The object is listed before the component check, so Exit destroys it even if it has no
        // CommonAcceleration.
        _sklInfo.acceleraitonObjList.Add(gameObject);
        CommonAcceleration commonAcceleration = gameObject.GetComponent<CommonAcceleration>();
        if (commonAcceleration)
        {
            commonAcceleration.Setup(_sklInfo.atkMainStatus);
            _sklInfo.accelerationScriptList.Add(commonAcceleration);
        }
        gameObject = null;
        commonAcceleration = null;
        if ((gameObject = (UnityEngine.Object.Instantiate(spCommonEffectPrefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject)) == null) return;
        NGUITools.SetLayer(gameObject, _sklInfo.atkSubBall.G_TransChrBase.gameObject.layer);
        gameObject.transform.parent = _sklInfo.atkSubBall.G_TransChrBase;
        gameObject.transform.Identify();
        _sklInfo.acceleraitonObjList.Add(gameObject);
        commonAcceleration = gameObject.GetComponent<CommonAcceleration>();
        if (commonAcceleration)
        {
            commonAcceleration.Setup(_sklInfo.atkSubStatus);
            _sklInfo.accelerationScriptList.Add(commonAcceleration);
        }
    }

    /// <summary>
    /// After 0.4 s both attackers jump toward a point 1000 units below, with height 0. After 0.1 s
    /// more they are placed 1000 units above their positions and brought down, then hop by 10
    /// OFFSET_UNIT on y scaled by goalModifier.
    /// </summary>
    private IEnumerator FinaleOfClumblingJusticeAtcAppear(SeqBattle.FinaleOfClumblingJusticeInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForSeconds(0.4f);
        _sklInfo.atkMainBall.SetCommonJumpTurn(_sklInfo.atkMainPos, -1000 * Vector3.up, 0f, 5f, 0f, 0f, 0);
        _sklInfo.atkSubBall.SetCommonJumpTurn(_sklInfo.atkSubPos, -1000 * Vector3.up, 0f, 5f, 0f, 0f, 0);
        yield return YieldInstructionCache.WaitForSeconds(0.1f);
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
        StartCoroutine(_sklInfo.atkMainBall.ShadowScaleIn(0.5f, 0f, 0f, 0f, Easing.Linear));
        StartCoroutine(_sklInfo.atkSubBall.ShadowScaleIn(0.5f, 0f, 0f, 0f, Easing.Linear));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
        {
            // The factor 1 - lerp(0, 1, _t) gives 1000 units above at _t = 0, 750 at _t = 0.25 and
            // the attacker's own position at _t = 1.
            _sklInfo.atkMainBall.SetPos((Vector3)_sklInfo.atkMainPos + Vector3.up * 10f * 100f * (1f - NikuEase.Lerp(0f, 1f, _t)));
            _sklInfo.atkSubBall.SetPos((Vector3)_sklInfo.atkSubPos + Vector3.up * 10f * 100f * (1f - NikuEase.Lerp(0f, 1f, _t)));
        }, 0.5f, false));
        _sklInfo.atkMainBall.SetCommonJumpTurn(_sklInfo.atkMainPos, (Vector2)_sklInfo.atkMainPos + new Vector2(0f, 10f * SeqBattle.FinaleOfClumblingJusticeConst.OFFSET_UNIT * (float)_sklInfo.goalModifier), _sklInfo.atkMainStatus.sizeH * 2f, 5f, 90f * (float)_sklInfo.horizonModifier, 0f, 0);
        _sklInfo.atkSubBall.SetCommonJumpTurn(_sklInfo.atkSubPos, (Vector2)_sklInfo.atkSubPos + new Vector2(0f, 10f * SeqBattle.FinaleOfClumblingJusticeConst.OFFSET_UNIT * (float)_sklInfo.goalModifier), _sklInfo.atkSubStatus.sizeH * 2f, 5f, 90f * (float)_sklInfo.horizonModifier, 0f, 0);
        // Both hops must finish before the body and head angles are zeroed and the 0.3 s pause
        // runs.
        while (!_sklInfo.atkMainBall.IsCommonMoveFinish() || !_sklInfo.atkSubBall.IsCommonMoveFinish())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        _sklInfo.atkSubBall.SetBodyOnlyAngle(0f);
        _sklInfo.atkSubBall.SetHeadOnlyAngle(0f);
        _sklInfo.atkMainBall.SetBodyOnlyAngle(0f);
        _sklInfo.atkMainBall.SetHeadOnlyAngle(0f);
        yield return YieldInstructionCache.WaitForSeconds(0.3f);
        yield break;
    }

    /// <summary>
    /// Places the receivers at the ring center, main to the left by twice attacker main's sizeH and
    /// sub to the right by twice attacker sub's sizeH. Status and ball positions are set to the
    /// same points so they agree.
    /// </summary>
    private IEnumerator FinaleOfClumblingJusticeFallDown(SeqBattle.FinaleOfClumblingJusticeInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        _sklInfo.rcvMainStatus.setNowPos(NIKU.RING_CENTER_POS3 + Vector3.left * (_sklInfo.atkMainStatus.sizeH * 2f), false);
        _sklInfo.rcvSubStatus.setNowPos(NIKU.RING_CENTER_POS3 + Vector3.right * (_sklInfo.atkSubStatus.sizeH * 2f), false);
        _sklInfo.rcvMainBall.SetPos(NIKU.RING_CENTER_POS3 + Vector3.left * (_sklInfo.atkMainStatus.sizeH * 2f));
        _sklInfo.rcvSubBall.SetPos(NIKU.RING_CENTER_POS3 + Vector3.right * (_sklInfo.atkSubStatus.sizeH * 2f));
        _sklInfo.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        _sklInfo.rcvSubStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        // Attackers get flag bit 27 and receivers bit 28, as set here.
        _sklInfo.atkMainStatus.setStatusFlag(1UL << 27);
        _sklInfo.atkSubStatus.setStatusFlag(1UL << 27);
        _sklInfo.rcvMainStatus.setStatusFlag(1UL << 28);
        _sklInfo.rcvSubStatus.setStatusFlag(1UL << 28);
        // The fall spins main to 720 + 270 = 990 degrees and sub to 720 + 90 = 810 degrees, while
        // the offset goes from ShootUpHeight down to zero with QuadIn.
        float rcvEdAngle = (float)(360 * 2);
        StartCoroutine(_sklInfo.rcvMainBall.ShadowScaleIn(0.5f, 0f, 0f, 0f, Easing.Linear));
        StartCoroutine(_sklInfo.rcvSubBall.ShadowScaleIn(0.5f, 0f, 0f, 0f, Easing.Linear));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
        {
            _sklInfo.rcvMainBall.SetOffsetPos(NikuEase.Lerp(SeqBattle.FinaleOfClumblingJusticeConst.ShootUpHeight, Vector3.zero, _t, NikuEase.EASING.QuadIn));
            _sklInfo.rcvSubBall.SetOffsetPos(NikuEase.Lerp(SeqBattle.FinaleOfClumblingJusticeConst.ShootUpHeight, Vector3.zero, _t, NikuEase.EASING.QuadIn));
            _sklInfo.rcvMainBall.SetOffsetRotZ(NikuEase.Lerp(0f, rcvEdAngle + 270f, _t, NikuEase.EASING.Linear), false);
            _sklInfo.rcvSubBall.SetOffsetRotZ(NikuEase.Lerp(0f, rcvEdAngle + 90f, _t, NikuEase.EASING.Linear), false);
        }, 0.5f, false));
        _sklInfo.rcvMainBall.ChgChrIdleOFF();
        _sklInfo.rcvSubBall.ChgChrIdleOFF();
    }

    /// <summary>
    /// Over the 1.7 passed to FloatFade, swingAngle eases from 0 to 1440 degrees, which is four
    /// turns. Each attacker circles the ring center at radius sizeH / 2, and its receiver is held
    /// out at the sum of both sizeH values from atkMainPos or atkSubPos along the same angle.
    /// </summary>
    private IEnumerator FinaleOfClumblingJusticeGiantSwing(SeqBattle.FinaleOfClumblingJusticeInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        double startMainAngle = NikuMath.GetPoint2Ang(_sklInfo.atkMainPos, _sklInfo.rcvMainPos);
        double startSubAngle = NikuMath.GetPoint2Ang(_sklInfo.atkSubPos, _sklInfo.rcvSubPos);
        // The endless bound runs for the whole swing and is stopped by SetBoundFinish once the
        // fade returns.
        G_BoundEffect.SetBoundEndless(5.0);
        int loopCnt = 0;
        int hitCnt = 0;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
        {
            double swingAngle = (double)NORVIRIX.Fade.Lerp(0f, (float)(360 * 4), _t, Easing.QuadIn);
            Vector3 pos = NIKU.RING_CENTER_POS3 + (Vector3)NikuMath.GetAng2Vect(_sklInfo.atkMainStatus.sizeH / 2f, startMainAngle + swingAngle);
            Vector3 pos2 = NIKU.RING_CENTER_POS3 + (Vector3)NikuMath.GetAng2Vect(_sklInfo.atkSubStatus.sizeH / 2f, startSubAngle + swingAngle);
            _sklInfo.atkMainStatus.setNowPos(pos, false);
            _sklInfo.atkSubStatus.setNowPos(pos2, false);
            _sklInfo.atkMainBall.SetPos(pos);
            _sklInfo.atkSubBall.SetPos(pos2);
            // Attackers and receivers get the same rotation, angle plus 90 degrees, so each pair
            // keeps facing the same way as it turns.
            _sklInfo.atkMainBall.SetOffsetRotZ((float)(startMainAngle + 90.0 + swingAngle), false);
            _sklInfo.atkSubBall.SetOffsetRotZ((float)(startSubAngle + 90.0 + swingAngle), false);
            double distMain = _sklInfo.atkMainStatus.sizeH + _sklInfo.rcvMainStatus.sizeH;
            double distSub = _sklInfo.atkSubStatus.sizeH + _sklInfo.rcvSubStatus.sizeH;
            Vector3 rcvMainSwingPos = _sklInfo.atkMainPos + (Vector3)NikuMath.GetAng2Vect(distMain, startMainAngle + swingAngle);
            Vector3 rcvSubSwingPos = _sklInfo.atkSubPos + (Vector3)NikuMath.GetAng2Vect(distSub, startSubAngle + swingAngle);
            _sklInfo.rcvMainStatus.setNowPos(rcvMainSwingPos, false);
            _sklInfo.rcvSubStatus.setNowPos(rcvSubSwingPos, false);
            _sklInfo.rcvMainBall.SetPos(rcvMainSwingPos);
            _sklInfo.rcvSubBall.SetPos(rcvSubSwingPos);
            _sklInfo.rcvMainBall.SetOffsetRotZ((float)(startMainAngle + 90.0 + swingAngle), false);
            _sklInfo.rcvSubBall.SetOffsetRotZ((float)(startSubAngle + 90.0 + swingAngle), false);
            // On the first callback hitCnt goes from 0 to 1 with no hit. After that a roll hit
            // fires each time the angle reaches hitCnt * 180, so 180, 360 and so on up to 1440,
            // which allows up to eight hits. It advances at most once per callback, so if one
            // frame passes two marks, the second hit fires on a later frame.
            if (swingAngle / 180.0 >= (double)hitCnt)
            {
                if (hitCnt > 0)
                {
                    this.FinaleOfClumblingJusticeRollHit(_sklInfo);
                }
                hitCnt++;
            }
            // Plays the swing sound at 0 degrees and again each time another full 360-degree turn
            // is reached.
            if (swingAngle / 360.0 >= (double)loopCnt)
            {
                loopCnt++;
                Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122, 1f);
            }
        }, 1.7f, false));
        G_BoundEffect.SetBoundFinish();
        List<Coroutine> crList = new List<Coroutine>();
        // Both receivers are thrown up together, and the swing ends only when both have finished.
        crList.Add(base.StartCoroutine(this.FinaleOfClumblingJusticeTargetShootUp(_sklInfo, _sklInfo.rcvMainId)));
        crList.Add(base.StartCoroutine(this.FinaleOfClumblingJusticeTargetShootUp(_sklInfo, _sklInfo.rcvSubId)));
        yield return this.WaitForCoroutineGroup(crList);
        yield break;
    }

    /// <summary>
    /// Finds extra hit targets near the ring center. For each pair it adds attacker sizeH to twice
    /// receiver sizeH and keeps the larger sum: with attacker 40 and receiver 30 that is 100, so a
    /// character of sizeH 30 is listed if it is within 130 of the center.
    /// </summary>
    private void FinaleOfClumblingJusticeMakeHitList(SeqBattle.FinaleOfClumblingJusticeInfo _sklInfo)
    {
        float radiusSum1 = _sklInfo.atkMainStatus.sizeH + _sklInfo.rcvMainStatus.sizeH * 2f;
        float radiusSum2 = _sklInfo.atkSubStatus.sizeH + _sklInfo.rcvSubStatus.sizeH * 2f;
        float maxRadius = (radiusSum1 >= radiusSum2) ? radiusSum1 : radiusSum2;
        // Scans ids 0 to 19. Both receivers are left out, so FinaleOfClumblingJusticeRollHit never
        // damages them.
        for (int i = 0; i < 20; i++)
        {
            if (isTargetChr(i))
            {
                if (i != _sklInfo.rcvMainId && i != _sklInfo.rcvSubId)
                {
                    ChrStatus chrStatus = this.G_Ring.ChrList[i];
                    double distance = (NIKU.RING_CENTER_POS2 - chrStatus.nowpos2).magnitude;
                    if (distance <= (double)(maxRadius + chrStatus.sizeH))
                    {
                        _sklInfo.hitIDList.Add(i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called once per half turn of the swing. Each listed character takes a hit effect with scale
    /// 0.7, damage from GetSkillDmage counted as one hit, a damage number and a knockback, and the
    /// damage is added to allDamage. An id can therefore be hit several times, and an empty list
    /// does nothing.
    /// </summary>
    private void FinaleOfClumblingJusticeRollHit(SeqBattle.FinaleOfClumblingJusticeInfo _sklInfo)
    {
        foreach (int hitId in _sklInfo.hitIDList)
        {
            ChrStatus chrStatus = this.G_Ring.ChrList[hitId];
            this._SetSkillHitEffect(_sklInfo.skillUseId, hitId, chrStatus.nowpos2, 0.2f, false, false, _sklInfo.skillUseStatus, 0.7f, 0.7f, false);
            int damage = (int)this.BKUP_SP_UpdateDmage(hitId, _sklInfo.skillUseId, (int)this.GetSkillDmage(hitId), 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            this.SetHitDmagePos(hitId, _sklInfo.skillUseId, damage, true, false, true);
            _sklInfo.allDamage += damage;
            this.G_ChrBall[hitId].SetKnockBack();
        }
    }
}
