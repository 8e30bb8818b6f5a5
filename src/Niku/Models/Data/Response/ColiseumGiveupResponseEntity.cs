/*
 * Response shape carrying only a PlayerNormalData for the player.
 */
namespace Niku.Models.Data.Response
{
    public interface ColiseumGiveupResponseEntity
    {
		PlayerNormalData player{get;set;}
    }
}
