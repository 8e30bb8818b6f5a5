/*
 * Describes the POST request to hero/equip/update, which requires a session id, an update token
 * and a target slot and needs no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
	public class EquipUpdateRequest : AbstractRequest
	{
		public override string path { get { return "hero/equip/update"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		
		private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				if (_parameterKeys != null)
				{
					return _parameterKeys;
				}
				// Created once on the first read; every later read on this object returns the
				// cached three-entry dictionary.
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add(SESSION_ID, Requirement.Required);
				_parameterKeys.Add(UPDATE_TOKEN, Requirement.Required);
				_parameterKeys.Add(TARGET_SLOT, Requirement.Required);
				return _parameterKeys;
			}
		}

		public const string SESSION_ID = "session_id";
		/// <summary>
		/// Each request of this type names a token key alongside the slot it targets.
		/// </summary>
		public const string UPDATE_TOKEN = "update_token";
		public const string TARGET_SLOT = "target_slot";
		public override bool isSignatureRequired { get { return false; } }
	}
}
