/*
 * Holds one player panel mission as two masked integers, its own id and a panel mission id, under
 * the JSON keys id and panel_mission_id. Each setter stores value ^ IntShieldValue except for 0
 * and IntShieldValue, and each getter reverses that with the same XOR. Null and isNull use the
 * null object supplied by PlayerPanelMissionData.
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
    public abstract class PlayerPanelMissionDataGenerated : AbstractEntity, IdentifiableEntity, PlayerPanelMissionDataEntity
    {
        
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147L;
        
        protected Int32 _id;
        protected Int32 _panelMissionId;
        
        public PlayerPanelMissionDataGenerated()
        {
        }
        
        [JsonProperty("id")]
        public virtual Int32 id
        {
            get
			{
				// A stored 0 or IntShieldValue is returned as is, and other stored values are
				// XORed back to the plain number.
				return ( _id == 0 || _id == IntShieldValue ) ? _id : ( _id ^ IntShieldValue );
			}
            set
			{
				_id = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("panel_mission_id")]
        public virtual Int32 panelMissionId
        {
            get
			{
				return ( _panelMissionId == 0 || _panelMissionId == IntShieldValue ) ? _panelMissionId : ( _panelMissionId ^ IntShieldValue );
			}
            set
			{
				// For example, a panel mission id of 4 is stored as 4 ^ IntShieldValue; 0 stays 0,
				// so a default instance reads 0.
				_panelMissionId = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        public static new PlayerPanelMissionData Null
        {
            get
			{
				// The new keyword hides the base class's Null, so calls through a base-typed
				// reference reach the base member.
				return PlayerPanelMissionData.GetNullObject<PlayerPanelMissionData>();
			}
        }
        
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
			new SortedDictionary<Int32, PlayerPanelMissionData>().Clear();
			new SortedDictionary<String, PlayerPanelMissionData>().Clear();
        }
    }
}
