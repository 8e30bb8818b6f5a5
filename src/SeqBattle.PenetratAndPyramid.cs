/*
 * Runs special-skill phases of a battle as Unity coroutines stepped on fixed updates. The
 * penetrating phase plays a start effect, then loops each step: it scales the acting character's
 * speed by ring friction, checks items, gimmicks, slow-down traps and obstacles, damages target
 * characters it touches and moves the other characters, until its speed is no longer above zero.
 * It then plays the end effect, runs spMobAnaStart with the summed damage, zeroes the speed of all
 * 20 slots and sets TURNEND. The start and end effect coroutines share _Pnetmpgo, _Pnetmptrs,
 * efcspr, efcanm and efcnum, so the end coroutine must follow the start coroutine for the same
 * effect type. The pyramid phase lifts the user, drops it onto G_SklHitID for one hit and ends the
 * turn; the hurricane start aims and launches the user at half base speed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using NORVIRIX;
using Niku.Models.Data;
using static NIKU_ENUMS;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Loops once per fixed update until the acting character stops; ix is read once here and used
	/// for speed and friction, while later checks read G_Ring.G_PhaseID each frame.
	/// </summary>
	public System.Collections.IEnumerator _PhaseSP_Penetrat(NIKU_ENUMS.PENE_SP_TYPE _effect)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		bool move_f = true;
		// alldmg holds only the latest hit's damage; dmage_sum adds every hit and is handed to
		// spMobAnaStart after the loop.
		int alldmg = 0;
		int dmage_sum = 0;
		int ix = G_Ring.G_PhaseID;

		double spdwk = 0;
		// シジタル演出待ち
		yield return StartCoroutine(_StartGimmickEffect(_effect));
		while (move_f)
		{
			// Friction is applied only outside hit stop and extra damage, so the speed stays
			// unchanged on frames spent in either state.
			spdwk = G_Ring.ChrList[ix].getMoveSpd2Val(1, 0);
			if(!G_Ring.ChrList[ix].isInHitStop && !G_Ring.ChrList[ix].isInExDamage)
			{
				if(_isCanvasGuard(ix))
				{
					spdwk *= RingCashManager.GetNormalRingFrict();
				}
				else
				{
					spdwk *= RingCashManager.GetRingFrict();
				}

				// With a friction of 0.95 and a speed of 10, spdwk becomes 9.5, or 19 when no
				// gimmick is active.
				if(!GimicManager.Instance.GimicActive)
				{
					spdwk *= 2.0f;
				}
				G_Ring.ChrList[ix].updateMoveSpd(spdwk);
			}
			// move_f is decided before this frame's collisions, so the rest of the body still runs
			// once on the frame that speed reaches zero, and speed changes made below only take
			// effect on the next check.
			if (G_Ring.ChrList[ix].getMoveSpd() > 0)
			{
				move_f = true;
			}
			else
			{
				move_f = false;
			}
			//移動中にアイテムが当ったら取得
			if (ChkCharaPlayer(G_Ring.G_PhaseID)) {
				// GYUDON is only a starting value; ChkItemGet writes the item actually taken
				// through the ref parameter.
				NIKU_ENUMS.ITEM_TYPE _itemType = NIKU_ENUMS.ITEM_TYPE.GYUDON;
				if (G_Item.ChkItemGet(G_Ring.ChrList[ix].nowpos2, G_Ring.ChrList[ix].sizeH, G_Ring.G_PhaseID, ref _itemType))
				{
					SetItemGetEffect( G_Ring.G_PhaseID, _itemType );
				}
			}

			//移動中にギミックが当ったら消滅
			int _obj_id = -1;
			// Gimmick objects are checked only while the acting character is not in combo use.
			if (!G_Ring.ChrList[G_Ring.G_PhaseID].chkComboUse())
			{
				_ChkPnixObj(G_Ring.G_PhaseID, false, false);
				_obj_id = -1;
			}

			//移動中に減速ギミックに当たったら減速する
			Niku.Models.Data.EnemyTrapData.Type objtype = Niku.Models.Data.EnemyTrapData.Type.None;
			if (ChkCharaPlayer(G_Ring.G_PhaseID))
			{
				if (_ChkExObjSlowDown(G_Ring.G_PhaseID, ref _obj_id, ref objtype))
				{
					if(_obj_id != -1)
					{
						float _tmpSpd = 0.0f;
						int _ball_id = -1;
						// The slow-down percentage comes from the trap's own extended value when
						// it has one, otherwise from the PvP gimmick value of the linked slot in
						// PvP, otherwise from the stage ability value of the linked ball.
						if (ExtendTrapDataClasses.GetParam( objtype ).hasAdditionalEffect)
						{
							_tmpSpd = ExtendTrapDataClasses.GetParam( objtype ).extendValue;
						}
						else if( SeqBattle.isPvpMode )
						{
							// 回転リング設定値だからこここういう処理になってる
							int _value = (int)RingGimicPvP.Instance.GetGimicValue( RingExObjManager.ChkLinkSlotID( _obj_id ) );
							_tmpSpd = _value;
						}
						else
						{
							_ball_id = RingExObjManager.ChkLinkSlotID( _obj_id );
							_tmpSpd = StageDataManager.Instance.GetSpecialAbilityValue(_ball_id, objtype, G_Ring.ChrList[_ball_id].isBreakOn);
						}
						
						RingExObj _exobj = RingExObjManager.GetExObj( _obj_id );
						ExtendTrapDataClasses.GetParam( objtype ).SetExtendDamage( _exobj, G_Ring.G_PhaseID );
						
						// _tmpSpd is the percentage of speed kept: 40 turns a speed of 20 into 8.
						// Values outside (0, 100] only log a warning and leave the speed
						// unchanged, while SetExtendDamage above has already run.
						if (0.0f < _tmpSpd && _tmpSpd <= 100.0f)
						{
							float _movespeed = (float)G_Ring.ChrList[G_Ring.G_PhaseID].getMoveSpd();
							_movespeed = _movespeed * (_tmpSpd/100.0f);
							G_Ring.ChrList[G_Ring.G_PhaseID].setMoveSpd(_movespeed);
							StartCoroutine(G_ChrBall[G_Ring.G_PhaseID].SpeedDownEffectOn(false,true,false,false,RingCashManager.GetCharaSize(G_Ring.G_PhaseID)));	
						}
						else {
							Debug.LogWarning("設定されている係数が間違ってるよ！" + _tmpSpd);
						}
					}
				}
			}
			// Damage, round-gimmick and warp checks run every frame with their final-position
			// flags off; both bound checks below run before the if, so each may update _obj_id.
			_ChkBoundExObj_Dmage(G_Ring.ChrList[G_Ring.G_PhaseID]);
			_ChkBoundExObj_RoundGimmick(G_Ring.ChrList[G_Ring.G_PhaseID], false, false);//加速ギミックとワープは終了地点のみ
			_ChkBoundExObj_Warp(G_Ring.ChrList[G_Ring.G_PhaseID], false);

			bool _chkboundF = _ChkExObjBound(G_Ring.G_PhaseID, ref _obj_id, false, false);
			bool _chkstopF = _ChkExObjStop(G_Ring.G_PhaseID, ref _obj_id, false, false, false);
			if (_chkboundF || _chkstopF)
			{
				//当たり判定チェックのために、ボール回転処理だけ移動後の情報に更新する
				if (G_Ring.ChrList[G_Ring.G_PhaseID].getDispPat() == NIKU_ENUMS.DISPPAT.ATACK)
				{
					// The ball sprite is turned to the move direction plus 90 degrees, so a
					// direction of 30 gives 120, so that the later hit checks use the post-bounce
					// rotation.
					G_ChrBall[G_Ring.ChrList[G_Ring.G_PhaseID].getChrid()].SetOffsetRotZ((float)(G_Ring.ChrList[G_Ring.ChrList[G_Ring.G_PhaseID].getChrid()].getMoveDir() + 90.0),true);
				}
			}

			// プレイヤーリング用の当たり判定もチェックする.
			_ChkBoundPlayerExObj_Dmage( G_Ring.ChrList[G_Ring.G_PhaseID] );

			if (!G_Ring.ChrList[ix].isInExDamage)
			{
				//味方と敵のキャラ同士があたっているかの判定する
				ChrStatus _mysts = G_Ring.ChrList[G_Ring.G_PhaseID];
				// Scans the fixed 20 character slots; a pair touches when the centre distance is
				// at most the sum of their sizeH, so radii 30 and 25 hit at 50 and clear at 60.
				for (int id = 0; id < 20; id++)
				{
					ChrStatus _othsts = G_Ring.ChrList[id];
					// 飛ばないキャラ、飛べない味方はチェック対象外
					if (!_othsts.isTargetChr())
					{
						continue;
					}
					float dx = _othsts.nowpos.x - _mysts.nowpos.x;
					float dy = _othsts.nowpos.y - _mysts.nowpos.y;

					double dist = System.Math.Sqrt(dx * dx + dy * dy);
					// Clearing the hit record once apart lets the same pair hit again after
					// separating, while chkHit below stops repeated damage on every frame they
					// overlap.
					if (dist > _mysts.sizeH + _othsts.sizeH)
					{
						//距離が当たり判定の外なので当たり済み解除
						HitManager.clrHit(G_Ring.G_PhaseID, id);					
					}
					else
					{
						//球同士が当たっているので処理続行

						// 当たったキャラが吹き飛んでいれば判定しない
						if (G_ChrBall[id].GetConf() == ChrBall.CONF_STS.CONF_KNOCKBACK)
						{
							continue;
						}
						// 同じ相手に当たったことがあれば何もしない
						if (HitManager.chkHit(G_Ring.G_PhaseID, id))
						{
							continue;
						}
						
						//2010/9/14 衝突音をつける
						
						Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_33, 1.0f );
						
						// 弱点チェック
						bool tmpweak = ChkHitWeak(id, G_Ring.G_PhaseID, -1, true, false);
						// Weak-point result decides the skill damage and the hit effect; damage is
						// applied at the midpoint of both positions and added to dmage_sum.
						int skldmg = GetSkillDamageWeakCheck(id, tmpweak);

						Vector2 medpos = NikuMath.GetMedPoint(_mysts.nowpos2, _othsts.nowpos2);
						_SetSkillHitEffect(G_Ring.G_PhaseID, id, medpos, 0.2f, true, tmpweak, G_Ring.ChrList[G_Ring.G_PhaseID]);
						HitManager.setHit(G_Ring.G_PhaseID, id, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos2);
						alldmg = (int)ACTUAL_SP_UpdateDmage(id, G_Ring.G_PhaseID, skldmg);
						dmage_sum += alldmg;
						SetHitDmagePos(id, G_Ring.G_PhaseID, alldmg, true, false, true);

						//こっちが勝った時は止まる
						if (CanStopMove(G_Ring.G_PhaseID, id, true, false))
						{
							// When CanStopMove is true both balls switch to stop states; otherwise
							// the target is knocked back, 0.8 is passed to updateMoveSpd on the
							// mover, and a target with an active stop ability spends one count,
							// clearing its effect once inactive.
							G_ChrBall[G_Ring.G_PhaseID].SetStopAtk(id, G_Ring.G_PhaseID);
							G_ChrBall[id].SetStopRcv(id, G_Ring.G_PhaseID);
							HitManager.setHit(G_Ring.G_PhaseID, id, _mysts.nowpos2);
							G_ChrBall[G_Ring.G_PhaseID].PlayEvasionFlagAfterAttack();
						}
						else
						{
							G_ChrBall[id].SetKnockBack();
							_mysts.updateMoveSpd(0.8f);
							if(_othsts.isStopAbilityActive)
							{
								_othsts.updateAbilityStopCnt();
								if(!_othsts.isStopAbilityActive)
								{
									ClrStopAbilityEffect(id);
								}
							}
						}
					}
				}

				// 戦ってない敵も動かす
				for (int id = 0; id < 20; id++)
				{
					// Moves every used character that is not in combo use and not a summon by its
					// speed vector; all movement is zeroed while G_BossKoAnimeFlag is set.
					_mysts = G_Ring.ChrList[id];
					if(!_mysts.chkUseChara())
					{
						continue;
					}
					if (G_Ring.ChrList[id].chkComboUse())
					{
						continue;
					}
					if (_mysts.chkSummonsChara())
					{
						continue;
					}
		
					double tmpspd = _mysts.getMoveSpd2Val(1, 0);
					double tmpdir = _mysts.getMoveDir();
					Vector2 tmpmov = NikuMath.GetAng2Vect(tmpspd, tmpdir);
					if(G_BossKoAnimeFlag)
					{
						tmpmov = new Vector2(0, 0);
					}
					_mysts.setNowPos(new Vector3(_mysts.nowpos.x + tmpmov.x, _mysts.nowpos.y + tmpmov.y, _mysts.nowpos.z), false);

					// A character in attack pose that bounced off a wall is turned to its new
					// direction plus 90 degrees.
					if (ChkWallBound(id) != 0 && _mysts.getDispPat() == DISPPAT.ATACK)
					{
						G_ChrBall[id].SetOffsetRotZ((float)(_mysts.getMoveDir() + 90.0),true);
					}
				}
			}
			// Refreshed every frame so the battle status display stays off during the run.
			G_ChrBall[G_Ring.G_PhaseID].SetBatStatusEffectBaseDisp(false, true);

			// One fixed update per iteration keeps movement and friction tied to the physics step.
			yield return YieldInstructionCache.WaitForFixedUpdate;	
		}
		// シジタル演出待ち
		yield return StartCoroutine(_EndGimmickEffect(_effect));
		
		// モブ一網
		yield return StartCoroutine(spMobAnaStart(dmage_sum));

		// Resets the rotation through ix, then through the current phase ID with the second
		// argument false.
		G_ChrBall[ix].SetOffsetRotZ(0.0f);
		SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);

		AnotherEffectsDispOnOff(true, new List<int>() { G_Ring.G_PhaseID }, true, false);
		G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0f, false);
		G_ChrBall[G_Ring.G_PhaseID].BottomFireOFF();

		// Zeroes all 20 slots so no speed carries into the next turn.
		int i = 0;
		while (i < 20)
		{
			G_Ring.ChrList[i].setMoveSpd(0.0f);
			++i;
		}
		
		// TURNEND is set only after the end effect and spMobAnaStart have finished.
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	private GameObject GetPnetmpGameObject()
	{
		return _Pnetmpgo;
	}

	/// <summary>
	/// Only x and y change; the current z scale is kept.
	/// </summary>
	private void SetPnetmpObjScale(Vector2 _objscale)
	{
		_Pnetmptrs.localScale = new Vector3(_objscale.x, _objscale.y, _Pnetmptrs.localScale.z);
	}

	/// <summary>
	/// Syzygy spawns a particle effect and HellMerryGoRound and DefendBuzzSaw clone the
	/// GetSkillEffect object; each is parented under the ball head's parent with local transform
	/// reset and hides the character. Syzygy and DefendBuzzSaw also set efcnum, read later by
	/// _EndGimmickEffect, and wait while their sprite animation plays. If no object is produced,
	/// the character stays visible and no wait happens.
	/// </summary>
	private System.Collections.IEnumerator _StartGimmickEffect(NIKU_ENUMS.PENE_SP_TYPE _effect)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		bool ob_f = G_Ring.ChrList[G_Ring.G_PhaseID].isBreakOn;
		switch(_effect)
		{
			case NIKU_ENUMS.PENE_SP_TYPE.Syzygy:
				efcnum = StageDataManager.Instance.GetSkillEffectName (G_Ring.G_PhaseID, ob_f);
				
				// The y position is negated for this effect only; the local position is reset to
				// zero right after parenting anyway.
				_Pnetmpgo = ParticleEffect.Instance.SetEffect(
					G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x,
					-G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y,
					G_ChrBall[G_Ring.G_PhaseID].BallWidget,
					ParticleEffect.EFCNO.CNT);
				
				if( _Pnetmpgo != null )
				{
					NGUITools.SetLayer( _Pnetmpgo, gameObject.layer );
					
					_Pnetmpgo.transform.parent = G_ChrBall[G_Ring.G_PhaseID].G_BallHeadTrn.parent;
					_Pnetmpgo.transform.localScale = Vector3.one;
					_Pnetmpgo.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
					_Pnetmpgo.transform.localRotation = Quaternion.Euler(0.0f,0.0f,0.0f);
					
					_Pnetmptrs = _Pnetmpgo.transform;
					
					// キャラ非表示
					G_ChrBall[G_Ring.G_PhaseID].SetCharaDispOFF();
					
					// エフェクト開始
					efcspr = _Pnetmpgo.transform.GetComponentInChildren<UISprite>();
					efcanm = _Pnetmpgo.transform.GetComponentInChildren<UISpriteAnimation>();
					yield return YieldInstructionCache.WaitForFixedUpdate;
					
					// Without a UISpriteAnimation child the wait is skipped; otherwise it ends
					// when the animation stops playing.
					while( efcanm != null )
					{
						if (efcanm.isPlaying) {
							yield return YieldInstructionCache.WaitForFixedUpdate;
						}else{
							break;
						}
					}
				}
				break;
			case NIKU_ENUMS.PENE_SP_TYPE.HellMerryGoRound:
				Vector3 tmppos = new Vector3(G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x,G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y,0.0f);
				_Pnetmpgo = GetSkillEffect();

				if (_Pnetmpgo != null) {
					_Pnetmpgo = (GameObject)Instantiate (
					_Pnetmpgo, tmppos, Quaternion.LookRotation (Vector3.forward));
					NGUITools.SetLayer( _Pnetmpgo, gameObject.layer );
					
					_Pnetmpgo.transform.parent = G_ChrBall[G_Ring.G_PhaseID].G_BallHeadTrn.parent;
					_Pnetmpgo.transform.localScale = Vector3.one;
					_Pnetmpgo.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
					_Pnetmpgo.transform.localRotation = Quaternion.Euler(0.0f,0.0f,0.0f);
					
					_Pnetmptrs = _Pnetmpgo.transform;
					
					// キャラ非表示
					G_ChrBall[G_Ring.G_PhaseID].SetCharaDispOFF();
				}

				break;
			case NIKU_ENUMS.PENE_SP_TYPE.DefendBuzzSaw:
				efcnum = StageDataManager.Instance.GetSkillEffectName (G_Ring.G_PhaseID, ob_f);
				
				tmppos = new Vector3(G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x,G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y,0.0f);
				_Pnetmpgo = GetSkillEffect();

				if (_Pnetmpgo != null) {
					_Pnetmpgo = (GameObject)Instantiate (
					_Pnetmpgo, tmppos, Quaternion.LookRotation (Vector3.forward));
					NGUITools.SetLayer( _Pnetmpgo, gameObject.layer );
					
					_Pnetmpgo.transform.parent = G_ChrBall[G_Ring.G_PhaseID].G_BallHeadTrn.parent;
					_Pnetmpgo.transform.localScale = Vector3.one;
					_Pnetmpgo.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
					_Pnetmpgo.transform.localRotation = Quaternion.Euler(0.0f,0.0f,0.0f);
					
					_Pnetmptrs = _Pnetmpgo.transform;
					
					// キャラ非表示
					G_ChrBall[G_Ring.G_PhaseID].SetCharaDispOFF();
					
					// エフェクト開始
					efcspr = _Pnetmpgo.transform.GetComponentInChildren<UISprite>();
					efcanm = _Pnetmpgo.transform.GetComponentInChildren<UISpriteAnimation>();
					yield return YieldInstructionCache.WaitForFixedUpdate;
					
					while( efcanm != null )
					{
						if (efcanm.isPlaying) {
							yield return YieldInstructionCache.WaitForFixedUpdate;
							// While the saw animation plays, a DefendBuzzSaw component is added once,
							// on the first waited frame.
							DefendBuzzSaw buzzsaw = _Pnetmpgo.GetComponent<DefendBuzzSaw>() == null ? _Pnetmpgo.AddComponent<DefendBuzzSaw>() : null;
							if(buzzsaw)
							{
								// 親オブジェクト受け渡し
								buzzsaw.SetChrBaseObj( G_ChrBall[G_Ring.G_PhaseID].G_TransChara.gameObject );
							}
						}else{
							break;
						}
					}
				}
				break;
		}
		yield break;
	}

	/// <summary>
	/// Syzygy and DefendBuzzSaw first step the shared sprite through frames 5 down to 1; all three
	/// types then show the character and destroy the effect object.
	/// </summary>
	private System.Collections.IEnumerator _EndGimmickEffect(NIKU_ENUMS.PENE_SP_TYPE _effect)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		switch(_effect)
		{
			case NIKU_ENUMS.PENE_SP_TYPE.Syzygy:
			case NIKU_ENUMS.PENE_SP_TYPE.DefendBuzzSaw:
				// エフェクト終了
				int no = 5;
				// Each sprite name is the skill type as an integer, efcnum and a three-digit
				// frame, so frame 5 ends in _005 and the last in _001; with no sprite the loop
				// ends at once without waiting.
				while (no > 0) {
					if (efcspr != null) {
						efcspr.spriteName = string.Format ("{0}_{1}_{2:D3}", (int)G_SkillType1, efcnum, no);
						yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, Effect38_WAIT);
					}
					no--;
				}

				// キャラ表示
				G_ChrBall[G_Ring.G_PhaseID].SetCharaDispON();
				
				// Both references are cleared with the destroy so GetPnetmpGameObject returns null
				// afterwards.
				if( _Pnetmpgo != null )
				{
					_Pnetmptrs = null;
					Destroy( _Pnetmpgo );
					_Pnetmpgo = null;
				}
				
				break;
				
			case NIKU_ENUMS.PENE_SP_TYPE.HellMerryGoRound:
				// キャラ表示
				G_ChrBall[G_Ring.G_PhaseID].SetCharaDispON();
				if( _Pnetmpgo != null )
				{
					_Pnetmptrs = null;
					Destroy( _Pnetmpgo );
					_Pnetmpgo = null;
				}
				break;
		}

		yield break;
	}


	public void PhasePyramidStart()
	{
		_PhasePyramidStart();
	}
	public void PyramidSkillArrow(bool _firstFlag)
	{
		_UpdateTagergetArrow(_firstFlag);
	}
	/// <summary>
	/// G_SklUseID is set before StartSP so the 1-on-1 start uses the current phase character; the
	/// coroutine later sets TURNEND.
	/// </summary>
	private void _PhasePyramidStart()
	{
		G_SklUseID = G_Ring.G_PhaseID;
		
		StartSP( SP_STARTMODE.MODE1VS1 );

		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		G_ChrBall[G_SklUseID].SetOffsetRotZ(0.0f);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

		StartCoroutine(_PhaseSP_Pyramid());
	}


	private System.Collections.IEnumerator _PhaseSP_Pyramid()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		GameObject tmpgo = null;
		
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.20f);
		
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_58, 1.0f );
		
		Vector2 _stpos1 = new Vector2(0f, 0f);
		// The ball is offset from (0, 0) up to (0, 1000) with 4.0 passed as the last argument; the
		// wait below detects the end of this move by the CONF_READY state.
		Vector2 _edpos1 = new Vector2(0f, 1000.0f);
		
		G_ChrBall[G_SklUseID].ChgChrIdleOFF();
		G_ChrBall[G_SklUseID].SetOffsetMove(_stpos1,_edpos1,4.0f);
		if (ChkMyClientEnemy(G_SklUseID))
		{
			// The life gauge is hidden for this case while the ball is off screen and shown again
			// after it lands.
			G_ChrLife[G_SklUseID].SetGuageDispOFF();
		}
		
		SetSpKkdIconOFF(G_Ring.G_PhaseID);
		G_ChrBall[G_Ring.G_PhaseID].SetStatusEffectBaseDisp(false);
		G_ChrBall[G_Ring.G_PhaseID].SetBatStatusEffectBaseDisp(false, true);
		G_ChrBall[G_Ring.G_PhaseID].SetStatusIconEffectBaseDisp(false);
		StartCoroutine(G_ChrBall[G_Ring.G_PhaseID].ShadowScaleOut(0.15f, 0.0f, 0.0f, 0.0f, Easing.Linear));
		
		while( G_ChrBall[G_SklUseID].GetConf() != ChrBall.CONF_STS.CONF_READY )
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		RingCamera.ZoomINCHR(G_SklHitID, G_SklUseID, 0.25f);
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.75f);
		// The user is placed on the target's position before dropping from (0, 1000) back to (0,
		// 0), so it lands on the target.
		Vector3 _nowpos = G_Ring.ChrList[G_SklHitID].nowpos;
		SetCharaPosi(G_SklUseID, _nowpos);
		_stpos1 = new Vector2(0f, 1000.0f);
		_edpos1 = new Vector2(0f, 0f);
		if (G_SkillType1 == SpecialData.Type.MeatKidsTorpedo)
		{
			G_ChrBall[G_SklUseID].SetOffsetRotZ(180f, true);
		}
		G_ChrBall[G_SklUseID].SetOffsetMove(_stpos1,_edpos1,4.0f);
		StartCoroutine(G_ChrBall[G_SklUseID].ShadowScaleIn(0.10f, 0.0f, 0.0f, 0.0f, Easing.Linear));
		
		while( G_ChrBall[G_SklUseID].GetConf() != ChrBall.CONF_STS.CONF_READY )
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		
		SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
		
		G_BoundEffect.SetBoundEx(40, 0.5f, false, 15);
		GimicManager.Instance.SetGimicPrefab(G_Ring.ChrList[G_SklHitID].nowpos.x, G_Ring.ChrList[G_SklHitID].nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1.0f, 1.0f, null);
		tmpgo = ParticleEffect.Instance.SetEffect(G_Ring.ChrList[G_SklUseID].nowpos.x, G_Ring.ChrList[G_SklUseID].nowpos.y,
		                                          G_ChrBall[G_SklUseID].BallWidget, ParticleEffect.EFCNO.CNT);
		// The effect is turned to the skill direction minus 90 degrees, so a direction of 90 gives
		// 0.
		tmpgo.transform.localRotation = Quaternion.Euler(0f, 0f, (float)((double)G_Ring.ChrList[G_SklUseID].getSklDir() - 90.0));
		
		HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL);
		SetCharaPosi(G_SklUseID, G_Ring.ChrList[G_SklHitID].nowpos);
		charaDispUpdate();
		if (ChkMyClientEnemy(G_SklUseID)) {
			G_ChrLife[G_SklUseID].SetGuageDispON();
		}

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
		
		_StartSkillOnomatopoeia(G_Ring.G_PhaseID, 30f, 50f, false);
		
		bool tmpweak = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false);

		int skldmg = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);
		_SetSkillHitEffect(G_SklUseID, G_SklHitID, G_Ring.ChrList[G_SklHitID].nowpos, 0.25f, false, tmpweak, G_Ring.ChrList[G_SklUseID]);
		// Damage is applied 0.10 seconds after the hit effect starts, and the damage number shown
		// is the cast integer result.
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.10f);
		int alldmg = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg);
		SetHitDmagePos(G_SklHitID, G_SklUseID, alldmg, false, false, true);
		
		int ii = 0;
		while (ii < 20)
		{
			G_Ring.ChrList[ii].setMoveSpd(0.0f);
			++ii;
		}
		
		// The single hit's damage is passed to spMobAnaStart before the effect object is
		// destroyed.
		yield return StartCoroutine(spMobAnaStart(alldmg));
		
		if( tmpgo != null )
		{
			Destroy(tmpgo);
			tmpgo = null;
		}
		
		G_ChrBall[G_SklUseID].ChgChrIdleON();
		G_ChrBall[G_SklUseID].SetOffsetRotZ(0.0f);
		
		RingCamera.ZoomOUT(0.25f);
		// The target is returned to its wait pose only while it is still a target character.
		if (isTargetChr(G_SklHitID))
		{
			SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
		}
		
		G_ChrBall[G_Ring.G_PhaseID].SetStatusEffectBaseDisp(true);
		G_ChrBall[G_Ring.G_PhaseID].SetBatStatusEffectBaseDisp(true, true);
		G_ChrBall[G_Ring.G_PhaseID].SetStatusIconEffectBaseDisp(true);
		Instance.SetSpKkdIconON(G_Ring.G_PhaseID);
		
		SetPhaseSts(PHASE_STS.TURNEND);
		
		yield break;
	}

	public void PhaseHurricaneStart()
	{
		_PhaseHurricaneStart();
	}
	private void _PhaseHurricaneStart()
	{
		G_SklUseID = G_Ring.G_PhaseID;
		StartSP( SP_STARTMODE.MODE1VSALL );
		G_ChrBall[G_Ring.G_PhaseID].BottomFireON();
		_StartSkillOnomatopoeia(G_Ring.G_PhaseID, 130f, 150f, false, 1.0f, 1.0f);
		// Equal start and end points give no direction, so the end is moved down by 1: (100, 200)
		// and (100, 200) become an end of (100, 199).
		if (G_VectED.x - G_VectST.x == 0 && G_VectED.y - G_VectST.y == 0)
		{
			G_VectED = new Vector2(G_VectED.x, G_VectED.y - 1f);
		}

		// The angle is taken from the end point to the start point and used as both skill and move
		// direction.
		double v = NikuMath.GetPoint2Ang(G_VectED, G_VectST);
		G_Ring.ChrList[G_Ring.G_PhaseID].setSklDir(v);
		// P.B.スキルは変更しないのでデフォルトとする.
		G_Ring.ChrList[G_Ring.G_PhaseID].setSklPow( 1.0f );
		// プレイヤーキャラは遊び用に50%しか飛ばさない
		double spd = GetBaseSpd() * 1.0f * 0.5f;
		// With a base speed of 40 the character starts at 20.
		G_Ring.ChrList[G_Ring.G_PhaseID].setMoveSpd(spd);
		// setMoveDir returns true when the display direction has to change, and only then is the
		// ball sprite flipped.
		if (G_Ring.ChrList[G_Ring.G_PhaseID].setMoveDir(v))
		{
			G_ChrBall[G_Ring.G_PhaseID].ChgChrDir(G_Ring.ChrList[G_Ring.G_PhaseID].getDispDir());
		}
		
		SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.ATACK);

		// Same sprite offset as the bounce updates: a move direction of 30 gives 120.
		float _tmpOff = (float)G_Ring.ChrList[G_Ring.G_PhaseID].getMoveDir() + 90.0f;
		G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(_tmpOff, true);
	
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

		G_ChrBall[G_Ring.G_PhaseID].ShotFireON(false, 0);
		StartCoroutine(_PhaseSP_Hurricane());		
	}
}
