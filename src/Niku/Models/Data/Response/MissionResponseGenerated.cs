/*
 * Holds the mission listing. It carries three lists, missions, not_clear_term_missions and
 * player_items, each deserialized by Newtonsoft.Json through its JsonProperty key and stored
 * without masking or copying. Null and isNull give callers an object from
 * AbstractEntity.GetNullObject to compare against.
 */
namespace Niku.Models.Data.Response {

    [System.Serializable]
    public abstract class MissionResponseGenerated :
        AbstractEntity,
        MissionResponseEntity {

        private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

        public MissionResponseGenerated(){
        }

        /// <summary>
        /// Lists are stored by reference. Callers that change the returned list change the data
        /// held here.
        /// </summary>
        protected System.Collections.Generic.List<PlayerMissionData> _missions;
        [Newtonsoft.Json.JsonProperty( "missions" )]
        public virtual System.Collections.Generic.List<PlayerMissionData> missions {
            get {
                return _missions;
            }
            set {
                _missions = value;
            }
        }
        /// <summary>
        /// Stays null when the JSON omits not_clear_term_missions, because no constructor or
        /// initialiser sets it.
        /// </summary>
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
        protected System.Collections.Generic.List<PlayerItemData> _playerItems;
        [Newtonsoft.Json.JsonProperty( "player_items" )]
        public virtual System.Collections.Generic.List<PlayerItemData> playerItems {
            get {
                return _playerItems;
            }
            set {
                _playerItems = value;
            }
        }

        /// <summary>
        /// Returns the AbstractEntity.GetNullObject instance for MissionResponse, which isNull
        /// compares with ==.
        /// </summary>
        public static MissionResponse Null {
            get {
                return AbstractEntity.GetNullObject<MissionResponse>();
            }
        }

        public bool isNull {
            get {
                return this == Null;
            }
        }

        private void aotCompilerHint() {
            new System.Collections.Generic.SortedDictionary<int,MissionResponse>().Clear();
            new System.Collections.Generic.SortedDictionary<string,MissionResponse>().Clear();
        }
    }
}
