/*
 * Drives the aiming step of a special attack for the character at G_Ring.G_PhaseID, and routes
 * damage results. Each _Update* method is meant to be called repeatedly with _first true on the
 * opening call; that call resets G_ChargeCurCnt, poses the character and, for a character that is
 * not under player control, sets G_EneCurAng1 (and G_EneCurAng2 for tags) to ±90. Later calls read
 * the drag vector G_VectST/G_VectED, derive an angle and a power, retune sound SE_56 by that
 * power, and rotate and charge the G_ChrBall entry. The chosen target is written to the shared
 * fields G_SklHitID and G_SklHitIDSub, which then feed the lock-on arrows and target markers.
 * UpdateDmage sends a hit to the PvE or PvP handler, and UpdateDamageWithAddStatus also applies
 * the attacker's add-status data.
 */
using System;
using UnityEngine;
using Niku.Models.Data;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Free-aim or sector-constrained aiming. It returns nothing; its results are the rotations and
    /// charge values pushed into the pierce arrow and the G_ChrBall entry, plus the decaying
    /// G_EneCurAng1 turn for non-player characters.
    /// </summary>
    void _UpdateArea1( bool _first, Int32 angleLimit = 0, Int32 angleLimitArcOffset = 0 )
    {
			// PhaseID -1 means no active character. Every ChrList and G_ChrBall index below uses
			// it, so the method must stop here.
			if ( G_Ring.G_PhaseID == -1 ) { return; }
				
        // One-time setup. Under PvP every character takes the player path, including the opponent,
        // because of the isPvpMode term.
        if ( _first )
        {
            G_ChargeCurCnt = 1;
            _SetPierceArrowON1( G_Ring.G_PhaseID );
            if ( ChkMyClientPlayer( G_Ring.G_PhaseID ) || isPvpMode )   //プレイヤー
            {
                SetCharaPat( G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.ATACK );
                G_ChrBall[ G_Ring.G_PhaseID ].SetShotPivot( G_VectST, G_VectED );
                G_ChrBall[G_Ring.G_PhaseID].PlayEvasionFlagBeforeAttack();
            }
            else                                          //敵なら位置に応じて左右を向かせておく
            {
                // A character on the left half (x < 0) starts turned +90 and one on the right
                // starts at -90. Later calls step the angle back to 0 at 90*6 = 540 degrees per
                // second, so a full ±90 turn lasts about 1/6 s; at deltaTime 0.016 that is 8.64
                // per frame, about 11 frames.
                if (G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x < 0)
                { G_EneCurAng1 = 90; }
                else
                { G_EneCurAng1 = -90; }
            }
        }
        //カーソル位置を更新する。
        if (G_VectED.x - G_VectST.x == 0 && G_VectED.y - G_VectST.y == 0)
        { G_VectED = new Vector2(G_VectED.x, G_VectED.y - 1.0f); }  //ST-ENDの座標が一致しているとき１つだけ強制ずらし
        // The nudge just above moves ED down by 1 whenever it equals ST, so the angle is never
        // taken from a zero-length drag.
        Double _angle = NikuMath.GetPoint2Ang(G_VectED, G_VectST);
        // With the default angleLimit of 0, or any non-positive value, the free drag angle is used
        // unchanged.
        if ( 0 < angleLimit )
        {
            // 狙える方向の補正
            var newAngle = NikuMath.ConvertFreeAngleToConstraintedAngle(
                _angle, angleLimit, angleLimitArcOffset
            );
            _angle = newAngle;
        }
        // The shot offset receives the angle before the +90 shift on the next line. Only the
        // rotations further down use the shifted value, so these two lines must stay in this
        // order.
        G_ChrBall[ G_Ring.G_PhaseID ].UpdateShotOffset( _angle );
        // Adds 90 and wraps only on reaching 360, e.g. 300 → 390 → 30, and 200 → 290 stays as is.
        if ( ( _angle += 90 ) >= 360 ) { _angle %= 360; }   //ターゲット方向の逆補正
        // One power value drives both the sound pitch and the charge below.
        var _power = ( float )_GetPoint2NormSpd( G_VectED, G_VectST );
#pragma warning disable 618
        SoundManagerUI.Instance.SEChangePitch( SeId.SE_56, 1f + ( _power - 0.5f ) * 2, 0f );
#pragma warning restore 618

        /* 演出 */
        if ( ChkMyClientPlayer( G_Ring.G_PhaseID ) )    //プレイヤー
        {
            // The arrow graphic is turned a further 180 degrees from the shifted angle, e.g.
            // _angle 30 → 210.
            RingArrowManager.Instance.G_ArrowPierce1.transform.localRotation = Quaternion.Euler( 0, 0, (float)( ( _angle + 180 ) % 360 ) );  //グラフィック用を変数に
            RingArrowManager.Instance.G_ArrowPierce1.AnimePower = _power;
            G_ChrBall[ G_Ring.G_PhaseID ].SetOffsetRotZ( (float)_angle, true );
            // Charge gets ModNormVal of the power around 0.5, not the raw power.
            G_ChrBall[ G_Ring.G_PhaseID ].Charge( NikuMath.ModNormVal( _power, 0.5f ) );
        }
        else if ( isPvpMode && ChkMyClientEnemy( G_Ring.G_PhaseID ) )
        {
            // PVPの場合はPvPModeでのみ通過する
            // ターン系の敵がある場合は、上の条件文で処理する
            RingArrowManager.Instance.G_EneArrowPierce1.transform.localRotation = Quaternion.Euler( 0, 0, (float)( ( _angle + 180 ) % 360 ) );  //グラフィック用を変数に
            G_ChrBall[ G_Ring.G_PhaseID ].SetOffsetRotZ( (float)_angle, true );
            G_ChrBall[ G_Ring.G_PhaseID ].Charge( NikuMath.ModNormVal( _power, 0.5f ) );
        }
        else                                                                            //敵ならターンする
        {
            // This branch acts only while G_EneCurAng1 is non-zero. The call that brings it to 0
            // runs the attack setup below once, and later calls skip the whole branch, including
            // the arrow rotation.
            if ( G_EneCurAng1 != 0 )
            {
                if ( G_EneCurAng1 < 0 )
                {
                    // Clamping to exactly 0 keeps the angle from overshooting and lets the
                    // equality test below fire.
                    G_EneCurAng1 += ( 90 * Time.deltaTime * 6 );
                    if ( G_EneCurAng1 > 0 ) { G_EneCurAng1 = 0; }
                }
                else
                {
                    G_EneCurAng1 -= ( 90 * Time.deltaTime * 6 );
                    if ( G_EneCurAng1 < 0 ) { G_EneCurAng1 = 0; }
                }
                if ( G_EneCurAng1 == 0 )
                {
					// If a boss is in use and its slot is this character, its fire effect is
					// switched off before the attack pose.
					if ( RingCashManager.ChkBossUse( -1, false ) && RingCashManager.GetBossSlot() == G_Ring.G_PhaseID ) { SetBossFireOFF( G_Ring.G_PhaseID ); }
                    // The display direction is changed only when setMoveDir reports true.
                    if ( G_Ring.ChrList[ G_Ring.G_PhaseID ].setMoveDir( _angle ) )
                    { G_ChrBall[ G_Ring.G_PhaseID ].ChgChrDir( G_Ring.ChrList[ G_Ring.G_PhaseID ].getDispDir() ); }
                    SetCharaPat( G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.ATACK );
                    // Charge(1) comes first and is then replaced by the power-based charge two
                    // lines later.
                    G_ChrBall[ G_Ring.G_PhaseID ].Charge( 1 );
                    G_ChrBall[ G_Ring.G_PhaseID ].SetOffsetRotZ( (float)_angle, true );
                    G_ChrBall[ G_Ring.G_PhaseID ].Charge( NikuMath.ModNormVal( _power, 0.5f ) );
                    G_ChrBall[G_Ring.G_PhaseID].PlayEvasionFlagBeforeAttack();
                }

                // While turning, the remaining G_EneCurAng1 is added to the arrow angle, so the
                // arrow swings in as the turn decays. On the call where the turn reaches 0, this
                // sets the final unrotated arrow.
                RingArrowManager.Instance.G_EneArrowPierce1.transform.localRotation = Quaternion.Euler( 0, 0, (float)( ( _angle + 180 + G_EneCurAng1 ) % 360 ) );  //グラフィック用を変数に
            }
        }
    }


    /// <summary>
    /// Single-target aiming: the drag points at a spot, and any candidate within 50 units of it
    /// becomes G_SklHitID. Once a target is found, aiming switches from the drag vector to the
    /// attacker-to-target vector.
    /// </summary>
    void _UpdateTagergetArrow( bool _first )
    {
				// Same PhaseID guard as _UpdateArea1.
				if ( G_Ring.G_PhaseID == -1 ) { return; }
				
        // Same first-call setup as _UpdateArea1, but without the pierce arrow.
        if ( _first )
        {
            G_ChargeCurCnt = 1;
            if ( ChkMyClientPlayer( G_Ring.G_PhaseID ) || isPvpMode )    //プレイヤー
            {
                SetCharaPat( G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.ATACK );
                G_ChrBall[ G_Ring.G_PhaseID ].SetShotPivot( G_VectST, G_VectED );
                G_ChrBall[G_Ring.G_PhaseID].PlayEvasionFlagBeforeAttack();
            }
            else                                          //敵なら位置に応じて左右を向かせておく
            {
                if (G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x < 0)
                { G_EneCurAng1 = 90; }
                else
                { G_EneCurAng1 = -90; }
            }
        }
        //カーソル位置を更新する。
        if (G_VectED.x - G_VectST.x == 0 && G_VectED.y - G_VectST.y == 0)
        { G_VectED = new Vector2(G_VectED.x, G_VectED.y - 1.0f); }  //ST-ENDの座標が一致しているとき１つだけ強制ずらし
            
        // Fetches a marker only when none is held, so repeated calls reuse the same one.
        // ManualActive is called on the result directly.
        if ( G_TagTargetAim1 == null ) { G_TagTargetAim1 = TargetAimManager.GetIdleObj( G_Ring.G_PhaseID ); G_TagTargetAim1.ManualActive(); }

        if ( ChkMyClientPlayer( G_Ring.G_PhaseID ) || isPvpMode )    //プレイヤー
        {
            // Cleared on every player call so a target from an earlier drag position is dropped
            // once the drag moves away. A non-player character keeps whatever G_SklHitID it
            // already has.
            G_SklHitID = -1;
            G_SkillHitIdList.Clear();
            // GetAim(ED, ST) + 180, taken modulo SD_ROT_RETURNJUMP, points the character along ST
            // − ED.
            G_ChrBall[ G_Ring.G_PhaseID ].SetOffsetRotZ( (GetAim( G_VectED, G_VectST ) + 180) % SD_ROT_RETURNJUMP, true );
            G_ChrBall[ G_Ring.G_PhaseID ].UpdateShotOffset( NikuMath.GetPoint2Ang( G_VectED, G_VectST ) );
            var _power = ( float )_GetPoint2NormSpd( G_VectED, G_VectST );
            G_ChrBall[ G_Ring.G_PhaseID ].Charge( NikuMath.ModNormVal( _power, 0.5f ) );
            // The target spot is the attacker's nowpos2 plus ST − ED, e.g. ST(100,0) and ED(40,0)
            // give an offset of (60,0). Normalizing and then scaling by the magnitude rebuilds the
            // same vector.
            Vector2 _arrow_parallel = G_VectST - G_VectED;
            float _magni = _arrow_parallel.magnitude;
            _arrow_parallel.Normalize();
            Vector2 _target_pos = G_Ring.ChrList[G_Ring.G_PhaseID].nowpos2 + ( _arrow_parallel * _magni );
            G_DispCursor = true;
            SetLockonArrowPos( G_Ring.G_PhaseID, _target_pos );
            if ( G_TagTargetAim1 != null )
            {
                G_TagTargetAim1.Manual( _target_pos );
                G_TagTargetAim1.SetRedGreenAnimation( false );
            }
            // The first listed candidate within 50 units wins, so list order, not distance,
            // settles overlaps.
            for ( Int32 i = 0; i < G_AimTargetIdList.Count; i++ )
            {
                if ( Vector2.Distance( G_Ring.ChrList[G_AimTargetIdList[i]].nowpos2, _target_pos ) < 50 )
                {
                    G_SklHitID = G_AimTargetIdList[i];
                    break;
                }
            }
        }
        else                                                                          //敵なら特に演出なし
        { }

        // ターゲット未選択時はスキルヒットリスト以下の処理が必要なくなったため
        if ( G_SklHitID == -1 )
        {
            if ( G_TagTargetAim1 != null )
            {
                G_TagTargetAim1.SetRedGreenAnimation( false );
            }
            // With no target, the pitch update, the target-based aim and SetLockonArrow are all
            // skipped, and the marker stays on the drag spot with the non-locked animation.
            return;
        }

        if ( G_TagTargetAim1 != null )
        {
            // The marker snaps from the drag spot onto the locked character and plays the locked
            // animation.
            G_TagTargetAim1.Manual( G_Ring.ChrList[G_SklHitID].nowpos );
            G_TagTargetAim1.SetRedGreenAnimation( true );
        }

        // From here on, the aim follows attacker → target positions instead of the drag.
        var _vect1 = G_Ring.ChrList[ G_Ring.G_PhaseID ].nowpos;
        var _vect2 = G_Ring.ChrList[ G_SklHitID ].nowpos;
        var _power2 = ( float )_GetPoint2NormSpd( G_VectED, G_VectST );
#pragma warning disable 618
        SoundManagerUI.Instance.SEChangePitch( SeId.SE_56, 1f + ( _power2 - 0.5f ) * 2, 0f );
#pragma warning restore 618
        if ( ChkMyClientPlayer( G_Ring.G_PhaseID ) || isPvpMode )    //プレイヤー
        {
            // The arguments are now (attacker, target) instead of (ED, ST), so the character faces
            // the target itself.
            G_ChrBall[ G_Ring.G_PhaseID ].SetOffsetRotZ( (GetAim( _vect1, _vect2 ) + 180) % SD_ROT_RETURNJUMP, true );
            G_ChrBall[ G_Ring.G_PhaseID ].UpdateShotOffset( NikuMath.GetPoint2Ang( _vect1, _vect2 ) );
            G_ChrBall[ G_Ring.G_PhaseID ].Charge( NikuMath.ModNormVal( _power2, 0.5f ) );
        }
        else if ( G_EneCurAng1 != 0 )                                               //敵なら動く方向を向かせる
        {
            // Same ±540 degrees-per-second turn toward 0 as in _UpdateArea1, but no arrow is
            // rotated during the turn.
            if ( G_EneCurAng1 < 0 )
            {
                G_EneCurAng1 += ( 90 * Time.deltaTime * 6 );
                if ( G_EneCurAng1 > 0 ) { G_EneCurAng1 = 0; }
            }
            else
            {
                G_EneCurAng1 -= ( 90 * Time.deltaTime * 6 );
                if ( G_EneCurAng1 < 0 ) { G_EneCurAng1 = 0; }
            }
            if ( G_EneCurAng1 == 0 )
            {
                // The move direction uses the same attacker-to-target aim that is applied to the
                // ball two lines later.
                if ( G_Ring.ChrList[ G_Ring.G_PhaseID ].setMoveDir( ( GetAim( _vect1, _vect2 ) + 180 ) % SD_ROT_RETURNJUMP ) )
                {
                    G_ChrBall[ G_Ring.G_PhaseID ].ChgChrDir( G_Ring.ChrList[ G_Ring.G_PhaseID ].getDispDir() );
                }
                SetCharaPat( G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.ATACK );
                G_ChrBall[ G_Ring.G_PhaseID ].SetOffsetRotZ( (GetAim( _vect1, _vect2 ) + 180) % SD_ROT_RETURNJUMP, true );
                G_ChrBall[ G_Ring.G_PhaseID ].UpdateShotOffset( NikuMath.GetPoint2Ang( _vect1, _vect2 ) );
                G_ChrBall[ G_Ring.G_PhaseID ].Charge( NikuMath.ModNormVal( _power2, 0.5f ) );
                G_ChrBall[G_Ring.G_PhaseID].PlayEvasionFlagBeforeAttack();
            }
        }

        // Reached for both player and non-player callers whenever G_SklHitID is not -1.
        SetLockonArrow( G_Ring.G_PhaseID, G_SklHitID );
    }

    /// <summary>
    /// Aims at one of four corner posts, with G_SklHitID used as an index 0–3 into
    /// NIKU_DATA.ComboPostTop. _areaflg controls only whether the area effect is shown at the end.
    /// </summary>
    void _UpdatePostArrow( bool _first, bool _areaflg = true )
    {
        if ( G_Ring.G_PhaseID == -1 )
        {
            return;
        }

        if ( _first )
        {
            G_ChargeCurCnt = 1;
            if ( ChkMyClientPlayer( G_Ring.G_PhaseID ) || isPvpMode )   //プレイヤー
            {
                SetCharaPat( G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.ATACK );
                G_ChrBall[ G_Ring.G_PhaseID ].SetShotPivot( G_VectST, G_VectED );
                G_ChrBall[G_Ring.G_PhaseID].PlayEvasionFlagBeforeAttack();
            }
            else                                          //敵なら位置に応じて左右を向かせておく
            {
                if ( G_Ring.ChrList[ G_Ring.G_PhaseID ].nowpos.x < 0 )
                { G_EneCurAng1 = 90; }
                else
                { G_EneCurAng1 = -90; }
            }
        }
        //カーソル位置を更新する。
        if ( G_VectED.x - G_VectST.x == 0 && G_VectED.y - G_VectST.y == 0 )
        { G_VectED = new Vector2( G_VectED.x, G_VectED.y - 1.0f ); }  //ST-ENDの座標が一致しているとき１つだけ強制ずらし

        if ( ChkMyClientPlayer( G_Ring.G_PhaseID ) || isPvpMode )   //プレイヤー
        {
            G_SklHitID = (int)_getChrPostId( G_Ring.ChrList[ G_Ring.G_PhaseID ].nowpos.x, G_Ring.ChrList[ G_Ring.G_PhaseID ].nowpos.y );
            // ドラッグ方向から交点を決める
            if ( G_VectST.x - G_VectED.x > 0 )
            {
                // Picks the post from the sign of ST − ED: x > 0 and y > 0 → 1, x > 0 and y ≤ 0 →
                // 2, x ≤ 0 and y > 0 → 0, otherwise 3. For example, ST(10,10) and ED(0,0) give 1.
                // A zero difference counts as not positive.
                if ( G_VectST.y - G_VectED.y > 0 )
                { G_SklHitID = 1; }  //1:右上
                else
                { G_SklHitID = 2; }  //2:右下
            }
            else
            {
                if ( G_VectST.y - G_VectED.y > 0 )
                { G_SklHitID = 0; }  //0:左上
                else
                { G_SklHitID = 3; }  //3:左下
            }
        }
        else if ( _first )
        {
            //ここで敵生存者から交点を決定する

            if (G_SkillType1 == SpecialData.Type.LonelyCrossBomber)
            {

                // A non-player character picks its post only on the first call, and later calls
                // keep that G_SklHitID.
                G_SklHitID = (int)GetEnemyLonelyCrossBomberPostID();

            }
            else
            {
                // 単独山の時はここ
                G_SklHitID = (int)GetEnemyMountainPostId();
            }
        }

        // The caster's skill rank sets the level of the area effect for the chosen post.
        int _tmp_skilllevel = StageDataManager.Instance.GetCharaSkillRank1( G_Ring.G_PhaseID );
        // The same index is cast to ROPEINF here and used below to index ComboPostTop, so the two
        // must stay in step.
        MountainAreaEffect.Instance.SetMountainAreaEffect((NIKU_ENUMS.ROPEINF)G_SklHitID, _tmp_skilllevel);
        
        var _vect1 = G_Ring.ChrList[G_Ring.G_PhaseID].nowpos;
        // The top of the post as a Vector3 with z set to 0, so GetAim and GetPoint2Ang can take
        // it.
        var _vect2 = new Vector3( NIKU_DATA.ComboPostTop[ G_SklHitID ].x, NIKU_DATA.ComboPostTop[ G_SklHitID ].y, 0f );
        var _power = ( float )_GetPoint2NormSpd( G_VectED, G_VectST );
#pragma warning disable 618
        SoundManagerUI.Instance.SEChangePitch( SeId.SE_56, 1f + ( _power - 0.5f ) * 2, 0f );
#pragma warning restore 618
        if ( ChkMyClientPlayer( G_Ring.G_PhaseID ) || isPvpMode )    //プレイヤー
        {
            G_ChrBall[ G_Ring.G_PhaseID ].SetOffsetRotZ( (GetAim( _vect1, _vect2 ) + 180) % SD_ROT_RETURNJUMP, true );
            G_ChrBall[ G_Ring.G_PhaseID ].UpdateShotOffset( NikuMath.GetPoint2Ang( _vect1, _vect2 ) );
            G_ChrBall[ G_Ring.G_PhaseID ].Charge( NikuMath.ModNormVal( _power, 0.5f ) );
        }
        else if ( G_EneCurAng1 != 0 )                                               //敵なら動く方向を向かせる
        {
            if ( G_EneCurAng1 < 0 )
            {
                G_EneCurAng1 += ( 90 * Time.deltaTime * 6 );
                if ( G_EneCurAng1 > 0 ) { G_EneCurAng1 = 0; }
            }
            else
            {
                G_EneCurAng1 -= ( 90 * Time.deltaTime * 6 );
                if ( G_EneCurAng1 < 0 ) { G_EneCurAng1 = 0; }
            }
            if ( G_EneCurAng1 == 0 )
            {
                if ( G_Ring.ChrList[ G_Ring.G_PhaseID ].setMoveDir( ( GetAim( _vect1, _vect2 ) + 180 ) % SD_ROT_RETURNJUMP ) )
                { G_ChrBall[ G_Ring.G_PhaseID ].ChgChrDir( G_Ring.ChrList[ G_Ring.G_PhaseID ].getDispDir() ); }
            
                SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.ATACK);
                // As in _UpdateArea1, Charge(1) is followed by the power-based charge.
                G_ChrBall[G_Ring.G_PhaseID].Charge(1);
                G_ChrBall[ G_Ring.G_PhaseID ].SetOffsetRotZ( (GetAim( _vect1, _vect2 ) + 180) % SD_ROT_RETURNJUMP, true );
                G_ChrBall[ G_Ring.G_PhaseID ].Charge( NikuMath.ModNormVal( _power, 0.5f ) );
                G_ChrBall[G_Ring.G_PhaseID].PlayEvasionFlagBeforeAttack();
            }
        }

        // Lazily fetched as before. The marker is then placed on the post top on every call.
        if ( G_TagTargetAim1 == null ) { G_TagTargetAim1 = TargetAimManager.GetIdleObj( G_Ring.G_PhaseID ); G_TagTargetAim1.ManualActive(); }
        if ( G_TagTargetAim1 != null ) { G_TagTargetAim1.Manual( new Vector3( NIKU_DATA.ComboPostTop[ G_SklHitID ].x, NIKU_DATA.ComboPostTop[ G_SklHitID ].y, 0f ) ); }
        G_DispCursor = true;

        // The lock-on arrow is set to the post on every call, whoever is aiming.
        SetLockonArrowPos( G_Ring.G_PhaseID, NIKU_DATA.ComboPostTop[ G_SklHitID ] );
        if ( _areaflg )
        {
            // The area effect is shown only when _areaflg is true, which is the default.
            MountainAreaEffect.Instance.DispMountainAreaEffect(true);
        }
    }

    //タッグターゲットアロー用
    void _SetTagTargetAimON()
    {
        // Needs G_TagRunID to be set first, because the second marker is fetched for it. Null
        // checks make repeated calls reuse the same markers.
        G_DispCursor = true;
        if ( G_TagTargetAim1 == null ) { G_TagTargetAim1 = TargetAimManager.GetIdleObj( G_Ring.G_PhaseID ); G_TagTargetAim1.ManualActive(); }
        if ( G_TagTargetAim2 == null ) { G_TagTargetAim2 = TargetAimManager.GetIdleObj( G_TagRunID ); G_TagTargetAim2.ManualActive(); }
    }
    //タッグターゲットアロー用
    void _SetTagTargetAimOFF()
    {
        G_DispCursor = false;
        // A Unity object in a bool test is false when null or destroyed. Stopping and then nulling
        // lets the next ON call fetch fresh markers.
        if ( G_TagTargetAim1 ) { G_TagTargetAim1.Stop(); G_TagTargetAim1 = null; }
        if ( G_TagTargetAim2 ) { G_TagTargetAim2.Stop(); G_TagTargetAim2 = null; }
    }
    //リングアロー用
    public void _SetSingleTargetAimOFF()
    {
        // Same stop-and-clear as the tag markers, for the single G_TargetAim.
        if ( G_TargetAim ) { G_TargetAim.Stop(); G_TargetAim = null; }
    }
    // NOTE:必殺タイプがタッグを使うと毎回ここを通る
    void _UpdateTagTargetAim( bool _first )
    {
		// Same PhaseID guard as the other aiming methods.
		if ( G_Ring.G_PhaseID == -1 ) { return; }
        if ( _first )
        {
            // The partner is resolved only on the first call, and later calls reuse G_TagRunID.
            G_TagRunID = (int)getTagPartnerID();

            // Two charges are tracked here, against 1 in the single-character methods.
            G_ChargeCurCnt = 2;
            if ( ChkMyClientPlayer( G_Ring.G_PhaseID ) || isPvpMode )    //プレイヤー
            {
                SetCharaPat( G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.ATACK );
                G_ChrBall[ G_Ring.G_PhaseID ].SetShotPivot( G_VectST, G_VectED );
                G_ChrBall[G_Ring.G_PhaseID].PlayEvasionFlagBeforeAttack();
                SetCharaPat( G_TagRunID, NIKU_ENUMS.DISPPAT.ATACK );
                G_ChrBall[ G_TagRunID ].SetShotPivot( G_VectST, G_VectED );
                G_ChrBall[G_TagRunID].PlayEvasionFlagBeforeAttack();
            }
            else                                          //敵なら位置に応じて左右を向かせておく
            {
                // Both characters start with the same turn, chosen from the caster's side of the
                // ring.
                if ( G_Ring.ChrList[ G_Ring.G_PhaseID ].nowpos.x < 0 )
                { G_EneCurAng1 = 90; G_EneCurAng2 = 90; }
                else
                { G_EneCurAng1 = -90; G_EneCurAng2 = -90; }
            }
        }
        _SetTagTargetAimON();

        if ( ChkMyClientPlayer( G_Ring.G_PhaseID ) || isPvpMode )        //プレイヤー
        {
            // Both hits are reset each player call, so the pair has to be found again from the
            // current drag.
            G_SklHitID = -1;
            G_SklHitIDSub = -1;     //2体目用変数
            
            // ここで交点を更新している
            G_SkillHitIdList.Clear();
            G_ChrBall[ G_Ring.G_PhaseID ].SetOffsetRotZ( (GetAim( G_VectED, G_VectST ) + 180) % SD_ROT_RETURNJUMP, true );
            G_ChrBall[ G_Ring.G_PhaseID ].UpdateShotOffset( NikuMath.GetPoint2Ang( G_VectED, G_VectST ) );
            var _power = ( float )_GetPoint2NormSpd( G_VectED, G_VectST );
            G_ChrBall[ G_Ring.G_PhaseID ].Charge( NikuMath.ModNormVal( _power, 0.5f ) );
            
            // ドラッグして移動させる画面上の座標を計算している
            Vector2 _arrow_parallel = G_VectST - G_VectED;
            float _magni = _arrow_parallel.magnitude;
            _arrow_parallel.Normalize();
            Vector2 _target_pos = G_Ring.ChrList[G_Ring.G_PhaseID].nowpos2 + ( _arrow_parallel * _magni );
            
            SetLockonArrowPos( G_Ring.G_PhaseID, _target_pos );
            if ( G_TagTargetAim1 != null )
            {
                G_TagTargetAim1.Manual( _target_pos );
                G_TagTargetAim1.SetRedGreenAnimation( false );
            }
            if ( G_TagTargetAim2 != null )
            {
                G_TagTargetAim2.Manual( _target_pos );
                G_TagTargetAim2.SetRedGreenAnimation( false );
            }
            // The primary hit is the first candidate within 50 units of the drag spot. The sub hit
            // is the other candidate nearest to the primary, e.g. primary at (0,0) with others at
            // (30,0) and (10,0) gives the one at (10,0). With only one candidate, the sub hit
            // stays -1.
            for ( Int32 i = 0; i < G_AimTargetIdList.Count; i++ )
            {
                if ( Vector2.Distance( G_Ring.ChrList[ G_AimTargetIdList[i] ].nowpos2, _target_pos ) < 50 )
                {
                    G_SklHitID = G_AimTargetIdList[i];
                    double _subHitCheckDist = -1;
                    double _subHitCheckDist2 = -1;
                    for ( Int32 j = 0; j < G_AimTargetIdList.Count; j++ )
                    {
                        if ( G_AimTargetIdList[j] == G_SklHitID ) { continue; }
                        _subHitCheckDist = NikuMath.GetPoint2Dist( G_Ring.ChrList[G_SklHitID].nowpos2, G_Ring.ChrList[G_AimTargetIdList[j]].nowpos2 );
                        // The first other candidate is taken while the sub hit is still -1, and
                        // later ones replace it only when strictly closer, so ties keep the
                        // earlier entry.
                        if ( G_SklHitIDSub == -1 || _subHitCheckDist2 > _subHitCheckDist )
                        {
                            _subHitCheckDist2 = _subHitCheckDist;
                            G_SklHitIDSub = G_AimTargetIdList[j];
                        }
                    }

                    break;
                }
            }
        }
        else                                                                        //敵なら特に演出なし
        { }

        // ターゲット未選択時はスキルヒットリスト以下の処理が必要なくなったため
        if ( G_SklHitID == -1 || G_SklHitIDSub == -1 )
        {
            // Both a primary and a sub target are needed. Lacking either, both markers show the
            // non-locked animation.
            if ( G_TagTargetAim1 != null )
            {
                G_TagTargetAim1.SetRedGreenAnimation( false );
            }
            if ( G_TagTargetAim2 != null )
            {
                G_TagTargetAim2.SetRedGreenAnimation( false );
            }
            //ターゲットしてない場合アローを消す
            ClrLockonArrow( G_TagRunID );
            // Only the partner's lock-on arrow is cleared before returning.
            return;
        }

        if ( G_TagTargetAim1 != null )
        {
            G_TagTargetAim1.Manual( G_Ring.ChrList[G_SklHitID].nowpos );
            G_TagTargetAim1.SetRedGreenAnimation( true );
        }
        if ( G_TagTargetAim2 != null )
        {
            G_TagTargetAim2.Manual( G_Ring.ChrList[G_SklHitIDSub].nowpos );
            G_TagTargetAim2.SetRedGreenAnimation( true );
        }

        var _power2 = ( float )_GetPoint2NormSpd( G_VectED, G_VectST );
#pragma warning disable 618
        SoundManagerUI.Instance.SEChangePitch( SeId.SE_56, 1f + ( _power2 - 0.5f ) * 2, 0f );
#pragma warning restore 618
        if ( ChkMyClientPlayer( G_Ring.G_PhaseID ) || isPvpMode )    //プレイヤー
        {
            // Both characters get the same power-based charge.
            G_ChrBall[ G_Ring.G_PhaseID ].Charge( NikuMath.ModNormVal( _power2, 0.5f ) );
            G_ChrBall[ G_TagRunID ].Charge( NikuMath.ModNormVal( _power2, 0.5f ) );

            var _vect0 = G_Ring.ChrList[G_Ring.G_PhaseID].nowpos;
            var _vect1 = G_Ring.ChrList[G_SklHitID].nowpos;
            // Each character faces its own target: the caster faces the primary and the partner
            // faces the sub. The angle is taken modulo 360 and then shifted by 90.
            G_ChrBall[ G_Ring.G_PhaseID ].SetOffsetRotZ( (float)( NikuMath.GetPoint2Ang( _vect0, _vect1 ) % 360 ) + 90f, true );
            G_ChrBall[ G_Ring.G_PhaseID ].UpdateShotOffset( NikuMath.ModRotVal( NikuMath.GetPoint2Ang( _vect0, _vect1 ), 1 ) );
            var _vect2 = G_Ring.ChrList[G_TagRunID].nowpos;
            var _vect3 = G_Ring.ChrList[G_SklHitIDSub].nowpos;
            G_ChrBall[ G_TagRunID ].SetOffsetRotZ( (float)( NikuMath.GetPoint2Ang( _vect2, _vect3 ) % 360 ) + 90f, true );
            G_ChrBall[ G_TagRunID ].UpdateShotOffset( NikuMath.ModRotVal( NikuMath.GetPoint2Ang( _vect2, _vect3 ), 1 ) );
        }
        else if ( G_EneCurAng1 != 0 && G_EneCurAng2 != 0 )                           //敵なら動く方向を向かせる
        {
            // Both turns start at the same value on the first call and change by the same step, so
            // they reach 0 on the same call, which is what the && test around this branch depends
            // on.
            if ( G_EneCurAng1 != 0 )
            {
                if ( G_EneCurAng1 < 0 )
                {
                    G_EneCurAng1 += ( 90 * Time.deltaTime * 6 );
                    if ( G_EneCurAng1 > 0 ) { G_EneCurAng1 = 0; }
                }
                else
                {
                    G_EneCurAng1 -= ( 90 * Time.deltaTime * 6 );
                    if ( G_EneCurAng1 < 0 ) { G_EneCurAng1 = 0; }
                }
            }
            if ( G_EneCurAng2 != 0 )
            {
                if ( G_EneCurAng2 < 0 )
                {
                    G_EneCurAng2 += ( 90 * Time.deltaTime * 6 );
                    if ( G_EneCurAng2 > 0 ) { G_EneCurAng2 = 0; }
                }
                else
                {
                    G_EneCurAng2 -= ( 90 * Time.deltaTime * 6 );
                    if ( G_EneCurAng2 < 0 ) { G_EneCurAng2 = 0; }
                }
            }
            // Caster → primary and partner → sub position pairs, used for facing once the turn
            // ends.
            Vector3 _vect1 = G_Ring.ChrList[ G_Ring.G_PhaseID ].nowpos;
            Vector3 _vect2 = G_Ring.ChrList[ G_SklHitID ].nowpos;

            Vector3 _vect3 = G_Ring.ChrList[ G_TagRunID ].nowpos;
            Vector3 _vect4 = G_Ring.ChrList[ G_SklHitIDSub ].nowpos;

            // The attack pose, move direction and shot offsets are set once, on the call where
            // both turns reach 0.
            if ( G_EneCurAng1 == 0 && G_EneCurAng2 == 0 )
            {
                SetCharaPat( G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.ATACK );
                SetCharaPat( G_TagRunID, NIKU_ENUMS.DISPPAT.ATACK );
                G_ChrBall[ G_Ring.G_PhaseID ].Charge( 1 );
                G_ChrBall[ G_TagRunID ].Charge( 1 );
                if ( G_Ring.ChrList[ G_Ring.G_PhaseID ].setMoveDir( (float)( NikuMath.GetPoint2Ang( _vect1, _vect2 ) % 360 ) + 90f) )
                { G_ChrBall[ G_Ring.G_PhaseID ].ChgChrDir( G_Ring.ChrList[ G_Ring.G_PhaseID ].getDispDir() ); }
                G_ChrBall[ G_Ring.G_PhaseID ].SetOffsetRotZ( (float)( NikuMath.GetPoint2Ang( _vect1, _vect2 ) % 360 ) + 90f, true );
                G_ChrBall[ G_Ring.G_PhaseID ].UpdateShotOffset( NikuMath.ModRotVal( NikuMath.GetPoint2Ang( _vect1, _vect2 ), 1 ) );
                G_ChrBall[G_Ring.G_PhaseID].PlayEvasionFlagBeforeAttack();
                
                if ( G_Ring.ChrList[ G_TagRunID ].setMoveDir( (float)( NikuMath.GetPoint2Ang( _vect3, _vect4 ) % 360 ) + 90f ) )
                { G_ChrBall[ G_TagRunID ].ChgChrDir( G_Ring.ChrList[ G_TagRunID ].getDispDir() ); }
                G_ChrBall[ G_TagRunID ].SetOffsetRotZ( (float)( NikuMath.GetPoint2Ang( _vect3, _vect4 ) % 360 ) + 90f, true );
                G_ChrBall[ G_TagRunID ].UpdateShotOffset( NikuMath.ModRotVal( NikuMath.GetPoint2Ang( _vect3, _vect4 ), 1 ) );
                G_ChrBall[G_TagRunID].PlayEvasionFlagBeforeAttack();
            }
        }
        // The cursor flag is set again here because the early return above skips this point.
        G_DispCursor = true;
        SetLockonArrow( G_Ring.G_PhaseID, G_SklHitID );
        // Each character gets its own lock-on arrow: caster → primary and partner → sub.
        SetLockonArrow( G_TagRunID, G_SklHitIDSub );
    }


    //プレイヤーのホイートソードを向かせる
    static float GetAim( Vector3 p1, Vector3 p2 )
    {
        // Atan2 angle from p1 to p2 in degrees, minus 90: p2 straight up (0,1) gives 0 and p2 to
        // the right (1,0) gives -90. The result lies in -270..90.
        float dx = p2.x - p1.x;
        float dy = p2.y - p1.y;
        float rad = Mathf.Atan2( dy, dx );
        return rad * Mathf.Rad2Deg - 90f;
    }

    //プレイヤーのホイートソードを向かせる
    static float GetAim2( Vector3 p1, Vector3 p2 )
    {
        // GetAim minus a further 180, so p2 straight up gives -180.
        float dx = p2.x - p1.x;
        float dy = p2.y - p1.y;
        float rad = Mathf.Atan2( dy, dx );
        return rad * Mathf.Rad2Deg - 90f - 180f;
    }

    //平行移動用
    Vector2 _ArrowParallelPos( Vector2 _st, Vector2 _ed, float _pcchr_hsize = 70, float _enchr_hsize = 70 )
    {
        // Returns only an offset, not a position: the direction is the st → ed angle minus 90, and
        // the length is the sum of both half sizes, 140 by default.
        Double _ang = NikuMath.GetPoint2Ang( _st, _ed ) - 90;
        Vector2 _vect = NikuMath.GetAng2Vect( _pcchr_hsize + _enchr_hsize, _ang );
        return _vect;
    }

    public shielded_int UpdateDmage( int _rcvid, int _atkid, int _dmage, bool _gimicf = false, int _hitcnt = 1, int _skldmage = 0, int _sklmode = 0, NIKU_ENUMS.BOSS_KO_TYPE _KoType = NIKU_ENUMS.BOSS_KO_TYPE.DOWN, NIKU_ENUMS.HIT_COUNT_TYPE _hitCntType = NIKU_ENUMS.HIT_COUNT_TYPE.SIMPLE )
    {
        ChrStatus _pAtkChr = GetChrStatusMayReturnNull( _atkid );

        ChrStatus _pRcvChr = GetChrStatusMayReturnNull( _rcvid );
        // Returns 0 without dispatching when the receiver is missing or not alive.
        if ( _pRcvChr == null || !_pRcvChr.isEnemyAlive )
            return (shielded_int)0;

        // Branches on isNotPvpMode and forwards every argument unchanged.
        if ( isNotPvpMode )
        {
            return UpdateDmagePvE( _rcvid, _atkid, _dmage, _gimicf, _hitcnt, _skldmage, _sklmode, _KoType, _hitCntType );
        }
        else
        {
            return UpdateDmagePvP( _rcvid, _atkid, _dmage, _gimicf, _hitcnt, _skldmage, _sklmode, _KoType, _hitCntType );
        }
    }
    
    /// <summary>
    /// Applies the damage first and then the attacker's add status. The receiver's alive flag is
    /// read only after the damage call, so whatever that call changed is what decides the status.
    /// </summary>
    public shielded_int UpdateDamageWithAddStatus( int _rcvid, int _atkid, int _dmage, bool _gimicf = false, int _hitcnt = 1, int _skldmage = 0, int _sklmode = 0, NIKU_ENUMS.BOSS_KO_TYPE _KoType = NIKU_ENUMS.BOSS_KO_TYPE.DOWN, NIKU_ENUMS.HIT_COUNT_TYPE _hitCntType = NIKU_ENUMS.HIT_COUNT_TYPE.SIMPLE )
    {
        var value = UpdateDmage(_rcvid, _atkid, _dmage, _gimicf, _hitcnt, _skldmage, _sklmode, _KoType, _hitCntType);

        // updateSpData を起こした人の情報
        var atkChr = G_Ring.ChrList[_atkid];
        // updateSpData を受けた人の情報
        var rcvChr = G_Ring.ChrList[_rcvid];

        IAddStatusData addsStatusData;
        bool isEnemyDeadAddStatus = false;

        // Tag skills take their status data from tagSpecialData, and other skills take it from
        // specialData.
        if (Instance.G_SkillTagFlag)
        {
            addsStatusData = atkChr.tagSpecialData;
            if (atkChr.tagSpecialData.addStatusTypeEnum.GetAddStatusExecuter().isEnemyDeadAddStatus)
            {
                isEnemyDeadAddStatus = true;
            }
        }
        else
        {
            addsStatusData = atkChr.specialData;

            if (atkChr.specialData.addStatusTypeEnum.GetAddStatusExecuter().isEnemyDeadAddStatus)
            {
                isEnemyDeadAddStatus = true;
            }
        }

        // A receiver that is no longer alive still gets the status when the executer's
        // isEnemyDeadAddStatus flag is set.
        if (rcvChr.isEnemyAlive || isEnemyDeadAddStatus)
        {
            AddStatus(_rcvid,
                _atkid,
                addsStatusData.addStatusType,
                addsStatusData.addStatusTurn,
                addsStatusData.addStatusValue,
                false
            );
        }

        // Returns the damage result whether or not a status was applied.
        return value;
    }
}
