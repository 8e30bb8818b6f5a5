/*
 * Supplies two Japanese strings per sort parameter from static tables: a sort-order name from
 * GetName and a shorter button label from GetButtonLabel. Both tables list the same eighteen
 * parameters, and any other value returns an empty string.
 */
using System.Collections.Generic;

public static class SortParameterExtension
{
	/// <summary>
	/// Most names are the button label with 順 appended. GetAt and ReflectAndPierce read the same in
	/// both tables, and the Favorite and Hp entries differ by more than that suffix.
	/// </summary>
	private static readonly Dictionary<SortParameter, string> sortParameterNameDictionary = new Dictionary<SortParameter, string>
	{
		{
			SortParameter.Favorite,
			"ロック順"
		},
		{
			SortParameter.Level,
			"レベル順"
		},
		{
			SortParameter.Rarity,
			"レアリティ順"
		},
		{
			SortParameter.HeroAttribute,
			"属性順"
		},
		{
			SortParameter.Hp,
			"HP順"
		},
		{
			SortParameter.Attack,
			"攻撃力順"
		},
		{
			SortParameter.Kizuna,
			"絆順"
		},
		{
			SortParameter.Combo,
			"友情アタック順"
		},
		{
			SortParameter.GetAt,
			"入手順"
		},
		{
			SortParameter.Ability,
			"アビリティ順"
		},
		{
			SortParameter.HeroGroup,
			"所属順"
		},
		{
			SortParameter.HeroNo,
			"超人No.順"
		},
		{
			SortParameter.Speed,
			"スピード順"
		},
		{
			SortParameter.HeroCategory,
			"種族順"
		},
		{
			SortParameter.UserLoginDate,
			"ログイン順"
		},
		{
			SortParameter.UserRank,
			"ランク順"
		},
		{
			SortParameter.Equipment,
			"装備順"
		},
		{
			SortParameter.ReflectAndPierce,
			"反射/貫通"
		}
	};

	/// <summary>
	/// Labels are returned exactly as stored, with no trimming or padding.
	/// </summary>
	private static readonly Dictionary<SortParameter, string> sortButtonLabelDictionary = new Dictionary<SortParameter, string>
	{
		{
			SortParameter.Favorite,
			"ロック中"
		},
		{
			SortParameter.Level,
			"レベル"
		},
		{
			SortParameter.Rarity,
			"レアリティ"
		},
		{
			SortParameter.HeroAttribute,
			"属性"
		},
		{
			SortParameter.Hp,
			"H P"
		},
		{
			SortParameter.Attack,
			"攻撃力"
		},
		{
			SortParameter.Kizuna,
			"絆"
		},
		{
			SortParameter.Combo,
			"友情アタック"
		},
		{
			SortParameter.GetAt,
			"入手順"
		},
		{
			SortParameter.Ability,
			"アビリティ"
		},
		{
			SortParameter.HeroGroup,
			"所属"
		},
		{
			SortParameter.HeroNo,
			"超人No."
		},
		{
			SortParameter.Speed,
			"スピード"
		},
		{
			SortParameter.HeroCategory,
			"種族"
		},
		{
			SortParameter.UserLoginDate,
			"ログイン"
		},
		{
			SortParameter.UserRank,
			"ランク"
		},
		{
			SortParameter.Equipment,
			"装備"
		},
		{
			SortParameter.ReflectAndPierce,
			"反射/貫通"
		}
	};

	public static string GetName(this SortParameter thisValue)
	{
		string result = string.Empty;
		if (sortParameterNameDictionary.ContainsKey(thisValue))
		{
			result = sortParameterNameDictionary[thisValue];
		}
		return result;
	}

	public static string GetButtonLabel(this SortParameter thisValue)
	{
		// Label lookups fall back the same way, and a parameter listed in one table is listed in
		// the other, so both calls agree on whether a value is known.
		string result = string.Empty;
		if (sortButtonLabelDictionary.ContainsKey(thisValue))
		{
			result = sortButtonLabelDictionary[thisValue];
		}
		return result;
	}
}
