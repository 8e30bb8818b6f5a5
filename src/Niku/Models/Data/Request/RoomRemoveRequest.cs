/*
 * Describes a POST to "room/remove" whose only parameter is a Required session ID. It has the same
 * shape as RoomPublishRequest and differs only in path; the key map is built lazily and cached.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    /// <summary>
    /// ルーム削除
    /// </summary>
    public class RoomRemoveRequest : AbstractRequest
    {
        /// <summary>
        /// セッションID
        /// </summary>
        public const string SESSION_ID = "session_id";

        /// <summary>
        /// Null until the first read of parameterKeys.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

        #region AbstractRequest members

        public override string path { get { return "room/remove"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Returns the map built earlier, if any.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
                // One entry, SESSION_ID, marked Required.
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
