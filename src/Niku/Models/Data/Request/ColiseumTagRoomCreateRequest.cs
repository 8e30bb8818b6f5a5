/*
 * Describes the coliseum/tag_room/create POST request, which requires a session id and a tag id
 * and needs no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
	public class ColiseumTagRoomCreateRequest : AbstractRequest
	{
		public override string path { get { return "coliseum/tag_room/create"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		
		private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				if (_parameterKeys != null)
				{
					return _parameterKeys;
				}
				// Created on the first read and kept in _parameterKeys, so a caller that adds or
				// removes entries changes what every later read on this object sees.
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add(SESSION_ID, Requirement.Required);
				_parameterKeys.Add(TAG_ID, Requirement.Required);
				return _parameterKeys;
			}
		}

		public const string SESSION_ID = "session_id";
		/// <summary>
		/// Uses the same "tag_id" string as the other tag room, matching and start requests.
		/// </summary>
		public const string TAG_ID = "tag_id";
		public override bool isSignatureRequired { get { return false; } }
	}
}
