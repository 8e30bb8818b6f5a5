/*
 * Holds a player's stage progress list, read from the JSON key "stages" as a list of
 * PlayerStageData. The list passes through its accessor as is. Null and isNull work in terms of
 * the AbstractEntity placeholder for PlayerStagesData.
 */
using System;
using Newtonsoft.Json;
using Valtetec.Models.Data;
namespace Niku.Models.Data
{
    /// <summary>
    /// トライアル情報レスポンス
    /// </summary>
    [Serializable]
    public abstract class PlayerStagesDataGenerated : AbstractEntity
,PlayerStagesDataEntity    {

#region shield
        private readonly static int IntShieldValue = 7327445;
        private readonly static long LongShieldValue = 52964169515137147L;
#endregion

#region Property ( backingField )
        protected System.Collections.Generic.List<PlayerStageData>  _stages;
#endregion

#region Constructor
        public PlayerStagesDataGenerated()
        {
#region Property initialize
#endregion
        }
		
#endregion

#region Property (accessor)
        /// <summary>
        /// The getter returns the stored list itself, so changes made by callers change this
        /// entity. The field stays null until the setter or deserialization assigns a list.
        /// </summary>
        [JsonProperty("stages")]
        virtual public System.Collections.Generic.List<PlayerStageData> stages { 
            get {
                return _stages;
            }
            set {
                _stages = value;
            }
        }
#endregion
        /// <summary>
        /// Placeholder object for PlayerStagesData, fetched from AbstractEntity.GetNullObject on
        /// each read.
        /// </summary>
        public static PlayerStagesData Null
        {
            get
            {
                return AbstractEntity.GetNullObject<PlayerStagesData>();
            }
        }

        /// <summary>
        /// True when this compares == to the Null object, not when stages is null or empty.
        /// </summary>
        public bool isNull
        {
            get
            {
                return this == Null;
            }
        }
		private void aotCompilerHint()
		{
           System.Collections.Generic.SortedDictionary<int, PlayerStagesData> dicId = new System.Collections.Generic.SortedDictionary<int, PlayerStagesData>();
           dicId.Clear();
           System.Collections.Generic.SortedDictionary<string, PlayerStagesData> dicUuId = new System.Collections.Generic.SortedDictionary<string, PlayerStagesData>();
           dicUuId.Clear();
		}

    }
}
