/*
 * Response shape after a medal exchange: player data plus lists of heroes, materials, medals,
 * tickets, battle serifs and gacha tickets, which is the kajiba exchange set with medals added.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface MedalExchangeResponseEntity
    {
		PlayerNormalData player{get;set;}
		System.Collections.Generic.List<PlayerHeroData> playerHeros{get;set;}
		System.Collections.Generic.List<PlayerMaterialData> playerMaterials{get;set;}
		System.Collections.Generic.List<PlayerMedalData> playerMedals{get;set;}
		System.Collections.Generic.List<PlayerTicketData> tickets{get;set;}
        System.Collections.Generic.List<PlayerBattleSerifData> battleSerifs { get;set;}
        System.Collections.Generic.List<PlayerGachaTicketData> gachaTickets { get;set;}
    }
}
