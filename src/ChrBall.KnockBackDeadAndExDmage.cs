/*
 * Puts a character ball into timed presentation states: knockback, death, revival, jumps, fades,
 * rope and element damage, recovery, boost, counters, warps and stops. Most Set methods store
 * start and end positions, turn angles, speeds and frame counters in shared G_ fields, update the
 * battle-side pattern and status flags through SeqBattle, and finish with SetConf to pick the
 * state. The tick handlers at the end count G_ExDmageTimer down and undo that setup. Several entry
 * points save the current display pattern into G_SaveBallDispPat, and some also save the conf into
 * G_ConfStateSave, so _ChrBallSub_EndExDmage can resume them. G_DeadEffectFlg, raised by both
 * death routines, makes SetKnockBack return early and stops the counter end step from restarting
 * idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// ==================================================================
//  キャラボール
// ------------------------------------------------------------------
//  ゲーム画面上のプレイヤー/敵キャラ
// ==================================================================

public partial class ChrBall : UIPartsBase
{
	// ==================================================================
	//  ノックバック関連
	// ------------------------------------------------------------------
	//  ボールのダメージ演出
	// ==================================================================
	public void SetKnockBack( )
	{
		// After a death presentation has begun, knockback is ignored so it cannot replace the dead
		// state's conf.
		if( G_DeadEffectFlg ) return;

		// When SeqBattle reports a counter running for this index, that presentation takes
		// precedence and no knockback starts.
		if( SeqBattle.ChkCounterExec( G_ObjIndex ) ) return;

		// While chrStatus marks the ball as in ex damage, the rope or element presentation keeps
		// control and knockback is dropped.
		if (chrStatus.isInExDamage)
		{
			return;
		}

		// Shows the damage pattern and lets SeqBattle start its own knockback for this index
		// before the local timers are armed.
		SeqBattle.SetCharaPat( G_ObjIndex, NIKU_ENUMS.DISPPAT.DMAGE );
		SeqBattle.SetKnockBack( G_ObjIndex );

		// ダメージ食らった演出
		G_DmgFaceFrame = 1.0f;
		// G_DmgFaceFrame set to 1 just above is what WaitKnockBack polls until it falls to zero.
		StartDamagedAnim();

		// ノックバック演出
		G_KnockbackTimer = 0.0001f;
		// The knockback timer is armed with a small nonzero value and then CONF_KNOCKBACK selects
		// the state that uses it.
		SetConf( CONF_STS.CONF_KNOCKBACK );
	}
	/// <summary>
	/// Coroutine that always waits one fixed step, then keeps waiting while G_DmgFaceFrame is above
	/// zero.
	/// </summary>
	public IEnumerator WaitKnockBack()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Caps the wait at 10 seconds of fixed time; with a fixedDeltaTime of 0.02 the loop runs
		// at most 500 more steps.
		float maxWait = 10;//HOTTween.Update内でDOKill()が行われていない可能性対策(OnDestroyへの補完)
		while (G_DmgFaceFrame > 0f)
		{
			// The budget is reduced before the test, so the loop exits on the step where it
			// reaches zero even if the face timer is still running.
			if ((maxWait-=Time.fixedDeltaTime) <= 0f)
				break;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}

	// ==================================================================
	//  死亡関連
	// ------------------------------------------------------------------
	//  ボールのみになる演出
	// ==================================================================
	public void SetDead( )
	{
		// Movement direction and speed are zeroed first so the ball does not keep drifting while
		// the dead presentation plays.
		NextSpFireOnOff( );
		chrStatus.setMoveDir( 0.0 );
		chrStatus.setMoveSpd( 0.0 );
		//ここで死ぬとボールのみ表示状態で画面から下に下がるようになり
		//ShowNextChrWin で消える
		if (SeqBattle.ChkCharaStatus(G_ObjIndex, (uint)ChrStatus.CHR_USESTS_FSTOP))
		{
			//ここは一生とおらないかも、今はポーズしないから
			G_MoveFRM = 1.0f;
		}
		else {
			// Start and end positions both equal the current local position, so this state moves
			// by G_MoveVAL (90) at speed 5 rather than travelling between two points.
			SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.DMAGE);
			SetOffsetRotZ(0, false);
			G_MoveST = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
			G_MoveED = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
			G_MoveSPD = 5;
			G_MoveFRM = 0;
			G_MoveVAL = 90;
			G_DeadBoundCnt = 1;                                                     //テスト
			if (G_DeadBoundCnt <= 0)
			{
				G_DeadBoundCnt = 1;
			}
			G_TurnST = 0;                                                           // 回転補正

			//ボール回転アニメーション処理
			//真っ直ぐにすれば終了する
			float ang2 = (float)SeqBattle.GetCharaDir(G_ObjIndex);
			// 戦闘回転量補正
			ang2 = (float)NikuMath.ModRotVal(ang2, 0);
			// The normalized battle direction chooses the final turn. Angles from -90 to 90 end at
			// DEAD_ANGLE_LEFT and all others at 270; for example 45 gives DEAD_ANGLE_LEFT and 135
			// gives 270. G_TurnAng is set directly here, not through GetRot2RotVal as in
			// SetPCDead.
			if (
				(
					(ang2 >= 0f) &&
					(ang2 <= 90f)
				)
				||
				(
					(ang2 <= 0f) &&
					(ang2 >= -90f)
					)
				)
			{
				G_TurnED = G_TurnAng = DEAD_ANGLE_LEFT;
			}
			else
			{
				G_TurnED = G_TurnAng = 270;
			}
		}

		// The flash count and fade frame are reset on both branches, including the stopped one.
		G_DeadFlashCNT = 20;
		G_DeadFadeFrame = 0f;

		// Gauge, counter glow, idle motion and shadow are turned off, then SeqBattle receives the
		// CHR_USESTS_DOWNDEAD flag for this index.
		SeqBattle.SetBallGuageOFF(G_ObjIndex);
		ClrCounterEffect();
		ChgChrIdleOFF();
		SetShadowOFF();
		SeqBattle.SetCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_DOWNDEAD);

		// Buff and ability displays are cleared before G_DeadEffectFlg is raised.
		CallDeadClearEffect();

		// From here on, SetKnockBack returns early and _ChrBallSub_EXDMAGEATK will not restart
		// idle motion.
		G_DeadEffectFlg = true;
		SetConf(CONF_STS.CONF_DEADBOUND);
	}

	/// <summary>
	/// Each of these helpers wraps a single clear call so that CallDeadClearEffect can list them in
	/// one place.
	/// </summary>
	private void _deadArmorClr()
	{
		ClearNikuNoCutainObject();
						
	}
	private void _deadDamageAttackUpClr()
	{
		ClearGoukanoKusodikaraObject();

	}
	private void _deadEvasionClr()
	{
		ClearEvasionObject();

	}
	private void _deadInitialAttackBuffClr()
	{
		ClearInitialAttackBuffObject();

	}
	private void _deadCounterClr()
	{
		ClearCounterAbilityObject();

	}
	private void DeadStopAbilityClear()
	{
		ClearStopAbilityObject();
	}
	private void _deadBlackWidowCurseClear()
	{
		ClrBlackWidowCurseEffect();
	}
	/// <summary>
	/// Runs seven clears in a fixed order: armor, damage attack up, evasion, initial attack buff,
	/// counter ability, stop ability and the curse effect.
	/// </summary>
	private void CallDeadClearEffect()
	{
		//死亡演出クリア表示OFF。
		_deadArmorClr();
		_deadDamageAttackUpClr();
		_deadEvasionClr();
		_deadInitialAttackBuffClr();
		_deadCounterClr();
		DeadStopAbilityClear();
		_deadBlackWidowCurseClear();//呪属性死亡演出クリア処理
	}

	/// <summary>
	/// Unlike SetDead, this does not stop movement or clear buff displays; it only turns the ball
	/// from 0 toward plus or minus 90 and hides the shadow.
	/// </summary>
	public void SetPCDead( )
	{
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.DMAGE);

		ChgChrIdleOFF();

		G_MoveST = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
		G_MoveED = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
		G_MoveSPD = 5;
		G_MoveFRM = 0;
		G_MoveVAL = 90;
		G_TurnST = 0;
		// Index parity picks the side. Index 2 gets -90 and index 3 gets 90; SetPCRebirth uses the
		// same parity rule to turn back.
		if( ( G_ObjIndex & 1 ) == 0 )
		{
			G_TurnED = -90;
		}
		else
		{
			G_TurnED = 90;
		}

		// The rotation amount is derived from the start and end angles by GetRot2RotVal, for
		// example from 0 to -90.
		G_TurnAng = (float)NikuMath.GetRot2RotVal( G_TurnST, G_TurnED );

		SetShadowOFF();

		// Raising the dead flag here also blocks knockback for a ball that is only down.
		G_DeadEffectFlg = true;
		SetConf( CONF_STS.CONF_PCDEAD );
	}

	// ==================================================================
	//  死亡関連
	//	復活
	// ------------------------------------------------------------------
	//  待機状態に戻す
	// ==================================================================
	public void SetPCRebirth( )
	{
		// Reverses SetPCDead by returning the pattern to WAIT and turning from the same
		// parity-based plus or minus 90 back to 0.
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		if( ( G_ObjIndex & 1 ) == 0 )
		{
			G_TurnST = -90;
		}
		else
		{
			G_TurnST = 90;
		}

		G_TurnED = 0;
		G_TurnAng = (float)NikuMath.GetRot2RotVal( G_TurnST, G_TurnED );

		// Speed 5 and a zero frame match SetPCDead; G_MoveVAL and the positions keep whatever they
		// last held.
		G_MoveSPD = 5;
		G_MoveFRM = 0;

		SetConf( CONF_STS.CONF_PCREBIRTH );
	}

	// and -- ==================================================================
	//  ラウンド移行ジャンプ演出
	// ------------------------------------------------------------------
	//  キャラが体を振ってからジャンプする
	// ==================================================================
	public void SetRoundTransitionJump( )
	{
		//待機の動きを停止
		ChgChrIdleOFF( );

		//キャラ演出の初期化
		G_MoveSPD = 1.5f;
		// Speed 1.5 and value 0.5 drive the body shake, with the attack pattern and a 135 degree z
		// offset set on the ball before the jump.
		G_MoveFRM = 0;
		G_MoveVAL = 0.5f;
		SeqBattle.SetCharaPat( G_ObjIndex, NIKU_ENUMS.DISPPAT.ATACK );
		SetOffsetRotZ( 135f, false );

		//当たり判定をOFFにする
		SeqBattle.SetCharaStatus( G_ObjIndex, 131072ul );

		//ターンカーソルの表示停止
		SeqBattle.SetTurnCursorOff();

		// 演出開始時の座標を取っておく
		G_FinishChrPos = G_Transform.localPosition;

		//コンフィグ演出変更
		SetConf( CONF_STS.CONF_TRANSITIONJUMPWAIT );

		// The wait coroutine runs alongside the CONF_TRANSITIONJUMPWAIT state set just above, and
		// G_FinishChrPos already holds the start position.
		StartCoroutine(_ChrBallSub_TRANSITIONJUMPWAIT());
	}

	// and -- ==================================================================
	//  ラウンドボール再戦場への帰還ジャンプ
	// ------------------------------------------------------------------
	//  敵キルポール付近から戻ってくるジャンプ
	// ==================================================================
	public void SetReturnJump(int enid, int pos = 0, float _ofs = 24)
	{
		// The jump starts from the current local position and ends at an offset from the position
		// of character enid.
		G_MoveST = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
		Vector3 epoi = SeqBattle.GetCharaPosi(enid);

		// pos 0 lands on the side of the target nearer x = 0, pos 1 on the far side and pos 2
		// below it. With a target at x = -100 and _ofs 24, pos 0 gives -76 and pos 1 gives -124.
		// Any other pos leaves G_MoveED at its previous value.
		if (pos == 0)
		{
            //平行移動
            if ( epoi.x < 0 )
			{
				G_MoveED = new Vector2(epoi.x + _ofs, epoi.y);
			}
			else
			{
				G_MoveED = new Vector2(epoi.x - _ofs, epoi.y);
			}
		}
		else if (pos == 1){
            //平行移動
            if (epoi.x < 0)
			{
				G_MoveED = new Vector2(epoi.x - _ofs, epoi.y);
			}
			else
			{
				G_MoveED = new Vector2(epoi.x + _ofs, epoi.y);
			}
		}
		else if (pos == 2)
		{
			G_MoveED = new Vector2(epoi.x, epoi.y - _ofs);
		}

		G_MoveSPD = 4;
		G_MoveFRM = 0;

		// The half-second wait and the target id are stored for the CONF_RETURNJUMP state to use.
		G_MoveWait = 0.5f;

		G_TargetID = enid;

		SetConf(CONF_STS.CONF_RETURNJUMP);
	}

	// and -- ==================================================================
	//  待機ジャンプ演出
	// ------------------------------------------------------------------
	//  その場で小さくジャンプする
	// ==================================================================
	public void SetWaitJump( )
	{
		// The jump itself is handed to G_JumpBody; the conf only marks the state.
		G_JumpBody.SetJump(24, 6, 1);
		SetConf( CONF_STS.CONF_WAITJUMP );
	}

	// and -- ==================================================================
	//  フェードして表示/非表示演出
	// ------------------------------------------------------------------
	//  アルファを変化する
	// ==================================================================
	public void SetFadeDisp( float _dir, float _speed )
	{
		// Idle motion is stopped so it does not run during the fade.
		ChgChrIdleOFF();

		G_MoveSPD = _speed;
		G_MoveDIR = _dir;
		G_MoveFRM = 0f;

		// A _dir of 0 starts the first three sprites fully opaque, and any other value starts them
		// transparent. G_SprList must hold at least three entries.
		if( G_MoveDIR == 0f )
		{
			G_SprList[ 0 ].alpha = 1.0f;
			G_SprList[ 1 ].alpha = 1.0f;
			G_SprList[ 2 ].alpha = 1.0f;
		}
		else
		{
			G_SprList[ 0 ].alpha = 0f;
			G_SprList[ 1 ].alpha = 0f;
			G_SprList[ 2 ].alpha = 0f;
		}

		SetConf( CONF_STS.CONF_FADEDISP );
	}

	// and -- ==================================================================
	//  敵の方向に移動して攻撃する処理
	// ------------------------------------------------------------------
	//  移動演出
	// ==================================================================
	public void SetSklRush( int enid, float pow, bool _mainch=false )
	{
		// Only the target and a zero wait are stored; the rush is left to the CONF_SKLRUSH state.
		G_TargetID = enid;

		G_MoveWait = 0.0f;
		SetConf( CONF_STS.CONF_SKLRUSH );
	}

	// and -- ==================================================================
	//  勝利ジャンプ演出
	// ------------------------------------------------------------------
	//  呼び出すことで中央くらいの高さまで上昇する。上昇すると降りてくる
	// ==================================================================
	public void SetWinJump( )
	{
		// Uses a higher jump than SetWaitJump (48 against 24), with the interval taken from
		// WIN_JUMP_INT.
		G_MoveWait = (float)WIN_JUMP_INT;
		G_JumpBody.SetJump( 48, 4, 1 );
		SetConf( CONF_STS.CONF_WINJUMP );
	}

	public void ClrWinJump( )
	{
		// Cancels any jump still running on the body before returning to READY.
		G_JumpBody.CancelJump( );
		SetConf( CONF_STS.CONF_READY );
	}

	// and -- ==================================================================
	//  敵キルポール横ボール出現演出
	// ------------------------------------------------------------------
	//  ボールがポールに来て入るための演出
	// ==================================================================
	public void SetRingINJump(Vector2 _st, Vector2 _ed, float _height, float _speed, float _stang = 0, float _edang = 0 )
	{
		// Every path value comes from the caller, and the turn amount is derived from the two
		// given angles.
		G_MoveST = _st;
		G_MoveED = _ed;
		G_MoveSPD = _speed;
		G_MoveFRM = 0;
		G_MoveVAL = _height;
		G_TurnST = _stang;// キャラ向き補正情報（始点）
		G_TurnED = _edang;//キャラ向き補正情報（終点）
		G_TurnAng = (float)NikuMath.GetRot2RotVal( G_TurnST, G_TurnED );// キャラ向き補正情報（結果）

		// Sets the same status value as SetRoundTransitionJump before entering the ring-in state.
		SeqBattle.SetCharaStatus( G_ObjIndex, 131072ul );

		SetConf( CONF_STS.CONF_RINGINJUMP );
	}

	// st -- ***************************************
	// ***************************************
	//
	//      衝突後のエフェクト演出
	//
	// ***************************************
	// ***************************************

	// and -- ==================================================================
	// ロープ攻撃関連
	// ------------------------------------------------------------------
	//  ロープ属性攻撃を受けた演出
	// ==================================================================
	public void SetExDmageKumoRope( NIKU_ENUMS.EXDMAGE _dmgtype, int _hitst )
	{
		// Forwards with damage 0, _retstate false so the end step goes to READY, no attacker, and
		// effects suppressed.
		SetExDmage( _dmgtype, 0, _hitst, false, -1, true );
	}

	public void SetExDmage( NIKU_ENUMS.EXDMAGE _dmgtype, int _damage = 0, int _hitst = 0, bool _retstate = true, int _atkid = -1, bool _noefc = false )
	{
		// The pattern is saved only when it is 0 or ATACK; other patterns keep the older saved
		// value, which _ChrBallSub_EndExDmage later checks for ATACK.
		if((int)SeqBattle.GetCharaPat(G_ObjIndex) == 0 || SeqBattle.GetCharaPat(G_ObjIndex) == NIKU_ENUMS.DISPPAT.ATACK)
		{
			G_SaveBallDispPat = SeqBattle.GetCharaPat(G_ObjIndex);
		}

		// With _retstate, the current conf is saved so the end step resumes it; CONF_NONE makes
		// the end step choose CONF_READY.
		if( _retstate == true )
		{
			G_ConfStateSave = GetConf( );
		}
		else
		{
			G_ConfStateSave = CONF_STS.CONF_NONE;
		}

		// Electric, fire, barbed wire and ice take their damage from the stage rope gimmick value
		// and scale it by an ability reduction rate. For example, 100 at rate 0.5 gives 50, and
		// the int cast truncates 33 times 0.75 to 24. Caltrop and damage hole only play a sound
		// and keep the passed _damage.
		switch(_dmgtype)
		{
			case NIKU_ENUMS.EXDMAGE.ELECTORIC:
                _damage = _SetExDmageElectoric(_noefc, _hitst);
				_damage = (int)(_damage * HasAbilityExtensions.ElectoricRopeReductionDamageRate(chrStatus));
                break;
			case NIKU_ENUMS.EXDMAGE.MAKIBISHI:
				{
					//効果音再生
					Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_112, 1f);
				}
				break;
			case NIKU_ENUMS.EXDMAGE.FIRE:
				_damage = _SetExDmageNoEffect(_noefc, _hitst, SeId.SE_111);
				_damage = (int)(_damage * HasAbilityExtensions.FireRopeReductionDamageRate(chrStatus));
				break;
			case NIKU_ENUMS.EXDMAGE.BARDEWIRE:
				_damage = _SetExDmageNoEffect(_noefc, _hitst, SeId.SE_112);
				_damage = (int)(_damage * HasAbilityExtensions.BardedWireRopeReductionDamageRate(chrStatus));
				break;
			case NIKU_ENUMS.EXDMAGE.ICE:
			case NIKU_ENUMS.EXDMAGE.ICECLE:
				_damage = _SetExDmageIce(_noefc, _hitst);
				_damage = (int)(_damage * HasAbilityExtensions.IceRopeReductionDamageRate(chrStatus));
				break;
			case NIKU_ENUMS.EXDMAGE.DAMAGEHOLE:
				//効果音再生
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_44, 1f);
				break;
			case NIKU_ENUMS.EXDMAGE.POISON:
				// Poison converts the gimmick value into a 4-turn poison status; the _damage sent
				// below is the one passed in.
				int damageVal = (int)StageDataManager.Instance.GetRopeGimicValue(_hitst);
				damageVal = (int)(damageVal * HasAbilityExtensions.PoisonReductionDamageRate(chrStatus));
				// A value of zero or less skips the status, the hit effect and the sound.
				if( damageVal > 0 )
				{
					SetBatStatusEffect( NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.POISON, 4, damageVal, false, G_ObjIndex, -1 );
					Vector3 pos = this.chrStatus.nowpos;
					HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_FA_DARK, pos.x, pos.y, 0.2f);
					//効果音再生
					Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_23, 1f);
				}
				break;
		}

		// Every type then marks ex-damage status and passes _damage to SeqBattle.
		SeqBattle.SetCharaExDmageStatus(G_ObjIndex);
		SeqBattle.SetCharaExDmage(G_ObjIndex, _damage, -1, _noefc);
		// Damage hole keeps its current conf, so no EXDMAGE state runs for it.
		if (_dmgtype != NIKU_ENUMS.EXDMAGE.DAMAGEHOLE)
		{
			SetConf(CONF_STS.CONF_EXDMAGE);
		}
	}

	/// <summary>
	/// Returns true when this ball already has status _type active with exactly _turn turns, so a
	/// repeat hit only plays a sound.
	/// </summary>
	private bool _ChkRopeTwiceHit(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE _type, int _turn)
	{
		ChrStatus BallOwnerChrStatus = SeqBattle.GetChrStatus(G_ObjIndex);
		if( BallOwnerChrStatus.BatStatusFlagDictionary[ _type ].FLAG && (int)BallOwnerChrStatus.BatStatusFlagDictionary[ _type ].TURN == _turn )
		{
			return true;
		}
		return false;
	}

	private int _SetExDmageNoEffect(bool _noefc, int _hitst, SeId _seid)
	{
		// G_ExDmageTimer set to 0 below makes _ChrBallSub_EXDMAGE end the state on its first tick.
		int _nowdamage = (int)StageDataManager.Instance.GetRopeGimicValue(_hitst);
		if( _noefc == false )
		{
			//効果音再生
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(_seid, 1f);
		}
		G_ExDmageTimer = 0f;

		return _nowdamage;
	}
	private int _SetExDmageElectoric(bool _noefc, int _hitst)
	{
		int _nowdamage = (int)StageDataManager.Instance.GetRopeGimicValue(_hitst);
		// With _noefc, only the electric status is applied; the flicker, vibration and pattern
		// change are skipped.
		if( _noefc == true )
		{
			//ダメージエフェクトの設定
			SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC, 4, 0, false);
		}
		else
		{
			if( _ChkRopeTwiceHit(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC, 4) == true)
			{
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_51, 1f);
			}
			else
			{
				// A first hit arms the flicker countdown and picks the rope side from x: x of 0 or
				// less gives ROPE_LT. If the damage is 0 or less, the plain damage pattern is
				// shown instead of the electric one.
				G_ElectricTime = 0.1f;
				G_ElectricCnt = 0;
				G_ElectricDir = (GetPos( ).x <= 0f ) ? NIKU_ENUMS.ROPEINF.ROPE_LT : NIKU_ENUMS.ROPEINF.ROPE_RT;

				_SetExDmageRopeCommon(0.75f, SeId.SE_51, 0.75f, NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC, 4, ( _nowdamage <= 0 ) ? NIKU_ENUMS.DISPPAT.DMAGE : NIKU_ENUMS.DISPPAT.ELECTORIC );
			}
		}

		return _nowdamage;
	}
	private int _SetExDmageIce(bool _noefc, int _hitst)
	{
		int _nowdamage = (int)StageDataManager.Instance.GetRopeGimicValue(_hitst);

		// The freeze turn count comes from SeqBattle and is used both for the repeat-hit check and
		// for the status.
		int turn = SeqBattle.chkRopeDmageEffectTurn(G_ObjIndex, 1);		//凍結状態または特性で生成されたロープによって凍結の効果ターンを変更
		if( _noefc == true )
		{
			//ダメージエフェクトの設定
			SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.FREEZE, turn, 0, false);
		}
		else
		{
			if (_ChkRopeTwiceHit(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.FREEZE, turn) == true)
			{
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_137, 1f);
			}
			else
			{
				// When freezing is possible, the saved pattern is forced to WAIT and velocity is
				// zeroed, so the end step cannot restore an attack pose.
				if (SeqBattle.isPossibleFreeze() == true)
				{
					//凍結効果の適用外の場合は、直ちに動きを止める
					G_SaveBallDispPat = NIKU_ENUMS.DISPPAT.WAIT;
					SeqBattle.SetCharaVect(G_ObjIndex, 0, 0);
					ChgChrIdleOFF();
				}

				// Ice keeps the state for 0.35 seconds, against 0.75 for electric, with the same
				// vibration.
				_SetExDmageRopeCommon(0.35f, SeId.SE_137, 0.75f, NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.FREEZE, turn, NIKU_ENUMS.DISPPAT.DMAGE );
			}
		}
		return _nowdamage;
	}
	private void _SetExDmageRopeCommon(float _dmgtime, SeId _seid, float _vibrate, NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE _dmgtype, int _dmgturn, NIKU_ENUMS.DISPPAT _disppat)
	{
		// Arms the EXDMAGE timer, clears the z offset, vibrates, plays the sound unless it is
		// None, and sets the pattern.
		G_ExDmageTimer = _dmgtime;
		SetOffsetRotZ(0, false);
		SetCharaVibe(_vibrate);
		if (_seid != SeId.None)
		{
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(_seid, 1f);
		}
		SeqBattle.SetCharaPat(G_ObjIndex, _disppat);

		// A freeze that cannot apply runs StartFreezeNonEffect instead of showing the status icon.
		if (_dmgtype == NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.FREEZE &&
			SeqBattle.isPossibleFreeze() == false)
		{
			StartFreezeNonEffect(_dmgturn);
		}
		else
		{
			//ダメージエフェクトの表示
			SetBatStatusEffect(_dmgtype, _dmgturn, 0, false);
		}
	}

	public void RopeRecoverEx(int _recoverVal, bool _retstate = true)
	{
		// Saves pattern and conf with the same rules as SetExDmage, but sets no conf itself.
		if ((int)SeqBattle.GetCharaPat(G_ObjIndex) == 0 || SeqBattle.GetCharaPat(G_ObjIndex) == NIKU_ENUMS.DISPPAT.ATACK)
		{
			G_SaveBallDispPat = SeqBattle.GetCharaPat(G_ObjIndex);
		}

		if (_retstate == true)
		{
			G_ConfStateSave = GetConf();
		}
		else
		{
			G_ConfStateSave = CONF_STS.CONF_NONE;
		}

		//回復エフェクトの表示
		RopeRecoveryEffect();

		// In PvP, recovery on a ball not on this client's team goes through UpdateEnemyLifePvP;
		// all other cases add life through UpdatePlayerLife as an ability recovery.
		if (SeqBattle.isPvpMode
			&& SeqBattle.GetCharaTeam(G_ObjIndex) != SeqBattle.GetMyClientTeam()
			)
		{
			//対人戦＆敵なら回復すると被害なので回復によるライフ減少にする
			SeqBattle.UpdateEnemyLifePvP(_recoverVal, true);
		}
		else
		{
			SeqBattle.UpdatePlayerLife(_recoverVal, G_ObjIndex, SeqBattle.SeqBattle_LogConst.RecoverType.Ability, true);
		}
	}

	public void RopeBoostEx(int _boostVal, bool _retstate = true)
	{
		Debug.Log("#RopeBoostEx _boostVal=" + _boostVal);

		//ブーストは所有者のみ攻撃力変化が発生する仕様なので、その旨も添えて所有者限定演出とする
		if (RingStatus.Instance.G_PhaseID != G_ObjIndex)
		{
			// A ball whose index is not the current phase only shows the shield effect and returns
			// before any state is saved.
			SetShieldEffectON();
			return;
		}

		if ((int)SeqBattle.GetCharaPat(G_ObjIndex) == 0 || SeqBattle.GetCharaPat(G_ObjIndex) == NIKU_ENUMS.DISPPAT.ATACK)
		{
			G_SaveBallDispPat = SeqBattle.GetCharaPat(G_ObjIndex);
		}

		if (_retstate)
		{
			G_ConfStateSave = GetConf();
		}
		else
		{
			G_ConfStateSave = CONF_STS.CONF_NONE;
		}

		// The boost coefficient is _boostVal divided by PolaNailAttackRadius, stored on this
		// index's ChrList entry.
		RingStatus.Instance.ChrList[G_ObjIndex].SetBuffRopeBoostAbilityCoef((shielded_float)(_boostVal / PolaNailAttackRadius));

		// The power-up effect is sized from the character size of this index.
		StartCoroutine(PowerUpEffectOn(true, false, false, RingCashManager.GetCharaSize(G_ObjIndex)));

		//効果音再生
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_26, 1f);
	}
	// end -- ***************************************

	public void SetCounterAtk( int _atkid, int _rcvid )
	{
		// Attacker side of a counter: sets FSTOP and COUNTER flags, a color fade, the special
		// filter and the text. _ChrBallSub_EXDMAGEATK undoes all of these after 0.75 seconds.
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);

		SeqBattle.GetChrStatus( G_ObjIndex ).setStatusFlag( ChrStatus.CHR_USESTS_FSTOP );
		SeqBattle.GetChrStatus( G_ObjIndex ).setStatusFlag( ChrStatus.CHR_USESTS_COUNTER );
		SeqBattle.SetCharaExDmageStatus( G_ObjIndex );
		RingSysFade.Instance.SetColorFade( );
		SeqBattle.SetSpFilterON( false );

		StartCoroutine( SetSkillCounterText( ) );

		G_ExDmageTimer = 0.75f;
		SetConf( CONF_STS.CONF_EXDMAGEATK );
		StartCoroutine(ChrBallCounter_ATK(_atkid, _rcvid));
	}

	public void SetCounterRcv( int _atkid, int _rcvid )
	{
		// Receiver side sets only COUNTER, with no FSTOP or fade, and stops any shot fire;
		// _ChrBallSub_EXDMAGERCV clears it.
		SeqBattle.GetChrStatus( G_ObjIndex ).setStatusFlag( ChrStatus.CHR_USESTS_COUNTER );
		SeqBattle.SetCharaExDmageStatus( G_ObjIndex );

		if( G_ShotFireFlag == true )
		{
			ShotFireOFF( );
		}
		ChgChrIdleOFF( );

		G_ExDmageTimer = 0.75f;
		SetConf( CONF_STS.CONF_EXDMAGERCV );
		StartCoroutine(ChrBallCounter_RCV(_atkid, _rcvid));
	}

	public void SetAtkMiss( )
	{
		SetConf( CONF_STS.CONF_ATKMISSST );
	}

	// and -- ==================================================================
	//  ワープ開始演出
	// ------------------------------------------------------------------
	//
	// ==================================================================
	public void SetExWarpStart( int _exobj_id )
	{
		// An id that is negative or not below the list count leaves the ball untouched.
		List<RingExObj> _rexlist = RingExObjManager.GetAllExObjList();

		if( _exobj_id >= 0 && _rexlist.Count > _exobj_id )
		{
			// Unlike SetExDmage, the pattern and conf are saved whatever the current pattern is.
			G_SaveBallDispPat = SeqBattle.GetCharaPat( G_ObjIndex );
			G_ConfStateSave = GetConf( );
			SeqBattle.SetCharaExDmageStatus( G_ObjIndex );

			if( G_ShotFireFlag == true )
			{
				ShotFireOFF( );
			}

			StartCoroutine( _ChrBallSub_EXWARP( _exobj_id ) );
			SetConf( CONF_STS.CONF_EXWARP );
		}
	}

	// and -- ==================================================================
	//  巨石が降ってきたダメージ演出
	// ------------------------------------------------------------------
	//
	// ==================================================================
	public void SetPniXDamage( int _damage )
	{
		// G_ConfStateSave is not touched here, so the end step resumes whatever conf it last held.
		if((int)SeqBattle.GetCharaPat(G_ObjIndex) == 0 || SeqBattle.GetCharaPat(G_ObjIndex) == NIKU_ENUMS.DISPPAT.ATACK)
		{
			G_SaveBallDispPat = SeqBattle.GetCharaPat(G_ObjIndex);
		}

		//効果音再生
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_112, 1f);

		SeqBattle.SetCharaExDmageStatus( G_ObjIndex );
		SeqBattle.SetCharaExDmage( G_ObjIndex, _damage , -1 , false  );

		SetConf( CONF_STS.CONF_EXDMAGE );
	}

	// and -- ==================================================================
	//  対象の動きを停止するスキルを受けた時の演出
	// ------------------------------------------------------------------
	//  攻撃を受けた演出と同じ演出
	// ==================================================================
	public void SetStopAtk( int _atkid, int _rcvid )
	{
		// Same setup as SetCounterAtk without the fade, filter and text; the shared end step still
		// turns the filter and fade off.
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);

		SeqBattle.GetChrStatus( G_ObjIndex ).setStatusFlag( ChrStatus.CHR_USESTS_FSTOP );
		SeqBattle.GetChrStatus( G_ObjIndex ).setStatusFlag( ChrStatus.CHR_USESTS_COUNTER );
		SeqBattle.SetCharaExDmageStatus( G_ObjIndex );

		G_ExDmageTimer = 0.75f;
		SetConf( CONF_STS.CONF_EXDMAGEATK );
		StartCoroutine(ChrBallStop_ATK(_atkid, _rcvid));
	}

	public void SetStopRcv( int _atkid, int _rcvid )
	{
		SeqBattle.GetChrStatus( G_ObjIndex ).setStatusFlag( ChrStatus.CHR_USESTS_COUNTER );
		SeqBattle.SetCharaExDmageStatus( G_ObjIndex );

		if( G_ShotFireFlag == true )
		{
			ShotFireOFF( );
		}
		ChgChrIdleOFF( );

		G_ExDmageTimer = 0.75f;
		SetConf( CONF_STS.CONF_EXDMAGERCV );
		StartCoroutine(ChrBallStop_RCV(_atkid, _rcvid));
	}

	// ==================================================================
	//  属性ロープ演出
	// ------------------------------------------------------------------
	//
	// ==================================================================
	private void _ChrBallSub_EXDMAGE( )
	{
		//ノックバックタイマー
		G_ExDmageTimer -= Time.deltaTime;
		// When the timer runs out, the saved state is restored; until then, only the electric
		// patterns are refreshed.
		if( G_ExDmageTimer <= 0f )
		{
			_ChrBallSub_EndExDmage();
		}
		else
		{
			switch( G_PatID )
			{
				case NIKU_ENUMS.DISPPAT.ELECTORIC:
					// Once the flicker countdown reaches zero, the current electric pattern is set
					// again on SeqBattle.
					G_ElectricTime -= Time.deltaTime;
					if( G_ElectricTime <= 0f )
					{
						SeqBattle.SetCharaPat( G_ObjIndex, NIKU_ENUMS.DISPPAT.ELECTORIC );
					}
					break;

				case NIKU_ENUMS.DISPPAT.ELECTORIC_RED:
					G_ElectricTime -= Time.deltaTime;
					if( G_ElectricTime <= 0f )
					{
						SeqBattle.SetCharaPat( G_ObjIndex, NIKU_ENUMS.DISPPAT.ELECTORIC_RED );
					}
					break;
			}
		}
	}

	private void _ChrBallSub_EndExDmage()
	{
		// A saved conf is resumed once and then cleared; with none saved, the ball returns to
		// READY.
		if (G_ConfStateSave != CONF_STS.CONF_NONE)
		{
			SetConf(G_ConfStateSave, true);
			G_ConfStateSave = CONF_STS.CONF_NONE;
		}
		else
		{
			SetConf(CONF_STS.CONF_READY, true);
		}

		// The electric fields go back to the values _SetExDmageElectoric expects: count 0, time
		// 0.1, no rope side.
		SeqBattle.ResetCharaExDmageStatus(G_ObjIndex);
		G_ElectricCnt = 0;
		G_ElectricTime = 0.1f;
		G_ElectricDir = NIKU_ENUMS.ROPEINF.ROPE_NONE;

		ClrCharaVibe( );

		// A saved attack pose is restored, rotated to the current direction plus 90, so a
		// direction of 30 gives 120. The saved value is reset to WAIT so a later end step does not
		// repeat it.
		if (G_SaveBallDispPat == NIKU_ENUMS.DISPPAT.ATACK)
		{
			G_SaveBallDispPat = NIKU_ENUMS.DISPPAT.WAIT;
			SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.ATACK);
			SetOffsetRotZ((float)(SeqBattle.GetNowDir(G_ObjIndex) + 90), true);
		}
		else
		{
			SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		}
	}

	// ==================================================================
	//  カウンター演出
	// ------------------------------------------------------------------
	//  キャラ後方にカウンターエフェクトを輝かせる
	// ==================================================================

	public void StartCounterEffect()
	{
		// The counter glow behind the character is a single object switched on and off.
		G_CounterEffect.SetActive( true );
	}

	public void ClrCounterEffect()
	{
		G_CounterEffect.SetActive( false );
	}

	// and -- ==================================================================
	//  カウンター特性テキストOn/Off演出
	// ------------------------------------------------------------------
	//
	// ==================================================================
	public IEnumerator SetSkillCounterText()
	{
		// Waits one fixed step, shows the counter text for one second of fixed time, then hides
		// it.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		GameObject		_obj = SeqBattle.ShowStatusChangeText(NIKU_ENUMS.CHRBUFFTYPE.COUNTER);

		// WAITっと
		yield return this.WaitForFixedSeconds( 1.0f );

		TextEffectOff(_obj);
	}

	public void CancelCounter()
	{
		// Runs the attacker end step at once; the timer is still reduced first, but the force flag
		// ends the state regardless.
		_ChrBallSub_EXDMAGEATK(true);
	}

	// ==================================================================
	//  カウンター演出＆動きを止めるスキルのアタッカー反応
	// ------------------------------------------------------------------
	//
	// ==================================================================
	private void _ChrBallSub_EXDMAGEATK(bool _forceCancel = false)//コルーチン終了条件になっていたので_forceCancel=trueはCounterCancel用
	{
		G_ExDmageTimer -= Time.deltaTime;
		if (G_ExDmageTimer <= 0f || _forceCancel)
		{
			// Clears this ball's glow through SeqBattle's reference to it, then clears EXDMAGE,
			// FSTOP and COUNTER.
			SeqBattle.ResetCharaExDmageStatus(G_ObjIndex);
			SeqBattle.GetChrBall(G_ObjIndex).ClrCounterEffect();

			SeqBattle.ClrCharaStatus(G_ObjIndex, (uint)(ChrStatus.CHR_USESTS_EXDMAGE));
			SeqBattle.ClrCharaStatus(G_ObjIndex, (uint)(ChrStatus.CHR_USESTS_FSTOP));
			SeqBattle.ClrCharaStatus(G_ObjIndex, (uint)(ChrStatus.CHR_USESTS_COUNTER));

			SeqBattle.GetChrStatus(G_ObjIndex).setMoveSpd(0);
			SeqBattle.GetChrStatus(G_ObjIndex).clrStatusFlag(ChrStatus.CHR_USESTS_COUNTER);

			SeqBattle.SetSpFilterOFF();
			RingSysFade.Instance.ClrColorFade();

			// Updates the gray-out on character infos 0 to 3 from each one's current stop state.
			for (int i = 0; i < 4; ++i)
			{
				SeqBattle.GetChrInfo(i).SkillCounterChgGrayout(SeqBattle.ChkCharaStop(i));
			}

			// A dead ball does not get its idle motion back.
			if( G_DeadEffectFlg == false )
			{
				ChgChrIdleON();
			}

			SetConf(CONF_STS.CONF_READY, false);
		}
	}
	private void _ChrBallSub_EXDMAGERCV()
	{
		// The receiver end clears only EXDMAGE and COUNTER, with no fade, filter or idle change.
		G_ExDmageTimer -= Time.deltaTime;
		if (G_ExDmageTimer <= 0f)
		{
			SeqBattle.ResetCharaExDmageStatus(G_ObjIndex);
			SeqBattle.ClrCharaStatus(G_ObjIndex, (uint)(ChrStatus.CHR_USESTS_EXDMAGE));
			SeqBattle.ClrCharaStatus(G_ObjIndex, (uint)(ChrStatus.CHR_USESTS_COUNTER));
			SeqBattle.GetChrStatus(G_ObjIndex).setMoveSpd(0);
			SeqBattle.GetChrStatus(G_ObjIndex).clrStatusFlag(ChrStatus.CHR_USESTS_COUNTER);

			SetConf(CONF_STS.CONF_READY, false);
		}
	}
	// end -- ***************************************
}
