/*
 * Maps a grade id to a reward of medalAmount units of medalId.
 */
namespace Niku.Models.Data
{
	public interface ColiseumGradeRewardDataEntity : IdentifiableEntity
	{
		int gradeId { get; set; }
		int medalId { get; set; }
		int medalAmount { get; set; }
	}
}
