/*
 * Holds the smallest player record: id, name, rank and player code, each mapped to a JSON key. The
 * three integers are XOR-masked with IntShieldValue on set and unmasked on get, and 0 and
 * IntShieldValue pass through unchanged. Name is stored as given. Null and isNull follow the
 * null-object pattern through PlayerMinimumData.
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
    public abstract class PlayerMinimumDataGenerated : AbstractEntity, IdentifiableEntity, PlayerMinimumDataEntity
    {
        
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147L;
        
        protected Int32 _id;
        /// <summary>
        /// This is a plain reference that is not masked, and it is null until assigned.
        /// </summary>
        protected String _name;
        protected Int32 _rank;
        protected Int32 _playerCode;
        
        public PlayerMinimumDataGenerated()
        {
        }
        
        [JsonProperty("id")]
        public virtual Int32 id
        {
            get
			{
				// For example, setting id to 7 stores 7 ^ IntShieldValue, and reading XORs again
				// to return 7.
				return ( _id == 0 || _id == IntShieldValue ) ? _id : ( _id ^ IntShieldValue );
			}
            set
			{
				_id = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("name")]
        public virtual String name
        {
            get
			{
				return _name;
			}
            set
			{
				_name = value;
			}
        }
        
        [JsonProperty("rank")]
        public virtual Int32 rank
        {
            get
			{
				return ( _rank == 0 || _rank == IntShieldValue ) ? _rank : ( _rank ^ IntShieldValue );
			}
            set
			{
				// Rank uses the same masking as id, so a rank of 0 is stored as 0 and reads back
				// as 0.
				_rank = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("player_code")]
        public virtual Int32 playerCode
        {
            get
			{
				return ( _playerCode == 0 || _playerCode == IntShieldValue ) ? _playerCode : ( _playerCode ^ IntShieldValue );
			}
            set
			{
				// Equal player codes give equal masked fields, but comparing the masked fields
				// does not keep the numbers' order.
				_playerCode = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        public static new PlayerMinimumData Null
        {
            get
			{
				return PlayerMinimumData.GetNullObject<PlayerMinimumData>();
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
			new SortedDictionary<Int32, PlayerMinimumData>().Clear();
			new SortedDictionary<String, PlayerMinimumData>().Clear();
        }
    }
}
