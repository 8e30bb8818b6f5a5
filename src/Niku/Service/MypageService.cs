/*
 * Wraps the my-page server calls: fetching the page and message box, reading or removing messages,
 * loading and claiming missions, extending the hero box, healing stamina, achieving panel missions
 * and exchanging return matches. Each method builds a request and runs it through
 * instance.Execute. On success it decodes the response, copies any returned player, hero,
 * material, ticket and other data into the local stores, and in most cases calls
 * UnmarkMypageApiCalled before onSuccess. On failure it passes metadata.error to onFailure.
 * HeroBoxExtend and StaminaHeal also have short overloads that fetch a retry token from
 * retryTokenManager and clear it once the call succeeds.
 */
using UnityEngine;
using Beltelio.Logic.Backend;
using Niku.Models.Data.Request;
using Niku.Models.Data.Response;
using Niku.Models.Data;
using Valtetec.Service;

namespace Niku.Service{
	public class MypageService : MypageServiceGenerated
	{
		public MypageService()
		{
		}

		/// <summary>
		/// Reads MyPageApiManager.instance on every access rather than caching it.
		/// </summary>
		private static MyPageApiManager mypageApiManager {
			get { return MyPageApiManager.instance; }
		}


		// マイページ
		public override void Mypage(OnSuccessMypage onSuccess, OnFailureMypage onFailure)
		{
			// The request carries no parameters.
			var request = new MypageRequest();
			instance.Execute<MypageResponse>(request, (metadata) => {
				if (metadata.isSuccess) {
					metadata.GetResponseContents<MypageResponse>((response) => {
						// Hands the whole response to the manager; unlike the reward and exchange
						// calls below, Mypage does not call UnmarkMypageApiCalled.
						myPageApiManager.SetMypageResposne(response);
						onSuccess.Invoke(response);
					});
				} else {
					onFailure.Invoke(metadata.error);
				}
			});
		}
	
		// メッセージ取得
		public override void MessageBox(OnSuccessMessageBox onSuccess, OnFailureMessageBox onFailure)
		{
			var request = new MessageBoxRequest();
			instance.Execute<MessageBoxResponse>(request, (metadata) => {
				if (metadata.isSuccess) {
					metadata.GetResponseContents<MessageBoxResponse>((response) => {
						// Only forwards the response; no local store is updated.
						onSuccess.Invoke(response);
					});
				} else {
					onFailure.Invoke(metadata.error);
				}
			});
		}
	
		// メッセージ受け取り
		public override void MessageBoxRead(int id, OnSuccessMessageBoxRead onSuccess, OnFailureMessageBoxRead onFailure)
		{
			var request = new MessageBoxReadRequest();
			request.parameters[MessageBoxReadRequest.ID] = id;
			instance.Execute<MessageBoxReadResponse>(request, (metadata) => {
				if (metadata.isSuccess) {
					metadata.GetResponseContents<MessageBoxReadResponse>((response) => {
						// Every store receives the lists from the response before the caller is
						// told, so onSuccess sees the updated data.
						playerDataManager.SetPlayerNormalData(response.player, true);
						PlayerHeroData.PutDataList(response.heros);
						PlayerMaterialData.PutDataList(response.materials);
						PlayerTicketData.PutDataList(response.tickets);
						PlayerGachaTicketData.PutDataList(response.gachaTickets);
						PlayerBattleSerifData.PutDataList(response.battleSerifs);
						// The return match point is updated here, as it is in the multi-read and
						// mission reward calls.
						PlayerReturnMatchPointData.PutPlayerReturnMatchPointData(response.returnMatchPoint);
						mypageApiManager.UnmarkMypageApiCalled();
						onSuccess.Invoke(response);
					});
				} else {
					onFailure.Invoke(metadata.error);
				}
			});
		}

		// メッセージ全受け取り
		public override void MessageBoxMultiRead(string ids, OnSuccessMessageBoxMultiRead onSuccess, OnFailureMessageBoxMultiRead onFailure)
		{
			var request = new MessageBoxMultiReadRequest();
			// ids is sent as a single string value as given; this method neither splits nor checks
			// it.
			request.parameters[MessageBoxMultiReadRequest.IDS] = ids;
			instance.Execute<MessageBoxMultiReadResponse>(request, (metadata) => {
				if (metadata.isSuccess) {
					metadata.GetResponseContents<MessageBoxMultiReadResponse>((response) => {
						playerDataManager.SetPlayerNormalData(response.player, true);
						PlayerHeroData.PutDataList(response.heros);
						PlayerMaterialData.PutDataList(response.materials);
						PlayerTicketData.PutDataList(response.tickets);
						PlayerGachaTicketData.PutDataList(response.gachaTickets);
						PlayerBattleSerifData.PutDataList(response.battleSerifs);
						PlayerReturnMatchPointData.PutPlayerReturnMatchPointData(response.returnMatchPoint);
						mypageApiManager.UnmarkMypageApiCalled();
						onSuccess.Invoke(response);
					});
				} else {
					onFailure.Invoke(metadata.error);
				}
			});
		}
	
		public override void MessageBoxRemove(string ids, OnSuccessMessageBoxRemove onSuccess, OnFailureMessageBoxRemove onFailure)
		{
			var request = new MessageBoxRemoveRequest();
			request.parameters[MessageBoxRemoveRequest.IDS] = ids;
			instance.Execute<MessageBoxRemoveResponse>(request, (metadata) => {
				if (metadata.isSuccess) {
					metadata.GetResponseContents<MessageBoxRemoveResponse>((response) => {
						// Unlike the other calls, onSuccess runs before UnmarkMypageApiCalled, so
						// the callback executes while the manager is still in its earlier state.
						onSuccess.Invoke(response);
						mypageApiManager.UnmarkMypageApiCalled();
					});
				} else {
					onFailure.Invoke(metadata.error);
				}
			});
		}
	
		public override void Mission(int missionType, OnSuccessMission onSuccess, OnFailureMission onFailure)
		{
			var request = new MissionRequest();
			// missionType is the only parameter; the returned missions go to PlayerMissionData
			// through SetDataList rather than PutDataList.
			request.parameters[MissionRequest.MISSION_TYPE] = missionType;
			instance.Execute<MissionResponse>(request, (metadata) => {
				if (metadata.isSuccess) {
					metadata.GetResponseContents<MissionResponse>((response) => {
						PlayerMissionData.SetDataList(response.missions);
						onSuccess.Invoke(response);
					});
				} else {
					onFailure.Invoke(metadata.error);
				}
			});
		}
	
		public override void MissionReward(int missionType, int id, OnSuccessMissionReward onSuccess, OnFailureMissionReward onFailure)
		{
			var request = new MissionRewardRequest();
			request.parameters[MissionRewardRequest.ID] = id;
			// The claimed mission is identified by both id and missionType.
			request.parameters[MissionRewardRequest.MISSION_TYPE] = missionType;
			instance.Execute<MissionRewardResponse>(request, (metadata) => {
				if (metadata.isSuccess) {
					metadata.GetResponseContents<MissionRewardResponse>((response) => {
						playerDataManager.SetPlayerNormalData(response.player, true);
						PlayerHeroData.PutDataList(response.heros);
						PlayerMaterialData.PutDataList(response.materials);
						PlayerTicketData.PutDataList(response.tickets);
						PlayerGachaTicketData.PutDataList(response.gachaTickets);
						PlayerBattleSerifData.PutDataList(response.battleSerifs);
						PlayerReturnMatchPointData.PutPlayerReturnMatchPointData(response.returnMatchPoint);
						mypageApiManager.UnmarkMypageApiCalled();
						onSuccess.Invoke(response);
					});
				} else {
					onFailure.Invoke(metadata.error);
				}
			});
		}

		public override void MissionAchieve(int missionType, int missionId, OnSuccessMissionAchieve onSuccess, OnFailureMissionAchieve onFailure)
		{
			var request = new MissionAchieveRequest();
			request.parameters[MissionAchieveRequest.MISSION_TYPE] = missionType;
			request.parameters[MissionAchieveRequest.MISSION_ID] = missionId;
			instance.Execute<MissionAchieveResponse>(request, (metadata) => {
				if (metadata.isSuccess) {
					metadata.GetResponseContents<MissionAchieveResponse>((response) => {
						// Only the unmark call follows; no player data is read from this response.
						mypageApiManager.UnmarkMypageApiCalled();
						onSuccess.Invoke(response);
					});
				} else {
					onFailure.Invoke(metadata.error);
				}
			});
		}
	
		/// <summary>
		/// Wraps onSuccess so the "extend_token" retry token is cleared only after the server
		/// accepts the extension. This overload passes no failure callback, so nothing clears the
		/// token on failure.
		/// </summary>
		public void HeroBoxExtend(int crystalAmount, OnSuccessHeroBoxExtend onSuccess)
		{
			OnSuccessHeroBoxExtend onSuccessHeroBoxExtend = (response) => {
				retryTokenManager.ClearRetryToken("extend_token");
				onSuccess.Invoke(response);
			};
			HeroBoxExtend(retryTokenManager.GetRetryToken("extend_token"), crystalAmount, onSuccessHeroBoxExtend);
		}
	
		public override void HeroBoxExtend(string extendToken, int crystalAmount, OnSuccessHeroBoxExtend onSuccess, OnFailureHeroBoxExtend onFailure)
		{
			var request = new HeroBoxExtendRequest();
			request.parameters[HeroBoxExtendRequest.EXTEND_TOKEN] = extendToken;
			request.parameters[HeroBoxExtendRequest.CRYSTAL_AMOUNT] = crystalAmount;
			// The extra arguments true, false are passed to Execute here, as in the exchange
			// services, while most other calls in this class omit them.
			instance.Execute<HeroBoxExtendResponse>(request, (metadata) => {
				if (metadata.isSuccess) {
					metadata.GetResponseContents<HeroBoxExtendResponse>((response) => {
						playerDataManager.SetPlayerNormalData(response.player, true);
						myPageApiManager.UnmarkMypageApiCalled();
						onSuccess.Invoke(response);
					});
				} else {
					onFailure.Invoke(metadata.error);
				}
			}, true, false);
		}

		/// <summary>
		/// Follows the same pattern as HeroBoxExtend with the "stamina_token" key: the token is
		/// fetched before the request and cleared only inside the success wrapper.
		/// </summary>
		public void StaminaHeal(OnSuccessStaminaHeal onSuccess)
		{
			OnSuccessStaminaHeal onSuccessStaminaHeal = (response) => {
				retryTokenManager.ClearRetryToken("stamina_token");
				onSuccess.Invoke(response);
			};
			StaminaHeal(retryTokenManager.GetRetryToken("stamina_token"), onSuccessStaminaHeal);
		}
	
		public override void StaminaHeal(string staminaToken, OnSuccessStaminaHeal onSuccess, OnFailureStaminaHeal onFailure)
		{
			var request = new StaminaHealRequest();
			request.parameters[StaminaHealRequest.STAMINA_TOKEN] = staminaToken;
			instance.Execute<StaminaHealResponse>(request, (metadata) => {
				if (metadata.isSuccess) {
					metadata.GetResponseContents<StaminaHealResponse>((response) => {
						// Only the player data is refreshed; StaminaHeal does not call
						// UnmarkMypageApiCalled.
						playerDataManager.SetPlayerNormalData(response.player, true);
						onSuccess.Invoke(response);
					});
				} else {
					onFailure.Invoke(metadata.error);
				}
			});
		}
		
		public override void PanelMissionAchieve(int panelMissionId, OnSuccessPanelMissionAchieve onSuccess, OnFailurePanelMissionAchieve onFailure)
		{
			var request = new PanelMissionAchieveRequest();
			request.parameters[PanelMissionAchieveRequest.PANEL_MISSION_ID] = panelMissionId;
			instance.Execute<PanelMissionAchieveResponse>(request, (metadata) => {
				if (metadata.isSuccess) {
					metadata.GetResponseContents<PanelMissionAchieveResponse>((response) => {
						// When the request succeeds but ok is false, neither onSuccess nor
						// onFailure is called, so the caller receives no callback.
						if (response.ok) {
							mypageApiManager.UnmarkMypageApiCalled();
							onSuccess.Invoke(response);
						}
					});
				} else {
					onFailure.Invoke(metadata.error);
				}
			});
		}
		
		public override void ExchangeReturnMatch(string returnMatchToken, OnSuccessExchangeReturnMatch onSuccess, OnFailureExchangeReturnMatch onFailure)
		{
			var request = new ExchangeReturnMatchRequest();
			// The caller supplies the token directly; this call has no token-managing overload.
			request.parameters[ExchangeReturnMatchRequest.RETURN_MATCH_TOKEN] = returnMatchToken;
			instance.Execute<ExchangeReturnMatchResponse>(request, (metadata) => {
				if (metadata.isSuccess) {
					metadata.GetResponseContents<ExchangeReturnMatchResponse>((response) => {
						// Player data and the return match point are both updated from the
						// response; UnmarkMypageApiCalled is not called here.
						playerDataManager.SetPlayerNormalData(response.player, true);
						PlayerReturnMatchPointData.PutPlayerReturnMatchPointData(response.returnMatchPoint);
						onSuccess.Invoke(response);
					});
				} else {
					onFailure.Invoke(metadata.error);
				}
			});
		}
	}
}
