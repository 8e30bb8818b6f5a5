/*
 * Describes the coliseum/remove_matching_room POST request, which requires a session id and a key
 * and needs no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
	public class ColiseumRemoveMatchingRoomRequest : AbstractRequest
	{
		public override string path { get { return "coliseum/remove_matching_room"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		
		private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				if (_parameterKeys != null)
				{
					return _parameterKeys;
				}
				// Runs only while _parameterKeys is null, so every later read returns this same
				// two-entry dictionary.
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add(SESSION_ID, Requirement.Required);
				_parameterKeys.Add(KEY, Requirement.Required);
				return _parameterKeys;
			}
		}

		public const string SESSION_ID = "session_id";
		/// <summary>
		/// This is the same "key" name that ColiseumJoinSuccessRequest writes as a literal.
		/// </summary>
		public const string KEY = "key";
		public override bool isSignatureRequired { get { return false; } }
	}
}
