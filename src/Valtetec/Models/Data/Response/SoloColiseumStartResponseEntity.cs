/*
 * Declares a solo coliseum start result: the updated player, a coliseum hash string and int medal
 * counts for win, lose, draw, special and tag finishes.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data.Response
{
	public interface SoloColiseumStartResponseEntity
	{

		PlayerNormalData player { get; set; }
		string coliseumHash { get; set; }
		int winRewardMedalCount { get; set; }
		int loseRewardMedalCount { get; set; }
		int drawRewardMedalCount { get; set; }
		int specialFinishRewardMedalCount { get; set; }
		int tagSpecialFinishRewardMedalCount { get; set; }
	}
}
