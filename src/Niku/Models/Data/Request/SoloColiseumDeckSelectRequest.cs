/*
 * Describes a POST to "solo_coliseum/deck/select" with a Required session ID and a Required solo
 * coliseum deck ID. The key map is filled lazily and kept for reuse.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    /// <summary>
    /// デッキセレクト
    /// </summary>
    public class SoloColiseumDeckSelectRequest : AbstractRequest
    {
        /// <summary>
        /// セッションID
        /// </summary>
        public const string SESSION_ID = "session_id";
        /// <summary>
        /// 格納する編成のID
        /// </summary>
        public const string SOLO_COLISEUM_DECK_ID = "solo_coliseum_deck_id";

        /// <summary>
        /// Null until parameterKeys first runs.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

        #region AbstractRequest members

        public override string path { get { return "solo_coliseum/deck/select"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Returns the cached map when present.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
                // The deck ID key is "solo_coliseum_deck_id", separate from the "current_deck_id"
                // key in RoomCreateRequest.
                _parameterKeys.Add(SOLO_COLISEUM_DECK_ID, Requirement.Required);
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
