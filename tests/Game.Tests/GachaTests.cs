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
			// Too little crystal for one draw: the page shows the shortage and the buy button.
			player.crystal = 11;
			Assert.False(gacha.canDrawSelectedGacha);
			gacha.gachaData.cost = 0;
			Assert.Equal(99999, gacha.selectedGachaDrawableCount);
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

		static string Describe() { return Taps.Describe(); }
	}
}
