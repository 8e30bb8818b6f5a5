/*
 * IdentifiableEntity story script entry: story number, timing and stage, a character with
 * position, action, face and effect, screen effect, cut-in and its action, balloon, bgm, se, serif
 * text, stage timing and background.
 */
namespace Niku.Models.Data
{
    public interface StoryDataEntity:IdentifiableEntity
    {
		int storyNumber{get;set;}
		int timing{get;set;}
		int stageId{get;set;}
		int characterInfoId{get;set;}
		int position{get;set;}
		int action{get;set;}
		int face{get;set;}
		int characterEffect{get;set;}
		int screenEffect{get;set;}
		int cutIn{get;set;}
		int cutInAction{get;set;}
		int balloon{get;set;}
		int bgm{get;set;}
		int se{get;set;}
		string serif{get;set;}
		int stageTiming{get;set;}
		int background{get;set;}
    }
}
