/*
 * Holds the reply to reading a single message box entry. It has the same player, list and currency
 * members as the multi-read reply, but no mark_as_read_ids. Newtonsoft.Json sets each property by
 * its JsonProperty key; int members pass through the IntShieldValue XOR on set and get, while
 * everything else is stored as given.
 */
namespace Niku.Models.Data.Response {

    [System.Serializable]
    public abstract class MessageBoxReadResponseGenerated :
        AbstractEntity,
        MessageBoxReadResponseEntity {

        /// <summary>
        /// Mask shared by the int accessors below. Setting 12 stores 12 ^ 7327445 = 7327449, and
        /// the getter XORs it again to return 12.
        /// </summary>
        private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

        public MessageBoxReadResponseGenerated(){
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
        /// The reference is kept without copying, and a missing JSON key leaves it null.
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
        /// Protected storage in masked form, so any direct use of the field bypasses the
        /// conversion.
        /// </summary>
        protected int _crystal;
        [Newtonsoft.Json.JsonProperty( "crystal" )]
        public virtual int crystal {
            get {
                // Returns 0 and IntShieldValue as stored and unmasks anything else. The setter can
                // only produce those two values from those same inputs, so the round trip is
                // exact.
                return _crystal == 0 || _crystal == IntShieldValue ? _crystal : _crystal ^ IntShieldValue;
            }
            set {
                // 0 is not masked, so a fresh object and an explicit 0 agree. IntShieldValue is
                // not masked either, since it would otherwise become 0.
                _crystal = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }
        }

        /// <summary>
        /// money uses the same masking rules as crystal.
        /// </summary>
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
        /// Supplies the object from AbstractEntity.GetNullObject for MessageBoxReadResponse, for
        /// comparison in place of a null reference.
        /// </summary>
        public static MessageBoxReadResponse Null {
            get {
                return AbstractEntity.GetNullObject<MessageBoxReadResponse>();
            }
        }

        /// <summary>
        /// True when == judges this object equal to Null.
        /// </summary>
        public bool isNull {
            get {
                return this == Null;
            }
        }

        /// <summary>
        /// Creates and clears two empty SortedDictionary objects typed with MessageBoxReadResponse.
        /// It has no effect on this object and is not called here.
        /// </summary>
        private void aotCompilerHint() {
            new System.Collections.Generic.SortedDictionary<int,MessageBoxReadResponse>().Clear();
            new System.Collections.Generic.SortedDictionary<string,MessageBoxReadResponse>().Clear();
        }
    }
}
