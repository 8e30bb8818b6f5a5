/*
 * Names a gacha ticket and gives the gacha group number it carries.
 */
namespace Niku.Models.Data
{
	public interface GachaTicketDataEntity : IdentifiableEntity
	{
		string name { get; set; }
		int gachaGroupNumber { get; set; }
	}
}
