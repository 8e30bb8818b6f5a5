/*
 * Entry point and coroutine for a skill that lifts and throws the receiver, with state kept in a
 * HellBulletExpressInfo built from G_SklUseID and G_SklHitID. The coroutine waits for the end of
 * the frame, prepares, awaits the execute step, runs cleanup, then ends the turn.
 */
#define AT_USE_DEBUGLOG
using System.Collections;
using UnityEngine;


public partial class SeqBattle : UIBase
{
    public void PhaseSP_HellBulletExpress()
    {
        var execInfo = new HellBulletExpressInfo();
        execInfo.Initialize( G_SklUseID, G_SklHitID );
        StartCoroutine( _PhaseSP_HellBulletExpress( execInfo ) );
    }

    private IEnumerator _PhaseSP_HellBulletExpress( HellBulletExpressInfo execInfo )
    {
        yield return YieldInstructionCache.WaitForEndOfFrame;

        // 準備
        _HellBulletExpress_Preparation( execInfo );

        // 実働
        yield return _HellBulletExpress_Execute( execInfo );

        // 後始末
        _HellBulletExpress_Finish( execInfo );

        // TURNEND is set only after the directly yielded execute coroutine has completed and
        // cleanup has run.
        SetPhaseSts( PHASE_STS.TURNEND );
    }

    /// <summary>
    /// SP技の準備
    /// </summary>
    private void _HellBulletExpress_Preparation( HellBulletExpressInfo execInfo )
    {
        // The weak-point check picks the skill damage stored for later steps.
        execInfo.isWeakPoint = ChkHitWeak( G_SklHitID, G_SklUseID );
        execInfo.skillDmg = GetSkillDamageWeakCheck( G_SklHitID, execInfo.isWeakPoint );

        execInfo.AtkEffectsParam = new ChrStatus.ToggleEffectsParam();
        // The attacker's param has BackFire set to false, and its back fire is also stopped by a
        // separate BackFireOFF call. The receiver uses a default param.
        execInfo.AtkEffectsParam.BackFire = false;
        execInfo.atkStatus.ToggleAllEffects( false, execInfo.AtkEffectsParam );
        execInfo.atkBall.BackFireOFF();

        execInfo.RcvEffectsParam = new ChrStatus.ToggleEffectsParam();
        execInfo.rcvStatus.ToggleAllEffects( false, execInfo.RcvEffectsParam );
    }

    /// <summary>
    /// SP技の実働処理
    /// </summary>
    private IEnumerator _HellBulletExpress_Execute( HellBulletExpressInfo execInfo )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The receiver moves along the trajectory's angle at speed 6000 while the attacker is held
        // at speed 0.
        execInfo.rcvStatus.setMoveDir( execInfo.RcvTrajectory.GetAngle() );
        execInfo.rcvStatus.setMoveSpd( 6000 );
        execInfo.atkStatus.setMoveSpd( 0 );

        // ワールド効果全体のスロー
        StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false );

        yield return StartCoroutine( _HellBulletExpress_LiftEnemy( execInfo ) );

        // カットイン
        yield return StartCoroutine( StartToEndCutinCo( null, null, null ) );
        RingCamera.ZoomOUT( 0.25f );

        yield return StartCoroutine( _HellBulletExpress_ThrowEnemy( execInfo ) );

        // The final damage call passes 0 and 0. Its int result joins totalDamage, which goes to
        // spMobAnaStart, while the display shows 0.
        execInfo.totalDamage += ( int )ACTUAL_SP_UpdateDamageWithAddStatus( execInfo.rcvId, execInfo.atkId, 0, 0 );
        SetHitDmagePos( execInfo.rcvId, execInfo.atkId, 0, false, false, true );

        yield return StartCoroutine( spMobAnaStart( execInfo.totalDamage ) );
    }
}
