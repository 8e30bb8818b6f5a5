/*
 * Holds a player's coliseum grade under an id: the current point, the point and term id of the
 * last coliseum, and the maximum point. All five ints pass through XOR masking with IntShieldValue
 * in their properties, so the setters store masked numbers except for 0 and 7327445. Null and
 * isNull compare against the GetNullObject result for PlayerColiseumGradeData.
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
	public abstract class PlayerColiseumGradeDataGenerated : global::Niku.Models.Data.AbstractEntity, global::Valtetec.Models.Data.PlayerColiseumGradeDataEntity, global::Niku.Models.Data.IdentifiableEntity
	{
		/// <summary>
		/// XOR key shared by the five int fields. Example: setting point to 100 stores 100 ^
		/// 7327445 = 7327409, and the getter recovers 100 from 7327409.
		/// </summary>
		private const int IntShieldValue =  7327445;
		private const long LongShieldValue =  52964169515137147L;
		protected int _id;
		protected int _point;
		protected int _lastColiseumPoint;
		protected int _lastColiseumTermId;
		protected int _maxPoint;
	
		public PlayerColiseumGradeDataGenerated()
		{
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("id")]
		public virtual int id
		{
			get { return (_id == 0 || _id == IntShieldValue) ? _id : (int)(_id ^ IntShieldValue); }
			set { _id = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("point")]
		public virtual int point
		{
			// A stored 0 or 7327445 is returned as is, so a fresh object reports 0 points instead
			// of the key.
			get { return (_point == 0 || _point == IntShieldValue) ? _point : (int)(_point ^ IntShieldValue); }
			// Setting 7327445 stores it unmasked, because masking would give 0 and read back as 0.
			set { _point = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("last_coliseum_point")]
		public virtual int lastColiseumPoint
		{
			get { return (_lastColiseumPoint == 0 || _lastColiseumPoint == IntShieldValue) ? _lastColiseumPoint : (int)(_lastColiseumPoint ^ IntShieldValue); }
			set { _lastColiseumPoint = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("last_coliseum_term_id")]
		public virtual int lastColiseumTermId
		{
			get { return (_lastColiseumTermId == 0 || _lastColiseumTermId == IntShieldValue) ? _lastColiseumTermId : (int)(_lastColiseumTermId ^ IntShieldValue); }
			set { _lastColiseumTermId = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("max_point")]
		public virtual int maxPoint
		{
			get { return (_maxPoint == 0 || _maxPoint == IntShieldValue) ? _maxPoint : (int)(_maxPoint ^ IntShieldValue); }
			set { _maxPoint = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		public static new Niku.Models.Data.PlayerColiseumGradeData Null
		{
		   // The new keyword hides AbstractEntity's Null and returns the GetNullObject result
		   // typed as PlayerColiseumGradeData.
		   get { return Niku.Models.Data.AbstractEntity.GetNullObject<Niku.Models.Data.PlayerColiseumGradeData>(); }
		}
	
		public bool isNull
		{
		   // Equality here is the == comparison between this instance and the object Null returns.
		   get { return this == Null; }
		}
	
		/// <summary>
		/// AOTコンパイル用のヒント
		/// </summary>
		void aotCompilerHint()
		{
			// VM生成される際のワーニング対策用のヒント
			// Generate VM at the time of Generate Warning for Counter Hint
			var dic = new System.Collections.Generic.SortedDictionary<int, Niku.Models.Data.PlayerColiseumGradeData>();
			dic.Clear();
			var sortedDic = new System.Collections.Generic.SortedDictionary<string, Niku.Models.Data.PlayerColiseumGradeData>();
			sortedDic.Clear();
		}
	}
}

#pragma warning restore 414
