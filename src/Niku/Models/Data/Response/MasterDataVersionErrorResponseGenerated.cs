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
	public abstract class MasterDataVersionErrorResponseGenerated
		: AbstractEntity, MasterDataVersionErrorResponseEntity
	{
		#region Obfuscation
		const int IntShieldValue = 7327445;
		const long LongShieldValue = 52964169515137147L;
		#endregion

		#region Var
		/// <summary>
		/// Masked store; read the ok property instead of this field.
		/// </summary>
		protected int _ok;
		#endregion

		#region Constructor
		public MasterDataVersionErrorResponseGenerated()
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
				// Setting 2 stores 2 ^ 7327445, and this XOR gives 2 again; 0 and the mask are
				// left as they are.
				return _ok == 0 || _ok == IntShieldValue ? _ok :_ok ^ IntShieldValue; ;
			}
			set
			{
				// Newtonsoft.Json goes through this setter, so the value is masked from the moment
				// it is parsed.
				_ok = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;;
			}
		}
		#endregion

		private void aotCompilerHint()
		{
			var aot0 = new SortedDictionary<int, MasterDataVersionErrorResponse>();
			aot0.Clear();
			var aot1 = new SortedDictionary<string, MasterDataVersionErrorResponse>();
			aot1.Clear();
		}
		#region Null
		/// <summary>
		/// NullObject
		/// </summary>
		public static MasterDataVersionErrorResponse Null
		{
			get
			{
				return GetNullObject<MasterDataVersionErrorResponse>();
			}
		}

		/// <summary>
		/// NullObject
		/// </summary>
		public bool isNull
		{
			get
			{
				// A null reference cannot call this, so check for null first.
				return this == Null;
			}
		}
		#endregion
	}
}
