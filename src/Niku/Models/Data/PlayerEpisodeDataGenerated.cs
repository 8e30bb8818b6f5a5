/*
 * Holds one episode id for a player, bound from the JSON key episode_id. The id is XOR-masked with
 * IntShieldValue through its property. The type has no id property and does not implement
 * IdentifiableEntity. Null and isNull compare against GetNullObject for PlayerEpisodeData.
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
	public abstract class PlayerEpisodeDataGenerated : global::Niku.Models.Data.AbstractEntity, global::Valtetec.Models.Data.PlayerEpisodeDataEntity
	{
		private const int IntShieldValue =  7327445;
		private const long LongShieldValue =  52964169515137147L;
		protected int _episodeId;

		public PlayerEpisodeDataGenerated()
		{
		}

		[global::Newtonsoft.Json.JsonPropertyAttribute("episode_id")]
		public virtual int episodeId
		{
			// Example: a stored 7327440 reads as 5, because 7327440 ^ 7327445 = 5. A stored 0 or
			// 7327445 is returned unchanged.
			get { return (_episodeId == 0 || _episodeId == IntShieldValue) ? _episodeId : (int)(_episodeId ^ IntShieldValue); }
			// 0 and 7327445 skip masking, which keeps a round trip through the getter exact for
			// those two values.
			set { _episodeId = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		public static new Niku.Models.Data.PlayerEpisodeData Null
		{
		   // Hides the base Null and gives the GetNullObject result typed as PlayerEpisodeData.
		   get { return Niku.Models.Data.AbstractEntity.GetNullObject<Niku.Models.Data.PlayerEpisodeData>(); }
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
			var dic = new System.Collections.Generic.SortedDictionary<int, Niku.Models.Data.PlayerEpisodeData>();
			dic.Clear();
			var sortedDic = new System.Collections.Generic.SortedDictionary<string, Niku.Models.Data.PlayerEpisodeData>();
			sortedDic.Clear();
		}
	}
}

#pragma warning restore 414
