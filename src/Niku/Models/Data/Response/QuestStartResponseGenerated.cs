/*
 * Represents the reply to starting a quest: player data, the hero collection record, deck update
 * tickets and the return-match point record. Each is mapped from a snake_case JSON key onto a
 * virtual property over a protected field. Every property here is a reference type, so none uses
 * the IntShieldValue XOR, and values are stored and returned as the same objects. Null and isNull
 * give a placeholder typed as QuestStartResponse.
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
    /// クエスト開始 Response.
    /// </summary>
    [System.Serializable]
    /// <summary>
    /// クエスト開始 Response.
    /// </summary>
    public abstract class QuestStartResponseGenerated : AbstractEntity, QuestStartResponseEntity
    {
        // xor key
        const int IntShieldValue = 0x6FCED5;
        const long LongShieldValue = 0xBC2AA1ADC5F87BL;

        /// <summary>
        /// プレイヤー情報 (メイン).
        /// </summary>
        protected PlayerNormalData _player;

        /// <summary>
        /// 図鑑ヒーローデータ
        /// </summary>
        protected PlayerHeroCollectionData _collection;

        /// <summary>
        /// デッキ更新チケットデータ
        /// </summary>
        protected List<PlayerTicketData> _tickets;

        /// <summary>
        /// クエスト開始時の帰還のしるべ残りポイント.
        /// </summary>
        protected PlayerReturnMatchPointData _returnMatchPoint;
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
        /// 図鑑ヒーローデータ
        /// </summary>
        [JsonProperty(PropertyName = "collection")]
        public virtual PlayerHeroCollectionData collection
        {
            get {
                return this._collection;
            }

            set {
                this._collection = value;
            }

        }

        /// <summary>
        /// デッキ更新チケットデータ
        /// </summary>
        [JsonProperty(PropertyName = "tickets")]
        public virtual List<PlayerTicketData> tickets
        {
            // Returns the ticket list instance itself; any change made through it is visible to
            // all code holding this response.
            get {
                return this._tickets;
            }

            set {
                this._tickets = value;
            }

        }

        /// <summary>
        /// クエスト開始時の帰還のしるべ残りポイント.
        /// </summary>
        [JsonProperty(PropertyName = "return_match_point")]
        public virtual PlayerReturnMatchPointData returnMatchPoint
        {
            // return_match_point is a nested PlayerReturnMatchPointData object, deserialized by
            // that type's own members; this property only stores the reference.
            get {
                return this._returnMatchPoint;
            }

            set {
                this._returnMatchPoint = value;
            }

        }

        #endregion
        /// <summary>
        /// Each access asks AbstractEntity.GetNullObject for a QuestStartResponse, and isNull
        /// compares this instance against that object with ==.
        /// </summary>
        public static QuestStartResponse Null { get { return AbstractEntity.GetNullObject<QuestStartResponse>(); } }
        public bool isNull { get { return this == QuestStartResponse.Null; } }
        /// <summary>
        /// Only references the int- and string-keyed SortedDictionary types over QuestStartResponse
        /// for ahead-of-time compilation; nothing it creates outlives the call.
        /// </summary>
        void aotCompilerHint(){
            SortedDictionary<int, QuestStartResponse> hint_1 = new SortedDictionary<int, QuestStartResponse>();
            hint_1.Clear();
            SortedDictionary<string, QuestStartResponse> hint_2 = new SortedDictionary<string, QuestStartResponse>();
            hint_2.Clear();
        }
    }
}
