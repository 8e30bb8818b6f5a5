/*
 * Describes the POST request to hero/deck/restore, which requires a session id and a stage id and
 * needs no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
	public class DeckRestoreRequest : AbstractRequest
	{
		public override string path { get { return "hero/deck/restore"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		
		private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				if (_parameterKeys != null)
				{
					return _parameterKeys;
				}
				// Runs only on the first read, while _parameterKeys is still null; the two-entry
				// result is then cached for this object.
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add(SESSION_ID, Requirement.Required);
				_parameterKeys.Add(STAGE_ID, Requirement.Required);
				return _parameterKeys;
			}
		}

		public const string SESSION_ID = "session_id";
		/// <summary>
		/// The same stage_id key is required by CoopQuestInitRequest.
		/// </summary>
		public const string STAGE_ID = "stage_id";
		public override bool isSignatureRequired { get { return false; } }
	}
}
