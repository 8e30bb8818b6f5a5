/*
 * Describes an enemy attack pattern entry by type, attack turn number and attack action.
 */
namespace Niku.Models.Data
{
	public interface EnemyAttackPatternDataEntity : IdentifiableEntity
	{
		int type { get; set; }
		int attackTurnNo { get; set; }
		int attackAction { get; set; }
	}
}
