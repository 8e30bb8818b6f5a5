/*
 * Response shape whose single ok property is a bool, not an int.
 */
namespace Niku.Models.Data.Response
{
    public interface PanelMissionAchieveResponseEntity
    {
		bool ok{get;set;}
    }
}
