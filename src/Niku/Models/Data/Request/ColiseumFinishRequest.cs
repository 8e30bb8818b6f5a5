/*
 * Describes the POST "coliseum/finish" call, which reports a finished coliseum battle. It takes
 * seven parameters, all required: session id, player ids, battle result, special finish, coliseum
 * hash, tag player id and clear data. No signature is needed.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    public class ColiseumFinishRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";
        public const string PLAYER_IDS = "player_ids";
        public const string BATTLE_RESULT = "battle_result";
        public const string SPECIAL_FINISH = "special_finish";
        public const string COLISEUM_HASH = "coliseum_hash";
        public const string TAG_PLAYER_ID = "tag_player_id";
        public const string CLEAR_DATA = "clear_data";

        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "coliseum/finish"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }
                // Populated once on the first access and cached. Every one of the seven keys is
                // marked Required, so the call declares no optional parameters. Several key names
                // (session id, player ids, coliseum hash, tag player id) match those of the
                // give-up request.
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(PLAYER_IDS, Requirement.Required);
                _parameterKeys.Add(BATTLE_RESULT, Requirement.Required);
                _parameterKeys.Add(SPECIAL_FINISH, Requirement.Required);
                _parameterKeys.Add(COLISEUM_HASH, Requirement.Required);
                _parameterKeys.Add(TAG_PLAYER_ID, Requirement.Required);
                _parameterKeys.Add(CLEAR_DATA, Requirement.Required);
                return _parameterKeys; 
            }
        } 
        public override bool isSignatureRequired { get { return false; } }
    }
}
