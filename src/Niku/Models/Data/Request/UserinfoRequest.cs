/*
 * Describes the user info call: unlike the POST requests around it, a GET to "userinfo" that needs
 * session_id and is sent without a signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{

	public class UserinfoRequest : AbstractRequest
	{

		public const string SESSION_ID = "session_id";



		public UserinfoRequest ()
		{
		}

		public override string path {
			get { return "userinfo"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.GET; }
		}
		
		private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			// Built on the first read and cached in _parameterKeys, so every later read returns
			// this same one-entry dictionary.
			get {
				if( _parameterKeys != null ) {
					return _parameterKeys;
				}

				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add( SESSION_ID, Requirement.Required );
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}

}
