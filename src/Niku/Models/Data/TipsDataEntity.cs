/*
 * IdentifiableEntity tip with a description string and a start and end term.
 */
namespace Niku.Models.Data
{
    public interface TipsDataEntity:IdentifiableEntity, TermEntity
    {
		string description{get;set;}
    }
}
