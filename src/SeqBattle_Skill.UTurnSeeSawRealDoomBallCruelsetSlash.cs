/*
 * Three battle skill sequences for the partial SeqBattle class, each a coroutine that advances on
 * fixed updates. The seesaw skill drops the attacker ball onto the upper plate, swings the seesaw,
 * moves the ball to the lower plate and launches one smash animation per hit character, then waits
 * for all of them; a separate coroutine fades out every crack in parallel. The doom ball steers
 * the attacker around the ring center each fixed step, counting contacts near the center and
 * dragging caught characters along, and applies final damage once it stops. The slash selects
 * nearby enemies, runs ready, up and damage stages for each target, then restores the display and
 * ends the turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class SeqBattle : UIBase
{
    private IEnumerator SSE_UTurnSeeSawSkill(UTurnSeeSawInfo sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The ball starts 800 units above the plate and its offset eases to zero over 0.2 s, so it
        // appears to fall onto the plate.
        const float moveTime = 0.2f;
        Vector2 moveVector = Vector2.up * 800f;
        Vector2 defPos = UTurnSeeSawInfo.PlatePosRightUP;

        // Status position and ball position are both set so the logic position and the drawn ball
        // agree on the upper right plate.
        sklInfo.atkStatus.setNowPos( defPos , false);
        sklInfo.atkBall.SetPos( defPos );
        sklInfo.atkBall.SetOffsetPos( moveVector );
        sklInfo.atkBall.ClearOffsetRotZ();
        sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

        {
            // The shadow scaling is started without waiting, so it runs alongside the fall below.
            StartCoroutine( sklInfo.atkBall.ShadowScaleIn( moveTime, 0f,0f,0f, NORVIRIX.Easing.Linear) );                //影を表示
        }


        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade(
                (float _t)=>
                {
                    // The offset is a linear lerp from moveVector to zero: at _t 0.5 it is (0,
                    // 400).
                    sklInfo.atkBall.SetOffsetPos( NikuEase.Lerp( moveVector , Vector2.zero ,_t , NikuEase.EASING.Linear) );
                },moveTime ,false)
        );

        // Once the ball has landed, the seesaw swings and the ball is moved to the lower right
        // plate.
        sklInfo.seesawObject.script.SeeSawSwing();

        Vector2 endPos = UTurnSeeSawInfo.PlatePosRightDW;
        sklInfo.atkStatus.setNowPos( endPos , false);
        sklInfo.atkBall.SetPos( endPos );

        var hitTargetPos = new Vector2( -50 , 300 );
        float hitTargetSign = -1;
        var runList = new List< Coroutine >();

        foreach( var hit in sklInfo.hitCharaList )
        {
            // The x offset is multiplied by hitTargetSign, which flips every iteration (-1, 1, -1,
            // ...), so consecutive targets go to opposite sides of (-50, 300).
            var anmHitTargetPos = hitTargetPos + new Vector2((float)NikuMath.GetRandFLogic(150f,50f) * hitTargetSign
                , (float)NikuMath.GetRandFLogic(200f,30f) - 100f);

            hitTargetSign *= -1;

            // The character whose chrid matches rcvId always takes exactly 0.3 s; every other
            // character adds a random extra time.
            float speedTime = 0.3f       //スキル中心地まで吹っ飛ぶ時間
                + ((hit.chrid == sklInfo.rcvId) ? 0f : (float)NikuMath.GetRandFLogic(0.1f,0f));

            runList.Add(
                StartCoroutine(
                    UTurnSeeSawSmashAnime( sklInfo , hit , anmHitTargetPos ,speedTime )
                )
            );
        }

        // This 0.3 s matches the base flight time, so the sound, bound effect and onomatopoeia
        // fire at impact.
        yield return this.WaitForFixedSeconds(0.3f);

        SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1.0f);

        G_BoundEffect.SetBoundEx(70d, 0.3f, false, 15, false);
        _StartSkillOnomatopoeiaPosAssign( 100f,150f,0,0 ,1f , 1f);

        // Blocks until every smash coroutine has finished, then holds for another 0.7 s.
        yield return this.WaitForCoroutineGroup( runList );

        yield return this.WaitForFixedSeconds(0.7f);


        yield break;
    }

    private IEnumerator SSE_UTurnSeeSawCrack(UTurnSeeSawInfo sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var runList = new List< Coroutine >();
        // All fade-outs start at once, 0.5 s each, so the group finishes in about the time of one.
        foreach( var crack in sklInfo.crackList )
        {
            runList.Add(
                StartCoroutine( crack.script.CrackDispOFF(0.5f) )
            );
        }
        yield return this.WaitForCoroutineGroup( runList );

        yield break;
    }

    private IEnumerator _SSE_RealDoomBall(RealDoomBallInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //攻撃位置と中心の角度
        double ang1 = NikuMath.GetPoint2Ang(execInfo.atkPos, NIKU.RING_CENTER_POS3);
        // The starting heading is the angle from the attack position to the ring center, plus 90
        // when the flag is set and KMO_TURN_ROT otherwise.
        ang1 += (execInfo.firstAtkPosRingLeftFlg) ? 90f : KMO_TURN_ROT;

        double distance = (NIKU.RING_CENTER_POS2 - (Vector2)execInfo.atkPos).magnitude;
        if (distance <= execInfo.atkSize) { distance = execInfo.atkSize; }

        // Only the direction of this vector is kept; the first step moves 45 units.
        Vector3 moveVector = NikuMath.GetAng2Vect(distance, ang1).normalized * 45f;

        bool move_flag = true;

        bool ichkai_chk = true;
        bool isHitRing = false;

        float PB_time = 0.0f;
        float PB_min_speed = 40.0f;

        int hit_cnt = 0;

        // jumpHeight is used as a per-step turn in degrees; without the flag it is -10, so the
        // ball turns 10 degrees per step until it faces the center.
        float jumpHeight = 
            (execInfo.firstAtkPosRingLeftFlg) ? PB_1ST_JUMP_HEIGHT : -10;

        // The loop ends when the wall check stops it, or after 20 s of fixed time at the latest.
        while( move_flag && PB_time < 20f )
        {
            float ang2 = Vector3Extensions.GetAngle(NIKU.RING_CENTER_POS3 - execInfo.atkPos);
            float ang3 = Vector3Extensions.GetAngle(moveVector) - ang2;
            // ang3 is the absolute angle between the velocity and the direction to the center,
            // folded into 0..180.
            ang3 = Mathf.Abs( FWMath.RoundAnglePLMI180(ang3));

            Vector2 tempVector = (NIKU.RING_CENTER_POS2 - (Vector2)execInfo.atkPos);
            float checkRev = Mathf.Abs(jumpHeight);

            // Steering applies only before a center contact: at ang3 25 with jumpHeight -10 the
            // velocity rotates by -10 degrees; at ang3 5 it points straight at the center.
            if (ang3 >= checkRev && !isHitRing)
            {
                moveVector = moveVector.GetZRotated(jumpHeight);
                moveVector = moveVector.normalized * PB_min_speed;
            }
            else if (ang3 < checkRev && !isHitRing)
            {
                moveVector = tempVector.normalized * PB_min_speed;
            }

            if (NikuMath.IsInRing(execInfo.atkPos, execInfo.atkSize) == true && !ichkai_chk)
            {
                // Speed grows only while it is at most 100, so the last increase can push it past
                // 100.
                if (PB_min_speed <= 100.0f) { PB_min_speed += PB_1ST_JUMP_SPEED; }

                float vectSize2 = tempVector.sqrMagnitude;
                if (!isHitRing)
                {
                    // Squared lengths are compared: with atkSize 40 the contact radius is 60,
                    // which is 3600 squared.
                    if (vectSize2 <= execInfo.atkSize * 1.5f * (execInfo.atkSize * 1.5f))                   //半径に1.5が乗ったより小さくなったら衝突判定開始へ
                    {
                        isHitRing = true;
                        hit_cnt++;
                    }
                    else
                    {
                        moveVector = tempVector.normalized * PB_min_speed;   //円の中に入って居てもSTARTブロックに戻るの終了までは角度に合った進行方向に向かう
                    }
                }
                else
                {
                    // After a contact the direction is kept and only the speed is updated.
                    moveVector = moveVector.normalized * PB_min_speed;
                }
            }
            else if (NikuMath.IsInRing(execInfo.atkPos, 0) == false)
            {
                // On the first exit from the ring only ichkai_chk is cleared; each later exit
                // after a contact resets jumpHeight, the contact state and the speed to 40.
                if (isHitRing == true || (isHitRing == false && ichkai_chk == true))
                {
                    //最初に飛ばされた時だけ特殊な挙動にする(プラグに当たった時の高さに戻さない)
                    if (ichkai_chk)
                    {
                        ichkai_chk = false;
                    } else {
                        jumpHeight = PB_1ST_JUMP_HEIGHT;
                    }
                    isHitRing = false;
                    
                    PB_min_speed = 40.0f;
                    // Characters still marked false are set to true here, which stops them from
                    // being dragged by the loop below.
                    for(int playerId = 0;playerId < 20 ;++playerId)
                    {
                        if(execInfo.HitCharaIDDict.ContainsKey(playerId) && execInfo.HitCharaIDDict[playerId] == false)
                        {
                            execInfo.HitCharaIDDict[playerId] = true;
                        }
                    }
                }
            }


            execInfo.atkStatus.setMoveDir(Vector3Extensions.GetAngle(moveVector));
            // The position moves by the full vector each fixed step, with no deltaTime scaling.
            execInfo.atkStatus.nowpos += moveVector;

            // Hit checks and dragging start only after the ball has first left the ring.
            if (ichkai_chk == false)
            {
                RealDoomBallHitCheck( execInfo );

                for (int loop = 0; loop < 20; loop++)
                {
                    if (execInfo.HitCharaIDDict.ContainsKey(loop) && execInfo.HitCharaIDDict[loop] == false)
                    {
                        RealDoomBallIvolvedInEnemyMove( execInfo, loop);
                    }
                }
            }

            // The wall check runs only while hit_cnt is exactly 3.
            if( hit_cnt == 3 )
            {
                if(RealDoomBallWallCheck(execInfo.atkId))
                {
                    move_flag = false;
                }
            }
            PB_time += Time.fixedDeltaTime;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // Every key in the dictionary receives the final damage, whether its flag is true or
        // false.
        foreach (int hitId in execInfo.HitCharaIDDict.Keys)
        {
            ACTUAL_SP_UpdateDamageWithAddStatus(hitId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos( hitId ,execInfo.atkId, 0, false, false, true);
        }

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);

        yield break;
    }

    private IEnumerator _SSE_CruelsetSlash()
    {
        // The attacker's ball, status and life are captured once and reused for the whole
        // sequence.
        ChrBall charaBall = G_ChrBall[G_SklUseID];
        ChrStatus chrStatus = G_Ring.ChrList[G_SklUseID];
        ChrLife charaLife = G_ChrLife[G_SklUseID];

        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 直径の長さ
        float range = 0;

        List<int> hitCharaIdList = new List<int>();
        int lastTarget = -1;

        // 攻撃対象決め
        range = TT_HITAREA;
        // Slots 0 to 19 are scanned; the attacker, teammates, unused, dead, summoned and invisible
        // characters are skipped.
        for (int loop = 0; loop < 20; loop++)
        {
            // 動作中の攻撃者は処理しない
            if (loop == G_SklUseID) { continue; }

            // チームが一緒の場合は処理しない
            if (ChkTeamAtack(loop)) { continue; }

            // 当たり判定
            ChrStatus targetStatus = G_Ring.ChrList[loop];

            // そもそもキャラがこの世に存在しない場合は判定しない
            if (!targetStatus.chkUseChara()) { continue; }
            if (!targetStatus.chkAliveChara()) { continue; }
            if (targetStatus.chkSummonsChara()) { continue; }

            // 見えねぇーー
            if (targetStatus.IsInvisible)    { continue; }

            // 当たり判定
            float checkSize = range + G_Ring.ChrList[loop].sizeH;

            // A target is hit when its distance is within TT_HITAREA plus its own sizeH.
            if (!NikuMath.ChkHitPosition(
                chrStatus.nowpos.x, chrStatus.nowpos.y,
                G_Ring.ChrList[loop].nowpos.x, G_Ring.ChrList[loop].nowpos.y, checkSize))
            {
                // 当たらない
                continue;
            }

            hitCharaIdList.Add(loop);
        }

        SeqBattle.StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

        // 他のエフェクトを消す
        AnotherEffectsDispOnOff(false, new List<int>() { G_SklUseID }, false);
        AnotherEffectsDispOnOff(false, hitCharaIdList, false);

        // Every character not in the hit list, the attacker included, has XTHROUGH cleared.
        for (int loop = 0; loop < 20; loop++)
        {
            bool chk_loop = false;
            for (int i = 0; i < hitCharaIdList.Count; i++)
            {
                if (hitCharaIdList[i] == loop)
                {
                    chk_loop = true;
                    break;
                }
            }

            if (!chk_loop)
            {
                SeqBattle.G_instance.G_Ring.ChrList[loop].clrStatusFlag(ChrStatus.Status3.XTHROUGH);
            }
        }

        RingCamera.ZoomINCHR(G_SklUseID , G_SklUseID, 0.25f);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

        Coroutine[] corList = new Coroutine[hitCharaIdList.Count];

        int corId = 0;

        GameObject thunderEffect = null;
        thunderEffect = ParticleEffect.Instance.SetEffect(
            chrStatus.nowpos.x, chrStatus.nowpos.y +chrStatus.sizeH, charaBall.BallWidget, ParticleEffect.EFCNO.CNT, false , 0f , null , 1);

        _StartSkillOnomatopoeia(G_Ring.G_PhaseID, 100f, 120f, false, 1f, 1f);

        corId = 0;
        foreach (int targetChr in hitCharaIdList)
        {
            // All ready moves start together; after 1.5 s only the last one started is awaited.
            corList[corId] = StartCoroutine( _TomahawkReadyMove(targetChr) );
            corId++;
        }

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1.5f);

        // With no targets, corId is 0, and corList[corId - 1] would be out of range, so this wait
        // is skipped.
        if( hitCharaIdList.Count > 0)
        {
            yield return corList[corId - 1];
        }

        corId = 0;
        foreach (int targetChr in hitCharaIdList)
        {
            corList[corId] = StartCoroutine( _TomahawkUpMove(targetChr));

            corId++;
            lastTarget = targetChr;
        }

        // lastTarget stays -1 when nothing was hit, which skips the up and damage stages.
        if (lastTarget != -1)
        {
            yield return corList[corId - 1];

            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.8f);

            corId = 0;
            foreach (int targetChr in hitCharaIdList)
            {
                corList[corId] = StartCoroutine( _TomahawkDamage( targetChr ) );
                corId++;
            }

            yield return corList[corId - 1];
        }

        // Runs with tt_damage_sum even when no target was hit.
        yield return StartCoroutine(spMobAnaStart(tt_damage_sum));

        // Each target's rotation, idle animation and wait pose are restored after the damage
        // stages.
        foreach (int targetChr in hitCharaIdList)
        {
            G_ChrBall[targetChr].SetOffsetRotZ(0, false);
            G_ChrBall[targetChr].ChgChrIdleON();
            SetCharaPat(targetChr, NIKU_ENUMS.DISPPAT.WAIT);
        }

        RingCamera.ZoomOUT(0.25f);

        if (thunderEffect != null)
        {
            // The effect is destroyed only if SetEffect returned an object.
            GameObject.Destroy(thunderEffect);
            thunderEffect = null;
        }

        charaBall.ChgChrIdleON();

        if (ChkMyClientEnemy(G_SklUseID))
        {
            // The attacker's gauge is shown again only when ChkMyClientEnemy returns true.
            charaLife.SetGuageDispON();
        }

        AnotherEffectsDispOnOff(true, new List<int>() { G_SklUseID }, false);
        AnotherEffectsDispOnOff(true, hitCharaIdList, false);

        // Setting TURNEND is the last step, after every effect has been restored.
        SetPhaseSts(PHASE_STS.TURNEND);
    }
}
