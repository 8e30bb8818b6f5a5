/*
 * Declares the POST call whose route is game_log and which takes three required parameters: the
 * session, the log itself and a reference code. The route is not written as a literal; it reuses
 * the GAME_LOG parameter-name constant. The name table is built lazily and cached.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;


namespace Niku.Models.Data.Request
{
	/// <summary>
	/// ゲームログ
	/// </summary>
	public class GameLogRequest : AbstractRequest
	{
		/// <summary>セッションID</summary>
		public const string SESSION_ID = "session_id";

		/// <summary>ゲームログ</summary>
		public const string GAME_LOG = "game_log";

		/// <summary>リファレンスコード</summary>
		public const string REFERENCE_CODE = "reference_code";


		/// <summary>
		/// Null until parameterKeys first fills it.
		/// </summary>
		Dictionary<string, Requirement> _parameterKeys;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public GameLogRequest()
		{
		}

		/// <summary>
		/// パス
		/// </summary>
		public override string path {
			get {
				// Returns the same constant used as a parameter key, so the route is "game_log";
				// changing GAME_LOG would change both the route and the key name at once.
				return GAME_LOG;
			}
		}

		/// <summary>
		/// リクエストのメソッド
		/// </summary>
		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return Beltelio.Logic.Backend.BackendRequest.RequestMethod.POST;
			}
		}

		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// cache を使用
				if (_parameterKeys != null) {
					return _parameterKeys;
				}
				// Three Add calls follow, so the table ends with Count 3.
				_parameterKeys = new Dictionary<string, Requirement>();

				_parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
				_parameterKeys.Add(GAME_LOG, AbstractRequest.Requirement.Required);
				_parameterKeys.Add(REFERENCE_CODE, AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}

		/// <summary>
		/// リクエストパラメータに署名(sn)が必要かどうか
		/// </summary>
		public override bool isSignatureRequired { get { return false; } }
	}
}
