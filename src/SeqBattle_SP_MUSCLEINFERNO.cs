/*
 * Plays a one-on-one special attack as a single coroutine timed in fixed steps. The user's chara
 * and three spawned effects move to four points around the center and rotate through them, then
 * all dash to the target. Both charas are squashed, launched upward, a cut-in runs, and they fall
 * in from one side onto the target. Damage is applied, the user jumps back, and a surviving target
 * is slid aside before effects are restored and the phase is set to TURNEND. Position goes through
 * the status objects' setNowPos, while the ball objects carry offsets, scale, shadows and idle
 * state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Runs the whole skill from setup to TURNEND, yielding between steps, so anything that reads
    /// the charas' positions in the meantime sees the animated values. G_SklUseID is the acting
    /// side and G_SklHitID is the side being hit.
    /// </summary>
    IEnumerator _PhaseSP_MUSCLEINFERNO()
    {
        // One fixed step passes before any state is read.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Holds three effect objects, their cached transforms, and coroutine handles for the
        // parallel squash fades. Only slots 0 and 1 of retwk are ever assigned, so yielding on
        // slots 2 and 3 yields null, which just waits one frame each.
        var tmpgo = new GameObject[3];
        var tmptrans = new Transform[3];
        var retwk = new Coroutine[4];
        // Ball objects hold the visuals (offsets, body scale, shadow, idle), while the ring's
        // ChrList entries hold the position that setNowPos moves.
        var EnBall = G_ChrBall[G_SklHitID];
        var MyBall = G_ChrBall[G_SklUseID];
        var EnSts = G_Ring.ChrList[G_SklHitID];
        var MySts = G_Ring.ChrList[G_SklUseID];
        var tmppos = Vector3.zero;
        // The weak-hit result is computed once and reused for both the damage figure and the hit
        // effect further down, so the two always agree.
        bool tmpweak = ChkHitWeak( G_SklHitID, G_SklUseID, -1);
        var skldmg = GetSkillDamageWeakCheck( G_SklHitID, tmpweak );
        var alldmg = 0;
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
        // Starting positions. enpos stays the dash target for the last rotation fade, and both
        // values are re-read later, once the charas have moved.
        var enpos = EnSts.nowpos;
        var mypos = MySts.nowpos;

        //カットイン中にバックファイヤーが消えるので
        AnotherEffectsDispOnOff( false, new List<int>() { G_SklHitID, G_SklUseID }, true );

        // Idle is switched off for both balls here and again several times below. Only MyBall is
        // switched back on near the end.
        MyBall.ChgChrIdleOFF();
        EnBall.ChgChrIdleOFF();

        // The user's gauge is hidden only when ChkMyClientEnemy holds for it, and this coroutine
        // does not turn it back on.
        if( ChkMyClientEnemy( G_SklUseID ) )
        { G_ChrLife[G_SklUseID].SetGuageDispOFF(); }

        MyBall.BackFireOFF();

        // Boss fire is turned off only when a boss is in use and its slot is the acting side.
        if( RingCashManager.ChkBossUse() && RingCashManager.GetBossSlot() == G_SklUseID )
        { SetBossFireOFF(G_SklUseID); }

        // Pauses 0.4 in fixed-step time after the hiding, before the effects appear.
        yield return this.WaitForFixedSeconds( 0.4f );

        // Spawns three CNT effects at the user's start point, scaled like the chara. SetEffect may
        // return null, so a transform is cached only for slots that exist, and every later access
        // checks the slot first.
        for( var i=0; i<3; i++ )
        {   
            tmpgo[i] = ParticleEffect.Instance.SetEffect( mypos.x, mypos.y, MyBall.BallWidget, ParticleEffect.EFCNO.CNT );
            if( tmpgo[i] != null )
            {   
                tmptrans[i] = tmpgo[i].transform;
                tmptrans[i].localScale = MyBall.G_TransChara.localScale;
            }
        }

        // First of six 0.2-second fades; the last of them is the dash to the target. The user
        // moves to the top point (0, 440 - sizeH), effect 0 to the right (300 - sizeH, 85), effect
        // 1 to the bottom (0, -260 + sizeH) and effect 2 to the left (-300 + sizeH, 85). With
        // sizeH = 50 the points are (0, 390), (250, 85), (0, -210) and (-250, 85). On some axes a
        // LerpWave term is added to the straight Lerp, so the paths bend.
        yield return StartCoroutine
        (
            NORVIRIX.Fade.FloatFade
            (
                (_t) =>
                {
                    tmppos = new Vector3
                    (
                        NORVIRIX.Fade.Lerp( mypos.x , 0f, _t )
                        + NikuMath.LerpWave( 0f, -80f, _t, NikuMath.EASINGWAVE.SinWave ),
                        NORVIRIX.Fade.Lerp( mypos.y , 440.0f - MySts.sizeH, _t ),
                        mypos.z
                    );
                    MySts.setNowPos( tmppos );
                    // The ball's own offset gets a LerpWave in y only here and in the dash fade.
                    // It is set back to zero just before the fall-in.
                    MyBall.SetOffsetPos
                    ( 
                        new Vector2( 0, NikuMath.LerpWave( 0f, 80f, _t, NikuMath.EASINGWAVE.SinWave ) ) 
                    );

                    if( tmpgo[0] != null )
                    { 
                        tmptrans[0].localPosition = new Vector3
                        (
                            NORVIRIX.Fade.Lerp( mypos.x , 300f - MySts.sizeH, _t ),
                            NORVIRIX.Fade.Lerp( mypos.y , 85f, _t )
                            + NikuMath.LerpWave( 0f, 80f, _t, NikuMath.EASINGWAVE.SinWave ),
                            tmptrans[0].localPosition.z
                        );
                    }

                    if( tmpgo[1] != null )
                    { 
                        tmptrans[1].localPosition = new Vector3
                        (
                            NORVIRIX.Fade.Lerp( mypos.x , 0f, _t )
                            + NikuMath.LerpWave( 0f, 80f, _t, NikuMath.EASINGWAVE.SinWave ),
                            NORVIRIX.Fade.Lerp( mypos.y , -260.0f + MySts.sizeH, _t )
                            + NikuMath.LerpWave( 0f, 80f, _t, NikuMath.EASINGWAVE.SinWave ),
                            tmptrans[1].localPosition.z
                        );
                    }

                    if( tmpgo[2] != null )
                    { 
                        tmptrans[2].localPosition = new Vector3
                        (
                            NORVIRIX.Fade.Lerp( mypos.x , -300f + MySts.sizeH, _t ),
                            NORVIRIX.Fade.Lerp( mypos.y , 85f, _t )
                            + NikuMath.LerpWave( 0f, 80f, _t, NikuMath.EASINGWAVE.SinWave ),
                            tmptrans[2].localPosition.z
                        );
                    }
                },
                0.2f
            )
        );
        // One SE_125 plays after each completed swap.
        SoundManagerUI.Instance.PlaySE( SeId.SE_125 );

        yield return this.WaitForFixedSeconds( 0.075f );
        // Before each next swap, the current positions are re-read into mypos and _copypos, so the
        // next fade starts exactly where the last one ended. The lambdas capture these variables,
        // not their values. Reassigning them is harmless only because each fade is awaited to
        // completion first. Slots whose effect is null keep a zero entry that is never read.
        var _copypos = new Vector3[3];
        mypos = MySts.nowpos;
        for( var i=0; i<3; i++ )
        {   
            if( tmpgo[i] != null )
            {   
                _copypos[i] = tmptrans[i].localPosition ;
            }
        }
        // Second swap, where every body moves one point around the diamond: top to left, right to
        // top, bottom to right, left to bottom. This puts the user on the left point.
        yield return StartCoroutine
        (
            NORVIRIX.Fade.FloatFade
            (
                (_t) =>
                {
                    tmppos = new Vector3
                    (
                        NORVIRIX.Fade.Lerp( mypos.x , -300f + MySts.sizeH, _t )
                        + NikuMath.LerpWave( 0f, -160f, _t, NikuMath.EASINGWAVE.SinWave ),
                        NORVIRIX.Fade.Lerp( mypos.y , 85f, _t )
                        + NikuMath.LerpWave( 0f, 100.0f, _t, NikuMath.EASINGWAVE.SinWave ),
                        mypos.z
                    );
                    MySts.setNowPos( tmppos );

                    if( tmpgo[0] != null )
                    { 
                        tmptrans[0].localPosition = new Vector3
                        (
                            NORVIRIX.Fade.Lerp( _copypos[0].x , 0f, _t )
                            + NikuMath.LerpWave( 0f, 100f, _t, NikuMath.EASINGWAVE.SinWave ),
                            NORVIRIX.Fade.Lerp( _copypos[0].y , 440.0f - MySts.sizeH, _t )
                            + NikuMath.LerpWave( 0f, 160.0f, _t, NikuMath.EASINGWAVE.SinWave ),
                            tmptrans[0].localPosition.z
                        );
                    }

                    if( tmpgo[1] != null )
                    { 
                        tmptrans[1].localPosition = new Vector3
                        (
                            NORVIRIX.Fade.Lerp( _copypos[1].x , 300f - MySts.sizeH, _t )
                            + NikuMath.LerpWave( 0f, 160f, _t, NikuMath.EASINGWAVE.SinWave ),
                            NORVIRIX.Fade.Lerp( _copypos[1].y , 85f, _t )
                            + NikuMath.LerpWave( 0f, JRS_RCVSTAND_X, _t, NikuMath.EASINGWAVE.SinWave ),
                            tmptrans[1].localPosition.z
                        );
                    }

                    if( tmpgo[2] != null )
                    { 
                        tmptrans[2].localPosition = new Vector3
                        (
                            NORVIRIX.Fade.Lerp( _copypos[2].x , 0f, _t )
                            + NikuMath.LerpWave( 0f, JRS_RCVSTAND_X, _t, NikuMath.EASINGWAVE.SinWave ),
                            NORVIRIX.Fade.Lerp( _copypos[2].y , -260.0f + MySts.sizeH, _t )
                            + NikuMath.LerpWave( 0f, -160.0f, _t, NikuMath.EASINGWAVE.SinWave ),
                            tmptrans[2].localPosition.z
                        );
                    }
                },
                0.2f
            )
        );
        SoundManagerUI.Instance.PlaySE( SeId.SE_125 );

        yield return this.WaitForFixedSeconds( 0.075f );
        mypos = MySts.nowpos;
        for( var i=0; i<3; i++ )
        {   
            if( tmpgo[i] != null )
            {   
                _copypos[i] = tmptrans[i].localPosition ;
            }
        }
        // Third swap with the same rotation: the user goes left to bottom, effect 0 top to left,
        // effect 1 right to top, and effect 2 bottom to right.
        yield return StartCoroutine
        (
            NORVIRIX.Fade.FloatFade
            (
                (_t) =>
                {
                    tmppos = new Vector3
                    (
                        NORVIRIX.Fade.Lerp( mypos.x , 0f, _t ) + NikuMath.LerpWave( 0f, JRS_RCVSTAND_X, _t, NikuMath.EASINGWAVE.SinWave ),
                        NORVIRIX.Fade.Lerp( mypos.y , -260.0f + MySts.sizeH, _t ) + NikuMath.LerpWave( 0f, -160f, _t, NikuMath.EASINGWAVE.SinWave ),
                        mypos.z
                    );
                    MySts.setNowPos( tmppos );

                    if( tmpgo[0] != null )
                    { 
                        tmptrans[0].localPosition = new Vector3
                        (
                            NORVIRIX.Fade.Lerp( _copypos[0].x , -300f + MySts.sizeH, _t ) + NikuMath.LerpWave( 0f, -160f, _t, NikuMath.EASINGWAVE.SinWave ),
                            NORVIRIX.Fade.Lerp( _copypos[0].y , 85f, _t ) + NikuMath.LerpWave( 0f, 100.0f, _t, NikuMath.EASINGWAVE.SinWave ) + NikuMath.LerpWave( 0f, 100.0f, _t, NikuMath.EASINGWAVE.SinWave ),
                            tmptrans[0].localPosition.z
                        );
                    }

                    if( tmpgo[1] != null )
                    { 
                        tmptrans[1].localPosition = new Vector3
                        (
                            NORVIRIX.Fade.Lerp( _copypos[1].x , 0f, _t ) + NikuMath.LerpWave( 0f, 100f, _t, NikuMath.EASINGWAVE.SinWave ),
                            NORVIRIX.Fade.Lerp( _copypos[1].y , 440.0f - MySts.sizeH, _t ) + NikuMath.LerpWave( 0f, 160.0f, _t, NikuMath.EASINGWAVE.SinWave ),
                            tmptrans[1].localPosition.z
                        );
                    }

                    if( tmpgo[2] != null )
                    { 
                        tmptrans[2].localPosition = new Vector3
                        (
                            NORVIRIX.Fade.Lerp( _copypos[2].x , 300f - MySts.sizeH, _t ) + NikuMath.LerpWave( 0f, 160f, _t, NikuMath.EASINGWAVE.SinWave ),
                            NORVIRIX.Fade.Lerp( _copypos[2].y , 85f, _t ) + NikuMath.LerpWave( 0f, JRS_RCVSTAND_X, _t, NikuMath.EASINGWAVE.SinWave ),
                            tmptrans[2].localPosition.z
                        );
                    }
                },
                0.2f
            )
        );
        SoundManagerUI.Instance.PlaySE( SeId.SE_125 );

        yield return this.WaitForFixedSeconds( 0.075f );
        mypos = MySts.nowpos;
        for( var i=0; i<3; i++ )
        {   
            if( tmpgo[i] != null )
            {   
                _copypos[i] = tmptrans[i].localPosition ;
            }
        }
        // Fourth swap: the user goes bottom to right, effect 0 left to bottom, effect 1 top to
        // left, and effect 2 right to top.
        yield return StartCoroutine
        (
            NORVIRIX.Fade.FloatFade
            (
                (_t) =>
                {
                    tmppos = new Vector3
                    (
                        NORVIRIX.Fade.Lerp( mypos.x , 300f - MySts.sizeH, _t ) + NikuMath.LerpWave( 0f, 160f, _t, NikuMath.EASINGWAVE.SinWave ),
                        NORVIRIX.Fade.Lerp( mypos.y , 85f, _t ) + NikuMath.LerpWave( 0f, JRS_RCVSTAND_X, _t, NikuMath.EASINGWAVE.SinWave ),
                        mypos.z
                    );
                    MySts.setNowPos( tmppos );

                    if( tmpgo[0] != null )
                    { 
                        tmptrans[0].localPosition = new Vector3
                        (
                            NORVIRIX.Fade.Lerp( _copypos[0].x , 0f, _t ) + NikuMath.LerpWave( 0f, JRS_RCVSTAND_X, _t, NikuMath.EASINGWAVE.SinWave ),
                            NORVIRIX.Fade.Lerp( _copypos[0].y , -260.0f + MySts.sizeH, _t ) + NikuMath.LerpWave( 0f, -160f, _t, NikuMath.EASINGWAVE.SinWave ),
                            tmptrans[0].localPosition.z
                        );
                    }

                    if( tmpgo[1] != null )
                    { 
                        tmptrans[1].localPosition = new Vector3
                        (
                            NORVIRIX.Fade.Lerp( _copypos[1].x , -300f + MySts.sizeH, _t ) + NikuMath.LerpWave( 0f, -160f, _t, NikuMath.EASINGWAVE.SinWave ),
                            NORVIRIX.Fade.Lerp( _copypos[1].y , 85f, _t ) + NikuMath.LerpWave( 0f, 100f, _t, NikuMath.EASINGWAVE.SinWave ),
                            tmptrans[1].localPosition.z
                        );
                    }

                    if( tmpgo[2] != null )
                    { 
                        tmptrans[2].localPosition = new Vector3
                        (
                            NORVIRIX.Fade.Lerp( _copypos[2].x , 0f, _t ) + NikuMath.LerpWave( 0f, 100f, _t, NikuMath.EASINGWAVE.SinWave ),
                            NORVIRIX.Fade.Lerp( _copypos[2].y , 440.0f - MySts.sizeH, _t ) + NikuMath.LerpWave( 0f, 160f, _t, NikuMath.EASINGWAVE.SinWave ),
                            tmptrans[2].localPosition.z
                        );
                    }
                },
                0.2f
            )
        );
        SoundManagerUI.Instance.PlaySE( SeId.SE_125 );

        yield return this.WaitForFixedSeconds( 0.075f );
        mypos = MySts.nowpos;
        for( var i=0; i<3; i++ )
        {   
            if( tmpgo[i] != null )
            {   
                _copypos[i] = tmptrans[i].localPosition ;
            }
        }
        // Fifth swap brings the user back to the top point. The effects end on right, bottom and
        // left, the same layout as after the first fade.
        yield return StartCoroutine
        (
            NORVIRIX.Fade.FloatFade
            (
                (_t) =>
                {
                    tmppos = new Vector3
                    (
                        NORVIRIX.Fade.Lerp( mypos.x , 0f, _t ) + NikuMath.LerpWave( 0f, 100f, _t, NikuMath.EASINGWAVE.SinWave ),
                        NORVIRIX.Fade.Lerp( mypos.y , 440.0f - MySts.sizeH, _t ) + NikuMath.LerpWave( 0f, 160.0f, _t, NikuMath.EASINGWAVE.SinWave ),
                        mypos.z
                    );
                    MySts.setNowPos( tmppos );

                    if( tmpgo[0] != null )
                    { 
                        tmptrans[0].localPosition = new Vector3
                        (
                            NORVIRIX.Fade.Lerp( _copypos[0].x , 300f - MySts.sizeH, _t ) + NikuMath.LerpWave( 0f, 160f, _t, NikuMath.EASINGWAVE.SinWave ),
                            NORVIRIX.Fade.Lerp( _copypos[0].y , 85f, _t ) + NikuMath.LerpWave( 0f, JRS_RCVSTAND_X, _t, NikuMath.EASINGWAVE.SinWave ),
                            tmptrans[0].localPosition.z
                        );
                    }

                    if( tmpgo[1] != null )
                    { 
                        tmptrans[1].localPosition = new Vector3
                        (
                            NORVIRIX.Fade.Lerp( _copypos[1].x , 0f, _t ) + NikuMath.LerpWave( 0f, JRS_RCVSTAND_X, _t, NikuMath.EASINGWAVE.SinWave ),
                            NORVIRIX.Fade.Lerp( _copypos[1].y , -260.0f + MySts.sizeH, _t ) + NikuMath.LerpWave( 0f, -160f, _t, NikuMath.EASINGWAVE.SinWave ),
                            tmptrans[1].localPosition.z
                        );
                    }

                    if( tmpgo[2] != null )
                    { 
                        tmptrans[2].localPosition = new Vector3
                        (
                            NORVIRIX.Fade.Lerp( _copypos[2].x , -300f + MySts.sizeH, _t ) + NikuMath.LerpWave( 0f, -160f, _t, NikuMath.EASINGWAVE.SinWave ),
                            NORVIRIX.Fade.Lerp( _copypos[2].y , 85f, _t ) + NikuMath.LerpWave( 0f, 100f, _t, NikuMath.EASINGWAVE.SinWave ),
                            tmptrans[2].localPosition.z
                        );
                    }
                },
                0.2f
            )
        );
        SoundManagerUI.Instance.PlaySE( SeId.SE_125 );
        
        yield return this.WaitForFixedSeconds( 0.075f );
        mypos = MySts.nowpos;
        for( var i=0; i<3; i++ )
        {   
            if( tmpgo[i] != null )
            {   
                _copypos[i] = tmptrans[i].localPosition ;
            }
        }
        // The dash, in which the user and all three effects converge on the target's starting
        // position, lowered by the user's sizeH in y. The effects meet at that point and are
        // destroyed right after.
        yield return StartCoroutine
        (
            NORVIRIX.Fade.FloatFade
            (
                (_t) =>
                {
                    tmppos = new Vector3
                    (
                        NORVIRIX.Fade.Lerp( mypos.x , enpos.x, _t )
                        + NikuMath.LerpWave( 0f, -80f, _t, NikuMath.EASINGWAVE.SinWave ),
                        NORVIRIX.Fade.Lerp( mypos.y , enpos.y - MySts.sizeH, _t ),
                        mypos.z
                    );
                    MySts.setNowPos( tmppos );
                    MyBall.SetOffsetPos
                    ( 
                        new Vector2( 0, NikuMath.LerpWave( 0f, 80f, _t, NikuMath.EASINGWAVE.SinWave ) ) 
                    );

                    if( tmpgo[0] != null )
                    { 
                        tmptrans[0].localPosition = new Vector3
                        (
                            NORVIRIX.Fade.Lerp( _copypos[0].x , enpos.x, _t ),
                            NORVIRIX.Fade.Lerp( _copypos[0].y , enpos.y - MySts.sizeH, _t )
                            + NikuMath.LerpWave( 0f, 80f, _t, NikuMath.EASINGWAVE.SinWave ),
                            tmptrans[0].localPosition.z
                        );
                    }

                    if( tmpgo[1] != null )
                    { 
                        tmptrans[1].localPosition = new Vector3
                        (
                            NORVIRIX.Fade.Lerp( _copypos[1].x , enpos.x, _t )
                            + NikuMath.LerpWave( 0f, 80f, _t, NikuMath.EASINGWAVE.SinWave ),
                            NORVIRIX.Fade.Lerp( _copypos[1].y , enpos.y - MySts.sizeH, _t )
                            + NikuMath.LerpWave( 0f, 80f, _t, NikuMath.EASINGWAVE.SinWave ),
                            tmptrans[1].localPosition.z
                        );
                    }

                    if( tmpgo[2] != null )
                    { 
                        tmptrans[2].localPosition = new Vector3
                        (
                            NORVIRIX.Fade.Lerp( _copypos[2].x , enpos.x, _t ),
                            NORVIRIX.Fade.Lerp( _copypos[2].y , enpos.y - MySts.sizeH, _t )
                            + NikuMath.LerpWave( 0f, 80f, _t, NikuMath.EASINGWAVE.SinWave ),
                            tmptrans[2].localPosition.z
                        );
                    }
                },
                0.2f
            )
        );

        // Effects are destroyed once they reach the target and their slots are cleared, so any
        // null check afterwards treats them as gone.
        for( var i=0; i<3; i++ )
        {    
            if( tmpgo[i] != null )
            {
                UnityEngine.Object.Destroy( tmpgo[i] );
                tmpgo[i] = null;
            }
        }

        // Positions are re-read so the squash lowers both charas 17 units from where they stand
        // now. The second pair of fades then lifts them back to exactly these values.
        mypos = MySts.nowpos;
        enpos = EnSts.nowpos;
        // Squash: the user's body height eases from 1.0 to 0.75 while both charas sink by 17. Both
        // fades run in parallel for 0.15 and are awaited together by yielding on each handle.
        retwk[0] = StartCoroutine
        (
            NORVIRIX.Fade.FloatFade
            (
                (_t) =>
                {
                    MyBall.SetBodyScale( new Vector2( 1f, NORVIRIX.Fade.Lerp( 1.0f, 0.75f, _t, NORVIRIX.Easing.QuadOut ) ) );
                },
                0.15f
            )
        );
        retwk[1] = StartCoroutine
        (
            NORVIRIX.Fade.FloatFade
            (
                (_t) =>
                {
                    MySts.setNowPos( new Vector3( mypos.x, mypos.y - NORVIRIX.Fade.Lerp( 0f, 17.0f, _t, NORVIRIX.Easing.QuadOut ), mypos.z ) );
                    EnSts.setNowPos( new Vector3( enpos.x, enpos.y - NORVIRIX.Fade.Lerp( 0f, 17.0f, _t, NORVIRIX.Easing.QuadOut ), enpos.z ) );
                },
                0.15f
            )
        );

        foreach( var cr in retwk )
        { yield return cr; }
        
        // Rebound: body height eases back to 1.0 and both charas rise the 17 units again with
        // QuadIn.
        retwk[0] = StartCoroutine
        (
            NORVIRIX.Fade.FloatFade
            (
                (_t) =>
                {
                    MyBall.SetBodyScale( new Vector2( 1f, NORVIRIX.Fade.Lerp( 0.75f, 1.0f, _t, NORVIRIX.Easing.QuadOut ) ) );
                },
                0.15f
            )
        );
        retwk[1] = StartCoroutine
        (
            NORVIRIX.Fade.FloatFade
            (
                (_t) =>
                {
                    MySts.setNowPos( new Vector3( mypos.x, mypos.y - NORVIRIX.Fade.Lerp( 17.0f, 0f, _t, NORVIRIX.Easing.QuadIn ), mypos.z ) );
                    EnSts.setNowPos( new Vector3( enpos.x, enpos.y - NORVIRIX.Fade.Lerp( 17.0f, 0f, _t, NORVIRIX.Easing.QuadIn ), enpos.z ) );
                },
                0.15f
            )
        );

        foreach( var cr in retwk )
        { yield return cr; }

        EnBall.ChgChrIdleOFF();

        // Both balls get the same offset move from (0, 0) to (0, 900), with 3.0 as the last
        // argument, and their shadows scale out over 0.2.
        var _stPos = ( Vector3 )new Vector2( 0, 0 );
        var _edPos = ( Vector3 )new Vector2( 0, 900f );
        SoundManagerUI.Instance.PlaySE( SeId.SE_58 );
        
        //吹っ飛ばしておく
        MyBall.ChgChrIdleOFF();
        MyBall.SetOffsetMove( _stPos, _edPos, 3.0f );
        base.StartCoroutine( MyBall.ShadowScaleOut( 0.2f, 0.0f, 0.0f, 0.0f, NORVIRIX.Easing.Linear ) );
        EnBall.ChgChrIdleOFF();
        EnBall.SetOffsetMove( _stPos, _edPos, 3.0f );
        // The target's gauge is hidden only when ChkMyClientEnemy holds for it, and it is shown
        // again right after the hit lands.
        if( ChkMyClientEnemy(G_SklHitID) )
        { G_ChrLife[G_SklHitID].SetGuageDispOFF(); }

        base.StartCoroutine( EnBall.ShadowScaleOut( 0.2f, 0.0f, 0.0f, 0.0f, NORVIRIX.Easing.Linear ) );

        EnBall.ChgChrIdleOFF();
        // Polls once per fixed step. The loop keeps waiting only while both balls are not
        // CONF_READY, so it stops as soon as either one reports CONF_READY.
        while( MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY && EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY ) { yield return YieldInstructionCache.WaitForFixedUpdate; }

        // The cut-in is requested each fixed step until _StartCutin accepts it, then the coroutine
        // polls _WaitCutinEnd the same way.
        while ( !_StartCutin( 0, true ) ) { yield return YieldInstructionCache.WaitForFixedUpdate; }
        while ( !_WaitCutinEnd() ) { yield return YieldInstructionCache.WaitForFixedUpdate; }

        MyBall.ChgChrIdleOFF();
        EnBall.ChgChrIdleOFF();

        // CHR_USESTS_SKILL is set on the user and the target is switched to its damage pattern
        // before the fall-in starts.
        MySts.setStatusFlag( (ulong)ChrStatus.CHR_USESTS_SKILL );
        SetCharaPat( G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE );
        enpos = EnSts.nowpos;

        // Chooses the side from the target's x. With x >= 0, both fall in from x = -1000, the
        // target is tilted by -90, and they land at 300 + (150 - sizeH). Otherwise they come from
        // x = 1000 with a tilt of 90, the camera value becomes -150, and they land at -300 - (150
        // - sizeH). Example: sizeH = 50 and target x = 120 give a start of -1000 and an end of
        // 400.
        float _camera_move = 150f;
        float _start_x = 1000.0f;
        float _start_z = 90f;
        float _end_x = 0;
        if( enpos.x >= 0f )
        {
            _start_x *= -1f;
            _start_z *= -1f;
            _end_x = 300f + ( 150f - MySts.sizeH );
        }
        else
        {
            _camera_move *= -1f;
            _end_x = -300f - ( 150f - MySts.sizeH );
        }
        // The camera zoom is given 0.15, and the coroutine waits the same 0.15 before placing the
        // charas.
        RingCamera.ZoomInFree( _camera_move, 0f, 0.15f );

        yield return this.WaitForFixedSeconds( 0.15f );

        // Both charas are placed at the chosen start x and the target is tilted. One fixed step
        // then passes before the ball offsets are cleared and the shadows scale back in.
        MySts.setNowPos( new Vector3( _start_x, 1000.0f, 0f ) );
        EnSts.setNowPos( new Vector3( _start_x, 500.0f - EnSts.sizeH, 0f ) );
        EnBall.SetOffsetRotZ(_start_z);

        yield return YieldInstructionCache.WaitForFixedUpdate;

        MyBall.SetOffsetPos(Vector2.zero);
        EnBall.SetOffsetPos(Vector2.zero);

        base.StartCoroutine( MyBall.ShadowScaleIn( 0.1f, 0.0f, 0.0f, 0.0f, NORVIRIX.Easing.Linear ) );
        base.StartCoroutine( EnBall.ShadowScaleIn( 0.1f, 0.0f, 0.0f, 0.0f, NORVIRIX.Easing.Linear ) );

        // Fall-in over 0.5. x eases with QuadIn and y with QuadOut: the user goes from 500 to 85
        // and the target from 500 - sizeH to 85 - sizeH, so the target stays sizeH lower
        // throughout.
        yield return StartCoroutine
        (
            NORVIRIX.Fade.FloatFade
            (
                (_t) =>
                {
                    MySts.setNowPos( new Vector3( 
                                    NORVIRIX.Fade.Lerp( _start_x, _end_x, _t, NORVIRIX.Easing.QuadIn ),
                                    NORVIRIX.Fade.Lerp( 500.0f, 85.0f, _t, NORVIRIX.Easing.QuadOut ),
                                    MySts.nowpos.z ) );
                    EnSts.setNowPos( new Vector3( 
                                    NORVIRIX.Fade.Lerp( _start_x, _end_x, _t, NORVIRIX.Easing.QuadIn ),
                                    NORVIRIX.Fade.Lerp( 500.0f - EnSts.sizeH, 85.0f - EnSts.sizeH, _t, NORVIRIX.Easing.QuadOut  ),
                                    MySts.nowpos.z ) );
                },
                0.5f
            )
        );

        // _firetail_efec is destroyed only if present, and it is cleared so that later checks see
        // it as gone.
        if ( _firetail_efec != null )
        {
            UnityEngine.Object.Destroy( _firetail_efec );
            _firetail_efec = null;
        }

        // On impact, the sound, onomatopoeia, bound effect and hit effect all start before the
        // damage is computed.
        SoundManagerUI.Instance.PlaySE( SeId.SE_28 );
        _StartSkillOnomatopoeia( G_SklHitID, 30f, 50f, false );

        G_BoundEffect.SetBoundEx( 40.0, 0.5f, true, 15 );

        if( ChkMyClientEnemy(G_SklHitID) )
        { G_ChrLife[G_SklHitID].SetGuageDispON(); }

        //暫定で位置はひとまず相手の位置に
        _SetSkillHitEffect( G_SklUseID, G_SklHitID, EnSts.nowpos, 0.25f, false, tmpweak, MySts );

        // Damage for this last hit is computed from skldmg. The number shown is the returned total
        // minus the target's getSklDmage value; for example, 1200 - 200 shows 1000.
        alldmg = (int)ACTUAL_SP_UpdateDmage( G_SklHitID, G_SklUseID, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );

        int _bkupDamage = EnSts.getSklDmage();
        SetHitDmagePos( G_SklHitID, G_SklUseID, alldmg - _bkupDamage );

        int _EnHp = EnSts.getHitpoint();
        // A COM-controlled target at 0 HP or below that is not isLBoss is flagged
        // CHR_USESTS_DOWNDEAD. A non-COM target or an isLBoss target is not flagged here.
        if( ChkCharaCom( G_SklHitID ) && _EnHp <= 0 && !EnSts.isLBoss ) { EnSts.setStatusFlag( (ulong)ChrStatus.CHR_USESTS_DOWNDEAD ); }

        yield return this.WaitForFixedSeconds( 0.5f );

		// The user jumps from where it landed back to G_MainSmashStartPos, while spMobAnaStart
		// runs with the total damage and is awaited.
		MyBall.SetCommonJump(MySts.nowpos, G_MainSmashStartPos, 160.0f, 4.0f);

		yield return StartCoroutine(this.spMobAnaStart(alldmg));

        // Move speed is zeroed for the first 20 entries of the ring's character list, whichever
        // sides took part.
        for (var ii = 0; ii < 20; ii++)
        {
            G_Ring.ChrList[ii].setMoveSpd(0.0f);
        }

        MyBall.ChgChrIdleON();

        // Only a target that is alive, not dead and not leaving is slid back: to 300 - sizeH on
        // the right or -300 + sizeH on the left, with a LinearWave hop of sizeH in y. It is then
        // reset to its wait pattern and zero tilt. Otherwise the camera zooms out after a 0.5
        // wait, and the tilt is not reset here.
        if( EnSts.chkAliveChara() && !EnSts.chkDeadChara() && !EnSts.chkLeaveChara() )
        {
            RingCamera.ZoomOUT( 0.25f );

            enpos = EnSts.nowpos;
            if( enpos.x >= 0f )
            {
                yield return StartCoroutine
                (
                    NORVIRIX.Fade.FloatFade
                    (
                        (_t) =>
                        {
                            EnSts.setNowPos( new Vector3( NORVIRIX.Fade.Lerp( enpos.x , 300.0f - EnSts.sizeH, _t ), NikuMath.LerpWave( enpos.y , enpos.y + EnSts.sizeH, _t, NikuMath.EASINGWAVE.LinearWave ), enpos.z ) );
                        },
                        0.2f
                    )
                );
            }
            else
            {
                yield return StartCoroutine
                (
                    NORVIRIX.Fade.FloatFade
                    (
                        (_t) =>
                        {
                            EnSts.setNowPos( new Vector3( NORVIRIX.Fade.Lerp( enpos.x , -300.0f + EnSts.sizeH, _t ), NikuMath.LerpWave( enpos.y , enpos.y + EnSts.sizeH, _t, NikuMath.EASINGWAVE.LinearWave ), enpos.z ) );
                        },
                        0.2f
                    )
                );
            }

            yield return this.WaitForFixedSeconds( 0.2f );
            SetCharaPat( G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT );
            EnBall.SetOffsetRotZ(0f);
        }
        else
        {
            yield return this.WaitForFixedSeconds( 0.5f );
            RingCamera.ZoomOUT( 0.25f );
        }

        // Restores the effects hidden at the start for both sides, then the phase ends after a
        // further 0.3.
        AnotherEffectsDispOnOff( true, new List<int>() { G_SklHitID, G_SklUseID }, true );

        yield return this.WaitForFixedSeconds( 0.3f );

        SetPhaseSts( PHASE_STS.TURNEND );
    }

    /// <summary>
    /// Public entry that starts _PhaseSP_BremenSunset as a coroutine on this component and returns
    /// immediately.
    /// </summary>
    public void PhaseSP_BremenSunset()
    {
        StartCoroutine( _PhaseSP_BremenSunset() );
    }
}
