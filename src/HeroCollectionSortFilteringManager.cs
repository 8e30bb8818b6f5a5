/*
 * Supplies the hero collection page's storage keys, its selectable sort options and a card-number
 * default. It also implements the sort step of the base pipeline with PlayerHeroDataComparer.
 */
using UnityEngine;
using Niku.Models.Data;
using System.Collections.Generic;

/// <summary>
/// HeroCollectionページ　ヒーロー選択状態管理クラス
/// </summary>
public class HeroCollectionSortFilteringManager : AbstractHeroSortFilteringManager
{
    /// <summary>
    /// Returned by GetInstance for SortFilteringMode.HeroCollection.
    /// </summary>
    public static HeroCollectionSortFilteringManager instance{ get { return SingletonContainer.GetInstance<HeroCollectionSortFilteringManager>(); } }

    protected override string sortParameterKey{
        get{
            return "niku_collection_sort_parameter";
        }
    }

    protected override string sortAttributeKeyFormat{
        get{
            return "niku_collection_sort_attribute_{0}";
        }
    }

    protected override SortParameter defaultSortParameter{
        get{
            // Used when no sort parameter has been saved under this page's key.
            return SortParameter.HeroNo;
        }
    }

    protected override List<SortParameter> GetSelectableSortParameterList(){
        var result = new List<SortParameter>(){
            SortParameter.Rarity,
            SortParameter.HeroAttribute,
            SortParameter.Hp,
            SortParameter.Attack,
            SortParameter.Combo,
            SortParameter.Ability,
            SortParameter.HeroGroup,
            SortParameter.HeroNo,
            SortParameter.ReflectAndPierce
        };

        return result;
    }

    protected override List<PlayerHeroData> SortPlayerHeroDataList(List<PlayerHeroData> playerHeroDataList)
    {
        // Sorting a copy keeps the caller's list unchanged, and the base class's filter step then
        // works on this sorted copy.
        List<PlayerHeroData> result = new List<PlayerHeroData> (playerHeroDataList);
        result.Sort (new PlayerHeroDataComparer (sortParameter));
        return result;
    }
}
