// Stand-in for UnityEngine.AndroidJavaClass: a Java class reached by name for its static members (see AndroidJavaObject).
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(FindClass(className), true, null) { }
	}
}
