/*
 * Holds a player's quest list, read from the JSON key "quests" as a list of PlayerQuestData. The
 * list passes through its accessor as is, with no null check. Null and isNull work in terms of
 * PlayerQuestsData, using the object that AbstractEntity supplies for that type.
 */
using System;
using Newtonsoft.Json;
using Valtetec.Models.Data;
namespace Niku.Models.Data
{
    /// <summary>
    /// クエストデータ
    /// </summary>
    [Serializable]
    public abstract class PlayerQuestsDataGenerated : AbstractEntity
,PlayerQuestsDataEntity    {

#region shield
        private readonly static int IntShieldValue = 7327445;
        private readonly static long LongShieldValue = 52964169515137147L;
#endregion

#region Property ( backingField )
        protected System.Collections.Generic.List<PlayerQuestData>  _quests;
#endregion

#region Constructor
        public PlayerQuestsDataGenerated()
        {
#region Property initialize
#endregion
        }
#endregion

#region Property (accessor)
        /// <summary>
        /// The getter returns the stored list itself, so callers that add or remove items change
        /// this entity. The constructor leaves the field null, so it stays null until the setter or
        /// deserialization assigns a list.
        /// </summary>
        [JsonProperty("quests")]
        virtual public System.Collections.Generic.List<PlayerQuestData> quests { 
            get {
                return _quests;
            }
            set {
                _quests = value;
            }
        }
#endregion
        /// <summary>
        /// Read again on every access from AbstractEntity.GetNullObject for PlayerQuestsData, which
        /// gives callers a placeholder object to test against instead of null.
        /// </summary>
        public static PlayerQuestsData Null
        {
            get
            {
                return AbstractEntity.GetNullObject<PlayerQuestsData>();
            }
        }

        /// <summary>
        /// True when this instance compares == to the object Null returns, not when quests is null
        /// or empty.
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
           System.Collections.Generic.SortedDictionary<int, PlayerQuestsData> dicId = new System.Collections.Generic.SortedDictionary<int, PlayerQuestsData>();
           dicId.Clear();
           System.Collections.Generic.SortedDictionary<string, PlayerQuestsData> dicUuId = new System.Collections.Generic.SortedDictionary<string, PlayerQuestsData>();
           dicUuId.Clear();
		}

    }
}
