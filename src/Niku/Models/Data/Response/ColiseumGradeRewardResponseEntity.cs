/*
 * Response shape returning the medal list together with the player's coliseum grade data.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface ColiseumGradeRewardResponseEntity
    {
		System.Collections.Generic.List<PlayerMedalData> medals{get;set;}
		PlayerColiseumGradeData coliseumGrade{get;set;}
    }
}
