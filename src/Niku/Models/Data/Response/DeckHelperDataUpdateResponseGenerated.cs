using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{
    /// <summary>
    /// Reply to a helper-deck data update. Unlike its neighbours, the backing field is private, so
    /// subclasses must go through the property.
    /// </summary>
    [Serializable]
    public abstract class DeckHelperDataUpdateResponseGenerated : AbstractEntity , DeckHelperDataUpdateResponseEntity
    {
        private const Int32 ShieldValue = 9845851;

        /**
         * プレイヤーフレンドヘルパーデッキ情報
         */
        [JsonProperty("player_helper_deck_data")]
        public virtual PlayerHelperDeckData playerHelperDeckData {
            get{return _playerHelperDeckData;}
            set { _playerHelperDeckData = value;}
        }
        private PlayerHelperDeckData _playerHelperDeckData;
        

        /// <summary>
        /// Shared empty instance used in place of null.
        /// </summary>
        public static DeckHelperDataUpdateResponse Null {
            get {
                return AbstractEntity.GetNullObject<DeckHelperDataUpdateResponse>();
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
        /// Never called. Constructing the instantiations is enough for ahead-of-time compilation to
        /// include them.
        /// </summary>
        private void aotCompilerHint ()
        {
            new SortedDictionary<Int32, DeckHelperDataUpdateResponse>();
            new SortedDictionary<String, DeckHelperDataUpdateResponse>();
        }
    }
}
