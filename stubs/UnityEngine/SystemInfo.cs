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

		// Read only by the debug inspector, which prints them: the engine's enum values stand as their names.
		public static string deviceType { get { return "Handheld"; } }
		/// <summary>
		/// These are fixed values whatever the machine, while Unity reads each one from the actual
		/// graphics device.
		/// </summary>
		public static int graphicsDeviceID { get { return 0; } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static string graphicsDeviceType { get { return "Null"; } }
		public static string graphicsDeviceVendor { get { return "None"; } }
		public static int graphicsDeviceVendorID { get { return 0; } }
		public static string graphicsDeviceVersion { get { return "NULL 1.0"; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static bool graphicsMultiThreaded { get { return false; } }
		public static int graphicsShaderLevel { get { return 0; } }
		public static int maxTextureSize { get { return 4096; } }
		public static string npotSupport { get { return "Full"; } }
		public static int processorFrequency { get { return 0; } }
		/// <summary>
		/// Gives the running process's architecture name, while Unity reports the processor's own
		/// description.
		/// </summary>
		public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int supportedRenderTargetCount { get { return 1; } }
		public static bool supports3DTextures { get { return false; } }
		/// <summary>
		/// Sensor, location and vibration support are always false here, while Unity reports what
		/// the device has.
		/// </summary>
		public static bool supportsAccelerometer { get { return false; } }
		public static bool supportsComputeShaders { get { return false; } }
		public static bool supportsGyroscope { get { return false; } }
		public static bool supportsImageEffects { get { return false; } }
		public static bool supportsInstancing { get { return false; } }
		public static bool supportsLocationService { get { return false; } }
		public static bool supportsRawShadowDepthSampling { get { return false; } }
		public static bool supportsRenderTextures { get { return false; } }
		public static bool supportsRenderToCubemap { get { return false; } }
		public static bool supportsShadows { get { return false; } }
		public static bool supportsSparseTextures { get { return false; } }
		public static bool supportsStencil { get { return false; } }
		public static bool supportsVibration { get { return false; } }
	}
}
