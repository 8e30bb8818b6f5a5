/*
 * Describes a gacha: name, amount, cost type and cost, gacha and effect types, priority, group
 * number, description, draw and rest counts, rank, availability and bonus counts, plus TermEntity
 * members.
 */
namespace Niku.Models.Data
{
	public interface GachaDataEntity : TermEntity, IdentifiableEntity
	{
		string name { get; set; }
		int amount { get; set; }
		int costType { get; set; }
		int cost { get; set; }
		int gachaType { get; set; }
		int effectType { get; set; }
		int priority { get; set; }
		int gachaGroupNumber { get; set; }
		string description { get; set; }
		int drawCount { get; set; }
		bool definedGold { get; set; }
		int rank { get; set; }
		/// <summary>
		/// isOneTimeHour is an int, while definedGold and isHiddenRate are bools, even though all
		/// three read as flags.
		/// </summary>
		int isOneTimeHour { get; set; }
		int availableCount { get; set; }
		int bonusDrawEachCount { get; set; }
		int gachaRestCount { get; set; }
		bool isHiddenRate { get; set; }
	}
}
