/*
 * Describes a canvas pattern entry as type, timing and position codes.
 */
namespace Niku.Models.Data
{
	public interface CanvasPatternDataEntity : IdentifiableEntity
	{
		int type { get; set; }
		int timing { get; set; }
		int position { get; set; }
	}
}
