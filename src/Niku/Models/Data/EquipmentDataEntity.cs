/*
 * Describes equipment by type, name, short and detailed descriptions, money, priority and
 * category.
 */
namespace Niku.Models.Data
{
	public interface EquipmentDataEntity : IdentifiableEntity
	{
		int type { get; set; }
		string name { get; set; }
		string description { get; set; }
		int money { get; set; }
		int priority { get; set; }
		int category { get; set; }
		string detailDescription { get; set; }
	}
}
