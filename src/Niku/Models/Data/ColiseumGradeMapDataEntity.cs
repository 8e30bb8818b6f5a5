/*
 * Describes a named grade with a coliseumGradeGroupId and a point value.
 */
namespace Niku.Models.Data
{
	public interface ColiseumGradeMapDataEntity : IdentifiableEntity
	{
		string name { get; set; }
		int coliseumGradeGroupId { get; set; }
		int point { get; set; }
	}
}
