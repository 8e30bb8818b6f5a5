using System;
using System.Collections.Generic;
using Niku.Models.Data.Response;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    ///<summary>
    ///The type <c>PlayerLoginCampaignsDataGenerated</c>
    ///is auto generated type.<br />
    ///Please do not use <c>PlayerLoginCampaignsDataGenerated</c> type directly.
    ///Use <c>PlayerLoginCampaignsData</c> type instead.
    ///</summary>
    [Serializable]
    public abstract class PlayerLoginCampaignsDataGenerated : AbstractEntity, PlayerLoginCampaignsDataEntity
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
        /// The list stays null, not empty, when "login_campaigns" is absent from the JSON.
        /// </summary>
        protected System.Collections.Generic.List<PlayerLoginCampaignData> _loginCampaigns;
        
        ///<summary>
        ///The default constructor.
        ///</summary>
        public PlayerLoginCampaignsDataGenerated()
        {
        }

        #region SimpleProperty

        ///<summary>
        ///The property named "loginCampaigns".<br />
        ///Use "loginCampaigns" instead of the "_loginCampaigns" fields directly.
        ///</summary>
        [Newtonsoft.Json.JsonProperty("login_campaigns")]
        public virtual System.Collections.Generic.List<PlayerLoginCampaignData> loginCampaigns
        {
            get
            {
                // The live list is returned, so changes made by a caller show up in this instance.
                return _loginCampaigns;
            }
            set
            {
                _loginCampaigns = value;
            }
        }
        #endregion
        #region NullObejctPattern
        /// <summary>
        /// Returns static null object. Usefull for compare & assign.
        /// </summary>
        new public static PlayerLoginCampaignsData Null
        {
            get
            {
                // Every call returns the shared null object for PlayerLoginCampaignsData.
                return AbstractEntity.GetNullObject<PlayerLoginCampaignsData>();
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
            System.Collections.Generic.SortedDictionary<int,PlayerLoginCampaignsData>   c1 = new System.Collections.Generic.SortedDictionary<int,PlayerLoginCampaignsData>();  c1.Clear();
            // This method is never called. It keeps the SortedDictionary instantiations for this
            // type available in ahead-of-time builds.
            System.Collections.Generic.SortedDictionary<string,PlayerLoginCampaignsData>   c2 = new System.Collections.Generic.SortedDictionary<string,PlayerLoginCampaignsData>();  c2.Clear();
        }
    }
}
