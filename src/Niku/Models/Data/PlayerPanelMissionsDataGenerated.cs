/*
 * Wraps the JSON "panel_missions" array as a list of PlayerPanelMissionData and uses the shared
 * null-object pattern. The list is not masked, is held by reference, and is null until assigned.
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
    public abstract class PlayerPanelMissionsDataGenerated : AbstractEntity, PlayerPanelMissionsDataEntity
    {
        
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147L;
        
        /// <summary>
        /// Any masking lives in the individual PlayerPanelMissionData entries, not in this list.
        /// </summary>
        protected List<PlayerPanelMissionData> _panelMissions;
        
        public PlayerPanelMissionsDataGenerated()
        {
        }
        
        [JsonProperty("panel_missions")]
        public virtual List<PlayerPanelMissionData> panelMissions
        {
            get
			{
				return _panelMissions;
			}
            set
			{
				// Keeps the caller's list instance, so later edits to it show up here.
				_panelMissions = value;
			}
        }
        
        public static new PlayerPanelMissionsData Null
        {
            get
			{
				return PlayerPanelMissionsData.GetNullObject<PlayerPanelMissionsData>();
			}
        }
        
        public new bool isNull
        {
            get
			{
				// True when == finds this instance equal to the object Null returns, whatever
				// panelMissions holds.
				return ( this == Null );
			}
        }
        
        void aotCompilerHint()
        {
			// 他ライブラリで Dictionary を使う箇所が AOT コンパイラで issue が起きるので、ここでコンパイルしている。（実際は不必要な）
			new SortedDictionary<Int32, PlayerPanelMissionsData>().Clear();
			new SortedDictionary<String, PlayerPanelMissionsData>().Clear();
        }
    }
}
