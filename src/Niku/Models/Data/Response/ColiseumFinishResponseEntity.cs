/*
 * Response shape for a finished coliseum match: player data, three earned amounts, battle and
 * special-finish reward lists, medals, friend ids as ints, grade data and a winning-streak flag.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface ColiseumFinishResponseEntity
    {
		PlayerNormalData player{get;set;}
		int earnedMoney{get;set;}
		int earnedExp{get;set;}
		int earnedFriendPoint{get;set;}
		System.Collections.Generic.List<RewardData> battleRewards{get;set;}
		System.Collections.Generic.List<RewardData> specialFinishRewards{get;set;}
		System.Collections.Generic.List<PlayerMedalData> medals{get;set;}
		System.Collections.Generic.List<int> playerFriendIds{get;set;}
		PlayerColiseumGradeData coliseumGrade{get;set;}
		bool isWinningStreak{get;set;}
    }
}
