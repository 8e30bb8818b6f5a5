// Stand-in for the native checks of installed apps (iOS canOpenURL, the Android package manager): no other app
// is installed on this device, so no URL scheme can be opened and no package is found.
public static class UrlOpenHelper
{
	public static bool applicationCanOpenUrl(string url) { return false; }
}

public static class AndroidFunctionWrapper
{
	public static bool applicationInstalled(string packageName) { return false; }
}
