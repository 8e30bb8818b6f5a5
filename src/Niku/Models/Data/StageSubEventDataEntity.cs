/*
 * IdentifiableEntity record linking a stage id to an integer type.
 */
namespace Niku.Models.Data
{
    public interface StageSubEventDataEntity:IdentifiableEntity
    {
		int stageId{get;set;}
		int type{get;set;}
    }
}
