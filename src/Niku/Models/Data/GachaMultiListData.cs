/*
 * Collects the gacha groups offered together: payment groups, bonus groups and groups built from
 * step details. It answers lookups by group number and by single or multi draw. gachaGroupDataList
 * merges the three sources once and sorts them by their first gacha's priority, while
 * gachaDataList flattens that list on each read. stepGroup rebuilds step groups from step on every
 * access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class GachaMultiListData : GachaMultiListDataGenerated
    {
        public GachaMultiListData()
        {
            payment = new List<GachaGroupData>();
            bonus = new List<GachaGroupData>();
        }

        public GachaData GetFriendGachaData(int amount)
        {
            // Finds a Friend-type gacha with the given amount, and otherwise falls back to the
            // first normal gacha. normal must have at least one entry.
            var gachaData = normal.Find(aData => aData.gachaTypeEnum == GachaData.Type.Friend && aData.amount == amount);
            gachaData = gachaData != null ? gachaData : normal[0];
            return gachaData;
        }

        public GachaData friendGachaData
        {
            get{ return GetFriendGachaData(1); }
        }

        /// <summary>
        /// ステップガチャグループ生成
        /// </summary>
        List<GachaGroupData> stepGroup
        {
            get
            {
                var groupList = new List<GachaGroupData>();
                if (step != null)
                {
                    for (int i = 0; i < step.Count; i++)
                    {
                        // Steps with no mapped gachas, or with no step due, produce no group.
                        if (step[i].totalSteps > 0 && step[i].currentMapData != null)
                        {
                            // New GachaGroup Data
                            var groupData = new GachaGroupData();
                            groupData.gachas = new List<GachaData>();
                            groupData.gachaStepDetailData = step[i];
                            // Gacha steps
                            // Set group number with step gacha
                            groupData.gachas.AddRange(step[i].stepGachas);
                            // The group takes its number from the step that is due, so lookups by
                            // that number can find it.
                            groupData.gachaGroupNumber = step[i].currentGachaData.gachaGroupNumber;
                            // add NEW group data
                            groupList.Add(groupData);
                        }
                    }
                }
                return groupList;
                
            }
        }

        private List<GachaGroupData> _gachaGroupDataList;

        public List<GachaGroupData> gachaGroupDataList 
        {
            get
            {
                if (_gachaGroupDataList == null)
                {
                    _gachaGroupDataList = new List<GachaGroupData>();
                    _gachaGroupDataList.AddRange(payment);
                    _gachaGroupDataList.AddRange(bonus);
                    // The merged list is cached after its first build, so step progress made later
                    // is not reflected in it.
                    _gachaGroupDataList.AddRange(stepGroup);

                    // Each group needs at least one gacha, since the sort reads gachas[0]. Higher
                    // priority comes first.
                    _gachaGroupDataList.Sort((dataA, dataB) => dataB.gachas[0].priority - dataA.gachas[0].priority);
                }

                return _gachaGroupDataList;
            }
        }

        /// <summary>
        /// SetGachaWindowParameters()で検索しやすいように作っているだけのデータ
        /// 一般表示用には使わないで
        /// </summary>
        /// <value>The gacha data list.</value>
        public List<GachaData> gachaDataList
        {
            get
            {
                var result = new List<GachaData>();
                // Built anew on each read by joining the groups' gachas in group order.
                gachaGroupDataList.ForEach(aData => result.AddRange(aData.gachas));
                return result;
            }
        }

        public GachaData GetGachaDataByGroupNumber(int gachaGroupNumber, bool isMulti)
        {
            // For group 7 holding amounts 1 and 10, isMulti true picks the amount-10 entry and
            // false picks the amount-1 entry.
            var listByGroup = gachaDataList.FindAll(aData => aData.gachaGroupNumber == gachaGroupNumber);

            var gachaData = listByGroup.Find(aData => (aData.amount > 1) == isMulti);

            // When no entry matches the draw count, a normal group falls back to its first entry.
            // A step group instead returns its due step gacha from a freshly built stepGroup. A
            // group number with no entries gives null.
            if (gachaData == null && listByGroup.Count > 0){
                    if (!listByGroup [0].isStepGacha) {
                        gachaData = listByGroup [0];
                    } else {
                        gachaData = stepGroup.Find (
                            stepAData => stepAData.gachas.Exists(aGacha => aGacha.gachaGroupNumber == gachaGroupNumber)).gachaStepDetailData.currentGachaData;
                    }
            }

            return gachaData;
        }
    }
}
