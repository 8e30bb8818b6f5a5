/*
 * Models the reply to giving up a quest: the updated player record and the stage record. Json.NET
 * reads them from the "player" and "stage" keys through virtual properties over protected fields.
 * Both values pass through unchanged, and Null and isNull let callers test against a shared
 * placeholder of type QuestGiveupResponse.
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
    /// クエスト Response.
    /// </summary>
    [System.Serializable]
    /// <summary>
    /// クエスト Response.
    /// </summary>
    public abstract class QuestGiveupResponseGenerated : AbstractEntity, QuestGiveupResponseEntity
    {
        // xor key
        const int IntShieldValue = 0x6FCED5;
        const long LongShieldValue = 0xBC2AA1ADC5F87BL;

        /// <summary>
        /// プレイヤー情報 (メイン).
        /// </summary>
        protected PlayerNormalData _player;

        /// <summary>
        /// プレイヤーステージデータ (現在挑戦しているステージ).
        /// </summary>
        protected PlayerStageData _stage;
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
        /// プレイヤーステージデータ (現在挑戦しているステージ).
        /// </summary>
        [JsonProperty(PropertyName = "stage")]
        public virtual PlayerStageData stage
        {
            // Returns the stored PlayerStageData reference itself, so changes made through it
            // reach every holder of this response.
            get {
                return this._stage;
            }

            set {
                this._stage = value;
            }

        }

        #endregion
        public static QuestGiveupResponse Null { get { return AbstractEntity.GetNullObject<QuestGiveupResponse>(); } }
        /// <summary>
        /// Compares this instance with Null using ==; the result depends on the object
        /// GetNullObject hands back for QuestGiveupResponse.
        /// </summary>
        public bool isNull { get { return this == QuestGiveupResponse.Null; } }
        /// <summary>
        /// Exists only so that the SortedDictionary types keyed by int and string over
        /// QuestGiveupResponse are referenced for ahead-of-time compilation.
        /// </summary>
        void aotCompilerHint(){
            SortedDictionary<int, QuestGiveupResponse> hint_1 = new SortedDictionary<int, QuestGiveupResponse>();
            hint_1.Clear();
            SortedDictionary<string, QuestGiveupResponse> hint_2 = new SortedDictionary<string, QuestGiveupResponse>();
            hint_2.Clear();
        }
    }
}
