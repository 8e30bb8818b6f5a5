/*
 * Describes a POST to "serial" with a Required session ID and a Required serial code. The key map
 * is filled on the first read of parameterKeys and cached for every later read.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    /// <summary>
    /// シリアルID入力
    /// </summary>
    public class SerialRequest : AbstractRequest
    {
        /// <summary>
        /// セッションID
        /// </summary>
        public const string SESSION_ID = "session_id";
        /// <summary>
        /// シリアルコード
        /// </summary>
        public const string SERIAL_CODE = "serial_code";

        /// <summary>
        /// Cached key map, null until first use.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

        #region AbstractRequest members

        public override string path { get { return "serial"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Later reads return the existing map.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
                // SERIAL_CODE is the only key besides the session ID.
                _parameterKeys.Add(SERIAL_CODE, AbstractRequest.Requirement.Required);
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
