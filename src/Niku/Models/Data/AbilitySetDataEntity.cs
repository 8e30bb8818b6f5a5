/*
 * Pairs a composite ability id with a single ability id, one pair per record.
 */
namespace Niku.Models.Data
{
	public interface AbilitySetDataEntity : IdentifiableEntity
	{
		int compositeAbilityId { get; set; }
		int abilityId { get; set; }
	}
}
