/*
 * Gives, for one rarity, an amount and the resulting kajiba point subtotal.
 */
namespace Niku.Models.Data
{
	public interface GotKajibaPointDetailDataEntity
	{
		int rarity { get; set; }
		int amount { get; set; }
		int subtotalKajibaPoint { get; set; }
	}
}
