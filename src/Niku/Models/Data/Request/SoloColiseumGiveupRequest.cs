/*
 * Describes a POST to "solo_coliseum/giveup" with four Required keys: session ID, coliseum hash,
 * player ID and end turn. The key map is filled lazily and cached. It shares the "coliseum_hash"
 * and "player_id" strings with SoloColiseumFinishRequest.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    /// <summary>
    /// ギブアップ
    /// </summary>
    public class SoloColiseumGiveupRequest : AbstractRequest
    {
        /// <summary>
        /// セッションID
        /// </summary>
        public const string SESSION_ID = "session_id";
        /// <summary>
        /// コロシアムハッシュ
        /// </summary>
        public const string COLISEUM_HASH = "coliseum_hash";
        /// <summary>
        /// プレイヤーID
        /// </summary>
        public const string PLAYER_ID = "player_id";
        /// <summary>
        /// コロシアム内で終了したターン数
        /// </summary>
        public const string END_TURN = "end_turn";

        /// <summary>
        /// Cached key map, null until first use.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

        #region AbstractRequest members

        public override string path { get { return "solo_coliseum/giveup"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Later reads return the existing dictionary.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
                _parameterKeys.Add(COLISEUM_HASH, AbstractRequest.Requirement.Required);
                // The unqualified Requirement is the same inherited nested enum as
                // AbstractRequest.Requirement.
                _parameterKeys.Add(PLAYER_ID, Requirement.Required);
                _parameterKeys.Add(END_TURN, AbstractRequest.Requirement.Required);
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
