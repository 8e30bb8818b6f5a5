/*
 * Describes a weighted pool within a gacha id, with an int guarantee code and TermEntity members.
 */
namespace Niku.Models.Data
{
	public interface GachaPoolDataEntity : TermEntity, IdentifiableEntity
	{
		int gachaId { get; set; }
		int isGuarantee { get; set; }
		int weight { get; set; }
	}
}
