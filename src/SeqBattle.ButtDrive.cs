/*
 * Coroutines and helpers that stage a gas-blast skill between an attacker and a receiver. They all
 * share one ButtDriveInfo holding positions, statuses, effect objects, targets and the running
 * damage total. One path moves the attacker to within 420 units of the receiver, plays the head
 * effect and fires the gas; a fan hit check then fills targetList and a parallel list of aura
 * effects. Another path slides the attacker beside the receiver, spins it and jumps both off
 * screen, then shows hit effects on the receiver and every other listed target. ButtDriveExit
 * destroys the effects, empties both aura lists and restores what ButtDriveAllEffectsOnOff(false)
 * turned off.
 */
#define AT_USE_DEBUGLOG
using NORVIRIX;
using Beltelio;
using System.Collections;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    #region バトルドライブ

    /// <summary>
    /// Poses the attacker facing the receiver, using the same attackRot - 90 ball rotation as
    /// ButtDriveGassAttack. It then runs the attack head effect's sprite setup and hides the effect
    /// again. Finishes by returning the character at G_SklUseID to the wait pattern with zero
    /// rotation.
    /// </summary>
    private IEnumerator ButtDriveAttackPoseEffectCreate(ButtDriveInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        float attackRot = (float)NikuMath.GetPoint2Ang( _sklInfo.rcvPos, _sklInfo.atkPos );
        _sklInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.ATACK );
        _sklInfo.atkBall.SetOffsetRotZ( attackRot - 90f, false );

        _sklInfo.MiniCharaAttackHeadEffect.SetActive( true );
        // Active but parked at (3000, 3000) while the sprite setup coroutine runs on it;
        // ButtDriveGassAttack later moves it to the origin before showing it.
        _sklInfo.MiniCharaAttackHeadEffect.localPosition = Vector2.one * 3000f;
        yield return StartCoroutine( _sklInfo.MiniCharaAttackHeadEffect.script.SetSprite_InnerFinish() );

        _sklInfo.MiniCharaAttackHeadEffect.SetActive( false );

        SetCharaPat( G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT );
        G_ChrBall[G_SklUseID].SetOffsetRotZ( 0, false );
    }

    /// <summary>
    /// Teardown. Destroys the head, attack head and gas effects and every aura, then empties both
    /// aura lists, which ButtDriveGassAttackDamage appends to. After that, gauges, idle and back
    /// fire are restored for the attacker and receiver.
    /// </summary>
    private void ButtDriveExit( ButtDriveInfo _sklInfo )
    {
        _sklInfo.MiniCharaHeadEffect.SafeDestroy();
        _sklInfo.MiniCharaAttackHeadEffect.SafeDestroy();
        _sklInfo.GassEffect.SafeDestroy();

        foreach ( var targetInfo in _sklInfo.GassAuraEffectList )
        {
            targetInfo.SafeDestroy();
        }
        _sklInfo.GassAuraEffectList.Clear();
        _sklInfo.GassAuraPanelList.Clear();

        ButtDriveAllEffectsOnOff( true, _sklInfo.atkId, _sklInfo.rcvId );

        foreach ( var targetInfo in _sklInfo.targetList )
        {
            // Characters no longer alive keep whatever pattern they ended with; only survivors go
            // back to wait with zero rotation.
            if ( isChrAlive( targetInfo.HitId ) == false ) { continue; }

            targetInfo.HitStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
            targetInfo.HitBall.SetOffsetRotZ( 0, false );
        }
    }

    ///////////////
    // 攻撃フェイズ
    private IEnumerator ButtDriveAtkMove( ButtDriveInfo _sklInfo )
    {
        // Closes in only when needed, using a 0.2 s linear tween.
        yield return YieldInstructionCache.WaitForEndOfFrame;

        float distance = Vector2.Distance( _sklInfo.rcvPos, _sklInfo.atkPos );
        // The threshold is 420 plus the receiver's sizeH. For example, sizeH 60 gives 480, so an
        // attacker 450 away does not move.
        if ( distance <= 420f + _sklInfo.rcvStatus.sizeH ) { yield break; }  // 既に近いから近づかない

        float targetAngle = NikuMath.GetPoint2AngF( _sklInfo.atkPos, _sklInfo.rcvPos );
        Vector3 stPos = _sklInfo.atkPos;
        // The end point is rcvPos minus a 420-length vector along the attack angle. 420 is the
        // same reach passed to SPFanAreaHitCheck in ButtDriveGassAttackDamage.
        Vector3 edPos = _sklInfo.rcvPos - ( Vector3 )NikuMath.GetAng2Vect( 420f, targetAngle );

        yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
        {
            _sklInfo.atkStatus.setNowPos( NikuEase.Lerp( stPos, edPos, _t, NikuEase.EASING.Linear ), false );
        }, 0.2f ) );
    }

    /// <summary>
    /// Plays the head effect forward over 1 second while the attacker's ball vibrates at 1.0, waits
    /// for the animation to finish, then stops the vibration.
    /// </summary>
    private IEnumerator ButtDriveChangeColorCharaHead( ButtDriveInfo _sklInfo )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _sklInfo.MiniCharaHeadEffect.script.AnimationTime = 1f;
        _sklInfo.MiniCharaHeadEffect.SetActive( true );

        _sklInfo.atkBall.SetCharaVibe( 1.0f );
        _sklInfo.MiniCharaHeadEffect.script.AnimateForward();
        yield return _sklInfo.MiniCharaHeadEffect.script.WaitForAnimation();
        _sklInfo.atkBall.ClrCharaVibe();
    }

    /// <summary>
    /// Orients the attacker, swaps the head effect for the attack head effect at the origin, and
    /// shows the gas at atkPos. The gas is rotated attackRot + 90, which is 180 degrees from the
    /// ball's attackRot - 90. Damage is resolved only after Blow finishes, because that call builds
    /// the targetList and aura effects that the loop below reads.
    /// </summary>
    private IEnumerator ButtDriveGassAttack( ButtDriveInfo _sklInfo )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        float attackRot = (float)NikuMath.GetPoint2Ang( _sklInfo.rcvPos, _sklInfo.atkPos );
        _sklInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.ATACK );
        _sklInfo.atkBall.SetOffsetRotZ( attackRot - 90f, false );

        _sklInfo.MiniCharaHeadEffect.SetActive( false );

        _sklInfo.MiniCharaAttackHeadEffect.localPosition = Vector2.zero;
        _sklInfo.MiniCharaAttackHeadEffect.SetActive( true );

        _sklInfo.GassEffect.localPosition = _sklInfo.atkPos;
        _sklInfo.GassEffect.localRotation = Quaternion.Euler( Vector3.forward * ( attackRot + 90f ) );
        _sklInfo.GassEffect.SetActive( true );

        SoundManagerUI.Instance.PlaySE( SeId.SE_153 );
        yield return _sklInfo.GassEffect.script.Blow();
        ButtDriveGassAttackDamage( _sklInfo );

        // GassAuraEffectList[i] belongs to targetList[i]. This pairing relies on the aura list
        // being empty before the damage step appends one aura per target.
        for ( int i = 0; i < _sklInfo.targetList.Count; ++i )
        {
            if ( _sklInfo.targetList[i].HitId != _sklInfo.rcvId )
            {
                // Secondary targets get a 0.7-scale aura; the receiver keeps the prefab's scale.
                _sklInfo.GassAuraEffectList[i].localScale = new Vector3( 0.7f, 0.7f, 1f );
            }

            _sklInfo.GassAuraEffectList[i].localPosition = _sklInfo.targetList[i].HitStatus.nowpos;
            _sklInfo.GassAuraEffectList[i].SetActive( true );
        }

        // The reverse play is set to 0.25 s, and the gas fades only after it ends; both are hidden
        // afterwards.
        _sklInfo.MiniCharaAttackHeadEffect.script.AnimationTime = 0.25f;
        _sklInfo.MiniCharaAttackHeadEffect.script.AnimateReverse();
        yield return _sklInfo.MiniCharaAttackHeadEffect.script.WaitForAnimation();
        yield return _sklInfo.GassEffect.script.Fade();

        _sklInfo.MiniCharaAttackHeadEffect.SetActive( false );
        _sklInfo.GassEffect.SetActive( false );
    }

    /// <summary>
    /// Replaces targetList with the fan hit result around ArrowVector from atkPos, called with 30
    /// and 420. For each target it creates one GassAura effect and caches its child UIPanel, then
    /// applies damage.
    /// </summary>
    private void ButtDriveGassAttackDamage( ButtDriveInfo _sklInfo )
    {
        _sklInfo.targetList = SPFanAreaHitCheck( _sklInfo.atkId, _sklInfo.atkPos, ArrowVector, 30f, 420f );

        for ( int i = 0; i < _sklInfo.targetList.Count; ++i )
        {
            _sklInfo.GassAuraEffectList.Add( new SpSkillEffect<GameObject>( ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "GassAura", null ) );
            _sklInfo.GassAuraPanelList.Add( _sklInfo.GassAuraEffectList[i].obj.GetComponentInChildren<UIPanel>() );
        }
   
        foreach ( var targetInfo in _sklInfo.targetList )
        {
            int hitCount = 0;
            // The receiver is passed a count of 10, other targets 3. The int-cast result is added
            // to totalDamage and also shown as the hit number.
            if ( targetInfo.HitId == _sklInfo.rcvId )
            {
                hitCount = (int)BKUP_SP_UpdateDmage( targetInfo.HitId, _sklInfo.atkId, _sklInfo.hitDamage, 10 );
            }
            else
            {
                hitCount = (int)BKUP_SP_UpdateDmage( targetInfo.HitId, _sklInfo.atkId, _sklInfo.hitDamage, 3 );
            }

            _sklInfo.totalDamage += hitCount;

            SetHitDmagePos( targetInfo.HitId, _sklInfo.atkId, hitCount,false,false, true );
            targetInfo.HitStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );
            _SetSkillHitEffect( _sklInfo.atkId, targetInfo.HitId, targetInfo.HitStatus.nowpos, 0.25f, false, false, _sklInfo.atkStatus );
        }
    }

    ///////////////
    // 準備フェイズ
    private IEnumerator ButtDriveAttackBusterReady( ButtDriveInfo _sklInfo )
    {
        // Waits 0.3 s in the wait pose, slides beside the receiver over 0.3 s and pauses 0.2 s. It
        // then spins the receiver 180 degrees in 0.15 s, and both jump off screen together.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        /* 攻撃側準備 */
        _sklInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
        _sklInfo.atkBall.SetOffsetRotZ( 0, false );
        yield return this.WaitForFixedSeconds(0.3f);

        /* 攻撃時移動 */
        bool rcvRingLeftFlg = _sklInfo.rcvPos.x <= 0;  // true:左、false:右
        // A receiver at x ≤ 0 gets the attacker on its right, otherwise on its left. The offset is
        // 0.7 of the summed sizeH; sizes 50 and 70 put the attacker 84 units from rcvPos.
        Vector3 stPos = _sklInfo.atkPos;
        Vector3 edPos = _sklInfo.rcvPos + (rcvRingLeftFlg ? Vector3.right : Vector3.left) * ( _sklInfo.atkStatus.sizeH + _sklInfo.rcvStatus.sizeH ) * 0.7f;
        yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
        {
            _sklInfo.atkStatus.setNowPos( NikuEase.Lerp( stPos, edPos, _t, NikuEase.EASING.Linear ), false );
        }, 0.3f ) );
        yield return this.WaitForFixedSeconds(0.2f);

        /* 攻撃時画像回転 */
        yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
        {
            _sklInfo.rcvBall.SetOffsetRotZ( NikuEase.Lerp( 0f, 180f, _t, NikuEase.EASING.Linear ), false );
        }, 0.15f ) );

        // すり抜け移動
        var crList = new System.Collections.Generic.List<Coroutine>();
        // Both jumps start at once, and WaitForCoroutineGroup holds until the pair finishes. The
        // receiver's jump uses the damage pattern.
        crList.Add( CommonOffsetJumpOutOfScreen( _sklInfo.atkStatus ) );
        crList.Add( CommonOffsetJumpOutOfScreen( _sklInfo.rcvStatus, NIKU_ENUMS.DISPPAT.DMAGE, true ) );
        yield return this.WaitForCoroutineGroup( crList );
    }

    // ダメージ処理（エフェクト演出兼ねる）
    private IEnumerator ButtDriveUpdateDamage( ButtDriveInfo _sklInfo )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        float totalDmage = 0;
        var rcvStatus = _sklInfo.rcvStatus;
        
        /* 受領側ダメージ制御 */
        rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );
        // The receiver is passed a count of 10, and the result is shown and totalled. The light
        // effect is started without waiting; GassLight destroys itself after 0.5 s.
        totalDmage = BKUP_SP_UpdateDmage( _sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 10 );
        _sklInfo.totalDamage += (int)totalDmage;  // トータルのダメージ記録
        var light = Effect.CreateEffect<GassLight>(gUi);
        light.Initialize( rcvStatus.chrid );
        StartCoroutine( light.ExecEffCO() );  // 破片エフェクト（ライト部分）
        SetHitDmagePos( _sklInfo.rcvId, _sklInfo.atkId, (int)totalDmage, false, false,true );  // ダメージ制御
            
        /* 他キャラダメージ */
        foreach ( var targetInfo in _sklInfo.targetList )
        {
            // Other targets only get the damage pattern, an EnemySpHit effect, a hit effect and a
            // displayed 0. No damage call is made for them in this method.
            if ( targetInfo.HitId == _sklInfo.rcvId ) { continue; }  // 最初当てた、受領側は記録済みなので飛ばす

            targetInfo.HitStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );

            var enemySpHit = Effect.CreateEffect<EnemySpHit>(gUi);
            enemySpHit.Initialize(targetInfo.HitStatus.chrid);
            StartCoroutine( enemySpHit.ExecEffCO() );

            _SetSkillHitEffect( _sklInfo.atkId, targetInfo.HitStatus.chrid, targetInfo.HitStatus.nowpos, 0, false, false, _sklInfo.atkStatus );

            SetHitDmagePos(targetInfo.HitId, _sklInfo.atkId, 0, false, false, true);
        }
    }

    /// <summary>バトルドライブのカットイン前の諸々の処理を行っていく</summary>
    private void ButtDriveAllEffectsOnOff( bool _b, params int[] _ids )
    {
        // Each id indexes G_Ring.ChrList and G_ChrBall directly, so it must be valid in both.
        // false hides the jump effect, boss fire, life gauge, idle and back fire; true restores
        // them, as ButtDriveExit does.
        foreach ( var id in _ids )
        {
            var chrStatus = G_Ring.ChrList[id];
            var chrBall = G_ChrBall[id];

            _DispSpChrEffectJump( _b, id );
            chrBall._DispBossFire( _b );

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

    #endregion

    /// <summary>バトルドライブのエフェクトを置く親（リング座標のパーティクル層）</summary>
    private GameObject gUi { get { return ParticleEffect.Instance.gameObject; } }

    /// <summary>
    /// ガスを受けたキャラに出る破片エフェクト（ライト部分）。キャラの位置に出て、表示時間が過ぎると
    /// 自分を消す。絵は空のプレースホルダ。
    /// </summary>
    private class GassLight : MonoBehaviour
    {
        /// <summary>
        /// Fixed-time seconds before the object destroys itself; EnemySpHit inherits this value.
        /// </summary>
        private const float PlayTime = 0.5f;

        public void Initialize( int _chrId )
        {
            transform.localPosition = GetChrStatus( _chrId ).nowpos;
        }

        public IEnumerator ExecEffCO()
        {
            yield return this.WaitForFixedSeconds( PlayTime );
            Destroy( gameObject );
        }
    }

    /// <summary>
    /// 巻き込まれた敵に出るヒットエフェクト。キャラの位置に出て、表示時間が過ぎると自分を消す。
    /// 絵は空のプレースホルダ。
    /// </summary>
    private class EnemySpHit : GassLight
    {
    }
}
