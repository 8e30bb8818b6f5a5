/*
 * Describes the coliseum/start POST request, whose three required keys are a session id, player
 * ids and a tag id. Callers use the constants below as the parameter names.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
	public class ColiseumStartRequest : AbstractRequest
	{
		public override string path { get { return "coliseum/start"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		
		private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				if (_parameterKeys != null)
				{
					return _parameterKeys;
				}
				// Built lazily on the first read. Every later read of this property on the same
				// object gets the cached instance.
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add(SESSION_ID, Requirement.Required);
				_parameterKeys.Add(PLAYER_IDS, Requirement.Required);
				_parameterKeys.Add(TAG_ID, Requirement.Required);
				return _parameterKeys;
			}
		}

		public const string SESSION_ID = "session_id";
		/// <summary>
		/// Named player_ids here, while ColiseumMatchingRequest uses tag_player_ids.
		/// </summary>
		public const string PLAYER_IDS = "player_ids";
		public const string TAG_ID = "tag_id";
		public override bool isSignatureRequired { get { return false; } }
	}
}
