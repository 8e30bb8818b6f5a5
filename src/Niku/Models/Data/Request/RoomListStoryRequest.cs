/*
 * Describes a GET to "room/list_story" with four Required keys: session, current maximum rarity
 * and the two limit flags. The key strings are the same as in RoomListEventRequest; only the path
 * differs. The map is filled lazily and cached for later reads.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    /// <summary>
    /// ルーム一覧を取得(ストーリー)
    /// </summary>
    public class RoomListStoryRequest : AbstractRequest
    {
        /// <summary>
        /// セッションID
        /// </summary>
        public const string SESSION_ID = "session_id";
        /// <summary>
        /// 現在のレアリティ上限
        /// </summary>
        public const string CURRENT_MAX_RARITY = "current_max_rarity";
        /// <summary>
        /// 難易度絆制限
        /// </summary>
        public const string IS_KIZUNA_LIMIT = "is_kizuna_limit";
        /// <summary>
        /// 難易度レベル制限
        /// </summary>
        public const string IS_LEVEL_LIMIT = "is_level_limit";

        /// <summary>
        /// Cached key map, null before the first read.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

        #region AbstractRequest members

        public override string path { get { return "room/list_story"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.GET; } }
        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Later reads return the cached map unchanged.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
                // Requirement and AbstractRequest.Requirement name the same nested type, so both
                // spellings add the same value.
                _parameterKeys.Add(CURRENT_MAX_RARITY, Requirement.Required);
                _parameterKeys.Add(IS_KIZUNA_LIMIT, AbstractRequest.Requirement.Required);
                _parameterKeys.Add(IS_LEVEL_LIMIT, AbstractRequest.Requirement.Required);
                // Four entries, all Required.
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
