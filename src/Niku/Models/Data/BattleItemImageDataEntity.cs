/*
 * Describes image data tied to a battle item id, with an icon, serif text and targetQuestJson
 * stored as a raw string.
 */
namespace Niku.Models.Data
{
	public interface BattleItemImageDataEntity : TermEntity, IdentifiableEntity
	{
		int battleItemId { get; set; }
		string icon { get; set; }
		string serif { get; set; }
		string targetQuestJson { get; set; }
	}
}
