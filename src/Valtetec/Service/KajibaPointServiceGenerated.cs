/*
 * Declares two operations in a shared callback pattern. Each is an abstract method taking explicit
 * success and failure delegates, paired with a concrete overload that takes only the success
 * delegate and fills in a failure delegate that does nothing. A subclass supplies the behaviour,
 * and New constructs a KajibaPointService, so callers do not instantiate this base directly.
 */
using UnityEngine;
using Valtetec.Models.Data;
using Valtetec.Models.Data.Response;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;

namespace Valtetec.Service
{
	public abstract class KajibaPointServiceGenerated : AbstractService
	{
		public static KajibaPointService New ()
		{
			return new KajibaPointService();
		}

        public delegate void OnSuccessKajibaPointExchangeList(KajibaPointExchangeListResponse response);
        public delegate void OnFailureKajibaPointExchangeList(ErrorData error);
        public abstract void KajibaPointExchangeList(OnSuccessKajibaPointExchangeList onSuccess, OnFailureKajibaPointExchangeList onFailure);
		/// <summary>
		/// Shorthand overload: any ErrorData handed to the substituted empty delegate is discarded,
		/// so use the two-callback form when failures must be handled.
		/// </summary>
		public void KajibaPointExchangeList(OnSuccessKajibaPointExchangeList onSuccess)
		{
            KajibaPointExchangeList(onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessKajibaPointExchange(KajibaPointExchangeResponse response);
        public delegate void OnFailureKajibaPointExchange(ErrorData error);
        public abstract void KajibaPointExchange(int exchangeItemMapId, string kajibaToken, OnSuccessKajibaPointExchange onSuccess, OnFailureKajibaPointExchange onFailure);
		/// <summary>
		/// exchangeItemMapId and kajibaToken are forwarded unchanged, with no checks on either at
		/// this level.
		/// </summary>
		public void KajibaPointExchange(int exchangeItemMapId, string kajibaToken, OnSuccessKajibaPointExchange onSuccess)
		{
            KajibaPointExchange(exchangeItemMapId, kajibaToken, onSuccess, delegate(ErrorData error) {});
		}
	}
}
