// Stand-in for the iOS share plugin: keeps the last share it is given (the service, the text, the URL, the
// image and the receiver of its result); no share sheet is shown, so no result is sent back.
public static class TALNEVEXUnityShareInterface
{
	public static string lastService { get; private set; }
	public static string lastText { get; private set; }
	public static string lastUrl { get; private set; }
	public static string lastImagePath { get; private set; }
	public static string lastCallbackObject { get; private set; }
	public static string lastCallbackMethod { get; private set; }

	static void Keep(string service, string text, string url, string imagePath, string callbackObject, string callbackMethod)
	{
		lastService = service; lastText = text; lastUrl = url; lastImagePath = imagePath;
		lastCallbackObject = callbackObject; lastCallbackMethod = callbackMethod;
	}

	public static void ShareFacebook(string text, string url, string imagePath, string callbackObject, string callbackMethod)
	{
		Keep("facebook", text, url, imagePath, callbackObject, callbackMethod);
	}

	public static void ShareTwitter(string text, string url, string imagePath, string callbackObject, string callbackMethod)
	{
		Keep("twitter", text, url, imagePath, callbackObject, callbackMethod);
	}
}
