/*
 * Response shape with an integer tick and a databaseTime kept as a string.
 */
namespace Niku.Models.Data.Response
{
    public interface PingResponseEntity
    {
		int tick{get;set;}
		string databaseTime{get;set;}
    }
}
