/*
 * Holds one equipment item record: four int fields kept XOR-masked in memory and three plain
 * strings. JSON and other callers use the properties, which mask on set and unmask on get.
 * WriteToStream and ReadFromStream copy the raw fields in one fixed order, so the binary stream
 * carries the masked form.
 */
using System;
using System.Collections.Generic;

namespace Niku.Models.Data
{
	[System.Serializable]
	public abstract class EquipmentItemDataGenerated : AbstractEntity, global::IBinaryStream, global::Niku.Models.Data.EquipmentItemDataEntity, global::Niku.Models.Data.IdentifiableEntity
	{
		/// <summary>
		/// The setters XOR this into each int field and the getters XOR it out again, so a field
		/// holding anything but 0 or the mask differs from the number its property reports.
		/// </summary>
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;
		protected int _id;
		protected int _equipmentId;
		protected int _rank;
		protected int _value;
		protected string _name;
		protected string _shortDescription;
		protected string _longDescription;
		public EquipmentItemDataGenerated()
		{
		}
		[Newtonsoft.Json.JsonProperty("id")]
		public virtual int id 
		{
			get 
			{
				// Zero and the mask itself pass through unmasked, and the two must be exempted
				// together, since masking 0 gives the mask and masking the mask gives 0. Example:
				// setting 1 stores 1 ^ 7327445 = 7327444, which is neither exempt value, so this
				// getter XORs it back to 1. A new object's default 0 fields read as 0.
				return (_id == 0 || _id == IntShieldValue) ? _id : _id ^ IntShieldValue;
			} 
			set 
			{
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
		[Newtonsoft.Json.JsonProperty("rank")]
		public virtual int rank 
		{
			get 
			{
				return (_rank == 0 || _rank == IntShieldValue) ? _rank : _rank ^ IntShieldValue;
			} 
			set 
			{
				this._rank = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("value")]
		public virtual int value 
		{
			get 
			{
				return (_value == 0 || _value == IntShieldValue) ? _value : _value ^ IntShieldValue;
			} 
			set 
			{
				this._value = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("name")]
		public virtual string name 
		{
			get 
			{
				return (string)_name;
			} 
			set 
			{
				this._name = value;
			}
		}
		[Newtonsoft.Json.JsonProperty("short_description")]
		public virtual string shortDescription 
		{
			get 
			{
				return (string)_shortDescription;
			} 
			set 
			{
				this._shortDescription = value;
			}
		}
		[Newtonsoft.Json.JsonProperty("long_description")]
		public virtual string longDescription 
		{
			get 
			{
				return (string)_longDescription;
			} 
			set 
			{
				this._longDescription = value;
			}
		}
		public static new EquipmentItemData Null 
		{
			get 
			{
				return (EquipmentItemData)GetNullObject<EquipmentItemData>();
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
		    var dictIntegerTEnumEquipmentItemData = new SortedDictionary<int,global::Niku.Models.Data.EquipmentItemData>();
		    dictIntegerTEnumEquipmentItemData.Clear();
		
		    var dictStringTEnumEquipmentItemData = new SortedDictionary<string,global::Niku.Models.Data.EquipmentItemData>();
		    dictStringTEnumEquipmentItemData.Clear();
		}
		/// <summary>
		/// Writes the stored, masked fields rather than the properties. This order is the byte
		/// layout and must match ReadFromStream.
		/// </summary>
		public void WriteToStream (System.IO.BinaryWriter bw)
		{
		    bw.Write (this._id);
		    bw.Write (this._equipmentId);
		    bw.Write (this._rank);
		    bw.Write (this._value);
		    // BinaryWriter.Write(string) throws on null, so null is written as empty and reads
		    // back as empty, not null.
		    bw.Write (string.IsNullOrEmpty (this._name) ? string.Empty : this._name);
		    bw.Write (string.IsNullOrEmpty (this._shortDescription) ? string.Empty : this._shortDescription);
		    bw.Write (string.IsNullOrEmpty (this._longDescription) ? string.Empty : this._longDescription);
		}
		
		public void ReadFromStream (System.IO.BinaryReader br)
		{
		    // Assigns the fields directly because the stream already holds masked numbers; going
		    // through the setters would XOR them a second time.
		    _id = br.ReadInt32();
		    _equipmentId = br.ReadInt32();
		    _rank = br.ReadInt32();
		    _value = br.ReadInt32();
		    _name = br.ReadString();
		    _shortDescription = br.ReadString();
		    _longDescription = br.ReadString();
		}

	}
}
