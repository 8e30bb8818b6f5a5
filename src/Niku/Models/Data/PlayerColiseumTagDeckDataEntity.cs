using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	/// <summary>
	/// Tag match deck of the player.
	/// </summary>
	public interface PlayerColiseumTagDeckDataEntity : PlayerDeckDataEntity
	{
	}
}
