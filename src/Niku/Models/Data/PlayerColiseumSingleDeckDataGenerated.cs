/*
 * A concrete deck type for single coliseum play, built on PlayerDeckData so it inherits the masked
 * id, the name and the hero-id list. Merge copies another deck's id and hero ids into this
 * instance.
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
	public class PlayerColiseumSingleDeckDataGenerated : global::Niku.Models.Data.PlayerDeckData, global::Niku.Models.Data.PlayerColiseumSingleDeckDataEntity
	{
		public PlayerColiseumSingleDeckDataGenerated()
		{
		}

		public virtual void Merge(global::Niku.Models.Data.PlayerDeckData data)
		{
			// Goes through data's getter and this setter, so the id is unmasked and then
			// re-masked. A null data throws NullReferenceException here.
			id = data.id;
			// name is not copied, so this deck keeps its own name after Merge.
			playerHeroIds = data.playerHeroIds;
		}

		public static new Niku.Models.Data.PlayerColiseumSingleDeckData Null
		{
		   // Hides PlayerDeckData.Null and returns the GetNullObject result for
		   // PlayerColiseumSingleDeckData.
		   get { return Niku.Models.Data.AbstractEntity.GetNullObject<Niku.Models.Data.PlayerColiseumSingleDeckData>(); }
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
			var dic = new System.Collections.Generic.SortedDictionary<int, Niku.Models.Data.PlayerColiseumSingleDeckData>();
			dic.Clear();
			var sortedDic = new System.Collections.Generic.SortedDictionary<string, Niku.Models.Data.PlayerColiseumSingleDeckData>();
			sortedDic.Clear();
		}
	}
}

#pragma warning restore 414
