using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{
    /// <summary>
    /// Reply to stopping an arena match. It carries only the updated player.
    /// </summary>
    [Serializable]
    public abstract class ColiseumStopResponseGenerated : AbstractEntity , ColiseumStopResponseEntity
    {
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147;

        
        /**
         * プレイヤー情報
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
        public static ColiseumStopResponse Null {
            get {
                return AbstractEntity.GetNullObject<ColiseumStopResponse>();
            }
        }
        
        /// <summary>
        /// Reference check only, so other empty instances are not treated as null.
        /// </summary>
        public bool isNull {
            get {
                return System.Object.ReferenceEquals(this, Null);
            }
        }

        /// <summary>
        /// Never called. It only names the generic instantiations so ahead-of-time compilation
        /// includes them.
        /// </summary>
        private void aotCompilerHint ()
        {
            new SortedDictionary<Int32, ColiseumStopResponse>().Clear();
            new SortedDictionary<String, ColiseumStopResponse>().Clear();
        }
    }
}
