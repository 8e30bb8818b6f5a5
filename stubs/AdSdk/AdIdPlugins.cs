// Stand-in for the ad-attribution plugins: the conversion tracker (FoxPlugin) keeps the conversions it is
// given and sends nothing; the IDFA and Android advertising-id plugins hand out no id (the user is not tracked).
using System.Collections.Generic;

public static class FoxPlugin
{
	public static readonly List<KeyValuePair<string, string>> Conversions = new List<KeyValuePair<string, string>>();

	public static void sendConversion(string url, string adId) { Conversions.Add(new KeyValuePair<string, string>(url, adId)); }
}

public static class GetIdfaPlugin
{
	public static string GetIdfa() { return string.Empty; }
}

public static class GetAdvertisingID
{
	public static string GetAdId() { return string.Empty; }
}
