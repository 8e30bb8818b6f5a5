/*
 * Describes a battle serif with a title and text, plus balloon, animation and se type codes.
 */
namespace Niku.Models.Data
{
	public interface BattleSerifDataEntity : IdentifiableEntity
	{
		string title { get; set; }
		string serif { get; set; }
		int balloonType { get; set; }
		int animationType { get; set; }
		int seType { get; set; }
	}
}
