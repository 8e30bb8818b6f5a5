/*
 * Describes the unite quest give-up call: a POST to "unite_quest/giveup" that needs session_id and
 * is sent without a signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{

	public class UniteQuestGiveupRequest : AbstractRequest
	{



		public UniteQuestGiveupRequest ()
		{
		}

		public override string path {
			get { return "unite_quest/giveup"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.POST; }
		}
		
		private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			// Created once with the literal key "session_id" and cached, so each later read
			// returns the same instance.
			get {
				if( _parameterKeys != null ) {
					return _parameterKeys;
				}

				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add( "session_id", Requirement.Required );
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}

}
