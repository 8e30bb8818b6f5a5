/*
 * Builds hero and friend lists for the ability screens, filtered or grouped by ability category,
 * alongside the usual master-data lookups by id. The public grid methods each pick a list of
 * category ids and pass it to one of two private builders. The lists are the active refine
 * selection, that selection topped up with the rest, or every category in priority order. The
 * builders walk each category's ability groups and emit one row per group that at least one hero
 * holds. The remaining methods keep only heroes or friends whose abilities cover every active
 * category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;
using UnityEngine;

namespace Niku.Models.Data
{
    [Serializable]
    public class AbilityInfoMapData : AbilityInfoMapDataGenerated
    {
        /// <summary>
        /// Stores the rows in the master data manager indexed by id; GetDataById and GetDataList
        /// read back what was stored here.
        /// </summary>
        public static void SetDataList(List<AbilityInfoMapData> dataList)
        {
            masterDataManager.SetDataListById(dataList);
        }

        public static AbilityInfoMapData GetDataById(int id)
        {
            return masterDataManager.GetDataById<AbilityInfoMapData>(id);
        }

        public static List<AbilityInfoMapData> GetDataList()
        {
            return masterDataManager.GetIdDataList<AbilityInfoMapData>();
        }

        /// <summary>
        /// 選択済みのカテゴリにすべて適用されているキャラを検索する
        /// お気に入りボタン用
        /// </summary>
        public static List<HeroAbilityGridContainer.GridParameter> GetHeroGridList(List<PlayerHeroData> playerHeroList)
        {
            var activedCategoryList = RefineParameterExtension.GetActivedRefineList();
            // Only the selected categories are passed, so groups of unselected categories produce
            // no rows at all.
            return GetHeroGridParameter(playerHeroList, activedCategoryList);
        }

        /// <summary>
        /// お手伝いキャラをその他に回して表示するのに使う
        /// </summary>
        public static List<HeroAbilityGridContainer.GridParameter> GetHeroAbilityGridList(List<PlayerHeroData> playerHeroList)
        {
            var activedCategoryList = RefineParameterExtension.GetActivedRefineList();
            // Appends each index from 0 below refineCount that is not already selected, after the
            // selected ones. Selected categories' rows therefore come first. For example,
            // selection [2] with refineCount 4 becomes [2, 0, 1, 3]. The Contains check keeps a
            // category from being listed twice, which would duplicate its rows.
            for (int i = 0; i < RefineParameterExtension.refineCount; i++)
            {
                if (!activedCategoryList.Contains(i))
                {
                    activedCategoryList.Add(i);
                }
            }

            return GetHeroGridParameter(playerHeroList, activedCategoryList);
        }

        /// <summary>
        /// カテゴリの選択状態に関係なくすべて合致するキャラを検索する
        /// </summary>
        public static List<HeroAbilityGridContainer.GridParameter> GetAllHeroAbilityGridList(List<PlayerHeroData> playerHeroList)
        {
            // Ignores the current selection entirely and uses every category id in priority order.
            var allCategoryList = GetAllCategory();
            return GetHeroGridParameter(playerHeroList, allCategoryList);
        }

        /// <summary>
        /// Row order follows the category list, then the group order that GetGroupListByCategoryId
        /// returns. A hero with abilities in several groups appears in several rows. Groups no hero
        /// holds are skipped, so an empty hero list or category list gives an empty result.
        /// </summary>
        private static List<HeroAbilityGridContainer.GridParameter> GetHeroGridParameter(List<PlayerHeroData> heroList, List<int> activedCategory)
        {
            var sortedParameterList = new List<HeroAbilityGridContainer.GridParameter>();
            foreach (var category in activedCategory)
            {
                foreach (var groupData in AbilityGroupData.GetGroupListByCategoryId(category))
                {
                    // FindAll keeps heroList's order within each row; a hero matches if any one of
                    // its abilities is in the group.
                    var data = heroList.FindAll(
                        aData => aData.abilityInfos.Exists(
                            anAbilityInfo => anAbilityInfo.groupId == groupData.id));
                    if (data.Count > 0)
                    {
                        sortedParameterList.Add(new HeroAbilityGridContainer.GridParameter(data, groupData.name));
                    }
                }
            }

            return sortedParameterList;
        }

        //選択済みのカテゴリにすべて適用されているキャラを検索する
        public static List<PlayerHeroData> GetDataByHavingAllSelectedCategory(List<PlayerHeroData> heroIdList)
        {
            // An empty selection makes TrueForAll true for every hero, so the result is then a new
            // list holding every input hero.
            var activedCategoryList = RefineParameterExtension.GetActivedRefineList();
            var newHeroList = new List<PlayerHeroData>();
            for (int heroCount = 0; heroCount < heroIdList.Count; heroCount++)
            {
                // A hero is kept only if it has at least one ability in each active category. For
                // example, active [1, 3] against hero categories {1, 2} drops the hero because
                // category 3 is missing.
                if (activedCategoryList.TrueForAll(aCategory => heroIdList[heroCount].abilityInfos.Exists(anInfo => anInfo.categoryId == aCategory)))
                {
                    newHeroList.Add(heroIdList[heroCount]);
                }
            }

            return newHeroList;
        }

        /// <summary>
        /// ヘルパーをフレンドにそのまま切替える
        /// </summary>
        public static List<FriendData> GetFriendDataByHavingAllSelectedCategory(List<FriendData> friendList)
        {
            // Same every-category test as the hero version, applied to each friend's leader hero;
            // with no active category every friend is kept.
            var activedCategory = RefineParameterExtension.GetActivedRefineList();
            var newFriendList =
                friendList.FindAll(
                    aData =>
                        activedCategory.TrueForAll(
                            aCategory =>
                                aData.leaderPlayerHero.abilityInfos.Exists(anInfo => anInfo.categoryId == aCategory)));

            return newFriendList;
        }

        #region フレンド一覧のソート

        /// <summary>
        /// 選択済みのカテゴリにすべて適用されているキャラを検索する
        /// お気に入りボタン用
        /// </summary>
        public static List<AbstractOtherPlayerListPageScene.AbilityGrid> GetFriendAbilityGridList(List<PlayerHelperData> heroList)
        {
            var activedCategoryList = RefineParameterExtension.GetActivedRefineList();

            // Only under the Ability sort are unselected categories appended, in priority order
            // after the selected ones. Any other sort leaves just the selected categories, so
            // heroes outside them are not shown.
            if (FriendListSortFilteringManager.instance.sortParameter == SortParameter.Ability)
            {
                foreach (var category in AbilityCategoryData.GetDataPriorityList())
                {
                    Debug.Log("<color=red>------------------------</color>" + category.id + category.name + "<color=red>------------------------</color>");
                    if (!activedCategoryList.Contains(category.id))
                    {
                        activedCategoryList.Add(category.id);
                    }
                }
            }

            return GetFriendAbilityGrid(heroList, activedCategoryList);
        }

        /// <summary>
        /// カテゴリの選択状態に関係なくすべて合致するキャラを検索する
        /// </summary>
        public static List<AbstractOtherPlayerListPageScene.AbilityGrid> GetAllFriendAbilityGridList(List<PlayerHelperData> heroList)
        {
            var allCategoryList = GetAllCategory();
            return GetFriendAbilityGrid(heroList, allCategoryList);
        }

        /// <summary>
        /// Same grouping as GetHeroGridParameter, but a helper matches through the abilities of its
        /// leader hero.
        /// </summary>
        private static List<AbstractOtherPlayerListPageScene.AbilityGrid> GetFriendAbilityGrid(List<PlayerHelperData> heroList, List<int> activedCategory)
        {
            var sortedParameterList = new List<AbstractOtherPlayerListPageScene.AbilityGrid>();
            foreach (var category in activedCategory)
            {
                foreach (var groupData in AbilityGroupData.GetGroupListByCategoryId(category))
                {
                    var data = heroList.FindAll(
                        aData => aData.leaderPlayerHero.abilityInfos.Exists(
                            anAbilityInfo => anAbilityInfo.groupId == groupData.id));
                    if (data.Count > 0)
                    {
                        sortedParameterList.Add(new AbstractOtherPlayerListPageScene.AbilityGrid(data, groupData.name));
                    }
                }
            }

            return sortedParameterList;
        }

        #endregion

        /// <summary>
        /// Category ids in the order GetDataPriorityList returns, so the full grids follow priority
        /// order.
        /// </summary>
        private static List<int> GetAllCategory()
        {
            return AbilityCategoryData.GetDataPriorityList().Select(f => f.id).ToList();
        }
    }
}
