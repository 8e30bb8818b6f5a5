/*
 * Enumerates three outcome states. SUCCESS is the first member, so it is the enum's default value
 * 0, not NONE.
 */
namespace Niku.Common
{
	public enum FinishCondition
	{
		SUCCESS,
		ERROR,
		NONE,
	}
}
