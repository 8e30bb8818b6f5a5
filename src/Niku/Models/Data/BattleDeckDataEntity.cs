/*
 * Exposes a battle deck as a list of PlayerHeroData. Unlike most entities here, it has no id.
 */
using System.Collections.Generic;

namespace Niku.Models.Data
{
	public interface BattleDeckDataEntity
	{
		List<PlayerHeroData> heros { get; set; }
	}
}
