/*
 * Plays the four-point sickle impact finisher as a chain of coroutines that all read and write one
 * FourPointsSickleImpactInfo. _FourPointsSickleImpact_AirSlash drives the move: it yields to
 * _FourPointsSickleImpact_SickleSlash for two sickle swings, launches both fighters, spawns the
 * four-hit impact effect, yields to _FourPointsSickleImpact_SickleSlashFinishFall for a last
 * swing, and then slams the receiver down while the attacker jumps back. The isMoveRight and
 * angleCrowEffect fields of the info object carry direction and effect angle between steps, so
 * each must be set before the helpers that read it run. The effect helpers instantiate prefabs
 * under a fighter's transform, and their callers detach and destroy the results. The flying-attack
 * entry points at the end set up a 1-vs-1 scene and start a separate phase coroutine.
 */
using NORVIRIX;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    #region 四点殺(ファイナルインパクト)

    /// <summary>
    /// Swaps the draw order of the two fighters. With _isAtkInFront true, the attacker gets
    /// priority 856 and the receiver 848; otherwise the values are swapped. SortFlag is cleared and
    /// the end of the frame is awaited before the new values are written. The coroutine ends after
    /// the next fixed update, so callers that yield on it resume with the order already applied.
    /// </summary>
    private IEnumerator _FourPointsSickleImpact_ChangePriority(bool _isAtkInFront, FourPointsSickleImpactInfo _param)
    {
        SortFlag = false;
        yield return YieldInstructionCache.WaitForEndOfFrame;
        // 描画深度を変更
        if(_isAtkInFront)
        {
            _param.atkBall.SetPriority(856);
            _param.rcvBall.SetPriority(848);
        }
        else
        {
            _param.atkBall.SetPriority(848);
            _param.rcvBall.SetPriority(856);
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

	#region Airスラッシュ
	private IEnumerator _FourPointsSickleImpact_AirSlash(FourPointsSickleImpactInfo execInfo)
    {
        // 開始座標
        var enpos = execInfo.rcvStatus.nowpos;
        var mypos = execInfo.atkStatus.nowpos;
        var startX = enpos.x;
        var startY = enpos.y;
        // The slam column sits two radii (hankeiR * 2) in from the target corner along
        // HorizontalSideModifier. For example, corner x 400, hankeiR 30 and modifier 1 give 340.
        var targetX = execInfo.TargetCornerPosition.x - (execInfo.hankeiR * 2 * execInfo.HorizontalSideModifier);

        var targetY = (float)execInfo.TargetCornerPosition.y;

        var moveStartPosAtk = execInfo.atkStatus.nowpos;
        float startTime = Time.fixedTime;

        var angleAirSuplexRcvStart = 0.0f;
        var angleAirSuplexRcvEnd = 180.0f;

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.atkBall.SetOffsetRotZ(0.0f, false);
        // The receiver is drawn in front of the attacker for the opening.
        yield return StartCoroutine(_FourPointsSickleImpact_ChangePriority(false, execInfo));

        var endPosSecond = new Vector3(targetX, 120f, enpos.y);
        // Normalizing a one-axis vector reduces dirThrow to its sign, so -7 becomes -1 and 3
        // becomes 1. A dirThrow of 0 stays 0, because Unity's Normalize returns zero for near-zero
        // vectors.
        var vecDir = new Vector3(execInfo.dirThrow, 0.0f, 0.0f);
        vecDir.Normalize();
        execInfo.dirThrow = vecDir.x;

        var jumpPowerRcv = 26.0f;
        var jumpPowerAtk = 26.0f;

        // The shadow target is targetX shifted by hankeiR * HorizontalSideModifier against the
        // sign-only throw direction from above.
        var targetXShadow = targetX + (execInfo.hankeiR * execInfo.HorizontalSideModifier) * (execInfo.dirThrow * -1);
        execInfo.atkBall.SetShadowON();
        execInfo.rcvBall.SetShadowON();
        execInfo.rcvStatus.chrLife.HideDamageAnime();

        float lateOutRangeSizeRcv = 1.5f;
        Vector3 offsetSizeOutRangeAtk = new Vector3(execInfo.atkStatus.sizeH * 2, 0f, 0f);
        Vector3 offsetSizeOutRangeRcv = new Vector3(execInfo.rcvStatus.sizeH * lateOutRangeSizeRcv, 0f, 0f);
        Vector3 enemyStartPos = new Vector3(startX, startY) + execInfo.enTargetOffset;
        // The end point is the shadow target pushed right by 1.5 receiver widths at height 120.
        // Only its x and y feed the direction test and the receiver's upper target.
        Vector3 enemyEndPos = new Vector3(targetXShadow + 0.0f, 120f) + offsetSizeOutRangeRcv;
        execInfo.atkBall.ChgChrIdleOFF();

        float angleStartChar = 0.0f;
        float angleEndCharRight = -360.0f;
        float angleEndCharLeft = 360.0f;
        float angleEndChar = 0.0f;
        bool isMoveRight = false;
        Vector3 targetJumpAtk;
        Vector3 targetJumpRcv;
        // Mathf.Sign returns 1 for zero, so an end x equal to the start x also counts as moving
        // right. That branch puts the jump targets on the x = 300 side and uses negative spin
        // angles; the other branch mirrors them to x = -300.
        if (Mathf.Sign(enemyEndPos.x - enemyStartPos.x) >= 1.0f)
        {
            angleEndChar = angleEndCharRight;
            targetJumpAtk = new Vector3(300f, 85f, 0f);
            targetJumpRcv = new Vector3(300f + execInfo.rcvStatus.sizeH, 85f, 0f);
            isMoveRight = true;
            angleAirSuplexRcvEnd = -180.0f;
        }
        else
        {
            angleEndChar = angleEndCharLeft;
            targetJumpAtk = new Vector3(-300f, 85f, 0f);
            targetJumpRcv = new Vector3(-300f - execInfo.rcvStatus.sizeH, 85f, 0f);
            isMoveRight = false;
            angleAirSuplexRcvEnd = 180.0f;
        }

        // This is stored on the shared info so the sickle-swing helpers pick the matching side and
        // angles. It must be set before the next call.
        execInfo.isMoveRight = isMoveRight;

        // Runs two sickle swings on the receiver; the sequence continues only after both finish.
        yield return StartCoroutine(_FourPointsSickleImpact_SickleSlash(execInfo));

        float attackSpace = execInfo.atkStatus.sizeH * 2;
        Vector2 offSetPosAtk = execInfo.atkBall.GetOffsetPos();
        Vector3 posStartAttack = execInfo.atkStatus.nowpos;
        float offsetLateAtk = 3f;
        Vector3 posStartTarget;
        if(isMoveRight)
            posStartTarget = execInfo.rcvStatus.nowpos + new Vector3(-execInfo.atkStatus.sizeH * offsetLateAtk, 0.0f, 0.0f);
        else
            posStartTarget = execInfo.rcvStatus.nowpos + new Vector3(execInfo.atkStatus.sizeH * offsetLateAtk, 0.0f, 0.0f);

        execInfo.atkBall.SetOffsetRotZ(0.0f, false);
        Vector3 posEnd = execInfo.rcvStatus.nowpos;
        float angleHitStart = 0.0f;
        float angleHitEnd = -45.0f;
        if (isMoveRight)
        {
            execInfo.atkBall.SetOffsetRotZ(90.0f, false);
            posEnd = execInfo.rcvStatus.nowpos + new Vector3(-execInfo.rcvStatus.sizeH, 0.0f, 0.0f);
            angleHitStart = 0.0f;
            angleHitEnd = -360.0f;
        }
        else
        {
            execInfo.atkBall.SetOffsetRotZ(-90.0f, false);
            posEnd = execInfo.rcvStatus.nowpos + new Vector3(execInfo.rcvStatus.sizeH, 0.0f, 0.0f);
            angleHitStart = 0.0f;
            angleHitEnd = 360.0f;
        }
        yield return StartCoroutine(_FourPointsSickleImpact_ChangePriority(false, execInfo));
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0.0f, false);

        Vector2 taskJumpPosRcv = Vector2.zero;
        Vector2 taskJumpPosAtk = Vector2.zero;

        Vector3 posStartRcvUpper = execInfo.rcvStatus.nowpos;
        Vector3 posEndRcvUpper = new Vector3(targetJumpRcv.x, enemyEndPos.y, 0.0f);
        // The receiver launch runs alongside the attacker's jump without being awaited. Over 0.7 s
        // the receiver spins a full turn from angleHitStart to angleHitEnd and slides toward
        // posEndRcvUpper. Each callback adds the current jump power to the vertical offset. Power
        // starts at 26 and loses 50 per second, so the rise stops after about 0.52 s and the
        // offset then falls.
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            float angle = NikuEase.Lerp(angleHitStart, angleHitEnd, _t, NikuEase.EASING.Linear);
            Vector3 pos = NikuEase.Lerp(posStartRcvUpper, posEndRcvUpper, _t, NikuEase.EASING.Linear);
            execInfo.rcvBall.SetOffsetRotZ(angle, false);
            execInfo.rcvStatus.nowpos = pos;

            jumpPowerRcv += -50f * Time.deltaTime;
            taskJumpPosRcv += new Vector2(0.0f, jumpPowerRcv);
            execInfo.rcvBall.SetOffsetPos(taskJumpPosRcv);
        }, 0.7f, false));

        float moveLate = 1.5f;
        Vector3 movePosTarget;
        if (isMoveRight)
            movePosTarget = new Vector3(300f - (execInfo.atkStatus.sizeH * moveLate), 85f, 0f);
        else
            movePosTarget = new Vector3(-300f + (execInfo.atkStatus.sizeH * moveLate), 85f, 0f);

        RingCamera.ZoomInFree(targetX, 380f, 0.25f, false, null);

        yield return StartCoroutine(CommonOffsetJumpPreliminaryMove(execInfo.atkStatus));

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);
        Vector3 posStartAtkUpper = execInfo.atkStatus.nowpos;
        Vector3 posEndAtkUpper = new Vector3(targetJumpAtk.x, 120f, 0f);
        // The attacker's jump is awaited. It lasts 0.4 s and heads toward the targetJumpAtk side
        // at height 120. Power starts at 26 and loses 66 per second, so the offset climbs for
        // about 0.39 s and the attacker ends near its peak.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector3 pos = NikuEase.Lerp(posStartAtkUpper, posEndAtkUpper, _t, NikuEase.EASING.Linear);
            execInfo.atkStatus.nowpos = pos;

            jumpPowerAtk += -66f * Time.deltaTime;
            taskJumpPosAtk += new Vector2(0.0f, jumpPowerAtk);
            execInfo.atkBall.SetOffsetPos(taskJumpPosAtk);
        }, 0.4f, false));

        execInfo.atkBall.ChgChrIdleOFF();
        
        if (isMoveRight)
        {
            // FourPointsSickleImpactSlashEffectImpact uses angleCrowEffect as the impact effect's
            // local Z rotation, so it must be set before that call.
            execInfo.angleCrowEffect = -225.0f;
        }
        else
        {
            execInfo.angleCrowEffect = 225.0f;
        }

        yield return new WaitForSeconds(0.14f);

        // The impact effect is parented under the receiver's character base, so it follows the
        // receiver until it is detached below.
        GameObject objEffectFourImpact = FourPointsSickleImpactSlashEffectImpact(execInfo);
        FourPointSickleImpact fourPointSickleImpact = objEffectFourImpact.GetComponent<FourPointSickleImpact>();
        fourPointSickleImpact.SetParentStatus(execInfo.rcvStatus);
        fourPointSickleImpact.SetFirstAnimationSound((() =>
        {
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_35, 1f);
        }));

        // The impact component calls this with a 2D coordinate for each hit; it spawns a hit
        // effect there and plays the hit sound.
        fourPointSickleImpact.SetHitEffectAction((Vector2 coord) =>
        {
            HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_MAKIBISHI, coord.x, coord.y, 0.25f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);
        });

        #region エフェクト作成
        // The fixed rank 4 gives ScalingFactor 4 * 0.5 + 0.5 = 2.5, and maxRadius becomes 70 * 2.5
        // = 175.
        float atkRank = 4;
        float ScalingFactor = atkRank * 0.5f + 0.5f;
        List<Vector2> hitPos = new List<Vector2>();
        float maxRadius = 70.0f * ScalingFactor;
        float rotation = 0.0f;
        var hitBasePos = execInfo.atkStatus.nowpos;
        // Builds four hit points around the attacker. Each step adds a random 75 to 105 degrees to
        // the running angle, so the points go round roughly one turn (300 to 420 degrees in
        // total). Each point lies 0.3 to 0.7 of maxRadius out, that is 52.5 to 122.5 units. Adding
        // a point to the List<Vector2> drops its z component.
        for (int i = 0; i < 4; i++)
        {
            rotation += (float)NikuMath.GetRandFLogic(75f, 105f);
            float magnitude = (float)NikuMath.GetRandFLogic(0.3f * maxRadius, 0.7f * maxRadius);
            hitPos.Add(hitBasePos + Vector3.up.GetZRotated(rotation) * magnitude);
        }

        fourPointSickleImpact.SetImpactCoordinates(hitPos);

        #endregion

        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.rcvBall.SetCharaVibe(0.5f);
        
        if(execInfo.isMoveRight)
        {
            fourPointSickleImpact.angleHitEffect = -90.0f;
        }
        else
        {
            fourPointSickleImpact.angleHitEffect = 90.0f;
        }
        
        var isShakeFLag = true;
        var TimeLateShakeTiming = 0.95f;
        // The shake timer runs beside the impact animation. The flag makes the bound effect fire
        // only once, on the first callback past 95% of 0.4 s (about 0.38 s in).
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            if (isShakeFLag && _t > TimeLateShakeTiming)
            {
                isShakeFLag = false;
                G_BoundEffect.SetBoundEx(60, 0.5f, false, 15, false);
            }
        }, 0.4f, false));

        fourPointSickleImpact.AnimateForward();
        // Resumes when the impact component reports that its animation has finished.
        yield return fourPointSickleImpact.WaitForAnimation();

        execInfo.rcvBall.ClrCharaVibe();
        // 4点殺が生成したオブジェクトを親から外しておく
        if (objEffectFourImpact != null)
        {
            // Detaching before the delayed Destroy stops the effect, for its remaining 3.5 s, from
            // following the receiver, which the next steps move and rotate.
            objEffectFourImpact.transform.SetParent(null);
            float timeDest = 3.5f;
            Destroy(objEffectFourImpact, timeDest);
        }

        // The final downward sickle swing is awaited, so the slam below starts from the pose it
        // leaves.
        yield return StartCoroutine(_FourPointsSickleImpact_SickleSlashFinishFall(execInfo));

        #region 叩き付け直線
        Vector2 posOffsetAtkStart = execInfo.atkBall.GetOffsetPos();
        Vector2 posOffsetAtkEnd = Vector2.zero;

        Vector2 posOffsetRcvStart = execInfo.rcvBall.GetOffsetPos();
        Vector2 posOffsetRcvEnd = Vector2.zero; 

        float tartgetDistance = execInfo.rcvStatus.sizeH;
        float rotStartAtk = execInfo.atkBall.GetOffsetRotZ();
        float rotStartRcv = execInfo.rcvBall.GetOffsetRotZ();

        if (isMoveRight)
        {
            rotStartRcv = 360.0f - execInfo.rcvBall.GetOffsetRotZ();
            rotStartRcv *= -1;
        }

        execInfo.atkBall.SetCharaVibe(0.5f);
        execInfo.atkBall.ClrCharaVibe();
        float angleRecveryEnd;
        if (isMoveRight)
        {
            // The attacker's recovery twist turns the opposite way to the receiver's launch spin:
            // +360 when moving right, -360 otherwise.
            angleRecveryEnd = 360.0f;
        }
        else
        {
            angleRecveryEnd = -360.0f;
        }
        Vector3 posAtkCur = execInfo.atkStatus.nowpos;
        Vector3 posReturn = new Vector3(0.0f, 85.0f, 0.0f);
        var jumpPowerAtkReturn = 20.0f;
        Vector2 taskJumpPosAtkReturn = execInfo.atkBall.GetOffsetPos();
        Vector2 initOffsetPos = execInfo.atkBall.GetOffsetPos();
        var isOffsetFlag = true;
        // The attacker's return jump runs unawaited for 0.65 s. It slides from its current spot to
        // (0, 85) and spins a full turn. Its offset rises by a power of 20 that loses 89 per
        // second and is pinned to zero once it reaches the ground. At 99% it snaps offset and
        // rotation to zero, and the flag stops further callbacks from writing them.
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            if (isOffsetFlag)
            {
                // 現在地からのジャンプ
                Vector3 pos = NikuEase.Lerp(posAtkCur, posReturn, _t, NikuEase.EASING.Linear);
                execInfo.atkStatus.nowpos = pos;

                jumpPowerAtkReturn += -89f * Time.deltaTime;
                taskJumpPosAtkReturn += new Vector2(0.0f, jumpPowerAtkReturn);
                if (taskJumpPosAtkReturn.y <= 0.0f)
                {
                    taskJumpPosAtkReturn.y = 0.0f;
                    taskJumpPosAtkReturn.x = 0.0f;
                }

                 execInfo.atkBall.SetOffsetPos(taskJumpPosAtkReturn);

                // ひねる
                float angle = NikuEase.Lerp(0.0f, angleRecveryEnd, _t, NikuEase.EASING.Linear);
                execInfo.atkBall.SetOffsetRotZ(angle, false);

                if (_t >= 0.99f)
                {
                    isOffsetFlag = false;
                    execInfo.atkBall.SetOffsetPos(Vector2.zero);
                    execInfo.atkBall.SetOffsetRotZ(0.0f, false);
                }
            }
        }, 0.65f, false));

        // The awaited 0.1 s slam eases the receiver's rotation and offset with CubicIn. Most of
        // the 180-degree flip and the drop to zero offset therefore happen at the very end, just
        // before the bound effect fires.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            float angleRcv = NikuEase.Lerp(angleAirSuplexRcvStart, angleAirSuplexRcvEnd, _t, NikuEase.EASING.CubicIn);
            execInfo.rcvBall.SetOffsetRotZ(angleRcv, false);
                    
            Vector2 offsetPosTmp = NikuEase.Lerp(posOffsetRcvStart, posOffsetRcvEnd, _t, NikuEase.EASING.CubicIn);
                    
            float angleRcvTmp = NikuEase.Lerp(angleAirSuplexRcvStart, angleAirSuplexRcvEnd, _t, NikuEase.EASING.CubicIn);
            Vector2 posRotate = NikuMath.GetAng2Vect(tartgetDistance, angleRcvTmp);
            Vector2 posBall = offsetPosTmp + posRotate;
                    
            execInfo.rcvBall.SetOffsetPos(offsetPosTmp);
        }, 0.1f, false));

        G_BoundEffect.SetBoundEx(100, 0.5f, false, 15, false);
        #endregion

        // The return-jump lambda captures jumpPowerAtkReturn, so this loop sees it fall. The loop
        // stops once the upward power is spent, after about 20 / 89 ≈ 0.22 s of callbacks, while
        // the return fade is still running.
        while (jumpPowerAtkReturn > 0.0f)
        {
            yield return new WaitForFixedUpdate();
        }
        execInfo.atkBall.SetOffsetRotZ(0.0f, false);
    }
    #endregion

	/// <summary>
	/// Spawns the slash effect at the origin of the receiver's character base, on its layer, turned
	/// about Z by angleCrowEffect. The caller owns the returned instance and must detach and
	/// destroy it.
	/// </summary>
	GameObject FourPointsSickleImpactSlashEffectNew(FourPointsSickleImpactInfo _execInfo)
    {
        GameObject objPrefab = _GetSpOtherEffectPrefab("Slash", "1");
        GameObject objEffectSlash = Instantiate(objPrefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
        if (objEffectSlash)
        {
            NGUITools.SetLayer(objEffectSlash, _execInfo.rcvBall.G_TransChrBase.gameObject.layer);
            objEffectSlash.transform.parent = _execInfo.rcvBall.G_TransChrBase;
            objEffectSlash.transform.localScale = Vector3.one;
            objEffectSlash.transform.localPosition = Vector3.zero;
            objEffectSlash.transform.localRotation = Quaternion.Euler(0f, 0f, _execInfo.angleCrowEffect);
        }
        return objEffectSlash;
    }

    /// <summary>
    /// Places the four-point impact prefab the same way as FourPointsSickleImpactSlashEffectNew. It
    /// also stores the instance's FourPointImpactAcceleration component on the info object,
    /// replacing any earlier one.
    /// </summary>
    GameObject FourPointsSickleImpactSlashEffectImpact(FourPointsSickleImpactInfo _execInfo)
    {
        GameObject objPrefab = _GetSpOtherEffectPrefab("FourPointImpact", "1");
        GameObject objEffectSlash = Instantiate(objPrefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
        if (objEffectSlash)
        {
            NGUITools.SetLayer(objEffectSlash, _execInfo.rcvBall.G_TransChrBase.gameObject.layer);
            objEffectSlash.transform.parent = _execInfo.rcvBall.G_TransChrBase;
            objEffectSlash.transform.localScale = Vector3.one;
            objEffectSlash.transform.localPosition = Vector3.zero;
            objEffectSlash.transform.localRotation = Quaternion.Euler(0f, 0f, _execInfo.angleCrowEffect);
            _execInfo.fourPointImpactAcceleration = objEffectSlash.GetComponent<FourPointImpactAcceleration>();
        }
        return objEffectSlash;
    }

    /// <summary>
    /// Performs two back-and-forth sickle swings. The receiver is first pulled to 1.5 attacker
    /// widths from the attacker on the move side. The attacker is then drawn in front and swings
    /// from 45 to -45 degrees (mirrored when moving left), then back. Each swing fires one slash
    /// effect, one sound and one vibe at its halfway point.
    /// </summary>
    private IEnumerator _FourPointsSickleImpact_SickleSlash(FourPointsSickleImpactInfo execInfo)
    {
        #region 振りかぶり一回目
        GameObject objSickle1 = null;
        GameObject objSickle2 = null;
        float moveLate = 1.5f;
        bool isHitEffect = true;
        float timeEffectTiming = 0.5f;
        float angleStartAttack = 0.0f;
        float angleEndAttack = 0.0f;
        Vector3 posRcvSetAttack;
        float angleSickleEffect1;
        float angleSickleEffect2;
        if(execInfo.isMoveRight)
        {
            // For example, an attacker at x 100 with sizeH 20 moving right places the receiver at
            // x 130.
            posRcvSetAttack = execInfo.atkStatus.nowpos + new Vector3(execInfo.atkStatus.sizeH * moveLate, 0.0f, 0.0f);
            angleSickleEffect1 = 40f;
            angleSickleEffect2 = 140f;
            angleStartAttack = 45.0f;
            angleEndAttack = -45.0f;
        }
        else
        {
            posRcvSetAttack = execInfo.atkStatus.nowpos + new Vector3(-execInfo.atkStatus.sizeH * moveLate, 0.0f, 0.0f);
            angleSickleEffect1 = -40;
            angleSickleEffect2 = -140;
            angleStartAttack = -45.0f;
            angleEndAttack = 45.0f;
        }

        Vector3 posRcvStart = execInfo.rcvStatus.nowpos;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector3 pos = NikuEase.Lerp(posRcvStart, posRcvSetAttack, _t, NikuEase.EASING.CubicIn);
            execInfo.rcvStatus.nowpos = pos;
        }, 0.07f, false));

        yield return StartCoroutine(_FourPointsSickleImpact_ChangePriority(true, execInfo));
        execInfo.angleCrowEffect = angleSickleEffect1;
        // angleCrowEffect is read later, when the slash effect is created mid-swing, not when the
        // sickle prop is made.
        GameObject objSickle = FourPointsSickleImpactSetSickle(execInfo);
        if (execInfo.isMoveRight)
        {
            // The sickle is flipped vertically for the first, downward swing and horizontally when
            // moving left. The second swing keeps only the horizontal flip.
            objSickle.transform.localScale = new Vector3(1, -1, 1);
        }
        else
        {
            objSickle.transform.localScale = new Vector3(-1, -1, 1);
        }
        // The swing lasts 0.25 s. isHitEffect makes the halfway block run once, on the first
        // callback with _t >= 0.5.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            float angle = NikuEase.Lerp(angleStartAttack, angleEndAttack, _t, NikuEase.EASING.CubicIn);
            execInfo.atkBall.SetOffsetRotZ(angle, false);

            if (isHitEffect && _t >= timeEffectTiming)
            {
                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1f);

                objSickle1 = FourPointsSickleImpactSlashEffectNew(execInfo);
                execInfo.rcvBall.SetCharaVibe(0.5f);
                isHitEffect = false;
            }
        }, 0.25f, false));

        execInfo.rcvBall.ClrCharaVibe();
        // 4点殺が生成したオブジェクトを親から外しておく
        if (objSickle1 != null)
        {
            // The slash lingers 0.22 s after being detached from the receiver, while the sickle
            // prop is removed at once.
            objSickle1.transform.SetParent(null);
            Destroy(objSickle1, 0.22f);
        }

        if (objSickle != null)
        {
            objSickle.transform.SetParent(null);
            Destroy(objSickle);
            objSickle = null;
        }
        #endregion

        yield return new WaitForSeconds(0.09f);

        // Re-armed so the second swing also fires its hit once.
        isHitEffect = true;
        execInfo.angleCrowEffect = angleSickleEffect2;
        objSickle = FourPointsSickleImpactSetSickle(execInfo);
        if (execInfo.isMoveRight)
        {
            objSickle.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            objSickle.transform.localScale = new Vector3(-1, 1, 1);
        }
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            float angle = NikuEase.Lerp(angleEndAttack, angleStartAttack, _t, NikuEase.EASING.CubicIn);
            execInfo.atkBall.SetOffsetRotZ(angle, false);

            if (isHitEffect && _t >= timeEffectTiming)
            {
                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1f);

                objSickle2 = FourPointsSickleImpactSlashEffectNew(execInfo);
                execInfo.rcvBall.SetCharaVibe(0.5f);
                isHitEffect = false;
            }
            
        }, 0.25f, false));

        execInfo.rcvBall.ClrCharaVibe();
        // 4点殺が生成したオブジェクトを親から外しておく
        if (objSickle2 != null)
        {
            objSickle2.transform.SetParent(null);
            Destroy(objSickle2, 0.22f);
        }

        if (objSickle != null)
        {
            objSickle.transform.SetParent(null);
            Destroy(objSickle);
            objSickle = null;
        }
    }

    /// <summary>
    /// Creates the sickle prop on this object's layer as a child of the parent of the attacker's
    /// head transform. The caller flips it with localScale and must destroy it.
    /// </summary>
    private GameObject FourPointsSickleImpactSetSickle(FourPointsSickleImpactInfo _execInfo)
    {
        GameObject objPrefab = _GetSpOtherEffectPrefab("Sickle", "1");
        GameObject objEffectSickle = Instantiate(objPrefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
        if (objEffectSickle)
        {
            NGUITools.SetLayer(objEffectSickle, this.gameObject.layer);
            objEffectSickle.SetParent(_execInfo.atkBall.G_BallHeadTrn.parent);
            objEffectSickle.transform.Identify();
        }
        return objEffectSickle;
    }
    
    #region スラッシュ叩きんど
    /// <summary>
    /// Performs a single finishing swing built like each swing of
    /// _FourPointsSickleImpact_SickleSlash, but wider (45 to -120 degrees, mirrored when moving
    /// left), shorter (0.15 s) and after a 0.5 s hold. The slash effect spawned at its midpoint is
    /// always at angle 0.
    /// </summary>
    private IEnumerator _FourPointsSickleImpact_SickleSlashFinishFall(FourPointsSickleImpactInfo execInfo)
    {
        #region 振りかぶり一回目
        GameObject objSickle1 = null;
        float moveLate = 1.5f;
        bool isHitEffect = true;
        float timeEffectTiming = 0.5f;
        float angleStartAttack = 0.0f;
        float angleEndAttack = 0.0f;
        Vector3 posRcvSetAttack;
        float angleSickleEffect1;
        if (execInfo.isMoveRight)
        {
            posRcvSetAttack = execInfo.atkStatus.nowpos + new Vector3(execInfo.atkStatus.sizeH * moveLate, 0.0f, 0.0f);
            angleSickleEffect1 = 40f;
            angleStartAttack = 45.0f;
            angleEndAttack = -120f;
            angleSickleEffect1 = 0;
        }
        else
        {
            posRcvSetAttack = execInfo.atkStatus.nowpos + new Vector3(-execInfo.atkStatus.sizeH * moveLate, 0.0f, 0.0f);
            angleSickleEffect1 = -40;
            angleStartAttack = -45.0f;
            angleEndAttack = 120f;
        }
        angleSickleEffect1 = 0;   // 今発生させていないスラッシュがどこかで見えているのでいったん0にしとく

        Vector3 posRcvStart = execInfo.rcvStatus.nowpos;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector3 pos = NikuEase.Lerp(posRcvStart, posRcvSetAttack, _t, NikuEase.EASING.CubicIn);
            execInfo.rcvStatus.nowpos = pos;
        }, 0.07f, false));

        yield return StartCoroutine(_FourPointsSickleImpact_ChangePriority(true, execInfo));
        
        execInfo.angleCrowEffect = angleSickleEffect1;
        // Holds with the attacker already in front before the sickle appears.
        yield return new WaitForSeconds(0.5f);
        GameObject objSickle = FourPointsSickleImpactSetSickle(execInfo);
        if (execInfo.isMoveRight)
        {
            objSickle.transform.localScale = new Vector3(1, -1, 1);
        }
        else
        {
            objSickle.transform.localScale = new Vector3(-1, -1, 1);
        }
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            float angle = NikuEase.Lerp(angleStartAttack, angleEndAttack, _t, NikuEase.EASING.CubicIn);
            execInfo.atkBall.SetOffsetRotZ(angle, false);

            // Fires on the first callback at or past 0.075 s of the 0.15 s swing.
            if (isHitEffect && _t >= timeEffectTiming)
            {
                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1f);

                objSickle1 = FourPointsSickleImpactSlashEffectNew(execInfo);
                execInfo.rcvBall.SetCharaVibe(0.5f);
                isHitEffect = false;
            }
        }, 0.15f, false));

        execInfo.rcvBall.ClrCharaVibe();
        // 4点殺が生成したオブジェクトを親から外しておく
        if (objSickle1 != null)
        {
            objSickle1.transform.SetParent(null);
            Destroy(objSickle1, 0.22f);
        }

        if (objSickle != null)
        {
            objSickle.transform.SetParent(null);
            Destroy(objSickle);
            objSickle = null;
        }
        #endregion
    }
    #endregion

    #endregion

    /// <summary>
    /// Public entry point; all setup happens in _PhaseFlyingAttackStart.
    /// </summary>
    public void PhaseFlyingAttackStart()
    {
        _PhaseFlyingAttackStart();
    }

    /// <summary>
    /// Public wrapper that passes the first-call flag on to the target arrow update.
    /// </summary>
    public void FlyingAttackSkillArrow(bool _firstFlag)
    {
        _UpdateTagergetArrow(_firstFlag);
    }
    #region CommonAttack

    #region FlyingAttack

    /// <summary>
    /// Sets up the flying attack synchronously, then hands over to PhaseFlyingAttackStartCo. The
    /// info object is initialized from the current skill use and hit IDs before StartSP. The phase
    /// is set to SKLEXECWAIT before StartCoroutine, which runs the coroutine up to its first yield
    /// at once, so that part already sees the new phase.
    /// </summary>
    void _PhaseFlyingAttackStart()
    {
        FlyingAttackInfo execInfo = new FlyingAttackInfo();
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);

        CommonDropToFilterBackOutsideOfCircle(execInfo, execInfo.rcvStatus.nowpos, execInfo.hitAreaRadius);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

        execInfo.atkBall.SetOffsetRotZ(0.0f, false);

        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(PhaseFlyingAttackStartCo(execInfo));
    }

    #endregion

    #endregion
}
