/*
 * Declares shop operations in the same two-overload pattern: an abstract method receiving success
 * and failure delegates, and a shorthand that forwards every argument and substitutes an empty
 * failure delegate. The class has no fields, so no ordering between calls, such as ShopCheck
 * before ShopStart, is enforced here.
 */
using UnityEngine;
using Valtetec.Models.Data;
using Valtetec.Models.Data.Response;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;

namespace Valtetec.Service
{
	public abstract class ShopServiceGenerated : AbstractService
	{
		public static ShopService New ()
		{
			return new ShopService();
		}

        public delegate void OnSuccessShopAge(ShopAgeResponse response);
        public delegate void OnFailureShopAge(ErrorData error);
        /// <summary>
        /// shopType is not interpreted here; it is only passed on to the implementation.
        /// </summary>
        public abstract void ShopAge(int shopType, OnSuccessShopAge onSuccess, OnFailureShopAge onFailure);
		public void ShopAge(int shopType, OnSuccessShopAge onSuccess)
		{
            ShopAge(shopType, onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessShopCheck(ShopCheckResponse response);
        public delegate void OnFailureShopCheck(ErrorData error);
        public abstract void ShopCheck(int shopId, OnSuccessShopCheck onSuccess, OnFailureShopCheck onFailure);
		public void ShopCheck(int shopId, OnSuccessShopCheck onSuccess)
		{
            ShopCheck(shopId, onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessShopStart(ShopStartResponse response);
        public delegate void OnFailureShopStart(ErrorData error);
        public abstract void ShopStart(int shopId, int heroId, OnSuccessShopStart onSuccess, OnFailureShopStart onFailure);
		public void ShopStart(int shopId, int heroId, OnSuccessShopStart onSuccess)
		{
            ShopStart(shopId, heroId, onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessShopList(ShopListResponse response);
        public delegate void OnFailureShopList(ErrorData error);
        public abstract void ShopList(OnSuccessShopList onSuccess, OnFailureShopList onFailure);
		public void ShopList(OnSuccessShopList onSuccess)
		{
            ShopList(onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessShopPurchase(ShopPurchaseResponse response);
        public delegate void OnFailureShopPurchase(ErrorData error);
        /// <summary>
        /// ShopPurchase carries three strings and three int flags. The short overload passes all
        /// six positionally, so isProtectedFour, isProtectedFive and isRestore must stay in this
        /// order at call sites, because mixing them up still compiles.
        /// </summary>
        public abstract void ShopPurchase(string receipt, string signedData, string signature, int isProtectedFour, int isProtectedFive, int isRestore, OnSuccessShopPurchase onSuccess, OnFailureShopPurchase onFailure);
		/// <summary>
		/// Purchase failures reported through ErrorData are discarded by this overload, since its
		/// substituted delegate does nothing.
		/// </summary>
		public void ShopPurchase(string receipt, string signedData, string signature, int isProtectedFour, int isProtectedFive, int isRestore, OnSuccessShopPurchase onSuccess)
		{
            ShopPurchase(receipt, signedData, signature, isProtectedFour, isProtectedFive, isRestore, onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessShopUpdateAge(ShopUpdateAgeResponse response);
        public delegate void OnFailureShopUpdateAge(ErrorData error);
        /// <summary>
        /// range is a string and type is an int; the overload forwards both without parsing or
        /// range checks.
        /// </summary>
        public abstract void ShopUpdateAge(string range, int type, OnSuccessShopUpdateAge onSuccess, OnFailureShopUpdateAge onFailure);
		public void ShopUpdateAge(string range, int type, OnSuccessShopUpdateAge onSuccess)
		{
            ShopUpdateAge(range, type, onSuccess, delegate(ErrorData error) {});
		}
	}
}
