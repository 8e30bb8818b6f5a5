// Stand-in for UnityEngine.Application: an Android development build. Its data folders lie under the
// folder that the setting UNITY_DATA_PATH names (the system's temporary folder when unset).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string root;

		/// <summary>The folder that holds persistentDataPath, temporaryCachePath and the player prefs.</summary>
		public static string dataRoot
		{
			get
			{
				if (root == null)
				{
					root = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
					if (string.IsNullOrEmpty(root)) root = Path.Combine(Path.GetTempPath(), "game-data");
				}
				Directory.CreateDirectory(root);
				return root;
			}
			set { root = value; }
		}

		static string Sub(string name) { var p = Path.Combine(dataRoot, name); Directory.CreateDirectory(p); return p; }

		public static string persistentDataPath { get { return Sub("persistent"); } }
		public static string temporaryCachePath { get { return Sub("cache"); } }
		public static string dataPath { get { return Sub("data"); } }
		public static string streamingAssetsPath { get { return Sub("streaming"); } }

		/// <summary>
		/// Unity's Application.platform is read-only and reports the player that is running; in
		/// this stub it can be set, and isMobilePlatform follows whatever value is set.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		/// <summary>
		/// This stub always gives false, so code meant only for the editor never runs; in Unity
		/// this is true when running inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static bool isConsolePlatform { get { return false; } }
		public static bool isWebPlayer { get { return false; } }
		public static string version { get; set; } = "1.0.0";
		public static string unityVersion { get { return "5.6.0f1"; } }
		public static string productName { get; set; } = "Game";
		public static string companyName { get; set; } = "Company";
		public static string bundleIdentifier { get; set; } = "com.example.game";
		public static string identifier { get { return bundleIdentifier; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Japanese;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

		/// <summary>The URLs the program asked to open, in order; nothing is opened.</summary>
		public static readonly System.Collections.Generic.List<string> openedURLs = new System.Collections.Generic.List<string>();
		public static void OpenURL(string url) { openedURLs.Add(url); }

		public static bool isQuitting { get; private set; }
		/// <summary>
		/// In Unity, Quit ends the player. This stub only sets isQuitting and broadcasts
		/// OnApplicationQuit through EngineLoop, and the program keeps running afterwards.
		/// </summary>
		public static void Quit() { isQuitting = true; EngineLoop.Broadcast("OnApplicationQuit"); }

		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static event LogCallback logMessageReceivedThreaded;

		/// <summary>Echo the log to standard error.</summary>
		public static bool echoLog { get; set; }

		internal static void Log(LogType type, string message)
		{
			if (echoLog) Console.Error.WriteLine("[" + type + "] " + message);
			logMessageReceived?.Invoke(message, "", type);
			logMessageReceivedThreaded?.Invoke(message, "", type);
		}

		// Read only by the debug inspector, which prints them: the engine's enum values stand as their names.
		// No integrity check runs here, so the build never counts as genuine.
		public static string absoluteURL { get { return ""; } }
		public static string cloudProjectId { get { return ""; } }
		public static bool genuine { get { return false; } }
		public static bool genuineCheckAvailable { get { return false; } }
		public static string installMode { get { return "Unknown"; } }
		public static bool isShowingSplashScreen { get { return false; } }
		public static string sandboxType { get { return "Unknown"; } }
		public static string srcValue { get { return ""; } }
		public static string stackTraceLogType { get { return "ScriptOnly"; } }
		public static int streamedBytes { get { return 0; } }
		public static bool webSecurityEnabled { get { return false; } }
		public static string webSecurityHostUrl { get { return ""; } }

		/// <summary>Nothing is drawn, so the shot is a blank image of the screen's size, written under persistentDataPath.</summary>
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new Texture2D(Screen.width, Screen.height).EncodeToPNG());
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
		, OSXWebPlayer = 3, OSXDashboardPlayer = 4
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek,
		Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
		SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}
}
