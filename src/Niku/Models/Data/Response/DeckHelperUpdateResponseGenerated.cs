using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{
    /// <summary>
    /// Reply to a helper-deck update, read from the key player_helper_deck.
    /// </summary>
    [Serializable]
    public abstract class DeckHelperUpdateResponseGenerated : AbstractEntity , DeckHelperUpdateResponseEntity
    {
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147;

        
        /**
         * プレイヤーフレンドヘルパーデッキ情報
         */
        [JsonProperty("player_helper_deck")]
        public virtual PlayerHelperDeckData playerHelperDeck {
            get{return _playerHelperDeck;}
            set { _playerHelperDeck = value;}
        }
        protected PlayerHelperDeckData _playerHelperDeck;
        

        /// <summary>
        /// Shared empty instance used in place of null.
        /// </summary>
        public static DeckHelperUpdateResponse Null {
            get {
                return AbstractEntity.GetNullObject<DeckHelperUpdateResponse>();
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
            new SortedDictionary<Int32, DeckHelperUpdateResponse>().Clear();
            new SortedDictionary<String, DeckHelperUpdateResponse>().Clear();
        }
    }
}
