// Stand-in for Android's Java class android.content.pm.PackageManager: no other app is installed, so no
// package has a launch intent.
namespace android.content.pm
{
	public class PackageManager
	{
		public Intent getLaunchIntentForPackage(string packageName) { return null; }
	}
}
