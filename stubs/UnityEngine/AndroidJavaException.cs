// Stand-in for UnityEngine.AndroidJavaException: a Java exception raised through AndroidJavaObject.
namespace UnityEngine
{
	public class AndroidJavaException : System.Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}
}
