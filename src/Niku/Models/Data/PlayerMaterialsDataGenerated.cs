using System;
using System.Collections.Generic;
using Niku.Models.Data.Response;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    ///<summary>
    ///The type <c>PlayerMaterialsDataGenerated</c>
    ///is auto generated type.<br />
    ///Please do not use <c>PlayerMaterialsDataGenerated</c> type directly.
    ///Use <c>PlayerMaterialsData</c> type instead.
    ///</summary>
    [Serializable]
    public abstract class PlayerMaterialsDataGenerated : AbstractEntity, PlayerMaterialsDataEntity
    {
        #region metadata
        //constant
        private const int IntShieldValue = 7327445;
        /// <summary>
        /// These masks go unused here because the class holds only a list.
        /// </summary>
        private const long LongShieldValue = 52964169515137147L;
        #endregion
    
        /// <summary>
        /// The list stays null, not empty, when "materials" is missing from the JSON.
        /// </summary>
        protected System.Collections.Generic.List<PlayerMaterialData> _materials;
        
        ///<summary>
        ///The default constructor.
        ///</summary>
        public PlayerMaterialsDataGenerated()
        {
        }

        #region SimpleProperty

        ///<summary>
        ///The property named "materials".<br />
        ///Use "materials" instead of the "_materials" fields directly.
        ///</summary>
        [Newtonsoft.Json.JsonProperty("materials")]
        public virtual System.Collections.Generic.List<PlayerMaterialData> materials
        {
            get
            {
                // The live list is returned, and each entry keeps its own masked amount.
                return _materials;
            }
            set
            {
                _materials = value;
            }
        }
        #endregion
        #region NullObejctPattern
        /// <summary>
        /// Returns static null object. Usefull for compare & assign.
        /// </summary>
        new public static PlayerMaterialsData Null
        {
            get
            {
                // Every call returns the shared null object for PlayerMaterialsData.
                return AbstractEntity.GetNullObject<PlayerMaterialsData>();
            }
        }

        ///<summary>
        ///Returns the state whether this instance is null or not.
        ///</summary>
        public bool isNull
        {
            get
            {
                // This is true only for the shared null object, not for an instance whose list is
                // empty.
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
            System.Collections.Generic.SortedDictionary<int,PlayerMaterialsData>   c1 = new System.Collections.Generic.SortedDictionary<int,PlayerMaterialsData>();  c1.Clear();
            // This method is never called. It keeps both SortedDictionary instantiations for this
            // type available in ahead-of-time builds.
            System.Collections.Generic.SortedDictionary<string,PlayerMaterialsData>   c2 = new System.Collections.Generic.SortedDictionary<string,PlayerMaterialsData>();  c2.Clear();
        }
    }
}
