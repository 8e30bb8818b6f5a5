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
	public abstract class MaterialUpgradeResponseGenerated
		: AbstractEntity, MaterialUpgradeResponseEntity
	{
		#region Obfuscation
		const int IntShieldValue = 7327445;
		const long LongShieldValue = 52964169515137147L;
		#endregion

		#region Var
		protected PlayerNormalData _player;
		/// <summary>
		/// Held by reference, so edits to the list the getter returns change this object's contents
		/// too.
		/// </summary>
		protected List<PlayerMaterialData> _materials;
		#endregion

		#region Constructor
		public MaterialUpgradeResponseGenerated()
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
			// Only builds and clears two dictionaries of MaterialUpgradeResponse; no field is
			// touched.
			var aot0 = new SortedDictionary<int, MaterialUpgradeResponse>();
			aot0.Clear();
			var aot1 = new SortedDictionary<string, MaterialUpgradeResponse>();
			aot1.Clear();
		}
		#region Null
		/// <summary>
		/// NullObject
		/// </summary>
		public static MaterialUpgradeResponse Null
		{
			get
			{
				return GetNullObject<MaterialUpgradeResponse>();
			}
		}

		/// <summary>
		/// NullObject
		/// </summary>
		public bool isNull
		{
			get
			{
				// Throws if called through a null reference; check for null first.
				return this == Null;
			}
		}
		#endregion
	}
}
