using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	/// <summary>
	/// Solo coliseum deck of the player.
	/// </summary>
	public interface PlayerColiseumSingleDeckDataEntity : PlayerDeckDataEntity
	{
	}
}
