// Stand-in for the billing plugin's purchase record: the signed receipt and its signature.
public class PurchasedItemData
{
	public string encodedReceipt { get; set; }
	public string signature { get; set; }
}
