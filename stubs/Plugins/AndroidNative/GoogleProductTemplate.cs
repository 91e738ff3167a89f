// Stand-in for the Android Native plug-in: GoogleProductTemplate, the store details of one product.
public class GoogleProductTemplate
{
	public string SKU = string.Empty;
	public string Title = string.Empty;
	public string Description = string.Empty;
	public string LocalizedPrice = string.Empty;
	// Price in millionths of the currency unit, e.g. 990000 for 0.99.
	public long PriceAmountMicros = 0;
	public string PriceCurrencyCode = string.Empty;
}
