namespace Niku.Models.Data.Response
{
	/// <summary>
	/// Master data reply; its tables are read through MasterData.
	/// </summary>
	public interface MasterDataResponseEntity
	{
	}
}
