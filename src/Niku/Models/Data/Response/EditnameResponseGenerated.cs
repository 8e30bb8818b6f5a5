using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{
    /// <summary>
    /// Reply to a player name edit. It returns the updated player.
    /// </summary>
    [Serializable]
    public abstract class EditnameResponseGenerated : AbstractEntity , EditnameResponseEntity
    {
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147;

        
        [JsonProperty("player")]
        public virtual PlayerNormalData player {
            get{return _player;}
            set { _player = value;}
        }
        protected PlayerNormalData _player;
        

        /// <summary>
        /// Shared empty instance used in place of null.
        /// </summary>
        public static EditnameResponse Null {
            get {
                return AbstractEntity.GetNullObject<EditnameResponse>();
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
            new SortedDictionary<Int32, EditnameResponse>().Clear();
            new SortedDictionary<String, EditnameResponse>().Clear();
        }
    }
}
