// Stand-in for Android's Java class android.app.Activity: the game's activity. It keeps the intent that
// started the app (its data is the URL that the setting ANDROID_INTENT_DATA names, as when a link opens the
// app; none when unset) and the intents it is asked to start; no other app is installed, so an intent for
// another package finds no activity, and one without a package goes to the system (a browser for a URL).
using System.Collections.Generic;

namespace android.app
{
	public class Activity
	{
		public android.content.Intent intent = new android.content.Intent("android.intent.action.MAIN")
			.setData(System.Environment.GetEnvironmentVariable("ANDROID_INTENT_DATA") is string url ? android.net.Uri.parse(url) : null);
		public static readonly List<android.content.Intent> startedIntents = new List<android.content.Intent>();

		public android.content.Intent getIntent() { return intent; }

		public android.content.pm.PackageManager getPackageManager() { return new android.content.pm.PackageManager(); }

		public void startActivity(android.content.Intent intent)
		{
			if (intent.package != null)
				throw new UnityEngine.AndroidJavaException("android.content.ActivityNotFoundException: No Activity found to handle Intent { act=" + intent.action + " pkg=" + intent.package + " }");
			startedIntents.Add(intent);
		}
	}
}
