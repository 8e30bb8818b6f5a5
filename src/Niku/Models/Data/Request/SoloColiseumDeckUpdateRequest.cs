/*
 * Describes a POST to "solo_coliseum/deck/update" with a Required session ID and a Required deck
 * data key. The key map is created on the first read of parameterKeys and cached in a field.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    /// <summary>
    /// 保存
    /// </summary>
    public class SoloColiseumDeckUpdateRequest : AbstractRequest
    {
        /// <summary>
        /// セッションID
        /// </summary>
        public const string SESSION_ID = "session_id";
        /// <summary>
        /// 更新する編成のデータ(JSONのString)
        /// </summary>
        public const string SOLO_COLISEUM_DECK_DATA = "solo_coliseum_deck_data";

        /// <summary>
        /// Cached key map, null before the first read.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

        #region AbstractRequest members

        public override string path { get { return "solo_coliseum/deck/update"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Skips rebuilding once the map exists.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
                // Only the key name and its requirement are recorded here; building the string
                // sent under "solo_coliseum_deck_data" is left to the caller.
                _parameterKeys.Add(SOLO_COLISEUM_DECK_DATA, AbstractRequest.Requirement.Required);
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
