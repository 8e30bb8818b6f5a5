/*
 * IdentifiableEntity record tying a round gimmick to a turn and an action type, with five integer
 * values valueA to valueE.
 */
namespace Niku.Models.Data
{
    public interface RoundGimmickActionDataEntity:IdentifiableEntity
    {
		int roundGimmickId{get;set;}
		int turn{get;set;}
		int actionType{get;set;}
		int valueA{get;set;}
		int valueB{get;set;}
		int valueC{get;set;}
		int valueD{get;set;}
		int valueE{get;set;}
    }
}
