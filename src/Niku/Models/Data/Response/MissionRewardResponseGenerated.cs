/*
 * Holds the reply to claiming a mission reward. It carries the same player, item lists, currency
 * ints and return match point as the message box read replies. Newtonsoft.Json sets each property
 * by its JsonProperty key: int members are XOR-masked with IntShieldValue in their fields and
 * unmasked by the getters, and other members are stored as given.
 */
namespace Niku.Models.Data.Response {

    [System.Serializable]
    public abstract class MissionRewardResponseGenerated :
        AbstractEntity,
        MissionRewardResponseEntity {

        /// <summary>
        /// XOR key for the int fields. For example, 3 is stored as 3 ^ 7327445 = 7327446 and read
        /// back as 3.
        /// </summary>
        private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

        public MissionRewardResponseGenerated(){
        }

        protected PlayerNormalData _player;
        [Newtonsoft.Json.JsonProperty( "player" )]
        public virtual PlayerNormalData player {
            get {
                return _player;
            }
            set {
                _player = value;
            }
        }

        /// <summary>
        /// Reference stored as given, and null when the JSON lacks the key.
        /// </summary>
        protected System.Collections.Generic.List<PlayerMaterialData> _materials;
        [Newtonsoft.Json.JsonProperty( "materials" )]
        public virtual System.Collections.Generic.List<PlayerMaterialData> materials {
            get {
                return _materials;
            }
            set {
                _materials = value;
            }
        }

        protected System.Collections.Generic.List<PlayerHeroData> _heros;
        [Newtonsoft.Json.JsonProperty( "heros" )]
        public virtual System.Collections.Generic.List<PlayerHeroData> heros {
            get {
                return _heros;
            }
            set {
                _heros = value;
            }
        }

        protected System.Collections.Generic.List<PlayerTicketData> _tickets;
        [Newtonsoft.Json.JsonProperty( "tickets" )]
        public virtual System.Collections.Generic.List<PlayerTicketData> tickets {
            get {
                return _tickets;
            }
            set {
                _tickets = value;
            }
        }

        protected System.Collections.Generic.List<PlayerBattleSerifData> _battleSerifs;
        [Newtonsoft.Json.JsonProperty( "battle_serifs" )]
        public virtual System.Collections.Generic.List<PlayerBattleSerifData> battleSerifs {
            get {
                return _battleSerifs;
            }
            set {
                _battleSerifs = value;
            }
        }

        protected System.Collections.Generic.List<PlayerGachaTicketData> _gachaTickets;
        [Newtonsoft.Json.JsonProperty( "gacha_tickets" )]
        public virtual System.Collections.Generic.List<PlayerGachaTicketData> gachaTickets {
            get {
                return _gachaTickets;
            }
            set {
                _gachaTickets = value;
            }
        }

        /// <summary>
        /// Masked storage for crystal. Code in subclasses touching _crystal directly sees the
        /// masked value.
        /// </summary>
        protected int _crystal;
        [Newtonsoft.Json.JsonProperty( "crystal" )]
        public virtual int crystal {
            get {
                // 0 and IntShieldValue are returned as they are and other values are unmasked.
                // This stays consistent because the setter never maps another input onto either of
                // them.
                return _crystal == 0 || _crystal == IntShieldValue ? _crystal : _crystal ^ IntShieldValue;
            }
            set {
                // 0 stays 0, so unset and zero match. IntShieldValue stays itself because XORing
                // it with itself would give 0.
                _crystal = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }
        }

        protected int _money;
        [Newtonsoft.Json.JsonProperty( "money" )]
        public virtual int money {
            get {
                return _money == 0 || _money == IntShieldValue ? _money : _money ^ IntShieldValue;
            }
            set {
                _money = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }
        }

        /// <summary>
        /// Same rules as crystal. Reading friendPoint right after construction gives 0.
        /// </summary>
        protected int _friendPoint;
        [Newtonsoft.Json.JsonProperty( "friend_point" )]
        public virtual int friendPoint {
            get {
                return _friendPoint == 0 || _friendPoint == IntShieldValue ? _friendPoint : _friendPoint ^ IntShieldValue;
            }
            set {
                _friendPoint = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }
        }

        protected PlayerReturnMatchPointData _returnMatchPoint;
        [Newtonsoft.Json.JsonProperty( "return_match_point" )]
        public virtual PlayerReturnMatchPointData returnMatchPoint {
            get {
                return _returnMatchPoint;
            }
            set {
                _returnMatchPoint = value;
            }
        }

        /// <summary>
        /// Object from AbstractEntity.GetNullObject for MissionRewardResponse, used as the
        /// comparison target for isNull.
        /// </summary>
        public static MissionRewardResponse Null {
            get {
                return AbstractEntity.GetNullObject<MissionRewardResponse>();
            }
        }

        public bool isNull {
            get {
                return this == Null;
            }
        }

        /// <summary>
        /// Creates and clears two empty SortedDictionary objects typed with MissionRewardResponse.
        /// It alters no state and is not called here.
        /// </summary>
        private void aotCompilerHint() {
            new System.Collections.Generic.SortedDictionary<int,MissionRewardResponse>().Clear();
            new System.Collections.Generic.SortedDictionary<string,MissionRewardResponse>().Clear();
        }
    }
}
