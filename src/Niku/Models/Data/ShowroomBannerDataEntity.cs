/*
 * IdentifiableEntity banner record with icon and link strings, and startAt and endAt declared
 * directly rather than through TermEntity.
 */
namespace Niku.Models.Data
{
    public interface ShowroomBannerDataEntity:IdentifiableEntity
    {
		string icon{get;set;}
		System.DateTime startAt{get;set;}
		System.DateTime endAt{get;set;}
		string link{get;set;}
    }
}
