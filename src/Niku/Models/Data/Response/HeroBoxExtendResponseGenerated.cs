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
	public abstract class HeroBoxExtendResponseGenerated
		: AbstractEntity, HeroBoxExtendResponseEntity
	{
		#region Obfuscation
		const int IntShieldValue = 7327445;
		const long LongShieldValue = 52964169515137147L;
		#endregion

		#region Var
		/// <summary>
		/// Stays null if the reply lacks "player" and nothing else assigns it.
		/// </summary>
		protected PlayerNormalData _player;
		#endregion

		#region Constructor
		public HeroBoxExtendResponseGenerated()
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
		#endregion

		private void aotCompilerHint()
		{
			// Only creates and clears two dictionaries with HeroBoxExtendResponse values; it
			// changes no state.
			var aot0 = new SortedDictionary<int, HeroBoxExtendResponse>();
			aot0.Clear();
			var aot1 = new SortedDictionary<string, HeroBoxExtendResponse>();
			aot1.Clear();
		}
		#region Null
		/// <summary>
		/// NullObject
		/// </summary>
		public static HeroBoxExtendResponse Null
		{
			get
			{
				return GetNullObject<HeroBoxExtendResponse>();
			}
		}

		/// <summary>
		/// NullObject
		/// </summary>
		public bool isNull
		{
			get
			{
				// Throws on a null reference, so check the variable for null first.
				return this == Null;
			}
		}
		#endregion
	}
}
