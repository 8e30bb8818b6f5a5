/*
 * Wraps the reply to recording a review rating: one int under "ok", stored XORed with
 * IntShieldValue and mapped by Json.NET through a virtual property. Null and isNull give a
 * placeholder of type ReviewRateResponse.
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
    /// レビュー評価記録 Response.
    /// </summary>
    [System.Serializable]
    /// <summary>
    /// レビュー評価記録 Response.
    /// </summary>
    public abstract class ReviewRateResponseGenerated : AbstractEntity, ReviewRateResponseEntity
    {
        // xor key
        const int IntShieldValue = 0x6FCED5;
        const long LongShieldValue = 0xBC2AA1ADC5F87BL;

        /// <summary>
        /// ok(記録に成功したかどうか)
        /// </summary>
        protected int _ok;
        #region Interface Property.

        /// <summary>
        /// ok(記録に成功したかどうか)
        /// </summary>
        [JsonProperty(PropertyName = "ok")]
        public virtual int ok
        {
            get {
                return this._ok == 0 || this._ok == IntShieldValue ? this._ok : this._ok ^ IntShieldValue;
            }

            // Stores 0 and IntShieldValue unchanged and XORs every other value, so a stored 1
            // becomes 1 ^ IntShieldValue; the getter reverses this, and both special values pass
            // straight through.
            set {
                this._ok = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }

        }

        #endregion
        public static ReviewRateResponse Null { get { return AbstractEntity.GetNullObject<ReviewRateResponse>(); } }
        /// <summary>
        /// Tests this instance against Null with ==, so only the placeholder GetNullObject returns
        /// for ReviewRateResponse counts.
        /// </summary>
        public bool isNull { get { return this == ReviewRateResponse.Null; } }
        void aotCompilerHint(){
            SortedDictionary<int, ReviewRateResponse> hint_1 = new SortedDictionary<int, ReviewRateResponse>();
            hint_1.Clear();
            SortedDictionary<string, ReviewRateResponse> hint_2 = new SortedDictionary<string, ReviewRateResponse>();
            hint_2.Clear();
        }
    }
}
