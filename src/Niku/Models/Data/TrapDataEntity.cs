/*
 * IdentifiableEntity record giving a trap type, x and y positions, and a turn.
 */
namespace Niku.Models.Data
{
    public interface TrapDataEntity:IdentifiableEntity
    {
		int trapType{get;set;}
		int x{get;set;}
		int y{get;set;}
		int turn{get;set;}
    }
}
