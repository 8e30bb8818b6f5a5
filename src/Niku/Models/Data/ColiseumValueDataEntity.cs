/*
 * Holds one named coliseum parameter and its int value, with the same shape as
 * BattleValueDataEntity.
 */
namespace Niku.Models.Data
{
	public interface ColiseumValueDataEntity : IdentifiableEntity
	{
		string parameterName { get; set; }
		int value { get; set; }
	}
}
