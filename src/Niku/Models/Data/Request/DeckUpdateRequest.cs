/*
 * Describes the POST request to hero/deck/update, which requires a session id and deck data and
 * needs no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
	public class DeckUpdateRequest : AbstractRequest
	{
		public override string path { get { return "hero/deck/update"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		
		private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				if (_parameterKeys != null)
				{
					return _parameterKeys;
				}
				// Built once on the first read. It has the same two keys as
				// DeckHelperUpdateRequest, which posts to hero/helper/update instead.
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add(SESSION_ID, Requirement.Required);
				_parameterKeys.Add(DECK_DATA, Requirement.Required);
				return _parameterKeys;
			}
		}

		public const string SESSION_ID = "session_id";
		public const string DECK_DATA = "deck_data";
		public override bool isSignatureRequired { get { return false; } }
	}
}
