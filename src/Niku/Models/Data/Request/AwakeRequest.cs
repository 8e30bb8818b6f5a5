/*
 * Describes the POST "hero/awake" call, which takes a session id and a player hero id, both
 * required, and needs no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    public class AwakeRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";
        public const string PLAYER_HERO_ID = "player_hero_id";

        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "hero/awake"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }
                // Created on the first read and stored in _parameterKeys, so later reads skip
                // rebuilding and return the same dictionary.
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(PLAYER_HERO_ID, Requirement.Required);
                return _parameterKeys; 
            }
        } 
        public override bool isSignatureRequired { get { return false; } }
    }
}
