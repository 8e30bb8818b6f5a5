/*
 * Holds the reply to reading several message box entries at once. Newtonsoft.Json fills each
 * public property from the key in its JsonProperty attribute, and the setters store the values in
 * protected fields. References are stored as given, while int values are XOR-masked with
 * IntShieldValue on set and unmasked on every get, so JSON and callers see plain numbers. Null and
 * isNull let callers test against an object from AbstractEntity.GetNullObject instead of a null
 * reference.
 */
namespace Niku.Models.Data.Response {

    [System.Serializable]
    public abstract class MessageBoxMultiReadResponseGenerated :
        AbstractEntity,
        MessageBoxMultiReadResponseEntity {

        /// <summary>
        /// XOR mask for the int fields. Because x ^ m ^ m == x, masking once on set and again on
        /// get restores the value: for example 5 is stored as 7327440 and read back as 5.
        /// </summary>
        private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

        public MessageBoxMultiReadResponseGenerated(){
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
        /// List setters keep the reference they are given and do not copy it. If the key is missing
        /// from the JSON, the field stays null, because nothing in the class initialises it.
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
        /// Holds crystal in masked form. Subclass code that uses _crystal directly skips the XOR,
        /// so it reads or writes a masked number.
        /// </summary>
        protected int _crystal;
        [Newtonsoft.Json.JsonProperty( "crystal" )]
        public virtual int crystal {
            get {
                // 0 and IntShieldValue come back unchanged, and every other stored value is
                // unmasked. The setter never turns any other input into 0 or IntShieldValue, so
                // each read returns the value last set.
                return _crystal == 0 || _crystal == IntShieldValue ? _crystal : _crystal ^ IntShieldValue;
            }
            set {
                // Zero is kept as zero, so a default field and a JSON 0 look the same in memory.
                // IntShieldValue is also kept as it is, because masking it would give 0 and
                // collide with that case.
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
        /// The ids are a plain List&lt;int&gt;, and unlike the int scalars above, its elements are
        /// not masked.
        /// </summary>
        protected System.Collections.Generic.List<int> _markAsReadIds;
        [Newtonsoft.Json.JsonProperty( "mark_as_read_ids" )]
        public virtual System.Collections.Generic.List<int> markAsReadIds {
            get {
                return _markAsReadIds;
            }
            set {
                _markAsReadIds = value;
            }
        }

        /// <summary>
        /// Returns what AbstractEntity.GetNullObject supplies for MessageBoxMultiReadResponse, an
        /// object that callers compare against in place of a null reference.
        /// </summary>
        public static MessageBoxMultiReadResponse Null {
            get {
                return AbstractEntity.GetNullObject<MessageBoxMultiReadResponse>();
            }
        }

        /// <summary>
        /// Lets callers detect the Null object through a property. It relies on == between this
        /// object and Null, not on whether the fields are empty.
        /// </summary>
        public bool isNull {
            get {
                return this == Null;
            }
        }

        /// <summary>
        /// Builds and clears two empty SortedDictionary instances, one keyed by int and one by
        /// string, with the concrete response type as value. It changes no state, and nothing in
        /// this class calls it.
        /// </summary>
        private void aotCompilerHint() {
            new System.Collections.Generic.SortedDictionary<int,MessageBoxMultiReadResponse>().Clear();
            new System.Collections.Generic.SortedDictionary<string,MessageBoxMultiReadResponse>().Clear();
        }
    }
}
