/*
 * Sends equipment lottery and equip-slot requests and merges the returned player, hero, material,
 * ticket, gacha ticket, battle serif and medal data into local caches before calling onSuccess.
 * Both methods use the same Execute and isSuccess branch as the other services; on failure only
 * onFailure runs with metadata.error. Each call forwards a caller-supplied token string unchanged
 * as a request parameter.
 */
using UnityEngine;


using Niku.Models.Data;
using Niku.Models.Data.Request;
using Niku.Models.Data.Response;

namespace Niku.Service {
    public class EquipmentService : EquipmentServiceGenerated {

        public EquipmentService() {

        }


	    /// <summary>
	    /// Forwards all six values, including the caller's lotteryResult and lotteryToken, as
	    /// request parameters. On success it merges every returned list, then handles the equipped
	    /// hero and the spent heroes.
	    /// </summary>
	    public override void EquipLottery(string lotteryToken, long targetPlayerHeroId, int equipmentId, int equipmentMaterialNumber, string resourcePlayerHeroIds, int lotteryResult, OnSuccessEquipLottery onSuccess, OnFailureEquipLottery onFailure) {
            var request = new EquipLotteryRequest();
		    request.parameters["target_player_hero_id"] = targetPlayerHeroId;
		    request.parameters["equipment_id"] = equipmentId;
			request.parameters["equipment_material_number"] = equipmentMaterialNumber;
		    request.parameters["resource_player_hero_ids"] = resourcePlayerHeroIds;
		    request.parameters["lottery_result"] = lotteryResult;
		    request.parameters["lottery_token"] = lotteryToken;

		    ApplicationLogic.instance.Execute<EquipLotteryResponse>(request,
			    metadata => {
                    if (metadata.isSuccess) {
                        metadata.GetResponseContents<EquipLotteryResponse>(response => {
							playerDataManager.SetPlayerNormalData(response.player);
                            PlayerHeroData.PutDataList(response.playerHeros);
                            PlayerMaterialData.PutDataList(response.playerMaterials);

                            PlayerTicketData.PutDataList(response.tickets);
                            PlayerGachaTicketData.PutDataList(response.gachaTickets);
                            PlayerBattleSerifData.PutDataList(response.battleSerifs);
							PlayerMedalData.PutDataList(response.playerMedals);
							
							// playerHero is written only when the server reports isEquipped. It is
							// put after the playerHeros list, so if both carry the same hero, this
							// single record is the last write.
							if (response.isEquipped) {
								PlayerHeroData.PutData(response.playerHero);
							}
							// Removal runs last, so a spent id that also appeared in playerHeros
							// is still removed from the cache at the end.
							PlayerHeroData.RemoveDataByIds(response.spentPlayerHeroIds);
							
                            onSuccess(response);
                        });
                    }
                    else {
					    onFailure(metadata.error);
				}
			});
	}
		

	/// <summary>
	/// Sends the slot number and the update token. On success it merges the same lists as
	/// EquipLottery, then always writes equippedHero after the hero list, with no isEquipped check
	/// and no removal of spent heroes.
	/// </summary>
	public override void EquipUpdate(string updateToken, int targetSlot, OnSuccessEquipUpdate onSuccess, OnFailureEquipUpdate onFailure) {
            var request = new EquipUpdateRequest();
		    request.parameters["target_slot"] = targetSlot;
		    request.parameters["update_token"] = updateToken;

		    ApplicationLogic.instance.Execute<EquipUpdateResponse>(request,
			    metadata => {
                    if (metadata.isSuccess) {
                        metadata.GetResponseContents<EquipUpdateResponse>(response => {
							playerDataManager.SetPlayerNormalData(response.player);
                            PlayerHeroData.PutDataList(response.playerHeros);
                            PlayerMaterialData.PutDataList(response.playerMaterials);
                            PlayerTicketData.PutDataList(response.tickets);
                            PlayerGachaTicketData.PutDataList(response.gachaTickets);
                            PlayerBattleSerifData.PutDataList(response.battleSerifs);
                            PlayerMedalData.PutDataList(response.playerMedals);
                            PlayerHeroData.PutData(response.equippedHero);
                            onSuccess(response);
                        });
                    }
                    else {
					    onFailure(metadata.error);
				}
			});
	}
    }
}
