/*
 * Base for backend API requests. Subclasses supply the path, HTTP method, declared parameter keys
 * and whether a signature is needed. This class derives the URL and the session and connection-id
 * needs from those, and checks a parameter dictionary for missing required keys.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    public abstract class AbstractRequest : IAbstractRequest
    {
        public AbstractRequest()
        {
            // Starts with an empty parameter set; the timeout and error-handling defaults can be
            // changed through their setters.
            parameters = new Dictionary<string, object>();

            timeout = 30;
            ignoreErrorHandle = false;
        }

        public abstract string path { get; }
        public abstract BackendRequest.RequestMethod requestMethod { get; }

        public int timeout { get; set; }
        public bool ignoreErrorHandle { get; set; }

        public virtual string url
        {
            get
            {
                // Plain string concatenation of ApiBaseUrl and path, with no separator added.
                return Config.ApiBaseUrl + path;
            }
        }

        public abstract Dictionary<string, Requirement> parameterKeys { get; }

        public bool isSessionRequired
        {
            get
            {
                // A request needs a session whenever "session_id" is declared as a key at all,
                // whether required or optional.
                return parameterKeys.ContainsKey("session_id");
            }
        }

        public bool isConnectionIdRequired
        {
            get
            {
                // A connection id is sent only for POST requests that also declare "session_id".
                return parameterKeys.ContainsKey("session_id") && requestMethod == BackendRequest.RequestMethod.POST;
            }
        }

        public abstract bool isSignatureRequired { get; }

        public Dictionary<string, object> parameters { get; set; }

        #region パラメータ調査

        /// <summary>
        /// Checks the dictionary passed in, not the parameters property, and only for key presence.
        /// Optional keys are never reported, and an empty result means nothing required is missing.
        /// For example, declared keys {session_id: Required, page: Optional} checked against {page:
        /// 1} return [session_id].
        /// </summary>
        public List<string> Validate(Dictionary<string, object> parameters)
        {
            var unassigneds = new List<string>();
            foreach (var param in parameterKeys)
            {
                if (param.Value == Requirement.Required && !parameters.ContainsKey(param.Key))
                {
                    unassigneds.Add(param.Key);
                }
            }

            return unassigneds;
        }

        #endregion

        public enum Requirement
        {
            /// <summary>
            /// パラメータ指定が必須
            /// </summary>
            Required = 0,

            /// <summary>
            /// パラメータ指定が任意
            /// </summary>
            Optional = 1,
        }
    }
}
