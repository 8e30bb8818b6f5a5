/*
 * Runs tag special-skill sequences as coroutines that advance one fixed update at a time. For
 * Formation A, _PhaseFormationAStart sets the phase to SKLEXECWAIT and starts _PhaseSP_FormationA.
 * That coroutine assigns main and sub roles, plays a pull-back and cut-in, then launches the sub
 * character. It then calls _FormationAMain every fixed update until it returns false, sends the
 * characters back and plays the SP gauge with the summed damage. G_AtkSpWait and G_AtkSpCnt carry
 * the launched character's bounce state between those calls. _PhaseBonnouharaiStart turns both tag
 * characters toward their targets before starting its own coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;


// 戦闘処理シーケンス
public partial class SeqBattle : UIBase
{
	//２タッグフォーメーションＡ雨ダイブ２の時：キル後にマスターのとこに飛んで戻る演出。
	IEnumerator _RainTailExit( int _MainID, Vector2 _mainStartpos, int _alldmg )
	{
		//マスターのところに飛んで戻る
		G_ChrBall[ _MainID ].SetCommonJump( G_Ring.ChrList[ _MainID ].nowpos, _mainStartpos, 160f, 4f );
		// Waits until the jump back reports CONF_READY, so the SP gauge only plays once the
		// character has landed.
		while( G_ChrBall[ _MainID ].GetConf() != ChrBall.CONF_STS.CONF_READY )
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		//SPゲージの再生
		yield return StartCoroutine( spMobAnaStart( _alldmg ) );

		// 敵の開放イベントチェック
		_DispSpChrEffectJump( true, new int[]{ G_Ring.G_PhaseID, G_TagRunID } );

		//なんかいいのでソートかけておく
		SortFlag = true;

		// Zooming out and setting TURNEND come after the gauge coroutine, because the yield return
		// above waits for it to finish.
		RingCamera.ZoomOUT( 0.25f );
		SetPhaseSts( PHASE_STS.TURNEND );
	}

	//〓 フォーメーションＡ ==================================================================
	public void	PhaseFormationAStart()									{ _PhaseFormationAStart(); }
	/// <summary>
	/// Reuses the shared area display, passing zero for both extra arguments.
	/// </summary>
	public void TagFormationASkillArrow( bool _firstFlag )				{ _UpdateArea1( _firstFlag, 0, 0 ); }	// 同枠エリア表示

	/// <summary>
	/// Resets the phase character to its wait pose and rotation, then moves the phase to
	/// SKLEXECWAIT while the coroutine plays the skill.
	/// </summary>
	private void	_PhaseFormationAStart()
	{
		SetCharaPat( G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT );
		G_ChrBall[ G_Ring.G_PhaseID ].SetOffsetRotZ( 0, false );
		SetPhaseSts( PHASE_STS.SKLEXECWAIT );
		StartCoroutine( _PhaseSP_FormationA() );
	}

	/// <summary>
	/// Plays the whole Formation A skill, from pull-back and launch through hit tracking and
	/// return, and ends the turn.
	/// </summary>
	public IEnumerator _PhaseSP_FormationA()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Accumulated by reference inside _FormationAMain and passed to the SP gauge once all hits
		// are done.
		int		dmage_sum	= 0;
		int		atack_id	= 0;
		// Stays (0,0) in the TagFormationAMain branch, where the main character never jumps back,
		// so it is read only in the other branch.
		Vector2 startposMain = new Vector2( 0, 0 );
		Vector2 startposSub  = new Vector2( 0, 0 );

		//アイドルを位置情報調整前に消しておく。調整してアイドルかると、飛んでく方向と逆に寄って消えるのでこうしないと変な絵になる
		G_ChrBall[ G_SklUseID ].ChgChrIdleOFF();
		G_ChrBall[ G_TagRunID ].ChgChrIdleOFF();

		ChrBall	MainBall;	ChrBall SubBall;
		ChrLife SubLife;
		ChrStatus	MainSts;	ChrStatus	SubSts;

		// With TagFormationAMain the skill user is main and the tag partner is launched; otherwise
		// the roles swap. In both cases atack_id is the launched sub character.
		if( G_SkillType2 == TagSpecialData.Type.TagFormationAMain )
		{
			//------ 雨飛び支援UTの場合
			MainBall	= G_ChrBall[ G_SklUseID ];		SubBall = G_ChrBall[ G_TagRunID ];
			SubLife = G_ChrLife[ G_TagRunID ];
			MainSts		= G_Ring.ChrList[ G_SklUseID ];	SubSts	= G_Ring.ChrList[ G_TagRunID ];
			atack_id	= G_TagRunID;
			startposSub = SubSts.nowpos2;
		}
		else
		{
			MainBall	= G_ChrBall[ G_TagRunID ];		SubBall = G_ChrBall[ G_SklUseID ];
			SubLife	= G_ChrLife[ G_SklUseID ];
			MainSts		= G_Ring.ChrList[ G_TagRunID ];	SubSts	= G_Ring.ChrList[ G_SklUseID ];
			atack_id	= G_SklUseID;
			startposMain= MainSts.nowpos2;
			startposSub = SubSts.nowpos2;

		}
		// Status effects and icons are hidden for the whole sequence and turned back on at the
		// end, after the return jumps.
		MainBall.SetStatusEffectBaseDisp( false );
		SubBall.SetStatusEffectBaseDisp( false );
		MainBall.SetBatStatusEffectBaseDisp( false, true );
		SubBall.SetBatStatusEffectBaseDisp( false, true );
		MainBall.SetStatusIconEffectBaseDisp(false);
		SubBall.SetStatusIconEffectBaseDisp( false );

		SubSts.setStatusFlag(NikuDefine.STS_FLAG.SP_DISP_NONE); // 描画しないススタート

		//---------------------------------------------------------------------
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL, false);
		// Only this type makes the main character jump onto the sub's position first, waiting for
		// the landing before the pull-back starts.
		if( G_SkillType2 == TagSpecialData.Type.SpringBazookaSub )
		{
			MainBall.SetCommonJump( MainSts.nowpos2, SubSts.nowpos2, 160f, 4f );
			while( MainBall.GetConf() != ChrBall.CONF_STS.CONF_READY )
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}

		// The life gauge is hidden only when the sub is an enemy of this client, and the same
		// check turns it back on afterwards.
		if( ChkMyClientEnemy(SubSts.getChrid()) )
		{
			SubLife.SetGuageDispOFF();	// 相手側ライフゲージをOFF
		}
		//------ 射出くろこの引っ張り開始
		Vector2	stpos	= new Vector2( SubSts.nowpos.x, SubSts.nowpos.y );
		// The pull-back target sits at the main character's position plus
		// FA_SHOT_OFSX/FA_SHOT_OFSY, then moves 32 units further along angle 0.
		Vector2	edpos	= new Vector2( MainSts.nowpos.x+FA_SHOT_OFSX, MainSts.nowpos.y+FA_SHOT_OFSY );
		double	TgtAng;
		// With no hit target (-1), the angle comes from G_VectED and G_VectST and is also stored
		// as the skill direction. Otherwise it aims from the pull-back point to the target, which
		// is where the shot will start.
		if( G_SklHitID == -1 )
		{
			TgtAng	= NikuMath.GetPoint2Ang( G_VectED, G_VectST );
			SubSts.setSklDir( TgtAng );
		}
		else
		{
			TgtAng	= NikuMath.GetPoint2Ang( edpos, G_Ring.ChrList[G_SklHitID].nowpos2 );
		}
		// Every release step below moves the sub by a quarter of this vector, which is 8 units.
		// Six steps add up to 48 units along TgtAng.
		Vector2	tmpvect = NikuMath.GetAng2Vect( 32.0, TgtAng );

		float	_carryang	= 0.0f;
		Vector2 _carryvect	= NikuMath.GetAng2Vect( 32.0, _carryang );
		edpos = new Vector2( edpos.x+_carryvect.x, edpos.y+_carryvect.y );

		SubBall.SetCommonJump( stpos, edpos, 160f, 4f );	//=========== スキルイベント開始

		// The rotation ramps from 0 to AddAng. At 4 per second this takes about 0.25 s, and the
		// clamp makes the last frame land exactly on AddAng.
		double AddAng = NikuMath.GetRot2RotVal( 90.0, _carryang );
		float	anmframe	= 0;
		while( anmframe < 1 )
		{
			anmframe += Time.deltaTime * 4f;
			if( anmframe >= 1 ) anmframe = 1;
			float	tmpang = (float)(AddAng * anmframe);
			SubBall.SetOffsetRotZ( tmpang, true );
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		anmframe		= 0;
		float waitct	= 0;
		// Squashes the body from (1,1) to (0.5,1.2) over about 0.4 s.
		while( anmframe < 1 )
		{
			anmframe += Time.deltaTime *2.5f;
			if( anmframe >= 1 ) anmframe = 1;
			SubBall.SetBodyScale( new Vector2( 1-0.5f*anmframe, 1+0.2f*anmframe ) );
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		anmframe	= 0;
		waitct		= 0;
		// For another 0.4 s the body jitters. At most every 1/60 s, each roll r becomes the offset
		// (r-1)*2, so r=0 gives -2 and r=2 gives 2. The offset is cleared afterwards.
		while( anmframe < 1 )
		{
			anmframe	+= Time.deltaTime * 2.5f;
			waitct		+= Time.deltaTime;
			if( waitct >= 1.0f/60.0f )
			{
				waitct = 0;
				int	_rand1 = (int)NikuMath.GetRand( 3, 0, true );
				int	_rand2 = (int)NikuMath.GetRand( 3, 0, true );
				SubBall.SetBodyOffset( new Vector2( ( _rand1-1 )*2, (_rand2-1)*2 ) );
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		SubBall.SetBodyOffset( new Vector2( 0,0 ) );

		//要鍵穴停止----
		while( !_StartCutin( 0, true ) )	{ yield return YieldInstructionCache.WaitForFixedUpdate; }
		// カットイン待ち
		while( !_WaitCutinEnd() )			{ yield return YieldInstructionCache.WaitForFixedUpdate; }

		//何故かdiffangが画面奥にいくみたい-->引っ張りくろこの角度を射出角度に入れた。
		float	_diffang = (float)NikuMath.GetRot2RotVal( 0.0, TgtAng );

		// The release runs six steps, each about one 1/60 s frame apart. The scale eases back to
		// (1,1), the rotation reaches AddAng plus fractions of _diffang, and the position advances
		// 8 units per step.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		SubBall.SetBodyScale( new Vector2( KUMO_SPD_WAIT, 1.1f ) );
		SubBall.SetOffsetRotZ( (float)AddAng + (  _diffang*0.2f ), true );
		SubSts.setNowPos( new Vector3( SubSts.nowpos.x+tmpvect.x/4, SubSts.nowpos.y+tmpvect.y/4, SubSts.nowpos.z ), true );

		yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.01656659f );
		SubBall.SetBodyScale( new Vector2( 0.7f, 1 ) );
		SubBall.SetOffsetRotZ( (float)AddAng + (  _diffang*0.4f ), true );
		SubSts.setNowPos( new Vector3( SubSts.nowpos.x+tmpvect.x/4, SubSts.nowpos.y+tmpvect.y/4, SubSts.nowpos.z ), true );

		yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.01656659f );
		SubBall.SetBodyScale( new Vector2( 0.8f, 0.9f ) );
		SubBall.SetOffsetRotZ( (float)AddAng + (  _diffang*KUMO_SPD_WAIT ), true );
		SubSts.setNowPos( new Vector3( SubSts.nowpos.x+tmpvect.x/4, SubSts.nowpos.y+tmpvect.y/4, SubSts.nowpos.z ), true );

		yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.01656659f );
		SubBall.SetBodyScale( new Vector2( 0.9f, 0.8f ) );
		SubBall.SetOffsetRotZ( (float)AddAng + (  _diffang*0.8f ), true );
		SubSts.setNowPos( new Vector3( SubSts.nowpos.x+tmpvect.x/4, SubSts.nowpos.y+tmpvect.y/4, SubSts.nowpos.z ), true );

		yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.01656659f );
		SubBall.SetBodyScale( new Vector2( 1, 0.7f ) );
		SubBall.SetOffsetRotZ( (float)AddAng + (  _diffang*0.9f ), true );
		SubSts.setNowPos( new Vector3( SubSts.nowpos.x+tmpvect.x/4, SubSts.nowpos.y+tmpvect.y/4, SubSts.nowpos.z ), true );

		yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.01656659f );
		SubBall.SetBodyScale( new Vector2( 1, 1 ) );
		SubBall.SetOffsetRotZ( (float)AddAng+(  _diffang ), true );
		SubSts.setNowPos( new Vector3( SubSts.nowpos.x+tmpvect.x/4, SubSts.nowpos.y+tmpvect.y/4, SubSts.nowpos.z ), true );

		yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.01656659f );
		// Launches along TgtAng at BLK_MOVE_SPEED. From here on, _FormationAMain drives the
		// movement.
		SubBall.SetBodyOffset( new Vector2( 0,0 ) );
		SubSts.setMoveDir( TgtAng );
		SubSts.setMoveSpd( BLK_MOVE_SPEED );
		SubBall.ShotFireON( false, 0 );
		SubSts.setStatusFlag(NikuDefine.STS_FLAG.SP_DISP_NONE);	//射出後、SP演出開始前まで描画しない
		_StartSkillOnomatopoeia( SubSts.getChrid(), 130f, 150f, false, 1f, 1f );

		//------ メイン SubをAtk_Cntで監視
		G_AtkSpWait	= 0;	G_AtkSpCnt	= 0;
		// G_AtkSpWait and G_AtkSpCnt must be reset first, or bounces left over from an earlier use
		// would shorten this run.
		while( _FormationAMain( ref dmage_sum, atack_id ) )	{ yield return YieldInstructionCache.WaitForFixedUpdate; }

		// 復帰
		SubBall.SetOffsetRotZ( 0, false );
		// Only the launched sub returns in the TagFormationAMain case. Otherwise both characters
		// jump back, and the loop waits until both are ready.
		if( G_SkillType2 == TagSpecialData.Type.TagFormationAMain )
		{
			stpos	= new Vector2( SubSts.nowpos.x, SubSts.nowpos.y );
			SubBall.SetCommonJump( stpos, startposSub, 160f, 4f );
			while( SubBall.GetConf() != ChrBall.CONF_STS.CONF_READY )
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}
		else
		{
			stpos	= new Vector2( MainSts.nowpos.x, MainSts.nowpos.y );
			MainBall.SetCommonJump( stpos, startposMain, 160f, 4f );
			stpos	= new Vector2( SubSts.nowpos.x, SubSts.nowpos.y );
			SubBall.SetCommonJump( stpos, startposSub, 160f, 4f );
			while( SubBall.GetConf() != ChrBall.CONF_STS.CONF_READY || MainBall.GetConf() != ChrBall.CONF_STS.CONF_READY )
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}
		SubSts.clrStatusFlag(NikuDefine.STS_FLAG.SP_DISP_NONE);

		if( ChkMyClientEnemy(SubSts.getChrid()) )
		{
			SubLife.SetGuageDispON();	// 相手側ライフゲージをON
		}
		MainBall.SetStatusEffectBaseDisp( true );
		SubBall.SetStatusEffectBaseDisp( true );
		MainBall.SetBatStatusEffectBaseDisp( true, true );
		SubBall.SetBatStatusEffectBaseDisp( true, true );
		MainBall.SetStatusIconEffectBaseDisp( true );
		SubBall.SetStatusIconEffectBaseDisp( true );

		// Clears any speed left on the first 20 ring characters before the damage total is shown.
		for( int ii = 0; ii < 20; ii++ )	G_Ring.ChrList[ii].setMoveSpd(0);

		//SPみたいに大量にかかるため、結果をまとめて流し込む
		yield return StartCoroutine( spMobAnaStart( dmage_sum ) );

		// UVキャラぱちぱち終了
		G_ChrBall[ G_SklUseID ].ChgChrIdleON();
		// Idle animation was turned off before positions changed and comes back only now, after
		// both characters are back in place.
		G_ChrBall[ G_TagRunID ].ChgChrIdleON();

		SetPhaseSts( PHASE_STS.TURNEND );
	}

	/// <summary>
	/// One fixed-update step of the launched character, returning true while it should keep
	/// running. After a wall hit it pauses 0.08 s in place. Once two walls have been hit, speed
	/// decays to 0.9 per 1/60 s frame, for example 20, 18, 16.2, and the run ends when it is 1 or
	/// less.
	/// </summary>
	private bool		_FormationAMain( ref int _dmage_sum, int _atkid )
	{
		bool			_flg		= true;
		double			_movspd		= 0;
		int				_dmage		= 0;
		int				_tdmage		= 0;
		bool			_weak		= false;
		//------ 射出くろこモード

		//------ 移動入力
		if( G_AtkSpWait > 0 )
		{
			G_AtkSpWait	-= Time.deltaTime;
			if( G_AtkSpWait <= 0 )
			{
				G_AtkSpWait = 0;
				G_ChrBall[ _atkid ].ShotFireOFF();

				// Points the body along the new move direction after a bounce. The fire effect
				// comes back only before the second bounce.
				float	_rot = (float)G_Ring.ChrList[ _atkid ].getMoveDir() - 90;
				G_ChrBall[ _atkid ].SetOffsetRotZ( _rot, true );
				if( G_AtkSpCnt < 2 ) G_ChrBall[ _atkid ].ShotFireON( false, 0 );
			}
		}
		else
		{
			_movspd	= G_Ring.ChrList[ _atkid ].getMoveSpd();
			if( G_AtkSpCnt >= 2 )
			{
				// The decay scales by deltaTime over the 60 fps frame length, so the 0.9 factor
				// applies per frame's worth of time.
				_movspd	-= ( _movspd-_movspd*0.9 )*( Time.deltaTime / 0.01656659f );
				G_Ring.ChrList[ _atkid ].setMoveSpd( _movspd );
			}

			if( _movspd > 1 )
			{
				_flg = true;
			}
			else
			{
				_movspd = 0;
				if( G_Ring.ChrList[ _atkid ].getDispPat() == NIKU_ENUMS.DISPPAT.ATACK )
				{
					SetCharaPat( _atkid, NIKU_ENUMS.DISPPAT.WAIT );
					G_ChrBall[ _atkid ].SetOffsetRotZ( 0, false );
				}
				_flg		= false;
			}

			// Movement still runs on the final step, but with speed 0, so the character does not
			// move on it.
			Vector2 _direct = NikuMath.GetAng2Vect( _movspd, GetCharaDir( _atkid ) );
			AddCharaPosi( _atkid, _direct );

			//------ 壁判定
			if( ChkWallBound( _atkid, false, false, NIKU_ENUMS.NIKUDIR.NONE ) != 0 )
			{
				G_AtkSpCnt++;
				G_AtkSpWait = 0.08f;
			}

			ChrStatus	_sts1 = G_Ring.ChrList[ _atkid ];
			ChrStatus	_sts2;

			// Hits are checked only at speed 8 or more, so a slowed character passes through
			// targets.
			if( _movspd >= 8 )
			{
				//------ 判定チェック
				for( int i=0; i<20; i++ )
				{
					_sts2	= G_Ring.ChrList[ i ];
					// ターゲット以外は無視する
					if( !_sts2.isTargetChr() )								continue;

					//--------
					float	_dways;
					_dways	= _sts2.nowpos.x - _sts1.nowpos.x;

					float	_dwayh;
					_dwayh	= _sts2.nowpos.y - _sts1.nowpos.y;

					double	_dway;
					_dway	= System.Math.Sqrt( (double)( _dways*_dways + _dwayh*_dwayh ) );

					//------ まず距離比較、離れたらあたり情報をクリア
					if( _dway > _sts1.sizeH + _sts2.sizeH )
					{
						HitManager.clrHit( _atkid, i );
						continue;
					}

					// ノックバック中は無視する
					if( G_ChrBall[ i ].GetConf() == ChrBall.CONF_STS.CONF_KNOCKBACK )	continue;
					//------ あたり済みは無視する
					if( HitManager.chkHit( _atkid, i ) )							continue;

					//------ ダメージチェック
					Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_33, 1f );
					// The damage comes from the weak-point result. The effect is drawn at the
					// midpoint, and the hit is recorded so the target is not hit again while still
					// overlapping.
					_weak	= ChkHitWeak( i, _atkid, -1, true, false, false );
					_dmage	= GetSkillDamageWeakCheck( i, _weak );

					Vector2	_center = NikuMath.GetMedPoint( _sts1.nowpos2, _sts2.nowpos2 );

					//------ あたりエフェクト
					_SetSkillHitEffect(	G_Ring.G_PhaseID, i, _center, 0.2f, true, _weak, G_Ring.ChrList[ _atkid ], 1f, 1f, false );
					HitManager.setHit( _atkid, i, G_Ring.ChrList[ _atkid ].nowpos2 );

					//------ スキルオンリーなので即更新
					_tdmage = ( int )ACTUAL_SP_UpdateDmage( i, G_Ring.G_PhaseID, _dmage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );

					// Each target hit also cuts speed by 2%, for example 20 to 19.6, which lets
					// the shot pierce through a line of targets.
					SetHitDmagePos( i, _atkid, _tdmage, true, false, true );
					_dmage_sum = _dmage_sum + _tdmage;
					//------
					G_ChrBall[ i ].SetKnockBack();

					//------ 貫通
					_sts1.setMoveSpd( _sts1.getMoveSpd()*0.98 );
				}
			}
		}

		// Turns the fire effect off only on the step that ends the run.
		if( !_flg )
		{
			G_ChrBall[ _atkid ].ShotFireOFF();
		}

		return _flg;
	}

	//==================================================================================
	//〓 覇王花嵐 ======================================================================
	public void	PhaseBonnouharaiStart()									{ _PhaseBonnouharaiStart(); }
	/// <summary>
	/// The aim display follows the tag target aim used for the two-target skill.
	/// </summary>
	public void	BonnouharaituriganeSkillArrow( bool _firstFlag )
	{
		_UpdateTagTargetAim( _firstFlag );
	}

	/// <summary>
	/// Sets the skill user to the phase character, then turns it toward G_SklHitID and the tag
	/// partner toward G_SklHitIDSub. The display direction is updated only when setMoveDir returns
	/// true. Both get skill power 1 and two thirds of the base speed, for example 12 becomes 8,
	/// before the phase moves to SKLEXECWAIT.
	/// </summary>
	private void	_PhaseBonnouharaiStart()
	{
		//-------------------------------------------------------------------------
		G_SklUseID = G_Ring.G_PhaseID;
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VS2, false);
		//---------------------------------------------------------------------
		//当てる相手を向く
		Vector2 MyPoint		= new Vector2( G_Ring.ChrList[ G_Ring.G_PhaseID ].nowpos.x,	G_Ring.ChrList[ G_Ring.G_PhaseID ].nowpos.y );
		Vector2 TargetPoint	= new Vector2( G_Ring.ChrList[ G_SklHitID ].nowpos.x,		G_Ring.ChrList[ G_SklHitID ].nowpos.y );
		double	_dire		= NikuMath.GetPoint2Ang( MyPoint, TargetPoint );
		G_Ring.ChrList[ G_Ring.G_PhaseID ].setSklDir( _dire );
		if( G_Ring.ChrList[ G_Ring.G_PhaseID ].setMoveDir( _dire ) )
		{
			G_ChrBall[ G_Ring.ChrList[ G_Ring.G_PhaseID ].getChrid() ].ChgChrDir( G_Ring.ChrList[ G_Ring.G_PhaseID ].getDispDir() );
		}
		G_Ring.ChrList[ G_Ring.G_PhaseID ].setSklPow( 1 );
		G_Ring.ChrList[ G_Ring.G_PhaseID ].setMoveSpd( GetBaseSpd()*2.0/3.0 );
		G_ChrBall[ G_Ring.G_PhaseID ].SetOffsetRotZ( 0, false );
		SetCharaPat( G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT );

		//当てる相手2を向く
		Vector2 MyPoint2	= new Vector2( G_Ring.ChrList[ G_TagRunID ].nowpos.x, G_Ring.ChrList[ G_TagRunID ].nowpos.y );
		Vector2 TargetPoint2= new Vector2( G_Ring.ChrList[ G_SklHitIDSub ].nowpos.x, G_Ring.ChrList[ G_SklHitIDSub ].nowpos.y );
		double	_dire2 = NikuMath.GetPoint2Ang( MyPoint2, TargetPoint2 );
		G_Ring.ChrList[ G_TagRunID ].setSklDir( _dire2 );
		if( G_Ring.ChrList[ G_TagRunID ].setMoveDir( _dire2 ) )
		{
			G_ChrBall[ G_Ring.ChrList[ G_TagRunID ].getChrid() ].ChgChrDir( G_Ring.ChrList[ G_TagRunID ].getDispDir() );
		}

		G_Ring.ChrList[ G_TagRunID ].setSklPow( 1 );
		G_Ring.ChrList[ G_TagRunID ].setMoveSpd( GetBaseSpd()*2.0/3.0 );
		G_ChrBall[ G_TagRunID ].SetOffsetRotZ( 0, false );
		SetCharaPat( G_TagRunID, NIKU_ENUMS.DISPPAT.WAIT );

		SetPhaseSts( PHASE_STS.SKLEXECWAIT );
		StartCoroutine( _PhaseSP_Bonnou() );
	}
}
