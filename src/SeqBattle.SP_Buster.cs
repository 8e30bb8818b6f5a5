/*
 * Runs two special-attack sequences for the battle: a one-hit infinity power attack with its
 * setup, display switching, exit and teardown, and a docking attack where two allies jump onto two
 * targets and each target takes one hit. The infinity power helpers share G_SkillType1,
 * G_InfinityPowObj and G_DinasawClaw: _InfinityPowInitVariation creates the effect object and
 * finds the claw, _InfinityPowSetVariation switches between the character and the claw, and
 * _InfinityPowExitVariation destroys both. All three return at once for AsuraInfinityPower. The
 * docking path goes from PhaseDockingStart through _PhaseDockingStart, which aims both attackers,
 * sets SKLEXECWAIT and starts _PhaseSP_Docking, which ends by setting TURNEND. The coroutines
 * yield on fixed-update waits and poll ChrBall.GetConf until CONF_READY before each next step.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using static NIKU_ENUMS;

using Niku.Models.Data;
using Beltelio;

/// <summary>
/// 戦闘パート制御(インフィニティーパワー)
/// </summary>
public partial class SeqBattle : UIBase
{
	//--------------------------------
	//	インフィニティーパワー開始
	private IEnumerator _InfinityPowAtack(int _atkid, int _defid, bool _weakF, Action<int> callback)
	{
		var atksts = G_Ring.ChrList[_atkid];
		var defsts = G_Ring.ChrList[_defid];
		// Damage is worked out from the caller's weakness flag before any effect plays;
		// ACTUAL_SP_UpdateDmage later turns it into the applied total.
		var skldmg = GetSkillDamageWeakCheck( _defid, _weakF );

		//	昔はコンボしてたけど今は１撃
		//	ヒットストップ
		SoundManagerUI.Instance.PlaySE( SeId.SE_28, 1f );
		HitStop.Instance.SetHitStop( _atkid, HITTYPE.SKILL, true, 0f );
		//	オノマトペ
		_StartSkillOnomatopoeia( _atkid, 100f, 120f, false, 1f, 1f );

		G_BoundEffect.SetBoundEx( 60d, KUMO_SPD_WAIT, true, LINK_LINE_SIZEH, true );
		//	タメがスキップされているので、直前に表示
		_SetSkillHitEffect( _atkid, _defid, ( Vector2 )atksts.nowpos, 0.25f, false, _weakF, atksts, 1f, 1f, false );

		// A 0.3-second fixed-time wait lies between the hit effect and the damage commit, so the
		// damage number appears after the effect.
		yield return this.WaitForFixedSeconds( 0.3f );

		//	ダメージ確定
		var alldmg = ( int )ACTUAL_SP_UpdateDmage( _defid, _atkid, skldmg, -1, HIT_COUNT_TYPE.LAST );


		//	必殺はタメを使わないので、クリアしておく
		if( !GimicManager.Instance.GimicActive && defsts.isLBoss )
		{
			// Only a large boss, and only when no gimmick is active, has its base rotation reset
			// to identity here.
			G_ChrBall[_defid].G_TransChrBase.localRotation = Quaternion.Euler( Vector3.zero );
		}


		int _EnHp = defsts.getHitpoint();
        // The down-dead flag is set only when ChkCharaCom holds for the defender, its hit points
        // are zero or below after the commit, and it is not a large boss; large bosses are never
        // flagged here.
        if ((ChkCharaCom(_defid)) && (0 >= _EnHp) && (!defsts.isLBoss))
		{
			defsts.setStatusFlag( (ulong)ChrStatus.CHR_USESTS_DOWNDEAD );
            //JMM_MEMO	お助けマンはSP_DEADで、衝突死は消えない

		}

		//	ダメージポップ
		int _bkupDamage = defsts.getSklDmage();
		// The shown number is alldmg minus the defender's stored skill damage, e.g. alldmg 500
		// with getSklDmage 200 pops 300.
		SetHitDmagePos( _defid, _atkid, alldmg - _bkupDamage, false, false, true );
		//	明滅ばんぴーあー
		G_ChrBall[_defid].ChgChrIdleOFF();

		// The callback gets the full alldmg, not the popped difference.
		callback( alldmg );
	}

	//	インフィニティーパワーー終了
	private IEnumerator _InfinityPowStandEnd( int _atkid, int _defid )
	{
		var atksts = G_Ring.ChrList[_atkid];
		var defsts = G_Ring.ChrList[_defid];

		var atkball = G_ChrBall[_atkid];
		var defball = G_ChrBall[_defid];

		// Both heights are used below to place the end positions, so larger characters stop
		// farther inward from the edge.
		var atksize = atksts.sizeH;
		var defsize = defsts.sizeH;

		//	下に退場させるから元に
		_InfinityPowSetVariation( false );

		// The attacker's base offset is always cleared, the defender's only when it is still in
		// play.
		atkball.SetChrBasePos( Vector2.zero );

		//	戦闘可能な時間まで生存していれば
		if( defsts.chkAliveChara() && !defsts.chkDeadChara() && !defsts.chkLeaveChara() )
		{
			defball.SetChrBasePos( Vector2.zero );
			defball.SetChrBaseRot( 0f );
		}

		var atk_beg_pos = atksts.nowpos;
		var def_beg_pos = defsts.nowpos;

		// The side decides the rotations: with the attacker right of centre (x > 0) it starts at
		// 90 and the defender turns from KMO_TURN_ROT to 90; at x = 0 or on the left the values
		// swap.
		var atk_src_rot = atk_beg_pos.x > 0f ? 90f : KMO_TURN_ROT;
		var def_src_rot = atk_beg_pos.x > 0f ? KMO_TURN_ROT : 90f;
		var def_dst_rot = atk_beg_pos.x > 0f ? 90f : KMO_TURN_ROT;

		// The attacker ends 300 minus 2.5 times its own height and 1.2 times the defender's,
		// mirrored on the left; e.g. heights 40 and 50 on the right give 300 − (100 + 60) = 140.
		var atk_dst_pos_x = atk_beg_pos.x > 0f ?
								300f - ( atksize * 2.5f + defsize * 1.2f ) :
								-( 300f - ( atksize * 2.5f + defsize * 1.2f ) );
		
		// The defender ends at 300 minus 1.2 times its height, e.g. 300 − 60 = 240, so it stays
		// closer to the edge than the attacker.
		var def_dst_pos_x = atk_beg_pos.x > 0f ? 300f - defsize * 1.2f : -( 300f - defsize * 1.2f );

		// The fade runs 0.25 seconds; positions use linear easing and rotations QuadOut, with the
		// attacker's rotation easing to 0.
		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				( t ) =>
				{
					atksts.setNowPos
					(
						new Vector3
						(
							NORVIRIX.Fade.Lerp( atk_beg_pos.x, atk_dst_pos_x, t, NORVIRIX.Easing.Linear ),
							NORVIRIX.Fade.Lerp( atk_beg_pos.y, atk_beg_pos.y - atksize * 1f, t, NORVIRIX.Easing.Linear ),
							atk_beg_pos.z
						),
						false
					);
						
					atkball.SetOffsetRotZ
					(
						NORVIRIX.Fade.Lerp( atk_src_rot, 0f, t, NORVIRIX.Easing.QuadOut ),
						false
					);

					if( defsts.chkAliveChara() && !defsts.chkDeadChara() && !defsts.chkLeaveChara() )
					{
						// The defender's downward drop also uses atksize, not defsize, so both
						// characters sink by the same amount.
						defsts.setNowPos
						(
							new Vector3
							(
								 NORVIRIX.Fade.Lerp( def_beg_pos.x, def_dst_pos_x, t, NORVIRIX.Easing.Linear ),
								 NORVIRIX.Fade.Lerp( def_beg_pos.y, def_beg_pos.y - atksize * 1f, t, NORVIRIX.Easing.Linear ),
								 def_beg_pos.z
							),
							false
						);

						defball.SetOffsetRotZ
						(
							NORVIRIX.Fade.Lerp( def_src_rot, def_dst_rot, t, NORVIRIX.Easing.QuadOut ),
							false
						);
					}
				},
				0.25f
			)
		);
	}

	//	インフィニティーパワーー終了
	private IEnumerator _InfinityPowExit( int _atkid, int _defid )
	{
		//	相手の再生成	０フレーム動かさないと、アロー更新関数で座標がおかしい

		G_SkillType2 = TagSpecialData.Type.None;
		//	キャラスプライトを再表示
		_dispInfinityPowSpChrEffect( true );
				
		// This coroutine works from the shared G_SklUseID, G_SklHitID and G_TagRunID fields, not
		// from its parameters.
		G_ChrBall[G_SklUseID].ChgChrIdleON();
		
		// For AsuraInfinityPower a computer-controlled target with a pending next special gets its
		// next-special fire turned on and boss fire off; every other type stops the user's back
		// fire.
		if( ( G_SkillType1 == Niku.Models.Data.SpecialData.Type.AsuraInfinityPower ) )
		{
			if( ChkCharaCom( G_SklHitID ) && G_Ring.ChrList[ G_SklHitID ].getEmNextSp() )
			{
				SetNextSpFireOn( G_SklHitID, true );
				SetBossFireOFF( G_SklHitID );
			}
		}
		else
		{
			//	クラウ
			G_ChrBall[G_SklUseID].BackFireStop();
		}

		//	表示戻す
		SetCharaPat( G_TagRunID, DISPPAT.WAIT );
		SetCharaPat( G_SklHitID, DISPPAT.WAIT );
		// One fixed update is yielded so the restored patterns are processed before the caller
		// continues.
		yield return YieldInstructionCache.WaitForFixedUpdate;	//計算後
	}

	//	スペシャルキャラクタースプライトの表示切替(インフィニティーパワー用)
	private void	_dispInfinityPowSpChrEffect( bool _b )
	{
		// Both the user and the hit target are switched together; the exit passes true to show
		// them again.
		_DispSpChrEffectJump( _b, new[] { G_SklUseID, G_SklHitID } );
	}

	//	インフィニティーパワーの初期設定などの変数切り替え
	private void _InfinityPowInitVariation()
	{
		// AsuraInfinityPower creates no effect object, so the claw stays null and the other two
		// helpers return early.
		if( G_SkillType1 == SpecialData.Type.AsuraInfinityPower )
		{
			return;
		}

		GameObject _effabs = GetSkillEffect();
		//	キャラクターに生成とか、表示の切り替え
		if( _effabs == null )
		{
			return;
		}

		//	エフェを生成
		//	エフェの生成	プレハブのBackアニメーションが下向きなので、回転
		//	ものによっては上を向いてる場合もあるし・・ Vector3.right;
		//	アプリ更新の時はLookRotationで無難に（[0,0,0]) ↑向き

		G_InfinityPowObj = UnityEngine.Object.Instantiate( _effabs, Vector2.zero, Quaternion.LookRotation( Vector3.forward ) ) as GameObject;

		if( G_InfinityPowObj == null )
		{
			return;
		}

		//レイヤーを設定。
		NGUITools.SetLayer( G_InfinityPowObj, base.gameObject.layer );

		
		// After parenting to the user's character base, scale, position and rotation are reset so
		// the effect sits exactly on the character.
		G_InfinityPowObj.transform.parent = G_ChrBall[ G_SklUseID ].G_TransChrBase;
		G_InfinityPowObj.transform.localScale = Vector3.one;
		G_InfinityPowObj.transform.localPosition = new Vector3( 0f, 0f, 0f );
		G_InfinityPowObj.transform.localRotation = Quaternion.Euler( new Vector3( 0f, 0f, 0f ) );

		// This can be null if the prefab has no claw component; _InfinityPowSetVariation then does
		// nothing.
		G_DinasawClaw   = G_InfinityPowObj.GetComponentInChildren<DinosaurFootNailClaw>();
	}

	//	キャラクター表示の切替
	private	void	_InfinityPowSetVariation( bool _mode )
	{
		if( ( G_SkillType1 == SpecialData.Type.AsuraInfinityPower ) ||
				( G_DinasawClaw == null ) )
		{
			return;
		}

		// True hides the character and shows the claw with type 0 for x <= 0, else 1; false uses
		// type 0 for x >= 0, else 1, so x = −50 gives 0 when showing and 1 when hiding.
		if( _mode )
		{
			G_ChrBall[G_SklUseID].SetCharaDispOFF();

			//	左右で表示状況が違う
			G_DinasawClaw.SetClawDisp( ( DinosaurFootNailClaw.ANMTYPE )( G_Ring.ChrList[G_SklUseID].nowpos.x <= 0f ? 0 : 1 ), _mode ); 


			// A pending next special on a computer user has its fire turned on with false and boss
			// fire off; back fire is stopped in every case.
			if( ChkCharaCom( G_SklUseID ) && GetChrStatus( G_SklUseID ).getEmNextSp() )
			{
				SetNextSpFireOn( G_SklUseID, false );
				SetBossFireOFF( G_SklUseID );
			}
			G_ChrBall[G_SklUseID].BackFireStop();

		}
		else
		{
			G_ChrBall[G_SklUseID].SetCharaDispON();
		
			G_DinasawClaw.SetClawDisp(  ( DinosaurFootNailClaw.ANMTYPE )( G_Ring.ChrList[G_SklUseID].nowpos.x >= 0f ? 0 : 1 ), _mode );
		}
	}

	//	インフィニティーパワーの終了変数切り替え
	private void	_InfinityPowExitVariation()
	{
		if( ( G_SkillType1 == SpecialData.Type.AsuraInfinityPower ) ||
				( G_InfinityPowObj == null ) )
		{
			return;
		}

		if( G_InfinityPowObj != null )
		{
			// The claw lives under the effect object, so its reference is cleared along with the
			// object it belongs to.
			G_DinasawClaw = null;
			UnityEngine.Object.Destroy( G_InfinityPowObj );
			G_InfinityPowObj = null;
		}
	}

	//	ドッキング合体技の切り離し（蹴る） // ---> 合体解除

	public void	PhaseDockingStart()
	{
		_PhaseDockingStart();
	}

	public void	MuscleDockingSkillArrow( bool _firstFlag )
	{
		// Forwards the first-call flag to _UpdateTagTargetAim, which updates the docking aim
		// arrow.
		_UpdateTagTargetAim( _firstFlag );
	}

	//	超必ドッキング
	private void	_PhaseDockingStart()
	{
		// The phase character becomes the skill user, which the later lookups through G_SklUseID
		// rely on.
		G_SklUseID = G_Ring.G_PhaseID;

		//	本体が動く
		StartSP( SP_STARTMODE.MODE2VS2 );

		var pos__ = new Vector2( G_Ring.ChrList[ G_Ring.G_PhaseID ].nowpos.x,G_Ring.ChrList[ G_Ring.G_PhaseID ].nowpos.y );
		var sklp_ = new Vector2( G_Ring.ChrList[ G_SklHitID ].nowpos.x, G_Ring.ChrList[ G_SklHitID ].nowpos.y );
		// The angle from the phase character to the main target becomes both skill and move
		// direction; the displayed facing changes only when setMoveDir returns true.
		var ang_ = NikuMath.GetPoint2Ang( pos__, sklp_ );

		G_Ring.ChrList[ G_Ring.G_PhaseID ].setSklDir( ang_ );
		if( G_Ring.ChrList[ G_Ring.G_PhaseID ].setMoveDir( ang_ ) )
		{
			G_ChrBall[ G_Ring.ChrList[ G_Ring.G_PhaseID ].getChrid() ].ChgChrDir( G_Ring.ChrList[ G_Ring.G_PhaseID ].getDispDir() );
		}

		G_Ring.ChrList[ G_Ring.G_PhaseID ].setSklPow( 1d );
		// Speed is two thirds of the base speed, e.g. a base of 6 gives 4.
		G_Ring.ChrList[ G_Ring.G_PhaseID ].setMoveSpd( GetBaseSpd()*2d/3d );

		G_ChrBall[ G_Ring.G_PhaseID ].SetOffsetRotZ( 0f, false );

		SetCharaPat( G_Ring.G_PhaseID, DISPPAT.WAIT );

		//	陽動する相手
		var pos = new Vector2( G_Ring.ChrList[ G_TagRunID ].nowpos.x, G_Ring.ChrList[ G_TagRunID ].nowpos.y );
		// The tag runner is aimed at the second target in the same way as the phase character.
		var tag_p = new Vector2( G_Ring.ChrList[ G_SklHitIDSub ].nowpos.x, G_Ring.ChrList[ G_SklHitIDSub ].nowpos.y );
		var ang = NikuMath.GetPoint2Ang( pos, tag_p );

		G_Ring.ChrList[ G_TagRunID ].setSklDir( ang );
		if( G_Ring.ChrList[ G_TagRunID ].setMoveDir( ang ) )
		{
			G_ChrBall[ G_Ring.ChrList[ G_TagRunID ].getChrid() ].ChgChrDir( G_Ring.ChrList[ G_TagRunID ].getDispDir() );
		}

		G_Ring.ChrList[ G_TagRunID ].setSklPow( 1d );
		G_Ring.ChrList[ G_TagRunID ].setMoveSpd( GetBaseSpd()*2d/3d );

		G_ChrBall[ G_TagRunID ].SetOffsetRotZ( 0f, false );

		SetCharaPat( G_TagRunID, DISPPAT.WAIT );




		// The phase stays in SKLEXECWAIT while the coroutine runs; TURNEND is set only at its end.
		SetPhaseSts( PHASE_STS.SKLEXECWAIT );
		StartCoroutine( _PhaseSP_Docking() );
	}

	//	超必ドッキング
	private IEnumerator _PhaseSP_Docking()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		int dmage_sum = 0;
		int skldmg = 0;
		int alldmg = 0;

		bool weakchk;

		SetCharaPat( G_Ring.G_PhaseID, DISPPAT.WAIT );
		G_ChrBall[ G_Ring.G_PhaseID ].SetOffsetRotZ( 0f, false );
		_DispSpChrEffectJump( false, new[] { G_Ring.G_PhaseID, G_TagRunID, G_SklHitIDSub, G_SklHitID } );

		// Each attacker jumps toward its own target, but only the phase character is polled for
		// CONF_READY.
		G_ChrBall[ G_Ring.G_PhaseID ].SetReturnJump( G_SklHitID, 0, 24f );			//本体
		G_ChrBall[ G_TagRunID ].SetReturnJump( G_SklHitIDSub, 0, 24f );				//陽動側

		while( G_ChrBall[ G_Ring.G_PhaseID ].GetConf() != ChrBall.CONF_STS.CONF_READY )
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;	
		}

		//	各キャラの現在位置
		var _startposA = new Vector2(G_Ring.ChrList[ G_Ring.G_PhaseID ].nowpos2.x , G_Ring.ChrList[ G_Ring.G_PhaseID ].nowpos2.y);
		var _startposB = new Vector2(G_Ring.ChrList[ G_TagRunID ].nowpos2.x , G_Ring.ChrList[ G_TagRunID ].nowpos2.y);

		var _startposC = new Vector2( G_Ring.ChrList[ G_SklHitID ].nowpos2.x, G_Ring.ChrList[ G_SklHitID ].nowpos2.y );
		var _startposD = new Vector2( G_Ring.ChrList[ G_SklHitIDSub ].nowpos2.x, G_Ring.ChrList[ G_SklHitIDSub ].nowpos2.y );

		//	敵ならライフは秘匿
		if( ChkMyClientEnemy( G_Ring.G_PhaseID ) )
		{
			G_ChrLife[ G_Ring.G_PhaseID ].SetGuageDispOFF();
			G_ChrLife[ G_TagRunID ].SetGuageDispOFF();
		}
		else if( ChkMyClientEnemy( G_SklHitID ) )
		{
			G_ChrLife[ G_SklHitID ].SetGuageDispOFF();
			G_ChrLife[ G_SklHitIDSub ].SetGuageDispOFF();
		}

		
		SetCharaPat( G_TagRunID, DISPPAT.WAIT );

		//	時を止めるキャラ
		for( int ii = 0; ii < G_Ring.ChrList.Count; ii ++ )
		{
			// Every character's move speed is set to zero so nothing moves during the sequence.
			G_Ring.ChrList[ii].setMoveSpd( 0d );
		}


		//	本体の見た目変え
		yield return StartCoroutine(_DockingBuster());

		//	陽動側の見た目変え
		yield return StartCoroutine(_DockingDriver());

		while(
				( G_ChrBall[G_Ring.G_PhaseID].GetConf() != ChrBall.CONF_STS.CONF_READY ) ||
						( G_ChrBall[G_TagRunID].GetConf() != ChrBall.CONF_STS.CONF_READY ) )
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		_DockingSort();

		// The camera zooms on the phase character for a main-type tag special, otherwise on the
		// tag runner.
		if( G_SkillType2.IsMain() )
		{
			RingCamera.ZoomINCHR( G_Ring.G_PhaseID, G_Ring.G_PhaseID, 0.25f );
		}
		else
		{
			RingCamera.ZoomINCHR( G_TagRunID, G_TagRunID, 0.25f );
		}
		yield return this.WaitForFixedSeconds( 0.25f );

		// The cut-in is retried each fixed update until _StartCutin accepts it, then polled until
		// _WaitCutinEnd reports it done.
		while( !_StartCutin( 0, true ) )
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		while( !_WaitCutinEnd() )
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		//	指定カメラ座標に対してのキャラ位置補正とかは終わったタイミング
		//	バスターアニメの突撃
		//	絶対座標でどうせ再生始点を決めてしまってるので、強引に相対移動で再始点を設定してやる

		var _stpos1 = new Vector2( 0f, 1000f );
		var _edpos1 = new Vector2( 0f, 0f );				//最終地点を0,0に

		// Each of the four balls slides its offset from (0, 1000) to (0, 0) with argument 4, and
		// the two targets are first rotated 180.
		G_ChrBall[ G_Ring.G_PhaseID ].SetOffsetMove( _stpos1, _edpos1, 4f );	//向きが違うから無理やり終点を０に変更
		StartCoroutine( G_ChrBall[ G_Ring.G_PhaseID ].ShadowScaleIn( 0.1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear ) );

		var _stpos3 = new Vector2( 0f, 1000f );
		var _edpos3 = new Vector2( 0f, 0f );				//最終地点を0,0に

		G_ChrBall[ G_SklHitID ].SetOffsetRotZ( 180f, true );
		G_ChrBall[ G_SklHitID ].SetOffsetMove( _stpos3, _edpos3, 4f );	//向きが違うから無理やり終点を０に変更
		StartCoroutine( G_ChrBall[ G_SklHitID ].ShadowScaleIn( 0.1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear ) );

		//陽動側
		var _stpos2 = new Vector2( 0f, 1000f );
		var _edpos2 = new Vector2( 0f, 0f );

		G_ChrBall[ G_TagRunID ].SetOffsetMove( _stpos2, _edpos2, 4f );	//向きが違うから無理やり終点を０に変更
		StartCoroutine( G_ChrBall[ G_TagRunID ].ShadowScaleIn( 0.1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear ) );

		var _stpos4 = new Vector2( 0f, 1000f );
		var _edpos4 = new Vector2( 0f, 0f );				//最終地点を0,0に

		G_ChrBall[ G_SklHitIDSub ].SetOffsetRotZ( 180f, true );
		G_ChrBall[ G_SklHitIDSub ].SetOffsetMove( _stpos4, _edpos4, 4f );	//向きが違うから無理やり終点を０に変更
		StartCoroutine( G_ChrBall[ G_SklHitIDSub ].ShadowScaleIn( 0.1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear ) );

		//	オーガめちぱんバスター！
		if( G_SkillType2 == TagSpecialData.Type.PressureCookerMain ||
				G_SkillType2 == TagSpecialData.Type.PressureCookerSub )
		{
			// For the pressure-cooker types the main-side target gets 120 and the other
			// JRS_TRNS_INIT_TY, replacing the 180 set above.
			bool _ismain = G_SkillType2.IsMain();

			G_ChrBall[ _ismain ? G_SklHitID : G_SklHitIDSub ].SetOffsetRotZ( 120f, true );

			G_ChrBall[ _ismain ? G_SklHitIDSub : G_SklHitID ].SetOffsetRotZ( JRS_TRNS_INIT_TY, true );
		}


		// Only the phase character's slide is awaited before the impact effects.
		while( G_ChrBall[ G_Ring.G_PhaseID ].GetConf() != ChrBall.CONF_STS.CONF_READY )
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		//地面を揺らす
		G_BoundEffect.SetBoundEx( 40d, 0.5f, false );

		//罅の生成(陽動側
		if( G_SkillType2.IsMain() )
		{
			GimicManager.Instance.SetGimicPrefab(
					G_Ring.ChrList[G_SklHitIDSub].nowpos.x, G_Ring.ChrList[G_SklHitIDSub].nowpos.y,
					GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f );
		}
		else
		{
			GimicManager.Instance.SetGimicPrefab(
					G_Ring.ChrList[G_SklHitID].nowpos.x, G_Ring.ChrList[G_SklHitID].nowpos.y,
					GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f );
		}


		//	ヒットストップ
		HitStop.Instance.SetHitStop( G_Ring.G_PhaseID, HITTYPE.SKILL, true, 0f );
		//	サウンド
		SoundManagerUI.Instance.PlaySE( SeId.SE_28, 1f );
		//	オノマトペ
		if( G_SkillType2.IsMain() )
		{
			_StartSkillOnomatopoeia( G_SklHitIDSub, 30f, 50f, false, 1f, 1f );
		}
		else
		{
			_StartSkillOnomatopoeia( G_SklHitID, 30f, 50f, false, 1f, 1f );
		}


		//begin--------------------------------------
		//	本体がどつく
		SetCharaPat( G_SklHitID, DISPPAT.DMAGE );
		// Each hit sets the damage pattern, checks weakness, waits 0.1 seconds, commits damage,
		// then shows effect and number.
		weakchk = ChkHitWeak( G_SklHitID, G_Ring.G_PhaseID );
		skldmg = GetSkillDamageWeakCheck( G_SklHitID, weakchk );

		yield return this.WaitForFixedSeconds( 0.1f );
		alldmg = ( int )ACTUAL_SP_UpdateDmage( G_SklHitID, G_Ring.G_PhaseID, skldmg, -1, HIT_COUNT_TYPE.LAST );

		//	タメがスキップされているので、直前に表示
		_SetSkillHitEffect( G_Ring.G_PhaseID, G_SklHitID, ( Vector2 )G_Ring.ChrList[G_SklHitID].nowpos, 0.25f, false, weakchk, G_Ring.ChrList[ G_Ring.G_PhaseID ], 1f, 1f, false );

		SetHitDmagePos( G_SklHitID, G_Ring.G_PhaseID, alldmg, false, false, true );
		dmage_sum += alldmg;


		SetCharaPat( G_SklHitIDSub, DISPPAT.DMAGE );
		weakchk = ChkHitWeak( G_SklHitIDSub, G_Ring.G_PhaseID );
		skldmg = GetSkillDamageWeakCheck( G_SklHitIDSub, weakchk );

		yield return this.WaitForFixedSeconds( 0.1f );

		alldmg = ( int )ACTUAL_SP_UpdateDmage( G_SklHitIDSub, G_Ring.G_PhaseID, skldmg, -1, HIT_COUNT_TYPE.LAST );
		// The second hit's effect comes from the tag runner, but its damage is credited to the
		// phase character.
		_SetSkillHitEffect( G_TagRunID, G_SklHitIDSub, ( Vector2 )G_Ring.ChrList[G_SklHitIDSub].nowpos, 0.25f, false, weakchk, G_Ring.ChrList[ G_TagRunID ], 1f, 1f, false );

		SetHitDmagePos( G_SklHitIDSub, G_Ring.G_PhaseID, alldmg, false, false, true );
		// Both hits are summed, e.g. 300 + 250 = 550, and passed to spMobAnaStart for the gauge
		// bonus.
		dmage_sum += alldmg;

		G_ChrBall[ G_Ring.G_PhaseID ].ResetSpShadowPos();
		G_ChrBall[ G_TagRunID ].ResetSpShadowPos();
		G_ChrBall[ G_SklHitID ].ResetSpShadowPos();
		G_ChrBall[ G_SklHitIDSub ].ResetSpShadowPos();

		//	敵の時はライフとか再表示
		if( ChkMyClientEnemy( G_Ring.G_PhaseID ) )
		{
			// Gauges come back only for characters without the dead effect flag.
			if( !G_ChrBall[ G_Ring.G_PhaseID ].G_DeadEffectFlg )
			{
				G_ChrLife[ G_Ring.G_PhaseID ].SetGuageDispON();
			}

			if( !G_ChrBall[ G_TagRunID ].G_DeadEffectFlg )
			{
				G_ChrLife[ G_TagRunID ].SetGuageDispON();
			}
		}
		else if( ChkMyClientEnemy( G_SklHitID ) )
		{
			if( !G_ChrBall[ G_SklHitID ].G_DeadEffectFlg )
			{
				G_ChrLife[ G_SklHitID ].SetGuageDispON();
			}

			if( !G_ChrBall[ G_SklHitIDSub ].G_DeadEffectFlg )
			{
				G_ChrLife[ G_SklHitIDSub ].SetGuageDispON();
			}
		}

		//	ゲージボーナス
		yield return StartCoroutine( spMobAnaStart( dmage_sum ) );
		//	表示戻す
		_DispSpChrEffectJump( true, new[] { G_Ring.G_PhaseID, G_TagRunID, G_SklHitIDSub, G_SklHitID } );

		G_ChrBall[ G_Ring.G_PhaseID ].ChgChrIdleON();
		// Targets with the dead effect flag keep their rotation, skip idle and get no return jump.
		if( !G_ChrBall[ G_SklHitID ].G_DeadEffectFlg )
		{
			//本来の角度に戻る
			G_ChrBall[ G_SklHitID ].SetOffsetRotZ( 0f, false );
			G_ChrBall[ G_SklHitID ].ChgChrIdleON();
			SetCharaPat( G_SklHitID, DISPPAT.WAIT );
		}

		G_ChrBall[ G_TagRunID ].ChgChrIdleON();
		if( !G_ChrBall[ G_SklHitIDSub ].G_DeadEffectFlg )
		{
			//本来の角度に戻る
			G_ChrBall[ G_SklHitIDSub ].SetOffsetRotZ( 0f, false );
			SetCharaPat( G_SklHitIDSub, DISPPAT.WAIT );
			G_ChrBall[ G_SklHitIDSub ].ChgChrIdleON();
		}
		G_ChrBall[ G_Ring.G_PhaseID ].SetOffsetRotZ( 0f, false );
		G_ChrBall[ G_TagRunID ].SetOffsetRotZ( 0f, false );

		//	帰り座標を再セット
		G_ChrBall[ G_Ring.G_PhaseID ].SetCommonJump(
			( Vector2 )G_Ring.ChrList[ G_Ring.G_PhaseID ].nowpos, _startposA, 160f, 4f );

		G_ChrBall[ G_TagRunID ].SetCommonJump(
			( Vector2 )G_Ring.ChrList[ G_TagRunID ].nowpos, _startposB, 160f, 4f );

		if( !G_ChrBall[ G_SklHitID ].G_DeadEffectFlg )
		{
			G_ChrBall[ G_SklHitID ].SetCommonJump(
				( Vector2 )G_Ring.ChrList[ G_SklHitID ].nowpos, _startposC, 160f, 4f );
		}

		if( !G_ChrBall[ G_SklHitIDSub ].G_DeadEffectFlg )
		{
			G_ChrBall[ G_SklHitIDSub ].SetCommonJump(
				( Vector2 )G_Ring.ChrList[ G_SklHitIDSub ].nowpos, _startposD, 160f, 4f );
		}


		// Only the two attackers are awaited; the targets' return jumps may still be running.
		while( G_ChrBall[ G_Ring.G_PhaseID ].GetConf() != ChrBall.CONF_STS.CONF_READY ||
				G_ChrBall[ G_TagRunID ].GetConf() != ChrBall.CONF_STS.CONF_READY )
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;	
		}

		RingCamera.ZoomOUT( 0.25f );

		for( int ii = 0; ii < G_Ring.ChrList.Count; ii ++ )
		{
			// Speeds are zeroed again after the return jumps.
			G_Ring.ChrList[ii].setMoveSpd( 0d );
		}

		SortFlag = true;

		//	明滅状態維持のため両方でフラグ解除
		G_Ring.ChrList[ G_Ring.G_PhaseID ].clrStatusFlag( ( ulong )ChrStatus.CHR_USESTS_EXPRI );
		G_Ring.ChrList[ G_TagRunID ].clrStatusFlag( ( ulong )ChrStatus.CHR_USESTS_EXPRI );

		G_Ring.ChrList[ G_SklHitID ].clrStatusFlag( ( ulong )ChrStatus.CHR_USESTS_EXPRI );
		G_Ring.ChrList[ G_SklHitIDSub ].clrStatusFlag( ( ulong )ChrStatus.CHR_USESTS_EXPRI );

		SetPhaseSts( PHASE_STS.TURNEND );
	}
}
