/*
 * Fetches and performs medal exchanges against the server. The list call stores the response on
 * the PvP section data, sorts its items in place with the nested comparer and saves the exchange
 * history. The exchange call writes the returned player, hero, material, medal, ticket, gacha
 * ticket and battle serif data into the local stores and calls UnmarkMypageApiCalled before
 * onSuccess. Failed requests pass metadata.error to onFailure without touching local data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Logic.Backend;
using Niku.Models.Data.Request;
using Niku.Models.Data.Response;
using Niku.Models.Data;
using System;
using Valtetec.Service;

namespace Niku.Service{
	public class MedalExchangeService : MedalExchangeServiceGenerated
	{
		public MedalExchangeService()
		{
		}


		// わくわく交換所一覧
		public override void MedalExchangeList(int medalExchangeType, OnSuccessMedalExchangeList onSuccess, OnFailureMedalExchangeList onFailure)
		{
			var request = new MedalExchangeListRequest();
			request.parameters[MedalExchangeListRequest.MEDAL_EXCHANGE_TYPE] = medalExchangeType;
			instance.Execute<MedalExchangeListResponse>(request, (metadata) => {
				if (metadata.isSuccess) {
					metadata.GetResponseContents<MedalExchangeListResponse>((response) => {
						sectionDataManager.pvpSectionData.medalExchangeListResponse = response;
						// ソートしておく
						response.medalExchangeItems.Sort(new MedalExchangeItemSorter());
						PlayerMedalExchangeHistoryData.PutDataList(response.playerMedalExchangeHistories);
						onSuccess.Invoke(response);
					});
				} else {
					onFailure.Invoke(metadata.error);
				}
			}, true, false);
		}
	
		// わくわく交換
		public override void MedalExchange(int medalExchangeItemId, OnSuccessMedalExchange onSuccess, OnFailureMedalExchange onFailure)
		{
			var request = new MedalExchangeRequest();
			request.parameters[MedalExchangeRequest.MEDAL_EXCHANGE_ITEM_ID] = medalExchangeItemId;
			instance.Execute<MedalExchangeResponse>(request, (metadata) => {
				if (metadata.isSuccess) {
					metadata.GetResponseContents<MedalExchangeResponse>((response) => {
						playerDataManager.SetPlayerNormalData(response.player, true);
						PlayerHeroData.PutDataList(response.playerHeros);
						PlayerMaterialData.PutDataList(response.playerMaterials);
						PlayerMedalData.PutDataList(response.playerMedals);
						PlayerTicketData.PutDataList(response.tickets);
						PlayerGachaTicketData.PutDataList(response.gachaTickets);
						PlayerBattleSerifData.PutDataList(response.battleSerifs);
						myPageApiManager.UnmarkMypageApiCalled();
						onSuccess.Invoke(response);
					});
				} else {
					onFailure.Invoke(metadata.error);
				}
			}, true, false);
		}

		/// <summary>
		/// Orders items by ascending priority, then by ascending id as the tie-break; for example
		/// (priority 1, id 7), (priority 2, id 1), (priority 1, id 5) sort to id 5, id 7, id 1.
		/// </summary>
		private class MedalExchangeItemSorter : IComparer<MedalExchangeItemData>{
			public int Compare(MedalExchangeItemData a, MedalExchangeItemData b){
				int ret = a.priority.CompareTo(b.priority);
				if(ret == 0){
					ret = a.id.CompareTo(b.id);
				}
				return ret;
			}
		}
	}
}
