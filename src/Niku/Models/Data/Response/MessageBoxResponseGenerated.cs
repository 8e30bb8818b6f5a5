/*
 * Holds the message box listing. Newtonsoft.Json fills messages and player_items into plain lists,
 * with no masking because the class has no int members. Null and isNull offer a null-object check
 * based on AbstractEntity.GetNullObject.
 */
namespace Niku.Models.Data.Response {

    [System.Serializable]
    public abstract class MessageBoxResponseGenerated :
        AbstractEntity,
        MessageBoxResponseEntity {

        private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

        public MessageBoxResponseGenerated(){
        }

        /// <summary>
        /// Both list setters store the given reference as is, and a key absent from the JSON leaves
        /// the list null, because there is no initialiser.
        /// </summary>
        protected System.Collections.Generic.List<MessageBoxData> _messages;
        [Newtonsoft.Json.JsonProperty( "messages" )]
        public virtual System.Collections.Generic.List<MessageBoxData> messages {
            get {
                return _messages;
            }
            set {
                _messages = value;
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
        /// Returns the AbstractEntity.GetNullObject result for MessageBoxResponse. isNull compares
        /// against it with ==.
        /// </summary>
        public static MessageBoxResponse Null {
            get {
                return AbstractEntity.GetNullObject<MessageBoxResponse>();
            }
        }

        public bool isNull {
            get {
                return this == Null;
            }
        }

        private void aotCompilerHint() {
            new System.Collections.Generic.SortedDictionary<int,MessageBoxResponse>().Clear();
            new System.Collections.Generic.SortedDictionary<string,MessageBoxResponse>().Clear();
        }
    }
}
