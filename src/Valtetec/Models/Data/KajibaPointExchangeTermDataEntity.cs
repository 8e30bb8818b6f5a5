using Niku.Models.Data;

namespace Valtetec.Models.Data
{
	/// <summary>
	/// Term in which kajiba points can be exchanged.
	/// </summary>
	public interface KajibaPointExchangeTermDataEntity : TermEntity, IdentifiableEntity
	{
	}
}
