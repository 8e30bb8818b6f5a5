namespace Niku.Models.Data
{
	public partial class RoundGimmickActionData
	{

	}
}
