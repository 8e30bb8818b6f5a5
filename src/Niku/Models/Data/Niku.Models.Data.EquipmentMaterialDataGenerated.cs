/*
 * Holds one equipment material record of five int fields, each XOR-masked in memory behind a
 * property that unmasks on get and masks on set. WriteToStream and ReadFromStream move the raw
 * fields as five consecutive 32-bit integers, 20 bytes per record. The binary form therefore
 * carries the masked values, and both methods must list the fields in the same order. Null gives a
 * per-type sentinel that isNull detects by reference.
 */
using System;
using System.Collections.Generic;

namespace Niku.Models.Data
{
	[System.Serializable]
	public abstract class EquipmentMaterialDataGenerated : AbstractEntity, global::IBinaryStream, global::Niku.Models.Data.EquipmentMaterialDataEntity, global::Niku.Models.Data.IdentifiableEntity
	{
		/// <summary>
		/// Same mask value as the other data classes here. Binary data written by this class reads
		/// back correctly only while the constant stays the same.
		/// </summary>
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;
		protected int _id;
		protected int _equipmentId;
		protected int _equipmentMaterialNumber;
		protected int _heroId;
		protected int _kizuna;
		public EquipmentMaterialDataGenerated()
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
				// Plain 0 and plain 7327445 are stored as themselves. Any other value v is stored
				// as v ^ 7327445, and the getter applies the same XOR to undo it.
				this._id = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("equipment_id")]
		public virtual int equipmentId 
		{
			get 
			{
				return (_equipmentId == 0 || _equipmentId == IntShieldValue) ? _equipmentId : _equipmentId ^ IntShieldValue;
			} 
			set 
			{
				this._equipmentId = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("equipment_material_number")]
		public virtual int equipmentMaterialNumber 
		{
			get 
			{
				return (_equipmentMaterialNumber == 0 || _equipmentMaterialNumber == IntShieldValue) ? _equipmentMaterialNumber : _equipmentMaterialNumber ^ IntShieldValue;
			} 
			set 
			{
				this._equipmentMaterialNumber = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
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
				this._heroId = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("kizuna")]
		public virtual int kizuna 
		{
			get 
			{
				return (_kizuna == 0 || _kizuna == IntShieldValue) ? _kizuna : _kizuna ^ IntShieldValue;
			} 
			set 
			{
				this._kizuna = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}
		/// <summary>
		/// Hides the base Null with a version typed to EquipmentMaterialData, returning what
		/// GetNullObject gives for that type.
		/// </summary>
		public static new EquipmentMaterialData Null 
		{
			get 
			{
				return (EquipmentMaterialData)GetNullObject<EquipmentMaterialData>();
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
		    var dictIntegerTEnumEquipmentMaterialData = new SortedDictionary<int,global::Niku.Models.Data.EquipmentMaterialData>();
		    dictIntegerTEnumEquipmentMaterialData.Clear();
		
		    var dictStringTEnumEquipmentMaterialData = new SortedDictionary<string,global::Niku.Models.Data.EquipmentMaterialData>();
		    dictStringTEnumEquipmentMaterialData.Clear();
		}
		public void WriteToStream (System.IO.BinaryWriter bw)
		{
		    bw.Write (this._id);
		    bw.Write (this._equipmentId);
		    bw.Write (this._equipmentMaterialNumber);
		    bw.Write (this._heroId);
		    bw.Write (this._kizuna);
		}
		
		/// <summary>
		/// Reads exactly 20 bytes. A stream that ends early throws EndOfStreamException partway,
		/// and by then the fields read so far are already overwritten.
		/// </summary>
		public void ReadFromStream (System.IO.BinaryReader br)
		{
		    _id = br.ReadInt32();
		    _equipmentId = br.ReadInt32();
		    _equipmentMaterialNumber = br.ReadInt32();
		    _heroId = br.ReadInt32();
		    _kizuna = br.ReadInt32();
		}

	}
}
