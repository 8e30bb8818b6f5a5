/*
 * Holds the decoded reply to a signup call: Json.NET copies "session_id" and "game_token" into
 * string fields, and Null with isNull expose a typed placeholder created by the base class.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response
{

	[Serializable]
	public abstract class SignupResponseGenerated : AbstractEntity, SignupResponseEntity
	{

		private const int			  IntShieldValue  = 7327445;
		private const Int64		  LongShieldValue = 52964169515137147L;

		protected string                      _sessionId;
		protected string                      _gameToken;

	#region properties.

		/// <summary>セッションID(この後の通信を継続する為に必要です)</summary>
		[JsonProperty ( PropertyName = "session_id" )] public virtual string sessionId {
			// Kept and returned exactly as received, with no masking, and null when the reply
			// lacks the key, since nothing here assigns a default.
			get { return _sessionId; }
			set { _sessionId = value; }
		}
		/// <summary>ゲームトークン</summary>
		[JsonProperty ( PropertyName = "game_token" )] public virtual string gameToken {
			// Same pass-through handling as sessionId.
			get { return _gameToken; }
			set { _gameToken = value; }
		}


		#endregion

		#region Null object.

		public static new SignupResponse Null {
			get {
				return GetNullObject<SignupResponse>();
			}
		}

		public					bool				isNull { get { return (this == Null); } }
		#endregion
 

		private void aotCompilerHint() {
			new System.Collections.Generic.SortedDictionary<int, SignupResponse>().Clear();
			new System.Collections.Generic.SortedDictionary<string, SignupResponse>().Clear();
		}
		
	}
}
