/*
 * Gives typed access to hero introduction rows stored by numeric id: SetDataList registers them,
 * GetDataListByType filters them by Initial or Update, and GetAssetBundleNameList turns a filtered
 * set into one asset bundle name per row from its heroId.
 */
using Valtetec.Models.Data;
// Generated from CsSpreadSheetGenerator's Data.txt
namespace Niku.Models.Data {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// HeroIntroductionDataの定義．
    /// │ヒーローの紹介演出設定 [無し]
    /// </summary>

    [Serializable]
    public class HeroIntroductionData : HeroIntroductionDataGenerated {
        /// <summary>
        /// Read through typeEnum, a plain cast of the int type column, so a column value other than
        /// 1 or 2 matches neither member.
        /// </summary>
        public enum Type {
            Initial = 1,
            Update  = 2,
        }

        //================================================================================
        //================= Static Methods ===============================================
        //================================================================================
        public static void  SetDataList       (List<HeroIntroductionData> dataList) { masterDataManager .SetDataListById(dataList);               }
        public static HeroIntroductionData  GetDataById(int  id) { return masterDataManager    .GetDataById        <HeroIntroductionData>(id                ); }
        public static List<HeroIntroductionData> GetDataList  () { return masterDataManager    .GetIdDataList      <HeroIntroductionData>(                  ); }
        public static List<HeroIntroductionData> GetDataListByType(HeroIntroductionData.Type type)
        {
            // Scans the full id list on every call with nothing cached; a type with no rows gives
            // an empty list.
            var dataList = masterDataManager.GetIdDataList<HeroIntroductionData>().FindAll((aData) => aData.typeEnum == type);
            return dataList;
        }

        public static List<String> GetAssetBundleNameList(HeroIntroductionData.Type type)
        {
            var result = new List<String>();
            foreach (var heroIntroductionData in GetDataListByType(type)) {
                // Order follows the filtered list, and two rows for the same hero add the same
                // name twice.
                result.Add(AssetNameHelper.GetHeroFullName(heroIntroductionData.heroId));
            }
            return result;
            
        }

        public HeroIntroductionData.Type typeEnum { get { return (HeroIntroductionData.Type)this.type; } }

        public HeroData heroData { get { return HeroData.GetDataById(this.heroId);  } }
    }
}
