/*
 * Wraps the coliseum decks bound from the JSON key coliseum_decks as a list of PlayerDeckData. It
 * stores no masked values of its own. Null and isNull compare instances against GetNullObject for
 * PlayerColiseumDeckData.
 */
#pragma warning disable 414

namespace Niku.Models.Data

{
using Niku.Models.Data.Request;
using Niku.Models.Data.Response;
using System;
using System.Collections.Generic;
using UnityEngine;

using Newtonsoft.Json;

	[global::System.SerializableAttribute]
	public abstract class PlayerColiseumDeckDataGenerated : global::Niku.Models.Data.AbstractEntity, global::Valtetec.Models.Data.PlayerColiseumDeckDataEntity
	{
		private const int IntShieldValue =  7327445;
		private const long LongShieldValue =  52964169515137147L;
		/// <summary>
		/// Null until assigned, because the constructor leaves the list unset; a JSON payload
		/// without coliseum_decks keeps it null.
		/// </summary>
		protected global::System.Collections.Generic.List<global::Niku.Models.Data.PlayerDeckData> _coliseumDecks;

		public PlayerColiseumDeckDataGenerated()
		{
		}

		[global::Newtonsoft.Json.JsonPropertyAttribute("coliseum_decks")]
		public virtual global::System.Collections.Generic.List<global::Niku.Models.Data.PlayerDeckData> coliseumDecks
		{
			get { return _coliseumDecks; }
			set { _coliseumDecks = value; }
		}

		public static new Niku.Models.Data.PlayerColiseumDeckData Null
		{
		   get { return Niku.Models.Data.AbstractEntity.GetNullObject<Niku.Models.Data.PlayerColiseumDeckData>(); }
		}

		public bool isNull
		{
		   // Compares by == with the object Null yields for PlayerColiseumDeckData.
		   get { return this == Null; }
		}

		/// <summary>
		/// AOTコンパイル用のヒント
		/// </summary>
		void aotCompilerHint()
		{
			// VM生成される際のワーニング対策用のヒント
			// Generate VM at the time of Generate Warning for Counter Hint
			var dic = new System.Collections.Generic.SortedDictionary<int, Niku.Models.Data.PlayerColiseumDeckData>();
			dic.Clear();
			var sortedDic = new System.Collections.Generic.SortedDictionary<string, Niku.Models.Data.PlayerColiseumDeckData>();
			sortedDic.Clear();
		}
	}
}

#pragma warning restore 414
