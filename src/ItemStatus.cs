using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アイテムステータス: the lottery that throws ring items (牛丼, power, speed, にんにく) in at the
/// start of a turn, and what an item does when a character picks it up. The items themselves are
/// the RingItem objects of RingItemManager; the lottery uses the stage's weights from
/// StageDataManager and the logic random numbers, so every client draws the same.
/// </summary>
public class ItemStatus
{
	public static ItemStatus Instance { get; private set; }

	/// <summary>危険域: the team took a risky hit this turn, which raises the drop rate.</summary>
	public bool G_RiskyHitFlg;
	/// <summary>このターンに受けた危険域ダメージ</summary>
	public int G_RiskyDmgVal;
	/// <summary>このターンのヒット数, each raising the drop rate</summary>
	private int G_HitCnt;

	public ItemStatus()
	{
		Instance = this;
	}

	public void StageInit()
	{
		G_RiskyHitFlg = false;
		TurnInit();
		RingItemManager.ResetAll();
	}

	public void RoundInit()
	{
		TurnInit();
		RingItemManager.ResetAllItem();
	}

	public void TurnInit()
	{
		G_RiskyDmgVal = 0;
		G_HitCnt = 0;
	}

	public void UpdateHitCnt()
	{
		G_HitCnt++;
	}

	/// <summary>
	/// アイテム出現抽選: the ITEM_TYPE that enters this turn, or -1. The chance in percent is the
	/// stage's base rate, plus its risky rate and the risky HP bonus after a risky hit, plus the hit
	/// bonus for each hit; the kind (heal, attack, speed, count) and then its size are drawn by the
	/// stage's weights.
	/// </summary>
	public int CheckItemEntry()
	{
		StageDataManager sdm = StageDataManager.Instance;
		int prob = sdm.GetLotBaseProb() + G_HitCnt * sdm.GetItemDropRateUpHitCount() + sdm.GetItemDropRateUp();
		if (G_RiskyHitFlg)
		{
			prob += sdm.GetLotRiskyProb() + sdm.GetItemDropRateUpRiskyHP();
		}
		if ((int)NikuMath.GetRandLogic(100) >= prob)
		{
			return -1;
		}

		switch (Lot(4, sdm.GetLotTypeProb))
		{
		case 0:
			return (int)NIKU_ENUMS.ITEM_TYPE.GYUDON + Lot(3, sdm.GetLotHealItemProb);
		case 1:
			return (int)NIKU_ENUMS.ITEM_TYPE.POWER_UP + Lot(2, sdm.GetLotRingItemProb);
		case 2:
			return (int)NIKU_ENUMS.ITEM_TYPE.SPEED_UP + Lot(2, sdm.GetLotRingItemProb);
		case 3:
			return (int)NIKU_ENUMS.ITEM_TYPE.NINNIKU_S + Lot(3, sdm.GetLotSkillCountItemProb);
		}
		return -1;
	}

	/// <summary>
	/// アイテム投入: the item is thrown in to a random place on the ring.
	/// </summary>
	public void RingInItem(int _itemType, bool _noBattleLog = false, bool _drop = false)
	{
		Vector3 pos = NikuMath.GetRandPosInRing();
		if (_drop)
		{
			RingItemManager.DropItem((NIKU_ENUMS.ITEM_TYPE)_itemType, pos);
		}
		else
		{
			RingItemManager.ThrowInItem((NIKU_ENUMS.ITEM_TYPE)_itemType, pos, _noBattleLog);
		}
	}

	/// <summary>
	/// アイテム投入: the item is thrown in to the given place.
	/// </summary>
	public void RingInItem(NIKU_ENUMS.ITEM_TYPE _itemType, Vector3 _pos)
	{
		RingItemManager.ThrowInItem(_itemType, _pos);
	}

	/// <summary>
	/// 特盛り牛丼を投入
	/// </summary>
	public void RingInGyuDonTokuItem()
	{
		RingInItem((int)NIKU_ENUMS.ITEM_TYPE.GYUDON_TOKUMORI);
	}

	/// <summary>
	/// アイテム取得: the first item within reach of the character (other than the rejected types)
	/// is caught, its type given back in _itemType, and it takes effect: 牛丼 heals the team,
	/// power raises the character's attack for some turns, speed its move speed, にんにく brings its
	/// special nearer.
	/// </summary>
	public bool ChkItemGet(Vector2 _pos, float _size, int _chrid, ref NIKU_ENUMS.ITEM_TYPE _itemType, List<NIKU_ENUMS.ITEM_TYPE> _rejectItems = null)
	{
		foreach (RingItem aItem in RingItemManager.GetCanCatchItemList(_pos, _size))
		{
			if (_rejectItems != null && _rejectItems.Contains(aItem.ItemType))
			{
				continue;
			}
			_itemType = aItem.ItemType;
			RingItemManager.CatchItem(aItem.ID);
			ApplyItem(_chrid, _itemType);
			return true;
		}
		return false;
	}

	private void ApplyItem(int _chrid, NIKU_ENUMS.ITEM_TYPE _itemType)
	{
		ChrStatus chr = SeqBattle.GetChrStatus(_chrid);
		int param = (int)StageDataManager.Instance.GetItemParam(_itemType);
		switch (_itemType)
		{
		case NIKU_ENUMS.ITEM_TYPE.GYUDON:
		case NIKU_ENUMS.ITEM_TYPE.GYUDON_OOMORI:
		case NIKU_ENUMS.ITEM_TYPE.GYUDON_TOKUMORI:
			SeqBattle.UpdatePlayerLife(param, _chrid, SeqBattle.SeqBattle_LogConst.RecoverType.GyuDon);
			break;
		case NIKU_ENUMS.ITEM_TYPE.POWER_UP:
		case NIKU_ENUMS.ITEM_TYPE.POWER_UP_L:
			chr.buff_power_item_count = StageDataManager.Instance.GetBuffItemDuration(_itemType);
			chr.SetBuffPowerItemCoef(1f + param / 100f);
			break;
		case NIKU_ENUMS.ITEM_TYPE.SPEED_UP:
		case NIKU_ENUMS.ITEM_TYPE.SPEED_UP_L:
			chr.addMoveSpd(param);
			break;
		case NIKU_ENUMS.ITEM_TYPE.NINNIKU_S:
		case NIKU_ENUMS.ITEM_TYPE.NINNIKU_M:
		case NIKU_ENUMS.ITEM_TYPE.NINNIKU_L:
			chr.updateSkillCntValue(param);
			break;
		}
	}

	public void ClearResorce()
	{
		RingItemManager.ClearResorce();
	}

	public void SaveState(ByteStream writeOnlyData)
	{
		writeOnlyData.Write(ref G_RiskyHitFlg);
		writeOnlyData.Write(ref G_RiskyDmgVal);
		writeOnlyData.Write(ref G_HitCnt);
		RingItemManager.RingItemList.ForEach(aItem => aItem.SaveState(writeOnlyData));
	}

	public void LoadState(ByteStream readOnlyData)
	{
		readOnlyData.Read(ref G_RiskyHitFlg);
		readOnlyData.Read(ref G_RiskyDmgVal);
		readOnlyData.Read(ref G_HitCnt);
		RingItemManager.RingItemList.ForEach(aItem => aItem.LoadState(readOnlyData));
	}

	// Draws an index 0..count-1 by the weights the getter gives; 0 when every weight is 0.
	private static int Lot(int _count, System.Func<int, int> _weight)
	{
		int total = 0;
		for (int ii = 0; ii < _count; ii++)
		{
			total += _weight(ii);
		}
		if (total <= 0)
		{
			return 0;
		}
		int roll = (int)NikuMath.GetRandLogic(total);
		for (int ii = 0; ii < _count; ii++)
		{
			roll -= _weight(ii);
			if (roll < 0)
			{
				return ii;
			}
		}
		return _count - 1;
	}
}
