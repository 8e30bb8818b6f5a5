/*
 * Response shape for an equipment lottery: player data, an isEquipped flag, spentPlayerHeroIds as
 * long ids, the equipment item and hero, an exchange reward, and lists of heroes, materials,
 * tickets, battle serifs, gacha tickets and medals.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface EquipLotteryResponseEntity
    {
		PlayerNormalData player{get;set;}
		bool isEquipped{get;set;}
		System.Collections.Generic.List<long> spentPlayerHeroIds{get;set;}
		EquipmentItemData equipmentItem{get;set;}
		PlayerHeroData playerHero{get;set;}
		RewardData exchangeReward{get;set;}
		System.Collections.Generic.List<PlayerHeroData> playerHeros{get;set;}
		System.Collections.Generic.List<PlayerMaterialData> playerMaterials{get;set;}
		System.Collections.Generic.List<PlayerTicketData> tickets{get;set;}
        System.Collections.Generic.List<PlayerBattleSerifData> battleSerifs { get;set;}
        System.Collections.Generic.List<PlayerGachaTicketData> gachaTickets { get;set;}
        System.Collections.Generic.List<PlayerMedalData> playerMedals { get; set; }
    }
}
