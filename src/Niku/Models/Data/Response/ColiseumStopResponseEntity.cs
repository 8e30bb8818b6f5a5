/*
 * Response shape carrying only a PlayerNormalData for the player.
 */
namespace Niku.Models.Data.Response
{
    public interface ColiseumStopResponseEntity
    {
		PlayerNormalData player{get;set;}
    }
}
