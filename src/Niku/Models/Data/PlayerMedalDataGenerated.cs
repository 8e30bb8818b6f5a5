using System;
using System.Collections.Generic;
using Niku.Models.Data.Response;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    ///<summary>
    ///The type <c>PlayerMedalDataGenerated</c>
    ///is auto generated type.<br />
    ///Please do not use <c>PlayerMedalDataGenerated</c> type directly.
    ///Use <c>PlayerMedalData</c> type instead.
    ///</summary>
    [Serializable]
    public abstract class PlayerMedalDataGenerated : AbstractEntity, IdentifiableEntity, PlayerMedalDataEntity
    {
        #region metadata
        //constant
        private const int IntShieldValue = 7327445;
        /// <summary>
        /// This class masks all three of its int fields with IntShieldValue.
        /// </summary>
        private const long LongShieldValue = 52964169515137147L;
        #endregion
    
        ///<summary>
        ///Player ID
        ///</summary>
        protected int _id;
        ///<summary>
        ///Medal ID
        ///</summary>
        protected int _medalId;
        ///<summary>
        ///Amount of medals
        ///</summary>
        protected int _amount;
        
        ///<summary>
        ///The default constructor.
        ///</summary>
        public PlayerMedalDataGenerated()
        {
        }

        #region SimpleProperty

        ///<summary>
        ///The property named "id".<br />
        ///Use "id" instead of the "_id" fields directly.<br />
        ///Player ID
        ///</summary>
        [Newtonsoft.Json.JsonProperty("id")]
        public virtual int id
        {
            get
            {
                // The getter undoes the setter's XOR. The values 0 and 7327445 are stored
                // unmasked, which keeps the round trip exact.
                return (_id == 0 || _id == IntShieldValue) ? _id : (_id ^ IntShieldValue);
            }
            set
            {
                _id = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        ///<summary>
        ///The property named "medalId".<br />
        ///Use "medalId" instead of the "_medalId" fields directly.<br />
        ///Medal ID
        ///</summary>
        [Newtonsoft.Json.JsonProperty("medal_id")]
        public virtual int medalId
        {
            get
            {
                // Matching against medal definitions must use this property. _medalId holds the
                // masked number.
                return (_medalId == 0 || _medalId == IntShieldValue) ? _medalId : (_medalId ^ IntShieldValue);
            }
            set
            {
                _medalId = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        ///<summary>
        ///The property named "amount".<br />
        ///Use "amount" instead of the "_amount" fields directly.<br />
        ///Amount of medals
        ///</summary>
        [Newtonsoft.Json.JsonProperty("amount")]
        public virtual int amount
        {
            get
            {
                // Example: an amount of 5 is stored as 5 ^ 7327445, and this getter turns it back
                // into 5. An amount of 0 stays 0.
                return (_amount == 0 || _amount == IntShieldValue) ? _amount : (_amount ^ IntShieldValue);
            }
            set
            {
                // Changes to the amount must go through this setter. Adding to _amount directly
                // corrupts the stored count.
                _amount = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        #endregion
        #region NullObejctPattern
        /// <summary>
        /// Returns static null object. Usefull for compare & assign.
        /// </summary>
        new public static PlayerMedalData Null
        {
            get
            {
                // Every call returns the shared null object for PlayerMedalData.
                return AbstractEntity.GetNullObject<PlayerMedalData>();
            }
        }

        ///<summary>
        ///Returns the state whether this instance is null or not.
        ///</summary>
        public bool isNull
        {
            get
            {
                // This is true only for the shared null object instance.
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
            System.Collections.Generic.SortedDictionary<int,PlayerMedalData>   c1 = new System.Collections.Generic.SortedDictionary<int,PlayerMedalData>();  c1.Clear();
            // This method is never called. It keeps the SortedDictionary instantiations keyed by
            // PlayerMedalData available in ahead-of-time builds.
            System.Collections.Generic.SortedDictionary<string,PlayerMedalData>   c2 = new System.Collections.Generic.SortedDictionary<string,PlayerMedalData>();  c2.Clear();
        }
    }
}
