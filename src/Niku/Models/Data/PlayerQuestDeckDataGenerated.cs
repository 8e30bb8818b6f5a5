/*
 * Holds one quest deck: a masked integer id and a list of Int64 player hero ids under the JSON key
 * player_hero_ids. The id is XOR-masked with IntShieldValue on set and unmasked on get, with 0 and
 * IntShieldValue stored unchanged. The hero id list is kept by reference without masking. Null and
 * isNull use the null object from PlayerQuestDeckData.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Newtonsoft.Json;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    // このファイルは自動生成ツールにより自動的に生成されています
    [System.Serializable]
    public abstract class PlayerQuestDeckDataGenerated : AbstractEntity, IdentifiableEntity, PlayerQuestDeckDataEntity
    {
        
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147L;
        
        protected Int32 _id;
        /// <summary>
        /// This list is null until assigned and is never copied by the property.
        /// </summary>
        protected List<Int64> _playerHeroIds;
        
        public PlayerQuestDeckDataGenerated()
        {
        }
        
        [JsonProperty("id")]
        public virtual Int32 id
        {
            get
			{
				// A stored 0 or IntShieldValue is returned unchanged, and anything else is XORed
				// back, so every id round-trips.
				return ( _id == 0 || _id == IntShieldValue ) ? _id : ( _id ^ IntShieldValue );
			}
            set
			{
				_id = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("player_hero_ids")]
        public virtual List<Int64> playerHeroIds
        {
            get
			{
				return _playerHeroIds;
			}
            set
			{
				_playerHeroIds = value;
			}
        }
        
        public static new PlayerQuestDeckData Null
        {
            get
			{
				// The new keyword hides the base class's Null member.
				return PlayerQuestDeckData.GetNullObject<PlayerQuestDeckData>();
			}
        }
        
        public new bool isNull
        {
            get
			{
				// True when == finds this instance equal to the object Null returns.
				return ( this == Null );
			}
        }
        
        void aotCompilerHint()
        {
			// 他ライブラリで Dictionary を使う箇所が AOT コンパイラで issue が起きるので、ここでコンパイルしている。（実際は不必要な）
			new SortedDictionary<Int32, PlayerQuestDeckData>().Clear();
			new SortedDictionary<String, PlayerQuestDeckData>().Clear();
        }
    }
}
