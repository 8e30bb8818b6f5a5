/*
 * Describes the unite quest clear call: a POST to "unite_quest/clear" that needs session_id and is
 * sent without a signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{

	public class UniteQuestClearRequest : AbstractRequest
	{



		public UniteQuestClearRequest ()
		{
		}

		public override string path {
			get { return "unite_quest/clear"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.POST; }
		}
		
		private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			// Uses the literal key "session_id" rather than a constant; the dictionary is built
			// once and then reused.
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
