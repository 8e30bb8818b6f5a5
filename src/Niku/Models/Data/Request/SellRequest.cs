/*
 * Describes a POST to "hero/sell" with a Required session ID and a Required hero ID list key. The
 * key map is created on first access and returned from the cache afterwards.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    /// <summary>
    /// ミンチ売却
    /// </summary>
    public class SellRequest : AbstractRequest
    {
        /// <summary>
        /// セッションID
        /// </summary>
        public const string SESSION_ID = "session_id";
        /// <summary>
        /// HEROID配列
        /// </summary>
        public const string HERO_IDS = "hero_ids";

        /// <summary>
        /// Null until parameterKeys first runs.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

        #region AbstractRequest members

        public override string path { get { return "hero/sell"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Skips rebuilding once the map exists.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
                // The map records only the key name and its requirement; it does not describe the
                // shape of the value sent under "hero_ids".
                _parameterKeys.Add(HERO_IDS, Requirement.Required);
                // Count 2 here.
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
