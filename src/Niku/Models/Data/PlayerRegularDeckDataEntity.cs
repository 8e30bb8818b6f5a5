using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	/// <summary>
	/// Regular deck of the player.
	/// </summary>
	public interface PlayerRegularDeckDataEntity : PlayerDeckDataEntity
	{
	}
}
