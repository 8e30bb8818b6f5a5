/*
 * Declares the POST call to hero/kizuna_awake with four required parameters: the session,
 * player_hero_id, kizuna_evolution_id and resources. The name table is built once, the first time
 * parameterKeys is read, and is stored and reused for every later read of this object.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;


namespace Niku.Models.Data.Request {
	public class KizunaAwakeRequest : AbstractRequest {
		public const string SESSION_ID = "session_id";
		/// <summary>
		/// Same key string as in FavoriteRequest, so both hero calls name the hero the same way.
		/// </summary>
		public const string PLAYER_HERO_ID = "player_hero_id";
		public const string KIZUNA_EVOLUTION_ID = "kizuna_evolution_id";
		public const string RESOURCES = "resources";


		/// <summary>
		/// Cached parameter table; null until parameterKeys runs once.
		/// </summary>
		Dictionary<string, AbstractRequest.Requirement> _parameterKeys;


		// コンストラクタ
		public KizunaAwakeRequest() {
		}

		public override string path {
			get { return "hero/kizuna_awake"; }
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
				// Four Required entries are added, so the finished table has Count 4.
				_parameterKeys = new Dictionary<string, Requirement>();

				_parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
				_parameterKeys.Add(PLAYER_HERO_ID, AbstractRequest.Requirement.Required);
				_parameterKeys.Add(KIZUNA_EVOLUTION_ID, AbstractRequest.Requirement.Required);
				_parameterKeys.Add(RESOURCES, AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}

		/// <summary>
		/// リクエストパラメータに署名(sn)が必要かどうか
		/// </summary>
		public override bool isSignatureRequired { get { return false; } }
	}
}
