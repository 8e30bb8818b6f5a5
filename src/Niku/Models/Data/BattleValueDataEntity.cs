/*
 * Holds one named battle parameter and its int value under an int id.
 */
namespace Niku.Models.Data
{
	public interface BattleValueDataEntity : IdentifiableEntity
	{
		string parameterName { get; set; }
		int value { get; set; }
	}
}
