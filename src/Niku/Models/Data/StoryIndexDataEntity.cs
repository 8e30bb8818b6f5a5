/*
 * IdentifiableEntity record mapping a story number to a stage id and a stage timing.
 */
namespace Niku.Models.Data
{
    public interface StoryIndexDataEntity:IdentifiableEntity
    {
		int storyNumber{get;set;}
		int stageId{get;set;}
		int stageTiming{get;set;}
    }
}
