/*
 * Sequences the longest thunder arrow special skill as one coroutine chain sharing a
 * LongestThunderArrowInfo. Preparation creates the effects and hides unit effects, then the phase
 * waits while the chain runs, and exactly three bullet ids are required. With three ids, a white
 * flash shows two arrows that slide in, merge into one long arrow, are pulled back, and are thrown
 * along ArrowVector after a cut-in. The long arrow flies on bullet index 2 and then splits into
 * two arrows on bullets 0 and 1, each of which can reflect once off the ring bounds. After every
 * shock id clears, totalDamage feeds spMobAnaStart, cleanup runs, and the phase becomes TURNEND.
 */
using Holoville.HOTween;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
    #region SP_LONGEST_ARROW
    // ---スーパーロングアロー引く
    public void PhaseLongestThunderArrowStart() { _PhaseSP_LongestThunderArrow_Start(); }
    void _PhaseSP_LongestThunderArrow_Start()
    {
        LongestThunderArrowInfo execInfo = new LongestThunderArrowInfo();
        // Preparation must fill execInfo before the coroutine starts, because every stage reads
        // its effect lists.
        _LongestThunderArrow_Preparation(execInfo);

        // SKLEXECWAIT holds the phase while the coroutine runs. Both branches below end by setting
        // TURNEND.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_LongestThunderArrow(execInfo));
    }

    IEnumerator _PhaseSP_LongestThunderArrow(LongestThunderArrowInfo execInfo)
    {
        yield return new WaitForFixedUpdate();

        // get spike bullets
        yield return execInfo.atkBall.CommonGetComboBullet(execInfo, 3);

        // Any count other than 3 skips the whole skill and only waits 0.5 s. Index 2 drives the
        // single throw, and indices 0 and 1 drive the split arrows.
        if (execInfo.BulletIdSet.Count == 3)
        {
            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);

            yield return _LongestThunderArrow_GetThunderArrow(execInfo);
            yield return _LongestThunderArrow_Combine(execInfo);
            yield return _LongestThunderArrow_ThrowPrep(execInfo);
            yield return StartCoroutine(StartToEndCutinCo());
            yield return _LongestThunderArrow_Throw(execInfo);
            // The wait is re-checked every fixed update until shockIds is empty, so the damage
            // step sees the final totalDamage.
            yield return MonoBehaviourExtensions.WaitWhileFixedUpdate(this, () => execInfo.shockIds.Count > 0);

            yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
            _LongestThunderArrow_CleanUp(execInfo);
        }
        else
        {
            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);
        }

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    void _LongestThunderArrow_Preparation(LongestThunderArrowInfo execInfo)
    {
        // The effects are created after Initialize. Index 0 of skillEffList and sparkEffList is
        // the left arrow's slot and index 1 the right's. longestEff is the merged arrow, and
        // whiteOutEff is the screen flash.
        execInfo.Initialize(this.G_SklUseID);

        // create effects
        for (int i = 0; i < 2; i++)
        {
            SpSkillEffect<GameObject> skillEff = new SpSkillEffect<GameObject>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Main);
            execInfo.skillEffList.Add(skillEff);
        }

        execInfo.longestEff = new SpSkillEffect<GameObject>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "LongestThunder");

        for (int i = 0; i < 2; i++)
        {
            SpSkillEffect<LongestThunderArrowSpark> sparkEff = new SpSkillEffect<LongestThunderArrowSpark>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Spark");
            execInfo.sparkEffList.Add(sparkEff);
        }

        execInfo.whiteOutEff = new SpSkillEffect<ColorObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Common, "WhiteOut");

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

        // setting unit
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f);
        execInfo.atkStatus.ToggleAllEffects(false, execInfo.atkParam);

        // Every chr for which isTargetChr is true has all its effects turned off with rcvParam.
        List<ChrStatus> chrList = G_Ring.ChrList.FindAll(_cs => _cs.isTargetChr());
        chrList.ForEach(_cs =>
        {
            _cs.ToggleAllEffects(false, execInfo.rcvParam);
        });
    }
    #endregion

    #region local function
    /// <summary>
    /// Adds one inward unit vector for each ring edge that _pos lies within PB_1ST_JUMP_HEIGHT of.
    /// The spread is 30 when two components add up to more than 1 (a corner), otherwise 60.
    /// Example: near both the left and bottom edges the result is (1,1) with 30. Near only the top
    /// edge it is (0,-1) with 60, and away from all edges it is zero with 60.
    /// </summary>
    SimpleTuple<Vector3, float> _LongestThunderArrow_GetNormal(Vector3 _pos)
    {
        const float RING_X_MIN = -300.0f;
        const float RING_X_MAX = 300.0f;
        const float RING_Y_MIN = -260.0f;
        const float RING_Y_MAX = 440.0f;

        float x = _pos.x, y = _pos.y;
        Vector2 normalVec = Vector2.zero;

        if (x - PB_1ST_JUMP_HEIGHT <= RING_X_MIN)
        {
            normalVec = normalVec + Vector2.right;
        }
        if (x + PB_1ST_JUMP_HEIGHT >= RING_X_MAX)
        {
            normalVec = normalVec + Vector2.left;
        }
        if (y - PB_1ST_JUMP_HEIGHT <= RING_Y_MIN)
        {
            normalVec = normalVec + Vector2.up;
        }
        if (y + PB_1ST_JUMP_HEIGHT >= RING_Y_MAX)
        {
            normalVec = normalVec + Vector2.down;
        }

        return SimpleTuple.Create(
            (Vector3)normalVec, (Mathf.Abs(normalVec.x) + Mathf.Abs(normalVec.y)) > 1f ? 30f : 60f
        );
    }

    /// <summary>
    /// Uses the same bounds as GetNormal but with execInfo.Radius as the margin. It flips the x
    /// sign near the left or right bound and the y sign near the bottom or top bound, and flips
    /// both at a corner.
    /// </summary>
    void _LongestThunderArrow_ChangeDirection(LongestThunderArrowInfo execInfo, Vector3 checkPos, ref Vector3 direction)
    {
        const float RING_X_MIN = -300.0f;
        const float RING_X_MAX = 300.0f;
        const float RING_Y_MIN = -260.0f;
        const float RING_Y_MAX = 440.0f;

        if (checkPos.x - execInfo.Radius <= RING_X_MIN || checkPos.x + execInfo.Radius >= RING_X_MAX)
        {
            direction.x = -direction.x;
        }
        if (checkPos.y - execInfo.Radius <= RING_Y_MIN || checkPos.y + execInfo.Radius >= RING_Y_MAX)
        {
            direction.y = -direction.y;
        }
    }

    IEnumerator _LongestThunderArrow_GetThunderArrow(LongestThunderArrowInfo execInfo)
    {
        execInfo.whiteOutEff.script.alpha = 0f;
        execInfo.whiteOutEff.SetActive(true);

        List<ChrStatus> allTarget = G_Ring.ChrList.FindAll(_cs => _cs.isTargetChr());
        // Life gauges are hidden from the start of the flash until it has faded out again.
        allTarget.ForEach(_cs => _cs.HideLifeGaugeIfMyClientEnemy());

        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The flash fades in over 0.2 s, holds until 0.5 s after the fade-in began, then fades out
        // over 0.2 s.
        execInfo.whiteOutEff.script.ChangeAlpha(1f, 0.2f);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_158, 1.0f);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

        execInfo.whiteOutEff.script.ChangeAlpha(0f, 0.2f);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);

        allTarget.ForEach(_cs => _cs.ShowLifeGaugeIfMyClientEnemy());

        // left arrow appear
        Vector3 leftFinalPos = execInfo.atkPos + Vector3.left * execInfo.atkSize;
        // Each arrow starts ARROW_LX3 away from its final spot beside the attacker, along
        // Vector3.left rotated by the arrow's angle, and slides in over 0.2 s.
        Vector3 leftStartPos = leftFinalPos + Vector3.left.GetZRotated(DEVIL_SHT_SHOT_OY) * ARROW_LX3;

        execInfo.skillEffList[0].localPosition = leftStartPos;
        execInfo.skillEffList[0].localRotation = Quaternion.AngleAxis(DEVIL_SHT_SHOT_OY, Vector3.forward);
        execInfo.skillEffList[0].SetActive(true);

        // right arrow appear
        Vector3 rightFinalPos = execInfo.atkPos + Vector3.right * execInfo.atkSize;
        Vector3 rightStartPos = rightFinalPos + Vector3.left.GetZRotated(JRS_RCVSTAND_X) * ARROW_LX3;

        execInfo.skillEffList[1].localPosition = rightStartPos;
        execInfo.skillEffList[1].localRotation = Quaternion.AngleAxis(JRS_RCVSTAND_X, Vector3.forward);
        execInfo.skillEffList[1].SetActive(true);

        // The left slide is started without waiting. The right slide begins after DEVIL_WAIT_TIME
        // and runs inline, and yielding co afterwards ensures the left slide has also finished.
        Coroutine co = StartCoroutine(Fade.FloatFade((_t) =>
        {
            Vector3 lerpPos = NikuEase.Lerp(leftStartPos, leftFinalPos, _t);
            execInfo.skillEffList[0].localPosition = lerpPos;
        }, 0.2f));

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, DEVIL_WAIT_TIME);

        yield return Fade.FloatFade((_t) =>
        {
            Vector3 lerpPos = NikuEase.Lerp(rightStartPos, rightFinalPos, _t);
            execInfo.skillEffList[1].localPosition = lerpPos;
        }, 0.2f);

        yield return co;

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);
    }

    IEnumerator _LongestThunderArrow_Combine(LongestThunderArrowInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The meeting point is half atkSize above the attacker. The left arrow settles 5 units
        // above it and the right arrow 5 units below it, so the two arrows stay apart vertically.
        Vector3 midPoint = execInfo.atkPos + Vector3.up * execInfo.atkSize * 0.5f;

        Vector3 leftStartPos = execInfo.skillEffList[0].localPosition;
        Vector3 leftEndPos = midPoint + Vector3.left * KUMO_OFS_DOWNPCX2 * GOUKARIN_BOMB_WAIT_TIME + Vector3.up * 5.0f;
        Vector3 leftEndPos2 = midPoint + Vector3.left * KUMO_OFS_DOWNPCX2 + Vector3.up * 5.0f;
        SimpleTuple<float, float> leftAngleTuple = SimpleTuple.Create((float)DEVIL_SHT_SHOT_OY, 180.0f);

        Vector3 rightStartPos = execInfo.skillEffList[1].localPosition;
        Vector3 rightEndPos = midPoint + Vector3.right * KUMO_OFS_DOWNPCX2 * GOUKARIN_BOMB_WAIT_TIME + Vector3.down * 5.0f;
        Vector3 rightEndPos2 = midPoint + Vector3.right * KUMO_OFS_DOWNPCX2 + Vector3.down * 5.0f;
        SimpleTuple<float, float> rightAngleTuple = SimpleTuple.Create((float)JRS_RCVSTAND_X, 0.0f);

        // Over 0.4 s both arrows move to their endPos2 spots while turning, the left from
        // DEVIL_SHT_SHOT_OY to 180 degrees and the right from JRS_RCVSTAND_X to 0.
        yield return Fade.FloatFade((_t) =>
        {
            Vector3 LeftPos = NikuEase.Lerp(leftStartPos, leftEndPos2, _t);
            float leftAngle = NikuEase.Lerp(leftAngleTuple.Item1, leftAngleTuple.Item2, _t);

            execInfo.skillEffList[0].localPosition = LeftPos;
            execInfo.skillEffList[0].localRotation = Quaternion.AngleAxis(leftAngle, Vector3.forward);

            Vector3 RightPos = NikuEase.Lerp(rightStartPos, rightEndPos2, _t);
            float rightAngle = NikuEase.Lerp(rightAngleTuple.Item1, rightAngleTuple.Item2, _t);

            execInfo.skillEffList[1].localPosition = RightPos;
            execInfo.skillEffList[1].localRotation = Quaternion.AngleAxis(rightAngle, Vector3.forward);

        }, 0.4f);
        
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);

        // The second move runs a QuadOutInWave between endPos2 and endPos, whose horizontal
        // distance is scaled by GOUKARIN_BOMB_WAIT_TIME.
        yield return Fade.FloatFade((_t) =>
        {
            Vector3 LeftPos = NikuEase.LerpWave(leftEndPos2, leftEndPos, _t, NikuEase.EASINGWAVE.QuadOutInWave);
            execInfo.skillEffList[0].localPosition = LeftPos;

            Vector3 RightPos = NikuEase.LerpWave(rightEndPos2, rightEndPos, _t, NikuEase.EASINGWAVE.QuadOutInWave);
            execInfo.skillEffList[1].localPosition = RightPos;

        }, 0.2f);

        execInfo.sparkEffList[0].localPosition = midPoint;
        execInfo.sparkEffList[0].SetActive(true);

        yield return YieldInstructionCache.WaitForFixedUpdate;  // Frame Wait for Spark Effect.
        StartCoroutine(execInfo.sparkEffList[0].script.PlayAnimation());
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_121, 1.0f);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);

        // The merged arrow appears at the meeting point turned to 180 degrees, in the same step
        // that hides both single arrows.
        execInfo.longestEff.localPosition = midPoint;
        execInfo.longestEff.localRotation = Quaternion.AngleAxis(180f, Vector3.forward);
        execInfo.longestEff.SetActive(true);
        execInfo.skillEffList.ForEach(_se => _se.SetActive(false));

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);
    }

    IEnumerator _LongestThunderArrow_ThrowPrep(LongestThunderArrowInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        float targetRot = ArrowVector.GetAngleZ();
        // The pull direction is opposite to the aim, because Vector3.left is rotated by the aim
        // angle. The attacker and the long arrow both move back by atkSize with QuadOut.
        Vector3 pullDir = Vector3.left.GetZRotated(targetRot);

        Vector3 startPos = execInfo.atkPos;
        Vector3 endPos = startPos + pullDir * execInfo.atkSize;

        Vector3 startThunderPos = execInfo.longestEff.localPosition;
        Vector3 endThunderPos = startThunderPos + pullDir * execInfo.atkSize;

        // The start angle takes targetRot's sign, so the rotation stays on one side. For example,
        // targetRot 30 turns from 180 to 30, and targetRot -30 turns from -180 to -30.
        SimpleTuple<float, float> thunderAngleTuple = SimpleTuple.Create(targetRot > 0 ? 180f : -180f, targetRot);

        yield return Fade.FloatFade((_t) =>
        {
            execInfo.atkStatus.nowpos = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.QuadOut);
            execInfo.longestEff.localPosition = NikuEase.Lerp(startThunderPos, endThunderPos, _t, NikuEase.EASING.QuadOut);
            execInfo.longestEff.localRotation = Quaternion.AngleAxis(NikuEase.Lerp(thunderAngleTuple.Item1, thunderAngleTuple.Item2, _t), Vector3.forward);
        }, 0.5f);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);
    }

    IEnumerator _LongestThunderArrow_Throw(LongestThunderArrowInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // cast animation
        float targetRot = ArrowVector.GetAngleZ();
        Vector3 pullDir = Vector3.right.GetZRotated(targetRot);

        Vector3 startPos = execInfo.atkPos;
        Vector3 endPos = startPos + pullDir * execInfo.atkSize;
        // The attacker's 0.2 s forward lunge is not awaited, so it overlaps the start of the
        // flight.
        base.StartCoroutine(Fade.FloatFade((_t) =>
        {
            execInfo.atkStatus.nowpos = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.QuadOut);
        }, 0.2f));

        // super longest arrow launch
        yield return _LongestThunderArrow_InitialSingleThrow(execInfo);
        yield return _LongestThunderArrow_SeparatedArrow(execInfo);
    }

    /// <summary>
    /// Flight time is distance divided by this speed; for example, a 1000-unit path takes 0.5 s and
    /// a 500-unit path takes 0.25 s.
    /// </summary>
    private const float LONGESTARROW_VELOCITY = 2000.0f;
    IEnumerator _LongestThunderArrow_InitialSingleThrow(LongestThunderArrowInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        float targetRot = ArrowVector.GetAngleZ();
        Vector3 dir = Vector3.right.GetZRotated(targetRot);
        Vector3 startPos = execInfo.longestEff.localPosition;
        Vector3 endPos = startPos + dir * 1000.0f;
        // The target starts 1000 units along the aim and then passes through
        // ClampPositionAroundRing. The flight time is computed from this adjusted distance.
        endPos = NikuMath.ClampPositionAroundRing(endPos, dir, startPos);
        // The bullet is kept 0.75 × KUMO_OFS_DOWNPCX2 ahead of the arrow along the aim.
        Vector3 bulletOff = dir * KUMO_OFS_DOWNPCX2 * 0.75f;

        float dist = Vector2.Distance(startPos, endPos);
        float time = dist / LONGESTARROW_VELOCITY;

        // ElementAt(2) takes the third id in the set's enumeration order.
        int bulletId = execInfo.BulletIdSet.ElementAt(2);
        BulletManager.Instance.SetBulletActive(bulletId);

        yield return Fade.FloatFade((_t) =>
        {
            Vector3 currPos = NikuEase.Lerp(startPos, endPos, _t);
            execInfo.longestEff.localPosition = currPos;
            BulletManager.SetBulletPos(bulletId, currPos + bulletOff);
            // A hit check runs on every fade step, with slot 2, the shared Radius, the aim angle
            // and 10.
            _LongestThunderArrow_HitCheck(execInfo, 2, execInfo.Radius, targetRot, 10);
        }, time);

        BulletManager.StopBullet(bulletId);
        // The end spark reuses sparkEffList[1]. The split arrow at index 1 later moves this spark
        // to its own end and plays it again.
        execInfo.sparkEffList[1].localPosition = endPos;
        execInfo.sparkEffList[1].SetActive(true);

        yield return YieldInstructionCache.WaitForFixedUpdate;  // Frame Wait for Spark Effect.
        StartCoroutine(execInfo.sparkEffList[1].script.PlayAnimation());
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_121, 1.0f);
        // longestEff is hidden but keeps its final position, which SeparatedArrow reads as the
        // split point.
        execInfo.longestEff.SetActive(false);
    }

    IEnumerator _LongestThunderArrow_SeparatedArrow(LongestThunderArrowInfo execInfo)
    {
        SimpleTuple<Vector3, float> normalInfo = _LongestThunderArrow_GetNormal(execInfo.longestEff.localPosition);

        float normalAngle = normalInfo.Item1.GetAngleZ();
        // dir1 rotates the inward normal by a GetRandFLogic value between the spread and 0, and
        // dir2 by one between 0 and minus the spread. The two arrows therefore fan out on opposite
        // sides of the normal.
        shielded_float angle1 = NikuMath.GetRandFLogic(normalInfo.Item2, 0f);
        Vector3 dir1 = normalInfo.Item1.GetZRotated(angle1);
        shielded_float angle2 = NikuMath.GetRandFLogic(0f, -normalInfo.Item2);
        Vector3 dir2 = normalInfo.Item1.GetZRotated(angle2);

        // Arrow skin setting
        execInfo.skillEffList[0].localPosition = execInfo.longestEff.localPosition;
        execInfo.skillEffList[0].localRotation = Quaternion.AngleAxis(normalAngle + angle1, Vector3.forward);
        execInfo.skillEffList[0].SetActive(true);

        execInfo.skillEffList[1].localPosition = execInfo.longestEff.localPosition;
        execInfo.skillEffList[1].localRotation = Quaternion.AngleAxis(normalAngle + angle2, Vector3.forward);
        execInfo.skillEffList[1].SetActive(true);

        // The two arrows run concurrently, and WaitForCoroutineGroup returns only after both have
        // finished.
        List<Coroutine> coList = new List<Coroutine>();
        coList.Add(StartCoroutine(_LongestThunderArrow_SeparatedSingleArrow(execInfo, 0, dir1)));
        coList.Add(StartCoroutine(_LongestThunderArrow_SeparatedSingleArrow(execInfo, 1, dir2)));

        yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, coList);
    }

    /// <summary>
    /// Moves one split arrow in up to two legs. Each leg aims 1000 units ahead, is adjusted by
    /// ClampPositionAroundRing, lasts distance / LONGESTARROW_VELOCITY, and hit-checks with 5.
    /// After each leg _dir may be reflected by ChangeDirection.
    /// </summary>
    IEnumerator _LongestThunderArrow_SeparatedSingleArrow(LongestThunderArrowInfo execInfo, int _index, Vector3 _dir)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Arrow 0 uses the first bullet id and arrow 1 the second, so the two arrows never share a
        // bullet with each other or with the single throw.
        int bulletId = execInfo.BulletIdSet.ElementAt(_index);
        BulletManager.Instance.SetBulletActive(bulletId);

        Vector3 endPos = Vector3.zero;
        for (int i = 0; i < 2; ++i)
        {
            Vector3 startPos = execInfo.skillEffList[_index].localPosition;
            endPos = startPos + _dir * 1000.0f;
            endPos = NikuMath.ClampPositionAroundRing(endPos, _dir, startPos);

            float dist = Vector2.Distance(startPos, endPos);
            float time = dist / LONGESTARROW_VELOCITY;

            yield return Fade.FloatFade((_t) =>
            {
                Vector3 currPos = NikuEase.Lerp(startPos, endPos, _t);
                execInfo.skillEffList[_index].localPosition = currPos;
                BulletManager.SetBulletPos(bulletId, currPos);
                _LongestThunderArrow_HitCheck(execInfo, _index, execInfo.Radius, _dir.GetAngleZ(), 5);
            }, time);

            _LongestThunderArrow_ChangeDirection(execInfo, endPos, ref _dir);

            // The sprite is re-aimed only between legs. The reflection after the last leg changes
            // _dir but nothing reads it afterwards.
            if (i < 1)
            {
                execInfo.skillEffList[_index].localRotation = Quaternion.AngleAxis(_dir.GetAngleZ(), Vector3.forward);
            }
        }

        BulletManager.StopBullet(bulletId);
        // The spark is placed at the end of the last leg, in the slot matching _index.
        execInfo.sparkEffList[_index].localPosition = endPos;
        execInfo.sparkEffList[_index].SetActive(true);

        yield return YieldInstructionCache.WaitForFixedUpdate;  // Frame Wait for Spark Effect.
        StartCoroutine(execInfo.sparkEffList[_index].script.PlayAnimation());
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_121, 1.0f);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);

        // The arrow stays visible for 0.1 s after its spark starts, then it is hidden.
        execInfo.skillEffList[_index].SetActive(false);
    }
    #endregion
}
