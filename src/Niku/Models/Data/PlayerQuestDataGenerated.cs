/*
 * Holds one player quest record: a masked id and quest id, plus a received flag under the JSON key
 * is_received. The integers are XOR-masked with IntShieldValue on set and unmasked on get, with 0
 * and IntShieldValue passed through unchanged. The flag is stored plainly. Null and isNull use the
 * null object from PlayerQuestData.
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
    public abstract class PlayerQuestDataGenerated : AbstractEntity, IdentifiableEntity, PlayerQuestDataEntity
    {
        
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147L;
        
        protected Int32 _id;
        protected Int32 _questId;
        /// <summary>
        /// This flag is not masked and defaults to false.
        /// </summary>
        protected Boolean _isReceived;
        
        public PlayerQuestDataGenerated()
        {
        }
        
        [JsonProperty("id")]
        public virtual Int32 id
        {
            get
			{
				return ( _id == 0 || _id == IntShieldValue ) ? _id : ( _id ^ IntShieldValue );
			}
            set
			{
				_id = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("quest_id")]
        public virtual Int32 questId
        {
            get
			{
				// For example, a quest id of 12 is held as 12 ^ IntShieldValue and read back as
				// 12, while 0 stays 0.
				return ( _questId == 0 || _questId == IntShieldValue ) ? _questId : ( _questId ^ IntShieldValue );
			}
            set
			{
				_questId = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        /// <summary>
        /// The JSON text for is_received is read and written through BoolConverter instead of the
        /// serializer's default boolean handling.
        /// </summary>
        [JsonConverter(typeof(BoolConverter))]
        [JsonProperty("is_received")]
        public virtual Boolean isReceived
        {
            get
			{
				return _isReceived;
			}
            set
			{
				_isReceived = value;
			}
        }
        
        public static new PlayerQuestData Null
        {
            get
			{
				return PlayerQuestData.GetNullObject<PlayerQuestData>();
			}
        }
        
        public new bool isNull
        {
            get
			{
				// Compares this instance with the object Null returns by using ==.
				return ( this == Null );
			}
        }
        
        void aotCompilerHint()
        {
			// 他ライブラリで Dictionary を使う箇所が AOT コンパイラで issue が起きるので、ここでコンパイルしている。（実際は不必要な）
			new SortedDictionary<Int32, PlayerQuestData>().Clear();
			new SortedDictionary<String, PlayerQuestData>().Clear();
        }
    }
}
