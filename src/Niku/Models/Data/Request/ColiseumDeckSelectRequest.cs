/*
 * Describes the POST "coliseum/deck/select" call, which takes a session id and a coliseum deck id,
 * both required, and needs no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    public class ColiseumDeckSelectRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";
        public const string COLISEUM_DECK_ID = "coliseum_deck_id";

        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "coliseum/deck/select"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }
                // Lazily populated once; later reads return the same dictionary containing the two
                // required keys.
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(COLISEUM_DECK_ID, Requirement.Required);
                return _parameterKeys; 
            }
        } 
        public override bool isSignatureRequired { get { return false; } }
    }
}
