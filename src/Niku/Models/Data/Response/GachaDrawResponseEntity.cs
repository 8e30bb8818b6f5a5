/*
 * Response shape for a gacha draw: player data, hero list, rate-up hero ids, an integer
 * isDrawAgain, a gacha ticket, bonus rewards, kajiba point data and hero collections.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface GachaDrawResponseEntity
    {
		PlayerNormalData player{get;set;}
		System.Collections.Generic.List<PlayerHeroData> heros{get;set;}
		System.Collections.Generic.List<int> rateUpHeroIds{get;set;}
		int isDrawAgain{get;set;}
		PlayerGachaTicketData playerGachaTicket{get;set;}
        System.Collections.Generic.List<RewardData> gachaBonuses { get; set; }
        GotKajibaPointData gotKajibaPoint { get; set; }
        System.Collections.Generic.List<PlayerHeroCollectionData> heroCollections { get;set;}
    }
}
