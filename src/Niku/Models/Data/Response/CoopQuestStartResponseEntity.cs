/*
 * Response shape returning player data, lists of hero collections and tickets, and return-match
 * point data.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface CoopQuestStartResponseEntity
    {
		PlayerNormalData player{get;set;}
		System.Collections.Generic.List<PlayerHeroCollectionData> collections{get;set;}
		System.Collections.Generic.List<PlayerTicketData> tickets{get;set;}
		PlayerReturnMatchPointData returnMatchPoint{get;set;}
    }
}
