/*
 * Indexes per-hero dialogue rows by a composite string key made from heroId and serif type, so
 * lookups need no numeric id. SetDataList builds each row's key through the same GetKey that
 * GetDataByHeroIdSerifType uses, which is what lets registration and lookup meet.
 */
using Valtetec.Models.Data;
// Generated from CsSpreadSheetGenerator's Data.txt
namespace Niku.Models.Data {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// HeroSerifDataの定義．
    /// │ヒーロー固有セリフ [無し]
    /// </summary>

    [Serializable]
    public class HeroSerifData : HeroSerifDataGenerated {
        /// <summary>
        /// Name of the string index that both registration and lookup use.
        /// </summary>
        const string KeyName = "HeroId_Type";

		/// <summary>
		/// Kept as the raw int type column; GetKey writes the number, not the member name.
		/// </summary>
		public enum Type {
			None        = 0,
		    BattleStart = 1,
		    BattleWin   = 2,
		    ComboInvoke = 3,		    
		};
		
        //================================================================================
        //================= Accessors ====================================================
        //================================================================================
        string key { get { return GetKey(this.heroId, this.typeEnum); } }

        /// <summary>
        /// Hero 42 with BattleWin gives "42_2"; two rows with the same hero and type produce the
        /// same key.
        /// </summary>
        static string GetKey(int heroId, Type type) { return string.Format("{0}_{1}", heroId, (int)type); }
        //================================================================================
        //================= Static Methods ===============================================
        //================================================================================
        public static void  SetDataList       (List<HeroSerifData> dataList) {
            masterDataManager .SetDataListByStrKey(KeyName, dataList, (HeroSerifData aData) => { return aData.key; }  );
        }
        public static HeroSerifData GetDataByHeroIdSerifType(int heroId, Type type) { return masterDataManager    .GetDataByStrKey     <HeroSerifData>(KeyName, GetKey(heroId, type)     ); }
        /// <summary>
        /// Lists through the string-key index rather than an id list.
        /// </summary>
        public static List<HeroSerifData> GetDataList  () { return masterDataManager    .GetStrKeyDataList  <HeroSerifData>(KeyName                  ); }

        //================================================================================
        //================= Variable Accessors ===========================================
        //================================================================================
        public Type typeEnum { get { return (Type)this.type; } }
    }
}
