/*
 * Holds a player's unlocked trials, read from the JSON key "trials" as a list of PlayerTrialData.
 * The list is handed through its accessor as is. Null and isNull work in terms of the
 * AbstractEntity placeholder for PlayerTrialsData.
 */
using System;
using Newtonsoft.Json;
using Valtetec.Models.Data;
namespace Niku.Models.Data
{
    /// <summary>
    /// 解放されたトライアル情報レスポンス
    /// </summary>
    [Serializable]
    public abstract class PlayerTrialsDataGenerated : AbstractEntity
,PlayerTrialsDataEntity    {

#region shield
        private readonly static int IntShieldValue = 7327445;
        private readonly static long LongShieldValue = 52964169515137147L;
#endregion

#region Property ( backingField )
        protected System.Collections.Generic.List<PlayerTrialData>  _trials;
#endregion

#region Constructor
        public PlayerTrialsDataGenerated()
        {
#region Property initialize
#endregion
        }
		
#endregion

#region Property (accessor)
        /// <summary>
        /// The getter returns the stored list itself, so callers that change it change this entity.
        /// The field stays null until the setter or deserialization assigns a list.
        /// </summary>
        [JsonProperty("trials")]
        virtual public System.Collections.Generic.List<PlayerTrialData> trials { 
            get {
                return _trials;
            }
            set {
                _trials = value;
            }
        }
#endregion
        /// <summary>
        /// Placeholder object for PlayerTrialsData, fetched from AbstractEntity.GetNullObject on
        /// each read.
        /// </summary>
        public static PlayerTrialsData Null
        {
            get
            {
                return AbstractEntity.GetNullObject<PlayerTrialsData>();
            }
        }

        /// <summary>
        /// True when this compares == to the Null object, not when trials is null or empty.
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
           System.Collections.Generic.SortedDictionary<int, PlayerTrialsData> dicId = new System.Collections.Generic.SortedDictionary<int, PlayerTrialsData>();
           dicId.Clear();
           System.Collections.Generic.SortedDictionary<string, PlayerTrialsData> dicUuId = new System.Collections.Generic.SortedDictionary<string, PlayerTrialsData>();
           dicUuId.Clear();
		}

    }
}
