using System;
using System.Collections.Generic;
using Niku.Models.Data.Response;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    ///<summary>
    ///The type <c>PlayerHeroCollectionsDataGenerated</c>
    ///is auto generated type.<br />
    ///Please do not use <c>PlayerHeroCollectionsDataGenerated</c> type directly.
    ///Use <c>PlayerHeroCollectionsData</c> type instead.
    ///</summary>
    [Serializable]
    public abstract class PlayerHeroCollectionsDataGenerated : AbstractEntity, PlayerHeroCollectionsDataEntity
    {
        #region metadata
        //constant
        private const int IntShieldValue = 7327445;
        /// <summary>
        /// This class has no numeric fields, so no property here applies these masks.
        /// </summary>
        private const long LongShieldValue = 52964169515137147L;
        #endregion
    
        /// <summary>
        /// The list is held as a reference. Whatever list the JSON reader or a caller assigns is
        /// the one exposed, and it stays null when "collections" is absent from the JSON.
        /// </summary>
        protected System.Collections.Generic.List<PlayerHeroCollectionData> _collections;
        
        ///<summary>
        ///The default constructor.
        ///</summary>
        public PlayerHeroCollectionsDataGenerated()
        {
        }

        #region SimpleProperty

        ///<summary>
        ///The property named "collections".<br />
        ///Use "collections" instead of the "_collections" fields directly.
        ///</summary>
        [Newtonsoft.Json.JsonProperty("collections")]
        public virtual System.Collections.Generic.List<PlayerHeroCollectionData> collections
        {
            get
            {
                // Not masked. The entries carry their own storage, and the property returns the
                // list object itself, not a copy.
                return _collections;
            }
            set
            {
                _collections = value;
            }
        }
        #endregion
        #region NullObejctPattern
        /// <summary>
        /// Returns static null object. Usefull for compare & assign.
        /// </summary>
        new public static PlayerHeroCollectionsData Null
        {
            get
            {
                // Every call returns the shared null object for PlayerHeroCollectionsData from
                // AbstractEntity. Compare against it instead of testing for a C# null reference.
                return AbstractEntity.GetNullObject<PlayerHeroCollectionsData>();
            }
        }

        ///<summary>
        ///Returns the state whether this instance is null or not.
        ///</summary>
        public bool isNull
        {
            get
            {
                // This is true only for the shared null object returned by Null. A freshly
                // constructed empty instance is not treated as null.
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
            System.Collections.Generic.SortedDictionary<int,PlayerHeroCollectionsData>   c1 = new System.Collections.Generic.SortedDictionary<int,PlayerHeroCollectionsData>();  c1.Clear();
            // This method is never called. Creating the SortedDictionary types with int and string
            // keys makes those generic instantiations exist in ahead-of-time builds, so removing
            // these lines can break lookups keyed by this type there.
            System.Collections.Generic.SortedDictionary<string,PlayerHeroCollectionsData>   c2 = new System.Collections.Generic.SortedDictionary<string,PlayerHeroCollectionsData>();  c2.Clear();
        }
    }
}
