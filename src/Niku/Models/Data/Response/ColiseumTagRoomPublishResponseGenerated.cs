using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{
    /// <summary>
    /// Reply to publishing a tag room. The ok flag is an integer kept scrambled.
    /// </summary>
    [Serializable]
    public abstract class ColiseumTagRoomPublishResponseGenerated : AbstractEntity , ColiseumTagRoomPublishResponseEntity
    {
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147;

        
        /**
         * okの有無
         */
        [JsonProperty("ok")]
        public virtual Int32 ok {
            // XOR with IntShieldValue both ways. Zero and IntShieldValue are stored as-is, so a
            // zero flag reads back as zero.
            get{return _ok == 0 || _ok == IntShieldValue ? _ok : _ok ^ IntShieldValue;}
            // Assign through this setter. The protected field holds only the scrambled form.
            set { _ok = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;}
        }
        protected Int32 _ok;
        

        /// <summary>
        /// Shared empty instance used in place of null.
        /// </summary>
        public static ColiseumTagRoomPublishResponse Null {
            get {
                return AbstractEntity.GetNullObject<ColiseumTagRoomPublishResponse>();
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
            new SortedDictionary<Int32, ColiseumTagRoomPublishResponse>().Clear();
            new SortedDictionary<String, ColiseumTagRoomPublishResponse>().Clear();
        }
    }
}
