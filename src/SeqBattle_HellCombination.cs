/*
 * Plays the hell combination tag skill: the acting pair and the targeted pair are animated, the
 * two targets take damage, then the attackers jump back to where they started and the turn ends.
 * _PhaseSP_HellCombi runs the whole sequence. It waits on _HellCombiJumpMotion, calls
 * _HellCombiSort to stack characters at once, and calls _HellCombiFallMotion to start the drop
 * without waiting. Between steps it polls GetConf until CONF_READY. G_SkillType2 picks which
 * character of each pair takes the lead role. SortFlag stays false for the whole sequence, so the
 * fixed priorities set in the jump motion hold until the end sets it back to true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Niku.Models;
using Niku.Models.Data;



public partial class SeqBattle : UIBase
{
    /// <summary>
    /// The phase character and G_TagRunID act, and G_SklHitID and G_SklHitIDSub are hit. The steps
    /// must run in order, because each animation step expects the previous motion to have reached
    /// CONF_READY. The coroutine ends by setting PHASE_STS.TURNEND, so the caller should not change
    /// the phase while it runs.
    /// </summary>
    private IEnumerator _PhaseSP_HellCombi()
    {
        yield return new WaitForFixedUpdate();

        //ダメージの合計を求める
        int dmage_sum = 0;
        // skldmg, alldmg and weakchk are reused for both hits; only dmage_sum carries across them.
        int skldmg = 0;
        int alldmg = 0;
        bool weakchk = false;

        // Both attackers' positions are captured before any motion, so the final SetCommonJump can
        // return them to these exact points.
        Vector2 _startposA = G_Ring.ChrList[G_Ring.G_PhaseID].nowpos2;
        Vector2 _startposB = G_Ring.ChrList[G_TagRunID].nowpos2;


        //ゲージを非表示

        if (ChkMyClientEnemy(G_Ring.G_PhaseID))
        {
            // Gauges are hidden only for the pair on the side where ChkMyClientEnemy is true. The
            // attacker is tested first, then the main target; if neither passes, nothing is
            // hidden. The same test at the end decides what is shown again.
            G_ChrLife[G_Ring.G_PhaseID].SetGuageDispOFF();
            G_ChrLife[G_TagRunID].SetGuageDispOFF();
        }
        else if (ChkMyClientEnemy(G_SklHitID))
        {
            G_ChrLife[G_SklHitID].SetGuageDispOFF();
            G_ChrLife[G_SklHitIDSub].SetGuageDispOFF();
        }

        // Idle is switched off for all four characters before the scripted motion; each is
        // switched back on near the end of the coroutine.
        G_ChrBall[G_Ring.G_PhaseID].ChgChrIdleOFF();
        G_ChrBall[G_TagRunID].ChgChrIdleOFF();
        G_ChrBall[G_SklHitID].ChgChrIdleOFF();
        G_ChrBall[G_SklHitIDSub].ChgChrIdleOFF();

        SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0f);
        // Both attackers get a return jump with the target ids, but the loop below polls only the
        // phase character before the partner's pose changes.
        G_ChrBall[G_Ring.G_PhaseID].SetReturnJump(G_SklHitID, 0, 24f);
        G_ChrBall[G_TagRunID].SetReturnJump(G_SklHitIDSub, 0, 24f);

        // The three status display groups are switched off for all four characters here and
        // switched back on, in the same three groups, after the damage.
        G_ChrBall[G_Ring.G_PhaseID].SetStatusEffectBaseDisp( false );		//ステータスエフェクトの基本表示フラグを設定
        G_ChrBall[G_TagRunID].SetStatusEffectBaseDisp( false );		//ステータスエフェクトの基本表示フラグを設定
        G_ChrBall[G_SklHitID].SetStatusEffectBaseDisp( false );		//ステータスエフェクトの基本表示フラグを設定
        G_ChrBall[G_SklHitIDSub].SetStatusEffectBaseDisp( false );		//ステータスエフェクトの基本表示フラグを設定

        G_ChrBall[G_Ring.G_PhaseID].SetBatStatusEffectBaseDisp( false, true );		//ステータスエフェクトの基本表示フラグを設定
        G_ChrBall[G_TagRunID].SetBatStatusEffectBaseDisp( false, true );		//ステータスエフェクトの基本表示フラグを設定
        G_ChrBall[G_SklHitID].SetBatStatusEffectBaseDisp( false, true );		//ステータスエフェクトの基本表示フラグを設定
        G_ChrBall[G_SklHitIDSub].SetBatStatusEffectBaseDisp( false, true );		//ステータスエフェクトの基本表示フラグを設定

        G_ChrBall[G_Ring.G_PhaseID].SetStatusIconEffectBaseDisp( false );		//ステータスエフェクトの基本表示フラグを設定
        G_ChrBall[G_TagRunID].SetStatusIconEffectBaseDisp( false );		//ステータスエフェクトの基本表示フラグを設定
        G_ChrBall[G_SklHitID].SetStatusIconEffectBaseDisp( false );		//ステータスエフェクトの基本表示フラグを設定
        G_ChrBall[G_SklHitIDSub].SetStatusIconEffectBaseDisp( false );		//ステータスエフェクトの基本表示フラグを設定

        while(G_ChrBall[G_Ring.G_PhaseID].GetConf() != ChrBall.CONF_STS.CONF_READY )
        {
            yield return new WaitForFixedUpdate();
        }

        SetCharaPat(G_TagRunID, NIKU_ENUMS.DISPPAT.WAIT);

        // Move speed is zeroed for a fixed 20 ChrList entries; the same loop runs again after the
        // damage is applied.
        for(int ii=0; ii<20; ii++)
        {
            G_Ring.ChrList[ii].setMoveSpd(0);
        }

        // Sorting is turned off before the jump motion, which ends by setting explicit priorities
        // that automatic sorting would otherwise replace.
        SortFlag = false;

        yield return StartCoroutine(_HellCombiJumpMotion());

        // In the Sub variant the camera centres on the tag partner's x and the sub target's y;
        // otherwise it uses G_SklUseID's x and the main target's y.
        if(G_SkillType2 == TagSpecialData.Type.JigokuNoCombinationPart1Sub)
        {
            RingCamera.ZoomInFree(G_ChrBall[G_TagRunID].GetPos().x,G_ChrBall[G_SklHitIDSub].GetPos().y, 0.25f);
        }
        else
        {
            RingCamera.ZoomInFree(G_ChrBall[G_SklUseID].GetPos().x,G_ChrBall[G_SklHitID].GetPos().y, 0.25f);
        }

        while(G_ChrBall[G_Ring.G_PhaseID].GetConf() != ChrBall.CONF_STS.CONF_READY ||
              G_ChrBall[G_TagRunID].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return new WaitForFixedUpdate();
        }

        // Stacking is immediate, so it runs only after both attackers are ready and before the
        // cut-in hides the scene.
        _HellCombiSort();

        yield return this.WaitForFixedSeconds(0.25f);

        // _StartCutin is retried each fixed step until it returns true, then the loop waits for
        // _WaitCutinEnd.
        while(!_StartCutin(0,true))
        {
            yield return new WaitForFixedUpdate();
        }

        while(!_WaitCutinEnd())
        {
            yield return new WaitForFixedUpdate();
        }
        
        // The fall only starts offset moves. The wait below polls the two attackers, not the
        // falling target.
        _HellCombiFallMotion();

        while(G_ChrBall[G_Ring.G_PhaseID].GetConf() != ChrBall.CONF_STS.CONF_READY ||
              G_ChrBall[G_TagRunID].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return new WaitForFixedUpdate();
        }

        //振動エフェクトスタート
        G_BoundEffect.SetBoundEx(40, 0.5f, false, 15);

        // Hit stop, sound and the onomatopoeia all fire on the frame the fall completes.
        HitStop.Instance.SetHitStop( G_Ring.G_PhaseID, NIKU_ENUMS.HITTYPE.SKILL );

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_28, 1.0f );

        // In the Main variant the onomatopoeia is drawn at the phase character; in the Sub variant
        // it is drawn at the tag partner.
        if(G_SkillType2 == TagSpecialData.Type.JigokuNoCombinationPart1Main)
        {
            _StartSkillOnomatopoeia( G_Ring.G_PhaseID, 30, 50, false ); // ドオオオウン！
        }
        else
        {
            _StartSkillOnomatopoeia( G_TagRunID, 30, 50, false ); // ドオオオウン！
        }

        // Main target hit: pose to DMAGE, weak check against the phase character, skill damage, a
        // 0.1 s pause, then the damage is applied as the LAST hit type.
        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
        weakchk = ChkHitWeak(G_SklHitID,G_Ring.G_PhaseID,-1,true);
        skldmg = GetSkillDamageWeakCheck(G_SklHitID,weakchk);

        yield return this.WaitForFixedSeconds(0.1f);
        // The damage result is cast to int before it is displayed and summed.
        alldmg = (int)ACTUAL_SP_UpdateDmage(G_SklHitID,G_Ring.G_PhaseID,skldmg,-1,NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        _SetSkillHitEffect(G_Ring.G_PhaseID,G_SklHitID,G_Ring.ChrList[G_SklHitID].nowpos,0.25f,false,weakchk, G_Ring.ChrList[G_Ring.G_PhaseID]);
        SetHitDmagePos(G_SklHitID, G_Ring.G_PhaseID, alldmg, false, false, true);
        // The sum totals both hits; for example, 120 on the main target and 80 on the sub target
        // pass 200 to spMobAnaStart.
        dmage_sum += alldmg;

        SetCharaPat(G_SklHitIDSub, NIKU_ENUMS.DISPPAT.DMAGE);
        weakchk = ChkHitWeak(G_SklHitIDSub,G_Ring.G_PhaseID,-1,true);
        skldmg = GetSkillDamageWeakCheck(G_SklHitIDSub,weakchk);

        yield return this.WaitForFixedSeconds(0.1f);
        alldmg = (int)ACTUAL_SP_UpdateDmage(G_SklHitIDSub,G_Ring.G_PhaseID,skldmg,-1,NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        // The sub target's hit effect originates from the tag partner, although the damage above
        // is still attributed to the phase character.
        _SetSkillHitEffect(G_TagRunID,G_SklHitIDSub,G_Ring.ChrList[G_SklHitIDSub].nowpos,0.25f,false,weakchk, G_Ring.ChrList[G_TagRunID]);
        SetHitDmagePos(G_SklHitIDSub, G_Ring.G_PhaseID, alldmg, false, false, true);
        dmage_sum += alldmg;

        for(int ii=0; ii<20; ii++)
        {
            G_Ring.ChrList[ii].setMoveSpd(0);
        }

        // The post-hit step receives the summed damage and is awaited before any display is
        // restored.
        yield return StartCoroutine(spMobAnaStart(dmage_sum));

        //ゲージを表示
        if (ChkMyClientEnemy(G_Ring.G_PhaseID))
        {
            // Gauges come back only for characters whose G_DeadEffectFlg is false, so characters
            // playing a death effect stay hidden.
            if (!G_ChrBall[G_Ring.G_PhaseID].G_DeadEffectFlg)
                G_ChrLife[G_Ring.G_PhaseID].SetGuageDispON();
            if (!G_ChrBall[G_TagRunID].G_DeadEffectFlg)
                G_ChrLife[G_TagRunID].SetGuageDispON();
        }
        else if (ChkMyClientEnemy(G_SklHitID))
        {
            if (!G_ChrBall[G_SklHitID].G_DeadEffectFlg)
                G_ChrLife[G_SklHitID].SetGuageDispON();
            if (!G_ChrBall[G_SklHitIDSub].G_DeadEffectFlg)
                G_ChrLife[G_SklHitIDSub].SetGuageDispON();
        }

        // A surviving target has its rotation cleared, because the jump motion and the fall leave
        // targets tilted. It also gets its pose, idle and shadow back, since the jump motion hid
        // or scaled out its shadow.
        if (!G_ChrBall[G_SklHitID].G_DeadEffectFlg)
        {
            G_ChrBall[G_SklHitID].SetOffsetRotZ(0f);
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            G_ChrBall[G_SklHitID].ChgChrIdleON();
            G_ChrBall[G_SklHitID].SetShadowON();
        }
        if (!G_ChrBall[G_SklHitIDSub].G_DeadEffectFlg)
        {
            G_ChrBall[G_SklHitIDSub].SetOffsetRotZ(0f);
            SetCharaPat(G_SklHitIDSub, NIKU_ENUMS.DISPPAT.WAIT);
            G_ChrBall[G_SklHitIDSub].ChgChrIdleON();
            G_ChrBall[G_SklHitIDSub].SetShadowON();
        }

        G_ChrBall[G_Ring.G_PhaseID].SetStatusEffectBaseDisp(true);		//ステータスエフェクトの基本表示フラグを設定
        G_ChrBall[G_TagRunID].SetStatusEffectBaseDisp(true);		//ステータスエフェクトの基本表示フラグを設定
        G_ChrBall[G_SklHitID].SetStatusEffectBaseDisp(true);		//ステータスエフェクトの基本表示フラグを設定
        G_ChrBall[G_SklHitIDSub].SetStatusEffectBaseDisp(true);		//ステータスエフェクトの基本表示フラグを設定

        G_ChrBall[G_Ring.G_PhaseID].SetBatStatusEffectBaseDisp(true, true);		//ステータスエフェクトの基本表示フラグを設定
        G_ChrBall[G_TagRunID].SetBatStatusEffectBaseDisp(true, true);		//ステータスエフェクトの基本表示フラグを設定
        G_ChrBall[G_SklHitID].SetBatStatusEffectBaseDisp(true, true);		//ステータスエフェクトの基本表示フラグを設定
        G_ChrBall[G_SklHitIDSub].SetBatStatusEffectBaseDisp(true, true);		//ステータスエフェクトの基本表示フラグを設定

        G_ChrBall[G_Ring.G_PhaseID].SetStatusIconEffectBaseDisp(true);		//ステータスエフェクトの基本表示フラグを設定
        G_ChrBall[G_TagRunID].SetStatusIconEffectBaseDisp(true);		//ステータスエフェクトの基本表示フラグを設定
        G_ChrBall[G_SklHitID].SetStatusIconEffectBaseDisp(true);		//ステータスエフェクトの基本表示フラグを設定
        G_ChrBall[G_SklHitIDSub].SetStatusIconEffectBaseDisp(true);		//ステータスエフェクトの基本表示フラグを設定

        // This clears the shadow offsets _HellCombiSort gave the stacked characters.
        G_ChrBall[G_Ring.G_PhaseID].ResetSpShadowPos();
        G_ChrBall[G_TagRunID].ResetSpShadowPos();
        G_ChrBall[G_SklHitID].ResetSpShadowPos();
        G_ChrBall[G_SklHitIDSub].ResetSpShadowPos();

        // Sorting is restored before the attackers jump home, so normal draw order applies during
        // the return.
        SortFlag = true;
        G_ChrBall[G_Ring.G_PhaseID].ChgChrIdleON();
        G_ChrBall[G_TagRunID].ChgChrIdleON();

        // Each attacker jumps from its current position back to the point captured at the start.
        G_ChrBall[G_Ring.G_PhaseID].SetCommonJump(G_Ring.ChrList[G_Ring.G_PhaseID].nowpos,_startposA,160f,4);
        G_ChrBall[G_TagRunID].SetCommonJump(G_Ring.ChrList[G_TagRunID].nowpos,_startposB,160f,4);

        while(G_ChrBall[G_Ring.G_PhaseID].GetConf() != ChrBall.CONF_STS.CONF_READY ||
              G_ChrBall[G_TagRunID].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return new WaitForFixedUpdate();
        }

        // The camera zooms out only after both attackers have landed, and the turn is then ended.
        RingCamera.ZoomOUT(0.25f);

        SetPhaseSts( PHASE_STS.TURNEND );

        yield break;
    }

    /// <summary>
    /// Each pair gets a main and a sub role: in the Main variant the phase character and the main
    /// target lead, in the Sub variant both pairs swap. The two subs squash and dip, then recover.
    /// The enemy sub is launched upward by an offset move and rotated, while my sub hops in place,
    /// squashes again and is launched too. Finally both mains squash, and the enemy main is tilted
    /// to 90 degrees and lifted beside the attacker.
    /// </summary>
    private IEnumerator _HellCombiJumpMotion()
    {
        yield return new WaitForFixedUpdate();

        // retwk holds up to four parallel fades. Yielding each Coroutine in turn waits until all
        // of them have finished before the next step.
        Coroutine[] retwk = new Coroutine[4];

        ChrBall MyMainBall;
        ChrBall MySubBall;
        ChrBall EnMainBall;
        ChrBall EnSubBall;
        ChrStatus MyMainSts;
        ChrStatus MySubSts;
        ChrStatus EnMainSts;
        ChrStatus EnSubSts;

        if (G_SkillType2 == TagSpecialData.Type.JigokuNoCombinationPart1Main)
        {
            MyMainBall = G_ChrBall[G_Ring.G_PhaseID];
            MySubBall = G_ChrBall[G_TagRunID];
            EnMainBall = G_ChrBall[G_SklHitID];
            EnSubBall = G_ChrBall[G_SklHitIDSub];
            MyMainSts = G_Ring.ChrList[G_Ring.G_PhaseID];
            MySubSts = G_Ring.ChrList[G_TagRunID];
            EnMainSts = G_Ring.ChrList[G_SklHitID];
            EnSubSts = G_Ring.ChrList[G_SklHitIDSub];
        }
        else
        {
            MyMainBall = G_ChrBall[G_TagRunID];
            MySubBall = G_ChrBall[G_Ring.G_PhaseID];
            EnMainBall = G_ChrBall[G_SklHitIDSub];
            EnSubBall = G_ChrBall[G_SklHitID];
            MyMainSts = G_Ring.ChrList[G_TagRunID];
            MySubSts = G_Ring.ChrList[G_Ring.G_PhaseID];
            EnMainSts = G_Ring.ChrList[G_SklHitIDSub];
            EnSubSts = G_Ring.ChrList[G_SklHitID];
        }

        // Base positions are copied once, so every dip and recovery is computed from fixed values.
        // For a base y of 100, a dip reaches 83 at full depth and the recovery returns it to
        // exactly 100.
        Vector3 myMainpos = MyMainSts.nowpos;
        Vector3 enMainpos = EnMainSts.nowpos;
        Vector3 mySubpos = MySubSts.nowpos;
        Vector3 enSubpos = EnSubSts.nowpos;

        // The squash keeps x scale at 1 and moves y scale between 1.0 and 0.75 over 0.1 s with
        // QuadOut easing.
        retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            MySubBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(1.0f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
        }, 0.1f, false));

        retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            EnSubBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(1.0f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
        }, 0.1f, false));

        retwk[2] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            MySubSts.setNowPos(new Vector3(mySubpos.x, mySubpos.y - NORVIRIX.Fade.Lerp(0.0f, 17.0f, _t, NORVIRIX.Easing.QuadOut), mySubpos.z));
        }, 0.1f, false));

        retwk[3] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            EnSubSts.setNowPos(new Vector3(enSubpos.x, enSubpos.y - NORVIRIX.Fade.Lerp(0.0f, 17.0f, _t, NORVIRIX.Easing.QuadOut), enSubpos.z));
        }, 0.1f, false));

        for(int ii=0; ii<4; ii++)
        {
            yield return retwk[ii];
        }

        // The recovery reverses the squash; the position eases back with QuadIn, so the rise ends
        // at a full stop.
        retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            MySubBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(0.75f, 1.0f, _t, NORVIRIX.Easing.QuadOut)));
        }, 0.1f, false));

        retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            EnSubBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(0.75f, 1.0f, _t, NORVIRIX.Easing.QuadOut)));
        }, 0.1f, false));

        retwk[2] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            MySubSts.setNowPos(new Vector3(mySubpos.x, mySubpos.y - NORVIRIX.Fade.Lerp(17.0f, 0.0f, _t, NORVIRIX.Easing.QuadIn), mySubpos.z));
        }, 0.1f, false));

        retwk[3] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            EnSubSts.setNowPos(new Vector3(enSubpos.x, enSubpos.y - NORVIRIX.Fade.Lerp(17.0f, 0.0f, _t, NORVIRIX.Easing.QuadIn), enSubpos.z));
        }, 0.1f, false));

        for(int ii=0; ii<4; ii++)
        {
            yield return retwk[ii];
        }

        // Assigning a Vector2 to a Vector3 leaves z at 0; the offset runs from 0 to 1000 on y.
        Vector3 _stPos = new Vector2(0f,0f);
        Vector3 _edPos = new Vector2(0f,1000f);

        EnSubBall.ChgChrIdleOFF();
        EnSubBall.SetOffsetMove(_stPos,_edPos,3);
        StartCoroutine(EnSubBall.ShadowScaleOut( 0.15f, 0f, 0f, 0f ));
        // retwk[0] is overwritten without a wait; the 0.3 s pause below is longer than this 0.1 s
        // rotation.
        retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            EnSubBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, SD_ROT_RETURNJUMP, _t, NORVIRIX.Easing.Linear));
        }, 0.1f, false));
        // Start and end are the same nowpos2, so this is a hop in place.
        MySubBall.SetCommonJump(MySubSts.nowpos2,MySubSts.nowpos2,28f,6);

        yield return this.WaitForFixedSeconds(0.3f);

        retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            MySubBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(1.0f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
        }, 0.1f, false));

        retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            MySubSts.setNowPos(new Vector3(mySubpos.x, mySubpos.y - NORVIRIX.Fade.Lerp(0.0f, 17.0f, _t, NORVIRIX.Easing.QuadOut), mySubpos.z));
        }, 0.1f, false));

        // Only two fades were started in this step, so only the first two entries are awaited.
        for(int ii=0; ii<2; ii++)
        {
            yield return retwk[ii];
        }

        retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            MySubBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(0.75f, 1.0f, _t, NORVIRIX.Easing.QuadOut)));
        }, 0.1f, false));

        retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            MySubSts.setNowPos(new Vector3(mySubpos.x, mySubpos.y - NORVIRIX.Fade.Lerp(17.0f, 0.0f, _t, NORVIRIX.Easing.QuadIn), mySubpos.z));
        }, 0.1f, false));

        for(int ii=0; ii<2; ii++)
        {
            yield return retwk[ii];
        }
        // My sub is launched after the sound, with speed argument 4 where the enemy sub used 3.
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_58, 1.0f );
        _stPos = new Vector2(0f,0f);
        _edPos = new Vector2(0f,1000f);
        MySubBall.ChgChrIdleOFF();
        MySubBall.SetOffsetMove(_stPos,_edPos,4);
        StartCoroutine(MySubBall.ShadowScaleOut( 0.15f, 0f, 0f, 0f ));

        // Only my sub's launch is polled; the enemy sub's earlier launch is not waited on here.
        while(MySubBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return new WaitForFixedUpdate();
        }

        retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            MyMainBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(1.0f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
        }, 0.1f, false));

        retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            EnMainBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(1.0f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
        }, 0.1f, false));

        retwk[2] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            MyMainSts.setNowPos(new Vector3(myMainpos.x, myMainpos.y - NORVIRIX.Fade.Lerp(0.0f, 17.0f, _t, NORVIRIX.Easing.QuadOut), myMainpos.z));
        }, 0.1f, false));

        retwk[3] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            EnMainSts.setNowPos(new Vector3(enMainpos.x, enMainpos.y - NORVIRIX.Fade.Lerp(0.0f, 17.0f, _t, NORVIRIX.Easing.QuadOut), enMainpos.z));
        }, 0.1f, false));

        for(int ii=0; ii<4; ii++)
        {
            yield return retwk[ii];
        }

        retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            MyMainBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(0.75f, 1.0f, _t, NORVIRIX.Easing.QuadOut)));
        }, 0.1f, false));

        retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            EnMainBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(0.75f, 1.0f, _t, NORVIRIX.Easing.QuadOut)));
        }, 0.1f, false));

        retwk[2] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            MyMainSts.setNowPos(new Vector3(myMainpos.x, myMainpos.y - NORVIRIX.Fade.Lerp(17.0f, 0.0f, _t, NORVIRIX.Easing.QuadIn), myMainpos.z));
        }, 0.1f, false));

        retwk[3] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            EnMainSts.setNowPos(new Vector3(enMainpos.x, enMainpos.y - NORVIRIX.Fade.Lerp(17.0f, 0.0f, _t, NORVIRIX.Easing.QuadIn), enMainpos.z));
        }, 0.1f, false));

        MyMainBall.ChgChrIdleOFF();
        EnMainBall.ChgChrIdleOFF();
        EnMainBall.SetShadowOFF();
        // The tilt fade is kept in its own array so it can be awaited after the four squash fades
        // without overwriting them.
        Coroutine[] cr = new Coroutine[1];
        Vector3 _tmppos;
        // The enemy main is moved by SD_HIT_PHOTOSIZE toward the attacker's side: left when it
        // stands to the right, otherwise right. Its y rises by 1.6 times the attacker's sizeH, so
        // a sizeH of 50 lifts it by 80. SetPos and SetCharaPosi are updated together at each step.
        if(enMainpos.x > myMainpos.x)
        {
            cr[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                EnMainBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, 90f, _t, NORVIRIX.Easing.Linear));
                _tmppos = new Vector3(
                    NORVIRIX.Fade.Lerp(enMainpos.x, enMainpos.x-SD_HIT_PHOTOSIZE,_t, NORVIRIX.Easing.Linear),
                    NORVIRIX.Fade.Lerp(enMainpos.y, enMainpos.y+MyMainSts.sizeH*1.6f,_t, NORVIRIX.Easing.Linear),0f);
                EnMainBall.SetPos(_tmppos);
                SetCharaPosi(EnMainSts.getChrid(),_tmppos);
            }, 0.2f, false));
        }
        else
        {
            cr[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                EnMainBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, 90f, _t, NORVIRIX.Easing.Linear));
                _tmppos = new Vector3(
                    NORVIRIX.Fade.Lerp(enMainpos.x, enMainpos.x+SD_HIT_PHOTOSIZE,_t, NORVIRIX.Easing.Linear),
                    NORVIRIX.Fade.Lerp(enMainpos.y, enMainpos.y+MyMainSts.sizeH*1.6f,_t, NORVIRIX.Easing.Linear),0f);
                EnMainBall.SetPos(_tmppos);
                SetCharaPosi(EnMainSts.getChrid(),_tmppos);
            }, 0.2f, false));
        }

        // The four squash fades are awaited first, then the 0.2 s tilt.
        for(int ii=0; ii<4; ii++)
        {
            yield return retwk[ii];
        }

        yield return cr[0];

        MyMainBall.ChgChrIdleOFF();
        EnMainBall.ChgChrIdleOFF();

        yield return this.WaitForFixedSeconds(0.2f);
        
        // Sorting stays off and fixed priorities are set: the enemy main gets 856, my main 852,
        // the enemy sub 848 and my sub 844.
        SortFlag = false;
        MyMainBall.SetPriority(852);
        MySubBall.SetPriority(844);
        EnMainBall.SetPriority(856);
        EnSubBall.SetPriority(848);

        yield break;
    }

    /// <summary>
    /// The two launched characters are placed, while still offset off-screen, into a vertical stack
    /// at the lead attacker's x. The other target sits 1.6 × TarSts1.sizeH above the lead target's
    /// y. The other attacker sits a further 1.8 × TarSts2.sizeH above it. For sizeH values of 40
    /// and 50, that gives posy+64 and posy+154. Each shadow offset is posy minus the new y (−64 and
    /// −154), so the shadows stay at the lead target's height. Each ball keeps its own z.
    /// </summary>
    private void _HellCombiSort()
    {
        SortFlag = false;
        ChrBall TarBall1;
        ChrBall TarBall2;
        ChrBall SrcBall1;
        ChrBall SrcBall2;
        ChrStatus TarSts1;
        ChrStatus TarSts2;

        if (G_SkillType2 == TagSpecialData.Type.JigokuNoCombinationPart1Main)
        {
            SrcBall1 = G_ChrBall[G_Ring.G_PhaseID];
            SrcBall2 = G_ChrBall[G_TagRunID];
            TarBall1 = G_ChrBall[G_SklHitID];
            TarBall2 = G_ChrBall[G_SklHitIDSub];
            TarSts1 = G_Ring.ChrList[G_SklHitID];
            TarSts2 = G_Ring.ChrList[G_SklHitIDSub];
        }
        else
        {
            SrcBall1 = G_ChrBall[G_TagRunID];
            SrcBall2 = G_ChrBall[G_Ring.G_PhaseID];
            TarBall1 = G_ChrBall[G_SklHitIDSub];
            TarBall2 = G_ChrBall[G_SklHitID];
            TarSts1 = G_Ring.ChrList[G_SklHitIDSub];
            TarSts2 = G_Ring.ChrList[G_SklHitID];
        }

        Vector3 _tmppos;
        float posx = SrcBall1.GetPos().x;
        float posy = TarBall1.GetPos().y;
        
        _tmppos = new Vector3(posx, posy + TarSts1.sizeH * 1.6f + TarSts2.sizeH * 1.8f, SrcBall2.GetPos().z);
        SrcBall2.SetPos(_tmppos);
        // SetCharaPosi mirrors the ball's position using G_ObjIndex, keeping both stores in step.
        SetCharaPosi(SrcBall2.G_ObjIndex, _tmppos);
        SrcBall2.SetSpShadowPos(0f,posy-_tmppos.y);

        _tmppos = new Vector3(posx, posy + TarSts1.sizeH * 1.6f, TarBall2.GetPos().z);
        TarBall2.SetPos(_tmppos);
        SetCharaPosi(TarBall2.G_ObjIndex, _tmppos);
        TarBall2.SetSpShadowPos(0f,posy-_tmppos.y);
    }

    /// <summary>
    /// The characters launched in the jump motion drop back: each offset runs from 1000 to 0 with
    /// speed 4 and its shadow scales back in over 0.1 s. Because _HellCombiSort already moved them,
    /// they land on the stack. The enemy is set to 90 degrees first so it falls tilted; its
    /// rotation is cleared after the damage if it survives.
    /// </summary>
    private void _HellCombiFallMotion()
    {
        ChrBall MyBall;
        ChrBall EnBall;
        if (G_SkillType2 == TagSpecialData.Type.JigokuNoCombinationPart1Main)
        {
            MyBall = G_ChrBall[G_TagRunID];
            EnBall = G_ChrBall[G_SklHitIDSub];
        }
        else
        {
            MyBall = G_ChrBall[G_Ring.G_PhaseID];
            EnBall = G_ChrBall[G_SklHitID];
        }

        var _stPos = new Vector2(0f,1000f);
        var _edPos = new Vector2(0f,0f);
        MyBall.SetOffsetMove(_stPos,_edPos,4);
        StartCoroutine(MyBall.ShadowScaleIn( 0.1f, 0f, 0f, 0f ));

        _stPos = new Vector2(0f,1000f);
        _edPos = new Vector2(0f,0f);
        EnBall.SetOffsetRotZ(90f, true);
        EnBall.SetOffsetMove(_stPos,_edPos,4);
        StartCoroutine(EnBall.ShadowScaleIn( 0.1f, 0f, 0f, 0f ));
    }

    /// <summary>
    /// The call returns at once; the phase runs as a coroutine on this component.
    /// </summary>
    public void PhaseNikuLapStart()
    {
        StartCoroutine(_PhaseNikuLapStart());
    }
}
