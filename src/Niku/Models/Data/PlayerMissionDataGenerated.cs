/*
 * Holds one player mission record of seven integers: its id, status, mission id and type, current
 * and required counts, and a term mission info id, each bound to a snake_case JSON key. Every
 * field is kept XOR-masked with IntShieldValue and unmasked by its getter, so code that reads the
 * protected fields directly sees masked numbers. Null returns the null object obtained from
 * PlayerMissionData, and isNull compares this instance against it.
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
    public abstract class PlayerMissionDataGenerated : AbstractEntity, IdentifiableEntity, PlayerMissionDataEntity
    {
        
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147L;
        
        /// <summary>
        /// All seven fields start at 0, which the masking leaves as 0, so a freshly built object
        /// reports 0 for each property.
        /// </summary>
        protected Int32 _id;
        protected Int32 _status;
        protected Int32 _missionId;
        protected Int32 _missionType;
        protected Int32 _currentNum;
        protected Int32 _requiredNum;
        protected Int32 _termMissionInfoId;
        
        public PlayerMissionDataGenerated()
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
        
        [JsonProperty("status")]
        public virtual Int32 status
        {
            get
			{
				// The getter treats a stored 0 or IntShieldValue as already plain and XORs any
				// other stored value back.
				return ( _status == 0 || _status == IntShieldValue ) ? _status : ( _status ^ IntShieldValue );
			}
            set
			{
				_status = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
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
				_missionId = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("mission_type")]
        public virtual Int32 missionType
        {
            get
			{
				return ( _missionType == 0 || _missionType == IntShieldValue ) ? _missionType : ( _missionType ^ IntShieldValue );
			}
            set
			{
				_missionType = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("current_num")]
        public virtual Int32 currentNum
        {
            get
			{
				// Compare currentNum and requiredNum through their properties. The shared mask
				// keeps equality between fields but not order, so comparing the masked fields can
				// rank 3 above 4.
				return ( _currentNum == 0 || _currentNum == IntShieldValue ) ? _currentNum : ( _currentNum ^ IntShieldValue );
			}
            set
			{
				_currentNum = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("required_num")]
        public virtual Int32 requiredNum
        {
            get
			{
				// This is not checked against currentNum here. Any Int32, including a negative
				// one, round-trips through the mask.
				return ( _requiredNum == 0 || _requiredNum == IntShieldValue ) ? _requiredNum : ( _requiredNum ^ IntShieldValue );
			}
            set
			{
				_requiredNum = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("term_mission_info_id")]
        public virtual Int32 termMissionInfoId
        {
            get
			{
				return ( _termMissionInfoId == 0 || _termMissionInfoId == IntShieldValue ) ? _termMissionInfoId : ( _termMissionInfoId ^ IntShieldValue );
			}
            set
			{
				// This uses the same rule as the other integers: a value of 0 stays 0 in the
				// field.
				_termMissionInfoId = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        public static new PlayerMissionData Null
        {
            get
			{
				// The new keyword hides the inherited Null, so a base-typed reference sees the
				// base member.
				return PlayerMissionData.GetNullObject<PlayerMissionData>();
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
			new SortedDictionary<Int32, PlayerMissionData>().Clear();
			new SortedDictionary<String, PlayerMissionData>().Clear();
        }
    }
}
