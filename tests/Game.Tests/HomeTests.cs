using System;
using System.Linq;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using UnityEngine;
using Valtetec.Service;
using Xunit;
using static Game.Tests.StartTests;

namespace Game.Tests
{
	/// <summary>The home part's jobs against the game's server stand-in: the login bonus and campaigns, the
	/// message box, missions, links, the player's name, the terms' web page, the push token and the reports.</summary>
	public class HomeTests
	{
		/// <summary>A new player signed up, with the version, master data and userinfo loaded as the title and login pages leave them.</summary>
		static SceneManager SignUp()
		{
			var scenes = StartToTitle();
			GameServerProcess.Start();
			bool done = false;
			var service = new SystemService();
			service.Version(version => service.Master(response => done = true, Fail), Fail);
			DataJobTests.RunUntil(() => done);
			SectionDataManager.instance.signupSectionData.username = "Tester";
			done = false;
			LoginManager.instance.StartSignupSequence(() => service.Userinfo(response => done = true, Fail), Fail);
			DataJobTests.RunUntil(() => done);
			return scenes;
		}

		static void Fail(ErrorData error) { Assert.Fail(error.ToString()); }

		/// <summary>Sends a request through the game's service and waits for its answer or its error.</summary>
		static ErrorData Call(Action<Action, Action<ErrorData>> send)
		{
			bool answered = false;
			ErrorData error = null;
			send(() => answered = true, e => error = e);
			DataJobTests.RunUntil(() => answered || error != null);
			return error;
		}

		static void Settle(SceneManager scenes, Func<bool> done)
		{
			DataJobTests.RunUntil(done);
			Taps.Settle();
		}

		[Fact]
		public void LoginBonusIsGivenOnceADayAsAPresentThatIsTakenOnce()
		{
			SignUp();
			var mypage = MypageServiceGenerated.New();
			LoginBonusResponse bonus = null;
			Assert.Null(Call((ok, fail) => SystemServiceGenerated.New().LoginBonusIfNeeded(r => { bonus = r; ok(); }, fail)));
			Assert.Equal(5001, bonus.loginBonusId);
			Assert.Equal(1, bonus.totalLoginDays);
			Assert.Equal(5002, bonus.nextLoginBonusId);
			// The same day asks no more.
			Assert.Null(Call((ok, fail) => SystemServiceGenerated.New().LoginBonusIfNeeded(r => { bonus = r; ok(); }, fail)));
			Assert.Null(bonus);

			MessageBoxResponse box = null;
			Assert.Null(Call((ok, fail) => mypage.MessageBox(r => { box = r; ok(); }, e => fail(e))));
			var present = Assert.Single(box.messages);
			Assert.Equal(1000, present.rewards[0].itemAmount);
			long money = PlayerDataManager.instance.playerData.money;
			Assert.Null(Call((ok, fail) => mypage.MessageBoxRead(present.id, r => ok(), e => fail(e))));
			Assert.Equal(money + 1000, PlayerDataManager.instance.playerData.money);
			// Taken already: refused, and nothing more is given.
			Assert.Equal(5003, Call((ok, fail) => mypage.MessageBoxRead(present.id, r => ok(), e => fail(e))).errorCode);
			Assert.Equal(money + 1000, PlayerDataManager.instance.playerData.money);
		}

		[Fact]
		public void EachOpenLoginCampaignCountsOnceADay()
		{
			SignUp();
			bool done = false;
			LoginCampaignData.GetLoginCampaignData(() => done = true);
			DataJobTests.RunUntil(() => done && PlayerLoginCampaignData.GetDataById(5002).count == 1);
			Assert.True(LoginBonusPageScene.hasLoginCampaign);
			Assert.Equal(new[] { 5001, 5002 }, LoginBonusPageScene.loginCampaignResponse.playerLoginCampaigns.Select(c => c.loginCampaignId).OrderBy(id => id));

			LoginCampaignResponse again = null;
			Assert.Null(Call((ok, fail) => SystemServiceGenerated.New().LoginCampaign("5001,5002,", r => { again = r; ok(); }, e => fail(e))));
			Assert.Empty(again.playerLoginCampaigns);
		}

		[Fact]
		public void MissionRewardIsTakenOnceAndOnlyOnceAchieved()
		{
			SignUp();
			var mypage = MypageServiceGenerated.New();
			Assert.Null(Call((ok, fail) => SystemServiceGenerated.New().LoginBonusIfNeeded(r => ok(), fail)));
			Assert.Null(Call((ok, fail) => mypage.Mission(1, r => ok(), e => fail(e))));
			Assert.Equal(PlayerMissionData.Status.Achieved, PlayerMissionData.GetDataByMissionId(5001, 0).statusEnum);
			Assert.Equal(PlayerMissionData.Status.Init, PlayerMissionData.GetDataByMissionId(5003, 0).statusEnum);

			long crystal = PlayerDataManager.instance.playerData.crystal;
			Assert.Null(Call((ok, fail) => mypage.MissionReward(1, 5001, r => ok(), e => fail(e))));
			Assert.Equal(crystal + 1, PlayerDataManager.instance.playerData.crystal);
			Assert.Equal(5006, Call((ok, fail) => mypage.MissionReward(1, 5001, r => ok(), e => fail(e))).errorCode);
			Assert.Equal(5005, Call((ok, fail) => mypage.MissionReward(1, 5003, r => ok(), e => fail(e))).errorCode);
			Assert.Equal(crystal + 1, PlayerDataManager.instance.playerData.crystal);
		}

		[Fact]
		public void SpentStaminaIsRemindedOnPauseAndRefilledInTheShopForOneHeroBallButNotWithNone()
		{
			NewPlayerToMyPage();
			Tap("MyPagePageScene.OnClickMenuButton");
			Tap("通知設定");
			Tap("Switch.OnClickButton:localNotificationSwitch");
			Tap("NotificationSettingPageScene.OnClickOkButton");
			Tap("OtherMenuPageScene.BackPageScene");
			// Stamina as a quest's start leaves it (quest/start's player); the app's pause schedules the refill reminder.
			var player = PlayerDataManager.instance.playerData;
			long crystal = player.crystal;
			player.stamina = 5;
			player.staminaUpdatedAt = Beltelio.Util.DateTimeUtil.Now;
			EngineLoop.Broadcast("OnApplicationPause", true);
			Assert.Contains(LocalNotificationManager.Requests.Values, r => r.message == "スタミナが全回復しましたよ！");

			Tap("FooterMenuPanel.OnClickButton:shopButton");
			Tap("スタミナ回復");
			Tap("O K");
			Assert.Contains("スタミナを回復しました", Taps.Describe());
			Assert.Equal(crystal - 1, PlayerDataManager.instance.playerData.crystal);
			Assert.True(PlayerDataManager.instance.playerData.isStaminaFull);
			Tap("O K");

			// With no hero ball left, the refill asks nothing of the server and offers the ball shop.
			player = PlayerDataManager.instance.playerData;
			player.stamina = 5;
			player.crystal = 0;
			Tap("スタミナ回復");
			Tap("O K");
			Assert.Contains("超人玉が足りません", Taps.Describe());
			Assert.False(PlayerDataManager.instance.playerData.isStaminaFull);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void AfterAQuestClearMyPageAsksForARatingThatReachesTheServerAndOffersTheStoresReviewPageOrTheFeedbackForm()
		{
			var scenes = NewPlayerToMyPage();
			Application.openedURLs.Clear();
			// A quest's clear hands its store review term to MyPage (BattleRewardGameResultPage); back on MyPage, Meat-kun
			// asks for a rating, which opens once his message is closed.
			MyPagePageScene.storeReviewTerm = 5001;
			Tap("MyPagePageScene.OnClickMenuButton");
			Tap("OtherMenuPageScene.BackPageScene");
			Tap("TutorialWindowScene.OnClickFukidashi");
			Assert.True(ReviewWindowScene.existsActive);
			// The fifth star: once the server has the rating (review_rate), the store's review page is offered.
			Tap("RatingIcon.OnClick:ratingList4");
			Tap("OK");
			Assert.Contains("ストアレビュー", Taps.Describe());
			Tap("応援する");
			Assert.Equal(Config.ReviewUrl, Assert.Single(Application.openedURLs));
			Tap("TutorialWindowScene.OnClickFukidashi");
			Assert.Equal(0, MyPagePageScene.storeReviewTerm);

			// A low rating on the next term offers the feedback form, the same window again, whose OK (the button the
			// rating's OK was) sends the typed message and closes it; Meat-kun thanks the player.
			MyPagePageScene.storeReviewTerm = 5001;
			Tap("MyPagePageScene.OnClickMenuButton");
			Tap("OtherMenuPageScene.BackPageScene");
			Tap("TutorialWindowScene.OnClickFukidashi");
			Tap("RatingIcon.OnClick:ratingList1");
			Tap("OK");
			Tap("意見を送る");
			Tap("input:feedBackInput=More stages, please");
			Tap("OK");
			Assert.False(ReviewWindowScene.existsActive);
			Assert.Contains("意見感謝", Taps.Describe());
			Tap("TutorialWindowScene.OnClickFukidashi");
			Assert.Equal(0, MyPagePageScene.storeReviewTerm);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void TheChatSettingsPlaceALineInASlotSwapTwoSlotsAndIgnoreALineAlreadyPlaced()
		{
			NewPlayerToMyPage();
			Tap("MyPagePageScene.OnClickMenuButton");
			Tap("セリフ設定");
			Assert.IsType<ChatSettingPageScene>(SceneManager.Instance.currentPageScene);
			Assert.Equal(new[] { 1, 5002, 5003, 5004 }, PlayerBattleSerifData.SettingBattleSerifIds);
			Tap("Thanks");
			Tap("chatGridIconList1");
			Tap("Go");
			Tap("chatGridIconList0");
			Tap("chatGridIconList3");
			Tap("ChatSettingPageScene.BackPageScene");
			Assert.Equal(new[] { 5004, 5001, 5003, 1 }, PlayerBattleSerifData.SettingBattleSerifIds);
			Assert.Equal(5004, PlayerBattleSerifData.MainBattleSerifId);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void TheUserAchievementsAskGooglePlayGamesSignInWhichIsRefused()
		{
			var scenes = NewPlayerToMyPage();
			Tap("MyPagePageScene.OnClickMenuButton");
			Tap("ユーザー達成");
			Tap("リーダーボード");
			Tap("実績");
			Assert.IsType<UserAchievementMenuPageScene>(scenes.currentPageScene);
			Assert.False(Social.localUser.authenticated);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void MyPagesBannerOpensAnExternalUrlOnlyOnceConfirmedAndTheWikiReportsItsPanelMission()
		{
			var scenes = NewPlayerToMyPage();
			Application.openedURLs.Clear();
			Tap("AbstractSwipeBannerButton.OnClickBanner:nextBanner");
			Tap("キャンセル");
			Assert.Empty(Application.openedURLs);
			Tap("AbstractSwipeBannerButton.OnClickBanner:nextBanner");
			Tap("OK");
			Assert.Equal("https://game-site.example/", Assert.Single(Application.openedURLs));

			// The other menu's wiki opens in the browser, once confirmed, and clears the first panel's wiki mission:
			// back on MyPage, its reward page opens.
			Tap("MyPagePageScene.OnClickMenuButton");
			Tap("攻略Wiki");
			Tap("OK");
			Assert.Equal(2, Application.openedURLs.Count);
			Tap("OtherMenuPageScene.BackPageScene");
			Assert.IsType<PanelMissionRewardPageScene>(scenes.currentPageScene);
			// Its stamp, then the message box, where the mission's reward waits; the wiki once more gives none.
			Tap("wait:TutorialWindowScene");
			Tap("TutorialWindowScene.OnClickFukidashi");
			Assert.IsType<MessageBoxPageScene>(scenes.currentPageScene);
			Tap("Challenge reward");
			Tap("受け取る");
			Tap("FooterMenuPanel.OnClickButton:mypageButton");
			Tap("MyPagePageScene.OnClickMenuButton");
			Tap("攻略Wiki");
			Tap("OK");
			Tap("OtherMenuPageScene.BackPageScene");
			Assert.IsType<MyPagePageScene>(scenes.currentPageScene);
			Tap("MyPagePageScene.OnClickMessageBoxButton");
			Assert.Single(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == "Challenge reward");
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void TheOtherMenusTermsOpenInTheWebViewOnTheServersPage()
		{
			var scenes = NewPlayerToMyPage();
			Tap("MyPagePageScene.OnClickMenuButton");
			Tap("利用規約等");
			Tap("利用規約");
			Assert.IsType<WebViewPageScene>(scenes.currentPageScene);
			Assert.Equal(Config.GameServerUrl + "web/agreement_message", UnityEngine.Object.FindObjectOfType<WebViewObject>().GetCurrentUrl());
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void PushTokenAndTheClientsErrorReportReachTheServer()
		{
			SignUp();
			// The push stand-in hands out a token once BaseScene registers; sign-in's data load sends it.
			Assert.False(string.IsNullOrEmpty(BaseScene.pushToken));
			Assert.Null(Call((ok, fail) => new SystemService().SaveToken(BaseScene.pushToken, ok, fail)));
			var service = SystemServiceGenerated.New();
			Assert.Null(Call((ok, fail) => service.ClientError("NullReferenceException at MyPage", r => ok(), e => fail(e))));
		}

		static bool Shows(string text) { return UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.text == text); }

		static bool HasButton(string text) { return UnityEngine.Object.FindObjectsOfType<Button>().Any(b => b.labelText == text); }

		[Fact]
		public void TheLoginBonusPageOpensOnTheDaysFirstLoginOnly()
		{
			NewPlayerToMyPage();
			Assert.Equal(1, PlayerLoginCampaignData.GetDataById(5002).count);

			// The same player starting again the same day: MyPage opens no bonus page.
			var pages = new System.Collections.Generic.List<string>();
			var scenes = StartToTitle(pages);
			Tap("TitlePageScene.OnClickTapToStart");
			Assert.IsType<MyPagePageScene>(scenes.currentPageScene);
			Assert.DoesNotContain("LoginBonusPageScene", pages);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void FromMyPageTheMessageBoxTakesEachPresentOnceAndRemovesATakenOne()
		{
			var scenes = NewPlayerToMyPage();
			var player = PlayerDataManager.instance.playerData;
			long money = player.money, crystal = player.crystal;
			Tap("MyPagePageScene.OnClickMessageBoxButton");
			Tap("Login bonus");
			Tap("受け取る");
			Tap("Welcome day 1");
			Tap("受け取る");
			Assert.Equal(money + 1000, PlayerDataManager.instance.playerData.money);
			Assert.Equal(crystal + 1, PlayerDataManager.instance.playerData.crystal);

			// A taken present opens only its removal.
			Tap("Login bonus");
			Assert.False(HasButton("受け取る"));
			Tap("削除");
			Assert.IsType<MessageBoxPageScene>(scenes.currentPageScene);
			Assert.False(Shows("Login bonus"));
			Assert.True(Shows("Welcome day 1"));
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void MyPagesBannerOpensTheMissionListWhereEachRewardIsTakenOnce()
		{
			var scenes = NewPlayerToMyPage();
			var player = PlayerDataManager.instance.playerData;
			long money = player.money, crystal = player.crystal;
			Tap("AbstractSwipeBannerButton.OnClickBanner:currentBanner");
			Assert.IsType<MissionListPageScene>(scenes.currentPageScene);
			Tap("Log in");
			Tap("受け取る");
			Tap("Reach rank 1");
			Tap("受け取る");
			Assert.Equal(crystal + 1, PlayerDataManager.instance.playerData.crystal);
			Assert.Equal(money + 300, PlayerDataManager.instance.playerData.money);

			// Among the received ones, a taken reward only closes.
			Tap("MissionListPageScene.OnClickToggleButton");
			Tap("Log in");
			Assert.False(HasButton("受け取る"));
			Tap("閉じる");
			Assert.Equal(crystal + 1, PlayerDataManager.instance.playerData.crystal);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void TheOtherMenusSettingsAreKeptAndABlankNameIsRefused()
		{
			var scenes = NewPlayerToMyPage();
			Tap("MyPagePageScene.OnClickMenuButton");
			Assert.IsType<OtherMenuPageScene>(scenes.currentPageScene);
			Tap("各種設定");
			Tap("Switch.OnClickButton:bgmSwitch");
			Tap("SettingPageScene.OnClickOkButton");
			Assert.False(SettingsManager.instance.bgmEnable);
			Tap("通知設定");
			Tap("Switch.OnClickButton:localNotificationSwitch");
			Tap("NotificationSettingPageScene.OnClickOkButton");
			Assert.True(SettingsManager.instance.localNotificationEnable);
			Assert.IsType<OtherMenuPageScene>(scenes.currentPageScene);

			string name = PlayerDataManager.instance.playerData.name;
			Tap("プレイヤー名変更");
			Tap("input:nameInput=   ");
			// As the field's change event calls it: a blank name leaves OK disabled, and if sent anyway, the server refuses it.
			var edit = (UserNameEditPageScene)scenes.currentPageScene;
			edit.OnChangeValue();
			Assert.False(Get<UIButton>(edit, "okButton").isEnabled);
			Tap("UserNameEditPageScene.OnClickOkButton");
			Assert.Equal(name, PlayerDataManager.instance.playerData.name);
			Assert.IsType<UserNameEditPageScene>(scenes.currentPageScene);
			Tap("input:nameInput=Renamed");
			Tap("UserNameEditPageScene.OnClickOkButton");
			Tap("OK");
			Assert.Equal("Renamed", PlayerDataManager.instance.playerData.name);
			Assert.IsType<OtherMenuPageScene>(scenes.currentPageScene);
		}

		static T Get<T>(object target, string field)
		{
			var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;
			var type = target.GetType();
			while (type.GetField(field, flags) == null) type = type.BaseType;
			return (T)type.GetField(field, flags).GetValue(target);
		}
	}
}
