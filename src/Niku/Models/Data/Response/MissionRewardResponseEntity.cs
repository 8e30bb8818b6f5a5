/*
 * Response shape with the same ten properties as the message read response: player data, five item
 * lists, integer crystal, money and friendPoint, and return-match point data.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface MissionRewardResponseEntity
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
    }
}
