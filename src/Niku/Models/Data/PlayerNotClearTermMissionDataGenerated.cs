/*
 * Holds one group of term missions that are not yet cleared: a masked id and mission type, plus a
 * list of PlayerNotClearTermMissionTypeData entries under the JSON key missions. The two integers
 * are XOR-masked with IntShieldValue on set and unmasked on get, with 0 and the mask value passed
 * through as is. The list is kept by reference and is null until assigned. Null and isNull use the
 * null object from PlayerNotClearTermMissionData.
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
    public abstract class PlayerNotClearTermMissionDataGenerated : AbstractEntity, IdentifiableEntity, PlayerNotClearTermMissionDataEntity
    {
        
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147L;
        
        protected Int32 _id;
        protected Int32 _missionType;
        /// <summary>
        /// Entries are stored as given; nothing here checks that their mission type matches
        /// missionType.
        /// </summary>
        protected List<PlayerNotClearTermMissionTypeData> _missions;
        
        public PlayerNotClearTermMissionDataGenerated()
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
        
        [JsonProperty("mission_type")]
        public virtual Int32 missionType
        {
            get
			{
				// For example, a mission type of 2 is held as 2 ^ IntShieldValue and read back as
				// 2, while 0 stays 0.
				return ( _missionType == 0 || _missionType == IntShieldValue ) ? _missionType : ( _missionType ^ IntShieldValue );
			}
            set
			{
				_missionType = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("missions")]
        public virtual List<PlayerNotClearTermMissionTypeData> missions
        {
            get
			{
				return _missions;
			}
            set
			{
				// Assignment keeps the caller's list instance without copying it.
				_missions = value;
			}
        }
        
        public static new PlayerNotClearTermMissionData Null
        {
            get
			{
				return PlayerNotClearTermMissionData.GetNullObject<PlayerNotClearTermMissionData>();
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
			new SortedDictionary<Int32, PlayerNotClearTermMissionData>().Clear();
			new SortedDictionary<String, PlayerNotClearTermMissionData>().Clear();
        }
    }
}
