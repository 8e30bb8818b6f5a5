/*
 * Holds a loading message description with an int weight.
 */
namespace Niku.Models.Data
{
	public interface LoadingMessageDataEntity : IdentifiableEntity
	{
		string description { get; set; }
		int weight { get; set; }
	}
}
