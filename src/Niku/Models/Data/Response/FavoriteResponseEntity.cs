/*
 * Response shape returning a single PlayerHeroData under the name hero.
 */
namespace Niku.Models.Data.Response
{
    public interface FavoriteResponseEntity
    {
		PlayerHeroData hero{get;set;}
    }
}
