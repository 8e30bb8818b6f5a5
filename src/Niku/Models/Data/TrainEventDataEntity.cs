/*
 * IdentifiableEntity record with a start and end term and an integer rate.
 */
namespace Niku.Models.Data
{
    public interface TrainEventDataEntity:IdentifiableEntity, TermEntity
    {
		int rate{get;set;}
    }
}
