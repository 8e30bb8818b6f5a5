/*
 * Holds one entry of a term mission list that is not yet cleared: its own id, the term mission
 * info id it belongs to, and a mission id, each under a snake_case JSON key. All three are
 * XOR-masked with IntShieldValue in their fields and unmasked by their getters, with 0 and
 * IntShieldValue stored unchanged so that defaults read as 0. Null fetches the null object from
 * PlayerNotClearTermMissionTypeData, and isNull compares this instance against it.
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
    public abstract class PlayerNotClearTermMissionTypeDataGenerated : AbstractEntity, IdentifiableEntity, PlayerNotClearTermMissionTypeDataEntity
    {
        
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147L;
        
        /// <summary>
        /// All three fields start at 0, which reads back as 0 because the getters leave 0 unmasked.
        /// </summary>
        protected Int32 _id;
        protected Int32 _termMissionInfoId;
        protected Int32 _missionId;
        
        public PlayerNotClearTermMissionTypeDataGenerated()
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
        
        [JsonProperty("term_mission_info_id")]
        public virtual Int32 termMissionInfoId
        {
            get
			{
				// The setter never stores 0 or IntShieldValue for any other input, so the getter's
				// pass-through case cannot be confused with a masked value. For example, an id of
				// 9 becomes 9 ^ IntShieldValue and reads back as 9.
				return ( _termMissionInfoId == 0 || _termMissionInfoId == IntShieldValue ) ? _termMissionInfoId : ( _termMissionInfoId ^ IntShieldValue );
			}
            set
			{
				_termMissionInfoId = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("mission_id")]
        public virtual Int32 missionId
        {
            get
			{
				return ( _missionId == 0 || _missionId == IntShieldValue ) ? _missionId : ( _missionId ^ IntShieldValue );
			}
            set
			{
				// This uses the same masking as the other two ids, so subclass code must use this
				// property, not _missionId, to get the plain number.
				_missionId = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        public static new PlayerNotClearTermMissionTypeData Null
        {
            get
			{
				// The new keyword hides the base class's Null member.
				return PlayerNotClearTermMissionTypeData.GetNullObject<PlayerNotClearTermMissionTypeData>();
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
			new SortedDictionary<Int32, PlayerNotClearTermMissionTypeData>().Clear();
			new SortedDictionary<String, PlayerNotClearTermMissionTypeData>().Clear();
        }
    }
}
