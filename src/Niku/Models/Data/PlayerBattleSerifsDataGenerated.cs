/*
 * Wraps the list of PlayerBattleSerifData records bound from the JSON key battle_serifs. The
 * wrapper masks nothing itself; each listed entity handles its own int fields. Null and isNull
 * work against GetNullObject for PlayerBattleSerifsData.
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
	public abstract class PlayerBattleSerifsDataGenerated : global::Niku.Models.Data.AbstractEntity, global::Valtetec.Models.Data.PlayerBattleSerifsDataEntity
	{
		private const int IntShieldValue =  7327445;
		private const long LongShieldValue =  52964169515137147L;
		/// <summary>
		/// The constructor creates no list, so this stays null until the setter or JSON binding
		/// assigns one, and readers must allow for that.
		/// </summary>
		protected global::System.Collections.Generic.List<global::Niku.Models.Data.PlayerBattleSerifData> _battleSerifs;

		public PlayerBattleSerifsDataGenerated()
		{
		}

		[global::Newtonsoft.Json.JsonPropertyAttribute("battle_serifs")]
		public virtual global::System.Collections.Generic.List<global::Niku.Models.Data.PlayerBattleSerifData> battleSerifs
		{
			get { return _battleSerifs; }
			set { _battleSerifs = value; }
		}

		public static new Niku.Models.Data.PlayerBattleSerifsData Null
		{
		   get { return Niku.Models.Data.AbstractEntity.GetNullObject<Niku.Models.Data.PlayerBattleSerifsData>(); }
		}

		public bool isNull
		{
		   // Compares by == with the object Null returns for PlayerBattleSerifsData.
		   get { return this == Null; }
		}

		/// <summary>
		/// AOTコンパイル用のヒント
		/// </summary>
		void aotCompilerHint()
		{
			// VM生成される際のワーニング対策用のヒント
			// Generate VM at the time of Generate Warning for Counter Hint
			var dic = new System.Collections.Generic.SortedDictionary<int, Niku.Models.Data.PlayerBattleSerifsData>();
			dic.Clear();
			var sortedDic = new System.Collections.Generic.SortedDictionary<string, Niku.Models.Data.PlayerBattleSerifsData>();
			sortedDic.Clear();
		}
	}
}

#pragma warning restore 414
