/*
 * Runs four combo attacks as coroutine chains on the partial ChrBall: a spinning storm that fires
 * shockwaves and scans for targets in a tornado area, a bicycle charge across the ring, a hopping
 * hip attack and a ball combo. Each public SetCombo method builds a per-run info object holding
 * the caster's status, ball, position and spawned effects, resets combo counters, and starts a
 * driver coroutine. The driver steps through phases in order, yielding on fixed updates or timed
 * fades, and each frame's hit check walks SeqBattle's character list. Every run ends in a cleanup
 * that destroys effects, resets pattern, direction and speed, clears status flags, and sets
 * CONF_READY so the character can act again.
 */
using NORVIRIX;
using Beltelio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ChrBall : UIPartsBase
{
    /// <summary>
    /// Called once per frame while the tornado grows, with curSize as its current scale. A target
    /// counts as hit only if it is within a horizontal reach and inside a vertical band.
    /// </summary>
    private void _TurbineStorm2_checkTornadoHit(ChrBall.TurbineStorm2Info _execInfo, float curSize)
    {
        RingStatus ringStatus = SeqBattle.Instance.RingStatus;
        // The caster itself and characters that fail isTargetChr are skipped.
        ringStatus.ChrList.ForEach(delegate (ChrStatus checkStatus)
        {
            int chrid = checkStatus.chrid;
            if (chrid == _execInfo.myChrId)
            {
                return;
            }
            if (!checkStatus.isTargetChr())
            {
                return;
            }
            Vector2 nowpos2 = _execInfo.myStatus.nowpos2;
            // Subtracting the target's sizeH measures to the edge of the target rather than its
            // centre.
            double distance = (double)Vector2.Distance((Vector2)checkStatus.nowpos, nowpos2);
            // The band starts at the caster's feet (centre y minus sizeH) and is 2.2 tornado
            // ranges tall. With tatsumakiRange 100, the band is 220 units high.
            float bandBottom = nowpos2.y - _execInfo.myStatus.sizeH;
            float bandTop = bandBottom + _execInfo.tatsumakiRange * 2.2f;
            // The reach grows with the tornado's scale relative to its start scale. For example,
            // with range 100, start scale 2 and curSize 1, a target hits when its edge is within
            // 50 units, provided its y lies strictly inside the band.
            if (distance - (double)checkStatus.sizeH <= (double)(_execInfo.tatsumakiRange * (curSize / _execInfo.tatsumakiStartScale)) && bandBottom < checkStatus.nowpos2.y && bandTop > checkStatus.nowpos2.y)
            {
                SeqBattle.Instance._TurbineStorm2Hit(_execInfo.myChrId, checkStatus);
            }
        });
    }

    /// <summary>
    /// Spawns one shockwave effect at the caster and starts its movement coroutine, which calls
    /// back with the projectile's position each step. If the prefab fails to prepare, the wave is
    /// neither launched nor added to ShockwaveList.
    /// </summary>
    private void _TurbineStorm2_MakeAndLaunchShocWave(ChrBall.TurbineStorm2Info _execInfo, float range, float angle, List<Coroutine> corList)
    {
        ChrBall.ComboSkillEffect<TurbineStorm2_ShockWave> comboSkillEffect = new ChrBall.ComboSkillEffect<TurbineStorm2_ShockWave>(ParticleEffect.Instance.gameObject, this, ChrBall.ComboSkillEffectPrefabType.Other, "ShockWave");
        if (!comboSkillEffect.isPreparationOk || comboSkillEffect.script == null)
        {
            return;
        }
        comboSkillEffect.localPosition = _execInfo.myStatus.nowpos2;
        // Scales relative to the prefab's own scale instead of replacing it.
        comboSkillEffect.localScale *= _execInfo.shockWaveScale;
        comboSkillEffect.SetActive(true);
        // The coroutine handle goes into corList, so the caller keeps a reference to every running
        // wave.
        corList.Add(base.StartCoroutine(comboSkillEffect.script.Moving(range, angle, 100f, delegate (Vector2 projectilePos)
        {
            RingStatus ringStatus = SeqBattle.Instance.RingStatus;
            ringStatus.ChrList.ForEach(delegate (ChrStatus checkStatus)
            {
                int chrid = checkStatus.chrid;
                if (chrid == _execInfo.myChrId)
                {
                    return;
                }
                if (!checkStatus.isTargetChr())
                {
                    return;
                }
                // Same edge-to-centre test as the tornado check, using the fixed shockWaveSize as
                // the radius.
                if ((double)Vector2.Distance((Vector2)checkStatus.nowpos, projectilePos) - (double)checkStatus.sizeH <= (double)_execInfo.shockWaveSize)
                {
                    SeqBattle.Instance._TurbineStorm2Hit(_execInfo.myChrId, checkStatus, projectilePos);
                    // Setting bHit lets _TurbineStorm2_Attack learn that this wave has connected.
                    comboSkillEffect.script.bHit = true;
                }
            });
        })));
        // A wave joins ShockwaveList only after its coroutine has started.
        _execInfo.ShockwaveList.Add(comboSkillEffect);
    }

    /// <summary>
    /// Fires shockWaveNum waves evenly around a circle, then waits frame by frame until every
    /// launched wave reports a hit.
    /// </summary>
    private IEnumerator _TurbineStorm2_Attack(ChrBall.TurbineStorm2Info _execInfo)
    {
        List<Coroutine> coroutineReferenceList = new List<Coroutine>();
        // shockWaveNum must be non-zero because it divides 360. Integer division truncates, so 7
        // waves step by 51 degrees, not 51.43.
        int rangeMultiplier = 360 / _execInfo.shockWaveNum;
        for (int i = 0; i < _execInfo.shockWaveNum; i++)
        {
            // Angles start at -45 and step clockwise. With 4 waves the angles are -45, -135, -225
            // and -315.
            this._TurbineStorm2_MakeAndLaunchShocWave(_execInfo, _execInfo.shockWaveRange, -45f - (float)rangeMultiplier * (float)i, coroutineReferenceList);
        }
        SoundManagerUI.Instance.PlaySE(SeId.SE_116, 1f);
        // If no wave could be prepared, the list is empty, the check returns true at once, and the
        // loop never waits.
        while (!this._TurbineStorm2_checkHitted(_execInfo))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        yield break;
    }

    /// <summary>
    /// Returns false on the first wave whose bHit is still clear. It returns true only when all
    /// waves are set, or when the list is empty.
    /// </summary>
    private bool _TurbineStorm2_checkHitted(ChrBall.TurbineStorm2Info _execInfo)
    {
        bool result = true;
        foreach (ChrBall.ComboSkillEffect<TurbineStorm2_ShockWave> comboSkillEffect in _execInfo.ShockwaveList)
        {
            if (!comboSkillEffect.script.bHit)
            {
                return false;
            }
        }
        return result;
    }

    /// <summary>
    /// The coroutine is started before CONF_GENERALCOMBOWAIT is set. Its first step waits a fixed
    /// update, so the config change lands before any phase runs.
    /// </summary>
    public void SetCombo_EnchantingBicycle()
    {
        ChrBall.EnchantingBicycleInfo execInfo = new ChrBall.EnchantingBicycleInfo(this.G_ObjIndex);
        this._EnchantingBicycle_Preparation(execInfo);
        base.StartCoroutine(this._EnchantingBicycle_StartCombo(execInfo));
        this.SetConf(ChrBall.CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    /// <summary>
    /// Phases run strictly in sequence: ready jump, two charges, return jump, cleanup. If resources
    /// fail, the combo waits 1.2 seconds and then runs the same cleanup.
    /// </summary>
    private IEnumerator _EnchantingBicycle_StartCombo(ChrBall.EnchantingBicycleInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        if (!this._EnchantingBicycle_ResourceSetup(_execInfo))
        {
            yield return this._EnchantingBicycle_ForceEndCombo(_execInfo);
            yield break;
        }
        yield return base.StartCoroutine(this._EnchantingBicycle_Ready(_execInfo));
        yield return base.StartCoroutine(this._EnchantingBicycle_Moving(_execInfo));
        yield return base.StartCoroutine(this._EnchantingBicycle_Return(_execInfo));
        this._EnchantingBicycle_EndCombo(_execInfo);
        yield break;
    }

    /// <summary>
    /// Resets the combo counters and sets status flag 131072. _EnchantingBicycle_EndCombo clears
    /// that flag again.
    /// </summary>
    private void _EnchantingBicycle_Preparation(ChrBall.EnchantingBicycleInfo _execInfo)
    {
        this.G_MoveWait = 0f;
        this.G_AtkComCnt = 0;
        this.G_AtkComFrame = 0f;
        this.G_AtkComIndex = 0;
        _execInfo.myStatus.setStatusFlag(131072UL);
    }

    private bool _EnchantingBicycle_ResourceSetup(ChrBall.EnchantingBicycleInfo _execInfo)
    {
        // The bike is parented to the caster's character base transform, so it follows the
        // caster's position.
        _execInfo.bike = new ChrBall.ComboSkillEffect<UnityEngine.GameObject>(_execInfo.myBall.G_TransChrBase.gameObject, this, ChrBall.ComboSkillEffectPrefabType.Other, "Bicycle");
        if (!_execInfo.bike.isPreparationOk)
        {
            return false;
        }
        // A caster not on the left gets a mirrored bike with X scale -1. _EnchantingBicycle_Moving
        // adds 180 degrees to the rotation for that side.
        _execInfo.bike.localScale = new Vector3((float)((!_execInfo.bOnLeft) ? -1 : 1), 1f, 1f);
        return true;
    }

    private IEnumerator _EnchantingBicycle_ForceEndCombo(ChrBall.EnchantingBicycleInfo _execInfo)
    {
        yield return this.WaitForFixedSeconds(1.2f);
        this._EnchantingBicycle_EndCombo(_execInfo);
        yield break;
    }

    /// <summary>
    /// Shared by the normal and forced endings. Besides the flag set in preparation, it also clears
    /// 8388608, then returns the character to idle and ready.
    /// </summary>
    private void _EnchantingBicycle_EndCombo(ChrBall.EnchantingBicycleInfo _execInfo)
    {
        if (_execInfo.bike != null)
        {
            _execInfo.bike.SafeDestroy();
        }
        SeqBattle.ClrComboAtack(this.G_ObjIndex);
        SeqBattle.SetCharaPat(this.G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(this.G_ObjIndex, -90.0);
        SeqBattle.SetCharaSpeed(this.G_ObjIndex, 0.0);
        SeqBattle.ClrComboUse(this.G_ObjIndex);
        ChgChrIdleON();
        _execInfo.myStatus.clrStatusFlag(8388608UL);
        _execInfo.myStatus.clrStatusFlag(131072UL);
        this.SetConf(ChrBall.CONF_STS.CONF_READY, false);
    }

    /// <summary>
    /// Squashes the body to 75% height and sinks it up to 17 units over 0.2 seconds. The progress
    /// is shaped by LerpWave and then QuadOut easing.
    /// </summary>
    private IEnumerator EnchantingBicycle_JumpPreliminaryMove(ChrStatus jumpChr)
    {
        Vector3 curAtkPos = jumpChr.nowpos;
        yield return base.StartCoroutine(Fade.FloatFade(delegate (float _t)
        {
            float t = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
            float scaleY = Fade.Lerp(1f, 0.75f, t, Easing.QuadOut);
            float sinkDepth = Fade.Lerp(0f, 17f, t, Easing.QuadOut);
            jumpChr.chrBall.SetBodyScale(new Vector2(1f, scaleY));
            // Offsets are taken from the position captured before the fade, so changes do not
            // accumulate across frames.
            jumpChr.nowpos = curAtkPos - Vector3.up * sinkDepth;
        }, 0.2f, false));
        // Restores the exact starting position. Body scale is left at whatever the last fade step
        // set.
        jumpChr.nowpos = curAtkPos;
        yield break;
    }

    private IEnumerator _EnchantingBicycle_Ready(ChrBall.EnchantingBicycleInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Vector2 startPos = _execInfo.initialPos;
        // The jump target is just outside the bottom corner on the caster's own side, pushed out
        // horizontally by offset.
        Vector2 endPos = (!_execInfo.bOnLeft) ? (NIKU.RingBottomRight + Vector2.right * _execInfo.offset) : (NIKU.RingBottomLeft + Vector2.left * _execInfo.offset);
        yield return base.StartCoroutine(this.EnchantingBicycle_JumpPreliminaryMove(_execInfo.myStatus));
        _execInfo.myBall.SetCommonJumpTo(endPos, 300f, 3f);
        // Blocks until the jump helper reports the ball ready, which marks the landing.
        yield return base.StartCoroutine(_execInfo.myBall.WaitForConfReady());
        yield break;
    }

    private IEnumerator _EnchantingBicycle_Moving(ChrBall.EnchantingBicycleInfo _execInfo)
    {
        // After a pause, the body is hidden and the bike shown in its place for the two diagonal
        // charges.
        yield return this.WaitForFixedSeconds(0.6f);
        _execInfo.myBall.BackFireStop();
        _execInfo.bike.SetActive(true);
        _execInfo.myBall.SetBodyDispOFF();
        float mult = 2f;
        yield return this.WaitForFixedSeconds(0.1f);
        Vector2 startPos = _execInfo.myStatus.nowpos2;
        // The first charge runs to the opposite top corner, pushed out by twice the offset (mult
        // 2).
        Vector2 endPos = (!_execInfo.bOnLeft) ? (NIKU.RingTopLeft + Vector2.left * (_execInfo.offset * mult)) : (NIKU.RingTopRight + Vector2.right * (_execInfo.offset * mult));
        // The bike is rotated to match the travel direction. The extra 180 degrees pairs with the
        // mirrored scale set in resource setup.
        Vector3 bikeRot = new Vector3(0f, 0f, (endPos - startPos).GetAngleZ() + ((!_execInfo.bOnLeft) ? 180f : 0f));
        _execInfo.bike.localEulerAngles = bikeRot;
        SoundManagerUI.Instance.PlaySE(SeId.SE_189, 1f);
        yield return base.StartCoroutine(Fade.FloatFade(delegate (float _t)
        {
            // CircuIn easing starts slowly and accelerates. A hit check runs at each step of the
            // 1.7-second fade.
            _execInfo.myStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.CircuIn), false);
            this._EnchantingBicycle_checkHit(_execInfo, _execInfo.myStatus.nowpos2);
        }, 1.7f, false));
        _execInfo.bike.SetActive(false);
        yield return this.WaitForFixedSeconds(0.1f);
        // Hit state is reset for the caster between the first and second sweeps.
        HitManager.resetHit(_execInfo.myChrId);
        // The second charge teleports to the top corner on the caster's own side at offset
        // distance. Both the status position and the ball transform are set so they agree.
        startPos = (_execInfo.bOnLeft ? (NIKU.RingTopLeft + Vector2.left * _execInfo.offset) : (NIKU.RingTopRight + Vector2.right * _execInfo.offset));
        // It then runs diagonally to the opposite bottom corner at twice the offset, crossing the
        // first path.
        endPos = (_execInfo.bOnLeft ? (NIKU.RingBottomRight + Vector2.right * (_execInfo.offset * mult)) : (NIKU.RingBottomLeft + Vector2.left * (_execInfo.offset * mult)));
        _execInfo.myStatus.setNowPos(startPos, false);
        _execInfo.myBall.SetPos(startPos);
        _execInfo.bike.SetActive(true);
        bikeRot = new Vector3(0f, 0f, (endPos - startPos).GetAngleZ() + ((!_execInfo.bOnLeft) ? 180f : 0f));
        _execInfo.bike.localEulerAngles = bikeRot;
        SoundManagerUI.Instance.PlaySE(SeId.SE_189, 1f);
        yield return base.StartCoroutine(Fade.FloatFade(delegate (float _t)
        {
            _execInfo.myStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.CircuIn), false);
            this._EnchantingBicycle_checkHit(_execInfo, _execInfo.myStatus.nowpos2);
        }, 1.7f, false));
        yield return this.WaitForFixedSeconds(0.5f);
        yield break;
    }

    /// <summary>
    /// Hides the bike, shows the body, and jumps back to the position the caster had when the combo
    /// began.
    /// </summary>
    private IEnumerator _EnchantingBicycle_Return(ChrBall.EnchantingBicycleInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        _execInfo.bike.SetActive(false);
        _execInfo.myBall.SetBodyDispON();
        _execInfo.myBall.SetCommonJumpTurnTo(_execInfo.initialPos, 300f, 3f, 0f, 0);
        yield return base.StartCoroutine(_execInfo.myBall.WaitForConfReady());
        yield break;
    }

    private void _EnchantingBicycle_checkHit(ChrBall.EnchantingBicycleInfo _execInfo, Vector2 curPos)
    {
        RingStatus ringStatus = SeqBattle.Instance.RingStatus;
        ringStatus.ChrList.ForEach(delegate (ChrStatus checkStatus)
        {
            int chrid = checkStatus.chrid;
            if (chrid == _execInfo.myChrId)
            {
                return;
            }
            if (!checkStatus.isTargetChr())
            {
                return;
            }
            double distance = (double)Vector2.Distance((Vector2)checkStatus.nowpos, curPos);
            // A target is hit when the distance between centres, minus its sizeH, is within the
            // caster's mySize, meaning the two circles touch or overlap.
            if (distance - (double)checkStatus.sizeH <= (double)_execInfo.mySize)
            {
                SeqBattle.Instance.EnchantingBicycleHit(_execInfo.myChrId, checkStatus, curPos);
            }
        });
    }

    /// <summary>
    /// Here CONF_GENERALCOMBOWAIT is set before the coroutine starts.
    /// </summary>
    public void SetCombo_PromiscuousHipAttack()
    {
        ChrBall.PromiscuousHipAttackExecutionData promiscuousHipAttackExecutionData = new ChrBall.PromiscuousHipAttackExecutionData();
        promiscuousHipAttackExecutionData.Initialize(this.G_ObjIndex);
        this.SetConf(ChrBall.CONF_STS.CONF_GENERALCOMBOWAIT, false);
        base.StartCoroutine(this._StartCombo_PromiscuousHipAttack(promiscuousHipAttackExecutionData));
    }

    /// <summary>
    /// Runs the hop and strike, swaps the effect back to the normal body, jumps home to initialPos,
    /// waits to land, then finishes.
    /// </summary>
    private IEnumerator _StartCombo_PromiscuousHipAttack(ChrBall.PromiscuousHipAttackExecutionData execData)
    {
        // Yielding an IEnumerator directly runs it as a nested coroutine, so the next line waits
        // for it to finish.
        yield return this.PromiscuousHipAttack_Animation(execData);
        yield return this.WaitForFixedSeconds(0.1f);
        this.PromiscuousHipAttack_ShowEffect(execData, false);
        execData.myBall.SetCommonJumpTo(execData.initialPos, 200f, 4f);
        yield return base.StartCoroutine(execData.myBall.WaitForConfReady());
        this._PromiscuousHipAttack_Finish(execData);
        yield break;
    }

    private IEnumerator PromiscuousHipAttack_Animation(ChrBall.PromiscuousHipAttackExecutionData execData)
    {
        yield return this.PromiscuousHipAttack_Hop(execData);
        yield return this.PromiscuousHipAttack_Attack(execData);
        yield return this.WaitForFixedSeconds(0.3f);
        yield break;
    }

    /// <summary>
    /// Toggles between the effect body and the normal body. Showing the effect also re-initialises
    /// its script before activation.
    /// </summary>
    private void PromiscuousHipAttack_ShowEffect(ChrBall.PromiscuousHipAttackExecutionData execData, bool show)
    {
        if (show)
        {
            execData.myBall.SetBodyDispOFF();
            execData.Body.script.Init();
        }
        else
        {
            execData.myBall.SetBodyDispON();
        }
        execData.Body.SetActive(show);
    }

    /// <summary>
    /// The head-fill and shake fades are started without yielding, so they run alongside the
    /// particle loop. The 0.6-second shake matches the two 0.3-second waits.
    /// </summary>
    private IEnumerator PromiscuousHipAttack_Hop(ChrBall.PromiscuousHipAttackExecutionData execData)
    {
        this.PromiscuousHipAttack_ShowEffect(execData, true);
        SoundManagerUI.Instance.PlaySE(SeId.SE_161, 1f);
        execData.Body.script.SetActiveAngerMark(true);
        base.StartCoroutine(Fade.FloatFade(delegate (float _t)
        {
            execData.Body.script.SetRedHeadFill(_t);
        }, 0.9f, false));
        base.StartCoroutine(Fade.FloatFade(delegate (float _t)
        {
            // Shakes horizontally between -7 and 7 units, using three wave cycles over the fade.
            execData.myBall.SetOffsetPos(Vector2.right * NikuEase.LerpWave(-7f, 7f, _t, NikuEase.EASINGWAVE.LinearWave, 3f, 0.25f));
        }, 0.6f, false));
        // Two particles play 0.3 seconds apart, and a third plays after the loop, for three bursts
        // in total.
        for (int i = 0; i < 2; i++)
        {
            execData.Body.script.PlayParticle();
            yield return this.WaitForFixedSeconds(0.3f);
        }
        execData.Body.script.PlayParticle();
        yield return base.StartCoroutine(Fade.FloatFade(delegate (float _t)
        {
            // The hop rises up to 50 units. Time is first warped with QuintIn, then shaped by
            // QuadOutInWave.
            execData.myBall.SetOffsetPos(Vector2.up * NikuEase.LerpWave(0f, 50f, NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.QuintIn), NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f));
        }, 0.3f, false));
        yield return this.WaitForFixedSeconds(0.1f);
        yield break;
    }

    private IEnumerator PromiscuousHipAttack_Attack(ChrBall.PromiscuousHipAttackExecutionData execData)
    {
        // No target is chosen (-1) when ChkAllKill is true for the caster's team. In that case the
        // strike is skipped entirely.
        int nearestTarget = (!SeqBattle.ChkAllKill((int)execData.myStatus.team)) ? SeqBattle.GetNearestAttackTarget(execData.myPos) : -1;
        if (nearestTarget >= 0)
        {
            execData.SetRcv(nearestTarget);
            // Direction is -1 if the target is to the caster's left, and 1 otherwise. It mirrors
            // the tilt angles and the recoil offset.
            int direction = (execData.rcvStatus.nowpos2.x < execData.myPos.x) ? -1 : 1;
            Vector2 myStartPos = execData.myPos;
            Vector2 myImpactPos = execData.rcvStatus.nowpos2;
            // The landing spot is pushed back from the target toward the caster by both radii.
            // With the target at x 200, direction 1, mySize 30 and sizeH 40, the end x is 130.
            Vector2 myEndPos = execData.rcvStatus.nowpos2 + Vector2.left * (execData.mySize + execData.rcvStatus.sizeH) * (float)direction;
            // Travel speed is 900 units per second, so a 450-unit gap takes 0.5 seconds.
            float travelDuration = Vector2.Distance(myStartPos, myImpactPos) / 900f;
            yield return Fade.FloatFade(delegate (float _t)
            {
                // Interpolates toward the target's live position each step, so the caster follows
                // a moving target.
                Vector2 nowpos = NikuEase.Lerp(myStartPos, execData.rcvStatus.nowpos2, _t, NikuEase.EASING.QuadInOut);
                execData.myStatus.setNowPos(nowpos, false);
                // Only in the second half of the approach do the head and body tilt and the caster
                // rise by the target's sizeH, reaching full tilt at impact.
                if (_t > 0.5f)
                {
                    execData.Body.script.SetHeadAngle(NikuEase.Lerp(0f, 30f, (_t - 0.5f) * 2f, NikuEase.EASING.Linear) * (float)direction);
                    execData.Body.script.SetBodyAngle(NikuEase.Lerp(0f, -35f, (_t - 0.5f) * 2f, NikuEase.EASING.Linear) * (float)direction);
                    execData.myBall.SetOffsetPos(Vector2.up * NikuEase.Lerp(0f, execData.rcvStatus.sizeH, (_t - 0.5f) * 2f, NikuEase.EASING.QuadOut));
                }
            }, travelDuration, false);
            SeqBattle.Instance._PromiscuousHipAttack_ApplyHit(execData.myStatus, execData.rcvStatus);
            // The impact point is re-read after the hit is applied, so the recoil starts from the
            // target's current position.
            myImpactPos = execData.rcvStatus.nowpos2;
            // The 0.15-second recoil eases the caster to myEndPos while straightening the head and
            // body and lowering the offset back to zero.
            yield return Fade.FloatFade(delegate (float _t)
            {
                Vector2 nowpos = NikuEase.Lerp(myImpactPos, myEndPos, _t, NikuEase.EASING.Linear);
                execData.myStatus.setNowPos(nowpos, false);
                execData.Body.script.SetHeadAngle(NikuEase.Lerp(30f, 0f, _t, NikuEase.EASING.Linear) * (float)direction);
                execData.Body.script.SetBodyAngle(NikuEase.Lerp(-30f, 0f, _t, NikuEase.EASING.Linear) * (float)direction);
                execData.myBall.SetOffsetPos(Vector2.up * NikuEase.Lerp(execData.rcvStatus.sizeH, 0f, _t, NikuEase.EASING.QuadIn));
            }, 0.15f, false);
        }
        yield break;
    }

    /// <summary>
    /// Resets G_AtkComFrame, runs cleanup, and only then marks the character CONF_READY.
    /// </summary>
    private void _PromiscuousHipAttack_Finish(ChrBall.PromiscuousHipAttackExecutionData execData)
    {
        this.G_AtkComFrame = 0f;
        this._PromiscuousHipAttack_CleanUp(execData);
        this.SetConf(ChrBall.CONF_STS.CONF_READY, false);
    }

    /// <summary>
    /// Also zeroes the rotation offset, and clears status 8388608 through SeqBattle rather than on
    /// the status object directly.
    /// </summary>
    private void _PromiscuousHipAttack_CleanUp(ChrBall.PromiscuousHipAttackExecutionData execData)
    {
        execData.ClearEffects();
        SeqBattle.ClrComboAtack(this.G_ObjIndex);
        SeqBattle.SetCharaPat(this.G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(this.G_ObjIndex, -90.0);
        SeqBattle.SetCharaSpeed(this.G_ObjIndex, 0.0);
        SetOffsetRotZ(0f, false);
        SeqBattle.ClrComboUse(this.G_ObjIndex);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(this.G_ObjIndex, 8388608UL);
    }

    public void SetCombo_SuguruBall()
    {
        // The target is picked once, at launch, as the nearest attack target to the caster's
        // current position.
        ChrBall.SuguruBallInfo execInfo = new ChrBall.SuguruBallInfo(this.G_ObjIndex, SeqBattle.GetNearestAttackTarget(SeqBattle.GetChrStatus(this.G_ObjIndex).nowpos2));
        this._SuguruBall_Preparation(execInfo);
        base.StartCoroutine(this._SuguruBall_StartCombo(execInfo));
    }

    /// <summary>
    /// Same shape as the bicycle driver: wait a fixed update, set up resources, then attack, return
    /// and end. Any setup failure waits 1.2 seconds and then ends.
    /// </summary>
    private IEnumerator _SuguruBall_StartCombo(ChrBall.SuguruBallInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        if (!this._SuguruBall_ResourceSetup(_execInfo))
        {
            yield return this._SuguruBall_ForceEndCombo(_execInfo);
            yield break;
        }
        yield return base.StartCoroutine(this._SuguruBall_Attack(_execInfo));
        yield return base.StartCoroutine(this._SuguruBall_Return(_execInfo));
        this._SuguruBall_EndCombo(_execInfo);
        yield break;
    }

    private void _SuguruBall_Preparation(ChrBall.SuguruBallInfo _execInfo)
    {
        this.G_MoveWait = 0f;
        this.G_AtkComCnt = 0;
        this.G_AtkComFrame = 0f;
        this.G_AtkComIndex = 0;
        _execInfo.myStatus.setStatusFlag(131072UL);
        this.SetConf(ChrBall.CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    /// <summary>
    /// Returns false when there is no target, or when any of the three effects fails to prepare.
    /// Later effects are then left unassigned.
    /// </summary>
    private bool _SuguruBall_ResourceSetup(ChrBall.SuguruBallInfo _execInfo)
    {
        if (_execInfo.targetStatus == null)
        {
            return false;
        }
        _execInfo.miniChara = new ChrBall.ComboSkillEffect<UnityEngine.GameObject>(ParticleEffect.Instance.gameObject, this, ChrBall.ComboSkillEffectPrefabType.Other, "MiniChara");
        if (!_execInfo.miniChara.isPreparationOk)
        {
            return false;
        }
        // 0.56 times 0.7 gives 0.392, so a caster with chrScale 1 gets the mini character at 0.392
        // scale.
        _execInfo.miniChara.localScale = Vector3.one * 0.56f * 0.7f * _execInfo.myStatus.chrScale;
        _execInfo.ball = new ChrBall.ComboSkillEffect<SuguruBall_Ball>(ParticleEffect.Instance.gameObject, this, ChrBall.ComboSkillEffectPrefabType.Other, "Ball");
        // The ball also needs its SuguruBall_Ball script. Without it, setup fails.
        if (!_execInfo.ball.isPreparationOk || _execInfo.ball.script == null)
        {
            return false;
        }
        _execInfo.ball.localScale = Vector3.one * 0.56f * 0.7f * _execInfo.myStatus.chrScale;
        // The ball's initial scale is stored here as the reference size.
        _execInfo.ballStartScale = _execInfo.ball.localScale;
        _execInfo.fart = new ChrBall.ComboSkillEffect<UnityEngine.GameObject>(ParticleEffect.Instance.gameObject, this, ChrBall.ComboSkillEffectPrefabType.Other, "fart");
        return _execInfo.fart.isPreparationOk;
    }

    private IEnumerator _SuguruBall_ForceEndCombo(ChrBall.SuguruBallInfo _execInfo)
    {
        yield return this.WaitForFixedSeconds(1.2f);
        this._SuguruBall_EndCombo(_execInfo);
        yield break;
    }

    /// <summary>
    /// Each effect is null-checked because setup can stop partway and leave some unassigned. The
    /// body display is turned back on first.
    /// </summary>
    private void _SuguruBall_EndCombo(ChrBall.SuguruBallInfo _execInfo)
    {
        _execInfo.myBall.SetBodyDispON();
        SeqBattle.ClrComboAtack(this.G_ObjIndex);
        SeqBattle.SetCharaPat(this.G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(this.G_ObjIndex, -90.0);
        SeqBattle.SetCharaSpeed(this.G_ObjIndex, 0.0);
        if (_execInfo.miniChara != null)
        {
            _execInfo.miniChara.SafeDestroy();
        }
        if (_execInfo.ball != null)
        {
            _execInfo.ball.SafeDestroy();
        }
        if (_execInfo.fart != null)
        {
            _execInfo.fart.SafeDestroy();
        }
        SeqBattle.ClrComboUse(this.G_ObjIndex);
        ChgChrIdleON();
        _execInfo.myStatus.clrStatusFlag(8388608UL);
        _execInfo.myStatus.clrStatusFlag(131072UL);
        this.SetConf(ChrBall.CONF_STS.CONF_READY, false);
    }
}
