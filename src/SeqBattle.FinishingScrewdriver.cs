/*
 * Runs a finishing skill as a chain of coroutines sharing one FinishingScrewdriverInfo. That
 * object holds the ids, statuses, attack angle, effect objects, other targets and damage total.
 * FinishingScrewdriverMain runs setup; if it returns false, Main tears down and ends the turn at
 * once. Otherwise it awaits, in order, the charge, the drill hits, the slash hits and the final
 * blow, then passes totalDamage to spMobAnaStart. During the charge, other targets touched along
 * the line take damage once per contact. The final blow damages the receiver and every other
 * target with skill damage recorded. FinishingScrewdriverExit then restores pose and effects.
 */
#define AT_USE_DEBUGLOG
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    #region フィニッシュスクリュードライバー

    /// <summary>フィニッシュスクリュードライバーの開始ポイント</summary>
    public void FinishingScrewdriverStart()
    {
        // Public entry point; the sequence runs as a coroutine so it spreads over frames.
        StartCoroutine( FinishingScrewdriverMain() );
    }

    /// <summary>フィニッシュスクリュードライバーの着弾位置を表示/非表示する。</summary>
    public void FinishingScrewdriverSkillArrow( bool _firstFlag )
    {
        // Delegates to _UpdateTagergetArrow with the same flag.
        _UpdateTagergetArrow( _firstFlag );
    }

    /// <summary>フィニッシュスクリュードライバーの本体</summary>
    private IEnumerator FinishingScrewdriverMain()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The ids are read from G_SklUseID and G_SklHitID one fixed update after the start call.
        var sklInfo = new FinishingScrewdriverInfo( G_SklUseID, G_SklHitID );

        // On failure, Exit still runs before TURNEND. This restores the effect visibility, idle
        // and back fire that Setup had switched off.
        if ( FinishingScrewdriverSetup( sklInfo ) == false ) 
        { 
            FinishingScrewdriverExit( sklInfo );
            SetPhaseSts( PHASE_STS.TURNEND );
            yield break;
        }

        yield return StartCoroutine( FinishingScrewdriverMoveAttack( sklInfo ) );  // 高速移動中
        yield return StartCoroutine( FinishingScrewdriverDorilAttack( sklInfo ) );  // ドリル攻撃
        yield return StartCoroutine( FinishingScrewdriverThrashAttack( sklInfo ) );  // 削る攻撃
        yield return StartCoroutine( FinishingScrewdriverFinalAttack( sklInfo ) );  // 本体攻撃

        // FinalAttack starts its blood coroutine without waiting, so this 0.5 s pause is the only
        // gap before the tally.
        yield return this.WaitForFixedSeconds(0.5f);
        yield return StartCoroutine( spMobAnaStart( sklInfo.totalDamage ) );

        FinishingScrewdriverExit( sklInfo );
        SetPhaseSts( PHASE_STS.TURNEND );
    }

    /// <summary>
    /// 事前準備
    /// エフェクト出したり、攻撃対象を生成したり、移動先を設定したり、色々やる
    /// </summary>
    private bool FinishingScrewdriverSetup( FinishingScrewdriverInfo _sklInfo )
    {
        StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false ); // 画面全体の固まりが起きる

        // atkAngle points from the attacker to the receiver. onoOffset is 120 units in the
        // opposite direction (atkAngle + 180) and is used for every onomatopoeia.
        _sklInfo.atkAngle = NikuMath.GetPoint2Ang( _sklInfo.atkStatus.nowpos2, _sklInfo.rcvStatus.nowpos2 );
        _sklInfo.onoOffset = NikuMath.GetAng2Vect( 120f, _sklInfo.atkAngle + 180f );

        _DispSpChrEffectJump( false, _sklInfo.atkId, _sklInfo.rcvId );
        FinishingScrewdriverChangeEffect( false, _sklInfo.atkId, _sklInfo.rcvId );

        // The other targets are characters isTargetChr accepts, excluding summons and the
        // receiver's id. The charge and the final blow only consider this list.
        if ( ( _sklInfo.otherChrList = G_Ring.ChrList.FindAll( aChrStatus=>
            { return aChrStatus.isTargetChr() && !aChrStatus.chkSummonsChara() && aChrStatus.getChrid() != _sklInfo.rcvId; } )
            ) == null ) { return false; }

        // 血液エフェクトを取得
        _sklInfo.bloodPrefab = _GetSpCommonEffectPrefab( _blood_effect_name );
        _sklInfo.bloodPrefabL = _GetSpCommonEffectPrefab( "Particle_Blood_L" );

        #region クリエーション
        // Each effect is checked right after creation, and a missing script makes Setup return
        // false. The crow effect hangs on the attacker ball's head transform; the slash effect and
        // white fade go under the particle layer.
        _sklInfo.crowEffect = new SpSkillEffect<FinishingScrewdriverEffect>( _sklInfo.atkBall.G_BallHeadTrn.gameObject, 
            SpSkillEffectPrefabType.Main );
        if ( _sklInfo.crowEffect.script == null ) { return false; }
        _sklInfo.crowEffect.script.Setup( true );

        _sklInfo.slashEffect = new SpSkillEffect<FinishingScrewdriverEffect>( ParticleEffect.Instance.gameObject,
            SpSkillEffectPrefabType.Main );
        if ( _sklInfo.slashEffect.script == null ) { return false; }
        _sklInfo.slashEffect.script.Setup( false );

        _sklInfo.whiteFade = new SpSkillEffect<ColorObject>( ParticleEffect.Instance.gameObject, 
            SpSkillEffectPrefabType.Common, "WhiteOut" );
        if ( _sklInfo.whiteFade.script == null ) { return false; }
        // The white fade starts invisible; FinalAttack flashes it to 1 and back to 0.
        _sklInfo.whiteFade.script.alpha = 0f;
        #endregion

        // SKLEXECWAIT is set only when every check above has passed.
        SetPhaseSts( PHASE_STS.SKLEXECWAIT );
        return true;
    }

    private void FinishingScrewdriverExit( FinishingScrewdriverInfo _sklInfo )
    {
        _sklInfo.bloodPrefab = null;
        _sklInfo.bloodPrefabL = null;

        _sklInfo.whiteFade.SafeDestroy();
        _sklInfo.crowEffect.SafeDestroy();
        _sklInfo.slashEffect.SafeDestroy();

        _sklInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
        _sklInfo.atkBall.SetOffsetRotZ( 0, false );

        _DispSpChrEffectJump( true, _sklInfo.atkId, _sklInfo.rcvId );
        FinishingScrewdriverChangeEffect( true, _sklInfo.atkId, _sklInfo.rcvId );
    }

    /// <summary>
    /// Same toggles as ButtDriveAllEffectsOnOff, minus the jump effect and boss fire. Callers
    /// switch those separately with _DispSpChrEffectJump.
    /// </summary>
    private void FinishingScrewdriverChangeEffect( bool _b, params int[] _ids )
    {
        foreach ( var id in _ids )
        {
            var chrStatus = G_Ring.ChrList[id];
            var chrBall   = G_ChrBall[id];

            if ( _b )
            {
                chrStatus.ShowLifeGaugeIfMyClientEnemy();
                chrBall.ChgChrIdleON();
                chrBall.BackFireReStart();
            }
            else
            {
                chrStatus.HideLifeGaugeIfMyClientEnemy();
                chrBall.ChgChrIdleOFF();
                chrBall.BackFireStop();
            }
        }
    }

    /// <summary>
    /// 突撃移動
    /// </summary>
    private IEnumerator FinishingScrewdriverMoveAttack( FinishingScrewdriverInfo _sklInfo )
    {
        // The attacker's ball is rotated atkAngle + 90 to face the receiver, with the drill effect
        // in its CT pattern.
        _sklInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.ATACK );
        _sklInfo.atkBall.SetOffsetRotZ( (float)( _sklInfo.atkAngle + 90f ), false ); 

        _sklInfo.crowEffect.SetActive( true );
        _sklInfo.crowEffect.script.AnimationPlay( FinishingScrewdriverEffect.THRASHPAT.CT );  // ドリル起動

        // 相手に近づくまで進む
        double moveLength = ( _sklInfo.rcvStatus.nowpos2 - _sklInfo.atkStatus.nowpos2 ).magnitude;
        // The travel distance is the centre distance minus both sizeH, so the attacker stops at
        // contact. For example, centres 300 apart with sizes 50 and 50 give 200. The loop then
        // places the attacker at 0, 6, ..., 198 over 34 fixed updates, checking for passing hits
        // before each move, and the line after the loop snaps it to 200. If the two already
        // overlap, the length is negative, the loop never runs and the snap uses that negative
        // length.
        moveLength -= ( _sklInfo.atkStatus.sizeH + _sklInfo.rcvStatus.sizeH );
        G_BoundEffect.SetBoundEndless( 2 );  // 鼓動エフェクト開始
        Vector3 startPos = _sklInfo.atkStatus.nowpos;
        float tmpLength = 0;
        while ( moveLength >= tmpLength )
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;

            FinishingScrewdriverHitCheckOther( _sklInfo );  // 通過していく対象を攻撃
            _sklInfo.atkStatus.setNowPos( startPos + (Vector3)NikuMath.GetAng2Vect( tmpLength, _sklInfo.atkAngle ), false );
            tmpLength += 6;
        }

        _sklInfo.atkStatus.setNowPos( startPos + (Vector3)NikuMath.GetAng2Vect( moveLength, _sklInfo.atkAngle ), false );
        G_BoundEffect.SetBoundFinish();  // 鼓動終了
    }

    /// <summary>
    /// ドリル
    /// </summary>
    private IEnumerator FinishingScrewdriverDorilAttack( FinishingScrewdriverInfo _sklInfo )
    {
        // Three drill hits 0.5 s apart on the receiver, each passed a count of 3 with SE_33 and an
        // onomatopoeia. Blood spawns only on hits 0 and 2 (i % 2 == 0).
        yield return YieldInstructionCache.WaitForFixedUpdate;

        G_BoundEffect.SetBoundEndless( 4 );  // 鼓動エフェクト開始

        _sklInfo.rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );
        _sklInfo.atkBall.SetCharaVibe( 1.2f );  // 振動開始
        _sklInfo.rcvBall.SetCharaVibe( 1.2f );

        float bloodAngle = (float)( _sklInfo.atkAngle - 90f );
        for ( int i = 0; i < 3; ++i )
        {
            if ( i % 2 == 0 )  base.StartCoroutine( FinishingScrewdriverBlood( _sklInfo, _sklInfo.rcvStatus.nowpos, bloodAngle, false ) );
            HitManager.setHit( _sklInfo.atkId, _sklInfo.rcvStatus.chrid, _sklInfo.rcvStatus.nowpos );

            FinishingScrewdriverHitOther( _sklInfo, _sklInfo.rcvStatus, 3, SeId.SE_33 );
            FinishingScrewdriverOnomatope( _sklInfo );
            yield return this.WaitForFixedSeconds(0.5f);
        }

        _sklInfo.atkBall.ClrCharaVibe();  // 振動終了
        _sklInfo.rcvBall.ClrCharaVibe();
        G_BoundEffect.SetBoundFinish();  // 鼓動終了
        // The drill effect is hidden here, so the slash phase shows only the slash effect.
        _sklInfo.crowEffect.SetActive( false );  // クロウ終了

        yield return this.WaitForFixedSeconds(0.3f);
    }

    /// <summary>
    /// 削る
    /// </summary>
    private IEnumerator FinishingScrewdriverThrashAttack( FinishingScrewdriverInfo _sklInfo )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        G_BoundEffect.SetBoundEndless( 5 );  // 鼓動エフェクト開始
        _sklInfo.rcvBall.SetCharaVibe( 1.2f );  // 振動開始

        _sklInfo.slashEffect.SetActive( true );
        FinishingScrewdriverOnomatope( _sklInfo );
        // The slash effect sits 15 units above the receiver. The loop plays THRASHPAT values 0, 1
        // and 2 in turn, one hit every 0.25 s, each with a count of 3 and SE_33.
        _sklInfo.slashEffect.localPosition = _sklInfo.rcvStatus.nowpos + Vector3.up * 15f;

        for ( int i = 0; i < 3; ++i )
        {
            _sklInfo.slashEffect.script.AnimationPlay( (FinishingScrewdriverEffect.THRASHPAT)i );

            HitManager.setHit( _sklInfo.atkId, _sklInfo.rcvStatus.chrid, _sklInfo.rcvStatus.nowpos );
            FinishingScrewdriverHitOther( _sklInfo, _sklInfo.rcvStatus, 3, SeId.SE_33 );

            yield return this.WaitForFixedSeconds(0.25f);
        }

        _sklInfo.rcvBall.ClrCharaVibe();
        G_BoundEffect.SetBoundFinish();  // 鼓動終了
    }

    /// <summary>
    /// 本体
    /// </summary>
    private IEnumerator FinishingScrewdriverFinalAttack( FinishingScrewdriverInfo _sklInfo )
    {
        // The white fade shows at full alpha for 0.2 s while the attacker returns to the wait
        // pose, then clears.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _sklInfo.whiteFade.SetActive( true );
        if ( _sklInfo.whiteFade.script != null ) { _sklInfo.whiteFade.script.alpha = 1f; }

        _sklInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
        _sklInfo.atkBall.SetOffsetRotZ( 0, false );
        yield return this.WaitForFixedSeconds(0.2f);

        if ( _sklInfo.whiteFade.script != null ) { _sklInfo.whiteFade.script.alpha = 0f; }

        // The large blood at angle 180 is not awaited; damage is applied in the same step.
        base.StartCoroutine( FinishingScrewdriverBlood( _sklInfo, _sklInfo.rcvStatus.nowpos, 180, true ) );

        FinishingScrewdriverDamage( _sklInfo );
    }

    /// <summary>
    /// 血しぶきエフェクト
    /// </summary>
    private IEnumerator FinishingScrewdriverBlood( FinishingScrewdriverInfo _sklInfo, 
        Vector3 _pos, float _angle, bool _sizeL )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Spawns the large or normal prefab and places it at _pos, rotated _angle about z, under
        // the receiver ball's parent. Destroy with delay 2 removes it after 2 seconds; callers do
        // not wait for this coroutine's own 2 s pause.
        var bloodEffect = Instantiate( _sizeL ? _sklInfo.bloodPrefabL : _sklInfo.bloodPrefab, 
            Vector3.zero, Quaternion.LookRotation( Vector3.forward ) ) as GameObject;
        if ( bloodEffect == null ) { yield break; }
        bloodEffect.transform.parent = _sklInfo.rcvBall.transform.parent;  // 敵の画像の子にする(深度をいじらないため)
        bloodEffect.transform.localScale = Vector3.one;
        bloodEffect.transform.localPosition = _pos;
        bloodEffect.transform.localEulerAngles = Vector3.forward * _angle;
        bloodEffect.SetActive( true );
        UnityEngine.Object.Destroy( bloodEffect, 2 );

        yield return this.WaitForFixedSeconds(2f);
    }

    /// <summary>
    /// オノマトペの表示
    /// </summary>
    private void FinishingScrewdriverOnomatope( FinishingScrewdriverInfo _sklInfo )
    {
        // Onomatopoeia for the attacker at onoOffset, with 0.8 passed for both trailing values.
        _StartSkillOnomatopoeia( _sklInfo.atkId, _sklInfo.onoOffset.x, _sklInfo.onoOffset.y, true, 0.8f, 0.8f );
    }

    /// <summary>
    /// 直線距離に存在する対象（敵味方両方）に攻撃（座標は相手の座標）
    /// </summary>
    private void FinishingScrewdriverHitCheckOther( FinishingScrewdriverInfo _sklInfo )
    {
        Vector2 atkPos = _sklInfo.atkStatus.nowpos2;
        float atkSize = _sklInfo.atkStatus.sizeH;

        foreach ( var targetChr in _sklInfo.otherChrList )
        {
            // Contact means the centres are within the summed sizeH; sizes 40 and 50 touch at 90
            // or less.
            if ( ( targetChr.nowpos2 - atkPos ).magnitude <= targetChr.sizeH + atkSize )  // ふれてる
            {
                if ( HitManager.chkHit( _sklInfo.atkId, targetChr.chrid ) ) { continue; }  // 既に攻撃済みだったら飛ばす

                // The hit is marked at the attacker's current position. A passing hit uses a count
                // of 10 and SE_29, against 3 in the drill and slash phases, and knocks the target
                // back.
                HitManager.setHit( _sklInfo.atkId, targetChr.chrid, atkPos );

                base.StartCoroutine( FinishingScrewdriverBlood( _sklInfo, targetChr.nowpos, (float)( _sklInfo.atkAngle - 90f ), false ) );

                FinishingScrewdriverOnomatope( _sklInfo );
                FinishingScrewdriverHitOther( _sklInfo, targetChr, 10, SeId.SE_29 );

                targetChr.chrBall.SetKnockBack();
            }
            else
            {
                HitManager.clrHit( _sklInfo.atkId, targetChr.chrid );  // 外部にいるったら攻撃できるように解除
            }
        }
    }

    /// <summary>
    /// 攻撃を受けた方の処理
    /// </summary>
    private int FinishingScrewdriverHitOther( FinishingScrewdriverInfo _sklInfo, 
        ChrStatus _rcvchr, int _count, SeId _seid )
    {
        // Shared hit handler. It plays _seid, shows the hit effect and applies GetSkillDmage with
        // _count. It then shows the int-cast result and returns it.
        SoundManagerUI.Instance.PlaySE( _seid );

        _SetSkillHitEffect( _sklInfo.atkId, _rcvchr.chrid, _rcvchr.nowpos,
            0.25f, false, false, _sklInfo.atkStatus );

        int hitCount = (int)BKUP_SP_UpdateDmage( _rcvchr.chrid, _sklInfo.atkId, (int)GetSkillDmage( _rcvchr.chrid ), _count );
        SetHitDmagePos( _rcvchr.chrid, _sklInfo.atkId, hitCount, false, false, true );

        return hitCount;
    }

    /// <summary>
    /// とどめをさす対象にダメージ
    /// </summary>
    private void FinishingScrewdriverDamage( FinishingScrewdriverInfo _sklInfo )
    {
        SoundManagerUI.Instance.PlaySE( SeId.SE_33 );

        _SetSkillHitEffect( _sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos,
            0.25f, false, false, _sklInfo.atkStatus );

        // 直線上の敵（かつ既に攻撃をうけたやつ）はHP0にする
        foreach ( var targetChr in _sklInfo.otherChrList )
        {
            // Only other targets with skill damage already recorded get this extra call, with 0
            // and 0. Its int result is added to totalDamage without a damage display.
            if ( targetChr.getSklDmage() > 0 )
            {
                _sklInfo.totalDamage += ( int )ACTUAL_SP_UpdateDamageWithAddStatus( targetChr.chrid, _sklInfo.atkId, 0, 0 );
            }
        }
        
        // とどめさす対象
        int oldRcvHp = _sklInfo.rcvStatus.getSklDmage();  // 以前のダメージ(100死対策)
        // The result is treated as the receiver's cumulative skill damage, so only the change is
        // shown and totalled. For example, 1200 recorded before and a result of 5000 shows and
        // adds 3800.
        int rcvDmage = (int)ACTUAL_SP_UpdateDamageWithAddStatus( _sklInfo.rcvId, _sklInfo.atkId, (int)GetSkillDmage( _sklInfo.rcvId ), 2 ); // 現在のダメージ

        _sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        SetHitDmagePos( _sklInfo.rcvId, _sklInfo.atkId, rcvDmage - oldRcvHp, false, false, true );
        _sklInfo.totalDamage += ( rcvDmage - oldRcvHp );
    }

    #endregion
}
