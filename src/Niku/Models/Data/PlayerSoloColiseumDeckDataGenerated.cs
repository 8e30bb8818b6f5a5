/*
 * Holds a player's solo coliseum decks, read from the JSON key "solo_coliseum_decks" as a list of
 * PlayerDeckData. The list is handed through its accessor with no copy or null check. Null and
 * isNull refer to the AbstractEntity placeholder for PlayerSoloColiseumDeckData.
 */
using System;
using Newtonsoft.Json;
using Valtetec.Models.Data;
namespace Niku.Models.Data
{
    /// <summary>
    /// ソロコロシアム用デッキデータ
    /// </summary>
    [Serializable]
    public abstract class PlayerSoloColiseumDeckDataGenerated : AbstractEntity
,PlayerSoloColiseumDeckDataEntity    {

#region shield
        private readonly static int IntShieldValue = 7327445;
        private readonly static long LongShieldValue = 52964169515137147L;
#endregion

#region Property ( backingField )
        protected System.Collections.Generic.List<PlayerDeckData>  _soloColiseumDecks;
#endregion

#region Constructor
        public PlayerSoloColiseumDeckDataGenerated()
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
        [JsonProperty("solo_coliseum_decks")]
        virtual public System.Collections.Generic.List<PlayerDeckData> soloColiseumDecks { 
            get {
                return _soloColiseumDecks;
            }
            set {
                _soloColiseumDecks = value;
            }
        }
#endregion
        /// <summary>
        /// Placeholder object for PlayerSoloColiseumDeckData, fetched from
        /// AbstractEntity.GetNullObject on each read.
        /// </summary>
        public static PlayerSoloColiseumDeckData Null
        {
            get
            {
                return AbstractEntity.GetNullObject<PlayerSoloColiseumDeckData>();
            }
        }

        /// <summary>
        /// True when this compares == to the Null object, not when the deck list is null or empty.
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
           System.Collections.Generic.SortedDictionary<int, PlayerSoloColiseumDeckData> dicId = new System.Collections.Generic.SortedDictionary<int, PlayerSoloColiseumDeckData>();
           dicId.Clear();
           System.Collections.Generic.SortedDictionary<string, PlayerSoloColiseumDeckData> dicUuId = new System.Collections.Generic.SortedDictionary<string, PlayerSoloColiseumDeckData>();
           dicUuId.Clear();
		}

    }
}
