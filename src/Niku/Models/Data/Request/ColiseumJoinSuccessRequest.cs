/*
 * Describes the POST request to coliseum/join_success: its path, its method, two parameter keys
 * marked required, and that it needs no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
	public class ColiseumJoinSuccessRequest : AbstractRequest
	{
		public override string path { get { return "coliseum/join_success"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		
		private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				// The table is built once and then cached, so later reads return the same
				// dictionary and any change a caller makes to it stays for this request object.
				if (_parameterKeys != null)
				{
					return _parameterKeys;
				}
				_parameterKeys = new Dictionary<string, Requirement>();
				// These keys are string literals rather than constants, so callers must spell
				// "session_id" and "key" exactly as written here.
				_parameterKeys.Add("session_id", Requirement.Required);
				_parameterKeys.Add("key", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired { get { return false; } }
	}
}
