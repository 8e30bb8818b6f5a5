/*
 * Describes a POST to "shop/start" with three Required keys: session ID, shop ID and hero ID. The
 * key map is filled on the first read and reused from the cache afterwards.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    /// <summary>
    /// 生贄転生空間開始
    /// </summary>
    public class ShopStartRequest : AbstractRequest
    {
        /// <summary>
        /// セッションID
        /// </summary>
        public const string SESSION_ID = "session_id";
        /// <summary>
        /// ショップID
        /// </summary>
        public const string SHOP_ID = "shop_id";
        /// <summary>
        /// 減らしたい餌食ID
        /// </summary>
        public const string HERO_ID = "hero_id";

        /// <summary>
        /// Null until parameterKeys first runs.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

        #region AbstractRequest members

        public override string path { get { return "shop/start"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Later reads return the cached map.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
                // Same "shop_id" key string as ShopCheckRequest.
                _parameterKeys.Add(SHOP_ID, Requirement.Required);
                // HERO_ID is the singular "hero_id", not the "hero_ids" list key used by
                // SellRequest.
                _parameterKeys.Add(HERO_ID, Requirement.Required);
                // Three entries, all Required.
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
