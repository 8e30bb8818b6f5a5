/*
 * Holds one error record: a masked int id, two plain strings and an ActionType enum, all bound to
 * JSON names. Unlike its siblings it has no binary stream methods, and only the id is XOR-masked.
 */
using System;
using System.Collections.Generic;

namespace Niku.Models.Data
{
	[System.Serializable]
	public abstract class ErrorDataGenerated : AbstractEntity, global::Niku.Models.Data.ErrorDataEntity, global::Niku.Models.Data.IdentifiableEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;
		protected int _id;
		protected string _name;
		protected global::Niku.Models.Data.ErrorData.ActionType _actionType;
		protected string _message;
		public ErrorDataGenerated()
		{
		}
		[Newtonsoft.Json.JsonProperty("id")]
		public virtual int id 
		{
			get 
			{
				// Reverses the mask applied by the setter, leaving 0 and the mask value itself as
				// they are.
				return (_id == 0 || _id == IntShieldValue) ? _id : _id ^ IntShieldValue;
			} 
			set 
			{
				this._id = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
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
		[Newtonsoft.Json.JsonProperty("action_type")]
		public virtual global::Niku.Models.Data.ErrorData.ActionType actionType 
		{
			get 
			{
				// The enum is stored as given with no mask, so its field holds the same value the
				// property reports.
				return (global::Niku.Models.Data.ErrorData.ActionType)_actionType;
			} 
			set 
			{
				this._actionType = (global::Niku.Models.Data.ErrorData.ActionType)value;
			}
		}
		[Newtonsoft.Json.JsonProperty("message")]
		public virtual string message 
		{
			get 
			{
				return (string)_message;
			} 
			set 
			{
				this._message = value;
			}
		}
		public static new ErrorData Null 
		{
			get 
			{
				return (ErrorData)GetNullObject<ErrorData>();
			}
		}
		public bool isNull
		{
			get
			{
				// Reference check against Null. It stays false for any other instance, even one
				// with every field empty.
				return (object)this == (object)Null;
			}
		}
		void aotCompilerHint()
		{
		    var dictIntegerTEnumErrorData = new SortedDictionary<int,global::Niku.Models.Data.ErrorData>();
		    dictIntegerTEnumErrorData.Clear();
		
		    var dictStringTEnumErrorData = new SortedDictionary<string,global::Niku.Models.Data.ErrorData>();
		    dictStringTEnumErrorData.Clear();
		}
	}
}
