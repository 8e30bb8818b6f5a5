/*
 * Pairs a masked hero id with a JSON text of that hero's item options, which Newtonsoft.Json sets
 * through the properties. Unlike most neighbouring entities, it does not implement IBinaryStream
 * and has no stream methods.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data;


namespace Valtetec.Models.Data {
    [System.Serializable]
    public abstract class SelectPurchaseHeroDataGenerated: AbstractEntity, SelectPurchaseHeroDataEntity {
        const Int32 IntShieldValue = 7327445;
        const Int64 LongShieldValue = 52964169515137147L;
        
        /// <summary>
        /// HEROのマスターID
        /// </summary>
        protected Int32 _heroId;
        
        /// <summary>
        /// HEROのマスターID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("hero_id")]
        public virtual Int32 heroId {
            get { return (_heroId == 0 || _heroId == IntShieldValue) ? _heroId : (_heroId ^ IntShieldValue); }
            // Masks with IntShieldValue on set and unmasks on get, leaving 0 and the mask value
            // itself unchanged.
            set { _heroId = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// 各HEROのアイテム選択オプションが入ったJSONデータ
        /// </summary>
        protected String _itemOptJson;
        
        /// <summary>
        /// 各HEROのアイテム選択オプションが入ったJSONデータ
        /// </summary>
        [Newtonsoft.Json.JsonProperty("item_opt_json")]
        public virtual String itemOptJson {
            // Kept as raw text; nothing in this class parses it.
            get { return _itemOptJson; }
            set { _itemOptJson = value; }
        }
        
        /// <summary>
        /// Placeholder instance from GetNullObject; isNull is true when this instance equals it by
        /// ==.
        /// </summary>
        public static SelectPurchaseHeroData Null {
            get {
                return GetNullObject<SelectPurchaseHeroData>();
            }
        }
        
        public bool isNull {
            get {
                return this == Null;
            }
        }
        
        private void aotCompilerHint(){
            new SortedDictionary<int, SelectPurchaseHeroData>().Clear();
            new SortedDictionary<string, SelectPurchaseHeroData>().Clear();
        }
    }
}
