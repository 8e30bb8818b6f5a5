using System.IO;
using System.Runtime.CompilerServices;

namespace Game.Tests
{
	static class DataFolder
	{
		/// <summary>Each test run keeps the engine's data folders and player prefs in a fresh folder of its own, so
		/// that neither an earlier run's saved player nor another run going on at the same time reaches it.</summary>
		[ModuleInitializer]
		internal static void UseAFreshFolder()
		{
			UnityEngine.Application.dataRoot = Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName());
		}
	}
}
