/*
 * Describes a POST to "shop/age" with a Required session ID and a Required shop type. The key map
 * is built lazily and kept in a field for reuse.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    /// <summary>
    /// 歩み寄り要求
    /// </summary>
    public class ShopAgeRequest : AbstractRequest
    {
        /// <summary>
        /// セッションID
        /// </summary>
        public const string SESSION_ID = "session_id";
        /// <summary>
        /// 歩みより種別
        /// </summary>
        public const string SHOP_TYPE = "shop_type";

        /// <summary>
        /// Null until the first read of parameterKeys.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

        #region AbstractRequest members

        public override string path { get { return "shop/age"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Returns the cached map on later reads.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
                // "shop_type" is distinct from the "shop_id" key used by ShopCheckRequest and
                // ShopStartRequest.
                _parameterKeys.Add(SHOP_TYPE, AbstractRequest.Requirement.Required);
                // Two entries, both Required.
                return _parameterKeys;
            }
        }
        /// <summary>
        /// Returns false for this request.
        /// </summary>
        public override bool isSignatureRequired { get { return false; } }

        #endregion AbstractRequest members
    }
}
