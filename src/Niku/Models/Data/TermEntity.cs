/*
 * Shared pair of startAt and endAt DateTime values, mixed into records that have a term.
 */
namespace Niku.Models.Data
{
    public interface TermEntity
    {
		System.DateTime startAt{get;set;}
		System.DateTime endAt{get;set;}
    }
}
