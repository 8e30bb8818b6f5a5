/*
 * Models the reply for a multi-gacha list. Newtonsoft.Json fills the gachas property from the
 * "gachas" key, and the property hands back the same GachaMultiListData reference it was given.
 * The abstract class backs the concrete GachaMultiListResponse type, and its static Null accessor
 * and isNull check use that type to recognise a shared placeholder instance.
 */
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
	public abstract class GachaMultiListResponseGenerated
		: AbstractEntity, GachaMultiListResponseEntity
	{
		#region Obfuscation
		/// <summary>
		/// XOR masks for int and long fields; this class has no such field, so neither is read
		/// here.
		/// </summary>
		const int IntShieldValue = 7327445;
		const long LongShieldValue = 52964169515137147L;
		#endregion

		#region Var
		/// <summary>
		/// Protected, so a subclass can read or replace it without going through the property; it
		/// is null until assigned.
		/// </summary>
		protected GachaMultiListData _gachas;
		#endregion

		#region Constructor
		public GachaMultiListResponseGenerated()
		{
		}
		#endregion

		#region Methods
		#endregion

		#region Properties
		/// <summary>
		/// gachas
		/// </summary>
		[JsonProperty("gachas")]
		public virtual GachaMultiListData gachas
		{
			get
			{
				return _gachas;
			}
			set
			{
				_gachas = value;
			}
		}
		#endregion

		private void aotCompilerHint()
		{
			// Builds and empties int-keyed and string-keyed dictionaries of
			// GachaMultiListResponse; nothing is kept, so the object is left unchanged.
			var aot0 = new SortedDictionary<int, GachaMultiListResponse>();
			aot0.Clear();
			var aot1 = new SortedDictionary<string, GachaMultiListResponse>();
			aot1.Clear();
		}
		#region Null
		/// <summary>
		/// NullObject
		/// </summary>
		public static GachaMultiListResponse Null
		{
			get
			{
				return GetNullObject<GachaMultiListResponse>();
			}
		}

		/// <summary>
		/// NullObject
		/// </summary>
		public bool isNull
		{
			get
			{
				// A null reference cannot call this, so test the variable for null before asking
				// whether it holds the placeholder.
				return this == Null;
			}
		}
		#endregion
	}
}
