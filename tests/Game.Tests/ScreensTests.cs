using System;
using UnityEngine;
using Xunit;
using static Game.Tests.StartTests;

namespace Game.Tests
{
	public class ScreensTests
	{
		static ShieldManager shields { get { return Beltelio.Singleton<ShieldManager>.Instance; } }

		[Fact]
		public void WindowOpensOverThePageAndCloses()
		{
			var scenes = StartToTitle();
			bool closed = false;
			ButtonlessMessageWindowScene.Open("title", "body", () => closed = true);
			RunUntil(() => scenes.IsActive<ButtonlessMessageWindowScene>() && !scenes.isLoading);
			EngineLoop.RunFrames(30);

			var window = scenes.GetActiveScene<ButtonlessMessageWindowScene>();
			Assert.Same(window, scenes.currentWindowScene);
			Assert.IsType<TitlePageScene>(scenes.currentPageScene);
			Assert.True(shields.isEnableWindowBackShield);

			window.Close();
			RunUntil(() => closed);
			EngineLoop.RunFrames(30);
			Assert.False(scenes.IsActive<ButtonlessMessageWindowScene>());
			Assert.False(shields.isEnableWindowBackShield);
			Assert.Empty(EngineLoop.Exceptions);
		}
	}
}
