/*
 * Gives hero-list managers a two-step pipeline. A sort supplied by the subclass runs first, then
 * the result is narrowed to heroes whose attribute is in the selected set held by the base class.
 */
using UnityEngine;
using Niku.Models.Data;
using System.Collections.Generic;

public abstract class AbstractHeroSortFilteringManager : AbstractSortFilteringManager
{
    #region インスタンス

    public List<PlayerHeroData> SortFilteringPlayerHeroDataList(List<PlayerHeroData> playerHeroDataList)
    {
        var sortedList = SortPlayerHeroDataList (playerHeroDataList);

        var filteringdList = SortAttributePlayerHeroDataList (sortedList);

        return filteringdList;
    }

    public List<PlayerHeroData> SortAttributePlayerHeroDataList(List<PlayerHeroData> playerHeroDataList)
    {
        var list = new List<PlayerHeroData>();

        // The attributeSet getter rebuilds the set from settings on every access, so it is read
        // once here. If no attribute is selected, the set is empty and the returned list is empty.
        var attributeSet = this.attributeSet;
        for (int i = 0; i < playerHeroDataList.Count; i++)
        {
            if (attributeSet.Contains(playerHeroDataList[i].heroAttribute))
            {
                list.Add (playerHeroDataList [i]);
            }
        }

        return list;
    }

    protected abstract List<PlayerHeroData> SortPlayerHeroDataList (List<PlayerHeroData> playerHeroDataList);

    #endregion
}
