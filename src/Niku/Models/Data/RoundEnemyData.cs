namespace Niku.Models.Data
{
	public partial class RoundEnemyData
	{
	}
}
