/*
 * Describes a named step gacha with a type, a loop count and TermEntity members.
 */
namespace Niku.Models.Data
{
	public interface GachaStepDataEntity : TermEntity, IdentifiableEntity
	{
		string name { get; set; }
		int type { get; set; }
		int loopCount { get; set; }
	}
}
