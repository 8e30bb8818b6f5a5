using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;
using Beltelio;

public partial class SeqBattle : UIBase
{
    ///<summary>
    ///デビル出現（成功用）
    ///</summary>
    private IEnumerator _OverBodyEffectType3Change(int _boss_id, BtlFlashEffect _flashEffect )
    {
        //変身SE
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_73 , 1.0f );
        //白フィードアウト
        if( _flashEffect  != null  )
        {
            // DEVIL_WAIT_TIME sets the fade-out length. The WaitWhile below polls AnimetionF every
            // frame, so the parameter change runs only after the fade animation reports it has
            // finished. With a null _flashEffect both fades are skipped and nothing waits.
            _flashEffect.SetWhiteFadeOut(DEVIL_WAIT_TIME);
            yield return new WaitWhile( () => _flashEffect.AnimetionF );
        }

        //パラメータチェンジ
        _ChangeOverBodyChrParame(_boss_id);

        // The six loaders run only after the parameter change, in this fixed order, and each one
        // finishes before the next starts.
        yield return StartCoroutine(_LoadOverBodyNikuNoCutainEffects(_boss_id));
        yield return StartCoroutine(_LoadOverBodyAttackBuffEffects(_boss_id));
        yield return StartCoroutine(_LoadOverBodyEvasionEffects(_boss_id));
        yield return StartCoroutine(_LoadOverBodyStunEvasionEffects(_boss_id));
        yield return StartCoroutine(_LoadOverBodyStopAbilityEffects(_boss_id));
        yield return StartCoroutine(_LoadOverBodyInitialAttackBuffEffects(_boss_id));

        //白フィードイン
        if( _flashEffect  != null  )
        {
            // The fade-in always lasts 0.75 seconds, unlike the fade-out above. The coroutine ends
            // only when this animation reports done.
            _flashEffect.SetFadeIn (0.75f);
            yield return new WaitWhile( () => _flashEffect.AnimetionF );
        }
    }

    ///<summary>
    ///デビル出現（敗北用）
    ///</summary>
    private IEnumerator _OverBodyEffectType3Effect( int _boss_id )
    {
        //爆発SE
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_78 , 1.0f );

        // The bomb effect lives for 4 seconds and the fire effect for 1.5 seconds. Each
        // sub-coroutine waits out its own lifetime, so the fire starts only after the bomb's wait
        // ends, and the whole sequence takes about 5.5 seconds.
        yield return StartCoroutine(_OverBodyEffectType3EffectSub(_boss_id, 4.0f, OverBodyEffect.OverBodyEffects.Type3Bomb));
        yield return StartCoroutine(_OverBodyEffectType3EffectSub(_boss_id, 1.5f , OverBodyEffect.OverBodyEffects.Type3Fire));
    }


    ///<summary>
    ///デビル出現（敗北用）
    ///</summary>
    private IEnumerator _OverBodyEffectType3EffectSub( int _boss_id , float _time , OverBodyEffect.OverBodyEffects _type )
    {
        // G_ChrBall is indexed directly, so _boss_id must be a valid slot.
        ChrBall bossBall = G_ChrBall[_boss_id];

        // The effect is spawned at the world origin facing forward. The layer copy and the
        // parenting below then place it on the boss object.
        GameObject tmpgo = Instantiate(OverBodyEffect.Instance.GetEffect(_type) , Vector3.zero , Quaternion.LookRotation(Vector3.forward)) as GameObject;

        //レイヤーセット
        NGUITools.SetLayer(tmpgo, bossBall.gameObject.layer);

        // Parenting to the boss makes the effect follow the boss for as long as it exists.
        tmpgo.transform.parent = bossBall.gameObject.transform;
        tmpgo.transform.Identify();

        // Destroy is scheduled for the same _time that the coroutine waits below, so the caller
        // resumes at about the moment the effect disappears.
        Destroy(tmpgo, _time);

        yield return this.WaitForFixedSeconds(_time);
    }

    ///<summary>
    ///オーバーボデー：終了処理
    ///</summary>
    private void _OverBodyEffectType3End( int _boss_id )
    {

        // The special filter is turned off first. Then per-character status bits are cleared: bit
        // 27 on the boss and bit 28 on every other character present.
        SetSpFilterOFF();

        //フィルター解除
        for(int i = 0; i < CHARA_MAX; i++)
        {
            // ChrList may hold fewer entries than CHARA_MAX, so out-of-range slots are skipped
            // rather than indexed.
            if( G_Ring.ChrList.Count > i )
            {
                // Empty slots are skipped.
                if (G_Ring.ChrList[i] != null)
                {
                    // The boss and the other characters carry different bits, so each is cleared
                    // with its own mask.
                    if (_boss_id == i)
                    {
                        G_Ring.ChrList[i].clrStatusFlag(1UL << 27);
                    }
                    else
                    {
                        G_Ring.ChrList[i].clrStatusFlag(1UL << 28);
                    }
                }
            }
        }

        // The boss ball goes back to its idle state only after every flag has been cleared.
        G_ChrBall[_boss_id].ChgChrIdleON();
    }

    ///<summary>
    ///オーバーボデー：終了処理
    ///</summary>
    private bool _WaitOverBodyEndCommon()
    {
        // Returns true while over_bodysts holds any state other than NONE, and false once it is
        // NONE again.
        if( (AuthModel.PlayData.over_bodysts)  == (int)ANIMATIONOVER_STS.NONE )    { return false; }
        return true;
    }

    /// <summary>
    /// 撒菱判定チェック(CPU)
    /// </summary>
    /// <param name="_id"></param>
    /// <param name="_obj_id"></param>
    /// <returns></returns>
    private bool _ChkExObjMakibishi( int _id, ref int _obj_id, ref Niku.Models.Data.EnemyTrapData.Type _objtype,bool _firstFlag = false )
    {

        //デフォルトポインタの設定
        bool                ret             = false;

        //必要な格納所の定義
        float               size        = 0.0f;
        // hit_id is rebuilt for each trap below. It keys the HitManager record for this character
        // and trap pair.
        int                 hit_id      = 0;

        //デフォルトポインタの設定
        _obj_id         = -1;

        //デフォルト値の定義
        bool                isAnitmed       = false;

        // Only the character whose turn it is (G_PhaseID) and that ChkCharaPlayer accepts is
        // evaluated. Otherwise the method returns false, with _obj_id already set to -1 and
        // _objtype unchanged.
        if( !ChkCharaPlayer( _id ) || G_Ring.G_PhaseID != _id   )   { return ret; }

        ChrStatus           ball        = G_Ring.ChrList[ _id ];

        // _objtype is overwritten for each object examined. On return it holds the type of the
        // trap that hit, or of the last object looked at when none hit.
        List<RingExObj>         objtbl  = RingExObjManager.GetActieExObjList();

        foreach( RingExObj obj in objtbl )
        {
            _objtype    = obj.G_ObjType;

            //判定に必要な情報を取得
            EnemyTrapTypeParam    param = ExtendTrapDataClasses.GetParam(_objtype);
            // Only objects whose base type is Makibishi are handled. Other trap types in the same
            // list are skipped.
            if (param.baseTrapType != Niku.Models.Data.EnemyTrapData.Type.Makibishi)
            {
                continue;
            }

            // When _firstFlag is set, only traps flagged isShotStartHit can trigger.
            if (_firstFlag == true && param.isShotStartHit == false)
            {
                continue;
            }

            //当たり判定
            hit_id      = 40 + obj.G_MyEntryID;
            size        = ball.sizeH;
            // Overlap test between the character at nowpos2 with radius sizeH and the trap at
            // G_Position with G_HitRadius. The hit key is 40 plus the trap's entry ID, so entry 3
            // gives 43.
            if( NikuMath.ChkHitRect( ball.nowpos2 , size , obj.G_Position, obj.G_HitRadius ) )
            {
                // A stationary character never triggers the trap, even while overlapping it.
                if( ball.getMoveSpd() <= 0.0d )                                 { continue; }

                // An existing hit record means this pair already fired during the current overlap.
                // It does not fire again until the else branch below clears the record.
                if( HitManager.chkHit( _id , hit_id ) )                         { continue; }
                if( obj.G_HitThroughFlg )                                       { continue; }

                // The boost check runs before the anti-gimmick check. When it succeeds it has
                // already applied the boost buff, and the trap is removed instead of hitting the
                // character.
                if (HasAnotherAnitMakibishi(_id))
                {
                    VanishMakibishi(obj, ball);
                }
                else if (_isAntiGimmick(_id, _objtype, ref isAnitmed))
                {
                    //アンチギミックが使用できた場合のみ演出を表示
                    if (isAnitmed)
                    {
                        // The anti-gimmick branch never records a hit and never returns true. The
                        // animation plays only if isAnitmed came back set.
                        param.SetAnimeAnti( obj , _id );
                    }
                }
                else
                {
                    // The hit is recorded before the combo test. A character in a combo attack
                    // still marks the trap as touched but gets no result, and the loop moves on to
                    // the next object.
                    HitManager.setHit(_id, hit_id, ball.nowpos2);
                    if( param.baseTrapType == Niku.Models.Data.EnemyTrapData.Type.Makibishi && !ball.isInComboAttack  )
                    {
                        // Stops at the first trap that hits, so later traps in the list are not
                        // examined in this call.
                        _obj_id     = obj.G_MyEntryID;
                        ret         = true;
                        break;
                    }
                }
            }
            else
            {
                // Once the character is clear of the trap, both the through flag and the hit
                // record are reset, which re-arms this trap for the next contact.
                obj.G_HitThroughFlg     = false;
                HitManager.clrHit(_id, hit_id);
            }
        }

        return ret;
    }

    /// <summary>
    /// Both Makibishi checks call this with an object from their own list. It removes the trap
    /// without animation and starts an ITEM hit stop on the character, scaled by the character's
    /// current move speed value.
    /// </summary>
    private void VanishMakibishi( RingExObj _ringExObj, ChrStatus _myStatus)
    {
        // The parameters are looked up from the trap's own type, and the trap is removed by its
        // entry ID.
        EnemyTrapTypeParam    param = ExtendTrapDataClasses.GetParam(_ringExObj.G_ObjType);
        //撒菱オブジェクトを消滅
        param.SetNoAnimeOUT(_ringExObj.G_MyEntryID);
        //ヒットストップ
        HitStop.Instance.SetHitStop( _myStatus.chrid , NIKU_ENUMS.HITTYPE.ITEM, true , (float)_myStatus.getMoveSpd2Val(0 , 0.0d ) );
    }


    /// <summary>
    /// 撒菱追加通過判定を行うか判定
    /// </summary>
    /// <param name="_chrid"></param>
    /// <returns></returns>
    private bool HasAnotherAnitMakibishi(int _chrid)
    {
        // Characters that ChkCharaCom accepts never take the boost path.
        if (ChkCharaCom(_chrid))
        {
            return false;
        }

        // Any positive boost rate counts. Zero or a negative rate means no boost.
        bool hasMakibishiBoost = (this.GetMakibishiBoostRate(_chrid) > 0.0f);

        if (hasMakibishiBoost)
        {
            // Applying the boost is a side effect of this check. Every call that returns true also
            // resets the buff coefficient and the turn count.
            this.MakibishiBoostDirection(_chrid);

            return true;
        }

        return false;
    }

    /// <summary>
    /// 撒菱判定チェック(PLAYER)
    /// </summary>
    /// <param name="_id"></param>
    /// <param name="_obj_id"></param>
    /// <returns></returns>
    private bool _ChkPlayerExObjMakibishi( int _id, ref int _obj_id, ref Niku.Models.Data.EnemyTrapData.Type _objtype , bool _firstFlag = false )
    {
        //デフォルトポインタの設定
        bool                ret             = false;

        //必要な格納所の定義
        float               size        = 0.0f;
        int                 hit_id      = 0;

        //デフォルトポインタの設定
        _obj_id         = -1;

        //デフォルト値の定義
        bool                isAnitmed       = false;

        // There is no ChkCharaPlayer test here, unlike the other check. Only the phase character
        // is evaluated.
        if( G_Ring.G_PhaseID != _id   )   { return ret; }

        ChrStatus           ball        = G_Ring.ChrList[ _id ];

        // This uses the player object list. Its entries carry a G_LinkSlotID that the team test
        // below reads.
        List<RingPlayerExObj>   objtbl  = RingPlayerExObjManager.GetActiveExObjList();

        foreach( RingPlayerExObj obj in objtbl )
        {
            _objtype    = obj.G_ObjType;

            //判定に必要な情報を取得
            EnemyTrapTypeParam    param = ExtendTrapDataClasses.GetParam(_objtype);
            if (param.baseTrapType != Niku.Models.Data.EnemyTrapData.Type.Makibishi)
            {
                continue;
            }

            // チームが自分と同じ場合はスルー
            if (ChkTeamFriend(obj.G_LinkSlotID, _id))
            {
                // Traps linked to a slot on the same team as _id never affect that character.
                continue;
            }

            if (_firstFlag == true && param.isShotStartHit == false)
            {
                continue;
            }

            //当たり判定
            hit_id      = 68 + obj.G_MyEntryID;
            size        = ball.sizeH;
            // Hit keys here are 68 plus the entry ID, so entry 3 gives 71. The other list uses 40
            // plus the entry ID.
            if( NikuMath.ChkHitRect( ball.nowpos2 , size , obj.G_Position, obj.G_HitRadius ) )
            {
                if( ball.getMoveSpd() <= 0.0d )                                 { continue; }

                if( HitManager.chkHit( _id , hit_id ) )                         { continue; }
                if( obj.G_HitThroughFlg )                                       { continue; }

                if (HasAnotherAnitMakibishi(_id))
                {
                    this.VanishMakibishi(obj, ball);
                }
                else if (_isAntiGimmick(_id, _objtype, ref isAnitmed, false))
                {
                    //アンチギミックが使用できた場合のみ演出を表示
                    if (isAnitmed)
                    {
                        // The anti-gimmick call above passes an extra false argument, which is the
                        // only difference from the other list's call.
                        param.SetAnimeAnti(obj, _id);
                    }
                }
                else
                {
                    // Same ordering as the other check: the hit is recorded first, and a result is
                    // returned only outside a combo attack.
                    HitManager.setHit(_id, hit_id, ball.nowpos2);
                    if( param.baseTrapType == Niku.Models.Data.EnemyTrapData.Type.Makibishi && !ball.isInComboAttack  )
                    {
                        _obj_id     = obj.G_MyEntryID;
                        ret         = true;
                        break;
                    }
                }
            }
            else
            {
                // Leaving the trap re-arms it for this character.
                obj.G_HitThroughFlg     = false;
                HitManager.clrHit(_id, hit_id);
            }
        }

        return ret;
    }

    //反射計算 対物 ///////////////////////////////////////////////////////////////////

    private void MakibishiBoostDirection(int _chrid)
    {
        // The rate and turn count come from this character's boost lookups and are stored on
        // RingStatus.Instance.ChrList. The MAKIBISHI_ATK_UP icon coroutine is then started and not
        // awaited.
        float boostRate = GetMakibishiBoostRate(_chrid);
        int boostTurn = GetMakibishiBoostTurn(_chrid);
        RingStatus.Instance.ChrList[_chrid].buff_power_makibishi_coef = boostRate;
        RingStatus.Instance.ChrList[_chrid].buff_power_makibishi_count = boostTurn;
        StartCoroutine(G_ChrBall[_chrid].PowerUpEffectOn(ChrBall.IcnStsType.MAKIBISHI_ATK_UP, RingCashManager.GetCharaSize(_chrid), false, false, 0.0f));
    }

    //全体に対する反射計算。
    private bool ChkReferect2( int _MyID , int _OtID , ChrStatus _MyBall , ChrStatus _OtBall , ref double _MySPD , ref double _MyDIR , ref double _OtSPD , ref double _OtDIR )
    {
        // 内部的にブレイク中の敵キャラを考慮する
        if (ChkTeamAtack(_MyID) && (RingCashManager.GetAttackType(_MyID, this.G_Ring.ChrList[_MyID].isBreakOn) == AttackType.Pierce || this.G_Ring.ChrList[_MyID].chkComboUse())
         || ChkTeamAtack(_OtID) && (RingCashManager.GetAttackType(_OtID, this.G_Ring.ChrList[_OtID].isBreakOn) == AttackType.Pierce || this.G_Ring.ChrList[_OtID].chkComboUse()))
        {
            // Returns false, with no ref argument changed, when either side is accepted by
            // ChkTeamAtack and either has a Pierce attack type (looked up with its isBreakOn
            // state) or has a combo in use. Otherwise the full bounce calculation decides the
            // result.
            return false;
        }
        return this.ChkReflectForceBound(_MyID, _OtID, _MyBall, _OtBall, ref _MySPD, ref _MyDIR, ref _OtSPD, ref _OtDIR);
    }

    /// <summary>
    /// キャラクターとキャラクターの弾かれ方を設定する
    /// </summary>
    /// <param name="_attackId">最後に攻撃を掛けたキャラ。-1の場合はG_PhaseID</param>
    /// <returns></returns>
    private bool ChkReflectForceBound( int _MyID , int _OtID , ChrStatus _MyBall , ChrStatus _OtBall , ref double _MySPD , ref double _MyDIR , ref double _OtSPD , ref double _OtDIR , int _attackId = -1 )
    {
        //全員静止なら即終わる。
        if( _MySPD == 0.0d && _OtSPD == 0.0d )                        { return false; }
        //攻撃キャラが指定されていない場合はプレイア-キャラヶ
        int                 pid         = G_Ring.G_PhaseID;
        // pid is the attacker used for the speed transfer at the end. It defaults to the phase
        // character.
        if (_attackId != -1)
        {
            pid = _attackId;
        }
        int                 side        = 0;
        bool                isMy        = true;
        bool                isOt        = true;
        // MySPD and OtSPD are the computed knockback speeds for each side. They stay 0 unless
        // _ChkPushEnable allows the push.
        double              MySPD       = 0.0d;
        double              OtSPD       = 0.0d;
        UnityEngine.Vector2         MyPos;
        UnityEngine.Vector2         OtPos;
        double              MyVDR;
        double              OtVDR;
        double              MyDir       = _MyDIR;
        double              OtDir       = _OtDIR;
        //position取得
        MyPos               = _MyBall.nowpos2;
        OtPos               = _OtBall.nowpos2;
        //dirを0~360の範囲に+None
        MyDir               = NikuMath.ModRotVal( MyDir , 0 );
        OtDir               = NikuMath.ModRotVal( OtDir , 0 );
        //ペラボール用引数
        MyVDR               = MyDir;
        // MyVDR and OtVDR start as the normalised travel directions. For a still side they are
        // replaced below by the angle toward the other body.
        OtVDR               = OtDir;

        UnityEngine.Vector2         afterMy, afterOt;
        // P2Ang points from My toward Ot, and Ot2Ang points from Ot toward My.
        double              P2Ang       = NikuMath.GetPoint2Ang( MyPos , OtPos );
        double              Ot2Ang      = NikuMath.GetPoint2Ang( OtPos , MyPos );

        // A stopped character is treated as heading straight at the other one, and isMy/isOt
        // record that it was not actually moving.
        if( _MySPD == 0.0d )
        {
            MyVDR       = P2Ang;
            isMy        = false;
        }

        if( _OtSPD == 0.0d )
        {
            OtVDR       = Ot2Ang;
            isOt        = false;
        }


        // afterMy and afterOt are the points AS_SHOT_RANGE ahead along each travel direction.
        // ChkSide uses them to decide which side of the other body the path passes.
        afterMy             = NikuMath.GetAng2Vect( AS_SHOT_RANGE, MyVDR );
        afterMy             = new UnityEngine.Vector2( MyPos.x + afterMy.x, MyPos.y + afterMy.y );

        afterOt             = NikuMath.GetAng2Vect( AS_SHOT_RANGE, OtVDR );
        afterOt             = new UnityEngine.Vector2( OtPos.x + afterOt.x, OtPos.y + afterOt.y );

        // Between teammates, only a stopped My is turned, to face away from Ot. A moving My keeps
        // its direction.
        if( ChkTeamFriend( _MyID , _OtID ) )
        {
            if( _MySPD == 0.0d )
            {
                //接触予定ボールが静止の場合は自ボールを弾かれ方向に回転
                if( OtPos.x == MyPos.x && OtPos.y == MyPos.y )
                {
                    // Exactly matching centres give no direction, so a random angle is drawn
                    // instead.
                    MyDir = NikuMath.GetRandFLogic( SD_ROT_RETURNJUMP , 0.0f );     //弾き方向にランダム ハネカエリ
                }
                else
                {
                    MyDir = NikuMath.GetPoint2Ang( OtPos, MyPos );                  //弾き方向に回転
                }
            }
            else
            {
                //接触予定ボールが移動中なら何もしない
            }
        }
        else
        {
            // Between opponents, a stopped My is sent directly away from Ot, at P2Ang plus 180.
            if( !isMy )
            {
                MyDir   = NikuMath.ModRotVal( P2Ang + 180.0d , 0 );
            }
            else
            {
                // When ChkEqualDir judges the two travel directions equal, MyDir stays as it was.
                if( !NikuMath.ChkEqualDir(  MyVDR , OtVDR , MyPos , OtPos ) )
                {
                    // A ChkSide result of 0 bounces My straight back from Ot. Any other result
                    // deflects it through ChkTurnDir3.
                    side        = NikuMath.ChkSide( OtPos , MyPos , afterMy );
                    if( side == 0 )
                    {
                        MyDir       = NikuMath.ModRotVal( P2Ang + 180.0d , 0 );
                    }
                    else
                    {
                        MyDir   = NikuMath.ChkTurnDir3( MyVDR , MyPos , OtPos );
                    }
                }
            }
        }

        if( _ChkPushEnable( _MyID ,_OtID )    )
        {
            // My's knockback is the other character's knockback (using Ot's break state), scaled
            // by My's move speed value relative to BLK_MOVE_SPEED, then by a ring bounce factor.
            // For example, knockback 10, a speed value half of BLK_MOVE_SPEED and a factor of 0.8
            // give 10 × 0.5 × 0.8 = 4.
            MySPD       = StageDataManager.Instance.GetCharaKnockback( _OtID , this.G_Ring.ChrList[_OtID].isBreakOn );
            MySPD       = (MySPD * ( G_Ring.ChrList[_MyID].getMoveSpd2Val( 0 , 0.0d ) / BLK_MOVE_SPEED ) );
            // When Ot has canvas guard, the normal-ring factor is used instead of the factor for
            // the current ring type.
            if( this._isCanvasGuard( _OtID ) )
            {
                MySPD   = (MySPD * StageDataManager.Instance.GetNormalRingBound());
            }
            else
            {
                MySPD   = (MySPD * StageDataManager.Instance.GetRingBound( G_Ring.G_RingType ));
            }

            //ساڒツ未移動中なら弾かれない
            if( ChkTeamFriend( _MyID , _OtID ) )
            {
                // Between teammates, My is pushed only when My was moving and Ot was still.
                if( _MySPD == 0.0d || _OtSPD != 0.0d )
                {
                    MySPD       = 0.0d;
                }
            }
        }

        // Mirror of the My block with the roles swapped. A stopped teammate Ot turns to the
        // direction from My to Ot.
        if( ChkTeamFriend( _MyID , _OtID ) )
        {
            if( _OtSPD == 0.0d )
            {
                //接触予定ボールが静止の場合は自ボールを弾かれ方向に回転
                if( OtPos.x == MyPos.x && OtPos.y == MyPos.y )
                {
                    OtDir = NikuMath.GetRandFLogic( SD_ROT_RETURNJUMP , 0.0f );     //弾き方向にランダム ハネカエリ
                }
                else
                {
                    OtDir = NikuMath.GetPoint2Ang( MyPos, OtPos );                  //弾き方向に回転
                }
            }
            else
            {
                //接触予定ボールが移動中なら何もしない
            }
        }
        else
        {
            if( !isOt )
            {
                OtDir   = NikuMath.ModRotVal( Ot2Ang + 180.0d , 0 );
            }
            else
            {
                if( !NikuMath.ChkEqualDir(  OtVDR , MyVDR , OtPos , MyPos )   )
                {
                    side        = NikuMath.ChkSide( MyPos , OtPos , afterOt );

                    if( side == 0 )
                    {
                        OtDir       =   NikuMath.ModRotVal( Ot2Ang + 180.0d , 0 );
                    }
                    else
                    {
                        OtDir   = NikuMath.ChkTurnDir3( OtVDR , MyPos , OtPos );
                    }
                }
            }
        }

        if( _ChkPushEnable( _OtID , _MyID )    )
        {
            // Ot's knockback is computed the same way, from My's knockback value, My's canvas
            // guard and Ot's own move speed value.
            OtSPD       = StageDataManager.Instance.GetCharaKnockback( _MyID , this.G_Ring.ChrList[_MyID].isBreakOn );
            OtSPD       = (OtSPD * ( G_Ring.ChrList[_OtID].getMoveSpd2Val( 0 , 0.0d ) / BLK_MOVE_SPEED ) );
            if( this._isCanvasGuard( _MyID ) )
            {
                OtSPD   = (OtSPD * StageDataManager.Instance.GetNormalRingBound());
            }
            else
            {
                OtSPD   = (OtSPD * StageDataManager.Instance.GetRingBound( G_Ring.G_RingType ));
            }

            //ساڒツ未移動中なら弾かれない
            if(    ChkTeamFriend( _MyID , _OtID ) )
            {
                // Mirrored teammate rule: Ot is pushed only when Ot was moving and My was still.
                if( _OtSPD == 0.0d || _MySPD != 0.0d )
                {
                    OtSPD       = 0.0d;
                }
            }
        }

        //反射後の向きを返す
        _MyDIR  = MyDir;
        // Both directions are written back whenever this point is reached. Speeds can change only
        // in the block below.
        _OtDIR  = OtDir;

        if( ChkCharaID( pid ) )
        {
            // If pid is a valid character and is moving, a side that is not pid and whose incoming
            // speed is below the knockback computed for the other side gains that knockback. For
            // example, _MySPD 0 with OtSPD 3 gives _MySPD 3. The attacker's own speed is never
            // raised here.
            if( _MySPD < OtSPD && _MyID != pid && this.G_Ring.ChrList[pid].getMoveSpd() > 0.0d )
            {
                _MySPD      = _MySPD + OtSPD;
            }
            if( _OtSPD < MySPD && _OtID != pid && this.G_Ring.ChrList[pid].getMoveSpd() > 0.0d )
            {
                _OtSPD      = _OtSPD + MySPD;
            }
        }

        // true means the directions were updated and the speeds may have been. false comes only
        // from the early exit when both sides are still.
        return true;
    }

    ///<summary>反射計算   対物</summary>
    private bool ChkReferectExobj(int _MyID, ChrStatus _MyBall,
      UnityEngine.Vector2 _ObjPosi, float _ObjSize,// 対物
        ref double _MySPD, ref double _MyDIR)
    {
        int side = 0;
        bool isMy = true;
        UnityEngine.Vector2 MyPos;
        UnityEngine.Vector2 OtPos;
        double MyVDR;
        double OtVDR;
        double MyDir = _MyDIR;
        //position取得
        MyPos = _MyBall.nowpos2;
        OtPos = _ObjPosi;
        //dirを0~360の範囲に+None
        MyDir = NikuMath.ModRotVal(MyDir, 0);
        //ペラボール用引数
        MyVDR = MyDir;
        // The object never moves, so its direction is fixed at Ot2Ang, which points from the
        // object toward the character.
        OtVDR = 0.0d;

        UnityEngine.Vector2 afterMy;
        double P2Ang = NikuMath.GetPoint2Ang(MyPos, OtPos);
        double Ot2Ang = NikuMath.GetPoint2Ang(OtPos, MyPos);

        // A stopped character is aimed at the object and then sent straight away from it below.
        if (_MySPD == 0.0d)
        {
            MyVDR = P2Ang;
            isMy = false;
        }

        OtVDR = Ot2Ang;

        afterMy = NikuMath.GetAng2Vect(AS_SHOT_RANGE, MyVDR);
        afterMy = new UnityEngine.Vector2(MyPos.x + afterMy.x, MyPos.y + afterMy.y);

        if (!isMy)
        {
            MyDir = NikuMath.ModRotVal(P2Ang + 180.0d, 0);
        }
        else
        {
            // Same deflection rule as between characters: the direction is unchanged when
            // ChkEqualDir holds, reversed when ChkSide returns 0, and passed through ChkTurnDir3
            // otherwise.
            if (!NikuMath.ChkEqualDir(MyVDR, OtVDR, MyPos, OtPos))
            {
                side = NikuMath.ChkSide(OtPos, MyPos, afterMy);
                if (side == 0)
                {
                    MyDir = NikuMath.ModRotVal(P2Ang + 180.0d, 0);
                }
                else
                {
                    MyDir = NikuMath.ChkTurnDir3(MyVDR, MyPos, OtPos);
                }
            }
        }

        //反射後の向きを返す
        _MyDIR = MyDir;

        // Speed always drops by a rate: the pierce deceleration rate for a Pierce attack type, the
        // reflection rate otherwise. For example, speed 8 with rate 0.75 leaves 6.
        if( RingCashManager.GetAttackType( _MyID , this.G_Ring.ChrList[_MyID].isBreakOn ) == AttackType.Pierce )
        {//貫通攻撃を受けたのなら貫通減速
            float boundRate = StageDataManager.Instance.GetPierceDecelerationRate();
            _MySPD = (_MySPD * boundRate);
        }
        else
        {//通常の跳ね返り
            float boundRate = StageDataManager.Instance.GetReflectionDecelerationRate();
            _MySPD = (_MySPD * boundRate);
        }

        //反射による減速は最下値制限を掛ける
        if (_MySPD < 0.0d) { _MySPD = 0.0d; }

        // Always returns true, unlike ChkReflectForceBound, which can return false early.
        return true;
    }

    //当たり判定 重なったキャラ同士で自キャラを押し戻す位置を求める
    public void GetBackPosBall(
        ChrStatus _my , ChrStatus _ot ,
        ref float _dx , ref float _dy )
    {
        // _dx and _dy receive absolute target coordinates, not offsets.
        UnityEngine.Vector2                 tmpPosi     = _my.nowpos2;
        double                          tmpDir      = 0.0d;

        // A moving character backs up along its path. A still character is placed by GetFarPos at
        // the combined radii from the other body.
        if( _my.getMoveSpd() > 0.0d )
        {
            //戻りすぎない程度に逆計算
            tmpDir  = NikuMath.ModRotVal( NikuMath.ModRotVal( _my.getMoveDir() , 1 ) + 180.0d , 0 );
            // Backs up one unit at a time, up to just under four times the combined radii, and
            // stops at the first position clear of the other body. For example, radii 20 and 25
            // allow steps 1 to 179; if none is clear, the 179-unit point is kept.
            for(        double tmpSpd = 1.0d ; tmpSpd < ( _my.sizeH + _ot.sizeH ) * 4.0f ; tmpSpd += 1.0d )
            {
                tmpPosi     = NikuMath.GetAng2Vect( tmpSpd , tmpDir );
                tmpPosi     = new UnityEngine.Vector2( _my.nowpos2.x + tmpPosi.x , _my.nowpos2.y + tmpPosi.y );
                if( !NikuMath.ChkHitRect( tmpPosi , _my.sizeH , _ot.nowpos2 , _ot.sizeH ) )     { break; }
            }

            //壁に当たってたら、後退検査で壁に当らない角度を算出する。
            if( _ChkWall( _my.getChrid() , tmpPosi ) ) //true=壁に当たっていた。
            {
                // If the backed-up point is in a wall, the same search runs forward along the
                // travel direction.
                tmpDir  = NikuMath.ModRotVal( _my.getMoveDir() , 1 );
                for(        double tmpSpd = 1.0d ; tmpSpd < ( _my.sizeH + _ot.sizeH ) * 4.0f ; tmpSpd += 1.0d )
                {
                    tmpPosi     = NikuMath.GetAng2Vect( tmpSpd , tmpDir );
                    tmpPosi     = new UnityEngine.Vector2( _my.nowpos2.x + tmpPosi.x , _my.nowpos2.y + tmpPosi.y );
                    if( !NikuMath.ChkHitRect( tmpPosi , _my.sizeH , _ot.nowpos2 , _ot.sizeH ) )     { break; }
                }

                //この時も壁に当たっていたらランダムな方向にずらす。
                if( _ChkWall( _my.getChrid() , tmpPosi ) ) //true=壁に当たっていた。
                {
                    // As a last resort the character is moved one sizeH from its current position
                    // at a random angle, with no further wall or overlap check.
                    double      ang         = NikuMath.GetRandFLogic( SD_ROT_RETURNJUMP , 0.0f );
                    tmpPosi                 = NikuMath.GetAng2Vect( _my.sizeH , ang );
                    tmpPosi                 = new UnityEngine.Vector2( _my.nowpos2.x + tmpPosi.x , _my.nowpos2.y + tmpPosi.y );
                }
            }
        }
        else
        {
            //移動していないときは静止計算。
            tmpPosi = NikuMath.GetFarPos( _my.nowpos , _ot.nowpos , _my.sizeH + _ot.sizeH );
        }

        // Each coordinate outside ±2000 is logged and set to 0 on its own, so one axis can be
        // reset while the other is kept.
        _dx = tmpPosi.x;
        _dy = tmpPosi.y;
        if( _dx < -2000.0f || _dx > 2000.0f )
        {
            Debug.LogError("異常値を検出A");
            _dx = 0.0f;
        }
        if( _dy < -2000.0f || _dy > 2000.0f )
        {
            Debug.LogError("異常値を検出A");
            _dy = 0.0f;
        }
    }

    //当たり判定 オブジェクトと重なった自キャラを押し戻す位置を求める
    private void GetBackPosBall2Exobj(
        ChrStatus _my , UnityEngine.Vector2 _otposi , float _otsize ,
        ref float _dx , ref float _dy )
    {
        UnityEngine.Vector2             tmpPosi     = _my.nowpos2;
        double              tmpDir      = 0.0d;

        // The object has only a position and a size. Apart from that, this works like
        // GetBackPosBall, using _otposi and _otsize.
        if( _my.getMoveSpd() > 0.0d )
        {
            //戻りすぎない程度に逆計算
            tmpDir  = NikuMath.ModRotVal( NikuMath.ModRotVal( _my.getMoveDir() , 1 ) + 180.0d , 0 );
            // The step limit uses only this character's radius, so sizeH 20 allows steps 1 to 79.
            for(        double tmpSpd = 1.0d ; tmpSpd < _my.sizeH * 4.0f ; tmpSpd += 1.0d )
            {
                tmpPosi     = NikuMath.GetAng2Vect( tmpSpd , tmpDir );
                tmpPosi     = new UnityEngine.Vector2( _my.nowpos2.x + tmpPosi.x , _my.nowpos2.y + tmpPosi.y );
                if( !NikuMath.ChkHitRect( tmpPosi , _my.sizeH , _otposi , _otsize ) )           { break; }
            }

            //壁に当たってたら、後退検査で壁に当らない角度を算出する。
            if( _ChkWall( _my.getChrid() , tmpPosi ) ) //true=壁に当たっていた。
            {
                tmpDir  = NikuMath.ModRotVal( _my.getMoveDir() , 1 );
                for(        double tmpSpd = 1.0d ; tmpSpd < _my.sizeH * 4.0f ; tmpSpd += 1.0d )
                {
                    tmpPosi     = NikuMath.GetAng2Vect( tmpSpd , tmpDir );
                    tmpPosi     = new UnityEngine.Vector2( _my.nowpos2.x + tmpPosi.x , _my.nowpos2.y + tmpPosi.y );
                    if( !NikuMath.ChkHitRect( tmpPosi , _my.sizeH , _otposi , _otsize ) )       { break; }
                }

                //この時も壁に当たっていたらランダムな方向にずらす。
                if( _ChkWall( _my.getChrid() , tmpPosi ) ) //true=壁に当たっていた。
                {
                    double      ang         = NikuMath.GetRandFLogic( SD_ROT_RETURNJUMP , 0.0f );
                    tmpPosi                 = NikuMath.GetAng2Vect( _my.sizeH , ang );
                    tmpPosi                 = new UnityEngine.Vector2( _my.nowpos2.x + tmpPosi.x , _my.nowpos2.y + tmpPosi.y );
                }
            }
        }
        else
        {
            //移動していないときは静止計算。
            tmpPosi = NikuMath.GetFarPos( _my.nowpos , _otposi , _my.sizeH + _otsize );
        }

        // Each axis has the same separate ±2000 guard as in GetBackPosBall.
        _dx = tmpPosi.x;
        _dy = tmpPosi.y;
        if( _dx < -2000.0f || _dx > 2000.0f )
        {
            Debug.LogError("異常値を検出A");
            _dx = 0.0f;
        }
        if( _dy < -2000.0f || _dy > 2000.0f )
        {
            Debug.LogError("異常値を検出A");
            _dy = 0.0f;
        }
    }

    //--- 壁判定 ----------------------------------------------------///

    ///<summary>
    ///壁関係判定
    ///</summary>
    public static int ChkWallBound(
            int                     _id                                         ,
            bool                    _dmgrope    = true                          ,
            bool                    _shotoff    = true                          ,
            NIKU_ENUMS.NIKUDIR      _chkdir     = NIKU_ENUMS.NIKUDIR.NONE
            )
    {
        // Static entry point that runs on G_instance. Rope damage, shot-off and slowdown are all
        // enabled by default.
        return G_instance._ChkWallBoundBase( _id , _dmgrope , _shotoff , _chkdir );
    }

    ///<summary>
    ///耐久、状態無視壁関係判定
    ///</summary>
    public static int ChkWallBoundNonBreak(
            int _id,
            bool _dmgrope = true,
            bool _shotoff = true,
            NIKU_ENUMS.NIKUDIR _chkdir = NIKU_ENUMS.NIKUDIR.NONE
            )
    {
        // _nonbreak skips the rope slowdown step, so the walls leave the speed unchanged.
        return G_instance._ChkWallBoundBase(_id, _dmgrope, _shotoff, _chkdir, _nonbreak: true);
    }

    //デビル戦スルー用
    public static int ChkWallBoundNonDamage( int _id )
    {
        // _nonDamage skips the damage check and is passed on to SetHitRope. Slowdown still
        // applies.
        return G_instance._ChkWallBoundBase( _id , true , true , NIKU_ENUMS.NIKUDIR.NONE , _nonbreak : false, _nonDamage:true);
    }
    ///<summary>
    ///壁関係判定
    ///</summary>
    private int _ChkWallBoundBase(
            int                     _id                                         ,
            bool                    _dmgrope    = true                          ,
            bool                    _shotoff    = true                          ,
            NIKU_ENUMS.NIKUDIR      _chkdir     = NIKU_ENUMS.NIKUDIR.NONE       ,
            bool                    _nonbreak   = false                         ,
            bool                    _nonDamage  = false
            )
    {
        // Returns 0 (no wall) for an out-of-range id, a summoned character, or a character with
        // status bit 41 set, and leaves the position untouched in these cases.
        if( _id < 0 || _id >= CHARA_MAX )                 { return 0;     }                     //IDが不正

        //召喚キャラは壁にめり込みが発生するため判定対象外
        if (GetChrStatus(_id).chkSummonsChara() == true)
        {
            return 0;
        }

        //いずれのかの理由により一切の行動ができないときは止まったまま処理してOK
        if (GetChrStatus(_id).chkStatusFlag(
            (1ul << 41) //行動できない
            ) == true)
        {
            return 0;
        }

        // Direction and position are worked on as local copies. They are written back to the
        // character only at the end of the geometry branch.
        ChrStatus           tmpBall     = G_instance.G_Ring.ChrList[ _id ];
        int                 wallhit     = 0;
        NIKU_ENUMS.EXDMAGE  rtnRopeType = NIKU_ENUMS.EXDMAGE.NONE;
        double              movedir     = tmpBall.getMoveDir();
        float               tmpPosX     = tmpBall.nowpos.x;
        float               tmpPosY     = tmpBall.nowpos.y;

        //並走チーム選択順番入り交じりで壁に当たていても左右反射方向が左右逆になる事を防ぐ
        if( _chkdir != NIKU_ENUMS.NIKUDIR.NONE )
        {
            // With a forced direction no geometry test runs. wallhit becomes the single bit for
            // that NIKUDIR value, and position and direction stay untouched.
            wallhit = (int)(1 << (int)_chkdir);
        }
        else
        {
            // Otherwise _ChkWallHit reports the sides touched, clamps the local position and turns
            // the local direction.
            wallhit = G_instance._ChkWallHit( tmpBall , ref movedir , ref tmpPosX , ref tmpPosY );
        }

        //どこにもあたっていない場合戻り値で判定
        if( wallhit == 0 ) return 0;

        //ギミック壁に当たってたらダメ−ジ判定
        if( _chkdir != NIKU_ENUMS.NIKUDIR.NONE )
        {
            // On the forced-direction path, only the rope type on that wall is checked. Damage
            // runs with the effect flag false unless _isRopeGuard blocks it, and no slowdown or
            // position change happens.
            if( ( rtnRopeType = RopeDataTypeExtensions.GetRopeDamageType( MapGimic.Instance.ChkGimicRope( _chkdir ) ) ) != NIKU_ENUMS.EXDMAGE.NONE )
            {
                //リフレクター判定を行う
                if (this._isRopeGuard(tmpBall.getChrid(), wallhit) == false)
                {
                    G_instance._ChkWallBoundDmage(_id, rtnRopeType, tmpPosX, tmpPosY, wallhit, false);
                }
            }
        }
        else
        {
            //自分だったらショットOFF
            //自分のショットOFFでエラーログが発生するため入り口制限
            if( tmpBall.getChrid() == G_instance.G_Ring.G_PhaseID && _shotoff )   { G_instance.G_ChrBall[ tmpBall.getChrid() ].ShotFireOFF();    }

            // Rope lookup, damage and slowdown run only when _dmgrope is set and the character is
            // moving. Position and direction are corrected either way. Before this step, the phase
            // character's shot is turned off when _shotoff is set.
            if( _dmgrope && tmpBall.getMoveSpd() != 0.0d )
            {
                // Each set bit is handled on its own, so a corner hit on two walls runs the rope
                // lookup, damage and slowdown once for each wall.
                for( int i = 0 ; i < (int)NIKU_ENUMS.NIKUDIR.ROTEND ; i++ )
                {
                    int         wallbit = wallhit & 1<<i;

                    //壁にヒットしていない方向は処理を行わない
                    if( wallbit == 0 )                                              { continue; }

                    // Odd direction indices pass true then false to SetHitRope, and even indices
                    // pass false then true.
                    rtnRopeType = G_instance.SetHitRope( tmpPosX , tmpPosY , ( i & 1 ) != 0 , ( i & 1 )  == 0 , _nondmage: _nonDamage );          //トラップ取得

                    //ダメージ判定
                    if( !_nonDamage && _ChkDamageRopeCheckNeed( rtnRopeType , _id ) )
                    {
                        //あたったトラブルによってボールダメージを発動
                        //リフレクター処理
                        if(this._isRopeGuard(tmpBall.getChrid(), wallbit) == false)
                        {
                            // Damage receives only this wall's bit and the effect flag true. When
                            // the rope guard holds, a shield effect is shown instead.
                            G_instance._ChkWallBoundDmage(_id, rtnRopeType, tmpPosX, tmpPosY, wallbit, true);
                        }
                        else
                        {
                            G_instance.G_ChrBall[tmpBall.getChrid()].SetShieldEffectON();
                        }
                    }

                    // Slowdown receives only this wall's bit, so each wall's bounce rate is
                    // applied once.
                    if( !_nonbreak )
                    {
                        //あたったトラブルによって戻り値処理
                        G_instance._ChkWallBoundSlow( wallbit , tmpBall );
                    }
                }
            }

            //位置、向き設定
            tmpBall.setNowPos( new UnityEngine.Vector3( tmpPosX , tmpPosY , tmpBall.nowpos.z ) , true );
            // ChgChrDir runs only when setMoveDir reports true, which keeps the displayed facing
            // in step with the new direction.
            if( tmpBall.setMoveDir( movedir ) )
            {
                G_instance.G_ChrBall[ tmpBall.getChrid() ].ChgChrDir( tmpBall.getDispDir() );
            }
        }
        // The bitmask tells callers which walls were hit. Any nonzero value means at least one
        // wall.
        return wallhit;
    }

    //ダメージロープヒット判定が必要なロープか？
    private bool _ChkDamageRopeCheckNeed( NIKU_ENUMS.EXDMAGE _dmgtype , int _chkid )
    {
        // Returns true only when the rope has a damage type, the character is not already in
        // ex-damage, status bit 31 is clear, and either no skill is executing for the phase
        // character or G_SkillType1 is not MokutesumaDefence.
        ChrStatus   tmpchrstus  = this.G_Ring.ChrList[ _chkid ];

        if(    (   _dmgtype                != NIKU_ENUMS.EXDMAGE.NONE  )
            && (   tmpchrstus.isInExDamage                  == false        )
            && (   tmpchrstus.chkStatusFlag( (1ul<<31) )    == false        )
            && (    (   ChkSkillExec( this.G_Ring.G_PhaseID ) == false )
                  || (    G_SkillType1 != Niku.Models.Data.SpecialData.Type.MokutesumaDefence
                       && ChkSkillExec( this.G_Ring.G_PhaseID ) == true
                     )
               )
            )
        {
            return true;
        }
        return false;
    }

    //壁に接触したかチェック
    private int _ChkWallHit( ChrStatus _chkball , ref double _tmpdir , ref float _pos_x , ref float _pos_y )
    {
        // The ring spans x from -300 to 300 and y from -260 to 440. Each edge is tested on its
        // own, so a corner sets two bits and turns the direction twice. A body past an edge is
        // placed 2 units inside it: sizeH 20 at x -285 gives -305 ≤ -300, so x becomes -278.
        int         wall_hit    = 0;

        //当たっているか　戻すベクトルを算出
        if( _pos_x - _chkball.sizeH <= -300.0f )
        {
            _pos_x = -300.0f + _chkball.sizeH + 2.0f;
            _tmpdir     = NikuMath.ChkTurnDir( _tmpdir , NIKU_ENUMS.NIKUDIR.RT );
            // The bit records the wall that was touched, while ChkTurnDir is given the opposite
            // side.
            wall_hit    |= 1<<(int)NIKU_ENUMS.NIKUDIR.LT;
        }
        if( _pos_x + _chkball.sizeH >= 300.0f  )
        {
            _pos_x = 300.0f - _chkball.sizeH - 2.0f;
            _tmpdir     = NikuMath.ChkTurnDir( _tmpdir , NIKU_ENUMS.NIKUDIR.LT );
            wall_hit    |= 1<<(int)NIKU_ENUMS.NIKUDIR.RT;
        }
        if( _pos_y - _chkball.sizeH <= -260.0f )
        {
            _pos_y = -260.0f + _chkball.sizeH + 2.0f;
            _tmpdir     = NikuMath.ChkTurnDir( _tmpdir , NIKU_ENUMS.NIKUDIR.UP );
            wall_hit    |= 1<<(int)NIKU_ENUMS.NIKUDIR.DW;
        }
        if( _pos_y + _chkball.sizeH >= 440.0f )
        {
            _pos_y = 440.0f - _chkball.sizeH - 2.0f;
            _tmpdir     = NikuMath.ChkTurnDir( _tmpdir , NIKU_ENUMS.NIKUDIR.DW );
            wall_hit    |= 1<<(int)NIKU_ENUMS.NIKUDIR.UP;
        }
        return wall_hit;

    }

    //戻り値処理
    private void _ChkWallBoundSlow( int _chkside , ChrStatus _chkball )
    {
        //減速をかける
        double      chkmov  = 0.0d;

        // chkmov keeps the speed from before any slowdown, for the debug log.
        chkmov  = _chkball.getMoveSpd();

        //戻り値を判定
        for( NIKU_ENUMS.NIKUDIR i = 0 ; i < NIKU_ENUMS.NIKUDIR.ROTEND ; i++ )
        {
            // For each side hit, a bounce value below 1 multiplies the current speed unless
            // _isInvalidatedRopeSlow exempts that side. Values of 1 or more are ignored. For
            // example, speed 10 hitting two walls with 0.8 and 0.5 ends at 4.
            if( ( _chkside & 1<<(int)i ) != 0 )
            {
                // The bounce value passes through float before it is widened to double.
                double cmov    = (float)RingCashManager.GetRopeBounceValue( i );
                if (cmov < 1.0d)
                {
                    if (_isInvalidatedRopeSlow(_chkball.getChrid(), (int)i) == false)
                    {
                        _chkball.setMoveSpd(_chkball.getMoveSpd() * cmov);
                    }
                }
            }
        }
        double      aftmov  = _chkball.getMoveSpd();
        DebugScreen.Log( String.Format( "[ff8000]ロープ衝突 スピード : [ff0000]{0:0.00}[-] => [ff0000]{1:0.00}[-][-]" , chkmov , aftmov ), false );
    }

    //ダメージ判定処理
    private void _ChkWallBoundDmage( int _id , NIKU_ENUMS.EXDMAGE _type , float _chr_x , float _chr_y ,int _hitst , bool _efcf )
    {
        // fx and fy mark the wall contact point. For bits in 0x0A, x snaps to -300 or 300 by the
        // sign of x and y is kept. Otherwise x is kept and y snaps to 440 when y is above 85, or
        // to -260 when it is at or below 85.
        ChrStatus   tmpball = G_Ring.ChrList[ _id ];
        ChrBall     tmpball2 = G_ChrBall[ _id ];
        float       fx      = 0.0f;
        float       fy      = 0.0f;

        //下ビットが立っている場合はx座標が変わる 下ビットが立っていない場合はy座標が変わる
        if( ( _hitst & 0x0A ) != 0 )
        {
            if(             tmpball.nowpos.x < 0.0f  )
            {
                fx              = -300.0f;
            }
            else
            {
                fx              = 300.0f;
            }
            fy              = tmpball.nowpos.y;
        }
        else
        {
            fx              = tmpball.nowpos.x;
            if( tmpball.nowpos.y > 85.0f )
            {
                fy              = 440.0f;
            }
            else
            {
                fy              = -260.0f;
            }
        }

        // ELECTORIC uses neither the contact point nor the character coordinates. FIRE uses both.
        // BARDEWIRE, ICE, ICECLE and POISON use the contact point only.
        switch( _type )
        {
            case NIKU_ENUMS.EXDMAGE.ELECTORIC:
              _ChkWallBoundDmageElectoric( _id , _type , _hitst , _efcf );
            break;

            case NIKU_ENUMS.EXDMAGE.FIRE:
              _ChkWallBoundDmageFire( _id , _type , _hitst , _efcf , _chr_x , _chr_y , fx , fy );
            break;

            case NIKU_ENUMS.EXDMAGE.BARDEWIRE:
              _ChkWallBoundDmageBardewire( _id , _type , _hitst , _efcf , fx , fy );
            break;

            case NIKU_ENUMS.EXDMAGE.ICE:
            // ICE and ICECLE share one handler.
            case NIKU_ENUMS.EXDMAGE.ICECLE:
              _ChkWallBoundDmageIce( _id , _type , _hitst , _efcf , fx , fy );
            break;

            case NIKU_ENUMS.EXDMAGE.POISON:
              _ChkWallBoundDmagePoison( _id , _type , _hitst , _efcf , fx , fy );
            break;

            default:
                // Any other type applies SetExDmage directly and plays FIREBOMB at the character's
                // coordinates, not at the wall point.
                tmpball2.SetExDmage( _type , 0 , _hitst , true , -1 , false );
              ParticleEffect.Instance.SetEffect(_chr_x, _chr_y,tmpball2.BallWidget,ParticleEffect.EFCNO.FIREBOMB,false,0.0f);
            break;
        }

    }

    //回復ロープ判定
    private bool _ChkWallBoundHeal( int _id , int _hitst )
    {
        ChrBall     charball    = G_ChrBall[ _id ];
        int         recover     = 0;

        // In PvP with gimmicks inactive, returns true without healing.
        if (isPvpMode && !GimicManager.Instance.GimicActive) return true;

        // false means the rope on this side gives no recovery. The recover amount is filled in by
        // _isRopeRecover.
        if( _isRopeRecover( _id , _hitst , ref recover ) == false )
        {
            return false;
        }
        // Healing happens only when ChkRecoverRopeInter passes, and SetRecoverRopeInter is called
        // first. Once the rope qualifies, true is returned whether or not the heal ran.
        if( charball.ChkRecoverRopeInter() == true )
        {
            charball.SetRecoverRopeInter();
            charball.RopeRecoverEx( recover, true );
        }
        return true;
    }

    //増強ロープ判定
    private bool _ChkWallBoundBoost( int _id , int _hitst )
    {
        ChrBall     charball    = G_ChrBall[ _id ];
        int         boost       = 0;

        // Same flow as the heal rope: PvP without active gimmicks returns true with no boost.
        if (isPvpMode && !GimicManager.Instance.GimicActive) return true;

        if( _isRopeBoost( _id , _hitst , ref boost ) == false )
        {
            return false;
        }
        // The boost runs only when ChkBoostRopeInter passes, so contact while that check fails
        // still returns true but gives no further boost.
        if( charball.ChkBoostRopeInter() == true )
        {
            charball.SetBoostRopeInter();
            charball.RopeBoostEx( boost, true );
        }
        return true;
    }
}
