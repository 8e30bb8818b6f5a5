/*
 * Describes the POST "coliseum/giveup" call, which needs no signature. It takes a session id,
 * coliseum hash, player ids, tag player id and end turn, all required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    public class ColiseumGiveupRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";
        public const string COLISEUM_HASH = "coliseum_hash";
        public const string PLAYER_IDS = "player_ids";
        public const string TAG_PLAYER_ID = "tag_player_id";
        public const string END_TURN = "end_turn";

        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "coliseum/giveup"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }
                // Built lazily once per instance. All five keys are marked Required; the end turn
                // key is the one entry not shared with the finish request.
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(COLISEUM_HASH, Requirement.Required);
                _parameterKeys.Add(PLAYER_IDS, Requirement.Required);
                _parameterKeys.Add(TAG_PLAYER_ID, Requirement.Required);
                _parameterKeys.Add(END_TURN, Requirement.Required);
                return _parameterKeys; 
            }
        } 
        public override bool isSignatureRequired { get { return false; } }
    }
}
