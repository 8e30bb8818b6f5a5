/*
 * IdentifiableEntity record linking a quest id and a stage id to a url string.
 */
namespace Niku.Models.Data
{
    public interface WikiLinkDataEntity:IdentifiableEntity
    {
		int questId{get;set;}
		int stageId{get;set;}
		string url{get;set;}
    }
}
