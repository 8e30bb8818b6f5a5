using System;
using System.Collections.Generic;
using Niku.Models.Data.Response;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    ///<summary>
    ///The type <c>PlayerLargeDataGenerated</c>
    ///is auto generated type.<br />
    ///Please do not use <c>PlayerLargeDataGenerated</c> type directly.
    ///Use <c>PlayerLargeData</c> type instead.
    ///</summary>
    [Serializable]
    public class PlayerLargeDataGenerated : PlayerNormalData, IdentifiableEntity, PlayerBattleSerifsDataEntity, PlayerColiseumDeckDataEntity, PlayerGachaTicketsDataEntity, PlayerHeroCollectionsDataEntity, PlayerHerosDataEntity, PlayerLargeDataEntity, PlayerLoginCampaignsDataEntity, PlayerMaterialsDataEntity, PlayerMedalsDataEntity, PlayerMinimumDataEntity, PlayerMultiDeckDataEntity, PlayerNormalDataEntity, PlayerPanelMissionsDataEntity, PlayerQuestsDataEntity, PlayerSoloColiseumDeckDataEntity, PlayerStagesDataEntity, PlayerTicketsDataEntity, PlayerTrialsDataEntity
    {
        #region metadata
        //constant
        private const int IntShieldValue = 7327445;
        /// <summary>
        /// This class stores only lists, object references and a date, so neither mask is applied
        /// to its own members.
        /// </summary>
        private const long LongShieldValue = 52964169515137147L;
        #endregion
    
        ///<summary>
        ///周回用デッキ
        ///</summary>
        protected System.Collections.Generic.List<PlayerDeckData> _decks;
        ///<summary>
        ///闘技場用デッキ
        ///</summary>
        protected System.Collections.Generic.List<PlayerDeckData> _coliseumDecks;
        ///<summary>
        ///特殊マルチ(ソロ)闘技場用デッキ
        ///</summary>
        protected System.Collections.Generic.List<PlayerDeckData> _soloColiseumDecks;
        ///<summary>
        ///メダル
        ///</summary>
        protected System.Collections.Generic.List<PlayerMedalData> _medals;
        ///<summary>
        ///ヒーロー
        ///</summary>
        protected System.Collections.Generic.List<PlayerHeroData> _heros;
        
        ///<summary>
        ///素材
        ///</summary>
        protected System.Collections.Generic.List<PlayerMaterialData> _materials;
        ///<summary>
        ///ヒーロー図鑑
        ///</summary>
        protected System.Collections.Generic.List<PlayerHeroCollectionData> _collections;
        ///<summary>
        ///クエスト攻略状況
        ///</summary>
        protected System.Collections.Generic.List<PlayerStageData> _stages;
        ///<summary>
        ///クエスト中間報酬受領状況
        ///</summary>
        protected System.Collections.Generic.List<PlayerQuestData> _quests;
        ///<summary>
        ///平原攻略状況
        ///</summary>
        protected System.Collections.Generic.List<PlayerTrialData> _trials;
        ///<summary>
        ///アイテム
        ///</summary>
        protected System.Collections.Generic.List<PlayerTicketData> _tickets;
        ///<summary>
        ///戦闘台詞
        ///</summary>
        protected System.Collections.Generic.List<PlayerBattleSerifData> _battleSerifs;
        ///<summary>
        ///パネルミッション
        ///</summary>
        protected System.Collections.Generic.List<PlayerPanelMissionData> _panelMissions;
        ///<summary>
        ///ガチャチケット
        ///</summary>
        protected System.Collections.Generic.List<PlayerGachaTicketData> _gachaTickets;
        ///<summary>
        ///連続ログイン
        ///</summary>
        protected System.Collections.Generic.List<PlayerLoginCampaignData> _loginCampaigns;
        ///<summary>
        ///遊び方ヘルパーデッキ
        ///</summary>
        protected PlayerHelperDeckData _helperDeck;
        
        ///<summary>
        ///☆闘技場
        ///</summary>
        protected PlayerColiseumGradeData _coliseumGrade;
        ///<summary>
        ///戦友ポイント
        ///</summary>
        protected PlayerReturnMatchPointData _returnMatchPoint;
        ///<summary>
        ///玉手箱タンブラー
        ///</summary>
        protected PlayerShopPresentAgeData _shopPresentAge;
        ///<summary>
        ///Date and time of last login bonus
        ///</summary>
        protected System.DateTime _lastLoginBonusAt;
        
        ///<summary>
        ///The default constructor.
        ///</summary>
        public PlayerLargeDataGenerated()
        {
        }

        #region SimpleProperty

        ///<summary>
        ///The property named "decks".<br />
        ///Use "decks" instead of the "_decks" fields directly.<br />
        ///周回用デッキ
        ///</summary>
        [Newtonsoft.Json.JsonProperty("decks")]
        public virtual System.Collections.Generic.List<PlayerDeckData> decks
        {
            get
            {
                // The lists are returned as live references, so changes made by the caller are
                // visible through this instance. A list reads null when its key was absent from
                // the JSON.
                return _decks;
            }
            set
            {
                _decks = value;
            }
        }
        ///<summary>
        ///The property named "coliseumDecks".<br />
        ///Use "coliseumDecks" instead of the "_coliseumDecks" fields directly.<br />
        ///闘技場用デッキ
        ///</summary>
        [Newtonsoft.Json.JsonProperty("coliseum_decks")]
        public virtual System.Collections.Generic.List<PlayerDeckData> coliseumDecks
        {
            get
            {
                return _coliseumDecks;
            }
            set
            {
                _coliseumDecks = value;
            }
        }
        ///<summary>
        ///The property named "soloColiseumDecks".<br />
        ///Use "soloColiseumDecks" instead of the "_soloColiseumDecks" fields directly.<br />
        ///特殊マルチ(ソロ)闘技場用デッキ
        ///</summary>
        [Newtonsoft.Json.JsonProperty("solo_coliseum_decks")]
        public virtual System.Collections.Generic.List<PlayerDeckData> soloColiseumDecks
        {
            get
            {
                return _soloColiseumDecks;
            }
            set
            {
                _soloColiseumDecks = value;
            }
        }
        ///<summary>
        ///The property named "medals".<br />
        ///Use "medals" instead of the "_medals" fields directly.<br />
        ///メダル
        ///</summary>
        [Newtonsoft.Json.JsonProperty("medals")]
        public virtual System.Collections.Generic.List<PlayerMedalData> medals
        {
            get
            {
                return _medals;
            }
            set
            {
                _medals = value;
            }
        }
        ///<summary>
        ///The property named "heros".<br />
        ///Use "heros" instead of the "_heros" fields directly.<br />
        ///ヒーロー
        ///</summary>
        [Newtonsoft.Json.JsonProperty("heros")]
        public virtual System.Collections.Generic.List<PlayerHeroData> heros
        {
            get
            {
                return _heros;
            }
            set
            {
                _heros = value;
            }
        }
        ///<summary>
        ///The property named "materials".<br />
        ///Use "materials" instead of the "_materials" fields directly.<br />
        ///素材
        ///</summary>
        [Newtonsoft.Json.JsonProperty("materials")]
        public virtual System.Collections.Generic.List<PlayerMaterialData> materials
        {
            get
            {
                // Material counts stay masked inside each PlayerMaterialData. This property only
                // returns the list that holds them.
                return _materials;
            }
            set
            {
                _materials = value;
            }
        }
        ///<summary>
        ///The property named "collections".<br />
        ///Use "collections" instead of the "_collections" fields directly.<br />
        ///ヒーロー図鑑
        ///</summary>
        [Newtonsoft.Json.JsonProperty("collections")]
        public virtual System.Collections.Generic.List<PlayerHeroCollectionData> collections
        {
            get
            {
                return _collections;
            }
            set
            {
                _collections = value;
            }
        }
        ///<summary>
        ///The property named "stages".<br />
        ///Use "stages" instead of the "_stages" fields directly.<br />
        ///クエスト攻略状況
        ///</summary>
        [Newtonsoft.Json.JsonProperty("stages")]
        public virtual System.Collections.Generic.List<PlayerStageData> stages
        {
            get
            {
                return _stages;
            }
            set
            {
                _stages = value;
            }
        }
        ///<summary>
        ///The property named "quests".<br />
        ///Use "quests" instead of the "_quests" fields directly.<br />
        ///クエスト中間報酬受領状況
        ///</summary>
        [Newtonsoft.Json.JsonProperty("quests")]
        public virtual System.Collections.Generic.List<PlayerQuestData> quests
        {
            get
            {
                return _quests;
            }
            set
            {
                _quests = value;
            }
        }
        ///<summary>
        ///The property named "trials".<br />
        ///Use "trials" instead of the "_trials" fields directly.<br />
        ///平原攻略状況
        ///</summary>
        [Newtonsoft.Json.JsonProperty("trials")]
        public virtual System.Collections.Generic.List<PlayerTrialData> trials
        {
            get
            {
                return _trials;
            }
            set
            {
                _trials = value;
            }
        }
        ///<summary>
        ///The property named "tickets".<br />
        ///Use "tickets" instead of the "_tickets" fields directly.<br />
        ///アイテム
        ///</summary>
        [Newtonsoft.Json.JsonProperty("tickets")]
        public virtual System.Collections.Generic.List<PlayerTicketData> tickets
        {
            get
            {
                return _tickets;
            }
            set
            {
                _tickets = value;
            }
        }
        ///<summary>
        ///The property named "battleSerifs".<br />
        ///Use "battleSerifs" instead of the "_battleSerifs" fields directly.<br />
        ///戦闘台詞
        ///</summary>
        [Newtonsoft.Json.JsonProperty("battle_serifs")]
        public virtual System.Collections.Generic.List<PlayerBattleSerifData> battleSerifs
        {
            get
            {
                return _battleSerifs;
            }
            set
            {
                _battleSerifs = value;
            }
        }
        ///<summary>
        ///The property named "panelMissions".<br />
        ///Use "panelMissions" instead of the "_panelMissions" fields directly.<br />
        ///パネルミッション
        ///</summary>
        [Newtonsoft.Json.JsonProperty("panel_missions")]
        public virtual System.Collections.Generic.List<PlayerPanelMissionData> panelMissions
        {
            get
            {
                return _panelMissions;
            }
            set
            {
                _panelMissions = value;
            }
        }
        ///<summary>
        ///The property named "gachaTickets".<br />
        ///Use "gachaTickets" instead of the "_gachaTickets" fields directly.<br />
        ///ガチャチケット
        ///</summary>
        [Newtonsoft.Json.JsonProperty("gacha_tickets")]
        public virtual System.Collections.Generic.List<PlayerGachaTicketData> gachaTickets
        {
            get
            {
                return _gachaTickets;
            }
            set
            {
                _gachaTickets = value;
            }
        }
        ///<summary>
        ///The property named "loginCampaigns".<br />
        ///Use "loginCampaigns" instead of the "_loginCampaigns" fields directly.<br />
        ///連続ログイン
        ///</summary>
        [Newtonsoft.Json.JsonProperty("login_campaigns")]
        public virtual System.Collections.Generic.List<PlayerLoginCampaignData> loginCampaigns
        {
            get
            {
                return _loginCampaigns;
            }
            set
            {
                _loginCampaigns = value;
            }
        }
        ///<summary>
        ///The property named "helperDeck".<br />
        ///Use "helperDeck" instead of the "_helperDeck" fields directly.<br />
        ///遊び方ヘルパーデッキ
        ///</summary>
        [Newtonsoft.Json.JsonProperty("helper_deck")]
        public virtual PlayerHelperDeckData helperDeck
        {
            get
            {
                // The helper deck is a single object, not a list, and it is null when
                // "helper_deck" is missing.
                return _helperDeck;
            }
            set
            {
                _helperDeck = value;
            }
        }
        ///<summary>
        ///The property named "coliseumGrade".<br />
        ///Use "coliseumGrade" instead of the "_coliseumGrade" fields directly.<br />
        ///☆闘技場
        ///</summary>
        [Newtonsoft.Json.JsonProperty("coliseum_grade")]
        public virtual PlayerColiseumGradeData coliseumGrade
        {
            get
            {
                return _coliseumGrade;
            }
            set
            {
                _coliseumGrade = value;
            }
        }
        ///<summary>
        ///The property named "returnMatchPoint".<br />
        ///Use "returnMatchPoint" instead of the "_returnMatchPoint" fields directly.<br />
        ///戦友ポイント
        ///</summary>
        [Newtonsoft.Json.JsonProperty("return_match_point")]
        public virtual PlayerReturnMatchPointData returnMatchPoint
        {
            get
            {
                return _returnMatchPoint;
            }
            set
            {
                _returnMatchPoint = value;
            }
        }
        ///<summary>
        ///The property named "shopPresentAge".<br />
        ///Use "shopPresentAge" instead of the "_shopPresentAge" fields directly.<br />
        ///玉手箱タンブラー
        ///</summary>
        [Newtonsoft.Json.JsonProperty("shop_present_age")]
        public virtual PlayerShopPresentAgeData shopPresentAge
        {
            get
            {
                return _shopPresentAge;
            }
            set
            {
                _shopPresentAge = value;
            }
        }
        ///<summary>
        ///The property named "lastLoginBonusAt".<br />
        ///Use "lastLoginBonusAt" instead of the "_lastLoginBonusAt" fields directly.<br />
        ///Date and time of last login bonus
        ///</summary>
        [Newtonsoft.Json.JsonProperty("last_login_bonus_at")]
        [Newtonsoft.Json.JsonConverter(typeof(DateTimeConverter))]
        public virtual System.DateTime lastLoginBonusAt
        {
            get
            {
                // The date is stored unmasked. DateTimeConverter controls how
                // "last_login_bonus_at" is parsed.
                return _lastLoginBonusAt;
            }
            set
            {
                _lastLoginBonusAt = value;
            }
        }
        /// <summary>
        /// Merge copies only the scalar profile fields of PlayerNormalData. Decks, heros, materials
        /// and the other lists and objects declared here stay untouched. A null data argument
        /// throws before any field is copied.
        /// </summary>
        public virtual void Merge(PlayerNormalData data)
        {
                // Each assignment goes through the inherited property setters. Those setters
                // re-mask the values read from data, which come back unmasked through data's
                // getters.
                this.id                = data.id;
                this.name                = data.name;
                this.rank                = data.rank;
                this.playerCode                = data.playerCode;
                this.exp                = data.exp;
                this.stamina                = data.stamina;
                this.maxStamina                = data.maxStamina;
                this.staminaUpdatedAt                = data.staminaUpdatedAt;
                this.money                = data.money;
                this.friendPoint                = data.friendPoint;
                // crystal, freeCrystal and paidCrystal are copied one by one. No relation between
                // them is checked or recomputed here.
                this.crystal                = data.crystal;
                this.freeCrystal                = data.freeCrystal;
                this.paidCrystal                = data.paidCrystal;
                this.heroCapacity                = data.heroCapacity;
                this.friendCapacity                = data.friendCapacity;
                this.currentDeckID                = data.currentDeckID;
                this.currentColiseumDeckID                = data.currentColiseumDeckID;
                this.currentSoloColiseumDeckID                = data.currentSoloColiseumDeckID;
                this.prevRankupExp                = data.prevRankupExp;
                this.nextRankupExp                = data.nextRankupExp;
                // The same reference is assigned here. Merge does not create a new object for this
                // field.
                this.sNSTransferTypes                = data.sNSTransferTypes;
        }
        #endregion
        #region NullObejctPattern
        /// <summary>
        /// Returns static null object. Usefull for compare & assign.
        /// </summary>
        new public static PlayerLargeData Null
        {
            get
            {
                // Every call returns the shared null object for PlayerLargeData from
                // AbstractEntity.
                return AbstractEntity.GetNullObject<PlayerLargeData>();
            }
        }

        ///<summary>
        ///Returns the state whether this instance is null or not.
        ///</summary>
        public bool isNull
        {
            get
            {
                // This is true only for the shared null object instance.
                return this == Null;
            }
        }
        #endregion
    
        ///<summary>
        ///Compiler hint for Generic Usage.<br />
        ///Don't call it.
        ///</summary>
        private void aotCompilerHint()
        {
            //for Generics instance
            System.Collections.Generic.SortedDictionary<int,PlayerLargeData>   c1 = new System.Collections.Generic.SortedDictionary<int,PlayerLargeData>();  c1.Clear();
            // This method is never called. It keeps the SortedDictionary instantiations keyed by
            // PlayerLargeData available in ahead-of-time builds.
            System.Collections.Generic.SortedDictionary<string,PlayerLargeData>   c2 = new System.Collections.Generic.SortedDictionary<string,PlayerLargeData>();  c2.Clear();
        }
    }
}
