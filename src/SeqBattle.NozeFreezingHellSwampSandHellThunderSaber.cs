/*
 * Coroutines on the battle sequence stage four special skills. NozeFreezing gathers targets inside
 * a 45-degree wedge in front of the skill user, hides the extra effects, and plays pose, roar and
 * move motions. It then applies damage, runs the follow-up mob sequence, restores every display it
 * changed and ends the turn. spHellSwamp and spSandHell take their targets from a circular area
 * check, record their starting positions and sink them while the bounce effect runs endlessly,
 * then play their follow-up motions. ThunderSaberEndMotion moves the thunder-saber attacker back
 * and returns the receiver to its waiting pose.
 */
using UnityEngine;
using System;
using NORVIRIX;
using System.Collections;
using System.Collections.Generic;
using Beltelio;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// 全体攻撃(ノズ専用技)
    /// </summary>
    IEnumerator NozeFreezing()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        float hitWidth = ARROW_LX3;
        GameObject dishEffectObj = null;

        int damagekind = 0;

        //フリーズ演出用のエフェクト
        GameObject NozeFreezeEffectObj = _GetSpOtherEffectPrefabByNameOnly(_sa_AttackPose);

        ChrStatus SklChrStatus = G_Ring.ChrList[G_SklUseID];
        ChrBall SklChrBall = G_ChrBall[G_SklUseID];

        //Arrowポジション
        Vector2 arroPos = new Vector2(SklChrStatus.nowpos.x, SklChrStatus.nowpos.y);
        // The wedge edges are SkillDir ± 22.5 degrees, folded into (-180, 180]. For example, -90
        // becomes 270, so A = 292.5 → -67.5 and B = 247.5 → -112.5.
        double SkillDir = SklChrStatus.getSklDir();
        double minDir, maxDir;
        double A, B;

        // A single +360 only fixes inputs in [-360, 0). For a small positive angle such as 10, B
        // becomes -12.5, because C# % keeps the sign, and is left as it is.
        if (SkillDir < 0)
        {                                                                          //角度の取りうる範囲域に修正
            SkillDir += 360.0;
        }
        A = SkillDir + 22.5;
        A %= 360;
        B = SkillDir - 22.5;
        B %= 360;
        if (A > 180)
        {                                                                               //[180,-180)で範囲を決めたいので、180より大きければ範囲内に補正
            A -= 360;
        }
        if (B > 180)
        {
            B -= 360;
        }


        minDir = A;
        maxDir = B;

        // point1 and point2 are the two wedge edges, each projected AS_SHOT_RANGE from the
        // attacker's position.
        Vector2 point1 = new Vector2((float)(AS_SHOT_RANGE * Math.Cos(minDir / 180 * Math.PI)) + arroPos.x,
          (float)(AS_SHOT_RANGE * Math.Sin(minDir / 180 * Math.PI)) + arroPos.y);

        Vector2 point2 = new Vector2((float)(AS_SHOT_RANGE * Math.Cos(maxDir / 180 * Math.PI)) + arroPos.x,
          (float)(AS_SHOT_RANGE * Math.Sin(maxDir / 180 * Math.PI)) + arroPos.y);

        List<GameObject> StatusIconList = new List<GameObject>();
        List<int> hitchrList = new List<int>();
        List<Vector3> initialPos = new List<Vector3>();
        // Scans the 20 character slots. A slot is skipped if it is the attacker, fails the team
        // check, is dead, is a summon or is invisible, is out of range, or lies outside the wedge.
        for (int i = 0; i < 20; i++)
        {

            if (i == G_SklUseID)           // 攻撃者は除外
            {
                continue;
            }

            //チームによる判定
            if (ChkTeamAtack(i))
            {
                continue;
            }

            ChrStatus atackedCS = G_Ring.ChrList[i];

            //生存判定
            if (!isChrAlive(i))
            {
                continue;
            }

            //サモンキャラは除外
            if (atackedCS.chkSummonsChara())
            {
                continue;
            }

            if (atackedCS.IsInvisible)
            {
                continue; // 見えなくなったキャラは除外
            }

            //射程距離圏内か
            if(!NikuMath.ChkHitPosition(
                SklChrStatus.nowpos.x, SklChrStatus.nowpos.y,
                atackedCS.nowpos.x, atackedCS.nowpos.y, hitWidth))
            {
                continue;
            }

            // The two ChkSide tests keep only targets on the non-positive side of the point1 edge
            // and the non-negative side of the point2 edge, which is between the two edge rays.
            Vector2 hitPos = new Vector2(atackedCS.nowpos.x, atackedCS.nowpos.y);

            //攻撃ライン判定
            if (NikuMath.ChkSide(hitPos, arroPos, point1) > 0)
            {
                continue;
            }
            if (NikuMath.ChkSide(hitPos, arroPos, point2) < 0)
            {
                continue;
            }

            // hitchrList, initialPos and StatusIconList are filled together, so the same index
            // refers to the same target in all three.
            hitchrList.Add(i);
            initialPos.Add(atackedCS.nowpos);
            Transform defaultTrn = atackedCS.chrBall.gameObject.transform.GetChild(0);
            GameObject StatusIconObj = defaultTrn.FindChild("StatusIcon").gameObject;
            StatusIconList.Add(StatusIconObj);
        }

        //相手側クライアントのみ
        if ( ChkMyClientEnemy(G_Ring.G_PhaseID) )
        {
            G_ChrLife[G_Ring.G_PhaseID].SetGuageDispOFF(); //phaseIDなのは気にしない
        }

        // バックファイヤーアニメを止める
        SklChrBall.BackFireStop();
        SklChrBall._DispBossFire(false);

        // ノーズ自身と、hitした対象
        AnotherEffectsDispOnOff(false, new List<int>() { G_SklUseID }, true, true);

        // The final argument is false for the hit targets here but true when they are restored
        // near the end of the routine.
        AnotherEffectsDispOnOff(false, hitchrList, true, false);

        // 攻撃前の演出開始

        dishEffectObj = Instantiate( NozeFreezeEffectObj, Vector3.zero, Quaternion.LookRotation( Vector3.forward ) ) as GameObject;
        if( dishEffectObj != null ) {
            // Moves the pose effect to the particle layer and parents it under the parent of the
            // attacker's ball head, with the transform reset.
            NGUITools.SetLayer( dishEffectObj, ParticleEffect.Instance.gameObject.layer );

            dishEffectObj.SetParent( SklChrBall.G_BallHeadTrn.parent );
            dishEffectObj.transform.Identify();
        }

        NozeFreezing_AttackPose attackPoseScript =  dishEffectObj.GetComponent<NozeFreezing_AttackPose>();

        if(attackPoseScript != null)       
        {
            // The sequence pauses here until the pose animation, driven by G_BoundEffect, has
            // finished.
            yield return StartCoroutine(attackPoseScript.AttackPoseNoseActionAnimation(G_BoundEffect));
        }

        GameObject cntEffectObj = ParticleEffect.Instance.SetEffect(SklChrStatus.nowpos.x, SklChrStatus.nowpos.y,
               SklChrBall.BallWidget, ParticleEffect.EFCNO.CNT, false, 0f, null, 1);

        // The charge effect is rotated by the skill direction minus 90. For example, a direction
        // of 90 gives a rotation of 0.
        cntEffectObj.transform.localRotation = Quaternion.Euler(0f, 0f, 
            (float)(SklChrStatus.getSklDir()-90) );

        Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_126, 1.0f );   // ウォォ
        _StartSkillOnomatopoeia(G_SklUseID, 100f, 120f, false, 1.0f, 1.0f);

        //動きの予約
        Coroutine[] movingCoroutines = new Coroutine[hitchrList.Count];
        // One ready-move coroutine is started for each target, all in the same frame.
        int movingCoroIndex = 0;
        foreach(int hitchrIndex in hitchrList)
        {
            movingCoroutines[movingCoroIndex] = StartCoroutine(_NozeFreezingReadyMove(hitchrIndex));
            movingCoroIndex++; 
        }
        // Only the last started move is awaited. The Count check avoids indexing at -1 when
        // nothing was hit.
        if (hitchrList.Count > 0)
        {
            yield return movingCoroutines[movingCoroIndex - 1];
        }

        //1.0秒はえるのを待つ
        float waitRoarTime = 1.0f;
        yield return new WaitForSeconds(waitRoarTime);

        // The returned damage kind is passed to spMobAnaStart once the 1.8 second break wait is
        // over.
        damagekind = _NozeFreezingUpdateDamage(hitchrList, StatusIconList);

        float breakWaitTime = 1.8f;
        yield return new WaitForSeconds(breakWaitTime);

        if (cntEffectObj != null)
        {
            Destroy(cntEffectObj);
            cntEffectObj = null;
        }

        yield return StartCoroutine(spMobAnaStart(damagekind));

        // エフェクト等を戻す処理

        SklChrBall.SetCharaDispON();
        SklChrBall.BackFireReStart();

        // This shows the skill user's own gauge. The gauge hidden earlier under the phase ID is
        // shown again further down.
        if( ChkMyClientEnemy( G_SklUseID ) )
        {
            G_ChrLife[G_SklUseID].SetGuageDispON();
        }

        // The boss fire comes back only for an isLBoss attacker, even though it was turned off
        // unconditionally.
        if (SklChrStatus.isLBoss)
        {
            SklChrBall._DispBossFire(true);
        }

        if (dishEffectObj != null)
        {
            Destroy(dishEffectObj);
            dishEffectObj = null;
        }

        // Each target's tilt, idle animation and WAIT pattern are reset before its effects are
        // shown again.
        foreach( int hitchrIndex in hitchrList ) {
            G_ChrBall[hitchrIndex].SetOffsetRotZ( 0.0f );
            G_ChrBall[hitchrIndex].ChgChrIdleON();
            SetCharaPat( hitchrIndex, NIKU_ENUMS.DISPPAT.WAIT );
        }

        AnotherEffectsDispOnOff(true, new List<int>() { G_SklUseID }, true, true);

        AnotherEffectsDispOnOff(true, hitchrList, true, true);

        if ( ChkMyClientEnemy( G_Ring.G_PhaseID ) )
        {
            G_ChrLife[G_Ring.G_PhaseID].SetGuageDispON(); //phaseIDなのは気にしない
        }

        // Setting TURNEND is the last step, after every display has been restored.
        SetPhaseSts( PHASE_STS.TURNEND );
    }


    /// <summary>
    /// Hell Swamp: area hit, sinking, mud hits, then pop and damage motions, ending with surviving
    /// targets in their waiting pose.
    /// </summary>
    IEnumerator spHellSwamp( HellSwampInfo _execInfo ) {
        // The starting positions are keyed by chrid, so a duplicate in the hit list simply
        // overwrites its own entry.
        _execInfo.hitChrList = SPCircleAreaHitCheck( _execInfo, _execInfo.atkStatus.nowpos, HellSwampInfo.hitAreaRadius );
        _execInfo.hitChrList.ForEach( aChrStatus => _execInfo.initialPosDict[aChrStatus.chrid] = aChrStatus.nowpos );

        // アバタージャンプ
        Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_124, 1.0f );
        G_BoundEffect.SetBoundEndless( 2.0d );        // スペシャルにしては長いけどバウンディングなしパターンです(´・ω・｀)
        _execInfo.hitChrList.ForEach( aChrStatus => {
            aChrStatus.HideLifeGaugeIfMyClientEnemy();                                   // 攻撃キャラ上記で表示OFFにしてるので利きます
            _DispSpChrEffectJump( false, new int[] { aChrStatus.chrid } );               // 攻撃キャラ上記で表示OFFにしてるので要らない
            aChrStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );

            // 地形沼り前の前準備（沼りに影響する演出をOFFにしておく　全体攻撃系のスキルはこのタイミングで良いかも）
            aChrStatus.chrBall.SetShadowOFF( );                                          // ノーマルジャンプの影は消えてるはずだから要らないかも
            aChrStatus.chrBall.SetWeakOFF( );                                            // 一応消しておく ボスキャラじゃないから見た目には影響はない
            aChrStatus.chrBall.ClrSpActiveEffect();                                      // このスキルで地形沼りとスペシャルパワーの二重掛けはありえないはず
            aChrStatus.chrBall.BackFireOFF();
            aChrStatus.chrBall._BossBackFireOff();
            aChrStatus.chrBall.SetWeakOFF();
            // The sink motion is not awaited. The 2-second fixed wait below covers it before the
            // endless bound is finished.
            StartCoroutine( aChrStatus.chrBall.SetOffsetSinkMoveHellSwamp( 1f ) );
        } );

        yield return this.WaitForFixedSeconds( 2f );

        G_BoundEffect.SetBoundFinish();
        // spKomadoriMud ends by moving every target's nowpos onto the attacker's position.
        yield return StartCoroutine( spKomadoriMud( _execInfo ) );
        yield return this.WaitForFixedSeconds( 0.4f );
        _execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        // The swamp effect is hidden before the pop and damage motions start.
        yield return StartCoroutine( _execInfo.hellSwampEffect.script.Hide() );


        // 巻き込んだキャラの動き
        yield return StartCoroutine(HellSwampPopAndDamageMotion(_execInfo));
        yield return this.WaitForFixedSeconds( 1f );

        // Only targets still passing isEnemyAlive after the damage motion are put back to WAIT
        // with their tilt cleared.
        List<ChrStatus> popChrList = _execInfo.hitChrList.FindAll(aChrStatus => aChrStatus.isEnemyAlive);
        popChrList.ForEach(aChrStatus => {
            aChrStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
            aChrStatus.chrBall.SetOffsetRotZ( 0.0f );                                             //  姿勢をもどすおまけ

        });
    }


    //コマドリ泥
    IEnumerator spKomadoriMud( HellSwampInfo _execInfo ) {
        //　攻撃前エフェクト挿入
        foreach(ChrStatus hitChrStatus in _execInfo.hitChrList)
        {
            // All hit effects and sounds fire in the same frame, with one sword-like sound played
            // for each target.
            SetCharaPat(hitChrStatus.chrid, NIKU_ENUMS.DISPPAT.DMAGE);
            _SetSkillHitEffect(_execInfo.atkId, hitChrStatus.chrid, hitChrStatus.nowpos, 0.25f, false, false, _execInfo.atkStatus);
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1.0f);   // 剣系ぽい音
        }

        yield return this.WaitForFixedSeconds(0.2f);

        // After the short pause, each target's position is set to the attacker's position, where
        // the following pop motion starts.
        foreach(ChrStatus hitChrStatus in _execInfo.hitChrList)
        {
            hitChrStatus.nowpos = _execInfo.atkStatus.nowpos;
        }
    }

    /// <summary>
    /// Sand Hell: area hit, sinking, parallel absorb moves, then the attacker resurfaces and the
    /// sand effect is hidden.
    /// </summary>
    IEnumerator spSandHell( SandHellInfo _execInfo ) {


        _StartSkillOnomatopoeia( _execInfo.atkId, 130, 150, false, 1.0f, 1.0f );

        _execInfo.hitChrList = SPCircleAreaHitCheck( _execInfo, _execInfo.atkStatus.nowpos, SandHellInfo.hitAreaRadius );
        _execInfo.hitChrList.ForEach( aChrStatus => _execInfo.initialPosDict[aChrStatus.chrid] = aChrStatus.nowpos );

        G_BoundEffect.SetBoundEndless( 2.0d );
        foreach(ChrStatus targetChrStatus in _execInfo.hitChrList)
        {
            _DispSpChrEffectJump( false, new int[] { targetChrStatus.chrid } );              // 攻撃キャラ上記で表示OFFにしてるので必要
            targetChrStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );
            targetChrStatus.chrBall.ClrSpActiveEffect();                                     // このスキルで地形沼りとスペシャルパワーの二重掛けはありえないはず
            targetChrStatus.chrBall.BackFireOFF();
            targetChrStatus.chrBall._BossBackFireOff();
            targetChrStatus.chrBall.SetWeakOFF();
            targetChrStatus.chrBall.SetShadowOFF();
            // The sink motions run unawaited for 0.7 seconds. The 1-second wait below lets them
            // finish before the absorb moves begin.
            StartCoroutine( targetChrStatus.chrBall.SetOffsetSinkMoveSandHell( 0.7f ) );
        }
        yield return this.WaitForFixedSeconds( 1f );

        // 巻き込んだキャラの動き
        // 陥没
        List<Coroutine> absorbMorionCoroList = new List<Coroutine>();
        // One absorb move is started for each target, and WaitForCoroutineGroup waits for the
        // whole group.
        _execInfo.hitChrList.ForEach( _chrStatus => {
            absorbMorionCoroList.Add( StartCoroutine( SandHellAbsorbMove( _execInfo, _chrStatus.chrid ) ) );
        } );
        yield return this.WaitForCoroutineGroup( absorbMorionCoroList );

        yield return this.WaitForFixedSeconds( 0.5f );

        G_BoundEffect.SetBoundFinish();

        // プレイヤーキャラを戻す処理
        _execInfo.atkBall.SetCharaDispON();
        // The attacker is shown first and then rises over 0.7 seconds before its effects and life
        // gauge return.
        yield return StartCoroutine(_execInfo.atkBall.SetOffsetSurfaceMoveSandHell( 0.7f ));
       
        _DispSpChrEffectDefaultChrId( true, new int[] { _execInfo.atkId } );
        _execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

       // The sand effect is hidden last, once the attacker is back on the surface.
       yield return StartCoroutine( _execInfo.sandHellEffect.script.Hide() );
    }

    /// <summary>
    /// Ends Thunder Saber by clearing its effects, returning the attacker, and turning a living
    /// receiver back to its waiting pose.
    /// </summary>
    IEnumerator ThunderSaberEndMotion( ThunderSaberInfo _sklInfo ) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        foreach( SpSkillEffect<GameObject> thunderEffect in _sklInfo.thunderEffect ) {
            thunderEffect.Destroy();
        }

        // 攻撃キャラを元の位置へ戻す
        Vector3 fromPos = _sklInfo.atkPos;
        Vector3 toPos = _sklInfo.atkInitialPos;
        Vector2 fromOffset = _sklInfo.atkBall.GetOffsetPos();
        // Over 0.2 seconds, the callback's _t lerps the attacker's position from atkPos to
        // atkInitialPos and its offset from its current value to zero, both linearly.
        yield return StartCoroutine( Fade.FloatFade( _t => {
            _sklInfo.atkStatus.setNowPos( NikuEase.Lerp( fromPos, toPos, _t, NikuEase.EASING.Linear ), false );
            _sklInfo.atkBall.SetOffsetPos( ( Vector2 )NikuEase.Lerp( ( Vector3 )fromOffset, ( Vector3 )Vector2.zero, _t, NikuEase.EASING.Linear ) );
        }, 0.2f, false ) );

        _DispSpChrEffectJump( true, new int[] { _sklInfo.atkId } );
        _sklInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

        // A receiver that is no longer alive skips the turn jump and keeps its current pattern.
        if( isChrAlive( _sklInfo.rcvId ) ) {
            SetCharaPat( _sklInfo.rcvId, NIKU_ENUMS.DISPPAT.WAIT );
            float rcvRotZ = _sklInfo.rcvBall.GetOffsetRotZ();
            // The jump starts and ends at rcvPos and turns the receiver's rotation from its
            // current value to 0. The next line waits until the ball reports ready.
            _sklInfo.rcvBall.SetCommonJumpTurn( ( Vector2 )_sklInfo.rcvPos, ( Vector2 )_sklInfo.rcvPos, 80f, 5f, rcvRotZ, 0f, 0 );
            yield return StartCoroutine( _sklInfo.rcvBall.WaitForConfReady() );
            _DispSpChrEffectJump( true, new int[] { _sklInfo.rcvId } );
        }

        _sklInfo.atkBall.ChgChrIdleON();
        // The receiver is set to idle even when it is not alive.
        _sklInfo.rcvBall.ChgChrIdleON();
        RingCamera.ZoomOUT( 0.25f );
        yield return this.WaitForFixedSeconds( 0.5f );
    }
}
