/*
 * Holds the reply to achieving a panel mission: one ok flag read from JSON through BoolConverter.
 * Unlike the int ok in other replies, this bool is stored directly with no XOR masking. Null and
 * isNull give the usual null-object check.
 */
namespace Niku.Models.Data.Response {

    [System.Serializable]
    public abstract class PanelMissionAchieveResponseGenerated :
        AbstractEntity,
        PanelMissionAchieveResponseEntity {

        private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

        public PanelMissionAchieveResponseGenerated(){
        }

        /// <summary>
        /// A plain bool field. It is false until the deserializer sets it, and no IntShieldValue
        /// handling applies to it.
        /// </summary>
        protected bool _ok;
        [Newtonsoft.Json.JsonConverter( typeof( Niku.Models.Data.Response.BoolConverter ) )]
        [Newtonsoft.Json.JsonProperty( "ok" )]
        public virtual bool ok {
            get {
                return _ok;
            }
            set {
                _ok = value;
            }
        }

        public static PanelMissionAchieveResponse Null {
            get {
                return AbstractEntity.GetNullObject<PanelMissionAchieveResponse>();
            }
        }

        public bool isNull {
            get {
                return this == Null;
            }
        }

        private void aotCompilerHint() {
            new System.Collections.Generic.SortedDictionary<int,PanelMissionAchieveResponse>().Clear();
            new System.Collections.Generic.SortedDictionary<string,PanelMissionAchieveResponse>().Clear();
        }
    }
}
