/*
 * Holds the my page reply: unread counts, news and banner ids, mission lists, loading messages and
 * two timestamps. Newtonsoft.Json fills each property by its JsonProperty key. Int scalars are
 * XOR-masked with IntShieldValue in their fields and unmasked on get. The two DateTime members are
 * read through DateTimeConverter, and lists and objects are stored as given. Null and isNull
 * provide the null-object comparison.
 */
namespace Niku.Models.Data.Response {

    [System.Serializable]
    public abstract class MypageResponseGenerated :
        AbstractEntity,
        MypageResponseEntity {

        /// <summary>
        /// Mask for message, friendRequest, latestNewsId and popupNewsId. Setting 2 stores 2 ^
        /// 7327445 = 7327447, and the getter XORs again to return 2.
        /// </summary>
        private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

        public MypageResponseGenerated(){
        }

        /// <summary>
        /// Masked storage. Any code using _message directly must apply the same XOR rule, with 0
        /// and IntShieldValue left unchanged.
        /// </summary>
        protected int _message;
        [Newtonsoft.Json.JsonProperty( "message" )]
        public virtual int message {
            get {
                // 0 and IntShieldValue pass through, and other stored values are unmasked. The
                // setter never maps another input to those two, so the value set is always the
                // value read.
                return _message == 0 || _message == IntShieldValue ? _message : _message ^ IntShieldValue;
            }
            set {
                // 0 is left as 0, so a missing JSON key and an explicit 0 read the same.
                // IntShieldValue is left alone because masking it would produce 0.
                _message = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }
        }

        protected int _friendRequest;
        [Newtonsoft.Json.JsonProperty( "friend_request" )]
        public virtual int friendRequest {
            get {
                return _friendRequest == 0 || _friendRequest == IntShieldValue ? _friendRequest : _friendRequest ^ IntShieldValue;
            }
            set {
                _friendRequest = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }
        }

        protected int _latestNewsId;
        [Newtonsoft.Json.JsonProperty( "latest_news_id" )]
        public virtual int latestNewsId {
            get {
                return _latestNewsId == 0 || _latestNewsId == IntShieldValue ? _latestNewsId : _latestNewsId ^ IntShieldValue;
            }
            set {
                _latestNewsId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }
        }

        /// <summary>
        /// Parsed by DateTimeConverter rather than Newtonsoft's default date handling. If the key
        /// is absent, the field keeps default(DateTime), because it is a struct and nothing sets
        /// it.
        /// </summary>
        protected System.DateTime _oneTimeShopExpire;
        [Newtonsoft.Json.JsonConverter( typeof( Niku.Models.Data.Response.DateTimeConverter ) )]
        [Newtonsoft.Json.JsonProperty( "one_time_shop_expire" )]
        public virtual System.DateTime oneTimeShopExpire {
            get {
                return _oneTimeShopExpire;
            }
            set {
                _oneTimeShopExpire = value;
            }
        }

        /// <summary>
        /// Int lists such as this one are plain List&lt;int&gt; values, whose elements are not
        /// masked like the int scalars.
        /// </summary>
        protected System.Collections.Generic.List<int> _shopCampaignCycle;
        [Newtonsoft.Json.JsonProperty( "shop_campaign_cycle" )]
        public virtual System.Collections.Generic.List<int> shopCampaignCycle {
            get {
                return _shopCampaignCycle;
            }
            set {
                _shopCampaignCycle = value;
            }
        }

        protected System.Collections.Generic.List<int> _newsIds;
        [Newtonsoft.Json.JsonProperty( "news_ids" )]
        public virtual System.Collections.Generic.List<int> newsIds {
            get {
                return _newsIds;
            }
            set {
                _newsIds = value;
            }
        }

        protected System.Collections.Generic.List<int> _clearMissionIds;
        [Newtonsoft.Json.JsonProperty( "clear_mission_ids" )]
        public virtual System.Collections.Generic.List<int> clearMissionIds {
            get {
                return _clearMissionIds;
            }
            set {
                _clearMissionIds = value;
            }
        }

        protected System.Collections.Generic.List<LoadingMessageData> _loadingMessages;
        [Newtonsoft.Json.JsonProperty( "loading_messages" )]
        public virtual System.Collections.Generic.List<LoadingMessageData> loadingMessages {
            get {
                return _loadingMessages;
            }
            set {
                _loadingMessages = value;
            }
        }

        /// <summary>
        /// Uses the same DateTimeConverter as oneTimeShopExpire. The attribute order on the two
        /// properties differs but has no effect.
        /// </summary>
        protected System.DateTime _wikiUpdatedAt;
        [Newtonsoft.Json.JsonProperty( "wiki_updated_at" )]
        [Newtonsoft.Json.JsonConverter( typeof( Niku.Models.Data.Response.DateTimeConverter ) )]
        public virtual System.DateTime wikiUpdatedAt {
            get {
                return _wikiUpdatedAt;
            }
            set {
                _wikiUpdatedAt = value;
            }
        }

        protected System.Collections.Generic.List<PlayerPanelMissionData> _playerPanelMissions;
        [Newtonsoft.Json.JsonProperty( "player_panel_missions" )]
        public virtual System.Collections.Generic.List<PlayerPanelMissionData> playerPanelMissions {
            get {
                return _playerPanelMissions;
            }
            set {
                _playerPanelMissions = value;
            }
        }

        protected System.Collections.Generic.List<PlayerNotClearTermMissionData> _notClearTermMissions;
        [Newtonsoft.Json.JsonProperty( "not_clear_term_missions" )]
        public virtual System.Collections.Generic.List<PlayerNotClearTermMissionData> notClearTermMissions {
            get {
                return _notClearTermMissions;
            }
            set {
                _notClearTermMissions = value;
            }
        }

        /// <summary>
        /// Same masking rules as message, so reading it after construction gives 0.
        /// </summary>
        protected int _popupNewsId;
        [Newtonsoft.Json.JsonProperty( "popup_news_id" )]
        public virtual int popupNewsId {
            get {
                return _popupNewsId == 0 || _popupNewsId == IntShieldValue ? _popupNewsId : _popupNewsId ^ IntShieldValue;
            }
            set {
                _popupNewsId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }
        }

        protected System.Collections.Generic.List<int> _ignoreBannerIds;
        [Newtonsoft.Json.JsonProperty( "ignore_banner_ids" )]
        public virtual System.Collections.Generic.List<int> ignoreBannerIds {
            get {
                return _ignoreBannerIds;
            }
            set {
                _ignoreBannerIds = value;
            }
        }

        protected ShowroomBannerData _showroomBanner;
        [Newtonsoft.Json.JsonProperty( "showroom_banner" )]
        public virtual ShowroomBannerData showroomBanner {
            get {
                return _showroomBanner;
            }
            set {
                _showroomBanner = value;
            }
        }

        /// <summary>
        /// Despite the plural key, this holds a single PlayerNotClearPickupMissionData object, not
        /// a list.
        /// </summary>
        protected PlayerNotClearPickupMissionData _notClearPickupMissions;
        [Newtonsoft.Json.JsonProperty( "not_clear_pickup_missions" )]
        public virtual PlayerNotClearPickupMissionData notClearPickupMissions {
            get {
                return _notClearPickupMissions;
            }
            set {
                _notClearPickupMissions = value;
            }
        }

        /// <summary>
        /// Returns the AbstractEntity.GetNullObject result for MypageResponse, the object isNull
        /// compares against.
        /// </summary>
        public static MypageResponse Null {
            get {
                return AbstractEntity.GetNullObject<MypageResponse>();
            }
        }

        public bool isNull {
            get {
                return this == Null;
            }
        }

        /// <summary>
        /// Builds and clears two empty SortedDictionary instances typed with MypageResponse. It has
        /// no effect on this object and nothing here calls it.
        /// </summary>
        private void aotCompilerHint() {
            new System.Collections.Generic.SortedDictionary<int,MypageResponse>().Clear();
            new System.Collections.Generic.SortedDictionary<string,MypageResponse>().Clear();
        }
    }
}
