/*
 * Holds the JSON reply sent when a quest is cleared. Json.NET maps each snake_case key onto a
 * virtual property, and each setter writes a protected backing field. Reference and list
 * properties hand back the stored object itself. The int properties keep their field XORed with
 * IntShieldValue and undo it in the getter, so code that reads the fields directly sees encoded
 * numbers. The static Null property and isNull give callers a shared placeholder typed as the
 * concrete QuestClearResponse, and subclasses may override any property.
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
    /// クエストクリア Response.
    /// </summary>
    [System.Serializable]
    /// <summary>
    /// クエストクリア Response.
    /// </summary>
    public abstract class QuestClearResponseGenerated : AbstractEntity, QuestClearResponseEntity
    {
        // xor key
        const int IntShieldValue = 0x6FCED5;
        /// <summary>
        /// IntShieldValue, above, is the key that each int property below XORs into and out of its
        /// backing field.
        /// </summary>
        const long LongShieldValue = 0xBC2AA1ADC5F87BL;

        /// <summary>
        /// プレイヤー情報 (メイン).
        /// </summary>
        protected PlayerNormalData _player;

        /// <summary>
        /// クエスト特別報酬
        /// </summary>
        protected SpecialRewardsData _specialRewards;

        /// <summary>
        /// 獲得ヒーローデータ (プレイヤーが保有していないもの).
        /// </summary>
        protected List<PlayerHeroData> _heros;

        /// <summary>
        /// 素材データ情報 (全て).
        /// </summary>
        protected List<PlayerMaterialData> _materials;

        /// <summary>
        /// デッキ更新チケットデータ
        /// </summary>
        protected List<PlayerTicketData> _tickets;

        /// <summary>
        /// 保有バトルセリフ一覧.
        /// </summary>
        protected List<PlayerBattleSerifData> _battleSerifs;

        /// <summary>
        /// ガチャチケット情報 (排出，消費どちらも).
        /// </summary>
        protected List<PlayerGachaTicketData> _gachaTickets;

        /// <summary>
        /// クエスト獲得ゲーム内通貨.
        /// </summary>
        protected int _earnedMoney;

        /// <summary>
        /// クエスト獲得経験値.
        /// </summary>
        protected int _earnedExp;

        /// <summary>
        /// クエスト獲得絆ポイント.
        /// </summary>
        protected int _earnedFriendPoint;

        /// <summary>
        /// デッキヒーローデータ情報 (必ず5人).
        /// </summary>
        protected List<PlayerHeroData> _playerDeckHeros;

        /// <summary>
        /// プレイヤークエストデータ (現在挑戦しているクエスト).
        /// </summary>
        protected PlayerQuestData _quest;

        /// <summary>
        /// プレイヤーステージデータ (現在挑戦しているステージ).
        /// </summary>
        protected PlayerStageData _stage;

        /// <summary>
        /// 保有トライアルデータ一覧.
        /// </summary>
        protected List<PlayerTrialData> _trials;

        /// <summary>
        /// フレンドプレイヤーIDリスト.
        /// </summary>
        protected List<int> _playerFriendIds;

        /// <summary>
        /// 初合流プレイヤーIDリスト.
        /// </summary>
        protected List<int> _firstMeetingPlayerIds;

        /// <summary>
        /// ストアレビュー用:条件反映タームID.
        /// </summary>
        protected int _storeReviewTermId;

        /// <summary>
        /// 帰還のしるべ状態.
        /// </summary>
        protected bool _returnMatch;
        #region Interface Property.

        /// <summary>
        /// プレイヤー情報 (メイン).
        /// </summary>
        [JsonProperty(PropertyName = "player")]
        public virtual PlayerNormalData player
        {
            // Returns the same PlayerNormalData instance the setter stored. No field in this class
            // has an initializer, so if the "player" key is absent and no other code sets it, this
            // stays null.
            get {
                return this._player;
            }

            set {
                this._player = value;
            }

        }

        /// <summary>
        /// クエスト特別報酬
        /// </summary>
        [JsonProperty(PropertyName = "special_rewards")]
        public virtual SpecialRewardsData specialRewards
        {
            get {
                return this._specialRewards;
            }

            set {
                this._specialRewards = value;
            }

        }

        /// <summary>
        /// 獲得ヒーローデータ (プレイヤーが保有していないもの).
        /// </summary>
        [JsonProperty(PropertyName = "heros")]
        public virtual List<PlayerHeroData> heros
        {
            // Hands out the list itself, not a copy, so adding or removing heroes through this
            // getter changes what every other reader of this response sees.
            get {
                return this._heros;
            }

            set {
                this._heros = value;
            }

        }

        /// <summary>
        /// 素材データ情報 (全て).
        /// </summary>
        [JsonProperty(PropertyName = "materials")]
        public virtual List<PlayerMaterialData> materials
        {
            get {
                return this._materials;
            }

            set {
                this._materials = value;
            }

        }

        /// <summary>
        /// デッキ更新チケットデータ
        /// </summary>
        [JsonProperty(PropertyName = "tickets")]
        public virtual List<PlayerTicketData> tickets
        {
            get {
                return this._tickets;
            }

            set {
                this._tickets = value;
            }

        }

        /// <summary>
        /// 保有バトルセリフ一覧.
        /// </summary>
        [JsonProperty(PropertyName = "battle_serifs")]
        public virtual List<PlayerBattleSerifData> battleSerifs
        {
            get {
                return this._battleSerifs;
            }

            set {
                this._battleSerifs = value;
            }

        }

        /// <summary>
        /// ガチャチケット情報 (排出，消費どちらも).
        /// </summary>
        [JsonProperty(PropertyName = "gacha_tickets")]
        public virtual List<PlayerGachaTicketData> gachaTickets
        {
            get {
                return this._gachaTickets;
            }

            set {
                this._gachaTickets = value;
            }

        }

        /// <summary>
        /// クエスト獲得ゲーム内通貨.
        /// </summary>
        [JsonProperty(PropertyName = "earned_money")]
        public virtual int earnedMoney
        {
            // Decodes the stored field: 0 and IntShieldValue come back unchanged, and anything
            // else is XORed with IntShieldValue again. Because x ^ K ^ K == x, a value of 500
            // stored by the setter as 500 ^ IntShieldValue reads back as 500.
            get {
                return this._earnedMoney == 0 || this._earnedMoney == IntShieldValue ? this._earnedMoney : this._earnedMoney ^ IntShieldValue;
            }

            // Encodes before storing: 0 and IntShieldValue are kept as is, and every other value
            // is XORed. Any other value encodes to something that is neither 0 nor the key, so the
            // getter's special cases never catch an encoded value and each int round-trips
            // exactly. Keeping 0 raw also means an instance never given earned_money reads 0.
            set {
                this._earnedMoney = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }

        }

        /// <summary>
        /// クエスト獲得経験値.
        /// </summary>
        [JsonProperty(PropertyName = "earned_exp")]
        public virtual int earnedExp
        {
            // Uses the same scheme as earnedMoney: the field holds the XORed value and the getter
            // reverses it, so subclass code that reads _earnedExp directly gets the encoded
            // number.
            get {
                return this._earnedExp == 0 || this._earnedExp == IntShieldValue ? this._earnedExp : this._earnedExp ^ IntShieldValue;
            }

            set {
                this._earnedExp = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }

        }

        /// <summary>
        /// クエスト獲得絆ポイント.
        /// </summary>
        [JsonProperty(PropertyName = "earned_friend_point")]
        public virtual int earnedFriendPoint
        {
            get {
                return this._earnedFriendPoint == 0 || this._earnedFriendPoint == IntShieldValue ? this._earnedFriendPoint : this._earnedFriendPoint ^ IntShieldValue;
            }

            // Negative values go through the same XOR, so -1 is stored as -1 ^ IntShieldValue and
            // still reads back as -1; nothing here limits the range.
            set {
                this._earnedFriendPoint = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }

        }

        /// <summary>
        /// デッキヒーローデータ情報 (必ず5人).
        /// </summary>
        [JsonProperty(PropertyName = "player_deck_heros")]
        public virtual List<PlayerHeroData> playerDeckHeros
        {
            // Returns the list as received. The count of five in the field's comment is not
            // enforced here, so a shorter or longer list passes through untouched.
            get {
                return this._playerDeckHeros;
            }

            set {
                this._playerDeckHeros = value;
            }

        }

        /// <summary>
        /// プレイヤークエストデータ (現在挑戦しているクエスト).
        /// </summary>
        [JsonProperty(PropertyName = "quest")]
        public virtual PlayerQuestData quest
        {
            get {
                return this._quest;
            }

            set {
                this._quest = value;
            }

        }

        /// <summary>
        /// プレイヤーステージデータ (現在挑戦しているステージ).
        /// </summary>
        [JsonProperty(PropertyName = "stage")]
        public virtual PlayerStageData stage
        {
            get {
                return this._stage;
            }

            set {
                this._stage = value;
            }

        }

        /// <summary>
        /// 保有トライアルデータ一覧.
        /// </summary>
        [JsonProperty(PropertyName = "trials")]
        public virtual List<PlayerTrialData> trials
        {
            get {
                return this._trials;
            }

            set {
                this._trials = value;
            }

        }

        /// <summary>
        /// フレンドプレイヤーIDリスト.
        /// </summary>
        [JsonProperty(PropertyName = "player_friend_ids")]
        public virtual List<int> playerFriendIds
        {
            get {
                return this._playerFriendIds;
            }

            set {
                this._playerFriendIds = value;
            }

        }

        /// <summary>
        /// 初合流プレイヤーIDリスト.
        /// </summary>
        [JsonProperty(PropertyName = "first_meeting_player_ids")]
        public virtual List<int> firstMeetingPlayerIds
        {
            get {
                return this._firstMeetingPlayerIds;
            }

            set {
                this._firstMeetingPlayerIds = value;
            }

        }

        /// <summary>
        /// ストアレビュー用:条件反映タームID.
        /// </summary>
        [JsonProperty(PropertyName = "store_review_term_id")]
        public virtual int storeReviewTermId
        {
            // store_review_term_id uses the int XOR scheme too; an absent key leaves the raw field
            // at 0, which the getter returns as 0.
            get {
                return this._storeReviewTermId == 0 || this._storeReviewTermId == IntShieldValue ? this._storeReviewTermId : this._storeReviewTermId ^ IntShieldValue;
            }

            set {
                this._storeReviewTermId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }

        }

        /// <summary>
        /// 帰還のしるべ状態.
        /// </summary>
        [JsonConverter(typeof(BoolConverter))]
        [JsonProperty(PropertyName = "return_match")]
        public virtual bool returnMatch
        {
            // The JsonConverter attribute makes Json.NET pass return_match through BoolConverter.
            // The property itself stores the resulting bool unmodified, with no XOR applied.
            get {
                return this._returnMatch;
            }

            set {
                this._returnMatch = value;
            }

        }

        #endregion
        /// <summary>
        /// Each read calls AbstractEntity.GetNullObject for the concrete QuestClearResponse type,
        /// so Null has that derived type rather than this abstract base.
        /// </summary>
        public static QuestClearResponse Null { get { return AbstractEntity.GetNullObject<QuestClearResponse>(); } }
        /// <summary>
        /// True only when this instance compares equal, under ==, to what Null returns. A response
        /// whose fields are merely all empty is not reported as null by this check.
        /// </summary>
        public bool isNull { get { return this == QuestClearResponse.Null; } }
        /// <summary>
        /// Builds and clears SortedDictionary instances keyed by int and by string with
        /// QuestClearResponse values, and returns nothing. Its only effect is that these closed
        /// generic types are referenced in code for ahead-of-time compilation.
        /// </summary>
        void aotCompilerHint(){
            SortedDictionary<int, QuestClearResponse> hint_1 = new SortedDictionary<int, QuestClearResponse>();
            hint_1.Clear();
            SortedDictionary<string, QuestClearResponse> hint_2 = new SortedDictionary<string, QuestClearResponse>();
            hint_2.Clear();
        }
    }
}
