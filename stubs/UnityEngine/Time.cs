// Stand-in for UnityEngine.Time: EngineLoop advances it one frame at a time, at the target frame rate
// (60 frames a second unless Application.targetFrameRate says otherwise), scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		static float frameDelta;
		public static float deltaTime { get { return inFixedTimeStep ? fixedDeltaTime : frameDelta; } private set { frameDelta = value; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float timeSinceLevelLoad { get { return time; } }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get; internal set; }
		public static float fixedUnscaledDeltaTime { get { return fixedDeltaTime; } }
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		/// <summary>
		/// Returns deltaTime unsmoothed, while Unity averages it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static int captureFramerate { get; set; }
		public static bool inFixedTimeStep { get; internal set; }

		internal static void Advance()
		{
			float frame = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
			frameCount++;
			unscaledDeltaTime = frame;
			unscaledTime += frame;
			// Grows by the nominal frame length, not by wall-clock time as in Unity.
			realtimeSinceStartup += frame;
			deltaTime = frame * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = fixedTime = 0f;
			frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f;
		}
	}
}
