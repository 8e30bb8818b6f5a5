/*
 * Drives the game's scene, loading and shield managers frame by frame from the title screen,
 * checking how windows, pages and groups open, stack, stay cached or unload, and when shields go
 * up and down. Each test except the tween one begins with StartToTitle, imported statically from
 * StartTests together with its RunUntil, which fails after 1000 frames. Scene calls only start
 * work, so the tests wait until the target scene is current and no load remains, then run 30 more
 * frames before asserting. Most tests end by checking that the engine loop caught no exceptions.
 */
using System;
using UnityEngine;
using Xunit;
using static Game.Tests.StartTests;

namespace Game.Tests
{
	public class ScreensTests
	{
		/// <summary>
		/// Read afresh on every access, so each test sees whatever instance the singleton holds
		/// after StartToTitle has reset singleton initialisation.
		/// </summary>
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
			// The window-back shield stays up while a window is open; it must be down once the
			// window has closed.
			Assert.True(shields.isEnableWindowBackShield);

			window.Close();
			RunUntil(() => closed);
			EngineLoop.RunFrames(30);
			// A window's default cache kind keeps it, hidden, until the group changes.
			Assert.False(scenes.IsActive<ButtonlessMessageWindowScene>());
			// The closed window is the same object still held by the scene manager, only inactive.
			Assert.Same(window, scenes.GetScene<ButtonlessMessageWindowScene>());
			Assert.False(shields.isEnableWindowBackShield);
			Assert.Empty(EngineLoop.Exceptions);
		}

		/// <summary>
		/// Opens a buttonless window with no close callback, then sets its cache kind before
		/// closing it, so the removal follows that kind; the window is returned so the caller can
		/// check whether it was destroyed.
		/// </summary>
		static ButtonlessMessageWindowScene OpenAndClose(SceneManager scenes, Beltelio.Scene.SceneRootBase.CacheType cacheType)
		{
			ButtonlessMessageWindowScene.Open("title", "body");
			RunUntil(() => scenes.IsActive<ButtonlessMessageWindowScene>() && !scenes.isLoading);
			var window = scenes.GetActiveScene<ButtonlessMessageWindowScene>();
			window.cacheType = cacheType;
			EngineLoop.RunFrames(30);
			window.Close();
			EngineLoop.RunFrames(30);
			return window;
		}

		[Fact]
		public void ATransitionShownAgainWhileItsShieldFadesOutLeavesNoShieldUp()
		{
			StartToTitle();
			var loading = Beltelio.Singleton<LoadingManager>.Instance;
			loading.ShowTransitionLoading();
			EngineLoop.RunFrames(30);
			// Only one frame passes before the next show, so that show lands while the first hide
			// is still taking the shield down.
			loading.HideTransitionLoading();
			EngineLoop.RunFrames(1);
			loading.ShowTransitionLoading();
			EngineLoop.RunFrames(30);
			Assert.True(shields.isEnableAnyShield);
			loading.HideTransitionLoading();
			EngineLoop.RunFrames(30);
			Assert.False(shields.isEnableAnyShield);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void CacheKindDecidesWhetherARemovedSceneIsKeptOrUnloaded()
		{
			var scenes = StartToTitle();
			// None: closing unloads the window.
			var window = OpenAndClose(scenes, Beltelio.Scene.SceneRootBase.CacheType.None);
			Assert.Null(scenes.GetScene<ButtonlessMessageWindowScene>());
			// Unity's overloaded == reports a destroyed object as null, while the C# reference
			// itself stays non-null, so Assert.Null could not be used here.
			Assert.True(window == null);

			// Always: kept through a group change, which unloads the pages kept until then.
			window = OpenAndClose(scenes, Beltelio.Scene.SceneRootBase.CacheType.Always);
			var title = scenes.currentPageScene;
			// Going back to the launch group restarts at the splash page, the first page
			// StartTests sees that group load.
			scenes.ChangeGroupScene<LaunchGroupScene>();
			RunUntil(() => scenes.currentPageScene is SplashPageScene && !scenes.isLoading);
			EngineLoop.RunFrames(5);
			Assert.Same(window, scenes.GetScene<ButtonlessMessageWindowScene>());
			Assert.False(window.gameObject.activeSelf);
			Assert.Null(scenes.GetScene<TitlePageScene>());
			// The title page kept before the group change is destroyed, again seen through Unity's
			// == null.
			Assert.True(title == null);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void PageChangeStacksThePageAndBackReturns()
		{
			var scenes = StartToTitle();
			var title = (TitlePageScene)scenes.currentPageScene;
			// Depth is taken before the change, so it must be one higher on the new page and equal
			// again after back.
			int depth = scenes.pageSceneStack.Count;
			title.ChangePageSceneWithPageBlackOut<AboutTransferPageScene>();
			RunUntil(() => scenes.currentPageScene is AboutTransferPageScene && !scenes.isLoading);
			EngineLoop.RunFrames(30);

			// The page joins the running group; the old page is kept hidden, and the shield is down.
			Assert.IsType<LaunchGroupScene>(scenes.currentGroupScene);
			Assert.False(title.gameObject.activeSelf);
			Assert.Equal(depth + 1, scenes.pageSceneStack.Count);
			Assert.False(shields.isEnableAnyShield);

			scenes.currentPageScene.OnPressBackKey();
			RunUntil(() => scenes.currentPageScene is TitlePageScene && !scenes.isLoading);
			EngineLoop.RunFrames(30);
			Assert.Same(title, scenes.currentPageScene);
			Assert.True(title.gameObject.activeSelf);
			Assert.False(scenes.IsActive<AboutTransferPageScene>());
			Assert.Equal(depth, scenes.pageSceneStack.Count);
			Assert.False(shields.isEnableAnyShield);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void JumpLoadsThePagesGroupAndItsCommonScene()
		{
			var scenes = StartToTitle();
			scenes.JumpPageSceneWithBlackOut<AboutTransferPageScene>();
			RunUntil(() => scenes.currentPageScene is AboutTransferPageScene && !scenes.isLoading);
			EngineLoop.RunFrames(30);

			// Unlike a page change, which stays in the running group, a jump loads the page's own
			// group and the shared common scene.
			Assert.IsType<MyPageGroupScene>(scenes.currentGroupScene);
			Assert.True(scenes.IsActive<CommonScene>());
			Assert.Null(scenes.GetScene<TitlePageScene>());
			Assert.Null(scenes.jumpTargetPageSceneType);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void ShieldsNestAndCoverSceneLoading()
		{
			var scenes = StartToTitle();
			shields.ShowBlackPageShield();
			shields.ShowBlackPageShield();
			// Two shows and one hide leave a shield up, so shows nest and each needs its own hide.
			shields.HideBlackPageShield();
			EngineLoop.RunFrames(30);
			Assert.True(shields.isEnableAnyShieldExcludeWindowBack);
			shields.HideBlackPageShield();
			EngineLoop.RunFrames(30);
			Assert.False(shields.isEnableAnyShield);

			// Loading a scene raises the clear shield until the load is done.
			ButtonlessMessageWindowScene.Open("title", "body");
			// Checked with no frame run, so opening a window raises the clear shield at once.
			Assert.True(shields.isEnableAnyShieldExcludeWindowBack);
			RunUntil(() => !scenes.isLoading);
			EngineLoop.RunFrames(30);
			Assert.False(shields.isEnableAnyShieldExcludeWindowBack);
			Assert.True(shields.isEnableWindowBackShield);
			Assert.Empty(EngineLoop.Exceptions);
		}

		// A window asked for while another is open waits, and then opens as its own kind, with its own
		// second body.
		[Fact]
		public void AWindowQueuedBehindAnotherOpensAsItsOwnKind()
		{
			var scenes = StartToTitle();
			MessageWindowScene.Open("first", "body");
			RunUntil(() => scenes.IsActive<MessageWindowScene>() && !scenes.isLoading);
			OpeReserveClearWindowScene.Open("title", "body", "second body", "footer");
			EngineLoop.RunFrames(30);
			// The second window waits while the first is open and is still inactive after 30
			// frames.
			Assert.False(scenes.IsActive<OpeReserveClearWindowScene>());

			scenes.GetActiveScene<MessageWindowScene>().Close();
			RunUntil(() => scenes.IsActive<OpeReserveClearWindowScene>() && !scenes.isLoading);
			// The private label field is read by reflection; its text shows the queued window kept
			// the arguments it was given.
			var body2 = typeof(OpeReserveClearWindowScene).GetField("body2", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			Assert.Equal("second body", ((UILabel)body2.GetValue(scenes.GetActiveScene<OpeReserveClearWindowScene>())).text);
			Assert.Empty(EngineLoop.Exceptions);
		}

		// A scale tween started over one still running ends that one with its own callback, then starts
		// from its own start scale; the new callback waits for its own end.
		[Fact]
		public void ARestartedScaleTweenStartsFromItsOwnScaleAndCallsEachCallbackAtItsOwnEnd()
		{
			EngineLoop.Reset();
			var motion = new GameObject("motion").AddComponent<MotionObject>();
			var ended = new System.Collections.Generic.List<string>();
			motion.Scaling(0f, 1f, 1f, () => ended.Add("first"));
			EngineLoop.RunFrames(2);
			// Starting over a running tween calls the first callback at once, and the scale is
			// back at the new start of 0 before any frame runs.
			motion.Scaling(0f, 2f, 0.1f, () => ended.Add("second"));
			Assert.Equal(new[] { "first" }, ended);
			Assert.Equal(0f, motion.transform.localScale.x);
			// The 30 frames that follow carry the 0.1-second tween to its end, which alone fires
			// the second callback.
			EngineLoop.RunFrames(30);
			Assert.Equal(new[] { "first", "second" }, ended);
		}
	}
}
