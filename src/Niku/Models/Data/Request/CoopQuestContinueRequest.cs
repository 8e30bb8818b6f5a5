/*
 * Describes the coop_quest/continue POST request. It requires a session id, quest hash, continue
 * token and round id, each named by a public constant used both in the key table and by callers.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
	public class CoopQuestContinueRequest : AbstractRequest
	{
		public override string path { get { return "coop_quest/continue"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		
		private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				if (_parameterKeys != null)
				{
					return _parameterKeys;
				}
				// Four entries are added on the first read, and the cached dictionary is returned
				// from then on.
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add(SESSION_ID, Requirement.Required);
				_parameterKeys.Add(QUEST_HASH, Requirement.Required);
				_parameterKeys.Add(CONTINUE_TOKEN, Requirement.Required);
				_parameterKeys.Add(ROUND_ID, Requirement.Required);
				return _parameterKeys;
			}
		}

		public const string SESSION_ID = "session_id";
		public const string QUEST_HASH = "quest_hash";
		public const string CONTINUE_TOKEN = "continue_token";
		/// <summary>
		/// CoopQuestGiveupRequest uses the same round_id key, so both requests name the round the
		/// same way.
		/// </summary>
		public const string ROUND_ID = "round_id";
		public override bool isSignatureRequired { get { return false; } }
	}
}
