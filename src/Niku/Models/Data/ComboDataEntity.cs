/*
 * Describes a combo: name and description, a type with two values, rank, asset id and icon, attack
 * type, and an added status given as type, turn count and value.
 */
namespace Niku.Models.Data
{
	public interface ComboDataEntity : IdentifiableEntity
	{
		string name { get; set; }
		string description { get; set; }
		int type { get; set; }
		int valueA { get; set; }
		int valueB { get; set; }
		int rank { get; set; }
		int assetId { get; set; }
		int attackType { get; set; }
		int icon { get; set; }
		int addStatusType { get; set; }
		int addStatusTurn { get; set; }
		int addStatusValue { get; set; }
	}
}
