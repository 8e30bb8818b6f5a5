/*
 * Declares two medal exchange operations as abstract methods with explicit success and failure
 * delegates. Each is paired with an overload whose failure delegate is an empty anonymous method.
 * New builds a MedalExchangeService, and that type implements the abstract members.
 */
using UnityEngine;
using Valtetec.Models.Data;
using Valtetec.Models.Data.Response;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;

namespace Valtetec.Service
{
	public abstract class MedalExchangeServiceGenerated : AbstractService
	{
		public static MedalExchangeService New ()
		{
			return new MedalExchangeService();
		}

        public delegate void OnSuccessMedalExchangeList(MedalExchangeListResponse response);
        public delegate void OnFailureMedalExchangeList(ErrorData error);
        public abstract void MedalExchangeList(int medalExchangeType, OnSuccessMedalExchangeList onSuccess, OnFailureMedalExchangeList onFailure);
		/// <summary>
		/// medalExchangeType is passed through unchanged, and any error reaching the empty delegate
		/// is ignored, so a caller of this overload only ever observes the success path.
		/// </summary>
		public void MedalExchangeList(int medalExchangeType, OnSuccessMedalExchangeList onSuccess)
		{
            MedalExchangeList(medalExchangeType, onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessMedalExchange(MedalExchangeResponse response);
        public delegate void OnFailureMedalExchange(ErrorData error);
        public abstract void MedalExchange(int medalExchangeItemId, OnSuccessMedalExchange onSuccess, OnFailureMedalExchange onFailure);
		/// <summary>
		/// medalExchangeItemId is not validated here; zero or negative values reach the
		/// implementation as given.
		/// </summary>
		public void MedalExchange(int medalExchangeItemId, OnSuccessMedalExchange onSuccess)
		{
            MedalExchange(medalExchangeItemId, onSuccess, delegate(ErrorData error) {});
		}
	}
}
