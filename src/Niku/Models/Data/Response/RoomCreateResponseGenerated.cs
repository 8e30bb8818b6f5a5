/*
 * Models the reply to creating a room: the room record under "room" and an int session lifetime in
 * seconds under "player_room_session_ttl". The room reference is stored as is, while the lifetime
 * is kept XORed with IntShieldValue and decoded on read. Null and isNull provide a placeholder
 * typed as RoomCreateResponse.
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
    /// ルーム作成 Response.
    /// </summary>
    [System.Serializable]
    /// <summary>
    /// ルーム作成 Response.
    /// </summary>
    public abstract class RoomCreateResponseGenerated : AbstractEntity, RoomCreateResponseEntity
    {
        // xor key
        const int IntShieldValue = 0x6FCED5;
        const long LongShieldValue = 0xBC2AA1ADC5F87BL;

        /// <summary>
        /// ルーム情報
        /// </summary>
        protected RoomData _room;

        /// <summary>
        /// 協力クエストルームのセッション有効時間（秒）
        /// </summary>
        protected int _playerRoomSessionTTL;
        #region Interface Property.

        /// <summary>
        /// ルーム情報
        /// </summary>
        [JsonProperty(PropertyName = "room")]
        public virtual RoomData room
        {
            // Returns the stored RoomData reference itself; it is null until the setter runs.
            get {
                return this._room;
            }

            set {
                this._room = value;
            }

        }

        /// <summary>
        /// 協力クエストルームのセッション有効時間（秒）
        /// </summary>
        [JsonProperty(PropertyName = "player_room_session_ttl")]
        public virtual int playerRoomSessionTTL
        {
            // Returns the lifetime decoded: a stored 60 ^ IntShieldValue comes back as 60, while
            // 0, from an absent key or a zero sent, comes back as 0.
            get {
                return this._playerRoomSessionTTL == 0 || this._playerRoomSessionTTL == IntShieldValue ? this._playerRoomSessionTTL : this._playerRoomSessionTTL ^ IntShieldValue;
            }

            set {
                this._playerRoomSessionTTL = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }

        }

        #endregion
        public static RoomCreateResponse Null { get { return AbstractEntity.GetNullObject<RoomCreateResponse>(); } }
        public bool isNull { get { return this == RoomCreateResponse.Null; } }
        /// <summary>
        /// Only references int- and string-keyed SortedDictionary types over RoomCreateResponse for
        /// ahead-of-time compilation.
        /// </summary>
        void aotCompilerHint(){
            SortedDictionary<int, RoomCreateResponse> hint_1 = new SortedDictionary<int, RoomCreateResponse>();
            hint_1.Clear();
            SortedDictionary<string, RoomCreateResponse> hint_2 = new SortedDictionary<string, RoomCreateResponse>();
            hint_2.Clear();
        }
    }
}
