/*
 * Describes the POST "app_log" call, which needs no signature and takes a session id plus a log
 * type, page, category and id.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    public class AppLogRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";
        public const string LOG_TYPE = "log_type";
        public const string PAGE = "page";
        public const string CATEGORY = "category";
        public const string ID = "id";

        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "app_log"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }
                // Built lazily on the first read and cached in _parameterKeys. All five keys are
                // marked Required, so none of them is optional for this call.
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(LOG_TYPE, Requirement.Required);
                _parameterKeys.Add(PAGE, Requirement.Required);
                _parameterKeys.Add(CATEGORY, Requirement.Required);
                _parameterKeys.Add(ID, Requirement.Required);
                return _parameterKeys; 
            }
        } 
        public override bool isSignatureRequired { get { return false; } }
    }
}
