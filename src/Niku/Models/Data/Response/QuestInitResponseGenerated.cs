/*
 * Holds the reply that sets up a quest: player data, the list of rounds, kizuna drop entries and a
 * quest hash string. Json.NET reads each from its snake_case key into a virtual property backed by
 * a protected field. None of the properties change the value on the way in or out, so lists are
 * shared by reference with the caller. Null and isNull provide a placeholder of the concrete
 * QuestInitResponse type.
 */
#pragma warning disable 162,219,414
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Valtetec.Models.Data.Response;
namespace Niku.Models.Data.Response
{
    /// <summary>
    /// クエスト initialize Response.
    /// </summary>
    [System.Serializable]
    /// <summary>
    /// クエスト initialize Response.
    /// </summary>
    public abstract class QuestInitResponseGenerated : AbstractEntity, QuestInitResponseEntity
    {
        // xor key
        const int IntShieldValue = 0x6FCED5;
        const long LongShieldValue = 0xBC2AA1ADC5F87BL;

        /// <summary>
        /// プレイヤー情報 (メイン).
        /// </summary>
        protected PlayerNormalData _player;

        /// <summary>
        /// ラウンドデータ
        /// </summary>
        protected List<RoundData> _rounds;

        /// <summary>
        /// 絆情報
        /// </summary>
        protected List<DropKizunaData> _kizuna;

        /// <summary>
        /// クエストハッシュ
        /// </summary>
        protected string _questHash;
        #region Interface Property.

        /// <summary>
        /// プレイヤー情報 (メイン).
        /// </summary>
        [JsonProperty(PropertyName = "player")]
        public virtual PlayerNormalData player
        {
            get {
                return this._player;
            }

            set {
                this._player = value;
            }

        }

        /// <summary>
        /// ラウンドデータ
        /// </summary>
        [JsonProperty(PropertyName = "rounds")]
        public virtual List<RoundData> rounds
        {
            // Hands out the rounds list as the same instance, so its order and contents stay
            // exactly as deserialized unless some holder edits it.
            get {
                return this._rounds;
            }

            set {
                this._rounds = value;
            }

        }

        /// <summary>
        /// 絆情報
        /// </summary>
        [JsonProperty(PropertyName = "kizuna")]
        public virtual List<DropKizunaData> kizuna
        {
            get {
                return this._kizuna;
            }

            set {
                this._kizuna = value;
            }

        }

        /// <summary>
        /// クエストハッシュ
        /// </summary>
        [JsonProperty(PropertyName = "quest_hash")]
        public virtual string questHash
        {
            // Keeps quest_hash as an opaque string; nothing in this class checks or computes it.
            get {
                return this._questHash;
            }

            set {
                this._questHash = value;
            }

        }

        #endregion
        public static QuestInitResponse Null { get { return AbstractEntity.GetNullObject<QuestInitResponse>(); } }
        public bool isNull { get { return this == QuestInitResponse.Null; } }
        /// <summary>
        /// Its only effect is to reference SortedDictionary&lt;int, QuestInitResponse&gt; and
        /// SortedDictionary&lt;string, QuestInitResponse&gt; for ahead-of-time compilation.
        /// </summary>
        void aotCompilerHint(){
            SortedDictionary<int, QuestInitResponse> hint_1 = new SortedDictionary<int, QuestInitResponse>();
            hint_1.Clear();
            SortedDictionary<string, QuestInitResponse> hint_2 = new SortedDictionary<string, QuestInitResponse>();
            hint_2.Clear();
        }
    }
}
