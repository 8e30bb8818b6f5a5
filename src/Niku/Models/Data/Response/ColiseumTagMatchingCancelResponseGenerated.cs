using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{
    /// <summary>
    /// Reply to cancelling tag matchmaking. It returns the refreshed player.
    /// </summary>
    [Serializable]
    public abstract class ColiseumTagMatchingCancelResponseGenerated : AbstractEntity , ColiseumTagMatchingCancelResponseEntity
    {
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147;

        
        /**
         * playerデータ
         */
        [JsonProperty("player")]
        public virtual PlayerNormalData player {
            get{return _player;}
            set { _player = value;}
        }
        protected PlayerNormalData _player;
        

        /// <summary>
        /// Shared empty instance used in place of null.
        /// </summary>
        public static ColiseumTagMatchingCancelResponse Null {
            get {
                return AbstractEntity.GetNullObject<ColiseumTagMatchingCancelResponse>();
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
            new SortedDictionary<Int32, ColiseumTagMatchingCancelResponse>().Clear();
            new SortedDictionary<String, ColiseumTagMatchingCancelResponse>().Clear();
        }
    }
}
