/*
 * Response shape with an integer actor group plus room id, room token and key strings.
 */
namespace Niku.Models.Data.Response
{
    public interface ColiseumMatchingResponseEntity
    {
		int actorGroup{get;set;}
		string roomId{get;set;}
		string roomToken{get;set;}
		string key{get;set;}
    }
}
