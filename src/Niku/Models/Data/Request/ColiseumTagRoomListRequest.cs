/*
 * Describes the coliseum/tag_room/list request, which requires a session id and a tag id and needs
 * no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
	public class ColiseumTagRoomListRequest : AbstractRequest
	{
		public override string path { get { return "coliseum/tag_room/list"; } }
		/// <summary>
		/// This is the one GET among these request classes; the other tag room calls, create,
		/// publish and remove, use POST.
		/// </summary>
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.GET; } }
		
		private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				if (_parameterKeys != null)
				{
					return _parameterKeys;
				}
				// The dictionary is allocated once and reused by every later read on this object.
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add(SESSION_ID, Requirement.Required);
				_parameterKeys.Add(TAG_ID, Requirement.Required);
				return _parameterKeys;
			}
		}

		public const string SESSION_ID = "session_id";
		public const string TAG_ID = "tag_id";
		public override bool isSignatureRequired { get { return false; } }
	}
}
