/*
 * Describes a login bonus image by icon, type and platform, with TermEntity members.
 */
namespace Niku.Models.Data
{
	public interface LoginBonusImageDataEntity : TermEntity, IdentifiableEntity
	{
		string icon { get; set; }
		int type { get; set; }
		int platform { get; set; }
	}
}
