/*
 * IdentifiableEntity stage record: name, quest id and stage number, round count, attribute,
 * stamina, exp, player exp and money, background, unlock stage id, reward type codes for stage,
 * clear turn and no-continue, item drop rates, four drop weights for heal, attack, speed and count
 * items, and a comic id.
 */
namespace Niku.Models.Data
{
    public interface StageDataEntity:IdentifiableEntity
    {
		string name{get;set;}
		int questId{get;set;}
		int stageNo{get;set;}
		int roundNum{get;set;}
		int attribute{get;set;}
		int stamina{get;set;}
		int exp{get;set;}
		int playerExp{get;set;}
		int money{get;set;}
		int backgroundId{get;set;}
		int unlockStageId{get;set;}
		int stageRewardType{get;set;}
		int clearTurn{get;set;}
		int clearTurnRewardType{get;set;}
		int itemDorpRate{get;set;}
		int hpRatioItemRate{get;set;}
		int riskyHpItemDorpRate{get;set;}
		int healItemDropWeight{get;set;}
		int attackItemDropWeight{get;set;}
		int speedItemDropWeight{get;set;}
		int countItemDropWeight{get;set;}
		int noContinueRewardType{get;set;}
		int comicId{get;set;}
    }
}
