/*
 * Declares the POST call to gacha/draw_step. It mirrors gacha/draw, except that gacha_step_id
 * replaces gacha_id. All six names (session, step id, draw token, both protection flags and
 * result) are Required, and the table is built once on first access and then reused.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;


namespace Niku.Models.Data.Request {
	public class GachaDrawStepRequest : AbstractRequest {
		public const string SESSION_ID = "session_id";
		/// <summary>
		/// This key replaces the gacha_id used by GachaDrawRequest, while the other five keys are
		/// the same strings.
		/// </summary>
		public const string GACHA_STEP_ID = "gacha_step_id";
		public const string DRAW_TOKEN = "draw_token";
		public const string IS_PROTECTED_FOUR = "is_protected_four";
		public const string IS_PROTECTED_FIVE = "is_protected_five";
		public const string GACHA_RESULT = "gacha_result";


		/// <summary>
		/// Cached parameter table; null until built.
		/// </summary>
		Dictionary<string, AbstractRequest.Requirement> _parameterKeys;


		// コンストラクタ
		public GachaDrawStepRequest() {
		}

		public override string path {
			get { return "gacha/draw_step"; }
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return Beltelio.Logic.Backend.BackendRequest.RequestMethod.POST;
			}
		}

		public override Dictionary<string, Requirement> parameterKeys {
			get {
				if (_parameterKeys != null) {
					return _parameterKeys;
				}
				// Built with six entries in the same order as the plain draw call.
				_parameterKeys = new Dictionary<string, Requirement>();

				_parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
				_parameterKeys.Add(GACHA_STEP_ID, AbstractRequest.Requirement.Required);
				_parameterKeys.Add(DRAW_TOKEN, AbstractRequest.Requirement.Required);
				_parameterKeys.Add(IS_PROTECTED_FOUR, AbstractRequest.Requirement.Required);
				_parameterKeys.Add(IS_PROTECTED_FIVE, AbstractRequest.Requirement.Required);
				_parameterKeys.Add(GACHA_RESULT, AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}

		/// <summary>
		/// リクエストパラメータに署名(sn)が必要かどうか
		/// </summary>
		public override bool isSignatureRequired { get { return false; } }
	}
}
