/*
 * Describes the POST call to the "room/create" path. The request names its path and method and
 * lists seven parameter keys, and every one of them is marked Required. The key map is built on
 * the first read of parameterKeys and kept in a private field. Every later read returns that same
 * dictionary instance, so any change a caller makes to it lasts for the life of this request
 * object.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    /// <summary>
    /// ルーム作成
    /// </summary>
    public class RoomCreateRequest : AbstractRequest
    {
        /// <summary>
        /// セッションID
        /// </summary>
        public const string SESSION_ID = "session_id";
        /// <summary>
        /// デッキID
        /// </summary>
        public const string CURRENT_DECK_ID = "current_deck_id";
        /// <summary>
        /// クエスト番号
        /// </summary>
        public const string STAGE_ID = "stage_id";
        /// <summary>
        /// タグID
        /// </summary>
        public const string TAG_ID = "tag_id";
        /// <summary>
        /// 難易度絆制限
        /// </summary>
        public const string IS_KIZUNA_LIMIT = "is_kizuna_limit";
        /// <summary>
        /// 難易度レベル制限
        /// </summary>
        public const string IS_LEVEL_LIMIT = "is_level_limit";
        /// <summary>
        /// リターンマッチ
        /// </summary>
        public const string RETURN_MATCH = "return_match";

        /// <summary>
        /// Holds the cached key map. It stays null until parameterKeys is read for the first time.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

        #region AbstractRequest members

        /// <summary>
        /// Relative path only; this class never combines it with a host.
        /// </summary>
        public override string path { get { return "room/create"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Later reads stop here and hand back the cached map; without this check each read
                // would allocate and fill a new dictionary.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                // Dictionary.Add throws ArgumentException on a duplicate key. Listing any of these
                // constants twice would make the first read of the property fail rather than
                // silently overwrite the entry.
                _parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
                _parameterKeys.Add(CURRENT_DECK_ID, AbstractRequest.Requirement.Required);
                _parameterKeys.Add(STAGE_ID, AbstractRequest.Requirement.Required);
                _parameterKeys.Add(TAG_ID, AbstractRequest.Requirement.Required);
                _parameterKeys.Add(IS_KIZUNA_LIMIT, AbstractRequest.Requirement.Required);
                _parameterKeys.Add(IS_LEVEL_LIMIT, AbstractRequest.Requirement.Required);
                _parameterKeys.Add(RETURN_MATCH, AbstractRequest.Requirement.Required);
                // After seven Add calls the map has Count 7, all Required.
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
