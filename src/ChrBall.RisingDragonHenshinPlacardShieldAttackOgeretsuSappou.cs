using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using NORVIRIX;

public partial class ChrBall : UIPartsBase
{
    #region Risingdragon

    /// <summary>
    /// Identify Rising Dragon Attack Targets by angle from character pivots
    /// </summary>
    private void _RisingDragon_GetTarget(RisingDragonExecutionData execData)
    {
        // Requests up to two target ids around the attacker; the branches below treat a first
        // entry of -1 as having no target and keep the default fan.
        List<int> _Onrabot = SeqBattle.GetKagehoushiTarget(2, execData.myStatus.nowpos2);

        // Default spread is 45 degrees either side of straight up, so with no target the two
        // dragons fire in a symmetric V.
        float _leftAngle = 45f;
        float _rightAngle = -45f;

        // Both directions are Vector3.up rotated about Z, so later angles must also be rotations
        // relative to up.
        Vector3 _leftDirection = Vector3Extensions.GetZRotated(Vector3.up, _leftAngle);
        Vector3 _rightDirection = Vector3Extensions.GetZRotated(Vector3.up, _rightAngle);

        // Targets start at the attacker's nowpos, not at the dragon positions, and always lie
        // AttackLength away along the chosen direction.
        execData.leftTarget = execData.myStatus.nowpos + _leftDirection * (float)execData.AttackLength;
        execData.rightTarget = execData.myStatus.nowpos + _rightDirection * (float)execData.AttackLength;

        // Fewer than two entries means one enemy at most, so both dragons aim at that same enemy.
        if (_Onrabot.Count < 2)
        {
            if (_Onrabot[0] != -1)
            {
                ChrStatus _onrabotStatus = SeqBattle.GetChrStatus(_Onrabot[0]);

                // Subtracting 90 turns the dragon-to-enemy point angle into a rotation of
                // Vector3.up, matching how the default ±45 directions were built.
                _leftAngle = NikuMath.GetPoint2AngF((Vector2)execData.LeftDragonPos, _onrabotStatus.nowpos2) - 90f;
                _leftDirection = Vector3Extensions.GetZRotated(Vector3.up, _leftAngle);
                // Only the direction changes; the target stays AttackLength from the attacker
                // whatever the enemy's distance.
                execData.leftTarget = execData.myStatus.nowpos + _leftDirection * (float)execData.AttackLength;

                _rightAngle = NikuMath.GetPoint2AngF((Vector2)execData.RightDragonPos, _onrabotStatus.nowpos2) - 90f;
                _rightDirection = Vector3Extensions.GetZRotated(Vector3.up, _rightAngle);
                execData.rightTarget = execData.myStatus.nowpos + _rightDirection * (float)execData.AttackLength;
            }
        }
        else
        {
            // Two targets: each dragon is meant to get its own enemy.
            ChrStatus _onrabot1Status = SeqBattle.GetChrStatus(_Onrabot[0]);
            ChrStatus _onrabot2Status = SeqBattle.GetChrStatus(_Onrabot[1]);

            // Seeded with the default targets; SetTarget receives them by ref and may replace them
            // with enemy positions.
            Vector3 _leftEnemyPos = execData.leftTarget;
            Vector3 _rightEnemyPos = execData.rightTarget;

            execData.SetTarget(_onrabot1Status, _onrabot2Status, ref _leftEnemyPos, ref _rightEnemyPos);

            // Same angle conversion as the one-target case, but from each dragon to its own
            // assigned position.
            _leftAngle = NikuMath.GetPoint2AngF((Vector2)execData.LeftDragonPos, (Vector2)_leftEnemyPos) - 90f;
            _leftDirection = Vector3Extensions.GetZRotated(Vector3.up, _leftAngle);
            execData.leftTarget = execData.myStatus.nowpos + _leftDirection * (float)execData.AttackLength;

            _rightAngle = NikuMath.GetPoint2AngF((Vector2)execData.RightDragonPos, (Vector2)_rightEnemyPos) - 90f;
            _rightDirection = Vector3Extensions.GetZRotated(Vector3.up, _rightAngle);
            execData.rightTarget = execData.myStatus.nowpos + _rightDirection * (float)execData.AttackLength;
        }

        // Pass target distance and rotation to effect animation
        execData.comboEffect.LeftTargetDistance = (float)NikuMath.GetPoint2Dist((Vector2)execData.LeftDragonPos, (Vector2)execData.leftTarget);
        // Distances are measured from each dragon to its target, though the targets were built
        // from the attacker's position.
        execData.comboEffect.RightTargetDistance = (float)NikuMath.GetPoint2Dist((Vector2)execData.RightDragonPos, (Vector2)execData.rightTarget);
        // The effect gets the same angles used for the bullet directions, so the animation and the
        // bullet paths line up; with no target these stay at 45 and -45.
        execData.comboEffect.LeftRotationToTarget = _leftAngle;
        execData.comboEffect.RightRotationToTarget = _rightAngle;
    }


    /// <summary>
    /// Acquire up to two bullets, filling execData.bulletIds
    /// </summary>
    private IEnumerator _RisingDragon_GetBullet(RisingDragonExecutionData execData)
    {
        // Cleared first so ids from an earlier run are never reused.
        execData.bulletIds.Clear();

        int numberOfTries = 0;
        int bulletId;

        // The loop ends at two bullets or after six attempts (numberOfTries 0 to 5), so the list
        // can end with zero, one or two ids.
        while (execData.bulletIds.Count < 2)
        {
            if (numberOfTries > 5)
            {
                break;
            }

            // Reset before each attempt so a callback that does not set an id is counted as a
            // failed attempt.
            bulletId = -1;

            // Waits for the bullet request to finish; the callback writes the granted id into the
            // captured local.
            yield return StartCoroutine(_SetTsutenkakuBullet(_id =>
            {
                bulletId = _id;
            }
            ));

            if (bulletId != -1)
            {
                execData.bulletIds.Add(bulletId);
            }

            ++numberOfTries;
        }
    }


    /// <summary>
    /// Main animation and bullet movement routine
    /// </summary>
    private IEnumerator _RisingDragon_Execute(RisingDragonExecutionData execData)
    {
        // Index 0 is driven from the left dragon and index 1 from the right, matching the order
        // _RisingDragon_GetBullet filled them.
        int leftBulletId = execData.bulletIds[0];
        int rightBulletId = execData.bulletIds[1];

        // Bullets are placed at the dragon positions before activation so they appear there on
        // their first active frame.
        BulletManager.SetBulletPos(leftBulletId, execData.LeftDragonPos);
        BulletManager.SetBulletPos(rightBulletId, execData.RightDragonPos);
        BulletManager.Instance.SetBulletActive(leftBulletId);
        BulletManager.Instance.SetBulletActive(rightBulletId);
        // Each flag is passed back into ComboPiercingHit and replaced by its result, carrying hit
        // state from frame to frame over the whole flight.
        bool leftFirstHit = false;
        bool rightFirstHit = false;

        // Play prefab animation and move our bullets with similar timings
        execData.comboObject.SetActive(true);
        execData.comboEffect.AnimateForward();
        // Over 0.15 seconds each bullet is eased from its dragon toward its target while the
        // effect plays forward.
        yield return StartCoroutine(Fade.FloatFade((_t =>
        {
            BulletManager.SetBulletPos(
                leftBulletId,
                Fade.Lerp(execData.LeftDragonPos, execData.leftTarget, _t, Easing.QuadOut));
            BulletManager.SetBulletPos(
                rightBulletId,
                Fade.Lerp(execData.RightDragonPos, execData.rightTarget, _t, Easing.QuadOut));

            // Hit checks run every frame of the fade with the dragon position as origin, so the
            // piercing hit covers the whole path flown so far.
            leftFirstHit = SeqBattle.Instance.ComboPiercingHit(G_ObjIndex, leftBulletId,
                                                                BT_BULLET_WIDTH, execData.LeftDragonPos, leftFirstHit);
            rightFirstHit = SeqBattle.Instance.ComboPiercingHit(G_ObjIndex, rightBulletId,
                                                                BT_BULLET_WIDTH, execData.RightDragonPos, rightFirstHit);
        }
        ), 0.15f));

        // Bullet flight is shorter than the effect, so the routine waits for the effect animation
        // before stopping the bullets.
        yield return execData.comboEffect.WaitForAnimation();

        BulletManager.StopBullet(leftBulletId);
        BulletManager.StopBullet(rightBulletId);

        // Holds the finished effect on screen for 0.65 seconds before hiding it.
        yield return this.WaitForFixedSeconds(0.65f);

        execData.comboObject.SetActive(false);

        yield return YieldInstructionCache.WaitForFixedUpdate;
    }


    /// <summary>
    /// Finishing routine for Rising Dragon
    /// </summary>
    private void EndComboRisingDragon(RisingDragonExecutionData execData)
    {
        // Execution data is cleaned up first, then the character's combo flags, pose, facing (-90)
        // and speed are reset in SeqBattle.
        execData.CleanUp();

        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90d);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0d);

        SeqBattle.ClrComboUse(G_ObjIndex);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(G_ObjIndex, (ulong)ChrStatus.CHR_USESTS_SPABLON);

        // CONF_READY is set last, after every reset above.
        SetConf(CONF_STS.CONF_READY, false);
    }
    #endregion
    #region Henshin Placard
    /// <summary>
    /// Set henshin placard
    /// </summary>
    public void SetCombo_HenshinPlacard()
    {
        // A new data object per use keeps state from leaking between runs.
        HenshinPlacardExecutionData execData = new HenshinPlacardExecutionData();
        _HenshinPlacard_Preparation(execData);

        G_MoveWait = 0;

        // StartCoroutine runs only up to the coroutine's first yield, a fixed-update wait, so
        // CONF_GENERALCOMBOWAIT is set before any combo step runs.
        StartCoroutine(StartComboHenshinPlacard(execData));
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    /// <summary>
    /// Henshin placard routine
    /// </summary>
    private IEnumerator StartComboHenshinPlacard(HenshinPlacardExecutionData execData)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Both failure paths in _HenshinPlacard_PrepareAnimation leave comboObject null; the combo
        // then ends at once without animating or dealing damage.
        if (execData.comboObject == null)
        {
            EndComboHenshinPlacard(execData);
            yield break;
        }

        _tsutenkaku_Onomatope();

        yield return StartCoroutine(_HenshinPlacard_Execute(execData));
        yield return YieldInstructionCache.WaitForFixedUpdate;
        EndComboHenshinPlacard(execData);
    }

    /// <summary>
    /// Preparation for Henshin Placard
    /// </summary>
    private void _HenshinPlacard_Preparation(HenshinPlacardExecutionData execData)
    {
        // Initialize must come first because the animation setup reads myBall, myStatus and
        // ObjectLength from the data.
        execData.Initialize(G_ObjIndex);
        _HenshinPlacard_PrepareAnimation(execData);
    }


    /// <summary>
    /// Preparation for Henshin Placard
    /// </summary>
    private void _HenshinPlacard_PrepareAnimation(HenshinPlacardExecutionData execData)
    {
        GameObject effectPrefab = execData.myBall._getComboPrefab(false);

        if (effectPrefab==null)
        {
            return;
        }

        // The `as` cast yields null if the instance is not a GameObject, which the check below
        // treats as a failed preparation.
        execData.comboObject = UnityEngine.Object.Instantiate(effectPrefab) as GameObject;

        if (execData.comboObject == null)
        {
            return;
        }


        // Animate instance
        NGUITools.SetLayer(execData.comboObject, execData.myBall.gameObject.layer);
        // Parented under the BulletManager object, so localPosition set from nowpos places the
        // effect in battle coordinates; Identify resets the transform first.
        execData.comboObject.transform.parent = BulletManager.Instance.gameObject.transform;
        execData.comboObject.transform.Identify();
        execData.comboObject.transform.localPosition = execData.myStatus.nowpos;

        execData.comboEffect = execData.comboObject.GetComponent<Combo_6401>();
        // The effect is offset by the character's sizeH and capped at ObjectLength.
        execData.comboEffect.OffsetFromCenter = execData.myStatus.sizeH;
        execData.comboEffect.MaxLength = (float)execData.ObjectLength;

        // Kept hidden until _HenshinPlacard_Execute turns it on.
        execData.comboObject.SetActive(false);
    }

    /// <summary>
    /// Henshin placard animation, grow --> shrink
    /// </summary>
    private IEnumerator _HenshinPlacard_Execute(HenshinPlacardExecutionData execData)
    {
        Vector3 myPos = execData.myStatus.nowpos;

        execData.comboObject.SetActive(true);
        yield return StartCoroutine(Fade.FloatFade((_t =>
        {
            // PhraseLength rises linearly from 0 to 2 over 0.1 seconds, and values above 1.5 are
            // reflected as 3 minus the value. At _t 0.5 it is 1, at 0.75 it peaks at 1.5 and at 1
            // it is back to 1, so the placard overshoots and settles at full length.
            float PhraseLength = Fade.Lerp(0, 2f, _t, Easing.Linear);
            if (PhraseLength > 1.5f)
            {
                PhraseLength = 3f - PhraseLength;
            }

            execData.comboEffect.Elongate(PhraseLength);
        }
        ), 0.1f));

        // Damage area
        SeqBattle.Instance.ComboDamageArea(execData.myChrId, execData.myStatus.nowpos, execData.AttackLength);

        // Holds full length for 0.5 seconds before shrinking from 1 to 0 in 0.05 seconds.
        yield return this.WaitForFixedSeconds(0.5f);

        yield return StartCoroutine(Fade.FloatFade((_t =>
        {

            execData.comboEffect.Elongate(Fade.Lerp(1f, 0f, _t, Easing.QuadOut));
        }
        ), 0.05f));

        execData.comboObject.SetActive(false);
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    /// <summary>
    /// Finishing routine for Henshin Placard
    /// </summary>
    private void EndComboHenshinPlacard(HenshinPlacardExecutionData execData)
    {
        execData.CleanUp();

        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90d);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0d);

        SeqBattle.ClrComboUse(G_ObjIndex);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(G_ObjIndex, (ulong)ChrStatus.CHR_USESTS_SPABLON);

        SetConf(CONF_STS.CONF_READY, false);
    }
    #endregion

    #region NiiraniMura Shield Assault

    /// <summary>
    /// Set Combo_NiiraniMura_Shield_Assault
    /// </summary>
    public void SetCombo_ShieldAttack()
    {
        // isPreparationOk is cleared by either preparation step on failure and checked only after
        // the initial wait.
        ShieldAttackInfo execInfo = new ShieldAttackInfo();
        _ShieldAttack_Preparation(execInfo);

        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
        StartCoroutine(_StartCombo_ShieldAttack(execInfo));
    }

    /// <summary>
    /// Entry point for NiiraniMura Shield Assault animation
    /// </summary>
    private IEnumerator _StartCombo_ShieldAttack(ShieldAttackInfo execInfo)
    {
        // AURA_BASE_TIME passes before anything else happens, on the success and failure paths
        // alike.
        yield return this.WaitForFixedSeconds(AURA_BASE_TIME);

        if (!execInfo.isPreparationOk)
        {
            // On failure the routine still waits 0.7 seconds and runs the full finish, so the
            // combo flags and status set in preparation are cleared.
            yield return this.WaitForFixedSeconds(0.7f);
            _ShieldAttack_Finish(execInfo);
            yield break;
        }


        // The target is chosen after the wait, and the steps below read TargetPos and
        // IsTargetOnRight from execInfo, so it must be set before them.
        execInfo.TargetId = SeqBattle.GetHomingAttackTarget();

        // Order matters: the body is hidden and replaced by skillObject before moving, then shown
        // again before the return jump.
        _ShieldAttack_ShowSkillAnimation(execInfo);
        yield return StartCoroutine(_ShieldAttack_ToRope(execInfo));
        yield return StartCoroutine(_ShieldAttack_MoveAim(execInfo));
        yield return StartCoroutine(_ShieldAttack_JumpToTarget(execInfo));
        _ShieldAttack_HideSkillAnimation(execInfo);
        yield return StartCoroutine(_ShieldAttack_Return(execInfo));
        _ShieldAttack_Finish(execInfo);
    }

    /// <summary>
    /// Preparation for NiiraniMura Shield Assault
    /// </summary>
    private void _ShieldAttack_Preparation(ShieldAttackInfo execInfo)
    {
        // Intialize attacker character
        execInfo.Initialize(G_ObjIndex);

        // Prepare animating prefab and objects
        _ShieldAttack_PrepareAnimation(execInfo);
        // Runs even if the animation step failed; either step can clear isPreparationOk.
        _ShieldAttack_PrepareShockWave(execInfo);

        // Initialize attacker
        G_MoveWait = 0;
        // Attack counters are reset for this combo; HIGHPRI set below is cleared again in
        // _ShieldAttack_CleanUpSelf.
        G_AtkComCnt = 0;
        G_AtkComFrame = 0f;
        G_AtkComIndex = 1;
        SeqBattle.SetCharaStatus(execInfo.myChrId, (ulong)ChrStatus.CHR_USESTS_HIGHPRI);
    }


    /// <summary>
    /// Load animating prefab and initialize skillObject
    /// </summary>
    private void _ShieldAttack_PrepareAnimation(ShieldAttackInfo execInfo)
    {
        GameObject effectPrefab = execInfo.myBall._getComboPrefab(false);

        if (effectPrefab == null)
        {
            execInfo.isPreparationOk = false;
            return;
        }

        execInfo.skillObject = UnityEngine.Object.Instantiate(effectPrefab) as GameObject;

        if (execInfo.skillObject == null)
        {
            execInfo.isPreparationOk = false;
            return;
        }


        // Animate instance
        NGUITools.SetLayer(execInfo.skillObject, execInfo.myBall.gameObject.layer);
        // Parented to the character base, so the skill object follows the character through every
        // move.
        execInfo.skillObject.transform.parent = execInfo.myStatus.chrBall.G_TransChrBase;
        execInfo.skillObject.transform.Identify();

        execInfo.skillObject.SetActive(false);
    }

    /// <summary>
    /// Prepare shockwave effect that will be shown on landing
    /// </summary>
    private void _ShieldAttack_PrepareShockWave(ShieldAttackInfo execInfo)
    {
        // Loads the shared shockwave effect by name; a missing prefab or a failed instantiation
        // marks preparation as failed.
        GameObject shockwavePrefab = SeqBattle.Instance._GetSpCommonEffectPrefab("Shockwave_White");

        if (shockwavePrefab == null)
        {
            execInfo.isPreparationOk = false;
            return;
        }

        execInfo.shockwaveObject = UnityEngine.Object.Instantiate(shockwavePrefab) as GameObject;

        if (execInfo.shockwaveObject == null)
        {
            execInfo.isPreparationOk = false;
            return;
        }

        NGUITools.SetLayer(execInfo.shockwaveObject, execInfo.myBall.gameObject.layer);
        execInfo.shockwaveObject.transform.parent = ParticleEffect.Instance.gameObject.transform;
        execInfo.shockwaveObject.transform.Identify();

        execInfo.shockwaveEffect = execInfo.shockwaveObject.GetComponent<Common_Shockwave>();
        // The shockwave is sized with ShockwaveRadius, the same radius used for the damage area in
        // _ShieldAttack_ApplyDamage.
        execInfo.shockwaveEffect.SetRadius(execInfo.ShockwaveRadius);


        execInfo.shockwaveObject.SetActive(false);
    }


    /// <summary>
    /// First animation step for NiiraniMura Shield Assault
    /// Basically it takes hero off screen and enables skillObject
    /// </summary>
    private void _ShieldAttack_ShowSkillAnimation(ShieldAttackInfo execInfo)
    {
        // Hide character
        execInfo.myBall.ChgChrIdleOFF();
        // Rotates the character 180 degrees and hides the body; _ShieldAttack_HideSkillAnimation
        // undoes both in reverse order.
        execInfo.myBall.SetOffsetRotZ(180f, false);
        execInfo.myBall.SetBodyDispOFF();

        // Activate skillObject
        execInfo.skillObject.SetActive(true);
    }


    /// <summary>
    /// Last animation step for NiiraniMura Shield Assault
    /// Basically it puts character back on screen and disables skillObject
    /// </summary>
    private void _ShieldAttack_HideSkillAnimation(ShieldAttackInfo execInfo)
    {
        // Disable skillObject
        execInfo.skillObject.SetActive(false);

        // Show character
        execInfo.myBall.SetBodyDispON();
        // The pose is reset to WAIT and the rotation to 0 before idle is turned back on.
        SeqBattle.SetCharaPat(execInfo.myChrId, NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.myBall.SetOffsetRotZ(0f, false);
        execInfo.myBall.ChgChrIdleON();
    }


    /// <summary>
    /// First movement step for NiiraniMura Shield Assault
    /// Move character to a position on top of the rope, from their current position.
    /// </summary>
    private IEnumerator _ShieldAttack_ToRope(ShieldAttackInfo execInfo)
    {
        Vector3 atkPos = execInfo.myStatus.nowpos;
        // The rope point is on the opposite side to the target: x is -300 when the target is on
        // the right and 300 otherwise, at height 85.
        execInfo.onRopePos = new Vector3(execInfo.IsTargetOnRight ? 
                                        -300f : 300f, 
                                        85f);

        Vector3 ropeToTarget = execInfo.TargetPos - execInfo.onRopePos;
        // Turns the character to face from the rope point toward the target; minus 90 makes the
        // angle a rotation from up, and ModRotValF normalises it.
        execInfo.myBall.SetOffsetRotZ(NikuMath.ModRotValF(
            Vector3Extensions.GetAngleZ(ropeToTarget) - 90f, 0), false);

        yield return StartCoroutine(Fade.FloatFade((_t =>
        {
            Vector3 _charaMove = Fade.Lerp(atkPos, execInfo.onRopePos, _t, Easing.QuadOut);

            // The jump height follows a sine of an angle eased from 0 to 180, so it peaks at
            // PolaNailAttackRadius when the angle reaches 90 and returns to 0 on landing; at 30
            // degrees it is half that.
            float _jumpAngle = Fade.Lerp(0f, 180f, _t, Easing.QuadOut);
            float _jumpHeight = PolaNailAttackRadius * (float)System.Math.Sin(_jumpAngle / 180f * System.Math.PI);

            Vector3 _jumpOffset = Vector3.up * _jumpHeight;

            // The logical position moves along the straight line, while the arc is applied only as
            // a visual offset through SetOffsetPos.
            execInfo.myStatus.setNowPos(_charaMove, false);
            execInfo.myBall.SetOffsetPos(_jumpOffset);
        }
        ), 0.28f));
    }


    /// <summary>
    /// Second movement step for NiiraniMura Shield Assault
    /// Move the aim marker to the target position, from the character's position.
    /// </summary>
    private IEnumerator _ShieldAttack_MoveAim(ShieldAttackInfo execInfo)
    {
        TargetAim tmpTargetAim = null;
        // Borrows an idle aim marker for this character and starts it at the character's current
        // transform position.
        tmpTargetAim = TargetAimManager.GetIdleObj(execInfo.myChrId);
        tmpTargetAim.ManualActive();
        tmpTargetAim.transform.localPosition = G_Transform.localPosition;
        G_AimTransform = tmpTargetAim.transform;
        if (G_AimTransform != null)
        {
            Vector3 fromVec = G_Transform.localPosition;
            Vector3 toVec = execInfo.TargetPos;

            TweenPosition tmpTween = G_AimTransform.GetComponent<TweenPosition>();
            if (tmpTween != null)
            {
                // Z is flattened to 0 at both ends so the tween runs in the 2D plane, moving to
                // the target in 0.1 seconds.
                tmpTween.from = new Vector3(fromVec.x, fromVec.y, 0f);
                tmpTween.to = new Vector3(toVec.x, toVec.y, 0f);
                tmpTween.duration = 0.1f;
                tmpTween.ResetToBeginning();
                tmpTween.PlayForward();
            }
        }

        // Waits 0.2 seconds, then starts the removal without waiting for it, so the jump begins
        // while the marker is still visible.
        yield return this.WaitForFixedSeconds(0.2f);

        StartCoroutine(_ShieldAttack_RemoveAim(execInfo));
    }


    /// <summary>
    /// Remove aim.
    /// </summary>
    private IEnumerator _ShieldAttack_RemoveAim(ShieldAttackInfo execInfo)
    {
        // After another 0.2 seconds the marker is hidden and G_AimTransform cleared, but only if
        // it is still set.
        yield return this.WaitForFixedSeconds(0.2f);
        if (G_AimTransform != null)
        {
            G_AimTransform.gameObject.SetActive(false);
            G_AimTransform = null;
        }
    }


    /// <summary>
    /// Intermediate movement step for NiiraniMura Shield Assault
    /// Move character to the target, passing over it
    /// </summary>
    private IEnumerator _ShieldAttack_JumpToTarget(ShieldAttackInfo execInfo)
    {
        Vector3 startPos = execInfo.onRopePos;
        Vector3 dir = execInfo.TargetPos - startPos;
        float dirAngle = Vector3Extensions.GetAngleZ(dir);

        // The landing point lies past the target by 2.25 times sizeH along the jump direction;
        // with sizeH 40 that is 90 units beyond.
        Vector3 targetPos = execInfo.TargetPos +
            Vector3Extensions.GetZRotated(Vector3.right, NikuMath.ModRotValF(dirAngle, 0)) *
                             execInfo.myStatus.sizeH * 2.25f;
        float jumpTime = 0.1f * (targetPos - startPos).magnitude / 300f;

        // The pull-back point lies 0.75 times sizeH behind the rope point, opposite the jump
        // direction; with sizeH 40 that is 30 units.
        Vector3 pullPos = startPos + Vector3Extensions.GetZRotated(Vector3.right,
                                         NikuMath.ModRotValF(dirAngle + 180f, 0)) *
                        execInfo.myStatus.sizeH * 0.75f;

        // Chara slightly moves back
        yield return StartCoroutine(Fade.FloatFade((_t =>
        {
            // The ratio comes from NikuMath.LerpWave rather than from _t directly, and the jump
            // below starts again from startPos.
            float _walkingOffsetRatio = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
            Vector3 _charaMove = Fade.Lerp(startPos, pullPos, _walkingOffsetRatio, Easing.QuadOut);

            execInfo.myStatus.setNowPos(_charaMove, false);
        }
        ), 0.2f));


        // Chara jumps over the target
        yield return StartCoroutine(Fade.FloatFade((_t =>
        {
            // Sine easing moves the character over the target while a sine arc peaking at 100
            // units is applied as an offset.
            Vector3 _charaMove = Fade.Lerp(startPos, targetPos, _t, Easing.SinOut);

            float _jumpAngle = Fade.Lerp(0f, 180f, _t, Easing.SinOut);
            float _jumpHeight = (float)(100d * System.Math.Sin(_jumpAngle / 180f * System.Math.PI));

            Vector3 _jumpOffset = Vector3.up * _jumpHeight;

            execInfo.myStatus.setNowPos(_charaMove, false);
            execInfo.myBall.SetOffsetPos(_jumpOffset);
        }
        ), 0.15f));

        // Damage starts without being awaited, the step holds 0.17 seconds, and then it yields on
        // the damage coroutine so that damage is finished before the step returns.
        Coroutine applyDamage = StartCoroutine(_ShieldAttack_ApplyDamage(execInfo));

        yield return this.WaitForFixedSeconds(0.17f);

        yield return applyDamage;
    }

    private IEnumerator _ShieldAttack_ApplyDamage(ShieldAttackInfo execInfo)
    {
        // The shockwave and the damage both center on LastTargetPos rather than on the landing
        // point.
        execInfo.shockwaveObject.transform.localPosition = execInfo.LastTargetPos;
        execInfo.shockwaveObject.SetActive(true);

        yield return StartCoroutine(SeqBattle.Instance.ComboDamageArea(execInfo.myChrId, execInfo.LastTargetPos,
           execInfo.ShockwaveRadius, 0.1f));

        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    /// <summary>
    /// Last movement step for NiiraniMura Shield Assault
    /// Move attacker back to initial position, from current position.
    /// </summary>
    private IEnumerator _ShieldAttack_Return(ShieldAttackInfo execInfo)
    {
        // The return arc rises by the vertical gap plus PolaNailAttackRadius; from y 85 back to y
        // -200 that is 285 plus the radius.
        float jumpHeight = System.Math.Abs(execInfo.myStatus.nowpos.y - execInfo.initialPos.y) + PolaNailAttackRadius;

        execInfo.myBall.SetCommonJumpTurnTo(execInfo.initialPos, jumpHeight, 3f, 0f, 2);
        // _ShieldAttack_Finish runs only after this wait returns.
        yield return StartCoroutine(execInfo.myBall.WaitForConfReady());
    }


    /// <summary>
    /// Finishing routine called from _StartCombo_ShieldAttack
    /// </summary>
    private void _ShieldAttack_Finish(ShieldAttackInfo execInfo)
    {
        // Cleanup runs before CONF_READY so the character is fully reset when it is reported
        // ready.
        G_AtkComFrame = 0;
        _ShieldAttack_CleanUp(execInfo);

        SetConf(CONF_STS.CONF_READY, false);
    }


    /// <summary>
    /// Clean up all stuff used in NiiraniMura Shield Assault
    /// </summary>
    private void _ShieldAttack_CleanUp(ShieldAttackInfo execInfo)
    {
        _ShieldAttack_CleanUpSelf();
        execInfo.CleanExecutionData();
    }

    /// <summary>
    /// Put the attacker back to normal after NiiraniMura Shield Assault
    /// </summary>
    private void _ShieldAttack_CleanUpSelf()
    {
        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90d);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0d);

        SeqBattle.ClrComboUse(G_ObjIndex);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(G_ObjIndex, (ulong)ChrStatus.CHR_USESTS_SPABLON);
        // Clears the HIGHPRI status that _ShieldAttack_Preparation set; the other combos here do
        // not set it.
        SeqBattle.ClrCharaStatus(G_ObjIndex, (ulong)ChrStatus.CHR_USESTS_HIGHPRI);
    }

    #endregion NiiraniMura Shield Assault


    #region Ogeretsu Sappou
    /// <summary>
    /// Same entry pattern as the shield assault: preparation, then CONF_GENERALCOMBOWAIT, then the
    /// coroutine.
    /// </summary>
    public void SetCombo_OgeretsuSappou()
    {
        OgeretsuSappouExecutionData execData = new OgeretsuSappouExecutionData();
        _OgeretsuSappou_Preparation(execData);

        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
        StartCoroutine(_StartCombo_OgeretsuSappou(execData));
    }

    /// <summary>
    /// Main execution for Ogeretsu Sappou
    /// </summary>
    private IEnumerator _StartCombo_OgeretsuSappou(OgeretsuSappouExecutionData execData)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // On failure the routine waits 0.5 seconds and still runs the finish so the combo flags
        // are cleared.
        if (!execData.isPreparationOk)
        {
            yield return this.WaitForFixedSeconds(0.5f);
            _OgeretsuSappou_Finish(execData);
            yield break;
        }


        // The aiming pose is held for 0.5 seconds before the gas is released.
        _OgeretsuSappou_AttackPosition(execData);
        yield return this.WaitForFixedSeconds(0.5f);
        yield return StartCoroutine(_OgeretsuSappou_Gas(execData));

        // Waits for the skill object's fade-out before the character is reset.
        yield return execData.skillBase.Fade();
        _OgeretsuSappou_Finish(execData);
    }

    /// <summary>
    /// Preparation for Ogeretsu Sappou
    /// </summary>
    private void _OgeretsuSappou_Preparation(OgeretsuSappouExecutionData execData)
    {
        execData.Initialize(G_ObjIndex);
        _OgeretsuSappou_PrepareAnimation(execData);

        // Initialize attacker character
        G_MoveWait = 0;
        // Attack counters are reset here as in the shield assault, but no HIGHPRI status is set.
        G_AtkComCnt = 0;
        G_AtkComFrame = 0f;
        G_AtkComIndex = 1;
    }
    
    /// <summary>
    /// Load animation prefab and process it to fit character
    /// </summary>
    private void _OgeretsuSappou_PrepareAnimation(OgeretsuSappouExecutionData execData)
    {
        execData.skillPrefab = execData.myBall._getComboPrefab(false);
        if (execData.skillPrefab == null)
        {
            execData.isPreparationOk = false;
            return;
        }

        execData.skillObject = UnityEngine.Object.Instantiate(execData.skillPrefab) as GameObject;
        if (execData.skillObject == null)
        {
            execData.isPreparationOk = false;
            return;
        }

        // Animate instance
        NGUITools.SetLayer(execData.skillObject, execData.myBall.gameObject.layer);
        execData.skillObject.transform.parent = execData.myStatus.chrBall.G_TransChrBase;
        execData.skillObject.transform.Identify();

        // Adjust scale: Tune size and adjust to small character scale
        float fit2Multiplier = 1f / (execData.BodyScaleFromDefault * 0.392f);
        execData.skillObject.transform.localScale = Vector3.one * fit2Multiplier;
        // The two negatives cancel, placing the effect 70 × BodyScaleFromDefault units above the
        // character base.
        execData.skillObject.transform.localPosition = -Vector3.up * -70f * execData.BodyScaleFromDefault;

        execData.skillBase = execData.skillObject.GetComponent<Combo_6601>();
        // BlowRadius is taken against a base of 280, so 280 gives scale 1 and 420 gives 1.5.
        execData.skillBase.SetScale(execData.BlowRadius / 280f);

        execData.skillObject.SetActive(false);
    }
    
    /// <summary>
    /// Select attack target, save position and direction and put character in attack pose
    /// </summary>
    private void _OgeretsuSappou_AttackPosition(OgeretsuSappouExecutionData execData)
    {
        // With no target (-1) the attack aims at the ring center.
        int targetId = SeqBattle.GetShootAttackTarget(execData.myStatus.nowpos);
        execData.targetPosition = NIKU.RING_CENTER_POS2;

        if (targetId != -1)
        {
            execData.targetPosition =
                SeqBattle.GetChrStatus(targetId).nowpos2;
        }

        SeqBattle.SetCharaPat(execData.myChrId, NIKU_ENUMS.DISPPAT.ATACK);
        // Rotates the character toward the chosen point; _OgeretsuSappou_CleanUpSelf resets this
        // rotation to 0.
        execData.myBall.SetOffsetRotZ(execData.AngleToTarget, false);
    }

    /// <summary>
    /// Gas animation, enemy move animation and damage application
    /// </summary>
    private IEnumerator _OgeretsuSappou_Gas(OgeretsuSappouExecutionData execData)
    {
        execData.skillObject.SetActive(true);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_153);
        // Damage is gathered only after the blow animation yields back.
        yield return execData.skillBase.Blow();

        // Get all hit information
        Vector2 _onaraSourcePos = execData.myStatus.nowpos2 +
            execData.DirectionToTarget * -70f * execData.BodyScaleFromDefault * 0.392f;
        // Collects enemies inside a fan of AR_BULLET_ANGLE and radius BlowRadius that opens along
        // DirectionToTarget.
        List<SeqBattle.SimpleHitInformation> hitInfo = SeqBattle.GetAllEnemyInfoInFanShapedArea
            (execData.myStatus.chrid, _onaraSourcePos, execData.DirectionToTarget, AR_BULLET_ANGLE, execData.BlowRadius, true, true, false);

        // Each hit is paired with its distance from the character's own position, not from the
        // fan's source point.
        execData.hitInfoList = hitInfo.Select(hi =>
           new SeqBattle.OgeretsuSappouHitInfo(hi.RcvStatus, Vector2.Distance(hi.RcvStatus.nowpos2, execData.myStatus.nowpos2))).ToList();

        // Hits are applied one after another in list order; an empty list applies nothing.
        execData.hitInfoList.ForEach(hi =>
            SeqBattle.Instance._OgeretsuSappou_ApplyHit(execData.myStatus, hi));
    }

    /// <summary>
    /// Finishing routine for Ogeretsu Sappou
    /// </summary>
    private void _OgeretsuSappou_Finish(OgeretsuSappouExecutionData execData)
    {
        G_AtkComFrame = 0;
        _OgeretsuSappou_CleanUp(execData);

        SetConf(CONF_STS.CONF_READY, false);
    }

    /// <summary>
    /// Clear unnecessary stuff after coroutine is done
    /// </summary>
    private void _OgeretsuSappou_CleanUp(OgeretsuSappouExecutionData execData)
    {
        _OgeretsuSappou_CleanUpSelf();
        execData.CleanExecutionData();
    }

    /// <summary>
    /// Clear mess made by combo, make character back to normal
    /// </summary>
    private void _OgeretsuSappou_CleanUpSelf()
    {
        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90d);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0d);
        // Undoes the rotation set in _OgeretsuSappou_AttackPosition, which the other cleanups here
        // do not need.
        SetOffsetRotZ(0f, false);

        SeqBattle.ClrComboUse(G_ObjIndex);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(G_ObjIndex, (ulong)ChrStatus.CHR_USESTS_SPABLON);
    }
    #endregion Ogeretsu Sappou

    #region NoseChop
    public void SetCombo_NoseChop()
    {
        // Unlike the other combos, preparation is not done here; it runs inside the coroutine
        // after one fixed update.
        NoseChopExecutionData execData = new NoseChopExecutionData();

        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
        StartCoroutine(_StartCombo_NoseChop(execData));
    }

    /// <summary>
    /// Entry for NoseChop combo
    /// </summary>
    private IEnumerator _StartCombo_NoseChop(NoseChopExecutionData execData)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Preparation runs only after CONF_GENERALCOMBOWAIT has been set and a fixed update has
        // passed.
        _NoseChop_Preparation(execData);
        yield return StartCoroutine(_NoseChop_Animation(execData));
        _NoseChop_Finish(execData);
    }

    /// <summary>
    /// Preparation for NoseChop
    /// </summary>
    private void _NoseChop_Preparation(NoseChopExecutionData execData)
    {
        execData.Initialize(G_ObjIndex);

        _NoseChop_PrepareAnimation(execData);

        // Initialize attacker character
        G_MoveWait = 0;
        G_AtkComCnt = 0;
        G_AtkComFrame = 0f;
        G_AtkComIndex = 1;
    }

    /// <summary>
    /// Load animation prefab and process it to fit character
    /// </summary>
    private void _NoseChop_PrepareAnimation(NoseChopExecutionData execData)
    {
        execData.skillPrefab = execData.myBall._getComboPrefab(false);
        if (execData.skillPrefab == null)
        {
            execData.isPreparationOk = false;
            return;
        }

        execData.skillObject = UnityEngine.Object.Instantiate(execData.skillPrefab) as GameObject;
        if (execData.skillObject == null)
        {
            execData.isPreparationOk = false;
            return;
        }

        // Animate instance
        NGUITools.SetLayer(execData.skillObject, execData.myBall.gameObject.layer + 1);
        // Parented under BulletManager, so the position below is in battle coordinates rather than
        // relative to the character.
        execData.skillObject.transform.parent = BulletManager.Instance.transform;
        execData.skillObject.transform.Identify();

        float fit2Multiplier = 1f / (execData.BodyScaleFromDefault * 0.392f);
        execData.skillObject.transform.localScale = Vector2.one;
        // Placed 17.5 × BodyScaleFromDefault units above the character's current position.
        execData.skillObject.transform.localPosition = execData.myStatus.nowpos + Vector3.up * 17.5f * execData.BodyScaleFromDefault;

        execData.skillBase = execData.skillObject.GetComponent<Combo_6701>();
        // Kept hidden after setup, as the other combos here do.
        execData.skillObject.SetActive(false);
    }

    #endregion NoseChop
}
