/*
 * Declares the POST call to login. It is the only call here without a session_id key; it takes
 * adid, game_token, platform and version instead. adid is the one Optional key in these files, and
 * the others are Required. The table is built lazily and cached.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Niku.Models.Data.Request
{
	/// <summary>
	/// ログイン
	/// </summary>
	public class LoginRequest : AbstractRequest {
		/// <summary>
		/// The only key marked Optional in these request classes.
		/// </summary>
		public const string ADID = "adid";
		public const string GAME_TOKEN = "game_token";
		public const string PLATFORM = "platform";
		public const string VERSION = "version";


		/// <summary>
		/// Cached parameter table; null before the first read.
		/// </summary>
		Dictionary<string, AbstractRequest.Requirement> _parameterKeys;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public LoginRequest() {
		}

		/// <summary>
		/// パス
		/// </summary>
		public override string path {
			get {
				return "login";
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

		/// <summary>
		/// Keyの規定
		/// ここに記載のキー以外をリクエストパラメーターに
		/// つけたときにはbuildのときにExceptionが発生する
		/// </summary>
		public override Dictionary<string, Requirement> parameterKeys {
			get 
			{
				// cache を使用
				if (_parameterKeys != null) {
					return _parameterKeys;
				}
				// Four entries are added, three Required and one Optional.
				_parameterKeys = new Dictionary<string, Requirement>();

				// Optional, so a request without adid still matches this table, while leaving out
				// any of the next three does not.
				_parameterKeys.Add(ADID, AbstractRequest.Requirement.Optional);
				_parameterKeys.Add(GAME_TOKEN, AbstractRequest.Requirement.Required);
				_parameterKeys.Add(PLATFORM, AbstractRequest.Requirement.Required);
				_parameterKeys.Add(VERSION, AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}

		/// <summary>
		/// リクエストパラメータに署名(sn)が必要かどうか
		/// </summary>
		public override bool isSignatureRequired { get { return false; } }

	}
}
