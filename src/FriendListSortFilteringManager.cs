/*
 * Holds sort and filter state for the friend list page, with its own storage keys and a login-date
 * default. DoSortFiltering copies and sorts the friends with FriendDataComparer, then keeps those
 * whose leader hero's attribute is selected. When refinement is on, it narrows the list further
 * through AbilityInfoMapData.
 */
using System.Collections.Generic;
using Niku.Models.Data;

/// <summary>
/// FriendListページヒーロー選択状態管理クラス
/// </summary>
public class FriendListSortFilteringManager : AbstractSortFilteringManager
{
    /// <summary>
    /// Resolves the shared instance through SingletonContainer on each access; GetInstance returns
    /// it for SortFilteringMode.FriendList.
    /// </summary>
    public static FriendListSortFilteringManager instance{ get { return SingletonContainer.GetInstance<FriendListSortFilteringManager>(); } }

    protected override string sortParameterKey{
        get{
            return "niku_friend_sort_parameter";
        }
    }

    protected override string sortAttributeKeyFormat{
        get{
            return "niku_friend_sort_attribute_{0}";
        }
    }

    protected override SortParameter defaultSortParameter{
        get{
            return SortParameter.UserLoginDate;
        }
    }

    /// <summary>
    /// The base class calls this once per instance and caches the result in
    /// selectableSortParameterList.
    /// </summary>
    protected override List<SortParameter> GetSelectableSortParameterList(){
        var result = new List<SortParameter>(){
            SortParameter.UserLoginDate,
            SortParameter.HeroAttribute,
            SortParameter.Level,
            SortParameter.Hp,
            SortParameter.Attack,
            SortParameter.Speed,
            SortParameter.Combo,
            SortParameter.Kizuna,
            SortParameter.Ability,
            SortParameter.HeroCategory,
            SortParameter.UserRank,
            SortParameter.Rarity,
            SortParameter.Equipment,
            SortParameter.ReflectAndPierce
        };

        return result;
    }

    /// <summary>
    /// ソート・フィルタリングを行う
    /// </summary>
    /// <param name="friendDataList">フレンドリスト</param>
    public List<FriendData> DoSortFiltering(List<FriendData> friendDataList)
    {
        List<FriendData> sortedDataList = SortFriendDataList(friendDataList);
        // Filtering runs after sorting and keeps relative order, so the output stays sorted.
        List<FriendData> filteringdList = FilteringFriendDataList(sortedDataList);
        if (RefineParameterExtension.isRefineOn)
        {
            filteringdList = AbilityInfoMapData.GetFriendDataByHavingAllSelectedCategory(filteringdList);
        }
        return filteringdList;
    }

    /// <summary>
    /// リーダーヒーローの属性でフィルタリングする
    /// </summary>
    private List<FriendData> FilteringFriendDataList(List<FriendData> playerHeroDataList)
    {
        var list = new List<FriendData>();

        var attributeSet = this.attributeSet;
        foreach (FriendData friendData in playerHeroDataList)
        {
            // Only the leader hero's attribute is tested, so a friend is kept exactly when that
            // one attribute is selected.
            if (attributeSet.Contains(friendData.leaderPlayerHero.heroAttribute))
            {
                list.Add(friendData);
            }
        }

        return list;
    }

    /// <summary>
    /// 選択中のソートパラメータでソートする
    /// </summary>
    protected List<FriendData> SortFriendDataList(List<FriendData> playerHeroDataList)
    {
        // Sorts a copy and leaves the caller's list untouched. List.Sort is not stable, so pairs
        // the comparer reports as equal may change order.
        List<FriendData> result = new List<FriendData>(playerHeroDataList);
        result.Sort(new FriendDataComparer(sortParameter));
        return result;
    }
}
