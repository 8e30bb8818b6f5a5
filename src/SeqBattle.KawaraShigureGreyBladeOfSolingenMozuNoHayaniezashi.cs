/*
 * Runs several special-move sequences in battle as Unity coroutines: a spinning projectile that
 * records its hit into a shared info object, a grab-and-spin jump that slams the target into a
 * ring corner, and the opening stages of a throw-and-ring-pull sequence. Each public entry point
 * creates a fresh info or data object, and a master coroutine then awaits the stage coroutines in
 * a fixed order. Every stage reads and rewrites the attacker and receiver positions and balls held
 * by that object. Most motion is driven by NORVIRIX.Fade.FloatFade callbacks that receive a
 * normalized time _t, and the sequences end by setting the phase to TURNEND.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class SeqBattle : UIBase
{
    #region Private methods

    /// <summary>
    /// Moves the bullet from its current position toward startPos + direction * 1000 over 1.5 s of
    /// fixed time while spinning it three full turns (0 to 1080 degrees). It stops at the first hit
    /// or when time runs out. With a unit direction the bullet covers 1000 units, about 667 units
    /// per second. BulletManager.StopBullet runs on both exits.
    /// </summary>
    private IEnumerator _KawaraShigure_ShootBullet(int bulletID, Vector2 direction, KawaraShigureInfo execInfo)
    {
        GameObject bulletObject = BulletManager.GetBulletObj(bulletID);
        bulletObject.SetActive(true);
        //
        KawaraObject kawaraObject = bulletObject.GetComponentInChildren<KawaraObject>();
        // The visual variant is chosen by whether the value from NikuMath.GetRandLogic over 0..10,
        // truncated to int, is even.
        kawaraObject.isDefault = (int)NikuMath.GetRandLogic(0, 10, true) % 2 == 0;
        //
        Vector2 startPos = BulletManager.GetBulletPos(bulletID);
        Vector2 destinationPos = startPos + direction * 1000f;
        //
        float startTime = Time.fixedTime;
        // Time.fixedTime does not change within one fixed step, so the progress ratio computed
        // below never exceeds 1 while this condition holds.
        while (Time.fixedTime - startTime <= 1.5f)
        {
            float timeNow = Time.fixedTime;
            Vector2 currentPos = Vector2.Lerp(startPos, destinationPos, (timeNow - startTime) / 1.5f);
            BulletManager.SetBulletRot(bulletID, Mathf.Lerp(0, 360.0f * 3.0f, (timeNow - startTime) / 1.5f), Bullet.DIRTYPE.NONE, 0);
            BulletManager.SetBulletPos(bulletID, currentPos);
            //
            int damage = 0;
            // The hit test uses only the bullet's centre point at each fixed step. On a hit, the
            // callee has already played the effects and applied the damage.
            int hitID = _KawaraShigure_CheckHit(currentPos, out damage);
            if (hitID >= 0)
            {
                // hitIDs stays free of duplicates while totalDamage grows on every hit. Two
                // bullets striking the same character therefore add one ID but two damage amounts.
                if (!execInfo.hitIDs.Contains(hitID))
                {
                    execInfo.hitIDs.Add(hitID);
                }
                //
                execInfo.totalDamage += damage;
                // Breaking here skips the WaitForFixedUpdate, so the bullet stops in the same step
                // it hits.
                break;
            }
            //
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        //
        BulletManager.StopBullet(bulletID);
    }

    /// <summary>
    /// Scans ring slots 0 to 19 and returns the index of the first eligible character that overlaps
    /// the bullet, or -1 with damage 0. The skill user, the main skill target and characters that
    /// are not targets are skipped. On a hit it plays the effect and sound, sets the damage pose,
    /// applies knockback, computes the damage and shows the damage number before returning.
    /// </summary>
    private int _KawaraShigure_CheckHit(Vector2 bulletPos, out int damage)
    {
        // 当たり判定を行う
        int hitID = -1;
        damage = 0;
        // The fixed bound of 20 requires G_Ring.ChrList to hold at least 20 entries.
        for (int i = 0; i < 20; i++)
        {
            // 使用者は処理を回避する
            if (i == G_SklHitID || i == G_SklUseID) continue;
            //
            ChrStatus enemyStatus = G_Ring.ChrList[i];

            // ターゲット対象者でなければ当たり判定を行わない
            if (enemyStatus.isTargetChr() == false) continue;

            // 当たり判定
            double chareDist = Vector2.Distance(enemyStatus.nowpos2, bulletPos);
            // The hit radius is sizeH / 1.5. For example, with sizeH 90 the radius is 60, so a
            // distance of 55 gives 55 - 60 = -5 and counts as a hit.
            if ((chareDist - enemyStatus.sizeH / 1.5f) <= 0)
            {
                hitID = i;
                _SetSkillHitEffect(G_SklUseID, i, new Vector2(bulletPos.x, bulletPos.y), 0.25f, false, false, enemyStatus);
                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
                SetCharaPat(i, NIKU_ENUMS.DISPPAT.DMAGE);
                enemyStatus.chrBall.SetKnockBack();
                // The damage comes from ACTUAL_SP_UpdateDmage with the per-target skill damage and
                // the single-skill hit count. It is handed back through the out parameter so the
                // caller can add it to its running total.
                damage = (int)ACTUAL_SP_UpdateDmage(i, G_SklUseID, (int)GetSkillDmage(hitID), (int)_GetSingleSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                SetHitDmagePos(i, G_SklUseID, damage, false, false, true);
                break;
            }
        }
        return hitID;
    }

    /// <summary>
    /// Re-enables automatic sorting, clears the attacker's status flag, runs a 0.3 s body scale and
    /// offset animation, then jumps the attacker back to execInfo.startPos and re-enables idle once
    /// the ball reports ready.
    /// </summary>
    private IEnumerator _KawaraShigure_CleanUp(KawaraShigureInfo execInfo)
    {
        // 攻撃者の優先順位を変える
        SortFlag = true;
        execInfo.atkStatus.clrStatusFlag(134217728ul);
		// 攻撃者をその場で元に戻す.
        float startTime = Time.fixedTime;
        Vector2 bodySize = execInfo.atkBall.GetBodySize();
        while (Time.fixedTime - startTime <= 0.3f)
        {
            float timeNow = Time.fixedTime;
            float runtime = timeNow - startTime;
			float newBodyScale = NORVIRIX.Fade.Lerp(1f, 1f, runtime / 0.3f, NORVIRIX.Easing.QuadOut);
			//
        	execInfo.atkBall.SetBodyOnlyScale(new Vector2(newBodyScale, newBodyScale));
            // The vertical offset is (scale - 1) * sizeH. For example, scale 0.9 with sizeH 80
            // gives -8, which moves the body down as it shrinks.
            execInfo.atkBall.SetBodyOnlyOffset(new Vector2(0,(newBodyScale - 1.0f) * execInfo.atkStatus.sizeH));
			//
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
        //
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f);
        execInfo.atkBall.SetCommonJumpTo(execInfo.startPos, 200.0f / 40.0f, 3f);
        // Idle is turned back on only after the return jump is awaited, so it cannot start while
        // the jump is still running.
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
        execInfo.atkBall.ChgChrIdleON();
    }

    public void PhaseSP_GreyBladeOfSolingen()
    {
        // Both this entry point and PhaseSP_BusterCrash run the same coroutine with a fresh info
        // object. They differ only through the G_SkillType1 switch near the end.
        GreyBladeOfSolingenInfo execInfo = new GreyBladeOfSolingenInfo();
        StartCoroutine(_PhaseSP_GreyBladeOfSolingen(execInfo));
    }

    public void PhaseSP_BusterCrash()
    {
        // BusterCrashInfo is passed where a GreyBladeOfSolingenInfo is expected, so it must be
        // assignable to that type.
        BusterCrashInfo execInfo = new BusterCrashInfo();
        StartCoroutine(_PhaseSP_GreyBladeOfSolingen(execInfo));
    }

    /// <summary>
    /// Runs the grab-and-slam sequence in this order: approach, cut-in, squash, spinning jump to
    /// the corner, landing damage, press, status and damage update, mob animation, cleanup,
    /// TURNEND. Each stage is awaited before the next one starts.
    /// </summary>
    private IEnumerator _PhaseSP_GreyBladeOfSolingen(GreyBladeOfSolingenInfo execInfo)
    {
        // Waits one fixed step before execInfo captures the user and target IDs.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        //
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        //
        bool tmpweak = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true);
        // The weakness check and the damage are computed once, before any motion. tmpweak is
        // reused for the landing effect and _dmg for the landing damage.
        int _dmg = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);
        //
        yield return StartCoroutine(_GreyBladeOfSolingen_Approach(execInfo));
        //
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
        // The cut-in plays only after the approach has placed the attacker under the target. The
        // idle animations are switched off after it returns.
        yield return StartCoroutine(StartToEndCutinCo(null, null, null));
        //
        execInfo.atkBall.BackFireStop();
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.rcvBall.ChgChrIdleOFF();
        _DispSpChrEffectJump(false, new int[]{G_SklHitID, G_SklUseID});
        //
        if(ChkMyClientEnemy(execInfo.rcvBall.G_ObjIndex))
        {
            // Hides the receiver's life gauge only when it is this client's enemy.
            execInfo.rcvStatus.chrLife.SetGuageDispOFF();
        }
        //
        yield return StartCoroutine(_GreyBladeSolingen_Stretch(execInfo));
        //
        yield return StartCoroutine(_GreyBladeOfSolingen_Jump(execInfo));
        //
        // 着地時エフェクト.
        _SetSkillHitEffect(G_SklUseID, G_SklHitID, execInfo.rcvStatus.nowpos2, 0.25f, false, tmpweak, G_Ring.ChrList[G_SklUseID]);
        // The landing effect and sound fire after the jump coroutine finishes, which is when both
        // characters have reached the corner.
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
        //
        _StartSkillOnomatopoeia(G_SklHitID);
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        //
        // ダメージ更新
        // 被撃者
        int totalDamage = (int)BKUP_SP_UpdateDmage(G_SklHitID, G_SklUseID, _dmg, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        //
        // ダメージ出力
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, totalDamage, false, false, true);
        //
        G_BoundEffect.SetBoundEx(150.0f, 0.005f);
        //
        yield return StartCoroutine(_GreyBladeOfSolingen_Press(execInfo));
        //
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The plain GreyBladeOfSolingen type applies execInfo.SetStatus and then calls
        // ACTUAL_SP_UpdateDmage. Any other type, including the path entered through
        // PhaseSP_BusterCrash, calls the AddStatus variant instead. Both pass zero damage and zero
        // hits.
        switch (G_SkillType1)
        {
            case Niku.Models.Data.SpecialData.Type.GreyBladeOfSolingen:
            {
                execInfo.SetStatus();
                ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                break;
            }
            default:
            {
                ACTUAL_SP_UpdateDamageWithAddStatus(G_SklHitID, G_SklUseID, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                break;
            }
        }
        //
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, true);
        // ダメージ0でも設定しないとLIFEの表示がされなくなる//
        //
        yield return StartCoroutine(spMobAnaStart(totalDamage));
        //
        // アニメーションを再生する
        _DispSpChrEffectJump(true, new int[]{G_SklHitID, G_SklUseID});
        // The receiver is returned to its wait pose before the shared cleanup and the attacker's
        // cleanup.
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        //
        _ElkHornTempest_Cleanup(execInfo.rcvStatus);
        //
        yield return StartCoroutine(_GreyBladeOfSolingen_MyChr_Cleanup(execInfo));
        //
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Over 0.1 s, the attacker slides linearly in x from its own x to the receiver's x. Its y is
    /// set from the receiver's y down by the vertical part of a vector whose length grows from 0.5
    /// to 0.55 of the two heights combined. A 0.2 s pause follows. For example, heights 80 and 100
    /// make the length go from 90 to 99.
    /// </summary>
    private IEnumerator _GreyBladeOfSolingen_Approach(GreyBladeOfSolingenInfo execInfo)
    {
        {
            // The angle runs from the receiver toward the attacker and is measured once, before
            // any movement.
            double tmpdir = NikuMath.GetPoint2Ang(execInfo.rcvStatus.nowpos2, execInfo.atkStatus.nowpos2);
            Vector3 enpos = execInfo.rcvStatus.nowpos;
            Vector3 mypos = execInfo.atkStatus.nowpos;
            // post:ゆっくり近づいて、敵を持ち上げる//
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>
            {
                float r = NORVIRIX.Fade.Lerp((execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH) * 0.5f, (execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH) * 0.55f, _t, NORVIRIX.Easing.Linear);
                Vector2 tmpVect = NikuMath.GetAng2Vect(r, tmpdir);
                //
                float x = NORVIRIX.Fade.Lerp(mypos.x, enpos.x, _t, NORVIRIX.Easing.Linear);
                // At _t = 0 the y already equals the receiver's y rather than the attacker's own,
                // so the attacker's height changes at the first callback.
                float y = enpos.y - NORVIRIX.Fade.Lerp(0, Mathf.Abs(tmpVect.y), _t, NORVIRIX.Easing.Linear);
                //
                execInfo.atkStatus.setNowPos(new Vector3(
                    x,
                    y,
                    mypos.z), false);
            }, 0.1f, false));
            // 間接時間//
            yield return this.WaitForFixedSeconds(0.2f);
        }
    }

    /// <summary>
    /// Runs two 0.1 s phases. The first squashes both balls to 0.75 height, lowers both by half the
    /// attacker's squashed height and tilts the receiver 45 degrees. The second restores the
    /// height, brings both back up and eases the tilt to 10 degrees. Both phases compute from
    /// positions captured at the start, so the two characters end where they began.
    /// </summary>
    private IEnumerator _GreyBladeSolingen_Stretch(GreyBladeOfSolingenInfo execInfo)
    {
        ChrBall MyBall = execInfo.atkBall;
        ChrBall EnBall = execInfo.rcvBall;
        //
        Vector3 enpos = execInfo.rcvStatus.nowpos;
        Vector3 mypos = execInfo.atkStatus.nowpos;
        //
        const float kKp = 0.75f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>
        {
            MyBall.SetBodyScale(new Vector2(
                1f,
                NORVIRIX.Fade.Lerp(1f, kKp, _t, NORVIRIX.Easing.QuadOut)));
            EnBall.SetBodyScale(new Vector2(
                1f,
                NORVIRIX.Fade.Lerp(1f, kKp, _t, NORVIRIX.Easing.QuadOut)));
            const float kOrigRot = 0;
            // HorizontalSideModifier sets the tilt direction. A modifier of 1 gives -45 degrees
            // and -1 gives +45.
            EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(kOrigRot * execInfo.HorizontalSideModifier, (kOrigRot - 45) * execInfo.HorizontalSideModifier, _t, NORVIRIX.Easing.QuadOut));
            //
            {
                // For example, attacker sizeH 80 gives a sink of 80 * 0.75 / 2 = 30 at full
                // squash.
                float losH = NORVIRIX.Fade.Lerp(0, execInfo.atkStatus.sizeH * kKp / 2, _t, NORVIRIX.Easing.QuadOut);
                execInfo.atkStatus.setNowPos(new Vector3(
                                        mypos.x,
                                        mypos.y - losH,
                                        mypos.z), false);
                execInfo.rcvStatus.setNowPos(new Vector3(
                                        enpos.x,
                                        enpos.y - losH,
                                        enpos.z), false);
            }
        }, 0.1f, false));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>
        {
            MyBall.SetBodyScale(new Vector2(
                1,
                NORVIRIX.Fade.Lerp(kKp, 1, _t, NORVIRIX.Easing.QuadOut)));
            EnBall.SetBodyScale(new Vector2(
                1,
                NORVIRIX.Fade.Lerp(kKp, 1, _t, NORVIRIX.Easing.QuadOut)));
            const float kOrigRot = 0;
            EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp((kOrigRot - 45) * execInfo.HorizontalSideModifier, (kOrigRot - 10) * execInfo.HorizontalSideModifier, _t, NORVIRIX.Easing.QuadOut));
            //
            {
                // The sink eases back with QuadIn while the scale uses QuadOut, so the height
                // recovers faster than the position rises.
                float losH = NORVIRIX.Fade.Lerp(execInfo.atkStatus.sizeH * kKp / 2, 0, _t, NORVIRIX.Easing.QuadIn);
                execInfo.atkStatus.setNowPos(new Vector3(
                                        mypos.x,
                                        mypos.y - losH,
                                        mypos.z), false);
                execInfo.rcvStatus.setNowPos(new Vector3(
                                        enpos.x,
                                        enpos.y - losH,
                                        enpos.z), false);
            }
        }, 0.1f, false));
    }

    /// <summary>
    /// Over 1 s, moves a shared centre point linearly from the receiver's spot to the target corner
    /// while an arc peaks 750 above the corner at the halfway mark. The two characters orbit that
    /// centre at radius r on opposite sides, four full turns in all. Shadows shrink at takeoff and
    /// grow back once descent begins, and the camera follows the jump and then the corner.
    /// </summary>
    private IEnumerator _GreyBladeOfSolingen_Jump(GreyBladeOfSolingenInfo execInfo)
    {
        ChrBall MyBall = execInfo.atkBall;
        ChrBall EnBall = execInfo.rcvBall;
        Vector3 enpos = execInfo.rcvStatus.nowpos;
        Vector3 mypos = execInfo.atkStatus.nowpos;
        float enHeight = execInfo.rcvStatus.sizeH;
        float r = enHeight / 2;

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        // 優先度を上げる
        StartCoroutine(_GrandCross_ChangePriority(true));
        // 座標を計算
        float startX = enpos.x;
        float startY = enpos.y;
        float peakY = execInfo.TargetCornerPosition.y + 750;
        // The end point stops one enemy diameter short of the corner. For example, sizeH 100 gives
        // r = 50, so a corner x of 1000 with modifier 1 gives targetX 900.
        float targetX = execInfo.TargetCornerPosition.x - 2 * r * execInfo.HorizontalSideModifier;
        float targetY = execInfo.TargetCornerPosition.y;
        bool cameraFlag = true;
        bool isFalling = false;
        // カメラを寄せる
        RingCamera.ZoomInFree((targetX + startX) / 2, peakY, 0.25f);
        // 影消す
        StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.5f, 0.5f, 0.5f, 1.0f, NORVIRIX.Easing.QuadOut));
        StartCoroutine(execInfo.rcvBall.ShadowScaleOut(0.5f, 0.5f, 0.5f, 1.0f, NORVIRIX.Easing.QuadOut));
        yield return StartCoroutine (NORVIRIX.Fade.FloatFade ((_t) =>
        {
            float _x = NikuEase.Lerp(startX, targetX, _t, NikuEase.EASING.Linear);
            float _y = NikuEase.Lerp(startY, targetY, _t, NikuEase.EASING.Linear);
            float _y_offset = 0;
            // The first half eases from startY up to peakY. The second half eases from peakY down
            // to targetY. Both reach peakY at _t = 0.5, so the arc stays continuous.
            if (_t <= 0.5f)
            {
                _y_offset = NikuEase.Lerp(startY, peakY, _t * 2, NikuEase.EASING.QuadOut);
            }
            else
            {
                _y_offset = NikuEase.Lerp(peakY, targetY, (_t - 0.5f) * 2, NikuEase.EASING.QuadIn);
                // isFalling makes the shadow-in coroutines start only once, on the first callback
                // of the second half.
                if (!isFalling)
                {
                    StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.5f, 0.5f, 0.5f, 1.0f, NORVIRIX.Easing.QuadIn));
                    StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.5f, 0.5f, 0.5f, 1.0f, NORVIRIX.Easing.QuadIn));
                    isFalling = true;
                }
            }
            // カメラ座標
            if (cameraFlag && _t > 0.8f)
            {
                cameraFlag = false;
                RingCamera.ZoomInFree(execInfo.TargetCornerPosition.x,execInfo.TargetCornerPosition.y,0.25f);
            }
            //
            float _rot = NikuEase.Lerp(0, -Mathf.PI * 2.0f * 4 * execInfo.HorizontalSideModifier, _t, NikuEase.EASING.Linear);
            //
            float _myChrX = _x + r * Mathf.Cos(_rot) * execInfo.HorizontalSideModifier;
            // The attacker alone gets an extra lift that grows from 0 to 20, which keeps it
            // slightly above the receiver.
            float _myChrContactOffset = NikuEase.Lerp(0, 20f, _t, NikuEase.EASING.Linear);
            float _myChrY = _y_offset + _myChrContactOffset + r * Mathf.Sin(_rot) * execInfo.HorizontalSideModifier;

            execInfo.atkStatus.setNowPos(new Vector3(
                                                        _myChrX,
                                                        _y,
                                                        mypos.z), false);
            // The logical position keeps the straight-line y. The arc and orbit height are applied
            // only as a visual offset (target y minus _y).
            execInfo.atkBall.SetOffsetPos(Vector2.up * (_myChrY - _y));
            execInfo.atkBall.SetOffsetRotZ(_rot / Mathf.PI / 2.0f * 360.0f);
            //
            float _enChrX = _x - r * Mathf.Cos(_rot) * execInfo.HorizontalSideModifier;
            float _enChrY = _y_offset - r * Mathf.Sin(_rot) * execInfo.HorizontalSideModifier;
            execInfo.rcvStatus.setNowPos(new Vector3(
                                                        _enChrX,
                                                        _y,
                                                        enpos.z), false);
            execInfo.rcvBall.SetOffsetPos(Vector2.up * (_enChrY - _y));
            execInfo.rcvBall.SetOffsetRotZ(_rot / Mathf.PI / 2.0f * 360.0f + 180);
        }, 1f, false));
    }

    /// <summary>
    /// Squashes the receiver to 0.8 height over 0.25 s and lowers both characters, pauses 0.1 s,
    /// triggers hit stop and restores over 0.25 s. Both characters then make turning jumps to
    /// landing points inside the corner.
    /// </summary>
    private IEnumerator _GreyBladeOfSolingen_Press(GreyBladeOfSolingenInfo execInfo)
    {
        ChrBall MyBall = execInfo.atkBall;
        ChrBall EnBall = execInfo.rcvBall;
        Vector3 enpos = execInfo.rcvStatus.nowpos;
        Vector3 mypos = execInfo.atkStatus.nowpos;
        {
            const float kKp = 0.8f;
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>
            {
                EnBall.SetBodyScale(new Vector2(
                    1,
                    NORVIRIX.Fade.Lerp(1, kKp, _t, NORVIRIX.Easing.QuadOut)));
                //
                {
                    // The sink is half the receiver's squashed height. For example, sizeH 100
                    // gives 40.
                    float winS = NORVIRIX.Fade.Lerp(0, (execInfo.rcvStatus.sizeH * kKp) / 2, _t, NORVIRIX.Easing.QuadOut);
                    execInfo.atkStatus.setNowPos(new Vector3(
                                            mypos.x,
                                            mypos.y - winS,
                                            mypos.z), false);
                    execInfo.rcvStatus.setNowPos(new Vector3(
                                            enpos.x,
                                            enpos.y - winS,
                                            enpos.z), false);
                }
            }, 0.25f, false));
            // 間接時間//
            yield return this.WaitForFixedSeconds(0.1f);
            // Hit stop fires at the bottom of the squash, before the rebound.
            HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true);
            //
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>
            {
                EnBall.SetBodyScale(new Vector2(
                    1,
                    NORVIRIX.Fade.Lerp(kKp, 1, _t, NORVIRIX.Easing.QuadIn)));
                //
                {
                    float winS = NORVIRIX.Fade.Lerp((execInfo.rcvStatus.sizeH * kKp) / 2, 0, _t, NORVIRIX.Easing.QuadIn);
                    execInfo.atkStatus.setNowPos(new Vector3(
                                            mypos.x,
                                            mypos.y - winS,
                                            mypos.z), false);
                    execInfo.rcvStatus.setNowPos(new Vector3(
                                            enpos.x,
                                            enpos.y - winS,
                                            enpos.z), false);
                }
            }, 0.25f, false));
        }
        // post:飛び降りる//
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        // pre:敵が戻ってくる//
        {
            // 着地点
            float EnLandingX = execInfo.TargetCornerPosition.x - 70 * execInfo.HorizontalSideModifier;
            float EnLandingY = execInfo.TargetCornerPosition.y - 70 * execInfo.VerticalSideModifier;
            // 攻撃者の着地点
            float MyLandingX = execInfo.TargetCornerPosition.x - 120 * execInfo.HorizontalSideModifier;
            float MyLandingY = execInfo.TargetCornerPosition.y - 120 * execInfo.VerticalSideModifier;
            // 戻ってくる敵をコントロール
            EnBall.SetCommonJumpTurn(execInfo.rcvStatus.nowpos2, new Vector2(EnLandingX, EnLandingY), PB_1ST_JUMP_HEIGHT, 200.0f / 80, 180.0f * execInfo.HorizontalSideModifier, KMO_TURN_ROT * execInfo.HorizontalSideModifier);
            // 攻撃者が1回転しながら戻ってくる
            MyBall.SetCommonJumpTurn(execInfo.atkStatus.nowpos2, new Vector2(MyLandingX, MyLandingY), 100.0f, 200.0f / 80, -180.0f * execInfo.HorizontalSideModifier, SD_ROT_RETURNJUMP + KUMO_ROT_DOWNPC * execInfo.HorizontalSideModifier);
            //
            yield return StartCoroutine(MyBall.WaitForConfReady());
        }
    }

    private IEnumerator _GreyBladeOfSolingen_MyChr_Cleanup(GreyBladeOfSolingenInfo execInfo)
    {
        // Priority is restored before idle and the zoom-out, which undoes the raise made at the
        // start of the jump.
        yield return StartCoroutine(_GrandCross_ChangePriority(false));
        //
        execInfo.atkBall.ChgChrIdleON();
        RingCamera.ZoomOUT(0.25f);
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
    }

    /// <summary>
    /// 被撃者を元に戻す.
    /// </summary>
    private void _GreyBladeofSolingen_Cleanup(ChrStatus EnSts)
    {
        // Clientがキャラを生きてる状態にしていなければ反映しない
        if (EnSts.chkAliveChara() && !EnSts.chkDeadChara() && !EnSts.chkLeaveChara())
        {
            // Reached only for a character that is alive and neither dead nor leaving. Otherwise
            // the rotation, pose, gauge and idle are left untouched.
            ChrBall enBall = EnSts.chrBall;
            enBall.SetOffsetRotZ(0);
            // 戻ってくる敵初期化
            SetCharaPat(EnSts.chrid, NIKU_ENUMS.DISPPAT.WAIT);
            // The gauge is shown again only for this client's enemy, mirroring the condition used
            // when it was hidden.
            if (ChkMyClientEnemy(enBall.G_ObjIndex))
            {
                EnSts.chrLife.SetGuageDispON();
            }
            enBall.ChgChrIdleON();
        }
    }

    public void PhaseMozuNoHayaniezashiStart()
    {
        // A public entry that forwards straight to the private start.
        _PhaseSP_MozuNoHayaniezashi_Start();
    }

    private void _PhaseSP_MozuNoHayaniezashi_Start()
    {
        MozuNoHayaniezashiExecutionData execData = new MozuNoHayaniezashiExecutionData();
        // Preparation runs synchronously, so the effect objects exist and the gauges are hidden
        // before the phase becomes SKLEXECWAIT and the stage coroutine starts.
        _MozuNoHayaniezashi_Preparation(execData);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_MozuNoHayaniezashi(execData));
    }

    /// <summary>
    /// Awaits each stage in a fixed order: throw, scissor, ring pull, jump-out, cut-in, execute,
    /// finishing, mob animation. It then cleans up and ends the turn. The cut-in plays late because
    /// StartSP in preparation is told to skip it.
    /// </summary>
    private IEnumerator _PhaseSP_MozuNoHayaniezashi(MozuNoHayaniezashiExecutionData execData)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // A half-second hold before the throw begins.
        yield return this.WaitForFixedSeconds(0.5f);
        yield return StartCoroutine(_MozuNoHayaniezashi_ThrowEnemy(execData));

        yield return StartCoroutine(_MozuNoHayaniezashi_CrowBeakScissor(execData));

        yield return StartCoroutine(_MozuNoHayaniezashi_PullRing(execData));
        yield return StartCoroutine(_MozuNoHayaniezashi_JumpOut(execData));

        yield return StartCoroutine(StartToEndCutinCo(null, null, null));

        yield return StartCoroutine(_MozuNoHayaniezashi_Execute(execData));

        yield return StartCoroutine(_MozuNoHayaniezashi_Finishing(execData));

        // execData.totalDamage is whatever the preceding stages accumulated.
        yield return StartCoroutine(spMobAnaStart(execData.totalDamage));

        _MozuNoHayaniezashi_CleanUp(execData);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Turns off automatic sorting and waits for the end of the frame. It then gives priority 856
    /// to the attacker and 848 to the receiver when _isAtkInFront is true, or swaps the two values
    /// otherwise. One more fixed step passes before it returns.
    /// </summary>
    private IEnumerator _MozuNoHayaniezashi_ChangePriority(bool _isAtkInFront, MozuNoHayaniezashiExecutionData execData)
    {
        SortFlag = false;
        yield return YieldInstructionCache.WaitForEndOfFrame;
        if (_isAtkInFront)
        {
            execData.atkBall.SetPriority(856);
            execData.rcvBall.SetPriority(848);
        }
        else
        {
            execData.atkBall.SetPriority(848);
            execData.rcvBall.SetPriority(856);
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    private IEnumerator _MozuNoHayaniezashi_ResetPriority(MozuNoHayaniezashiExecutionData execData)
    {
        // Re-enables automatic sorting and clears the same status flag bit on both characters that
        // the Kawara cleanup clears on its attacker.
        SortFlag = true;
        execData.atkStatus.clrStatusFlag(134217728ul);
        execData.rcvStatus.clrStatusFlag(134217728ul);
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    private void _MozuNoHayaniezashi_Preparation(MozuNoHayaniezashiExecutionData execData)
    {
        // Initialize must run first because every later step reads the balls, statuses and IDs it
        // fills in.
        execData.Initialize(G_SklUseID, G_SklHitID);

        // アニメーション準備
        _MozuNoHayaniezashi_PrepareAnimation(execData);
        // その他エフェクト準備
        _MozuNoHayaniezashi_PrepareOtherEffect(execData);
        //
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);//見た目上Cutin不要//
        // 認識「攻撃者の待機モーション」//
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        //
        execData.atkBall.SetOffsetRotZ(0);
        // Each gauge is hidden only for the side that is this client's enemy.
        if(execData.atkStatus.isMyClientEnemy)
        {
            execData.atkLife.SetGuageDispOFF();
        }
        if(execData.rcvStatus.isMyClientEnemy)
        {
            execData.rcvLife.SetGuageDispOFF();
        }
        // エフェクトジャンプのキャンセル
        _DispSpChrEffectJump(false, new int[]{execData.atkId, execData.rcvId});
    }

    /// <summary>
    /// Creates the skill effect under LayerMED on the attacker's layer, centred on the ring and
    /// inactive. If the prefab is missing or the instance is not a GameObject, it returns early and
    /// execData.atkSkillObject is left unusable for later stages.
    /// </summary>
    private void _MozuNoHayaniezashi_PrepareAnimation(MozuNoHayaniezashiExecutionData execData)
    {
        GameObject effectPrefab = GetSkillEffect();
        if (effectPrefab == null)
        {
            return;
        }
        //
        if ((execData.atkSkillObject = Instantiate(
                                            effectPrefab,
                                            Vector2.zero,
                                            Quaternion.LookRotation(Vector3.forward)
                                            ) as GameObject
                                            ) == null)
        {
            return;
        }
        // レイヤー情報更新
        NGUITools.SetLayer(
            execData.atkSkillObject,
            execData.atkBall.gameObject.layer
            );
        //
        execData.atkSkillObject.transform.parent = G_Transform.FindChild("LayerMove/LayerMED");
        execData.atkSkillEffect = execData.atkSkillObject.GetComponent<SP_16101_RingPull>();
        // Identify runs before localPosition is set, so the ring-centre position is the last write
        // to the transform.
        execData.atkSkillObject.transform.Identify();
        execData.atkSkillObject.transform.localPosition = NIKU.RING_CENTER_POS3;
        //
        execData.atkSkillObject.SetActive(false);
    }

    private void _MozuNoHayaniezashi_PrepareOtherEffect(MozuNoHayaniezashiExecutionData execData)
    {
        // Prepares a blood particle on the receiver's layer under the BulletManager's transform,
        // 200 above the ring centre and turned 180 degrees about z. It stays inactive, and a null
        // prefab or failed instance returns early the same way as above.
        GameObject effectPrefab = _GetSpCommonEffectPrefab("Particle_Blood_S");
        if (effectPrefab == null)
        {
            return;
        }
        if ((execData.atkSkillOtherObject = Instantiate(
                                                effectPrefab,
                                                Vector2.zero,
                                                Quaternion.LookRotation(Vector3.forward)
                                                ) as GameObject
                                                ) == null)
        {
            return;
        }
        // レイヤー情報更新
        NGUITools.SetLayer(
            execData.atkSkillOtherObject,
            execData.rcvBall.gameObject.layer
            );
        //
        execData.atkSkillOtherObject.transform.parent = BulletManager.Instance.transform;
        execData.atkSkillOtherObject.transform.Identify();
        execData.atkSkillOtherObject.transform.localPosition = NIKU.RING_CENTER_POS3 + Vector3.up * 200.0f;
        execData.atkSkillOtherObject.transform.localRotation = Quaternion.Euler(Vector3.forward * 180.0f);
        //
        execData.atkSkillOtherObject.SetActive(false);
    }

    /// <summary>
    /// Turns off idle for both balls. Over 0.2 s it squashes both to as little as 0.75 height and
    /// lowers them by up to 17, following the wave-shaped ease. It then hides the receiver's damage
    /// display and shadow, launches the receiver upward 1000 units with ten spins in 0.3 s, and
    /// moves its logical position to the ring centre.
    /// </summary>
    private IEnumerator _MozuNoHayaniezashi_ThrowEnemy(MozuNoHayaniezashiExecutionData execData)
    {
        execData.atkBall.ChgChrIdleOFF();
        execData.rcvBall.ChgChrIdleOFF();

        // Base positions are captured once, so each frame's offset is applied from the same origin
        // instead of accumulating.
        Vector3 curAtkPos = execData.AtkPos;
        Vector3 curRcvPos = execData.RcvPos;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>
        {
            float easeT = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
            float scalCos = NORVIRIX.Fade.Lerp(1f, 0.75f, easeT, NORVIRIX.Easing.QuadOut);
            float offsetY = NORVIRIX.Fade.Lerp(0f, 17, easeT, NORVIRIX.Easing.QuadOut);
            //
            execData.atkBall.SetBodyScale(new Vector2(1f, scalCos));
            execData.atkStatus.setNowPos(curAtkPos - Vector3.up * offsetY, false);
            //
            execData.rcvBall.SetBodyScale(new Vector2(1f, scalCos));
            execData.rcvStatus.setNowPos(curRcvPos - Vector3.up * offsetY, false);
        }, 0.2f, false));
        // 離陸直前の影削除
        execData.rcvLife.HideDamageAnime();
        StartCoroutine(execData.rcvBall.ShadowScaleOut(0.25f, 0, 0, 0, NORVIRIX.Easing.Linear));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>
        {
            Vector2 curRcvOffsetPos = NORVIRIX.Fade.Lerp(Vector2.zero, Vector2.up * 1000f, _t, NORVIRIX.Easing.Linear);
            execData.rcvBall.SetOffsetPos(curRcvOffsetPos);
            // 360 * 10 * _t reaches 3600 degrees, ten full spins, at the end of the 0.3 s.
            execData.rcvBall.SetOffsetRotZ(360.0f * 10 * _t);
        }, 0.3f, false));
        // The receiver's logical position is moved to the ring centre while its 1000-unit upward
        // offset is still in place. This step does not clear that offset.
        execData.rcvStatus.setNowPos(NIKU.RING_CENTER_POS3, false);
        //
        yield return this.WaitForFixedSeconds(0.2f);
    }
	#endregion Private methods
}
