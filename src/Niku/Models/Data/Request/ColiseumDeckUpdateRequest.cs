/*
 * Describes the POST "coliseum/deck/update" call, which takes a session id and the deck data, both
 * required, and needs no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    public class ColiseumDeckUpdateRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";
        public const string COLISEUM_DECK_DATA = "coliseum_deck_data";

        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "coliseum/deck/update"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }
                // Built on the first access and then cached, so the session and deck-data
                // requirements are registered once per instance.
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(COLISEUM_DECK_DATA, Requirement.Required);
                return _parameterKeys; 
            }
        } 
        public override bool isSignatureRequired { get { return false; } }
    }
}
