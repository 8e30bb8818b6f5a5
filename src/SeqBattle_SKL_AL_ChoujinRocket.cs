using System.Collections;
using UnityEngine;


public

partial class SeqBattle
{
    /// <summary>
    /// 超人棺桶コンプ
    /// </summary>
    private IEnumerator ChoujinRocketAtackMoveCo( ChoujinRocketInfo _spInfo )
    {
        // Starts on a physics step so the first movement update below runs on fixed-time
        // boundaries like the rest of the loop.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if( _spInfo.AfterImageEffect != null )
        {
            _spInfo.AfterImageEffect.SetActive(true);
        }

        if( _spInfo.MoveEffect != null && _spInfo.MoveEffect.script != null )
        {
            _spInfo.MoveEffect.script.LoopEffectPaly();
        }

        _StartSkillOnomatopoeia( _spInfo.atkId, 130, 150, false );

        // Bounce count and reflect mode are read once from the skill type, so they stay fixed for
        // the whole rush.
        int boundNum = _spInfo.GetBoundNum(G_SkillType1);
        bool isReflect = ChoujinRocketIsReflect(G_SkillType1);

        bool isFirst = true;
        Coroutine afterImageCo = null;
        // Safety cap on the loop length: each pass subtracts one fixed step, so the rush ends
        // after about SD_ROT_RETURNJUMP seconds even if speed never drops to 1 or below.
        float maxWait = SD_ROT_RETURNJUMP;

        // The movement call runs first and the timer only ticks while it still reports motion.
        while (ChoujinRocketAtackMovement(_spInfo, boundNum, isReflect) && (maxWait -= Time.fixedDeltaTime) > 0)
        {
            if( _spInfo.AfterImageEffect != null && _spInfo.AfterImageEffect.script != null )
            {
                _spInfo.AfterImageEffect.script.SetAfteraImageBuffer( _spInfo.atkPos, Vector2.zero, Vector3.forward * _spInfo.atkBall.GetOffsetRotZ() );

                // The after-image coroutine is started once; later passes only feed new positions
                // into its buffer.
                if( isFirst )
                {
                    afterImageCo = StartCoroutine( _spInfo.AfterImageEffect.script.SetAfterImage( _spInfo.atkStatus ) );

                    isFirst = false;
                }
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // Waits for the after-image coroutine to finish before effects are hidden; if it was never
        // started this yields null for one frame.
        yield return afterImageCo;

        if( _spInfo.AfterImageEffect != null )
        {
            _spInfo.AfterImageEffect.SetActive(false);
        }
        if( _spInfo.MoveEffect != null )
        {
            _spInfo.MoveEffect.SetActive(false);
        }

        // Resets the body tilt left by the wall-bounce rotation so the fighter is upright after
        // the rush.
        _spInfo.atkBall.SetOffsetRotZ(0f);
    }

    /// <summary>
    /// One fixed step of the rush. It returns false once speed has decayed to 1 or below, and true
    /// otherwise, including during the short pause after a wall bounce.
    /// </summary>
    private bool ChoujinRocketAtackMovement( ChoujinRocketInfo _spInfo, int _boundNum, bool _isReflect )
    {
        bool moveFlag = true;
        bool spdFlag = true;

        // A wall hit sets a short pause; while it runs the attacker does not move and no hits are
        // checked.
        if( G_AtkSpWait > 0f )
        {
            G_AtkSpWait -= Time.fixedDeltaTime;

            if( G_AtkSpWait <= 0f )
            {
                G_AtkSpWait = 0f;

                // 通常移動再開
                float rotZ = (float)_spInfo.atkStatus.getMoveDir() + 90f;

                // 回転切り替え
                _spInfo.atkBall.SetOffsetRotZ( rotZ, true );
            }
        }
        else
        {
            double spd = _spInfo.atkStatus.getMoveSpd();

            if( G_AtkSpCnt >= _boundNum )
            {
                // After the allowed bounces, speed loses 10% per 60 Hz frame, scaled by the real
                // step. Example: speed 100 with a step equal to 0.01656659 drops to 90.
                spd -= (spd - (spd * 0.9)) * ( Time.fixedDeltaTime / 0.01656659f );

                _spInfo.atkStatus.setMoveSpd( spd );
            }

            // Speed at or below 1 counts as stopped; the last step below moves with zero speed and
            // the turn ends.
            if( spd > 1 )
            {
                moveFlag = true;
            }
            else
            {
                spd = 0;

                if( _spInfo.MoveEffect != null && _spInfo.MoveEffect.script != null )
                {
                    StartCoroutine( _spInfo.MoveEffect.script.AnimationExitCoroutine() );
                }

                if( _spInfo.atkStatus.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK )
                {
                    SetCharaPat( _spInfo.atkId, NIKU_ENUMS.DISPPAT.WAIT );
                    _spInfo.atkBall.SetOffsetRotZ( 0f );
                }

                moveFlag = false;
            }

            Vector2 bsPos = NikuMath.GetAng2Vect( spd, GetCharaDir(_spInfo.atkId) );

            // While the boss KO animation plays, the rush moves at a tenth of its speed.
            if (G_BossKoAnimeFlag)
            {
                bsPos *= 0.1f;
            }

            AddCharaPosi(_spInfo.atkId, bsPos);

            if( _isReflect )
            {
                ChoujinRocketSmashMoveUpdate(_spInfo);

                // Each fighter gets its own list of closer-than candidates before bounce checks,
                // so a pair is tested only once, from the lower id.
                foreach ( ChrStatus chkStatus1 in G_Ring.ChrList )
                {
                    // 攻撃禁止キャラクター
                    if (_ChkNonTargetChara(chkStatus1, false))
                        continue;
                    ChoujinRocketCreateBoundCheckList( chkStatus1, _spInfo );

                    _spInfo.totalDamage += ChoujinRocketMovementBoundCheck( chkStatus1, _spInfo );
                }
            }
            if (ChkWallBoundNonBreak(_spInfo.atkId) != 0)
            {
                // A wall hit counts as one bounce and starts a 0.01 s pause, after which the
                // rotation is realigned to the new direction.
                ++G_AtkSpCnt;

                G_AtkSpWait = 0.01f;
            }

            if( moveFlag )
            {
                // Fixed scan of 20 slots; isTargetChr filters out slots that cannot be hit.
                for (int i = 0; i < 20; ++i)
                {
                    if (!isTargetChr(i))        continue;

                    ChrStatus chkStatus = G_Ring.ChrList[i];
                    ChrBall	chkBall = G_ChrBall[i];

                    float chkLens = (chkStatus.nowpos2 - (Vector2)_spInfo.atkPos).magnitude;
                    
                    // Out of range clears the hit record, so a fighter the rush leaves and meets
                    // again can be hit again.
                    if( chkLens > chkStatus.sizeH + _spInfo.atkStatus.sizeH )
                    {
                        HitManager.clrHit( _spInfo.atkId, i );
                    }
                    else
                    {
                        _spInfo.totalDamage += ChoujinRocketHitDamege(_spInfo.atkId, i, _isReflect);
                    }
                }
            }
        }

        // When every foe is down, the bounce count is pushed to its last allowed value so the
        // speed decay starts and the rush winds down. This runs once per call because spdFlag is
        // local.
        if( _ChkAllKill( 1 ) )
        {
            if( spdFlag )
            {
                if( ( _boundNum - G_AtkSpCnt ) > 0 )
                {
                    G_AtkSpCnt = _boundNum - 1;

                    spdFlag = false;
                }
            }
        }

        return moveFlag;
    }

    /// <summary>
    /// Deals one rush hit and returns the damage. It returns 0 when the target is already knocked
    /// back or this pair still holds a hit record.
    /// </summary>
    private int ChoujinRocketHitDamege(int _atkId, int _rcvId, bool _isReflect )
    {
        ChrStatus atkBall = G_Ring.ChrList[_atkId];
        ChrStatus rcvBall = G_Ring.ChrList[_rcvId];
        ChrBall rcvStatus = G_ChrBall[_rcvId];

        if (rcvStatus.GetConf() == ChrBall.CONF_STS.CONF_KNOCKBACK)
        {
            return 0;
        }

        if (HitManager.chkHit(_atkId, _rcvId))
        {
            return 0;
        }

        if( _isReflect )
        {
            SoundManagerUI.Instance.PlaySE( SeId.SE_22 );
        }
        else
        {
            SoundManagerUI.Instance.PlaySE(SeId.SE_33);
        }

        // weak check
        bool isWeak = ChkHitWeak(_rcvId, _atkId, -1 );

        // weak value reflecting
        int baseDamage = GetSkillDamageWeakCheck(_rcvId, isWeak );

        Vector2 shakeEffectContactPos = NikuMath.GetMedPoint( atkBall.nowpos2, rcvBall.nowpos2 );

        // hit effect
        _SetSkillHitEffect( _atkId, _rcvId, shakeEffectContactPos, 0.2f, !_isReflect, isWeak, atkBall );

        // The hit is recorded before damage is applied, so the next steps skip this pair until
        // they separate.
        HitManager.setHit(_atkId, _rcvId, atkBall.nowpos2);
        int dmageRet = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_rcvId, _atkId, baseDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        SetHitDmagePos(_rcvId, _atkId, dmageRet, true, false, true);

        // Knockback makes later calls return 0 at the first check, blocking double hits.
        G_ChrBall[_rcvId].SetKnockBack();

        return dmageRet;
    }

    /// <summary>
    /// 超人棺桶跳ね返る移動（対戦相手）
    /// </summary>
    private void ChoujinRocketSmashMoveUpdate(ChoujinRocketInfo _spInfo)
    {
        // Other fighters stay still during the boss KO animation.
        if (G_BossKoAnimeFlag)
        {
            return;
        }

        // 各キャラの処理
        for (int i = 0; i < G_Ring.ChrList.Count; i++)
        {
            if (_spInfo.atkId == i)
            {
                continue;
            }

            ChrStatus iStatus = G_Ring.ChrList[i];

            if (!iStatus.chkUseChara() || iStatus.chkLeaveChara())
            {
                continue;
            }

            _UpdateMoveSpeed(i);

            _UpdateMovePosition(i);
        }
    }

    /// <summary>
    /// 跳ね返り判定用の距離順リストを作成
    /// </summary>
    private void ChoujinRocketCreateBoundCheckList(
            ChrStatus chkStatus1,
            ChoujinRocketInfo execInfo)
    {
        // The shared work list is overwritten on each call, so it must be read before the next
        // fighter is processed.
        G_SortIdWork.Clear();
        // Only ids above this fighter are listed, which stops each pair being handled twice. The
        // attacker is always kept in the list; teammates and non-targets are dropped.
        for( int i=chkStatus1.getChrid()+1; i<G_Ring.ChrList.Count; ++i )
        {
            ChrStatus chkStatus2 = G_Ring.ChrList[i];
            if (chkStatus2.getChrid() != execInfo.atkStatus.getChrid() &&
                    (_ChkNonTargetChara(chkStatus2, false) ||
                    chkStatus2.team == execInfo.atkStatus.team))
            {
                continue;
            }
            float dist = (float)NikuMath.GetPoint2Dist(
                    chkStatus1.getLastPos2(),
                    chkStatus2.getLastPos2());
            G_SortIdWork.Add(new NikuValueSort(i, dist));
        }
        // Sorted by distance from the last positions, so the nearest contacts are resolved first.
        G_SortIdWork.Sort();
    }

    private int ChoujinRocketMovementBoundCheck(ChrStatus chkStatus1, ChoujinRocketInfo _spInfo )
    {
        int damage = 0;

        int d1 = chkStatus1.getChrid();
        ChrBall ball1 = chkStatus1.chrBall;
        for( int i=0; i<G_SortIdWork.Count; ++i )
        {
            int d2 = G_SortIdWork[i].BallID;
            ChrStatus chkStatus2 = G_Ring.ChrList[d2];
            ChrBall ball2 = chkStatus2.chrBall;
            if (_ChkNonTargetChara(chkStatus2, false) || _ChkCounterPass(d1, d2))
            {
                continue;
            }

            // Separated pairs lose their mutual hit records so a later contact counts again.
            if( !_ChkBoundHit(chkStatus1, chkStatus2) )
            {
                HitManager.clrHit( d1, d2 );
                HitManager.clrHit( d2, d1 );
            }
            else
            {
                // Pushes the overlapping pair apart before the bounce speeds and directions are
                // worked out.
                ChoujinRocketReflectOverlapClear(chkStatus1, chkStatus2);
                {
                    double ad1Spd = chkStatus1.getMoveSpd();
                    double ad1Dir = chkStatus1.getMoveDir();
                    double ad1DirCopy = ad1Dir;

                    double d2Spd = chkStatus2.getMoveSpd();
                    double d2Dir = chkStatus2.getMoveDir();
                    double d2DirCopy = d2Dir;

                    // The force bounce only applies when a team defence is active; if the attacker
                    // is part of it, its fire effect is switched off.
                    if( ChkTeamDefence(d1) || ChkTeamDefence(d2) )
                    {
                        if (ChkReflectForceBound(d1, d2, chkStatus1, chkStatus2,
                                ref ad1Spd, ref ad1Dir, ref d2Spd, ref d2Dir))
                        {
                            if (d1 == _spInfo.atkId || d2 == _spInfo.atkId)
                            {
                                _spInfo.atkBall.ShotFireOFF();
                            }
                        }
                    }

                    if( d1 == _spInfo.atkId || d2 == _spInfo.atkId )
                    {
                        // byPlayer means the attacker is the second id of the pair, so damage goes
                        // to the first.
                        bool byPlayer = ( d2 == _spInfo.atkId );

                        ChrStatus atkStatus;

                        if( byPlayer )
                        {
                            atkStatus = chkStatus2;
                        }
                        else
                        {
                            atkStatus = chkStatus1;
                        }

                        if( !atkStatus.isInKnockback && ChkTeamEnemy(d1, d2) )
                        {
                            if( byPlayer )
                            {
                                damage += ChoujinRocketHitDamege( d2, d1, true );
                            }
                            else
                            {
                                damage += ChoujinRocketHitDamege( d1, d2, true );
                            }
                        }
                    }

                    HitManager.setHit(d1, d2, chkStatus1.nowpos2);
                    HitManager.setHit(d2, d1, chkStatus2.nowpos2);

                    // The attacker keeps its own speed so only the rush logic decays it; only its
                    // direction can change here.
                    if( d1 != _spInfo.atkId )
                    {
                        chkStatus1.setMoveSpd(ad1Spd);
                    }
                    if( d2 != _spInfo.atkId )
                    {
                        chkStatus2.setMoveSpd(d2Spd);
                    }

                    // The sprite tilt follows the new direction only for a fighter that is
                    // attacking, not in a combo and not dying; +90 turns the move angle into
                    // sprite rotation.
                    if( chkStatus1.setMoveDir(ad1Dir) &&
                        chkStatus1.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK &&
                        chkStatus1.isInCombo == false &&
                        ball1.G_DeadEffectFlg == false )
                    {
                        ball1.SetOffsetRotZ( (float)(chkStatus1.getMoveDir() + 90), true );
                    }
                    if( chkStatus2.setMoveDir(d2Dir) && 
                        chkStatus2.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK &&
                        chkStatus2.isInCombo == false &&
                        ball2.G_DeadEffectFlg == false )
                    {
                        ball2.SetOffsetRotZ( (float)(chkStatus2.getMoveDir() + 90), true );
                    }
                }
            }
        }

        return damage;
    }

    /// <summary>
    /// Moves one of two overlapping fighters clear. Any early return leaves them overlapping on
    /// purpose.
    /// </summary>
    private void ChoujinRocketReflectOverlapClear( ChrStatus _mysts, ChrStatus _otsts )
    {
        int myId = _mysts.getChrid();
        int otId = _otsts.getChrid();

        // プレイヤー関連
        if (ChkTeamFriend(myId, otId))
        {
            // The phase player moving at speed 5 or more through a teammate is left overlapping.
            if ( (myId == G_Ring.G_PhaseID && _mysts.getMoveSpd() >= 5d)
                    || (otId == G_Ring.G_PhaseID && _otsts.getMoveSpd() >= 5d))
            {
                return;
            }
        }

        if (_mysts.chkComboUse() || _otsts.chkComboUse())
        {
            return;
        }

        // カウンターと必殺技なら「意図して」重なるので戻す処理は行わない
        if (ChkCounterExec(myId) && ChkSkillExec(otId)
                || ChkCounterExec(otId) && ChkSkillExec(myId))
        {
            return;
        }

        // 両方静止状態なら戻す処理を行わない(特にダメージボールが完全に重なった時に後程位置が調整されている)
        if (_mysts.getMoveSpd() == 0d && _otsts.getMoveSpd() == 0d)
        {
            return;
        }

        // Piercing attacks pass through; only when the phase player is involved is the overlap
        // still resolved.
        bool chkPlayer = ((myId == G_Ring.G_PhaseID || otId == G_Ring.G_PhaseID));

        // 突撃攻撃が当たっている場合は戻す処理を行わない
        if( ( ChkTeamAtack( myId ) && RingCashManager.GetAttackType( myId,  _mysts.isBreakOn ) == AttackType.Pierce ) ||
                (ChkTeamAtack(otId) && RingCashManager.GetAttackType(otId, _otsts.isBreakOn) == AttackType.Pierce))
        {
            if (!_ChkCounterHit(myId, otId) || ChkSkillExec(G_Ring.G_PhaseID))
            {
                if( !chkPlayer )
                {
                    return;
                }
            }
        }

        float retNowPosX = 0f;
        float retNowPosY = 0f;

        int stopChrId = -1;
        int movChrId = -1;

        // 跳ね返る時は一応playerの主導権があるので気遣う
        if( ChkTeamFriend(myId, otId) )
        {
            if (myId == G_Ring.G_PhaseID && _mysts.getMoveSpd() <= 5d)
            {
                movChrId = myId;
                stopChrId = otId;
            }
            else if (otId == G_Ring.G_PhaseID && _otsts.getMoveSpd() <= 5d)
            {
                movChrId = otId;
                stopChrId = myId;
            }
            else if (_mysts.getMoveSpd() > _otsts.getMoveSpd())
            {
                movChrId = myId;
                stopChrId = otId;
            }
            else if (_otsts.getMoveSpd() > _mysts.getMoveSpd())
            {
                movChrId = otId;
                stopChrId = myId;
            }

            // 左ボスは動かさず相手側をずらす
            if( stopChrId == G_Ring.GetBossSlotL() )
            {
                int wkChk = stopChrId;
                stopChrId = movChrId;
                movChrId = wkChk;
            }

            // Teammates with equal speed and no phase player at 5 or less get no roles, so nothing
            // moves.
            if( stopChrId != -1 && movChrId != -1 )
            {
                var stopStatus = G_Ring.ChrList[stopChrId];
                var movStatus = G_Ring.ChrList[movChrId];

                retNowPosY = stopStatus.nowpos.z;
                // The stop fighter is placed at the sum of both radii from the moving one, keeping
                // its z.
                var farPos = NikuMath.GetFarPos((Vector2)stopStatus.nowpos, (Vector2)movStatus.nowpos, stopStatus.sizeH + movStatus.sizeH);
                stopStatus.setNowPos(new Vector3(farPos.x, farPos.y, retNowPosY), false);
            }
        }
        else
        {
            // Against a foe, a moving fighter is placed back clear of a still one; when both move,
            // the side friendly to the phase player is the one placed back.
            if( _mysts.getMoveSpd() != 0d && _otsts.getMoveSpd() == 0d )
            {
                stopChrId = myId;
                movChrId = otId;
            }
            else if( _mysts.getMoveSpd() == 0d && _otsts.getMoveSpd() != 0d )
            {
                stopChrId = otId;
                movChrId = myId;
            }
            else if( ChkTeamFriend(myId, G_Ring.G_PhaseID) )
            {
                stopChrId = myId;
                movChrId = otId;
            }
            else
            {
                stopChrId = otId;
                movChrId = myId;
            }

            // 左ボスは動かさず相手側をずらす
            if( stopChrId == G_Ring.GetBossSlotL() )
            {
                int wkChk = stopChrId;
                stopChrId = movChrId;
                movChrId = wkChk;
            }

            if( stopChrId != -1 && movChrId != -1 )
            {
                var stopStatus = G_Ring.ChrList[stopChrId];
                var movStatus = G_Ring.ChrList[movChrId];

                var wkNowPos = stopStatus.nowpos;
                GetBackPosBall( stopStatus, movStatus,
                        ref retNowPosX, ref retNowPosY );
                stopStatus.setNowPos( new Vector3( retNowPosX, retNowPosY, wkNowPos.z ), false );
            }
        }
    }

	private void ChoujinRocketExit( ChoujinRocketInfo _spInfo )
    {
        if( _spInfo.AfterImageEffect != null )
        {
            _spInfo.AfterImageEffect.Destroy();
        }

        if (_spInfo.MoveEffect != null)
        {
            _spInfo.MoveEffect.Destroy();
        }

        // Turns back on the effects that were hidden during the skill.
        ChoujinRocketAllEffectsOnOff(true);
    }
}
