/*
 * Holds the tickets a player has obtained, read from the JSON key "tickets" as a list of
 * PlayerTicketData. The list passes through its accessor as is, with no copy or null check. Null
 * and isNull refer to the AbstractEntity placeholder for PlayerTicketsData.
 */
using System;
using Newtonsoft.Json;
using Valtetec.Models.Data;
namespace Niku.Models.Data
{
    /// <summary>
    /// 獲得したチケットの配列
    /// </summary>
    [Serializable]
    public abstract class PlayerTicketsDataGenerated : AbstractEntity
,PlayerTicketsDataEntity    {

#region shield
        private readonly static int IntShieldValue = 7327445;
        private readonly static long LongShieldValue = 52964169515137147L;
#endregion

#region Property ( backingField )
        protected System.Collections.Generic.List<PlayerTicketData>  _tickets;
#endregion

#region Constructor
        public PlayerTicketsDataGenerated()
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
        [JsonProperty("tickets")]
        virtual public System.Collections.Generic.List<PlayerTicketData> tickets { 
            get {
                return _tickets;
            }
            set {
                _tickets = value;
            }
        }
#endregion
        /// <summary>
        /// Placeholder object for PlayerTicketsData, fetched from AbstractEntity.GetNullObject on
        /// each read.
        /// </summary>
        public static PlayerTicketsData Null
        {
            get
            {
                return AbstractEntity.GetNullObject<PlayerTicketsData>();
            }
        }

        /// <summary>
        /// True when this compares == to the Null object, not when tickets is null or empty.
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
           System.Collections.Generic.SortedDictionary<int, PlayerTicketsData> dicId = new System.Collections.Generic.SortedDictionary<int, PlayerTicketsData>();
           dicId.Clear();
           System.Collections.Generic.SortedDictionary<string, PlayerTicketsData> dicUuId = new System.Collections.Generic.SortedDictionary<string, PlayerTicketsData>();
           dicUuId.Clear();
		}

    }
}
