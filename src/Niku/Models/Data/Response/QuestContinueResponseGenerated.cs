/*
 * Carries the reply to resuming a quest partway: the player record under "player" and a string
 * under "challenge_token". Json.NET maps each onto a virtual property over a protected field.
 * Neither property transforms its value, and Null and isNull supply a shared placeholder typed as
 * QuestContinueResponse.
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
    /// クエスト途中再開 Response.
    /// </summary>
    [System.Serializable]
    /// <summary>
    /// クエスト途中再開 Response.
    /// </summary>
    public abstract class QuestContinueResponseGenerated : AbstractEntity, QuestContinueResponseEntity
    {
        // xor key
        const int IntShieldValue = 0x6FCED5;
        const long LongShieldValue = 0xBC2AA1ADC5F87BL;

        /// <summary>
        /// プレイヤー情報 (メイン).
        /// </summary>
        protected PlayerNormalData _player;

        /// <summary>
        /// チャレンジトークン
        /// </summary>
        protected string _challengeToken;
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
        /// チャレンジトークン
        /// </summary>
        [JsonProperty(PropertyName = "challenge_token")]
        public virtual string challengeToken
        {
            // Stores and returns the token string exactly as received, with no XOR or check.
            // Nothing here initializes the field, so it reads null until the setter runs.
            get {
                return this._challengeToken;
            }

            set {
                this._challengeToken = value;
            }

        }

        #endregion
        /// <summary>
        /// Asks GetNullObject for the concrete QuestContinueResponse; isNull below compares against
        /// that result with ==.
        /// </summary>
        public static QuestContinueResponse Null { get { return AbstractEntity.GetNullObject<QuestContinueResponse>(); } }
        public bool isNull { get { return this == QuestContinueResponse.Null; } }
        /// <summary>
        /// Only references SortedDictionary types over QuestContinueResponse for ahead-of-time
        /// compilation; it stores and returns nothing.
        /// </summary>
        void aotCompilerHint(){
            SortedDictionary<int, QuestContinueResponse> hint_1 = new SortedDictionary<int, QuestContinueResponse>();
            hint_1.Clear();
            SortedDictionary<string, QuestContinueResponse> hint_2 = new SortedDictionary<string, QuestContinueResponse>();
            hint_2.Clear();
        }
    }
}
