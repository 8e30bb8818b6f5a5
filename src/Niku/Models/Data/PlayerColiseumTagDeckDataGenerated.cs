/*
 * A concrete deck type for tag coliseum play, derived from PlayerDeckData with the same masked id,
 * name and hero-id list. Merge overwrites the id and hero ids from another deck.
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
	public class PlayerColiseumTagDeckDataGenerated : global::Niku.Models.Data.PlayerDeckData, global::Niku.Models.Data.PlayerColiseumTagDeckDataEntity
	{
		public PlayerColiseumTagDeckDataGenerated()
		{
		}

		public virtual void Merge(global::Niku.Models.Data.PlayerDeckData data)
		{
			// Read through data.id and written through id, so the masking round-trips; a null
			// argument throws NullReferenceException.
			id = data.id;
			// Only id and playerHeroIds are taken from data; name stays as it was.
			playerHeroIds = data.playerHeroIds;
		}

		public static new Niku.Models.Data.PlayerColiseumTagDeckData Null
		{
		   // Hides PlayerDeckData.Null and yields the GetNullObject result for
		   // PlayerColiseumTagDeckData.
		   get { return Niku.Models.Data.AbstractEntity.GetNullObject<Niku.Models.Data.PlayerColiseumTagDeckData>(); }
		}

		public bool isNull
		{
		   get { return this == Null; }
		}

		/// <summary>
		/// AOTコンパイル用のヒント
		/// </summary>
		void aotCompilerHint()
		{
			// VM生成される際のワーニング対策用のヒント
			// Generate VM at the time of Generate Warning for Counter Hint
			var dic = new System.Collections.Generic.SortedDictionary<int, Niku.Models.Data.PlayerColiseumTagDeckData>();
			dic.Clear();
			var sortedDic = new System.Collections.Generic.SortedDictionary<string, Niku.Models.Data.PlayerColiseumTagDeckData>();
			sortedDic.Clear();
		}
	}
}

#pragma warning restore 414
