/*
 * Response shape holding one settable integer property named ok.
 */
namespace Niku.Models.Data.Response
{
    public interface GameLogResponseEntity
    {
		int ok{get;set;}
    }
}
