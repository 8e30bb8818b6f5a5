/*
 * Response shape matching the plain draw response field for field, plus nextGachaStepNumberMap; as
 * there, isDrawAgain is an int, not a bool.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface GachaDrawStepResponseEntity
    {
		PlayerNormalData player{get;set;}
		System.Collections.Generic.List<PlayerHeroData> heros{get;set;}
		System.Collections.Generic.List<int> rateUpHeroIds{get;set;}
		int isDrawAgain{get;set;}
		PlayerGachaTicketData playerGachaTicket{get;set;}
		System.Collections.Generic.List<RewardData> gachaBonuses{get;set;}
        GotKajibaPointData gotKajibaPoint { get; set; }
		GachaStepNumberMapData nextGachaStepNumberMap { get;set;}
        System.Collections.Generic.List<PlayerHeroCollectionData> heroCollections { get;set;}
    }
}
