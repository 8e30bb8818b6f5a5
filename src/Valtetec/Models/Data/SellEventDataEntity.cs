using Niku.Models.Data;

namespace Valtetec.Models.Data
{
	/// <summary>
	/// Term of a hero sale event.
	/// </summary>
	public interface SellEventDataEntity : TermEntity, IdentifiableEntity
	{
	}
}
