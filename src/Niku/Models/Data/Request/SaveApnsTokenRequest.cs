/*
 * Describes a POST to "save_apns_token" carrying a Required session ID and a Required token. The
 * key map is filled on the first read and cached. Its keys match SaveGcmTokenRequest; only the
 * path differs.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    /// <summary>
    /// APNSトークンを保存
    /// </summary>
    public class SaveApnsTokenRequest : AbstractRequest
    {
        /// <summary>
        /// セッションID
        /// </summary>
        public const string SESSION_ID = "session_id";
        /// <summary>
        /// トークン
        /// </summary>
        public const string TOKEN = "token";

        /// <summary>
        /// Null until the first read of parameterKeys.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

        #region AbstractRequest members

        public override string path { get { return "save_apns_token"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Returns the cached map if it has been built.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
                // The "token" key string is the same as in SaveGcmTokenRequest.
                _parameterKeys.Add(TOKEN, AbstractRequest.Requirement.Required);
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
