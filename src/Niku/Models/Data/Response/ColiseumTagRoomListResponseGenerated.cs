using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{
    /// <summary>
    /// Reply listing tag rooms.
    /// </summary>
    [Serializable]
    public abstract class ColiseumTagRoomListResponseGenerated : AbstractEntity , ColiseumTagRoomListResponseEntity
    {
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147;

        
        /**
         * ルームデータ
         */
        [JsonProperty("rooms")]
        public virtual List<ColiseumTagRoomData> rooms {
            // The list can be null when the key is missing from the JSON, so check before
            // iterating.
            get{return _rooms;}
            set { _rooms = value;}
        }
        protected List<ColiseumTagRoomData> _rooms;
        

        /// <summary>
        /// Shared empty instance used in place of null.
        /// </summary>
        public static ColiseumTagRoomListResponse Null {
            get {
                return AbstractEntity.GetNullObject<ColiseumTagRoomListResponse>();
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
            new SortedDictionary<Int32, ColiseumTagRoomListResponse>().Clear();
            new SortedDictionary<String, ColiseumTagRoomListResponse>().Clear();
        }
    }
}
