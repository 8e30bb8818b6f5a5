/*
 * Response shape carrying only a PlayerNormalData for the player.
 */
namespace Niku.Models.Data.Response
{
    public interface ColiseumTagMatchingCancelResponseEntity
    {
		PlayerNormalData player{get;set;}
    }
}
