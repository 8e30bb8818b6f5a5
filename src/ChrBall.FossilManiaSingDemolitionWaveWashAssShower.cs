/*
 * Adds several combo-attack sequences to ChrBall, and each one runs as a chain of Unity
 * coroutines. The public SetCombo entries create a fresh info or data object for the run and reset
 * the ball's move-wait and attack-combo fields. They set the general combo-wait state and start a
 * coroutine that waits one fixed update before doing real work. Each sequence then prepares
 * effects or bullets, plays timed phases through Fade.FloatFade lambdas, and ends in a cleanup
 * that releases effects and resets the character through SeqBattle. Failure paths mostly wait a
 * fixed delay and then run the same end routine, so cleanup happens either way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Beltelio;
using NORVIRIX;
using static NIKU_ENUMS;

public partial class ChrBall : UIPartsBase {
    #region "ユース頸木(Kubikase)"
    /// <summary>
    /// Waits one fixed update, shows the character, snaps its position to TargetPos, clears the
    /// offset and hides the spitfire effect. It then returns to initialPos over 0.2 seconds,
    /// lerping position linearly while a wave easing drives the sprite offset between zero and 200
    /// units up to make a hop.
    /// </summary>
    private IEnumerator SpitfireGeneticReturnJump( SpitfireGeneticInfo _execInfo ){
        yield return YieldInstructionCache.WaitForFixedUpdate;
        SetCharaDispON();
        _execInfo.myStatus.setNowPos(_execInfo.TargetPos);
        SetOffsetPos(Vector2.zero);
        _execInfo.SpitfireEffect.SetActive(false);

        // The start and end positions are captured before the fade, so the lambda always lerps
        // between fixed endpoints.
        Vector3 stPos = _execInfo.myPos;
        Vector3 edPos = _execInfo.initialPos;
        Vector2 edJumpPos = Vector2.up * 200f;
        yield return StartCoroutine(Fade.FloatFade((_t)=>{
            _execInfo.myStatus.setNowPos( NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear) );
            SetOffsetPos( NikuEase.LerpWave(Vector2.zero, edJumpPos, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1.0f, 0f) );
        }, 0.2f));
    }
    /// <summary>
    /// Gives the spitfire effects 1.2 seconds of play before the combo is torn down.
    /// </summary>
    private IEnumerator _EndCombo_SpitfireGenetic( SpitfireGeneticInfo _execInfo ){
        yield return this.WaitForFixedSeconds( 1.2f );
        EndCombo_SpitfireGenetic(_execInfo);
    }

    /// <summary>
    /// Destroys the main effect and every entry in ShockWaveEffectList, passes true to the
    /// life-gauge control, and only then calls SetComboEnd.
    /// </summary>
    private void EndCombo_SpitfireGenetic( SpitfireGeneticInfo _execInfo ){
        _execInfo.SpitfireEffect.SafeDestroy();
        foreach(var ShckWv in _execInfo.ShockWaveEffectList) {
            ShckWv.SafeDestroy();
        }
        _execInfo.myStatus.ControlLifeGaugeIfMyClientEnemy(true);
        SetComboEnd(_execInfo);
    }
    #endregion
    #region "フォッシルマニア(Phos)"
    /// <summary>
    /// Only creates the data object and sets the combo-wait state here. Because the coroutine
    /// yields first, all preparation happens one fixed update later.
    /// </summary>
    public void SetCombo_FossilMania() {
        var execData = new FossilManiaExecutionData();

        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
        StartCoroutine( _StartCombo_FossilMania(execData) );
    }

    /// <summary>
    /// Runs preparation, the attack animation, a jump back to initialPos with 200 and 4 as
    /// arguments, and finish, strictly in that order. Finish waits until WaitForConfReady reports
    /// the jump is done.
    /// </summary>
    private IEnumerator _StartCombo_FossilMania( FossilManiaExecutionData execData ){
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // preparation
        _FossilMania_Preparation(execData);

        // animation
        yield return StartCoroutine( _FossilMania_Animation(execData) );

        execData.myBall.SetCommonJumpTo(execData.initialPos, 200f, 4f);
        yield return StartCoroutine( execData.myBall.WaitForConfReady() );

        // finish
        _FossilMania_Finish(execData);
    }

    private void _FossilMania_Preparation( FossilManiaExecutionData execData ){
        // Initialize receives this ball's object index before any later phase reads myStatus,
        // myBall or the receiver fields.
        execData.Initialize(G_ObjIndex);
        G_MoveWait = 0.0f;
        G_AtkComCnt = 0;
        G_AtkComFrame = 0.0f;
        // The attack-combo index starts at 1 here, while ZeroTragedy2 starts it at 0.
        G_AtkComIndex = 1;
    }

    private IEnumerator _FossilMania_Animation( FossilManiaExecutionData execData ){
        // A negative index from GetShootAttackTarget means no target. In that case the code only
        // waits for AURA_BASE_TIME and stops the back fire.
        int nearestTarget = SeqBattle.GetShootAttackTarget(execData.myStatus.nowpos);
        if( nearestTarget >= 0 ){
            execData.SetRcv(nearestTarget);
            // The phases are yielded as nested IEnumerators, so each one finishes before the next
            // begins.
            yield return _FossilMania_Approach(execData);
            yield return _FossilMania_RockSmash(execData);
            yield return _FossilMania_Hammer(execData);
            // Clearing this flag ends the loop in _FossilMania_FollowRcv, which was started
            // without waiting at the end of the approach.
            execData.isFollowingRcv = false;
        }else{  // no target found
            yield return this.WaitForFixedSeconds( AURA_BASE_TIME );
            execData.myBall.BackFireStop();
        }
    }

    private IEnumerator _FossilMania_Approach( FossilManiaExecutionData execData ){
        ChrStatus atkStatus = execData.myStatus;
        ChrStatus rcvStatus = execData.rcvStatus;
        Vector2 atkStartPos = atkStatus.nowpos2;
        // The attacker parks beside the target at a distance of the two sizeH values added
        // together, on the side set by HorizontalModifier. For example, sizes 40 and 60 with a
        // modifier of 1 give a point 100 units to the left, and a modifier of -1 gives a point to
        // the right.
        Vector2 relativePos =  Vector2.left * execData.HorizontalModifier * (atkStatus.sizeH + rcvStatus.sizeH);

        yield return StartCoroutine( Fade.FloatFade((_t)=>{
            // The target position is read again on every step, so the approach still lands beside
            // a target that moves during the 0.3 seconds.
            Vector2 localPos = NikuEase.Lerp( atkStartPos, execData.rcvStatus.nowpos2 + relativePos, _t, NikuEase.EASING.QuadOut );
            atkStatus.setNowPos(localPos);
        }, 0.3f) );
    
        // Started without waiting, so the attacker stays pinned to the target through the rock and
        // hammer phases.
        StartCoroutine( _FossilMania_FollowRcv(execData) );
    }

    private IEnumerator _FossilMania_FollowRcv( FossilManiaExecutionData execData ){
        execData.isFollowingRcv = true;
        // The offset is computed once, so the same gap is kept for the whole follow.
        Vector2 relativePos =  Vector2.left * execData.HorizontalModifier * (execData.myStatus.sizeH + execData.rcvStatus.sizeH);
        while( execData.isFollowingRcv ){
            // The attacker is re-pinned each frame, until the Animation phase sets isFollowingRcv
            // to false.
            execData.myStatus.setNowPos( execData.rcvStatus.nowpos2 + relativePos );
            yield return YieldInstructionCache.WaitForEndOfFrame;
        }
    }

    /// <summary>
    /// In the first 0.2 seconds the ball tilts from 0 to AR_BULLET_ANGLE, mirrored by
    /// HorizontalModifier. In the next 0.2 seconds it tilts back while the rock grows and swings
    /// around it.
    /// </summary>
    private IEnumerator _FossilMania_RockSmash( FossilManiaExecutionData execData ){
        yield return Fade.FloatFade((_t)=>{
            float localDeg = NikuEase.Lerp(0f, AR_BULLET_ANGLE, _t, NikuEase.EASING.QuadOut) * execData.HorizontalModifier;
            execData.myBall.SetOffsetRotZ(localDeg);
        }, 0.2f);

        // The rock's scale is set to zero before it is activated, so it never appears at full size
        // for a frame.
        execData.Rock.localScale = Vector3.zero;
        execData.Rock.SetActive(true);

        float RockDistance = execData.myStatus.sizeH + execData.rcvStatus.sizeH;

        yield return Fade.FloatFade((_t)=>{
            float localDeg = NikuEase.Lerp(AR_BULLET_ANGLE, 0f, _t, NikuEase.EASING.QuadOut) * execData.HorizontalModifier;
            execData.myBall.SetOffsetRotZ(localDeg);

            float localScale = NikuEase.Lerp(0f, execData.DefaultRockScale, _t, NikuEase.EASING.QuadOut);
            execData.Rock.localScale = Vector3.one * localScale;

            // The rock's orbit angle is localDeg plus newDeg. It runs from twice AR_BULLET_ANGLE
            // at the start to -90 at the end, scaled by the modifier. Adding 90 times the modifier
            // in the rotation below makes the rock's final Z rotation exactly zero.
            float newDeg = NikuEase.Lerp(AR_BULLET_ANGLE, -90f, _t, NikuEase.EASING.QuadOut) * execData.HorizontalModifier;

            execData.Rock.localRotation = Quaternion.Euler(Vector3.forward * (localDeg + newDeg + 90f * execData.HorizontalModifier));
            // The orbit radius is the ball's sizeH plus 70 times the current rock scale, so the
            // rock moves outward as it grows.
            execData.Rock.localPosition = execData.myStatus.nowpos2
                + Vector2.up.GetRotated(localDeg + newDeg) * (execData.myStatus.sizeH + 70f  * localScale);
        }, 0.2f);
        
        // The rock is moved under the receiver's character base only if the receiver is alive.
        // From then on it follows the receiver, it shakes horizontally between -15 and 15 for 0.1
        // seconds, and it is left centred on that base.
        if( execData.rcvStatus.chkAliveChara() ){
            execData.Rock.transform.SetParent(execData.rcvBall.G_TransChrBase.transform);
            yield return Fade.FloatFade((_t)=>{
                float localPos = NikuEase.LerpWave(-15, 15, _t,
                                                   NikuEase.EASINGWAVE.LinearWave, 2.0f, 0.25f);
                execData.Rock.localPosition = Vector2.right * localPos;
            }, 0.1f);
            execData.Rock.localPosition = Vector3.zero;
        }
    }

    private IEnumerator _FossilMania_Hammer( FossilManiaExecutionData execData ){
        // A negative HorizontalModifier flips the hammer's X scale so it faces the receiver.
        execData.Hammer.localScale = new Vector3(execData.HorizontalModifier, 1.0f);

        // hammerPos is zero, so rotating it leaves the hammer at its local origin and only its
        // rotation animates.
        Vector2 hammerPos = Vector2.zero;
        
        execData.Hammer.SetActive(true);
        // There are three swings of 0.2 seconds each. Each swing plays SE_23 and waits for the
        // rock's crumble particle before the next one starts.
        for(int i = 0; i < 3; ++i) {
            yield return Fade.FloatFade((_t)=>{
                float localDeg = NikuEase.LerpWave(0f, AR_BULLET_ANGLE, _t,
                                                   NikuEase.EASING.QuadOut, NikuEase.EASING.BackOut, 1.0f) * execData.HorizontalModifier;
                // The hammer turns 1.5 times the eased angle.
                execData.Hammer.localRotation = Quaternion.Euler(Vector3.forward * localDeg * 1.5f);
                execData.Hammer.localPosition = hammerPos.GetRotated(localDeg);
            }, 0.2f);
            
            SoundManagerUI.Instance.PlaySE(SeId.SE_23);

            yield return execData.Rock.script.PlayCrumbleParticle();
        }
        // The hammer fade-out is not waited on, so damage is applied in the same step as the fade
        // begins.
        StartCoroutine( Fade.FloatFade((_t)=>{
            execData.Hammer.script.alpha = NikuEase.Lerp(1.0f, 0f, _t, NikuEase.EASING.Linear);
        }, 0.1f) );
        
        // Area damage is centred on the receiver's current position with execData.Radius, and then
        // the code waits for the rock's explosion animation.
        SeqBattle.Instance.ComboDamageAreaWithAddStatus(execData.myChrId, execData.rcvStatus.nowpos2, execData.Radius, true, SeId.SE_40);
        yield return execData.Rock.script.PlayExplosionAnimation();
    }

    private void _FossilMania_Finish( FossilManiaExecutionData execData ){
        G_AtkComFrame = 0.0f;
        _FossilMania_CleanUp( execData );
        // CONF_READY is set only after cleanup has reset the character.
        SetConf( CONF_STS.CONF_READY, false );
    }

    private void _FossilMania_CleanUp( FossilManiaExecutionData execData ){
        _FossilMania_CleanUpSelf();
        execData.CleanExecutionData();
    }

    /// <summary>
    /// Returns the character to a waiting state. It clears the combo attack and combo use, sets the
    /// WAIT pattern, direction -90 and speed 0, and removes the ball tilt left by the rock phase.
    /// It also turns idle on and clears the SPABLON status flag.
    /// </summary>
    private void _FossilMania_CleanUpSelf(){
        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90.0 );
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0);
        SetOffsetRotZ(0f);
        SeqBattle.ClrComboUse(G_ObjIndex);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(G_ObjIndex , (uint)ChrStatus.CHR_USESTS_SPABLON);
    }
    #endregion
    #region "シャウトデモーションウェーブ(Shout)"
    /// <summary>
    /// Unlike FossilMania, preparation runs synchronously here. The coroutine yields before doing
    /// anything, so SetConf still takes effect before any bullet draw.
    /// </summary>
    public void SetCombo_SingDemolitionWave() {
        var execInfo = new SingDemolitionWaveInfo();
        _SingDemolitionWave_Preparation(execInfo);

        G_MoveWait = 0.0f;
        StartCoroutine( StartComboSingDemolitionWave(execInfo) );
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    /// <summary>
    /// シャウトデモーションウェーブの処理の開始
    /// </summary>
    /// <param name="execInfo">シャウトデモーションウェーブに関する情報をまとめたインスタンス</param>
    private IEnumerator StartComboSingDemolitionWave( SingDemolitionWaveInfo execInfo ){
        yield return new WaitForFixedUpdate();

        // バレットの抽選
        yield return CommonGetComboBullet( execInfo, execInfo.OnomatopeCount );
    
        // バレットが足りない場合
        if( execInfo.IsPreparationFail ){
            // When the bullet draw left IsPreparationFail set, the combo skips the attack and ends
            // after the aura wait.
            yield return StartCoroutine( ForceEndComboSingDemolitionWave(execInfo) );
            yield break;
        }

        // 本処理実行
        yield return _SingDemolitionWave_Execute(execInfo);

        // 終了
        EndComboSingDemolitionWave(execInfo);
    }

    /// <summary>
    /// シャウトデモーションウェーブの準備
    /// </summary>
    /// <param name="execInfo">シャウトデモーションウェーブに関する情報をまとめたインスタンス</param>
    private void _SingDemolitionWave_Preparation( SingDemolitionWaveInfo execInfo ){
        // Creates one onomatope effect per OnomatopeCount under the BulletManager object. An
        // effect is added to the list even when its script is missing, so index i still pairs with
        // bullet i in the launch.
        execInfo.Initialize(G_ObjIndex);
        execInfo.comboEff = new List< ComboSkillEffect<SingDemolitionWaveOnomatope> >();
        for( int i = 0; i < execInfo.OnomatopeCount; ++i ){
            var temp = new ComboSkillEffect<SingDemolitionWaveOnomatope>( BulletManager.Instance.gameObject, execInfo.myBall, ComboSkillEffectPrefabType.Main );
            if( temp.script != null ){
                temp.script.SetBulletRadius( execInfo.BulletSize );
            }
            execInfo.comboEff.Add( temp );
        }
        
        execInfo.maEff = new ComboSkillEffect<ColorObject>( BulletManager.Instance.gameObject, execInfo.myBall, ComboSkillEffectPrefabType.Other, "Ma" );
        execInfo.waveEff = new ComboSkillEffect<SingDemolitionWaveWave>( BulletManager.Instance.gameObject, execInfo.myBall, ComboSkillEffectPrefabType.Other, "Wave");
        // The wave radius is 1.5 times sizeH, for example 60 for a sizeH of 40.
        execInfo.waveEff.script.SetRadius( execInfo.myStatus.sizeH * 1.5f );
    }

    /// <summary>
    /// シャウトデモーションウェーブによる攻撃処理実行
    /// </summary>
    /// <param name="execInfo">シャウトデモーションウェーブに関する情報をまとめたインスタンス</param>
    private IEnumerator _SingDemolitionWave_Execute( SingDemolitionWaveInfo execInfo ){
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The Ma effect starts transparent at half scale, offset diagonally from myPos by sizeH.
        execInfo.maEff.script.alpha = 0f;
        execInfo.maEff.localScale = Vector3.one * 0.5f;
        execInfo.maEff.localPosition = execInfo.myPos + (Vector3)Vector2.one * execInfo.myStatus.sizeH;
        execInfo.maEff.SetActive(true);

        // The endpoints are captured before the fade so the lambda never reads values it is
        // writing. With a sizeH of 40, the effect moves from myPos+(40,40) to myPos+(60,60) in
        // 0.15 seconds while it scales to 1 and fades in.
        var posTuple   = SimpleTuple.Create( execInfo.maEff.localPosition, execInfo.maEff.localPosition + (Vector3)Vector2.one * execInfo.myStatus.sizeH * 0.5f );
        var scaleTuple = SimpleTuple.Create( execInfo.maEff.localScale,    Vector3.one );
        yield return Fade.FloatFade((_t)=>{
            var localPos    = NikuEase.Lerp( posTuple.Item1,   posTuple.Item2,   _t, NikuEase.EASING.Linear );
            var localScale  = NikuEase.Lerp( scaleTuple.Item1, scaleTuple.Item2, _t, NikuEase.EASING.QuadOut );
            var localAlpha  = NikuEase.Lerp( 0.0f,             1.0f,             _t, NikuEase.EASING.QuadOut );

            execInfo.maEff.localPosition = localPos;
            execInfo.maEff.localScale = localScale;
            execInfo.maEff.script.alpha = localAlpha;

        }, 0.15f );

        // The Ma fade-out is scheduled for 0.3 seconds later and runs alongside the wave
        // animation, not in sequence with it.
        this.DoActionAfterSeconds( 0.3f, ()=>{
            StartCoroutine(Fade.FloatFade((_t)=>{
                float localAlpha = NikuEase.Lerp(1.0f, 0f, _t, NikuEase.EASING.QuadOut);
                execInfo.maEff.script.alpha = localAlpha;
            }, 0.2f));
        });

        execInfo.waveEff.localPosition = execInfo.myPos;
        execInfo.waveEff.SetActive( true );
        // One fixed update passes between activating the wave and starting its animation.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        execInfo.waveEff.script.AnimationStart();
        // The loop sound runs through the wave and the whole onomatope launch, and is stopped only
        // after the launch returns.
        SoundManagerUI.Instance.PlayLoopSE( SeId.SE_133 );
        yield return this.WaitForFixedSeconds( 0.5f );
        execInfo.waveEff.script.AnimationStop();

        // A random starting angle comes from GetRandFLogic with SPREAD_BULLET_ANGLE and 0, so each
        // use fans out in a different direction.
        float initialAngle = NikuMath.GetRandFLogic( SPREAD_BULLET_ANGLE, 0f );

        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return _SingDemolitionWave_LaunchOnomatope( execInfo, initialAngle );

        
        SoundManagerUI.Instance.StopLoopSE();
    }

    private IEnumerator _SingDemolitionWave_LaunchOnomatope( SingDemolitionWaveInfo execInfo, float _startingAngle ){
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var animationSettings = new List< SimpleTuple<ComboSkillEffect<SingDemolitionWaveOnomatope>, int, Vector3, Vector3> >();
        // The onomatopes are spread evenly across SPREAD_BULLET_ANGLE. For example, a spread of 90
        // and a count of 3 give a step of 30, so the angles are start, start+30 and start+60.
        var angleDiff = SPREAD_BULLET_ANGLE / execInfo.OnomatopeCount;
        for( int i = 0; i < execInfo.OnomatopeCount; ++i ){
            var angle = _startingAngle + i*angleDiff;
            var onomatope = execInfo.comboEff[i];
            onomatope.localRotation = Quaternion.AngleAxis( angle , Vector3.forward );
            onomatope.SetActive( true );

            // 実際に弾を生成
            var bulletId = execInfo.BulletIdSet.ElementAt(i);
            // Bullet i is taken from BulletIdSet in its enumeration order and paired with
            // onomatope i.
            BulletManager.Instance.SetBulletActive( bulletId );
            
            // 移動処理用とかの諸々
            var dirVect = Vector3.right.GetZRotated( angle );
            // Each bullet starts on the rim at sizeH from the character and travels
            // DH_BULLETSTART_HEIGHT outward along its direction.
            var startPos = execInfo.myPos + dirVect * execInfo.myStatus.sizeH;
            var endPos = startPos + dirVect * DH_BULLETSTART_HEIGHT;
            animationSettings.Add( SimpleTuple.Create( onomatope, bulletId, startPos, endPos ) );
        }

        // The duration is distance divided by BulletSpeed, so BulletSpeed acts as units per
        // second. Each step moves the onomatope and its bullet together and runs a piercing hit
        // check from the start position.
        yield return Fade.FloatFade((_t)=>{
            for( int i = 0; i < animationSettings.Count; ++i ){
                var item = animationSettings[ i ];
                var animelation_pos = NikuEase.Lerp( item.Item3, item.Item4, _t, NikuEase.EASING.Linear );
                item.Item1.localPosition = animelation_pos;
                BulletManager.SetBulletPos( item.Item2, animelation_pos );

                // 透明度調節
                var animelation_fill = NikuEase.Lerp( 0.0f, 1.0f, _t / 0.25f, NikuEase.EASING.Linear );
                // Dividing _t by 0.25 makes the fill reach 1 a quarter of the way through the
                // flight.
                item.Item1.script.Fill = animelation_fill;

                // 攻撃判定
                SeqBattle.Instance.ComboPiercingHitWithAddStatus(
                    execInfo.myChrId, 
                    item.Item2, 
                    execInfo.BulletSize, 
                    item.Item3,
                    false, 
                    SeId.SE_33);
            }
        }, DH_BULLETSTART_HEIGHT / execInfo.BulletSpeed );

        // Every bullet drawn for the onomatopes is stopped once the flight ends.
        for( int i = 0; i < execInfo.OnomatopeCount; ++i ){
            BulletManager.StopBullet( execInfo.BulletIdSet.ElementAt(i) );
        }
    }

    /// <summary>
    /// シャウトデモーションウェーブを強制終了する
    /// </summary>
    /// <param name="execInfo">シャウトデモーションウェーブに関する情報をまとめたインスタンス</param>
    private IEnumerator ForceEndComboSingDemolitionWave( SingDemolitionWaveInfo execInfo ){
        yield return this.WaitForFixedSeconds( AURA_BASE_TIME ); // 元々のオーラの待ち時間と同じ時間を待機する
        EndComboSingDemolitionWave(execInfo);
    }

    /// <summary>
    /// シャウトデモーションウェーブの後処理
    /// </summary>
    /// <param name="execInfo">シャウトデモーションウェーブに関する情報をまとめたインスタンス</param>
    private void EndComboSingDemolitionWave( SingDemolitionWaveInfo execInfo ){
        // The info's own CleanUp runs first, then the same character reset as the FossilMania
        // cleanup, and CONF_READY comes last.
        execInfo.CleanUp();

        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90.0 );
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0);
        SeqBattle.ClrComboUse(G_ObjIndex);
        SetOffsetRotZ(0f);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(G_ObjIndex , (uint)ChrStatus.CHR_USESTS_SPABLON);
        SetConf( CONF_STS.CONF_READY, false );
    }
    #endregion
    #region "Wash&Ash シャワー攻撃"
    public void SetComboWashAssShower() {
        var comboInfo = new WashAssShowerComboInfo();

        // 溜め待ち時間開始
        G_MoveWait = 0f;
        // The coroutine waits a fixed update before setup, so the combo-wait state is already set
        // when setup runs.
        StartCoroutine( StartComboWashAssShower(comboInfo) );
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    private IEnumerator StartComboWashAssShower( WashAssShowerComboInfo _comboInfo ){
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 準備処理開始
        bool result = false;
        // Setup reports success through a callback because a coroutine cannot return a value. The
        // result stays false unless setup explicitly passes true.
        yield return StartCoroutine( WashAssShowerSetup(_comboInfo, (value)=>{ result = value; }) );

        // 準備に失敗
        if( !result ){
            // A failed setup still waits 1.2 seconds and runs the normal end routine.
            yield return this.WaitForFixedSeconds(1.2f);
            EndComboWashAssShower(_comboInfo);

            yield break;
        }

        // ショットアクション開始
        yield return StartCoroutine( WashAssShowerShotAction(_comboInfo) );

        // 終了処理
        EndComboWashAssShower(_comboInfo);
    }

    /// <summary>
    /// Wash&Assコンボ : シャワー攻撃 : 下準備処理
    /// </summary>
    /// <param name="_comboInfo">Wash&Assコンボに関する情報をまとめたインスタンス</param>
    /// <param name="_callback">結果を格納したコールバック処理 外部にて処理を行う</param>
    private IEnumerator WashAssShowerSetup( WashAssShowerComboInfo _comboInfo, Action<bool> _callback ){
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 準備
        ChgChrIdleOFF();
        // Idle is turned off before Initialize and the draw. Four bullets are required, and fewer
        // than four aborts with false.
        _comboInfo.Initialize(G_ObjIndex);

        // バレットの抽選
        yield return StartCoroutine( CommonGetComboBullet(_comboInfo, 4) );

        // バレットIDを4つ取得できなかった場合処理を終了
        if( _comboInfo.BulletIdSet.Count() < 4 ){ _callback(false); yield break; }

        // シャワーオブジェクト
        _comboInfo.ShowerEffect = new ComboSkillEffect<WashAssShowerAnime>(
                                        ParticleEffect.Instance.gameObject, 
                                        this, 
                                        ComboSkillEffectPrefabType.Main
                                  );

        // シャワーオブジェクトの準備が正常に終了しなかった場合
        if( !_comboInfo.ShowerEffect.isPreparationOk || _comboInfo.ShowerEffect.script == false ){ 
            // The shower effect is rejected when it reports a failed preparation or its script is
            // missing.
            _callback(false); 
            yield break; 
        }

        // 初期放出方向を決定
        _comboInfo.DirTargetId = SeqBattle.GetNearestAttackTarget( _comboInfo.myPos );
        _comboInfo.ShowerEffect.localPosition = _comboInfo.myPos;
        _comboInfo.StartShotAngle = _comboInfo.DirectionToTarget.GetAngle();
        _comboInfo.ShowerEffect.localEulerAngles = Vector3.forward * _comboInfo.StartShotAngle;

        _callback(true);
    }

    /// <summary>
    /// Wash&Assコンボ : シャワー攻撃 : アニメーションの再生
    /// </summary>
    /// <param name="_comboInfo">Wash&Assコンボに関する情報をまとめたインスタンス</param>
    private IEnumerator WashAssShowerShotAction( WashAssShowerComboInfo _comboInfo ){
        yield return this.WaitForFixedSeconds( 0.1f );

        var coList = new List<Coroutine>();

        // モーション演出
        _comboInfo.ShowerEffect.SetActive( true );
        // The shower animation and the bullet shots run in parallel, with the shots starting 0.1
        // seconds after the animation. WaitForCoroutineGroup holds until both have finished.
        coList.Add( StartCoroutine( _comboInfo.ShowerEffect.script.AnimationPlay() ) );

        yield return this.WaitForFixedSeconds( 0.1f );

        // 弾発射
        coList.Add( StartCoroutine( WashAssShowerBulletShot( _comboInfo ) ) );

        // 待ち
        yield return this.WaitForCoroutineGroup( coList );
    }

    /// <summary>
    /// Wash&Assコンボ : シャワー攻撃 : 弾の生成
    /// </summary>
    /// <param name="_comboInfo">Wash&Assコンボに関する情報をまとめたインスタンス</param>
    private IEnumerator WashAssShowerBulletShot( WashAssShowerComboInfo _comboInfo ){
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var firstFlag = true;
        foreach( var aBulletId in _comboInfo.BulletIdSet ){
            // 最初の1回以外回転アクションを挟む
            if( !firstFlag ){ yield return StartCoroutine( WashAssShowerSwingEffect( _comboInfo ) ); }

            // 弾の射出
            for( int i = 0; i < 5; ++i ){
                // Each bullet fires five times. Before every shot its hit record at 20 plus the
                // bullet id is reset, so the same target can be hit again, and each shot takes
                // about 0.15 seconds. With four bullets that makes twenty shots and three swings
                // of 0.25 seconds.
                HitManager.resetHit(20 + aBulletId);
                BulletManager.Instance.SetBulletActive( aBulletId );
                yield return StartCoroutine( WashAssShowerShotHitCheck(_comboInfo, aBulletId) );
            }

            // ShotIndex is advanced after a bullet's five shots and before the next swing reads
            // GetShotAngle.
            _comboInfo.ShotIndex++;

            firstFlag = false;
        }
    }

    /// <summary>
    /// Wash&Assコンボ : シャワー攻撃 : Effect回転処理
    /// </summary>
    /// <param name="_comboInfo">Wash&Assコンボに関する情報をまとめたインスタンス</param>
    private IEnumerator WashAssShowerSwingEffect( WashAssShowerComboInfo _comboInfo ){
        // Rotates the shower linearly from StartShotAngle to GetShotAngle over 0.25 seconds. It
        // then stores the end angle, so later shots fire along the new direction and the next
        // swing starts from it.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var startAngle = _comboInfo.StartShotAngle;
        var endAngle = _comboInfo.GetShotAngle;
        yield return StartCoroutine( Fade.FloatFade((_t)=>{
            var animetionAngle = NikuEase.Lerp( startAngle, endAngle, _t, NikuEase.EASING.Linear );
            _comboInfo.ShowerEffect.localRotation = Quaternion.Euler( Vector3.forward * animetionAngle );
        }, 0.25f) );
        _comboInfo.StartShotAngle = endAngle;
    }

    /// <summary>
    /// Wash&Assコンボ : シャワー攻撃 : バレット移動&&被弾判定
    /// </summary>
    /// <param name="_comboInfo">Wash&Assコンボに関する情報をまとめたインスタンス</param>
    IEnumerator WashAssShowerShotHitCheck( WashAssShowerComboInfo _comboInfo, int _bulletId ){
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var startPos = (Vector2)( _comboInfo.myPos ) ;
        // Each shot flies 2000 units along StartShotAngle in 0.15 seconds.
        var endPos = startPos + NikuMath.GetAng2Vect( 2000.0, _comboInfo.StartShotAngle );
        BulletManager.SetBulletRot( _bulletId, _comboInfo.StartShotAngle, Bullet.DIRTYPE.NONE, 0f );
        BulletManager.Instance.SetBulletActive( _bulletId );

        // The hit check receives the fixed start point and the current position, so the tested
        // segment grows as the bullet advances.
        yield return StartCoroutine( Fade.FloatFade((_t)=>{
            var nextPos = NikuEase.Lerp( startPos, endPos, _t, NikuEase.EASING.Linear );

            BulletManager.SetBulletPos( _bulletId, NikuEase.Lerp( startPos, endPos, _t, NikuEase.EASING.Linear ) );
            SeqBattle.Instance.WashAssShowerShotDamageHitCheck( _comboInfo, _bulletId, startPos, nextPos );
        }, 0.15f) );
    }

    /// <summary>
    /// Wash&Assコンボの後処理
    /// </summary>
    /// <param name="_comboInfo">Wash&Assコンボに関する情報をまとめたインスタンス</param>
    private void EndComboWashAssShower( WashAssShowerComboInfo _comboInfo ){
        // The same end routine serves both success and failure, so it runs whether or not the
        // shower effect was created.
        _comboInfo.ShowerEffect.SafeDestroy();
        SetComboEnd(_comboInfo);
    }
    #endregion
    #region "ゼロ悲劇II(ZeroTragedy2)"
    public void SetCombo_ZeroTragedy2() {
        // The target is the nearest attack target to this ball's own position, looked up through
        // SeqBattle by G_ObjIndex.
        var _execInfo = new ZeroTragedy2Info(G_ObjIndex, SeqBattle.GetNearestAttackTarget(SeqBattle.GetChrStatus(G_ObjIndex).nowpos2));
        _ZeroTragedy2_Preparation( _execInfo );

        // 処理開始！ここからは逐次処理になる
        StartCoroutine( _ZeroTragedy2_StartCombo( _execInfo ) );
    }

    private IEnumerator _ZeroTragedy2_StartCombo( ZeroTragedy2Info _execInfo ){
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 成功失敗問わず最初に実行するセットアップ
        if( !_ZeroTragedy2_ResourceSetup( _execInfo ) ){
            // When resources cannot be set up, the combo goes straight to the forced end and none
            // of the attack parts run.
            yield return _ZeroTragedy2_ForceEndCombo(_execInfo);
            yield break;
        }

        // コンボそれぞれパート
        yield return StartCoroutine( _ZeroTragedy2_Ready( _execInfo ) );
        // Ready, Attack and Return each finish before the next one starts, and the end routine
        // follows Return.
        yield return StartCoroutine( _ZeroTragedy2_Attack( _execInfo ) );
        yield return StartCoroutine( _ZeroTragedy2_Return( _execInfo ) );

        // 終了処理は関数
        _ZeroTragedy2_EndCombo( _execInfo );
    }

    private void _ZeroTragedy2_Preparation( ZeroTragedy2Info _execInfo ){
        G_MoveWait = 0.0f;
        G_AtkComCnt = 0;
        G_AtkComFrame = 0.0f;
        G_AtkComIndex = 0;
        // The HIGHPRI status flag is set on the attacker before the combo coroutine starts.
        _execInfo.myStatus.setStatusFlag((uint)ChrStatus.CHR_USESTS_HIGHPRI);
        SetConf( CONF_STS.CONF_GENERALCOMBOWAIT, false );
    }

    private bool _ZeroTragedy2_ResourceSetup( ZeroTragedy2Info _execInfo ){
        // Returns false at the first missing piece: no target, or any of the three effects failing
        // preparation or lacking a script.
        if( _execInfo.targetStatus == null ){ return false; }

        _execInfo.HandshakeObject = new ComboSkillEffect<ReiNoHigeki2_HandShake> (
            ParticleEffect.Instance.gameObject,
            this,
            ComboSkillEffectPrefabType.Main
        );
        if( !_execInfo.HandshakeObject.isPreparationOk || _execInfo.HandshakeObject.script == null ){
            return false;
        }

        // The Human effect is created under the target's character base, so it moves with the
        // target.
        _execInfo.HumanObject = new ComboSkillEffect<ReiNoHigeki2_Human>(
            _execInfo.targetStatus.chrBall.G_TransChrBase.gameObject,
            this,
            ComboSkillEffectPrefabType.Other,
            "Human"
        );
        if( !_execInfo.HumanObject.isPreparationOk || _execInfo.HumanObject.script == null ){ return false; }

        _execInfo.Energy = new ComboSkillEffect<ParticleSystemAdapter>(
            ParticleEffect.Instance.gameObject,
            this,
            ComboSkillEffectPrefabType.Other,
            "Energy"
        );
        if( !_execInfo.Energy.isPreparationOk || _execInfo.Energy.script == null ){ return false; }

        // For targets with chrScale above 1, the energy particles get size 0.4 and longer
        // lifetimes, with 1.5 on the Human energy and DH_SCA_1STDOWN on the Energy effect.
        if( _execInfo.targetStatus.chrScale > 1f ){
            _execInfo.HumanObject.script.energy.startLifetime = 1.5f;
            _execInfo.HumanObject.script.energy.startSize     = 0.4f;
            _execInfo.Energy.script[0].startSize = 0.4f;
            _execInfo.Energy.script[0].startLifetime = DH_SCA_1STDOWN;
        }

        // A Y rotation of -180 flips the energy particles when isLeftStand is true.
        if( _execInfo.isLeftStand ){
            _execInfo.Energy.script[0].transform.localEulerAngles = new Vector3( 0,  -180, -180 );
        }else{
            _execInfo.Energy.script[0].transform.localEulerAngles = new Vector3( 0,     0, -180 );
        }
        
        // The target's attribute is looked up with its break-on state taken into account. The
        // matching entry of the Human script's mat array is then given to both particle renderers,
        // so both effects share one material.
        bool isBreakon = SeqBattle.Instance.RingStatus.ChrList[ _execInfo.targetStatus.chrid ].isBreakOn;
        HeroAttribute atrbt = RingCashManager.GetCharaAttribute( _execInfo.targetStatus.chrid, isBreakon );
        _execInfo.HumanObject.script.energy.GetComponent<Renderer>().material = _execInfo.HumanObject.script.mat[(int)atrbt];
        _execInfo.Energy.script[0].GetComponent<Renderer>().material = _execInfo.HumanObject.script.mat[(int)atrbt];

        // The Human effect and the handshake are linked to the target's ball and to the Energy
        // particle system only after all resources exist.
        _execInfo.HumanObject.script.setHuman( _execInfo.targetStatus.chrBall );
        _execInfo.HandshakeObject.script.SetupHand(
            _execInfo.isLeftStand,
            _execInfo.myStatus.chrScale,
            _execInfo.HumanObject.script,
            _execInfo.targetStatus.chrBall,
            _execInfo.Energy.script[0]
        );

        return true;
    }

    #endregion
}
