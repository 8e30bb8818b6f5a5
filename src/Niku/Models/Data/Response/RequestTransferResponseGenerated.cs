/*
 * Models the reply to requesting a transfer code: an int player code, the transfer code string and
 * an expiry time, each mapped from a snake_case JSON key. playerCode is kept XORed with
 * IntShieldValue in its field and decoded on read. transferCode passes through unchanged, and
 * expire_time is converted by DateTimeConverter. Null and isNull provide a placeholder typed as
 * RequestTransferResponse.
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
    /// Request Transfer Response.
    /// </summary>
    [System.Serializable]
    /// <summary>
    /// Request Transfer Response.
    /// </summary>
    public abstract class RequestTransferResponseGenerated : AbstractEntity, RequestTransferResponseEntity
    {
        // xor key
        const int IntShieldValue = 0x6FCED5;
        const long LongShieldValue = 0xBC2AA1ADC5F87BL;

        /// <summary>
        /// 発行したプレイヤID
        /// </summary>
        protected int _playerCode;

        /// <summary>
        /// 生成したトランスファーコード
        /// </summary>
        protected string _transferCode;

        /// <summary>
        /// 失効時間
        /// </summary>
        protected DateTime _expireTime;
        #region Interface Property.

        /// <summary>
        /// 発行したプレイヤID
        /// </summary>
        [JsonProperty(PropertyName = "player_code")]
        public virtual int playerCode
        {
            // Decodes with the shared XOR rule: a player code of 0 or equal to IntShieldValue is
            // stored raw and any other is stored XORed, so every int value reads back exactly as
            // set.
            get {
                return this._playerCode == 0 || this._playerCode == IntShieldValue ? this._playerCode : this._playerCode ^ IntShieldValue;
            }

            set {
                this._playerCode = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }

        }

        /// <summary>
        /// 生成したトランスファーコード
        /// </summary>
        [JsonProperty(PropertyName = "transfer_code")]
        public virtual string transferCode
        {
            get {
                return this._transferCode;
            }

            set {
                this._transferCode = value;
            }

        }

        /// <summary>
        /// 失効時間
        /// </summary>
        [JsonProperty(PropertyName = "expire_time")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime expireTime
        {
            // DateTime is a value type, so an instance never given expire_time returns
            // default(DateTime) rather than null. Callers cannot tell an absent expiry from that
            // minimum value by this property alone.
            get {
                return this._expireTime;
            }

            set {
                this._expireTime = value;
            }

        }

        #endregion
        public static RequestTransferResponse Null { get { return AbstractEntity.GetNullObject<RequestTransferResponse>(); } }
        public bool isNull { get { return this == RequestTransferResponse.Null; } }
        /// <summary>
        /// References SortedDictionary types over RequestTransferResponse for ahead-of-time
        /// compilation and does nothing else.
        /// </summary>
        void aotCompilerHint(){
            SortedDictionary<int, RequestTransferResponse> hint_1 = new SortedDictionary<int, RequestTransferResponse>();
            hint_1.Clear();
            SortedDictionary<string, RequestTransferResponse> hint_2 = new SortedDictionary<string, RequestTransferResponse>();
            hint_2.Clear();
        }
    }
}
