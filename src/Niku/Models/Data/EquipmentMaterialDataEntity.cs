/*
 * Links an equipment id and a material number to a hero id and a kizuna value.
 */
namespace Niku.Models.Data
{
	public interface EquipmentMaterialDataEntity : IdentifiableEntity
	{
		int equipmentId { get; set; }
		int equipmentMaterialNumber { get; set; }
		int heroId { get; set; }
		int kizuna { get; set; }
	}
}
