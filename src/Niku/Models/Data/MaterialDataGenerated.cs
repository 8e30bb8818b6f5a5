/*
 * Holds a material record of one name and three integers, mapped to JSON keys and to a fixed
 * binary layout. Integer properties keep their backing fields XOR-masked with IntShieldValue:
 * setters mask, getters unmask, and 0 and IntShieldValue itself pass through unchanged.
 * WriteToStream and ReadFromStream copy the masked fields directly, so the stream holds masked
 * integers and a read restores them exactly without going through the properties.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Newtonsoft.Json;
using Valtetec.Models.Data;

namespace Niku.Models.Data {
	[Serializable]
	public abstract class MaterialDataGenerated : AbstractEntity, IBinaryStream
		, IdentifiableEntity
		, MaterialDataEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;



		protected int _id;

		protected string _name;

		protected int _upgradeMaterialId;

		protected int _upgradeAmount;


		public MaterialDataGenerated()
		{
		}

		// id
		[JsonProperty( "id" )]
		public virtual int id
		{
			get
			{
				// Both exemptions are needed together: masking IntShieldValue would store 0, which
				// the getter returns as 0, and masking 0 would store IntShieldValue, which the
				// getter returns unchanged. Any other input v stores v ^ IntShieldValue, which can
				// never be 0 or IntShieldValue, so the getter always undoes it.
				return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue;
			}
			set
			{
				_id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// name
		[JsonProperty( "name" )]
		public virtual string name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		// upgradeMaterialId
		[JsonProperty( "upgrade_material_id" )]
		public virtual int upgradeMaterialId
		{
			get
			{
				return _upgradeMaterialId == 0 || _upgradeMaterialId == IntShieldValue ? _upgradeMaterialId : _upgradeMaterialId ^ IntShieldValue;
			}
			set
			{
				_upgradeMaterialId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// upgradeAmount
		[JsonProperty( "upgrade_amount" )]
		public virtual int upgradeAmount
		{
			get
			{
				return _upgradeAmount == 0 || _upgradeAmount == IntShieldValue ? _upgradeAmount : _upgradeAmount ^ IntShieldValue;
			}
			set
			{
				_upgradeAmount = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}


		/// <summary>
		/// This Entity's Null-Object
		/// </summary>
		public static MaterialData Null {
			get {
				return GetNullObject<MaterialData>();
			}
		}

		public bool isNull {
			get {
				return ReferenceEquals(this, Null);      //== が override されているため ReferenceEquals を使う
			}
		}

		// for AOT compile hint
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1801", Justification = "for AOT Compile only")]
		void aotCompilerHint() {
			new SortedDictionary<int, MaterialData>().Clear();
			new SortedDictionary<string, MaterialData>().Clear();
		}

		public void WriteToStream(System.IO.BinaryWriter bw) {
			bw.Write(_id);
			// A null name is written as an empty string, so after a round trip it reads back as
			// empty, never null.
			bw.Write(string.IsNullOrEmpty(_name) ? string.Empty : _name);
			bw.Write(_upgradeMaterialId);
			bw.Write(_upgradeAmount);
		}

		public void ReadFromStream(System.IO.BinaryReader br) {
			_id = br.ReadInt32();
			_name = br.ReadString();
			_upgradeMaterialId = br.ReadInt32();
			_upgradeAmount = br.ReadInt32();
		}
	}
}
