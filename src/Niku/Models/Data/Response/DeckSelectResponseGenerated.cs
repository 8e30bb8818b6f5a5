using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{
    /// <summary>
    /// Reply to selecting a deck. Here ok is a plain string, not a scrambled integer.
    /// </summary>
    [Serializable]
    public abstract class DeckSelectResponseGenerated : AbstractEntity , DeckSelectResponseEntity
    {
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147;

        
        /**
         * okの有無
         */
        [JsonProperty("ok")]
        public virtual String oK {
            get{return _oK;}
            set { _oK = value;}
        }
        protected String _oK;
        

        /// <summary>
        /// Shared empty instance used in place of null.
        /// </summary>
        public static DeckSelectResponse Null {
            get {
                return AbstractEntity.GetNullObject<DeckSelectResponse>();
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
            new SortedDictionary<Int32, DeckSelectResponse>().Clear();
            new SortedDictionary<String, DeckSelectResponse>().Clear();
        }
    }
}
