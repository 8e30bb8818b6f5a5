using System;
using System.Collections.Generic;
using Niku.Models.Data.Response;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    ///<summary>
    ///The type <c>PlayerKajibaPointExchangeHistoryDataGenerated</c>
    ///is auto generated type.<br />
    ///Please do not use <c>PlayerKajibaPointExchangeHistoryDataGenerated</c> type directly.
    ///Use <c>PlayerKajibaPointExchangeHistoryData</c> type instead.
    ///</summary>
    [Serializable]
    public abstract class PlayerKajibaPointExchangeHistoryDataGenerated : AbstractEntity, IdentifiableEntity, PlayerKajibaPointExchangeHistoryDataEntity
    {
        #region metadata
        //constant
        private const int IntShieldValue = 7327445;
        /// <summary>
        /// This class reads every field through IntShieldValue, including id and playerId.
        /// </summary>
        private const long LongShieldValue = 52964169515137147L;
        #endregion
    
        ///<summary>
        ///Purchase history ID
        ///</summary>
        protected int _id;
        ///<summary>
        ///Player ID
        ///</summary>
        protected int _playerId;
        ///<summary>
        ///Acquisition item ID
        ///</summary>
        protected int _exchangeItemMapId;
        ///<summary>
        ///Number of purchases
        ///</summary>
        protected int _amount;
        
        ///<summary>
        ///The default constructor.
        ///</summary>
        public PlayerKajibaPointExchangeHistoryDataGenerated()
        {
        }

        #region SimpleProperty

        ///<summary>
        ///The property named "id".<br />
        ///Use "id" instead of the "_id" fields directly.<br />
        ///Purchase history ID
        ///</summary>
        [Newtonsoft.Json.JsonProperty("id")]
        public virtual int id
        {
            get
            {
                // The history id is an int here, not a long. The getter undoes the setter's XOR,
                // except for 0 and the mask value, which are stored unchanged.
                return (_id == 0 || _id == IntShieldValue) ? _id : (_id ^ IntShieldValue);
            }
            set
            {
                // A history entry with id 0 is stored unmasked, so entries that were never
                // assigned an id read back 0.
                _id = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        ///<summary>
        ///The property named "playerId".<br />
        ///Use "playerId" instead of the "_playerId" fields directly.<br />
        ///Player ID
        ///</summary>
        [Newtonsoft.Json.JsonProperty("player_id")]
        public virtual int playerId
        {
            get
            {
                // The player id is kept as an int and masked with the int constant. This differs
                // from PlayerHeroData.id, which is a long masked with LongShieldValue.
                return (_playerId == 0 || _playerId == IntShieldValue) ? _playerId : (_playerId ^ IntShieldValue);
            }
            set
            {
                _playerId = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        ///<summary>
        ///The property named "exchangeItemMapId".<br />
        ///Use "exchangeItemMapId" instead of the "_exchangeItemMapId" fields directly.<br />
        ///Acquisition item ID
        ///</summary>
        [Newtonsoft.Json.JsonProperty("exchange_item_map_id")]
        public virtual int exchangeItemMapId
        {
            get
            {
                // The getter returns the id that was set. The masked number in the backing field
                // is never exposed.
                return (_exchangeItemMapId == 0 || _exchangeItemMapId == IntShieldValue) ? _exchangeItemMapId : (_exchangeItemMapId ^ IntShieldValue);
            }
            set
            {
                _exchangeItemMapId = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        ///<summary>
        ///The property named "amount".<br />
        ///Use "amount" instead of the "_amount" fields directly.<br />
        ///Number of purchases
        ///</summary>
        [Newtonsoft.Json.JsonProperty("amount")]
        public virtual int amount
        {
            get
            {
                // Example: an amount of 3 is stored as 3 ^ 7327445 = 7327446, and this getter
                // turns it back into 3.
                return (_amount == 0 || _amount == IntShieldValue) ? _amount : (_amount ^ IntShieldValue);
            }
            set
            {
                // Increments must read and write through the property. Adding to _amount directly
                // corrupts the stored count.
                _amount = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        #endregion
        #region NullObejctPattern
        /// <summary>
        /// Returns static null object. Usefull for compare & assign.
        /// </summary>
        new public static PlayerKajibaPointExchangeHistoryData Null
        {
            get
            {
                // Every call returns the shared null object for
                // PlayerKajibaPointExchangeHistoryData.
                return AbstractEntity.GetNullObject<PlayerKajibaPointExchangeHistoryData>();
            }
        }

        ///<summary>
        ///Returns the state whether this instance is null or not.
        ///</summary>
        public bool isNull
        {
            get
            {
                // This is true only for the shared null object, not for an entry whose fields are
                // zero.
                return this == Null;
            }
        }
        #endregion
    
        ///<summary>
        ///Compiler hint for Generic Usage.<br />
        ///Don't call it.
        ///</summary>
        private void aotCompilerHint()
        {
            //for Generics instance
            System.Collections.Generic.SortedDictionary<int,PlayerKajibaPointExchangeHistoryData>   c1 = new System.Collections.Generic.SortedDictionary<int,PlayerKajibaPointExchangeHistoryData>();  c1.Clear();
            // This method is never called. It keeps both SortedDictionary instantiations for this
            // type available in ahead-of-time builds.
            System.Collections.Generic.SortedDictionary<string,PlayerKajibaPointExchangeHistoryData>   c2 = new System.Collections.Generic.SortedDictionary<string,PlayerKajibaPointExchangeHistoryData>();  c2.Clear();
        }
    }
}
