/*
 * Response shape returning player data plus a challengeToken string.
 */
namespace Niku.Models.Data.Response
{
    public interface CoopQuestContinueResponseEntity
    {
		PlayerNormalData player{get;set;}
		string challengeToken{get;set;}
    }
}
