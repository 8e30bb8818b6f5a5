// Stand-in for UnityEngine.Profiler: no profiler is attached; the memory figures are the .NET heap's.
namespace UnityEngine
{
	public static class Profiler
	{
		/// <summary>
		/// Setting this only stores the value; no profiling starts, unlike the engine.
		/// </summary>
		public static bool enabled { get; set; }
		public static bool enableBinaryLog { get; set; }
		public static string logFile { get; set; } = string.Empty;
		public static bool supported { get { return false; } }
		public static long usedHeapSize { get { return System.GC.GetTotalMemory(false); } }

		public static long GetMonoHeapSize() { return System.GC.GetGCMemoryInfo().HeapSizeBytes; }
		public static long GetMonoUsedSize() { return System.GC.GetTotalMemory(false); }
		public static long GetTotalAllocatedMemory() { return System.GC.GetTotalMemory(false); }
		public static long GetTotalReservedMemory() { return System.GC.GetGCMemoryInfo().TotalCommittedBytes; }
		public static long GetTotalUnusedReservedMemory() { return GetTotalReservedMemory() - GetTotalAllocatedMemory(); }
	}
}
