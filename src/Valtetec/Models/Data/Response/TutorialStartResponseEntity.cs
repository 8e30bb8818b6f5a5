/*
 * Declares a tutorial-start result matching quest-start, except that it has no returnMatchPoint
 * member.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data.Response
{
	public interface TutorialStartResponseEntity
	{

		PlayerNormalData player { get; set; }
		PlayerHeroCollectionData collection { get; set; }
		System.Collections.Generic.List<PlayerTicketData> tickets { get; set; }
	}
}
