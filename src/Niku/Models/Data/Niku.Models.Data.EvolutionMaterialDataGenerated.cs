/*
 * Holds one evolution material row: id, type, material id and amount, each an int kept XOR-masked
 * in its field. The properties translate between the masked field and the real number. The binary
 * methods copy the four raw fields, 16 bytes, in a fixed order.
 */
using System;
using System.Collections.Generic;

namespace Niku.Models.Data
{
	[System.Serializable]
	public abstract class EvolutionMaterialDataGenerated : AbstractEntity, global::IBinaryStream, global::Niku.Models.Data.EvolutionMaterialDataEntity, global::Niku.Models.Data.IdentifiableEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;
		protected int _id;
		protected int _type;
		protected int _materialId;
		protected int _amount;
		public EvolutionMaterialDataGenerated()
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
		[Newtonsoft.Json.JsonProperty("type")]
		public virtual int type 
		{
			get 
			{
				return (_type == 0 || _type == IntShieldValue) ? _type : _type ^ IntShieldValue;
			} 
			set 
			{
				this._type = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("material_id")]
		public virtual int materialId 
		{
			get 
			{
				return (_materialId == 0 || _materialId == IntShieldValue) ? _materialId : _materialId ^ IntShieldValue;
			} 
			set 
			{
				this._materialId = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("amount")]
		public virtual int amount 
		{
			get 
			{
				// Example: an amount of 5 is stored as 5 ^ 7327445 = 7327440 and restored here by
				// the same XOR.
				return (_amount == 0 || _amount == IntShieldValue) ? _amount : _amount ^ IntShieldValue;
			} 
			set 
			{
				// The mask is positive, so the XOR leaves the top bit alone and a negative amount
				// is stored as a negative field.
				this._amount = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}
		public static new EvolutionMaterialData Null 
		{
			get 
			{
				return (EvolutionMaterialData)GetNullObject<EvolutionMaterialData>();
			}
		}
		public bool isNull
		{
			get
			{
				return (object)this == (object)Null;
			}
		}
		void aotCompilerHint()
		{
		    var dictIntegerTEnumEvolutionMaterialData = new SortedDictionary<int,global::Niku.Models.Data.EvolutionMaterialData>();
		    dictIntegerTEnumEvolutionMaterialData.Clear();
		
		    var dictStringTEnumEvolutionMaterialData = new SortedDictionary<string,global::Niku.Models.Data.EvolutionMaterialData>();
		    dictStringTEnumEvolutionMaterialData.Clear();
		}
		/// <summary>
		/// Writes the masked fields as they are. The numbers in the stream are the stored forms,
		/// not the real type, id or amount.
		/// </summary>
		public void WriteToStream (System.IO.BinaryWriter bw)
		{
		    bw.Write (this._id);
		    bw.Write (this._type);
		    bw.Write (this._materialId);
		    bw.Write (this._amount);
		}
		
		/// <summary>
		/// Direct field assignment keeps the masked values masked, because no setter runs here.
		/// </summary>
		public void ReadFromStream (System.IO.BinaryReader br)
		{
		    _id = br.ReadInt32();
		    _type = br.ReadInt32();
		    _materialId = br.ReadInt32();
		    _amount = br.ReadInt32();
		}

	}
}
