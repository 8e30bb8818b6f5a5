using System;
using System.Collections.Generic;
using Niku.Models.Data.Response;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    ///<summary>
    ///The type <c>PlayerLoginCampaignDataGenerated</c>
    ///is auto generated type.<br />
    ///Please do not use <c>PlayerLoginCampaignDataGenerated</c> type directly.
    ///Use <c>PlayerLoginCampaignData</c> type instead.
    ///</summary>
    [Serializable]
    public abstract class PlayerLoginCampaignDataGenerated : AbstractEntity, IdentifiableEntity, PlayerLoginCampaignDataEntity
    {
        #region metadata
        //constant
        private const int IntShieldValue = 7327445;
        /// <summary>
        /// Every masked field in this class is an int, so only IntShieldValue applies.
        /// </summary>
        private const long LongShieldValue = 52964169515137147L;
        #endregion
    
        ///<summary>
        ///Player login campaign ID
        ///</summary>
        protected int _id;
        ///<summary>
        ///Campaign ID
        ///</summary>
        protected int _loginCampaignId;
        ///<summary>
        ///Login count
        ///</summary>
        protected int _count;
        ///<summary>
        ///Data update time
        ///</summary>
        protected System.DateTime _updatedAt;
        
        ///<summary>
        ///The default constructor.
        ///</summary>
        public PlayerLoginCampaignDataGenerated()
        {
        }

        #region SimpleProperty

        ///<summary>
        ///The property named "id".<br />
        ///Use "id" instead of the "_id" fields directly.<br />
        ///Player login campaign ID
        ///</summary>
        [Newtonsoft.Json.JsonProperty("id")]
        public virtual int id
        {
            get
            {
                // The getter undoes the setter's XOR. The values 0 and 7327445 are stored as they
                // are, and that is what keeps the round trip exact.
                return (_id == 0 || _id == IntShieldValue) ? _id : (_id ^ IntShieldValue);
            }
            set
            {
                // A record that has not been assigned an id keeps 0, unmasked.
                _id = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        ///<summary>
        ///The property named "loginCampaignId".<br />
        ///Use "loginCampaignId" instead of the "_loginCampaignId" fields directly.<br />
        ///Campaign ID
        ///</summary>
        [Newtonsoft.Json.JsonProperty("login_campaign_id")]
        public virtual int loginCampaignId
        {
            get
            {
                // This must be read through the property before it is matched against campaign
                // definitions. The backing field holds the masked id.
                return (_loginCampaignId == 0 || _loginCampaignId == IntShieldValue) ? _loginCampaignId : (_loginCampaignId ^ IntShieldValue);
            }
            set
            {
                _loginCampaignId = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        ///<summary>
        ///The property named "count".<br />
        ///Use "count" instead of the "_count" fields directly.<br />
        ///Login count
        ///</summary>
        [Newtonsoft.Json.JsonProperty("count")]
        public virtual int count
        {
            get
            {
                // Example: a login count of 7 is stored as 7 ^ 7327445, and this getter turns it
                // back into 7. A count of 0 reads back as 0.
                return (_count == 0 || _count == IntShieldValue) ? _count : (_count ^ IntShieldValue);
            }
            set
            {
                // Any change to the login count must go through this setter. Adding to _count
                // directly bypasses the masking.
                _count = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        ///<summary>
        ///The property named "updatedAt".<br />
        ///Use "updatedAt" instead of the "_updatedAt" fields directly.<br />
        ///Data update time
        ///</summary>
        [Newtonsoft.Json.JsonProperty("updated_at")]
        [Newtonsoft.Json.JsonConverter(typeof(DateTimeConverter))]
        public virtual System.DateTime updatedAt
        {
            get
            {
                // The update time is stored unmasked. DateTimeConverter controls how "updated_at"
                // is parsed.
                return _updatedAt;
            }
            set
            {
                _updatedAt = value;
            }
        }
        #endregion
        #region NullObejctPattern
        /// <summary>
        /// Returns static null object. Usefull for compare & assign.
        /// </summary>
        new public static PlayerLoginCampaignData Null
        {
            get
            {
                // Every call returns the shared null object for PlayerLoginCampaignData.
                return AbstractEntity.GetNullObject<PlayerLoginCampaignData>();
            }
        }

        ///<summary>
        ///Returns the state whether this instance is null or not.
        ///</summary>
        public bool isNull
        {
            get
            {
                // This is true only for the shared null object, not for a record with zero values.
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
            System.Collections.Generic.SortedDictionary<int,PlayerLoginCampaignData>   c1 = new System.Collections.Generic.SortedDictionary<int,PlayerLoginCampaignData>();  c1.Clear();
            // This method is never called. It keeps the SortedDictionary generic types for this
            // class available in ahead-of-time builds.
            System.Collections.Generic.SortedDictionary<string,PlayerLoginCampaignData>   c2 = new System.Collections.Generic.SortedDictionary<string,PlayerLoginCampaignData>();  c2.Clear();
        }
    }
}
