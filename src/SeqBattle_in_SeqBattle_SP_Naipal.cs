/*
 * Plays two special-move sequences as coroutines, each moving the attacker and its target through
 * timed tweens and then applying damage. The first sequence jumps at the target, flattens both
 * balls, launches them upward with spins, and shows a cut-in. It then drops them back onto the
 * target's earlier spot and runs a crash hit check that damages the target and every eligible
 * character within a radius, summing the result in the shared NapalmStretchKaiInfo. The second
 * passes one SideKinnikuBusterInfo through a fixed chain of step coroutines from setup to exit.
 * Both pass the summed damage to spMobAnaStart and end the turn by setting TURNEND.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
    //ひよこヌメやオーラ隠しは排除。キリンからはジャンプで突撃。元の位置に帰還したらボイス入る感じ
    IEnumerator _PhaseSP_NAPALSTRETCH_KAI()
    {
        // The user ID is copied from the phase ID before the info object is built, so G_SklUseID
        // and G_Ring.G_PhaseID name the same character for the rest of the sequence.
        G_SklUseID       = G_Ring.G_PhaseID;
        NapalmStretchKaiInfo execInfo = new NapalmStretchKaiInfo();
        execInfo.Initialize( G_SklUseID, G_SklHitID );
        // The weak-point result is read once here and cached in tmpweak, so later hit effects do
        // not check it again.
        execInfo.CheckWeakPointHit();

        yield return YieldInstructionCache.WaitForFixedUpdate;
        GameObject		tmpgo				= null;
        int						alldmg				= 0;
        bool					tmpweak				= execInfo.IsHitWeakPoint;
        int						skldmg				= execInfo.SkillDamage;

        // The attacker faces all characters rather than one, which matches the shockwave hit check
        // that can damage bystanders.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);

        RingCamera.ZoomINCHR(G_SklUseID, G_SklUseID);
        // Hides other effects but keeps those of the attacker and the target; the same list is
        // shown again near the end.
        AnotherEffectsDispOnOff(false, new List<int> { G_Ring.G_PhaseID, G_SklHitID }, false);

        // 1回目
        ChrBall		EnBall			= G_ChrBall			[G_SklHitID];    //敵の情報取得
        ChrBall		MyBall			= G_ChrBall			[G_Ring.G_PhaseID];
        ChrStatus	EnSts			= G_Ring.ChrList	[G_SklHitID];
        ChrStatus	MySts			= G_Ring.ChrList	[G_Ring.G_PhaseID];
        //ずらし量
        Vector3		enpos			= EnSts.nowpos;
        Vector3		mypos			= MySts.nowpos;
        // Landing point of the first jump: KUMO_POS_MOVERT2X to the side of the target and 20
        // units above it.
        Vector3		diagonal		= enpos + new Vector3( KUMO_POS_MOVERT2X, 20f, 0f );
        // The attacker's hold position relative to the target while both are carried; it is reused
        // for the lift, the snap before the fall, and the fall target.
        Vector3		grabOffset		= new Vector3( -3f,     40f, 0f );
        MyBall.ChgChrIdleOFF();
        yield return this.WaitForFixedSeconds( 0.15f );

        EnBall.ChgChrIdleOFF();
        float	moveTimer		= 0.0f;
        // moveTimer is clamped to 1, so the last pass puts the attacker exactly on the diagonal
        // point; the jump lasts about 1 / IRG_1STJUMP_TIME seconds.
        while( moveTimer < 1.0f )
        {
            moveTimer += Time.deltaTime	* IRG_1STJUMP_TIME;

            if( moveTimer > 1.0f )		moveTimer = 1.0f;

    // SortFlag stays false for the whole move and is only set back to true near the end, while the
    // two priorities are set by hand each frame.
    SortFlag = false;
            // Whichever ball is higher (equal y counts as the attacker being higher) gets 852 and
            // the lower one 856, so the draw order follows the vertical order as they move.
            if( MySts.nowpos.y >= EnSts.nowpos.y){
                MyBall.SetPriority( 852 );
                EnBall.SetPriority( 856 );
            }else{
                MyBall.SetPriority( 856 );
                EnBall.SetPriority( 852 );
            }
            MySts.setNowPos( Vector3.Lerp( mypos, diagonal, moveTimer ) );
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        // ジャンプ分
        Vector3		myThrowStartPos	= MySts.nowpos;
        // The target's spot before it is lifted is where both land at the end of the fall.
        Vector3		enThrowStartPos	= EnSts.nowpos;

        yield return this.WaitForFixedSeconds( 0.5f );

        // Positions are read again after the wait, so the squash tweens start from where the balls
        // are now.
        enpos  = EnSts.nowpos;
        mypos  = MySts.nowpos;
        // Four 0.1-second tweens start together; yielding each handle in turn waits until all four
        // are done. Each ball's height scale goes from 1 to 0.75 while it sinks 17 units, then the
        // second group restores both.
        Coroutine[] retwk = new Coroutine[4];
        retwk[0] = StartCoroutine( Fade.FloatFade( ( t ) => MyBall.SetBodyScale(  new Vector2( 1f, Fade.Lerp(    1f, 0.75f, t, Easing.QuadOut ) ) ), 0.1f ) );
        retwk[1] = StartCoroutine( Fade.FloatFade( ( t ) => MySts.setNowPos(      new Vector3( mypos.x, mypos.y - Fade.Lerp( 0, 17f, t, Easing.QuadOut ), mypos.z )      ), 0.1f ) );
        retwk[2] = StartCoroutine( Fade.FloatFade( ( t ) => EnBall.SetBodyScale(  new Vector2( 1f, Fade.Lerp(    1f, 0.75f, t, Easing.QuadOut ) ) ), 0.1f ) );
        retwk[3] = StartCoroutine( Fade.FloatFade( ( t ) => EnSts.setNowPos(      new Vector3( enpos.x, enpos.y - Fade.Lerp( 0, 17f, t, Easing.QuadOut ), enpos.z )      ), 0.1f ) );
        for( int ii=0; ii<4; ii++ )    yield return retwk[ii];
        retwk[0] = StartCoroutine( Fade.FloatFade( ( t ) => MyBall.SetBodyScale(  new Vector2( 1f, Fade.Lerp( 0.75f, 1f,    t, Easing.QuadOut ) ) ), 0.1f ) );
        retwk[1] = StartCoroutine( Fade.FloatFade( ( t ) => MySts.setNowPos(      new Vector3( mypos.x, mypos.y - Fade.Lerp( 17f, 0, t, Easing.QuadIn  ), mypos.z )      ), 0.1f ) );
        retwk[2] = StartCoroutine( Fade.FloatFade( ( t ) => EnBall.SetBodyScale(  new Vector2( 1f, Fade.Lerp( 0.75f, 1f,    t, Easing.QuadOut ) ) ), 0.1f ) );
        retwk[3] = StartCoroutine( Fade.FloatFade( ( t ) => EnSts.setNowPos(      new Vector3( enpos.x, enpos.y - Fade.Lerp( 17f, 0, t, Easing.QuadIn  ), enpos.z )      ), 0.1f ) );
        for( int ii=0; ii<4; ii++ )    yield return retwk[ii];

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_58, 1f );
        // With animSpeed 45 and a deltaTime of 0.02, the timer reaches 0.9 on the first pass and
        // is clamped to 1 on the second, so the lift takes about two fixed updates.
        float	animSpeed		= 45f;
        Vector3	myStartPos		= mypos;
        Vector3	enStartPos		= enpos;
        // The attacker ends 50 units above the target's start plus grabOffset, which is (-3, 90)
        // from it; the target rises 50 units.
        Vector3	myAirPos		= enpos + new Vector3( 0f, 50f, 0f ) + grabOffset;
        Vector3	enAirPos		= enpos + new Vector3( 0f, 50f, 0f );
        moveTimer = 0.0f;
        while( moveTimer < 1.0f )
        {
            moveTimer					+= Time.deltaTime	* animSpeed;
            if( moveTimer > 1.0f )			moveTimer		 = 1.0f;
            Debug.Log( animSpeed );
            MySts.setNowPos( Vector3.Lerp( myStartPos, myAirPos, moveTimer ) );
            EnSts.setNowPos( Vector3.Lerp( enStartPos, enAirPos, moveTimer ) );
            {
                Vector3	startAngle	= Vector3.zero;
                // The attacker turns from 0 to KUMO_ROT_MOVERT2Z and the target from 0 to -110
                // degrees, both on the same timer as the lift.
                Vector3	endAngle	= new Vector3( 0f, 0f, KUMO_ROT_MOVERT2Z );
                Vector3 ret			= Vector3.Lerp( startAngle, endAngle, moveTimer );
                float	currentAngle= ret.z;
                MyBall.SetOffsetRotZ( currentAngle );
            }
            {
                Vector3	startAngle	= Vector3.zero;
                Vector3	endAngle	= new Vector3( 0f, 0f, -110.0f );
                Vector3 ret			= Vector3.Lerp( startAngle, endAngle, moveTimer );
                float	currentAngle= ret.z;
                EnBall.SetOffsetRotZ( currentAngle );
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        // 2回目
        enpos						 = EnSts.nowpos;
        mypos						 = MySts.nowpos;
        // These lookups use fixed child paths inside each ball, so the move depends on that
        // hierarchy being present.
        Transform	myRotateTrans	 = MyBall.transform.FindChild("Layer1/Layer23").transform;
        Transform	enRotateTrans	 = EnBall.transform.FindChild("Layer1/Layer23").transform;
        Transform	myBothTrans		 = MyBall.transform.FindChild("Layer1/Layer23/ChrBase").transform;
        Transform	myHeadTrans		 = myBothTrans.FindChild("HeadAnim").transform;
        Transform	myBodyTrans		 = myBothTrans.FindChild("BodyAnim").transform;
        // ChrBase is moved by offset and its HeadAnim and BodyAnim children by the opposite
        // amount. The drawing stays in place while the pivot of ChrBase shifts, so the spin turns
        // around a different point.
        Vector3		offset			 = new Vector3( KUMO_POS_MOVERT2X, FA_SHOT_OFSY, 0f ) * -1.5f;
        // This shift and the reverse one after the climb must stay paired, or the parts keep a
        // lasting offset.
        myBothTrans.localPosition			+= offset;
        myHeadTrans.localPosition			+= -offset;
        myBodyTrans.localPosition			+= -offset;
        myStartPos							 = mypos;
        enStartPos							 = enpos;
        // Both balls climb 950 units from where the lift left them.
        myAirPos							 = mypos + new Vector3( 0f, 950f, 0f );
        enAirPos							 = enpos + new Vector3( 0f, 950f, 0f );
        moveTimer							 = 0.0f;
        // The climb rate starts at the lift rate divided by PB_1ST_JUMP_HEIGHT.
        animSpeed							/= PB_1ST_JUMP_HEIGHT;
        while( moveTimer < 1.0f )
        {
            moveTimer					+= Time.deltaTime	* animSpeed;
            if( moveTimer > 1.0f )			moveTimer		 = 1.0f;
            // While the rate is above 1 it drops by 4 per second, so the climb slows as it goes;
            // it is no longer reduced once it reaches 1 or less.
            if( animSpeed > 1 )				animSpeed		-= Time.deltaTime * 4;
            MySts.setNowPos( Vector3.Lerp( myStartPos, myAirPos, moveTimer ) );
            EnSts.setNowPos( Vector3.Lerp( enStartPos, enAirPos, moveTimer ) );
            // The added -1080 degrees is three full turns over the climb. Since it is a multiple
            // of 360, both balls end facing the same way they started.
            myBothTrans.transform.eulerAngles	 = new Vector3( 0f, 0f, KUMO_ROT_MOVERT2Z ) + new Vector3( 0, 0, moveTimer * -1080 );
            enRotateTrans.transform.eulerAngles	 = new Vector3( 0f, 0f, -110.0f )          + new Vector3( 0, 0, moveTimer * -1080 );
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        myBothTrans.localPosition									+= -offset;
        myHeadTrans.localPosition									+=  offset;
        myBodyTrans.localPosition									+=  offset;
        // After the pivot shift is undone, Layer23 is set to the end angles of the lift, so the
        // pose carried into the cut-in matches the lift.
        myRotateTrans.transform.localEulerAngles		 = new Vector3( 0, 0, KUMO_ROT_MOVERT2Z );
        enRotateTrans.transform.localEulerAngles		 = new Vector3( 0, 0,          -110.0f );
        while( !_StartCutin( 0, true ) )		yield return YieldInstructionCache.WaitForFixedUpdate;		                            //カットイン開始
        while( !_WaitCutinEnd() )				yield return YieldInstructionCache.WaitForFixedUpdate;		                            //カットイン終了
        // Must run before the finish effect, which reads the animation component stored in
        // execInfo here.
        CreateNapalmStretchKaiUseAEffect(execInfo);
        // The particle is placed 60 units below the target, drawn on a panel whose depth comes
        // from KIZUNA_DROPITEM_ROTVAL, and then parented to the attacker.
        tmpgo				= ParticleEffect.Instance.SetEffect( G_Ring.ChrList[G_SklHitID].nowpos.x, G_Ring.ChrList[G_SklHitID].nowpos.y - 60, G_ChrBall[G_SklHitID].BallWidget, ParticleEffect.EFCNO.CNT );
        tmpgo.AddComponent<UIPanel>();
        tmpgo.GetComponent<UIPanel>().depth = (int)KIZUNA_DROPITEM_ROTVAL;
        tmpgo.transform.localRotation	= Quaternion.Euler( 0, 0, 0 );
        tmpgo.transform.parent			= MyBall.transform;
        moveTimer	= 0.0f;
        enpos		= EnSts.nowpos;
        // Before the fall the attacker is snapped to the target plus grabOffset, wherever the
        // climb left it.
        MySts.setNowPos( enpos + grabOffset );
        mypos		= MySts.nowpos;
        myStartPos	= mypos;
        enStartPos	= enpos;
        while(moveTimer < 1.0f)
        {
            // moveTimer is advanced at the top of the loop and only then applied, so the fall
            // covers about a fifth of a second. The last pass draws the final position.
            moveTimer += Time.deltaTime * 5;
            if(moveTimer > 1.0f)		moveTimer = 1.0f;
            // Both fall to the target's saved pre-lift spot, with the attacker keeping the same
            // grabOffset, so they land in the hold pose.
            MySts.setNowPos( Vector3.Lerp(myStartPos, enThrowStartPos + grabOffset, moveTimer) );
            EnSts.setNowPos( Vector3.Lerp(enStartPos, enThrowStartPos,              moveTimer) );
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        // Sets execInfo.TotalDamage for the target and adds every shockwave hit before the total
        // is read below.
        NapalmStretchKaiCrashEffectAndHitCheck(execInfo);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_28, 1f );
        _StartSkillOnomatopoeia( G_SklHitID, 82f, 50f );
        if( tmpgo != null )
        {
            // The particle is destroyed with a very short delay and the reference cleared, so the
            // later checks find nothing to destroy.
            Destroy(tmpgo,0.0051f);
            tmpgo	= null;
        }
        G_BoundEffect.SetBoundEx( 40.0, 0.5f, false, 15, false );
        GimicManager.Instance.SetGimicPrefab( G_Ring.ChrList[G_SklHitID].nowpos.x, G_Ring.ChrList[G_SklHitID].nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f );
        HitStop.Instance.SetHitStop( G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true, 0.0f);
        SetCharaPat( G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE );
        // The second impact effect reuses the weak-point result cached at the start.
        _SetSkillHitEffect( G_Ring.G_PhaseID, G_SklHitID, G_Ring.ChrList[G_SklHitID].nowpos, 0.25f, false, tmpweak, G_Ring.ChrList[G_Ring.G_PhaseID], 1, 1, false );
        // The pause lets the impact play before the finish effect grows and waits for its
        // animation.
        yield return this.WaitForFixedSeconds( 0.7f );
        yield return StartCoroutine(CoNapalmStretchKaiCreateFinishAEffect(execInfo));
        G_Ring.ChrList[G_SklUseID].ShowLifeGaugeIfMyClientEnemy();
        G_Ring.ChrList[G_SklHitID].ShowLifeGaugeIfMyClientEnemy();
        // The crash hit check already applied the damage; this total includes the shockwave hits.
        // The damage number shown is this total minus the skill damage recorded on
        // the target.
        alldmg	= (int)execInfo.TotalDamage;

        execInfo.rcvStatus.chrLife.ShowDamageAnime();//	テキストアニメーション停止時ライフゲージ非表示対策予防処理呼び出し
        int	_bkupDamage									= G_Ring.ChrList[G_SklHitID].getSklDmage();
        SetHitDmagePos( G_SklHitID, G_SklUseID, ( (int)alldmg )-_bkupDamage,false,false,true);
        // Every character's move value is cleared, not just the two in the move.
        G_Ring.ChrList.ForEach( ( aChrStatus ) => aChrStatus.setMoveSpd(0) );	//	移動値クリア
        yield return StartCoroutine(spMobAnaStart((int)alldmg ));

        // Only a target that is still alive gets its rotation reset and its wait pose and idle
        // back.
        if( G_Ring.ChrList[G_SklHitID].isEnemyAlive )
        {
            EnBall.SetOffsetRotZ( 0.0f );
            SetCharaPat( G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT );
            EnBall.ChgChrIdleON();
        }
        AnotherEffectsDispOnOff(true, new List<int> { G_Ring.G_PhaseID, G_SklHitID }, false);

        mypos		= MySts.nowpos;
        // The attacker jumps and turns from where it landed back to the spot it reached after the
        // first jump.
        MyBall.SetCommonJumpTurn( mypos, myThrowStartPos, 100.0f, 2.5f, 180.0f, 0, 1);
        MyBall.ChgChrIdleON();
        if( tmpgo != null )
        {
            Destroy(tmpgo);
            tmpgo	= null;
        }
        if( tmpgo != null )
        {
            Destroy(tmpgo);
            tmpgo	= null;
        }
        SortFlag	= true;

        RingCamera.ZoomOUT();
        // Waits for the attacker ball to report ready before the turn ends.
        yield return StartCoroutine(MyBall.WaitForConfReady());

        SetPhaseSts( PHASE_STS.TURNEND );
        yield break;
    }

    /// <summary>
    /// Shows the crash effects, then runs the shockwave damage check. The crack is placed at the
    /// attacker's position, and the hit effect at the target's nowpos2 with the cached weak-point
    /// flag.
    /// </summary>
    private void NapalmStretchKaiCrashEffectAndHitCheck(NapalmStretchKaiInfo _execInfo)
    {
        Instance.InstanceG_BoundEffect.SetBoundEx(40.0, 0.5f, false, 15, false);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
        NapalmStretchKaiCreateShockwaveEffect(_execInfo);
        Vector2 enPos = _execInfo.atkStatus.nowpos;
        GimicManager.Instance.SetGimicPrefab(enPos.x, enPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f);
        _SetSkillHitEffect(_execInfo.atkId, _execInfo.rcvId, _execInfo.rcvStatus.nowpos2, 0.2f, false, _execInfo.IsHitWeakPoint, _execInfo.atkStatus);
        NapalmStretchKaiShockWaveHitCheck(_execInfo);
    }

    private void NapalmStretchKaiShockWaveHitCheck(NapalmStretchKaiInfo _execInfo)
    {
        SetCharaPat( G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE );
        // Damage for the target comes from the skill damage fixed at initialisation; the number
        // shown is that value minus the damage already recorded on the target.
        int     _dmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus( G_SklHitID, G_SklUseID, _execInfo.SkillDamage );
        int _bkupDamage = _execInfo.rcvStatus.getSklDmage();
        SetHitDmagePos( G_SklHitID, G_SklUseID, ( (int)_dmg ) - _bkupDamage, false, false, true );

        _execInfo.rcvStatus.chrLife.HideDamageAnime();
        // This is an assignment, not an addition, so the running total restarts here and the loop
        // below adds the bystander hits to it.
        _execInfo.TotalDamage = _dmg;

        float shockWaveRange = _execInfo.GetShockWaveHitAreaRadius();

        // Indices 0 to 19 are checked; the attacker, the target, and any character whose
        // isTargetChr check fails are skipped.
        for ( int i = 0; i < 20; ++i)
        {
            if ( i == G_SklUseID || i == G_SklHitID ) continue;

            ChrStatus targetChrStatus = G_Ring.ChrList[i];
            if ( !targetChrStatus.isTargetChr() ) continue;

            // 衝撃波のヒット範囲と敵の座標を使用して、中心地点からの距離を計算
            float maxLength = shockWaveRange + _execInfo.rcvStatus.sizeH + targetChrStatus.sizeH * 0.5f;
            float distance = Vector2.Distance(_execInfo.atkStatus.nowpos2, targetChrStatus.nowpos2);
            if ( distance > maxLength )     continue;

            // Bystander hits never use the weak-point flag.
            _SetSkillHitEffect( G_SklUseID, i, targetChrStatus.nowpos, 0.25f, false, false, _execInfo.atkStatus );
            targetChrStatus.chrBall.SetKnockBack();

            // Each bystander's damage is computed separately and passed with an extra argument of
            // 3. Unlike the target's value, it is shown in full.
            int _dmg2 = (int)GetSkillDmage( targetChrStatus.chrid );
            int _dmgAct = (int)ACTUAL_SP_UpdateDamageWithAddStatus( targetChrStatus.chrid, G_SklUseID, _dmg2, 3 );
            SetHitDmagePos( i, G_SklUseID, ( (int)_dmgAct ), false, false, true );
            _execInfo.TotalDamage += _dmgAct;
        }

    }

    private void NapalmStretchKaiCreateShockwaveEffect(NapalmStretchKaiInfo _execInfo)
    {
        // The effect key depends on whether the attacker's isBreakOn flag is set.
        bool isZom = G_Ring.ChrList[G_SklUseID].isBreakOn;
        string effectKey = StageDataManager.Instance.GetSkillEffectName( G_SklUseID, isZom );

        GameObject shockWaveEffect = _GetSpOtherEffectPrefab(_circlea_sub_effect_name, effectKey);
        if ( shockWaveEffect )
        {
            GameObject a_effect = Instantiate(shockWaveEffect, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
            // The shockwave is parented to the target ball, so it follows the target.
            a_effect.transform.parent = _execInfo.rcvBall.transform;
            a_effect.transform.Identify();

            // スキルランクからスケールを算出。セットしてから表示
            int skillRank = _execInfo.GetSkillRank();

            // The scale table is keyed by skill rank. If the rank has no entry, the effect is
            // neither scaled nor activated here, but it is still destroyed after 5 seconds.
            if (DaisetsuzanOtoshiInfo.ShockWaveScaleDict.ContainsKey(skillRank))
            {
                a_effect.transform.localScale = DaisetsuzanOtoshiInfo.ShockWaveScaleDict[skillRank];
                a_effect.SetActive(true);
            }

            Destroy(a_effect, 5.0f);
        }
    }

    // 技を使用した時のエフェクト (毎回表示する共通Aエフェクト) を生成
    private void CreateNapalmStretchKaiUseAEffect(NapalmStretchKaiInfo _execInfo)
    {
        // Picks the effect key the same way as the shockwave, but loads the "A" effect.
        bool	isZom				= G_Ring.ChrList[G_SklUseID].isBreakOn;
        string effectKey = StageDataManager.Instance.GetSkillEffectName(G_SklUseID, isZom);

        GameObject prefab = _GetSpOtherEffectPrefab("A", effectKey);
        if( prefab )
        {
            GameObject a_effect					= Instantiate( prefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward) ) as GameObject;
            a_effect.transform.parent			= _execInfo.rcvBall.transform;
            a_effect.transform.Identify();
            a_effect.transform.localPosition	= Vector3.zero;
            // If the prefab is missing, nothing is stored here, and the finish coroutine then
            // skips its work.
            _execInfo.napalmStretchKaiAnim		= a_effect.GetComponent<NapalmStretchKaiAnim>();
        }
    }

    /// <summary>
    /// Switches the stored animation from its down effect to its anim effect and grows the anim
    /// effect from its current scale to three times over 0.35 seconds with a sine-in curve. It then
    /// polls each frame until the sprite animation stops and destroys the whole object.
    /// </summary>
    private IEnumerator CoNapalmStretchKaiCreateFinishAEffect(NapalmStretchKaiInfo _execInfo)
    {
        // 昇りエフェクトを非表示、ダメージ用エフェクトを表示する
        // ダメージ表示タイミングにあわせて拡大する
        if (_execInfo.napalmStretchKaiAnim != null)
        {
            _execInfo.napalmStretchKaiAnim.objDownAEffect.SetActive(false);
            _execInfo.napalmStretchKaiAnim.objAnimAEffect.SetActive(true);

            Vector3 localScaleInit = _execInfo.napalmStretchKaiAnim.objAnimAEffect.transform.localScale;
            // 0.35秒間、1倍から3倍に拡大する
            float timePlayEffect = 0.35f;
            float scaleEffectStart = 1.0f;
            float scaleEffectEnd = 3.0f;

            yield return StartCoroutine(Fade.FloatFade((t) =>
            {
                float scaleRate = Fade.Lerp(scaleEffectStart, scaleEffectEnd, t, Easing.SinIn);
                _execInfo.napalmStretchKaiAnim.objAnimAEffect.transform.localScale = localScaleInit * scaleRate;
            }, timePlayEffect));

            // エフェクト表示終了を待つ
            while ( _execInfo.napalmStretchKaiAnim.uISpriteAnimationAEffect.isPlaying ) yield return null;

            // The object is detached from the target ball before it is destroyed.
            _execInfo.napalmStretchKaiAnim.gameObject.transform.parent = null;
            Destroy(_execInfo.napalmStretchKaiAnim.gameObject);
        }
    }

    /// <summary>
    /// The public entry point; the turn continues inside the coroutine and ends there with TURNEND.
    /// </summary>
    public void PhaseSP_SideKinnikuBuster()     { StartCoroutine( _PhaseSP_SideKinnikuBuster() ); }
    IEnumerator _PhaseSP_SideKinnikuBuster()
    {
        yield return this.WaitForFixedSeconds( 0.5f );
        // One info object is built after the opening wait and passed to every step, which read and
        // write its positions, flags and damage.
        SideKinnikuBusterInfo      sklInfo     = new SideKinnikuBusterInfo( G_SklUseID, G_SklHitID );
        SideKinnikuBusterSetUp( sklInfo );

 // 0.2s掛けて相手を持ち上げる(コチラが上向きになる)
        yield return StartCoroutine( SideKinnikuBusuterRcvCarry( sklInfo ) );

    // カットインがおちた すぐに技発動 ジャンプへ

        yield return StartCoroutine( StartToEndCutinCo() );

        yield return StartCoroutine( SideKinnikuBusterJump( sklInfo ) );

        // The camera is pushed 300 units toward whichever side rightRopeFlg selects.
        float cameraPosX = sklInfo.rightRopeFlg ? 300 : -300;
        RingCamera.ZoomInFree( cameraPosX, 0, 0.25f );
        yield return this.WaitForFixedSeconds( 0.4f );


 // 敵が落下
        yield return StartCoroutine( SideKinnikuBusuterFallDownRope( sklInfo ) );

 // 敵にダメージ (別のダメージも入る）
        yield return StartCoroutine( SideKinnikuBusterOutRingAttack( sklInfo ) );
        // Both damage steps run before the return jump, so allDamage is complete when it reaches
        // spMobAnaStart.
        yield return StartCoroutine( SideKinnikuBusterDamage( sklInfo ) );

        yield return this.WaitForFixedSeconds( 0.5f );

 // 帰還
        yield return StartCoroutine( SideKinnikuBusterReturnJump( sklInfo ) );

 // ダメージ処理
        yield return StartCoroutine( spMobAnaStart( (int)sklInfo.allDamage ) );

 // 終わり
        yield return StartCoroutine( SideKinnikuBusterExit( sklInfo ) );

        // The turn only ends after the exit step has restored both characters and waited.
        SetPhaseSts( PHASE_STS.TURNEND );
        yield break;
    }

    /// 技開始時の共通処理
    ///		・ダメージ取得
    ///		・バトルの状態をシナリオ状態に
    ///			・体力ゲージの非表示
    ///		・キャラクタのエフェクトを非表示
    ///		・通常ボスの炎エフェクトを非表示
    ///		・ボールのアイドルを停止
    private void SideKinnikuBusterSetUp(SideKinnikuBusterInfo _sklInfo)
    {
        // The weak-point check takes the target ID first and the attacker ID second; its result
        // picks the damage value.
        _sklInfo.hitWeak      = ChkHitWeak( _sklInfo.rcvId, _sklInfo.atkId );
        _sklInfo.hitDamage    = GetSkillDamageWeakCheck( _sklInfo.rcvId, _sklInfo.hitWeak );

        // バトルの状態をシナリオ状態に変更
        StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true );
        // 体力ゲージの非表示
        _sklInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        // Both gauges are hidden here. The exit step shows the attacker's again, but not the
        // target's.
        _sklInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();

        // キャラクタのエフェクトを非表示、炎を非表示、ボールのアイドルを停止
        _DispSpChrEffectJump( false, new int[] { _sklInfo.atkId, _sklInfo.rcvId } );
        _sklInfo.atkBall._DispBossFire( false );
        _sklInfo.rcvBall._DispBossFire( false );

        _sklInfo.atkBall.ChgChrIdleOFF();
        _sklInfo.rcvBall.ChgChrIdleOFF();
    }

    /// <summary>
    /// Waits one fixed update, then restores the attacker's effects, fire and gauge. A target that
    /// is still alive jumps in place starting from its current tilt, and its effects return once
    /// its ball is ready. Idle is restarted for both either way.
    /// </summary>
    private IEnumerator SideKinnikuBusterExit(SideKinnikuBusterInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _DispSpChrEffectDefaultChrId( true, new int[] { _sklInfo.atkId } );
        _sklInfo.atkBall._DispBossFire( true );
        _sklInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

        if ( isChrAlive( _sklInfo.rcvId ) )
        {
            SetCharaPat( _sklInfo.rcvId, NIKU_ENUMS.DISPPAT.WAIT );
            float stAngle = _sklInfo.rcvBall.GetOffsetRotZ();
            _sklInfo.rcvBall.SetCommonJumpTurn( _sklInfo.rcvPos, _sklInfo.rcvPos, 80f, 5f, stAngle, 0f, 0 );
            yield return StartCoroutine(_sklInfo.rcvBall.WaitForConfReady());
            _DispSpChrEffectDefaultChrId( true, new int[] { _sklInfo.rcvId } );
            _sklInfo.rcvBall._DispBossFire( true );
        }

        // アイドルを再開
        _sklInfo.atkBall.ChgChrIdleON();
        _sklInfo.rcvBall.ChgChrIdleON();

        // カメラ：かぶせていたものを解除する
        RingCamera.ZoomOUT();

        yield return this.WaitForFixedSeconds( 0.5f );
    }

    /// 相手を持ち上げて後ろ向き状態にする
    private IEnumerator SideKinnikuBusuterRcvCarry(SideKinnikuBusterInfo _sklInfo)
    {
        // Waits KUMO_SPD_WAIT before the lift.
        yield return this.WaitForFixedSeconds( KUMO_SPD_WAIT );

        // The target turns half a circle, in one direction when the attacker is to its left and
        // the other way otherwise.
        float rotEdAngle = _sklInfo.atkPos.x < _sklInfo.rcvPos.x ? 180f : -180f;
        Vector3 carryStPos = _sklInfo.rcvPos;
        // The target ends above the attacker at 1.5 times the attacker's height; with sizeH 60
        // that is 90 units up.
        Vector3 carryEdPos = _sklInfo.atkPos + Vector3.up * (_sklInfo.atkStatus.sizeH * 1.5f);
        _sklInfo.rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );

        // Over 0.2 seconds the rotation moves linearly while the position eases out, so the target
        // rises quickly and then settles.
        yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
            {
                _sklInfo.rcvBall.SetOffsetRotZ( NikuEase.Lerp( 0f, rotEdAngle, _t, NikuEase.EASING.Linear ) );
                _sklInfo.rcvStatus.setNowPos( NikuEase.Lerp( carryStPos, carryEdPos, _t, NikuEase.EASING.QuadOut ) );
            }, 0.2f ) );
    }

    private IEnumerator SideKinnikuBusterJump(SideKinnikuBusterInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 見栄えのため、技発動者・技カット対象者を一旦下げる
        Vector3 atkPos = _sklInfo.atkPos;
        Vector3 rcvPos = _sklInfo.rcvPos;

        yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
            {
                // Both characters are lowered by the same wave offset, bounded by 16, so they stay
                // together during the dip.
                Vector3 th = Vector3.up * NikuMath.LerpWave( 0, 16f, _t, NikuMath.EASINGWAVE.LinearWave );
                _sklInfo.atkStatus.setNowPos( atkPos - th );
                _sklInfo.rcvStatus.setNowPos( rcvPos - th );
            }, duration: 0.1f ) );

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_58, 1f );
        // The shadow fades start without being awaited, so they run alongside the jump.
        StartCoroutine( _sklInfo.atkBall.ShadowScaleOut( KUMO_SPD_WAIT, 0f, 0f, 0f, Easing.Linear ) );
        StartCoroutine( _sklInfo.rcvBall.ShadowScaleOut( KUMO_SPD_WAIT, 0f, 0f, 0f, Easing.Linear ) );
        yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
            {
                // The jump moves each ball's offset rather than its status position, and both get
                // the same offset, so the pair rises together.
                Vector2 calcPos = NikuEase.Lerp( Vector2.zero, SideKinnikuBusterConst.JumpHeight, _t, NikuEase.EASING.QuadOut );
                _sklInfo.atkBall.SetOffsetPos( calcPos );
                _sklInfo.rcvBall.SetOffsetPos( calcPos );
            }, duration: KUMO_SPD_WAIT ) );
    }
}
