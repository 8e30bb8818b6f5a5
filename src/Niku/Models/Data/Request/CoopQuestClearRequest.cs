/*
 * Describes the coop_quest/clear POST request, which requires a session id and the clear data and
 * needs no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
	public class CoopQuestClearRequest : AbstractRequest
	{
		public override string path { get { return "coop_quest/clear"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		
		private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				if (_parameterKeys != null)
				{
					return _parameterKeys;
				}
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add(SESSION_ID, Requirement.Required);
				// The table records only the key name clear_data and marks it required. Nothing in
				// this class constrains the shape of its value.
				_parameterKeys.Add(CLEAR_DATA, Requirement.Required);
				return _parameterKeys;
			}
		}

		public const string SESSION_ID = "session_id";
		public const string CLEAR_DATA = "clear_data";
		public override bool isSignatureRequired { get { return false; } }
	}
}
