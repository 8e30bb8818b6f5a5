/*
 * Orders friend entries by trying a chain of comparisons in turn until one returns non-zero. The
 * first link is chosen from the constructor's sort parameter through a shared static table, with
 * last login as the fallback. It is followed by level, attribute, attack and hp. Most links hand
 * the two friends' leader heroes to PlayerHeroDataComparer. Last login and user rank instead
 * compare the friend records' own fields with the arguments reversed, putting larger values first.
 * Results are clamped to -1, 0 or 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;
using UnityEngine;
using Beltelio;

public class FriendDataComparer : IComparer<FriendData>
{
	/// <summary>
	/// Built lazily on first use and shared by all instances. ReflectAndPierce maps to
	/// CompareByReflectAndPierce.
	/// </summary>
	private static Dictionary<SortParameter, Comparison<FriendData>> _sortParamComparerDict = null;
	private static Dictionary<SortParameter, Comparison<FriendData>> sortParamComparerDict
	{
		get
		{
			// The table is created on the first read and the same instance is returned afterward.
			if (_sortParamComparerDict == null)
			{
				var dict = new Dictionary<SortParameter, Comparison<FriendData>>()
				{
					{ SortParameter.UserLoginDate,		CompareByLastLogin			},
					{ SortParameter.HeroAttribute,		CompareByAttribute			},
					{ SortParameter.Level,				CompareByLevel				},
					{ SortParameter.Hp,					CompareByHp					},
					{ SortParameter.Attack,				CompareByAttack				},
					{ SortParameter.Speed,				CompareBySpeed				},
					{ SortParameter.Combo,				CompareByComboId			},
					{ SortParameter.Kizuna,				CompareByKizuna				},
					{ SortParameter.Ability,			CompareByAbility			},
					{ SortParameter.HeroCategory,		CompareByHeroCategory		},
					{ SortParameter.UserRank,			CompareByUserRank			},
					{ SortParameter.Rarity,				CompareByRarity				},
					{ SortParameter.Equipment,			CompareByEquipment			},
					{ SortParameter.ReflectAndPierce,	CompareByReflectAndPierce	},
				};
				_sortParamComparerDict = dict;
			}

			return _sortParamComparerDict;
		}
	}

	SortParameter sortParameter = SortParameter.UserRank;
	/// <summary>
	/// The chain is built per comparer on the first Compare call, using sortParameter as it is at
	/// that moment.
	/// </summary>
	List<Comparison<FriendData>> _comparisons = null;
	List<Comparison<FriendData>> comparisons
	{
		get
		{
			if (_comparisons == null)
			{
				// The order sets tie-breaking: friends equal on the chosen key are ordered by
				// level, then attribute, then attack, then hp. If the chosen key is level,
				// attribute, attack or hp, that comparison appears twice, and the second run
				// simply repeats the earlier tie.
				_comparisons = new List<Comparison<FriendData>>
				{
					GetFirstComparison(),
					CompareByLevel,
					CompareByAttribute,
					CompareByAttack,
					CompareByHp,
				};
			}
			return _comparisons;
		}
	}

	public FriendDataComparer(SortParameter sortParameter)
	{
		this.sortParameter = sortParameter;
	}

	public int Compare(FriendData dataA, FriendData dataB)
	{
		int result = CompareInner(dataA, dataB, comparisons);
		return result;
	}

	int CompareInner(FriendData dataA, FriendData dataB, List<Comparison<FriendData>> comparisons)
	{
		int result = 0;
		// The loop stops at the first non-zero result. If every link returns 0, the two friends
		// count as equal.
		foreach (var comparison in comparisons)
		{
			result = comparison(dataA, dataB);
			if (result != 0)
			{
				break;
			}
		}
		// A raw result such as 20 from a rank difference becomes 1, and -7 becomes -1.
		result = Mathf.Clamp(result, -1, 1);
		return result;
	}

	Comparison<FriendData> GetFirstComparison()
	{
		// A sort parameter with no table entry falls back to ordering by last login.
		Comparison<FriendData> result = CompareByLastLogin;
		if (sortParamComparerDict.ContainsKey(sortParameter))
		{
			result = sortParamComparerDict[sortParameter];
		}
		return result;
	}

	internal static int CompareByLastLogin(FriendData dataA, FriendData dataB)
	{
		// The arguments are reversed, so a friend with the later lastPlayDate sorts first.
		return dataB.lastPlayDate.CompareTo(dataA.lastPlayDate);
	}

	internal static int CompareByAttribute(FriendData dataA, FriendData dataB)
	{
		return PlayerHeroDataComparer.CompareByAttribute(dataA.leaderPlayerHero, dataB.leaderPlayerHero);
	}

	internal static int CompareByLevel(FriendData dataA, FriendData dataB)
	{
		return PlayerHeroDataComparer.CompareByLevel(dataA.leaderPlayerHero, dataB.leaderPlayerHero);
	}

	internal static int CompareByHp(FriendData dataA, FriendData dataB)
	{
		return PlayerHeroDataComparer.CompareByHp(dataA.leaderPlayerHero, dataB.leaderPlayerHero);
	}

	internal static int CompareByAttack(FriendData dataA, FriendData dataB)
	{
		return PlayerHeroDataComparer.CompareByAttack(dataA.leaderPlayerHero, dataB.leaderPlayerHero);
	}

	internal static int CompareBySpeed(FriendData dataA, FriendData dataB)
	{
		return PlayerHeroDataComparer.CompareBySpeed(dataA.leaderPlayerHero, dataB.leaderPlayerHero);
	}

	internal static int CompareByComboId(FriendData dataA, FriendData dataB)
	{
		return PlayerHeroDataComparer.CompareByComboId(dataA.leaderPlayerHero, dataB.leaderPlayerHero);
	}

	internal static int CompareByKizuna(FriendData dataA, FriendData dataB)
	{
		return PlayerHeroDataComparer.CompareByKizuna(dataA.leaderPlayerHero, dataB.leaderPlayerHero);
	}

	internal static int CompareByAbility(FriendData dataA, FriendData dataB)
	{
		return PlayerHeroDataComparer.CompareByAbilityId(dataA.leaderPlayerHero, dataB.leaderPlayerHero);
	}

	internal static int CompareByHeroCategory(FriendData dataA, FriendData dataB)
	{
		return PlayerHeroDataComparer.CompareByCategory(dataA.leaderPlayerHero, dataB.leaderPlayerHero);
	}

	internal static int CompareByUserRank(FriendData dataA, FriendData dataB)
	{
		// Rank 50 against rank 30 gives 30 - 50 = -20, so the rank-50 friend sorts first. Equal
		// ranks give 0 and pass to the next link.
		return dataB.rank - dataA.rank;
	}

	internal static int CompareByRarity(FriendData dataA, FriendData dataB)
	{
		return PlayerHeroDataComparer.CompareByRarity(dataA.leaderPlayerHero, dataB.leaderPlayerHero);
	}

	internal static int CompareByEquipment(FriendData dataA, FriendData dataB)
	{
		return PlayerHeroDataComparer.CompareByEquipment(dataA.leaderPlayerHero, dataB.leaderPlayerHero);
	}

	internal static int CompareByReflectAndPierce(FriendData dataA, FriendData dataB)
	{
		return PlayerHeroDataComparer.CompareByReflectAndPierce(dataA.leaderPlayerHero, dataB.leaderPlayerHero);
	}
}
