/*
 * Describes the POST request to hero/deck/select, which requires a session id and a deck id and
 * needs no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
	public class DeckSelectRequest : AbstractRequest
	{
		public override string path { get { return "hero/deck/select"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		
		private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				if (_parameterKeys != null)
				{
					return _parameterKeys;
				}
				// Created lazily and cached, so each request object builds its key table at most
				// once.
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add(SESSION_ID, Requirement.Required);
				_parameterKeys.Add(DECK_ID, Requirement.Required);
				return _parameterKeys;
			}
		}

		public const string SESSION_ID = "session_id";
		/// <summary>
		/// The same deck_id key is used by EditDeckNameRequest.
		/// </summary>
		public const string DECK_ID = "deck_id";
		public override bool isSignatureRequired { get { return false; } }
	}
}
