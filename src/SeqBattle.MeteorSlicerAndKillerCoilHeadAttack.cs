/*
 * Runs the scripted battle animations for two special skills, the meteor slicer and the killer
 * coil head attack, plus helpers for an OKAN sheet squeeze skill. Each skill has a public entry
 * point that starts a coroutine. That coroutine runs its motion steps one after another, each
 * awaited through StartCoroutine, and ends by setting the phase to TURNEND. The steps share one
 * per-use info object built from G_SklUseID and G_SklHitID, which holds the positions, balls,
 * damage and flags that later steps read. Hits are found and applied during the motion, and the
 * damage total is passed to spMobAnaStart while the attacker returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{





    /// <summary>
    /// Squeeze-skill return jump: over 0.3 s the attacker moves from atkPos to a point two sizeH
    /// beside the receiver and spins two full turns, then its offset eases back over
    /// DEVIL_WAIT_TIME. For example, with atkPos.x = -100 and sizeH = 40, the end point is rcvPos +
    /// (80, 0, 0) and the spin goes to -720.
    /// </summary>
    private System.Collections.IEnumerator
    OKANSheetSqueezeAtkReturnJump(OKANSheetSqueezeInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector3  stPos  = _sklInfo.atkPos;
        // The landing side depends only on the sign of the attacker's x: zero or negative lands to
        // the receiver's right, positive to its left.
        Vector3  edPos  = _sklInfo.rcvPos + ( _sklInfo.atkPos.x <= 0f ? ( Vector3.right * _sklInfo.rcvStatus.sizeH * 2.0f ) : ( Vector3.left * _sklInfo.rcvStatus.sizeH * 2.0f ) );
        float    stRot  = _sklInfo.atkBall.GetOffsetRotZ();
        float    edRot  = _sklInfo.atkPos.x <= 0f ? -720.0f : +720.0f;

        Vector2  stOffsetPos = _sklInfo.atkBall.GetOffsetPos();

        yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
            ( float _t ) =>
            {
                _sklInfo.atkStatus.setNowPos( NikuEase.Lerp( stPos, edPos, _t, NikuEase.EASING.Linear ), false );
                _sklInfo.atkBall.SetOffsetRotZ( NikuEase.Lerp( stRot, edRot, _t, NikuEase.EASING.Linear ), false );
                // The offset is recomputed each frame from the captured stOffsetPos, so it rises
                // by up to 150 along the wave and comes back down.
                _sklInfo.atkBall.SetOffsetPos( ( Vector2 )NikuEase.LerpWave( stOffsetPos, Vector2.up * 150.0f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f ) );
            },
            0.3f ) );

        yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
            ( float _t ) =>
            {
                // Starts from the offset captured before the jump, not from the value the wave
                // left, and ends at zero.
                _sklInfo.atkBall.SetOffsetPos( ( Vector2 )NikuEase.Lerp( stOffsetPos, Vector2.zero, _t, NikuEase.EASING.Linear ) );
            },
            DEVIL_WAIT_TIME ) );
    }

    /// <summary>
    /// Turns the per-character presentation on or off for each listed id, as one set: special
    /// effect, boss fire, life gauge, idle motion, back fire and damage animation. An empty id list
    /// does nothing.
    /// </summary>
    private void
    OKANSheetSqueezeAllEffectsOnOff( bool _b, params int[] _ids )
    {
        foreach (int itmID in _ids)
        {
            ChrStatus     rcvStatus = G_Ring.ChrList[ itmID ];
            ChrBall       rcvBall   = G_ChrBall[ itmID ];
            ChrLife       rcvLife   = G_ChrLife[ itmID ];

            _DispSpChrEffectDefaultChrId( _b, itmID );
            rcvBall._DispBossFire( _b );    //  毎ターン毎の沸騰演出

            //  ライフのON/OFF
            //  登場演出のON/OFF
            //  炎演出のON/OFF
            if ( _b )
            {
                // The on and off branches mirror each other call for call, so a character hidden
                // with false is restored by the same call with true.
                rcvStatus.ShowLifeGaugeIfMyClientEnemy();
                rcvBall.ChgChrIdleON();
                rcvBall.BackFireReStart();
                rcvLife.ShowDamageAnime();
            }
            else
            {
                rcvStatus.HideLifeGaugeIfMyClientEnemy();
                rcvBall.ChgChrIdleOFF();
                rcvBall.BackFireStop();
                rcvLife.HideDamageAnime();
            }
        }
    }


    //  殛殺彗星.
    public void PhaseMeteorSlicerStart()
    {
        // Public hook that only forwards to the private setup, so callers cannot reach the
        // coroutine directly.
        _PhaseMeteorSlicerStart();
    }

    //  飛行矢印
    public void MeteorSlicerSkillArrow( bool _firstFlag )
    {
        // Forwards the first-frame flag to the shared target-arrow update.
        _UpdateTagergetArrow( _firstFlag );
    }

    /// <summary>
    /// Builds the skill info, puts the attacker into a neutral pose with zero rotation, and marks
    /// the phase SKLEXECWAIT before the coroutine starts. The coroutine later sets TURNEND, so the
    /// phase stays in the wait state for the whole animation.
    /// </summary>
    private void
    _PhaseMeteorSlicerStart()
    {
        MeteorSlicerInfo    execInfo    = new MeteorSlicerInfo();
        // The info must be initialized before any use, because every later step reads atkBall,
        // atkStatus and rcvStatus from it.
        execInfo.Initialize( G_SklUseID, G_SklHitID );

        StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VSALL );
        execInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
        execInfo.atkBall.SetOffsetRotZ( 0f );

        SetPhaseSts( PHASE_STS.SKLEXECWAIT );

        StartCoroutine( PhaseMeteorSlicerStartCo( execInfo ) );
    }

    private IEnumerator
    PhaseMeteorSlicerStartCo( MeteorSlicerInfo execInfo )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The effect is attached to the attacker's head transform, so it follows the ball while
        // the character sprite is hidden.
        execInfo.skillEffect = new SpSkillEffect<MeteorSlicerEffect>( execInfo.atkBall.G_BallHeadTrn.gameObject );
        yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, KUMO_SPD_WAIT );

        yield return StartCoroutine( MeteorSlicerTransformMotion( execInfo ) );
        yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.2f );

        yield return StartCoroutine( StartToEndCutinCo() );
        yield return StartCoroutine( MeteorSlicerMoveMotion( execInfo ) );

        yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.75f );

        // The mob animation starts at the same time as the landing, using the damage added up
        // during the dash. The skill waits for both to finish before it continues.
        var spMobStatusOn = StartCoroutine( spMobAnaStart( execInfo.totalDamage ) );
        yield return StartCoroutine( MeteorSlicerLandingMotion( execInfo ) );
        yield return spMobStatusOn;

        // Clears the move speed of every character in the ring, including any that were knocked
        // back during the dash.
        G_Ring.ChrList.ForEach( ( ChrStatus aChrStatus ) => { aChrStatus.setMoveSpd(0); } );

        RingCamera.ZoomOUT( 0.25f );
        SetPhaseSts( PHASE_STS.TURNEND );
    }

    private IEnumerator
    MeteorSlicerTransformMotion( MeteorSlicerInfo execInfo )
    {
        // The character shakes for 0.15 s, then the effect replaces the sprite. Vibration is
        // cleared only after the sprite is hidden.
        execInfo.atkBall.SetCharaVibe( 1.2f );
        yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.15f );
        execInfo.skillEffect.SetActive( true );
        execInfo.atkBall.SetCharaDispOFF();
        execInfo.atkBall.BackFireOFF();
        execInfo.atkBall.ClrCharaVibe();
        yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.15f );

        float startAngle = execInfo.atkBall.GetOffsetRotZ();
        // The angle points from the attacker toward the receiver. The +90 matches the offset used
        // for the sprite rotation in the other meteor steps.
        float endAngle   = Vector3Extensions.GetAngle( execInfo.rcvStatus.nowpos - execInfo.atkStatus.nowpos ) + 90.0f;

        yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
            ( float _t ) =>
            {
                float angle     = NikuEase.Lerp( startAngle, endAngle, _t, NikuEase.EASING.Linear );
                float heightAdd = NikuEase.Lerp( 0f, 50f, _t, NikuEase.EASING.Linear );

                execInfo.atkBall.SetOffsetRotZ( angle );
                // Position is set from atkInitialPos, not added to the current position, so after
                // 1 s the attacker sits exactly 50 above its start.
                execInfo.atkStatus.nowpos = execInfo.atkInitialPos + Vector3.up * heightAdd;
            },
            1.0f ) );
    }

    /// <summary>
    /// Homing dash. The meteor first flies straight at the receiver's position from the moment the
    /// dash starts, at 60 units per fixed update. Once past it and more than 250 away, it turns at
    /// 20 units per step and relaunches at 60 when it faces that point again. Hits are checked on
    /// every step.
    /// </summary>
    private IEnumerator
    MeteorSlicerMoveMotion( MeteorSlicerInfo execInfo )
    {
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectJump( false, execInfo.atkId );

        // Per-step velocity, not a direction; its length sets the speed (60 while diving, 20 while
        // turning).
        Vector3 moveVector  = ( execInfo.rcvStatus.nowpos - execInfo.atkStatus.nowpos ).normalized * 60f;

        // Counts the first launch; each relaunch adds one more.
        execInfo.targetHitCount++;
        execInfo.skillEffect.script.ShowLaunchEffect();

        bool    isMoving    = true;
        // The target point is fixed here. Later moves of the receiver change the sprite facing but
        // not the path.
        Vector3 rcvPos      = execInfo.rcvStatus.nowpos;

        while ( isMoving )
        {
            MeteorSlicerHitCheck( execInfo );

            float   startAngle = Vector3Extensions.GetAngle( execInfo.rcvStatus.nowpos - execInfo.atkStatus.nowpos );
            execInfo.atkBall.SetOffsetRotZ( startAngle + 90.0f );

            // Difference between the travel direction and the direction to rcvPos, wrapped to
            // -180..180 and made positive, so 350 and -10 both give 10.
            float   angleDiff  = Vector3Extensions.GetAngle( moveVector ) - Vector3Extensions.GetAngle( rcvPos - execInfo.atkStatus.nowpos );
            angleDiff           = Mathf.Abs(FWMath.RoundAnglePLMI180( angleDiff ));

            float   dist       = ( rcvPos - execInfo.atkStatus.nowpos ).magnitude;

            //  追尾中.
            if ( angleDiff >= PB_1ST_JUMP_HEIGHT )
            {
                //  追尾終了判定.
                if  ( dist > 250f )
                {
                    // This is the only exit from the loop. It needs execInfo.isFinished during a
                    // turning step, and the step still moves once more after the flag is read.
                    if ( execInfo.isFinished )
                        isMoving = false;

                    float angle = Vector3Extensions.GetAngle( rcvPos - execInfo.atkStatus.nowpos );
                    execInfo.atkBall.SetOffsetRotZ( angle + 90 );

                    // Turns the velocity by the limit angle each step and slows it to 20, so it
                    // takes several steps to face rcvPos again.
                    moveVector  = Vector3Extensions.GetZRotated( moveVector, PB_1ST_JUMP_HEIGHT );
                    moveVector  = moveVector.normalized * 20f;
                }
            }
            //  追尾中じゃない
            else
            {
                // A length of 55 or less only happens after a turn has set it to 20, so this
                // relaunches once per turn and not on every aligned step.
                if ( moveVector.magnitude <= 55f )
                {
                    moveVector  = ( rcvPos - execInfo.atkStatus.nowpos ).normalized * 60f;
                    execInfo.targetHitCount++;
                    execInfo.skillEffect.script.ShowLaunchEffect();
                }
            }

            execInfo.atkStatus.setMoveDir( Vector3Extensions.GetAngle( moveVector ) );
            execInfo.atkStatus.nowpos += moveVector;

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // Slide-out. The last turning step leaves the velocity at 20, and each step moves by the
        // current length and then removes 2. That gives 20+18+…+2 = 110 units over 10 steps.
        while ( moveVector.magnitude > 0f )
        {
            execInfo.atkStatus.nowpos += moveVector;

            moveVector = moveVector.normalized * Mathf.Max( moveVector.magnitude - 2f, 0f );
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    /// <summary>
    /// Contact test against character ids 0 to 19. Each receiver is hit at most once per overlap:
    /// HitManager keeps the hit while the two circles touch and clears it when they separate. A
    /// later pass of the dash can therefore hit the same character again.
    /// </summary>
    private void
    MeteorSlicerHitCheck( MeteorSlicerInfo execInfo )
    {
        for ( int rcvId = 0 ; rcvId < 20 ; rcvId++ )
        {
            ChrStatus   rcvStatus = G_Ring.ChrList[ rcvId ];

            //  場にいないキャラはスルー判定.
            if ( rcvStatus.isTargetChr() == false )
                continue;

            float   dist = Vector2.Distance( rcvStatus.nowpos, execInfo.atkStatus.nowpos );

            //  条件満たしてヒット.
            if ( dist <= rcvStatus.sizeH + execInfo.atkStatus.sizeH )
            {
                // Already registered for this overlap, so no repeated damage while the meteor
                // moves through the body.
                if ( HitManager.chkHit( execInfo.atkId, rcvId ) )
                    continue;

                // The weak-point check uses the attacker's sizeH cast to int as its range
                // argument.
                bool    hitWeak         = ChkHitWeak( rcvId, execInfo.atkId, ( int )execInfo.atkStatus.sizeH, true );
                int     rcvOriginDamage = GetSkillDamageWeakCheck( rcvId, hitWeak );

                HitManager.setHit( execInfo.atkId, rcvId, execInfo.atkStatus.nowpos2 );

                int     hitDamage       = ( int )ACTUAL_SP_UpdateDamageWithAddStatus( rcvId, execInfo.atkId, rcvOriginDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );

                SetCharaPat( rcvId, NIKU_ENUMS.DISPPAT.DMAGE );
                // The hit effect appears halfway between the two centres.
                Vector3 effPos = ( rcvStatus.nowpos + execInfo.atkStatus.nowpos ) / 2f;
                _SetSkillHitEffect( execInfo.atkId, rcvId, effPos, 0.25f, true, hitWeak, execInfo.atkStatus, 1f );
                SetHitDmagePos( rcvId, -1, hitDamage );
                rcvStatus.chrBall.SetKnockBack();

                // The sum of all hits goes to spMobAnaStart after the dash.
                execInfo.totalDamage += hitDamage;
                SoundManagerUI.Instance.PlaySE( SeId.SE_33 );
            }
            //  ぶつかってない.
            else
            {
                // Separating clears the pair, so the next contact counts as a new hit.
                HitManager.clrHit( execInfo.atkId, rcvId );
            }
        }
    }

    /// <summary>
    /// Flies back toward atkInitialPos at a fixed 20 units per step, turns back into the character,
    /// and removes the effect. The direction is taken once at the start. The loop stops within 20
    /// of the start point instead of snapping onto it.
    /// </summary>
    private IEnumerator
    MeteorSlicerLandingMotion( MeteorSlicerInfo execInfo )
    {
        Vector3 moveVector = ( execInfo.atkInitialPos - execInfo.atkStatus.nowpos ).normalized * 20f;
        execInfo.atkBall.SetOffsetRotZ( Vector3Extensions.GetAngle( moveVector ) + 90f );

        while ( ( execInfo.atkInitialPos - execInfo.atkStatus.nowpos ).magnitude > 20f )
        {
            execInfo.atkStatus.nowpos += moveVector;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        
        yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, KUMO_SPD_WAIT );
        // The jump starts from wherever the approach stopped, up to 20 short of atkInitialPos.
        execInfo.atkBall.SetCommonJumpTo( execInfo.atkStatus.nowpos, 40f, 4f );
        yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.1f );

        execInfo.skillEffect.SetActive( false );
        execInfo.atkBall.SetCharaDispON();
        execInfo.atkBall.SetOffsetRotZ( 0f );
        // Waits for the ball to report ready before idle and the life gauge come back, so they do
        // not start during the jump.
        yield return StartCoroutine( execInfo.atkBall.WaitForConfReady() );

        execInfo.atkBall.ChgChrIdleON();
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectJump( true, execInfo.atkId );

        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The effect is destroyed one fixed update after it is hidden and the character is shown
        // again.
        execInfo.skillEffect.Destroy();
    }

    public void
    PhaseSP_KillerCoilHeadAttack()
    {
        // Entry point for the killer coil head attack. All of the work runs in the coroutine
        // below.
        StartCoroutine( KillerCoilHeadAttackMain() );
    }

    /// <summary>
    /// Runs the full attack: setup, side step, two back breaks, jump, cut-in, two slams with a
    /// bounce, then the return and the mob animation together, and finally the exit. TURNEND is set
    /// only after the exit coroutine completes.
    /// </summary>
    private IEnumerator
    KillerCoilHeadAttackMain()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
    
        // One info object carries positions, balls, stand side and base damage through every step.
        // Each step reads isLeftStand and hitDamage from it.
        var sklInfo = new KillerCoilHeadAttackInfo( G_SklUseID, G_SklHitID );
        KillerCoilHeadAttackSetup( sklInfo );

        yield return StartCoroutine( KillerCoilHeadAttackSideMove( sklInfo ) );
        yield return StartCoroutine( KillerCoilHeadAttackBackBreak( sklInfo ) );
        yield return StartCoroutine( KillerCoilHeadAttackJump( sklInfo ) );

        yield return StartCoroutine( StartToEndCutinCo() );

        yield return StartCoroutine( KillerCoilHeadAttackFall( sklInfo ) );

        yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 1f );

        // The return starts first and runs alongside spMobAnaStart. Its handle is awaited
        // afterwards so both are done before the exit.
        var     tmpStatus   = StartCoroutine( KillerCoilHeadAttackReturn( sklInfo ) );

        yield return StartCoroutine( spMobAnaStart( sklInfo.allDamage ) );

        yield return tmpStatus;
        yield return StartCoroutine( KillerCoilHeadAttackExit( sklInfo ) );

        SetPhaseSts( PHASE_STS.TURNEND );
    }


    /// <summary>
    /// Weak-point result and base damage are computed once here and reused for every hit of this
    /// skill. Both characters' presentation is switched off for the animation.
    /// </summary>
    private void
    KillerCoilHeadAttackSetup( KillerCoilHeadAttackInfo _sklInfo )
    {
        StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VSALL );
        _sklInfo.hitWeak        = ChkHitWeak( _sklInfo.rcvId, _sklInfo.atkId, -1, true );
        _sklInfo.hitDamage      = GetSkillDamageWeakCheck( _sklInfo.rcvId, _sklInfo.hitWeak );

        KillerCoilHeadAttackAuraChange( false, _sklInfo.atkId, _sklInfo.rcvId );

        // A receiver right of x = 0 makes the attacker stand on its left. Otherwise the flag keeps
        // the value it already had.
        if ( _sklInfo.rcvStatus.nowpos.x > 0 )
            _sklInfo.isLeftStand = true;
    }

    private IEnumerator
    KillerCoilHeadAttackExit( KillerCoilHeadAttackInfo _sklInfo )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        KillerCoilHeadAttackAuraChange( true, _sklInfo.atkId );

        // A receiver killed by the attack keeps its pose and stays without its presentation; only
        // a living one gets its pose and presentation back.
        if ( isChrAlive( _sklInfo.rcvId ) )
        {
            SetCharaPat( _sklInfo.rcvId, NIKU_ENUMS.DISPPAT.WAIT );
            _sklInfo.rcvBall.SetOffsetRotZ( 0 );
            _sklInfo.rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );

            KillerCoilHeadAttackAuraChange( true, _sklInfo.rcvId );
        }

        RingCamera.ZoomOUT( 0.25f );

        yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.5f );
    }

    /// <summary>
    /// Same on/off toggle as the squeeze helper, but without the damage animation, and boss fire is
    /// set after the branch.
    /// </summary>
    private void 
    KillerCoilHeadAttackAuraChange( bool _b, params int[] _ids )
    {
        foreach ( var id in _ids )
        {
            var rcvStatus = G_Ring.ChrList[ id ];
            var rcvBall   = G_ChrBall[ id ];

            _DispSpChrEffectJump( _b, id );
            if ( _b )
            {
                rcvStatus.ShowLifeGaugeIfMyClientEnemy();
                rcvBall.ChgChrIdleON();
                rcvBall.BackFireReStart();
            }
            else
            {
                rcvStatus.HideLifeGaugeIfMyClientEnemy();
                rcvBall.ChgChrIdleOFF();
                rcvBall.BackFireStop();
            }

            rcvBall._DispBossFire( _b );
        }
    }

    private IEnumerator
    KillerCoilHeadAttackSideMove( KillerCoilHeadAttackInfo _sklInfo )
    {
        yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.7f );

        // The attacker's rotation ends at 90 when standing left, or at KMO_TURN_ROT otherwise.
        // Later steps start from these same values.
        float   endAngle    = _sklInfo.isLeftStand ? 90f : KMO_TURN_ROT;
        Vector3 startPos    = _sklInfo.atkStatus.nowpos;
        // The stand point is standWidth to the left or right of the receiver, on the side picked
        // in setup.
        Vector3 endPos      = _sklInfo.rcvStatus.nowpos + Vector3.right * ( _sklInfo.isLeftStand ? -_sklInfo.standWidth : _sklInfo.standWidth );

        yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
            ( float _t ) =>
            {
                _sklInfo.atkStatus.setNowPos( NikuEase.Lerp( startPos, endPos, _t, NikuEase.EASING.Linear ), false );
                _sklInfo.atkBall.SetOffsetRotZ( NikuEase.Lerp( 0, endAngle, _t, NikuEase.EASING.Linear ) );
            },
            0.15f ) );
    }

    /// <summary>
    /// Two throws in opposite directions, each dealing one hit when it lands. The receiver swings
    /// in a half circle of radius standWidth around the attacker's position, captured once before
    /// the first throw.
    /// </summary>
    private IEnumerator
    KillerCoilHeadAttackBackBreak( KillerCoilHeadAttackInfo _sklInfo )
    {
        yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.1f );

        const float     thrw1Time = 0.15f;
        float           atkStartAngle = _sklInfo.isLeftStand ? 90f : KMO_TURN_ROT;
        float           atkEndAngle   = _sklInfo.isLeftStand ? 270f : -270f;
        float           rcvEndAngle   = _sklInfo.isLeftStand ? 180f : -180f;
        // Captured once, so both throws swing around the same centre even though the receiver
        // moves.
        Vector2         rcvCenterPos  = _sklInfo.atkStatus.nowpos2;
        float           startThrowAngle = _sklInfo.isLeftStand ?   0f : 180f;
        float           endThrowAngle   = _sklInfo.isLeftStand ? 180f :   0f;

        yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
            ( float _t ) =>
            {
                // The attacker bobs up to its own sizeH and back along a sine wave during the
                // throw.
                float heightVal = NikuMath.LerpWave( 0f, _sklInfo.atkStatus.sizeH, _t, NikuMath.EASINGWAVE.SinWave );
                _sklInfo.atkBall.SetOffsetPos( Vector2.up * heightVal );
                _sklInfo.atkBall.SetOffsetRotZ( NikuEase.Lerp( atkStartAngle, atkEndAngle, _t, NikuEase.EASING.Linear ) );

                float           angle = NORVIRIX.Fade.Lerp( startThrowAngle, endThrowAngle, _t, NORVIRIX.Easing.Linear );
                // Throw angle 0..180. The x part of the result moves the receiver along the ground
                // and the y part is added to its height, giving the arc over the attacker.
                Vector2         diff  = NikuMath.GetAng2Vect( _sklInfo.standWidth, angle );

                _sklInfo.rcvStatus.setNowPos( rcvCenterPos + Vector2.right * diff.x, false );
                _sklInfo.rcvBall.SetOffsetPos( Vector2.up * ( heightVal + diff.y ) );
                _sklInfo.rcvBall.SetOffsetRotZ( NikuEase.Lerp( 0, rcvEndAngle, _t, NikuEase.EASING.Linear ) );
            },
            thrw1Time ) );

        KillerCoilHeadAttackDamageOther( _sklInfo );

        yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.25f );

        const float     thrw2Time       = 0.15f;

        // The second throw runs the first in reverse: the attacker spins back to its stand angle
        // and the throw angles swap ends.
        atkStartAngle = atkEndAngle;
        atkEndAngle   = _sklInfo.isLeftStand ? 90f      : KMO_TURN_ROT;
        // The receiver's rotation starts from 0 again in the lambda below, not from the first
        // throw's end angle.
        rcvEndAngle   = _sklInfo.isLeftStand ? -180f    : 180f;
        startThrowAngle = _sklInfo.isLeftStand ? 180f :   0;
        endThrowAngle   = _sklInfo.isLeftStand ?   0f : 180;


        yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
            ( float _t ) =>
            {
                float heightVal = NikuMath.LerpWave( 0f, _sklInfo.atkStatus.sizeH, _t, NikuMath.EASINGWAVE.SinWave );
                _sklInfo.atkBall.SetOffsetPos( Vector2.up * heightVal );
                _sklInfo.atkBall.SetOffsetRotZ( NikuEase.Lerp( atkStartAngle, atkEndAngle, _t, NikuEase.EASING.Linear ) );

                float           angle = NORVIRIX.Fade.Lerp( startThrowAngle, endThrowAngle, _t, NORVIRIX.Easing.Linear );
                Vector2         diff  = NikuMath.GetAng2Vect( _sklInfo.standWidth, angle );

                _sklInfo.rcvStatus.setNowPos( rcvCenterPos + Vector2.right * diff.x, false );
                _sklInfo.rcvBall.SetOffsetPos( Vector2.up * ( heightVal + diff.y ) );
                _sklInfo.rcvBall.SetOffsetRotZ( NikuEase.Lerp( 0, rcvEndAngle, _t, NikuEase.EASING.Linear ) );
            },
            thrw2Time ) );

        KillerCoilHeadAttackDamageOther( _sklInfo );
    }


    /// <summary>
    /// Launch: the attacker rises to JumpOffset over 0.3 s and spins to -540 or 540, while the
    /// stunned receiver turns from 180 over 0.2 s. Both tweens are grouped and awaited, but the
    /// shadow fade is left out of the group.
    /// </summary>
    private IEnumerator
    KillerCoilHeadAttackJump( KillerCoilHeadAttackInfo _sklInfo )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var     corList = new List<Coroutine>();

        SetCharaPat( _sklInfo.rcvId, NIKU_ENUMS.DISPPAT.DMAGE );
        _sklInfo.rcvBall.ChgChrIdleOFF();

        float           atkStartAngle   = _sklInfo.isLeftStand ?   90f : KMO_TURN_ROT;
        float           atkEndAngle     = _sklInfo.isLeftStand ? -540f : 540f;

        StartCoroutine( _sklInfo.atkBall.ShadowScaleOut( 0.30f, 0f, 0f ) );
        corList.Add( StartCoroutine(
            NORVIRIX.Fade.FloatFade(
                ( float _t ) =>
                {
                    Vector2 offsetPos = ( Vector2 )NikuEase.Lerp( Vector2.zero, KillerCoilHeadAttackConst.JumpOffset, _t, NikuEase.EASING.Linear );
                    _sklInfo.atkBall.SetOffsetPos( offsetPos );

                    float   angle    = NikuEase.Lerp( atkStartAngle, atkEndAngle, _t, NikuEase.EASING.Linear );
                    _sklInfo.atkBall.SetOffsetRotZ( angle );
                },
                0.3f ) ) );


        float   rcvEndAngle = _sklInfo.isLeftStand ? 90f : 270f;

        corList.Add( StartCoroutine(
            NORVIRIX.Fade.FloatFade(
                ( float _t ) =>
                {
                    float   angle = NikuEase.Lerp( 180f, rcvEndAngle, _t, NikuEase.EASING.Linear );
                    _sklInfo.rcvBall.SetOffsetRotZ( angle );
                },
                0.2f ) ) );

        yield return MonoBehaviourExtensions.WaitForCoroutineGroup( this, corList );
    }


    /// <summary>
    /// Two slams. The attacker is moved over the receiver while still high, falls, and deals the
    /// area and side hits. It then jumps again while the receiver is knocked away, follows to the
    /// receiver's new spot, falls, and deals the area and last hits.
    /// </summary>
    private IEnumerator
    KillerCoilHeadAttackFall( KillerCoilHeadAttackInfo _sklInfo )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var     corList         = new List<Coroutine>();
        // Ground position is the receiver's position raised by the attacker's sizeH. The fall
        // itself is done only through the offset.
        Vector3 tmpAtkOffsetPos = Vector3.up * _sklInfo.atkStatus.sizeH;
        _sklInfo.atkStatus.setNowPos( _sklInfo.rcvStatus.nowpos + tmpAtkOffsetPos , false );

        StartCoroutine( _sklInfo.atkBall.ShadowScaleIn( 0.30f, 0f, 0f ) );
        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade(
                ( float _t ) =>
                {
                    Vector2 offsetPos = ( Vector2 )NikuEase.Lerp( KillerCoilHeadAttackConst.JumpOffset, Vector2.zero, _t, NikuEase.EASING.Linear );
                    _sklInfo.atkBall.SetOffsetPos( offsetPos );
                },
                0.3f ) );

        KillerCoilHeadAttackDamageArea( _sklInfo );
        KillerCoilHeadAttackDamageOther( _sklInfo );

        yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.3f );

        // The knock-away and the attacker's second jump run together. The group wait ends when the
        // slower of the two is done.
        corList.Add( StartCoroutine( KillerCoilHeadAttackBoundChara( _sklInfo ) ) );

        StartCoroutine( _sklInfo.atkBall.ShadowScaleOut( 0.45f, 0f, 0f ) );
        corList.Add( StartCoroutine(
            NORVIRIX.Fade.FloatFade(
                ( float _t ) =>
                {
                    Vector2 offsetPos = ( Vector2 )NikuEase.Lerp( Vector2.zero, KillerCoilHeadAttackConst.JumpOffset, _t, NikuEase.EASING.Linear );
                    _sklInfo.atkBall.SetOffsetPos( offsetPos );
                },
                0.45f ) ) );

        yield return MonoBehaviourExtensions.WaitForCoroutineGroup( this, corList );
        // Re-targets the landing to where the bounce left the receiver.
        _sklInfo.atkStatus.setNowPos( _sklInfo.rcvStatus.nowpos + tmpAtkOffsetPos, false );

        StartCoroutine( _sklInfo.atkBall.ShadowScaleIn( 0.45f, 0f, 0f ) );
        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade(
                ( float _t ) =>
                {
                    Vector2 offsetPos = ( Vector2 )NikuEase.Lerp( KillerCoilHeadAttackConst.JumpOffset, Vector2.zero, _t, NikuEase.EASING.Linear );
                    _sklInfo.atkBall.SetOffsetPos( offsetPos );
                },
                0.45f ) );

        KillerCoilHeadAttackDamageArea( _sklInfo );
        KillerCoilHeadAttackDamageLast( _sklInfo );
    }

    /// <summary>
    /// Hop back off the receiver. The attacker shifts by the sum of both sizeH values on each axis
    /// toward zero. For example, start (120, -50) and standLen 90 give end (30, 40). The height
    /// falls from standWidth to 0 with a bump of up to 200.
    /// </summary>
    private IEnumerator
    KillerCoilHeadAttackReturn( KillerCoilHeadAttackInfo _sklInfo )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector3     startPos = _sklInfo.atkStatus.nowpos;
        float       standLen = _sklInfo.atkStatus.sizeH + _sklInfo.rcvStatus.sizeH;

        Vector3     endPos = new Vector3(
                                startPos.x > 0f ? -standLen : standLen,
                                startPos.y > 0f ? -standLen : standLen,
                                0
                                ) + startPos;

        yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
            ( float _t ) =>
            {
                _sklInfo.atkStatus.setNowPos( NikuEase.Lerp( startPos, endPos, _t, NikuEase.EASING.Linear ), false );
                _sklInfo.atkBall.SetOffsetRotZ( NikuEase.Lerp( -180f, 0, _t, NikuEase.EASING.Linear ) );

                float   baseHeight  = NikuEase.Lerp( _sklInfo.standWidth, 0f, _t, NikuEase.EASING.Linear );
                baseHeight += NikuMath.LerpWave( 0f, 200f, _t, NikuMath.EASINGWAVE.QuadWave );
                _sklInfo.atkBall.SetOffsetPos( Vector2.up * baseHeight );
            },
            0.3f ) );
    }


    /// <summary>
    /// Knock-away: the receiver flies to the point returned by CommonSerchOtherBlockPos while the
    /// camera follows. It then slides on in the same direction and bounces three times.
    /// </summary>
    private IEnumerator
    KillerCoilHeadAttackBoundChara( KillerCoilHeadAttackInfo _sklInfo )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector3 edPos = CommonSerchOtherBlockPos( _sklInfo.rcvStatus.nowpos2 );
        // ZoomInFree takes coordinates relative to the ring centre, so the ring centre is
        // subtracted first.
        Vector2 zoomPos = edPos - NIKU.RING_CENTER_POS3;
        RingCamera.ZoomInFree( zoomPos.x, zoomPos.y, 0.5f );

        Vector3 stPos = _sklInfo.rcvStatus.nowpos;
        yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
            ( float _t ) =>
            {
                _sklInfo.rcvStatus.setNowPos( NikuEase.Lerp( stPos, edPos, _t, NikuEase.EASING.Linear ), false );
                _sklInfo.rcvBall.SetOffsetPos( Vector2.up * NikuMath.LerpWave( 0, 250f, _t, NikuMath.EASINGWAVE.QuadWave ) );
                // 3 * 360 + 90 = 1170 degrees: three full spins plus a quarter turn.
                _sklInfo.rcvBall.SetOffsetRotZ( NikuEase.Lerp( 0, 3 * 360 + 90, _t, NikuEase.EASING.Linear ) );
            },
            0.5f ) );

        // The extra slide repeats the flight direction, scaled by DEVIL_WAIT_TIME.
        Vector3 tmpVect = ( edPos - stPos ) * DEVIL_WAIT_TIME;
        // Each rate scales both the height (80 times the rate) and the time (0.3 s times the
        // rate). For example, 0.6 gives 48 units in 0.18 s. The rates add up to 1, so the three
        // bounces take the same 0.3 s as the slide.
        float[] boundPattern = { 0.6f, 0.35f, 0.05f };

        stPos = edPos;
        edPos = stPos + tmpVect;
        var posMoveCo = StartCoroutine( NORVIRIX.Fade.FloatFade(
            ( float _t ) =>
            {
                _sklInfo.rcvStatus.setNowPos( NikuEase.Lerp( stPos, edPos, _t, NikuEase.EASING.QuadOut ), false );
            },
            0.3f ) );

        for ( int ii = 0 ; ii < boundPattern.Length ; ++ii )
        {
            // Declared inside the loop so that each lambda captures its own rate.
            float boundRate = boundPattern[ ii ];
            yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
                ( float _t ) =>
                {
                    _sklInfo.rcvBall.SetOffsetPos( Vector2.up * NikuMath.LerpWave( 0, 80 * boundRate, _t, NikuMath.EASINGWAVE.QuadWave ) );
                 },
                0.3f * boundRate) );
        }

        yield return posMoveCo;

    }


    /// <summary>
    /// One standard hit on the receiver: sound, screen bounce, and a hit effect at its position.
    /// Damage comes from the base hitDamage set in setup, and the number is shown. It is called
    /// after each back-break throw and after the first slam.
    /// </summary>
    private void
    KillerCoilHeadAttackDamageOther( KillerCoilHeadAttackInfo _sklInfo )
    {
        SoundManagerUI.Instance.PlaySE( SeId.SE_28 );
        G_BoundEffect.SetBoundEx( 30.0, 0.15f, false, 15 );
        _SetSkillHitEffect( _sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1.0f );
        int     hitDamage   = ( int )BKUP_SP_UpdateDmage( _sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
        SetHitDmagePos( _sklInfo.rcvId, _sklInfo.atkId, hitDamage );
    }
}
