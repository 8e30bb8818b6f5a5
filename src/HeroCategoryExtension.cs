/*
 * Looks up the Japanese display name of a hero category in a fixed table of fifteen entries.
 */
using System.Collections.Generic;

public static class HeroCategoryExtension
{
	/// <summary>
	/// Strings are returned exactly as stored, with no trimming or formatting applied.
	/// </summary>
	private static readonly Dictionary<HeroCategory, string> heroCategoryNameDictionary = new Dictionary<HeroCategory, string>
	{
		{
			HeroCategory.Seigi,
			"正義超人"
		},
		{
			HeroCategory.Akuma,
			"悪魔超人"
		},
		{
			HeroCategory.Perfect,
			"完璧超人"
		},
		{
			HeroCategory.Zangyaku,
			"残虐超人"
		},
		{
			HeroCategory.Kinnnikuzoku,
			"キン肉族"
		},
		{
			HeroCategory.AkumaKishi,
			"悪魔六騎士"
		},
		{
			HeroCategory.UnmeiNo5Ohji,
			"運命の五王子"
		},
		{
			HeroCategory.Jikan,
			"時間超人"
		},
		{
			HeroCategory.DMP,
			"d.M.p"
		},
		{
			HeroCategory.NoRespect,
			"ノーリスペクト"
		},
		{
			HeroCategory.AkumaNoShushi,
			"悪魔の種子:"
		},
		{
			HeroCategory.ShinSendai,
			"新世代超人"
		},
		{
			HeroCategory.Idol,
			"アイドル超人"
		},
		{
			HeroCategory.Kaiju,
			"怪獣"
		},
		{
			HeroCategory.Hakaba,
			"超人墓場"
		}
	};

	public static string GetName(this HeroCategory thisValue)
	{
		string result = string.Empty;
		// ContainsKey guards the indexer, so a category missing from the table yields an empty
		// string instead of a KeyNotFoundException.
		if (heroCategoryNameDictionary.ContainsKey(thisValue))
		{
			result = heroCategoryNameDictionary[thisValue];
		}
		return result;
	}
}
