/*
 * Describes a coliseum info entry that holds only a gimmick name besides its id.
 */
namespace Niku.Models.Data
{
	public interface ColiseumInfoDataEntity : IdentifiableEntity
	{
		string gimmickName { get; set; }
	}
}
