/*
 * Defines a mission attached to a panel through panelId. It holds a title, a description, type and
 * value codes and a reward number, as an abstract base over AbstractEntity. The five ints are
 * masked with IntShieldValue by XOR in their setters and unmasked in their getters, and the two
 * strings stay plain. The binary form interleaves them in declaration order, and ReadFromStream
 * must match it exactly. Null and isNull provide a placeholder instance and a test for it.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data {
	using Newtonsoft.Json;
	using System;
	using System.Collections.Generic;

	[System.Serializable]
	public abstract class PanelMissionDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity, PanelMissionDataEntity {
		/// <summary>
		/// Key for all five masked ints, and part of the binary format, since the stream carries
		/// the masked values.
		/// </summary>
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

		protected int _id;
		/// <summary>
		/// Masked like the other ints. Comparing it with a PanelData id needs the decoded panelId
		/// property, not this field.
		/// </summary>
		protected int _panelId;
		protected string _title;
		protected string _description;
		protected int _type;
		protected int _value;
		protected int _panelMissionRewardNumber;

		public PanelMissionDataGenerated() {
		}

		[JsonProperty("id")]
		public virtual int id {
			get { return (_id == 0 || _id == IntShieldValue) ? _id : (_id ^ IntShieldValue); }
			set { _id = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("panel_id")]
		public virtual int panelId {
			get { return (_panelId == 0 || _panelId == IntShieldValue) ? _panelId : (_panelId ^ IntShieldValue); }
			set { _panelId = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("title")]
		public virtual string title {
			get { return _title; }
			set { _title = value; }
		}

		[JsonProperty("description")]
		public virtual string description {
			get { return _description; }
			set { _description = value; }
		}

		[JsonProperty("type")]
		public virtual int type {
			get { return (_type == 0 || _type == IntShieldValue) ? _type : (_type ^ IntShieldValue); }
			set { _type = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("value")]
		public virtual int value {
			get { return (_value == 0 || _value == IntShieldValue) ? _value : (_value ^ IntShieldValue); }
			// Inside this setter, value means the incoming value, so the property named value is
			// not read here.
			set { _value = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("panel_mission_reward_number")]
		public virtual int panelMissionRewardNumber {
			// Stored masked unless it is 0 or equal to the key. For example, setting 3 stores 3 ^
			// IntShieldValue, and reading gives 3 back.
			get { return (_panelMissionRewardNumber == 0 || _panelMissionRewardNumber == IntShieldValue) ? _panelMissionRewardNumber : (_panelMissionRewardNumber ^ IntShieldValue); }
			set { _panelMissionRewardNumber = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		public static PanelMissionData Null {
			// Placeholder PanelMissionData from the base class, which isNull compares with using
			// ==.
			get { return GetNullObject<PanelMissionData>(); }
		}

		public bool isNull {
			get { return this == Null; }
		}

		private void aotCompilerHint() {
			var keyValues = new SortedDictionary<int, PanelMissionData>();
			keyValues.Clear();

			var keyNames = new SortedDictionary<string, PanelMissionData>();
			keyNames.Clear();
		}

		/// <summary>
		/// Writes two ints, then title and description, then three ints. Null or empty strings are
		/// written as "" so that BinaryWriter never receives null.
		/// </summary>
		public void WriteToStream(System.IO.BinaryWriter bw) {
			bw.Write(_id);
			bw.Write(_panelId);
			bw.Write(string.IsNullOrEmpty(_title) ? string.Empty : _title);
			bw.Write(string.IsNullOrEmpty(_description) ? string.Empty : _description);
			bw.Write(_type);
			bw.Write(_value);
			bw.Write(_panelMissionRewardNumber);
		}

		/// <summary>
		/// Reads the same seven values in the same order. Strings written as "" come back as empty
		/// strings, not null.
		/// </summary>
		public void ReadFromStream(System.IO.BinaryReader br) {
			_id = br.ReadInt32();
			_panelId = br.ReadInt32();
			_title = br.ReadString();
			_description = br.ReadString();
			_type = br.ReadInt32();
			_value = br.ReadInt32();
			_panelMissionRewardNumber = br.ReadInt32();
		}
	}
}
