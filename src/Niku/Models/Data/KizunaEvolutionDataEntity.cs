/*
 * Maps a hero id to an evolution hero id through a kizuna evolution material number, with
 * overLimit and isSlide flags and a publish time.
 */
using System;

namespace Niku.Models.Data
{
	public interface KizunaEvolutionDataEntity : IdentifiableEntity
	{
		int heroId { get; set; }
		int evolutionHeroId { get; set; }
		int kizunaEvolutionMaterialNumber { get; set; }
		bool overLimit { get; set; }
		bool isSlide { get; set; }
		DateTime publishAt { get; set; }
	}
}
