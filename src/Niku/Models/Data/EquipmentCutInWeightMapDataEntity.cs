/*
 * Keyed by an equipment rate rank map id and a result rank, holds three cut-in weights and one
 * weight for no cut-in.
 */
namespace Niku.Models.Data
{
	public interface EquipmentCutInWeightMapDataEntity : IdentifiableEntity
	{
		int equipmentRateRankMapId { get; set; }
		int resultRank { get; set; }
		int cutInWeight1 { get; set; }
		int cutInWeight2 { get; set; }
		int cutInWeight3 { get; set; }
		int noCutInWeight { get; set; }
	}
}
