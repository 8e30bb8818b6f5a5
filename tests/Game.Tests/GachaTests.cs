using System.Linq;
using Newtonsoft.Json;
using Niku.Models.Data;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Gacha, shop and exchanges from MyPage, by the start's taps as the README's runs send them.</summary>
	public class GachaTests
	{
		static PlayerNormalData player { get { return PlayerDataManager.instance.playerData; } }

		static void Send(params string[] taps) { foreach (var tap in taps) StartTests.Tap(tap); }

		[Fact]
		public void SpecialGachaDrawsThroughTheAnimationAndResultAndTakesItsCrystal()
		{
			var scenes = StartTests.NewPlayerToMyPage();
			int heroes = PlayerHeroData.GetDataList().Count;
			Send("FooterMenuPanel.OnClickButton:gachaButton", "GachaBanner.OnClickBanner", "SpecialGachaPageScene.OnClickGachaButton",
				"flick:0,-150:gachaFirstAnimation", "wait:NewHeroWindowScene", "NewHeroWindowScene.TapScreen", "wait:HeroDetailPageScene");

			// The result shows the hero drawn: one more in the box, and 12 of the 30 crystals spent.
			var drawn = SectionDataManager.instance.gachaSectionData.gachaDrawResponse.heros.Single();
			Assert.IsType<HeroDetailPageScene>(scenes.currentPageScene);
			Assert.Equal(drawn.id, HeroDetailPageScene.heroDetailPageData.playerHeroData.id);
			Assert.Equal(heroes + 1, PlayerHeroData.GetDataList().Count);
			Assert.Equal(18, player.crystal);
			Send("HeroDetailPageScene.OnPressBackKey", "KajibaPointWindowScene.OnOKButtonClick");
			Assert.IsType<GachaMenuPageScene>(scenes.currentPageScene);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void SpecialGachaDrawsWhileTheCrystalPaysWithinItsRestCount()
		{
			EngineLoop.Reset();
			var gacha = new GachaSectionData { gachaData = JsonConvert.DeserializeObject<GachaData>("{\"id\":1,\"gacha_type\":2,\"cost\":12,\"draw_count\":1,\"gacha_rest_count\":10}") };
			// More draws paid for than the gacha's draw count: its rest count.
			player.crystal = 30;
			Assert.Equal(10, gacha.selectedGachaDrawableCount);
			player.crystal = 18;
			Assert.Equal(1, gacha.selectedGachaDrawableCount);
			// Fewer draws paid for than its draw count: no more than its rest count, so a spent gacha is not drawable.
			gacha.gachaData.drawCount = 3;
			gacha.gachaData.gachaRestCount = 0;
			player.crystal = 30;
			Assert.Equal(0, gacha.selectedGachaDrawableCount);
			Assert.False(gacha.canDrawSelectedGacha);
			// Too little crystal for one draw: the page shows the shortage and the buy button.
			player.crystal = 11;
			Assert.False(gacha.canDrawSelectedGacha);
			gacha.gachaData.cost = 0;
			Assert.Equal(99999, gacha.selectedGachaDrawableCount);
		}

		[Fact]
		public void GachaListOrdersItsGroupsByPriorityAndAStepGroupGivesTheStepDue()
		{
			var list = JsonConvert.DeserializeObject<GachaMultiListData>(@"{""normal"":[],""bonus"":[],
				""payment"":[{""gacha_group_number"":2002,""gachas"":[{""id"":2002,""gacha_type"":2,""gacha_group_number"":2002,""priority"":2002,""cost"":12}]}],
				""step"":[{""id"":2510,""type"":1,""next_step_number"":2,""step_number_map"":[
					{""gacha_step_id"":2510,""step_number"":1,""gacha"":{""id"":2510,""gacha_type"":6,""gacha_group_number"":2510,""priority"":1990,""cost"":5}},
					{""gacha_step_id"":2510,""step_number"":2,""gacha"":{""id"":2511,""gacha_type"":6,""gacha_group_number"":2510,""priority"":1989,""cost"":20}}]}]}");
			Assert.Equal(new[] { 2002, 2510 }, list.gachaGroupDataList.Select(g => g.gachaGroupNumber));
			// The step group holds every step; the gacha drawn is the step due, with the step-up gacha's id to send.
			var step = list.gachaGroupDataList[1];
			Assert.Equal(2, step.gachas.Count);
			var due = step.gachaStepDetailData.currentGachaData;
			Assert.Equal(2511, due.id);
			Assert.Equal(2510, due.gachaStepId);
		}

		[Fact]
		public void ShopAsksTheAgeOnceAndAPurchaseTheStoreLeavesUnpaidIsNotGranted()
		{
			var scenes = StartTests.NewPlayerToMyPage();
			// The stamina is full: the shop spends no crystal on it.
			Send("FooterMenuPanel.OnClickButton:shopButton", "スタミナ回復");
			Assert.Contains("スタミナMAX", Describe());
			Send("O K", "超人玉購入");
			Assert.IsType<AgeVerificationWindowScene>(scenes.currentWindowScene);
			Send("AgeVerificationWindowScene.OnClickO20Button", "10 crystals");
			Assert.Equal(AgeVerificationWindowScene.AgeRangeTextOver20, PlayerShopPresentAgeData.ageRange);
			Assert.Contains("購入エラー", Describe());
			Send("OK");
			Assert.IsType<TitlePageScene>(scenes.currentPageScene);
			Assert.Equal(30, player.crystal);
			Assert.Empty(EngineLoop.Exceptions);
		}

		// After the shop's question, the menu's age page refuses the range already set, takes another (shop/update_age)
		// and is then closed until next month.
		[Fact]
		public void TheMenuChangesTheAgeOnceAMonth()
		{
			var scenes = StartTests.NewPlayerToMyPage();
			Send("FooterMenuPanel.OnClickButton:shopButton", "超人玉購入", "AgeVerificationWindowScene.OnClickO20Button", "FooterMenuPanel.OnClickButton:mypageButton",
				"MyPagePageScene.OnClickMenuButton", "年齢制限の変更", "AgeVerificationPageScene.OnClickO20Button");
			Assert.Contains("現在の年齢設定と同じです", Describe());
			Send("OK", "AgeVerificationPageScene.OnClick16until19Button", "OK");
			Assert.IsType<OtherMenuPageScene>(scenes.currentPageScene);
			Assert.Equal(AgeVerificationPageScene.AgeRangeText16until19, PlayerShopPresentAgeData.ageRange);
			Send("年齢制限の変更");
			Assert.Contains("翌月まで", Describe());
			Assert.IsType<OtherMenuPageScene>(scenes.currentPageScene);
		}

		[Fact]
		public void PointExchangeOpensFromTheGachaMenuAndTakesItsPoints()
		{
			var scenes = StartTests.NewPlayerToMyPage();
			// Two friend gacha draws give 10 points.
			for (int i = 0; i < 2; i++)
			{
				bool drawn = false;
				Niku.Service.GachaServiceGenerated.New().GachaDraw(2001, r => drawn = true, e => Assert.Fail(e.ToString()));
				DataJobTests.RunUntil(() => drawn);
			}
			Send("FooterMenuPanel.OnClickButton:gachaButton", "KajibaBanner.OnClickBanner", "Hero D");
			Assert.Contains("Kポイントが足りない", Describe());
			Send("OK", "ファイトマネー", "KajibaConfirmWindowScene.OnButtonYesClick");
			Assert.IsType<KajibaExchangeNotifWindowScene>(scenes.currentWindowScene);
			Assert.Equal(500, player.money);
			Send("KajibaExchangeNotifWindowScene.OnButtonYesClick");
			Assert.Empty(EngineLoop.Exceptions);
		}

		/// <summary>A new player from BaseScene with another of the title's tutorial skips, to the last login bonus window's close.</summary>
		static SceneManager NewPlayerSkipping(string skip)
		{
			PlayerPrefs.DeleteAll();
			GameServerProcess.Start();
			var scenes = StartTests.StartToTitle();
			Send(new[] { StartTests.NewPlayerTaps[0], skip }.Concat(StartTests.NewPlayerTaps.Skip(2).Take(9)).ToArray());
			return scenes;
		}

		static readonly string[] Draw = { "SpecialGachaPageScene.OnClickGachaButton", "flick:0,-150:gachaFirstAnimation", "wait:NewHeroWindowScene",
			"NewHeroWindowScene.TapScreen", "wait:HeroDetailPageScene", "HeroDetailPageScene.OnPressBackKey" };

		[Fact]
		public void FirstGachaDrawsTheTypeChosenAndEndsTheTutorial()
		{
			// With only the battle tutorial skipped, MyPage leads the new player to the first gacha.
			var scenes = NewPlayerSkipping("バトルスキップ");
			int heroes = PlayerHeroData.GetDataList().Count;
			Send("TutorialWindowScene.OnClickFukidashi", "MyPagePageScene.OnClickFirstGachaMenu", "TutorialWindowScene.OnClickFukidashi", "TutorialWindowScene.OnClickFukidashi",
				"FirstGachaSelectPageScene.OnClickSeigiChoujinButton", "いいえ", "FirstGachaSelectPageScene.OnClickAkumaChoujinButton", "はい", "TutorialWindowScene.OnClickFukidashi",
				"FirstGachaPageScene.OnClickGachaButton", "flick:0,-150:gachaFirstAnimation", "wait:TutorialWindowScene", "TutorialWindowScene.OnClickFukidashi", "wait:HeroDetailPageScene");
			// The type declined is not drawn: the akuma gacha (battle_value's tutorial_akumagacha_id) gives one hero, for no crystal.
			Assert.Equal(2501, SectionDataManager.instance.gachaSectionData.gachaData.id);
			Assert.Equal(heroes + 1, PlayerHeroData.GetDataList().Count);
			Assert.Equal(30, player.crystal);
			// The tutorial's last window hands on to the download page after the tutorial, and that to the day's meat challenge.
			Send("HeroDetailPageScene.OnPressBackKey", "TutorialWindowScene.OnClickFukidashi", "wait:PanelChallengePageScene");
			Assert.True(TutorialManager.instance.isTutorialCompleted);
			Assert.IsType<PanelChallengePageScene>(scenes.currentPageScene);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void StepUpGachaDrawsItsStepsInTurnUntilTheCrystalRunsShort()
		{
			var scenes = StartTests.NewPlayerToMyPage();
			Send("FooterMenuPanel.OnClickButton:gachaButton");
			// Step 1 for 5 crystals, step 2 for 20, and step 1 again: the gacha menu opens the step that is due.
			foreach (int left in new[] { 25, 5, 0 })
			{
				Send("GachaBanner.OnClickBanner:gachaBannerList1");
				Send(Draw);
				Send("KajibaPointWindowScene.OnOKButtonClick");
				Assert.Equal(left, player.crystal);
			}
			Send("GachaBanner.OnClickBanner:gachaBannerList1");
			var gacha = SectionDataManager.instance.gachaSectionData;
			Assert.Equal(2511, gacha.gachaData.id);
			Assert.False(gacha.canDrawSelectedGacha);
			Assert.IsType<SpecialGachaPageScene>(scenes.currentPageScene);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void TicketGachaTakesATicketADrawUntilNoneIsLeft()
		{
			var scenes = StartTests.NewPlayerToMyPage();
			int heroes = PlayerHeroData.GetDataList().Count;
			Send("FooterMenuPanel.OnClickButton:gachaButton");
			for (int i = 0; i < 2; i++)
			{
				Send("GachaBanner.OnClickBanner:gachaBannerList2");
				Send(Draw);
			}
			Send("GachaBanner.OnClickBanner:gachaBannerList2");
			// Two draws for the new player's two tickets and no crystal; with none left the page offers no draw.
			Assert.Equal(heroes + 2, PlayerHeroData.GetDataList().Count);
			Assert.Equal(0, PlayerGachaTicketData.GetDataByGachaTicketId(2520).amount);
			Assert.Equal(30, player.crystal);
			Assert.False(SectionDataManager.instance.gachaSectionData.canDrawSelectedGacha);
			Assert.IsType<SpecialGachaPageScene>(scenes.currentPageScene);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void DrawsFillTheBoxPastItsCapacityAndTheBattleMenuOffersItsExtension()
		{
			var scenes = StartTests.NewPlayerToMyPage();
			Send("FooterMenuPanel.OnClickButton:gachaButton");
			// The box of 15 holds 13 heroes: two friend draws fill it, and a ticket draw still goes past it.
			for (int i = 0; i < 2; i++) { Send("FriendGachaBanner.OnClickBanner"); Send(Draw.Select(t => t.Replace("SpecialGachaPageScene", "FriendGachaPageScene")).ToArray()); }
			Send("GachaBanner.OnClickBanner:gachaBannerList2");
			Send(Draw);
			Assert.Equal(16, BoxHelper.heroBoxCount);
			Send("FooterMenuPanel.OnClickButton:battleButton", "BattleMenuPageScene.OnClickKinnikuManButton");
			Assert.IsType<BattleMenuPageScene>(scenes.currentPageScene);
			Assert.Contains("拡張", scenes.currentWindowScene.GetComponentsInChildren<Button>().Select(b => b.labelText));
			// Two crystals for 10 more: the series opens.
			Send("拡張", "超人BOX拡張", "HeroBoxEnlargeConfirmWindowScene.OnClickIncreaseButton", "HeroBoxEnlargeConfirmWindowScene.OnClickOkButton", "OK", "OK");
			Assert.Equal(25, player.heroCapacity);
			Assert.Equal(28, player.crystal);
			Send("FooterMenuPanel.OnClickButton:battleButton", "BattleMenuPageScene.OnClickKinnikuManButton");
			Assert.IsType<StorySelectPageScene>(scenes.currentPageScene);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void ShopSetsTheStoreLeavesUnpaidAreNotGranted()
		{
			var scenes = StartTests.NewPlayerToMyPage();
			int heroes = PlayerHeroData.GetDataList().Count;
			// The beginners set's banner, the age asked, and its purchase: the shop's error window, back to the shop.
			Send("FooterMenuPanel.OnClickButton:shopButton", "CampaignBannerListItem.OnClickCampaignBanner:1.CampaignBanner0000", "AgeVerificationWindowScene.OnClickO20Button",
				"ShopSetPageScene.OnClickBuyButton");
			Assert.Contains("購入エラー", Describe());
			Send("OK");
			Assert.IsType<ShopMenuPageScene>(scenes.currentPageScene);
			// The premium set names its hero: one declined, the other taken, and the purchase ends the same way.
			Send("CampaignBannerListItem.OnClickCampaignBanner:1.CampaignBanner0001", "ShopSetPageScene.OnClickBuyButton", "Hero A", "PremiumSetWindowScene.OnClickCancelButton",
				"Hero D", "PremiumSetWindowScene.OnClickOKButton");
			Assert.Contains("購入エラー", Describe());
			Send("OK");
			Assert.IsType<ShopSetPageScene>(scenes.currentPageScene);
			Assert.Equal(30, player.crystal);
			Assert.Equal(heroes, PlayerHeroData.GetDataList().Count);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void MedalExchangeOpensFromTheColiseumMenuAndTakesItsMedals()
		{
			// The PvP tutorial skipped as well, the coliseum menu's medal banner opens the exchange.
			var scenes = NewPlayerSkipping("バトル&PVP");
			Send("PanelChallengePageScene.BackPageScene", "NewsWindowScene.OnClickCloseButton", "FooterMenuPanel.OnClickButton:battleButton", "ColosseumButtonController.OnClickColoseumButton",
				"PVPSeasonResultAnimation.OnClickContinueButton", "PVPSeasonResultAnimation.OnClickContinueButton", "PVPSeasonResultAnimation.OnClickContinueButton",
				"wait:TutorialWindowScene", "TutorialWindowScene.OnClickFukidashi", "PVPMenuPageScene.OnClickMedalExchangeButton:currentBanner");
			Assert.IsType<MedalExchangePageScene>(scenes.currentPageScene);
			int heroes = PlayerHeroData.GetDataList().Count, medals = PlayerMedalData.GetDataByMedalId(2001).amount;
			Send("Hero A", "MedalExchangeConfirmWindowScene.OnButtonYesClick", "MedalExchangeNotifWindowScene.OnButtonYesClick",
				"Stone", "MedalExchangeConfirmWindowScene.OnButtonYesClick", "MedalExchangeNotifWindowScene.OnButtonYesClick");
			Assert.Equal(heroes + 1, PlayerHeroData.GetDataList().Count);
			Assert.Equal(medals - 30, PlayerMedalData.GetDataByMedalId(2001).amount);
			// Too few medals left for the stones again: the page refuses before asking.
			Send("Stone");
			Assert.Contains("枚数が足りません", Describe());
			Assert.Equal(medals - 30, PlayerMedalData.GetDataByMedalId(2001).amount);
			Assert.Empty(EngineLoop.Exceptions);
		}

		static string Describe() { return Taps.Describe(); }
	}
}
