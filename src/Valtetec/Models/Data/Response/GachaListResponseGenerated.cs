/*
 * Wraps one GachasData object, read from the gachas key, in an abstract base with a null-object
 * getter and check. Newtonsoft.Json fills the object through a virtual property.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Model = Valtetec.Models.Data;
using Response = Valtetec.Models.Data.Response;
using Niku.Models.Data;

namespace Valtetec.Models.Data.Response {
  [Serializable]
  public abstract class GachaListResponseGenerated : AbstractEntity, Niku.Models.Data.Response.GachaListResponseEntity {
  
  // shield value on integer values
	private const int IntShieldValue = 7327445;
  
  // shield value on long values
  private const long LongShieldValue = 52964169515137147L;
  
    /// <summary>
    /// Null until the setter or the JSON reader assigns it.
    /// </summary>
    protected GachasData _gachas;
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "gachas")]
    public virtual GachasData gachas { 
        get { return _gachas; }
        set { _gachas = value; }
    }
    

    /// <summary>
    /// The type here is Response.GachaListResponse, where Response is the alias for
    /// Valtetec.Models.Data.Response, so Null and isNull work with that namespace's class, while
    /// the interface comes from Niku.Models.Data.Response.
    /// </summary>
    public static Response.GachaListResponse Null {
      get { return AbstractEntity.GetNullObject<GachaListResponse>(); }
    }

    public bool isNull {
        get { return (this == Response.GachaListResponse.Null); }
    }
 #region AOT support methods
 // Don't call this method!!! This method is dummy for AOT.
 private void aotCompilerHint() {
   new SortedDictionary<int, Response.GachaListResponse>().Clear();
   new SortedDictionary<string, Response.GachaListResponse>().Clear();

 }
 #endregion
  }
}
