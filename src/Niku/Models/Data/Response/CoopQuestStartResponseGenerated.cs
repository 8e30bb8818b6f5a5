using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{
    /// <summary>
    /// Reply to starting a co-op quest. It carries player, collections, tickets and return-match
    /// points.
    /// </summary>
    [Serializable]
    public abstract class CoopQuestStartResponseGenerated : AbstractEntity , CoopQuestStartResponseEntity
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
         * プレイヤー精霊力情報
         */
        [JsonProperty("collections")]
        public virtual List<PlayerHeroCollectionData> collections {
            // List members can be null when absent from the JSON, so check before use.
            get{return _collections;}
            set { _collections = value;}
        }
        protected List<PlayerHeroCollectionData> _collections;
        
        /**
         * プレイヤーチケット情報
         */
        [JsonProperty("tickets")]
        public virtual List<PlayerTicketData> tickets {
            get{return _tickets;}
            set { _tickets = value;}
        }
        protected List<PlayerTicketData> _tickets;
        
        /**
         * プレイヤーのリメチポイント情報
         */
        [JsonProperty("return_match_point")]
        public virtual PlayerReturnMatchPointData returnMatchPoint {
            get{return _returnMatchPoint;}
            set { _returnMatchPoint = value;}
        }
        protected PlayerReturnMatchPointData _returnMatchPoint;
        

        /// <summary>
        /// Shared empty instance used in place of null.
        /// </summary>
        public static CoopQuestStartResponse Null {
            get {
                return AbstractEntity.GetNullObject<CoopQuestStartResponse>();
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
            new SortedDictionary<Int32, CoopQuestStartResponse>().Clear();
            new SortedDictionary<String, CoopQuestStartResponse>().Clear();
        }
    }
}
