/*
 * Holds two lists of GachaData under the JSON keys normal and payment, and exposes a shared null
 * object plus an identity check against it. Unlike the other entities here, it keeps no masked
 * integers and has no binary stream methods, so it is filled only through JSON.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Niku.Models.Data.Response;

namespace Niku.Models.Data
{
	[Serializable]
	public abstract class GachasDataGenerated : AbstractEntity, GachasDataEntity
{
	// Shield Value must be < 2^31 - 1 = 2147483647;
	private const int IntShieldValue = 7327445;
	// Shield Value must be < 2^63 - 1 = 2^31 * 2^32 - 1
	private const long LongShieldValue = 52964169515137147;
	
	/// <summary>
	/// Both list setters keep the exact reference they are given, so a null list from JSON or a
	/// list shared with the caller is stored as is.
	/// </summary>
	protected	System.Collections.Generic.List<GachaData>	_normal;
	[JsonProperty ("normal")]
	public virtual System.Collections.Generic.List<GachaData> normal {
		get { return _normal; }
		set { _normal = value; }
	}
	
	protected	System.Collections.Generic.List<GachaData>	_payment;
	[JsonProperty ("payment")]
	public virtual System.Collections.Generic.List<GachaData> payment {
		get { return _payment; }
		set { _payment = value; }
	}
	
	public GachasDataGenerated ()
	{
	}

	/// <summary>
	/// Gets the null object.
	/// </summary>
	public static GachasData Null {
		get {
			return AbstractEntity.GetNullObject<GachasData> ();
		}
	}
	/// <summary>
	/// Gets a value indicating the entity is the null object.
	/// </summary>
	public bool isNull {
		get {
			// Casting both sides to object makes this a reference comparison, so only the instance
			// returned by Null counts; a separate instance with empty fields reports false.
			return (object) this == (object) Null; 
		}
	}
	
	private void aotCompilerHint ()
	{
		new System.Collections.Generic.SortedDictionary <int, GachasData> ().Clear ();
		new System.Collections.Generic.SortedDictionary <string, GachasData> ().Clear ();
	}
	
}
}
