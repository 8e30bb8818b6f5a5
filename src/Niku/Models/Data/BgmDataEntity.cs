/*
 * Describes a BGM entry by name, bgmId, volume, loop start and end points, and a bool loopType.
 */
namespace Niku.Models.Data
{
	public interface BgmDataEntity : IdentifiableEntity
	{
		string name { get; set; }
		int bgmId { get; set; }
		int volume { get; set; }
		int loopStartPoint { get; set; }
		int loopEndPoint { get; set; }
		bool loopType { get; set; }
	}
}
