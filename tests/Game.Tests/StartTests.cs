using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class StartTests
	{
		/// <summary>Loads the first scene afresh and runs frames until the title page stands. The game's
		/// singletons initialise once a process, as in the app, so each test lets them initialise again.</summary>
		internal static SceneManager StartToTitle(List<string> pages = null)
		{
			EngineLoop.Reset();
			foreach (var t in typeof(SceneManager).Assembly.GetTypes())
				if (t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(Beltelio.Singleton<>))
					t.BaseType.GetField("isInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			FirstScene.Print = _ => { };
			FirstScene.Load();
			var scenes = SceneManager.Instance;
			if (pages != null) scenes.onFinishChangePageScene += () => pages.Add(scenes.currentPageScene.GetType().Name);
			RunUntil(() => scenes.currentPageScene is TitlePageScene && !scenes.isLoading);
			return scenes;
		}

		internal static void RunUntil(Func<bool> done)
		{
			for (int i = 0; i < 1000 && !done(); i++) EngineLoop.RunFrame();
			Assert.True(done());
		}

		[Fact]
		public void StartGoesFromBaseSceneThroughSplashToTitle()
		{
			var pages = new List<string>();
			var scenes = StartToTitle(pages);

			Assert.IsType<LaunchGroupScene>(scenes.currentGroupScene);
			Assert.Equal(new[] { "SplashPageScene", "TitlePageScene" }, pages.Distinct());
			Assert.True(scenes.IsActive<BaseScene>());
			Assert.Empty(EngineLoop.Exceptions);
		}
	}
}
