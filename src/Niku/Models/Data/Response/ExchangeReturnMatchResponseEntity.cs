/*
 * Response shape returning player data and PlayerReturnMatchPointData together.
 */
namespace Niku.Models.Data.Response
{
    public interface ExchangeReturnMatchResponseEntity
    {
		PlayerNormalData player{get;set;}
		PlayerReturnMatchPointData returnMatchPoint{get;set;}
    }
}
