/*
 * Supplies battle parameters for PvP matches as a partial of the stage data component, reading the
 * coliseum value table, the coliseum stage data and the PvP deck hero list, and substituting fixed
 * defaults when an index is out of range or a configured value is zero or negative. Rope, PinIX,
 * volcano, anti-gimmick and turn-start checks pick between a Bond variant and a PvP variant
 * according to SeqBattle.isNotPvpMode. The rope methods share one bitmask convention, where a
 * direction with enum value d sets bit 1<<d and scans run from UP up to CNT. SaveState and
 * LoadState must read and write the same fields in the same order for a saved battle state to be
 * restored correctly.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;
using System;

public partial class StageDataManager : MonoBehaviour
{
	shielded_int GetInitialAttackBuffMaxBuffPvP(int _chrid)
	{
		// Returns valueA of the first ability that passes _checkAbilityinitialAttackBuff; an
		// out-of-range index, an empty ability list or no matching ability all give 0.
		int rVal = 0;
		var dataList = GetPvPDeckHerosListData;
		if (dataList.IsValidIndex(_chrid) == false ||
			dataList[_chrid].abilityDataList.Count <= 0)
		{
			return rVal;
		}

		foreach (AbilityData ability in dataList[_chrid].abilityDataList)
		{
			if (_checkAbilityinitialAttackBuff(ability))
			{
				rVal = ability.valueA;
				break;
			}
		}

		return rVal;
	}

	shielded_int GetInitialAttackBuffUsageLimitPvP(int _chrid)
	{
		// Same search as GetInitialAttackBuffMaxBuffPvP but returns valueB, so both values come
		// from the first matching ability.
		int rVal = 0;
		var dataList = GetPvPDeckHerosListData;
		if (dataList.IsValidIndex(_chrid) == false ||
			dataList[_chrid].abilityDataList.Count <= 0)
		{
			return rVal;
		}

		foreach (AbilityData ability in dataList[_chrid].abilityDataList)
		{
			if (_checkAbilityinitialAttackBuff(ability))
			{
				rVal = ability.valueB;
				break;
			}
		}

		return rVal;
	}

	public int GetLimitTurn(int _passNum)
	{
		// Remaining turns are the configured total minus turns passed, e.g. 20 total and 5 passed
		// gives 15; the result is not clamped and goes negative once more turns pass than the
		// total.
		int _limitTurn = ColiseumValueData.totalTurn;
		return (_limitTurn - _passNum);
	}

	public void GetSetPvPBgm()
	{
		Niku.Models.Data.ColiseumStageData coliseumStageData = GetColiseumStageData;

		// A zero BGM id in stage data keeps the value already in NomalBgm or KkdBgm, and the two
		// are checked independently.
		if (coliseumStageData != null &&
			coliseumStageData.normalBgm != 0)
		{
			NomalBgm = coliseumStageData.normalBgm;
		}

		if (coliseumStageData != null &&
			coliseumStageData.kkdBgm != 0)
		{
			KkdBgm = coliseumStageData.kkdBgm;
		}
	}

	public int GetSnatchHitCount()
	{
		int _snatchCount = 0;
		_snatchCount = ColiseumValueData.hdSnatchHit;
		return _snatchCount;
	}

	public double GetKkdActionHpRate()
	{
		// The stored value is a percentage, so 30 becomes 0.3.
		double _rate = pvpSectionData.kkdActionHpRate / 100.0;
		return _rate;
	}

	public int GetPvPLifeBarNum()
	{
		int _lifeBarNum = 0;
		_lifeBarNum = ColiseumValueData.lifeBarNum;
		return _lifeBarNum;
	}

	public bool GetPvPHdDropTurn(int _TurnNum)
	{
		// Only the presence of the turn key matters; the stored value is ignored.
		if (HdDropTurnList.ContainsKey(_TurnNum))
		{
			return true;
		}

		return false;
	}

	#region "属性有効:外部でstatic変数参照をするspcで呼ばれる"

	public static bool isAttributeEffectUp
	{
		get
		{
			// Static so it can be read without an instance; it goes through the SectionDataManager
			// singleton on every read.
			PVPSectionData sectionData = SectionDataManager.instance.pvpSectionData;
			return sectionData.coliseumStageData.isAttributeEffectUp;
		}
	}

	float GetAttributeDamageRatePvP(IBattleCharacterData atkData, IBattleCharacterData rcvData)
	{
		// Uses only the heroAttribute of each side; all other character stats are ignored here.
		return _GetAttributeDamageRatePvP(atkData.heroAttribute, rcvData.heroAttribute);
	}

	float _GetAttributeDamageRatePvP(HeroAttribute atkAttribute, HeroAttribute rcvAttribute)
	{
		// Pairs matching neither list, including same-attribute and any Light or Dark versus Fire,
		// Water or Tree, keep the neutral 1.0.
		float _rate = 1.0f;

		// Advantage pairs: Fire over Tree, Water over Fire, Tree over Water, and Light and Dark
		// each over the other.
		if ((atkAttribute == HeroAttribute.Fire && rcvAttribute == HeroAttribute.Tree) ||
			(atkAttribute == HeroAttribute.Water && rcvAttribute == HeroAttribute.Fire) ||
			(atkAttribute == HeroAttribute.Tree && rcvAttribute == HeroAttribute.Water) ||
			(atkAttribute == HeroAttribute.Light && rcvAttribute == HeroAttribute.Dark) ||
			(atkAttribute == HeroAttribute.Dark  && rcvAttribute == HeroAttribute.Light) )
		{
			// The effect-up flag switches to the alternate advantage multiplier for the whole
			// stage.
			_rate = isAttributeEffectUp ?
						ColiseumValueData.attributeGoodOnEffectUp : ColiseumValueData.attributeGood;
		}
		else
		if ((atkAttribute == HeroAttribute.Fire && rcvAttribute == HeroAttribute.Water) ||
			(atkAttribute == HeroAttribute.Water && rcvAttribute == HeroAttribute.Tree) ||
			(atkAttribute == HeroAttribute.Tree && rcvAttribute == HeroAttribute.Fire) )
		{
			_rate = isAttributeEffectUp ?
						ColiseumValueData.attributeBadOnEffectUp : ColiseumValueData.attributeBad;
		}

		return _rate;
	}

	#endregion "属性有効"

	shielded_float GetReflectionDecelerationRatePvP()
	{
		float _per = 0.1f;
			// Converts the configured percentage to a fraction, e.g. 25 gives 0.25; a result of 0
			// or below becomes 0.10 and 1.0 or above is capped at 1.0, so 150 gives 1.0.
			_per = ColiseumValueData.reflectionDecelerationRate / 100.0f;
		if (_per <= 0.0f)
		{
			_per = 0.10f;
		}
		if (_per >= 1.0f)
		{
			_per = 1.0f;
		}
		return _per;
	}

	shielded_float GetPierceDecelerationRatePvP()
	{
		float _per = 0.1f;
			// Same clamping as the reflection rate: percentage to fraction, floor replacement of
			// 0.10 for non-positive values and a cap of 1.0.
			_per = ColiseumValueData.pierceDecelerationRate / 100.0f;
		if (_per <= 0.0f)
		{
			_per = 0.10f;
		}
		if (_per >= 1.0f)
		{
			_per = 1.0f;
		}
		return _per;
	}

	shielded_int GetCharaHPPvP (int _chrid)
	{
		int _hp 			= 100;
		List<Niku.Models.Data.PlayerHeroData> dataList = GetPvPDeckHerosListData ;
		if (_chrid >= 0 && dataList.Count > _chrid)
		{
			_hp 				= dataList[_chrid].hp;
		}

		// Both an out-of-range index and a stored HP of 0 or less yield 100, so callers never see
		// a non-positive HP.
		return (_hp <= 0 ? 100 : _hp);
	}

	shielded_int GetCharaAtkPowPvP (int _chrid)
	{
		// Out-of-range indexes give an attack of 1; unlike HP, a stored attack of 0 or less is
		// returned unchanged.
		int _atk 			= 1;
		List<Niku.Models.Data.PlayerHeroData> dataList = GetPvPDeckHerosListData ;
		if (_chrid >= 0 && dataList.Count > _chrid)
		{
			_atk = dataList[_chrid].attack;
		}
		return _atk;
	}

	IBattleCharacterData GetBattleCharacterDataPvP (int _chrid)
	{
		// Falls back to the PlayerHeroData.Null object rather than null, so callers can read the
		// interface without a null check.
		IBattleCharacterData _battleChrData = Niku.Models.Data.PlayerHeroData.Null;
		List<Niku.Models.Data.PlayerHeroData> dataList = GetPvPDeckHerosListData ;
		if (_chrid >= 0 && dataList.Count > _chrid)
		{
			_battleChrData = dataList[_chrid];
		}
		return _battleChrData;
	}

	float GetCharaSizePvP (int _chrid)
	{
		float _size = 1.0f;
		List<Niku.Models.Data.PlayerHeroData> dataList = GetPvPDeckHerosListData ;
		if (_chrid >= 0 && dataList.Count > _chrid)
		{
			// Scales the hero's sizeRate by 0.56, e.g. a sizeRate of 1.5 gives 0.84; an
			// out-of-range index keeps 1.0 unscaled.
			_size = dataList[_chrid].heroData.sizeRate * 0.56f;
		}

		// A zero or negative product is replaced by the base scale 0.56, which is the value a
		// sizeRate of 1 would give.
		if (_size <= 0.0f)
		{
			_size = 0.56f;
		}

		return _size;
	}

	int GetLotBaseProbPvP()
	{
		return ColiseumValueData.itemDropRate;
	}

	public int GetLotDamageProbPvP()
	{
		// Adds the bonus rate to the base drop rate, e.g. 10 plus 5 gives 15.
		return ColiseumValueData.itemDropRate + ColiseumValueData.itemDropRateUpRate;
	}

	shielded_int GetItemParamPvP (NIKU_ENUMS.ITEM_TYPE _type)
	{
		int value = 0;

		// Item types without a case here return 0.
		switch (_type)
		{
			case NIKU_ENUMS.ITEM_TYPE.GYUDON:
				value = ColiseumValueData.healItemMin;
				break;
			case NIKU_ENUMS.ITEM_TYPE.GYUDON_OOMORI:
				value = ColiseumValueData.healItemMid;
				break;
			case NIKU_ENUMS.ITEM_TYPE.GYUDON_TOKUMORI:
				value = ColiseumValueData.healItemMax;
				break;
			case NIKU_ENUMS.ITEM_TYPE.POWER_UP:
				value = ColiseumValueData.attackItemMin;
				break;
			case NIKU_ENUMS.ITEM_TYPE.POWER_UP_L:
				value = ColiseumValueData.attackItemMax;
				break;
			case NIKU_ENUMS.ITEM_TYPE.SPEED_UP:
				value = ColiseumValueData.speedItemMin;
				break;
			case NIKU_ENUMS.ITEM_TYPE.SPEED_UP_L:
				value = ColiseumValueData.speedItemMax;
				break;
		}

		return value;
	}

	int GetItemDropRateUpRiskyHPPvP()
	{
		return ColiseumValueData.itemDropRateUpDamage;
	}

	int GetItemDropRateUpHitCountPvP()
	{
		return 0;
	}

	shielded_int GetBuffItemDurationPvP (NIKU_ENUMS.ITEM_TYPE _type)
	{
		int _value = 0;

		// Only the two power-up types have a duration; every other type, including speed-up items,
		// returns 0.
		switch (_type)
		{
			case NIKU_ENUMS.ITEM_TYPE.POWER_UP:
			case NIKU_ENUMS.ITEM_TYPE.POWER_UP_L:
			{
				_value = ColiseumValueData.attackItemTurn;
				break;
			}
		}

		return _value;
	}

	void InitItemWeightTablePvP ()
	{
		// The fourth slot is fixed at 0, so it carries no weight beside the heal, attack and speed
		// weights.
		LotRingItemTypeTblPvP = new int[]
		{
			ColiseumValueData.healItemDropWeight,
			ColiseumValueData.attackItemDropWeight,
			ColiseumValueData.speedItemDropWeight,
			0,
		};

		// The heal-size and ring-size tables read the same weights as the kizuna tables built in
		// InitKizunaItemWeightTablePvP.
		LotHearItemTblPvP = new int[]
		{
			ColiseumValueData.healItemMinWeight,
			ColiseumValueData.healItemMidWeight,
			ColiseumValueData.healItemMaxWeight
		};

		LotRingItemTblPvP = new int[]
		{
			ColiseumValueData.itemMinWeight,
			ColiseumValueData.itemMaxWeight
		};
	}

	//絆アイテム用
	public int GetKizunaLotteryStartTurn()
	{
		// A configured start turn of 0 or less becomes 1, so the returned turn is always at least
		// 1.
		int _val = ColiseumValueData.kizunaLotteryStartTurn;
		if(_val <= 0) { _val = 1; }
		return _val;
	}
	
	//絆アイテム用
	void InitKizunaItemWeightTablePvP ()
	{
		// Unlike LotRingItemTypeTblPvP, this type table has three entries and no zero-weight
		// fourth slot.
		LotKizunaRingItemTypeTblPvP = new int[]
		{
			ColiseumValueData.kizunaHealItemRate,
			ColiseumValueData.kizunaAttackItemRate,
			ColiseumValueData.kizunaSpeedItemRate,
		};

		LotKizunaHearItemTblPvP = new int[]
		{
			ColiseumValueData.healItemMinWeight,
			ColiseumValueData.healItemMidWeight,
			ColiseumValueData.healItemMaxWeight
		};

		LotKizunaRingItemTblPvP = new int[]
		{
			ColiseumValueData.itemMinWeight,
			ColiseumValueData.itemMaxWeight
		};
	}

	RopeData.Type GetMapGimicPvP()
	{
		RopeData.Type tmpGimmick = RopeData.Type.None;

		// Enum.GetValues walks positions in declared order, and the loop stops at the first
		// position that is not None, so only that one rope's type is returned.
		foreach (RopePatternData.RopePosition Position in System.Enum.GetValues(typeof(RopePatternData.RopePosition)))
		{
			if(Position != RopePatternData.RopePosition.None )
			{
				// Rope data is looked up per round turn, so the result changes as SeqBattle
				// advances G_RoundTurnNum.
				int tmpPassNum  = (int) SeqBattle.Instance.G_RoundTurnNum ;
				RopeData gimmickdata = GetColiseumStageData.GetRopeData(tmpPassNum, Position);

				tmpGimmick = gimmickdata.ropeType;
				break;
			}
		}

		return tmpGimmick;
	}

	public RopeData.Type ChkGimicRopePvP( NIKU_ENUMS.NIKUDIR _chkdir )
	{
		RopeData.Type tmpGimmick = RopeData.Type.None;

		Niku.Models.Data.RopePatternData.RopePosition	RopePosition =  RopePatternData.RopePosition.None ;
		// Directions with no case leave the position as None, which is still passed to
		// GetRopeData.
		switch( _chkdir )
		{
			case NIKU_ENUMS.NIKUDIR.UP:
				RopePosition = RopePatternData.RopePosition.Top ;
				break;
			case NIKU_ENUMS.NIKUDIR.DW:
				RopePosition = RopePatternData.RopePosition.Bottom ;
				break;
			case NIKU_ENUMS.NIKUDIR.LT:
				RopePosition = RopePatternData.RopePosition.Left ;
				break;
			case NIKU_ENUMS.NIKUDIR.RT:
				RopePosition = RopePatternData.RopePosition.Right ;
				break;
		}

		int tmpPassNum  = (int) SeqBattle.Instance.G_RoundTurnNum ;
		RopeData gimmickdata = GetColiseumStageData.GetRopeData(tmpPassNum, RopePosition);

		tmpGimmick = gimmickdata.ropeType;

		return tmpGimmick;
	}

	int GetMapGimicDirPvP()
	{
		int tmpGimmickvalue  = 0;

		// Sets one bit for every position other than None; the result depends only on the enum
		// members, not on stage data or the current turn.
		foreach (RopePatternData.RopePosition Position in System.Enum.GetValues(typeof(RopePatternData.RopePosition)))
		{
			if(Position != RopePatternData.RopePosition.None )
			{
				tmpGimmickvalue = tmpGimmickvalue | TransRopepositionPvP( Position );
			}
		}

		return tmpGimmickvalue;
	}

	int TransRopepositionPvP( RopePatternData.RopePosition tmpRopetype )
	{
		int tmpval = 0;

		// Maps a rope position to the bit 1 shifted by the matching direction's enum value; None
		// or unlisted positions give 0 and add no bit.
		switch( tmpRopetype )
		{
			case RopePatternData.RopePosition.Top:
				tmpval = 1<<(int)NIKU_ENUMS.NIKUDIR.UP;
				break;
			case RopePatternData.RopePosition.Bottom:
				tmpval = 1<<(int)NIKU_ENUMS.NIKUDIR.DW;
				break;
			case RopePatternData.RopePosition.Left:
				tmpval = 1<<(int)NIKU_ENUMS.NIKUDIR.LT;
				break;
			case RopePatternData.RopePosition.Right:
				tmpval = 1<<(int)NIKU_ENUMS.NIKUDIR.RT;
				break;
		}

		return tmpval;
	}

	shielded_int GetRopeGimicValuePvP( int _retsts )
	{
		int retval = 0;
		// Sums gimmick values over every direction whose bit is set in _retsts, so a mask with two
		// sides set adds both sides' values.
		for( int ii=(int)NIKU_ENUMS.NIKUDIR.UP ; ii<(int)NIKU_ENUMS.NIKUDIR.CNT; ++ii )
		{
			if( (_retsts & 1<<ii) != 0 )
			{
				retval += _RopeGimmickValuePvP( (NIKU_ENUMS.NIKUDIR)ii );
			}
		}
		return retval;
	}

	shielded_int _RopeGimmickValuePvP( NIKU_ENUMS.NIKUDIR _chkdir )
	{
		int tmpGimmickvalue  = 0;

		Niku.Models.Data.RopePatternData.RopePosition	RopePosition =  RopePatternData.RopePosition.None ;
		// Direction-to-position mapping is the same as in ChkGimicRopePvP; unlisted directions
		// query the None position.
		switch( _chkdir )
		{
		case NIKU_ENUMS.NIKUDIR.UP:
			RopePosition = RopePatternData.RopePosition.Top ;
			break;
		case NIKU_ENUMS.NIKUDIR.DW:
			RopePosition = RopePatternData.RopePosition.Bottom ;
			break;
		case NIKU_ENUMS.NIKUDIR.LT:
			RopePosition = RopePatternData.RopePosition.Left ;
			break;
		case NIKU_ENUMS.NIKUDIR.RT:
			RopePosition = RopePatternData.RopePosition.Right ;
			break;
		}

		int tmpPassNum  = (int) SeqBattle.Instance.G_RoundTurnNum ;
		RopeData gimmickdata = GetColiseumStageData.GetRopeData(tmpPassNum, RopePosition);

		tmpGimmickvalue = gimmickdata.gimmickValue;

		return tmpGimmickvalue;
	}

	shielded_float GetRopeBouncePvP( NIKU_ENUMS.NIKUDIR _chkdir )
	{
		// The initial 1 is always replaced by the rope's bounceFloat once the lookup returns.
		float tmpBouncevalue  = 1;

		Niku.Models.Data.RopePatternData.RopePosition	RopePosition =  RopePatternData.RopePosition.None ;
		switch( _chkdir )
		{
		case NIKU_ENUMS.NIKUDIR.UP:
			RopePosition = RopePatternData.RopePosition.Top ;
			break;
		case NIKU_ENUMS.NIKUDIR.DW:
			RopePosition = RopePatternData.RopePosition.Bottom ;
			break;
		case NIKU_ENUMS.NIKUDIR.LT:
			RopePosition = RopePatternData.RopePosition.Left ;
			break;
		case NIKU_ENUMS.NIKUDIR.RT:
			RopePosition = RopePatternData.RopePosition.Right ;
			break;
		}

		int tmpPassNum  = (int) SeqBattle.Instance.G_RoundTurnNum ;
		RopeData gimmickdata = GetColiseumStageData.GetRopeData(tmpPassNum, RopePosition);

		tmpBouncevalue = gimmickdata.bounceFloat;

		return tmpBouncevalue;
	}


	public UnityEngine.Texture GetCutInFaceTexturePvP(int _slotno)
	{
		// Indexes HeroFullTexture directly by the slot's hero id, without the key check used by
		// the win and lose texture lookups.
		ChrStatus _chrStatus = RingStatus.Instance.ChrList[_slotno];

		UnityEngine.Texture _tex = HeroFullTexture[_chrStatus.heroData.id];

		return _tex;
	}

	string GetWinSerifPvP(int _chrid)
	{
		string _serif = "へのつっぱりはいらんですよ！";
		List<PlayerHeroData> dataList = GetPvPDeckHerosListData;
		// Keeps the fixed default line when the index is outside the deck list.
		if (_chrid >= 0 && dataList.Count > _chrid)
		{
			_serif = dataList[_chrid].battleWinSerif();
		}

		return _serif;
	}

	public UnityEngine.Texture GetWinTexturePvP(int _slotno)
	{
		Texture _tex = null;
		List<PlayerHeroData> dataList = GetPvPDeckHerosListData;
		// Returns null when the slot is out of range or no full texture is loaded for the hero.
		if (_slotno >= 0 && dataList.Count > _slotno && HeroFullTexture.ContainsKey(dataList[_slotno].heroId))
		{
			_tex = HeroFullTexture[dataList[_slotno].heroId];
		}
		
		return _tex;
	}

	public string GetLoseSerifPvP(int _chrid)
	{
		string	_serif = "へのつっぱりはいらんですよ！";
		List<PlayerHeroData> dataList = GetPvPDeckHerosListData ;
		if (_chrid >= 0 && dataList.Count > _chrid)
		{
			// Draws from coliseumLoseSerif, while the win line comes from battleWinSerif.
			_serif = dataList[_chrid].coliseumLoseSerif();
		}

		return _serif;

	}

	public UnityEngine.Texture GetLoseTexturePvP(int _slotno)
	{
		Texture _tex = null;
		List<PlayerHeroData> dataList = GetPvPDeckHerosListData ;
		// Same guard as GetWinTexturePvP: null for an out-of-range slot or a hero without a loaded
		// texture.
		if (_slotno >= 0 && dataList.Count > _slotno && HeroFullTexture.ContainsKey(dataList[_slotno].heroId))
		{
			_tex = HeroFullTexture[dataList[_slotno].heroId];
		}

		return _tex;
	}

	public bool ChkGimicActivePvP(int _passNum)
	{
		bool _ret = false;

		ColiseumTrapData _trapData = null;
		ColiseumStageData _coliseumStageData = GetColiseumStageData;
		if (_coliseumStageData != null)
		{
			// The trap data is only queried when stage data exists; a missing stage, missing entry
			// or empty trap list all report inactive.
			_trapData = _coliseumStageData.GetColiseumTrapData(_passNum);
		}
		if (_trapData != null && _trapData.trapDataList != null && _trapData.trapDataList.Count > 0)
		{
			_ret = true;
		}

		return _ret;
	}

	public List<ColiseumTrapData> GetGimicActiveListPvP()
	{
		// Returns null rather than an empty list when no stage data is loaded.
		List<ColiseumTrapData> _trapList = null;
		ColiseumStageData _coliseumStageData = GetColiseumStageData;
		if (_coliseumStageData != null)
		{
			_trapList = _coliseumStageData.coliseumTrapDataList;
		}
		return _trapList;
	}

	// 全体ギミック
	public ColiseumTrapData GetColiseumDataListPvP(int _passNum)
	{
		return GetColiseumStageData.GetColiseumTrapData(_passNum);
	}

	// 全体ギミック
	public shielded_int GetTrapValue(int _turnNum)
	{
		int _values = 0;
		int _getTurn = 0;
		List<ColiseumTrapData> _trapList = GetGimicActiveListPvP();
		int _listCnt = (_trapList != null) ? _trapList.Count : 0;
		if (_trapList != null && _listCnt > 0)
		{
			// Wraps the turn onto the list's 1-based turnNo values, e.g. with 3 entries turn 4
			// maps to 1 and turn 3 or 0 maps to 3.
			_getTurn = _turnNum % _listCnt;
			if (_getTurn == 0) _getTurn = _listCnt;
			// The first entry with the wrapped turnNo wins; no match leaves the value at 0.
			foreach (ColiseumTrapData _tmpdata in _trapList)
			{
				if (_tmpdata.turnNo == _getTurn)
				{
					_values = _tmpdata.value;
					break;
				}
			}
		}
		return _values;
	}

	public void LoadState(ByteStream readOnlyData)
	{
		int _seed = 0;
		// Reads must follow the exact order SaveState writes: seed, logic seed, current round,
		// total round, drop count, then each hero id.
		readOnlyData.Read(ref _seed);
		NikuMath.G_Seed = _seed;
		int _seedLow = 0;
		readOnlyData.Read(ref _seedLow);
		NikuMath.G_SeedLogic = _seedLow;
		// Each checked read passes the current value along with a callback that logs a
		// desynchronization message when the check fails.
		readOnlyData.Read(ref NowRoundInt, NowRoundInt
			, (string assertFailLog) =>
			{
				BattleLogger.LogException(string.Format("Desynchronized NowRoundInt: {0}", assertFailLog), false);
			}
		);
		readOnlyData.Read(ref TotalRoundInt, TotalRoundInt
			, (string assertFailLog) =>
			{
				BattleLogger.LogException(string.Format("Desynchronized TotalRoundInt: {0}", assertFailLog), false);
			}
		);
		// Seeds the count with the current list size before the checked read, so the existing list
		// size is what the read is compared against.
		kizunaDropPlayerHeroIdsCnt = battleAnalyticData.kizunaDropPlayerHeroIds.Count;
		readOnlyData.Read(ref kizunaDropPlayerHeroIdsCnt, kizunaDropPlayerHeroIdsCnt
			, (string assertFailLog) =>
			{
				BattleLogger.LogException(string.Format("Desynchronized KizunaDropCount: {0}", assertFailLog), false);
			}
		);
		// The list is cleared and rebuilt only when the count read is positive; a count of 0
		// leaves the existing list as it is.
		if (kizunaDropPlayerHeroIdsCnt > 0)
		{
			battleAnalyticData.kizunaDropPlayerHeroIds.Clear();
			for (int i = 0; i < kizunaDropPlayerHeroIdsCnt; i++)
			{
				long _heroId = 0L;
				readOnlyData.Read(ref _heroId);
				battleAnalyticData.kizunaDropPlayerHeroIds.Add(_heroId);
			}
		}
	}

	public void SaveState(ByteStream writeOnlyData)
	{
		int _seed = NikuMath.G_Seed;
		writeOnlyData.Write(ref _seed);
		int _seedLow = NikuMath.G_SeedLogic;
		writeOnlyData.Write(ref _seedLow);
		writeOnlyData.Write(ref NowRoundInt);
		writeOnlyData.Write(ref TotalRoundInt);
		// The count field is refreshed from the list only when the list is non-empty, and that
		// field decides how many ids follow.
		if (battleAnalyticData.kizunaDropPlayerHeroIds.Count > 0)
		{
			kizunaDropPlayerHeroIdsCnt = battleAnalyticData.kizunaDropPlayerHeroIds.Count;
		}
		writeOnlyData.Write(ref kizunaDropPlayerHeroIdsCnt);
		if (kizunaDropPlayerHeroIdsCnt > 0)
		{
			for (int i = 0; i < kizunaDropPlayerHeroIdsCnt; i++)
			{
				long _heroId = battleAnalyticData.kizunaDropPlayerHeroIds[i];
				writeOnlyData.Write(ref _heroId);
			}
		}
	}

	public bool CheckRopeGuard(int _chrid, int _retsts)
	{
		bool _result = false;

		// Outside PvP, slot ids of 4 or more take the early return and skip the rope scan.
		if (SeqBattle.isNotPvpMode)
		{
			if (_chrid >= 4)
			{
				//　相手陣営はなし
				return true;
			}

			// 上下左右をスキャン ・・・下位の処理は各方向一個だけ
			for( int ii=(int)NIKU_ENUMS.NIKUDIR.UP ; ii<(int)NIKU_ENUMS.NIKUDIR.CNT; ++ii )
			{
				if( (_retsts & (1<<((int)ii))) != 0 )
				{
					_result = CheckRopeGuardBond( _chrid, (NIKU_ENUMS.NIKUDIR) ii  )	 ;
					if( _result )	{	break ;	}
				}
			}
		}else{
			// 上下左右をスキャン ・・・下位の処理は各方向一個だけ
			for( int ii=(int)NIKU_ENUMS.NIKUDIR.UP ; ii<(int)NIKU_ENUMS.NIKUDIR.CNT; ++ii )
			{
				if( (_retsts & (1<<((int)ii))) != 0 )
				{
					_result = CheckRopeGuardPvP( _chrid, (NIKU_ENUMS.NIKUDIR) ii  )	 ;
					if( _result )	{	break ;	}
				}
			}
		}

		return _result ;
	}

	public bool CheckRopeRecover(int _chrid, int _retsts, ref int _recoverVal)
	{
		bool _result = false;
		// Reset before any check, so callers read 0 when an early return fires before any
		// direction is checked.
		_recoverVal = 0 ;

		if (SeqBattle.isNotPvpMode)
		{
			if (_chrid >= 4)
			{
				//　相手陣営はなし
				return false ;
			}

			// 上下左右をスキャン ・・・下位の処理は各方向一個だけ
			for( int ii=(int)NIKU_ENUMS.NIKUDIR.UP ; ii<(int)NIKU_ENUMS.NIKUDIR.CNT; ++ii )
			{
				if( (_retsts & (1<<((int)ii))) != 0 )
				{
					// The assignment inside the condition both stores the result and ends the scan
					// on the first direction that recovers.
					if (_result = CheckRopeRecoverBond(_chrid, (NIKU_ENUMS.NIKUDIR)ii, ref _recoverVal)) { break; }
				}
			}
		}else{
			// 上下左右をスキャン ・・・下位の処理は各方向一個だけ
			for( int ii=(int)NIKU_ENUMS.NIKUDIR.UP ; ii<(int)NIKU_ENUMS.NIKUDIR.CNT; ++ii )
			{
				if( (_retsts & (1<<((int)ii))) != 0 )
				{
					if (_result = CheckRopeRecoverPvP(_chrid, (NIKU_ENUMS.NIKUDIR)ii, ref _recoverVal)) { break; }
				}
			}
		}

		return _result ;
	}

	public bool CheckRopeBoost(int _chrid, int _retsts, ref int _recoverVal)
	{
		bool _result = false;
		// Same reset and first-success scan as CheckRopeRecover, but filling the boost amount.
		_recoverVal = 0 ;

		if (SeqBattle.isNotPvpMode)
		{
			if (_chrid >= 4)
			{
				//　相手陣営はなし
				return false ;
			}

			// 上下左右をスキャン ・・・下位の処理は各方向一個だけ
			for( int ii=(int)NIKU_ENUMS.NIKUDIR.UP ; ii<(int)NIKU_ENUMS.NIKUDIR.CNT; ++ii )
			{
				if( (_retsts & (1<<((int)ii))) != 0 )
				{
					// Assignment in the condition keeps _result true when the loop breaks on a
					// successful boost.
					if (_result = CheckRopeBoostBond(_chrid, (NIKU_ENUMS.NIKUDIR)ii, ref _recoverVal)) { break; }
				}
			}
		}else{
			// 上下左右をスキャン ・・・下位の処理は各方向一個だけ
			for( int ii=(int)NIKU_ENUMS.NIKUDIR.UP ; ii<(int)NIKU_ENUMS.NIKUDIR.CNT; ++ii )
			{
				if( (_retsts & (1<<((int)ii))) != 0 )
				{
					if (_result = CheckRopeBoostPvP(_chrid, (NIKU_ENUMS.NIKUDIR)ii, ref _recoverVal)) { break; }
				}
			}
		}

		return _result ;
	}

	// キャンバスギミックを確認する。　とりあえず、負の要素なのでGuardで分ける
	public bool CheckCanvasGuard(CanvasData.Type _RingType, int _chrid)
	{
		bool _result = false ;

		ChrStatus _chrStatus = RingStatus.Instance.ChrList[_chrid];

		foreach (AbilityData _abidata in _chrStatus.abilityDataList)
		{
			// Only NCanvasGuard abilities count; the ring type matches when its integer value
			// equals the ability's valueA.
			if (_abidata.abilityType != AbilityData.Type.NCanvasGuard) continue;

			// 特殊能力のデータを参照して判定する
			if (_abidata.isNull == false)
			{
				if(_abidata.valueA == (int) _RingType	)
				{
					//　一致
					_result = true;
					break ;
				}
			}
		}

		return _result ;
	}

	// PinIXギミックを確認する。
	public bool CheckPniXGuard(int _chrid )
	{
		bool _result = false  ;

		if (SeqBattle.isNotPvpMode)
		{
			_result = CheckPniXGuardBond(_chrid ) ;
		}
		else
		{
			_result = CheckPniXGuardPvP(_chrid ) ;
		}

		return _result ;
	}


	// PinIXギミックの加速を調べる。
	public bool CheckPniXBoost(int _chrid, ref int boostVal)
	{
		ChrStatus _chrStatus = RingStatus.Instance.ChrList[_chrid];
		// Uses the first ability that reports a rope boost for BarbedWire; when none is found the
		// Null ability stands in, so the result is false.
		AbilityData _AbiData = _chrStatus.abilityDataList.Find(aAbilityData => aAbilityData.IsRopeBoost(RopeData.Type.BarbedWire));
		if (_AbiData == null) _AbiData = AbilityData.Null;

		boostVal = _AbiData.valueB;
		bool _result = !_AbiData.isNull;

		return _result ;
	}


	// PinIXギミックを確認する。
	public bool CheckPniXRecover(int _chrid, ref int recoverVal)
	{
		ChrStatus _chrStatus = RingStatus.Instance.ChrList[_chrid];
		// Same lookup pattern as CheckPniXBoost but for recovery, with the amount taken from
		// valueB.
		AbilityData _AbiData = _chrStatus.abilityDataList.Find(aAbilityData => aAbilityData.IsRopeRecover(RopeData.Type.BarbedWire));
		if (_AbiData == null) _AbiData = AbilityData.Null;

		recoverVal = _AbiData.valueB;
		bool _result = !_AbiData.isNull;
		return _result ;
	}

	// VolcanoGuard   火山で特攻されない
	public bool CheckVolcanoGuard(int _chrid)
	{
		bool _result = false;

		if (SeqBattle.isNotPvpMode)
		{
			_result = CheckVolcanoGuardBond(_chrid);
		}
		else
		{
			_result = CheckVolcanoGuardPvP(_chrid);
		}

		return _result;
	}

	//火山回復を調べる
	public int CheckVolcanoRecover(int _chrid)
	{

		// No PvP-specific filtering is done here; the choice of variant rests entirely on the mode
		// flag.
		if (SeqBattle.isNotPvpMode)
		{
			return CheckVolcanoRecoverBond(_chrid);
		}
		else
		{
			return CheckVolcanoRecoverPvP(_chrid);
		}
	}


	public bool CheckAntiGimmick(int _chrid, EnemyTrapData.Type _TrapData, ref bool _removeFlag)
	{
		bool _result = false;
		// Cleared before dispatch so both variants start from false.
		_removeFlag = false;

		if (SeqBattle.isNotPvpMode)
		{
			_result = CheckAntiGimmickBond(_chrid, _TrapData, ref _removeFlag);
		}
		else
		{
			_result = CheckAntiGimmickPvP(_chrid, _TrapData, ref _removeFlag);
		}

		return _result;
	}

	// キラー持ちかどうか判定する
	public bool IsActiveAnyKiller(int _atkid, int _revid)
	{
		// True when either the category or the attribute killer raises damage above 1.0.
		return (IsActiveNCategoryKiller(_atkid, _revid) || IsActiveNAttributeKiller(_atkid, _revid));
	}

	// キラースキルの名防御分類倍率を返す
	public float GetNCategoryKillerDamageRate(int _chrid, int _targetChrid)
	{
		ChrStatus _chrStatus 		= RingStatus.Instance.ChrList[_chrid];
		ChrStatus _chrTargetStatus 	= RingStatus.Instance.ChrList[_targetChrid];

		// A non-positive rate from the inner lookup is treated as the neutral 1.0.
		float _rate = _GetNCategoryKillerDamageRate(_chrStatus, _chrTargetStatus);
		if (_rate <= 0.0f)
		{
			_rate = 1.0f;
		}

		return _rate;
	}

	// キラースキルの名防御分類倍率が適用されて影響があるかどうかを返す
	public bool IsActiveNCategoryKiller(int _atkid, int _rcvid)
	{
		//0.0f以下なら1.0fで返されるので 1.0fまでだと表示がALL100%になってしまうから 等しいで抜けた方がいい
		return (GetNCategoryKillerDamageRate(_atkid, _rcvid) > 1.0f);
	}


	//キラースキルの名防御属性倍率を返す
	public float GetNAttributeKillerDamageRate(int _chrid, int _rcvid)
	{
		ChrStatus _chrStatus 		= RingStatus.Instance.ChrList[_chrid];
		ChrStatus _chrTargetStatus 	= RingStatus.Instance.ChrList[_rcvid];

		// Same non-positive fallback to 1.0 as the category killer rate.
		float _rate = _GetNAttributeKillerDamageRate(_chrStatus, _chrTargetStatus);
		if (_rate <= 0.0f)
		{
			_rate = 1.0f;
		}

		return _rate;
	}

	//キラースキルの名防御属性倍率が適用されて影響があるかどうかを返す
	public bool IsActiveNAttributeKiller(int _atkid, int _revid)
	{
		//0.0f以下なら1.0fで返されるので 1.0fまでだと表示がALL100%になってしまうから 等しいで抜けた方がいい
		return (GetNAttributeKillerDamageRate(_atkid, _revid) > 1.0f);
	}

	// 受身が決まるかどうかを判定する
	public bool CheckUkemi(int _atkid, int _rcvid, bool _tagFlag)
	{
		ChrStatus _atkChrStatus = RingStatus.Instance.ChrList[_atkid];
		ChrStatus _rcvChrStatus = RingStatus.Instance.ChrList[_rcvid];

		bool _isAffectedCanvas = false;
		// With _tagFlag the attacker's tag special is checked instead of its normal special.
		if (!_tagFlag)
		{
			_isAffectedCanvas = _atkChrStatus.specialData.IsAffectedCanvas();
		}
		else
		{
			_isAffectedCanvas = _atkChrStatus.tagSpecialData.IsAffectedCanvas();
		}

		bool _hasUkemi = _rcvChrStatus.abilityDataList.Exists(delegate(AbilityData aData)
		{
			return (aData.abilityType == AbilityData.Type.Ukemi);
		});

		// Both conditions are needed: the attacker's special must affect the canvas and the
		// receiver must hold an Ukemi ability.
		bool _result = (_isAffectedCanvas && _hasUkemi);

		return _result;
	}

	public bool CheckSpecialTurnFast(int _slotno)
	{
		bool _result = false;

		if (SeqBattle.isNotPvpMode)
		{
			_result = CheckSpecialTurnFastBond(_slotno);
		}
		else
		{
			// In PvP this check always reports false.
			_result = false;
		}

		return _result;
	}

	public int GetRecoveryValue(int _slotno)
	{
		int _value = 0;
		ChrStatus _chrStatus = RingStatus.Instance.ChrList[_slotno];
		// ForEach does not stop early, so when several Recovery abilities exist the last one's
		// valueA is returned.
		_chrStatus.abilityDataList.ForEach(delegate(AbilityData _Data)
		{
			if (_Data.abilityType == AbilityData.Type.Recovery)
			{
				_value = _Data.valueA;
			}
		});

		return _value;
	}

	public int GetTurnStartHeal(int _slotno)
	{
		int _value = 0;

		if (SeqBattle.isNotPvpMode)
		{
			// Both variants are cast to int; the PvP and Bond results are converted the same way.
			_value = (int)GetTurnStartHealBond(_slotno);
		}
		else
		{
			_value = (int)GetTurnStartHealPvP(_slotno);
		}

		return _value;
	}

	public float GetUkemiValueARate(int _slotno)
	{
		float _rate = 1.0f;
		ChrStatus _chrStatus = RingStatus.Instance.ChrList[_slotno];

		foreach (AbilityData _abidata in _chrStatus.abilityDataList)
		{
			// Takes the first non-null Ukemi ability's valueARate; a missing ability or a
			// non-positive rate leaves 1.0.
			if (_abidata.abilityType != AbilityData.Type.Ukemi) continue;

			if (_abidata.isNull == false)
			{
				_rate = _abidata.valueARate;
				break;
			}
		}

		if (_rate <= 0.0f)
		{
			_rate = 1.0f;
		}

		return _rate;
	}

	public bool CheckRecoveryStatus(int _slotno)
	{
		bool _b = false;
		ChrStatus _chrStatus = RingStatus.Instance.ChrList[_slotno];
		// True when any ability in the list is of type RecoveryStatus.
		_chrStatus.abilityDataList.ForEach(delegate(AbilityData _Data)
		{
			if (_Data.abilityType == AbilityData.Type.RecoveryStatus)
			{
				_b = true;
			}
		});

		return _b;
	}
}
