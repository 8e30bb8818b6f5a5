/*
 * Describes an error by name and message, with an action type taken from ErrorData.ActionType.
 */
namespace Niku.Models.Data
{
	public interface ErrorDataEntity : IdentifiableEntity
	{
		string name { get; set; }
		ErrorData.ActionType actionType { get; set; }
		string message { get; set; }
	}
}
