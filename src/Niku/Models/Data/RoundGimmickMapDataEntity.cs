/*
 * IdentifiableEntity record placing a round gimmick in a round at integer X and Y positions.
 */
namespace Niku.Models.Data
{
    public interface RoundGimmickMapDataEntity:IdentifiableEntity
    {
		int roundGimmickId{get;set;}
		int roundId{get;set;}
		int positionX{get;set;}
		int positionY{get;set;}
    }
}
