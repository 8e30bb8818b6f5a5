// Stand-in for Android's Java class com.unity3d.player.UnityPlayer (reached through AndroidJavaClass): the
// activity the game runs in.
namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static android.app.Activity currentActivity = new android.app.Activity();
	}
}
