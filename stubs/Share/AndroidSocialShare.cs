// Stand-in for the Android share plugin: keeps the last share it is given (the app's package, the text, the URL,
// the image); no app is started.
public static class AndroidSocialShare
{
	public static string lastPackage { get; private set; }
	public static string lastText { get; private set; }
	public static string lastUrl { get; private set; }
	public static string lastImagePath { get; private set; }

	public static void Share(string packageName, string text, string url, string imagePath)
	{
		lastPackage = packageName; lastText = text; lastUrl = url; lastImagePath = imagePath;
	}
}
