/*
 * Describes a weighted entry for a hero at a level inside a gacha pool id.
 */
namespace Niku.Models.Data
{
	public interface GachaPoolItemDataEntity : IdentifiableEntity
	{
		int gachaPoolId { get; set; }
		int heroId { get; set; }
		int lv { get; set; }
		int weight { get; set; }
	}
}
