/*
 * Runs a skill in which characters are launched as bullets that slide across the ring and slow
 * down. The bullets strike and bounce off opponents, reflect from ring walls and bounce-enabled
 * traps, and then turn back into ordinary characters; a short start routine for a separate
 * directed skill is also here. _MongolBomberSetBullet sizes and fills the shared slot arrays
 * MB_bulletID, MB_ChrData and MB_BulletPanel, and raises MB_bulletCreateflg once every slot owns a
 * bullet. _MongolBomberBulletChrSet then fills a free slot and starts one _PhaseSP_MongolBomber
 * coroutine for it, which each fixed update calls the speed mapping, collision, push-back,
 * reflection, damage and wall helpers on its own slot. Damage from every hit is summed in
 * mb_damage_sum, which _MongolBomberEndPhase hands on before ending the turn and clearing it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Movement loop for one launched character, found by its character id; it runs until the
	/// slot's speed falls to zero or the slot loses its bullet or character, then restores the
	/// character at the bullet's final position.
	/// </summary>
	private IEnumerator _PhaseSP_MongolBomber(int _chrid)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		bool	_move_f		= true;
		int		_dataid		= -1;
		double	spdwk		= 0;

		// Looks up the first slot whose Chr_id matches; a result of -1 skips the loop below.
		_dataid = _GetMongolDataListID(_chrid);
		if (_dataid == -1)
		{
			_move_f	= false;
		}

		while( _move_f )
		{
			// A slot whose bullet id or character id has been reset to -1 ends the loop, and its
			// move flag is cleared so _MongolBomberBulletMoveCheck no longer counts it; while the
			// launched character is in hit stop the bullet neither slows nor moves.
			if( MB_bulletID[_dataid] == -1 || MB_ChrData[_dataid].Chr_id == -1 )
			{
				_move_f								= false;	MB_ChrData[_dataid].Chr_moveflg		= false;
			}
			else if( G_Ring.ChrList[MB_ChrData[_dataid].Chr_id].isInHitStop == false )
			{
				// Deceleration for this tick is the mapped step of the current speed scaled by
				// ring friction, doubled when no gimmick is active. Example: a mapped step of 10
				// with friction 0.05 and no gimmick takes 1.0 off Chr_spd.
				spdwk								= getMongolMoveSpd2Val( MB_ChrData[_dataid].Chr_spd );
				if (_isCanvasGuard(MB_ChrData[_dataid].Chr_id))
				{
					spdwk							*= RingCashManager.GetNormalRingFrict();
				}
				else
				{
					spdwk							*= RingCashManager.GetRingFrict();
				}
				if (GimicManager.Instance.GimicActive == false)
				{
					spdwk							*= 2;
				}
				MB_ChrData[_dataid].Chr_spd			-= spdwk;
				// Speed at or below zero ends the loop, but only after this tick's move, hit and
				// wall checks have run.
				if( MB_ChrData[_dataid].Chr_spd > 0 )	{	MB_ChrData[_dataid].Chr_moveflg		= true;		_move_f	= true;	}
				else									{	MB_ChrData[_dataid].Chr_moveflg		= false;	_move_f	= false;	}

				// The step uses the speed after deceleration, so a speed that has just dropped to
				// zero or below maps to a step of 0.
				double tmpspd		= getMongolMoveSpd2Val( MB_ChrData[_dataid].Chr_spd );
				double tmpdir		= MB_ChrData[_dataid].Chr_ang;
				
				Vector2 tmpmov		= NikuMath.GetAng2Vect( tmpspd, tmpdir );
				
				// nowpos is read before the move below and is the position used for the target
				// overlap tests in this tick.
				Vector2 nowpos		= BulletManager.GetBulletPos( MB_bulletID[_dataid] );
				
				BulletManager.SetBulletPos( MB_bulletID[_dataid], new Vector2( nowpos.x + tmpmov.x, nowpos.y + tmpmov.y ) );

						// ソーター宣言
						List<NikuValueSort>	G_MongolSortWork	= new List<NikuValueSort>();
						// The launched character's sizeH is used as the bullet's collision size
						// for targets, walls and push-back.
						float	size			=	G_Ring.ChrList[MB_ChrData[_dataid].Chr_id].sizeH;

						// ソート前にクリア
						G_MongolSortWork.Clear();

			int				chkid			=	0;

						// ソートリストに追加
				for( int chkix = 0 ; chkix < 20 ; chkix++ )
				{
							// Candidates are the 20 character slots; the filters drop characters
							// not in play, summoned, in extra-skill damage, knocked back,
							// invisible or on the launched character's team, and skip everyone
							// when either side is in hit stop.
							ChrStatus	_othSts			=	G_Ring.ChrList[	chkix	];

							// コントロールタイプが :: アクティブ
							if( _othSts.chkUseChara() == false )										{	continue;	}
							if( _othSts.chkLeaveChara() == true )										{	continue;	}

							// 生存チェック
							if( _othSts.chkAliveChara( false ) == false )								{	continue;	}	// 生存チェック時のフィールド有効化は行わない
							if( _othSts.chkDeadChara() == true )										{	continue;	}

							if( _othSts.chkSummonsChara() == true )										{	continue;	}

							// エクストラスキルモード中は無視
							if( _othSts.isInExDamage  == true )											{	continue;	}

							// ヒットストップ中は、攻撃側、対象側どちらも判定対象外
							if( G_Ring.ChrList[MB_ChrData[_dataid].Chr_id].isInHitStop || _othSts.isInHitStop )		{	continue;	}

							// 味方・敵が判定
							if( ChkTeamFriend( MB_ChrData[_dataid].Chr_id, chkix ) == true )		{	continue;	}

							// ノックダウン中は判定対象外
							if( _othSts.isInKnockback )													{	continue;	}

							// 透明状態中は無視
							if( _othSts.IsInvisible )									{	continue;	}

							// ソートクラスに値を入れて追加
							NikuValueSort		valtmp			=	new NikuValueSort();

							valtmp.BallID					=	chkix;
							// Sort key is the distance from the bullet's previous-tick position to
							// the candidate's last position, so nearer opponents are tested and
							// hit first.
							valtmp.ValueF					=	(float)NikuMath.GetPoint2Dist( MB_ChrData[_dataid].Chr_lastpos, _othSts.getLastPos2() );

							G_MongolSortWork.Add( valtmp );
				}
				
						// ソート実行
						G_MongolSortWork.Sort();
				
						// ソート順にヒットするか判定
				for( int ix = 0 ; ix < G_MongolSortWork.Count ; ix++ )
				{
					// Each sorted candidate is checked again with the same filters, minus the team
					// test since friends never entered the list.
					chkid						=	G_MongolSortWork[  ix  ].BallID;
							ChrStatus	_othSts			=	G_Ring.ChrList[	chkid	];

							// コントロールタイプが :: アクティブ
							if( _othSts.chkUseChara() == false )										{	continue;	}
							if( _othSts.chkLeaveChara() == true )										{	continue;	}

							// 生存チェック
							if( _othSts.chkAliveChara( false ) == false )								{	continue;	}	// 生存チェック時のフィールド有効化は行わない
							if( _othSts.chkDeadChara() == true )										{	continue;	}

							if( _othSts.chkSummonsChara() == true )										{	continue;	}

							// エクストラスキルモード中は無視
							if( _othSts.isInExDamage  == true )											{	continue;	}

							// ヒットストップ中は、攻撃側、対象側どちらも判定対象外
							if( G_Ring.ChrList[MB_ChrData[_dataid].Chr_id].isInHitStop || _othSts.isInHitStop )		{	continue;	}

							// ノックダウン中は判定対象外
							if( _othSts.isInKnockback )													{	continue;	}

							// 透明状態中は無視
							if( _othSts.IsInvisible )								{	continue;	}

				float _otlen				=	_othSts.sizeH;
							// HitManager key for this bullet: damage applies only when chkHit
							// finds no recorded contact, setHit records it, and clrHit below
							// forgets it once they stop overlapping, so one continuous overlap
							// gives one hit.
							int _hit_bulletid = 20 + MB_bulletID[_dataid];

							if( NikuMath.ChkHitRect( 		nowpos, 		size,
										_othSts.nowpos2,	_otlen ) == true )
							{
								if( HitManager.chkHit( _hit_bulletid, chkid ) == false )
								{
									// Pierce only slows the bullet by the stage deceleration rate
									// and keeps its heading; other attack types are pushed out of
									// the target, slowed, then reflected.
									if( RingCashManager.GetAttackType( MB_ChrData[_dataid].Chr_id, G_Ring.ChrList[MB_ChrData[_dataid].Chr_id].isBreakOn ) == AttackType.Pierce )
									{
						// 貫通属性
										float	_break_norm		=	StageDataManager.Instance.GetReflectionDecelerationRate();
										MB_ChrData[_dataid].Chr_spd *= _break_norm;
									}
									else
									{
						// 通常属性
										// 反発前に打ち返し位置に補正
										_MongolBomberBackPos( _dataid, chkid, size, G_Ring.ChrList[chkid].sizeH );

										float	_break_norm		=	StageDataManager.Instance.GetReflectionDecelerationRate();
										MB_ChrData[_dataid].Chr_spd *= _break_norm;
									}
									// 反発
									if( _MongolBomberChkReferect( _dataid, chkid ) == true )
									{
										// Sprite rotation is heading plus 90 degrees; every
										// SetBulletRot call in this file keeps that offset.
										BulletManager.SetBulletRot( MB_bulletID[_dataid], (float)MB_ChrData[_dataid].Chr_ang + 90.0f, Bullet.DIRTYPE.NONE, 0.0f );
									}

									// G_SklHitID ends up holding the last target hit in this tick.
									G_SklHitID			=	chkid;

									// ダメージ与える
									_MongolBomberBulletHitDamage( MB_ChrData[_dataid].Chr_id, chkid, _dataid );

									// The contact is recorded at the bullet position after any
									// push-back.
									HitManager.setHit( _hit_bulletid, chkid, BulletManager.GetBulletPos( MB_bulletID[_dataid] ) );
								}
							}
							else
							{
								HitManager.clrHit( _hit_bulletid, chkid );
							}
				}

						// リングの角との衝突チェック
				nowpos						= BulletManager.GetBulletPos( MB_bulletID[_dataid] );
						// A nonzero flag from the wall check means the position was clamped inside
						// the ring and tmpdir turned, so both are written back.
						if( (int)_MongolBomberBulletCheckWall( size, ref tmpdir, ref nowpos.x, ref nowpos.y ) != 0 )
				{
					BulletManager.SetBulletPos( MB_bulletID[_dataid], new Vector2( nowpos.x, nowpos.y ) );
					MB_ChrData[_dataid].Chr_ang = tmpdir;
							BulletManager.SetBulletRot( MB_bulletID[_dataid], (float)MB_ChrData[_dataid].Chr_ang + 90.0f, Bullet.DIRTYPE.NONE, 0.0f );
				}

						//トラップとの衝突チェック
						_MongolBomberBulletCheckPani( G_Ring.ChrList[ MB_ChrData[_dataid].Chr_id ].sizeH, _dataid );
			}

			// 前回値を保存する必要がある
			MB_ChrData[_dataid].Chr_lastpos	= BulletManager.GetBulletPos( MB_bulletID[_dataid] );

			// Chr_lastpos, saved just above, is refreshed even during hit stop; the next tick
			// sorts targets by distance from it.
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// 座標更新
		G_Ring.ChrList[	MB_ChrData[ _dataid ].Chr_id ]	.setNowPos( new Vector3( ( BulletManager.GetBulletPos( MB_bulletID[_dataid] ) ).x, ( BulletManager.GetBulletPos( MB_bulletID[_dataid] ) ).y, G_Ring.ChrList[	MB_ChrData[ _dataid ].Chr_id ].nowpos.z ) , false );
		
		// After the loop the character is placed at the bullet's last position with its own z
		// kept, and one more tick passes before it is shown and the bullet stopped.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		G_ChrBall[ MB_ChrData[_dataid].Chr_id ].SetCharaDispON();
		BulletManager.StopBullet( MB_bulletID[_dataid] );
		//ゲージなどを通常状態に戻す
		if (ChkMyClientEnemy(MB_ChrData[_dataid].Chr_id))
		{
			// When ChkMyClientEnemy is true the gauge is shown again, and for the boss slot the
			// boss fire effect is turned back on.
			G_ChrLife [MB_ChrData[_dataid].Chr_id].SetGuageDispON();
			if(RingCashManager.ChkBossUse() && RingCashManager.GetBossSlot() == MB_ChrData[_dataid].Chr_id)
			{
				SetBossFireON( MB_ChrData[_dataid].Chr_id );
			}
		}
		else if ( TureChkCharaStop(MB_ChrData[_dataid].Chr_id) != false)
		{
			// Otherwise a stopped character has its stop-time display restored, taking priority
			// over the petrified display.
			G_ChrLife [MB_ChrData[_dataid].Chr_id].SetStopTimeOnOff(true, 0);
		}
		else if ( TureChkCharaPetrified(MB_ChrData[_dataid].Chr_id) != false)
		{
			G_ChrLife [MB_ChrData[_dataid].Chr_id].SetPetrifiedOnOff(true, 0);
		}
		// Other effects for this character are switched back on last.
		AnotherEffectsDispOnOff(true, new List<int>() { MB_ChrData[_dataid].Chr_id });
	}

	/// <summary>
	/// Converts a speed into a per-tick step length. The first table entry whose Range is at or
	/// below the speed wins, so entry order decides the result; if none matches, or the match has
	/// Speed 0, a curve is used. Zero or negative speed returns 0.
	/// </summary>
	private double getMongolMoveSpd2Val( double _spd )
	{
		double	retval	= 0.0;

		if( _spd > 0 )
		{
			for( int ix = 0 ; ix < NIKU_DATA.G_NomalSpeed2MovTbl.Length ; ix++ )
			{
				if( _spd >= NIKU_DATA.G_NomalSpeed2MovTbl[ix].Range )
				{
					retval	= NIKU_DATA.G_NomalSpeed2MovTbl[ix].Speed;
					break;
				}
			}
			if( retval == 0 )
			{
				// Curve: 20 × sin(90° × speed / 560.8), capped at 20 and floored at 4. Example:
				// speed 280.4 gives 20 × sin 45° ≈ 14.14; speed 50 gives about 2.8, raised to 4.
				double	_tmpspd	= _spd / (double)560.8f;

				if( _tmpspd <= 0 )
				{
					retval	=	0;
				}
				else if( _tmpspd >= 1 )
				{
					retval	=	20;
				}
				else
				{
					retval	=	20 * Math.Sin( 90 * _tmpspd / 180 * Math.PI );
				}
				if( retval < 4 )
				{
					retval	=	4;
				}
			}
		}
		return retval;
	}

	//反発
	private bool _MongolBomberChkReferect( int _dataid, int _hitid )
	{
		// Decides whether the bullet bounces off target _hitid and, if so, writes the new heading
		// into Chr_ang. Pierce attacks and non-positive speed never bounce, nor does a case where
		// ChkEqualDir reports the two headings as equal.
		ChrStatus	_sts				=	G_Ring.ChrList[	_hitid	];

		double		_spd				=	MB_ChrData[_dataid].Chr_spd;

		if( RingCashManager.GetAttackType( MB_ChrData[_dataid].Chr_id, G_Ring.ChrList[ MB_ChrData[_dataid].Chr_id ].isBreakOn ) == AttackType.Pierce )
		{
			// 貫通属性
			return false;
		}
		if( _spd <= 0 )				{	return false;	}

		// 反発角度
		int		_side_r				=	-1;

		Vector2		atkVect, hitVect;

		double		atkDir			=	NikuMath.ModRotVal( MB_ChrData[_dataid].Chr_ang, 0 );
		double		hitDir			=	NikuMath.ModRotVal( _sts.getMoveDir(),       0 );
		double		atkDiff			=	atkDir;
		double		hitDiff			=	hitDir;
		Vector2		atkPos			=	BulletManager.GetBulletPos( MB_bulletID[_dataid] );
		Vector2		hitPos			=	_sts.nowpos2;
		double		atkToHitDiff	=	NikuMath.GetPoint2Ang( atkPos, hitPos );

		// atkVect is a point AS_SHOT_RANGE ahead of the bullet along its heading; with atkPos it
		// forms the line that ChkSide tests the target position against.
		atkVect			=	NikuMath.GetAng2Vect( AS_SHOT_RANGE, atkDiff );
		atkVect			=	new Vector2( atkPos.x + atkVect.x, atkPos.y + atkVect.y );
		hitVect			=	NikuMath.GetAng2Vect( AS_SHOT_RANGE, hitDiff );
		hitVect			=	new Vector2( hitPos.x + hitVect.x, hitPos.y + hitVect.y );

		if( !NikuMath.ChkEqualDir( atkDiff, hitDiff, atkPos, hitPos ) )
		{
			_side_r	=	NikuMath.ChkSide( hitPos, atkPos, atkVect );

			// When ChkSide returns 0 the new heading is the reverse of the bullet-to-target angle;
			// any other result uses ChkTurnDir3.
			if( _side_r == 0 )	{	atkDir	=	NikuMath.ModRotVal( atkToHitDiff + 180, 0 );	}
			else				{	atkDir	=	NikuMath.ChkTurnDir3( atkDiff, atkPos, hitPos );	}

			MB_ChrData[_dataid].Chr_ang		=	atkDir;

			return true;
		}

		return false;

	}

	/// <summary>
	/// Moves the bullet off the target it overlaps by stepping backward against its heading one
	/// unit at a time, up to (own size + target size) × 4 units, stopping at the first spot with no
	/// overlap.
	/// </summary>
	private void _MongolBomberBackPos( int _myid, int _hitid, float _mysize, float _hitsize ) 
	{
		Vector2		_vect				=	BulletManager.GetBulletPos( MB_bulletID[_myid] );
		double atkDiff						=	0.0f;

		atkDiff = NikuMath.ModRotVal( NikuMath.ModRotVal( MB_ChrData[_myid].Chr_ang,1 ) + 180, 0);

		// Example: sizes 20 and 30 allow steps 1 through 199; if every step still overlaps, _vect
		// keeps the 199-unit spot. If the sizes sum to 0.25 or less the loop does not run and
		// _vect stays at the current position.
		for( double _ix = 1.0f ; _ix < (_mysize + _hitsize)*4 ; _ix++ )
		{
			_vect		=	NikuMath.GetAng2Vect( _ix, atkDiff );
			_vect		=	new Vector2( BulletManager.GetBulletPos( MB_bulletID[_myid] ).x + _vect.x,
				BulletManager.GetBulletPos( MB_bulletID[_myid] ).y + _vect.y );
			if( NikuMath.ChkHitRect( _vect, _mysize,
			                        G_Ring.ChrList[_hitid].nowpos2, _hitsize ) == false )
			{
				break;
			}
		}
		
		// 補正後の座標にリング端チェック
		if( _ChkMongolBomberWall( _vect, _mysize ) == true )
		{
			// だめだったら逆方向へ1ずつずらしながら
			atkDiff								=	NikuMath.ModRotVal( MB_ChrData[_myid].Chr_ang, 1);
			
			for( double _ix = 1.0f ; _ix < (_mysize + _hitsize)*4 ; _ix++ )
			{
				_vect							=	NikuMath.GetAng2Vect( _ix, atkDiff );
				_vect							=	new Vector2( BulletManager.GetBulletPos( MB_bulletID[_myid] ).x + _vect.x,
				                                            BulletManager.GetBulletPos( MB_bulletID[_myid] ).y + _vect.y );
				if( NikuMath.ChkHitRect( _vect, _mysize,
				                        G_Ring.ChrList[_hitid].nowpos2, _hitsize ) == false )
				{
					break;
				}
			}

			// さらにリング端チェック
			if( _ChkMongolBomberWall( _vect, _mysize ) == true )
			{
				// ランダムな方向へずらす
				double		_randomrot			=	(double)NikuMath.GetRandFLogic( 360.0f, 0.0f );
				// Last resort: a random direction at a distance equal to the bullet's own size,
				// with no further overlap or wall test.
				_vect				=	NikuMath.GetAng2Vect( _mysize, _randomrot );
				_vect				=	new Vector2( BulletManager.GetBulletPos( MB_bulletID[_myid] ).x + _vect.x, BulletManager.GetBulletPos( MB_bulletID[_myid] ).y + _vect.y );
			}
		}
		
		// 補正後の座標で設定
		BulletManager.SetBulletPos( MB_bulletID[_myid], _vect );
	}
	/// <summary>
	/// Hit routine for a character-to-character hit: sound and hitShot follow the attacker's attack
	/// type, damage starts at its attack power and is multiplied on a weak-point hit, and the
	/// effect sits midway between the two characters.
	/// </summary>
	private void _MongolBomberHitDamage( int _myid, int _hitid, bool _IgnoreKnockBack = false )
	{
		ChrStatus	tchkStatus = G_Ring.ChrList[_myid];
		ChrStatus	chkStatus	= G_Ring.ChrList[_hitid];
		
		bool hitShot				= false;
		//	SE
		if( RingCashManager.GetAttackType( _myid, G_Ring.ChrList[_myid].isBreakOn ) == AttackType.Pierce )
		{
			hitShot				=	true;
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_21, 1f );
		}
		else
		{
			hitShot				=	false;
			
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_20, 1f );
		}

		// 弱点ダメージ処理
		int				damage	= tchkStatus.getAtkPow();
		bool			isWeakHit = false;
		
		if ( ChkHitWeak(_hitid, _myid) == true )
		{
			// ダメージを計算
			isWeakHit		=	true;
			damage		=	(int)NikuMath.MulIntFloat(damage, GetWeakHitDamageRate(_myid));
		}
		
		
		Vector2 med				= NikuMath.GetMedPoint( tchkStatus.nowpos2, chkStatus.nowpos2 );
		_SetSkillHitEffect( _myid, _hitid, med,
		                   0.2f, hitShot, isWeakHit, G_Ring.ChrList[_myid] );
		
		// The value returned by ACTUAL_SP_UpdateDmage, not the raw damage, is what gets summed and
		// shown.
		int nDamage				= (int)ACTUAL_SP_UpdateDmage( _hitid, _myid, damage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
		mb_damage_sum += nDamage;
		SetHitDmagePos( _hitid, _myid, nDamage, false );
		
		// Knockback can be suppressed with _IgnoreKnockBack.
		if ( _IgnoreKnockBack == false ){	G_ChrBall[ _hitid ].SetKnockBack();	}
		
	}
	
	/// <summary>
	/// Bullet version of the hit routine: the weak-point test, effect midpoint and nearest
	/// weak-point position use the bullet's position, the effect takes the bullet's heading, and
	/// knockback is always applied. _PhaseSP_MongolBomber passes the slot's character as _myid, so
	/// attack type and attack power come from the same character.
	/// </summary>
	private void _MongolBomberBulletHitDamage( int _myid, int _hitid, int _dataid )
	{
		ChrStatus	tchkStatus = G_Ring.ChrList[_myid];
		ChrStatus	chkStatus	= G_Ring.ChrList[_hitid];
		
		bool hitShot				= false;
		int attackid = MB_ChrData[_dataid].Chr_id;
		//	SE
		if( RingCashManager.GetAttackType( attackid, G_Ring.ChrList[attackid].isBreakOn ) == AttackType.Pierce )
		{
			hitShot				=	true;
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_21, 1f );
		}
		else
		{
			hitShot				=	false;
			
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_20, 1f );
		}

		// 弱点ダメージ処理
		int				damage	= tchkStatus.getAtkPow();
		bool			isWeakHit = false;
		
		if ( ChkHitWeakBullet(_hitid, _myid, BulletManager.GetBulletPos( MB_bulletID[_dataid] )) == true )
		{
			// ダメージを計算
			isWeakHit				=	true;
			damage					=	(int)NikuMath.MulIntFloat(damage, GetWeakHitDamageRate(_myid));
		}
		
		
		Vector2 med				= NikuMath.GetMedPoint( BulletManager.GetBulletPos( MB_bulletID[_dataid] ), chkStatus.nowpos2 );
		
		Vector2				weaktargetpos	= _GetNearestWeakHitPos( _hitid, BulletManager.GetBulletPos( MB_bulletID[_dataid] ), (float)tchkStatus.sizeH, false );
		
		_SetSkillObjectHitEffect( _myid, _hitid, med,			0.2f,				hitShot,	isWeakHit,		(float)MB_ChrData[_dataid].Chr_ang,		weaktargetpos );
		
		int nDamage				= (int)ACTUAL_SP_UpdateDmage( _hitid, _myid, damage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
		// Each hit adds to mb_damage_sum, which _MongolBomberEndPhase passes on and then resets.
		mb_damage_sum += nDamage;
		SetHitDmagePos( _hitid, _myid, nDamage, false );
		
		G_ChrBall[ _hitid ].SetKnockBack();
		
	}
	
	/// <summary>
	/// Clamps a position into x -300 to 300 and y -260 to 440, allowing for the bullet size plus a
	/// 2-unit margin, and turns the heading off each wall crossed. Flags: 8 low x, 2 high x, 4 low
	/// y, 1 high y; a corner sets two bits and turns twice.
	/// </summary>
	private shielded_int _MongolBomberBulletCheckWall( float _bulletsize, ref double _tmpdir, ref float _pos_x, ref float _pos_y  )
	{
		int returnpos = 0;

		if( _pos_x - _bulletsize <= -300f )
		{
			// Example: x -295 with size 10 gives -305, at or below -300, so x becomes -288 and
			// flag 8 is set.
			_pos_x							= -300f + _bulletsize + 2;
			_tmpdir							= NikuMath.ChkTurnDir( _tmpdir, NIKU_ENUMS.NIKUDIR.RT );

			returnpos						|=	8;
		}
		if( _pos_x + _bulletsize >= 300f )
		{
			_pos_x							= 300f - _bulletsize - 2;
			_tmpdir							= NikuMath.ChkTurnDir( _tmpdir, NIKU_ENUMS.NIKUDIR.LT );

			returnpos						|=	2;
		}
		if( _pos_y - _bulletsize <= -260f )
		{
			_pos_y							= -260f + _bulletsize + 2;
			_tmpdir							= NikuMath.ChkTurnDir( _tmpdir, NIKU_ENUMS.NIKUDIR.UP );
			returnpos						|=	4;
		}
		if( _pos_y + _bulletsize >= 440f )
		{
			_pos_y							= 440f - _bulletsize - 2;
			_tmpdir							= NikuMath.ChkTurnDir( _tmpdir, NIKU_ENUMS.NIKUDIR.DW );
			returnpos						|=	1;
		}
		return (shielded_int)returnpos;
	}

	/// <summary>
	/// Same bounds as the clamp above but with no margin and no change; true when the size-expanded
	/// position touches or passes any edge. Used here to test push-back spots.
	/// </summary>
	private bool _ChkMongolBomberWall( Vector2 _vect, float _size )
	{
		if( _vect.x - _size <= -300f )
		{
			return true;
		}
		if( _vect.x + _size >= 300f )
		{
			return true;
		}
		if( _vect.y - _size <= -260f )
		{
			return true;
		}
		if( _vect.y + _size >= 440f )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Bounces the bullet off active PanishmentX objects whose bouncing the stage enables. The
	/// rectangle comes from NIKU_DATA.PniXRect, the same for each such object, converted as (x, y,
	/// z − x, y − w) into corner, width and height for _ChkMongolBulletRectBound.
	/// </summary>
	private void _MongolBomberBulletCheckPani( float _bulletsize, int _dataid )
	{
		Niku.Models.Data.EnemyTrapData.Type _ExType;
		List<RingExObj> _list 	= RingExObjManager.GetActieExObjList();
		Vector4		_rect		= new Vector4( NIKU_DATA.PniXRect.x, NIKU_DATA.PniXRect.y, NIKU_DATA.PniXRect.z - NIKU_DATA.PniXRect.x, NIKU_DATA.PniXRect.y - NIKU_DATA.PniXRect.w );
		for (int _ix = 0; _ix < _list.Count; ++_ix)
		{
			_ExType		= 	_list[_ix].G_ObjType;

			if( _ExType != Niku.Models.Data.EnemyTrapData.Type.PanishmentX )			{	continue;	}

			Vector2		_vect		 = new Vector2( BulletManager.GetBulletPos( MB_bulletID[_dataid] ).x, BulletManager.GetBulletPos( MB_bulletID[_dataid] ).y );

			// バウンド有効なトラップに当たったら反射させる
			if( NikuMath.ChkPniXHitRect( NIKU_DATA.PniXRect, _vect, _bulletsize ) == true && StageDataManager.Instance.ChkExobjBound( _ExType ) )
			{
				_ChkMongolBulletRectBound( _rect, _bulletsize, _dataid );
			}
		}
	}
	
	/// <summary>
	/// Reflects the bullet off the trap rectangle grown by bullet size plus 1 on each side. A
	/// segment from a point behind the bullet to the bullet is tested against the top, right,
	/// bottom and left edges in that order; the first edge crossed sets the new position and turns
	/// the heading.
	/// </summary>
	private void _ChkMongolBulletRectBound( Vector4 _rect, float _bullet_size, int _dataid )
	{
		// Example: width 100, height 40 and bullet size 10 give _rw 122 and _rh 62, with the
		// corner _lx, _ly at x − 11, y + 11.
		float		_rw			= (float)_rect.z + ( _bullet_size * 2 ) + 2;
		float		_rh			= (float)_rect.w + ( _bullet_size * 2 ) + 2;
		float		_rx			= (float)_rect.x + ( (float)_rect.z / 2 );
		float		_ry			= (float)_rect.y - ( (float)_rect.w / 2 );
		
		float		_lx			= (float)_rect.x - ( _bullet_size + 1 );
		float		_ly			= (float)_rect.y + ( _bullet_size + 1 );
		
		float		_tvecx		= 0;
		float		_tvecy		= 0;
		
		double		_tmpdir		= MB_ChrData[_dataid].Chr_ang;

		double		_diffDir	= 0;			
		Vector2		_bwp;
		// With speed at or below zero the segment start is placed AS_SHOT_RANGE from the bullet
		// along the angle GetPoint2Ang gives from the rectangle centre to the bullet, and the
		// heading is recomputed from that start.
		if(MB_ChrData[_dataid].Chr_spd <= 0)
		{
			// speedが0の時は矩形の中心から反射方向を求める

			_bwp		= new Vector2( BulletManager.GetBulletPos( MB_bulletID[_dataid] ).x, BulletManager.GetBulletPos( MB_bulletID[_dataid] ).y );

			if(_bwp.x == _rx && _bwp.y == _ry)
			{
				// A bullet exactly at the centre uses the fixed point (0, 85); if the centre
				// itself is that point, a random offset of AS_SHOT_RANGE is added so the two
				// differ.
				_tvecx = 0;
				_tvecy = 85;
				if(_rx == _tvecx && _ry == _tvecy)
				{
					// 落ちた方向に反射してるので、ランダムに変更
					int _tmprand  = (int)NikuMath.GetRandLogic(360,0);
					_bwp = NikuMath.GetAng2Vect( AS_SHOT_RANGE, _tmprand );
					_tvecx			+=	_bwp.x;
					_tvecy			+=	_bwp.y;
				}
			}
			else
			{
				_diffDir = NikuMath.GetPoint2Ang( new Vector2( _rx, _ry ), _bwp );
				_bwp = NikuMath.GetAng2Vect( AS_SHOT_RANGE, _diffDir );
				_tvecx			= _bwp.x + BulletManager.GetBulletPos( MB_bulletID[_dataid] ).x;
				_tvecy			= _bwp.y + BulletManager.GetBulletPos( MB_bulletID[_dataid] ).y;
			}

			_tmpdir					= NikuMath.GetPoint2Ang( new Vector2( _tvecx, _tvecy ), BulletManager.GetBulletPos( MB_bulletID[_dataid] ) );

		}
		else
		{
			// A moving bullet keeps its heading; the segment starts AS_SHOT_RANGE behind it.
			_bwp		= NikuMath.GetAng2Vect( AS_SHOT_RANGE, _tmpdir + 180 );
			_tvecx			= _bwp.x + BulletManager.GetBulletPos( MB_bulletID[_dataid] ).x;
			_tvecy			= _bwp.y + BulletManager.GetBulletPos( MB_bulletID[_dataid] ).y;

			_tmpdir					= MB_ChrData[_dataid].Chr_ang;
		}

		Vector4 _chr = Vector4.zero;
		Vector2 _uchPoint = Vector2.zero;
		Vector2 _uke2Point = new Vector2( _tvecx, _tvecy );
		Vector2 _chrPoint = new Vector2( BulletManager.GetBulletPos( MB_bulletID[_dataid] ).x, BulletManager.GetBulletPos( MB_bulletID[_dataid] ).y );
		
		bool _bound_f = false;

		_chr		= new Vector4( _lx, _ly, _lx + _rw, _ly );

		// _uchPoint, passed by ref, is where the bullet is moved when an edge is crossed.
		if( (_bound_f = NikuMath.ChkLineHit( _uke2Point, _chrPoint, _chr, ref _uchPoint )) == true )
		{
			_tmpdir		= NikuMath.ChkTurnDir( _tmpdir, NIKU_ENUMS.NIKUDIR.UP );
		}
		if( _bound_f == false )
		{
			_chr		= new Vector4( _lx + _rw, _ly, _lx + _rw, _ly - _rh );
			if( (_bound_f = NikuMath.ChkLineHit( _uke2Point, _chrPoint, _chr, ref _uchPoint )) == true )
			{
				_tmpdir	= NikuMath.ChkTurnDir( _tmpdir, NIKU_ENUMS.NIKUDIR.RT );
			}
		}
		if( _bound_f == false )
		{
			_chr		= new Vector4( _lx, _ly - _rh, _lx + _rw, _ly - _rh );
			if( (_bound_f = NikuMath.ChkLineHit( _uke2Point, _chrPoint, _chr, ref _uchPoint )) == true )
			{
				_tmpdir	= NikuMath.ChkTurnDir( _tmpdir, NIKU_ENUMS.NIKUDIR.DW );
			}
		}
		if( _bound_f == false )
		{
			_chr		= new Vector4( _lx, _ly, _lx, _ly - _rh );
			if( (_bound_f = NikuMath.ChkLineHit( _uke2Point, _chrPoint, _chr, ref _uchPoint )) == true )
			{
				_tmpdir	= NikuMath.ChkTurnDir( _tmpdir, NIKU_ENUMS.NIKUDIR.LT );
			}
		}
		// If no edge is crossed, position and heading stay unchanged.
		if( _bound_f == true )
		{
			BulletManager.SetBulletPos( MB_bulletID[_dataid], new Vector2( _uchPoint.x, _uchPoint.y ) );
			MB_ChrData[_dataid].Chr_ang = _tmpdir;
			BulletManager.SetBulletRot( MB_bulletID[_dataid], (float)MB_ChrData[_dataid].Chr_ang + 90.0f, Bullet.DIRTYPE.NONE, 0.0f );	
		}
	}

	/// <summary>
	/// Ends the skill: clears status flag 0x80000000 on all 20 characters, runs spMobAnaStart with
	/// the summed damage, waits for defeated characters to finish, then ends the turn.
	/// </summary>
	private IEnumerator _MongolBomberEndPhase()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 攻撃側完
		for( int _ix = 0 ; _ix < 20 ; _ix++ )
		{
			G_Ring.ChrList[	_ix ].clrStatusFlag( 0x80000000ul );
		}

		yield return StartCoroutine( spMobAnaStart( mb_damage_sum ) );

		// 倒し終わるまで待ち
		bool	tmpdead_f			=	false;

		// Polls each fixed tick until no ChrBall is in a dead blink, fade or bound state;
		// tmpdead_f ends true only when the scan passes all 20 without a break.
		while( tmpdead_f == false )
		{
			for( int _ix = 0 ; _ix < 20 ; _ix++ )
			{
				if( G_ChrBall[ _ix ].GetConf()		==	ChrBall.CONF_STS.CONF_DEADBLINK	||
				    G_ChrBall[ _ix ].GetConf()		==	ChrBall.CONF_STS.CONF_DEADFADE	||
				    G_ChrBall[ _ix ].GetConf()		==	ChrBall.CONF_STS.CONF_DEADBOUND
				    )
				{
					tmpdead_f		=	false;
					break;
				}
				tmpdead_f			=	true;
			}

			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// 死亡アニメーション
		int wait_time = 0;
		// Waits on G_BossKoAnimeFlag for at most 500 fixed ticks; on the 501st check wait_time is
		// 500 and the loop breaks even if the flag is still set.
		while( G_BossKoAnimeFlag )
		{
			if (wait_time++ >= 500)
			{
				break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		SetPhaseSts( PHASE_STS.TURNEND );
		// Reset after use so the next run of the skill starts its sum from zero.
		mb_damage_sum = 0;
	}	
	
	/// <summary>
	/// Each slot with both a bullet and a character overwrites the result, so the value is the move
	/// flag of the highest-index such slot; false when there is none.
	/// </summary>
	private bool _MongolBomberBulletMoveCheck()
	{
		bool			_moveflg		= false;

		for( int _ix = 0 ; _ix < MB_BulletNum ; _ix++ )
		{
			if( MB_bulletID[_ix] != -1 && MB_ChrData[_ix].Chr_id != -1 )
			{
				if( MB_ChrData[_ix].Chr_moveflg == false )		{			_moveflg		= false;	}
				else											{			_moveflg		= true;		}
			}
		}
		return _moveflg;
	}
	
	/// <summary>
	/// Returns the first slot whose Chr_id equals _chrid, or -1. Passing -1 finds the first free
	/// slot, and a character placed in two slots maps to the lower one.
	/// </summary>
	private int _GetMongolDataListID( int _chrid )
	{
		int			ret_no			=	-1;
		
		for( int _ix = 0 ; _ix < MB_BulletNum ; _ix++ )
		{
			if( MB_ChrData[_ix].Chr_id == _chrid )
			{
				ret_no				=	_ix;
				
				break;
			}
		}
		return ret_no;
	}

	/// <summary>
	/// Prepares the slot arrays: team 0 gets 4 slots, team 1 gets 16, any other value keeps the
	/// previous MB_BulletNum. MB_bulletCreateflg stays false until every slot has claimed a bullet,
	/// and slot bullet ids are -1 until then, so _MongolBomberBulletChrSet depends on this
	/// finishing first.
	/// </summary>
	private IEnumerator _MongolBomberSetBullet( int _team )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		MB_bulletCreateflg			=	false;
			
		if( _team == 0 ){			MB_BulletNum=	4;							}
		else if( _team == 1 ){		MB_BulletNum=	16;							}
		
		// バレットIDを保持
		MB_bulletID = new int[MB_BulletNum];
		MB_ChrData	= new MBBulletChrDate[MB_BulletNum];
		MB_BulletPanel	= new UIPanel[MB_BulletNum];

		// 数分のバレットを生成
		for( int _ix = 0 ; _ix < MB_BulletNum ; _ix++ )
		{
			BulletManager.CreateBullet( BulletManager.BULLETTYPE.MONGOLBOMBER );
			MB_bulletID[_ix]			=	-1;
			
			MBBulletChrDate	_chrdata	=	new MBBulletChrDate( -1, 0.0, 0.0, false, Vector2.zero );
			
			MB_ChrData[_ix]				=	_chrdata;
			MB_BulletPanel[_ix]			=	null;
		}

		int		_bulletcnt			=	0;
		while( _bulletcnt < MB_BulletNum )
		{
			int		_chkid				=	-1;
			
			// When no free bullet exists yet, one fixed tick passes and the search repeats, until
			// each slot has one.
			if( ( _chkid = BulletManager.SerchFreeBullet( BulletManager.BULLETTYPE.MONGOLBOMBER, -1 ) ) != -1 )
			{
				MB_bulletID[_bulletcnt]		=	_chkid;

				// Claimed bullets stay stopped until a character is assigned.
				BulletManager.StopBullet( MB_bulletID[_bulletcnt] );
				_bulletcnt++;
			}
			else
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}
		MB_bulletCreateflg		=		true;
	}

	/// <summary>
	/// Fills the first free slot with launched character _hitid and speed _spd, heading along the
	/// angle from attacker _attackid to that character; if no slot is free nothing happens.
	/// </summary>
	private void _MongolBomberBulletChrSet( int _attackid, int _hitid, double _spd )
	{
		for( int _ix = 0 ; _ix < MB_BulletNum ; _ix++ )
		{
			if( MB_ChrData[_ix].Chr_id == -1 )
			{
				// 発射キャラのIDをセット
				MB_ChrData[_ix].Chr_id		=	_hitid;
				MB_ChrData[_ix].Chr_spd		=	_spd;
				
				MB_ChrData[_ix].Chr_ang	= NikuMath.GetPoint2Ang( G_Ring.ChrList[ _attackid ].nowpos2, G_Ring.ChrList[ MB_ChrData[_ix].Chr_id ].nowpos2 );
				
				//発射キャラのアトラスをセット
				bool attackBool = GetChrStatus(MB_ChrData[_ix].Chr_id).isBreakOn;
				UIAtlas		headAtlas		= null;
				UIAtlas		bodyAtlas		= null;

				// Sprite layers 0 and 1 take ATTACK_HEAD and ATTACK_BODY from the character's
				// atlas.
				headAtlas		=	StageDataManager.Instance.GetSdChrAtlas( MB_ChrData[_ix].Chr_id, headAtlas );
				bodyAtlas		=	StageDataManager.Instance.GetSdChrAtlas( MB_ChrData[_ix].Chr_id, headAtlas );

				BulletManager.SetBulletSprite( MB_bulletID[_ix], 0,
				                              ATTACK_HEAD,
				                              headAtlas );
				BulletManager.SetBulletSprite( MB_bulletID[_ix], 1,
				                              ATTACK_BODY,
				                              bodyAtlas );
				
				// 撃ったキャラの位置を弾の位置に
				BulletManager.SetBulletPos( MB_bulletID[_ix], G_Ring.ChrList[ MB_ChrData[_ix].Chr_id ].nowpos2 );
				MB_ChrData[_ix].Chr_lastpos	=	G_Ring.ChrList[ MB_ChrData[_ix].Chr_id ].nowpos2;

				BulletManager.SetBulletRot( MB_bulletID[_ix], (float)MB_ChrData[_ix].Chr_ang + 90.0f, Bullet.DIRTYPE.NONE, 0.0f );

				Transform t_Trans = BulletManager.GetBulletObj(MB_bulletID[_ix]).transform.FindChild("Layer1/Layer23");
				// キャラのサイズを弾に反映
				float t_size =	RingCashManager.GetCharaSize( MB_ChrData[_ix].Chr_id );
				t_Trans.localScale = new Vector3(t_size, t_size, t_Trans.localScale.z);

				MB_BulletPanel[_ix]		=	BulletManager.GetBulletObj( MB_bulletID[_ix] ).GetComponent<UIPanel>();
				MB_BulletPanel[_ix].startingRenderQueue = 3952;

				// 初回分の移動
				double spd		=	getMongolMoveSpd2Val( MB_ChrData[_ix].Chr_spd );
				double ang		=	MB_ChrData[_ix].Chr_ang;
				Vector2 mov		=	NikuMath.GetAng2Vect( spd, ang );
				
				Vector2 nowpos	=	BulletManager.GetBulletPos( MB_bulletID[_ix] );
				BulletManager.SetBulletPos( MB_bulletID[_ix], new Vector2( nowpos.x + mov.x, nowpos.y + mov.y ) );
						
				BulletManager.Instance.SetBulletActive( MB_bulletID[_ix] );

				// Chr_moveflg is set before the coroutine starts so _MongolBomberBulletMoveCheck
				// sees the slot as moving at once; break limits each call to one slot.
				MB_ChrData[_ix].Chr_moveflg		= true;
				StartCoroutine( _PhaseSP_MongolBomber( MB_ChrData[_ix].Chr_id ) );
				break;
			}
		}
	}

	/// <summary>
	/// Public entry that starts the directed skill.
	/// </summary>
	public void PhaseTomahawkStart()
	{
		_PhaseTomahawkStart();
	}

	public void TomahawkTornadoSkillArrow( bool _firstFlag )
	{
		// Forwards the first-call flag to _InputAreaScale with SD_ROT_RETURNJUMP and a fixed scale
		// factor.
		_InputAreaScale( _firstFlag, SD_ROT_RETURNJUMP, 0.5714286f );
	}

	private void _PhaseTomahawkStart()
	{
		// ダメージ合計を初期化
		tt_damage_sum		= 0;

		// The skill user is the character whose phase it is; G_SklUseID is shared with the
		// coroutine started below.
		G_SklUseID			=	G_Ring.G_PhaseID;
		ChrBall	_ball		=	G_ChrBall[ G_SklUseID ];
		ChrStatus _status	=	G_Ring.ChrList[ G_SklUseID ];
		ChrLife _life	=	G_ChrLife[ G_SklUseID ];

		_ball.SetOffsetRotZ( 0, false );
		SetCharaPat( G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT );

		// The skill direction runs from G_VectED to G_VectST; when they coincide the end is moved
		// 1 unit down in y so the angle is defined.
		Vector2		_posS	=	new Vector2( G_VectED.x, G_VectED.y );
		Vector2		_posE	=	new Vector2( G_VectST.x, G_VectST.y );

		if( _posE.x - _posS.x == 0 && _posE.y - _posS.y == 0 ) _posE	=	new Vector2( _posE.x, _posE.y - 1 );
		_status.setSklDir( NikuMath.GetPoint2Ang( _posS, _posE ) );
		_status.setSklPow( 1 );

		// スキル発動のためコンフィグを無しにする
		_ball.ChgChrIdleOFF();

		// The gauge is hidden only when ChkMyClientEnemy is true for the user.
		if( ChkMyClientEnemy( G_SklUseID ) )
		{
			//ゲージ非表示
			_life.SetGuageDispOFF();
		}

		// コルーチンスタート (トマホークの本体は _SSE_CruelsetSlash: SeqBattle_Skill.UTurnSeeSawRealDoomBallCruelsetSlash.cs)
		StartCoroutine( _SSE_CruelsetSlash() );
	}
}
