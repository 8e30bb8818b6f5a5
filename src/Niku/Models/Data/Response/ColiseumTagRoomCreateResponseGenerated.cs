using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{
    /// <summary>
    /// Reply to creating a tag room. It returns the new room.
    /// </summary>
    [Serializable]
    public abstract class ColiseumTagRoomCreateResponseGenerated : AbstractEntity , ColiseumTagRoomCreateResponseEntity
    {
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147;

        
        /**
         * ルームデータ
         */
        [JsonProperty("room")]
        public virtual ColiseumTagRoomData room {
            get{return _room;}
            set { _room = value;}
        }
        protected ColiseumTagRoomData _room;
        

        /// <summary>
        /// Shared empty instance used in place of null.
        /// </summary>
        public static ColiseumTagRoomCreateResponse Null {
            get {
                return AbstractEntity.GetNullObject<ColiseumTagRoomCreateResponse>();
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
            new SortedDictionary<Int32, ColiseumTagRoomCreateResponse>().Clear();
            new SortedDictionary<String, ColiseumTagRoomCreateResponse>().Clear();
        }
    }
}
