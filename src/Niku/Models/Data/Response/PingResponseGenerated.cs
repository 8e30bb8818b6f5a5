/*
 * Holds a ping reply. tick is an int held XOR-masked with IntShieldValue and returned unmasked,
 * and database_time is kept as the raw string from JSON. Null and isNull compare against the
 * AbstractEntity.GetNullObject instance.
 */
namespace Niku.Models.Data.Response {

    [System.Serializable]
    public abstract class PingResponseGenerated :
        AbstractEntity,
        PingResponseEntity {

        private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

        public PingResponseGenerated(){
        }

        /// <summary>
        /// Masked storage for tick. Setting 100 stores 100 ^ 7327445 = 7327409, and the getter
        /// restores 100.
        /// </summary>
        protected int _tick;
        [Newtonsoft.Json.JsonProperty( "tick" )]
        public virtual int tick {
            get {
                return _tick == 0 || _tick == IntShieldValue ? _tick : _tick ^ IntShieldValue;
            }
            set {
                _tick = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }
        }

        /// <summary>
        /// Stored as the raw JSON string. Unlike the DateTime members of the my page reply, it is
        /// not parsed by DateTimeConverter.
        /// </summary>
        protected string _databaseTime;
        [Newtonsoft.Json.JsonProperty( "database_time" )]
        public virtual string databaseTime {
            get {
                return _databaseTime;
            }
            set {
                _databaseTime = value;
            }
        }

        public static PingResponse Null {
            get {
                return AbstractEntity.GetNullObject<PingResponse>();
            }
        }

        public bool isNull {
            get {
                return this == Null;
            }
        }

        private void aotCompilerHint() {
            new System.Collections.Generic.SortedDictionary<int,PingResponse>().Clear();
            new System.Collections.Generic.SortedDictionary<string,PingResponse>().Clear();
        }
    }
}
