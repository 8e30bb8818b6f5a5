/*
 * Holds one pickup mission entry that is not yet cleared: a masked integer id plus lists of quest
 * ids and stage ids from the JSON keys quest_ids and stage_ids. Only id goes through the
 * IntShieldValue XOR; the list elements are plain Int32 values held by reference. Null and isNull
 * follow the null-object pattern through PlayerNotClearPickupMissionData.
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
    public abstract class PlayerNotClearPickupMissionDataGenerated : AbstractEntity, IdentifiableEntity, PlayerNotClearPickupMissionDataEntity
    {
        
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147L;
        
        protected Int32 _id;
        /// <summary>
        /// Both lists are null until set and are not copied when assigned.
        /// </summary>
        protected List<Int32> _questIds;
        protected List<Int32> _stageIds;
        
        public PlayerNotClearPickupMissionDataGenerated()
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
        
        [JsonProperty("quest_ids")]
        public virtual List<Int32> questIds
        {
            get
			{
				// Returns the stored list itself, so a caller that adds or removes ids changes
				// this entry.
				return _questIds;
			}
            set
			{
				_questIds = value;
			}
        }
        
        [JsonProperty("stage_ids")]
        public virtual List<Int32> stageIds
        {
            get
			{
				return _stageIds;
			}
            set
			{
				_stageIds = value;
			}
        }
        
        public static new PlayerNotClearPickupMissionData Null
        {
            get
			{
				return PlayerNotClearPickupMissionData.GetNullObject<PlayerNotClearPickupMissionData>();
			}
        }
        
        public new bool isNull
        {
            get
			{
				// True when == finds this instance equal to the object Null returns; empty lists
				// alone do not make it null.
				return ( this == Null );
			}
        }
        
        void aotCompilerHint()
        {
			// 他ライブラリで Dictionary を使う箇所が AOT コンパイラで issue が起きるので、ここでコンパイルしている。（実際は不必要な）
			new SortedDictionary<Int32, PlayerNotClearPickupMissionData>().Clear();
			new SortedDictionary<String, PlayerNotClearPickupMissionData>().Clear();
        }
    }
}
