using System;
using System.Collections.Generic;
using Niku.Models;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Util;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public abstract class KizunaAwakeResponseGenerated
		: AbstractEntity, KizunaAwakeResponseEntity
	{
		#region Obfuscation
		const int IntShieldValue = 7327445;
		/// <summary>
		/// The 64-bit mask used by targetPlayerHeroId; no property here applies IntShieldValue.
		/// </summary>
		const long LongShieldValue = 52964169515137147L;
		#endregion

		#region Var
		protected PlayerNormalData _player;
		/// <summary>
		/// Masked store for targetPlayerHeroId, so match hero ids against the property, not this
		/// field.
		/// </summary>
		protected long _targetPlayerHeroId;
		protected PlayerHeroData _hero;
		/// <summary>
		/// These ids are plain Int64 values in a list and are not masked, unlike
		/// targetPlayerHeroId.
		/// </summary>
		protected List<Int64> _spentHeros;
		protected List<PlayerMaterialData> _materials;
		#endregion

		#region Constructor
		public KizunaAwakeResponseGenerated()
		{
		}
		#endregion

		#region Methods
		#endregion

		#region Properties
		/// <summary>
		/// player
		/// </summary>
		[JsonProperty("player")]
		public virtual PlayerNormalData player
		{
			get
			{
				return _player;
			}
			set
			{
				_player = value;
			}
		}
		/// <summary>
		/// target_player_hero_id
		/// </summary>
		[JsonProperty("target_player_hero_id")]
		public virtual long targetPlayerHeroId
		{
			get
			{
				// Uses the 64-bit mask: setting 1001 stores 1001 ^ 52964169515137147, and this XOR
				// returns 1001. Zero and the mask itself are kept unmasked.
				return _targetPlayerHeroId == 0 || _targetPlayerHeroId == LongShieldValue ? _targetPlayerHeroId :_targetPlayerHeroId ^ LongShieldValue; ;
			}
			set
			{
				// Newtonsoft.Json calls this setter, so the id is masked as soon as the reply is
				// read.
				_targetPlayerHeroId = value == 0 || value == LongShieldValue ? value : value ^ LongShieldValue;;
			}
		}
		/// <summary>
		/// hero
		/// </summary>
		[JsonProperty("hero")]
		public virtual PlayerHeroData hero
		{
			get
			{
				return _hero;
			}
			set
			{
				_hero = value;
			}
		}
		/// <summary>
		/// spent_heros
		/// </summary>
		[JsonProperty("spent_heros")]
		public virtual List<Int64> spentHeros
		{
			get
			{
				return _spentHeros;
			}
			set
			{
				_spentHeros = value;
			}
		}
		/// <summary>
		/// materials
		/// </summary>
		[JsonProperty("materials")]
		public virtual List<PlayerMaterialData> materials
		{
			get
			{
				return _materials;
			}
			set
			{
				_materials = value;
			}
		}
		#endregion

		private void aotCompilerHint()
		{
			var aot0 = new SortedDictionary<int, KizunaAwakeResponse>();
			aot0.Clear();
			var aot1 = new SortedDictionary<string, KizunaAwakeResponse>();
			aot1.Clear();
		}
		#region Null
		/// <summary>
		/// NullObject
		/// </summary>
		public static KizunaAwakeResponse Null
		{
			get
			{
				return GetNullObject<KizunaAwakeResponse>();
			}
		}

		/// <summary>
		/// NullObject
		/// </summary>
		public bool isNull
		{
			get
			{
				// Throws if invoked through a null reference; check for null first.
				return this == Null;
			}
		}
		#endregion
	}
}
