/*
 * Wraps the reply to registering an SNS transfer, whose single JSON key "ok" holds an int. The
 * value is kept XORed with IntShieldValue in a protected field and decoded by the getter. Null and
 * isNull supply a placeholder of type RegisterSNSTransferResponse.
 */
#pragma warning disable 162,219,414
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Valtetec.Models.Data.Response;
namespace Niku.Models.Data.Response
{
    /// <summary>
    /// Register SNS Response.
    /// </summary>
    [System.Serializable]
    /// <summary>
    /// Register SNS Response.
    /// </summary>
    public abstract class RegisterSNSTransferResponseGenerated : AbstractEntity, RegisterSNSTransferResponseEntity
    {
        // xor key
        const int IntShieldValue = 0x6FCED5;
        const long LongShieldValue = 0xBC2AA1ADC5F87BL;

        /// <summary>
        /// 抹消阻止IDをセットできたかどうか
        /// </summary>
        protected int _ok;
        #region Interface Property.

        /// <summary>
        /// 抹消阻止IDをセットできたかどうか
        /// </summary>
        [JsonProperty(PropertyName = "ok")]
        public virtual int ok
        {
            // Returns 0 and IntShieldValue raw and XORs any other stored value back. A stored 1 ^
            // IntShieldValue therefore reads as 1, and an unset field reads as 0.
            get {
                return this._ok == 0 || this._ok == IntShieldValue ? this._ok : this._ok ^ IntShieldValue;
            }

            set {
                this._ok = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }

        }

        #endregion
        public static RegisterSNSTransferResponse Null { get { return AbstractEntity.GetNullObject<RegisterSNSTransferResponse>(); } }
        public bool isNull { get { return this == RegisterSNSTransferResponse.Null; } }
        /// <summary>
        /// Only references SortedDictionary types over RegisterSNSTransferResponse for
        /// ahead-of-time compilation.
        /// </summary>
        void aotCompilerHint(){
            SortedDictionary<int, RegisterSNSTransferResponse> hint_1 = new SortedDictionary<int, RegisterSNSTransferResponse>();
            hint_1.Clear();
            SortedDictionary<string, RegisterSNSTransferResponse> hint_2 = new SortedDictionary<string, RegisterSNSTransferResponse>();
            hint_2.Clear();
        }
    }
}
