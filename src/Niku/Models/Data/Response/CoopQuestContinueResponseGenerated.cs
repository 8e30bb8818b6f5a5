using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{
    /// <summary>
    /// Reply to continuing a co-op quest. It carries the player and a new challenge token.
    /// </summary>
    [Serializable]
    public abstract class CoopQuestContinueResponseGenerated : AbstractEntity , CoopQuestContinueResponseEntity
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
         * チャレンジトークン
         */
        [JsonProperty("challenge_token")]
        public virtual String challengeToken {
            // Can be null if the server omits challenge_token.
            get{return _challengeToken;}
            set { _challengeToken = value;}
        }
        protected String _challengeToken;
        

        /// <summary>
        /// Shared empty instance used in place of null.
        /// </summary>
        public static CoopQuestContinueResponse Null {
            get {
                return AbstractEntity.GetNullObject<CoopQuestContinueResponse>();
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
            new SortedDictionary<Int32, CoopQuestContinueResponse>().Clear();
            new SortedDictionary<String, CoopQuestContinueResponse>().Clear();
        }
    }
}
