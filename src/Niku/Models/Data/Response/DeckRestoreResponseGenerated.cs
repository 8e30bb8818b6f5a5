using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{
    /// <summary>
    /// Reply to restoring a quest deck.
    /// </summary>
    [Serializable]
    public abstract class DeckRestoreResponseGenerated : AbstractEntity , DeckRestoreResponseEntity
    {
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147;

        
        /**
         * プレイヤークエストデッキ情報
         */
        [JsonProperty("quest_deck")]
        public virtual PlayerQuestDeckData questDeck {
            get{return _questDeck;}
            set { _questDeck = value;}
        }
        protected PlayerQuestDeckData _questDeck;
        

        /// <summary>
        /// Shared empty instance used in place of null.
        /// </summary>
        public static DeckRestoreResponse Null {
            get {
                return AbstractEntity.GetNullObject<DeckRestoreResponse>();
            }
        }
        
        /// <summary>
        /// Reference check only, so equal contents do not count as null.
        /// </summary>
        public bool isNull {
            get {
                return System.Object.ReferenceEquals(this, Null);
            }
        }

        /// <summary>
        /// Never called. It exists for ahead-of-time generic instantiation.
        /// </summary>
        private void aotCompilerHint ()
        {
            new SortedDictionary<Int32, DeckRestoreResponse>().Clear();
            new SortedDictionary<String, DeckRestoreResponse>().Clear();
        }
    }
}
