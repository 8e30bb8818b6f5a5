/*
 * Response shape after equipping: player data, the equipped hero, an exchange reward, and the same
 * six lists the lottery response carries, without its flag, item or spent ids.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface EquipUpdateResponseEntity
    {
		PlayerNormalData player{get;set;}
		PlayerHeroData equippedHero{get;set;}
		RewardData exchangeReward{get;set;}
		System.Collections.Generic.List<PlayerHeroData> playerHeros{get;set;}
		System.Collections.Generic.List<PlayerMaterialData> playerMaterials{get;set;}
		System.Collections.Generic.List<PlayerTicketData> tickets{get;set;}
        System.Collections.Generic.List<PlayerBattleSerifData> battleSerifs { get;set;}
        System.Collections.Generic.List<PlayerGachaTicketData> gachaTickets { get;set;}
        System.Collections.Generic.List<PlayerMedalData> playerMedals { get;set;}
    }
}
