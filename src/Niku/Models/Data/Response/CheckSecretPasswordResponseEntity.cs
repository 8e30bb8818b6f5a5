/*
 * Response shape with one property, isRegistered, typed as int rather than bool.
 */
namespace Niku.Models.Data.Response
{
    public interface CheckSecretPasswordResponseEntity
    {
		int isRegistered{get;set;}
    }
}
