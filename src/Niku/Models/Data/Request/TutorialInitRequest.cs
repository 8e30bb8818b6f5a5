/*
 * Describes the tutorial init call: a POST to "tutorial/init" that needs session_id and stage_id
 * and is sent without a signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{

	public class TutorialInitRequest : AbstractRequest
	{

		public const string SESSION_ID = "session_id";
		public const string STAGE_ID = "stage_id";



		public TutorialInitRequest ()
		{
		}

		public override string path {
			get { return "tutorial/init"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.POST; }
		}
		
		private Dictionary<string, Requirement> _parameterKeys;
		/// <summary>
		/// Lazily created once and cached, so repeated reads share one dictionary; a change made
		/// through it affects this request instance from then on.
		/// </summary>
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				if( _parameterKeys != null ) {
					return _parameterKeys;
				}

				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add( SESSION_ID, Requirement.Required );
				_parameterKeys.Add( STAGE_ID,  Requirement.Required );
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}

}
