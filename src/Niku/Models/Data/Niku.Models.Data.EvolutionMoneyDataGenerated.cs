/*
 * Holds one evolution cost row: an id, type, rarity and money amount, each an int kept XOR-masked
 * in its field and unmasked by its property. WriteToStream and ReadFromStream copy the four raw
 * fields as 32-bit integers in declaration order, so the binary data holds masked numbers.
 */
using System;
using System.Collections.Generic;

namespace Niku.Models.Data
{
	[System.Serializable]
	public abstract class EvolutionMoneyDataGenerated : AbstractEntity, global::IBinaryStream, global::Niku.Models.Data.EvolutionMoneyDataEntity, global::Niku.Models.Data.IdentifiableEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;
		protected int _id;
		protected int _type;
		protected int _rarity;
		protected int _money;
		public EvolutionMoneyDataGenerated()
		{
		}
		[Newtonsoft.Json.JsonProperty("id")]
		public virtual int id 
		{
			get 
			{
				// Zero and the mask itself are returned as stored; any other field value is XORed
				// with the mask.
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
		[Newtonsoft.Json.JsonProperty("rarity")]
		public virtual int rarity 
		{
			get 
			{
				return (_rarity == 0 || _rarity == IntShieldValue) ? _rarity : _rarity ^ IntShieldValue;
			} 
			set 
			{
				this._rarity = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("money")]
		public virtual int money 
		{
			get 
			{
				return (_money == 0 || _money == IntShieldValue) ? _money : _money ^ IntShieldValue;
			} 
			set 
			{
				// Example: money 1000 is stored as 1000 ^ 7327445. Reading that field back XORs it
				// again and returns 1000, since XOR with the same mask twice cancels out.
				this._money = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}
		/// <summary>
		/// Typed Null for this class, hiding the base member of the same name. It returns the
		/// result of GetNullObject&lt;EvolutionMoneyData&gt;().
		/// </summary>
		public static new EvolutionMoneyData Null 
		{
			get 
			{
				return (EvolutionMoneyData)GetNullObject<EvolutionMoneyData>();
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
		    var dictIntegerTEnumEvolutionMoneyData = new SortedDictionary<int,global::Niku.Models.Data.EvolutionMoneyData>();
		    dictIntegerTEnumEvolutionMoneyData.Clear();
		
		    var dictStringTEnumEvolutionMoneyData = new SortedDictionary<string,global::Niku.Models.Data.EvolutionMoneyData>();
		    dictStringTEnumEvolutionMoneyData.Clear();
		}
		/// <summary>
		/// The order id, type, rarity, money is the byte layout that ReadFromStream relies on.
		/// </summary>
		public void WriteToStream (System.IO.BinaryWriter bw)
		{
		    bw.Write (this._id);
		    bw.Write (this._type);
		    bw.Write (this._rarity);
		    bw.Write (this._money);
		}
		
		public void ReadFromStream (System.IO.BinaryReader br)
		{
		    _id = br.ReadInt32();
		    _type = br.ReadInt32();
		    _rarity = br.ReadInt32();
		    _money = br.ReadInt32();
		}

	}
}
