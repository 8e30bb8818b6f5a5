/*
 * Record pairing a heroId with an itemOptJson string; it does not extend IdentifiableEntity.
 */
namespace Niku.Models.Data
{
    public interface SelectPurchaseHeroDataEntity
    {
		int heroId{get;set;}
		string itemOptJson{get;set;}
    }
}
