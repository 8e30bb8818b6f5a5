// Stand-in for the billing plugin's store item details.
public class StoreItemDetailData
{
	public StoreItemDetailData(string productId, string priceCurrencyCode)
	{
		this.productId = productId;
		this.priceCurrencyCode = priceCurrencyCode;
	}

	public string productId { get; private set; }
	public string priceCurrencyCode { get; private set; }
}
