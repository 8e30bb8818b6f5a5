/*
 * Orders player heroes for choosing awakening material, in ascending order. Lower rarity comes
 * first, then lower kizuna, then lower level, then heroes in no deck before deck members.
 * RequiredHeroMaterialIcon sorts its candidates with it and takes the first one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class KizunaAwakeMaterialHeroDataComparer : IComparer<Niku.Models.Data.PlayerHeroData>
{
  private List<Comparison<Niku.Models.Data.PlayerHeroData>> comparisons
  {
    get
    {
      List<Comparison<Niku.Models.Data.PlayerHeroData>> withPriority = new List<Comparison<Niku.Models.Data.PlayerHeroData>>
      {
        CompareByRarity,
        CompareByKizuna,
        CompareByLevel,
        CompareByDeckSetting,
      };
      return withPriority;
    }
  }

  public int Compare(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB)
  {
    int result = 0;

    // The comparisons run in priority order and the first nonzero result decides. If all four give
    // zero, the two heroes compare equal.
    foreach (var comparison in comparisons)
    {
      result = comparison(dataA, dataB);
      if (result != 0)
      {
        break;
      }
    }

    // The clamp reduces raw differences to -1, 0 or 1. For example, rarity 5 against 3 gives 2,
    // which is returned as 1.
    return Mathf.Clamp(result, -1, 1);
  }

  internal static int CompareByRarity(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB)
  {
    return dataA.rarity - dataB.rarity;
  }

  internal static int CompareByKizuna(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB)
  {
    return dataA.kizuna - dataB.kizuna;
  }

  internal static int CompareByLevel(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB)
  {
    return dataA.level - dataB.level;
  }

  internal static int CompareByDeckSetting(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB)
  {
    int result = 0;

    // A hero in no deck sorts before one in a deck. Two heroes in the same deck state, both in a
    // deck or both in none, compare equal.
    if (!dataA.isInAnyPlayerDeck && !dataB.isInAnyPlayerDeck)
    {
      result = 0;
    }
    else if (!dataA.isInAnyPlayerDeck)
    {
      result = -1;
    }
    else if (!dataB.isInAnyPlayerDeck)
    {
      result = 1;
    }

    return result;
  }
}
