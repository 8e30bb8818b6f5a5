using System;
using System.Collections.Generic;
using Niku.Models;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Util;
using Newtonsoft.Json;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public abstract class GameLogResponseGenerated
		: AbstractEntity, GameLogResponseEntity
	{
		#region Obfuscation
		/// <summary>
		/// XOR mask for int fields; the ok property applies it in both accessors.
		/// </summary>
		const int IntShieldValue = 7327445;
		const long LongShieldValue = 52964169515137147L;
		#endregion

		#region Var
		/// <summary>
		/// Holds the masked form of ok, so a subclass reading this field directly gets value ^
		/// IntShieldValue rather than the value.
		/// </summary>
		protected int _ok;
		#endregion

		#region Constructor
		public GameLogResponseGenerated()
		{
		}
		#endregion

		#region Methods
		#endregion

		#region Properties
		/// <summary>
		/// ok
		/// </summary>
		[JsonProperty("ok")]
		public virtual int ok
		{
			get
			{
				// Undoes the setter's mask: setting 3 stores 3 ^ 7327445, and reading XORs again
				// to give 3. Zero and the mask itself are kept unmasked, and no other input masks
				// to either, so every int round-trips.
				return _ok == 0 || _ok == IntShieldValue ? _ok :_ok ^ IntShieldValue; ;
			}
			set
			{
				_ok = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;;
			}
		}
		#endregion

		private void aotCompilerHint()
		{
			var aot0 = new SortedDictionary<int, GameLogResponse>();
			aot0.Clear();
			var aot1 = new SortedDictionary<string, GameLogResponse>();
			aot1.Clear();
		}
		#region Null
		/// <summary>
		/// NullObject
		/// </summary>
		public static GameLogResponse Null
		{
			get
			{
				return GetNullObject<GameLogResponse>();
			}
		}

		/// <summary>
		/// NullObject
		/// </summary>
		public bool isNull
		{
			get
			{
				// Placeholder test; calling it on a null reference throws, so check for null
				// first.
				return this == Null;
			}
		}
		#endregion
	}
}
