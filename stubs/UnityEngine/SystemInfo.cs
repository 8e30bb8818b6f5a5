// Stand-in for UnityEngine.SystemInfo: describes a plain Android phone.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string operatingSystem { get; set; } = "Android OS 6.0.1 / API-23";
		public static string deviceModel { get; set; } = "Generic Android";
		public static string deviceName { get; set; } = "android";
		public static string deviceUniqueIdentifier { get; set; } = "00000000000000000000000000000000";
		public static int systemMemorySize { get; set; } = 3072;
		public static int processorCount { get { return System.Environment.ProcessorCount; } }
	}
}
