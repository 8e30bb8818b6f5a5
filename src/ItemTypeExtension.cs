/*
 * Looks up a display name and a counting unit for each item type in two static tables, returning
 * an empty string when a type has no entry.
 */
using System.Collections.Generic;

public static class ItemTypeExtension
{
	/// <summary>
	/// Medal appears only in the unit table, so GetName returns an empty string for it while
	/// GetUnit returns its unit.
	/// </summary>
	private static readonly Dictionary<ItemType, string> itemTypeNameDictionary = new Dictionary<ItemType, string>
	{
		{
			ItemType.None,
			"なし"
		},
		{
			ItemType.Money,
			"ファイトマネー"
		},
		{
			ItemType.Hero,
			"超人"
		},
		{
			ItemType.Material,
			"進化素材"
		},
		{
			ItemType.Crystal,
			"超人玉"
		},
		{
			ItemType.FriendPt,
			"友情ポイント"
		},
		{
			ItemType.Ticket,
			"チケット"
		},
		{
			ItemType.PaidCrystal,
			string.Empty
		},
		{
			ItemType.BattleSerif,
			"バトルセリフ"
		},
		{
			ItemType.ServiceGacha,
			"サビースガチャ"
		},
		{
			ItemType.KPoint,
			"K Point"
		},
		{
			ItemType.ReturnMatchPoint,
			"リターンマッチ権"
		}
	};

	/// <summary>
	/// PaidCrystal maps to an empty string in both tables, which callers cannot tell apart from a
	/// missing entry; None has a name but no unit.
	/// </summary>
	private static readonly Dictionary<ItemType, string> itemTypeUnitDictionary = new Dictionary<ItemType, string>
	{
		{
			ItemType.None,
			string.Empty
		},
		{
			ItemType.Money,
			"$"
		},
		{
			ItemType.Hero,
			"体"
		},
		{
			ItemType.Material,
			"個"
		},
		{
			ItemType.Crystal,
			"個"
		},
		{
			ItemType.FriendPt,
			"pt"
		},
		{
			ItemType.Medal,
			"枚"
		},
		{
			ItemType.Ticket,
			"回"
		},
		{
			ItemType.PaidCrystal,
			string.Empty
		},
		{
			ItemType.BattleSerif,
			"個"
		},
		{
			ItemType.ServiceGacha,
			"回"
		},
		{
			ItemType.KPoint,
			"pt"
		},
		{
			ItemType.ReturnMatchPoint,
			"回分"
		}
	};

	public static string GetName(this ItemType thisValue)
	{
		string result = string.Empty;
		if (itemTypeNameDictionary.ContainsKey(thisValue))
		{
			result = itemTypeNameDictionary[thisValue];
		}
		return result;
	}

	/// <summary>
	/// The unit is returned alone and is not joined to any amount here.
	/// </summary>
	public static string GetUnit(this ItemType thisValue)
	{
		string result = string.Empty;
		if (itemTypeUnitDictionary.ContainsKey(thisValue))
		{
			result = itemTypeUnitDictionary[thisValue];
		}
		return result;
	}
}
