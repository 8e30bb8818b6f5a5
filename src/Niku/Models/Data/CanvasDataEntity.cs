/*
 * Describes a canvas: name and type, friction and knockback friction, gimmick type and value,
 * image number and pattern type, all as ints except the name.
 */
namespace Niku.Models.Data
{
	public interface CanvasDataEntity : IdentifiableEntity
	{
		string name { get; set; }
		int type { get; set; }
		int friction { get; set; }
		int knockbackFriction { get; set; }
		int gimmickType { get; set; }
		int gimmickValue { get; set; }
		int imageNumber { get; set; }
		int patternType { get; set; }
	}
}
