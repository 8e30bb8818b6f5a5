using System;
using System.Collections.Generic;
using Niku.Models.Data.Response;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    ///<summary>
    ///The type <c>PlayerMaterialDataGenerated</c>
    ///is auto generated type.<br />
    ///Please do not use <c>PlayerMaterialDataGenerated</c> type directly.
    ///Use <c>PlayerMaterialData</c> type instead.
    ///</summary>
    [Serializable]
    public abstract class PlayerMaterialDataGenerated : AbstractEntity, IdentifiableEntity, PlayerMaterialDataEntity
    {
        #region metadata
        //constant
        private const int IntShieldValue = 7327445;
        /// <summary>
        /// Only IntShieldValue is applied here, because all three fields are ints.
        /// </summary>
        private const long LongShieldValue = 52964169515137147L;
        #endregion
    
        ///<summary>
        ///Player ID
        ///</summary>
        protected int _id;
        ///<summary>
        ///Item ID
        ///</summary>
        protected int _materialId;
        ///<summary>
        ///Items owned
        ///</summary>
        protected int _amount;
        
        ///<summary>
        ///The default constructor.
        ///</summary>
        public PlayerMaterialDataGenerated()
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
                // The getter undoes the setter's XOR. The values 0 and the mask itself pass
                // through unchanged.
                return (_id == 0 || _id == IntShieldValue) ? _id : (_id ^ IntShieldValue);
            }
            set
            {
                _id = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        ///<summary>
        ///The property named "materialId".<br />
        ///Use "materialId" instead of the "_materialId" fields directly.<br />
        ///Item ID
        ///</summary>
        [Newtonsoft.Json.JsonProperty("material_id")]
        public virtual int materialId
        {
            get
            {
                // Lookups by material id must use this property, not _materialId, because the
                // backing field holds the masked number.
                return (_materialId == 0 || _materialId == IntShieldValue) ? _materialId : (_materialId ^ IntShieldValue);
            }
            set
            {
                _materialId = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        ///<summary>
        ///The property named "amount".<br />
        ///Use "amount" instead of the "_amount" fields directly.<br />
        ///Items owned
        ///</summary>
        [Newtonsoft.Json.JsonProperty("amount")]
        public virtual int amount
        {
            get
            {
                // Example: an amount of 10 is stored as 10 ^ 7327445, and this getter turns it
                // back into 10.
                return (_amount == 0 || _amount == IntShieldValue) ? _amount : (_amount ^ IntShieldValue);
            }
            set
            {
                // There is no lower bound. A negative amount is masked and stored like any other
                // value.
                _amount = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        #endregion
        #region NullObejctPattern
        /// <summary>
        /// Returns static null object. Usefull for compare & assign.
        /// </summary>
        new public static PlayerMaterialData Null
        {
            get
            {
                // Every call returns the shared null object for PlayerMaterialData.
                return AbstractEntity.GetNullObject<PlayerMaterialData>();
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
            System.Collections.Generic.SortedDictionary<int,PlayerMaterialData>   c1 = new System.Collections.Generic.SortedDictionary<int,PlayerMaterialData>();  c1.Clear();
            // This method is never called. It keeps SortedDictionary with PlayerMaterialData
            // values available in ahead-of-time builds.
            System.Collections.Generic.SortedDictionary<string,PlayerMaterialData>   c2 = new System.Collections.Generic.SortedDictionary<string,PlayerMaterialData>();  c2.Clear();
        }
    }
}
