/*
 * Holds one medal exchange history record as four integers that are read from and written to JSON
 * under snake_case keys. Each integer property keeps its backing field XOR-masked with
 * IntShieldValue, so the field holds the plain number only when it is 0 or the mask itself;
 * reading applies the same XOR to get the number back. Null asks PlayerMedalExchangeHistoryData
 * for its null object, and isNull compares this instance against that object.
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
    public abstract class PlayerMedalExchangeHistoryDataGenerated : AbstractEntity, IdentifiableEntity, PlayerMedalExchangeHistoryDataEntity
    {
        
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147L;
        
        /// <summary>
        /// These fields hold masked values, so subclass code that reads them directly sees the
        /// XORed form; use the properties to get plain numbers.
        /// </summary>
        protected Int32 _id;
        protected Int32 _playerId;
        protected Int32 _medalExchangeItemId;
        protected Int32 _amount;
        
        public PlayerMedalExchangeHistoryDataGenerated()
        {
        }
        
        [JsonProperty("id")]
        public virtual Int32 id
        {
            get
			{
				// A stored 0 or IntShieldValue comes back unchanged, and any other stored value is
				// XORed back. The setter never produces those two stored values from any other
				// input, so every value round-trips: set 5, the field holds 5 ^ IntShieldValue,
				// and the getter returns 5.
				return ( _id == 0 || _id == IntShieldValue ) ? _id : ( _id ^ IntShieldValue );
			}
            set
			{
				// 0 is left unmasked so that a field still at its default reads back as 0.
				// IntShieldValue is left as is because masking it would give 0, which would then
				// read back as 0.
				_id = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("player_id")]
        public virtual Int32 playerId
        {
            get
			{
				return ( _playerId == 0 || _playerId == IntShieldValue ) ? _playerId : ( _playerId ^ IntShieldValue );
			}
            set
			{
				_playerId = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("medal_exchange_item_id")]
        public virtual Int32 medalExchangeItemId
        {
            get
			{
				return ( _medalExchangeItemId == 0 || _medalExchangeItemId == IntShieldValue ) ? _medalExchangeItemId : ( _medalExchangeItemId ^ IntShieldValue );
			}
            set
			{
				_medalExchangeItemId = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("amount")]
        public virtual Int32 amount
        {
            get
			{
				return ( _amount == 0 || _amount == IntShieldValue ) ? _amount : ( _amount ^ IntShieldValue );
			}
            set
			{
				_amount = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        /// <summary>
        /// The new keyword hides the base class's Null, so code that holds this object through a
        /// base type gets the base member instead.
        /// </summary>
        public static new PlayerMedalExchangeHistoryData Null
        {
            get
			{
				return PlayerMedalExchangeHistoryData.GetNullObject<PlayerMedalExchangeHistoryData>();
			}
        }
        
        /// <summary>
        /// True when == finds this instance equal to the object Null returns. Like Null, this hides
        /// the base isNull.
        /// </summary>
        public new bool isNull
        {
            get
			{
				return ( this == Null );
			}
        }
        
        void aotCompilerHint()
        {
			// 他ライブラリで Dictionary を使う箇所が AOT コンパイラで issue が起きるので、ここでコンパイルしている。（実際は不必要な）
			new SortedDictionary<Int32, PlayerMedalExchangeHistoryData>().Clear();
			new SortedDictionary<String, PlayerMedalExchangeHistoryData>().Clear();
        }
    }
}
