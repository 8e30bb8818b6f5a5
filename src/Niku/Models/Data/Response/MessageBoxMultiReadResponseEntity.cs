/*
 * Response shape identical to the single-read response plus markAsReadIds, an int list; the shared
 * part is player data, five item lists, integer crystal, money and friendPoint, and return-match
 * point data.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface MessageBoxMultiReadResponseEntity
    {
		PlayerNormalData player{get;set;}
		System.Collections.Generic.List<PlayerMaterialData> materials{get;set;}
		System.Collections.Generic.List<PlayerHeroData> heros{get;set;}
		System.Collections.Generic.List<PlayerTicketData> tickets{get;set;}
        System.Collections.Generic.List<PlayerBattleSerifData> battleSerifs { get;set;}
        System.Collections.Generic.List<PlayerGachaTicketData> gachaTickets { get;set;}
		int crystal{get;set;}
		int money{get;set;}
		int friendPoint{get;set;}
		PlayerReturnMatchPointData returnMatchPoint{get;set;}
        System.Collections.Generic.List<int> markAsReadIds { get;set;}
    }
}
