/*
 * Holds one int, the reply's ok value, in an abstract base. The property keeps it in memory XORed
 * with IntShieldValue and undoes that on read, so callers and Newtonsoft.Json see the plain
 * number.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Model = Valtetec.Models.Data;
using Response = Valtetec.Models.Data.Response;
using Niku.Models.Data;
using Niku.Models.Data.Response;

namespace Valtetec.Models.Data.Response {
  [Serializable]
  public abstract class FriendRemoveResponseGenerated : AbstractEntity, Niku.Models.Data.Response.FriendRemoveResponseEntity {
  
  // shield value on integer values
	private const int IntShieldValue = 7327445;
  
  // shield value on long values
  private const long LongShieldValue = 52964169515137147L;
  
    /// <summary>
    /// Holds the masked form, so a subclass reading it directly gets that form rather than the real
    /// value.
    /// </summary>
    protected int _oK;
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "ok")]
    public virtual int oK { 
        // Zero and IntShieldValue are stored unchanged, and every other value is XORed; for
        // example, setting 1 stores 7327444, which the getter turns back into 1.
        get { return _oK == default(int) || _oK == IntShieldValue ? _oK : (int)(_oK ^ IntShieldValue); }
        set { _oK = value == default(int) || value == IntShieldValue ? value : (int)(value ^ IntShieldValue); }
    }
    

    public static Niku.Models.Data.Response.FriendRemoveResponse Null {
      get { return AbstractEntity.GetNullObject<FriendRemoveResponse>(); }
    }

    public bool isNull {
        get { return (this == Niku.Models.Data.Response.FriendRemoveResponse.Null); }
    }
 #region AOT support methods
 // Don't call this method!!! This method is dummy for AOT.
 private void aotCompilerHint() {
   new SortedDictionary<int, Niku.Models.Data.Response.FriendRemoveResponse>().Clear();
   new SortedDictionary<string, Niku.Models.Data.Response.FriendRemoveResponse>().Clear();

 }
 #endregion
  }
}
