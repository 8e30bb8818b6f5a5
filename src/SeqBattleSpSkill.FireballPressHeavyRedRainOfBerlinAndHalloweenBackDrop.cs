using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Beltelio;
using static NIKU_ENUMS;

// -----------------------------------------
// SP Skill functions
public partial class SeqBattle : UIBase
{
    #region [TypeP UN40] Fireball Press

    /// <param name="execInfo">Execution information of this SP skill. Function reads AtkId from this.</param>
    private void _FireballPress_Preparation(FireballPressInfo execInfo)
    {
        execInfo.Initialize(G_SklUseID);
        StartSP(SP_STARTMODE.MODE1VSALL, false);
        execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkBall.BackFireOFF();					                    // 背中のモヤ無し
        execInfo.atkBall._BossBackFireOff();
        execInfo.atkBall.SetOffsetRotZ(0, false);
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectJump(false, execInfo.atkId);		                    // ジャンプ用FX無し
    }

    /// <param name="execInfo">Execution information of this SP skill. Function reads AtkId from this.</param>
    private IEnumerator _FireballPress_JumpInPlace(FireballPressInfo execInfo)
    {
        if (execInfo.targetAim != null)
            execInfo.targetAim.Stop();
        yield return CommonParabolicJump(execInfo.atkStatus, 0.3f, execInfo.atkStatus.nowpos, 100);
        yield return _FireballPress_LandingMotion(execInfo.atkStatus, false);
    }

    /// <param name="execInfo">Execution information of this SP skill. Function reads AtkId from this.</param>
    private IEnumerator _FireballPress_Execute(FireballPressInfo execInfo)
    {
        // Calculate jump route
        var jumpDir = ArrowVector.normalized;
        // Landing poses and the aimed angle alternate from one phase to the next: laying down at
        // 90, then standing at 180, and so on, adding 90 each time.
        bool isLayingDown = true;
        float isTargetAngle = 90;

        for (int i = 0; i < execInfo.NumberOfJump; i++)
        {
            // Calculate jump position and direction for this jump
            var landingPos = _FireballPress_LandingPosition(execInfo, ref jumpDir);

            // Jumping Process
            yield return StartCoroutine(_FireballPress_Jump(execInfo, landingPos, isTargetAngle, isLayingDown));

            // Swap the landing attitude for next landing and apply additional angle
            isLayingDown = !isLayingDown;
            isTargetAngle += 90.0f;
        }
    }

    /// <summary>
    /// Builds the bounce route for one jump phase. Each pass aims the full remaining distance along
    /// jumpDir, clamps the landing to the ring, and mirrors the direction on the axis whose
    /// boundary was reached. jumpDir is passed by ref so the next phase continues from the
    /// direction the last used hop ended with.
    /// </summary>
    private List<Vector3> _FireballPress_LandingPosition(FireballPressInfo execInfo, ref Vector2 jumpDir)
    {
        // Calculate jump route and landing positions

        var landingPosList = new List<Vector3>();

        // Setup
        var routeInfoList = new List<JumpInfo>();
        Vector2 movingAngle = jumpDir;
        Vector3 currentPos = execInfo.AtkPos;
        float distanceLeft = execInfo.JumpRange;

        // Calculate jump route
        int plus1stJumpTryCount = 0;
        // Loops until less than 0.1 of range remains. Each accepted hop removes its clamped length
        // (at most 300), so a JumpRange of 700 gives hops of at most 300, 300 and 100 when nothing
        // clamps them earlier.
        while (distanceLeft > 0.1f)
        {
            JumpInfo routeInfo = new JumpInfo();

            routeInfo.startPos = currentPos;
            routeInfo.startDir = movingAngle;
            routeInfo.startDistanceLeft = distanceLeft;

            // Calculate jump destination point
            var aimingForPos = currentPos + (Vector3)movingAngle * distanceLeft;
            // The clamp margin of 5 keeps the landing just inside the ring, so the boundary tests
            // below, which allow 1 unit, can still detect the edge that was reached.
            var landingPos = NikuMath.ClampPositionAroundRing(aimingForPos, movingAngle, currentPos, 5f);
            var finalLandingPos = landingPos;
            // Calculate exact jump distance
            var jumpDistance = Mathf.Clamp((float)NikuMath.GetPoint2Dist(currentPos, landingPos), 0, 300f);

            // Change jump angle when the boundary is hit
            if (jumpDistance < distanceLeft)
            {
                var finalDest = landingPos;
                // The horizontal bounds are -305 and 305. A landing within 1 unit of either one
                // mirrors the x direction.
                if (finalDest.x - -305f <= 1f || 305f - finalDest.x <= 1f)
                    movingAngle.x = -movingAngle.x;
                // The vertical bounds differ, -265 and 445, so only landings within 1 unit of
                // these flip the y direction.
                if (finalDest.y - -265f <= 1f || 445f - finalDest.y <= 1f)
                    movingAngle.y = -movingAngle.y;
            }

            // Recalculate jump distance if the jump angle is changed
            if (jumpDistance < distanceLeft && jumpDistance < PB_1ST_JUMP_HEIGHT && distanceLeft >= PB_1ST_JUMP_HEIGHT && plus1stJumpTryCount < 10)
            {
                plus1stJumpTryCount++;
            }
            else
            {
                distanceLeft -= jumpDistance;
                currentPos = finalLandingPos;

                routeInfo.endPos = currentPos;
                routeInfo.endDir = movingAngle;
                routeInfo.endDistanceLeft = distanceLeft;

                routeInfoList.Add(routeInfo);
                // The retry count is reset only when a hop is accepted, so the limit of 10 counts
                // tries per hop rather than for the whole route.
                plus1stJumpTryCount = 0;
            }
        }

        // Calculate the ACTUAL jump position by tracing back from the last jump
        var posBuildUpStack = new Stack<JumpInfo>();
        bool foundProperLandingPos = false;
        // Walks the route from the end backwards until it finds a hop that lands on the ring and
        // is longer than the character's sizeH. Every hop before that one is kept; later hops are
        // dropped. If no hop qualifies, the returned list is empty.
        for (int i = routeInfoList.Count - 1; i >= 0; i--)
        {
            var routeInfo = routeInfoList[i];
            if (!foundProperLandingPos)
            {
                // For the final hop, its own endPos is accepted as it is. For earlier hops, the
                // full remaining distance is projected again with a clamp margin of 0, and that
                // hop is used as the end when the projected point reaches the ring.
                if (i == routeInfoList.Count - 1)
                {
                    // Always use the final landing position
                    // Final landing position should be on the circle
                    // But if the distance between the starting point and landing point is less than the size of the chr, we should find the ACTUAL landing position
                    if (NikuMath.IsAroundRing(routeInfo.endPos, 0) &&
                        routeInfo.startDistanceLeft - routeInfo.endDistanceLeft > execInfo.atkStatus.sizeH)
                    {
                        posBuildUpStack.Push(routeInfo);
                        // The direction saved here decides where the next call starts aiming. It
                        // is the end direction for the final hop and the start direction for an
                        // earlier hop, which matches the point the test above was made against.
                        jumpDir = routeInfo.endDir;
                        foundProperLandingPos = true;
                    }
                }
                else
                {
                    // Find the landing position by calculating back from the start position and the landing distance
                    var _expectedLandingPos = routeInfo.startPos + (Vector3)routeInfo.startDir * routeInfo.startDistanceLeft;
                    var _landingPos = NikuMath.ClampPositionAroundRing(_expectedLandingPos, routeInfo.startDir, routeInfo.startPos, 0);
                    if (NikuMath.IsAroundRing(_landingPos, 0) &&
                        NikuMath.GetPoint2Dist(routeInfo.startPos, _landingPos) > execInfo.atkStatus.sizeH)
                    {
                        posBuildUpStack.Push(routeInfo);
                        jumpDir = routeInfo.startDir;
                        foundProperLandingPos = true;
                    }
                }
            }
            else
            {
                // The stack reverses the backward walk, so the positions pop out in travel order,
                // first hop first.
                posBuildUpStack.Push(routeInfo);
            }
        }

        // Pop valid landing positions from the stack and store it in a readable collection
        while (posBuildUpStack.Count > 0)
            landingPosList.Add(posBuildUpStack.Pop().endPos);

        // Return
        return landingPosList;
    }

    private IEnumerator _FireballPress_Jump(FireballPressInfo execInfo, List<Vector3> landingPos, float targetAngle, bool isLayingDown)
    {
        float angle = execInfo.atkBall.GetOffsetRotZ();
        // Spreads the rotation toward targetAngle evenly over the hops. For example, going from 0
        // to 90 over 3 hops adds 30 on each hop. With an empty list this divides by zero and the
        // loop body never runs.
        float angleInc = (targetAngle - angle) / landingPos.Count;

        for (int i = 0; i < landingPos.Count; i++)
        {
            angle += angleInc;

            // Show target aim only on the last jump, always hide it otherwise
            if (i == landingPos.Count - 1)
                _FireballPress_Aim(execInfo, landingPos[i]);
            else if (execInfo.targetAim != null)
                execInfo.targetAim.Hide();

            // Parabolic Jump
            yield return CommonParabolicJump(execInfo.atkStatus, 0.3f, landingPos[i], (i == landingPos.Count - 1 ? 200 : 100), angle);
            
            // On the last landing
            if (i == landingPos.Count - 1)
            {
                // Display Onomatopoeia 
                _StartSkillOnomatopoeia(execInfo.atkId, 30f, 50f, false, 1);
                Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);

                // Hit check & Damage update
                var bodyHitList = _FireballPress_HitCheck(execInfo);

                // Shockwave
                ShowCommonShockWaveEffect(execInfo, execInfo.AtkPos, execInfo.ShockwaveRange);
                // The body-hit ids are passed in here, most likely so that targets already damaged
                // by the body check are not hit again by the shockwave. The damage for these hits
                // uses the value 3 as the add-status argument.
                var hitList = SPCircleAreaHitCheck(execInfo, execInfo.AtkPos, execInfo.ShockwaveRange, bodyHitList);
                // Damage update
                hitList.ForEach(_chrStatus =>
                {
                    // Calculate damage
                    int damage = (int)GetSkillDmage(_chrStatus.chrid);
                    damage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_chrStatus.chrid, execInfo.atkId, damage, 3);

                    // Display hit effect and knockback
                    _chrStatus.chrBall.SetKnockBack();
                    _SetSkillHitEffect(execInfo.atkId, _chrStatus.chrid, _chrStatus.nowpos, 0.25f, false, false, execInfo.atkStatus);
                    HitManager.setHit(execInfo.atkId, _chrStatus.chrid, _chrStatus.nowpos);
                    SetHitDmagePos(_chrStatus.chrid, execInfo.atkId, damage, false, false, true);

                    // Update total damage value
                    execInfo.totalDamage += damage;
                });
            }

            // Landing motion
            yield return _FireballPress_LandingMotion(execInfo.atkStatus, isLayingDown);
        }
    }

    /// <summary>
    /// Body hit at the landing point. A target counts as hit when the centre distance is no more
    /// than 1.5 times the attacker's sizeH plus the target's sizeH. For example, sizes 40 and 30
    /// give a reach of 60 + 30 = 90.
    /// </summary>
    private List<int> _FireballPress_HitCheck(FireballPressInfo execInfo)
    {
        // Hit check & Damage update

        List<int> hitList = new List<int>();

        Vector2 aspos = execInfo.AtkPos;
        float atkSize = execInfo.atkStatus.sizeH * 1.5f;

        G_Ring.ChrList.ForEach(chkStatus =>
        {
            if (isTargetChr(chkStatus.chrid) == false)
                return;

            Vector2 rcvpos = chkStatus.nowpos2;
            float rcvSize = chkStatus.sizeH;

            float dx = (chkStatus.nowpos.x - aspos.x);                                  // X
            float dy = (chkStatus.nowpos.y - aspos.y);                                  // Y
            double dis = System.Math.Sqrt(dx * dx + dy * dy);                           // 距離

            if (dis > atkSize + rcvSize)
                return;
            
            hitList.Add(chkStatus.chrid);
            bool hitWeak = ChkHitWeak(chkStatus.chrid, execInfo.atkId, (int)atkSize);
            int damage = GetSkillDamageWeakCheck(chkStatus.chrid, hitWeak);
            damage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(chkStatus.chrid, execInfo.atkId, damage);

            chkStatus.chrBall.SetKnockBack();
            _SetSkillHitEffect(execInfo.atkId, chkStatus.chrid, rcvpos, 0.25f, false, hitWeak, execInfo.atkStatus);
            SetHitDmagePos(chkStatus.chrid, execInfo.atkId, damage, false, false, true);

            execInfo.totalDamage += damage;
        });

        return hitList;
    }

    /// <param name="isLayingDown">Direction of the character. 'true' if stretching out its arm and 'false' if standing up.</param>
    private Coroutine _FireballPress_LandingMotion(ChrStatus _landingChr, bool isLayingDown)
    {
        return StartCoroutine(_FireballPress_LandingMotion_Inner(_landingChr, isLayingDown));
    }

    private IEnumerator _FireballPress_LandingMotion_Inner(ChrStatus _landingChr, bool isLayingDown)
    {
        var curAtkPos = _landingChr.nowpos;
        // When laying down, the body squashes to 0.75 in x; when standing, it squashes to 0.75 in
        // y. The wave returns to the start value, and the pose is then forced back to full scale
        // and the original position after the 0.2-second fade.
        Vector2 targetScale = new Vector2(isLayingDown ? 0.75f : 1f, isLayingDown ? 1f : 0.75f);

        // 重力 + スケール
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // ボール状態からスケール変化して戻す
            var curScale = NikuEase.LerpWave(Vector2.one, targetScale, _t, NikuEase.EASINGWAVE.QuadOutInWave);

            _landingChr.chrBall.SetBodyScale(curScale);

            // 位置調整
            var curPosY = NikuEase.LerpWave(0, 17f, _t, NikuEase.EASINGWAVE.QuadOutInWave);
            // The body sinks up to 17 units during the squash. The caught curAtkPos is restored
            // afterwards, so the landing never moves the character.
            _landingChr.nowpos = curAtkPos + Vector3.down * curPosY;
        }, 0.2f));

        // 戻し
        _landingChr.chrBall.SetBodyScale(Vector2.one);
        _landingChr.nowpos = curAtkPos;
    }

    private void _FireballPress_Aim(FireballPressInfo execInfo, Vector3 _moveTo)
    {
        if (execInfo.targetAim == null)
        {
            execInfo.targetAim = TargetAimManager.GetIdleObj(execInfo.atkId);
            execInfo.targetAim.ManualActive();
        }

        execInfo.targetAim.Show();
        // The aim starts at the attacker's position and slides to the landing point over 0.1
        // seconds. It is created only once per execution and reused after that.
        execInfo.targetAim.transform.localPosition = execInfo.AtkPos;

        var fromVec = execInfo.AtkPos;
        var toVec = _moveTo;
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // BACK OUT
            Vector3 currentPos = NikuEase.Lerp(fromVec, toVec, _t, NikuEase.EASING.Linear);
            execInfo.targetAim.transform.localPosition = currentPos;
        }, 0.1f));
    }

    /// <param name="execInfo">Execution information of this SP skill. Function reads AtkId from this.</param>
    private void _FireballPress_CleanUp(FireballPressInfo execInfo)
    {
        execInfo.CleanExecutionInfo();
        execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0, false);
        _DispSpChrEffectJump(true, execInfo.atkId);		                    // ジャンプ用FX有り
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        execInfo.atkBall.ChgChrIdleON();
    }

    #endregion

    #region [TypeU BU1] Heavy Rain of Berlin
    public void PhaseSP_HeavyRedRainOfBerlin()
    {
        StartCoroutine(_PhaseSP_HeavyRedRainOfBerlin());
    }

    /// <summary>
    /// Aims at every target, slashes them one after another, then the red rain falls and the blood
    /// lands the damage on each; the user jumps back and the turn ends.
    /// </summary>
    private IEnumerator _PhaseSP_HeavyRedRainOfBerlin()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var execInfo = new HeavyRedRainOfBerlinInfo();
        execInfo.Initialize(G_SklUseID);
        StartSP(SP_STARTMODE.MODE1VSALL);
        _HeavyRedRainOfBerlin_Preparation(execInfo);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        // With no living targets the sequence is skipped, but cleanup and the turn end still run.
        if (execInfo.skillHitIdList.Count > 0)
        {
            _HeavyRedRainOfBerlin_UpdateTargetAim(execInfo);
            yield return StartCoroutine(StartToEndCutinCo());
            TargetAimManager.StopAll();

            execInfo.atkBall.ChgChrIdleOFF();
            foreach (int targetId in execInfo.skillHitIdList)
            {
                yield return StartCoroutine(_HeavyRedRainOfBerlin_Attack(execInfo, targetId));
            }

            execInfo.atkBall.SetCommonJumpTo(execInfo.atkInitialPos, 200f, 3f);
            yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());

            yield return StartCoroutine(_HeavyRedRainOfBerlin_RedRainEffect());
            execInfo.skillHitIdList.ForEach((targetId) => _HeavyRedRainOfBerlin_BloodEffect(execInfo, targetId));
            yield return StartCoroutine(_HeavyRedRainOfBerlin_FadeAllEffect(execInfo));

            yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
            execInfo.atkBall.ChgChrIdleON();
        }

        _HeavyRedRainOfBerlin_Cleanup(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <param name="execInfo">Execution information of this SP skill. Function reads AtkId from this.</param>
    private void _HeavyRedRainOfBerlin_Preparation(HeavyRedRainOfBerlinInfo execInfo)
    {
        // Remove original character
        _DispSpChrEffectDefault(false);

        // Hide life gauge if my client enemy
        if (execInfo.atkStatus.isMyClientEnemy)
        {
            execInfo.atkLife.SetGuageDispOFF();
        }

        // Copy ChrHit to our new collection
        execInfo.skillHitIdList = G_SkillHitIdList.FindAll((aId) => GetChrStatus(aId).isTargetChr());

        // Load blood prefab
        if ((execInfo.bloodPrefab = _GetSpCommonEffectPrefab(("Particle_Blood_L"))) == null)
        {
            return;
        }
    }

    /// <param name="execInfo">Execution information of this SP skill. Function reads skillHitIdList from this.</param>
    private void _HeavyRedRainOfBerlin_UpdateTargetAim(HeavyRedRainOfBerlinInfo execInfo)
    {
        TargetAimManager.StopAll();
        execInfo.skillHitIdList.ForEach((aTargetId) =>
        {
            var homingAim = TargetAimManager.GetIdleObj(execInfo.atkId);
            homingAim.Homing(GetChrBall(aTargetId).transform);
        });
    }

    /// <param name="execInfo">Execution information of this SP skill. Function reads AtkId from this.</param>
    private IEnumerator _HeavyRedRainOfBerlin_Attack(HeavyRedRainOfBerlinInfo execInfo, int targetId)
    {
        // Setup
        var targetStatus = GetChrStatus(targetId);
        var targetBall = targetStatus.chrBall;
        var targetSize = targetStatus.sizeH;
        var atkSize = execInfo.atkStatus.sizeH;
        var startPos = execInfo.atkStatus.nowpos2;
        var targetPos = targetStatus.nowpos2;
        var direction = (targetPos - startPos).normalized;
        // The attacker stops past the target's centre by the target's sizeH plus half of its own
        // sizeH, so it ends up on the far side of the target. The arc peak is half the travel
        // distance.
        var endPos = targetStatus.nowpos2 + direction * (targetSize + atkSize / 2f);
        float travelDistance = Vector2.Distance(endPos, startPos);
        float heightPeak = travelDistance / 2;
        float travelDuration = 0.3f;

        // Parabola Movement
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // Linear Fly
            var curPos = (Vector2)NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);

            // Height
            var curHeight = NikuEase.LerpWave(0, heightPeak, _t, NikuEase.EASINGWAVE.QuadOutInWave);

            // Apply position and height to execInfo.atkStatus
            execInfo.atkStatus.setNowPos(curPos);
            execInfo.atkBall.SetOffsetPos(Vector2.up * curHeight);
        }, travelDuration));

        // Wait a bit for reducing visual weirdness effect
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);
        // Attack Motion & Blood Effect
        StartCoroutine(_HeavyRedRainOfBerlin_AttackMotion(execInfo, targetStatus, direction));

        // Wait a bit for reducing visual weirdness effect
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);
    }

    /// <param name="execInfo">Execution information of this SP skill. Function reads AtkId from this.</param>
    /// <param name="targetStatus">Target information of this SP skill's hit check.</param>
    /// <param name="atkDir">Direction of the hit.</param>
    private IEnumerator _HeavyRedRainOfBerlin_AttackMotion(HeavyRedRainOfBerlinInfo execInfo, ChrStatus targetStatus, Vector2 atkDir)
    {
        // Setup
        int targetId = targetStatus.chrid;
        ChrBall targetBall = targetStatus.chrBall;

        // Cut Effect
        SpSkillEffect<HeavyRedRainCut> cutEffect
        = new SpSkillEffect<HeavyRedRainCut>(targetStatus.chrBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main, null);
        // Each cut effect is kept in this list so the fade and cleanup steps can reach every
        // effect created during the phase.
        execInfo.cutEffectList.Add(cutEffect);                      // Add to special effect list to destroy after phase sp
        // 0.224 is the scale the cut prefab is divided by. The cut is drawn at render queue 3900,
        // above the blood at 3600.
        cutEffect.localScale = Vector2.one / 0.224f;
        cutEffect.script.CutRenderQueue = 3900;
        cutEffect.script.BloodRenderQueue = 3600;
        cutEffect.script.Reset();
        cutEffect.SetActive(true);
        // Damage, blood, hit pose and knockback all happen in the callback when the cut animation
        // reaches its hit point. The sound, the bound effect and the onomatopoeia happen at once
        // when the cut starts.
        var cr = cutEffect.script.StartCutAnimation(atkDir, 0.1f, () =>
        {
            // Update damage value and get updated value
            int damage = (int)GetSkillDmage(targetId);
            int updatedDamage = (int)BKUP_SP_UpdateDmage(targetId, execInfo.atkId, damage, 1, HIT_COUNT_TYPE.LAST);

            // Start blood effect
            cutEffect.script.StartBloodAnimation(0.2f, 0.5f, 1.5f);

            // Display hit animation
            targetStatus.SetCharaPat(DISPPAT.DMAGE);

            // Knockback Bound Effect
            StartCoroutine(_HeavyRedRainOfBerlin_ManualKnockback(targetBall, atkDir));

            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);

            // Display damage value
            SetHitDmagePos(targetId, execInfo.atkId, updatedDamage, false, false, true);
        });

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1f);
        G_BoundEffect.SetBoundEx(30, 0.5f, false, 15, false);

        // Display custom onomatopoeia
        var targetSize = targetStatus.sizeH;
        // The onomatopoeia is placed on the side opposite the attack direction and above the
        // target, offset by the target's size plus 50.
        var onomatopeX = (atkDir.x >= 0) ? -1 : 1;
        var onomatopeY = 1;
        _StartSkillOnomatopoeia(targetId, onomatopeX * (targetSize + 50), onomatopeY * (targetSize + 50));

        yield return cr;
    }

    private IEnumerator _HeavyRedRainOfBerlin_ManualKnockback(ChrBall targetBall, Vector2 knockbackDir, float duration = 0.1f, float knockbackDistance = 10f)
    {
        var startOffset = Vector2.zero;
        // The offset goes out and comes back through the wave, so the target ends where it
        // started, at zero offset.
        var endOffset = Vector2.zero + knockbackDir * knockbackDistance;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var curOffset = (Vector2)NikuEase.LerpWave(startOffset, endOffset, _t, NikuEase.EASINGWAVE.QuadOutInWave);
            targetBall.SetOffsetPos(curOffset);
        }, duration));
    }

    /// <param name="execInfo">Execution information of this SP skill. Function reads AtkId from this.</param>
    private void _HeavyRedRainOfBerlin_BloodEffect(HeavyRedRainOfBerlinInfo execInfo, int targetId)
    {
        // Setup
        var targetStatus = G_Ring.ChrList[targetId];
        var targetBall = targetStatus.chrBall;
        var targetSize = targetStatus.sizeH;

        // Blood effect
        if (execInfo.bloodPrefab != null)
        {
            GameObject bloodObj = null;

            bloodObj = Instantiate(execInfo.bloodPrefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
            if (bloodObj != null)
            {
                // Layer setting
                NGUITools.SetLayer(bloodObj, targetBall.gameObject.layer);

                // Parent setting
                bloodObj.transform.parent = targetBall.transform;

                // Size setting
                bloodObj.transform.localScale = Vector3.one * targetStatus.chrScale;

                // Position setting
                bloodObj.transform.localPosition = Vector3.up * (targetSize * 0.9f);
                bloodObj.transform.eulerAngles = Vector3.forward * -180;

                // Destroy Setting
                Destroy(bloodObj, 1);
            }
        }

        // Display Hit effect
        int originalDamage = (int)GetSkillDmage(targetId);
        int damage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(targetId, execInfo.atkId, originalDamage, 5, HIT_COUNT_TYPE.LAST);
        _SetSkillHitEffect(execInfo.atkId, targetId, targetStatus.nowpos, 0.25f, false, false, execInfo.atkStatus);
        targetBall.SetKnockBack();

        // Sound Effect
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);

        // Display damage number
        int skillProration = targetStatus.getSklDmage();
        // The value shown is the damage minus the target's getSklDmage. The full damage is still
        // added to the total.
        SetHitDmagePos(targetId, execInfo.atkId, damage - skillProration, false, false, true);
        execInfo.totalDamage += damage;
    }

    private IEnumerator _HeavyRedRainOfBerlin_RedRainEffect()
    {
        // Red Rain
        SpSkillEffect<GameObject> rainFX
            = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "redrain");
        if (rainFX != null)
        {
            // Position setting
            rainFX.obj.transform.localPosition = new Vector3(0 + RingCamera.Instance.G_ScrValue.x, 85f + RingCamera.Instance.G_ScrValue.y, 0);

            // Activate
            rainFX.obj.SetActive(true);
        }

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1f);

        // Destroy RedRainFX
        if (rainFX.obj != null)
        {
            rainFX.Destroy();
        }
    }

    /// <param name="execInfo">Execution information of this SP skill. Function reads AtkId from this.</param>
    private IEnumerator _HeavyRedRainOfBerlin_FadeAllEffect(HeavyRedRainOfBerlinInfo execInfo)
    {
        var crList = new List<Coroutine>();     // for processing corutines in group

        execInfo.cutEffectList.ForEach((fx) =>
        {
            crList.Add(fx.script.StartFadeAnimation(0.7f));
        });

        yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, crList);
    }

    /// <param name="execInfo">Execution information of this SP skill. Function reads AtkId from this.</param>
    private void _HeavyRedRainOfBerlin_Cleanup(HeavyRedRainOfBerlinInfo execInfo)
    {
        // Reset specified stage character
        execInfo.CleanUp();

        // Reset stating position
        execInfo.atkBall.SetOffsetRotZ(0, false);

        // Restart idle motion
        execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);

        // Show life gauge back again
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

        // Display original chr
        _DispSpChrEffectDefault(true);
    }
    #endregion

    #region [TypeL CO51] Halloween Backdrop
    public void PhaseSP_HalloweenBackDrop()
    {
        StartCoroutine(_PhaseSP_HalloweenBackDrop());
    }

    private IEnumerator _PhaseSP_HalloweenBackDrop()
    {
        // Wait for last attack finish
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The attacker is the skill user and the receiver is the skill's hit target taken from the
        // global state at this moment.
        HalloweenBackDropInfo spInfo = new HalloweenBackDropInfo(G_SklUseID, G_SklHitID);

        // Zoom in
        yield return StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(spInfo.rcvId, spInfo.atkId, 0.25f));

        // Setup
        HalloweenBackDropSetup(spInfo);

        // Cutin
        yield return StartCoroutine(StartToEndCutinCo());

        // Escaping animation
        yield return StartCoroutine(HalloweenBackDropMove(spInfo));

        // Throw
        yield return StartCoroutine(HalloweenBackDropThrow(spInfo));

        // Damage
        yield return StartCoroutine(HalloweenBackDropDameged(spInfo));

        // Damage total 
        yield return StartCoroutine(spMobAnaStart(spInfo.totalDamage));

        // Exit
        yield return StartCoroutine(HalloweenBackDropExit(spInfo));

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void HalloweenBackDropSetup(HalloweenBackDropInfo _spInfo)
    {
        _spInfo.BackDropEffect = new SpSkillEffect<FlyingAttackEffect>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Main);
        _spInfo.BackDropEffect.SetActive(false);

        _spInfo.hitWeak = ChkHitWeak(_spInfo.rcvId, _spInfo.atkId);
        _spInfo.hitDamage = GetSkillDamageWeakCheck(_spInfo.rcvId, _spInfo.hitWeak);
        // This flag is true when the receiver is to the right of the attacker. The names of the
        // side flags below follow this flag, not the screen.
        _spInfo.leftSideFlg = _spInfo.rcvPos.x > _spInfo.atkPos.x ? true : false;

        // CommonDropToFilterBackOutsideOfCircle Setup
        var dir_angle = _spInfo.leftSideFlg ? 0f : 180f;
        // The drop point lies beside the receiver, at half the attacker's size plus a quarter of
        // the combined sizes. For example, sizes 40 and 40 give 20 + 20 = 40.
        var arg_distance = _spInfo.atkStatus.sizeH * 0.5f + (_spInfo.atkStatus.sizeH + _spInfo.rcvStatus.sizeH) * 0.25f;
        var start_pos = _spInfo.rcvStatus.nowpos2 + (_spInfo.leftSideFlg ? Vector2.right * arg_distance : Vector2.right * -arg_distance);
        var __v2 = NikuMath.GetAng2Vect(arg_distance, dir_angle);
        var dest_pos = (Vector3)(start_pos + Vector2.right * __v2.x);
        CommonDropToFilterBackOutsideOfCircle(_spInfo, dest_pos, _spInfo.shockWaveRadius);

        // Idle motion, back fire, jump effect and life gauge are turned off for both characters
        // during the move. The same method called with true turns them back on.
        HalloweenBackDropAllEffectsOnOff(false, _spInfo.atkId, _spInfo.rcvId);
    }

    private void HalloweenBackDropAllEffectsOnOff(bool _b, params int[] _ids)
    {
        foreach (int xid in _ids)
        {
            var xstatus = G_Ring.ChrList[xid];
            var xball = G_ChrBall[xid];
            var xlife = G_ChrLife[xid];

            _DispSpChrEffectJump(_b, xid);

            xball._DispBossFire(_b);

            if (_b)
            {
                xstatus.ShowLifeGaugeIfMyClientEnemy();
                xball.ChgChrIdleON();
                xball.BackFireReStart();
            }
            else
            {
                xstatus.HideLifeGaugeIfMyClientEnemy();
                xball.ChgChrIdleOFF();
                xball.BackFireStop();
            }
        }
    }

    private IEnumerator HalloweenBackDropMove(HalloweenBackDropInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;



        // 相手の足元へ移動
        Vector3 startPos = _spInfo.atkPos;
        // - サイズ分位置調整
        float sizeWidth = _spInfo.rcvStatus.sizeH * 0.35f + _spInfo.atkStatus.sizeH * 0.35f;
        // The attacker stops beside the receiver, offset by 0.35 of each size, so the two bodies
        // overlap a little rather than just touching.
        Vector3 endPos = _spInfo.leftSideFlg ? _spInfo.rcvPos + Vector3.right * sizeWidth : _spInfo.rcvPos + Vector3.right * -sizeWidth;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _spInfo.atkStatus.setNowPos(NORVIRIX.Fade.Lerp(startPos, endPos, _t, NORVIRIX.Easing.QuadOut));
        }, 0.2f));
    }
    #endregion
}
