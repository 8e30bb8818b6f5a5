/*
 * Describes the coliseum/tag_matching_cancel POST request, whose key table holds only a required
 * session id and which needs no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
	public class ColiseumTagMatchingCancelRequest : AbstractRequest
	{
		public override string path { get { return "coliseum/tag_matching_cancel"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		
		private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				// The null check creates the dictionary lazily: it is allocated once per request
				// object, on the first read of parameterKeys.
				if (_parameterKeys != null)
				{
					return _parameterKeys;
				}
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add(SESSION_ID, Requirement.Required);
				return _parameterKeys;
			}
		}

		public const string SESSION_ID = "session_id";
		public override bool isSignatureRequired { get { return false; } }
	}
}
