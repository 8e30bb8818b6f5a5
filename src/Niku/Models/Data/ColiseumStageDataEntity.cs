/*
 * Describes a coliseum stage: its coliseum and canvas ids, trap group, rope pattern, background
 * and two BGM codes, five info slots, two int flags and round gimmick ids.
 */
namespace Niku.Models.Data
{
	public interface ColiseumStageDataEntity : IdentifiableEntity
	{
		string name { get; set; }
		int coliseumId { get; set; }
		int canvasId { get; set; }
		int coliseumTrapGroupNumber { get; set; }
		int ropePatternType { get; set; }
		int backgroundId { get; set; }
		int bgmNormalCode { get; set; }
		int bgmKkdCode { get; set; }
		/// <summary>
		/// The five info slots are separate ints rather than a list. Adding a slot therefore means
		/// adding a member here and in every class that implements this interface.
		/// </summary>
		int coliseumInfoSlot1 { get; set; }
		int coliseumInfoSlot2 { get; set; }
		int coliseumInfoSlot3 { get; set; }
		int coliseumInfoSlot4 { get; set; }
		int coliseumInfoSlot5 { get; set; }
		/// <summary>
		/// isRarity5 and attributeUpFlag are typed as int, not bool, so they can hold values other
		/// than 0 and 1.
		/// </summary>
		int isRarity5 { get; set; }
		int attributeUpFlag { get; set; }
		/// <summary>
		/// roundGimmickMapIds is a single string despite its plural name, not a list of ids.
		/// </summary>
		string roundGimmickMapIds { get; set; }
	}
}
