using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response
{
	/// <summary>
	/// Reply to a co-op quest clear: the fields of a quest clear reply.
	/// </summary>
	public interface CoopQuestClearResponseEntity : QuestClearResponseEntity
	{
	}
}
