/*
 * Describes a tag room with room id and token strings and the player's deck heroes, on top of
 * PlayerMinimumDataEntity members and an int id.
 */
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	public interface ColiseumTagRoomDataEntity : PlayerMinimumDataEntity, IdentifiableEntity
	{
		string roomId { get; set; }
		string roomToken { get; set; }
		List<PlayerHeroData> playerDeckHeros { get; set; }
	}
}
