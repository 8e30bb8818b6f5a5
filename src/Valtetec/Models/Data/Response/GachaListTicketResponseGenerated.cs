/*
 * Holds a list of GachaGroupData under the gachas key in an abstract base, with a null-object
 * getter and check. Newtonsoft.Json fills the list through a virtual property.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Model = Valtetec.Models.Data;
using Response = Valtetec.Models.Data.Response;
using Niku.Models.Data;

namespace Valtetec.Models.Data.Response {
  [Serializable]
  public abstract class GachaListTicketResponseGenerated : AbstractEntity, Niku.Models.Data.Response.GachaListTicketResponseEntity {
  
  // shield value on integer values
	private const int IntShieldValue = 7327445;
  
  // shield value on long values
  private const long LongShieldValue = 52964169515137147L;
  
    /// <summary>
    /// Returned by reference, and null rather than empty when gachas is absent.
    /// </summary>
    protected List<GachaGroupData> _gachas;
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "gachas")]
    public virtual List<GachaGroupData> gachas { 
        get { return _gachas; }
        set { _gachas = value; }
    }
    

    /// <summary>
    /// Refers to Response.GachaListTicketResponse through the alias for this file's own namespace;
    /// the object comes from AbstractEntity.GetNullObject.
    /// </summary>
    public static Response.GachaListTicketResponse Null {
      get { return AbstractEntity.GetNullObject<GachaListTicketResponse>(); }
    }

    public bool isNull {
        get { return (this == Response.GachaListTicketResponse.Null); }
    }
 #region AOT support methods
 // Don't call this method!!! This method is dummy for AOT.
 private void aotCompilerHint() {
   new SortedDictionary<int, Response.GachaListTicketResponse>().Clear();
   new SortedDictionary<string, Response.GachaListTicketResponse>().Clear();

 }
 #endregion
  }
}
