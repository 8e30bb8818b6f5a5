/*
 * Describes the tutorial clear call: a POST to "tutorial/clear" that needs session_id and
 * clear_data and is sent without a signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{

	public class TutorialClearRequest : AbstractRequest
	{

		public const string SESSION_ID = "session_id";
		public const string CLEAR_DATA = "clear_data";



		public TutorialClearRequest ()
		{
		}

		public override string path {
			get { return "tutorial/clear"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.POST; }
		}
		
		private Dictionary<string, Requirement> _parameterKeys;
		/// <summary>
		/// Built on the first access and kept in _parameterKeys; later reads return the same
		/// dictionary, so caller edits to it persist for this instance.
		/// </summary>
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				if( _parameterKeys != null ) {
					return _parameterKeys;
				}

				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add( SESSION_ID, Requirement.Required );
				_parameterKeys.Add( CLEAR_DATA,  Requirement.Required );
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}

}
