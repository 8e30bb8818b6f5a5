/*
 * Applies a hit to a battle character and drives the smash and enemy-attack phases. UpdateDmagePvE
 * scales raw damage through _getAttackDamage and subtracts armor, and for non-player receivers
 * also defence. It then lowers the shared player life or an enemy's hit points, or adds the hit to
 * a skill damage total, and afterwards handles defeat, hit counting and the KO finish. The combo
 * and skill wrappers choose a hit count, KO type and mode, forward to UpdateDmage, and then apply
 * add-status effects through AddStatus. _PhaseSmashStart sets the phase character's direction and
 * speed before switching to SMASH, and _PhaseSmashExec then runs collision checks, follower
 * updates and stop checks on each update.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Niku.Models.Data;

/// <summary>
/// この処理は、
/// ゲーム中を統括して管理するクラスです
/// </summary>
public partial class SeqBattle : UIBase
{

    //--------------------------------------------------------------------------------------
	/// <summary>
	/// ダメージ計算処理を行う
	/// </summary>
	public shielded_int UpdateDmagePvE( int _rcvid, int _atkid, int _dmage, bool _gimicf = false, int _hitcnt = 1, int _skldmage = 0, int _sklmode = 0, NIKU_ENUMS.BOSS_KO_TYPE _KoType = NIKU_ENUMS.BOSS_KO_TYPE.DOWN, NIKU_ENUMS.HIT_COUNT_TYPE _hitCntType = NIKU_ENUMS.HIT_COUNT_TYPE.SIMPLE ) {
		// Modes 2 and 3 take their damage from _skldmage instead of _dmage. Modes 1 and 3 add the
		// result to the receiver's skill damage total and leave life and hit points unchanged.
		const int MODE_NORMAL = 0;
		const int MODE_SMASH = 1;
		const int MODE_SYURIKEN = 2;
		const int MODE_SYURU = 3;

		bool finish_flag = false;
		int overbody_dmage = 0;

		// After a give-up, no damage is applied and nothing is counted.
		if( G_GiveupFlag ) {
			return 0;
		}

		// A bomber receiver sets off its suicide attack instead of taking damage.
		if( G_Ring.ChrList[ _rcvid ].IsBomberChara() ) {
			UpdateSuicideAttack( _rcvid );
			return 0;
		}
		
		if( Config.isDebug ){
			SetDebugAttackData();
		}

		// A negative id means there is no character on that side, so its break flag counts as
		// false.
		bool atk_overbody_f = ( _atkid >= 0 ) ? G_Ring.ChrList[ _atkid ].isBreakOn : false;
		bool rcv_overbody_f = ( _rcvid >= 0 ) ? G_Ring.ChrList[ _rcvid ].isBreakOn : false;
		if( _rcvid >= 0 && RingCashManager.GetBossSlot() == _rcvid ) {
			G_BossKoType =_KoType;
		}
		// A computer-side attacker that is already dead deals no damage.
		if( _atkid >= 0 && ChkChrDeadNow( _atkid ) && ChkCharaCom( _atkid ) ) {
			return 0;
		}

		//	やられた処理	
		if( _sklmode != MODE_SYURIKEN && _sklmode != MODE_SYURU && !_gimicf ) {
			//	属性導入によるダメージ計算式変更
			//	ダメージ*倍率*属性関連*防御力

			if( _hitcnt > 0 ) {
				// Example: _dmage 100 with _hitcnt 3 becomes 300 before the rate multipliers. A
				// count of zero or less leaves the damage as a single hit.
				_dmage *= _hitcnt;
			}
			// Gimmick damage skips this step, so it reaches armor unscaled.
			_dmage = (int) _getAttackDamage( _dmage, _atkid, _rcvid, atk_overbody_f, rcv_overbody_f );

		}

		if( _sklmode == MODE_SYURIKEN || _sklmode == MODE_SYURU ) {
			if( !_gimicf ) {
				// In skill modes, only _skldmage is scaled by hits and rates; _dmage passes
				// through as given and is added afterwards.
				_skldmage *= _hitcnt;
				_skldmage = (int) _getAttackDamage( _skldmage, _atkid, _rcvid, atk_overbody_f, rcv_overbody_f );
				
				if( Config.isDebug ){
					debugSkillAttackDamage += _skldmage;
				}
			}
		}

		if( ChkMyClientPlayer( _rcvid ) ) {	//	PvPはプレイヤーと敵のパワーが共有なため処理を分岐させている。
			if( _sklmode == MODE_SYURIKEN || _sklmode == MODE_SYURU ) {
				_dmage += _skldmage;
			}
			int my_armor = G_Ring.ChrList[ _rcvid ].getArmor();
			if( my_armor > 0 ) {
				// Armor soaks damage first. Armor 30 against 50 gives 20 damage, and the armor
				// drops to 0 with its effect cleared. Armor 80 against 50 gives 0 damage and
				// leaves 30 armor.
				int work = my_armor - _dmage;
				_dmage -= my_armor;
				if( _dmage <= 0 )
					_dmage = 0;
				if( work <= 0 ) {
					work = 0;
					ClrArmorEffect( _rcvid );
				}
				G_Ring.ChrList[ _rcvid ].setArmor( work );
			}
			// Accumulates the damage taken for the attack-up ability, except when the receiver is
			// the current phase character.
			if( G_Ring.ChrList[ _rcvid ].getDamageAttackUp() > 0 && _rcvid != G_Ring.G_PhaseID ) {
				int total_dmg = G_Ring.ChrList[ _rcvid ].getMyDamageAll();
				int my_dmg_all = _dmage + total_dmg;
				G_Ring.ChrList[ _rcvid ].setMyDamageAll( my_dmg_all );
				_SetDamageAttackUp( _rcvid );
			}
			int this_life = (int) RingStatus.GetLifeVal();
			int this_life_max = (int) RingStatus.GetLifeMax();
			if( !_gimicf && ChkTeamDefence( _rcvid ) ) {
				// Both branches test the same ratio, so the risky flag depends only on
				// ChkTeamDefence and the life ratio read before this hit. Example: threshold 30
				// and life 250/1000 gives 0.30 >= 0.25, so the flag is set.
				if( ( StageDataManager.Instance.GetItemDropRateUpRiskyHP() / 100f ) >= ( (float) this_life / (float) this_life_max ) ) {
					ItemStatus.Instance.G_RiskyHitFlg = true;
				}
			} else if( _gimicf && ChkTeamDefence( _rcvid ) ) {
				if( ( StageDataManager.Instance.GetItemDropRateUpRiskyHP() / 100f ) >= ( (float) this_life / (float) this_life_max ) ) {
					ItemStatus.Instance.G_RiskyHitFlg = true;
				}
			}
			//	私の場合はライフを設定しておく
			if( _sklmode == MODE_SMASH || _sklmode == MODE_SYURU ) {
				//	シュリケンダメージ
				int total_dmg = G_Ring.ChrList[ _rcvid ].getSklDmage();
				int my_dmg_all = _dmage + total_dmg;
				G_Ring.ChrList[ _rcvid ].setSklDmage( my_dmg_all );
			} else {
				// Clamps the hit to the remaining life. Life 40 against 60 damage subtracts 40 and
				// sets finish_flag. A hit exactly equal to the life does not set the flag here.
				int work_dmage = _dmage;
				int total_life = (int) RingStatus.GetLifeVal();	//	ライフは直接依存で参照しているので直す
				if( total_life < work_dmage ) {
					work_dmage = (int) RingStatus.GetLifeVal();	//	ライフは直接依存で参照しているので直す
					finish_flag = true;	//	強引だけれど終了フラグのセット
				}
				G_Ring.SubLifeVal( work_dmage );
				_UpdateLifePC( true );	//	ライフUIの表示を更新する
			}
		} else {	//	敵の場合は体力を変える
			if( !_gimicf ) {
				// Defence applies only to non-gimmick hits and never lowers a hit below 1. In
				// skill modes it reduces only a positive _skldmage.
				int MyDef = G_Ring.ChrList[ _rcvid ].getDefence();
				if( MyDef > 0 ) {
					if( ( _sklmode == MODE_SYURIKEN || _sklmode == MODE_SYURU ) && _skldmage > 0 ) {
						_skldmage -= MyDef;
						if( _skldmage <= 0 ) {
							_skldmage = 1;
						}
					} else if( _sklmode != MODE_SYURIKEN && _sklmode != MODE_SYURU ) {
						_dmage -= MyDef;
						if( _dmage <= 0 ) {
							_dmage = 1;
						}
					}
				}
			}
			// The defence-reduced skill damage is added to the unscaled _dmage before armor.
			if( _sklmode == MODE_SYURIKEN || _sklmode == MODE_SYURU ) {
				_dmage += _skldmage;
			}

			int my_armor = G_Ring.ChrList[ _rcvid ].getArmor();
			if( my_armor > 0 ) {
				int work = my_armor - _dmage;
				_dmage -= my_armor;
				if( _dmage <= 0 )
					_dmage = 0;
				if( work <= 0 ) {
					work = 0;
					ClrArmorEffect( _rcvid );
				}
				G_Ring.ChrList[ _rcvid ].setArmor( work );
			}

			// While the boss is not yet broken, its total HP loss is capped at max_loss_hp.
			// Example: max 1000, current 700, cap 500, hit 300 gives a current loss of 300; since
			// 300 + 300 >= 500, it applies 200 and keeps 100 as overbody_dmage.
			if( RingCashManager.GetBossSlot() == _rcvid
				&& RingCashManager.CheckOverBody( _rcvid )
				&& !rcv_overbody_f ) {
				int hit_max = G_Ring.ChrList[ _rcvid ].getHitmax();	//	最大HPの取得
				int hit_point = G_Ring.ChrList[ _rcvid ].getHitpoint();
				int boss_bar_num = StageDataManager.Instance.GetBossHpBarNum();
				int max_loss_hp = StageDataManager.Instance.GetOverBodyMaxLossHp( _rcvid, boss_bar_num, hit_max );

				int current_loss_hp = hit_max - hit_point;
				if( max_loss_hp <= _dmage + current_loss_hp ) {
					overbody_dmage = _dmage - ( max_loss_hp - ( hit_max - hit_point ) );
					_dmage = max_loss_hp - ( hit_max - hit_point );
				}
			}

			if( G_Ring.ChrList[ _rcvid ].getDamageAttackUp() > 0 && _rcvid != G_Ring.G_PhaseID ) {
				int total_dmg = G_Ring.ChrList[ _rcvid ].getMyDamageAll();
				int my_dmg_all = _dmage + total_dmg;
				G_Ring.ChrList[ _rcvid ].setMyDamageAll( my_dmg_all );
				_SetDamageAttackUp( _rcvid );
			}

			// Skill modes 1 and 3 only add to the total here, so hit points fall only in modes 0
			// and 2.
			if( _sklmode == MODE_SMASH || _sklmode == MODE_SYURU ) {
				int total_dmg = G_Ring.ChrList[ _rcvid ].getSklDmage();
				int my_dmg_all = _dmage + total_dmg;
				G_Ring.ChrList[ _rcvid ].setSklDmage( my_dmg_all );
			} else {
				// Hit points floor at 0. The analytics total counts the damage before that clamp,
				// and only when ChkTeamDefence holds.
				int hit_rest = G_Ring.ChrList[ _rcvid ].getHitpoint();	//	ダメージの取得
				int hit_total = hit_rest - _dmage;
				if( hit_total < 0 )
					hit_total = 0;
				G_Ring.ChrList[ _rcvid ].setHitpoint( hit_total );
				if ( ChkTeamDefence( _rcvid ) ){
					RingAna.TotalDamage += _dmage;
				}
			}

			//--------------------------------
			//		ボスのライフ変更
			//--------------------------------
			if( RingCashManager.GetBossSlot() == _rcvid ) {
				G_IngameUIManager.SetBossHp( G_Ring.ChrList[ _rcvid ].getHitpoint() );
			}

			// Defeat clears the eye effect, counter effect and extra weakness, marks the receiver
			// down-dead, plays the matching HP bar, and starts the death animation coroutine.
			if( G_Ring.ChrList[ _rcvid ].getHitpoint() <= 0 ) {	//	敵を倒した場合
				G_Ring.ChrList[ _rcvid ].chrBall.ClearGankyou();
				G_Ring.ChrList[ _rcvid ].setHitpoint( 0 );
				G_Ring.ChrList[ _rcvid ].setStatusFlag( ChrStatus.CHR_USESTS_DOWNDEAD );
				G_ChrBall[ _rcvid ].ClrCounterEffect();

				G_Ring.ChrList[ _rcvid ].ClearAdditionalWeak();

				//--------------------------------
				//		ボスのライフ変更
				//--------------------------------
				if( RingCashManager.GetBossSlot() == _rcvid ) {
					G_IngameUIManager.PlayBossHpBarAnime();
				} else {
					G_ChrLife[ _rcvid ].PlayHpBar();
				}

				StartCoroutine( _waitDeadAnime( _rcvid ) );


				// When _ChkAllKill(1) reports that all targets are beaten, the run ends. A gimmick
				// hit credits its attacker, or -1 when there is none.
				if( _ChkAllKill( 1 ) ) {
					finish_flag = true;
					if( _gimicf ) {
						if( _atkid >= 0 ) {
							G_Ring.G_LastHitID = _atkid;
						} else {
							G_Ring.G_LastHitID = -1;
						}
					} else {
						//	こんぼ…etc
						//	クレスケルだけラストヒットエフェクトがつかないので…
						if( G_SkillType1 == SpecialData.Type.MongolBomber
							&& ChkSkillExec( G_Ring.G_PhaseID ) ) {
							G_Ring.G_LastHitID = G_Ring.G_PhaseID;
						} else {
							G_Ring.G_LastHitID = _atkid;
						}
					}

					if( RingCashManager.ChkBossUse() ) {
						HitStop.Instance.SetHitStop( _atkid, NIKU_ENUMS.HITTYPE.BOSS );
					}

					// The KO sequence starts only while the gimmick is active, and the flag is
					// cleared so a later kill in the same run does not start it again.
					if( GimicManager.Instance.GimicActive ) {
						if( RingCashManager.ChkBossUse() ) {
							StartCoroutine( _StartBossKO() );
						} else {
							_StartKO();
						}
						GimicManager.Instance.GimicActive = false;
					}
				}
			} else {
				//--------------------------------
				//		ボスのライフ変更
				//--------------------------------
				if( RingCashManager.GetBossSlot() != _rcvid ) {
					G_ChrLife[ _rcvid ].PlayHpBar();
				}
			}

			// The gauge update runs only for non-player receivers.
			UpdateGuage( _rcvid );
		}

		// Gimmick hits add no hits. SIMPLE adds them one call at a time, while other types add the
		// whole count at once with DEVIL_WAIT_TIME.
		if( !_gimicf ) {
			if( _hitcnt > 0 ) {
				if( _hitCntType == NIKU_ENUMS.HIT_COUNT_TYPE.SIMPLE ) {
					for( int i = 0; i < _hitcnt; ++i ) {
						IncHitCount();
					}
				} else {
					AddHitCount( _hitcnt, DEVIL_WAIT_TIME );
				}
			}
		}


		// Ends the battle flow: any open menu is closed before OnMenuFinishedKO, and menu_push_F
		// is reset.
		if( finish_flag ) {
			GamePageScene.CloseMenuWindowIfNeeded();
			OnMenuFinishedKO();
			//	なんか知らないけどメニューから選択肢なしに飛ばされる場合があるので処理を追加しておく
			AuthModel.PlayData.menu_push_F = false;
		}
		// The overbody excess is returned even though it was not taken from hit points, so callers
		// see the full hit. Early exits return 0.
		return ( _dmage + overbody_dmage );
	}
	
    /// <summary>
    /// コンボスキルでダメージ計算を行う<para />
    /// deprecated: `COMBO_UpdateDamageWithAddStatus` 内で使用されているため、<para />
    ///             `COMBO_UpdateDamageWithAddStatus` 内での `_hitcnt` の計算が修正された際は、 <para />
    ///             本メソッドで同様の計算に修正を行う必要があります。
    /// </summary>
    [System.Obsolete("COMBO_UpdateDmage is deprecated, please use COMBO_UpdateDamageWithAddStatus instead.")]
    public shielded_int COMBO_UpdateDmage (int _rcvid, int _atkid, int _damage, int _hitcnt = -1) {
        // The combo type depends on whether the attacker is in break state.
        var conboType = StageDataManager
            .Instance
            .GetCharaComboDataType(
                _slotno: _atkid,
                _obBreakFlag: G_Ring.ChrList [_atkid].isBreakOn
            );

        // A false gimmick flag keeps the hit on the path with rate multipliers, defence and hit
        // counting.
        var skillExecF = false; // G_SkillUseFlagが無いと効果なし
        
        // -1 means the caller gave no count, so it is looked up from the combo type.
        if (_hitcnt == -1) {
            _hitcnt = (int)_GetComboHitNum(conboType); // _atkidでなく、スキルを、使用したキャラの番号
        }
        
        var sklDamage = 0;
        var sklMode = 0;
        var bossKoType = _GetComboBossKoType(conboType);
        
        // Mode 0 with zero skill damage sends the whole combo hit through _dmage.
        return UpdateDmage (
            _rcvid: _rcvid,
            _atkid: _atkid,
            _dmage: _damage,
            _gimicf: skillExecF,
            _hitcnt: _hitcnt,
            _skldmage: sklDamage,
            _sklmode: sklMode,
            _KoType: bossKoType,
            _hitCntType: NIKU_ENUMS.HIT_COUNT_TYPE.SIMPLE
        );
    }

    /// <summary>
    /// コンボスキルでダメージ計算を行い、追加効果も行う<para />
    /// `COMBO_UpdateDmage` で計算される `_hitcnt` の修正に伴い、本メソッドの修正も必要となりました。
    /// </summary>
    public shielded_int COMBO_UpdateDamageWithAddStatus (int _rcvid, int _atkid, int _damage, int _hitcnt = -1) {
        // The add-status check runs after the damage, so it sees whether this hit left the
        // receiver alive.
        var ret = COMBO_UpdateDmage(_rcvid, _atkid, _damage, _hitcnt);

        ChrStatus atker = G_Ring.ChrList[_atkid];
        ChrStatus rcver = G_Ring.ChrList[_rcvid];
        ComboData comboData = atker.comboData;

        // The effect applies to a living receiver, or to a dead one when this status type's
        // executer allows it.
        if (rcver.isEnemyAlive || AddStatusExecuterExtensions.GetAddStatusExecuter(comboData.addStatusTypeEnum).isEnemyDeadAddStatus) {
            AddStatus(_rcvid, _atkid,
                comboData.addStatusType,
                comboData.addStatusTurn,
                comboData.addStatusValue,
                true);
        }

        return ret;
    }

    /// <summary>
    /// Updates the derived combo. This behaves the same way as a combo, but the
    /// default hit count is taken from the derived combo.
    /// </summary>
    public shielded_int COMBO_DerivedUpdateDamageWithAddStatus(int _rcvid, int _atkid, int _damage, int _hitcnt = -1)
    {
        Niku.Models.Data.ComboData.Type comboType;

        // The derived variant reads the type from the attacker's own combo data and uses the
        // derived hit count for the -1 default.
        comboType = GetChrStatus(_atkid).comboData.comboType;

        if (_hitcnt == -1)
        {
            _hitcnt = (int)_GetDerivedComboHitNum(comboType);
        }

        // An explicit hit count is passed, so COMBO_UpdateDmage uses it as given.
        var ret = this.COMBO_UpdateDmage(_rcvid, _atkid, _damage, _hitcnt);

        ChrStatus atker = this.G_Ring.ChrList[_atkid];
        ChrStatus rcver = this.G_Ring.ChrList[_rcvid];
        ComboData comboData = atker.comboData;

        if (rcver.isEnemyAlive || AddStatusExecuterExtensions.GetAddStatusExecuter(comboData.addStatusTypeEnum).isEnemyDeadAddStatus)
        {
            this.AddStatus(
                rcvId: _rcvid,
                atkId: _atkid,
                type: comboData.addStatusType,
                turns: comboData.addStatusTurn,
                value: comboData.addStatusValue,
                isCombo: true);
        }

        return ret;
    }

    /// <summary>
    /// スキルでダメージ計算を行う<para />
    /// deprecated: `ACTUAL_SP_UpdateDamageWithAddStatus` 内で使用されているため、<para />
    ///             `ACTUAL_SP_UpdateDamageWithAddStatus` 内での `_hitcnt` の計算が修正された際は、 <para />
    ///             本メソッドで同様の計算に修正を行う必要があります。
    /// </summary>
    [System.Obsolete("ACTUAL_SP_UpdateDmage is deprecated, please use ACTUAL_SP_UpdateDamageWithAddStatus instead.")]
	public shielded_int ACTUAL_SP_UpdateDmage( int _rcvid, int _atkid, int _skldmage, int _hitcnt = -1, NIKU_ENUMS.HIT_COUNT_TYPE _hitCntType = NIKU_ENUMS.HIT_COUNT_TYPE.LAST ) {


		// Mode 2 passes the receiver's stored skill damage total as _dmage alongside the new
		// _skldmage.
		bool ob_f = false;
		int sklmode = 2; //シュリケン
		// -1 means the hit count comes from the skill in use, not from _atkid.
		if( _hitcnt == -1 ) {
			_hitcnt = (int) _GetSkillHitNum();//_atkidでなく、スキルを、使用したキャラの番号
		}
		int dmage = G_Ring.ChrList[ _rcvid ].getSklDmage();

		NIKU_ENUMS.BOSS_KO_TYPE KoType = GetSkillBossKoType();
		return UpdateDmage(
			_rcvid: _rcvid,
			_atkid: _atkid,
			_dmage: dmage,
			_gimicf: ob_f,
			_hitcnt: _hitcnt,
			_skldmage: _skldmage,
			_sklmode: sklmode,
			_KoType: KoType,
			_hitCntType: _hitCntType
        );
        
    }

    /// <summary>
    /// スキルでダメージ計算を行い、追加効果も行う<para />
    /// `ACTUAL_SP_UpdateDmage` で計算される `_hitcnt` の修正に伴い、本メソッドの修正も必要となりました。
    /// </summary>
	public shielded_int ACTUAL_SP_UpdateDamageWithAddStatus (int _rcvid, int _atkid, int _skldmage, int _hitcnt = -1, NIKU_ENUMS.HIT_COUNT_TYPE _hitCntType = NIKU_ENUMS.HIT_COUNT_TYPE.LAST) {
        // Add-status follows the damage so it sees the receiver's state after the hit.
        var ret = ACTUAL_SP_UpdateDmage(_rcvid, _atkid, _skldmage, _hitcnt, _hitCntType);
        SpAddStatus(_rcvid, _atkid);
        return ret;
	}

	public void SpAddStatus(int _rcvid, int _atkid) {
		ChrStatus atker = G_Ring.ChrList[_atkid];
        ChrStatus rcver = G_Ring.ChrList[_rcvid];
        IAddStatusData special;
		var enablesEnemyDeadAddStatus = false;
		// With the tag flag set, both the status data and the dead-target rule come from the
		// attacker's tag special data instead of its special data.
		if (Instance.G_SkillTagFlag){
			special = atker.tagSpecialData;
			enablesEnemyDeadAddStatus = AddStatusExecuterExtensions.GetAddStatusExecuter(atker.tagSpecialData.addStatusTypeEnum).isEnemyDeadAddStatus;
		} else {
			special = atker.specialData;
			enablesEnemyDeadAddStatus = AddStatusExecuterExtensions.GetAddStatusExecuter(atker.specialData.addStatusTypeEnum).isEnemyDeadAddStatus;
		}
        if (rcver.isEnemyAlive || enablesEnemyDeadAddStatus) {
            AddStatus(_rcvid, _atkid,
                special.addStatusType,
                special.addStatusTurn,
                special.addStatusValue,
                false);
        }
	}

    /// <summary>
    /// バックアップ用のスキルダメージ計算を行う
    /// ダメージ計算時間軸が変わるまでのしのぎ用
    /// </summary>
	public shielded_int BKUP_SP_UpdateDmage( int _rcvid, int _atkid, int _skldmage, int _hitcnt = 1, NIKU_ENUMS.HIT_COUNT_TYPE _hitCntType = NIKU_ENUMS.HIT_COUNT_TYPE.LAST ) {
		bool ob_f = false;
		// Mode 3 carries no base damage: only _skldmage counts, and the result is added to the
		// skill total. The default hit count is 1, with no lookup.
		int sklmode = 3; //シュリケン
		int dmage = 0;
		NIKU_ENUMS.BOSS_KO_TYPE KoType = GetSkillBossKoType();
		return UpdateDmage( _rcvid, _atkid, dmage, ob_f, _hitcnt, _skldmage, sklmode, KoType, _hitCntType );
	}

	private void AddStatus (int rcvId, int atkId, int type, int turns, int value, bool isCombo) {
		ChrBall chrBall = G_ChrBall[rcvId];

        // The int status code is cast to AddStatusType and handed to the executer extensions with
        // the combo flag.
        AddStatusType addStatusTypeEnum = (AddStatusType)type;
        AddStatusExecuterExtensions.AddStatusExecute(addStatusTypeEnum, rcvId, atkId, turns, value, isCombo);
	}

	/// <summary>
	/// Multiplies six rates into one factor: category killer, attribute, attribute killer,
	/// attribute reduction, group reduction and the receiver's defence-up rate. Example: 100 with
	/// rates 1.5, 1.2, 1, 1, 1 and 0.8 gives a factor of 1.44, about 144.
	/// </summary>
	private shielded_int _getAttackDamage( int _dmg, int _atkid, int _rcvid, bool _atk_ob_f, bool _rcv_ob_f ) {
		float cateRate = ( float ) _GetCategoryKillerDamageRate( _atkid, _rcvid );
		float attrate =
			StageDataManager.Instance.GetAttributeRate( _atkid, _rcvid, _atk_ob_f, _rcv_ob_f );
		float Attrate = ( float ) _GetNAttributeKillerDamageRate( _atkid, _rcvid );
		float AttGrRate = _GetNAttributeReductionDamageRate( _atkid, _rcvid, _atk_ob_f, _rcv_ob_f );
		float GrpGrRate = _GetNGroupReductionDamageRate( _atkid, _rcvid, _atk_ob_f, _rcv_ob_f );
		float defupRate = G_Ring.ChrList[ _rcvid ].getDefupRate();
		return NikuMath.MulIntFloat( _dmg, cateRate * attrate * Attrate * AttGrRate * GrpGrRate * defupRate );
	}

	/// <summary>
	/// フェーズスマッシュスタート
	/// </summary>
	private void _PhaseSmashStart() {
		// Runs first so IsCtypeSkillFlag is settled before the smash begins.
		CheckCtypeSkillExec();

		//	対象キャラにデータを設定しておく
		ChrStatus phase_chr = G_Ring.ChrList[ G_Ring.G_PhaseID ];
		// A flick with identical start and end points is nudged one unit in y, so the angle below
		// has a direction.
		if( G_VectED.x - G_VectST.x == 0 && G_VectED.y - G_VectST.y == 0 ) {
			G_VectED.y -= 1;
		}

		//	スマッシュ方向を設定する
		double smash_dir = NikuMath.GetPoint2Ang( G_VectED, G_VectST );
		phase_chr.setSklDir( (float) smash_dir );
		phase_chr.setSklPow( 1 );

		//	キャラを突撃モーションに変更する
		SetCharaPat( G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.ATACK );

		//	移動速度を設定する
		double move_speed = 0;
		// With MongolBomber active, speed is base + rate*100. Example: base 10 and rate 0.5 give
		// 60.
		if( G_SkillType1 == SpecialData.Type.MongolBomber
			&& ChkSkillExec( G_Ring.G_PhaseID ) ) {
			float skl1_rate = phase_chr.getSkillRate1();
			float base_speed = RingCashManager.GetCharaBaseSpd( G_Ring.G_PhaseID, phase_chr.isBreakOn );
			move_speed = base_speed * 1 + skl1_rate * 100;
			AnotherEffectsDispOnOff( false, new List<int>() { G_Ring.G_PhaseID }, false, false );
		} else {
			float base_speed = RingCashManager.GetCharaBaseSpd(G_Ring.G_PhaseID, phase_chr.isBreakOn);
			move_speed = base_speed * 1;
		}
		phase_chr.setMoveSpd( move_speed );
		phase_chr.setMoveDir( smash_dir );
		// The ball's rotation is the move direction plus 90 degrees.
		phase_chr.chrBall.SetOffsetRotZ( (float) ( phase_chr.getMoveDir() + 90 ) );
		_chkFootGimmickHit();

		G_RingFollowManager.SetupFollow( phase_chr );
		G_RingRotateFollowManager.SetupRotateFollow( phase_chr );

		// 自動速度上昇エフェクト
		if( ! phase_chr.isPVEComChara
			&& phase_chr.CanUseInitialSpeedBoost )
		{
			phase_chr.UseInitialSpeedBoost();
			
			// コンボース初手の速度計算（問題なし）
			double speedCoef = phase_chr.SetBuffSpeedComboCoef( HasAbilityExtensions.ChoujinPowerControlSpeedBoost( phase_chr ) );

			phase_chr.addMoveSpd(speedCoef);
			
			StartCoroutine( phase_chr.chrBall.SpeedUpEffectOn( true, false, RingCashManager.GetCharaSize( G_Ring.G_PhaseID ), (float) phase_chr.getMoveDir() + 90f, true ) );
		}

		// Skill hit tracking is reset before entering SMASH, so hits from the previous smash are
		// not carried over.
		G_SklHitID = -1;
		G_SkillHitIdList.Clear();
		SetPhaseSts( PHASE_STS.SMASH );

	}

	/// <summary>
	/// フェーズサーマッシュ動作中
	/// </summary>
	private void _PhaseSmashExec() {
		bool chk_dead_f = false;
		bool atk_end = false;
		bool hit_f = false;
		bool move_f = false;

		//	移動してるかチェック　倍以下ならば
		move_f = _PhaseSmashMoveUpdate();

		// Each character is checked in order, and the loop stops at the first one whose bound
		// check hits. _ChkBoundRoundExObj receives the previous character's hit result, which is
		// false for the first.
		foreach( ChrStatus act_ctr in G_Ring.ChrList ) {
			if( _ChkNonTargetChara( act_ctr, true ) ) {
				continue;
			}

			_MakeBoundChkCharList( act_ctr );
			_ChkBoundRoundExObj( act_ctr, hit_f );

			//	当たり判定関係
			hit_f = _PhaseSmashBoundCheck( act_ctr, move_f );
			_ChkBoundItem( act_ctr );

			//	コンボ等の発動用スキルボールとぶつかったときの処理
			_ChkBoundSpBall( act_ctr );
			_ChkBoundExObj( act_ctr, hit_f );
			_ChkBoundWall( act_ctr, hit_f );
			if( hit_f ) {
				break;
			}
		}

		// Followers are moved after the collision pass so they use this update's positions.
		G_RingFollowManager.UpdatePosition();
		G_RingRotateFollowManager.UpdatePosition();

		//	動作が終了してるかどうかのチェックを行う
		chk_dead_f = _PhaseSmashStopCheck();

		//	終了チェック
		_PhaseSmashExitCheck( chk_dead_f, move_f, hit_f );
	}

	private void CheckCtypeSkillExec() {
		// IsCtypeSkillFlag is set only for an active, undelayed skill that targets the user; this
		// method never clears it.
		if (!ChkSkillExec(G_Ring.G_PhaseID)) {
			return;
		}
		if (_ChkSkillDelay()) {
			return;
		}
		if (GetCharaSkillTgtType() != NIKU_ENUMS.SKLTARGET.SELF) {
			return;
		}
		IsCtypeSkillFlag = true;
	}

    /// <summary>
    /// 敵攻撃セットアップ
    /// </summary>
	private void _PhaseEnemyAtackSetup() {
		// Resources are marked not ready before the coroutine starts loading them for the phase
		// character.
		G_EnemyResourceReady = false;
		StartCoroutine (EnemyActionInitAssetBundleManager (G_Ring.G_PhaseID));
		SetPhaseSts (PHASE_STS.ENATK);
	}

	/// <summary>
	/// 敵攻撃単体のスキルを使うかどうかをチェック
	/// </summary>
	private bool _PhaseEnemyAtackSingleSKL( int _targetid ) {
		bool ret_f = false;

		//	スキルを使って攻撃してくるキャラだった場合のみ、スキル用のフラグを設定して終了
		G_Ring.ChrList[ G_SklUseID ].setStatusFlag( 16UL );	// スキル使用: the bit ChkSkillExec reads for the computer side
		// _GetActSkillType fills the skill types and tag flag by ref; when no skill is chosen, the
		// temporary status bit is removed again.
		G_SkillUseFlag = _GetActSkillType( ref G_SkillType1, ref G_SkillType2, ref G_SkillTagFlag );
		if( !G_SkillUseFlag ) {
			//	フラグを元に戻す
			G_Ring.ChrList[ G_SklUseID ].clrStatusFlag( 16UL );
			// Both branches return true, so the caller must check G_SkillUseFlag to learn whether
			// a skill was chosen.
			ret_f = true;
		} else {
			ret_f = true;

			// A chosen skill uses one tag character and turns off a boss's fire first; only
			// TARGET1 skills lock onto _targetid.
			G_TagChrCnt = 1;
			if( RingCashManager.ChkBossUse() && RingCashManager.GetBossSlot() == G_SklUseID ) {
				SetBossFireOFF( G_SklUseID );
			}
			SetSkillAttackON( G_SklUseID );	//	タッグ選択魔法には
			if( GetCharaSkillTgtType() == NIKU_ENUMS.SKLTARGET.TARGET1 ) {
				G_SklHitID = _targetid;	//	攻撃対象の設定
			}
		}

		return ret_f;
	}
}
