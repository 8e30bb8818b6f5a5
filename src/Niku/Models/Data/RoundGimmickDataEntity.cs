/*
 * IdentifiableEntity record with an integer type code and a name string.
 */
namespace Niku.Models.Data
{
    public interface RoundGimmickDataEntity:IdentifiableEntity
    {
		int type{get;set;}
		string name{get;set;}
    }
}
