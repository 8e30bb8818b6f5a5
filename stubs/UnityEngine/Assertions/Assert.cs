// Stand-in for UnityEngine.Assertions: a failed assertion is logged as the engine does, and the code goes on.
namespace UnityEngine.Assertions
{
	public static class Assert
	{
		public static void IsTrue(bool condition) { if (!condition) Debug.LogError("Assertion failed. Value was False"); }
		public static void IsTrue(bool condition, string message) { if (!condition) Debug.LogError("Assertion failed. " + message); }
		public static void IsFalse(bool condition) { IsTrue(!condition); }
		public static void IsNotNull(object value) { IsTrue(value != null); }
		public static void IsNull(object value) { IsTrue(value == null); }
	}
}
