/*
 * Wraps the kajiba point server calls. One fetches the exchange list and stores the player's
 * exchange history. The other performs an exchange and writes the returned player, hero, material,
 * ticket, gacha ticket and battle serif data into the local stores. Each request goes through
 * instance.Execute: on success the response is decoded and local data updated before onSuccess
 * runs, otherwise onFailure receives metadata.error. The exchange has two entry points, and the
 * one without a token creates a new GUID and delegates to the token overload.
 */
using UnityEngine;
using Beltelio.Logic.Backend;
using Niku.Models.Data.Request;
using Niku.Models.Data.Response;
using Niku.Models.Data;
using System;
using Valtetec.Service;

namespace Niku.Service{
	public class KajibaPointService : KajibaPointServiceGenerated
	{
		public KajibaPointService()
		{
		}


		// カジバポイント交換一覧
		public override void KajibaPointExchangeList(OnSuccessKajibaPointExchangeList onSuccess, OnFailureKajibaPointExchangeList onFailure)
		{
			var request = new KajibaPointExchangeListRequest();
			instance.Execute<KajibaPointExchangeListResponse>(request, (metadata) => {
				if (metadata.isSuccess) {
					metadata.GetResponseContents<KajibaPointExchangeListResponse>((response) => {
						PlayerKajibaPointExchangeHistoryData.PutDataList(response.playerKajibaPointExchangeHistories);
						onSuccess.Invoke(response);
					});
				} else {
					onFailure.Invoke(metadata.error);
				}
			}, true, false);
		}

		// カジバポイント欠損交換
		public void KajibaPointExchange(int exchangeItemMapId, OnSuccessKajibaPointExchange onSuccess, OnFailureKajibaPointExchange onFailure)
		{
			// A fresh GUID is made on every call, so two calls never share a token; to send the
			// same token again, call the overload that takes kajibaToken directly.
			string newToken = System.Guid.NewGuid().ToString();
			KajibaPointExchange(exchangeItemMapId, newToken, onSuccess, onFailure);
		}
	
		// カジバポイント欠損交換（トークン指定）
		public override void KajibaPointExchange(int exchangeItemMapId, string kajibaToken, OnSuccessKajibaPointExchange onSuccess, OnFailureKajibaPointExchange onFailure)
		{
			var request = new KajibaPointExchangeRequest();
			request.parameters[KajibaPointExchangeRequest.EXCHANGE_ITEM_MAP_ID] = exchangeItemMapId;
			request.parameters[KajibaPointExchangeRequest.KAJIBA_TOKEN] = kajibaToken;
			instance.Execute<KajibaPointExchangeResponse>(request, (metadata) => {
				if (metadata.isSuccess) {
					metadata.GetResponseContents<KajibaPointExchangeResponse>((response) => {
						playerDataManager.SetPlayerNormalData(response.player, true);
						PlayerHeroData.PutDataList(response.playerHeros);
						PlayerMaterialData.PutDataList(response.playerMaterials);
						PlayerTicketData.PutDataList(response.tickets);
						PlayerGachaTicketData.PutDataList(response.gachaTickets);
						PlayerBattleSerifData.PutDataList(response.battleSerifs);
						myPageApiManager.UnmarkMypageApiCalled();
						// Called last, once every store above holds the exchange result and
						// UnmarkMypageApiCalled has run.
						onSuccess.Invoke(response);
					});
				} else {
					onFailure.Invoke(metadata.error);
				}
			}, true, false);
		}
	}
}
