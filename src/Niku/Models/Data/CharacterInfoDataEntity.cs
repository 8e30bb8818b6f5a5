/*
 * Holds a character's name with power, height and weight, all stored as strings rather than
 * numbers.
 */
namespace Niku.Models.Data
{
	public interface CharacterInfoDataEntity : IdentifiableEntity
	{
		string name { get; set; }
		string power { get; set; }
		string height { get; set; }
		string weight { get; set; }
	}
}
