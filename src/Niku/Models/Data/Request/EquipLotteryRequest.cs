/*
 * Describes the POST request to hero/equip/lottery. It requires seven keys: a session id, a
 * lottery token, the target hero, the equipment id and material number, the resource hero ids and
 * the lottery result. It needs no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
	public class EquipLotteryRequest : AbstractRequest
	{
		public override string path { get { return "hero/equip/lottery"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		
		private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				if (_parameterKeys != null)
				{
					return _parameterKeys;
				}
				// Built on the first read with all seven keys marked required, then cached. A
				// repeated constant string would make Add throw ArgumentException here; none of
				// the seven repeat.
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add(SESSION_ID, Requirement.Required);
				_parameterKeys.Add(LOTTERY_TOKEN, Requirement.Required);
				// The target is a single hero id, while RESOURCE_PLAYER_HERO_IDS below names a
				// plural set of hero ids.
				_parameterKeys.Add(TARGET_PLAYER_HERO_ID, Requirement.Required);
				_parameterKeys.Add(EQUIPMENT_ID, Requirement.Required);
				_parameterKeys.Add(EQUIPMENT_MATERIAL_NUMBER, Requirement.Required);
				_parameterKeys.Add(RESOURCE_PLAYER_HERO_IDS, Requirement.Required);
				// The lottery result is one of the required parameters sent with this request.
				_parameterKeys.Add(LOTTERY_RESULT, Requirement.Required);
				return _parameterKeys;
			}
		}

		public const string SESSION_ID = "session_id";
		public const string LOTTERY_TOKEN = "lottery_token";
		public const string TARGET_PLAYER_HERO_ID = "target_player_hero_id";
		public const string EQUIPMENT_ID = "equipment_id";
		public const string EQUIPMENT_MATERIAL_NUMBER = "equipment_material_number";
		public const string RESOURCE_PLAYER_HERO_IDS = "resource_player_hero_ids";
		public const string LOTTERY_RESULT = "lottery_result";
		public override bool isSignatureRequired { get { return false; } }
	}
}
