/*
 * Describes a POST to "solo_coliseum/finish" with six Required keys: session ID, player ID, battle
 * result, special finish, coliseum hash and clear data. The key map is built once on first access,
 * cached in _parameterKeys and returned unchanged afterwards. COLISEUM_HASH and PLAYER_ID use the
 * same key strings as SoloColiseumGiveupRequest.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    /// <summary>
    /// 戦闘終了
    /// </summary>
    public class SoloColiseumFinishRequest : AbstractRequest
    {
        /// <summary>
        /// セッションID
        /// </summary>
        public const string SESSION_ID = "session_id";
        /// <summary>
        /// プレイヤーID
        /// </summary>
        public const string PLAYER_ID = "player_id";
        /// <summary>
        /// 自分勝敗
        /// </summary>
        public const string BATTLE_RESULT = "battle_result";
        /// <summary>
        /// 特殊終了条件(棄権とか)
        /// </summary>
        public const string SPECIAL_FINISH = "special_finish";
        /// <summary>
        /// コロシアムハッシュ
        /// </summary>
        public const string COLISEUM_HASH = "coliseum_hash";
        /// <summary>
        /// 拠点破壊情報
        /// </summary>
        public const string CLEAR_DATA = "clear_data";

        /// <summary>
        /// Null until the first read of parameterKeys.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

        #region AbstractRequest members

        public override string path { get { return "solo_coliseum/finish"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Returns the cached map on later reads.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
                // PLAYER_ID and BATTLE_RESULT follow the session ID; lookups go by key string, so
                // this order does not affect them.
                _parameterKeys.Add(PLAYER_ID, AbstractRequest.Requirement.Required);
                _parameterKeys.Add(BATTLE_RESULT, AbstractRequest.Requirement.Required);
                // SPECIAL_FINISH is Required like every other key here, so the map gives no key an
                // Optional mark.
                _parameterKeys.Add(SPECIAL_FINISH, AbstractRequest.Requirement.Required);
                _parameterKeys.Add(COLISEUM_HASH, AbstractRequest.Requirement.Required);
                _parameterKeys.Add(CLEAR_DATA, AbstractRequest.Requirement.Required);
                // Six entries, all Required.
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
