/*
 * Groups gacha records, optionally tied to a step gacha detail, and offers them as a sorted copy
 * built on first use.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Util;
using UnityEngine;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class GachaGroupData : GachaGroupDataGenerated
    {
        public GachaGroupData()
        {
            // Starts with an empty list so gechaList always has something to copy.
            gachas = new List<GachaData>();
        }
        public GachaStepDetailData gachaStepDetailData;

        /// <summary>
        /// ステップガチャのグループかどうか
        /// </summary>
        /// <value><c>true</c> if this instance is step gacha group; otherwise, <c>false</c>.</value>
        public bool isStepGachaGroup { get{ return gachaStepDetailData != null; } }

        private List<GachaData> _gechaList;

        public List<GachaData> gechaList 
        {
            get 
            {
                // Built once from gachas. Later changes to gachas are not seen.
                if (_gechaList == null)
                {
                    _gechaList = new List<GachaData>();
                    _gechaList.AddRange(gachas);

                    _gechaList.Sort((dataA, dataB) =>
                                    {
                                        var rank = 0;
                                        // Sorts by priority, highest first, then by amount, lowest
                                        // first. Priorities 5 and 3 put 5 first; equal priorities
                                        // with amounts 10 and 1 put 1 first.
                                        rank = rank != 0 ? rank : (dataB.priority - dataA.priority);
                                        rank = rank != 0 ? rank : (dataA.amount - dataB.amount);

                                        return rank;
                                    });
                }
                return _gechaList;
            }
        }
    }
}
