using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{
    /// <summary>
    /// Reply to giving up a co-op quest. It returns the player and stage progress.
    /// </summary>
    [Serializable]
    public abstract class CoopQuestGiveupResponseGenerated : AbstractEntity , CoopQuestGiveupResponseEntity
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
        
        /**
         * プレイヤー進行状況
         */
        [JsonProperty("stage")]
        public virtual PlayerStageData stage {
            // Can be null when stage is absent from the JSON.
            get{return _stage;}
            set { _stage = value;}
        }
        protected PlayerStageData _stage;
        

        /// <summary>
        /// Shared empty instance used in place of null.
        /// </summary>
        public static CoopQuestGiveupResponse Null {
            get {
                return AbstractEntity.GetNullObject<CoopQuestGiveupResponse>();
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
            new SortedDictionary<Int32, CoopQuestGiveupResponse>().Clear();
            new SortedDictionary<String, CoopQuestGiveupResponse>().Clear();
        }
    }
}
