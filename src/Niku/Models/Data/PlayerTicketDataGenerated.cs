/*
 * Holds one ticket stack a player owns: a record id, the ticket id and the amount, read from the
 * JSON keys id, ticket_id and amount. All three ints store their values XORed with IntShieldValue
 * and are decoded by their getters. The protected fields therefore hold the plain number only for
 * 0 and the key itself.
 */
using System;
using Newtonsoft.Json;
using Valtetec.Models.Data;
namespace Niku.Models.Data
{
    /// <summary>
    /// プレイヤーのチケットのデータ所有データ
    /// </summary>
    [Serializable]
    public abstract class PlayerTicketDataGenerated : AbstractEntity
,IdentifiableEntity,PlayerTicketDataEntity    {

#region shield
        /// <summary>
        /// XOR key for id, ticketId and amount: setters store value ^ IntShieldValue and getters
        /// XOR again to recover the value.
        /// </summary>
        private readonly static int IntShieldValue = 7327445;
        private readonly static long LongShieldValue = 52964169515137147L;
#endregion

#region Property ( backingField )
        protected int _id;
        protected int _ticketId;
        protected int _amount;
#endregion

#region Constructor
        public PlayerTicketDataGenerated()
        {
#region Property initialize
#endregion
        }
		
#endregion

#region Property (accessor)
        [JsonProperty("id")]
        virtual public int id { 
            get {
                // 0 and IntShieldValue are returned unchanged and everything else is XORed. The
                // setter follows the same rule, so the value set is always the value returned.
                return _id == 0 || _id == IntShieldValue ?
                     _id  :
                     _id ^IntShieldValue;
            }
            set {
                // Example: setting 0 stores 0; setting 10 stores 10 ^ IntShieldValue.
                _id = value == 0 || value == IntShieldValue ?
                    value:
                    value ^IntShieldValue;
            }
        }

        [JsonProperty("ticket_id")]
        virtual public int ticketId { 
            get {
                // Uses the same encoding as id; lookups by ticket must compare the property, not
                // _ticketId.
                return _ticketId == 0 || _ticketId == IntShieldValue ?
                     _ticketId  :
                     _ticketId ^IntShieldValue;
            }
            set {
                _ticketId = value == 0 || value == IntShieldValue ?
                    value:
                    value ^IntShieldValue;
            }
        }

        [JsonProperty("amount")]
        virtual public int amount { 
            get {
                // Uses the same encoding. Adding to or subtracting from the amount must read and
                // assign through the property, because arithmetic on _amount would not give the
                // encoded result.
                return _amount == 0 || _amount == IntShieldValue ?
                     _amount  :
                     _amount ^IntShieldValue;
            }
            set {
                // Negative amounts follow the same path: any value other than 0 and IntShieldValue
                // is XORed and comes back intact.
                _amount = value == 0 || value == IntShieldValue ?
                    value:
                    value ^IntShieldValue;
            }
        }

#endregion
        /// <summary>
        /// Placeholder object for PlayerTicketData, fetched from AbstractEntity.GetNullObject on
        /// each read.
        /// </summary>
        public static PlayerTicketData Null
        {
            get
            {
                return AbstractEntity.GetNullObject<PlayerTicketData>();
            }
        }

        /// <summary>
        /// True when this compares == to the Null object, not when amount is 0.
        /// </summary>
        public bool isNull
        {
            get
            {
                return this == Null;
            }
        }
		private void aotCompilerHint()
		{
           System.Collections.Generic.SortedDictionary<int, PlayerTicketData> dicId = new System.Collections.Generic.SortedDictionary<int, PlayerTicketData>();
           dicId.Clear();
           System.Collections.Generic.SortedDictionary<string, PlayerTicketData> dicUuId = new System.Collections.Generic.SortedDictionary<string, PlayerTicketData>();
           dicUuId.Clear();
		}

    }
}
