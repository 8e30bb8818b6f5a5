/*
 * Starts each combo move for player-side and enemy-side characters and resolves the hits that
 * several of those moves deal. Player start methods are public wrappers over private bodies that
 * usually record the combo with setComboDataUse, raise the used count and hand the motion to the
 * character's ChrBall. Most enemy variants set status flag 8388608ul instead of recording the
 * combo. The range-scanning hit checks walk character slots 0 to 19 in G_Ring.ChrList, skip
 * non-targets and characters running a counter, and test distance. On contact they run
 * GetComboDmage, the hit effect, HitManager.setHit, a damage update, the damage display and
 * knockback. HitManager is the shared state: its record is cleared when a target is out of range
 * and set on contact, keyed by character id or, for bullets, by 20 plus the bullet id.
 */
using System;
using UnityEngine;
using Beltelio;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Starts a flying drop kick for a player character. It picks the nearest of the four posts in
    /// COMBO_DATA.ComboPostArea, records the combo use, slows the mover and launches the kick
    /// toward that post. It always returns true.
    /// </summary>
    private bool  _ComboFlyingAttackStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{

        float x = G_Ring.ChrList[_myid].nowpos.x;
        float y = G_Ring.ChrList[_myid].nowpos.y;

        // Holds the straight-line distance from the character's current position to each of the
        // four posts, indexed to match the ROPEINF value cast below.
        double[] a = new double[4];

        for (int id = 0; id < 4; id++)
        {
            float xx = x - COMBO_DATA.ComboPostArea[id].x;
            float yy = y - COMBO_DATA.ComboPostArea[id].y;
            a[id] = System.Math.Sqrt((xx * xx) + (yy * yy));
        }

        int score = 0;
        double n;
        n = a[score];

        // A linear minimum search. Because the test is strict, ties keep the lower index. Example:
        // distances {12, 5, 9, 5} start with n=12, then take 5 at id 1; neither id 2 (9) nor id 3
        // (5) beats it, so score ends as 1.
        for (int id = 1; id < 4; id++)
        {
            if (n > a[id])
            {
                n = a[id];
                score = id;
            }
        }
		
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid );
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
        // Speed during the kick is a tenth of the base speed, and the base speed depends on break
        // mode. For example, a base speed of 50 gives 5.
        double spd_devisor = 10;
        G_Ring.ChrList[_myid].setMoveSpd(RingCashManager.GetCharaBaseSpd(_myid, G_Ring.ChrList[_myid].isBreakOn) / spd_devisor);

        // AztecaRush has its own drop-kick setup, and every other type uses the generic one. Both
        // receive the nearest post index as a ROPEINF value.
        if ( _combo_type == Niku.Models.Data.ComboData.Type.AztecaRush )
        {
            G_ChrBall[_myid].SetCombo_AztecaRush_DropKick(_myid, (NIKU_ENUMS.ROPEINF)score);
        }
        else
        { 
            G_ChrBall[_myid].SetCombo_DropKick(_myid, (NIKU_ENUMS.ROPEINF)score);    
        }
		
		return true;
	}

    public void EnemyComboFlyingAttackStart(int tmpmyid, Niku.Models.Data.ComboData.Type _combo_type)
    {   
        _EnemyComboFlyingAttackStart(tmpmyid, _combo_type);
    }
    /// <summary>
    /// Runs the same nearest-post search and slowed drop kick as the player version. It does not
    /// call setComboDataUse; it only raises the used count before setting speed and motion.
    /// </summary>
    private void _EnemyComboFlyingAttackStart(int tmpmyid, Niku.Models.Data.ComboData.Type _combo_type)
    {

        float x = G_Ring.ChrList[tmpmyid].nowpos.x;
        float y = G_Ring.ChrList[tmpmyid].nowpos.y;

        double[] a = new double[4];

        for (int id = 0; id < 4; id++)
        {
            float xx = x - COMBO_DATA.ComboPostArea[id].x;
            float yy = y - COMBO_DATA.ComboPostArea[id].y;
            a[id] = System.Math.Sqrt((xx * xx) + (yy * yy));
        }

        int score = 0;
        double n;
        n = a[score];

        for (int id = 1; id < 4; id++)
        {
            if (n > a[id])
            {
                n = a[id];
                score = id;
            }
        }

        G_Ring.ChrList[tmpmyid].IncrementComboUsedCount();
        double spd_devisor = 10;
        G_Ring.ChrList[tmpmyid].setMoveSpd(RingCashManager.GetCharaBaseSpd(tmpmyid, G_Ring.ChrList[tmpmyid].isBreakOn) / spd_devisor);


        if (_combo_type == Niku.Models.Data.ComboData.Type.AztecaRush)
        {
            G_ChrBall[tmpmyid].SetCombo_AztecaRush_DropKick(tmpmyid, (NIKU_ENUMS.ROPEINF)score);       
        }
        else
        {
            G_ChrBall[tmpmyid].SetCombo_DropKick(tmpmyid, (NIKU_ENUMS.ROPEINF)score);       
        }

        
    }

    /// <summary>
    /// Applies poison needle elbow hits from one attacker to every eligible slot from 0 to 19 that
    /// is within contact range, and also poisons each target it hits.
    /// </summary>
    public void _PoisonNeedleElbowAttackHitCheck(int _atkid)
    {
        ChrStatus atk_status = G_Ring.ChrList[_atkid];

        for (int tmpid = 0; tmpid < 20; ++tmpid)
        {
            ChrStatus status = G_Ring.ChrList[tmpid];
            if (!status.isTargetChr())
            {
                continue;
            }

            if (status.isInCounterExe) continue;

            // Targets that already have a hit record for this attacker are skipped ahead of the
            // range test, so a standing contact is not damaged twice.
            if (HitManager.chkHit(_atkid, tmpid)) continue;

            // 二体の同じ座標に円を描き、座標が重なった円上の点（X,Y）に
            double distance = Vector2.Distance(status.nowpos2, atk_status.nowpos2);
            // The contact radius is the sum of both sizeH values. With 60 each it is 120, so a
            // target 130 away misses and its record is cleared.
            double _hiteArea = atk_status.sizeH + status.sizeH;
            // 例えば　X座標には当たったけど、Y座標が対象から逸れて１２０より大きかったという場合や、
            // どちらの円もまったく重なっていないという場合は当たりはしない
            if (distance > _hiteArea)
            {
                HitManager.clrHit(_atkid, tmpid);
                continue;
            }

            bool _hit_weak = false;
            // GetComboDmage fills _hit_weak, which then selects the weak-hit effect. The flag is
            // reset to false for each target, so one target's weak hit does not carry over to the
            // next.
            int _dmage = (int)GetComboDmage(_atkid, tmpid, ref _hit_weak, true);

            SetComboHitEffect(_atkid, tmpid, status.nowpos2, _hit_weak, status);

            HitManager.setHit(_atkid, tmpid, status.nowpos2);
            atk_status.setStatusFlag(524288ul);

            // The displayed damage and the poison effect both use the value after
            // COMBO_UpdateDmage, not the raw value.
            _dmage = (int)COMBO_UpdateDmage(tmpid, _atkid, _dmage);

            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25);

            SetHitDmagePos(tmpid, _atkid, _dmage, true);
            G_ChrBall[tmpid].SetKnockBack();

            HitStop.Instance.SetHitStopRaw(_atkid, 0.03f);

            // The poison icon effect goes on the target with 3 and the updated damage, tagged with
            // the current G_PhaseID.
            G_ChrBall[tmpid].SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.POISON, 3, _dmage, false, G_Ring.G_PhaseID);
        }
    }
    
    /// <summary>
    /// Public wrapper that returns the private result, which is always true.
    /// </summary>
    public bool ComboBoundAttackStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
    {
        return _ComboBoundAttackStart( _myid, _combo_type );
    }
    private bool _ComboBoundAttackStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
    {
        G_Ring.ChrList[ _myid ].setComboDataUse( _combo_type, _myid );
        G_Ring.ChrList[ _myid ].IncrementComboUsedCount();

        // The bounce direction comes from the move direction of the character at G_Ring.G_PhaseID,
        // not from the entry for _myid.
        G_ChrBall[_myid].SetCombo_BoundAtack( G_Ring.ChrList[G_Ring.G_PhaseID].getMoveDir(), _combo_type );

        return true;
    }

    public bool ComboSpreadAttackStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
    {
        return _ComboSpreadAttackStart( _myid, _combo_type );
    }
    private bool _ComboSpreadAttackStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
    {
        G_Ring.ChrList[ _myid ].setComboDataUse( _combo_type, _myid );
        G_Ring.ChrList[ _myid ].IncrementComboUsedCount();

		G_ChrBall[_myid].SetCombo_SpreadAttack();
        return true;
    }

    public void EnemyComboSpreadAttackStart( int tmpmyid )
    {
        _EnemyComboSpreadAttackStart(tmpmyid);
    }
    /// <summary>
    /// Enemy spread attack: the status flag takes the place of setComboDataUse and
    /// IncrementComboUsedCount before the same motion starts.
    /// </summary>
    private void _EnemyComboSpreadAttackStart(int tmpmyid)
    {
        G_Ring.ChrList[tmpmyid].setStatusFlag( 8388608ul );
		G_ChrBall[tmpmyid].SetCombo_SpreadAttack();
    }

    public bool ComboPowerupStart(int _myid, int _hitid, Niku.Models.Data.ComboData.Type _combo_type)
    {
        return _ComboPowerupStart(_myid, _hitid, _combo_type);
    }

    /// <summary>
    /// Buffs another character, _hitid. Nothing is recorded and false is returned unless
    /// ChkBuffPowerComboCoef on that target returns true, so a rejected buff leaves the user's
    /// combo state unchanged.
    /// </summary>
    private bool _ComboPowerupStart(int _myid, int _hitid, Niku.Models.Data.ComboData.Type _combo_type)
    {

        if ( G_Ring.ChrList[_hitid].ChkBuffPowerComboCoef() )
        {
            G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
            G_Ring.ChrList[_myid].IncrementComboUsedCount();

            // The coefficient comes from stage data for the user, _myid, and is stored on the
            // target as a shielded_float.
            G_Ring.ChrList[_hitid].SetBuffPowerComboCoef( (shielded_float)StageDataManager.Instance.GetCharaComboRateA(_myid) );

            StartCoroutine(G_ChrBall[_hitid].PowerUpEffectOn(true, false, false, RingCashManager.GetCharaSize(_hitid), false));

            // The user enters combo wait only after the target's power-up effect coroutine has
            // started.
            G_ChrBall[_myid].SetComboWait();
            return true;
        }
        return false;
    }

    public bool ComboSpeedupStart(int _myid, int _hitid, Niku.Models.Data.ComboData.Type _combo_type)
    {
        return _ComboSpeedupStart(_myid, _hitid, _combo_type);
    }

    /// <summary>
    /// Uses the same guard pattern as the power-up: the combo is recorded only when
    /// ChkBuffSpeedComboCoef on the target allows it, and otherwise the method returns false.
    /// </summary>
    private bool _ComboSpeedupStart(int _myid, int _hitid, Niku.Models.Data.ComboData.Type _combo_type)
    {
        if ( G_Ring.ChrList[_hitid].ChkBuffSpeedComboCoef() )
        {
            G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
            G_Ring.ChrList[_myid].IncrementComboUsedCount();

			double speed_rate = StageDataManager.Instance.GetCharaComboA(_myid);
            // SetBuffSpeedComboCoef returns the speed amount, and addMoveSpd adds it to the
            // target's current speed, so the buff works as a delta rather than by replacing the
            // speed.
            double speed_up = G_Ring.ChrList[_hitid].SetBuffSpeedComboCoef( speed_rate );
			
			G_Ring.ChrList[_hitid].addMoveSpd(speed_up);
			
			// The effect is rotated 90 degrees from the target's move direction. For example, a
			// direction of 0 gives 90.
			StartCoroutine(G_ChrBall[_hitid].SpeedUpEffectOn(true, false, RingCashManager.GetCharaSize(_hitid), (float)G_Ring.ChrList[_hitid].getMoveDir()+90) );
			G_ChrBall[_myid].SetComboWait();
            return true;
        }
        return false;
    }

    public bool ComboShootStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
    {
        return _ComboShootStart( _myid, _combo_type );
    }
    /// <summary>
    /// The combo is counted only when SetCombo_ShootAttack accepts the start. A refused start
    /// returns false with no state change. The aim comes from the character at G_PhaseID.
    /// </summary>
    private bool _ComboShootStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
    {
        if( G_ChrBall[_myid].SetCombo_ShootAttack( G_Ring.ChrList[G_Ring.G_PhaseID].getMoveDir() ) )
        {
            G_Ring.ChrList[ _myid ].setComboDataUse( _combo_type, _myid );
            G_Ring.ChrList[ _myid ].IncrementComboUsedCount();
            return true;
        }
        return false;
    }

    public void EnemyComboShootStart( int tmpmyid )
    {
        _EnemyComboShootStart(tmpmyid);
    }
    /// <summary>
    /// The enemy version aims with its own move direction and sets the flag only when the shot is
    /// accepted.
    /// </summary>
    private void _EnemyComboShootStart(int tmpmyid)
    {
        if( G_ChrBall[tmpmyid].SetCombo_ShootAttack( G_Ring.ChrList[tmpmyid].getMoveDir() ) )
        {
            G_Ring.ChrList[tmpmyid].setStatusFlag(8388608ul);
        }
    }

    public bool ComboDiamondDustStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
    {
        return _ComboDiamondDustStart( _myid, _combo_type );
    }
    private bool _ComboDiamondDustStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
    {
        G_Ring.ChrList[ _myid ].setComboDataUse( _combo_type, _myid );
        G_Ring.ChrList[ _myid ].IncrementComboUsedCount();

		G_ChrBall[ _myid ].SetCharaDispHeadOnly();
        G_ChrBall[ _myid ].SetCombo_DiamondDust();

		return true;
    }

	
	/// <summary>
	/// Maps SwingObjectAttack to HEAD and VitalRiotoGenetic to WHOLE_BODY. Every other type yields
	/// NONE, which is passed on unchanged to SetCombo_SwingObjectAttack.
	/// </summary>
	private COMBO_DATA.SwingObjectType _GetSwingObjectType( Niku.Models.Data.ComboData.Type _combo_type )
	{
		if (_combo_type == Niku.Models.Data.ComboData.Type.SwingObjectAttack)
		{
			return COMBO_DATA.SwingObjectType.HEAD;
		}
		else if (_combo_type == Niku.Models.Data.ComboData.Type.VitalRiotoGenetic)
		{
			return COMBO_DATA.SwingObjectType.WHOLE_BODY;
		}
		
		return COMBO_DATA.SwingObjectType.NONE;
	}
	
    public bool ComboSwingObjectAttackStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
    {
        return _ComboSwingObjectAttackStart( _myid, _combo_type );
    }
    private bool _ComboSwingObjectAttackStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
    {
        G_Ring.ChrList[ _myid ].setComboDataUse( _combo_type, _myid );
        G_Ring.ChrList[ _myid ].IncrementComboUsedCount();

		COMBO_DATA.SwingObjectType obj_type = _GetSwingObjectType( _combo_type );
		
		G_ChrBall[_myid].SetCombo_SwingObjectAttack( obj_type );
        return true;
    }

    public void EnemyComboSwingObjectAttackStart( int tmpmyid, Niku.Models.Data.ComboData.Type _combo_type )
    {
        _EnemyComboSwingObjectAttackStart(tmpmyid, _combo_type);
    }
    /// <summary>
    /// The enemy version derives the same object type, but it sets the status flag instead of
    /// recording the combo.
    /// </summary>
    private void _EnemyComboSwingObjectAttackStart(int tmpmyid, Niku.Models.Data.ComboData.Type _combo_type)
    {
        G_Ring.ChrList[tmpmyid].setStatusFlag(8388608ul);
		COMBO_DATA.SwingObjectType obj_type = _GetSwingObjectType( _combo_type );

		G_ChrBall[tmpmyid].SetCombo_SwingObjectAttack( obj_type );
    }

    /// <summary>
    /// Hits every eligible slot whose position lies within _hitlen of the attacker and returns true
    /// if at least one was hit. The radius ignores sizeH, and no earlier-hit test gates the loop,
    /// so an in-range target is processed on every call.
    /// </summary>
    public bool _SwingObjectAttackHitCheck(int _atkid, int _hitlen)
    {
        int _dmage = 0;
        bool _hit_weak = false;

        bool bHit = false;
		
		for ( int tmpid=0; tmpid<20; ++ tmpid )
        {
            ChrStatus status = G_Ring.ChrList[ tmpid ];
            if (!status.isTargetChr())
            {
                continue;
            }

            if ( G_Ring.ChrList[tmpid].isInCounterExe ) continue;
		
            float n1_t = status.nowpos.x - G_Ring.ChrList[_atkid].nowpos.x;
            float n2_t = status.nowpos.y - G_Ring.ChrList[_atkid].nowpos.y;
            double n3_t = System.Math.Sqrt((n1_t*n1_t)+(n2_t*n2_t));
            // Example with _hitlen 100 and the attacker at the origin: a target at (60,80) is
            // exactly 100 away and is hit, while a target at (60,81) is about 100.8 away, so its
            // record is cleared.
            if ( n3_t > _hitlen )
            {
                HitManager.clrHit( _atkid, tmpid );
                continue;
            }
	
            _dmage = (int)GetComboDmage(_atkid, tmpid, ref _hit_weak, true);
            SetComboHitEffect(_atkid, tmpid, status.nowpos2, _hit_weak, status);

            HitManager.setHit(_atkid, tmpid, status.nowpos2 );
            // Sets the same attacker flag, 524288ul, that the poison needle check sets after a
            // hit.
            G_Ring.ChrList[_atkid].setStatusFlag( 524288ul );

            _dmage = (int)COMBO_UpdateDmage(tmpid, _atkid, _dmage);

            SetHitDmagePos( tmpid, _atkid, _dmage, true );
            G_ChrBall[tmpid].SetKnockBack();

            bHit = true;
        }
		
        return bHit;
    }

    /// <summary>
    /// QuadrupleHoming launches 4 bullets, and every other type launches 2.
    /// </summary>
    private int _GetHomingBulletNum(Niku.Models.Data.ComboData.Type _combo_type)
    {
        if (_combo_type == Niku.Models.Data.ComboData.Type.QuadrupleHoming)
        {
            return 4;
        }
        else
        {
            return 2;
        }
    }

    public bool ComboDoubleHomingStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
    {
        return _ComboDoubleHomingStart( _myid, _combo_type );
    }
    /// <summary>
    /// The bullet count is fixed from the combo type before anything is recorded, then passed to
    /// the ChrBall, which launches that many homing bullets.
    /// </summary>
    private bool _ComboDoubleHomingStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
    {
        int bullet_max = _GetHomingBulletNum(_combo_type);

        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
        G_Ring.ChrList[_myid].IncrementComboUsedCount();

        SetSpKkdIconOFF(_myid);

        //　ホーミングの数ここで渡して処理する

        G_ChrBall[_myid].SetCombo_DoubleHomingAttack(bullet_max);
        return true;
    }

    public void EnemyComboDoubleHomingStart( int tmpmyid, Niku.Models.Data.ComboData.Type _combo_type )
    {
        _EnemyComboDoubleHomingStart(tmpmyid, _combo_type);
    }
    /// <summary>
    /// The enemy version uses the same bullet count rule, with the status flag instead of combo
    /// recording.
    /// </summary>
    private void _EnemyComboDoubleHomingStart( int tmpmyid, Niku.Models.Data.ComboData.Type _combo_type )
    {
        int bullet_max = _GetHomingBulletNum(_combo_type);

        G_Ring.ChrList[tmpmyid].setStatusFlag(8388608ul);
        G_ChrBall[tmpmyid].SetCombo_DoubleHomingAttack(bullet_max);
    }

    /// <summary>
    /// Checks one bullet per call. Damage is credited to _char_id, while the hit record is keyed by
    /// 20 + _bullet_id, so bullet records stay apart from the character ids 0 to 19. The check
    /// stops at the first target hit.
    /// </summary>
    public bool ComboThunderHitCheck( int _char_id, int _bullet_id, float _hit_len, float _combo_attack_rate )
    {
        Vector2 pos;
        int _atk_id = 0;
        bool _hit_weak = false;

        int _dmage = 0;
        bool bHit = false;
        for ( int tmpid=0; tmpid<20; ++ tmpid )
        {
            ChrStatus status = G_Ring.ChrList[ tmpid ];
            if (!status.isTargetChr())
            {
                continue;
            }

            if ( G_Ring.ChrList[tmpid].isInCounterExe ) continue;

            // An id of -1 or an inactive bullet means no target can be hit, so the whole call
            // returns false.
            if (_bullet_id == -1) continue;
            if (!BulletManager.ChkActiveBullet(_bullet_id)) continue;

            pos = BulletManager.GetBulletPos( _bullet_id );
            _atk_id = 20 + _bullet_id;

            float n1_t = status.nowpos.x - pos.x;
            float n2_t = status.nowpos.y - pos.y;
            double n3_t = System.Math.Sqrt((n1_t*n1_t)+(n2_t*n2_t));
            // The radius is the target's sizeH plus _hit_len, and the bullet adds no size of its
            // own.
            if (n3_t > ((double)status.sizeH + (double)_hit_len))
            {
                HitManager.clrHit( _atk_id, tmpid );
                continue;
            }

            // The range test comes before the earlier-hit test, so a target that leaves range has
            // its record cleared and can be hit again when it comes back.
            if ( HitManager.chkHit(_atk_id, tmpid) ) continue;

            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_22);


            
            _dmage = (int)GetComboDmage(_char_id, tmpid, ref _hit_weak, false);
            // The effect is drawn at the midpoint between the target and the bullet, while the hit
            // record still stores the bullet's own position.
            pos = NikuMath.GetMedPoint(status.nowpos2, pos);
            SetComboHitEffect(_char_id, tmpid, pos, _hit_weak, status);

            HitManager.setHit( _atk_id, tmpid, BulletManager.GetBulletPos( _bullet_id ) );

            _dmage = (int)COMBO_UpdateDmage(tmpid, _char_id, _dmage);


            SetHitDmagePos( tmpid, _char_id, _dmage, true );
            G_ChrBall[tmpid].SetKnockBack();
            bHit = true;
            // Only one target is damaged per call, even if several are in range.
            break;
        }

        return bHit;
    }
	
    public bool ComboLineShotStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
    {
        return _ComboLineShotStart( _myid, _combo_type );
    }
    /// <summary>
    /// Same accept-then-record rule as the shoot start: the combo counts only if SetCombo_LineShoot
    /// returns true.
    /// </summary>
    private bool _ComboLineShotStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
    {
        if( G_ChrBall[_myid].SetCombo_LineShoot( G_Ring.ChrList[G_Ring.G_PhaseID].getMoveDir() ) )
        {
            G_Ring.ChrList[ _myid ].setComboDataUse( _combo_type, _myid );
            G_Ring.ChrList[ _myid ].IncrementComboUsedCount();
            return true;
        }
        return false;
    }

    public void EnemyComboLineShotStart( int tmpmyid )
    {
        _EnemyComboLineShotStart(tmpmyid);
    }
    /// <summary>
    /// The enemy version aims with its own move direction and flags only on an accepted start.
    /// </summary>
    private void _EnemyComboLineShotStart(int tmpmyid)
    {
        if( G_ChrBall[tmpmyid].SetCombo_LineShoot( G_Ring.ChrList[tmpmyid].getMoveDir() ) )
        {
            G_Ring.ChrList[tmpmyid].setStatusFlag(8388608ul);
        }
    }
	
	public bool ComboTeslaPowerStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
	{
        return _ComboTeslaPowerStart( _myid, _combo_type );
	}	
	private bool _ComboTeslaPowerStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
	{
            G_Ring.ChrList[ _myid ].setComboDataUse( _combo_type, _myid );
            G_Ring.ChrList[ _myid ].IncrementComboUsedCount();
            G_ChrBall[_myid].SetCombo_TeslaPower() ;
            return true;
	}

    public void EnemyComboTeslaPowerStart( int tmpmyid )
    {
        _EnemyComboTeslaPowerStart(tmpmyid);
    }
    private void _EnemyComboTeslaPowerStart(int tmpmyid)
    {
        G_Ring.ChrList[tmpmyid].setStatusFlag(8388608ul);
		G_ChrBall[tmpmyid].SetCombo_TeslaPower() ;
    }

    public bool ComboBigTuskStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
    {
        return _ComboBigTuskStart( _myid, _combo_type );
    }	
    private bool _ComboBigTuskStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
    {
            G_Ring.ChrList[ _myid ].setComboDataUse( _combo_type, _myid );
            G_Ring.ChrList[ _myid ].IncrementComboUsedCount();
            G_ChrBall[_myid].SetCombo_BigTusk() ;
            return true;
    }

    public void EnemyComboBigTuskStart( int tmpmyid )
    {
        _EnemyComboBigTuskStart(tmpmyid);
    }
    private void _EnemyComboBigTuskStart(int tmpmyid)
    {
        G_Ring.ChrList[tmpmyid].setStatusFlag(8388608ul);
		G_ChrBall[tmpmyid].SetCombo_BigTusk() ;
    }

    public bool ComboLionManeStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
	{
        return _ComboLionManeStart( _myid, _combo_type );
	}	
	private bool _ComboLionManeStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
	{
            G_Ring.ChrList[ _myid ].setComboDataUse( _combo_type, _myid );
            G_Ring.ChrList[ _myid ].IncrementComboUsedCount();
            G_ChrBall[_myid].SetCombo_LionMane() ;
            return true;
	}

    public void EnemyComboLionManeStart( int tmpmyid, Niku.Models.Data.ComboData.Type _combo_type )
    {
        _EnemyComboLionManeStart(tmpmyid, _combo_type);
    }
    private void _EnemyComboLionManeStart(int tmpmyid, Niku.Models.Data.ComboData.Type _combo_type)
    {
        G_Ring.ChrList[tmpmyid].setStatusFlag(8388608ul);
		G_ChrBall[tmpmyid].SetCombo_LionMane() ;
    }

    /// <summary>
    /// Uses the same range and hit sequence as the swing object check: the radius is _hitlen from
    /// the attacker with no sizeH, there is no earlier-hit gate, and it returns true when any
    /// target was hit.
    /// </summary>
    public bool _LionManeHitCheck(int _atkid, int _hitlen)
    {
        int tmpid;
        int _dmage = 0;
        bool _hit_weak = false;

        bool bHit = false;
        for (tmpid = 0; tmpid < 20; ++tmpid)
        {
            ChrStatus status = G_Ring.ChrList[ tmpid ];
            if (!status.isTargetChr())
            {
                continue;
            }

            if ( G_Ring.ChrList[tmpid].isInCounterExe ) continue;

            float   n1_t;
            float   n2_t;
            double  n3_t;
            n1_t = status.nowpos.x - G_Ring.ChrList[_atkid].nowpos.x;
            n2_t = status.nowpos.y - G_Ring.ChrList[_atkid].nowpos.y;
            n3_t = System.Math.Sqrt((n1_t*n1_t)+(n2_t*n2_t));
            // An out-of-range target has its record for this attacker cleared before the loop
            // moves on.
            if (n3_t > _hitlen)
            {
                HitManager.clrHit(_atkid, tmpid);
                continue;
            }
			
			_dmage = (int)GetComboDmage(_atkid, tmpid, ref _hit_weak, true);
			SetComboHitEffect(_atkid, tmpid, status.nowpos2, _hit_weak, status);

            HitManager.setHit( _atkid, tmpid, status.nowpos2 );
            G_Ring.ChrList[ _atkid ].setStatusFlag( 524288ul );

            _dmage = (int)COMBO_UpdateDmage(tmpid, _atkid, _dmage);

            SetHitDmagePos( tmpid, _atkid, _dmage, true );
            G_ChrBall[tmpid].SetKnockBack();	

            bHit = true;
        }
        return bHit;
    }
	
	public bool ComboMagnetPowerStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
	{
        return _ComboMagnetPowerStart( _myid, _combo_type );
	}	
	private bool _ComboMagnetPowerStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
	{
            G_Ring.ChrList[ _myid ].setComboDataUse( _combo_type, _myid );
            G_Ring.ChrList[ _myid ].IncrementComboUsedCount();
            G_ChrBall[_myid].SetCombo_MagnetPower() ;
            return true;
	}

    public void EnemyComboMagnetPowerStart( int tmpmyid )
    {
        _EnemyComboMagnetPowerStart(tmpmyid);
    }
    /// <summary>
    /// The only enemy start here that also records combo data. It uses the fixed type MagnetPower
    /// before setting the flag.
    /// </summary>
    private void _EnemyComboMagnetPowerStart(int tmpmyid)
    {
        ChrStatus status = G_Ring.ChrList[ tmpmyid ];
        status.setComboDataUse( Niku.Models.Data.ComboData.Type.MagnetPower, tmpmyid );
        G_Ring.ChrList[tmpmyid].setStatusFlag(8388608ul);
		G_ChrBall[tmpmyid].SetCombo_MagnetPower() ;
    }
	
    /// <summary>
    /// Magnet-power bullet check. It works like the thunder check, but it also skips targets in
    /// CONF_KNOCKBACK. Damage comes from GetComboBulletDamageForMagnetPower, which tracks weak hits
    /// in execInfo, and it is updated with COMBO_UpdateDamageWithAddStatus. At most one target is
    /// hit per call.
    /// </summary>
    public bool ComboNowBulletPosHitCheckWithAddStatusForMagnetPower(ChrBall.MagnetPowerInfo execInfo, int atkId, int bulletId, float hitLen)
    {
        bool isHit = false;
		
		for ( int tmpid=0; tmpid<20; ++ tmpid )
        {
            if ( !isTargetChr(tmpid) ) continue;

            ChrStatus status = G_Ring.ChrList[tmpid];
            if ( status.isInCounterExe ) continue;

			if ( G_ChrBall[tmpid].GetConf() == ChrBall.CONF_STS.CONF_KNOCKBACK )
			{
                continue;
			}
			
			if (bulletId == -1)
			{
				continue;
			}
			
			if (!BulletManager.ChkActiveBullet(bulletId))
			{
				continue;
			}
			
			Vector2 pos = BulletManager.GetBulletPos(bulletId);
			int _atk_id = 20 + bulletId;
			
	        // This is the plain Euclidean distance, compared against the target's sizeH plus
	        // hitLen.
	        double sqrDist = Vector2.Distance(status.nowpos2, pos);
			
            if ( sqrDist > (status.sizeH + hitLen) )
			{
                HitManager.clrHit( _atk_id, tmpid );
				continue;
			}
        	
			if ( HitManager.chkHit(_atk_id, tmpid) ) continue;

            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_22);


            bool hitWeak = false;

			// atkId is the character that owns the bullet and is used for damage and display.
			// _atk_id is the bullet's key in HitManager.
			int _dmage = (int)GetComboBulletDamageForMagnetPower(execInfo, atkId, tmpid, pos, ref hitWeak);
			
			Vector2 rct = NikuMath.GetMedPoint(status.nowpos2, pos);
			SetComboHitEffect(atkId, tmpid, rct, hitWeak, status);
			
			HitManager.setHit(_atk_id, tmpid, pos);

            _dmage = (int)COMBO_UpdateDamageWithAddStatus(tmpid, atkId, _dmage);


            SetHitDmagePos( tmpid, atkId, _dmage, true );
            G_ChrBall[tmpid].SetKnockBack();

            isHit = true;
            break;
        }
        return isHit;
    }

    /// <summary>
    /// Builds the raw bullet damage. It starts from the attacker's combo attack for its break mode
    /// and multiplies by the weak-hit rate when the combo type allows weak hits and _ChkHitWeakProc
    /// confirms a weak hit at checkPos. A negative atkId is treated as not in break mode.
    /// </summary>
    shielded_int GetComboBulletDamageForMagnetPower(ChrBall.MagnetPowerInfo execInfo, int atkId, int rcvId, Vector2 checkPos, ref bool isHitWeak)
    {
        bool atkIsBreakMode = atkId >= 0 ? G_Ring.ChrList[atkId].isBreakOn : false;
        int attackValue = GetComboAtkDamage(atkId, atkIsBreakMode);
        
        Niku.Models.Data.ComboData.Type charaComboType = RingCashManager.GetCharaComboType(atkId, atkIsBreakMode);
        int comboLen = _getComboLen(atkId, rcvId, charaComboType, false);

        // isFirstHitWeak stays true until this target has taken a weak hit under this execInfo.
        // The first weak hit adds the target to the set, so later calls pass false.
        bool isFirstHitWeak = !execInfo.weakHitChrIdSet.Contains(rcvId);

        if (_isHitWeakComboType(charaComboType) && Instance._ChkHitWeakProc(rcvId, checkPos, comboLen, false, isFirstHitWeak))
        {
            isHitWeak = true;
            execInfo.weakHitChrIdSet.Add(rcvId);
            // Example: an attack of 100 with a weak-hit rate of 1.5 gives 150.
            attackValue = (int)NikuMath.MulIntFloat(attackValue, GetWeakHitDamageRate(atkId));
        }

        // Debug builds only: the damage after _getAttackDamage is added to
        // debugFriendAttackDamage, and the returned value is not affected.
        if (Config.isDebug)
        {
            bool defBreakMode = rcvId >= 0 ? G_Ring.ChrList[rcvId].isBreakOn : false;
            debugFriendAttackDamage += (int)_getAttackDamage(attackValue, atkId, rcvId, atkIsBreakMode, defBreakMode);
        }

        return (shielded_int)attackValue;
    }

    public bool ComboMagnetTurnStart( int _myId, Niku.Models.Data.ComboData.Type _comboType )
	{
        return _ComboMagnetTurnStart( _myId, _comboType );
	}	

	/// <summary>
	/// Player magnet turn: records the combo and always returns true.
	/// </summary>
	private bool _ComboMagnetTurnStart( int _myId, Niku.Models.Data.ComboData.Type _comboType )
	{
        G_Ring.ChrList[ _myId ].setComboDataUse( _comboType, _myId );
        G_Ring.ChrList[ _myId ].IncrementComboUsedCount();
        G_ChrBall[_myId].SetCombo_MagnetTurn() ;

        return true;
	}

    public void EnemyComboMagnetTurnStart( int _myId )
    {
        _EnemyComboMagnetTurnStart(_myId);
    }
    private void _EnemyComboMagnetTurnStart( int _myId )
    {
        G_Ring.ChrList[_myId].setStatusFlag(8388608ul);
		G_ChrBall[_myId].SetCombo_MagnetTurn();
    }
	
    public bool ComboLaQuebradaStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
    {
        return _ComboLaQuebradaStart( _myid, _combo_type );
    }
    private bool _ComboLaQuebradaStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
    {
        G_Ring.ChrList[ _myid ].setComboDataUse( _combo_type, _myid );
        G_Ring.ChrList[ _myid ].IncrementComboUsedCount();

        G_ChrBall[ _myid ].SetCombo_LaQuebrada();
        
        return true;

    }   
       
    public void EnemyComboLaQuebradaStart( int tmpmyid )
    {
        _EnemyComboLaQuebradaStart(tmpmyid);
    }
    /// <summary>
    /// The enemy version sets the WAIT display pattern in addition to the flag, and does so before
    /// the motion starts.
    /// </summary>
    private void _EnemyComboLaQuebradaStart( int tmpmyid )
    {
        G_Ring.ChrList[tmpmyid].setStatusFlag(8388608ul);
        G_Ring.ChrList[tmpmyid].SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
		G_ChrBall[tmpmyid].SetCombo_LaQuebrada();
    }

    /// <summary>
    /// Applies one La Quebrada hit to a given receiver. There is no range or earlier-hit test, so
    /// the caller decides when contact happens. Non-target receivers are ignored.
    /// </summary>
    public void _LaQuebrada_ApplyHit(ChrStatus atkStatus, ChrStatus rcvStatus)
    {
        if (!rcvStatus.isTargetChr())
        {
            return;
        }

        bool isHitWeak = false;

        int dmage = (int)GetComboDmage(atkStatus.chrid, rcvStatus.chrid, ref isHitWeak, false);

        SetComboHitEffect(
            atkStatus.chrid,
            rcvStatus.chrid,
            rcvStatus.nowpos2,
            isHitWeak,
            rcvStatus
        );

        // Knockback is skipped while the receiver is executing a counter, but damage, the effect
        // and the hit record still apply.
        if (!ChkCounterExec(rcvStatus.getChrid()))
        {
            rcvStatus.chrBall.SetKnockBack();
        }

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25);

        //_hiteid番目のキャラクターにHitフラグを立てる
        HitManager.setHit(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2);

        // Uses the AddStatus update variant, like the magnet-power bullet check.
        dmage = (int)COMBO_UpdateDamageWithAddStatus(rcvStatus.chrid, atkStatus.chrid, dmage);
        SetHitDmagePos(rcvStatus.chrid, atkStatus.chrid, dmage, true);
    }

    public bool ComboRemoteControlCapStart( int _myId, Niku.Models.Data.ComboData.Type _comboType )
    {
        return _ComboRemoteControlCapStart( _myId, _comboType );
    }	

    private bool _ComboRemoteControlCapStart( int _myId, Niku.Models.Data.ComboData.Type _comboType )
    {
        G_Ring.ChrList[ _myId ].setComboDataUse( _comboType, _myId );
        G_Ring.ChrList[ _myId ].IncrementComboUsedCount();
        G_ChrBall[_myId].SetCombo_RemoteControlCap();

        return true;
    }

    public void EnemyComboRemoteControlCapStart( int _myId )
    {
        _EnemyComboRemoteControlCapStart(_myId);
    }

    private void _EnemyComboRemoteControlCapStart( int _myId )
    {
        G_Ring.ChrList[_myId].setStatusFlag(8388608ul);
		G_ChrBall[_myId].SetCombo_RemoteControlCap();
    }

    public bool ComboVampirismStart( int _myid, Niku.Models.Data.ComboData.Type _combo_type )
    {
        return _ComboVampirismStart( _myid, _combo_type );
    }	

    /// <summary>
    /// Player vampirism start: records the combo and always returns true.
    /// </summary>
    private bool _ComboVampirismStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
    {
        G_Ring.ChrList[ _myid ].setComboDataUse( _combo_type, _myid );
        G_Ring.ChrList[ _myid ].IncrementComboUsedCount();
        G_ChrBall[ _myid ].SetCombo_Vampirism() ;

        return true;
    }

    public void EnemyComboVampirismStart( int tmpmyid )
    {
        _EnemyComboVampirismStart(tmpmyid);
    }

	private void _EnemyComboVampirismStart(int tmpmyid)
    {
        G_Ring.ChrList[tmpmyid].setStatusFlag(8388608ul);
        G_ChrBall[tmpmyid].SetCombo_Vampirism();
    }

    /// <summary>
    /// Applies a bite. It returns the damage from before COMBO_UpdateDmage, while the display uses
    /// the updated value. A negative targetId or a non-target returns 0 with no effects.
    /// </summary>
    public int VampirismHit(int initiatorId, int targetId, Vector2 bitePos)
    {
        int dmage = 0;

        if (targetId >= 0)
        {
            ChrStatus status = G_Ring.ChrList[targetId];

            if (!status.isTargetChr())
            {
                return dmage;
            }

            bool isHitWeak = false;
            dmage = (int)GetComboDmage(initiatorId, targetId, ref isHitWeak, false);

            // The effect sits at the target position plus bitePos scaled by the target's
            // lossyScale x divided by this object's, times 0.7. Example: a target scale of 2, a
            // scale here of 1 and a bitePos of (10,0) give an offset of (14,0).
            float scale = ((Component)status.chrBall).transform.lossyScale.x / base.transform.lossyScale.x * 0.7f;
            SetComboHitEffect(
                initiatorId, 
                targetId, 
                status.nowpos2 + bitePos * scale,
                false, 
                status
            );

            // The DMAGE pattern is set directly, and this path applies no knockback.
            status.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

            //_hiteid番目のキャラクターにHitフラグを立てる
            HitManager.setHit(initiatorId, targetId, status.nowpos2);

            int updatedDmage = (int)COMBO_UpdateDmage(targetId, initiatorId, dmage);
            SetHitDmagePos(targetId, initiatorId, updatedDmage, true);
        }

        return dmage;
    }

    public bool ComboDummyBubbleStart( int _myId, Niku.Models.Data.ComboData.Type _comboType )
    {
        return _ComboDummyBubbleStart( _myId, _comboType );
    }	

    /// <summary>
    /// Player dummy bubble start: records the combo and always returns true.
    /// </summary>
    private bool _ComboDummyBubbleStart( int _myId, Niku.Models.Data.ComboData.Type _comboType )
    {
        G_Ring.ChrList[ _myId ].setComboDataUse( _comboType, _myId );
        G_Ring.ChrList[ _myId ].IncrementComboUsedCount();
        G_ChrBall[ _myId ].SetCombo_DummyBubble() ;

        return true;
    }

    public void EnemyComboDummyBubbleStart( int _myId )
    {
        _EnemyComboDummyBubbleStart(_myId);
    }

	private void _EnemyComboDummyBubbleStart(int _myId)
    {
        G_Ring.ChrList[_myId].setStatusFlag(8388608ul);
        G_ChrBall[_myId].SetCombo_DummyBubble();
    }

    /// <summary>
    /// Forwards to the private start and returns its result.
    /// </summary>
    public bool ComboSixDemonKnightStart( int _myId, Niku.Models.Data.ComboData.Type _comboType )
	{
        return _ComboSixDemonKnightStart( _myId, _comboType );
	}	
}
