/*
 * Describes the coop_quest/start POST request, which requires a session id, a quest hash, a start
 * token and a tag id and needs no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
	public class CoopQuestStartRequest : AbstractRequest
	{
		public override string path { get { return "coop_quest/start"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		
		private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				if (_parameterKeys != null)
				{
					return _parameterKeys;
				}
				// Built lazily on the first read and cached. Later reads hand back this same
				// four-entry dictionary.
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add(SESSION_ID, Requirement.Required);
				_parameterKeys.Add(QUEST_HASH, Requirement.Required);
				_parameterKeys.Add(START_TOKEN, Requirement.Required);
				_parameterKeys.Add(TAG_ID, Requirement.Required);
				return _parameterKeys;
			}
		}

		public const string SESSION_ID = "session_id";
		public const string QUEST_HASH = "quest_hash";
		public const string START_TOKEN = "start_token";
		/// <summary>
		/// The same "tag_id" key is used by the coliseum matching, start and tag room requests.
		/// </summary>
		public const string TAG_ID = "tag_id";
		public override bool isSignatureRequired { get { return false; } }
	}
}
