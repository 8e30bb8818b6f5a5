/*
 * Declares a quest-start result of player, hero collection, ticket list and return-match point
 * data.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data.Response {
	public interface QuestStartResponseEntity {
		PlayerNormalData player { get; set; }
		PlayerHeroCollectionData collection { get; set; }
		System.Collections.Generic.List<PlayerTicketData> tickets { get; set; }
		PlayerReturnMatchPointData returnMatchPoint { get; set; }
	}

}
