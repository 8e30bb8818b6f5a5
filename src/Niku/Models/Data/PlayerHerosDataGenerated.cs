using System;
using System.Collections.Generic;
using Niku.Models.Data.Response;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    ///<summary>
    ///The type <c>PlayerHerosDataGenerated</c>
    ///is auto generated type.<br />
    ///Please do not use <c>PlayerHerosDataGenerated</c> type directly.
    ///Use <c>PlayerHerosData</c> type instead.
    ///</summary>
    [Serializable]
    public abstract class PlayerHerosDataGenerated : AbstractEntity, PlayerHerosDataEntity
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
        /// The list stays null, not empty, when "heros" is missing from the JSON.
        /// </summary>
        protected System.Collections.Generic.List<PlayerHeroData> _heros;
        
        ///<summary>
        ///The default constructor.
        ///</summary>
        public PlayerHerosDataGenerated()
        {
        }

        #region SimpleProperty

        ///<summary>
        ///The property named "heros".<br />
        ///Use "heros" instead of the "_heros" fields directly.
        ///</summary>
        [Newtonsoft.Json.JsonProperty("heros")]
        public virtual System.Collections.Generic.List<PlayerHeroData> heros
        {
            get
            {
                // The live list is returned, so a caller that adds or removes entries changes this
                // instance.
                return _heros;
            }
            set
            {
                _heros = value;
            }
        }
        #endregion
        #region NullObejctPattern
        /// <summary>
        /// Returns static null object. Usefull for compare & assign.
        /// </summary>
        new public static PlayerHerosData Null
        {
            get
            {
                // Every call returns the shared null object for PlayerHerosData from
                // AbstractEntity.
                return AbstractEntity.GetNullObject<PlayerHerosData>();
            }
        }

        ///<summary>
        ///Returns the state whether this instance is null or not.
        ///</summary>
        public bool isNull
        {
            get
            {
                // This is true only for the shared null object. An instance whose list is null or
                // empty still reports false.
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
            System.Collections.Generic.SortedDictionary<int,PlayerHerosData>   c1 = new System.Collections.Generic.SortedDictionary<int,PlayerHerosData>();  c1.Clear();
            // This method is never called. It keeps the SortedDictionary generic types keyed by
            // PlayerHerosData available in ahead-of-time builds.
            System.Collections.Generic.SortedDictionary<string,PlayerHerosData>   c2 = new System.Collections.Generic.SortedDictionary<string,PlayerHerosData>();  c2.Clear();
        }
    }
}
