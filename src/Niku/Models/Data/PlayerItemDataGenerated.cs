using System;
using System.Collections.Generic;
using Niku.Models.Data.Response;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    ///<summary>
    ///The type <c>PlayerItemDataGenerated</c>
    ///is auto generated type.<br />
    ///Please do not use <c>PlayerItemDataGenerated</c> type directly.
    ///Use <c>PlayerItemData</c> type instead.
    ///</summary>
    [Serializable]
    public abstract class PlayerItemDataGenerated : AbstractEntity, PlayerItemDataEntity
    {
        #region metadata
        //constant
        private const int IntShieldValue = 7327445;
        /// <summary>
        /// Only IntShieldValue is used in this class, because every field is an int.
        /// </summary>
        private const long LongShieldValue = 52964169515137147L;
        #endregion
    
        ///<summary>
        ///Stock maximum usable
        ///</summary>
        protected int _max;
        ///<summary>
        ///Stock the amount
        ///</summary>
        protected int _currentAmount;
        ///<summary>
        ///Item type
        ///</summary>
        protected int _itemType;
        
        ///<summary>
        ///The default constructor.
        ///</summary>
        public PlayerItemDataGenerated()
        {
        }

        #region SimpleProperty

        ///<summary>
        ///The property named "max".<br />
        ///Use "max" instead of the "_max" fields directly.<br />
        ///Stock maximum usable
        ///</summary>
        [Newtonsoft.Json.JsonProperty("max")]
        public virtual int max
        {
            get
            {
                // Example: a max of 99 is stored as 99 ^ 7327445, and this getter turns it back
                // into 99. The values 0 and 7327445 are stored as they are.
                return (_max == 0 || _max == IntShieldValue) ? _max : (_max ^ IntShieldValue);
            }
            set
            {
                // Any comparison of currentAmount against max must use the properties. The backing
                // fields both hold masked numbers, so comparing them does not compare the real
                // values.
                _max = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        ///<summary>
        ///The property named "currentAmount".<br />
        ///Use "currentAmount" instead of the "_currentAmount" fields directly.<br />
        ///Stock the amount
        ///</summary>
        [Newtonsoft.Json.JsonProperty("current_amount")]
        public virtual int currentAmount
        {
            get
            {
                // An amount of 0 is stored unmasked, so an empty stock reads 0 even when no setter
                // has run.
                return (_currentAmount == 0 || _currentAmount == IntShieldValue) ? _currentAmount : (_currentAmount ^ IntShieldValue);
            }
            set
            {
                // Values are masked with no range check. Negative values or values above max are
                // accepted and stored as they are.
                _currentAmount = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        ///<summary>
        ///The property named "itemType".<br />
        ///Use "itemType" instead of the "_itemType" fields directly.<br />
        ///Item type
        ///</summary>
        [Newtonsoft.Json.JsonProperty("item_type")]
        public virtual int itemType
        {
            get
            {
                // The item type is masked like a count. Any switch on its value must use this
                // property, not _itemType.
                return (_itemType == 0 || _itemType == IntShieldValue) ? _itemType : (_itemType ^ IntShieldValue);
            }
            set
            {
                _itemType = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        #endregion
        #region NullObejctPattern
        /// <summary>
        /// Returns static null object. Usefull for compare & assign.
        /// </summary>
        new public static PlayerItemData Null
        {
            get
            {
                // Every call returns the shared null object for PlayerItemData.
                return AbstractEntity.GetNullObject<PlayerItemData>();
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
            System.Collections.Generic.SortedDictionary<int,PlayerItemData>   c1 = new System.Collections.Generic.SortedDictionary<int,PlayerItemData>();  c1.Clear();
            // This method is never called. It is kept so that SortedDictionary with PlayerItemData
            // values exists in ahead-of-time builds.
            System.Collections.Generic.SortedDictionary<string,PlayerItemData>   c2 = new System.Collections.Generic.SortedDictionary<string,PlayerItemData>();  c2.Clear();
        }
    }
}
