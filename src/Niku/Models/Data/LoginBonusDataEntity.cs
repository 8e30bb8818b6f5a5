/*
 * Adds a message id to the RewardDataEntity members, under an int id.
 */
using Valtetec.Models.Data;
namespace Niku.Models.Data
{
	public interface LoginBonusDataEntity : IdentifiableEntity, RewardDataEntity
	{
		int messageId { get; set; }
	}
}
