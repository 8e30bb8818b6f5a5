using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{
    /// <summary>
    /// Reply to initialising a co-op quest. It carries rounds, kizuna drops and the quest hash.
    /// </summary>
    [Serializable]
    public abstract class CoopQuestInitResponseGenerated : AbstractEntity , CoopQuestInitResponseEntity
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
         * ラウンド情報
         */
        [JsonProperty("rounds")]
        public virtual List<RoundData> rounds {
            // Can be null when the key is missing, so check it, like kizuna, before iterating.
            get{return _rounds;}
            set { _rounds = value;}
        }
        protected List<RoundData> _rounds;
        
        /**
         * 絆値ドロップ情報
         */
        [JsonProperty("kizuna")]
        public virtual List<DropKizunaData> kizuna {
            get{return _kizuna;}
            set { _kizuna = value;}
        }
        protected List<DropKizunaData> _kizuna;
        
        /**
         * クエストハッシュ
         */
        [JsonProperty("quest_hash")]
        public virtual String questHash {
            get{return _questHash;}
            set { _questHash = value;}
        }
        protected String _questHash;
        

        /// <summary>
        /// Shared empty instance used in place of null.
        /// </summary>
        public static CoopQuestInitResponse Null {
            get {
                return AbstractEntity.GetNullObject<CoopQuestInitResponse>();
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
            new SortedDictionary<Int32, CoopQuestInitResponse>().Clear();
            new SortedDictionary<String, CoopQuestInitResponse>().Clear();
        }
    }
}
