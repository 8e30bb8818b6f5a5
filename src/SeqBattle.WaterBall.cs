/*
 * Runs a special where the attacker charges a water ball in front of itself and recoils as it
 * fires. The ball then travels, bouncing off walls and targets, until its speed runs out. It is a
 * pooled COMBOSHARE bullet from BulletManager whose id lives in WaterBallInfo, while its speed and
 * direction sit on the attacker's status and are read each frame to move it. Each fixed update the
 * loop advances the ball, checks targets in distance order through HitManager so each contact hits
 * once, and then checks walls.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// ユーザーのターゲットに向かってウォーターボールを射出するスペシャルスキル
/// </summary>
public partial class SeqBattle : UIBase
{
    public void PhaseWaterBallStart()
    {
        _PhaseSP_WaterBall_Start();
    }

    public void WaterBallSkillArrow(bool _firstFlag)
    {
        _UpdateArrow(_firstFlag);
    }

    /// <summary>
    /// Enters one-versus-all special mode and resets the attacker's pose and tilt. It then sets the
    /// phase to SKLEXECWAIT and starts the main coroutine, which sets TURNEND when done.
    /// </summary>
    void _PhaseSP_WaterBall_Start()
    {
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[G_SklUseID].SetOffsetRotZ(0.0f);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(PhaseWaterBallMain());
    }

    /// <summary>
    /// Runs each step strictly in sequence: the ball is created and grown before the cut-in, and
    /// sklInfo.allDamage feeds the crowd animation before exit.
    /// </summary>
    IEnumerator PhaseWaterBallMain()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        WaterBallInfo sklInfo = new WaterBallInfo(G_SklUseID);
        WaterBallSetup(sklInfo);
        yield return StartCoroutine(WaterBallCreateEffect(sklInfo));
        yield return StartCoroutine(WaterBallShootReadyAnimation(sklInfo));
        yield return StartCoroutine(StartToEndCutinCo());
        yield return StartCoroutine(WaterBallShot(sklInfo));
        yield return StartCoroutine(WaterBall_Movement(sklInfo));
        yield return StartCoroutine(spMobAnaStart(sklInfo.allDamage));
        yield return StartCoroutine(WaterBallSpecialExit(sklInfo));
        SetPhaseSts(PHASE_STS.TURNEND);
        yield break;
    }

    /// <summary>
    /// くるくる、バックファイア停止
    /// 方向決め
    /// </summary>
    /// <param name="_sklInfo"></param>
    void WaterBallSetup(WaterBallInfo _sklInfo)
    {
        _DispSpChrEffectDefault(false);
        _sklInfo.atkBall.BackFireStop();
        _sklInfo.atkBall.ChgChrIdleOFF();
        // The aim angle from G_VectED to G_VectST becomes both the skill and the move direction,
        // so the ball flies along the aim.
        double ang = NikuMath.GetPoint2Ang(G_VectED, G_VectST);
        _sklInfo.atkStatus.setSklDir(ang);
        _sklInfo.atkStatus.setMoveDir(ang);
        BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
    }

    /// <summary>
    /// くるくる、視線の切り替え、静止を元に戻す、視線の移動を止める
    /// これ以降演出系
    /// 射程系の演出はここで消す
    /// </summary>
    /// <param name="_sklInfo"></param>
    IEnumerator WaterBallSpecialExit(WaterBallInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        if(_sklInfo.waterStartEffect != null)
        {
            _sklInfo.waterStartEffect.Destroy();
        }

        _sklInfo.waterHitEffectBase = null;
        _DispSpChrEffectDefault(true);
        _sklInfo.atkBall.BackFireReStart();
        _sklInfo.atkBall.ChgChrIdleON();
    }

    /// <summary>
    /// 演出で使用するエフェクトを生成する
    /// </summary>
    /// <param name="_sklInfo"></param>
    /// <returns></returns>
    IEnumerator WaterBallCreateEffect(WaterBallInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _sklInfo.waterStartEffect = new SpSkillEffect<GameObject>( ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Start" ) ;
        _sklInfo.waterHitEffectBase = _GetSpOtherEffectPrefabByNameOnly("HIT");
        // Polls for a free COMBOSHARE bullet once per fixed update. After 100 tries it gives up
        // and leaves the id at -1, which WaterBallShootReadyAnimation checks.
        int safeValue = 100;
        while(_sklInfo.WaterBallBulletID == -1)
        {
            _sklInfo.WaterBallBulletID = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, _sklInfo.atkId);
            if(--safeValue <= 0)
            {
                Debug.LogError("prefabみつからないんじゃぁ～～");
                yield break;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // The found bullet is halted, given the skill effect as its visual, and hidden until the
        // ready animation shows it.
        BulletManager.StopBullet(_sklInfo.WaterBallBulletID);
        GameObject waterBallEffect = GetSkillEffect();
        BulletManager.SetComboGameObject(_sklInfo.WaterBallBulletID, waterBallEffect);
        BulletManager.GetBulletObj(_sklInfo.WaterBallBulletID).SetActive(false);
    }

    /// <summary>
    /// 使用ユーザーのマズルの前にボール生成のエフェクトを出す
    /// </summary>
    /// <param name="_sklInfo"></param>
    IEnumerator WaterBallShootReadyAnimation(WaterBallInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The start effect is placed and rotated even when no bullet was found; only the ball
        // steps are skipped.
        _sklInfo.waterStartEffect.localPosition = _sklInfo.atkPos;
        _sklInfo.waterStartEffect.localRotation = Quaternion.Euler(Vector3.forward * (float)_sklInfo.atkStatus.getSklDir());
        if(_sklInfo.WaterBallBulletID == -1)
        {
            yield break;
        }

        BulletManager.SetBulletScale(_sklInfo.WaterBallBulletID, Vector2.zero);
        // The ball spawns sizeH times MIXER_SCA_UP_MOVE along the skill direction from the
        // attacker, then grows from zero to full scale over 1.5 seconds.
        Vector2 ballPos = NikuMath.GetAng2Vect(_sklInfo.atkStatus.sizeH * MIXER_SCA_UP_MOVE, _sklInfo.atkStatus.getSklDir());
        BulletManager.SetBulletPos(_sklInfo.WaterBallBulletID, ballPos + (Vector2)_sklInfo.atkPos);
        SoundManagerUI.Instance.PlaySE(SeId.SE_124);
        _sklInfo.waterStartEffect.SetActive(true);
        BulletManager.GetBulletObj(_sklInfo.WaterBallBulletID).SetActive(true);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
                        (_t) =>
                        {
                            BulletManager.SetBulletScale(_sklInfo.WaterBallBulletID, NikuEase.Lerp(Vector2.zero, Vector2.one, _t, NikuEase.EASING.Linear));
                        }, 1.5f
                    ));
    }

    /// <summary>
    /// 発射！
    /// ちょっと行ったら発射止めて表示
    /// </summary>
    /// <param name="_sklInfo"></param>
    IEnumerator WaterBallShot(WaterBallInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Speed is 1.5 times the character's base speed, with break state taken into account. It
        // is stored on the attacker's status, which the movement loop reads.
        double tmpSpeed = RingCashManager.GetCharaBaseSpd(_sklInfo.atkId, _sklInfo.atkStatus.isBreakOn) * 1.5f;
        _sklInfo.atkStatus.setMoveSpd(tmpSpeed);
        Vector3 stPos = _sklInfo.atkPos;
        // A negative distance along the move direction makes a recoil. The wave easing pushes the
        // attacker back by its width and returns it within 0.2 seconds, without moving the ball.
        Vector3 edPos = _sklInfo.atkPos + (Vector3)NikuMath.GetAng2Vect(-_sklInfo.atkStatus.sizeH, _sklInfo.atkStatus.getMoveDir());
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
                        (_t) =>
                        {
                            _sklInfo.atkStatus.setNowPos(NikuEase.LerpWave(stPos, edPos, _t, NikuEase.EASINGWAVE.QuartInOutWave, 1.0f, 0.0f), false);
                        }, 0.2f
                    ));
        G_BoundEffect.SetBoundEndless(5);
        _StartSkillOnomatopoeia(_sklInfo.atkId, 130.0f, 150.0f, false, 1.0f, 1.0f);
    }

    /// <summary>
    /// 止まるまでボールを動かし、最後に消す
    /// </summary>
    /// <param name="_sklInfo"></param>
    IEnumerator WaterBall_Movement(WaterBallInfo _sklInfo)
    {
        // The inner step runs once before each fixed-update wait, and the loop ends when speed
        // reaches 0. The shake then stops, and after 0.3 seconds the ball fades out while growing
        // to 1.5 times its size.
        while(_WaterBall_Movement_Inner(_sklInfo))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
            if(_sklInfo.atkStatus.getMoveDir() < 2000)
            {
                G_BoundEffect.SetBoundValue(2.5f);
            }
        }

        G_BoundEffect.SetBoundFinish();
        yield return this.WaitForFixedSeconds(0.3f);
        //エフェクトを解除する
        UISprite ballSprite = BulletManager.GetBulletObj(_sklInfo.WaterBallBulletID).GetComponentInChildren<UISprite>();
        float scale = 1.5f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
                        (_t) =>
                        {
                            ballSprite.alpha = NikuEase.Lerp(1.0f, 0.0f, _t, NikuEase.EASING.Linear);
                            BulletManager.SetBulletScale(_sklInfo.WaterBallBulletID, NikuEase.Lerp(Vector2.one, Vector2.one * scale, _t, NikuEase.EASING.Linear));
                        }, 0.3f
                    ));
    }

    /// <summary>
    /// One frame of ball motion in a set order: move and slow down, hit targets nearest first, run
    /// WaterBallBulletCheckPaniX, then check walls. A wall contact puts the ball at the corrected
    /// point, takes the reflected direction, turns the sprite and spawns a hit effect. Returns
    /// false once speed is 0 or below.
    /// </summary>
    bool _WaterBall_Movement_Inner(WaterBallInfo _sklInfo)
    {
        WaterBall_SmashMoveUpdate(_sklInfo);
        WaterBall_Movement_CreateBoundCheckList(_sklInfo);

        for(int i = 0 ; i < G_SortIdWork.Count ; i++)
        {
            int chkid = G_SortIdWork[i].BallID;
            ChrStatus chkStatus = G_Ring.ChrList[chkid];
            if(_ChkNonTargetChara(chkStatus))
            {
                continue;
            }

            WaterBall_Movement_BoundCheck(chkStatus, _sklInfo);
        }

        WaterBallBulletCheckPaniX(_sklInfo);
        Vector3 tmpPos = BulletManager.GetBulletPos(_sklInfo.WaterBallBulletID);
        double rad = _sklInfo.atkStatus.getMoveDir();
        if(WaterBallBulletCheckWall(ref rad, ref tmpPos.x, ref tmpPos.y) != 0)
        {
            BulletManager.SetBulletPos(_sklInfo.WaterBallBulletID, tmpPos);
            _sklInfo.atkStatus.setMoveDir(rad);
            BulletManager.SetBulletRot(_sklInfo.WaterBallBulletID, (float)_sklInfo.atkStatus.getMoveDir());
            WaterBallCreateHitEffect(_sklInfo, tmpPos);
        }

        if(_sklInfo.atkStatus.getMoveSpd() <= 0)
        {
            return false;
        }

        return true;
    }

    void WaterBall_SmashMoveUpdate(WaterBallInfo _sklInfo)
    {
        // While the boss KO animation flag is set, the ball neither moves nor loses speed, but the
        // loop keeps running its checks.
        if(G_BossKoAnimeFlag)
        {
            return;
        }

        //速度更新
        _UpdateMoveSpeed(_sklInfo.atkId);
        _UpdateWateBallMovePosition(_sklInfo);

        // コンセントEX修正
        if(!GimicManager.Instance.GimicActive && (_sklInfo.atkStatus.getMoveSpd() > NIKU_DATA.G_NomalSpeed2MovTbl[0].Range))
        {
            _sklInfo.atkStatus.setMoveSpd(NIKU_DATA.G_NomalSpeed2MovTbl[0].Range);
        }
    }

    void _UpdateWateBallMovePosition(WaterBallInfo _sklInfo)
    {
        // Per-frame distance comes from the status speed through getMoveSpd2Val. The position
        // before the step is saved as WaterBallLastPos, which the target list measures distances
        // from.
        double movSpdVal = _sklInfo.atkStatus.getMoveSpd2Val(2);
        double movDir = _sklInfo.atkStatus.getMoveDir();
        Vector2 distMovPos = NikuMath.GetAng2Vect(movSpdVal, movDir);

        Vector2 stPos = BulletManager.GetBulletPos(_sklInfo.WaterBallBulletID);

        //1フレーム前を覚えておく
        _sklInfo.WaterBallLastPos = stPos;
        BulletManager.SetBulletPos(_sklInfo.WaterBallBulletID, stPos + distMovPos);
    }

    void WaterBall_Movement_CreateBoundCheckList(WaterBallInfo _sklInfo)
    {
        // Rebuilds the shared G_SortIdWork each frame from the target characters other than the
        // attacker. Each is keyed by its distance from the ball's previous position and sorted by
        // NikuValueSort's ordering.
        G_SortIdWork.Clear();
        //バウンドチェックをするキャラを距離順に並び変えたリストを作ってく
        for(int chkid = 0 ; chkid < G_Ring.ChrList.Count ; chkid++)
        {
            ChrStatus chkStatus = G_Ring.ChrList[chkid];
            // 自分、攻撃対象キャラ以外はNG
            if(_sklInfo.atkId == chkid)
            {
                continue;
            }

            if(!isTargetChr(chkid))
            {
                continue;
            }

            float tmpDist = (float)NikuMath.GetPoint2Dist(_sklInfo.WaterBallLastPos, chkStatus.getLastPos2());
            G_SortIdWork.Add(new NikuValueSort(chkid, tmpDist));
        }

        G_SortIdWork.Sort();
    }

    void WaterBall_Movement_BoundCheck(ChrStatus _chkStatus, WaterBallInfo _sklInfo)
    {
        // The hit test uses a 40-unit box around the ball against the character's box. The
        // HitManager key is 20 plus the bullet id (bullet 3 gives 23). An overlap already
        // registered does nothing, and leaving the box clears the record so the next bounce can
        // hit again.
        const float HITRANGE = 40;
        int chkid = _chkStatus.getChrid();
        ChrBall hitBall = _chkStatus.chrBall;
        int SklHitId = 20 + _sklInfo.WaterBallBulletID;
        Vector2 tmpPos = BulletManager.GetBulletPos(_sklInfo.WaterBallBulletID);
        if(NikuMath.ChkHitRect(tmpPos, HITRANGE, _chkStatus.nowpos2, _chkStatus.sizeH))
        {
            // ボールの比較はリセット完了までhitCountを弄らない
            if(!HitManager.chkHit(SklHitId, chkid))
            {
                // On a new contact the ball is first pushed out of the body, then slowed by the
                // stage's reflection rate. It is reflected, turning the sprite only when
                // WaterBallChkReferect returns true, damage is applied, and the hit is registered
                // at the pushed-out position.
                WaterBallChkOverlapClear(_chkStatus, _sklInfo);
                // コンセントEXが走っていたら跳ね返り時にスピードを減速
                float deceleration = StageDataManager.Instance.GetReflectionDecelerationRate();
                _sklInfo.atkStatus.setMoveSpd(_sklInfo.atkStatus.getMoveSpd() * deceleration);

                if(WaterBallChkReferect(_chkStatus, _sklInfo))
                {
                    BulletManager.SetBulletRot(_sklInfo.WaterBallBulletID, (float)_sklInfo.atkStatus.getMoveDir());
                }

                WaterBallBulletHitDamage(_chkStatus, _sklInfo);
                HitManager.setHit(SklHitId, chkid, BulletManager.GetBulletPos(_sklInfo.WaterBallBulletID));
            }
        }
        else
        {
            HitManager.clrHit(SklHitId, chkid);
        }
    }

    /// <summary>
    /// ボールが接触時に重なってしまわないよう移動
    /// </summary>
    void WaterBallChkOverlapClear(ChrStatus _hitStatus, WaterBallInfo _sklInfo)
    {
        // Searches one unit at a time for a free spot, up to (40 + sizeH) * 4 steps, first
        // backward against the move direction; sizeH 50 allows 359 steps. If that spot is inside a
        // wall by _ChkMongolBomberWall, it searches forward, and if still walled it places the
        // ball 40 units out at a random angle. If no step clears the body, the last tried point is
        // used.
        const int mergin = 4;
        const float BALL_RADIUS = 40f;
        Vector2 tmpPos = BulletManager.GetBulletPos(_sklInfo.WaterBallBulletID);
        double tmpRot = NikuMath.ModRotVal(NikuMath.ModRotVal(_sklInfo.atkStatus.getMoveDir(), 1) + 180, 0);
        for(int i = 1 ; i < (BALL_RADIUS + _hitStatus.sizeH) * mergin ; i++)
        {
            tmpPos = NikuMath.GetAng2Vect(i, tmpRot) + BulletManager.GetBulletPos(_sklInfo.WaterBallBulletID);
            if(!NikuMath.ChkHitRect(tmpPos, BALL_RADIUS, _hitStatus.nowpos2, _hitStatus.sizeH))
            {
                break;
            }
        }

        if(_ChkMongolBomberWall(tmpPos, BALL_RADIUS))
        {
            tmpRot = NikuMath.ModRotVal(_sklInfo.atkStatus.getMoveDir(), 1);
            for(int i = 1 ; i < (BALL_RADIUS + _hitStatus.sizeH) * mergin ; i++)
            {
                tmpPos = NikuMath.GetAng2Vect(i, tmpRot) + BulletManager.GetBulletPos(_sklInfo.WaterBallBulletID);
                if(!NikuMath.ChkHitRect(tmpPos, BALL_RADIUS, _hitStatus.nowpos2, _hitStatus.sizeH))
                {
                    break;
                }
            }

            if(_ChkMongolBomberWall(tmpPos, BALL_RADIUS))
            {
                double rot = (float)NikuMath.GetRandFLogic(SD_ROT_RETURNJUMP);
                tmpPos = NikuMath.GetAng2Vect(BALL_RADIUS, rot) + BulletManager.GetBulletPos(_sklInfo.WaterBallBulletID);
            }
        }

        BulletManager.SetBulletPos(_sklInfo.WaterBallBulletID, tmpPos);
    }
}
