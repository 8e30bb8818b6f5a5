/*
 * Runs several special-skill sequences for the battle scene as chains of Unity coroutines. Each
 * public PhaseSP_ entry builds a per-use info object from G_SklUseID (and G_SklHitID where there
 * is a single target). It then starts a driver coroutine that yields to each stage in turn. The
 * info object is the state shared between stages: attacker and receiver handles, spawned effects,
 * hit bookkeeping and the running damage total. The Boiling Shot Spin and Death Stairs drivers end
 * by setting the phase to TURNEND after their cleanup. Makkinri Oroshi Kai ends through
 * MakkinriOroshiExit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class SeqBattle : UIBase
{
    #region ドロップキック・SP：フラッシュ・サンシャイン・インパクト(暁の彼方)

    /// <summary>
    /// Applies one hit of the drop kick to one target and adds that hit's full updated damage to
    /// _spInfo.totalDamage. The number shown on screen is smaller: the target's stored skill damage
    /// is taken off it.
    /// </summary>
    private void DropKickSunshineImpactDamageAction(DropKickBaseInfo _spInfo, ChrStatus _targetStatus)
    {
        // -=-=- Add calculation.
        int _targetId = _targetStatus.chrid;
        // ContainsKey is checked first, so a target that has no entry in WeakHitList counts as not
        // weak instead of being looked up.
        bool _isWeakPointHit = (_spInfo.WeakHitList.ContainsKey(_targetId)) && (_spInfo.WeakHitList[_targetId]);
        int _calcDamage = GetSkillDamageWeakCheck(_targetId, _isWeakPointHit);

        // -=-=- 3. Animation
        _SetSkillHitEffect(_spInfo.atkId, _targetId, _targetStatus.nowpos, 0.5f, false, _isWeakPointHit, _targetStatus, 1f, 1f, false);

        // The shown value is the updated damage minus the target's stored skill damage, read after
        // the update. For example, 120 returned and 80 stored shows 40.
        int _parDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_targetId, _spInfo.atkId, _calcDamage);
        int _baseDamage = _targetStatus.getSklDmage();
        SetHitDmagePos(_targetId, _spInfo.atkId, _parDamage - _baseDamage, false, false);
        // The target's move speed is zeroed before the knockback below is started.
        _targetStatus.setMoveSpd(0);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_34);

        _targetStatus.chrBall.SetKnockBack();

        // The undifferenced _parDamage is added here, so the total can exceed the sum of the
        // numbers shown.
        _spInfo.totalDamage += _parDamage;
    }

    #endregion

    #region ドロップキック・SP：フラッシュ・サンシャイン・インパクト(暁の彼方)

    /// <summary>
    /// Restores the attacker's default SP effects, its idle animation and a zero Z rotation offset
    /// after the drop kick.
    /// </summary>
    private void DropKickSunshineExit(DropKickBaseInfo _spInfo)
    {
        _DispSpChrEffectDefault(true);
        _spInfo.atkBall.ChgChrIdleON();
        _spInfo.atkBall.ClearOffsetRotZ();
    }

    #endregion

    #region ボイリング・ショット・スピン(暁の彼方)

    /// <summary>
    /// The phase becomes SKLEXECWAIT before the coroutine starts, so it is already set when the
    /// coroutine's first step runs synchronously inside StartCoroutine.
    /// </summary>
    public void PhaseSP_BoilingShotSpin()
    {
        var execInfo = new BoilingShotSpinHeadInfo();
        execInfo.Initialize(G_SklUseID);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        StartCoroutine(_PhaseSP_BoilingShotSpin(execInfo));
    }

    /// <summary>
    /// Each stage is awaited in order. TURNEND is set only after cleanup has restored the attacker
    /// and destroyed the hand effect.
    /// </summary>
    private IEnumerator _PhaseSP_BoilingShotSpin(BoilingShotSpinHeadInfo execInfo)
    {
        // Puts the attacker 20 units out along its current Z rotation. The rotate stage uses the
        // same radius of 20, so the orbit starts without a jump.
        execInfo.atkBall.SetOffsetPos(Vector2.up.GetRotated(execInfo.atkBall.GetOffsetRotZ()) * 20f);

        // Waits one fixed update before the effects are built.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        BoilingShotSpin_Preparation(execInfo);

        yield return this.WaitForFixedSeconds(0.3f);

        yield return StartCoroutine(BoilingShotSpin_ShowHand(execInfo));

        yield return StartCoroutine(BoilingShotSpin_StartBeam(execInfo));

        yield return StartCoroutine(BoilingShotSpin_Rotate(execInfo));

        yield return StartCoroutine(BoilingShotSpin_StopBeam(execInfo));

        // The closing animation receives the damage collected in execInfo.totalDamage. The hit
        // loop in this file adds to it.
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        BoilingShotSpin_Cleanup(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void BoilingShotSpin_Preparation(BoilingShotSpinHeadInfo execInfo)
    {
        // The hand effect is attached to the attacker's character base object. It must exist
        // before ShowHand and StopBeam use it, and BoilingShotSpin_Cleanup destroys it.
        execInfo.Hand = new SpSkillEffect<BoilingShotSpinHand>(
            execInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);

        execInfo.atkBall.BackFireOFF();
        execInfo.atkBall.ChgChrIdleOFF();
        // Cleanup shows the gauge again through ShowLifeGaugeIfMyClientEnemy.
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();

        _DispSpChrEffectJump(false, execInfo.atkId);
        // Uses the one-versus-all start mode because the beams can hit any number of enemies.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
    }

    private IEnumerator BoilingShotSpin_ShowHand(BoilingShotSpinHeadInfo execInfo)
    {
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        // The cut-in plays to its end before the hand becomes visible.
        yield return StartCoroutine(StartToEndCutinCo());

        execInfo.Hand.SetActive(true);
        // Init runs before ShowHand so the hand animation starts from its initial state.
        execInfo.Hand.script.Init();
        yield return StartCoroutine(execInfo.Hand.script.ShowHand());

        // Unlike the fixed-time waits in the other stages, this one uses Unity's scaled-time
        // WaitForSeconds.
        yield return new WaitForSeconds(0.5f);
    }

    private IEnumerator BoilingShotSpin_StartBeam(BoilingShotSpinHeadInfo execInfo)
    {
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122);
        yield return StartCoroutine(execInfo.Hand.script.StartBeam());
    }

    private IEnumerator BoilingShotSpin_Rotate(BoilingShotSpinHeadInfo execInfo)
    {
        // startAngle is read once. Each fade step sets the rotation to startAngle plus the eased
        // angle, so the attacker makes exactly two turns from where it started: t=0 adds 0 and t=1
        // adds 720 degrees.
        float startAngle = execInfo.atkBall.GetOffsetRotZ();

        bool bPlayed = false;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // The eased angle goes from 0 to 720 degrees over the 2.5 second fade, with QuintInOut
            // easing at both ends.
            float angle = NikuEase.Lerp(0, 360 * 2, _t, NikuEase.EASING.QuintInOut);
            execInfo.atkBall.SetOffsetRotZ(startAngle + angle);
            // Keeps the orbit radius at 20 so the position matches the offset set before the
            // sequence.
            execInfo.atkBall.SetOffsetPos(Vector2.up.GetRotated(startAngle + angle) * 20.0f);

            // The beam hit test runs on every fade step. It only damages enemies that were not
            // inside a beam on the previous step.
            BoilingShotSpin_CheckBeamHit(execInfo);

            // bPlayed is captured by the lambda and persists across steps, so SE_126 plays once,
            // the first time the spin passes 40 degrees.
            if (angle > 40)
            {
                if (!bPlayed)
                {
                    Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_126);
                    bPlayed = true;
                }
            }

        }, 2.5f));
    }

    /// <summary>
    /// Waits for the hand's beam stop, puts the attacker back to zero offset and rotation, and
    /// hides the hand. It then destroys every hit particle and empties the dictionary, leaving only
    /// the hand for cleanup to destroy.
    /// </summary>
    private IEnumerator BoilingShotSpin_StopBeam(BoilingShotSpinHeadInfo execInfo)
    {
        yield return StartCoroutine(execInfo.Hand.script.StopBeam());

        execInfo.atkBall.SetOffsetPos(Vector3.zero);
        execInfo.atkBall.SetOffsetRotZ(0.0f);
        execInfo.Hand.SetActive(false);

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

        foreach (var effectItem in execInfo.hitParticleList)
        {
            effectItem.Value.Destroy();
        }

        execInfo.hitParticleList.Clear();
    }

    /// <summary>
    /// Tests two opposite beams against all enemies and merges the hits without duplicates. Only
    /// enemies absent from the previous step's rcvEnemy are damaged. Staying inside a beam gives no
    /// repeat hit, but leaving and re-entering does. Example: the previous set is {1} and the
    /// merged set is {1,2}, so only 2 is hit; next step the merged set is {2}, so nobody is hit;
    /// then {1,2} hits 1 again.
    /// </summary>
    private void BoilingShotSpin_CheckBeamHit(BoilingShotSpinHeadInfo execInfo)
    {
        float angle = execInfo.atkBall.GetOffsetRotZ();

        // rightVec is the exact negation of leftVec, so the two beams point opposite ways from the
        // attacker and turn with its rotation.
        Vector2 leftVec = Vector2.down.GetRotated(angle - 45.0f);
        Vector2 rightVec = leftVec * -1.0f;

        // Every enemy touched on the previous step has its vibration cleared before the new hit
        // set is computed.
        foreach (var hitItem in execInfo.rcvEnemy)
        {
            GetChrBall(hitItem.RcvId).ClrCharaVibe();
            
        }

        // Both beams use the attacker's position, BeamLength and the same 70.0f argument, and
        // differ only in direction.
        var _leftHitList = GetAllEnemyInfoInLineArea(execInfo.atkStatus, execInfo.atkStatus.nowpos2, execInfo.BeamLength, 70.0f, leftVec);
        var _rightHitList = GetAllEnemyInfoInLineArea(execInfo.atkStatus, execInfo.atkStatus.nowpos2, execInfo.BeamLength, 70.0f, rightVec);

        List<SimpleHitInformation> _mergeList = new List<SimpleHitInformation>();

        _mergeList.AddRange(_leftHitList);

        // An enemy reported by both beams is kept once, using its left-beam entry, so it can take
        // at most one hit per step.
        foreach (var _rightItem in _rightHitList)
        {
            bool _isSameExists = false;

            foreach (var _mergeItem in _mergeList)
            {
                if (_mergeItem.RcvId == _rightItem.RcvId)
                {
                    _isSameExists = true;
                }
            }

            if (!_isSameExists)
            {
                _mergeList.Add(_rightItem);
            }
        }

        // ===== Filtering.

        var _attachList = new List<SimpleHitInformation>();
        var _removeList = new List<SimpleHitInformation>();

        // Builds the list of newly entered enemies by comparing RcvId against the hit set stored
        // on the previous step.
        foreach (var hitItem in _mergeList)
        {
            bool _isSameExists = false;

            foreach (var alreadyItem in execInfo.rcvEnemy)
            {
                if (hitItem.RcvId == alreadyItem.RcvId)
                {
                    _isSameExists = true;
                }
            }

            if (!_isSameExists)
            {
                _attachList.Add(hitItem);
            }
        }

        // rcvEnemy is replaced only after the comparison loop, because that loop needs the
        // previous step's set.
        execInfo.rcvEnemy = _mergeList;

        foreach (var _attachItem in _attachList)
        {
            // The hit effect is placed at the target's position with the target's weak-point flag.
            _SetSkillHitEffect(
                G_SklUseID, _attachItem.RcvId, (Vector2) _attachItem.RcvStatus.nowpos,
                0.25f, false, _attachItem.IsWeakPointHit, execInfo.atkStatus);

            if (_attachItem.IsWeakPointHit)
            {
                // weakPointHit makes PvpWeakHitCountUp run at most once per target per skill use,
                // even though a target can re-enter the beam and be hit again.
                if (!execInfo.weakPointHit.Contains(_attachItem.RcvId))
                {
                    PvpWeakHitCountUp(execInfo.atkId, _attachItem.RcvId, Mathf.RoundToInt(execInfo.BeamLength));
                    execInfo.weakPointHit.Add(_attachItem.RcvId);
                }
            }

            GetChrBall(_attachItem.RcvId).SetKnockBack();
            _attachItem.RcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

            // Each target gets one water particle for the whole skill. On a later hit its existing
            // particle is cleared, stopped and played again to restart it.
            if (!execInfo.hitParticleList.ContainsKey(_attachItem.RcvId))
            {
                var _effect = new SpSkillEffect<ParticleSystemAdapter>(
                    GetChrBall(_attachItem.RcvId).G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "WaterParticle");

                _effect.SetActive(true);

                // The vector points from the target to the attacker, and 90 degrees is subtracted
                // from its angle to give the particle's Z rotation.
                Vector2 pos = execInfo.atkStatus.nowpos2 - _attachItem.RcvStatus.nowpos2;
                float _rotZ = pos.GetAngleZ() - 90;

                _effect.localEulerAngles = new Vector3(_effect.localEulerAngles.x, _effect.localEulerAngles.y, _rotZ);
                _effect.script[0].Play();

                execInfo.hitParticleList.Add(_attachItem.RcvId, _effect);
            }
            else
            {
                execInfo.hitParticleList[_attachItem.RcvId].script[0].Clear();
                execInfo.hitParticleList[_attachItem.RcvId].script[0].Stop();
                execInfo.hitParticleList[_attachItem.RcvId].script[0].Play();
            }

            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_22);

            // The per-hit damage comes from the weak-checked skill damage, updated with 3 and
            // HIT_COUNT_TYPE.LAST. The result is both shown and added to totalDamage, which the
            // closing animation receives.
            int _battleDamage = GetSkillDamageWeakCheck(_attachItem.RcvId, _attachItem.IsWeakPointHit);
            int _parDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(
                _attachItem.RcvId, execInfo.atkId, _battleDamage, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

            SetHitDmagePos(_attachItem.RcvId, execInfo.atkId, _parDamage);
            execInfo.totalDamage += _parDamage;
            GetChrLife(_attachItem.RcvId).ShowDamageAnime();
        }
    }

    /// <summary>
    /// Reverses the preparation step: camera zoom, idle animation, life gauge and SP effects. It
    /// then destroys the hand and empties the per-use hit sets.
    /// </summary>
    private void BoilingShotSpin_Cleanup(BoilingShotSpinHeadInfo execInfo)
    {
        RingCamera.ZoomOUT();

        execInfo.atkBall.ChgChrIdleON();
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectJump(true, execInfo.atkId);

        execInfo.Hand.Destroy();
        execInfo.rcvEnemy.Clear();
        execInfo.weakPointHit.Clear();
    }

    #endregion

    #region 階段落とし：暁の彼方

    /// <summary>
    /// Starts the one-versus-one SP mode before the coroutine. Unlike the Boiling Shot Spin entry,
    /// no SKLEXECWAIT phase is set here.
    /// </summary>
    public void PhaseSP_DeathStairs()
    {
        var execInfo = new DeathStairsHeadInfo();
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);

        StartCoroutine(_PhaseSP_DeathStairs(execInfo));
    }

    private IEnumerator _PhaseSP_DeathStairs(DeathStairsHeadInfo execInfo)
    {
        // The weak-point result and the base damage are computed once here. All four hits in the
        // falling stage reuse execInfo.skillDmg.
        execInfo.isWeakPoint = ChkHitWeak(
            G_SklHitID, G_SklUseID, -1, true, false, false);

        execInfo.skillDmg = GetSkillDamageWeakCheck(G_SklHitID, execInfo.isWeakPoint);

        yield return YieldInstructionCache.WaitForFixedUpdate;

        DeathStairs_Preparation(execInfo);
        yield return StartCoroutine(DeathStairs_MoveToSide(execInfo));
        yield return StartCoroutine(DeathStairs_ThrowEnemy(execInfo));
        yield return StartCoroutine(DeathStairs_ChangeToStairs(execInfo));
        yield return StartCoroutine(DeathStairs_Falling(execInfo));
        yield return StartCoroutine(DeathStairs_Finishing(execInfo));

        // After all hits, the update is called with 0 damage and 0 count, marked LAST. Its return
        // value is what the closing animation receives as the total, while a 0 is passed to the
        // damage display.
        int totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(
            execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0);
        yield return StartCoroutine(spMobAnaStart(totalDamage));

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        // The attacker jumps back to the position stored in execInfo.atkInitialPos. Cleanup runs
        // right after this call.
        execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 150, 3.0f);
        DeathStairs_Cleanup(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }


    /// <summary>
    /// Stops idle and damage animations and hides gauges and effects for both attacker and
    /// receiver. Cleanup restores the receiver's side only if it is still alive.
    /// </summary>
    private void DeathStairs_Preparation(DeathStairsHeadInfo execInfo)
    {
        execInfo.atkBall.BackFireOFF();
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();

        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.rcvBall.StopDamagedAnim();
        execInfo.rcvBall.ChgChrIdleOFF();
        execInfo.rcvLife.HideDamageAnime();

        _DispSpChrEffectJump(false, execInfo.atkId);
        _DispSpChrEffectJump(false, execInfo.rcvId);
    }

    private IEnumerator DeathStairs_MoveToSide(DeathStairsHeadInfo execInfo)
    {
        // The attacker goes to the side of the receiver that faces x = 0. With the receiver at x =
        // 120 and sizeH 30, dir is -1 and the end point is 50 units to its left, at x = 70.
        int dir = (execInfo.rcvStatus.nowpos2.x > 0.0f) ? -1 : 1;

        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId);

        Vector2 atkStartPos = execInfo.atkStatus.nowpos2;
        Vector2 atkEndPos = execInfo.rcvStatus.nowpos2 + (Vector2.right * (20f + execInfo.rcvStatus.sizeH) * dir);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector3 returnAtkPos = NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.Linear);
            
            execInfo.atkStatus.setNowPos(returnAtkPos);
        }, 0.25f));

        yield return this.WaitForFixedSeconds(0.4f);
    }


    private IEnumerator DeathStairs_ThrowEnemy(DeathStairsHeadInfo execInfo)
    {
        // Tilts the attacker up to 25 degrees toward the receiver around a pivot sizeH below its
        // centre. At angle 0, down*sizeH plus up*sizeH cancel to a zero offset.
        int dir = (execInfo.rcvStatus.nowpos2.x > 0.0f) ? -1 : 1;

        float targetAngle = 25 * dir;
        Vector2 pivot = Vector2.down * execInfo.atkStatus.sizeH;
        
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            float angle = NikuEase.Lerp(0, targetAngle, _t, NikuEase.EASING.QuartOut);
            Vector3 posOffset = pivot + (Vector2.up.GetRotated(angle) * execInfo.atkStatus.sizeH);

            execInfo.atkBall.SetOffsetPos(posOffset);
            execInfo.atkBall.SetOffsetRotZ(angle);

        }, 0.1f));

        // The swing back to 0 is not awaited. It runs at the same time as the receiver being
        // thrown upward.
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            float angle = NikuEase.Lerp(targetAngle, 0, _t, NikuEase.EASING.BackOut);
            Vector3 posOffset = pivot + (Vector2.up.GetRotated(angle) * execInfo.atkStatus.sizeH);

            execInfo.atkBall.SetOffsetPos(posOffset);
            execInfo.atkBall.SetOffsetRotZ(angle);

        }, 0.1f));

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122);

        Vector2 startPos = execInfo.rcvStatus.nowpos2;
        // The receiver is moved to 1000 units above the ring centre over 0.35 seconds.
        Vector2 targetPos = NIKU.RingMiddleCenter + (Vector2.up * 1000.0f);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector2 pos = NikuEase.Lerp(startPos, targetPos, _t, NikuEase.EASING.Linear);
            execInfo.rcvStatus.setNowPos(pos);
        }, 0.35f));

        yield return this.WaitForFixedSeconds(0.5f);
    }

    private IEnumerator DeathStairs_ChangeToStairs(DeathStairsHeadInfo execInfo)
    {
        // The jump goes to x = 0 at the attacker's own height, clamped to the range 0 to 440. For
        // example, y = -50 gives 0 and y = 600 gives 440.
        Vector2 jumpTarget = new Vector2(0.0f, Mathf.Clamp(execInfo.atkStatus.nowpos2.y, 0.0f, 440.0f));

        RingCamera.ZoomInFree(jumpTarget.x, jumpTarget.y);

        yield return StartCoroutine(CommonOffsetJumpPreliminaryMove(execInfo.atkStatus));

        // The attacker's body is hidden while the stairs effect is shown. DeathStairs_Finishing
        // turns the body back on and hides the stairs.
        execInfo.atkBall.SetCommonJumpTurn(execInfo.atkStatus.nowpos2, jumpTarget, 300, 2.0f);
        execInfo.atkBall.SetBodyDispOFF();
        execInfo.Stairs.SetActive(true);
        
        // Waits for the jump started above to finish before the cut-in.
        yield return execInfo.atkBall.WaitForConfReady();
        yield return this.WaitForFixedSeconds(0.25f);

        yield return StartCoroutine(StartToEndCutinCo());

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58);
        // The shadow scaling is not awaited. It uses the same 0.25 second length, target scale and
        // BounceIn easing as the stairs scaling below, so the two grow together.
        StartCoroutine(execInfo.atkBall.ShadowScale(0.25f, execInfo.scaleUp, NikuEase.EASING.BounceIn));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var scale = NikuEase.Lerp(1.0f, execInfo.scaleUp, _t, NikuEase.EASING.BounceIn);
            execInfo.Stairs.script.SetStairsSize(scale);
        }, 0.25f));
        
        yield return this.WaitForFixedSeconds(1.0f);

        yield return StartCoroutine(execInfo.Stairs.script.ShowToge());

        yield return this.WaitForFixedSeconds(0.75f);
    }

    private IEnumerator DeathStairs_Falling(DeathStairsHeadInfo execInfo)
    {
        // Automatic ordering stays off from here until DeathStairs_Cleanup sets SortFlag back to
        // true. This keeps the manual priorities set after the end of the frame from being
        // changed.
        SortFlag = false;
        
        yield return YieldInstructionCache.WaitForEndOfFrame;

        execInfo.atkBall.SetPriority(500);
        execInfo.rcvBall.SetPriority(510);

        // The receiver is turned 180 degrees before it drops onto the stairs.
        execInfo.rcvBall.SetOffsetRotZ(180f);

        Vector2 startPos = execInfo.rcvStatus.nowpos2;
        // Spike positions are relative to the attacker and are scaled by both scaleUp and
        // chrScale. A spike at (10,20) with scaleUp 2 and chrScale 1.5 lands the receiver 30 right
        // and 60 up.
        Vector2 targetPos = execInfo.atkStatus.nowpos2 +
                            (execInfo.Stairs.script.GetTogePos(0) * execInfo.scaleUp * execInfo.atkStatus.chrScale);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector2 pos = NikuEase.Lerp(startPos, targetPos, _t, NikuEase.EASING.Linear);
            execInfo.rcvStatus.setNowPos(pos);
        }, 0.2f));

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(), 0.01f, false, execInfo.isWeakPoint, execInfo.rcvStatus, 1f, 1f, true);

        // Each of the four landings computes a fresh hit from the same skillDmg, with 2 and
        // HIT_COUNT_TYPE.LAST, and shows that result.
        int damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 2, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage);

        execInfo.rcvLife.ShowDamageAnime();
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        targetPos = execInfo.atkStatus.nowpos2 +
                            (execInfo.Stairs.script.GetTogePos(1) * execInfo.scaleUp * execInfo.atkStatus.chrScale);
        // Each bounce to the next spike has a height of 100 times scaleUp and is awaited before
        // the next hit is applied.
        execInfo.rcvBall.SetCommonJumpTurn(execInfo.rcvStatus.nowpos2, targetPos, 100f * execInfo.scaleUp, 2.5f, 180f, 0f, 0);

        yield return execInfo.rcvBall.WaitForConfReady();

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(), 0.01f, false, execInfo.isWeakPoint, execInfo.rcvStatus, 1f, 1f, true);

        damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 2, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage);

        execInfo.rcvLife.ShowDamageAnime();
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        targetPos = execInfo.atkStatus.nowpos2 +
                            (execInfo.Stairs.script.GetTogePos(2) * execInfo.scaleUp * execInfo.atkStatus.chrScale);
        execInfo.rcvBall.SetCommonJumpTurn(execInfo.rcvStatus.nowpos2, targetPos, 100f * execInfo.scaleUp, 2.5f, 0f, 180f, 0);

        yield return execInfo.rcvBall.WaitForConfReady();

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(), 0.01f, false, execInfo.isWeakPoint, execInfo.rcvStatus, 1f, 1f, true);

        damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 2, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage);

        execInfo.rcvLife.ShowDamageAnime();
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        // The last landing leaves the stairs, offset left by chrScale+150 and down by
        // chrScale+100. With chrScale 1 that is (-151,-101) from the attacker.
        targetPos = execInfo.atkStatus.nowpos2 + (Vector2.left * (execInfo.atkStatus.chrScale + 150f)) +
                    (Vector2.down * (execInfo.atkStatus.chrScale + 100f));

        execInfo.rcvBall.SetCommonJumpTurn(execInfo.rcvStatus.nowpos2, targetPos, 100f * execInfo.scaleUp, 3.0f, 180f, KMO_TURN_ROT, 0);

        yield return execInfo.rcvBall.WaitForConfReady();

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(), 0.01f, false, execInfo.isWeakPoint, execInfo.rcvStatus, 1f, 1f, true);

        damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 2, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage);

        execInfo.rcvLife.ShowDamageAnime();
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        yield return this.WaitForFixedSeconds(1.0f);
    }

    private IEnumerator DeathStairs_Finishing(DeathStairsHeadInfo execInfo)
    {
        // The blood effect stays on through three pulses. Each pulse waits 0.4 seconds, then
        // shakes the receiver vertically for 0.3 seconds between -5 and 5.
        execInfo.BloodEffect.SetActive(true);

        for (int i = 0; i < 3; i++)
        {
            yield return this.WaitForFixedSeconds(0.4f);

            yield return NORVIRIX.Fade.FloatFade((_t) =>
                {
                    float g1 = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.QuadOut);
                    float movePos = NikuEase.LerpWave(-5f, 5f, g1, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadOut, 2.0f, (1.0f - Mathf.Sqrt(0.5f)) / 2.0f);

                    execInfo.rcvBall.SetOffsetPos(Vector2.down * movePos);
                }, 0.3f);
        }

        yield return this.WaitForFixedSeconds(0.5f);

        // Ends the stairs form, shows the attacker's body again and grows its shadow back. The
        // shadow growth is not awaited.
        execInfo.Stairs.SetActive(false);
        execInfo.atkBall.SetBodyDispON();
        StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.0f, 1.0f, 1.0f));
    }

    /// <summary>
    /// SortFlag is restored first. The receiver's offset, rotation, idle, gauge and effects are
    /// restored only when it is still alive; otherwise they are left as the sequence set them.
    /// </summary>
    private void DeathStairs_Cleanup(DeathStairsHeadInfo execInfo)
    {
        SortFlag = true;
        
        RingCamera.ZoomOUT();

        execInfo.atkBall.ChgChrIdleON();
        execInfo.atkBall.SetOffsetPos(Vector3.zero);
        execInfo.atkBall.SetOffsetRotZ(0f);
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectJump(true, execInfo.atkId);

        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvBall.SetOffsetPos(Vector3.zero);
            execInfo.rcvBall.ChgChrIdleON();
            execInfo.rcvBall.SetOffsetRotZ(0f);
            execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
            _DispSpChrEffectJump(true, execInfo.rcvId);
        }

        execInfo.Stairs.Destroy();
        execInfo.BloodEffect.Destroy();
    }

    #endregion

    #region 魔鉄不下蹴り：レッツぶっ刺し殺人が始まるぜ

    /// <summary>
    /// Only starts the driver coroutine; no phase status is set at this entry.
    /// </summary>
    public void PhaseSP_MakkinriOroshiKai()
    {
        StartCoroutine( _PhaseSP_MakkinriOroshiKai() );
    }

    /// <summary>
    /// If setup fails, the driver calls MakkinriOroshiExit at once and skips every stage. Otherwise
    /// the return move is started without waiting, so it runs alongside the closing animation.
    /// </summary>
    private IEnumerator _PhaseSP_MakkinriOroshiKai()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var sklInfo = new MakkinriOroshiKaiInfo( G_SklUseID, G_SklHitID );

        if( !MakkinriOroshiKaiSetUp( sklInfo ) )
        {
            MakkinriOroshiExit( sklInfo );
            yield break;
        }

        // -=-=- 2. RcvBall throw to the sky.

        yield return StartCoroutine(MakkinriOroshiKaiRcvThrow(sklInfo));

        // -=-=- 3. Cutin

        yield return StartCoroutine(StartToEndCutinCo());

        // -=-=- 4.First Damage/Drop.

        yield return StartCoroutine(MakkinriOroshiKaiFirstDropDamage(sklInfo));

        // -=-=- 5. Second Jump.

        yield return StartCoroutine(MakkinriOroshiKaiSecondJump(sklInfo));

        // -=-=- 6. Second Damage/Drop.

        yield return StartCoroutine(MakkinriOroshiKaiSecondDropDamage(sklInfo));

        // -=-=- 7. Pre-Return.

        Coroutine returnCo = StartCoroutine(MakkinriOroshiKaiReturnMove(sklInfo));

        // -=-=- 8. SPMobAna.

        yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));

        // Waits for the return move started earlier, in case it outlasts the closing animation,
        // before the exit step.
        yield return returnCo;

        MakkinriOroshiExit(sklInfo);
    }

    /// <summary>
    /// Prepares the skill state and returns false when the spin effect has no script. The caller
    /// then goes straight to MakkinriOroshiExit. StartSP and the effect hiding have already run by
    /// that point.
    /// </summary>
    private bool MakkinriOroshiKaiSetUp(MakkinriOroshiKaiInfo _sklInfo)
    {
        // -=-=- Skill 및 ChrStatus에 있는 변수를 토대로 SP용 정보 획득.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

        CommonDropToFilterBackOutsideOfCircle(_sklInfo, _sklInfo.rcvPos, 156.0f);

        // The receiver's skill damage is stored before any hit of this skill changes it.
        _sklInfo.firstHitBackUpDamage = _sklInfo.rcvStatus.getSklDmage();

        _sklInfo.isHitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId, -1, true, false, false);
        _sklInfo.oneHitSkillDamage = Instance.GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.isHitWeak);

        // -=-=- Effect Hide.

        _DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
        MakkinriOroshiKaiAllEffectsOnOff(false, _sklInfo.atkId, _sklInfo.rcvId);

        _sklInfo.spinEffect = new SpSkillEffect<MakkinriOroshiKaiEffect>(
            _sklInfo.atkBall.G_BallHeadTrn.gameObject, SpSkillEffectPrefabType.Main);

        // A null script means the spin effect could not be used, so setup reports failure instead
        // of continuing without it.
        if (_sklInfo.spinEffect.script == null)
        {
            return false;
        }

        _sklInfo.spinEffect.script.SetChrStatus(_sklInfo.atkStatus, _sklInfo.rcvStatus);

        return true;
    }
    #endregion
}
