/*
 * Describes the POST request to edit_secret_password, which requires a session id, a secret
 * question id and a secret answer and is sent without a signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
	public class EditSecretPasswordRequest : AbstractRequest
	{
		public override string path { get { return "edit_secret_password"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		
		private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				if (_parameterKeys != null)
				{
					return _parameterKeys;
				}
				// Built on the first read and cached. The question id and the answer are both
				// required, so neither can be left out on its own.
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add(SESSION_ID, Requirement.Required);
				_parameterKeys.Add(SECRET_QUESTION_ID, Requirement.Required);
				_parameterKeys.Add(SECRET_ANSWER, Requirement.Required);
				return _parameterKeys;
			}
		}

		public const string SESSION_ID = "session_id";
		public const string SECRET_QUESTION_ID = "secret_question_id";
		/// <summary>
		/// This key carries the answer value, not the question.
		/// </summary>
		public const string SECRET_ANSWER = "secret_answer";
		public override bool isSignatureRequired { get { return false; } }
	}
}
