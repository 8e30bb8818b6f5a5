/*
 * Declares a solo coliseum finish result: the updated player, earned money, experience and friend
 * points, battle and special-finish reward lists, medals, the coliseum grade and a winning-streak
 * flag.
 */
using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data.Response
{
	public interface SoloColiseumFinishResponseEntity
	{

		PlayerNormalData player { get; set; }
		int earnedMoney { get; set; }
		int earnedExp { get; set; }
		int earnedFriendPoint { get; set; }
		List<RewardData> battleRewards { get; set; }
		List<RewardData> specialFinishRewards { get; set; }
		List<PlayerMedalData> medals { get; set; }
		PlayerColiseumGradeData coliseumGrade { get; set; }
		bool isWinningStreak { get; set; }
	}
}
