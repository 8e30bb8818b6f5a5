/*
 * Orders player heroes by a chosen sort parameter and breaks ties through a fixed chain of further
 * comparisons. The constructor stores the parameter. On the first Compare, the chain is built with
 * the parameter's comparison at the head, looked up in a shared static table, followed by
 * attribute, rarity, hero id and player hero id. Each comparison returns a signed difference, and
 * the first nonzero one, clamped to -1..1, decides the pair.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerHeroDataComparer : IComparer<Niku.Models.Data.PlayerHeroData>
{
    /// <summary>
    /// The constructor overwrites this value; GetAt maps to player hero id order in the lookup
    /// table.
    /// </summary>
    private SortParameter sortParameter = SortParameter.GetAt;
    /// <summary>
    /// Built lazily on the first Compare and kept for the comparer's lifetime, so sortParameter
    /// must already be set by then, which the constructor ensures.
    /// </summary>
    private List<System.Comparison<Niku.Models.Data.PlayerHeroData>> _comparisons;

    public PlayerHeroDataComparer(SortParameter sortParameter)
    {
        this.sortParameter = sortParameter;
    }

    static private Dictionary<SortParameter, System.Comparison<Niku.Models.Data.PlayerHeroData>> _sortParamComparerDict = null;
    static private Dictionary<SortParameter, System.Comparison<Niku.Models.Data.PlayerHeroData>> sortParamComparerDict
    {
        get {
            // Shared by all instances and filled on first use; each entry maps a sort parameter to
            // the comparison placed first in the chain.
            return _sortParamComparerDict ?? (_sortParamComparerDict = new Dictionary<SortParameter, System.Comparison<Niku.Models.Data.PlayerHeroData>>() {
                { SortParameter.Favorite, CompareByFavorite }
                , { SortParameter.Level, CompareByLevel }
                , { SortParameter.Rarity, CompareByRarity }
                , { SortParameter.HeroAttribute, CompareByAttribute }
                , { SortParameter.Hp, CompareByHp }
                , { SortParameter.Attack, CompareByAttack }
                , { SortParameter.Kizuna, CompareByKizuna }
                , { SortParameter.Combo, CompareByComboId }
                , { SortParameter.GetAt, CompareByPlayerHeroId }
                , { SortParameter.Ability, CompareByAbilityId }
                , { SortParameter.HeroGroup, CompareByCategory }
                , { SortParameter.HeroNo, CompareByCardNumber }
                , { SortParameter.Speed, CompareBySpeed }
                , { SortParameter.Equipment, CompareByEquipment }
                , { SortParameter.ReflectAndPierce, CompareByReflectAndPierce }
            });
        }
    }

    List<System.Comparison<Niku.Models.Data.PlayerHeroData>> comparisons {
        get {
            // When the parameter is GetAt, player hero id appears both first and last, and the
            // repeat only runs if the ids tie.
            return _comparisons ?? (_comparisons = new List<System.Comparison<Niku.Models.Data.PlayerHeroData>>() {
                GetFirstComparison()
                , CompareByAttribute
                , CompareByRarity
                , CompareByHeroId
                , CompareByPlayerHeroId
            });
        }
    }

    public int Compare(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB) {
        var result = CompareInner (dataA, dataB, comparisons);
        return result;
    }

    private int CompareInner(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB, List<System.Comparison<Niku.Models.Data.PlayerHeroData>> comparisons) {
        var result = 0;
        // Walks the chain in order and stops at the first comparison that tells the pair apart; if
        // every one returns 0, the pair counts as equal.
        foreach (System.Comparison<Niku.Models.Data.PlayerHeroData> compare in comparisons) {
            result = compare (dataA, dataB);
            if (result != 0) {
                break;
            }
        }
        // Clamping keeps just the sign. With level 10 for A and 47 for B, CompareByLevel gives 37,
        // which is clamped to 1, so A sorts after B.
        return Mathf.Clamp (result, -1, 1);
    }

    private System.Comparison<Niku.Models.Data.PlayerHeroData> GetFirstComparison() {
        System.Comparison<Niku.Models.Data.PlayerHeroData> first = CompareByPlayerHeroId;
        // A parameter with no entry, such as UserLoginDate or HeroCategory, falls back to player
        // hero id order.
        if (sortParamComparerDict.ContainsKey(sortParameter)) {
            first = sortParamComparerDict [sortParameter];
        }
        return first;
    }

    static internal int CompareByFavorite(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB) {
        // Protected heroes come first: if B is protected and A is not, the result is 1, placing A
        // after B.
        return (dataB.isProtected ? 1 : 0) - (dataA.isProtected ? 1 : 0);
    }

    static internal int CompareByEquipment(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB) {
        return dataB.equipmentItemList.Count - dataA.equipmentItemList.Count;
    }

    static internal int CompareByReflectAndPierce(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB) {
        // Descending by the attack type value in the hero's master data.
        return dataB.heroData.attackType - dataA.heroData.attackType;
    }

    static internal int CompareByExp(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB) {
        // A hero with isNatigron set sorts ahead of one without it; experience decides only when
        // both flags match.
        if (dataB.isNatigron ^ dataA.isNatigron) {
            return (dataB.isNatigron ? 1 : 0) - (dataA.isNatigron ? 1 : 0);
        }
        // Equal experience and equal attribute fall back to ascending card number. Equal
        // experience with different attributes returns 0 and leaves the tie to later comparisons
        // in the chain.
        if ((dataB.trainEarnExp == dataA.trainEarnExp) && (dataB.heroAttribute == dataA.heroAttribute)) {
            return dataA.cardNumber - dataB.cardNumber;
        }
        return dataB.trainEarnExp - dataA.trainEarnExp;
    }

    static internal int CompareByPrice(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB) {
        // Same shape as CompareByExp, keyed on isIwao and the master data price.
        if (dataB.isIwao ^ dataA.isIwao) {
            return (dataB.isIwao ? 1 : 0) - (dataA.isIwao ? 1 : 0);
        }
        if ((dataB.heroData.price == dataA.heroData.price) && (dataB.heroAttribute == dataA.heroAttribute)) {
            return dataA.cardNumber - dataB.cardNumber;
        }
        return dataB.heroData.price - dataA.heroData.price;
    }

    static internal int CompareByLevel(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB) {
        return dataB.level - dataA.level;
    }

    static internal int CompareByRarity(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB) {
        return dataB.rarity - dataA.rarity;
    }

    static internal int CompareByAttribute(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB) {
        // Ascending by the attribute's enum value, unlike the stat comparisons here, which run
        // descending by subtracting A from B.
        return (int)dataA.heroAttribute - (int)dataB.heroAttribute;
    }

    static internal int CompareByHp(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB) {
        return dataB.hp - dataA.hp;
    }

    static internal int CompareByAttack(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB) {
        return dataB.attack - dataA.attack;
    }

    static internal int CompareByKizuna(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB) {
        return dataB.kizuna - dataA.kizuna;
    }

    static internal int CompareByComboId(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB) {
        return dataB.comboData.id - dataA.comboData.id;
    }

    static internal int CompareByPlayerHeroId(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB) {
        // Calls CompareTo with B's id first, giving descending id order.
        return (dataB.id.CompareTo (dataA.id));
    }

    static internal int CompareByAbilityId(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB) {
        return dataA.sortAbilityOrder - dataB.sortAbilityOrder;
    }

    static internal int CompareByCategory(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB) {
        return (int)dataA.heroCategory - (int)dataB.heroCategory;
    }

    static internal int CompareByCardNumber(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB) {
        return dataA.cardNumber - dataB.cardNumber;
    }

    static internal int CompareByHeroId(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB) {
        return dataA.heroId - dataB.heroId;
    }

    static internal int CompareBySpeed(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB) {
        return dataB.speed - dataA.speed;
    }

    static internal int CompareByHeroCategory(Niku.Models.Data.PlayerHeroData dataA, Niku.Models.Data.PlayerHeroData dataB)
    {
        return (int)dataA.heroCategory - (int)dataB.heroCategory;
    }
}
