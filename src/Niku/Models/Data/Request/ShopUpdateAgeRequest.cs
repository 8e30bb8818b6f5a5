/*
 * Describes a POST to "shop/update_age" with three Required keys: session ID, range and type. The
 * key map is created lazily, stored in a field and returned unchanged on later reads.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    /// <summary>
    /// 歩み寄りゲーム中の減らした回数を更新
    /// </summary>
    public class ShopUpdateAgeRequest : AbstractRequest
    {
        /// <summary>
        /// セッションID
        /// </summary>
        public const string SESSION_ID = "session_id";
        /// <summary>
        /// レンジ
        /// </summary>
        public const string RANGE = "range";
        /// <summary>
        /// 種別
        /// </summary>
        public const string TYPE = "type";

        /// <summary>
        /// Cached key map, null before the first read.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

        #region AbstractRequest members

        public override string path { get { return "shop/update_age"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Skips rebuilding once the map exists.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
                // RANGE and TYPE are keyed as the plain strings "range" and "type", which differ
                // from "shop_type" in ShopAgeRequest.
                _parameterKeys.Add(RANGE, Requirement.Required);
                _parameterKeys.Add(TYPE, Requirement.Required);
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
