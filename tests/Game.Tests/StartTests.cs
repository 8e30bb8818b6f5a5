using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Niku.Models.Data;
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
			// So do the managers kept by SingletonComponentContainer, whose objects the reset has destroyed, and the
			// message window and the system dialog, whose opening or close an earlier test may have cut short.
			((System.Collections.IDictionary)typeof(SingletonComponentContainer).GetField("container", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
			typeof(MessageWindowScene).GetProperty("isActivating").SetValue(null, false);
			typeof(SystemMessageManager).GetField("isDialogOpened", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			FirstScene.Print = _ => { };
			FirstScene.Load();
			var scenes = SceneManager.Instance;
			if (pages != null) scenes.onFinishChangePageScene += () => pages.Add(scenes.currentPageScene.GetType().Name);
			RunUntil(() => scenes.currentPageScene is TitlePageScene && !scenes.isLoading);
			return scenes;
		}

		/// <summary>The taps of a new player with the tutorial skip, from the title to MyPage (as the README's first run).</summary>
		internal static readonly string[] NewPlayerTaps = { "TitleDebugPanel.OnClickTutorialSkipButton", "バトル&ガチャ", "はい",
			"TitlePageScene.OnClickTapToStart", "AgreementWindowScene.OnClickYes", "RegisterPageScene.OnClickNicknameLabel:nicknameLabels1",
			"RegisterPageScene.OnClickOkButton", "O K", "LoginBonusWindowScene.Close", "LoginBonusWindowScene.Close", "LoginBonusWindowScene.Close",
			"PanelChallengePageScene.BackPageScene", "NewsWindowScene.OnClickCloseButton" };

		/// <summary>A new player (no game token) from BaseScene, with the title's tutorial skip, through sign-up to MyPage,
		/// by the start's own taps; the game's server stand-in runs.</summary>
		internal static SceneManager NewPlayerToMyPage()
		{
			PlayerPrefs.DeleteAll();
			GameServerProcess.Start();
			var scenes = StartToTitle();
			foreach (var tap in NewPlayerTaps) Tap(tap);
			// MyPage hands on to the login bonus windows and the meat challenge, whose back comes to MyPage and its news window.
			Assert.IsType<MyPagePageScene>(scenes.currentPageScene);
			return scenes;
		}

		/// <summary>Sends one of the start's taps (see Taps) and runs frames until the screen settles.</summary>
		internal static void Tap(string tap)
		{
			Assert.True(Taps.Tap(tap), tap);
			Taps.Settle();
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

		[Fact]
		public void NewPlayerWithTheTutorialSkipSignsUpAndReachesMyPageWithTheirNameRankAndStamina()
		{
			var scenes = NewPlayerToMyPage();

			// The name chosen from the nickname list is the one userinfo gives back; the header shows rank and stamina.
			Assert.IsType<MyPageGroupScene>(scenes.currentGroupScene);
			Assert.Contains(PlayerDataManager.instance.playerData.name, Enumerable.Range(1, 6).Select(id => NicknameListData.GetDataById(id).nickname));
			var header = UnityEngine.Object.FindObjectOfType<HeaderStatusPanel>().GetComponentsInChildren<UILabel>().ToDictionary(l => l.name, l => l.text);
			Assert.Equal("1", header["rankLabel"]);
			Assert.Equal("10", header["currentStaminaLabel"]);
			Assert.Equal("/10", header["maxStaminaLabel"]);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void ABlankNameIsRefusedByCheckNameAndNoConfirmationOpens()
		{
			PlayerPrefs.DeleteAll();
			GameServerProcess.Start();
			var scenes = StartToTitle();
			foreach (var tap in NewPlayerTaps.Take(5)) Tap(tap);
			DataJobTests.RunUntil(() => scenes.currentPageScene is RegisterPageScene && !scenes.isLoading);

			// The player empties the name field down to a space and taps OK.
			Tap("input:nameInput= ");
			Tap("RegisterPageScene.OnClickOkButton");

			Assert.IsType<RegisterPageScene>(scenes.currentPageScene);
			Assert.False(scenes.IsActive<MessageWindowScene>());
			Assert.False(ApplicationLogic.instance.hasGameToken);
		}
	}
}
