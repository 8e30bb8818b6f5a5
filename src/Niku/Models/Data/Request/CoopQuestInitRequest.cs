/*
 * Describes the coop_quest/init POST request, which requires five keys: a session id, the current
 * deck id, a stage id, helper deck ids and a return match value. It needs no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
	public class CoopQuestInitRequest : AbstractRequest
	{
		public override string path { get { return "coop_quest/init"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		
		private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				if (_parameterKeys != null)
				{
					return _parameterKeys;
				}
				// Filled once on the first read; later reads return the cached five-entry
				// dictionary.
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add(SESSION_ID, Requirement.Required);
				_parameterKeys.Add(CURRENT_DECK_ID, Requirement.Required);
				_parameterKeys.Add(STAGE_ID, Requirement.Required);
				_parameterKeys.Add(HELPER_DECK_IDS, Requirement.Required);
				_parameterKeys.Add(RETURN_MATCH, Requirement.Required);
				return _parameterKeys;
			}
		}

		public const string SESSION_ID = "session_id";
		public const string CURRENT_DECK_ID = "current_deck_id";
		public const string STAGE_ID = "stage_id";
		/// <summary>
		/// The plural name suggests a collection, but this class declares only the key, not how its
		/// value is encoded.
		/// </summary>
		public const string HELPER_DECK_IDS = "helper_deck_ids";
		/// <summary>
		/// The same return_match name appears as a required key here; ExchangeReturnMatchRequest
		/// uses return_match_token instead.
		/// </summary>
		public const string RETURN_MATCH = "return_match";
		public override bool isSignatureRequired { get { return false; } }
	}
}
