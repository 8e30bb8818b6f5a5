/*
 * Describes the POST request to edit_deck_name, which requires a session id, a deck type, a deck
 * id and a new name and needs no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
	public class EditDeckNameRequest : AbstractRequest
	{
		public override string path { get { return "edit_deck_name"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		
		private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				if (_parameterKeys != null)
				{
					return _parameterKeys;
				}
				// Filled once with four required keys; every later read gets the cached
				// dictionary.
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add(SESSION_ID, Requirement.Required);
				_parameterKeys.Add(DECK_TYPE, Requirement.Required);
				_parameterKeys.Add(DECK_ID, Requirement.Required);
				_parameterKeys.Add(NAME, Requirement.Required);
				return _parameterKeys;
			}
		}

		public const string SESSION_ID = "session_id";
		/// <summary>
		/// The deck type sits alongside the deck id, so one endpoint can rename decks of more than
		/// one type.
		/// </summary>
		public const string DECK_TYPE = "deck_type";
		public const string DECK_ID = "deck_id";
		public const string NAME = "name";
		public override bool isSignatureRequired { get { return false; } }
	}
}
