/*
 * Runs the per-frame aiming and collision logic of a battle phase. It draws and scales the area
 * arrow while the phased character is aimed, resolves contacts between pieces, and decides when
 * the phase leaves its moving state. _MakeBoundChkCharList fills G_SortIdWork with nearby
 * candidate pieces, and _PhaseSmashBoundCheck walks that list, sending each contact to the enemy,
 * friend, enemy-vs-enemy or combo handler before writing speed and direction back to both
 * ChrStatus objects. HitManager keeps per-direction records of pairs that have already hit, so
 * handlers can skip repeats; a pair's records are cleared once _ChkBoundHit reports no contact.
 * G_SklHitID and G_SkillHitIdList carry the skill target between the handlers and
 * _PhaseSmashExitCheck, which uses them to restore zoom, clear the target, or move the phase to
 * skill execution, a skill-specific end or turn end.
 */
using Beltelio;
using Beltelio.UI;
using Niku.Models.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// バトルシーケンス
/// </summary>
public partial class SeqBattle : UIBase
{
	/// <summary>
	/// 矩形範囲計算によるエリア魔法のレベルアップ攻撃
	/// </summary>
	private void _InputAreaRank(
						bool _firstF,
						float _angle
					)
	{
		// The rank is used as a 1-based index into Apatch_ScaleRate, so rank 1 reads the first
		// entry and rank 3 reads the third.
		int _rank	= StageDataManager.Instance.GetCharaSkillRank1( G_Ring.G_PhaseID );
		float _scale = Apatch_ScaleRate[_rank - 1];
		_InputAreaScale(
					_firstF,
					_angle,
					_scale
				);
	}

	/// <summary>
	/// 範囲誘導表示ON
	/// </summary>
	private void _SetAreaArrowON( float _angle, int _chrix )
	{
		// -1 means no character, so the cursor flag and the arrow are both left as they are.
		if(_chrix == -1)	return;
		G_DispCursor = true;

		// DispON gets 0 when the character belongs to this client's player and 1 for any other
		// character.
		if(ChkMyClientPlayer(_chrix))
		{
			RingArrowManager.Instance.G_ArrowArea.DispON( _angle, 0 );
		}
		else
		{
			RingArrowManager.Instance.G_ArrowArea.DispON( _angle, 1 );
		}
		// Only x and y follow the character's current position; the arrow keeps its own z.
		RingArrowManager.Instance.G_ArrowArea.transform.localPosition = new Vector3( G_Ring.ChrList[_chrix].nowpos.x, G_Ring.ChrList[_chrix].nowpos.y, RingArrowManager.Instance.G_ArrowArea.transform.localPosition.z );
	}

	/// <summary>
	/// 範囲誘導表示OFF
	/// </summary>
	private void _SetAreaArrowOFF()
	{
		// This undoes both effects of _SetAreaArrowON: it clears the cursor flag and hides the
		// arrow.
		G_DispCursor = false;
		RingArrowManager.Instance.G_ArrowArea.DispOFF();
	}

	/// <summary>
	/// 範囲誘導表示セットアップ
	/// </summary>
	/// <param name='_angle'>角度</param>
	/// <param name='_scale'>_scale</param>
	private void _SetupArea(
							float _angle,
							float _scale
							)
	{
		// With no phased character there is nothing to aim, so the charge count and arrow state
		// stay untouched.
		if(G_Ring.G_PhaseID == -1)	return;

		G_DispCursor = true;
		G_ChargeCurCnt = 1;
		SetCharaPat( G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.ATACK );
		// _UpdateArea runs right away so that rotation, scale, pitch and charge are already
		// correct on the frame the arrow first appears.
		_SetAreaArrowON( _angle, G_Ring.G_PhaseID );
		_UpdateArea( _scale );
	}

	/// <summary>
	/// 範囲誘導表示更新
	/// </summary>
	/// <param name='_scale'>_scale</param>
	private void _UpdateArea(
							float _scale
							)
	{
		if(G_Ring.G_PhaseID == -1)	return;

		// The same angle, from the drag points G_VectED and G_VectST plus 90, rotates both the
		// arrow and the phased character's ball, so they always turn together.
		double _angleF = NikuMath.GetPoint2Ang( G_VectED, G_VectST ) + 90d;
		RingArrowManager.Instance.G_ArrowArea.ArrowRot = (float)_angleF;
		G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ( (float)_angleF, true );
		RingArrowManager.Instance.G_ArrowArea.ArrowScale = _scale;
		// One normalised speed value drives both the sound pitch and the charge below.
		float _normSpd = (float)_GetPoint2NormSpd( G_VectED, G_VectST );

		// Pitch is 1 + (speed - 0.25) / 0.75. A speed of 0.25 gives 1.0, a speed of 1.0 gives 2.0,
		// and a speed of 0 gives about 0.67.
		Beltelio.Singleton<SoundManagerUI>.Instance.SEChangePitch(
										SeId.SE_56,
										1f + (_normSpd - 0.25f) / 0.75f,
										0f,
										false
									);

		// The charge passed to the ball is the same speed run through NikuMath.ModNormVal with
		// 0.5.
		G_ChrBall[G_Ring.G_PhaseID].Charge( NikuMath.ModNormVal( _normSpd, 0.5f ) );
	}

	/// <summary>
	///  単体誘導表示＋エリア表示
	/// </summary>
	/// <param name='_first'>開始フラグ</param>
	/// <param name='hitRadius'>判定用半径</param>
	private void _UpdateSingleTargetArrowWithArea( bool _first, float hitRadius )
	{
		// On the first call the shown flag is reset, so whatever target is chosen in this pass
		// gets its area arrow shown again.
		if(_first)
		{
			_AreaDisplayOnTarget = false;
		}
		_UpdateTagergetArrow( _first );

		// G_SklHitID is read after _UpdateTagergetArrow has run; -1 means there is no current
		// target.
		if(G_SklHitID != -1)
		{
			//新しく選ばれたキャラ > 今まで表示されてなかった場合
			if((!_AreaDisplayOnTarget) || (G_SklHitID != _PreviousAreaDisplayTarget))
			{
				// The arrow is re-shown only when nothing is displayed or the target has changed,
				// so DispON and the scale are not reapplied every frame for the same target.
				_SetAreaArrowON(
							SD_ROT_RETURNJUMP,
							G_SklHitID
							);
				// The scale is the hit radius divided by 170; for example, a radius of 85 gives a
				// scale of 0.5 and a radius of 170 gives 1.0.
				RingArrowManager.Instance.G_ArrowArea.ArrowScale = (hitRadius / 170f);
				_AreaDisplayOnTarget = true;
				_PreviousAreaDisplayTarget = G_SklHitID;
			}
		}
		else
		{
			//誘導がオフになったら判定エリアは削除
			if(_AreaDisplayOnTarget)
			{
				// The arrow is hidden only once, when the target is lost. Later frames with no
				// target skip DispOFF because the flag is already false.
				_SetAreaArrowOFF();
				_AreaDisplayOnTarget = false;
			}
		}
	}

	/// <summary>
	/// 当たり判定チェック
	/// </summary>
	/// <param name='_mysts'>ちぇっくするコマの変数</param>
	/// <param name='_ComboExe'>コンボ中か</param>
	private bool _PhaseSmashBoundCheck(
									ChrStatus _mysts,
									bool _ComboExe
									)
	{
		// _RetF becomes true only from the enemy-hit handler. It also ends the loop, so the
		// remaining farther pieces are not checked this frame.
		bool _RetF = false;
		int _mychid = _mysts.getChrid();

		// G_SortIdWork must already be built for _mysts by _MakeBoundChkCharList. It holds only
		// pieces with a higher id than _mysts.
		for(int sortidx = 0; sortidx < G_SortIdWork.Count && !_RetF; sortidx++)
		{
			int _hitchid = G_SortIdWork[sortidx].BallID;
			ChrStatus _hitsts = G_Ring.ChrList[_hitchid];
			// _myFocused is true when the other piece, not _mysts, is the phased character; it
			// decides which side is passed to the handlers as attacker.
			bool _myFocused = _hitchid == G_Ring.G_PhaseID;

			if(_ChkNonTargetChara( _hitsts ))	continue;

			//反撃直前に跳ね返しない。カウント増し分に偏光・抑止を掛けたら反撃直前にスキル状態にする。反撃開始時にスキル状態解除
			if (_ChkCounterPass(_mychid, _hitchid)) continue;

			////////////////////////////////
			//反射チェック
			////////////////////////////////
			if(!_ChkBoundHit(_mysts, _hitsts))
			{
				//当たり判定がないので、ヒット処理をクリアする。
				//ラグがでると、前回のヒット情報からClientを跳ね返したりしている。
				HitManager.clrHit( _mychid, _hitchid );
				// Both directions are cleared because setHit records each direction of a pair
				// separately.
				HitManager.clrHit( _hitchid, _mychid );

				// Even without contact, an evading piece triggers _Evasion_Return in both
				// orderings of the pair.
				if (_hitsts.IsInEvasion == true || _mysts.IsInEvasion == true)
				{
					_Evasion_Return( _hitchid, _mychid );
					_Evasion_Return( _mychid, _hitchid );
				}

				// With no contact, neither piece gets a speed or direction writeback.
				continue;
			}
			//回避中はノーマル攻撃を受けない
			if(_hitsts.IsInEvasion == true || _mysts.IsInEvasion == true)	continue;

			_ChkOverlapClear( _mysts, _hitsts );

			// The Old copies keep the direction from before reflection. The enemy handler restores
			// it when a counter, stop or ability counter halts the attacker.
			double _mySpd       = _mysts.getMoveSpd();
			double _myDir       = _mysts.getMoveDir();
			double _myDirOld    = _myDir;
			double _hitSpd      = _hitsts.getMoveSpd();
			double _hitDir      = _hitsts.getMoveDir();
			double _hitDirOld   = _hitDir;

			////////////////////////////////
			//移動反射
			////////////////////////////////
			if(ChkReferect2(_mychid, _hitchid, _mysts, _hitsts, ref _mySpd, ref _myDir, ref _hitSpd, ref _hitDir))
			{
				// A reflection that involves the phased character turns off that character's shot
				// fire.
				if(_mychid == G_Ring.G_PhaseID || _hitchid == G_Ring.G_PhaseID)
				{
					G_ChrBall[G_Ring.G_PhaseID].ShotFireOFF();
				}
			}

			////////////////////////////////
			//ヒット処理
			////////////////////////////////
			if(_mychid == G_Ring.G_PhaseID || _hitchid == G_Ring.G_PhaseID)
			{
				// _skipAtk only gates _ChkHit_All below; the team handlers check HitManager for
				// themselves.
				bool _skipAtk       = HitManager.chkHit(_mychid, _hitchid) || HitManager.chkHit(_hitchid, _mychid);
				// The knockback test below looks at the non-phased piece. While it is knocked
				// back, all three team handlers are skipped, but _ChkHit_All and the writeback
				// still run.
				bool _SkipTeamUse   = false;

				//反撃付きノックバック判定処理のため
				if (!G_instance.G_Ring.ChrList[_myFocused ? (_hitchid) : (_mychid)].isInKnockback)
				{
					//------------------------------------------------------------------------------
					//「敵」vs「自キャラ」
					if (ChkTeamEnemy(_mychid, _hitchid))
					{
						// The phased piece is always passed as attacker, together with its own old
						// direction, direction and speed. So if _hitchid is phased, _hitDir and
						// _hitSpd are the values the handler may rewrite.
						if(_myFocused) _RetF = _ChkHit_AtkToEnemy(
																	_hitchid,
																	_mychid,
																	_hitDirOld,
																	ref _hitDir,
																	ref _hitSpd
																);
						else _RetF = _ChkHit_AtkToEnemy(
																	_mychid,
																	_hitchid,
																	_myDirOld,
																	ref _myDir,
																	ref _mySpd
																);
					}
					//------------------------------------------------------------------------------
					//「味方」vs「自キャラ」
					else if (ChkTeamComboUse2(_mychid, _hitchid))
					{
						// Here too the phased piece goes first. A true result means the handler
						// has already recorded the pair, and the continue below skips the
						// writeback.
						if(_myFocused)	_SkipTeamUse = _ChkHit_AtkToFriend(
																		_hitchid,
																		_mychid,
																		ref _hitDir,
																		ref _myDir,
																		ref _hitSpd,
																		ref _mySpd
																	);
						else			_SkipTeamUse = _ChkHit_AtkToFriend(
																		_mychid,
																		_hitchid,
																		ref _myDir,
																		ref _hitDir,
																		ref _mySpd,
																		ref _hitSpd
																	);
					}
					//------------------------------------------------------------------------------
					//「敵」vs「敵」
					else if ((ChkCharaCom(_mychid)) && (ChkCharaCom(_hitchid)))
					{
						// This branch applies only when both pieces pass ChkCharaCom; the phased
						// one is passed first.
						if(_myFocused) _ChkHit_EnemyToEnemy(
															_hitchid,
															_mychid,
															ref _hitDir,
															ref _myDir,
															ref _hitSpd,
															ref _mySpd
														);
						else			_ChkHit_EnemyToEnemy(
															_mychid,
															_hitchid,
															ref _myDir,
															ref _hitDir,
															ref _mySpd,
															ref _hitSpd
														);
					}
				}

				//------------------------------------------------------------------------------
				//デバフコマンドの判定
				if(!_RetF && !_skipAtk)	_ChkHit_All( _mychid, _hitchid );

				// Every true return from _ChkHit_AtkToFriend comes after its own HitManager.setHit
				// calls, so skipping here leaves neither piece with a rewritten speed or
				// direction.
				if(_SkipTeamUse)	continue;
			}
			else
			{
				//遠視と高速のみコンボ中も当たり判定をする。
				if (_ComboExe == true)		//味方vs敵
				{ _ChkHit_Others(_mychid, _hitchid); }
			}

			//////////////////////////////
			//敵キャラのスピードを設定
			if ( (_myFocused ? _mysts : _hitsts ).IsInEvasion == false )
			{
				// Evasion is tested on _mysts when the other piece is phased, and on the other
				// piece otherwise. If that piece is not evading, both directions are recorded at
				// each piece's own position.
				HitManager.setHit(_mychid, _hitchid, G_Ring.ChrList[_mychid].nowpos2);//次回の当たりは無視する。
				HitManager.setHit(_hitchid, _mychid, G_Ring.ChrList[_hitchid].nowpos2);//次回の当たりは無視する。
			}
			else
			{
				// For an evading piece, every local change from reflection or handlers is thrown
				// away by reloading the stored values.
				_myDir  = _mysts.getMoveDir();
				_mySpd  = _mysts.getMoveSpd();
				_hitDir = _hitsts.getMoveDir();
				_hitSpd = _hitsts.getMoveSpd();
			}
			// Speeds are written back on every contact that got this far, whether or not any
			// handler changed them.
			_mysts.setMoveSpd( _mySpd );						//プレイヤーのスピードを代入
			_hitsts.setMoveSpd( _hitSpd );						//敵キャラのスピードを代入

			//////////////////////////////
			//もし、プレイヤーのダメージが0だったら方向は更新しない
			if( _mysts.setMoveDir( _myDir ) )
			{
				//攻撃状態をかつ、コンボ中でなく、爆発してない場合は、ミズキーウィンクルを回転
				if(
					(_mysts.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK) &&
					(!_mysts.isInCombo) &&
					(!G_ChrBall[_mychid].G_DeadEffectFlg)
					)
				{
					// This uses the same +90 offset that _UpdateArea applies to the drag angle.
					G_ChrBall[_mychid].SetOffsetRotZ( (float)(G_Ring.ChrList[_mychid].getMoveDir() + 90), true );
				}
			}

			//////////////////////////////
			//もし、敵キャラのダメージが0だったら方向は更新しない
			if( _hitsts.setMoveDir( _hitDir ) )
			{
				//////////////////////////////
				//攻撃状態をかつ、コンボ中でなく、爆発してない場合は、ミズキーウィンクルを回転
				if(
					(_hitsts.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK) &&
					(!_hitsts.isInCombo) &&
					(!G_ChrBall[_hitchid].G_DeadEffectFlg)
					)
				{
					G_ChrBall[_hitchid].SetOffsetRotZ( (float)(G_Ring.ChrList[_hitchid].getMoveDir() + 90), true );
				}
			}
		}

		// True only if _ChkHit_AtkToEnemy reported a skill hit without delay.
		return _RetF;
	}

	/// <summary>
	/// フェイズ中に停止判定
	/// </summary>
	/// <param name='_move_f'>移動フラグ</param>
	/// <param name='_combo_f'>連鎖フラグ</param>
	/// <param name='_skill_f'>スキルフラグ</param>
	private void _PhaseSmashExitCheck(
									bool _move_f,
									bool _combo_f,
									bool _skill_f
									)
	{
		//ズーム状態の戻し
		//スキル発動中 && ズーム中 && ちゃんとアタックしてる
		if(
			ChkSkillExec(G_Ring.G_PhaseID) &&						//スキル発動中
			G_Ring.ChrList[G_Ring.G_PhaseID].isInExDamage == false &&	//反動中ではない
			_skill_f == false &&									//攻撃後のスキル状態でない
			_move_f == false &&										//移動中ではない
			_combo_f == false &&									//コンボ中ではない
			G_SklHitID != -1										//誰かにヒットしている
		)
		{
			//まだ行動可能状態ならズーム戻し
			if(
				(G_Ring.ChrList[G_SklHitID].chkAliveChara( false )) &&
				(!G_Ring.ChrList[G_SklHitID].chkDeadChara( false )) &&
				(G_SkillType1 != SpecialData.Type.MongolBomber) &&
				(G_SkillType1 != SpecialData.Type.MokutesumaDefence)
			)
			{
				//ズームを戻す
				if (RingCamera.ZoomGetSts() == RingCamera.RINGCAMSTS.READY)
				{
					// The method returns whether or not the camera is READY. So while the hit
					// target can still act, nothing below runs and the phase state does not
					// change.
					_PhaseSklReturnStart();
				}
				return;
			}
			else if (GetSpSetting().isMultiTargetDelaySkill)
			{
				//単体攻撃でディレイ可能の場合は、ディレイを考える！
				//ディレイヒットを待っていたら、ゲーム終了できない。
				//--殺したらだめそう。
				//--動けなかったら動けるまで待てば、問題なさそう。
				//--爆発とか、盤面消滅スキルもあるので、問題はないかも
				//--リスト数分待つロジックで突破。

				//攻撃を与える対象が生存中で、攻撃とヒット判定が残っていたら、
				//ズーム切り戻し手続きを続行する。
				//攻撃を与える対象が死亡したら、ヒット判定をなくして見送る。
				//(ここまで来ると、対象は死亡しているので、残ったヒット判定は全くのムダ)
				if (G_SkillHitIdList.Exists(aId =>
					{
						// For delayed multi-target skills, the phase keeps waiting while any
						// listed target is still an alive enemy.
						return GetChrStatus(aId).isEnemyAlive;
					}))
				{
					if (RingCamera.ZoomGetSts() == RingCamera.RINGCAMSTS.READY)
					{
						_PhaseSklReturnStart();
					}

					return;
				}
			}

			// Once no waiting case applies, the aim, target id and list are cleared, so later
			// frames do not enter this block again.
			_SetSingleTargetAimOFF();
			G_SklHitID = -1;
			G_SkillHitIdList.Clear();
		}

		//////////////////////////////
		//移動フラグか連鎖してるか確認して、連鎖してなければ待機状態にする
		//連鎖した場合はまだ画面遷移しない
		if(_skill_f)
		{
			// _skill_f wins over the move and combo flags. The phased character returns to its
			// wait pattern and offset 0 before the phase switches to skill execution.
			G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ( 0, false );
			SetCharaPat( G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT );
			G_SklUseID = G_Ring.G_PhaseID;
			//スキル状態に一度入るので、攻撃状態に戻す。
			SetPhaseSts( PHASE_STS.SKLEXEC );
		}
		else if(!_move_f && !_combo_f)
		{
			//NAKANOスキルの発動済みフラグが立っていなければ発動させる
			if (!RingAna.G_NakanoOnceF && ChkCharaPlayer(G_Ring.G_PhaseID) &&
				(!ChkSkillExec( G_Ring.G_PhaseID ))
				)
			{
				// This branch does not return, so the turn-end check below still runs in the same
				// call.
				ChkStartNakano();
			}
			else if(
				(G_SkillType1 == SpecialData.Type.MongolBomber) &&
				(ChkSkillExec(G_Ring.G_PhaseID))
			)
			{
				// The MongolBomber and MokutesumaDefence skills end through their own phase states
				// and never reach the turn-end check.
				SetPhaseSts( PHASE_STS.SKLMONGOLEND );
				return;
			}
			else if(
				(G_SkillType1 == SpecialData.Type.MokutesumaDefence) &&
				(ChkSkillExec(G_Ring.G_PhaseID))
			)
			{
				SetPhaseSts( PHASE_STS.SKLMOKUTESUMAEND );
				return;
			}

			//ターン終了
			bool _BlinkF=false;

			// The turn ends only when no ball is in one of the three death states and no boss KO
			// animation is running; otherwise the state is left unchanged.
			foreach ( var ball in G_ChrBall )
			{
				var conf = ball.GetConf();
				if (conf == ChrBall.CONF_STS.CONF_DEADBLINK ||
				    conf == ChrBall.CONF_STS.CONF_DEADFADE ||
				    conf == ChrBall.CONF_STS.CONF_DEADBOUND)
				{
					_BlinkF = true;
					break;
				}
			}

			if(!_BlinkF && !G_BossKoAnimeFlag)
				SetPhaseSts( PHASE_STS.TURNEND );
		}
	}

	/// <summary>
	/// ノーマル攻撃をヒットした時の処理
	/// </summary>
	/// <returns>The chk hit at to Enemy.</returns>
	/// <param name="_atkid">_atkid</param>
	/// <param name="_hitid">_hitid</param>
	/// <param name="_atkdirold">_atkdirold</param>
	/// <param name="_atkdir">_atkdir</param>
	/// <param name="_atkspd">_atkspd</param>
	bool _ChkHit_AtkToEnemy(
							int _atkid,
							int _hitid,
							double _atkdirold,	//乱数使うので事前に入れておく必要がある
							ref double _atkdir,
							ref double _atkspd
							)
	{
		bool _critF = false;
		bool _SkillFlag = false;
		ChrStatus _atksts = G_Ring.ChrList[_atkid];
		ChrStatus _hitsts = G_Ring.ChrList[_hitid];

		bool _HasCounterTrap = false;
		// _HasCounterTrap is filled here and used later by _ChkCounterBreak; the return value goes
		// to _ChkCounterStart.
		bool _IsCollusion = _isAntiGimmick( _atkid, EnemyTrapData.Type.Counter, ref _HasCounterTrap, true );

		//反撃スキル
		if( _ChkCounterStart( _atkid, _hitid, _IsCollusion ) )
		{
			// In the counter branch the hit piece counters. The attacker gets its pre-reflection
			// direction back and speed 0, which the caller then writes into its status.
			G_ChrBall[_hitid].SetCounterAtk( _hitid, _atkid );
			G_ChrBall[_atkid].SetCounterRcv( _hitid, _atkid );

			_atkdir = _atkdirold;
			_atkspd = 0;

			// setHit runs only when no record exists yet, so an existing record keeps its original
			// position.
			if( HitManager.chkHit( _atkid, _hitid ) == false )
			{
				HitManager.setHit( _atkid, _hitid, _atksts.nowpos2 );			//次回の当たりは無視する。
			}

			G_ChrBall[_atkid].PlayEvasionFlagAfterAttack();
		}
		//一部キャラクタの反撃封じスキル
		else if( CanStopMove( _atkid, _hitid, true, false ) )
		{
			// In the stop branch the attacker is halted in the same way as for a counter, but it
			// can also become the skill's first target and receives hit damage.
			G_ChrBall[_hitid].SetStopAtk( _hitid, _atkid );
			G_ChrBall[_atkid].SetStopRcv( _hitid, _atkid );

			_atkdir = _atkdirold;
			_atkspd = 0;

			if( HitManager.chkHit( _atkid, _hitid ) == false )
			{
				HitManager.setHit( _atkid, _hitid, _atksts.nowpos2 );			//次回の当たりは無視する。
			}

			//スキル演出中ではなく、スキル表示中
			if(G_SklHitID == -1 && ChkSkillExec(G_Ring.G_PhaseID))
			{
				// The first hit during a skill fixes the target. With a delay skill, a homing
				// TargetAim is attached when one is idle. Without delay, _SkillFlag becomes true,
				// which ends the caller's loop.
				G_LastAtkDir = _atkdirold;
				G_SklHitID = _hitid;
				{
					if(_ChkSkillDelay())
					{
						//スキビルの執事は本体のみズームを続行したいための処理
						//TargetAimを作らない＝追尾は無し！
						//反射カウント増加でも同じ処理にしているが、カウントが増やされるのはコマンドスキルの場合
						//実装した敵スキルだと、反射カウントが増えるのは、執事しか該当しない
						if(TargetAimManager.HasIdleObj
							&& G_SkillType1 != SpecialData.Type.MongolBomber
							&& G_SkillType1 != SpecialData.Type.MokutesumaDefence
						)
						{
							G_TargetAim = TargetAimManager.GetIdleObj( _atkid );
							G_TargetAim.Homing( G_ChrBall[G_SklHitID].transform );
						}
					}
					else
					{
						_SkillFlag = true;
					}
				}
			}

			// The default hit effect is 01; a Pierce attack type switches it to 02.
			HitEffectManager.HIT_TYPE_STS _hittypests = HitEffectManager.HIT_TYPE_STS.HITEFFECT_01;
			if(RingCashManager.GetAttackType( _atkid, _atksts.isBreakOn ) == AttackType.Pierce)
			{
				_hittypests = HitEffectManager.HIT_TYPE_STS.HITEFFECT_02;
			}
			// When the skill target is hit by the skill user, MongolBomber and MokutesumaDefence
			// use their own damage routines instead of SetHitEffect.
			if(G_SklHitID == _hitid && ChkSkillExec(_atkid))
			{
				if(G_SkillType1 == SpecialData.Type.MongolBomber)
					_MongolBomberHitDamage( _atkid, _hitid, true );
				else if(G_SkillType1 == SpecialData.Type.MokutesumaDefence)
					_MokutesumarHitDamage( _atkid, _hitid, true );
				else
					SetHitEffect(
								_hitid,
								_atkid,
								_hittypests,
								0.15f,
								KIZUNA_DROPITEM_ROTVAL,
								_critF,
								1,
								false,
								ComboData.Type.None,
								true
							);
			}
			else
			{
				SetHitEffect(
							_hitid,
							_atkid,
							_hittypests,
							0.15f,
							KIZUNA_DROPITEM_ROTVAL,
							_critF,
							0,
							false,
							ComboData.Type.None,
							true
						);
			}

			// The pair is not recorded here beyond the setHit above, so the multi-target list is
			// the only other state this branch updates.
			AddToSkillHitIDListIfNeeded(_atkid, _hitid);

			G_ChrBall[_atkid].PlayEvasionFlagAfterAttack();
		}
		else
		//通常攻撃
		{
			//スキル演出中ではなく、スキル表示中
			if(G_SklHitID == -1 && ChkSkillExec(G_Ring.G_PhaseID))
			{
				// This is the same first-target capture as in the stop branch.
				G_LastAtkDir = _atkdirold;
				G_SklHitID = _hitid;
				{
					if(_ChkSkillDelay())
					{
						//スキビルの執事は本体のみズームを続行したいための処理
						//TargetAimを作らない＝追尾は無し！
						//反射カウント増加でも同じ処理にしているが、カウントが増やされるのはコマンドスキルの場合
						//実装した敵スキルだと、反射カウントが増えるのは、執事しか該当しない
						if(TargetAimManager.HasIdleObj
							&& G_SkillType1 != SpecialData.Type.MongolBomber
							&& G_SkillType1 != SpecialData.Type.MokutesumaDefence
						)
						{
							G_TargetAim = TargetAimManager.GetIdleObj( _atkid );
							G_TargetAim.Homing( G_ChrBall[G_SklHitID].transform );
						}
					}
					else
					{
						_SkillFlag = true;
					}
				}
			}
			else if((G_SkillType1 == SpecialData.Type.MongolBomber) || (G_SkillType1 == SpecialData.Type.MokutesumaDefence))
			{
				// For these two skill types, the target id is overwritten on every hit during the
				// skill, not only on the first one.
				if(ChkSkillExec(G_Ring.G_PhaseID))
				{
					G_SklHitID = _hitid;
				}
			}

			// The evasion and strong-face tests are skipped on a non-delayed skill hit or a pair
			// that was already recorded. An evade also blocks the damage block below.
			bool _EvadeFlag = false;
			if(
				(!_SkillFlag) &&
				(!HitManager.chkHit( _atkid, _hitid )) &&
				(_IsNormalAttackEvaded( _hitid ))
			)
			{
				_Evasion_Evade( _hitid, _atkid );
				_EvadeFlag = true;
			}

			bool _BokenFlag = false;
			if(
				(!_SkillFlag) &&
				(!HitManager.chkHit( _atkid, _hitid )) &&
				(_hitsts.IsStrongFaceTechniqueActive())
			)
			{
				_BokenFlag = true;
			}

			// The damage block runs once per recorded pair; the setHit at its end closes it for
			// later frames.
			if(!HitManager.chkHit( _atkid, _hitid ) && !_EvadeFlag)
			{
				//反撃スキル跳ね返し
				//HP50%スキル所持か＆攻撃キャラが反撃不可
				if(_ChkCounterBreak( _atkid, _hitid, _HasCounterTrap, _SkillFlag ))
				{
					G_ChrBall[_hitid].CancelCounter();
				}

				//チャージ中攻撃成功
				if( G_Ring.ChrList[_hitid].isStopAbilityActive )
				{
					// Each successful hit counts the stop ability down; once it is no longer
					// active, its effect is cleared.
					G_Ring.ChrList[_hitid].updateAbilityStopCnt();

					//Chargeが解除
					if( G_Ring.ChrList[_hitid].isStopAbilityActive == false )
					{
						ClrStopAbilityEffect( _hitid );
					}
				}

				HitEffectManager.HIT_TYPE_STS _hittypests = HitEffectManager.HIT_TYPE_STS.HITEFFECT_01;
				if(RingCashManager.GetAttackType( _atkid, _atksts.isBreakOn ) == AttackType.Pierce)
				{
					_hittypests = HitEffectManager.HIT_TYPE_STS.HITEFFECT_02;
				}
				if(G_SklHitID == _hitid && ChkSkillExec(_atkid))
				{
					if(G_SkillType1 == SpecialData.Type.MongolBomber)
						_MongolBomberHitDamage( _atkid, _hitid, false );
					else if(G_SkillType1 == SpecialData.Type.MokutesumaDefence)
						_MokutesumarHitDamage( _atkid, _hitid, false );
					else
						SetHitEffect(
									_hitid,
									_atkid,
									_hittypests,
									0.15f,
									KIZUNA_DROPITEM_ROTVAL,
									_critF,
									1,
									false,
									ComboData.Type.None,
									false
								);
				}
				else if(_BokenFlag)
				{
					// A strong-face hit uses SetGankyouHitEffect instead of the normal hit effect.
					SetGankyouHitEffect(
										_hitid,
										_atkid,
										_hittypests,
										0.15f
									);
				}
				else
				{
					//hack scarantia ability counter hit
					if (_AbilityCounterAttack(_atkid, _hitid))
					{
						// An ability counter halts the attacker like the counter branch does, but
						// the hit effect is still applied.
						_atkdir = _atkdirold;
						_atkspd = 0;
					}
					SetHitEffect(
								_hitid,
								_atkid,
								_hittypests,
								0.15f,
								KIZUNA_DROPITEM_ROTVAL,
								_critF,
								0,
								false,
								ComboData.Type.None,
								false
							);
				}
				AddToSkillHitIDListIfNeeded(_atkid, _hitid);
				HitManager.setHit( _atkid, _hitid, _atksts.nowpos2 );			//次回の当たりは無視する。
			}
		}
		// True only for a skill's first hit when _ChkSkillDelay is false.
		return _SkillFlag;
	}

	/// <summary>
	/// ディレイスキルで、ヒット対象リスト使用時、Validな場合は、IDを追加して、TargetAimも設定する
	/// 同じIDを追加しない。上限がある。
	/// </summary>
	/// <param name="_atkId">_atkId</param>
	/// <param name="_hitId">_hitId</param>
	private void AddToSkillHitIDListIfNeeded(int _atkId, int _hitId)
	{
		// An id is added only during a skill with the delay flag set, while the list is below
		// multiTargetMaxCount, and when the id is not already present. For example, with a maximum
		// of 3 and list [5], a hit on 7 gives [5, 7]; a second hit on 7 or a fourth id is ignored.
		if (ChkSkillExec(G_Ring.G_PhaseID) &&
		    GetSpSetting().GetDelayFlg() &&
		    G_SkillHitIdList.Count < GetSpSetting().multiTargetMaxCount &&
		    !G_SkillHitIdList.Contains(_hitId)
	    )
		{
			G_SkillHitIdList.Add(_hitId);
			//スキルのヒット処理実行
			if (G_SkillHitIdList.Count > 1)
			{
				// Only targets after the first get a TargetAim here; the first target's aim is
				// created by the enemy-hit handler.
				var _To = TargetAimManager.GetIdleObj(_atkId);
				_To.Homing(G_ChrBall[_hitId].transform);
			}
		}
	}

	/// <summary>
	/// 「味方」vs「自キャラ」のヒット時の処理
	/// </summary>
	/// <returns>The chk hit at to friend.</returns>
	/// <param name="_myid">_myid</param>
	/// <param name="_hitid">_hitid</param>
	/// <param name="_mydir">_mydir</param>
	/// <param name="_hitdir">_hitdir</param>
	/// <param name="_myspd">_myspd</param>
	/// <param name="_hitspd">_hitspd</param>
	bool _ChkHit_AtkToFriend(
							int _myid,
							int _hitid,
							ref double _mydir,
							ref double _hitdir,
							ref double _myspd,
							ref double _hitspd
							)
	{
		ChrStatus _mysts	= G_Ring.ChrList[_myid];
		ChrStatus _hitsts	= G_Ring.ChrList[_hitid];

		//相手が既に発火中なら何もしない
		if (_hitsts.chkStatusFlag(0x80000000UL))
		{
			// Returning false lets the caller write back the reflected values unchanged.
			return false;
		}

		//モンゴルボンバー
		if(
			(G_SkillType1 == SpecialData.Type.MongolBomber) &&
			(ChkSkillExec( _myid ))
		)
		{
			// MongolBomber marks the friend with the same flag checked above, launches it and
			// hides it and its effects. It also lifts any stop or petrify display, and then
			// continues with the checks below.
			_hitsts.setStatusFlag( 0x80000000UL );
			HitStop.Instance.SetHitStop( _myid, NIKU_ENUMS.HITTYPE.COMBO1, true, (float)_mysts.getMoveSpd2Val( 0, 0 ) );
			HitStop.Instance.SetHitStop( _hitid, NIKU_ENUMS.HITTYPE.COMBO1, true, (float)_mysts.getMoveSpd2Val( 0, 0 ) );
			_MongolBomberBulletChrSet( _myid, _hitid, _mysts.getMoveSpd() );
			_StartSkillOnomatopoeia(
									_myid,
									100f,
									120f,
									false,
									1f,
									1f
								);

			//キャラを先に消しとく
			G_ChrBall[_hitid].SetCharaDispOFF();

			AnotherEffectsDispOnOff(
									false,
									new List<int>{ _hitid },
									true,
									false
								);

			if(TureChkCharaStop( _hitid ))
			{
				G_ChrLife[_hitid].SetStopTimeOnOff( false, 0f );
			}
			else if(TureChkCharaPetrified( _hitid ))
			{
				G_ChrLife[_hitid].SetPetrifiedOnOff( false, 0f );
			}
		}

		//特殊能力ターンを早める効果がついていて、実際にターンを戻せれば、戻した上で、発火を付与する
		if (_hitsts.chkStatusFlag(0x40000UL) == false && _isSpecialTurnFast(_myid))
		{
			// The special-turn effect is skipped for a target that already has that flag.
			_SpecialTurnFast(_hitid);
		}

		//相手に回復付与
		int _rvalue = (int)_GetRecoveryValue(_myid);
		// Recovery is given only for a positive value and a target without the blocking flag.
		if (_hitsts.chkStatusFlag(0x1000000000UL) == false && _rvalue > 0)
		{
			_Recovery(_hitid, _rvalue);
		}

		//アビリティバッド効果解除
		if (_CheckBadStatus(_hitid) && !_hitsts.chkStatusFlag(0x2000000000UL) && _isRecoveryStatus(_myid))
		{
			// Combo-disabled status is read before _RecoveryStatus runs, so the decision to return
			// uses the state from before the cure. Only the mover-to-friend direction is recorded.
			bool _isComboDisable = ChkComboDisabledStatus(_hitid);
			_RecoveryStatus(_hitid);
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_53, 1.0f); // バッドステータス解除気持ち良い攻撃

			//isComboUsed状態にしている場合はコインを加算しない。
			if(_isComboDisable)
			{
				HitManager.setHit( _myid, _hitid, _mysts.nowpos2 );
				return true;
			}
		}

		//アビリティステータスによる効果コマンド
		if (ChkComboDisabledStatus(_hitid))
		{
			// Both directions are recorded and true is returned, so the caller skips the writeback
			// for this pair.
			HitManager.setHit(_myid, _hitid, _mysts.nowpos2);
			HitManager.setHit(_hitid, _myid, _mysts.nowpos2);
			return true;
		}

		//味方攻撃コンボ
		if(_mysts.chkStatusFlag( 64UL ))
		{
			// A combo starts only if the friend has not used its combo and the pair is unrecorded.
			// Otherwise both directions are recorded and the writeback is skipped.
			if(!_hitsts.isComboUsed && !HitManager.chkHit( _myid, _hitid ))
			{
				Niku.Models.Data.ComboData.Type _com_kind = Niku.Models.Data.ComboData.Type.None;

				if(_CheckComboStart( _hitid, _myid, ref _com_kind ))
				{
					StartCoroutine(FriendAttackBackEffectOn(_hitid));

					// Powerup and Speedup combos use COMBO_STS hit stop with 0; every other combo
					// uses COMBO1 with the mover's speed value.
					if(_com_kind == Niku.Models.Data.ComboData.Type.Powerup || _com_kind == Niku.Models.Data.ComboData.Type.Speedup)
					{
						HitStop.Instance.SetHitStop( _myid, NIKU_ENUMS.HITTYPE.COMBO_STS, true, 0f );
						HitStop.Instance.SetHitStop( _hitid, NIKU_ENUMS.HITTYPE.COMBO_STS, true, 0f );
					}
					else
					{
						HitStop.Instance.SetHitStop( _myid, NIKU_ENUMS.HITTYPE.COMBO1, true, (float)_mysts.getMoveSpd2Val( 0, 0 ) );
						HitStop.Instance.SetHitStop( _hitid, NIKU_ENUMS.HITTYPE.COMBO1, true, (float)_mysts.getMoveSpd2Val( 0, 0 ) );
					}
				}

				HitManager.setHit( _myid, _hitid, _mysts.nowpos2 );
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_53, 1f );
			}
			else
			{
				HitManager.setHit( _myid, _hitid, _mysts.nowpos2 );
				HitManager.setHit( _hitid, _myid, _mysts.nowpos2 );
				return true;
			}
		}

		// At speed 5 or more, the mover's stored speed and direction replace the reflected ones,
		// and the friend's are restored too if it has used its combo. At speed 4 the reflection
		// results stay.
		if(_mysts.getMoveSpd() >= 5)
		{
			_myspd = _mysts.getMoveSpd();
			_mydir = _mysts.getMoveDir();

			if(_hitsts.isComboUsed)
			{
				_hitspd = _hitsts.getMoveSpd();
				_hitdir = _hitsts.getMoveDir();
			}
		}
		return false;
	}

	/// <summary>
	/// 「敵」vs「敵」のヒット時の処理
	/// </summary>
	/// <param name="_myid">_myid</param>
	/// <param name="_hitid">_hitid</param>
	/// <param name="_mydir">_mydir</param>
	/// <param name="_hitdir">_hitdir</param>
	/// <param name="_myspd">_myspd</param>
	/// <param name="_hitspd">_hitspd</param>
	void _ChkHit_EnemyToEnemy(
							int _myid,
							int _hitid,
							ref double _mydir,
							ref double _hitdir,
							ref double _myspd,
							ref double _hitspd
							)
	{
		ChrStatus _mysts	= G_Ring.ChrList[_myid];
		ChrStatus _hitsts	= G_Ring.ChrList[_hitid];

		//相手が既に発火中なら何もしない
		if(!_hitsts.chkStatusFlag( 0x80000000UL ))
		{
			// The sound and the record happen once per pair, before the MongolBomber check.
			if(!HitManager.chkHit( _myid, _hitid ))
			{
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_53, 1f );
				HitManager.setHit( _myid, _hitid, _mysts.nowpos2 );
			}

			//モンゴルボンバー
			if(
				(G_SkillType1 == SpecialData.Type.MongolBomber) &&
				(ChkSkillExec( _myid ))
			)
			{
				_hitsts.setStatusFlag( 0x80000000UL );
				HitStop.Instance.SetHitStop( _myid, NIKU_ENUMS.HITTYPE.COMBO1, true, (float)_mysts.getMoveSpd2Val( 0, 0 ) );
				HitStop.Instance.SetHitStop( _hitid, NIKU_ENUMS.HITTYPE.COMBO1, true, (float)_mysts.getMoveSpd2Val( 0, 0 ) );
				_MongolBomberBulletChrSet( _myid, _hitid, _mysts.getMoveSpd() );
				_StartSkillOnomatopoeia(
										_myid,
										100f,
										120f,
										false,
										1f,
										1f
									);

				//キャラを先に消しとく
				G_ChrBall[_hitid].SetCharaDispOFF();
				// Unlike the friend case, the gauge is hidden, and the boss fire is turned off
				// when the target is in the boss slot.
				G_ChrLife[_hitid].SetGuageDispOFF();
				if (RingCashManager.ChkBossUse(-1, false ) && RingCashManager.GetBossSlot() == _hitid)
				{
					SetBossFireOFF( _hitid );
				}

				AnotherEffectsDispOnOff(
										false,
										new List<int>{ _hitid },
										true,
										false
									);
			}

			// At speed 5 or more, both pieces keep their stored speed and direction instead of the
			// reflected ones.
			if(_mysts.getMoveSpd() >= 5)
			{
				_myspd = _mysts.getMoveSpd();
				_mydir = _mysts.getMoveDir();
				_hitspd = _hitsts.getMoveSpd();
				_hitdir = _hitsts.getMoveDir();
			}
		}
	}

	/// <summary>
	/// 全体衝突判定
	/// </summary>
	/// <param name='_id1'>id1つ目のちぇっくするコマのidが入ってくる</param>
	/// <param name='_id2'>id2つ目のちぇっくするコマのidが入ってくる</param>
	void _ChkHit_All(int _id1, int _id2)
	{
		ChrStatus _cs1 = G_Ring.ChrList[_id1];
		ChrStatus _cs2 = G_Ring.ChrList[_id2];

		// The curse check is the only work done here.
		_ChkHit_BlackWidowCurse( _cs1, _cs2 );
	}

		/// <summary>
		/// BlackWidowの呪い衝突処理
		/// </summary>
		/// <param name="_cs1">_cs1</param>
		/// <param name="_cs2">_cs2</param>
		void _ChkHit_BlackWidowCurse( ChrStatus _cs1, ChrStatus _cs2 )
		{
			//コンボ中かかっていたら何もしない
			if( _cs1.isInComboAttack == true || _cs2.isInComboAttack == true )	return;

			// The curse applies only when exactly one of the two pieces carries it and neither is
			// in a combo attack.
			bool _blackWidowCurse1 = _cs1.blackWidowCurse.FLAG;
			bool _blackWidowCurse2 = _cs2.blackWidowCurse.FLAG;

			//両方持ってる or 両方持ってない場合は何もしない
			if( _blackWidowCurse1 == _blackWidowCurse2 )		return;

			ChrStatus _blackWidowChr = null;
			ChrStatus _normalChr     = null;
			if( _blackWidowCurse1 == true )
			{
				_blackWidowChr = _cs1;
				_normalChr     = _cs2;
			}
			else if( _blackWidowCurse2 == true )
			{
				_blackWidowChr = _cs2;
				_normalChr     = _cs1;
			}

			if( _blackWidowChr == null || _normalChr == null )		return;

			HitStop.Instance.SetHitStop( _blackWidowChr.chrid, NIKU_ENUMS.HITTYPE.COMBO1, true, (float)_blackWidowChr.getMoveSpd2Val( 0, 0 ) );
			HitStop.Instance.SetHitStop( _normalChr.chrid    , NIKU_ENUMS.HITTYPE.COMBO1, true, (float)_normalChr.getMoveSpd2Val( 0, 0 ) );

			BatStatsInfo _bc = _blackWidowChr.blackWidowCurse;

			//コマが生きていたら通常時のエフェクトを消す
			if( _blackWidowChr.isEnemyAlive )
			{
				_blackWidowChr.chrBall.ClrBlackWidowCurseEffect();
			}

			//コマが生きていたら演出を出す
			if( _normalChr.isEnemyAlive )
			{
				// The carrier's TURN, DAMAGE, ATK_CHR_ID and OPTIONAL_VALUE are passed to the
				// other piece's curse effect. The carrier's own effect is cleared only while it is
				// alive.
				_normalChr.chrBall.StartBlackWidowCurseEffect( (int)_bc.TURN, (int)_bc.DAMAGE, false, (int)_bc.ATK_CHR_ID, (int)_bc.OPTIONAL_VALUE );
			}

		}

	/// <summary>
	/// それ以外
	/// </summary>
	/// <param name='_chkid1'>ちぇっくするコマのidが入ってくる</param>
	/// <param name='_chkid2'>ちぇっくするコマのidが入ってくる</param>
	void _ChkHit_Others( int _chkid1, int _chkid2)
	{
		// Only pairs on opposing teams are handled.
		if (false == ChkTeamEnemy(_chkid1, _chkid2))
		{
			return;
		}

		// どちらがコンボ中か取る
		int _aid = -1;
		int _vid = -1;
		// The attacker is whichever piece is in a combo attack; when both are, _chkid1 is chosen.
		if (true == G_Ring.ChrList[_chkid1].isInComboAttack)
		{
			_aid = _chkid1;
			_vid = _chkid2;
		}
		else if (true == G_Ring.ChrList[_chkid2].isInComboAttack)
		{
			_aid = _chkid2;
			_vid = _chkid1;
		}
		else
		{
			return;
		}
		// A victim that is knocked back, countering, or already recorded as hit by this attacker
		// is skipped.
		ChrStatus _chk2ss = G_Ring.ChrList[_vid];

		// 撃破コンボ中に反射中なら処理しない
		if (_chk2ss.isInKnockback || _chk2ss.isInCounterExe || HitManager.chkHit(_aid, _vid))
		{
			return;
		}

		ChrStatus _atk_ss = G_Ring.ChrList[_aid];
		// SE制御に効果音再生
		const float SOUND_VOLUME = 1f;
		// The sound depends on the attacker's combo type: SE_25 for the flying and rush group,
		// SE_23 for the tackle and bound group, and SE_40 for everything else.
		var _comboType = StageDataManager.Instance.GetCharaComboDataType(_aid, _atk_ss.isBreakOn);
		if (_comboType == ComboData.Type.FlyingAttack			//デコピン
			|| _comboType == ComboData.Type.FlyingAttackB		// デコピン(ミズキー専用デコピン)
			|| _comboType == ComboData.Type.AztecaRush			// アステカラッシュ
			)
		{
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_25, SOUND_VOLUME );
		}
		else if (_comboType == ComboData.Type.HorizontalTackleAttack		// たいあたり
				|| _comboType == ComboData.Type.VerticalTackleAttack		//
				|| _comboType == ComboData.Type.BoundAttack					// おしゃ
				|| _comboType == ComboData.Type.BoundAttackB				// おしゃ
				|| _comboType == ComboData.Type.AshuraGyorai				// 阿修羅
				)
		{
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_23, SOUND_VOLUME );
		}
		else
		{
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_40, SOUND_VOLUME );
		}

		_atk_ss.setStatusFlag( 0x80000UL );

		bool _critF = false;
		// Combo damage is computed here and passed directly as the damage argument of
		// SetHitEffect.
		var _dmg = (int)GetComboDmage(
										_aid,
										_vid,
										ref _critF,
										false
									);
		// The current skill target gets 1 in that argument; any other victim gets 0.
		if(ChkSkillExec(G_Ring.G_PhaseID) && G_SklHitID == _vid)
		{
			HitEffectManager.HIT_TYPE_STS _effset = GetComboHitType( _aid, _vid );
			SetHitEffect(
						_vid,
						_aid,
						_effset,
						0.15f,
						_dmg,
						_critF,
						1,
						false,
						_comboType,
						false
					);
		}
		else
		{
			HitEffectManager.HIT_TYPE_STS _effset = GetComboHitType( _aid, _vid );
			SetHitEffect(
						_vid,
						_aid,
						_effset,
						0.15f,
						_dmg,
						_critF,
						0,
						false,
						_comboType,
						false
					);
		}
		// Only the attacker-to-victim direction is recorded, so this attacker will not hit the
		// same victim again until the record is cleared.
		HitManager.setHit( _aid, _vid, _atk_ss.nowpos2 );
	}

	/// <summary>
	//コンボへの当たり判定をしなくていいか返す
	/// </summary>
	/// <returns><c>true</c>, if non target chara was _chked, <c>false</c> otherwise.</returns>
	/// <param name="_chsts">_chsts</param>
	/// <param name="_corpseF">_corpseF</param>
	bool _ChkNonTargetChara( ChrStatus _chsts, bool _corpseF=false )
	{
		// With _corpseF set, dead and dying pieces are kept but those IsConsideredDead are
		// dropped. Invisible pieces are excluded only when they are not on the attacking team.
		if(
			(!_chsts.chkUseChara()) ||				//コマが存在しない
			(_chsts.chkLeaveChara()) ||				//退場してたらとばす
			(!_chsts.chkAliveChara( false ) && !_corpseF) ||	//死亡してたらとばす
			(_chsts.chkDeadChara( false ) && !_corpseF) ||	//死亡アニメ中キャラ
			(_chsts.isInExDamage) ||				//反動ダメ中ならとばす
			(_chsts.chkComboUse() && !_chsts.isInComboAttack) ||
			(_chsts.isInHitStop) ||					//攻撃意図中
			(_chsts.chkStatusFlag( 0x80000000UL )) ||		//発火中
			(_chsts.chkSummonsChara()) ||				//召喚キャラクター
			(_corpseF && _chsts.IsConsideredDead)	||  //ヒット演出中コマ
			(_chsts.IsInvisible && _chsts.team != GetTeamAtack()) //自陣ムテキor一方通行
		)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 跳ね返しの相手リストを作成する
	/// </summary>
	/// <param name='_mysts'>対象ステータス</param>
	void _MakeBoundChkCharList( ChrStatus _mysts )
	{
		// The list is cleared first so that ids from a previous piece do not remain.
		G_SortIdWork.Clear();

		//////////////////////////////
		//対象キャラのコマ一覧を作成し距離別に並び替える
		{
			NikuValueSort _svalue;
			// Starting at id + 1 pairs each piece only with higher ids; for id 2 among 6 pieces,
			// the candidates are 3, 4 and 5. _mysts itself is not run through the exclusion check.
			for(int chridx = _mysts.getChrid() + 1; chridx < G_Ring.ChrList.Count; chridx++)
			{
				ChrStatus _objsts = G_Ring.ChrList[chridx];

				if(_ChkNonTargetChara( _objsts ))	continue;

				_svalue					= new NikuValueSort();
				_svalue.BallID			= chridx;
				// The distance is measured between the two pieces' last positions.
				_svalue.ValueF			= (float)NikuMath.GetPoint2Dist( _mysts.getLastPos2(), _objsts.getLastPos2() );
				G_SortIdWork.Add( _svalue );
			}
		}
		// The order comes from NikuValueSort's own comparison. It matters because
		// _PhaseSmashBoundCheck stops at the first skill hit in this order.
		G_SortIdWork.Sort();
	}

	/// <summary>
	/// 動いている又はコンボしているコマがいるかを返す
	/// </summary>
	/// <returns>The move end.</returns>
	private bool ChkMoveEnd()
	{
		// Despite its name, this returns true while any used, non-leaving piece is still moving,
		// in a combo, carries the checked flag, or is taking recoil; an empty list gives false.
		foreach ( var status in G_Ring.ChrList )
		{
			if (!status.chkUseChara()) continue;
			if (status.chkLeaveChara()) continue;
			if (status.chkComboUse() || status.chkStatusFlag(0x800000UL) || 0d < status.getMoveSpd() || status.isInExDamage)
				return true;
		}

		return false;
	}

	/// <summary>
	/// アイテムと衝突しているかを返す
	/// </summary>
	/// <param name='_mysts'>対象ステータス</param>
	void _ChkBoundItem(ChrStatus _mysts)
	{
		int _mychid = _mysts.getChrid();

		// Item pickup applies only to the phased player piece without the checked flag.
		if(
			(_mychid == G_Ring.G_PhaseID) &&
			(ChkCharaPlayer( _mychid )) &&
			(!_mysts.chkStatusFlag( 0x80000000UL ))
		)
		{
			//スキル発動中でない　or　モクテスマ以外のスキル発動中=回収可能
			if (!ChkSkillExec(_mychid)
				|| (G_SkillType1 != SpecialData.Type.MokutesumaDefence && ChkSkillExec(_mychid))
			)
			{
				// Items can be collected unless MokutesumaDefence is the running skill.
				_ChkBoundItemGetOnly(_mysts);
			}
		}
	}

	/// <summary>
	/// アイテム当たり判定（取るだけ)
	/// </summary>
	/// <param name='_mysts'>対象ステータス</param>
	private void _ChkBoundItemGetOnly(ChrStatus _mysts)
	{
		// GYUDON is only the starting value; ChkItemGet overwrites it through ref when an item is
		// taken.
		NIKU_ENUMS.ITEM_TYPE	_itmtyp = NIKU_ENUMS.ITEM_TYPE.GYUDON;
		int _mychid = _mysts.getChrid();

		if(
			G_Item.ChkItemGet(
							_mysts.nowpos2,
							_mysts.sizeH,
							_mychid,
							ref _itmtyp,
							null
						)
		)
		{
			HitStop.Instance.SetHitStop( _mychid, NIKU_ENUMS.HITTYPE.ITEM, true, (float)_mysts.getMoveSpd2Val( 0, 0 ) );
			SetItemGetEffect( _mychid, _itmtyp );
		}
	}

	/// <summary>
	/// スキルアイテム当たり判定
	/// </summary>
	/// <param name='_mysts'>対象ステータス</param>
	void _ChkBoundSpBall( ChrStatus _mysts )
	{
		int _mychid = _mysts.getChrid();

		// The special ball is picked up only in PVP mode, by the phased player, while not in a
		// skill, and only if it does not already hold one.
		if(
			(GetBattleMode() == SeqBattle.SessionMode.PVP) &&	//チュートリアルでは使用禁止
			(_mychid == G_Ring.G_PhaseID) &&
			(ChkCharaPlayer( _mychid )) &&
			(!_mysts.isInSkill) &&
			!_mysts.chkSpecialBall()
		)
		{
			int _gitem = G_SkillItem.ChkSkillItemGet(
													_mysts.nowpos2,
													_mysts.sizeH,
													_mychid
												);
			// -1 means no skill item was touched.
			if(_gitem != -1)
			{
				RingSkillItemManager.CatchItem(_gitem);
				HitStop.Instance.SetHitStop( _mychid, NIKU_ENUMS.HITTYPE.ITEM, true, (float)_mysts.getMoveSpd2Val( 0, 0 ) );

				StartCoroutine( G_ChrBall[_mychid].SetSpecialBallEffect() );
				// Setting the special-ball flag makes the chkSpecialBall test above block further
				// pickups.
				GetChrStatus( _mychid ).setSpecialBall( true );

				G_ChrBall[_mychid].SetSpKkdAuraEffect( true ) ;
			}
		}
	}
}
