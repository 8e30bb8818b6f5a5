/*
 * Describes the story data call: a POST to "story_data" that needs session_id and story_number and
 * is sent without a signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{

	public class StoryDataRequest : AbstractRequest
	{

		public const string SESSION_ID = "session_id";
		public const string STORY_NUMBER = "story_number";



		public StoryDataRequest ()
		{
		}

		public override string path {
			get { return "story_data"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.POST; }
		}
		
		private Dictionary<string, Requirement> _parameterKeys;
		/// <summary>
		/// Lazily filled on the first access and cached in _parameterKeys; later reads return that
		/// same object, so any caller change to it persists.
		/// </summary>
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				if( _parameterKeys != null ) {
					return _parameterKeys;
				}

				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add( SESSION_ID, Requirement.Required );
				_parameterKeys.Add( STORY_NUMBER,  Requirement.Required );
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}

}
