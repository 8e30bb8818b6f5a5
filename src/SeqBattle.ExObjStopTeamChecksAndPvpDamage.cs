/*
 * Runs collision checks between one ring character and the active gimmick objects (warp,
 * stop/bound, kizuna and the rope PanishmentX zone) and applies their effects, alongside static
 * team and mode queries, PvP damage and KO handling, foot circles and overhead icons. Each gimmick
 * check calls HitManager.setHit on the first overlap and clrHit once the character leaves the
 * radius, so an effect fires once per contact. Team helpers read the battle mode from
 * K_SessionMode and index G_Ring.ChrList, mostly after ChkCharaID validates the ID. UpdateDmagePvP
 * scales damage, drains armor, subtracts life from the client or enemy pool and calls LastHitPvP
 * on a KO.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;

public partial class SeqBattle : UIBase
{
	//----------------------------------------------------------------------
	//	調査
	//----------------------------------------------------------------------

	//  (EX)ギミックオブジェクト
	private bool _ChkExObjWarp( int _id , ref int _obj_id , bool hit_flg = true , bool _firstFlag = false ){

		bool _retF = false;
		float _hitR = 0 ;
		int	 _exid=0;
		// _obj_id is reset to -1 first, so callers get -1 whenever no warp is taken; true is
		// returned only for a player-side character overlapping a warp gimmick while moving.
		_obj_id=-1;

		EnemyTrapData.Type		_objtype;
		bool 	_Aantif = false;

		ChrStatus	mychr = G_Ring.ChrList[ _id ];

		if ( mychr.isInExDamage ){ return ( false ); } // チャージ・回転のときはチェックなし

		List<RingExObj> _exList = RingExObjManager.GetActieExObjList();
		foreach( RingExObj _exObj in _exList ) {

			_objtype	= _exObj.G_ObjType;
			// Only gimmicks whose base trap type is Warp are considered here; stop, kizuna and
			// PanishmentX objects are handled by the checks below.
			if( ExtendTrapDataClasses.GetParam (_objtype).baseTrapType != EnemyTrapData.Type.Warp )		{ continue; }

			// ギミック効果を発動させるのが弾道時特性の場合、非発動条件を満たさないかをチェック
			if( _firstFlag && !ExtendTrapDataClasses.GetParam (_objtype).isShotStartHit )	{ continue; }

			// The HitManager ID is the entry ID plus 40, e.g. entry 3 gives 43; the stop and
			// PanishmentX checks use the same offset, so all three share one hit flag per object
			// and character.
			_exid	= 40 + _exObj.G_MyEntryID;
			_hitR	= mychr.sizeH;

			if (NikuMath.ChkHitRect(mychr.nowpos2, _hitR, _exObj.G_Position, _exObj.G_HitRadius))
			{
				if (_exObj.G_HitThroughFlg) continue;              // この場で判定を無視しない場合、有効範囲内からでても当たり判定があるため通り抜けられない

				// When an anti-gimmick applies the warp is skipped, and the anti animation plays
				// only if _Aantif came back true.
				if ( _isAntiGimmick( _id , _objtype ,ref _Aantif , true ) ){
					if( _Aantif ){
						ExtendTrapDataClasses.GetParam (_objtype).SetAnimeAnti (_exObj, _id);
					}
				}else{
					// ギミックワープ
					if( mychr.getMoveSpd() <= 0 ){ continue; }
					// With hit_flg, an object already in contact is skipped, so one continuous
					// overlap warps at most once until the else branch clears the flag.
					if( hit_flg ){
						if ( HitManager.chkHit( _id , _exid ) ){ continue; }
						HitManager.setHit( _id , _exid , mychr.nowpos2 );
					}

					// Non-player characters still get the hit flag set but never end the loop or
					// make the method return true.
					if( ChkCharaPlayer( _id ) ){
						_obj_id = _exObj.G_MyEntryID;
						_retF = true;
						break;
					}
				}
			} else {
				// Leaving the hit area resets both the pass-through flag and the hit flag,
				// re-arming this object for the next contact.
				_exObj.G_HitThroughFlg = false;
				HitManager.clrHit(_id, _exid);
			}
		}
		return ( _retF );
	}

	//----------------------------------------------------------------------
	//	反弾処理
	//----------------------------------------------------------------------
	public void _ExecAntiGimickCommon( int _obj_id ){
		// A lookup that returns null makes the whole call a no-op.
		RingExObj	_exobj = RingExObjManager.GetExObj(_obj_id);

		if( _exobj != null ){
			ParticleEffect.Instance.SetEffect( _exobj.G_Position.x , _exobj.G_Position.y	, null , ParticleEffect.EFCNO.ANTITORNADO, true , 0.5f , null );
			_exobj.SetAntiCommonOut ();
		}
	}

	//反弾アニメの終了処理
	public void _ExeAntiMakibishi( RingExObj _obj,int _slot_no ){

		// Shows the shield effect on the ball in slot _slot_no, then runs the object's removal
		// animation as a coroutine on this component.
		G_ChrBall[_slot_no].SetShieldEffectON();
		StartCoroutine(_obj.RemoveMakibishiAnime());
	}




	//----------------------------------------------------------------------
	//	------Ex Object中クリーチャー判定-----
	//	stopの引数にはExTrap.Typeを使用。trapはPanishmentメイン基本バインドする。
	// (EX)ギミックオブジェクト
	//----------------------------------------------------------------------
	// ACTIVE中のギミック
	private bool _ChkExObjStop(  int _chkchrid , ref int _retobjid , bool _stackF=false , bool _chkOnlyF = false , bool _firstFlag = false ){

		// Only a player-side character that is also the current phase character reaches the inner
		// check; anyone else gets false and _retobjid is left untouched.
		if (!ChkCharaPlayer (_chkchrid))			return false;
		if (G_Ring.G_PhaseID != _chkchrid)		return false;

		return _ChkExObjStop_Inner( _chkchrid , ref _retobjid , _stackF , _chkOnlyF , _firstFlag );
	}

	private bool _ChkExObjStop_Inner( int _chkchrid , ref int _retobjid , bool _stackF , bool _chkOnlyF , bool _firstFlag , AttackType _atkType = AttackType.None ){
		// Returns true if any overlapping stop gimmick passed the combo and pass-through filter,
		// with _retobjid holding the last such entry ID; with _chkOnlyF objects are only marked
		// pass-through, otherwise push-back, speed changes, animations and break counting are
		// applied.
		ChrStatus	mychr = G_Ring.ChrList[ _chkchrid ];
		ChrBall		myball = G_ChrBall[ _chkchrid ];

		float _hitR   = mychr.sizeH;
		// An explicit _atkType overrides the type read from RingCashManager; the None default
		// means the cached type is used.
		AttackType	_atktype = ( _atkType != AttackType.None ) ? _atkType : RingCashManager.GetAttackType(_chkchrid,mychr.isBreakOn);
		bool		_retF = false;

		EnemyTrapData.Type		_objtype;
		bool 	_Aantif = false;
		if( mychr.isInExDamage ){ return(false); } // チャージ・回転のときはチェックなし

		List<RingExObj> _exList = RingExObjManager.GetActieExObjList();
		foreach( RingExObj _exObj in _exList ) {

			_objtype	= _exObj.G_ObjType;
			// Only objects whose trap parameters set isStop are examined.
			if( !ExtendTrapDataClasses.GetParam (_objtype).isStop		)		{ continue; }

			// ギミック効果を発動させるのが弾道時特性の場合、非発動条件を満たさないかをチェック
			if( _firstFlag && !ExtendTrapDataClasses.GetParam (_objtype).isShotStartHit )	{ continue; }

			int _exid	= 40 + _exObj.G_MyEntryID;

			// Out of range: reset the pass-through and hit flags so the next overlap counts as a
			// new contact.
			if( !NikuMath.ChkHitRect(mychr.nowpos2,_hitR,_exObj.G_Position,_exObj.G_HitRadius) ){
				_exObj.G_HitThroughFlg = false;
				HitManager.clrHit(_chkchrid, _exid);
			}else{
				// Neither skipped case sets _retobjid or _retF.
				if( mychr.isInComboAttack
				    || _exObj.G_HitThroughFlg 	)		{ continue; }	// コンボ中は無効
				_retobjid	= _exObj.G_MyEntryID;
				_retF		= true;

				// Check-only mode marks the object pass-through, so later full checks skip it
				// until the character leaves the radius.
				if( _chkOnlyF ){
					//当たり状態ならRingで作成の反弾効果発揮
					_exObj.G_HitThroughFlg = true;
					HitManager.clrHit(_chkchrid, _exid);

				}else{
					if( _isAntiGimmick( _chkchrid, _objtype ,ref _Aantif , true ) ){
						if( _Aantif ){
							ExtendTrapDataClasses.GetParam (_objtype).SetAnimeAnti (_exObj, _chkchrid);
						}
					}else{
						// Stop applies to Pierce with isStopPirrce or Normal with isStopNormal;
						// bound applies to Normal against isStop, which every object here has, so
						// a Normal attack always bounds.
						bool	_stopf = _ChkGimmickStop( _atktype , _objtype );
						bool	_boundf = _ChkGimmickBound( _atktype , _objtype );

						//陸上は横に移動しない。海中は横に移動する。
						if( _boundf || _stopf ){
							// On either effect the character is first pushed back out of the
							// object's radius, keeping its original z, before any speed change.
							Vector3	_oldpos	= mychr.nowpos;
							float	x = _oldpos.x;
							float	y = _oldpos.y;
							GetBackPosBall2Exobj( mychr , _exObj.G_Position, _exObj.G_HitRadius , ref x , ref y );
							mychr.setNowPos( new Vector3(x,y,_oldpos.z) );
						}

						//跳ね返りの力は輪の中心から吹き飛ぶ(だいたい)
						if( _boundf && !_stopf ){
							// Aパターンでのみ使用---------------------------
							_exObj.lockedCount++;
							// lockedCount rises on every bounce-only call during contact, even
							// while the hit flag is set; past 3 with enableAntiSoltemexBodyStop
							// the flag is cleared, so the reflection below runs again.
							if( _exObj.lockedCount > 3 ){
								if (enableAntiSoltemexBodyStop) {
									HitManager.clrHit(_chkchrid, _exid);
								}
							}
							//-------------------------------------
						}
						// _stackF suppresses the effect only after the push-back and lock counting
						// above have already run.
						if (_stackF || HitManager.chkHit(_chkchrid, _exid)) { continue; }          // フラグの立っている間は何度も行わない
						HitManager.setHit(_chkchrid, _exid, mychr.nowpos2);

						if( _boundf ){
							double	_spd = mychr.getMoveSpd();
							double	_dir = mychr.getMoveDir();

							// ChkReferectExobj updates speed and direction by reference; when it
							// returns true for the phase character, the ball's fire effect is
							// turned off.
							if( ChkReferectExobj( _chkchrid , mychr , _exObj.G_Position , _exObj.G_HitRadius , ref _spd , ref _dir ) ){
                           	 	if( _chkchrid == G_Ring.G_PhaseID ){
									myball.ShotFireOFF();	// ワールドギミックの反射では火は消える裁きの時は消すのをやめる
								}
							}
			 				
							mychr.setMoveSpd( _spd );
							mychr.setMoveDir( _dir );

						}else{
							// Without bound (Pierce) direction is kept and speed is scaled by the
							// stage's pierce deceleration rate, e.g. speed 10 at rate 0.5 becomes
							// 5.
							double	_spd = mychr.getMoveSpd();
							//	タテの動きをよわめる
							double	_decVal = StageDataManager.Instance.GetPierceDecelerationRate();
							mychr.setMoveSpd( _spd * _decVal );
						}

						// 停止
						if( _stopf ){
							// Stop overrides both speed paths above by zeroing speed, then sets
							// the wait pose and resets the ball's rotation and jump state.
							mychr.setMoveSpd( 0 );
							SetCharaPat( _chkchrid , NIKU_ENUMS.DISPPAT.WAIT );

							myball.SetOffsetRotZ( 0f , false );
							myball.SetWaitJump();
							myball.PlayEvasionFlagAfterAttack();
						}

						// The animation follows the object's isStopPirrce flag, not the attack;
						// the ability text appears only when the attack matches (Pierce for the
						// first, Normal for the second).
						if( ExtendTrapDataClasses.GetParam (_objtype).isStopPirrce ){//PIASSARIアニメーション
							_exObj.SetAnimeSoltemexBodyHIT ();
							if (_atktype == AttackType.Pierce) {
								StartCoroutine( Instance.coDispStopAbilityText( NIKU_ENUMS.CHRBUFFTYPE.JELLYBODYTEXT ) );
							}

						}else{							//KATAMARIアニメーション
							_exObj.SetAnimeSunaJigokuHIT ();
							if (_atktype == AttackType.Normal) {
								StartCoroutine( Instance.coDispStopAbilityText( NIKU_ENUMS.CHRBUFFTYPE.SANDHELLTEXT ) );
							}
						}
						// Each hit with the crossed pairing counts toward the object's limit, and
						// the object is deleted once ChkHitCount reports false.
						if( _ChkGimmickBreak( _atktype , _objtype ) ){
							_exObj.UpdateHitCount ();
							if( !_exObj.ChkHitCount() ){
								_exObj.DeleteObject ();
							}
						}
					}
				}
			}
		}
		return( _retF );
	}

	/// <summary>
	/// True only for a Normal attack against an isStop gimmick; any other attack type gives false.
	/// </summary>
	private bool _ChkGimmickBound(AttackType _atktype , EnemyTrapData.Type _gimtype ){
		bool	_ret= false;

		if( _atktype == AttackType.Normal && ExtendTrapDataClasses.GetParam (_gimtype).isStop ){	_ret = true;   }
		return( _ret );
	}

	/// <summary>
	/// Stop is chosen when the attack type matches the gimmick's own flag: Pierce with
	/// isStopPirrce, Normal with isStopNormal.
	/// </summary>
	private bool _ChkGimmickStop(AttackType _atktype , EnemyTrapData.Type _gimtype ){
		bool	_ret= false;

		if(    (_atktype == AttackType.Pierce && ExtendTrapDataClasses.GetParam (_gimtype).isStopPirrce )
		    || (_atktype == AttackType.Normal && ExtendTrapDataClasses.GetParam (_gimtype).isStopNormal  )){
			_ret=	true;
		}
		return( _ret );
	}

    /// <summary>
    /// Break uses the crossed pairing to _ChkGimmickStop: Normal with isStopPirrce, Pierce with
    /// isStopNormal.
    /// </summary>
    private bool _ChkGimmickBreak( AttackType attackType , EnemyTrapData.Type trapType )
    {
        bool ret = false;
        if( ( attackType == AttackType.Normal && ExtendTrapDataClasses.GetParam (trapType).isStopPirrce )
             || ( attackType == AttackType.Pierce && ExtendTrapDataClasses.GetParam (trapType).isStopNormal  ) ){
            ret = true;
        }
        return ret;
    }

	public IEnumerator coDispStopAbilityText( NIKU_ENUMS.CHRBUFFTYPE _textType )
	{
		// Shows the text, waits 1.5 seconds, then clears that same text object; the stop check
		// starts this with StartCoroutine.
		GameObject textObj = ShowStatusChangeText( _textType );
		yield return this.WaitForFixedSeconds( 1.5f );
		StatusChangeEffect.Instance.ClrTextEffect( textObj );
	}


	//kizuna obj bound
	// (EX)ギミックオブジェクト
	private bool _ChkKizunaObjBound(  int _id , bool _stackF = false ){

		// Returns true when at least one kizuna object pushed back and reflected this character;
		// sound, effects and hit counting run only for the player-side phase character when
		// _stackF is false.
		bool		_retF = false;
		float		_hitR = 0 ;
		int			_exid=0;
		ChrStatus	mychr = G_Ring.ChrList[ _id ];

		List<RingKizunaObj> _exList = RingKizunaObjManager.GetActiveRingKizunaObjList();
		foreach( RingKizunaObj _exObj in _exList ) {

			// Kizuna hit IDs are offset by 60, so they coincide with the 40-based gimmick IDs only
			// when a gimmick entry ID equals a kizuna entry ID plus 20.
			_exid	= 60 + _exObj.G_MyEntryID;
			_hitR	= mychr.sizeH;
			// The hit centre is raised by one hit radius, e.g. position y 2 and radius 0.5 gives
			// 2.5; push-back and reflection below still use the unraised position.
			Vector3		_obj_pos = new Vector3( _exObj.G_Position.x, _exObj.G_Position.y + _exObj.G_HitRadius, _exObj.G_Position.z );

			// An object whose hit count is used up no longer collides and falls to the else
			// branch, which clears its hit flag.
			if (NikuMath.ChkHitRect(mychr.nowpos2, _hitR, _obj_pos, _exObj.G_HitRadius) && _exObj.ChkHitCount () ) {

				if( HitManager.chkHit( _id , _exid ) )		{	continue;}		// もう衝突している

				// Because already-hit objects are skipped above, the push-back and reflection
				// below also run once per contact.
				HitManager.setHit( _id , _exid , mychr.nowpos2 );

				if( ChkCharaPlayer(_id) && !_stackF && _id==G_Ring.G_PhaseID ){

					Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);

					Vector2		hitpos2 = NikuMath.GetMedPoint( mychr.nowpos2 , _exObj.G_Position );
					HitEffectManager.Instance.SetHitEffectPos( HitEffectManager.HIT_TYPE_STS.HITEFFECT_01 , hitpos2.x , hitpos2.y , 0.5f , 0 , 0 , 1.0f , 1.0f ,HitEffect.HIT_REGIST_MODE.COMMON );

					if (!_exObj.G_KnockBackAnimationF()) {
						_exObj.SetKnockBackAnimation ();
					}
					// Each contact uses one hit; when ChkHitCount turns false the object becomes
					// pass-through and its player hero ID is added to the battle analytics list.
					_exObj.UpdateHitCount ();

					if (!_exObj.ChkHitCount ()) {
						_exObj.G_HitThroughFlg = true;
						long playerHeroId = _exObj.G_PlayerHeroId;
						StageDataManager.Instance.battleAnalyticData.kizunaDropPlayerHeroIds.Add(playerHeroId);
					}
				}
				// 絆
				if( RingCashManager.GetAttackType(_id,mychr.isBreakOn) != AttackType.Pierce
				   && ! mychr.isInComboAttack
				){
					//陸上は横に移動しない。海中は横に移動する。
					Vector3	_oldpos	= mychr.nowpos;
					float	x = _oldpos.x;
					float	y = _oldpos.y;
					GetBackPosBall2Exobj( mychr , _exObj.G_Position , _exObj.G_HitRadius , ref x , ref y );
					mychr.setNowPos( new Vector3(x,y,_oldpos.z) );
					double	_spd = mychr.getMoveSpd();
					double	_dir = mychr.getMoveDir();

					if( ChkReferectExobj( _id , mychr , _exObj.G_Position , _exObj.G_HitRadius , ref _spd , ref _dir ) ){
						if( _id == G_Ring.G_PhaseID ){
							G_ChrBall[_id].ShotFireOFF();	// ワールドギミックの反射では火は消える裁きの時は消すのをやめる
						}
					}
		 				
					mychr.setMoveSpd( _spd );
					mychr.setMoveDir( _dir );

					_retF = true;
				}

			} else {
				HitManager.clrHit(_id, _exid);
			}
		}
		return( _retF );
	}

	//	圧縮竜巻は当たってない
	// (EX)ギミックオブジェクト
	public bool _ChkPnixObj(  int _id , bool _chkOnly = false , bool _firstFlag = false , bool _nonDamageFlag = false , int _attackId = -1 ){
		// _chkchrid is the character allowed to take damage: the phase character by default, or
		// _attackId when given; other characters still get the bound check but no hit flag or
		// damage.
		int		_chkchrid = G_Ring.G_PhaseID;
		if (_attackId != -1) {
			_chkchrid = _attackId;
		}

		bool	_retF = false;
		int		_exid=0;
		EnemyTrapData.Type		_objtype;

		ChrStatus	mychr = G_Ring.ChrList[ _id ];
		ChrBall		myball = G_ChrBall[ _id ];

		List<RingExObj> _exList = RingExObjManager.GetActieExObjList();
		// Built from PniXRect as x, y, width z − x and height y − w, then passed to ChkRectBound.
		Vector4		_chkRect = new Vector4( NIKU_DATA.PniXRect.x , NIKU_DATA.PniXRect.y, NIKU_DATA.PniXRect.z - NIKU_DATA.PniXRect.x , NIKU_DATA.PniXRect.y - NIKU_DATA.PniXRect.w);
		foreach( RingExObj _exObj in _exList ) {

			_objtype	= _exObj.G_ObjType;
			if( ExtendTrapDataClasses.GetParam (_objtype).baseTrapType != EnemyTrapData.Type.PanishmentX )		{ continue; }
			// ギミック効果を発動させるのが弾道時特性の場合、非発動条件を満たさないかをチェック
			if( _firstFlag && !ExtendTrapDataClasses.GetParam (_objtype).isShotStartHit )	{ continue; }

			_exid	= 40 + _exObj.G_MyEntryID;

			// Overlap is tested against the fixed PniXRect area through _HitChkPniX; the object's
			// own position is not consulted.
			if( _HitChkPniX( mychr , _exObj.G_HitRadius ) ){
				// Bound handling applies only when the stage reports this object type as bounding;
				// combo or pass-through then skip the object entirely, damage included.
				if( StageDataManager.Instance.ChkExobjBound( _objtype ) ){
					if( mychr.isInComboAttack )	{ continue; }
					if( _exObj.G_HitThroughFlg )	{continue;}	//すり抜けする圧縮竜巻あり

					if( !_chkOnly ){
						if(ChkRectBound( _chkRect , _id ) && _id == _chkchrid ){
							myball.ShotFireOFF();	// 裁きの時は消すのをやめる。
						}
					}
					_retF	= true;
				}
				// Damage applies once per contact and only to the chosen character.
				if( _chkchrid != _id )			{ continue; }
				if( HitManager.chkHit( _id , _exid ) ){ continue; }

				HitManager.setHit( _id , _exid , G_Ring.ChrList[ _id ].nowpos2 );

				if( !_chkOnly ){
					if (!_nonDamageFlag) {
						int _guardval = 0;
						int _recoverval = 0;

						// Guard or a COM-side character shows a shield and loses nothing;
						// otherwise recover, then boost, then the stage's PniX damage scaled by
						// the wire-rope reduction rate, e.g. 100 at 0.8 gives 80 after int
						// truncation.
						if ( _isPniXGuard( _id ) || ChkCharaCom( _id ) ) {
							//AI側ガードギミックは体力減らない
							myball.SetShieldEffectON();
						} else if (_isPniRecover( _id , ref _recoverval )) {
							myball.RopeRecoverEx( _recoverval , true );
						} else if ( _isPniXBoost( _id , ref _guardval ) ) {
							myball.RopeBoostEx( _guardval , true );
						}else{
							int	_dmage = (int) (StageDataManager.Instance.GetRingPniXGimmickValue() );

							_dmage = (int)(_dmage * HasAbilityExtensions.BardedWireRopeReductionDamageRate(mychr));
							Vector2		hitpos2 = mychr.nowpos2;
							myball.SetPniXDamage( _dmage );
							ParticleEffect.Instance.SetEffect( hitpos2.x , hitpos2.y , null , ParticleEffect.EFCNO.BARDEWIREROPE, true , 0.5f , null );
						}
					}
				}
			} else {
				// Leaving the area re-arms the object: pass-through and hit flags are cleared.
				_exObj.G_HitThroughFlg = false;
				HitManager.clrHit( _id , _exid );
			}
		}
		return( _retF );
	}

	//ロープ圧縮竜巻ヒット判定
	private bool _HitChkPniX( ChrStatus myball , float _HitRadius ){
		bool	_retF = false;
		Vector2	_pos2 = myball.nowpos2;
		float	_hitR = myball.sizeH;

		// Uses the character's current 2D position and sizeH against the shared PniXRect.
		if (NikuMath.ChkPniXHitRect(NIKU_DATA.PniXRect, _pos2, _hitR)) {
			_retF = true;
		}
		return( _retF );
	}

	//----------------------------------------

	//	クリーチャー所属チーム

	public static bool IsBattleModePVE()
	{
        return isNotPvpMode;
	}
	public static SessionMode GetBattleMode()
	{
		// K_SessionMode on the singleton drives every mode check below; isPvpMode and isNotPvpMode
		// are exact complements.
		var ret = Instance.K_SessionMode;
		return ret;
	}
    public static bool isPvpMode {
        get { return GetBattleMode () == SessionMode.PVP; }
    }
    public static bool isNotPvpMode {
		get { return GetBattleMode () != SessionMode.PVP; }
	}
	public static NIKU_ENUMS.BTL_TEAM GetMyClientTeam()
	{
		// クライアントチーム
		var ret = NIKU_ENUMS.BTL_TEAM.TEAM_A;
		// Outside PvP the client team is always TEAM_A.
		if (Instance.K_SessionMode == SessionMode.PVP) {
			ret = Instance.K_MyPvpTeam;
		}
		return( ret );
	}

	public static NIKU_ENUMS.BTL_TEAM GetEnemyTeam()
	{
		// The opposite team is taken from the enum's integer value: 0 maps to 1, any other value
		// to 0.
		var ret = (int)GetMyClientTeam () == 0 ? 1 : 0;
		return (NIKU_ENUMS.BTL_TEAM)ret;
	}

	// キャラにアクセスするときはここを通す id キャラ配列 引数=id が有効範囲内にあるかどうかの判定
	public static bool ChkCharaID( int _id )
	{
		bool		_retF = false;

		// Valid IDs are 0–19 outside PvP and 0–7 in PvP, matching GetMaxCharaCnt; most helpers
		// below call this before indexing ChrList.
		if( isNotPvpMode ){
			if( 20 > _id && _id >= 0 ){
				_retF = true;
			}
		}else{
			if( 8 > _id && _id >= 0 ){
				_retF = true;
			}
		}
		return( _retF );
	}

	public static NIKU_ENUMS.BTL_TEAM GetCharaTeam( int _id )
	{
		// An invalid ID reports TEAM_B.
		NIKU_ENUMS.BTL_TEAM _retteam = NIKU_ENUMS.BTL_TEAM.TEAM_B;
		if( ChkCharaID(_id) ){
			_retteam = G_instance.G_Ring.ChrList[_id].getTeam();
		}

		return( _retteam );
	}

	// 攻撃側の属するチーム
	public static NIKU_ENUMS.BTL_TEAM GetTeamAtack()
	{
		NIKU_ENUMS.BTL_TEAM _retteam = NIKU_ENUMS.BTL_TEAM.TEAM_B;
		if( ChkCharaID( G_instance.G_Ring.G_PhaseID ) ){
			_retteam = G_instance.G_Ring.ChrList[G_instance.G_Ring.G_PhaseID].getTeam();
		}

		return( _retteam );
	}

	// 守備側側チーム
	public static NIKU_ENUMS.BTL_TEAM GetTeamDefence()
	{
		// Defence is the opposite of the phase character's team; an invalid phase ID also yields
		// TEAM_B, the same as GetTeamAtack.
		NIKU_ENUMS.BTL_TEAM _retteam = NIKU_ENUMS.BTL_TEAM.TEAM_B;
		if( ChkCharaID( G_instance.G_Ring.G_PhaseID ) ){
			if( (int)G_instance.G_Ring.ChrList[G_instance.G_Ring.G_PhaseID].getTeam() == 0 ){
				_retteam = NIKU_ENUMS.BTL_TEAM.TEAM_B;
			}else{
				_retteam = NIKU_ENUMS.BTL_TEAM.TEAM_A;
			}
		}

		return( _retteam );
	}
	// チーム指定が攻撃側かどうつか
	public static bool ChkTeamAtack( int _id )
	{
		bool		_retF = false;
		NIKU_ENUMS.BTL_TEAM	team = GetTeamAtack();

		if( ChkCharaID(_id) && team == G_instance.G_Ring.ChrList[_id].getTeam() ){
			_retF = true;
		}
		return( _retF );
	}

	// チーム指定がに守備側側どうつか
	public static bool ChkTeamDefence( int _id )
	{
		bool		_retF = false;
		// Compared against the attacking team with !=, so for a valid ID this is exactly the
		// negation of ChkTeamAtack.
		NIKU_ENUMS.BTL_TEAM	team = GetTeamAtack();

		if( ChkCharaID(_id) && team != G_instance.G_Ring.ChrList[_id].getTeam() ){
			_retF = true;
		}
		return( _retF );
	}

	// 隙間再登場コンボ発動判定
	public static bool ChkTeamComboUse1( int _id )
	{
		bool		_retF = false;
		if( ChkCharaID(_id) ){
			// Outside PvP only team 0 attackers other than the phase character qualify; in PvP any
			// attacking-team member other than the phase character does.
			if( isNotPvpMode ){
				// 単独モード
				if( (int)G_instance.G_Ring.ChrList[_id].getTeam() == 0 && ChkTeamAtack(_id) && _id != G_instance.G_Ring.G_PhaseID ){
					_retF = true;
				}
			}else{
				// 攻守交替モード
				if( ChkTeamAtack(_id) && _id != G_instance.G_Ring.G_PhaseID ){
					_retF= true;
				}
			}
		}
		return( _retF );
	}

	// 合体コンボ発動判定
	public static bool ChkTeamComboUse2( int _id1 , int _id2 )
	{
		bool		_retF = false;
		if( ChkCharaID(_id1) && ChkCharaID(_id2) ){
			if( isNotPvpMode ){
				// 単独モード
				// 同じチーム　かつ　アクティヴ側
				if( ChkTeamFriend( _id1 , _id2 ) && (int)G_instance.G_Ring.ChrList[_id1].getTeam() == 0 ){
					if( _id1 == G_instance.G_Ring.G_PhaseID || _id2 == G_instance.G_Ring.G_PhaseID ){
						_retF = true;
					}
				}
			}else{
				// 攻守交替モード
				// 同じチーム　かつ　攻撃チーム側
				if( ChkTeamFriend( _id1 , _id2 ) && ChkTeamAtack( _id1 ) ){
					if( _id1 == G_instance.G_Ring.G_PhaseID || _id2 == G_instance.G_Ring.G_PhaseID ){
						_retF = true;
					}
				}
			}
		}
		return( _retF );
	}

	//SPぼんばー判定
	public static bool ChkTeamSpablUse( int _id )
	{
		bool		_retF = false;
		if( ChkCharaID(_id) ){
			if( isNotPvpMode ){
				// 単独モード
				// アクティヴ側
				if( ChkTeamAtack(_id) && G_instance.G_Ring.ChrList[_id].getTeam() == NIKU_ENUMS.BTL_TEAM.TEAM_B ){
					_retF = true;
				}
			}
		}
		return( _retF );
	}

	// 守備側と攻撃側が同一かどうか
	public static bool ChkTeamFriend( int _id1 , int _id2 )
	{
		bool		_retF = false;
		// Neither this nor ChkTeamEnemy validates IDs, so callers must pass in-range indices.
		if( G_instance.G_Ring.ChrList[_id1].getTeam() == G_instance.G_Ring.ChrList[_id2].getTeam() ){
			_retF = true;
		}
		return( _retF );
	}

	// 守備側と攻撃側が別かどうか
	public static bool ChkTeamEnemy( int _id1 , int _id2 )
	{
		bool		_retF = false;
		if( G_instance.G_Ring.ChrList[_id1].getTeam() != G_instance.G_Ring.ChrList[_id2].getTeam() ){
			_retF = true;
		}
		return( _retF );
	}

	// クライアントチームと同一かどうか
	public static bool ChkMyClientPlayer( int _id )
	{
		bool		_retF = false;

		if( ChkCharaID(_id) && GetMyClientTeam() == GetCharaTeam( _id ) ){
			_retF = true;
		}
		return( _retF );
	}

	// クライアントチームと違うかどうか
	public static bool ChkMyClientEnemy( int _id )
	{
		bool		_retF = false;
		if( ChkCharaID(_id) && GetMyClientTeam() != GetCharaTeam( _id ) ){
			_retF = true;
		}
		return( _retF );
	}

	// プレイヤーチームかどうか
	public static bool ChkCharaPlayer( int _id )
	{
		bool		_retF = false;
		if( ChkCharaID(_id) ){
			// 対戦モード かつ ＴＥＡＭ１
			if( isPvpMode || ( isNotPvpMode && (int)G_instance.G_Ring.ChrList[_id].getTeam() == 0 ) ){
				_retF = true;
			}
		}
		return( _retF );
	}

	// 敵チームかどうか
	public static bool ChkCharaCom( int _id )
	{
		bool		_retF = false;
		// COM-side characters exist only outside PvP and are the TEAM_B ones.
		if( ChkCharaID(_id) && isNotPvpMode && G_instance.G_Ring.ChrList[_id].getTeam() == NIKU_ENUMS.BTL_TEAM.TEAM_B ){
			_retF = true;
		}
		return( _retF );
	}

	// チームのNO関連----------------------------------------------------
	// チームのNoからシステム的な番号へ変換する
	public static int GetINFO2CHR( int _id , NIKU_ENUMS.BTL_TEAM _team )
	{
		int		_retint = _id;
		if( isPvpMode ){
			if( (int)_team != 0 ){
				// In PvP the team number times 4 is added, e.g. team 1 index 2 gives 6; outside
				// PvP the ID is returned unchanged.
				_retint +=  (int)_team* 4;
			}
		}
		// 返還後
		// team=0のとき  ,id= -0 1 2 3
		// team=1のとき  ,id= -4 5 6 7
		return( _retint );
	}

	// システムの番号からチームのNO関連へ変換する
	public static int GetCHR2INFO( int _id  )
	{
		int		_retint = -1;

		// Outside PvP, IDs below 4 pass through unchanged, negatives included; otherwise -1 is
		// returned.
		if( isNotPvpMode ){
			if( _id < 4){
				_retint = _id;
			}
		}else if (isPvpMode) {
			if ((int)GetMyClientTeam() == 0) {
				if (4 > _id && _id >= 0) {
					_retint = _id;
				}
			}else if(GetMyClientTeam() == NIKU_ENUMS.BTL_TEAM.TEAM_B){
				// For a TEAM_B client, IDs 4–7 map to 0–3, e.g. 6 gives 2; IDs outside the
				// client's block give -1.
				if(8 > _id && _id >= 4){
					_retint = _id-4;
				}
			}
		}
		return( _retint );
	}


	// スキル中かどうか
	public static bool ChkSkillExec( int _id )
	{
		if( ChkCharaPlayer(_id) && G_instance.G_Ring.ChrList[_id].isInSkill )	{ return true;}
		// COM characters are checked through status flag 16UL instead of isInSkill.
		if( ChkCharaCom(_id)    && G_instance.G_Ring.ChrList[_id].chkStatusFlag( 16UL ) )	{ return true;}
		return false;
	}

	//	コンボ中かどうかの判定
	public static bool ChkComboExec( int _id )
	{
        if( ChkCharaPlayer(_id) && G_instance.G_Ring.ChrList[_id].isInCombo ) { return true; }
		return false;
	}

	public static bool ChkCounterExec( int _id )
	{
		// Counter states are reported only for COM-side characters.
		if( ChkCharaCom(_id) && G_instance.G_Ring.ChrList[_id].isInCounterExe )	{ return true;}
		return false;
	}

	public   static bool ChkCounterReady( int _id )
	{
		if( ChkCharaCom(_id) && G_instance.G_Ring.ChrList[_id].isInCounter )	{ return true;}
		return false;
	}



	public static NIKU_ENUMS.BTL_TEAM GetChkIdEnemyTeam( int _id )
	{
		// An invalid ID reads as TEAM_B and therefore yields team 0.
		var ret = (int)GetCharaTeam (_id) == 0 ? 1 : 0;
		return (NIKU_ENUMS.BTL_TEAM)ret;
	}

	public static int GetMaxCharaCnt()
	{
		var mode = GetBattleMode ();
        return (mode == SessionMode.PVP ? 8 : 20);
	}


	//----------------------------------------------------------------------
	//	ダメージ関係
	//----------------------------------------------------------------------
	public shielded_int UpdateDmagePvP(int _rcvid , int _atkid , int _dmage ,bool _gimicf = false , int _hitcnt = 1 , int _skldmage = 0 , int _sklmode = 0 , NIKU_ENUMS.BOSS_KO_TYPE _KoType = NIKU_ENUMS.BOSS_KO_TYPE.DOWN , NIKU_ENUMS.HIT_COUNT_TYPE _hitCntType = NIKU_ENUMS.HIT_COUNT_TYPE.SIMPLE ){
		bool		_koF = false;
        if( G_GiveupFlag )   { return (shielded_int)0; } // Giveup済みならダメージは入らない

		bool		_divaF = false;
		bool		_divaGimic = false;	//ギミックで与えるダメージの時のみ乗算になる
		// Non-skill damage is multiplied by a positive hit count and passed through
		// _getAttackDamage; gimmick damage skips both.
		if( _sklmode != 2 && _sklmode != 3 && !_gimicf ){
			if( _hitcnt > 0 ){	_dmage *= _hitcnt;	}
			_dmage 	= (int)_getAttackDamage( _dmage , _atkid , _rcvid ,_divaF , _divaGimic );
		}

		// Modes 2 and 3 scale the separate skill damage the same way and add it to _dmage, which
		// is itself left unscaled in those modes.
		if( _sklmode == 2 || _sklmode == 3){
			if( !_gimicf ){
				_skldmage *= _hitcnt ;
				_skldmage = (int)_getAttackDamage(_skldmage, _atkid, _rcvid, _divaF, _divaGimic);
			}
		}
		if( _sklmode == 2 || _sklmode == 3){
			_dmage += _skldmage;
		}

		// バリア的なあれ
		int	_armor = G_Ring.ChrList[ _rcvid ].getArmor();
		// Armor absorbs damage and shrinks: armor 30 vs damage 50 leaves 20 damage and clears the
		// armor effect; armor 50 vs damage 20 leaves armor 30 and damage 0.
		if( _armor > 0 ){
			int	_arm = ( _armor - _dmage );
			// バリアーの残りシールドを減らす
			_dmage -= _armor;
			if( _dmage <= 0 ){ _dmage = 0; }
			if( _arm <= 0 ){
				_arm = 0;
				ClrArmorEffect( _rcvid );
			}
			G_Ring.ChrList[ _rcvid ].setArmor( _arm );
		}

		// 「つよさチケット」などで付加されるダメージ加算効果更新
		if( G_Ring.ChrList[ _rcvid ].getDamageAttackUp() > 0 && _rcvid != G_Ring.G_PhaseID){
			int _damagePlus = G_Ring.ChrList[ _rcvid ].getMyDamageAll();
			G_Ring.ChrList[ _rcvid ].setMyDamageAll( _dmage + _damagePlus );
			_SetDamageAttackUp( _rcvid );
		}

		// Modes 1 and 3 only add to the receiver's skill-damage total and skip the life
		// subtraction below.
		if( _sklmode == 1 || _sklmode == 3){
			int	_rcvskldmage = G_Ring.ChrList[ _rcvid ].getSklDmage();
			G_Ring.ChrList[ _rcvid ].setSklDmage( _dmage + _rcvskldmage );
		}else{
			// In PvP, non-gimmick damage, and gimmick damage to the defending side, adds to
			// G_RiskyDmgVal.
			if (isPvpMode) {
                if (!_gimicf || (_gimicf && ChkTeamDefence(_rcvid) )) {
					ItemStatus.Instance.G_RiskyDmgVal += _dmage;
				}
			}
			// 宝箱対戦スコア修正用、つよさチケットなどの状態で食らう味方の累積被ダメージをカウント
			if( ChkTeamDefence(_rcvid) )	{ RingAna.TotalDamage += _dmage; }
			// -------------------------------------------------------------

            int dealDamage = _dmage;

			// Client-team receivers drain the client pool, others the enemy pool; damage is capped
			// at remaining life, e.g. life 30 vs 50 subtracts 30, and a defending side reaching
			// zero marks KO. The returned value stays uncapped.
			if( ChkMyClientPlayer( _rcvid ) ){
                if ((int)global::RingStatus.GetLifeVal() <= dealDamage)
                {
                    dealDamage = (int) global::RingStatus.GetLifeVal();
                    if (ChkTeamDefence(_rcvid))
                    {
                        _koF = true;
                    }
                }
				G_Ring.SubLifeVal( dealDamage );
				_UpdateLifePvPPC ( true );
			}else{
                if ((int)global::RingStatus.GetLifeValPvPEN() <= dealDamage)
                {
                    dealDamage = (int) global::RingStatus.GetLifeValPvPEN();
                    if (ChkTeamDefence(_rcvid))
                    {
                        _koF = true;
                    }
                }
				G_Ring.SubLifeValPvPEN( dealDamage );
				_UpdateLifePvPEN ( true );
			}
		}

		// Gimmick damage and a hit count of zero or less add nothing to the hit counter. An
		// unknown count type falls through to the LAST path.
		if (!_gimicf && _hitcnt > 0) {
			// カウント関係
			switch (_hitCntType) {
			case NIKU_ENUMS.HIT_COUNT_TYPE.SIMPLE:
				for (int i = 0; i < _hitcnt; i++) {
					IncHitCount();
				}
				break;
			default:
			case NIKU_ENUMS.HIT_COUNT_TYPE.LAST:
				AddHitCount(_hitcnt, DEVIL_WAIT_TIME, 0);
				break;
			}
		}
		
        // LastHitPvP runs only on a KO while GimicManager is active, and it switches that flag
        // off, so a second KO does not repeat it.
        if (_koF && GimicManager.Instance.GimicActive)
        {
            LastHitPvP(_atkid, _gimicf, (NIKU_ENUMS.UPDATE_DAMAGE_SKILL_MODE_TYPE) _sklmode);
        }

		return (shielded_int) _dmage;
	}
    
    ///<summary>
    ///ラストヒットをセットします
    ///</summary>
    public void LastHitPvP( int _atkid, bool _gimicf, NIKU_ENUMS.UPDATE_DAMAGE_SKILL_MODE_TYPE _sklmode )
    {
        // The KO menu handling and flag reset happen before the finish bonus is chosen.
        OnMenuFinishedKO();
        AuthModel.PlayData.menu_push_F = false;

        // G_FinishHoldがPVPRingResult側で上書きされるのを回避するためにシリアライズする前に変更する
        if ( ChkSkillExec( G_Ring.G_PhaseID ) )
        {
            // スキル中にとどめ
            if ( G_SkillTagFlag )
            {
                // Tag bonus when G_SkillTagFlag is set during the phase character's skill, Special
                // otherwise; None when no skill is running.
                G_FinishHold = PVPSectionData.FinishHoldBonus.Tag;
            } else
            {
                G_FinishHold = PVPSectionData.FinishHoldBonus.Special;
            }
        } else
        {
            G_FinishHold = PVPSectionData.FinishHoldBonus.None;
        }
        // 最後に止めを差したID格納
        if ( _gimicf )
        {
            // For gimmick KOs a negative attacker ID is normalised to -1.
            if ( _atkid >= 0 )
            {
                G_Ring.G_LastHitID = _atkid;
            } else
            {
                G_Ring.G_LastHitID = -1;
            }
        } else if ( G_SkillType1 == Niku.Models.Data.SpecialData.Type.MongolBomber && ChkSkillExec( G_Ring.G_PhaseID ) )
        { // モンゴル一撃必殺はスキルを使ったキャラがラストヒットになる
            G_Ring.G_LastHitID = G_Ring.G_PhaseID;
        } else
        {
            G_Ring.G_LastHitID = _atkid;
        }
        // 敵を倒した時
        if ( GimicManager.Instance.GimicActive )
        {
            // The KO effect starts only while GimicActive is still true; the flag is then switched
            // off on every path.
            StartPvpKoEffect();
        }
        GimicManager.Instance.GimicActive = false;

    }

	// 敵側のライフ加減
	public static void UpdateEnemyLifePvP( int _life , bool _seflg = true ){
		if(_seflg){
			// The sound plays unless _seflg is false; _life is then added to the enemy pool and
			// its display refreshed.
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_113);
		}

		G_instance.G_Ring.AddLifeValPvPEN(_life);
		G_instance._UpdateLifePvPEN( true );
	}

	//円の範囲作成
	private static void SetFootCirclePvP(){
		NIKU_ENUMS.BTL_TEAM	myteam = GetMyClientTeam();

		// Only the 8 PvP character slots are visited; characters not on the client's team get foot
		// circle type 1.
		for ( int i = 0; i<8; i++ ){
			if( GetCharaTeam(i) != myteam ){
				G_instance.G_ChrBall[i].SetFootCircle( 1 );
			}
		}
	}

	//円の範囲表示するかどうか
	private static void FootCircleAllDispON(){
		// Uses the same 8 slots as SetFootCirclePvP.
		for ( int i = 0; i<8; i++ ){
			G_instance.G_ChrBall[i].FootCircleDispON ();
		}
	}

	private static void FootCircleAllDispOFF(){
		for ( int i = 0; i<8; i++ ){
			G_instance.G_ChrBall[i].FootCircleDispOFF ();
		}
	}

	public static void FootCircleAllDelete(){
		for ( int i = 0; i<8; i++ ){
			G_instance.G_ChrBall[i].FootCircleDelete ();
		}
	}



	/// <summary>
	/// Counts turns until the current phase character's turn via GetTurnCountUntilMyTurn.
	/// </summary>
	public int GetNextMyTurnPvP() {
		return GetTurnCountUntilMyTurn(G_Ring.G_PhaseID);
	}
	

		
	//	キャラ頭上アイコン
    public void SetSpKkdIconON( int _chrid ){
    	// Icons are PvP only; the special-ball icon takes priority over the KKD icon, so at most
    	// one is turned on.
    	if( isNotPvpMode ){
    		return;
    	}
    	
    	if( GetChrStatus( _chrid).chkSpecialBall() ){
    		G_ChrLife[_chrid].SetSpIcon( true );
			return;
    	}else{
    		if( GetChrStatus( _chrid).chkKKDBall() ){
    			G_ChrLife[_chrid].SetKkdIcon( true );
				return;
			}
    	}
    }
    
    /// <summary>
    /// Clears both icons; outside PvP nothing happens.
    /// </summary>
    public void SetSpKkdIconOFF( int _chrid ){
    	if( isNotPvpMode ){
			return;
    	}
    	
    	G_ChrLife[_chrid].SetSpIcon( false );
		G_ChrLife[_chrid].SetKkdIcon( false );
    }
    
    public void DispSpIconOnOff( int _chrid , bool _b ){
    	if( _b ){
	    	SetSpKkdIconON( _chrid );
    	}else{
			SetSpKkdIconOFF( _chrid );
    	}
    }
}
