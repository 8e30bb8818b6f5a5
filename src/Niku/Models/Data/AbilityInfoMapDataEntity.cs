/*
 * Links a hero id to an ability category id and a group id, under the record's own int id.
 */
namespace Niku.Models.Data
{
	public interface AbilityInfoMapDataEntity : IdentifiableEntity
	{
		int heroId { get; set; }
		int categoryId { get; set; }
		int groupId { get; set; }
	}
}
