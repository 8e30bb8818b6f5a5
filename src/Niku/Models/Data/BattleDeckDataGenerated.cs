/*
 * Wraps a list of PlayerHeroData under the JSON key heros. It has no id, no masked integers and no
 * binary read or write. Only JSON or direct assignment fills it.
 */
using System;

namespace Niku.Models.Data
{
    [Serializable]
    public abstract class BattleDeckDataGenerated : AbstractEntity, BattleDeckDataEntity 
    {
        const Int32 IntShieldValue = 7327445;
        const Int64 LongShieldValue = 52964169515137147;
    
        protected System.Collections.Generic.List<PlayerHeroData> _heros;
    
        public BattleDeckDataGenerated()
        {
        }
    
        // heros
        [Newtonsoft.Json.JsonProperty("heros")]
        public virtual System.Collections.Generic.List<PlayerHeroData> heros
        {
            get
            {
                return _heros;
            }
            set
            {
                // Keeps the caller's list reference, so later changes to that list show through
                // heros. The field stays null until something assigns it.
                _heros = value;
            }
        }
        
        /// <summary>
        /// Null returns the placeholder BattleDeckData from AbstractEntity.GetNullObject, and
        /// isNull tests this instance against it with ==.
        /// </summary>
        public static BattleDeckData Null { get { return AbstractEntity.GetNullObject<BattleDeckData>(); } }
        public bool isNull { get { return this == Null; }}

        private void aotCompilerHint()
        {
            // Dictionaryを使ったジェネリック型の手動AOT
            new System.Collections.Generic.SortedDictionary<Int32, BattleDeckData>().Clear();
            new System.Collections.Generic.SortedDictionary<String, BattleDeckData>().Clear();
        }
    }
}
