/*
 * Holds the reply to achieving missions: one missions list, filled by Newtonsoft.Json from its
 * JsonProperty key and stored as given. Null and isNull provide the null-object check shared by
 * these response types.
 */
namespace Niku.Models.Data.Response {

    [System.Serializable]
    public abstract class MissionAchieveResponseGenerated :
        AbstractEntity,
        MissionAchieveResponseEntity {

        private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

        public MissionAchieveResponseGenerated(){
        }

        /// <summary>
        /// The list reference is kept uncopied, and it stays null when the JSON has no missions
        /// key.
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

        public static MissionAchieveResponse Null {
            get {
                return AbstractEntity.GetNullObject<MissionAchieveResponse>();
            }
        }

        public bool isNull {
            get {
                return this == Null;
            }
        }

        private void aotCompilerHint() {
            new System.Collections.Generic.SortedDictionary<int,MissionAchieveResponse>().Clear();
            new System.Collections.Generic.SortedDictionary<string,MissionAchieveResponse>().Clear();
        }
    }
}
