/*
 * Describes one ranked item of an equipment id, with an int value, a name, and short and long
 * descriptions.
 */
namespace Niku.Models.Data
{
	public interface EquipmentItemDataEntity : IdentifiableEntity
	{
		int equipmentId { get; set; }
		int rank { get; set; }
		int value { get; set; }
		string name { get; set; }
		string shortDescription { get; set; }
		string longDescription { get; set; }
	}
}
