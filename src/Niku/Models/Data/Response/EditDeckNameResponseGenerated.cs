using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{
    /// <summary>
    /// Reply to renaming a deck. It returns the updated player deck.
    /// </summary>
    [Serializable]
    public abstract class EditDeckNameResponseGenerated : AbstractEntity , EditDeckNameResponseEntity
    {
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147;

        
        [JsonProperty("player_deck")]
        public virtual PlayerDeckData playerDeck {
            get{return _playerDeck;}
            set { _playerDeck = value;}
        }
        protected PlayerDeckData _playerDeck;
        

        /// <summary>
        /// Shared empty instance used in place of null.
        /// </summary>
        public static EditDeckNameResponse Null {
            get {
                return AbstractEntity.GetNullObject<EditDeckNameResponse>();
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
            new SortedDictionary<Int32, EditDeckNameResponse>().Clear();
            new SortedDictionary<String, EditDeckNameResponse>().Clear();
        }
    }
}
