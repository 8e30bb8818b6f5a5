/*
 * Runs several combo attacks for a battle character ball as state steps and coroutines that move
 * the character, aim a cursor, run hit checks and then reset the character. Each combo entry
 * method prepares an info object from G_ObjIndex, switches the state to CONF_GENERALCOMBOWAIT and
 * starts a coroutine that waits for AURA_BASE_TIME before its phases run in a fixed order. The
 * phases share the info object and the G_Move*, G_AimTransform and G_AtkCom* fields of this
 * partial class. Each combo ends by clearing its combo flags and status bits, restoring the WAIT
 * pattern, direction and speed, and setting CONF_READY.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;
using Beltelio;

/// <summary>
/// あらゆる称号のボールを制御するクラス
/// </summary>
public partial class ChrBall : UIPartsBase
{
    #region EndCombo
    /// <summary>
    /// ロングナイフ・ブーメランコンボの終了処理
    /// </summary>
    private void EndComboLongHornBoomerang (LongHornBoomerangExecutionInfo execInfo)
    {
        // Releases the info object's resources before the character's combo flags are cleared, so
        // no per-combo object outlives the combo.
        execInfo.CleanUp ();
        SeqBattle.ClrComboAtack (G_ObjIndex);
        SeqBattle.SetCharaPat (G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir (G_ObjIndex, -90.0);
        SeqBattle.SetCharaSpeed (G_ObjIndex, 0.0);
        SeqBattle.ClrComboUse (G_ObjIndex);		//コンボ使用完了
        ChgChrIdleON ();		//ガめて表示
        // Clears status bit 8388608; the other combo finishers in this class clear the same bit.
        SeqBattle.ClrCharaStatus (G_ObjIndex, 8388608ul);
        // Setting CONF_READY last hands the character back to the normal state machine only after
        // every reset above has been applied.
        SetConf (CONF_STS.CONF_READY);
    }
    #endregion
    #region PoisonNeedle

    /// <summary>
    /// Counts down G_MoveWait each frame and, when it reaches zero, sets up the drop in one step:
    /// it places the aim marker, records start and end points, sets the speed, starts the jump and
    /// rotates the needle along its path. A G_TargetID of -1 means no target, so the aim uses the
    /// ring centre and the drop ends at (0, 65, 0).
    /// </summary>
    void _ChrBallSub_PoisonNeedleDropWait ()
    {
        G_MoveWait -= Time.deltaTime;
        if( G_MoveWait <= 0.0f ){
            if (G_AimTransform != null) {
                Vector3 targetPos;
                if (G_TargetID == -1) {
                    targetPos = NIKU.RING_CENTER_POS3;
                } else {
                    targetPos = SeqBattle.GetCharaPosi (G_TargetID);
                }
                G_AimTransform.localPosition = targetPos;
            }
            // G_MoveST is read by the DropAttack step on every frame as the fixed start of the
            // interpolation.
            G_MoveST = G_Transform.localPosition;	//初期位置記録

            // 目標位置初期化
            Vector3 targetPosi;
            if (G_TargetID == -1) {
                targetPosi = Vector3.up * 65f;
            } else {
                targetPosi = SeqBattle.GetCharaPosi (G_TargetID);	//目標に近づく
            }
            G_MoveED = targetPosi;
            // Set Drop Speed
            G_MoveSPD = 5f;
            // G_MoveFRM starts above zero, so the drop does not begin from the exact start point;
            // with speed 5 it starts at about 0.083.
            G_MoveFRM = 0.01656659f * G_MoveSPD;

            G_JumpBody.SetJump (64f, G_MoveSPD, 1);
            SeqBattle.SetCharaPat (G_ObjIndex, NIKU_ENUMS.DISPPAT.ATACK);
            float ang = (float)NikuMath.GetPoint2Ang (G_MoveST, G_MoveED);		// 角度の計算
            // Adds 90 degrees to the start-to-end angle so the needle's art points along its
            // direction of travel.
            SetOffsetRotZ (ang + 90.0f, false);	// 矢の落下方向
            SetConf (CONF_STS.CONF_POISONNEEDLE_DROPATTACK);		//次へ
        }
    }
    /// <summary>
    /// 落下時当たり判定有タイミング
    /// </summary>
    void _ChrBallSub_PoisonNeedleDropAttack ()
    {
        float vx = 0f;
        float vy = 0f;
        // Progress advances by G_MoveSPD per second; starting at about 0.083 with speed 5 it
        // reaches 1 in roughly 0.18 s, and at 1 or more the position snaps exactly to G_MoveED.
        if ((G_MoveFRM += Time.deltaTime * G_MoveSPD) >= 1.0f) {
            vx = G_MoveED.x;
            vy = G_MoveED.y;
        } else {
            vx = G_MoveST.x + (G_MoveED.x - G_MoveST.x) * G_MoveFRM;
            vy = G_MoveST.y + (G_MoveED.y - G_MoveST.y) * G_MoveFRM;
        }
        Vector3 movePos = new Vector3 (vx, vy, G_Transform.localPosition.z);
        SeqBattle.SetCharaPosi (G_ObjIndex, movePos);
        // The velocity uses the base speed and the fixed start-to-end angle, so the direction
        // stays constant for the whole drop.
        SeqBattle.SetCharaVect (G_ObjIndex, SeqBattle.GetBaseSpd (), NikuMath.GetPoint2Ang (G_MoveST, G_MoveED));
        
        // The hit check runs once, on the frame the needle arrives, and never during the flight.
        if( G_MoveFRM >= 1.0f ){	//到着
            SeqBattle.Instance._PoisonNeedleElbowAttackHitCheck (G_ObjIndex);
            SetConf (CONF_STS.CONF_POISONNEEDLE_DROPEND);	//次へ
        }
    }
    /// <summary>
    /// 落下終わった時のモーション
    /// </summary>
    void _ChrBallSub_PoisonNeedleDropEnd ()
    {
        // Sets the pause that the CONF_COMBORETST step reads next.
        G_MoveWait = 0.3f;
        SeqBattle.SetCharaPat (G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SetOffsetRotZ (0f); // 角度を戻す
        SetConf (CONF_STS.CONF_COMBORETST);
        // Clears status bit 131072, the same bit that the FinalDropKick and ThunderSpear setups
        // set.
        SeqBattle.ClrCharaStatus(G_ObjIndex, 131072ul);
    }
    #endregion
    #region CrowBeak

    public void SetCombo_DragonBite ()
    {
        // DragonBite reuses the CrowBeak pipeline: a DragonBiteExecutionData is passed where
        // CrowBeakExecutionData is expected.
        CrowBeakExecutionData execData = new DragonBiteExecutionData ();
        _CrowBeak_Preparation (execData);

        SetConf (CONF_STS.CONF_GENERALCOMBOWAIT);
        StartCoroutine (_StartCombo_CrowBeak (execData));
    }

    /// <summary>
    /// Runs the shared CrowBeak animation setup, then lifts the animation object of each boss
    /// target by that boss's sizeH. Non-boss targets keep the position the CrowBeak setup gave
    /// them.
    /// </summary>
    void _DragonBite_AnimPrepWithTarget (CrowBeakExecutionData execData)
    {
        _CrowBeak_AnimPrepWithTarget (execData);
        execData.enemyIndexToAnimationObjectDictionary.ForEach ((kvp) => {
            ChrStatus status = SeqBattle.GetChrStatus (kvp.Key);
            if (status.isBoss) {
                float scale = RingCashManager.GetCharaSize (kvp.Key);
                Vector3 offset = Vector3.up * status.sizeH;
                kvp.Value.gameObject.transform.localPosition = offset;
            }
        });
    }

    /// <summary>
    /// Waits 0.5 s, then starts ClearUp on every animation object at the same time. It finishes
    /// only when all of them are done, so the overall time is that of the slowest one.
    /// </summary>
    IEnumerator _DragonBite_PostExecution (CrowBeakExecutionData execData)
    {
        yield return this.WaitForFixedSeconds (0.5f);

        List<Coroutine> coList = new List<Coroutine> ();
        execData.enemyIndexToAnimationObjectDictionary.ForEach ((kvp) => {
            coList.Add (kvp.Value.ClearUp ());
        });
        yield return this.WaitForCoroutineGroup (coList);
    }

    // 標的ごとの噛みつき: DragonBitePeckRoutine が NumberOfPeck 回、0.2秒おきに噛む
    IEnumerator DragonBiteBite (CrowBeakExecutionData execData)
    {
        // Returns an enumerator object rather than a compiler-built iterator, so the biting steps
        // live in DragonBitePeckRoutine, which holds this ball as owner.
        return new DragonBitePeckRoutine { execData = execData, execDataArg = execData, owner = this };
    }
    #endregion

    #region HeadbuttTodome
    public void SetCombo_HeadbuttTodome ()
    {
        HeadbuttInfoTodome execInfo = new HeadbuttInfoTodome ();
        _HeadbuttTodome_Preparation (execInfo);

        // StartComboHeadbuttTodome counts G_MoveWait down, so this sets the delay before the
        // headbutt.
        G_MoveWait = AURA_BASE_TIME;
        SetConf (CONF_STS.CONF_GENERALCOMBOWAIT);
        StartCoroutine (StartComboHeadbuttTodome (execInfo));
    }

    IEnumerator StartComboHeadbuttTodome (HeadbuttInfoTodome execInfo)
    {
        // Inside a FixedUpdate-paced loop Time.deltaTime reports the fixed step, so the countdown
        // follows physics time.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        while (G_MoveWait > 0.0f) {
            G_MoveWait -= Time.deltaTime;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        // With no homing target the combo ends at once, without any movement.
        if (execInfo.targetId == -1) {
            EndComboHeadbuttTodome (execInfo);
            yield break;
        }
        // The phases run in sequence, each waiting for the one before: approach, headbutt, then
        // return to the initial position.
        yield return StartCoroutine (_HeadbuttTodome_GetClose (execInfo));
        yield return StartCoroutine (_HeadbuttTodome_Headbutt (execInfo));
        yield return StartCoroutine (_HeadbuttTodome_Return (execInfo));
        EndComboHeadbuttTodome (execInfo);
    }

    void _HeadbuttTodome_Preparation (HeadbuttInfoTodome execInfo)
    {
        execInfo.Initialize (this.G_ObjIndex);
        execInfo.targetId = SeqBattle.GetHomingAttackTarget ();
    }

    /// <summary>
    /// Tilts back and drifts away from the enemy over 1.5 s, then looks up the target again. If one
    /// is found, it sets draw priority, shows the aim and dashes beside the target in 0.2 s;
    /// otherwise it only straightens up.
    /// </summary>
    IEnumerator _HeadbuttTodome_GetClose (HeadbuttInfoTodome execInfo)
    {
        Vector3 targetPosition = execInfo.MyPositionBesideTarget;
        float angle = 0f;
        Vector3 footPosition = execInfo.MyFootPosition;
        float startAngle = angle;
        execInfo.myBall.SetOffsetRotZ (execInfo.PullBackAngle);
        SeqBattle.SetCharaPat (G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.myBall.ChgChrIdleOFF ();
        float wkPullBackAngle = execInfo.PullBackAngle;
        Vector3 wkStartPos = execInfo.myStatus.nowpos;
        // The side is mirrored: an enemy on the right gives -1, pulling the ball left. With sizeH
        // 40 the drift ends 28 units away from the enemy and 8 units down.
        float turnDirection = -1f;
        if (execInfo.IsEnemyOnRight) {
            turnDirection = -1f;
        } else {
            turnDirection = 1f;
        }
        Vector3 moveEndPos = new Vector3 (execInfo.myStatus.sizeH * 0.7f * turnDirection, execInfo.myStatus.sizeH * -0.2f, 0);
        yield return StartCoroutine (Fade.FloatFade ((_t) => {
            float anglet = Fade.Lerp (0f, wkPullBackAngle, _t, Easing.CubicInOut);
            execInfo.myBall.SetOffsetRotZ (anglet);
            // The two axes use different easing, eased horizontally and linear vertically, so the
            // drift curves.
            Vector3 movet = new Vector3 (Fade.Lerp (0, moveEndPos.x, _t, Easing.CubicInOut),
                Fade.Lerp (0, moveEndPos.y, _t, Easing.Linear), 0f);
            execInfo.myStatus.setNowPos (wkStartPos + movet);
        }, 1.5f));
        execInfo.TargetId = SeqBattle.GetHomingAttackTarget ();
        if (execInfo.targetId != -1) {
            yield return StartCoroutine (_HeadbuttTodome_ChangePriority (true, execInfo));
            // Reads the spot beside the target again, since the target may have moved during the
            // 1.5 s pull-back.
            targetPosition = execInfo.MyPositionBesideTarget;
            yield return StartCoroutine (_HeadButtTodome_MoveAim (execInfo));
            execInfo.myBall.SetOffsetRotZ (0f);
            execInfo.myBall.SetHeadOnlyAngle (0f);
            yield return StartCoroutine (Fade.FloatFade ((_t) => {
                // QuadIn on x and QuadOut on y make the rise come first and the sideways rush
                // last, so the dash curves into the target.
                float postx = Fade.Lerp (execInfo.initialPos.x, targetPosition.x, _t, Easing.QuadIn);
                float posty = Fade.Lerp (execInfo.initialPos.y, targetPosition.y, _t, Easing.QuadOut);
                Vector3 movet = new Vector3 (postx, posty, targetPosition.z);
                execInfo.myStatus.setNowPos (movet);
            }, 0.2f));
        } else {
            execInfo.myBall.SetOffsetRotZ (0f);
            execInfo.myBall.SetHeadOnlyAngle (0f);
        }
    }

    /// <summary>
    /// Rotates the body around its foot at radius sizeH in two phases: a 0.1 s wind-up to
    /// PullBackAngle, then a 0.05 s swing to HeadbuttAngle with the head turning half as far. At
    /// the end of the swing it applies hit stop and a screen bounce, runs the hit check, waits,
    /// then resets every angle to zero.
    /// </summary>
    IEnumerator _HeadbuttTodome_Headbutt (HeadbuttInfoTodome execInfo)
    {
        Vector3 startPos = execInfo.MyPositionBesideTarget;
        Vector3 footPosition = execInfo.MyFootPosition;
        float angle = 0f;
        float startAngle = angle;
        yield return StartCoroutine (Fade.FloatFade ((_t) => {
            angle = Fade.Lerp (startAngle, execInfo.PullBackAngle, _t, Easing.CubicOut);

            // The position is the foot position plus an up vector rotated by the current angle, so
            // the foot stays fixed while the ball tips.
            Vector3 posOffset = Vector3Extensions.GetZRotated (Vector3.up, angle) * execInfo.myStatus.sizeH;
            execInfo.myBall.SetOffsetRotZ (angle);
            execInfo.myStatus.nowpos = footPosition + posOffset;
        }, 0.1f));
        // The swing starts from wherever the wind-up actually ended, so it continues smoothly from
        // that angle.
        startAngle = angle;
        execInfo.myBall.SetCharaVibe (0.9f);
        yield return StartCoroutine (Fade.FloatFade ((_t) => {
            angle = Fade.Lerp (startAngle, execInfo.HeadbuttAngle, _t, Easing.CubicIn);
            Vector3 posOffset = Vector3Extensions.GetZRotated (Vector3.up, angle) * execInfo.myStatus.sizeH;
            execInfo.myBall.SetOffsetRotZ (angle);
            execInfo.myBall.SetHeadOnlyAngle (angle * 0.5f);
            execInfo.myStatus.nowpos = footPosition + posOffset;
        }, 0.05f));
        // The hit stop and bounce effect are triggered just before the hit check so they match the
        // moment of impact.
        HitStop.Instance.SetHitStopRaw (execInfo.myChrId, 0.3f);
        SeqBattle.Instance.InstanceG_BoundEffect.SetBoundEx (25, 0.3f);
        SeqBattle.Instance._HeadbuttTodome_AttackHitCheck (execInfo.myChrId, execInfo.targetId);
        yield return this.WaitForFixedSeconds (DH_SCA_1STDOWN);
        execInfo.myBall.ClrCharaVibe ();
        angle = 0f;
        execInfo.myBall.SetOffsetRotZ (angle);
        execInfo.myBall.SetHeadOnlyAngle (0f);
        execInfo.myBall.SetBodyOnlyAngle (0f);
    }

    IEnumerator _HeadbuttTodome_Return (HeadbuttInfoTodome execInfo)
    {
        // Starts from the current position, not a stored one, because the headbutt leaves the ball
        // off its beside-target spot.
        Vector3 startPos = execInfo.myStatus.nowpos;
        yield return StartCoroutine (Fade.FloatFade ((_t) => {
            execInfo.myStatus.setNowPos (Fade.Lerp (startPos, execInfo.initialPos, _t, Easing.Linear));
        }, 0.35f));
        execInfo.myBall.ChgChrIdleON ();
    }

    IEnumerator ForceEndComboHeadbuttTodome (HeadbuttInfoTodome execInfo)
    {
        // A way to end the combo after only the aura delay, skipping every movement phase.
        yield return this.WaitForFixedSeconds (AURA_BASE_TIME);
        EndComboHeadbuttTodome (execInfo);
    }

    void EndComboHeadbuttTodome (HeadbuttInfoTodome execInfo)
    {
        execInfo.CleanUp ();
        SeqBattle.ClrComboAtack (G_ObjIndex);
        SeqBattle.SetCharaPat (G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir (G_ObjIndex, -90.0);
        SeqBattle.SetCharaSpeed (G_ObjIndex, 0.0);
        SeqBattle.ClrComboUse (G_ObjIndex);		//コンボ使用完了
        ChgChrIdleON ();		//ガめて表示
        SeqBattle.ClrCharaStatus (G_ObjIndex, 8388608ul);
        SetConf (CONF_STS.CONF_READY);
    }

    /// <summary>
    /// Takes an idle aim marker for this character and tweens it from the ball to the target in 0.1
    /// s. After 0.15 s it starts the removal coroutine without waiting for it, so the combo carries
    /// on while the marker is still showing.
    /// </summary>
    IEnumerator _HeadButtTodome_MoveAim (HeadbuttInfoTodome execInfo)
    {
        TargetAim tmpTargetAim = TargetAimManager.GetIdleObj (execInfo.myChrId);
        tmpTargetAim.ManualActive ();
        tmpTargetAim.transform.localPosition = G_Transform.localPosition;
        // G_AimTransform is a field shared with other combos in this class, and the removal step
        // clears whatever marker it holds at that time.
        G_AimTransform = tmpTargetAim.transform;
        if ( G_AimTransform != null ){
            Vector3 fromVec = G_Transform.localPosition;
            Vector3 toVec = execInfo.TargetPosition;
            TweenPosition tmpTween = G_AimTransform.GetComponent<TweenPosition> ();
            if (tmpTween != null) {
                tmpTween.from = new Vector3 (fromVec.x, fromVec.y, 0);
                tmpTween.to = new Vector3 (toVec.x, toVec.y, 0);
                tmpTween.duration = 0.1f;
                tmpTween.ResetToBeginning ();
                tmpTween.PlayForward ();
            }
        }
        yield return this.WaitForFixedSeconds (0.15f);
        StartCoroutine (_HeadButt_RemoveAim (execInfo));
    }

    IEnumerator _HeadButt_RemoveAim (HeadbuttInfoTodome execInfo)
    {
        // Hides the marker 0.2 s after it is scheduled, which is about 0.35 s after the aim
        // appeared.
        yield return this.WaitForFixedSeconds (0.2f);
        if (G_AimTransform != null) {
            G_AimTransform.gameObject.SetActive (false);
            G_AimTransform = null;
        }
    }

    /// <summary>
    /// Waits until the end of the frame, then gives the attacker and the target opposite
    /// priorities, 856 and 848, in the order set by _isAtkInFront. Nothing changes unless both
    /// balls exist.
    /// </summary>
    IEnumerator _HeadbuttTodome_ChangePriority (bool _isAtkInFront, HeadbuttInfoTodome _param)
    {
        if (_param.myBall != null && _param.TargetBall != null) {
            yield return YieldInstructionCache.WaitForEndOfFrame;
            if (_isAtkInFront) {
                _param.myBall.SetPriority (856);
                _param.TargetBall.SetPriority (848);
            } else {
                _param.myBall.SetPriority (848);
                _param.TargetBall.SetPriority (856);
            }
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }
    #endregion

    #region FinalDropKick
    
    /// <summary>
    /// 最後のドロップキックコンボを発動
    /// </summary>
    public void SetCombo_FinalDropKick ()
    {
        FinalDropKickInfo execInfo = new FinalDropKickInfo ();
        execInfo.Initialize (G_ObjIndex);
        // The setup sets status bit 131072, and FinalDropKickFinish clears it again.
        _FinalDropKickSetup (execInfo);
        StartCoroutine (FinalDropKickMain (execInfo));
    }

    /// <summary>
    /// After the aura delay it takes a homing target. With a target it aims, jumps to the corner
    /// post farthest from the target, kicks and returns; without one it goes straight to the
    /// finish. The finish runs on both paths.
    /// </summary>
    IEnumerator FinalDropKickMain (FinalDropKickInfo execInfo)
    {
        yield return this.WaitForFixedSeconds (AURA_BASE_TIME);
        execInfo.targetId = SeqBattle.GetHomingAttackTarget ();

        if (execInfo.targetId != -1) {
            yield return StartCoroutine (FinalDropKickCursorAim (execInfo));
            yield return StartCoroutine (FinalDropKickJumpToFarthestPost (execInfo));
            yield return StartCoroutine (FinalDropKickAttack (execInfo));
            yield return StartCoroutine (FinalDropKickReturn (execInfo));
        }
        FinalDropKickFinish (execInfo);
    }

    /// <summary>
    /// ドロップキック準備
    /// </summary>
    void _FinalDropKickSetup (FinalDropKickInfo _execInfo)
    {
        G_MoveWait = 0f;

        // Resets the attack frame counter and attack order so the combo starts from its first
        // attack.
        G_AtkComFrame = 0f;	// Frame count reset
        G_AtkComIndex = 1;	// attack order reset
        SeqBattle.SetCharaStatus (_execInfo.myChrId, 131072ul);

        SetConf (CONF_STS.CONF_GENERALCOMBOWAIT);
    }

    /// <summary>
    /// ドロップキック終了
    /// </summary>
    void FinalDropKickFinish (FinalDropKickInfo _execInfo)
    {
        G_AtkComFrame = 0f;

        SeqBattle.ClrComboAtack (G_ObjIndex);
        SeqBattle.SetCharaPat (G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir (G_ObjIndex, -90.0);
        SeqBattle.SetCharaSpeed (G_ObjIndex, 0.0);
        SeqBattle.ClrComboUse (G_ObjIndex);		//コンボ使用完了
        ChgChrIdleON ();		//ガめて表示
        SeqBattle.ClrCharaStatus (G_ObjIndex, 8388608ul);
        // Clears bit 131072 as well as the common 8388608, undoing what _FinalDropKickSetup set.
        SeqBattle.ClrCharaStatus (G_ObjIndex, 131072ul);
        SetConf (CONF_STS.CONF_READY);
    }
    
    /// <summary>
    /// ドロップキック時の照準を合わせる
    /// </summary>
    IEnumerator FinalDropKickCursorAim (FinalDropKickInfo execInfo)
    {
        // The marker stays shown after this step; FinalDropKickAttack hides it through
        // TargetAimManager.DispObj once the kick lands.
        TargetAim tmpTargetAim = TargetAimManager.GetIdleObj (execInfo.myChrId);
        tmpTargetAim.ManualActive ();
        tmpTargetAim.transform.localPosition = this.G_Transform.localPosition;
        G_AimTransform = tmpTargetAim.transform;
        if (G_AimTransform != null) {
            TweenPosition tmpTween = G_AimTransform.GetComponent<TweenPosition> ();
            if (tmpTween != null) {
                tmpTween.from = this.G_Transform.localPosition;
                tmpTween.to = execInfo.targetPos;
                tmpTween.duration = 0.1f;
                tmpTween.ResetToBeginning ();
                tmpTween.PlayForward ();
            }
        }
        yield return this.WaitForFixedSeconds (0.2f);
    }

    /// <summary>
    /// ドロップキック照準カーソルをクリア
    /// </summary>
    void _FinalDropKickCursorClear (FinalDropKickInfo _execInfo)
    {
        if( G_AimTransform != null ){
            G_AimTransform.gameObject.SetActive (false);
            G_AimTransform = null;
        }
    }

    /// <summary>
    /// ドロップキック時に一番遠いポストにジャンプ
    /// </summary>
    IEnumerator FinalDropKickJumpToFarthestPost (FinalDropKickInfo _execInfo)
    {
        _execInfo.myBall.BottomFireON ();
        // Picks the post farthest from the target and stops 2 × sizeH short of it, leaving room to
        // swing around the post.
        Vector3 targetPostPos = this.GetFarthestPostPos (_execInfo.targetPos);
        Vector3 toPostDir = (targetPostPos - _execInfo.myStatus.nowpos).normalized;
        Vector3 moveTargetPos = targetPostPos - toPostDir * _execInfo.myStatus.sizeH * 2f;
        _execInfo.myStatus.SetCharaPat (NIKU_ENUMS.DISPPAT.ATACK);
        float jumpAngle = Vector3Extensions.GetAngle (toPostDir) + 90f;
        _execInfo.myBall.SetOffsetRotZ (jumpAngle);

        Vector3 startPos = _execInfo.myStatus.nowpos;
        // The duration scales with the distance, so the jump always moves at the same speed
        // whatever the distance.
        float duration = Vector2.Distance (startPos, moveTargetPos) / DH_BULLETSTART_HEIGHT;
        SoundManagerUI.Instance.PlaySE (SeId.SE_57);
        yield return StartCoroutine (Fade.FloatFade ((_t) => {
            Vector3 posOffset = Fade.Lerp (startPos, moveTargetPos, _t, Easing.QuadOut);
            _execInfo.myStatus.setNowPos (posOffset, true);
            // Hit checks run on every step of the jump, so the ball can hit characters in its
            // path.
            SeqBattle.Instance.FinalDropKickHitCheck (_execInfo.myChrId);
        }, duration));
        SoundManagerUI.Instance.PlaySE (SeId.SE_57);
        // The kick angle points from the post toward the target, offset by SPREAD_BULLET_ANGLE.
        float kickAngle = Vector3Extensions.GetAngle (targetPostPos - _execInfo.targetPos) + 90f;
        kickAngle += SPREAD_BULLET_ANGLE;
        yield return this.WaitForFixedSeconds (0.05f);
        SoundManagerUI.Instance.PlaySE (SeId.SE_27);
        yield return StartCoroutine (Fade.FloatFade ((_t) => {
            float anglet = Fade.Lerp (jumpAngle, kickAngle, _t, Easing.Linear);
            // Rotates the ball around the post at radius 2 × sizeH, from the jump angle to the
            // kick angle, over 0.3 s.
            Vector3 posOffset = Vector2Extensions.GetRotated (Vector2.up, anglet) * _execInfo.myStatus.sizeH * 2f;
            Vector3 moveTargetPost = targetPostPos + posOffset;
            _execInfo.myBall.SetOffsetRotZ (anglet);
            _execInfo.myStatus.setNowPos (moveTargetPost, true);
            SeqBattle.Instance.FinalDropKickHitCheck (_execInfo.myChrId);
        }, 0.3f));
    }

    /// <summary>
    /// ポスト位置のうち一番遠い物を返す
    /// </summary>
    Vector2 GetFarthestPostPos (Vector2 position)
    {
        // Element 0 seeds the result, so PostPosList must hold at least one post. With a strict
        // greater-than, a tie keeps the earlier post.
        Vector3 result = NIKU.PostPosList [0];
        float enemyToPostDistMax = 0f;
        NIKU.PostPosList.ForEach ((Vector2 aPostPos) => {
            // Example: for position (0, 0), posts at (-300, 100) and (300, -200) are about 316 and
            // 361 away, so the second is returned.
            float enemyToPostDist = Vector2.Distance (aPostPos, position);
            if (enemyToPostDist > enemyToPostDistMax) {
                result = aPostPos;
                enemyToPostDistMax = enemyToPostDist;
            }
        });
        return result;
    }

    /// <summary>
    /// ドロップキック本体
    /// </summary>
    IEnumerator FinalDropKickAttack (FinalDropKickInfo _execInfo)
    {
        _execInfo.myStatus.SetCharaPat (NIKU_ENUMS.DISPPAT.WAIT);
        Vector3 startPos = _execInfo.myStatus.nowpos;
        Vector3 endPos = _execInfo.targetPos;
        float kickAngle = Vector3Extensions.GetAngle (endPos - startPos) + 90f;
        _execInfo.myBall.SetOffsetRotZ (kickAngle);
        // Counts fixed steps spent at the target; the kick ends after 10 such steps.
        _execInfo.waitCount = 10;

        // Distance per fixed step; with a 0.02 s step this is 35 units.
        float initialSpeed = 1750.0f * Time.fixedDeltaTime;

        while (_execInfo.waitCount > 0) {
            SeqBattle.Instance.FinalDropKickHitCheck (_execInfo.myChrId);
            float toTargetDist = Vector2.Distance (endPos, _execInfo.myStatus.nowpos2);
            Vector2 moveVector = (endPos.ToVector2 () - _execInfo.myStatus.nowpos2).normalized;
            float movePerFrame = initialSpeed;
            // Slows down within 150 units of the target: at 75 units the step is 35 × (0.2 + 0.8 ×
            // 0.5) = 21, and it never drops below 20% of full speed.
            if (toTargetDist < 150f) {
                movePerFrame *= 0.2f + 0.8f * toTargetDist / 150f;
            }
            // The step is clamped to the remaining distance, so the ball lands exactly on the
            // target and never overshoots.
            moveVector *= Mathf.Min (movePerFrame, toTargetDist);
            _execInfo.myStatus.addNowPos (moveVector);
            // Once the ball is at the target the distance is zero, so each later step counts down;
            // the ball stays there and runs hit checks for 10 steps.
            if (toTargetDist < movePerFrame) {
                _execInfo.waitCount--;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        TargetAimManager.DispObj (false, _execInfo.myChrId);
        _execInfo.myBall.BottomFireOFF ();
    }

    /// <summary>
    /// ドロップキック終了時の戻り
    /// </summary>
    IEnumerator FinalDropKickReturn (FinalDropKickInfo _execInfo)
    {
        // Hands the return jump to the ball's shared jump state, then waits for that state to
        // report CONF_READY.
        _execInfo.myBall.SetCommonJumpTurnTo ((Vector2)_execInfo.initialPos, 150f, 3f);
        yield return StartCoroutine (_execInfo.myBall.WaitForConfReady ());
    }
    #endregion

    #region ThunderSpear
    public void SetCombo_ThunderSpear ()
    {
        ThunderSpearInfo execInfo = new ThunderSpearInfo ();
        _ThunderSpear_Preparation (execInfo);
        SetConf( CONF_STS.CONF_GENERALCOMBOWAIT );
        StartCoroutine (_StartCombo_ThunderSpear (execInfo));
    }

    /// <summary>
    /// サンダースピアコンボ最初の処理
    /// </summary>
    IEnumerator _StartCombo_ThunderSpear (ThunderSpearInfo execInfo)
    {
        yield return this.WaitForFixedSeconds (AURA_BASE_TIME);
        // If preparation failed it only waits an extra 0.7 s and then finishes, with no movement.
        if (!execInfo.isPreparationOk) {
            yield return this.WaitForFixedSeconds (0.7f);
            _ThunderSpear_Finish (execInfo);
            yield break;
        }
        execInfo.TargetId = SeqBattle.GetHomingAttackTarget ();
        // The phases run in sequence: jump to the rope, show the aim, jump at the target, return.
        yield return StartCoroutine (_ThunderSpear_ToRope (execInfo));
        yield return StartCoroutine (_ThunderSpear_MoveAim (execInfo));
        yield return StartCoroutine (_ThunderSpear_JumpToTarget (execInfo));
        yield return StartCoroutine (_ThunderSpear_Return (execInfo));
        _ThunderSpear_Finish (execInfo);
    }

    void _ThunderSpear_Preparation (ThunderSpearInfo execInfo)
    {
        execInfo.Initialize (G_ObjIndex);
        G_MoveWait = 0f;
        // Resets the attack count, frame counter and attack order, then sets status bit 131072.
        G_AtkComCnt = 0;		// 攻撃回数設定
        G_AtkComFrame = 0f;	// Frame count reset
        G_AtkComIndex = 1;	// 攻撃順もリセット
        SeqBattle.SetCharaStatus (execInfo.myChrId, 131072ul);
    }

    IEnumerator _ThunderSpear_ToRope (ThunderSpearInfo execInfo)
    {
        Vector3 atkPos = execInfo.myStatus.nowpos;
        // Picks the rope on the side away from the target: x = -300 when the target is on the
        // right, otherwise 300, with y at 85.
        execInfo.onRopePos = new Vector3 (execInfo.IsTargetOnRight ? -300f : 300f, 85f);
        Vector3 ropeToTarget = execInfo.TargetPos - execInfo.onRopePos;
        // Points the ball from the rope toward the target before it leaves, so it already faces
        // its next jump.
        execInfo.myBall.SetOffsetRotZ (NikuMath.ModRotValF (ropeToTarget.GetAngleZ () + 90.0f));

        yield return StartCoroutine (Fade.FloatFade ((_t) => {
            Vector3 posOffset = Fade.Lerp (atkPos, execInfo.onRopePos, _t, Easing.QuadOut);
            float angl = Fade.Lerp (0f, 180f, _t, Easing.QuadOut);
            // Adds a vertical hop through SetOffsetPos, apart from the real position: sin runs
            // from 0 up to 1 and back to 0 as the angle goes from 0 to 180, so the hop peaks at
            // PolaNailAttackRadius halfway through the 0.28 s move.
            float pathy = PolaNailAttackRadius * (float)Math.Sin (angl / 180.0f * Math.PI);
            Vector3 posOffset2 = Vector3.up * pathy;
            execInfo.myStatus.setNowPos (posOffset);
            execInfo.myBall.SetOffsetPos (posOffset2);
        }, 0.28f));
    }

    /// <summary>
    /// Works like the headbutt aim: tweens a marker to the target in 0.1 s, waits 0.2 s, then
    /// starts the removal without waiting for it.
    /// </summary>
    IEnumerator _ThunderSpear_MoveAim (ThunderSpearInfo execInfo)
    {
        TargetAim tmpTargetAim = TargetAimManager.GetIdleObj (execInfo.myChrId);
        tmpTargetAim.ManualActive ();
        tmpTargetAim.transform.localPosition = this.G_Transform.localPosition;
        G_AimTransform = tmpTargetAim.transform;
        if ( G_AimTransform != null ){
            Vector3 fromVec = this.G_Transform.localPosition;
            Vector3 toVec = execInfo.TargetPos;
            TweenPosition tmpTween = G_AimTransform.GetComponent<TweenPosition> ();
            if (tmpTween != null) {
                tmpTween.from = new Vector3 (fromVec.x, fromVec.y, 0);
                tmpTween.to = new Vector3 (toVec.x, toVec.y, 0);
                tmpTween.duration = 0.1f;
                tmpTween.ResetToBeginning ();
                tmpTween.PlayForward ();
            }
        }
        yield return this.WaitForFixedSeconds (0.2f);
        StartCoroutine (_ThunderSpear_RemoveAim (execInfo));
    }

    IEnumerator _ThunderSpear_RemoveAim (ThunderSpearInfo execInfo)
    {
        // Hides and releases the shared aim marker 0.2 s after the removal starts.
        yield return this.WaitForFixedSeconds (0.2f);
        if (G_AimTransform != null) {
            G_AimTransform.gameObject.SetActive (false);
            G_AimTransform = null;
        }
    }
    #endregion
}
