using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{
    /// <summary>
    /// Reply to starting an arena match. The medal counts are kept scrambled in memory, and the
    /// properties unscramble them on every read.
    /// </summary>
    [Serializable]
    public abstract class ColiseumStartResponseGenerated : AbstractEntity , ColiseumStartResponseEntity
    {
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147;

        
        /**
         * プレイヤー情報
         */
        [JsonProperty("player")]
        public virtual PlayerNormalData player {
            // Plain pass-through. Only integer fields in this class are scrambled.
            get{return _player;}
            set { _player = value;}
        }
        protected PlayerNormalData _player;
        
        /**
         * コロシアムハッシュ
         */
        [JsonProperty("coliseum_hash")]
        public virtual String coliseumHash {
            get{return _coliseumHash;}
            set { _coliseumHash = value;}
        }
        protected String _coliseumHash;
        
        /**
         * 勝利報酬メダル数
         */
        [JsonProperty("win_reward_medal_count")]
        public virtual Int32 winRewardMedalCount {
            // A stored value is the count XORed with IntShieldValue, and XOR undoes itself, so
            // reading gives back the written count. Zero and IntShieldValue itself are stored
            // unchanged. XOR would turn them into each other, so skipping both keeps every value
            // round-tripping.
            get{return _winRewardMedalCount == 0 || _winRewardMedalCount == IntShieldValue ? _winRewardMedalCount : _winRewardMedalCount ^ IntShieldValue;}
            // JSON deserialization goes through this setter, so server values are scrambled on
            // arrival. Subclasses must assign through the property; writing the protected field
            // directly would store an unscrambled number that the getter then mangles.
            set { _winRewardMedalCount = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;}
        }
        /// <summary>
        /// Holds the scrambled form, never the real count unless it is zero or IntShieldValue.
        /// </summary>
        protected Int32 _winRewardMedalCount;
        
        /**
         * 敗北報酬メダル数
         */
        [JsonProperty("lose_reward_medal_count")]
        public virtual Int32 loseRewardMedalCount {
            // Same XOR rule as the win count. Zero and IntShieldValue are passed through
            // untouched.
            get{return _loseRewardMedalCount == 0 || _loseRewardMedalCount == IntShieldValue ? _loseRewardMedalCount : _loseRewardMedalCount ^ IntShieldValue;}
            set { _loseRewardMedalCount = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;}
        }
        protected Int32 _loseRewardMedalCount;
        
        /**
         * 引き分け報酬メダル数
         */
        [JsonProperty("draw_reward_medal_count")]
        public virtual Int32 drawRewardMedalCount {
            // Same XOR rule as the win count. Zero and IntShieldValue are passed through
            // untouched.
            get{return _drawRewardMedalCount == 0 || _drawRewardMedalCount == IntShieldValue ? _drawRewardMedalCount : _drawRewardMedalCount ^ IntShieldValue;}
            set { _drawRewardMedalCount = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;}
        }
        protected Int32 _drawRewardMedalCount;
        
        /**
         * 強制終了報酬メダル数
         */
        [JsonProperty("special_finish_reward_medal_count")]
        public virtual Int32 specialFinishRewardMedalCount {
            // Same XOR rule as the win count. Zero and IntShieldValue are passed through
            // untouched.
            get{return _specialFinishRewardMedalCount == 0 || _specialFinishRewardMedalCount == IntShieldValue ? _specialFinishRewardMedalCount : _specialFinishRewardMedalCount ^ IntShieldValue;}
            set { _specialFinishRewardMedalCount = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;}
        }
        protected Int32 _specialFinishRewardMedalCount;
        
        /**
         * タッグ強制終了報酬メダル数
         */
        [JsonProperty("tag_special_finish_reward_medal_count")]
        public virtual Int32 tagSpecialFinishRewardMedalCount {
            // Same XOR rule as the win count. Zero and IntShieldValue are passed through
            // untouched.
            get{return _tagSpecialFinishRewardMedalCount == 0 || _tagSpecialFinishRewardMedalCount == IntShieldValue ? _tagSpecialFinishRewardMedalCount : _tagSpecialFinishRewardMedalCount ^ IntShieldValue;}
            set { _tagSpecialFinishRewardMedalCount = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;}
        }
        protected Int32 _tagSpecialFinishRewardMedalCount;
        

        /// <summary>
        /// One shared empty instance stands for "no reply", so callers can test it instead of a
        /// null reference.
        /// </summary>
        public static ColiseumStartResponse Null {
            get {
                return AbstractEntity.GetNullObject<ColiseumStartResponse>();
            }
        }
        
        /// <summary>
        /// True only for that shared instance. A freshly built empty object compares false even
        /// with identical contents.
        /// </summary>
        public bool isNull {
            get {
                return System.Object.ReferenceEquals(this, Null);
            }
        }

        /// <summary>
        /// Never called. Naming these generic instantiations lets ahead-of-time compilation emit
        /// code for them ahead of use.
        /// </summary>
        private void aotCompilerHint ()
        {
            new SortedDictionary<Int32, ColiseumStartResponse>().Clear();
            new SortedDictionary<String, ColiseumStartResponse>().Clear();
        }
    }
}
