/*
 * Response shape returning player data together with a PlayerStageData for the stage.
 */
namespace Niku.Models.Data.Response
{
    public interface CoopQuestGiveupResponseEntity
    {	
		PlayerNormalData player{get;set;}
		PlayerStageData stage{get;set;}
    }
}
