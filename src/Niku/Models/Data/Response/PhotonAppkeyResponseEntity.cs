/*
 * Response shape with two string properties, appkey and token.
 */
namespace Niku.Models.Data.Response
{
    public interface PhotonAppkeyResponseEntity
    {
		string appkey{get;set;}
		string token{get;set;}
    }
}
