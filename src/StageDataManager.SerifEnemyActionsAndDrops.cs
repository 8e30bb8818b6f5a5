/*
 * Answers battle-time questions about the current round from StageDataManager's loaded stage data:
 * enemy attack schedules, boss and helper lines and cut-in textures, over-body transformation
 * rules, rope gimmicks on the ring sides, and enemy drops. Almost every lookup reads
 * RoundEnemyDataList or RoundDataList under the key NowRoundInt, and maps a battle slot id to an
 * enemy index by subtracting HeroDataListCnt, because hero slots come first. The public getters
 * mostly forward to private methods ending in Bond, which hold the lookup and its fallback value.
 * The pause helpers stop and restart Unity time and the PlayData pause flags, and the resume
 * variants then trigger follow-up battle actions in a fixed order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Valtetec.Models.Data;
using RoundEnemyData = Valtetec.Models.Data.RoundEnemyData;

/// <summary>
/// ステージ読み込み&保持管理クラス
///  - 各バトルキャラステータス変動通知
///  - 各バトルキャラ画像リスト参照
/// </summary>
public partial class StageDataManager : MonoBehaviour
{
//====================================================================

	public string GetBossKnockOutSerif(bool _obFlag=false,int _stgno=-1)
	{
		// The literal is overwritten at once, because the branch below is always taken; the text
		// returned by default comes from the fallback inside GetBossKnockOutSerifBond.
		string _serif = "カーカカカ";

		if(true) {
			// _obFlag selects the over-body boss's defeat line instead of the normal one.
			_serif = GetBossKnockOutSerifBond(_obFlag);
		}
		
		return _serif;
	}
	
	public string GetMeatHelpSerif(int _stgno=-1)
	{
		string _serif = "この牛丼で\n乗り切って下さい！";
		if(true) {
			// The result is the battle item's line, its fallback, or the replacement used when a
			// listed hero is in the deck.
			_serif = GetMeatHelpSerifBond();
		}
		
		return _serif;
	}
	
	
	public string GetOverBodySerif(int _stgno=-1)
	{
		string _serif = "とうとう見られてしまったな";
		if(true) {
			_serif = GetOverBodySerifBond();
		}
		
		return _serif;
	}
	
	public NIKU_ENUMS.ROUNDNO GetRoundNo(int _stgno=-1)
	{
		NIKU_ENUMS.ROUNDNO _no = NIKU_ENUMS.ROUNDNO.NONE;
		
		if(true) {
			// The round number comes entirely from GetRoundNoBond; the initial NONE is replaced on
			// every call.
			_no = GetRoundNoBond();
		}
		
		return _no;
	}
	
	
	public int GetTotalRoundNum(int _stgno=-1)
	{
		int _num = 1;
		if(true) {
			// Reads the round count held on the shared Instance rather than on this object.
			_num = Instance.TotalRoundInt;
		}
		
		return _num;
	}
	
	public bool ChkDropItem(int _slotno)
	{
		// Returns true only for an enemy slot in a non-PvP battle whose reward data exists and is
		// not marked isNull.
		return ChkDropItemBond(_slotno);
	}

	
	public bool ChkKizunaBoxEntry()
	{
		return ChkKizunaBoxEntryBond();
	}

	
	public int GetKizunaBoxEntryNum()
	{
		return GetKizunaBoxEntryNumBond();
	}

	
	public RingKizunaObj.KIZUNABOX_TYPE GetKizunaBoxType(int _index)
	{
		RingKizunaObj.KIZUNABOX_TYPE _type = RingKizunaObj.KIZUNABOX_TYPE.NORMAL; 
		
		_type = GetKizunaBoxTypeBond(_index);
		
		return _type;
	}
	
	
	/// <summary>
	/// Row 0 of RingKizunaObjTbl holds the NORMAL radius and row 1 is used for every other box
	/// type.
	/// </summary>
	public float GetKizunaobjRadious(RingKizunaObj.KIZUNABOX_TYPE _type)
	{
		if(_type==RingKizunaObj.KIZUNABOX_TYPE.NORMAL) {
			return NIKU_DATA.RingKizunaObjTbl[0].radious;
		}
		
		return NIKU_DATA.RingKizunaObjTbl[1].radious;
	}
	
	
	public bool ChkKizunaobjBound()
	{
		// This getter and the bound, break, scale and sort getters below all read row 0 of
		// RingKizunaObjTbl, whatever the box type.
		return NIKU_DATA.RingKizunaObjTbl[0].bound_f;
	}
	
	
	public bool ChkKizunaobjBreak()
	{
		return NIKU_DATA.RingKizunaObjTbl[0].break_f;
	}
	
	public int GetKizunaobjBreakCnt(int _index)
	{
		return GetKizunaobjBreakCntBond(_index);
	}
	
	public float GetKizunaobjScale()
	{
		return NIKU_DATA.RingKizunaObjTbl[0].scale;
	}
	
	
	public bool GetKizunaobjSortF()
	{
		return NIKU_DATA.RingKizunaObjTbl[0].sort_f;
	}

	public List<NIKU_ENUMS.DROPTYPE> GetDropItemTypeList(int _index)
	{
		List<NIKU_ENUMS.DROPTYPE> _list = null;
		
		if(true) {
			_list = GetDropItemTypeListBond(_index);
		}

		
		return _list;
	}
	
	
	/// <summary>
	/// Turns left are clearTurn minus turns passed, clamped at zero; for example clearTurn 10 with
	/// 12 passed gives -2, returned as 0.
	/// </summary>
	public int GetRestTurn(int _passNum)
	{
		int _num;
		
		int _turn = Instance.battleSectionData.stageData.clearTurn;
		
		_num = _turn - _passNum;
		
		if(_num<0) _num=0;
		
		return _num;
	}
	
	/// <summary>
	/// Stores the chosen action in G_EnemyAttackAction instead of returning it, so callers read
	/// that field after this call.
	/// </summary>
	public void SetEnemyAttackAction(int _chrid,int _enemyEntryTurn,bool _obBreakFlag,bool _first=false)
	{
		// NormalNear is kept for player-side slots, for rounds with no enemy data and for indexes
		// beyond the round's enemy list.
		AttackAction _action = AttackAction.NormalNear;

		if(SeqBattle.ChkCharaCom(_chrid)) {	// 相手
			int _entryTurn = _enemyEntryTurn;
			Dictionary<int,List<RoundEnemyData>> _data = RoundEnemyDataList;
			
			if(_data.ContainsKey(NowRoundInt)) {
				// Enemy slots follow the hero slots, so with HeroDataListCnt 4, slot 5 is enemy
				// index 1 of the current round.
				int _keyNum = _chrid - HeroDataListCnt;
				
				if(_data[NowRoundInt].Count>_keyNum) {
					// After the over body breaks, the schedule comes from overBodyEnemyData
					// instead of the base enemy record.
					if(!_obBreakFlag) {
						if(_first==false) {
							// With _first unset, the action is looked up by the enemy's entry
							// turn; otherwise the dedicated first-attack entry is used.
							_action = _data[NowRoundInt][_keyNum].GetAttackAction(_entryTurn);
						}
						else {
							_action = _data[NowRoundInt][_keyNum].GetFirstAttackAction();
						}
					}
					else {
						if(_first==false) {
							_action = _data[NowRoundInt][_keyNum].overBodyEnemyData.GetAttackAction(_entryTurn);
						}
						else {
							_action = _data[NowRoundInt][_keyNum].overBodyEnemyData.GetFirstAttackAction();
						}
					}					
				}
			}
		}
		
		G_EnemyAttackAction = _action;
	}

	/// <summary>
	/// Same lookup as SetEnemyAttackAction without the first-attack case, but it returns the action
	/// and defaults to None instead of NormalNear.
	/// </summary>
	public AttackAction GetEnemyAttackAction(int _chrid,int _enemyEntryTurn,bool _obBreakFlag)
	{
		AttackAction _action = AttackAction.None;

		if(SeqBattle.ChkCharaCom(_chrid)) {	// 相手
			Dictionary<int,List<RoundEnemyData>> _data = RoundEnemyDataList;
			
			if(_data.ContainsKey(NowRoundInt)) {
				int _keyNum = _chrid - HeroDataListCnt;
				
				if(_data[NowRoundInt].Count>_keyNum) {
					if(!_obBreakFlag) {
						_action = _data[NowRoundInt][_keyNum].GetAttackAction(_enemyEntryTurn);
					}
					else {
						_action = _data[NowRoundInt][_keyNum].overBodyEnemyData.GetAttackAction(_enemyEntryTurn);
					}
				}
			}
		}
		
		return _action;
	}

	/// <summary>
	/// Unlike the two methods above, this does not check ChkCharaCom, so the only bound applied to
	/// the slot is the enemy list count.
	/// </summary>
	public bool ChkEnemyAttackAction(int _chrid,int _enemyEntryTurn,bool _obBreakFlag,bool _firstFlag=false)
	{
		Dictionary<int,List<RoundEnemyData>> _data = RoundEnemyDataList;
		
		if(_data.ContainsKey(NowRoundInt)) {
			int _keyNum = _chrid - HeroDataListCnt;
			
			if(_data[NowRoundInt].Count>_keyNum) {
				if(!_obBreakFlag) {
					if(_firstFlag==false) {
						// Any action other than None counts as scheduled.
						if(_data[NowRoundInt][_keyNum].GetAttackAction(_enemyEntryTurn)!=AttackAction.None) {
							return true;
						}
					}
					else {
						if(_data[NowRoundInt][_keyNum].GetFirstAttackAction()!=AttackAction.None) {
							return true;
						}
					}
				}
				else {
					if(_firstFlag==false) {
						if(_data[NowRoundInt][_keyNum].overBodyEnemyData.GetAttackAction(_enemyEntryTurn)!=AttackAction.None) {
							return true;
						}
					}
					else {
						if(_data[NowRoundInt][_keyNum].overBodyEnemyData.GetFirstAttackAction()!=AttackAction.None) {
							return true;
						}
					}
				}
			}
		}
			
		return false;
	}
	
	/// <summary>
	/// Looks ahead to the next scheduled attack rather than the current turn: GetTurnToNextAttack
	/// gives the offset, and the action at entry turn plus offset is tested.
	/// </summary>
	public bool ChkEnemyNextActionSpecial(int _chrid,int _enemyEntryTurn,bool _obBreakFlag)
	{
		bool _flag = false;
		
		Dictionary<int,List<RoundEnemyData>> _data = RoundEnemyDataList;
		
		if(_data.ContainsKey(NowRoundInt)) {
			int _keyNum = _chrid - HeroDataListCnt;
			
			if(_data[NowRoundInt].Count>_keyNum) {
				AttackAction _action;
				
				if(!_obBreakFlag) {
					int _turn = 0;
					_turn = _data[NowRoundInt][_keyNum].GetTurnToNextAttack(_enemyEntryTurn);
					
					// For example, entry turn 3 with an offset of 2 reads the action planned for
					// turn 5.
					_action = _data[NowRoundInt][_keyNum].GetAttackAction(_enemyEntryTurn+_turn);
				}
				else {
					int _turn = 0;
					_turn = _data[NowRoundInt][_keyNum].overBodyEnemyData.GetTurnToNextAttack(_enemyEntryTurn);

					_action = _data[NowRoundInt][_keyNum].overBodyEnemyData.GetAttackAction(_enemyEntryTurn+_turn);
				}

				// Both Special and TagSpecial count as a special next action.
				if( (_action==AttackAction.Special) || (_action==AttackAction.TagSpecial) ) {
					_flag = true;
				}
			}
		}

		return _flag;
	}

	/// <summary>
	/// Reads only the base enemy record, never overBodyEnemyData, and returns None when the round
	/// or index is missing.
	/// </summary>
	public AttackAction GetFirstAttackAction(int _chrid)
	{
		AttackAction _action = AttackAction.None;

		Dictionary<int,List<RoundEnemyData>> _data = RoundEnemyDataList;
		
		if(_data.ContainsKey(NowRoundInt)) {
			int _keyNum = _chrid - HeroDataListCnt;
			
			if(_data[NowRoundInt].Count>_keyNum) {
				_action = _data[NowRoundInt][_keyNum].GetFirstAttackAction();
			}
		}

		return _action;
	}

	public int GetEnemyFirstAttakChrId()
	{
		int _id = -1;

		Dictionary<int,List<RoundEnemyData>> _data = RoundEnemyDataList;
		
		if(_data.ContainsKey(NowRoundInt)) {
			// Enemies are checked in list order, so the first one with a first attack wins even if
			// later enemies have one too.
			for(int cnt=0; cnt<_data[NowRoundInt].Count; cnt++) {
				if(_data[NowRoundInt][cnt].GetFirstAttackAction()!=AttackAction.None) {
					// The offset here is HeroDataListCnt, as for every enemy slot. Returns -1 when
					// no enemy in the round has a first attack.
					_id = cnt + HeroDataListCnt;
					break;
				}	
			}
		}
		
		return _id;
	}

	/// <summary>
	/// Maps each ring side to its rope position key in RopeAtlasList; a side with no loaded atlas,
	/// or any other direction value, yields null.
	/// </summary>
	public UIAtlas GetRopeAtlas(NIKU_ENUMS.NIKUDIR _side)
	{
		UIAtlas _atlas = null;
		
		switch(_side) {
			case NIKU_ENUMS.NIKUDIR.UP:
			if(RopeAtlasList.ContainsKey(RopePatternData.RopePosition.Top)) {
				_atlas = RopeAtlasList[RopePatternData.RopePosition.Top];
			}
			break;
			
			case NIKU_ENUMS.NIKUDIR.DW:
			if(RopeAtlasList.ContainsKey(RopePatternData.RopePosition.Bottom)) {
				_atlas = RopeAtlasList[RopePatternData.RopePosition.Bottom];
			}
			break;
			
			case NIKU_ENUMS.NIKUDIR.LT:
			if(RopeAtlasList.ContainsKey(RopePatternData.RopePosition.Left)) {
				_atlas = RopeAtlasList[RopePatternData.RopePosition.Left];
			}
			break;
			
			case NIKU_ENUMS.NIKUDIR.RT:
			if(RopeAtlasList.ContainsKey(RopePatternData.RopePosition.Right)) {
				_atlas = RopeAtlasList[RopePatternData.RopePosition.Right];
			}
			break;
		}
		
		return _atlas;
	}


	// ================================================================================
	
	private RopeData.Type GetMapGimicBond()
	{
		// Enum.GetValues lists positions in ascending value order, and the loop stops at the first
		// one that is not None, so only that single rope's type is reported.
		RopeData.Type _retsts = RopeData.Type.None;

		if(RoundDataList.ContainsKey(NowRoundInt)) {
			foreach (RopePatternData.RopePosition _tmpRopetype in Enum.GetValues(typeof(RopePatternData.RopePosition))) {
				if(_tmpRopetype!=RopePatternData.RopePosition.None) {
					// Rope data is indexed by the round's turn cursor taken from SeqBattle, so the
					// gimmick can change as turns pass.
					int _attackCursor = SeqBattle.Instance.G_RoundTurnNum_FirstAttackSafe;
					RopeData _data = RoundDataList[NowRoundInt].GetRopeData(_attackCursor,_tmpRopetype);

					_retsts = _data.ropeType;

					break;
				}
			}
		}
		
		return _retsts;
	}

	/// <summary>
	/// Reports the rope type on one side for the current turn cursor; None is returned when the
	/// round has no rope data.
	/// </summary>
	public RopeData.Type ChkGimicRope(NIKU_ENUMS.NIKUDIR _chkdir)
	{
		RopeData.Type _retsts = RopeData.Type.None;
		
		if(RoundDataList.ContainsKey(NowRoundInt)) {
			// A direction outside the four sides leaves None here, and None is passed on to
			// GetRopeData.
			RopePatternData.RopePosition _tmpRopetype = RopePatternData.RopePosition.None;
			
			switch(_chkdir) {
			case NIKU_ENUMS.NIKUDIR.UP:
				_tmpRopetype = RopePatternData.RopePosition.Top;
				break;
			case NIKU_ENUMS.NIKUDIR.DW:
				_tmpRopetype = RopePatternData.RopePosition.Bottom;
				break;
			case NIKU_ENUMS.NIKUDIR.LT:
				_tmpRopetype = RopePatternData.RopePosition.Left;
				break;
			case NIKU_ENUMS.NIKUDIR.RT:
				_tmpRopetype = RopePatternData.RopePosition.Right;
				break;
			}

			int _attackCursor = SeqBattle.Instance.G_RoundTurnNum_FirstAttackSafe;
			RopeData _data = RoundDataList[NowRoundInt].GetRopeData(_attackCursor,_tmpRopetype);
			_retsts = _data.ropeType;
		}
		
		return _retsts;
	}

	/// <summary>
	/// Builds a bit mask with one bit for every rope position except None, using TransRopeposition;
	/// it does not read rope data, so any round present in RoundDataList gives the same mask, 15
	/// for the four sides.
	/// </summary>
	private int GetMapGimicDirBond()
	{
		int _retsts = 0;
		
		if(RoundDataList.ContainsKey(NowRoundInt)) {
			RopePatternData.RopePosition _tmpRopetype;
			
			foreach (RopePatternData.RopePosition _type in Enum.GetValues(typeof(RopePatternData.RopePosition))) {
				_tmpRopetype = _type; 
				
				if(_tmpRopetype!=RopePatternData.RopePosition.None) {
					_retsts |= TransRopeposition(_tmpRopetype);
				}
			}
		}

		return _retsts;
	}
	
	/// <summary>
	/// Bit values per side: Top 1, Right 2, Bottom 4, Left 8; any other position gives 0 and adds
	/// nothing to a mask.
	/// </summary>
	private int TransRopeposition(RopePatternData.RopePosition tmpRopetype)
	{
		int _trans = 0;
		
		switch(tmpRopetype) {
		case RopePatternData.RopePosition.Top:
			_trans = 1;
			break;
		case RopePatternData.RopePosition.Bottom:
			_trans = 4;
			break;
		case RopePatternData.RopePosition.Left:
			_trans = 8;
			break;
		case RopePatternData.RopePosition.Right:
			_trans = 2;
			break;
		}
			
		return _trans;
	}

	/// <summary>
	/// Sums the gimmick values of the sides whose bit is set in _retsts, for the current turn
	/// cursor, and returns the total as a shielded_int.
	/// </summary>
	private shielded_int GetRopeGimicValueBond(int _retsts)
	{
		int gmv = 0;
			
		if(RoundDataList.ContainsKey(NowRoundInt)) {
			NIKU_ENUMS.NIKUDIR _chkdir;
			
			// The loop starts at UP and stops before numeric value 4; for a direction with numeric
			// value 2, bit 4 of _retsts is tested.
			for(_chkdir=NIKU_ENUMS.NIKUDIR.UP; (int)_chkdir<4; _chkdir++) {
				if((_retsts & (1<<(int)_chkdir))!=0) {
					gmv += (int)_RopeGimmickValue(_chkdir);
				}
			}
		}
		
		return (shielded_int)gmv;
	}

	/// <summary>
	/// Same side-to-position mapping as ChkGimicRope, returning the rope's gimmickValue for the
	/// current turn cursor, or 0 when the round has no rope data.
	/// </summary>
	private shielded_int  _RopeGimmickValue(NIKU_ENUMS.NIKUDIR _chkdir)
	{
		int _gimmickValue = 0;
		
		if(RoundDataList.ContainsKey(NowRoundInt)) {
			RopePatternData.RopePosition _tmpRopetype = RopePatternData.RopePosition.None;
			
			switch(_chkdir) {
			case NIKU_ENUMS.NIKUDIR.UP:
				_tmpRopetype = RopePatternData.RopePosition.Top;
				break;
			case NIKU_ENUMS.NIKUDIR.DW:
				_tmpRopetype = RopePatternData.RopePosition.Bottom;
				break;
			case NIKU_ENUMS.NIKUDIR.LT:
				_tmpRopetype = RopePatternData.RopePosition.Left;
				break;
			case NIKU_ENUMS.NIKUDIR.RT:
				_tmpRopetype = RopePatternData.RopePosition.Right;
				break;
			}

			int _attackCursor = SeqBattle.Instance.G_RoundTurnNum_FirstAttackSafe;
			RopeData _data = RoundDataList[NowRoundInt].GetRopeData(_attackCursor,_tmpRopetype);
			_gimmickValue = _data.gimmickValue;
		}
		
		return (shielded_int)_gimmickValue;
	}

	/// <summary>
	/// Returns the rope's bounce factor for one side, or 1.0 when the round has no rope data.
	/// </summary>
	private shielded_float  GetRopeBounce(NIKU_ENUMS.NIKUDIR _chkdir)
	{
		float _bounce = 1.0f;
		
		if(RoundDataList.ContainsKey(NowRoundInt)) {
			RopePatternData.RopePosition _tmpRopetype = RopePatternData.RopePosition.None;
			
			switch(_chkdir) {
			case NIKU_ENUMS.NIKUDIR.UP:
				_tmpRopetype = RopePatternData.RopePosition.Top;
				break;
			case NIKU_ENUMS.NIKUDIR.DW:
				_tmpRopetype = RopePatternData.RopePosition.Bottom;
				break;
			case NIKU_ENUMS.NIKUDIR.LT:
				_tmpRopetype = RopePatternData.RopePosition.Left;
				break;
			case NIKU_ENUMS.NIKUDIR.RT:
				_tmpRopetype = RopePatternData.RopePosition.Right;
				break;
			}
			
			int _attackCursor = SeqBattle.Instance.G_RoundTurnNum_FirstAttackSafe;
			RopeData _data = RoundDataList[NowRoundInt].GetRopeData(_attackCursor,_tmpRopetype);
			_bounce = _data.bounceFloat;
		}
		
		return (shielded_float)_bounce;
	}
	
	/// <summary>
	/// Returns string.Empty for every slot.
	/// </summary>
	private string GetStartSerifBond(int _slotno)
	{
		string _txt = string.Empty;
		
		return _txt;
	}

	
	/// <summary>
	/// In non-PvP battles player slots use the hero loaded in RingStatus, and enemy slots use the
	/// cut-in hero of the base or over-body record; in PvP every slot reads RingStatus.
	/// </summary>
	public Texture GetCutInFaceTexture(int _slotno,bool _obBreakFlag=false)
	{
		Texture _texture = null;
		
		if(SeqBattle.isNotPvpMode) {
			List<PlayerHeroData> _playerData = GetBattleDeckHerosListData;
			
			if(SeqBattle.ChkCharaPlayer(_slotno)) {		// 味方
				ChrStatus _chr = RingStatus.Instance.ChrList[_slotno];
				// The player hero's id is used as a key without ContainsKey, so its texture must
				// already be in HeroFullTexture.
				_texture = HeroFullTexture[_chr.heroData.id];
			}
			else {	// 相手
				Dictionary<int,List<RoundEnemyData>> _data = RoundEnemyDataList;
				
				if(_data.ContainsKey(NowRoundInt)) {
					int _keyNum = _slotno - HeroDataListCnt;
					
					if(_data[NowRoundInt].Count>_keyNum) {
						RoundEnemyData _chr = _data[NowRoundInt][_keyNum];
						
						if(!_obBreakFlag) {
							if(HeroFullTexture.ContainsKey(_chr.cutinHeroId)) {
								_texture = HeroFullTexture[_chr.cutinHeroId];
							}
						}
						else {	// ホネビクビキマッスル系
							// With _obBreakFlag set, an enemy without an over body gets no texture
							// (null).
							if(_chr.hasOverBody) {
								if(HeroFullTexture.ContainsKey(_chr.overBodyEnemyData.cutinHeroId)) {
									_texture = HeroFullTexture[_chr.overBodyEnemyData.cutinHeroId];
								}
							}
						}
					}
				}
			}
		}
		else {
			// しょうがない。ペアから取ってくる
			ChrStatus _chr = RingStatus.Instance.ChrList[_slotno];
			_texture = HeroFullTexture[_chr.heroData.id];
		}
		
		return _texture;
	}
	
	/// <summary>
	/// Only player slots below HeroDataListCnt get a texture, taken from the battle deck; enemy
	/// slots return null.
	/// </summary>
	public Texture GetStartTexture(int _slotno)
	{
		Texture _texture = null;
		
		if(SeqBattle.ChkCharaPlayer(_slotno)) {		// 味方
			List<PlayerHeroData> _playerData = GetBattleDeckHerosListData;
			
			if(HeroDataListCnt>_slotno) {
				if(HeroFullTexture.ContainsKey(_playerData[_slotno].heroId)) {
					_texture = HeroFullTexture[_playerData[_slotno].heroId];
				}
			}
		}
		
		return _texture;
	}
	
	/// <summary>
	/// Only player slots within the deck get a win line; every other slot returns string.Empty.
	/// </summary>
	private string GetWinSerifBond(int _chrid)
	{
		string _txt = string.Empty;
		
		if(SeqBattle.ChkCharaPlayer(_chrid)) {
			List<PlayerHeroData> _playerData = GetBattleDeckHerosListData;
			if(HeroDataListCnt>_chrid) {
				_txt = _playerData[_chrid].battleWinSerif();
			}
		}

		return _txt;
	}
	
	/// <summary>
	/// Non-PvP battles take the texture from the battle deck for player slots only; PvP battles
	/// delegate the whole lookup to GetWinTexturePvP.
	/// </summary>
	public Texture GetWinTexture(int _slotno)
	{
		Texture _texture = null;
		
		if(SeqBattle.isNotPvpMode) {
			if(SeqBattle.ChkCharaPlayer(_slotno)) {		// 味方
				List<PlayerHeroData> _playerData = GetBattleDeckHerosListData;
				if(HeroDataListCnt>_slotno) {
					if(HeroFullTexture.ContainsKey(_playerData[_slotno].heroId)) {
						_texture = HeroFullTexture[_playerData[_slotno].heroId];
					}
				}
			}
		}
		else {
			_texture = GetWinTexturePvP(_slotno);
		}
		
		return _texture;
	}
	
	/// <summary>
	/// Returns the start line of the first Boss in the round list, or string.Empty when there is
	/// none.
	/// </summary>
	private string GetBossEntrySerifBond()
	{
		string _txt = string.Empty;
		
		Dictionary<int,List<RoundEnemyData>> _data = RoundEnemyDataList;
		
		if(_data.ContainsKey(NowRoundInt)) {
			int _keyCnt = _data[NowRoundInt].Count;
			
			for(int keyCnt=0; keyCnt<_keyCnt; keyCnt++) {
				if(_data[NowRoundInt][keyCnt].type==RoundEnemyData.Type.Boss) {
					_txt = _data[NowRoundInt][keyCnt].startSerif;
					break;
				}
			}
		}
		
		return _txt;
	}

	/// <summary>
	/// The loop breaks at the first Boss, so a later boss is never used even when the first one's
	/// cut-in texture is not loaded.
	/// </summary>
	public Texture GetBossEntryTexture()
	{
		Texture _texture = null;
		
		Dictionary<int,List<RoundEnemyData>> _data = RoundEnemyDataList;
		
		if(_data.ContainsKey(NowRoundInt)) {
			foreach(var _enemy in _data[NowRoundInt]) {
				if(_enemy.type==RoundEnemyData.Type.Boss) {
					if(HeroFullTexture.ContainsKey(_enemy.cutinHeroId)) {
						_texture = HeroFullTexture[_enemy.cutinHeroId];
					}
					
					break;
				}
			}
		}

		return _texture;
	}

	/// <summary>
	/// With _obFlag set, bosses without an over body are skipped and the search goes on to later
	/// bosses; if none match, the default literal is returned.
	/// </summary>
	private string GetBossKnockOutSerifBond(bool _obFlag=false)
	{
		string _txt = "カーカカカ";
		
		Dictionary<int,List<RoundEnemyData>> _data = RoundEnemyDataList;
		
		if(_data.ContainsKey(NowRoundInt)) {
			int _keyCnt = _data[NowRoundInt].Count;
			
			for(int keyCnt=0; keyCnt<_keyCnt; keyCnt++) {
				if(_data[NowRoundInt][keyCnt].type==RoundEnemyData.Type.Boss) {
					if(!_obFlag) {
						_txt = _data[NowRoundInt][keyCnt].defeatSerif;
						break;
					}
					else {
						if(_data[NowRoundInt][keyCnt].hasOverBody) {
							_txt = _data[NowRoundInt][keyCnt].overBodyEnemyData.defeatSerif;
							break;
						}
					}
				}
			}
		}
		
		return _txt;
	}

	/// <summary>
	/// Unlike the knock-out line lookup, this breaks at the first Boss even when _obFlag is set and
	/// that boss has no over body, returning null in that case.
	/// </summary>
	public Texture GetBossKnockOutTexture(bool _obFlag=false)
	{
		Texture _texture = null;
		
		Dictionary<int,List<RoundEnemyData>> _data = RoundEnemyDataList;
		
		if(_data.ContainsKey(NowRoundInt)) {
			foreach(var _enemy in _data[NowRoundInt]) {
				if(_enemy.type==RoundEnemyData.Type.Boss) {
					if(!_obFlag) {
						if(HeroFullTexture.ContainsKey(_enemy.cutinHeroId)) {
							_texture = HeroFullTexture[_enemy.cutinHeroId];
						}
					}
					else {	// ホネビクビキマッスル系
						if(_enemy.hasOverBody) {
							if(HeroFullTexture.ContainsKey(_enemy.overBodyEnemyData.cutinHeroId)) {
								_texture = HeroFullTexture[_enemy.overBodyEnemyData.cutinHeroId];
							}
						}
					}
				
					break;
				}
			}
		}
	
		return _texture;
	}
	
	private string GetMeatHelpSerifBond()
	{
		// The text starts as the current GyudonTokumori item's serif, and the literal is used only
		// when that serif is null or empty.
		BattleItemImageData _itemData = BattleItemImageData.GetCurrentOpenBattleItemData(BattleItemType.GyudonTokumori);
		var _serif = _itemData.serif;
		if(string.IsNullOrEmpty(_itemData.serif)) {
			_serif = "この牛丼で\n乗り切って下さい！";
		}
		
		// 筋肉サマ・スグル所持判定
		for(int _cnt=0; _cnt<4; _cnt++) {
			if(_CheckKinnikuMan(GetBattleDeckHerosListData[_cnt])) {
				_serif = "王子ー！\n僕も応援しています！";
				break;
			}
		}
		
		return _serif;
	}
	
	/// <summary>
	/// Compares the hero id with every id in _kinnikuManIds on the shared _instance; an empty list
	/// always gives false.
	/// </summary>
	private bool _CheckKinnikuMan(PlayerHeroData _data)
	{
		int _cnt = _instance._kinnikuManIds.Count;
		for(int _i=0; _i<_cnt; ++_i) {
			if(_data.heroId == _instance._kinnikuManIds[_i]) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns the over-body line of the first Boss that has an over body, or the default literal
	/// when none does.
	/// </summary>
	private string GetOverBodySerifBond()
	{
		string _txt = "とうとう見られてしまったな";
		
		Dictionary<int,List<RoundEnemyData>> _data = RoundEnemyDataList;
		
		if(_data.ContainsKey(NowRoundInt)) {
			int _keyCnt = _data[NowRoundInt].Count;
			
			for(int keyCnt=0; keyCnt<_keyCnt; keyCnt++) {
				if(_data[NowRoundInt][keyCnt].type==RoundEnemyData.Type.Boss) {
					if(_data[NowRoundInt][keyCnt].hasOverBody) {
						_txt = _data[NowRoundInt][keyCnt].overBodySerif;
						break;
					}
				}
			}
		}
		
		return _txt;
	}
	
	
	
	/// <summary>
	/// True only outside PvP for an enemy slot whose record is a Boss with an over body; hero slots
	/// are rejected before any data lookup.
	/// </summary>
	private bool CheckOverBodyBond(int _chrid)
	{
		bool _flag = false;
		
		if(SeqBattle.isPvpMode) {
			return false;
		}

		// 判定を行うのが出てからでは遅い場合があるので
		if(  _chrid < HeroDataListCnt  ) {
			return false;
		}
		
		Dictionary<int,List<RoundEnemyData>> _data = RoundEnemyDataList;
		
		if(_data.ContainsKey(NowRoundInt)) {
			int _keyNum = _chrid - HeroDataListCnt;
			
			if(_data[NowRoundInt].Count>_keyNum && (_keyNum>-1)) {
				if(_data[NowRoundInt][_keyNum].type==RoundEnemyData.Type.Boss) { // ボスなら
					if(_data[NowRoundInt][_keyNum].hasOverBody) {
						_flag = true;
					}
				}
			}
		}

		return _flag;
	}
	
	/// <summary>
	/// Transforms once the HP lost reaches _MaxLossHp: with _maxHp 1000 and _MaxLossHp 750, _nowHp
	/// 250 gives 1000 &lt;= 1000, so the check returns true.
	/// </summary>
	private bool CheckOverBodyTrnsBond(int _chrid,int _maxHp,int _nowHp,int _MaxLossHp)
	{
		bool _flag = false;
		
		if(SeqBattle.isPvpMode) {
			return false;
		}

		Dictionary<int,List<RoundEnemyData>> _data = RoundEnemyDataList;
		
		if(_data.ContainsKey(NowRoundInt)) {
			int _keyNum = _chrid - HeroDataListCnt;
			
			if(_data[NowRoundInt].Count>_keyNum && (_keyNum>-1)) {
				if(_data[NowRoundInt][_keyNum].type==RoundEnemyData.Type.Boss) {
					if(_data[NowRoundInt][_keyNum].hasOverBody) {
						if((_nowHp +_MaxLossHp) <= _maxHp) {
							_flag = true;
						}
					}
				}
			}
		}
		
		return _flag;
	}
	
	/// <summary>
	/// Face is returned in PvP and for any slot that is not an over-body Boss.
	/// </summary>
	private RoundEnemyData.OverBodyType GetOverBodyPosBond(int _chrid)
	{
		RoundEnemyData.OverBodyType _enumType = RoundEnemyData.OverBodyType.Face;

		Dictionary<int,List<RoundEnemyData>> _data = RoundEnemyDataList;
		
		if(SeqBattle.isPvpMode) {
			return _enumType;
		}

		if(_data.ContainsKey(NowRoundInt)) {
			int _keyNum = _chrid - HeroDataListCnt;
			
			if(_data[NowRoundInt].Count>_keyNum && (_keyNum>-1)) {
				if(_data[NowRoundInt][_keyNum].type==RoundEnemyData.Type.Boss) {
					if(_data[NowRoundInt][_keyNum].hasOverBody) {
						_enumType = _data[NowRoundInt][_keyNum].overBodyTypeEnum;
					}
				}
			}
		}

		return _enumType;
	}
	
	/// <summary>
	/// Reports the record's isInOverBody flag for any enemy type, not only bosses; PvP and
	/// out-of-range slots give false.
	/// </summary>
	private bool CheckIsInOverBodyBond(int _chrid)
	{
		if(SeqBattle.isPvpMode) {
			return false;
		}

		bool _flag = false;

		Dictionary<int,List<RoundEnemyData>> _data = RoundEnemyDataList;
		
		if(_data.ContainsKey(NowRoundInt)) {
			int _keyNum = _chrid - HeroDataListCnt;
			
			if(_data[NowRoundInt].Count>_keyNum && (_keyNum>-1)) {
				_flag = _data[NowRoundInt][_keyNum].isInOverBody;
			}
		}
		
		return _flag;
	}
	
	/// <summary>
	/// HP a boss must lose before its over body appears, counted in whole bars: with _maxHpNum
	/// 1000, _maxHpBar 4 and overBodyDuration 1, 250 per bar times 3 bars gives 750; 100 is
	/// returned in PvP or without an over-body boss.
	/// </summary>
	private int GetOverBodyMaxLossHpBond(int _chrid,int _maxHpBar,int _maxHpNum)
	{
		int _num = 100;

		if(SeqBattle.isPvpMode) {
			return _num;
		}

		Dictionary<int,List<RoundEnemyData>> _data = RoundEnemyDataList;
		if(_data.ContainsKey(NowRoundInt)) {
			int _keyNum = _chrid - HeroDataListCnt;
			
			if(_data[NowRoundInt].Count>_keyNum && (_keyNum>-1)) {
				if(_data[NowRoundInt][_keyNum].type==RoundEnemyData.Type.Boss) {
					if(_data[NowRoundInt][_keyNum].hasOverBody) {
						int _duration = _data[NowRoundInt][_keyNum].overBodyDuration;
						int _barnum1 = _maxHpBar - _duration;
	
						// Integer division runs first, so any remainder of _maxHpNum over
						// _maxHpBar is dropped, and _maxHpBar must not be 0.
						_num = (_maxHpNum/_maxHpBar)*_barnum1;
					}
				}
			}
		}

		return _num;
	}

	private bool ChkDropItemBond(int _slotno)
	{
		if(SeqBattle.isPvpMode) {
			return false;
		}

		bool _flag = false;
		
		// Hero slots are rejected here, so the enemy index computed below is never negative.
		if(_slotno < HeroDataListCnt) {
			return false;
		}
		
		Dictionary<int,List<RoundEnemyData>> _data = RoundEnemyDataList;
		
		if(_data.ContainsKey(NowRoundInt)) {
			int _keyNum = _slotno - HeroDataListCnt;
			
			if(_data[NowRoundInt].Count>_keyNum) {
				if(_data[NowRoundInt][_keyNum].rewardData != null) {
					if(!_data[NowRoundInt][_keyNum].rewardData.isNull) {
						_flag = true;
					}
				}
			}
		}
		
		return _flag;
	}
	
	public NIKU_ENUMS.DROPTYPE GetEnemyDropItemType(int _slotno)
	{
		// かぜのやつで描画に競合しそうな場合はマネーを使い回す
		if(SeqBattle.isPvpMode) {
			return NIKU_ENUMS.DROPTYPE.NONE;
		}

		// MONEY is the default for enemies without reward data and for reward types not handled by
		// the switch below.
		NIKU_ENUMS.DROPTYPE _dropType = NIKU_ENUMS.DROPTYPE.MONEY;
		
		if(_slotno < HeroDataListCnt) {
			return NIKU_ENUMS.DROPTYPE.NONE;
		}
		
		Dictionary<int,List<RoundEnemyData>> _data = RoundEnemyDataList;
		
		if(_data.ContainsKey(NowRoundInt)) {
			int _keyNum = _slotno - HeroDataListCnt;
			
			List<RoundEnemyData> _list = _data[NowRoundInt];
			if(_list.Count>_keyNum) {
				var _chr = _list[_keyNum];
				
				if(_chr.rewardData != null) {
					if(!_chr.rewardData.isNull) {
						switch(_chr.rewardData.itemTypeEnum) {
							case ItemType.Hero:
								// Hero rewards are split by whether the hero is a battle hero.
								if(_chr.rewardData.heroData.isBattleHero) {
									_dropType = NIKU_ENUMS.DROPTYPE.CHARA_BATTLE;
								} else {
									_dropType = NIKU_ENUMS.DROPTYPE.CHARA_NONBATTLE;
								}
								break;
							
							case ItemType.Material:
								_dropType = NIKU_ENUMS.DROPTYPE.MEDAL;
								break;
							
							case ItemType.Money:
								_dropType = NIKU_ENUMS.DROPTYPE.MONEY;
								break;
							
							// Ticket and ServiceGacha rewards share the TICKET drop type.
							case ItemType.Ticket:
							case ItemType.ServiceGacha:
								_dropType = NIKU_ENUMS.DROPTYPE.TICKET;
								break;
						}
					}
				}
			}
		}

		// NONE is replaced by MONEY here, so NONE is returned only by the PvP and hero-slot early
		// exits above.
		if(_dropType==NIKU_ENUMS.DROPTYPE.NONE) {
			_dropType = NIKU_ENUMS.DROPTYPE.MONEY;
		}

		return _dropType;
	}

	public int GetEnemyDropItemNum(int _slotno)
	{
		if(SeqBattle.isPvpMode) {
			return 0;
		}

		// An enemy with no reward data still reports one item.
		int _itemnum = 1;
		
		if(_slotno < HeroDataListCnt) {
			return 0;
		}
		
		Dictionary<int,List<RoundEnemyData>> _data = RoundEnemyDataList;
		
		if(_data.ContainsKey(NowRoundInt)) {
			int _keyNum = _slotno - HeroDataListCnt;
			
			if(_data[NowRoundInt].Count>_keyNum) {
				if(_data[NowRoundInt][_keyNum].rewardData != null) {
					if(!_data[NowRoundInt][_keyNum].rewardData.isNull) {
						_itemnum = _data[NowRoundInt][_keyNum].rewardData.itemAmount;
					}
				}
			}
		}

		return _itemnum;
	}
	
	/// <summary>
	/// Returns the reward record itself, or null for PvP, a missing round, an out-of-range index,
	/// or reward data that is null or marked isNull.
	/// </summary>
	public RewardData GetEnemyDropItemData(int _slotno)
	{ 
		RewardData _dropdata = null;

		if(SeqBattle.isPvpMode) {
			return _dropdata;
		}
		
		Dictionary<int,List<RoundEnemyData>> _data = RoundEnemyDataList;
		
		if(_data.ContainsKey(NowRoundInt)) {
			int _keyNum = _slotno - HeroDataListCnt;
			
			if(_data[NowRoundInt].Count>_keyNum) {
				if(_data[NowRoundInt][_keyNum].rewardData != null) {
					if(!_data[NowRoundInt][_keyNum].rewardData.isNull) {
						_dropdata = _data[NowRoundInt][_keyNum].rewardData;
					}
				}
			}
		}

		return _dropdata;
	}
	
	/// <summary>
	/// Sets turorialPauseFlag and PlayData.pause_F, clears menu_push_F, and stops both frame time
	/// and physics steps by zeroing timeScale and fixedDeltaTime.
	/// </summary>
	private void _PauseOn()
	{
		turorialPauseFlag = true;

		AuthModel.PlayData.pause_F = true;
		AuthModel.PlayData.menu_push_F = false;

		Time.timeScale = 0f;
		Time.fixedDeltaTime = 0f;
	}
	
	private void _PauseOffItemDrop()
	{
		// Time is restored before the item is placed into the ring.
		_PauseOff();
		ItemStatus.Instance.RingInGyuDonTokuItem();	// ここでアイテム召喚
	}

	private void _PauseOffSecial()
	{
		// Gauge charge for the next character runs after time is restored and before the battle
		// resumes.
		_PauseOff();
		SeqBattle.Instance.SkillChargeNextChr();	// ここで技ゲージ上昇
		SeqBattle.BattleResumeAccess();			// ここでバトル再開
	}
	
	private void _PauseOffTag()
	{
		// Same order as the special variant, but the skill gauge is charged for all player
		// characters.
		_PauseOff();
		SeqBattle.Instance.SkillChargeAllPlayerChr();	// ここで技ゲージ上昇
		SeqBattle.BattleResumeAccess();			// ここでバトル再開
	}

	/// <summary>
	/// Undoes _PauseOn: clears the flags, sets menu_push_F back to true, and restores timeScale to
	/// 1 and the fixed step to the value set here.
	/// </summary>
	private void _PauseOff()
	{
		turorialPauseFlag = false;
		
		AuthModel.PlayData.pause_F = false;
		AuthModel.PlayData.menu_push_F = true;
		
		Time.timeScale = 1f;
		Time.fixedDeltaTime = 0.0234375f;
	}

}
