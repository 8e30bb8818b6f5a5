/*
 * Describes the coliseum/matching POST request: its path, its method and five required parameter
 * keys. The keys are also public constants, so callers can set values under the same names the key
 * table lists.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
	public class ColiseumMatchingRequest : AbstractRequest
	{
		public override string path { get { return "coliseum/matching"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		
		private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				if (_parameterKeys != null)
				{
					return _parameterKeys;
				}
				// Built only on the first read and cached afterwards. Add throws ArgumentException
				// on a repeated key, so two constants with the same string would make this first
				// read fail; none of these five repeat.
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add(SESSION_ID, Requirement.Required);
				_parameterKeys.Add(TAG_PLAYER_IDS, Requirement.Required);
				_parameterKeys.Add(RETRY, Requirement.Required);
				_parameterKeys.Add(MAX_COLISEUM_POINT, Requirement.Required);
				_parameterKeys.Add(TAG_ID, Requirement.Required);
				return _parameterKeys;
			}
		}

		public const string SESSION_ID = "session_id";
		public const string TAG_PLAYER_IDS = "tag_player_ids";
		public const string RETRY = "retry";
		public const string MAX_COLISEUM_POINT = "max_coliseum_point";
		public const string TAG_ID = "tag_id";
		/// <summary>
		/// Returning false marks this request as sent without a signature.
		/// </summary>
		public override bool isSignatureRequired { get { return false; } }
	}
}
