/*
 * Links a quest id to a hero id under its own id, with JSON names from Newtonsoft.Json attributes
 * and a three-int binary form. Each int property masks its backing field with IntShieldValue,
 * leaving 0 and the mask itself unchanged, and the stream methods copy the masked fields as they
 * are.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	[System.Serializable]
	public abstract class QuestDroppableHeroIdMapDataGenerated : AbstractEntity , IBinaryStream , IdentifiableEntity , QuestDroppableHeroIdMapDataEntity
	{
		const int IntShieldValue = 0x6FCED5;
		const long LongShieldValue = 52964169515137147L;
		protected int _id;

		protected int _questId;

		protected int _heroId;

		[Newtonsoft.Json.JsonPropertyAttribute("id")]
		public virtual int id
		{
			get
			{
				return (_id == 0 || _id == IntShieldValue) ? _id : _id ^ IntShieldValue;
			}
			set
			{
				this._id = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("quest_id")]
		public virtual int questId
		{
			get
			{
				return (_questId == 0 || _questId == IntShieldValue) ? _questId : _questId ^ IntShieldValue;
			}
			set
			{
				this._questId = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("hero_id")]
		public virtual int heroId
		{
			get
			{
				return (_heroId == 0 || _heroId == IntShieldValue) ? _heroId : _heroId ^ IntShieldValue;
			}
			set
			{
				this._heroId = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		public static QuestDroppableHeroIdMapData Null
		{ get { return GetNullObject<QuestDroppableHeroIdMapData>(); } }
		public bool isNull
		{ get { return this == Null; } }

		void aotCompilerHint()
		{
			var idxi = new System.Collections.Generic.SortedDictionary<int, QuestDroppableHeroIdMapData>();
			idxi.Clear();

			var idxs = new System.Collections.Generic.SortedDictionary<string, QuestDroppableHeroIdMapData>();
			idxs.Clear();
		}

		#region Implementation of IBinaryStream

		/// <summary>
		/// Writes id, questId and heroId as three 4-byte ints, 12 bytes per record; ReadFromStream
		/// must read them back in this same order.
		/// </summary>
		public void WriteToStream(BinaryWriter bw)
		{
			bw.Write(_id);
			bw.Write(_questId);
			bw.Write(_heroId);
		}

		/// <summary>
		/// Assigns the fields directly so the masked values are not masked again. A stream written
		/// with a different mask reads back as wrong numbers without raising any error.
		/// </summary>
		public void ReadFromStream(BinaryReader br)
		{
			_id = br.ReadInt32();
			_questId = br.ReadInt32();
			_heroId = br.ReadInt32();
		}
		#endregion
	}
}
