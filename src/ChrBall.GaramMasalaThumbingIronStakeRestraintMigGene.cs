/*
 * Runs several combo-skill sequences for a ChrBall as Unity coroutines that step on fixed updates.
 * A public SetCombo_ entry, or a preparation step for the garam masala thumbing, builds a per-run
 * info object and marks the character as waiting on a combo. It then starts a coroutine that moves
 * the character, animates effects or bullets, and hands hits to SeqBattle. Every end path shown
 * clears combo use and the SPABLON status, resets pattern, direction (-90) and speed, turns idle
 * back on, and sets CONF_READY last. The garam masala thumbing also drives red and white tint
 * fades on the target's ChrBall through flags held on that ChrBall.
 */
using UnityEngine;
using NORVIRIX;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

partial class ChrBall : UIPartsBase
{
    /// <summary>
    /// Expects _GaramMasalaThumbing_Preparation to have already filled comboEff and targetId. After
    /// aiming and jumping beside the target, it shows the effect and tints the target red. It waits
    /// while the effect scrubs, applies damage, jumps back and restores the target's tint before
    /// ending.
    /// </summary>
    private IEnumerator StartComboGaramMasalaThumbing(GaramMasalaThumbingInfo execInfo)
    {
        yield return new WaitForFixedUpdate();

        // With no prepared effect or no target (-1), the combo skips every animation and ends
        // after ForceEnd's AURA_BASE_TIME wait.
        if (!execInfo.comboEff.isPreparationOk || execInfo.targetId == -1)
        {
            yield return StartCoroutine(ForceEndComboGaramMasalaThumbing(execInfo));
            yield break;
        }

        yield return CommonCursorAim(execInfo, execInfo.targetStatus, false, 0.3f);
        yield return this.WaitForFixedSeconds(0.2f);
        yield return _GaramMasalaThumbing_JumpToTarget(execInfo);

        // The effect scales with the user's size: a chrScale of 1.5 gives 0.392 × 1.5 = 0.588. It
        // sits at the target's mid-height.
        execInfo.comboEff.localScale = Vector3.one * 0.392f * execInfo.myStatus.chrScale;
        execInfo.comboEff.localPosition = execInfo.targetStatus.nowpos + Vector3.up * execInfo.targetStatus.sizeH * 0.5f;
        execInfo.comboEff.SetActive(true);
        // isSticking must be true before the stick coroutine starts, because its loop checks the
        // flag first and would otherwise exit at once.
        execInfo.isSticking = true;
        StartCoroutine(_GaramMasalaThumbing_StickToTarget(execInfo));

        HideCursor();
        yield return execInfo.comboEff.script.FacePalm();
        execInfo.comboEff.script.GoshiGoshi();
        execInfo.targetStatus.chrBall._GaramMasalaThumbing_ToRed();

        // Waits while scrubbing continues and the target lives. Damage follows in either case, so
        // a target that dies mid-scrub still reaches the damage call.
        yield return this.WaitWhileFixedUpdate(() => {
            return execInfo.comboEff.script.IsScrubbing && execInfo.targetStatus.isEnemyAlive;
        });
        SeqBattle.Instance._GaramMasalaThumbing_Damage(execInfo.myStatus, execInfo.targetStatus);
        // Ends the stick loop at its next fixed step, so its per-step SetPos no longer overrides
        // the jump back.
        execInfo.isSticking = false;
        yield return execInfo.comboEff.script.FadeOut();
        yield return _GaramMasalaThumbing_JumpBack(execInfo);
        execInfo.targetStatus.chrBall._GaramMasalaThumbing_ToWhite();

        EndComboGaramMasalaThumbing(execInfo);
    }

    /// <summary>
    /// Initializes the info with this character's index and creates the effect under BulletManager.
    /// It picks the strongest attack target and marks HIGHPRI, which EndComboGaramMasalaThumbing
    /// clears. isPreparationOk and targetId are only checked when the sequence starts.
    /// </summary>
    private void _GaramMasalaThumbing_Preparation(GaramMasalaThumbingInfo execInfo)
    {
        execInfo.Initialize(G_ObjIndex);

        //エフェクト生成
        execInfo.comboEff = new ComboSkillEffect<GaramMasalaThumbing>(BulletManager.Instance.gameObject, execInfo.myBall, ChrBall.ComboSkillEffectPrefabType.Main);
        execInfo.targetId = SeqBattle.GetStrongestAttackTarget();
        SeqBattle.SetCharaStatus(G_ObjIndex, (ulong) ChrStatus.CHR_USESTS_HIGHPRI);
    }

    /// <summary>
    /// Runs on the target's ChrBall. A second call during a red fade does nothing. A running white
    /// fade is stopped first so the two fades never write headSprite.color together.
    /// </summary>
    public void _GaramMasalaThumbing_ToRed()
    {
        if (_GaramMasala_GoingRed)
            return;

        if (_GaramMasala_GoingWhite)
        {
            this.StopCoroutine(_GaramMasala_GoingWhiteAnim);
            _GaramMasala_GoingWhite = false;
        }

        _GaramMasala_GoingRed = true;

        // Fades white to red over 0.3 s with QuadIn. The colour changes only while this character
        // is still an alive enemy.
        _GaramMasala_GoingRedAnim = base.StartCoroutine(Fade.FloatFade((_t) =>
        {
            if (chrStatus.isEnemyAlive)
                headSprite.color = NikuEase.Lerp(Color.white, Color.red, _t, NikuEase.EASING.QuadIn);
        }, 0.3f));

        // Clearing the flag and handle when the fade ends lets a later ToRed or ToWhite start
        // fresh.
        this.DoActionAfterCoroutine(_GaramMasala_GoingRedAnim, () =>
        {
            _GaramMasala_GoingRed = false;
            _GaramMasala_GoingRedAnim = null;
        }); //除外バグのため
    }

    /// <summary>
    /// Fades the head from red back to white over 1 s linearly. A second call during a white fade
    /// does nothing.
    /// </summary>
    public void _GaramMasalaThumbing_ToWhite()
    {
        if (_GaramMasala_GoingWhite)
            return;

        _GaramMasala_GoingWhite = true;

        if (_GaramMasala_GoingRed)
        {
            // While the red fade still runs, the white fade is queued behind it. The handle first
            // holds the waiting coroutine, and the callback replaces it with the fade itself, so a
            // ToRed in between stops the waiter.
            _GaramMasala_GoingWhiteAnim = this.DoActionAfterCoroutine(_GaramMasala_GoingRedAnim, () =>
            {
                _GaramMasala_GoingWhiteAnim = base.StartCoroutine(Fade.FloatFade((_t) =>
                {
                    if (chrStatus.isEnemyAlive)
                        headSprite.color = NikuEase.Lerp(Color.red, Color.white, _t, NikuEase.EASING.Linear);
                }, 1f));
            });
        }
        else
        {
            // With no red fade running, the white fade starts at once.
            _GaramMasala_GoingWhiteAnim = base.StartCoroutine(Fade.FloatFade((_t) =>
            {
                if (chrStatus.isEnemyAlive)
                    headSprite.color = NikuEase.Lerp(Color.red, Color.white, _t, NikuEase.EASING.Linear);
            }, 1f));
        }
        // Waits until no red fade runs. It clears the white flag and handle once the white fade
        // ends, but only if no ToRed cancelled the white fade first.
        this.DoActionAfterCondition(() => !_GaramMasala_GoingRed, () =>
        {
            if (_GaramMasala_GoingWhite)
            {
                this.DoActionAfterCoroutine(_GaramMasala_GoingWhiteAnim, () =>
                {
                    _GaramMasala_GoingWhite = false;
                    _GaramMasala_GoingWhiteAnim = null;
                }); //除外バグのため
            }
        });
    }

    #region Jump To Target
    /// <summary>
    /// Jump point: one target height to the left and half a height up. For a target at (100,50)
    /// with sizeH 40, that is (60,70).
    /// </summary>
    private IEnumerator _GaramMasalaThumbing_JumpToTarget(GaramMasalaThumbingInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Vector2 jumpTarget = execInfo.targetStatus.nowpos2 + Vector2.left * execInfo.targetStatus.sizeH + Vector2.up * execInfo.targetStatus.sizeH / 2;
        execInfo.myBall.SetCommonJumpTurnTo(jumpTarget, 150, 3, 0, 1);
        // The sequence continues only once myBall's WaitForConfReady completes after the jump.
        yield return execInfo.myBall.WaitForConfReady();
    }

    /// <summary>
    /// Uses the same offset as the jump, so the character does not snap. Each fixed step rewrites
    /// both the status position and the ball position, and re-centres the effect on a moving
    /// target. The caller does not wait on this coroutine; it stops only when isSticking turns
    /// false.
    /// </summary>
    private IEnumerator _GaramMasalaThumbing_StickToTarget(GaramMasalaThumbingInfo execInfo)
    {
        Vector2 stickOffset = Vector2.left * execInfo.targetStatus.sizeH + Vector2.up * execInfo.targetStatus.sizeH / 2;
        while (execInfo.isSticking)
        {
            Vector2 stickPos = execInfo.targetStatus.nowpos2 + stickOffset;
            execInfo.myStatus.nowpos = stickPos;
            execInfo.myBall.SetPos(stickPos);
            execInfo.comboEff.localPosition = execInfo.targetStatus.nowpos + Vector3.up * execInfo.targetStatus.sizeH * 0.5f;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    /// <summary>
    /// Returns to the initialPos held in execInfo, using the same jump settings as the approach.
    /// </summary>
    private IEnumerator _GaramMasalaThumbing_JumpBack(GaramMasalaThumbingInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        execInfo.myBall.SetCommonJumpTurnTo(execInfo.initialPos, 150, 3, 0, 1);
        yield return execInfo.myBall.WaitForConfReady();
    }
    #endregion

    /// <summary>
    /// Keeps the aborted combo in place for AURA_BASE_TIME fixed seconds before the normal
    /// clean-up.
    /// </summary>
    private IEnumerator ForceEndComboGaramMasalaThumbing(GaramMasalaThumbingInfo execInfo)
    {
        yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
        EndComboGaramMasalaThumbing(execInfo);
    }

    /// <summary>
    /// Releases the info's resources first, then resets the battle state for this character.
    /// CONF_READY is set last, after HIGHPRI and SPABLON are cleared.
    /// </summary>
    private void EndComboGaramMasalaThumbing(GaramMasalaThumbingInfo execInfo)
    {
        execInfo.CleanUp();

        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90.0);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
        SeqBattle.ClrComboUse(G_ObjIndex);
        SetOffsetRotZ(0, false);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(G_ObjIndex, (ulong) ChrStatus.CHR_USESTS_HIGHPRI);
        SeqBattle.ClrCharaStatus(G_ObjIndex, (ulong) ChrStatus.CHR_USESTS_SPABLON);
        SetConf(CONF_STS.CONF_READY, false);
    }

    public void SetCombo_IronStakeRestraint()
    {
        // Unity runs a started coroutine up to its first yield at once, so the preparation runs
        // before CONF_GENERALCOMBOWAIT is set below.
        IronStakeRestraintExecutionInfo execInfo = new();
        execInfo.Initialize(G_ObjIndex);
        StartCoroutine(StartIronStakeRestraint(execInfo));
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    /// <summary>
    /// Stops idle and zeroes the move wait and attack counters, with the attack index at 1, before
    /// the attack starts.
    /// </summary>
    private void _IronStakeRestraint_Preparation(IronStakeRestraintExecutionInfo execInfo)
    {
        execInfo.myBall.ChgChrIdleOFF(); // 停止してからスタート
        G_MoveWait = 0;
        G_AtkComCnt = 0;
        G_AtkComFrame = 0;
        G_AtkComIndex = 1;
    }

    /// <summary>
    /// After a 0.1 s pause it runs the whole animation to its end, then finishes and sets
    /// CONF_READY.
    /// </summary>
    private IEnumerator StartIronStakeRestraint(IronStakeRestraintExecutionInfo execInfo)
    {
        _IronStakeRestraint_Preparation(execInfo);
        yield return this.WaitForFixedSeconds(0.1f);
        yield return StartCoroutine(_IronStakeRestraint_Animation(execInfo));
        _IronStakeRestraint_Finish(execInfo);
    }

    private IEnumerator _IronStakeRestraint_Animation(IronStakeRestraintExecutionInfo execInfo)
    {
        Vector2 targetPos = NIKU.RING_CENTER_POS2;
        // The target is chosen relative to the current position and stored as the main target. The
        // aim and the stakes then read it through rcvId, rcvStatus and rcvBall.
        int targetId = SeqBattle.GetShootAttackTarget(execInfo.myStatus.nowpos2);
        execInfo.SetMainTarget(targetId);

        yield return _IronStakeRestraint_Aim(execInfo);
        
        // Spin sign depends on the side of the ring post. With initialPos.x at 200 and the post at
        // 150, directionMod is 1, giving a -360 spin on the way out and SPREAD_BULLET_ANGLE × 1 on
        // the way back.
        int directionMod = execInfo.initialPos.x >= execInfo.TargetRingPostPos.x ? 1 : -1; // 柱より左右どちらから飛んでいくか決める
        execInfo.myBall.SetCommonJumpTurnTo(execInfo.TargetRingPostPos, 300, 2.5f, -360 * directionMod, 1);
        yield return execInfo.myBall.WaitForConfReady();
        yield return _IronStakeRestraint_LaunchBullets(execInfo);
        // Stakes are cleared over 0.2 s before the jump back, after all have landed and vibrated.
        yield return execInfo.ClearProjectile(0.2f);
        execInfo.myBall.SetCommonJumpTurnTo(execInfo.initialPos, 300, 2.5f, SPREAD_BULLET_ANGLE * directionMod, 1);
        yield return execInfo.myBall.WaitForConfReady();
    }

    /// <summary>
    /// Takes an idle aim marker for this character, places it at the character, and slides it over
    /// 0.5 s with QuadOut. It slides to the target, or to the ring centre when rcvId is -1 or
    /// below. It then homes on the target's transform.
    /// </summary>
    private IEnumerator _IronStakeRestraint_Aim(IronStakeRestraintExecutionInfo execInfo)
    {
        Vector3 startPos = G_Transform.localPosition;
        execInfo.target = TargetAimManager.GetIdleObj(execInfo.myChrId);
        execInfo.target.transform.localPosition = startPos;
        execInfo.target.ManualActive();

        Vector3 endPos;
        if(execInfo.rcvId <= -1)
        {
            endPos = NIKU.RING_CENTER_POS3;
            // no target;
        }
        else
        {
            endPos = execInfo.rcvStatus.nowpos;
        }

        // Aim
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            Vector3 nextPos = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.QuadOut);
            execInfo.target.transform.localPosition = nextPos;
        }, 0.5f));

        // Aim
        if (execInfo.rcvId != -1)
        {
            execInfo.target.Homing(execInfo.rcvBall.G_Transform);        
        }
    }

    /// <summary>
    /// Every stake flies at once, each arcing higher than the last: stake 0 at 400, stake 2 at 500.
    /// The method waits until all have landed and vibrated.
    /// </summary>
    private IEnumerator _IronStakeRestraint_LaunchBullets(IronStakeRestraintExecutionInfo execInfo)
    {
        List<Coroutine> crList = new List<Coroutine>();

        // Prepare Projectile
        for (int i = 0; i < execInfo.ProjectileCount; i++)
        {
            execInfo.Projectiles[i].SetActive(true);
            // StakeRelativePos[i] gives each stake its own landing spot around the target.
            crList.Add(StartCoroutine(_IronStakeRestraint_BulletMovement(execInfo.Projectiles[i], 400 + i * 50, execInfo.StakeRelativePos[i], execInfo)));
        }

        yield return this.WaitForCoroutineGroup(crList);
    }

    /// <summary>
    /// Duration comes from a triangle path: the base is the straight distance and the peak is
    /// height. For a distance of 600 and a height of 400, the path is 2×√(300²+400²) = 1000, so
    /// duration = 1000 / TravelSpeed.
    /// </summary>
    private IEnumerator _IronStakeRestraint_BulletMovement(ComboSkillEffect<IronStakeBullet> projectile, float height, Vector2 relativePos, IronStakeRestraintExecutionInfo execInfo)
    {
        Vector2 originPos = projectile.localPosition;
        Vector2 endPos = execInfo.TargetPos + (Vector2.up * projectile.script.OffsetY) + relativePos;
        float travelDistance = Vector2.Distance(originPos, endPos);
        float totalDistance = 2 * Mathf.Sqrt(Mathf.Pow(travelDistance / 2, 2) + Mathf.Pow(height, 2));
        float travelDuration = totalDistance / execInfo.TravelSpeed;

        const float maxY = 490;

        float startAngle = 0;
        // 1800 degrees is five full turns. It spins negative when moving right and positive
        // otherwise.
        float endAngle = originPos.x < endPos.x ? -1800 : 1800;

        yield return Fade.FloatFade(_t =>
        {
            float easedTravelRate = NikuEase.Lerp(0, 1, _t, NikuEase.EASING.CubicOut);
            float yDelta = NikuEase.LerpWave(0, height, _t, NikuEase.EASINGWAVE.ExpoOutInWave, 1);
            // Base movement eases QuadOut toward the landing point, with the LerpWave arc height
            // added to it. Y is then capped at maxY.
            Vector2 nextPos = NikuEase.Lerp(originPos, execInfo.TargetPos + (Vector2.up * projectile.script.OffsetY) + relativePos, _t, NikuEase.EASING.QuadOut) + (Vector3.up * yDelta);
            nextPos.y = Mathf.Min(nextPos.y, maxY);
            projectile.localPosition = nextPos;

            float nextAngle = NikuEase.Lerp(startAngle, endAngle, _t, NikuEase.EASING.Linear);
            projectile.localRotation = Quaternion.Euler(Vector3.forward * nextAngle);
        }, travelDuration);

        // When there is a target, the stake is parented to the target's transform at relativePos
        // plus its offset, so it moves with the target. The hit is applied at the landing point.
        if (execInfo.rcvId >= 0)
        {
            projectile.obj.transform.SetParent(execInfo.rcvBall.transform);
            projectile.localPosition = relativePos + (Vector2.up * projectile.script.OffsetY);
            SeqBattle.Instance._IronStakeRestraint_ApplyHit(execInfo.myStatus, execInfo.rcvStatus, execInfo.TargetPos + relativePos);
        }

        // The aim marker is stopped by the first stake to land. Later stakes see it inactive and
        // skip the call.
        if(execInfo.target.IsActive)
            execInfo.target.Stop();

        yield return StartCoroutine(projectile.script.Vibrate(1, 10, 10));
    }

    /// <summary>
    /// Zeroes G_AtkComFrame, runs the clean-up, and sets CONF_READY last.
    /// </summary>
    private void _IronStakeRestraint_Finish(IronStakeRestraintExecutionInfo execInfo)
    {
        G_AtkComFrame = 0;
        _IronStakeRestraint_CleanUp(execInfo);
        SetConf(CONF_STS.CONF_READY, false);
    }

    private void _IronStakeRestraint_CleanUp(IronStakeRestraintExecutionInfo execInfo)
    {
        SeqBattle.ClrComboAtack(execInfo.myChrId);
        SeqBattle.SetCharaPat(execInfo.myChrId, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(execInfo.myChrId, -90.0);
        SeqBattle.SetCharaSpeed(execInfo.myChrId, 0);
        SetOffsetRotZ(0, false);
        SeqBattle.ClrComboUse(execInfo.myChrId);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(execInfo.myChrId, (ulong) ChrStatus.CHR_USESTS_SPABLON);
    }

    /// <summary>
    /// コンボ：矢を討つ☆
    /// </summary>
    public void SetComboMigGene()
    {
        // The info starts blank; MigGeneSetup initializes it inside the coroutine after one fixed
        // step.
        MigGeneComboInfo comboInfo = new MigGeneComboInfo();
        G_MoveWait = 0;
        StartCoroutine(StartComboMigGene(comboInfo));
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);

    }
    private IEnumerator StartComboMigGene(MigGeneComboInfo _comboInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        MigGeneSetup(_comboInfo);

        // Asks for four bullets. With fewer, the character waits 0.4 s and ends without jumping or
        // attacking.
        yield return StartCoroutine(CommonGetComboBullet(_comboInfo, 4));

        if (_comboInfo.BulletIdSet.Count() < 4)
        {
            yield return this.WaitForFixedSeconds(0.4f);
            EndComboMigGene(_comboInfo);
            yield break;
        }

        yield return StartCoroutine(MigGeneJumping(_comboInfo));
        yield return StartCoroutine(MigGeneAttackAction(_comboInfo));
        yield return StartCoroutine(MigGeneReturn(_comboInfo));

        EndComboMigGene(_comboInfo);
    }

    /// <summary>
    /// Stops idle, initializes the info, and records the post nearest the current position. It
    /// stores the head and body sprites so the jump, return and end steps can fade their alpha.
    /// </summary>
    private void MigGeneSetup(MigGeneComboInfo _comboInfo)
    {
        ChgChrIdleOFF();
        _comboInfo.Initialize(G_ObjIndex);
        _comboInfo.StartPost = GetNearestPost(_comboInfo.myStatus.nowpos2);
        _comboInfo.HeadSprite = headSprite;
        _comboInfo.BodySprite = bodySprite;
    }

    /// <summary>
    /// Squashes to 0.75 height and dips 17 units over 0.1 s. It then rises to JumpOffsetPos over
    /// 0.15 s while unsquashing, and after 0.1 s shrinks the shadow and fades the sprites out. Once
    /// all of these finish, the character and its effect overlays are hidden.
    /// </summary>
    private IEnumerator MigGeneJumping(MigGeneComboInfo _comboInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        List<Coroutine> coList = new List<Coroutine>();
        Vector3 initPos = chrStatus.nowpos;

        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            SetBodyScale(new Vector2(1, NikuEase.Lerp(1, 0.75f, _t, NikuEase.EASING.QuadOut)));
            Vector3 deltaPos = Vector3.down * NikuEase.Lerp(0, 17, _t, NikuEase.EASING.QuadOut);
            chrStatus.setNowPos(initPos + deltaPos, false);
        }, 0.1f));

        Vector2 endOffsetPos = Vector2.up * 20f;
        coList.Add(StartCoroutine(Fade.FloatFade((_t) =>
        {
            SetOffsetPos(NikuEase.Lerp(Vector2.zero, MigGeneComboConst.JumpOffsetPos, _t, NikuEase.EASING.QuadOut));
        }, 0.15f)));


        coList.Add(StartCoroutine(Fade.FloatFade((_t) =>
        {
            SetBodyScale(new Vector2(1, Fade.Lerp(0.75f, 1, _t, Easing.QuadIn)));
            Vector3 deltaPos = Vector3.down * Fade.Lerp(17, 0, _t, Easing.QuadIn);
            chrStatus.setNowPos(initPos + deltaPos, false);
        }, 0.1f)));

        yield return this.WaitForFixedSeconds(0.1f);

        coList.Add(StartCoroutine(ShadowScaleOut(0.15f, 0f, 0f, 0 , Easing.QuadIn)));
        coList.Add(StartCoroutine(Fade.FloatFade((_t) =>
        {
            float nextAlpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.Linear);
            _comboInfo.HeadSprite.alpha = nextAlpha;
            _comboInfo.BodySprite.alpha = nextAlpha;
        }, 0.15f)));

        yield return this.WaitForCoroutineGroup(coList);

        BackFireOFF();
        SetCharaDispOFF();
        MigGeneSetCharacterEffectDisp(_comboInfo.myStatus, false);
    }

    /// <summary>
    /// Turns every status overlay on or off with _mode. Conditional overlays are touched only while
    /// their status holds, so hiding and showing stay symmetric.
    /// </summary>
    private void MigGeneSetCharacterEffectDisp(ChrStatus _myStatus, bool _mode)
    {
        // 毒表示
        SetBatStatusEffectBaseDisp(_mode);

        // ステータス効果(状態異常)表示対応
        DispPoisonShade(_mode);

        // ステータスエフェクト表示対応
        SetStatusEffectBaseDisp(_mode);

        // ステータスアイコン表示対応
        SetStatusIconEffectBaseDisp(_mode);

		// 減衰シールド
        if (_myStatus.ChkArmor())
        {
            DispNikuNoCutainEffect(_mode);
        }

        // ファイヤ
        if (_myStatus.getDamageAttackUp() > 0)
        {
            DispGoukanoKusodikaraEffect(_mode);
        }

        if (_myStatus.ChkEvasionLimit())
        {
            DispEvasionEffect(_mode);
        }

        if (_myStatus.isStopAbility)
        {
            DispStopAbilityEffect(_mode);
        }

        if (_myStatus.ChkInitialAttackBuffLimit())
        {
            DispInitialAttackBuffEffect(_mode);
        }

        // カウンター能力表示
        if (StageDataManager.Instance.CheckAbilityCounterWithFixedDisplay(_myStatus))
        {
            DispCounterAbilityEffect(_mode);
        }

        if (_myStatus.BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STOP].FLAG)
        {
            _myStatus.chrLife.SetStopTimeOnOff(_mode,0); 
        }

        // ペトリファイド効果
        if (_myStatus.BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.PETRIFIED].FLAG)
        {
            _myStatus.chrLife.SetPetrifiedOnOff(_mode,0);
        }

        // PVPのときは敵キャラにマルチプレイマークをつける
        if (SeqBattle.isNotPvpMode)
        {
            // PVP切断時の名前表示
            if (SeqBattle.Instance.K_IsMultiplayerMode)
            {
                // マルチプレイヤー表示
                if (SeqBattle.ChkCharaPlayer(_myStatus.chrid))
                {
                    _myStatus.chrLife.MultiIconDisp(_mode);
                }
            }
        }
        else
        {
            if (SeqBattle.ChkMyClientPlayer(G_ObjIndex))
            { // 自分
                _myStatus.chrLife.MultiIconDisp(_mode);
            }
        }

        // SP表示
        SeqBattle.Instance.DispSpIconOnOff(G_ObjIndex, _mode);

        //-- 足元円対応のため、PVPの時のみ表示--//
        if (SeqBattle.GetBattleMode() == SeqBattle.SessionMode.PVP)
        {
            // 足元円対応
            if (_mode) FootCircleDispON();
            else FootCircleDispOFF();
        }

    }

    /// <summary>
    /// Bullets fly one at a time. Each waits for the previous to finish, and each uses the flight
    /// pattern at its position in BulletIdSet (0, 1, 2, 3) for its start and end points.
    /// </summary>
    private IEnumerator MigGeneAttackAction(MigGeneComboInfo _comboInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        int index = 0;
        foreach (int id in _comboInfo.BulletIdSet)
        {
            // [Client変更不可] 処理が入り次第SkillEventから生成された矢のゲームオブジェクトを代入する
            GameObject comboEffect = _getComboPrefab(false);
            if (comboEffect != null)
            {
                BulletManager.SetComboGameObject(id, comboEffect);
            }

            // CurrentPosList must be set before GetStartPos and GetEndPos are read on the next
            // line.
            _comboInfo.CurrentPosList = GetFlyingOrbitData(_comboInfo.GetCurrentFlyPattern(index));
            Vector2 startPos = _comboInfo.GetStartPos, endPos =_comboInfo.GetEndPos;
            double angle = NikuMath.GetPoint2Ang(startPos, endPos);
            SoundManagerUI.Instance.PlaySE(SeId.SE_132);
             yield return StartCoroutine(MigGeneMoveBullet(id, startPos, endPos, angle));
            ++index;
        }
    }

    /// <summary>
    /// Turns the bullet to the shot angle plus 90, scales it to 0.7, and moves it linearly over 0.4
    /// s. A hit check runs on every step with 70 and SE_22, and the bullet stops at the end.
    /// </summary>
    private IEnumerator MigGeneMoveBullet( int _bulletId, Vector2 _startPos, Vector2 _endPos, double _shootAngle)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //回転角度設定
        BulletManager.SetBulletRot(_bulletId, (float)_shootAngle + 90, Bullet.DIRTYPE.NONE);

        //スケール設定
        BulletManager.SetBulletScale(_bulletId, Vector2.one * 0.7f);

        //矢起動
        BulletManager.Instance.SetBulletActive(_bulletId);

        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            BulletManager.SetBulletPos(_bulletId, NikuEase.Lerp(_startPos, _endPos, _t, NikuEase.EASING.Linear));
            SeqBattle.Instance.ComboNowBulletPosHitCheckWithAddStatus(G_ObjIndex, _bulletId, 70, SeId.SE_22);
        }, 0.4f));

        BulletManager.StopBullet(_bulletId);
    }

    /// <summary>
    /// Mirrors MigGeneJumping: the display is turned back on first, then the shadow grows, the
    /// offset returns to zero, and the sprites fade in together over 0.15 s.
    /// </summary>
    private IEnumerator MigGeneReturn(MigGeneComboInfo _comboInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        List<Coroutine> coList = new List<Coroutine>();
        SetCharaDispON();
        MigGeneSetCharacterEffectDisp(_comboInfo.myStatus, true);

        coList.Add(StartCoroutine(ShadowScaleIn(0.15f, 0f, 0f , 0, Easing.QuadOut)));

        coList.Add(StartCoroutine(Fade.FloatFade((_t) =>
        {
            SetOffsetPos(NikuEase.Lerp(MigGeneComboConst.JumpOffsetPos, Vector2.zero, _t, NikuEase.EASING.QuadIn));
        }, 0.15f)));

        coList.Add(StartCoroutine(Fade.FloatFade((_t) =>
        {
            float nextAlpha = NikuEase.Lerp(0, 1, _t, NikuEase.EASING.Linear);
            _comboInfo.HeadSprite.alpha = nextAlpha;
            _comboInfo.BodySprite.alpha = nextAlpha;
        }, 0.15f)));

        yield return this.WaitForCoroutineGroup(coList);
    }

    /// <summary>
    /// Restores display, alpha and shadow unconditionally. The abort path, which never hid the
    /// character, and the full path both end in the same state.
    /// </summary>
    private void EndComboMigGene(MigGeneComboInfo _comboInfo)
    {
        SetCharaDispON();
        _comboInfo.HeadSprite.alpha = 1;
        _comboInfo.BodySprite.alpha = 1;
        ClearShadowScale();
        MigGeneSetCharacterEffectDisp(_comboInfo.myStatus, true);

        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90.0);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
        SeqBattle.ClrComboUse(G_ObjIndex);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(G_ObjIndex, (ulong)ChrStatus.CHR_USESTS_SPABLON);
        SetConf(CONF_STS.CONF_READY, false);
    }

    /// <summary>
    /// コンボ：パワー
    /// </summary>
    public void SetCombo_OriginalMagnetPower()
    {
        // G_MoveWait takes PolaNailAttackRadius here, unlike the other combos, which zero it.
        G_MoveWait = PolaNailAttackRadius;
        ChgChrIdleOFF();
        OriginalMagnetPowerInfo execInfo = new OriginalMagnetPowerInfo();
        execInfo.Initialize(G_ObjIndex);
        // The effect is created under ParticleEffect and is destroyed when the combo ends.
        execInfo.magnetPowerEffect = new ComboSkillEffect<OriginalMagnetPowerEffect>(ParticleEffect.Instance.gameObject, execInfo.myBall, ChrBall.ComboSkillEffectPrefabType.Main);
        StartCoroutine(_StartCombo_OriginalMagnetPower(execInfo));
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    /// <summary>
    /// Runs while shtStatus still moves. Frames where it is warping are skipped without a hit check
    /// or rotation.
    /// </summary>
    private IEnumerator _StartCombo_OriginalMagnetPower(OriginalMagnetPowerInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        execInfo.magnetPowerEffect.SetActive(true);
        SoundManagerUI.Instance.PlaySE(SeId.SE_51);
        execInfo.magnetPowerEffect.script.SetChrStatuses(execInfo.myStatus, execInfo.shtStatus);
        execInfo.magnetPowerEffect.script.Show();

        while (execInfo.shtStatus.getMoveSpd() > 0)
        {
            if (execInfo.shtStatus.chrBall.isConfExWarpOrExWarpEnd)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
                continue;
            }

            // One hit check, then six fixed steps of turning toward shtStatus, so hits are checked
            // at most once every six steps.
            SeqBattle.Instance.OriginalMagnetPowerHitCheck(execInfo.myChrId, execInfo.shtStatus.chrid, 15f);

            for (int i = 0; i < 6; i++)
            {
                // GetAngleZ of the vector to shtStatus plus 90 turns the character to face it. For
                // a target straight to the right (0°), the rotation is 90°.
                float deltaAngle = Vector3Extensions.GetAngleZ(execInfo.shtStatus.nowpos - execInfo.myStatus.nowpos) + 90;
                execInfo.myBall.SetOffsetRotZ(deltaAngle);
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }

        // Hides the effect and holds 0.3 s before resetting the rotation and ending.
        execInfo.magnetPowerEffect.script.Hide();
        yield return this.WaitForFixedSeconds(0.3f);
        execInfo.myBall.SetOffsetRotZ(0);
        _EndCombo_OriginalMagnetPower(execInfo);
    }

    /// <summary>
    /// Destroys the effect, then resets the battle state like the other combos. It does not call
    /// ClrComboAtack.
    /// </summary>
    private void _EndCombo_OriginalMagnetPower(OriginalMagnetPowerInfo execInfo)
    {
        execInfo.magnetPowerEffect.Destroy();
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90.0);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
        SeqBattle.ClrComboUse(G_ObjIndex);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(G_ObjIndex, (ulong)ChrStatus.CHR_USESTS_SPABLON);
        SetConf(CONF_STS.CONF_READY, false);
    }

    /// <summary>
    /// 追撃
    /// </summary>
    public void SetCombo_FollowUpAttack()
    {
        // 前処理
        _FollowUpAttack_Preparation();
        // The preparation has already marked HIGHPRI and CONF_GENERALCOMBOWAIT before the
        // coroutine starts.
        StartCoroutine(_StartCombo_FollowUpAttack());
    }

    /// <summary>
    /// コンボ追撃開始
    /// </summary>
    private IEnumerator _StartCombo_FollowUpAttack()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Registers with the ring follow manager after one fixed step, then runs the follow-up and
        // its end in order.
        SeqBattle.Instance.G_RingFollowManager.AddFollowChara(G_ObjIndex);
        yield return StartCoroutine(_ExecCombo_FollowUpAttack());
        _EndCombo_FollowUpAttack();
    }

    /// <summary>
    /// 追撃の前処理
    /// </summary>
    private void _FollowUpAttack_Preparation()
    {
        // Zeroes the move wait and attack counters, with the attack index at 1, then marks HIGHPRI
        // and the combo-wait conf.
        G_MoveWait = 0;
        G_AtkComCnt = 0;
        G_AtkComFrame = 0;
        G_AtkComIndex = 1;
        SeqBattle.SetCharaStatus(G_ObjIndex, (ulong)ChrStatus.CHR_USESTS_HIGHPRI);
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }
}
