/*
 * Runs three kinds of special-skill sequences in a battle as Unity coroutines, and each one
 * finishes by setting the phase status to TURNEND. The first is a sliding attack. Every fixed
 * update it moves the phase character, damages characters it touches and stops at the ring walls.
 * The second is a fan-shaped skill that marks characters within 45 degrees either side of the
 * aimed direction with a STOP status effect, played as one of two visual variants. The third is a
 * grapple that jumps attacker and target toward a rope, plays a stretch motion, applies damage and
 * jumps the attacker back. All of them read the actor from G_Ring.G_PhaseID and walk the 20 slots
 * of G_Ring.ChrList alongside the matching G_ChrBall views.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NORVIRIX;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;

// シーケンス：バトル
public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Loops once per fixed update while the phase character has move speed, plus one final pass
    /// after the speed reaches zero, because move_f is only tested at the top of the loop. Each
    /// pass checks every slot for contact and then calls HurricaneMixerWallHitCheck, which moves
    /// the attacker and zeroes its speed on a wall hit. Damage from all passes is summed for the
    /// analysis window that follows.
    /// </summary>
    IEnumerator _PhaseSP_Hurricane()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        bool move_f = true;
        int dmage_sum = 0;

        //ハリケーンスライダー使用者
        int ix = G_Ring.G_PhaseID;

        // Slots whose status icons are hidden on contact; they are shown again after the loop, and
        // a slot added twice is simply shown twice.
        var _hitIds = new List<int>();

        while (move_f)
        {
            if ( G_Ring.ChrList[ix].getMoveSpd() > 0 )
            {
                move_f = true;
            }
            else
            {
                // On the final pass the attack pose is switched back to waiting and the tilt is
                // reset.
                if ( G_Ring.ChrList[ix].getDispPat() == NIKU_ENUMS.DISPPAT.ATACK )
                {
                    SetCharaPat( ix, NIKU_ENUMS.DISPPAT.WAIT );
                    G_ChrBall[ix].SetOffsetRotZ( 0.0f );
                }
                move_f = false;
            }

            //移動中の座標にいるキャラクターと当たりチェック
            ChrStatus _myball = G_Ring.ChrList[G_Ring.G_PhaseID];                       //ハリケーンを使用したキャラ
            for ( int id = 0; id < 20; id++ )
            {
                //ハリケーンスライダーで攻撃するキャラクター
                ChrStatus _othball = G_Ring.ChrList[id];                                //ハリケーンを受けたキャラ

                if ( !(_othball.isTargetChr()) )
                {
                    continue;
                }

                float _dx = _othball.nowpos.x - _myball.nowpos.x;
                float _dy = _othball.nowpos.y - _myball.nowpos.y;

                // The contact radius used below is generous. With attacker sizeH 40 and target
                // sizeH 30 the threshold is 40*1.5+30 = 90, so a distance of 85 counts as contact
                // and 95 does not.
                double _dist = Math.Sqrt( (double)(_dx * _dx) + (double)(_dy * _dy) );

                //  単純なダメージでいいので、ちょっと広めの判定とする
                if ( _dist > (( _myball.sizeH * 1.5 ) + _othball.sizeH) )
                {
                    // The pair is cleared whenever it is outside the radius. Inside it, the pair
                    // is skipped while chkHit reports it, and setHit is called once damage has
                    // been dealt.
                    HitManager.clrHit(G_Ring.G_PhaseID, id);
                }
                else
                {
                    // Targets whose confusion state is CONF_KNOCKBACK are also skipped this pass.
                    if (
                        (G_ChrBall[id].GetConf() == ChrBall.CONF_STS.CONF_KNOCKBACK)
                        || (HitManager.chkHit(G_Ring.G_PhaseID, id))
                    )
                    {
                        continue;
                    }

                    // 触れたキャラクターのIcon、バトルステータスIconを非表示にする
                    _hitIds.Add(id);
                    G_ChrBall[id].SetStatusEffectBaseDisp(false);
                    G_ChrBall[id].SetBatStatusEffectBaseDisp(false);
                    G_ChrBall[id].SetStatusIconEffectBaseDisp(false);

                    // 被ダメ音
                    SoundManagerUI.Instance.PlaySE(SeId.SE_33, 1.0f);

                    // The weak-point result feeds both the skill damage and the hit effect, whose
                    // position is the midpoint between the two characters.
                    bool tmpweak = ChkHitWeak(id, G_Ring.G_PhaseID, -1, true, false, false);
                    int skldmg = GetSkillDamageWeakCheck(id,tmpweak);

                    Vector2 _medpos = NikuMath.GetMedPoint(_myball.nowpos2, _othball.nowpos2);
                    _SetSkillHitEffect(G_Ring.G_PhaseID, id, _medpos, 0.2f, true, tmpweak, G_Ring.ChrList[G_Ring.G_PhaseID], 1, 1, false);

                    HitManager.setHit( G_Ring.G_PhaseID, id, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos2 );

                    // Damage is computed with HIT_COUNT_TYPE.LAST and truncated to int. It is then
                    // added to dmage_sum, which later goes to spMobAnaStart.
                    int alldmg = (int)ACTUAL_SP_UpdateDmage(id, G_Ring.G_PhaseID, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                    dmage_sum += alldmg;
                    SetHitDmagePos(id, G_Ring.G_PhaseID, alldmg, true, false, true);
       
                    HitStop.Instance.SetHitStop( G_Ring.G_PhaseID, NIKU_ENUMS.HITTYPE.HURRICANE );

                    // The bounce effect and hurricane reaction are skipped only when the target is
                    // the boss slot and its dead-effect flag is already set.
                    if ( (id != RingCashManager.GetBossSlot()) || (G_ChrBall[id].G_DeadEffectFlg == false) )
                    {
                        G_BoundEffect.SetBoundEx( 30.0, 0.5f, true, 15, false );
                        G_ChrBall[id].SetHurricaneDamage();
                    }
                }
            }

            //壁あたりチェック
            HurricaneMixerWallHitCheck( _myball );

            // Waiting here keeps the pace at one contact-and-move pass per fixed update.
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // 倒したモブの分析ウィンドゥ表示
        yield return StartCoroutine( spMobAnaStart(dmage_sum) );

        //最後に待機中のモーションに切り替える
        SetCharaPat( G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT );
        G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ( 0.0f );

        // Fire effects are turned off and all 20 slots have their move speed zeroed, so no
        // character keeps sliding into the next turn.
        G_ChrBall[G_Ring.G_PhaseID].BottomFireOFF();
        G_ChrBall[G_Ring.G_PhaseID].ShotFireOFF();
        for (var i = 0; i < 20; i++)
        {
            G_Ring.ChrList[i].setMoveSpd(0d);
        }

        // キャラクターのIcon、バトルステータスIconを表示する
        if (0 < _hitIds.Count)
        {
            foreach (int _idx in _hitIds)
            {
                G_ChrBall[_idx].SetStatusEffectBaseDisp(true);
                G_ChrBall[_idx].SetBatStatusEffectBaseDisp(true);
                G_ChrBall[_idx].SetStatusIconEffectBaseDisp(true);
            }
        }

        // TURNEND is set only after the analysis window coroutine has finished.
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Advances the attacker one step and keeps it inside the ring. The step length is the move
    /// speed scaled by Time.deltaTime over a fixed constant: a frame exactly that long moves by the
    /// raw speed, and a frame twice as long moves twice as far. The new position is clamped with a
    /// 2-unit margin inside the walls. Any clamp triggers a bounce effect and sets the speed to
    /// zero.
    /// </summary>
    private void HurricaneMixerWallHitCheck( ChrStatus _atkStatus )
    {
        bool _Hit_x = false;
        bool _Hit_y = false;

        float _mx = _atkStatus.nowpos.x;
        float _my = _atkStatus.nowpos.y;

        //初速は秒速換算で1734程度だと思われるため、
        double _s = _atkStatus.getMoveSpd();
        // 60fpsだとうまくいかず、30fpsだとうまくいったので
        // 量を合わせてやる。int!=floatの理由はわからないが とりあえずの対処
        _s = _s * Time.deltaTime / 0.01656659f;

        //動く方向
        double _a = _atkStatus.getMoveDir();

        //パネルの範囲内に居るチェック
        Vector2 _ofs = NikuMath.GetAng2Vect(_s, _a);
        float _ofs_x = _ofs.x;
        float _ofs_y = _ofs.y;

        //移動距離を加算
        _mx += _ofs_x;
        // Example: with sizeH 30 and a new x of -280, -280-30 = -310 <= -300, so x becomes
        // -300+30+2 = -268 and the x wall counts as hit.
        if ( (_mx - _atkStatus.sizeH) <= -300f )
        {
            _mx = -300f + _atkStatus.sizeH + 2.0f;
            _Hit_x = true;
        }
        if ( (_mx + _atkStatus.sizeH) >= 300f )
        {
            _mx = 300f - _atkStatus.sizeH - 2.0f;
            _Hit_x = true;
        }

        _my += _ofs_y;
        // The y walls are not symmetric: the lower wall is at -260 and the upper one at 440.
        if ( (_my - _atkStatus.sizeH) <= -260f )
        {
            _my = -260f + _atkStatus.sizeH + 2.0f;
            _Hit_y = true;
        }
        if ( (_my + _atkStatus.sizeH) >= 440f )
        {
            _my = 440f - _atkStatus.sizeH - 2.0f;
            _Hit_y = true;
        }

        // Speed is still nonzero on the pass that reaches a wall, because it is zeroed below. So
        // the rope reaction still receives the clamped position and both wall flags on that pass.
        if ( _atkStatus.getMoveSpd() != 0f )
        {
            SetHitRope( _mx, _my, _Hit_x, _Hit_y, false );
        }
        _atkStatus.setNowPos( new Vector3( _mx, _my, _atkStatus.nowpos.z ) );

        if ( (_Hit_x == true) || (_Hit_y == true) )
        {
            G_BoundEffect.SetBoundEx( 30.0, 1f, true, 15, false );
            // This zero speed is what makes _PhaseSP_Hurricane leave its loop after the current
            // pass.
            _atkStatus.setMoveSpd( 0.0 );
        }
    }

    public void PhaseTimeStopStart()
    {
        _PhaseTimeStopStart();
    }

    /// <summary>
    /// Passes _firstFlag through to _InputAreaScale together with the fixed values 90 and 1.
    /// </summary>
    public void StopTheTimeSkillArrow( bool _firstFlag )
    {
        _InputAreaScale( _firstFlag, 90f, 1f );
    }

    /// <summary>
    /// Prepares the fan skill for the phase character. It resets the pose, records the character as
    /// the skill user, sets the aim direction from the drag vectors with power 1.0 and launches the
    /// coroutine. Any skill type other than StopTheTime goes to _PhaseSP_ActionStop.
    /// </summary>
    private void _PhaseTimeStopStart()
    {
        //最後に待機中のモーションに切り替える
        G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ( 0.0f );
        SetCharaPat( G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT );

        G_SklUseID = G_Ring.G_PhaseID;

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

        var _edvect = new Vector2(G_VectED.x, G_VectED.y);
        var _stvect = new Vector2(G_VectST.x, G_VectST.y);
        // When the start and end vectors coincide, the start is moved 1 unit down in y so that
        // GetPoint2Ang receives two distinct points.
        if (( _stvect.x - _edvect.x == 0) && ( _stvect.y - _edvect.y == 0))
        {
            _stvect = new Vector2(_stvect.x, _stvect.y - 1.0f);
        }

        G_Ring.ChrList[G_Ring.G_PhaseID].setSklDir( NikuMath.GetPoint2Ang( _edvect, _stvect ) );
        G_Ring.ChrList[G_Ring.G_PhaseID].setSklPow(1.0);

        // The phase stays in SKLEXECWAIT until the launched coroutine sets TURNEND.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        if ( G_SkillType1 == SpecialData.Type.StopTheTime )
        {
            StartCoroutine(_PhaseSP_TimeStop());
        }
        else
        {
            StartCoroutine(_PhaseSP_ActionStop());
        }
    }

    /// <summary>
    /// Collects the targets inside a fan around the aimed direction and zooms in on the user. It
    /// shows a background and a clock effect for 4 seconds, then gives each collected target a STOP
    /// status effect and ends the turn.
    /// </summary>
    IEnumerator _PhaseSP_TimeStop()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var _hitarea = 0f;
        var dmage = 0;

        GameObject bggo = null;
        GameObject clockgo = null;
        var chrlist = new List<int>();

        //	ここから判定処理
        Vector2 _st = new Vector2( G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y );

        //扇角度の計算
        double _angC = G_Ring.ChrList[G_Ring.G_PhaseID].getSklDir();
        double _angL = 0;
        double _angR = 0;

        // Normalises the direction into [0, 360), then builds the two edges 45 degrees either
        // side, folded into (-180, 180]. Example: -90 becomes 270, its left edge 315 folds to -45
        // and its right edge 225 folds to -135. For a direction of 10 the edges are 55 and -35,
        // because C# % keeps the negative sign.
        if ( _angC < 0 )
        {
            _angC += 360.0;
        }

        _angL = _angC + 45;
        _angL %= 360.0;
        _angR = _angC - 45;
        _angR %= 360.0;

        if ( _angL > 180f )
        {
            _angL -= 360.0;
        }
        if ( _angR > 180f )
        {
            _angR -= 360.0;
        }

        // Each edge point lies AS_SHOT_RANGE from the user along its edge angle and serves as the
        // second point of the side tests below.
        Vector2 _edL = new Vector2( (float)( AS_SHOT_RANGE * Math.Cos( (double)( _angL / 180.0 * Math.PI ) ) ) + _st.x, (float)( AS_SHOT_RANGE * Math.Sin( (double)( _angL / 180.0 * Math.PI ) ) ) + _st.y );
        Vector2 _edR = new Vector2( (float)( AS_SHOT_RANGE * Math.Cos( (double)( _angR / 180.0 * Math.PI ) ) ) + _st.x, (float)( AS_SHOT_RANGE * Math.Sin( (double)( _angR / 180.0 * Math.PI ) ) ) + _st.y );
        // 320 limits how far a target may be; the two fan edges limit its direction.
        _hitarea = 320f;

        chrlist.Clear();
        // Slots that are unused, leaving or summoned are never candidates.
        for ( int ii = 0; ii < 20; ++ii )
        {
            if ( G_Ring.ChrList[ii].chkUseChara() == false )
            {
                continue;
            }

            if ( G_Ring.ChrList[ii].chkLeaveChara() == true )
            {
                continue;
            }

            if ( G_Ring.ChrList[ii].chkSummonsChara() == true )
            {
                continue;
            }

            if ( NikuMath.ChkHitPosition( G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y,
                                            G_Ring.ChrList[ii].nowpos.x, G_Ring.ChrList[ii].nowpos.y,
                                            _hitarea ) == true
            )
            {
                Vector2 _chk = new Vector2( G_Ring.ChrList[ii].nowpos.x, G_Ring.ChrList[ii].nowpos.y );
                // A candidate is kept only if ChkSide against the left edge is not positive and
                // ChkSide against the right edge is not negative. After that, teammates and
                // invisible characters are dropped as well.
                if ( NikuMath.ChkSide( _chk, _st, _edL ) > 0 )
                {
                    continue;
                }
                if ( NikuMath.ChkSide( _chk, _st, _edR ) < 0 )
                {
                    continue;
                }

                // 味方打ちスキップ
                if( ChkTeamAtack(ii) )
                {
                    continue;
                }
                // 不可視状態ならスキップ
                if( G_Ring.ChrList[ii].IsInvisible )
                {
                    continue;
                }

                chrlist.Add(ii);
            }
        }

        // Every slot that was not collected, which includes the user unless it was collected
        // itself, has status flag 33554432 cleared.
        for (var id = 0; id < 20; id++)
        {
            var chkf = false;
            for (var ii = 0; ii < chrlist.Count; ii++)
            {
                if (chrlist[ii] == id)
                {
                    chkf = true;
                }
            }
            if (!chkf)
            {
                G_instance.G_Ring.ChrList[id].clrStatusFlag(33554432ul);
            }
        }

        // ズーム
        RingCamera.ZoomINCHR( G_Ring.G_PhaseID, G_Ring.G_PhaseID, 0.25f, null );

        // Gives the 0.25-second zoom time to finish before the effects appear.
        yield return this.WaitForFixedSeconds(0.5f);

        //create_bg 全身にかかる画像
        while ( true )
        {
            // Instantiation is retried on each fixed update until it returns an object. The
            // background is then parented to the user's ball and moved to that ball's layer, so it
            // draws together with the ball.
            if ( bggo == null )
            {
                bggo = GameObject.Instantiate( ModelManager.Instance.GetBattleGameObje(ModelManager.BATTLEOBJID.STOPTIMEBG), Vector3.zero, Quaternion.LookRotation(Vector3.forward) ) as GameObject;
                if ( bggo == null )
                {
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                }
            }
            if ( bggo != null )
            {
                bggo.transform.parent = G_ChrBall[G_Ring.G_PhaseID].transform;
                bggo.SetActive(true);
                NGUITools.SetLayer( bggo, G_ChrBall[G_Ring.G_PhaseID].transform.gameObject.layer );
                break;
            }
        }

        // The clock effect is placed 85 units above the camera's screen scroll offset and
        // reparented under the transform found at that path.
        clockgo = ParticleEffect.Instance.SetEffect( 0f + RingCamera.Instance.G_ScrValue.x, 85f + RingCamera.Instance.G_ScrValue.y, G_ChrBall[G_Ring.G_PhaseID].BallWidget, ParticleEffect.EFCNO.CNT );
        clockgo.transform.parent = G_Transform.FindChild("LayerMove/LayerTOP/R4300");

        // 開始
        yield return this.WaitForFixedSeconds(4f);
        _StartSkillOnomatopoeia( G_Ring.G_PhaseID, 100f, 120f, false, 1f, 1f );

        // 消去
        if ( clockgo != null )
        {
            // Both effect objects are destroyed before the status effects are applied.
            Destroy( clockgo );
            clockgo = null;
        }

        if ( bggo != null )
        {
            Destroy( bggo );
            bggo = null;
        }

        for (var ix = 0; ix < chrlist.Count; ix++)
        {
            var id = chrlist[ix];

            // dmage is never changed from 0, so each collected target receives the STOP effect
            // with the value 3 and a damage argument of 0.
            G_ChrBall[id].SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STOP, 3, dmage, false, G_Ring.G_PhaseID, -1);
        }

        // 戻る
        RingCamera.ZoomOUT( 0.25f );
        // Waits out the 0.25-second zoom-out before ending the turn.
        yield return this.WaitForFixedSeconds(0.25f);
        SetPhaseSts(PHASE_STS.TURNEND);
    }


    /// <summary>
    /// Selects targets and applies the STOP effect exactly as _PhaseSP_TimeStop does, but with a
    /// different presentation. The background grows from 1 to 220 times its size while a status
    /// flag is set on the user. Each target gets an action-stop particle effect, followed by a
    /// 2-second hold and a 0.5-second closing wait.
    /// </summary>
    IEnumerator _PhaseSP_ActionStop()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var _hitarea = 0f;
        var dmage = 0;

        GameObject bggo = null;
        var chrlist = new List<int>();

        //	ここから判定処理
        Vector2 _st = new Vector2(G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y);

        //扇角度の計算
        double _angC = G_Ring.ChrList[G_Ring.G_PhaseID].getSklDir();
        double _angL = 0;
        double _angR = 0;

        if (_angC < 0)
        {
            _angC += 360.0;
        }

        _angL = _angC + 45;
        _angL %= 360.0;
        _angR = _angC - 45;
        _angR %= 360.0;

        if (_angL > 180f)
        {
            _angL -= 360.0;
        }
        if (_angR > 180f)
        {
            _angR -= 360.0;
        }

        Vector2 _edL = new Vector2((float)(AS_SHOT_RANGE * Math.Cos((double)(_angL / 180.0 * Math.PI))) + _st.x, (float)(AS_SHOT_RANGE * Math.Sin((double)(_angL / 180.0 * Math.PI))) + _st.y);
        Vector2 _edR = new Vector2((float)(AS_SHOT_RANGE * Math.Cos((double)(_angR / 180.0 * Math.PI))) + _st.x, (float)(AS_SHOT_RANGE * Math.Sin((double)(_angR / 180.0 * Math.PI))) + _st.y);
        _hitarea = 320f;

        chrlist.Clear();
        for (int ii = 0; ii < 20; ++ii)
        {
            if (G_Ring.ChrList[ii].chkUseChara() == false)
            {
                continue;
            }

            if (G_Ring.ChrList[ii].chkLeaveChara() == true)
            {
                continue;
            }

            if (G_Ring.ChrList[ii].chkSummonsChara() == true)
            {
                continue;
            }

            if (NikuMath.ChkHitPosition(G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y,
                                            G_Ring.ChrList[ii].nowpos.x, G_Ring.ChrList[ii].nowpos.y,
                                            _hitarea) == true
            )
            {
                Vector2 _chk = new Vector2(G_Ring.ChrList[ii].nowpos.x, G_Ring.ChrList[ii].nowpos.y);
                if (NikuMath.ChkSide(_chk, _st, _edL) > 0)
                {
                    continue;
                }
                if (NikuMath.ChkSide(_chk, _st, _edR) < 0)
                {
                    continue;
                }

                // 味方打ちスキップ
                if( ChkTeamAtack(ii) )
                {
                    continue;
                }
                // 不可視状態ならスキップ
                if( G_Ring.ChrList[ii].IsInvisible )
                {
                    continue;
                }

                chrlist.Add(ii);
            }
        }

        for (var id = 0; id < 20; id++)
        {
            var chkf = false;
            for (var ii = 0; ii < chrlist.Count; ii++)
            {
                if (chrlist[ii] == id)
                {
                    chkf = true;
                }
            }
            if (!chkf)
            {
                G_instance.G_Ring.ChrList[id].clrStatusFlag(33554432ul);
            }
        }

        // ズーム
        RingCamera.ZoomINCHR(G_Ring.G_PhaseID, G_Ring.G_PhaseID, 0.25f, null);

        yield return this.WaitForFixedSeconds(0.5f);

        //create_bg 全身にかかる画像
        while (true)
        {
            if (bggo == null)
            {
                bggo = GameObject.Instantiate(ModelManager.Instance.GetBattleGameObje(ModelManager.BATTLEOBJID.STOPTIMEBG), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
                if (bggo == null)
                {
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                }
            }
            if (bggo != null)
            {
                bggo.transform.parent = G_ChrBall[G_Ring.G_PhaseID].transform;
                // The local position and scale are reset because the fade below scales from
                // exactly 1 to 220 in x and y around the ball's centre.
                bggo.transform.localPosition = new Vector3(0f, 0f, 0f);
                bggo.transform.localScale = new Vector3(1f, 1f, 1f);
                bggo.SetActive(true);
                NGUITools.SetLayer(bggo, G_ChrBall[G_Ring.G_PhaseID].transform.gameObject.layer);
                break;
            }
        }

        if (bggo != null)
        {
            // Flag 134217728 is set on the user only while the background exists; it is cleared in
            // the block that destroys the background.
            G_Ring.ChrList[G_Ring.G_PhaseID].setStatusFlag( 134217728ul );
            yield return StartCoroutine(
                NORVIRIX.Fade.FloatFade(
                    (t) =>
                    {
                        // Each callback lerps the scale linearly by t, and the coroutine waits
                        // until the whole KUMO_SPD_WAIT fade has finished.
                        bggo.transform.localScale = NORVIRIX.Fade.Lerp( new Vector3( 1f, 1f, 1f ), new Vector3( 220f, 220f, 1f ), t, Easing.Linear );
                    },
                    KUMO_SPD_WAIT
                )
            );
        }

        yield return this.WaitForFixedSeconds(0.3f);

        for ( var ix = 0; ix < chrlist.Count; ix++ )
        {
            var id = chrlist[ix];
            // Every collected target gets its particle effect on its character transform before
            // the onomatopoeia plays.
            ParticleEffect.Instance.SetActionStopSpEffect(G_ChrBall[id].G_TransChara.gameObject);
        }

        // 開始
        _StartSkillOnomatopoeia(G_Ring.G_PhaseID, 100f, 120f, false, 1f, 1f);
        yield return this.WaitForFixedSeconds(2f);

        // 消去
        if ( bggo != null )
        {
            Destroy( bggo );
            bggo = null;
            G_Ring.ChrList[G_Ring.G_PhaseID].clrStatusFlag( 134217728ul );
        }
        for (var ix = 0; ix < chrlist.Count; ix++)
        {
            var id = chrlist[ix];
            G_ChrBall[id].SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STOP, 3, dmage, false, G_Ring.G_PhaseID, -1);
        }

        // 戻る
        RingCamera.ZoomOUT(0.25f);
        yield return this.WaitForFixedSeconds(0.5f);
        SetPhaseSts(PHASE_STS.TURNEND);
    }
    //---------

    public void PhaseSP_ChojinStrangulate()
    {
        // Starts the grapple coroutine, which ends the turn itself.
        StartCoroutine(_PhaseSP_ChojinStrangulate());
    }

    /// <summary>
    /// Two skill types share this sequence. RoyalStretch gets a RoyalStretchInfo and every other
    /// type a ChojinStrangulateInfo, which holds both sides' status, ball, life gauge and rope
    /// geometry. Attacker and target jump together toward the rope side, the type-specific motion
    /// plays, and then the attacker jumps back while the analysis window runs.
    /// </summary>
    IEnumerator _PhaseSP_ChojinStrangulate()
    {
        //キャラの位置取得
        G_SklUseID = G_Ring.G_PhaseID;
        var execInfo = G_SkillType1 == SpecialData.Type.RoyalStretch
            ? new RoyalStretchInfo() as ChojinStrangulateInfo
            : new ChojinStrangulateInfo();

        // Weak-point checks and skill damage are computed up front from the user and G_SklHitID,
        // before any motion starts.
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        execInfo.CheckWeakPointHitAndSkillDamage();
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.rcvBall.ChgChrIdleOFF();
        execInfo.HoldMotion();
        
        // 物理演算計測を1フレームに収めたいので1フレーム待つ
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //スキル攻撃位置計算
        _DispSpChrEffectDefault(false);
        execInfo.rcvBall.ClrCounterEffect();
        _SetSingleTargetAimOFF();

        //カットイン
        yield return StartCoroutine(StartToEndCutinCo(null, null, null));

        //キャラの動きを止める
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.rcvBall.ChgChrIdleOFF();

        //耐久解除
        if (execInfo.atkStatus.isMyClientEnemy)
        {
            // Gauges are hidden only for sides whose isMyClientEnemy is set. They are shown again
            // under the same tests at the end, unless the target's dead effect is flagged by then.
            execInfo.atkLife.SetGuageDispOFF();
        }
        if (execInfo.rcvStatus.isMyClientEnemy)
        {
            execInfo.rcvLife.SetGuageDispOFF();
        }

        //敵キャラの位置を渾身の絞め用に仮移動
        execInfo.rcvStatus.setNowPos( execInfo.atkInitialPos + (execInfo.ropeRightOrLeftVector * 40f), true);

        //自キャラジャンプ後座標計算
        var myJumpStartPos = execInfo.atkStatus.nowpos2;
        // Only the x of the jump end changes: 270 when the rope is on the right and -270
        // otherwise, with y kept. The target was just placed 40 along the rope vector from the
        // attacker's initial position, and its jump points are offset 30 along that vector so it
        // travels beside the attacker.
        var myJumpEndPos = execInfo.atkStatus.nowpos2;
        myJumpEndPos.x = execInfo.isRopeRight
            ? 270f
            : -270f;

        var eneJumpStartPos = myJumpStartPos + (execInfo.ropeRightOrLeftVector * 30).ToVector2();
        var eneJumpEndPos = myJumpEndPos + (execInfo.ropeRightOrLeftVector * 30).ToVector2();

        //渾身の絞めジャンプ開始
        yield return this.WaitForFixedSeconds(0.3f);
        // Both jumps start on the same frame; the target also turns by -30 times ropeRight.
        execInfo.atkBall.SetCommonJump(myJumpStartPos, myJumpEndPos, 20f, 4f);
        execInfo.rcvBall.SetCommonJumpTurn(eneJumpStartPos, eneJumpEndPos, 20f, 4f, 0f, -execInfo.ropeRight * 30);

        //ジャンプ着地まで待つ
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());

        // startPos is taken after landing, so the return jump at the end goes back to this
        // rope-side point and not to where the skill began.
        var startPos = execInfo.atkStatus.nowpos;
        
        RingCamera.ZoomInFree(startPos.x, startPos.y, 0.25f, false);

        yield return this.WaitForFixedSeconds(0.5f);

        // A skill type other than these two plays no motion and goes straight to the finish with
        // whatever totalDamage holds.
        if (G_SkillType1 == SpecialData.Type.ChojinStrangulate)
        {
            yield return StartCoroutine(ChojinStrangulateStretchMotion(execInfo));
        }
        else if (G_SkillType1 == SpecialData.Type.RoyalStretch)
        {
            yield return StartCoroutine(RoyalStretchStretchMotion(execInfo));
        }

        //モブ分
        var coroutineList = new List<Coroutine>();
        // The analysis window and the return jump run in parallel, and WaitForCoroutineGroup waits
        // for both to finish.
        coroutineList.Add(StartCoroutine(spMobAnaStart(execInfo.totalDamage)));
        
        execInfo.atkBall.SetCommonJumpTurnTo(startPos, 40f, 4f, 0f);
        coroutineList.Add(StartCoroutine(execInfo.atkBall.WaitForConfReady()));

        execInfo.atkBall.ChgChrIdleON();
        yield return this.WaitForCoroutineGroup(coroutineList);

        //渾身の締め処理終了
        if (!execInfo.rcvBall.G_DeadEffectFlg)
        {
            //耐久再表示
            if (execInfo.atkStatus.isMyClientEnemy)
            {
                execInfo.atkLife.SetGuageDispON();
            }
            if (execInfo.rcvStatus.isMyClientEnemy)
            {
                execInfo.rcvLife.SetGuageDispON();
            }

            // Runs only while the target's dead effect is not flagged, and waits until the
            // target's ball is ready again.
            execInfo.rcvBall.SetCulfBrandingEndTurn(); //回復ターン数に渾身の締め分付加
            yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());
        }

        //完全停止処理を終了させる
        if (execInfo.rcvStatus.isEnemyAlive)
        {
            // The target is addressed through G_SklHitID here rather than through execInfo.
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            _DispSpChrEffectDefault(true);
            execInfo.rcvBall.ChgChrIdleON();
        }

        RingCamera.ZoomOUT(0.25f);

        // Every character's move speed is zeroed before the turn ends.
        G_Ring.ChrList.ForEach(aChrStatus=>aChrStatus.setMoveSpd(0.0));

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Drops onto the target, then runs three short rotation-and-shift steps one after another
    /// before the damage is applied.
    /// </summary>
    IEnumerator ChojinStrangulateStretchMotion(ChojinStrangulateInfo _execInfo)
    {
        // The attacker jumps onto a point 30 times ropeRight to the side of the target along x,
        // turning by -160 times ropeRight on the way.
        var startPos = _execInfo.atkStatus.nowpos2;
        var endPos = _execInfo.rcvStatus.nowpos2 + new Vector2(_execInfo.ropeRight * 30f, 0f);
        _execInfo.atkBall.SetCommonJumpTurn(startPos, endPos, 80f, 3f, 0f, -(_execInfo.ropeRight * 160f));
        yield return StartCoroutine(_execInfo.atkBall.WaitForConfReady());

        yield return this.WaitForFixedSeconds(0.8f);

        // These three fades run one after another, about 0.1 s each, and the damage effect fires
        // after the last one. The target's steps are measured from its position before the first.
        var eneBasePos = _execInfo.rcvStatus.nowpos2;
        for (var i = 0; i < 3; i++)
        {
            // With ropeRight r, step i and H = PB_1ST_JUMP_HEIGHT, the angle runs from base -
            // r*H*i to base - r*H*(i+1). The three steps therefore cover 3*r*H in total, where
            // base is KUMO_ROT_MOVERT2Z on the right rope and 30 otherwise.
            var eneStartAngle = (_execInfo.isRopeRight ? KUMO_ROT_MOVERT2Z : 30) - (_execInfo.ropeRight * PB_1ST_JUMP_HEIGHT * i);
            var eneEndAngle = eneStartAngle - (_execInfo.ropeRight * PB_1ST_JUMP_HEIGHT);
            // The target moves 5 units against the rope vector per step, 15 in all, with every
            // step measured from eneBasePos.
            var eneStartPos = eneBasePos - (_execInfo.ropeRightOrLeftVector.ToVector2() * 5f * i);
            var eneEndPos = eneStartPos - (_execInfo.ropeRightOrLeftVector.ToVector2() * 5f);

            // The attacker's start is reread from its status on each step, so its three downward
            // shifts of H accumulate.
            var myStartPos = _execInfo.atkStatus.nowpos2;
            var myEndPos = myStartPos - (Vector2.up * PB_1ST_JUMP_HEIGHT);

            yield return StartCoroutine(
                Fade.FloatFade(
                    (t) =>
                    {
                        var angle = Fade.Lerp(eneStartAngle, eneEndAngle, t, Easing.Linear);
                        var eneCurPos = Fade.Lerp(eneStartPos, eneEndPos, t, Easing.Linear);
                        var myCurPos = Fade.Lerp(myStartPos, myEndPos, t, Easing.Linear);

                        _execInfo.rcvBall.SetOffsetRotZ(angle); // 敵を3次元にみたてて回転させつつx,y軸で移動
                        _execInfo.rcvStatus.setNowPos(new Vector3(eneCurPos.x, eneCurPos.y, 0f)); // ステータスに値反映しないとダメージ表示がずれるので
                        _execInfo.atkStatus.setNowPos(new Vector3(myCurPos.x, myCurPos.y, 0f)); // ステータスに値反映しないとダメージ表示がずれるので
                    },
                    0.1f
                )
            );
        }

        // ダメージ演出
        ChojinStrangulateHitEffectAndDamage(_execInfo);

        // Holds 0.8 seconds after the damage effect, so the caller's return jump and analysis
        // window start only afterwards.
        yield return this.WaitForFixedSeconds(0.8f);
    }
}
