using Niku.Models.Data;

namespace Valtetec.Models.Data
{
	/// <summary>
	/// Term of the tower event.
	/// </summary>
	public interface TowerTermDataEntity : TermEntity, IdentifiableEntity
	{
	}
}
