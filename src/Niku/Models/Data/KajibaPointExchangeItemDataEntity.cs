/*
 * Describes an exchange item that costs kajibaPoint points: item type, id and amount, plus options
 * kept as a JSON string.
 */
namespace Niku.Models.Data
{
	public interface KajibaPointExchangeItemDataEntity : IdentifiableEntity
	{
		int itemType { get; set; }
		int kajibaPoint { get; set; }
		int itemId { get; set; }
		int itemAmount { get; set; }
		string itemOptJson { get; set; }
	}
}
