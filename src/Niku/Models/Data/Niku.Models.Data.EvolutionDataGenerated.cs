/*
 * Holds one evolution record linking a hero id to the hero id it evolves into, plus an evolution
 * material type and its own id. All four values are ints kept XOR-masked in their fields and
 * unmasked by the properties. WriteToStream and ReadFromStream carry the raw fields as four 32-bit
 * integers, 16 bytes, in declaration order.
 */
using System;
using System.Collections.Generic;

namespace Niku.Models.Data
{
	[System.Serializable]
	public abstract class EvolutionDataGenerated : AbstractEntity, global::IBinaryStream, global::Niku.Models.Data.EvolutionDataEntity, global::Niku.Models.Data.IdentifiableEntity
	{
		/// <summary>
		/// Shared mask for the four int properties below. Changing it would make data already
		/// written in binary read back as different numbers.
		/// </summary>
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;
		protected int _id;
		protected int _heroId;
		protected int _evolutionHeroId;
		protected int _evolutionMaterialType;
		public EvolutionDataGenerated()
		{
		}
		[Newtonsoft.Json.JsonProperty("id")]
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
		[Newtonsoft.Json.JsonProperty("hero_id")]
		public virtual int heroId 
		{
			get 
			{
				return (_heroId == 0 || _heroId == IntShieldValue) ? _heroId : _heroId ^ IntShieldValue;
			} 
			set 
			{
				// A heroId of 0 is kept as 0, so a field that was never assigned reads 0 rather
				// than a masked number.
				this._heroId = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("evolution_hero_id")]
		public virtual int evolutionHeroId 
		{
			get 
			{
				return (_evolutionHeroId == 0 || _evolutionHeroId == IntShieldValue) ? _evolutionHeroId : _evolutionHeroId ^ IntShieldValue;
			} 
			set 
			{
				this._evolutionHeroId = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("evolution_material_type")]
		public virtual int evolutionMaterialType 
		{
			get 
			{
				return (_evolutionMaterialType == 0 || _evolutionMaterialType == IntShieldValue) ? _evolutionMaterialType : _evolutionMaterialType ^ IntShieldValue;
			} 
			set 
			{
				this._evolutionMaterialType = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}
		public static new EvolutionData Null 
		{
			get 
			{
				return (EvolutionData)GetNullObject<EvolutionData>();
			}
		}
		public bool isNull
		{
			get
			{
				// Compares identity with the sentinel from Null rather than checking the field
				// values.
				return (object)this == (object)Null;
			}
		}
		void aotCompilerHint()
		{
		    var dictIntegerTEnumEvolutionData = new SortedDictionary<int,global::Niku.Models.Data.EvolutionData>();
		    dictIntegerTEnumEvolutionData.Clear();
		
		    var dictStringTEnumEvolutionData = new SortedDictionary<string,global::Niku.Models.Data.EvolutionData>();
		    dictStringTEnumEvolutionData.Clear();
		}
		public void WriteToStream (System.IO.BinaryWriter bw)
		{
		    bw.Write (this._id);
		    bw.Write (this._heroId);
		    bw.Write (this._evolutionHeroId);
		    bw.Write (this._evolutionMaterialType);
		}
		
		/// <summary>
		/// Reads the fields back in the order WriteToStream wrote them. An extra or missing field
		/// on either side would shift every later value.
		/// </summary>
		public void ReadFromStream (System.IO.BinaryReader br)
		{
		    _id = br.ReadInt32();
		    _heroId = br.ReadInt32();
		    _evolutionHeroId = br.ReadInt32();
		    _evolutionMaterialType = br.ReadInt32();
		}

	}
}
