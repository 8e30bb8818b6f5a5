/*
 * Wraps a KajibaPointExchangeItemData with an exchange item map id, an exchange limit and an isNew
 * flag.
 */
namespace Niku.Models.Data
{
	public interface KajibaPointExchangeListDataEntity : IdentifiableEntity
	{
		KajibaPointExchangeItemData kajibaPointExchangeItem { get; set; }
		int exchangeItemMapId { get; set; }
		int exchangeLimit { get; set; }
		bool isNew { get; set; }
	}
}
