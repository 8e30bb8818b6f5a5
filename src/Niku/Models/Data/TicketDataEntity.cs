/*
 * IdentifiableEntity ticket record with a name and a quest id.
 */
namespace Niku.Models.Data
{
    public interface TicketDataEntity:IdentifiableEntity
    {
		string name{get;set;}
		int questId{get;set;}
    }
}
