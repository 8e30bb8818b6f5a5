/*
 * Describes a GET to "room/list" with only two Required keys, a session ID and a tag ID. The key
 * map is built on first access, cached in a field and reused afterwards.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    /// <summary>
    /// ルーム一覧を取得
    /// </summary>
    public class RoomListRequest : AbstractRequest
    {
        /// <summary>
        /// セッションID
        /// </summary>
        public const string SESSION_ID = "session_id";
        /// <summary>
        /// 難易度
        /// </summary>
        public const string TAG_ID = "tag_id";

        /// <summary>
        /// Null until parameterKeys first runs, then holds the two-entry map.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

        #region AbstractRequest members

        public override string path { get { return "room/list"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.GET; } }
        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Reuses the cached map instead of building a new one on every read.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
                // Uses the same "tag_id" key string as RoomCreateRequest.TAG_ID.
                _parameterKeys.Add(TAG_ID, AbstractRequest.Requirement.Required);
                // Count is 2 here.
                return _parameterKeys;
            }
        }
        public override bool isSignatureRequired { get { return false; } }

        #endregion AbstractRequest members
    }
}
