/*
 * IdentifiableEntity record mapping a hero id to a tag special id, with a minimum level.
 */
namespace Niku.Models.Data
{
    public interface TagSpecialMapHeroDataEntity:IdentifiableEntity
    {
		int heroId{get;set;}
		int tagSpecialId{get;set;}
		int minLevel{get;set;}
    }
}
